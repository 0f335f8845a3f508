/*
 * Keeps an enemy attacking while the player is within AttackRange. Update feeds the animator's
 * Speed, leaves for EnemyWalkToPlayerState when the player moves out of range, and otherwise faces
 * the player and starts Attack whenever the previous one has finished. Update and Attack share
 * canAttack and the coroutine handle: Attack switches hit boxes off and sets canAttack again when
 * its wait ends, and Update stops Attack when the state is left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp 
{
    public class EnemyAttackState : EnemyBaseState
    {
        private float time;
        private bool block = false;
        /// <summary>
        /// Update clears it before starting Attack, and only Attack's end sets it again, so at most
        /// one Attack coroutine runs at a time.
        /// </summary>
        private bool canAttack = true;
        /// <summary>
        /// Handle of the running Attack, kept so leaving range can stop it.
        /// </summary>
        private Coroutine attack;

        public EnemyAttackState(GameObject npc)
        {
            this.stateName = "EnemyAttackState";
            this.AssignEnemyVariables(npc);
            this.time = this.enemyController.TimeBetweenAttacks;
            this.characterController.Move(Vector3.zero);
        }

        public override BaseState Update()
        {
            Animator.SetFloat("Speed", CalculateSpeed());

                if (this.block == true)
                {
                    return this;
                }

                this.Distance = this.CalculateDistance();
                // With AttackRange 1.5, a distance of 1.6 leaves the state, while exactly 1.5
                // stays and attacks.
                if (this.Distance > this.enemyController.AttackRange)
                {
                    Animator.SetBool("Attack", false);
                    // The attack ends with the state, so it cannot switch off a later attack's hit
                    // boxes.
                    if (attack != null) CoroutineRunner.Instance.StopCoroutine(attack);
                    this.enemyController.DisableHitBoxes();
                    return new EnemyWalkToPlayerState(this.Npc, true);
                }

                this.LookAtPlayer();
                if (this.canAttack == true)
                {   
                    this.canAttack = false;
                    attack = CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(Attack());
                }


            // Gravity is applied only on frames that stay in this state.
            this.HandleKeepToGround();
            return this;
        }

        private IEnumerator Attack()
        {
            // Hit boxes stay on for the whole TimeBetweenAttacks wait, or until the state is left.
            Animator.SetBool("Attack", true);
            this.enemyController.EnableHitBoxes();
            // The int overload of Range excludes 6, so the roll is 0 to 5, and each of the six
            // cases below is picked with equal chance.
            int randomAttack = UnityEngine.Random.Range(0, 6);
            switch (randomAttack)
            {
                case 0:
                    Animator.SetTrigger(AnimationTags.KickWeistRight);
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "KickMiss", enemy = true });
                    break;
                case 1:
                    Animator.SetTrigger(AnimationTags.KickWeistLeft);
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "KickMiss", enemy = true });
                    break;
                case 2:
                    Animator.SetTrigger(AnimationTags.PunchWeistRight);
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "HitMiss", enemy = true });
                    break;
                case 3:
                    Animator.SetTrigger(AnimationTags.PunchWeistLeft);
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "HitMiss", enemy = true });
                    break;
                case 4:
                    Animator.SetTrigger(AnimationTags.KickHeadRight);
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "KickMiss", enemy = true });
                    break;
                case 5:
                    Animator.SetTrigger(AnimationTags.KickHeadLeft);
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "KickMiss", enemy = true });
                    break;
            }

            // canAttack stays false during this wait, so with TimeBetweenAttacks 1.5 a new attack
            // is rolled at most once every 1.5 seconds.
            yield return new WaitForSeconds(this.enemyController.TimeBetweenAttacks);

            this.enemyController.DisableHitBoxes();
            canAttack = true;
        }
    }
}
