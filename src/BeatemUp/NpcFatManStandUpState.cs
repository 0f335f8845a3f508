/*
 * Plays a look-around animation, then a scream after one second, and after another second replaces
 * itself with NpcFatManRunState. Update only returns the state field, which starts as this state.
 * The switch therefore takes effect on the first Update after the coroutine assigns the run state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp
{
    public class NpcFatManStandUpState : EnemyBaseState
    {
        /// <summary>
        /// The state that Update reports. StandUpAndRun writes it once the two-second sequence
        /// ends.
        /// </summary>
        BaseState state;
        NpcFatManController npcFatManController;
        public NpcFatManStandUpState(GameObject npc)
        {
            stateName = nameof(NpcFatManStandUpState);

            Npc = npc;
            this.PlayerController = GameController.Instance.PlayerController;
            characterController = Npc.GetComponent<CharacterController>();
            Animator = Npc.GetComponent<NpcFatManController>().animator;
            npcFatManController = npc.GetComponent<NpcFatManController>();
            Animator.SetTrigger(AnimationTags.NpcLookAround);
            CoroutineRunner.Instance.StartCoroutine(StandUpAndRun());
            npcFatManController.stateStr = stateName;
            state = this;
        }

        public IEnumerator StandUpAndRun()
        {
            yield return new WaitForSeconds(1f);
            npcFatManController.PlayScream();
            yield return new WaitForSeconds(1f);
            state=  new NpcFatManRunState(Npc);
        }
        public override BaseState Update()
        {
            return state;
        }

    }

}
