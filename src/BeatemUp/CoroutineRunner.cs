using System.Collections;
using UnityEngine;

namespace BeatemUp
{
    /// <summary>
    /// Runs coroutines for classes that are not MonoBehaviours, such as the states. It is made on
    /// first use, on an object of its own that survives scene loads.
    /// </summary>
    public class CoroutineRunner : MonoBehaviour
    {
        private static CoroutineRunner instance;
        public static CoroutineRunner Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject runner = new GameObject("CoroutineRunner");
                    DontDestroyOnLoad(runner);
                    instance = runner.AddComponent<CoroutineRunner>();
                }
                return instance;
            }
        }

        public Coroutine StartCoroutineFromNonMonoBehaviour(IEnumerator coroutine)
        {
            return StartCoroutine(coroutine);
        }
    }
}
