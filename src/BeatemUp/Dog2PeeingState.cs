/*
 * Stops the walk animation and starts the pee action for the length of the pee clip. Once the
 * callback given to DoAction runs, Update returns a Dog2ShakingState; before that, it returns this
 * state.
 */
namespace BeatemUp 
{ 
    public class Dog2PeeingState : DogBaseState
    {

        BaseState state;

        public Dog2PeeingState(DogController dogController)
        {
         

            dogController.stateDescription = "Dog2PeeingState";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
            // A negative length from the clip lookup is replaced by countDown as the action time.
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
         

            state = new Dog2ShakingState(this.dogController);
        }
    }
}
