/*
 * Turns the dog toward the controller's nextTargetPoint each frame. On arrival it switches to the
 * queued state type, or to Dog1DiggingState when no type was given. Position is not changed here:
 * Update only sets Movement_f to 0.7 and rotates the body.
 */
using System;
using UnityEngine;

namespace BeatemUp 
{ 
    public class Dog1WalkingState : DogBaseState
    {      
        BaseState state;
        Type nextState;
        private float distanceToTarget = 0.3f;
        float rotationSpeed = 2.5f;

        public Dog1WalkingState(DogController dogController, Type nextState = null)
        {
            dogController.stateDescription = "Dog1WalkingState";
            // A given type needs a constructor that takes a DogController, because CreateObject
            // passes dogController as the only argument.
            this.nextState = nextState;
            this.dogController = dogController;
            this.state = this;
        }

        public override BaseState Update()
        {
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0.7f);
            HandleRotation();

            // Arrival means closer than 0.3 world units. Until then Update keeps returning this
            // state.
            if (Vector3.Distance(this.dogController.DogObject.transform.position, this.dogController.nextTargetPoint.position) < this.distanceToTarget)
            {
                if (this.nextState != null)
                    return CreateObject(this.nextState, this.dogController) as DogBaseState;
                else
                    return new Dog1DiggingState(this.dogController);
            }
            return state;
        }   

        private void HandleRotation()
        {
            Vector3 directionToTarget = (this.dogController.nextTargetPoint.position - this.dogController.DogObject.transform.position).normalized;
            // The direction is zero when the dog stands on the target point, and LookRotation is
            // skipped in that case.
            if (directionToTarget != Vector3.zero)
            {
                Quaternion targetRotation = Quaternion.LookRotation(directionToTarget, Vector3.up);
                // The Slerp factor is deltaTime times 2.5, so at 60 frames per second each frame
                // closes about 4% of the remaining angle.
                this.dogController.DogObject.transform.rotation = Quaternion.Slerp(this.dogController.DogObject.transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
            }
        }
    }
}
