/*
 * Base for the dog states. It holds the controller they act on, a frame counter used by
 * Dog3WalkingState, a coroutine that calls a callback after a wait, and a reflection helper that
 * builds a state from its type.
 */
using System.Collections;
using UnityEngine;

namespace BeatemUp 
{ 
    public abstract class DogBaseState : BaseState
    {
        protected DogController dogController;
        protected int counter;
        protected int maxCounter = 5;
        protected Rigidbody dogRigidbody;

        /// <summary>
        /// WaitForSeconds uses scaled game time, so pausing time scale also delays the callback.
        /// </summary>
        protected IEnumerator WaitAndChangeState(float wait, System.Action Callback)
        {
            yield return new WaitForSeconds(wait);
            Callback();
        }

        /// <summary>
        /// Passes args to the matching constructor; any exception is logged with the type name and
        /// message, and null is returned.
        /// </summary>
        public object CreateObject(System.Type objectType, params object[] args)
        {
            try
            {
                return System.Activator.CreateInstance(objectType, args);
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Nie udało się stworzyć obiektu typu " + objectType.Name + ": " + ex.Message);
                return null;
            }
        }
    }
}
