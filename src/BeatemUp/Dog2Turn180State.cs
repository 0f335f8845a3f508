/*
 * Turns the dog around using TurnAction's Turn180 value for the length of the turn clip. It is
 * entered from Dog2DiggingState and hands over to Dog2PoopingState after the callback given to
 * DoAction runs.
 */
namespace BeatemUp 
{ 
    public class Dog2Turn180State : DogBaseState
    {
        BaseState state;

        public Dog2Turn180State(DogController dogController)
        {
            dogController.stateDescription = "Dog2Turn180State";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
            // A negative clip length is replaced by countDown.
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
            state = new Dog2PoopingState(this.dogController);
        }
    }
}
