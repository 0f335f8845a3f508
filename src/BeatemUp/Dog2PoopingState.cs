/*
 * Runs the poo action, sent with PooBarkActionValue, for the length of the poo clip. After the
 * callback given to DoAction runs, Update returns Dog2Turn180State2, the turn that ends a round.
 */
namespace BeatemUp 
{ 
    public class Dog2PoopingState : DogBaseState
    {
        BaseState state;

        public Dog2PoopingState(DogController dogController)
        {
            

            dogController.stateDescription = "Dog2PoopingState";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
            // If the clip lookup returns a negative length, the controller's countDown sets how
            // long the action lasts.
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
        
            state = new Dog2Turn180State2(this.dogController);
        }
    }
}
