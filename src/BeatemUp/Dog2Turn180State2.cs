/*
 * Turn-around entered after pooping that closes one round. Afterwards the dog walks to the next
 * target with peeing queued, starting another round, or goes idle when the target index has not
 * changed.
 */
namespace BeatemUp 
{ 
    public class Dog2Turn180State2 : DogBaseState
    {
        BaseState state;
        /// <summary>
        /// Static, so the count covers every instance and survives the creation of new states.
        /// </summary>
        public static int ilerazy = 0;

        public Dog2Turn180State2(DogController dogController)
        {
         

            dogController.stateDescription = "Dog2Turn180State2";
            this.dogController = dogController;
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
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
            ilerazy++;

            // Read before GetNextTargetPoint so the two indices can be compared; if they are
            // equal, the round ends in Dog2IdleState.
            int targetindex = this.dogController.TargetIndex;
            if (this.dogController.GetNextTargetPoint() != targetindex)
                state = new Dog2WalkingState(this.dogController, typeof(Dog2PeeingState));
            else
                state = new Dog2IdleState(this.dogController);
        }
    }
}
