/*
 * Plays the shake action. When the callback given to DoAction runs, it chooses between walking on
 * and resting, depending on whether the controller reports a different target index.
 */
namespace BeatemUp 
{ 
    public class Dog2ShakingState : DogBaseState
    {
        BaseState state;

        public Dog2ShakingState(DogController dogController)
        {
            
            dogController.stateDescription = "Dog2ShakingState";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
            float duration = this.dogController.GetAnimationDurationByClipName(DogAnimationTags.ShakeAnimationClip);
            if (duration < 0)
            {
                duration = this.dogController.countDown;
            }
            this.dogController.DoAction(DogAnimationTags.ActionType, DogAnimationTags.ShakeActionValue, duration, ChangeState);
            this.state = this;
        }

        public override BaseState Update()
        {
            
            return state;
        }

        private void ChangeState()
        {
            // The index is read before GetNextTargetPoint runs. A changed index (2 then 3) starts
            // a walk with nothing queued, which ends in Dog2DiggingState. An unchanged one (2 then
            // 2) goes to Dog2IdleState.
            int targetindex = this.dogController.TargetIndex;
            if(this.dogController.GetNextTargetPoint()!= targetindex)
                state = new Dog2WalkingState(this.dogController);
            else
                state = new Dog2IdleState(this.dogController);
        }
    }
}
