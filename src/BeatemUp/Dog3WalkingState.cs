/*
 * Walks the dog from point to point without stopping. Each frame it turns toward nextTargetPoint;
 * on arrival it asks the controller for the next point and returns a fresh Dog3WalkingState. The
 * animation speed and turn speed come from the controller and are refreshed every fifth Update.
 */
using UnityEngine;
using System;

namespace BeatemUp 
{ 
    public class Dog3WalkingState : DogBaseState
    {
        BaseState state;
        private float distanceToTarget = 0.3f;
        private float rotationSpeed = 1.0f;
        Type nextState;

        public Dog3WalkingState(DogController dogController, Type nextState = null)
        {
            this.rotationSpeed = dogController.rotationSpeed;
            // counter starts at maxCounter (5) and Update decrements it first, so it runs 4, 3, 2,
            // 1, 0 and the refresh happens on the fifth call. This state does not write Movement_f
            // before then.
            this.counter = this.maxCounter;
            dogController.stateDescription = "Dog3WalkingState";
            this.dogRigidbody = dogController.rigidbody;
            this.nextState = nextState;
          
            this.dogController = dogController;
            this.state = this;
        }
        /// <summary>
        /// Given only the controller, it chains to the main constructor with no queued type.
        /// </summary>
        public Dog3WalkingState(DogController dogController) : this(dogController, null)
        {        
        }

        public override BaseState Update()
        {
            // The counter and the rotation speed belong to this instance, so each new walking
            // state starts its refresh cycle again at 5.
            this.counter--;
            if (this.counter <= 0)
            {
                this.counter = this.maxCounter; 
                this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, this.dogController.dogSpeed);
                this.rotationSpeed = this.dogController.rotationSpeed;
            }    

            HandleRotation();

            // Arrival means closer than 0.3 world units to the target point; the state built in
            // ChangeState is returned in the same frame.
            if (Vector3.Distance(this.dogController.DogObject.transform.position, this.dogController.nextTargetPoint.position) < this.distanceToTarget)
            {
                ChangeState();
                return state;
            }
            else
                return state;
        }  

        private void HandleRotation()
        {
            Vector3 directionToTarget = (this.dogController.nextTargetPoint.position - this.dogController.DogObject.transform.position).normalized;
            if (directionToTarget != Vector3.zero)
            {
                Quaternion targetRotation = Quaternion.LookRotation(directionToTarget, Vector3.up);
                // The Slerp factor is deltaTime times the controller's rotationSpeed, so a speed
                // of 1 at 60 frames per second closes about 1.7% of the remaining angle each
                // frame.
                this.dogController.DogObject.transform.rotation = Quaternion.Slerp(this.dogController.DogObject.transform.rotation, targetRotation, Time.deltaTime * this.rotationSpeed);
            }
        }

        private void ChangeState()
        {   
            // The returned index is not used here; the call is made before the new state is built
            // so that state starts at the next point.
            this.dogController.GetNextTargetPoint();
            state = new Dog3WalkingState(this.dogController);
        }
    }
}
