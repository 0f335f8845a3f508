/*
 * Keeps the dog still for three seconds, then sends it walking toward its next target with
 * Dog2PeeingState queued for arrival.
 */
namespace BeatemUp 
{
    public class Dog2IdleState : DogBaseState
    {       
     
        BaseState state;

        public Dog2IdleState(DogController dogController)
        {
            dogController.stateDescription = "Dog2IdleState";
            this.dogController = dogController;
            this.state = this;
            // WaitAndChangeState waits 3 seconds and then calls ChangeState. Until then Update
            // returns this state.
            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(WaitAndChangeState(3, ChangeState));
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
        }

        private void ChangeState()
        {
            state = new Dog2WalkingState(this.dogController, typeof(Dog2PeeingState));
        }

        public override BaseState Update()
        {
            return state;
        }
    }
}
