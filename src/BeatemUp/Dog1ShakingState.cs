/*
 * Plays the shake action. When the callback given to DoAction runs, it decides whether the dog
 * walks on or rests, based on whether the controller reports a different target index.
 */
namespace BeatemUp 
{ 
    public class Dog1ShakingState : DogBaseState
    {      
        BaseState state;

        public Dog1ShakingState(DogController dogController)
        {
            dogController.stateDescription = "Dog1ShakingState";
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
            // The index is read before GetNextTargetPoint runs. If the returned index differs (for
            // example 2 then 3), the dog walks with nothing queued, so it digs on arrival. If it
            // matches (2 then 2), the dog goes idle.
            int targetindex = this.dogController.TargetIndex;
            if(this.dogController.GetNextTargetPoint()!= targetindex)
                state = new Dog1WalkingState(this.dogController);
            else
                state = new Dog1IdleState(this.dogController);
        }
    }
}
