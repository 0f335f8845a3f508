/*
 * Each frame turns the dog toward the controller's nextTargetPoint. On arrival it switches to the
 * queued state type, or to Dog2DiggingState when no type was passed. This state never moves the
 * dog's position; Update only sets Movement_f to 0.7 and rotates the body.
 */
using System;
using UnityEngine;

namespace BeatemUp 
{ 
    public class Dog2WalkingState : DogBaseState
    {      
        BaseState state;
        Type nextState;

        private float distanceToTarget = 0.3f;
        
        float rotationSpeed = 2.5f;

        public Dog2WalkingState(DogController dogController, Type nextState = null)
        {
            dogController.stateDescription = "Dog2WalkingState";
            // A queued type needs a constructor that takes a DogController, since CreateObject
            // passes dogController as its only argument.
            this.nextState = nextState;
            this.dogController = dogController;
            this.state = this;
        }

        public override BaseState Update()
        {
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0.7f); 
            HandleRotation();

            // Arrival means closer than 0.3 world units; until then the same state is returned.
            if (Vector3.Distance(this.dogController.DogObject.transform.position, this.dogController.nextTargetPoint.position) < this.distanceToTarget)
            {
                if (this.nextState != null)
                    return CreateObject(this.nextState, this.dogController) as DogBaseState;
                else
                    return new Dog2DiggingState(this.dogController);
            }
            return state;
        }

        private void HandleRotation()
        {
            Vector3 directionToTarget = (this.dogController.nextTargetPoint.position - this.dogController.DogObject.transform.position).normalized;
            // When the dog stands exactly on the target, the direction is zero and the rotation
            // step is skipped.
            if (directionToTarget != Vector3.zero)
            {
                Quaternion targetRotation = Quaternion.LookRotation(directionToTarget, Vector3.up);
                // The Slerp factor is deltaTime times 2.5; at 60 frames per second each frame
                // covers about 4% of the angle still left.
                this.dogController.DogObject.transform.rotation = Quaternion.Slerp(this.dogController.DogObject.transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
            }
        }
    }
}
