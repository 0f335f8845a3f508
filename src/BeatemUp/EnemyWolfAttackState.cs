/*
 * Runs the werewolf's melee loop while the player stays within AttackRange. Each frame it updates
 * the Speed parameter, faces the player and, when no attack is running, starts one Attack
 * coroutine through CoroutineRunner. The canAttack flag gates the loop: it is set false when an
 * attack starts and true again after TimeBetweenAttacks, so at most one attack runs at a time.
 * Once the player leaves the range, the state clears the Attack bool, stops the running attack,
 * turns the hit boxes off and hands over to a blocked EnemyWolfWalkToPlayerState.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp
{
    public class EnemyWolfAttackState : EnemyBaseState
    {
        private float time;
        bool block;
        /// <summary>
        /// True means the next Update may start a new Attack coroutine. Attack sets it back to true
        /// after its wait.
        /// </summary>
        bool canAttack = true;
        /// <summary>
        /// Holds the running Attack coroutine so that leaving the range can stop it. It stays null
        /// until the first attack starts.
        /// </summary>
        Coroutine attack;
        public EnemyWolfAttackState(GameObject npc)
        {
            stateName = nameof(EnemyWolfAttackState);

            AssignEnemyVariables(npc);
            time = enemyController.TimeBetweenAttacks;
            characterController.Move(Vector3.zero);
        }

        public override BaseState Update()
        {
            Animator.SetFloat("Speed", CalculateSpeed());
            if (block)
            {
                return this;
            }
            Distance = CalculateDistance();
            if (Distance > enemyController.AttackRange)
            {
                Animator.SetBool("Attack", false);
                // The attack ends with the state, so it cannot switch off a later attack's hit
                // boxes.
                if (attack != null) CoroutineRunner.Instance.StopCoroutine(attack);
                enemyController.DisableHitBoxes();
                // Passing true makes the walk state wait TimeAfterLostAttackDisntance before it
                // chases again.
                return new EnemyWolfWalkToPlayerState(Npc, true);
            }
            LookAtPlayer();
            if(canAttack)
            {
                canAttack = false;
                attack = CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(Attack());
            }
            HandleKeepToGround();
            return this;
        }

        /// <summary>
        /// Hit boxes stay enabled for the whole wait, so the wolf can deal damage during the entire
        /// TimeBetweenAttacks window, unless the player leaves the attack range first.
        /// </summary>
        IEnumerator Attack()
        {
            enemyController.EnableHitBoxes();
            // Random.Range with int bounds excludes the upper bound, so randomIndex is 0, 1 or 2
            // and each case below can be chosen. Each case pairs one attack trigger with its own
            // sound index.
            int randomIndex = Random.Range(0, 3);
            switch (randomIndex)
            {
                case 0:
                    Animator.SetTrigger(WereWolfAnimationsTags.Attack1);
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "WereWolf", indeks = 3 });
                    break;
                case 1:
                    Animator.SetTrigger(WereWolfAnimationsTags.Attack2);
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "WereWolf", indeks = 4 });
                    break;
                case 2:
                    Animator.SetTrigger(WereWolfAnimationsTags.Attack3);
                    EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "WereWolf", indeks = 0 });
                    break;
            }
            yield return new WaitForSeconds(enemyController.TimeBetweenAttacks);
            enemyController.DisableHitBoxes();
            canAttack = true;
        }

    }
}
