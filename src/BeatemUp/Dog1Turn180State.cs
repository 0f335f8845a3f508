/*
 * Turns the dog around using the Turn180 value of TurnAction, timed by the turn clip's length. It
 * is entered from Dog1DiggingState, and after the callback given to DoAction runs, Update returns
 * Dog1PoopingState.
 */
namespace BeatemUp 
{ 
    public class Dog1Turn180State : DogBaseState
    {
        BaseState state;

        public Dog1Turn180State(DogController dogController)
        {
            dogController.stateDescription = "Dog1Turn180State";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
            // When the clip length comes back negative, countDown times the turn.
            float duration = this.dogController.GetAnimationDurationByClipName(DogAnimationTags.Turn180AnimationClip);
            if (duration < 0)
            {
                duration = this.dogController.countDown;
            }
            this.dogController.DoAction(DogAnimationTags.TurnAction, DogAnimationTags.Turn180, duration, ChangeState);

        
            this.state = this;
        }

        public override BaseState Update()
        {
            return state;
        }

        private void ChangeState()
        {
            state = new Dog1PoopingState(this.dogController);
        }
    }
}
