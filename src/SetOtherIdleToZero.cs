using UnityEngine;

public class SetOtherIdleToZero : StateMachineBehaviour
{
    /// <summary>
    /// Entering this state resets the animator's OtherIdle integer to 0.
    /// </summary>
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.SetInteger("OtherIdle", 0);
    }
}
