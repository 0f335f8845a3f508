/*
 * ScriptableObject that stores an array of DogStates as its next states.
 */
using UnityEngine;

namespace BeatemUp
{
    //Scriptable object
    public class DogBehaviour : ScriptableObject
    {
        public DogStates[] nextState;
        private void Awake()
        {
        }

    }
}
