/*
 * Runs the poo action, sent with PooBarkActionValue, for the length of the poo clip. After the
 * callback given to DoAction runs, Update returns the second turn-around state, Dog1Turn180State2.
 */
namespace BeatemUp 
{ 
    public class Dog1PoopingState : DogBaseState
    {
        BaseState state;

        public Dog1PoopingState(DogController dogController)
        {
            dogController.stateDescription = "Dog1PoopingState";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
            // A negative clip length is replaced by countDown, so the controller's own timer sets
            // how long the action lasts.
            float duration = this.dogController.GetAnimationDurationByClipName(DogAnimationTags.PooAnimationClip);
            if (duration < 0)
            {
                duration = this.dogController.countDown;
            }
            this.dogController.DoAction(DogAnimationTags.ActionType, DogAnimationTags.PooBarkActionValue, duration, ChangeState);
            this.state = this;
        }

        public override BaseState Update()
        {
          
            return state;
        }

        private void ChangeState()
        {       
            state = new Dog1Turn180State2(this.dogController);
        }
    }
}
