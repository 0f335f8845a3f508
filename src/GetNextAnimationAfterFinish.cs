/*
 * When this animator state exits, asks the object's NpcIdleController for another clip.
 */
using BeatemUp;
using UnityEngine;

public class GetNextAnimationAfterFinish : StateMachineBehaviour
{

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        animator.gameObject.GetComponent<NpcIdleController>().GetAnotherClip();
    }
}
