/*
 * Plays the dig action when the state is built and waits. Update returns this state until the
 * callback given to DoAction runs ChangeState; after that it returns a new Dog2Turn180State.
 */
namespace BeatemUp 
{ 
    public class Dog2DiggingState : DogBaseState
    {
        BaseState state;

        public Dog2DiggingState(DogController dogController)
        {
          

            dogController.stateDescription = "Dog2DiggingState";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
            // A negative clip length falls back to the controller's countDown.
            float duration = this.dogController.GetAnimationDurationByClipName(DogAnimationTags.DigAnimationClip);
            if (duration < 0)
            {
                duration = this.dogController.countDown;
            }
            this.dogController.DoAction(DogAnimationTags.ActionType, DogAnimationTags.DigActionValue, duration, ChangeState);
            this.state = this;
        }

        public override BaseState Update()
        {
      
            return state;
        }

        private void ChangeState()
        {          
            state = new Dog2Turn180State(this.dogController);
        }
    }
}
