/*
 * Stops the walk animation and starts the pee action for the length of the pee clip. Until the
 * callback given to DoAction runs, Update returns this state; after it runs, Update returns a
 * Dog1ShakingState.
 */
namespace BeatemUp 
{ 
    public class Dog1PeeingState : DogBaseState
    {

        BaseState state;

        public Dog1PeeingState(DogController dogController)
        {
            dogController.stateDescription = "Dog1PeeingState";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
            // If the clip lookup gives a negative length, the action is timed by countDown
            // instead.
            float duration = this.dogController.GetAnimationDurationByClipName(DogAnimationTags.PeeAnimationClip);
            if (duration < 0)
            {
                duration = this.dogController.countDown;
            }
            this.dogController.DoAction(DogAnimationTags.ActionType, DogAnimationTags.PeeActionValue, duration, ChangeState);
            this.state = this;
        }

        public override BaseState Update()
        {
            return state;
        }

        private void ChangeState()
        {
          
            state = new Dog1ShakingState(this.dogController);
        }
    }
}
