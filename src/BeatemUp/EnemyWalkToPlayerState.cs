/*
 * Drives a generic enemy toward the player one frame at a time and picks the next state by
 * distance: beyond DistanceView it returns an idle state, within AttackRange an attack state, and
 * otherwise it turns toward the player, steps forward and keeps to the ground. When created with
 * lostAttackRange set, the state holds still and only updates the Speed parameter until a
 * coroutine clears the block after TimeAfterLostAttackDisntance. Building the state resets every
 * animator trigger, so triggers set by the previous state do not fire here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp
{
    public class EnemyWalkToPlayerState : EnemyBaseState
    {
        /// <summary>
        /// While true, Update returns this state without measuring distance or moving. Only
        /// WaitAfterLostAttackRange clears it.
        /// </summary>
        bool block;
        public EnemyWalkToPlayerState(GameObject npc, bool lostAttackRange = false)
        {
            stateName = nameof(EnemyWalkToPlayerState);

            block = lostAttackRange;
            AssignEnemyVariables(npc);
            ResetAllTriggers();

            if (lostAttackRange)
            {
                CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(WaitAfterLostAttackRange());
            }
        }

        public override BaseState Update()
        {
            Animator.SetFloat("Speed", CalculateSpeed());
            if (block)
            {
                return this;
            }
            Distance = CalculateDistance();
            // The view check runs before the range check, so an enemy whose DistanceView is
            // smaller than its AttackRange goes idle instead of attacking.
            if(Distance > enemyController.DistanceView)
            {
                return new EnemyIdleState(Npc);
            }
            if (Distance <= enemyController.AttackRange)
            {
                return new EnemyAttackState(Npc);
            }
            LookAtPlayer();
            Move();
            HandleKeepToGround();
            return this;
        }

        void Move()
        {
            Vector3 delta = Npc.transform.forward * enemyController.Speed * Time.deltaTime;
            // The step is applied once: through the rigidbody or through the controller, the one
            // that CalculateSpeed reads.
            if (moveWithRigidbody)
            {
                rb.MovePosition(rb.position + delta);
            }
            else
            {
                characterController.Move(delta);
            }
            Animator.SetFloat("Speed", CalculateSpeed());
            previousPosition = Npc.transform.position;
        }
        IEnumerator WaitAfterLostAttackRange()
        {
            yield return new WaitForSeconds(enemyController.TimeAfterLostAttackDisntance);
            block = false;
        }
        public void ResetAllTriggers()
        {
            foreach (var param in Animator.parameters)
            {
                if (param.type == AnimatorControllerParameterType.Trigger)
                {
                    Animator.ResetTrigger(param.name);
                }
            }
        }
    }

}
