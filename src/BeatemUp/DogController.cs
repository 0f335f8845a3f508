using System;
using System.Collections;
using UnityEngine;

namespace BeatemUp
{
    /// <summary>
    /// Runs a dog's states: it starts in the state chosen by StartState and steps through its
    /// target points. Walking only turns the dog; the walk clip's root motion moves it.
    /// </summary>
    public class DogController : MonoBehaviour
    {
        [Header("State")]
        public DogStates StartState;
        public string stateDescription;

        [Header("Dog")]
        public GameObject DogObject;
        public Animator dogAnim;
        public Rigidbody rigidbody;
        public float countDown = 2f;
        public float rotationSpeed = 1f;
        public float dogSpeed = 0.5f;

        [Header("Target points")]
        public Transform[] TargetPoints;
        public Transform nextTargetPoint;
        public int TargetIndex;

        BaseState state;

        void Start()
        {
            nextTargetPoint = TargetPoints[TargetIndex];
            state = GetStateByEnum(StartState);
        }

        void Update()
        {
            // Each state's Update returns the next state, as in PlayerController.
            state = state?.Update();
        }

        private BaseState GetStateByEnum(DogStates dogState)
        {
            switch (dogState)
            {
                case DogStates.Dog1Idle: return new Dog1IdleState(this);
                case DogStates.Dog2Idle: return new Dog2IdleState(this);
                case DogStates.Dog3Walking: return new Dog3WalkingState(this);
            }
            return null;
        }

        /// <summary>
        /// Steps to the next target point, back to the first after the last, and returns its index;
        /// with one point the index stays the same.
        /// </summary>
        public int GetNextTargetPoint()
        {
            TargetIndex = (TargetIndex + 1) % TargetPoints.Length;
            nextTargetPoint = TargetPoints[TargetIndex];
            return TargetIndex;
        }

        /// <summary>
        /// Returns -1 when the clip is not found.
        /// </summary>
        public float GetAnimationDurationByClipName(string clipName)
        {
            return GameController.Instance.GetAnimationDurationByClipName(clipName, dogAnim);
        }

        /// <summary>
        /// Sets the animator int, waits the duration, sets it back to 0 and calls back.
        /// </summary>
        public void DoAction(string parameter, int value, float duration, Action callback)
        {
            StartCoroutine(DoActionCoroutine(parameter, value, duration, callback));
        }

        IEnumerator DoActionCoroutine(string parameter, int value, float duration, Action callback)
        {
            dogAnim.SetInteger(parameter, value);
            yield return new WaitForSeconds(duration);
            dogAnim.SetInteger(parameter, 0);
            callback?.Invoke();
        }
    }
}
