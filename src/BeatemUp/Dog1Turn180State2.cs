/*
 * Second turn-around, entered after pooping, which ends one round of the dog's routine. After the
 * turn the dog either starts another round, walking to the next target with peeing queued, or goes
 * idle when the target index comes back unchanged.
 */
namespace BeatemUp 
{ 
    public class Dog1Turn180State2 : DogBaseState
    {
        BaseState state;
        /// <summary>
        /// Static, so it counts finished turns across every instance, and creating a new state does
        /// not reset it.
        /// </summary>
        public static int ilerazy = 0;

        public Dog1Turn180State2(DogController dogController)
        {
            dogController.stateDescription = "Dog1Turn180State2";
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

            // Captured before GetNextTargetPoint so the two indices can be compared; if they are
            // equal, the round ends in Dog1IdleState.
            int targetindex = this.dogController.TargetIndex;
            if (this.dogController.GetNextTargetPoint() != targetindex)
                state = new Dog1WalkingState(this.dogController, typeof(Dog1PeeingState));
            else
                state = new Dog1IdleState(this.dogController);
        }
    }
}
