/*
 * Cycles through a list of GameObjects, keeping exactly one active.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Utility
{
    public class SimpleActivatorMenu : MonoBehaviour
    {
        // An incredibly simple menu which, when given references
        // to gameobjects in the scene
        public GameObject[] objects;

        private int m_CurrentActiveObject;
        /// <summary>
        /// This resets only the index; it does not change which object is active.
        /// </summary>
        private void OnEnable()
        {
            m_CurrentActiveObject = 0;
        }


        public void NextCamera()
        {
            // This wraps to the start: with 3 objects and index 2 the next index is 0. With an
            // empty array the index stays 0 and the loop does nothing.
            int nextactiveobject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

            for (int i = 0; i < objects.Length; i++)
            {
                objects[i].SetActive(i == nextactiveobject);
            }

            m_CurrentActiveObject = nextactiveobject;
        }
    }
}
