/*
 * Puts an enemy into its death. The constructor stops and freezes the Rigidbody, disables the
 * CharacterController, plays the Die trigger and sound, and after one second starts the
 * controller's ElevationDown coroutine. Update never leaves this state.
 */
using System.Collections;

using UnityEngine;

namespace BeatemUp 
{ 
    public class EnemyDieState : EnemyBaseState
    {
        public EnemyDieState(GameObject npc)
        {
            this.stateName = "EnemyDieState";
            this.AssignEnemyVariables(npc);

            Animator.SetFloat("Speed", 0);
            Animator.SetTrigger(AnimationTags.Die);
            this.rb.velocity = Vector3.zero;
            // Kinematic with gravity off, so the physics engine no longer moves the body.
            this.rb.isKinematic = true;
            this.rb.useGravity = false;
            this.characterController.enabled = false;

            EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "Die", enemy = true });
      

            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(Die());
        }

        private IEnumerator Die()
        {
            yield return new WaitForSeconds(1f); // Czekaj na zakończenie animacji
            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(this.enemyController.ElevationDown());
        }

        public override BaseState Update()
        {
            this.HandleKeepToGround();
            return this;
        }
    }
}
