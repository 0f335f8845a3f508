/*
 * Plays the dig action when the state is built, then waits. Update returns this state until the
 * callback given to DoAction runs ChangeState, and after that it returns a new Dog1Turn180State.
 */
namespace BeatemUp 
{ 
    public class Dog1DiggingState : DogBaseState
    {
        BaseState state;

        public Dog1DiggingState(DogController dogController)
        {
            dogController.stateDescription = "Dog1DiggingState";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
            float duration = this.dogController.GetAnimationDurationByClipName(DogAnimationTags.DigAnimationClip);
            // A negative clip length is replaced by the controller's countDown.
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
            state = new Dog1Turn180State(this.dogController);
        }
    }
}
