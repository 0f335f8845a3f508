using UnityEngine;

namespace BeatemUp
{
    /// <summary>
    /// Both lifecycle methods are empty, so this component has no effect at runtime.
    /// </summary>
    public class FatManController : MonoBehaviour
    {

        private void Awake()
        {
        }

        void Start()
        {
        }
    }
}
