/*
 * Holds the dog still for three seconds, then sends it walking to its next target with peeing
 * queued as the state to enter on arrival.
 */
namespace BeatemUp 
{
    public class Dog1IdleState : DogBaseState
    {       
     
        BaseState state;

        public Dog1IdleState(DogController dogController)
        {
            dogController.stateDescription = "Dog1IdleState";
            this.dogController = dogController;
            this.state = this;
            // WaitAndChangeState waits 3 seconds and then calls ChangeState. Until then Update
            // returns this state.
            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(WaitAndChangeState(3, ChangeState));
            this.dogController.dogAnim.SetFloat(DogAnimationTags.Movement_f, 0);
        }

        private void ChangeState()
        {
            state = new Dog1WalkingState(this.dogController, typeof(Dog1PeeingState));
        }

        public override BaseState Update()
        {
            return state;
        }
    }
}
