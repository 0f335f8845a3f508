/*
 * Moves the werewolf toward the player each frame until it comes within AttackRange, then switches
 * to EnemyWolfAttackState. Unlike the generic walk state it has no view-distance exit, so once it
 * starts chasing it keeps chasing. Its constructor resets all animator triggers before setting
 * Run, so a leftover attack trigger cannot replace the run animation. With lostAttackRange set,
 * Update returns at once until a coroutine clears the block after TimeAfterLostAttackDisntance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp
{
    public class EnemyWolfWalkToPlayerState : EnemyBaseState
    {
        bool block;
        public EnemyWolfWalkToPlayerState(GameObject npc, bool lostAttackRange=false)
        {
            stateName = nameof(EnemyWolfWalkToPlayerState);

            block = lostAttackRange;
            AssignEnemyVariables(npc);
            ResetAllTriggers();
            Animator.SetTrigger(WereWolfAnimationsTags.Run);
            if (lostAttackRange)
            {
                CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(WaitAfterLostAttackRange());
            }
        }

        public override BaseState Update()
        {
            // While blocked, the Speed parameter is not updated either, because here only Move
            // sets it.
            if(block)
            {
                return this;
            }
            Distance = CalculateDistance();
           
            // The range is checked before moving, so the wolf takes no further step once it is in
            // range.
            if (Distance <= enemyController.AttackRange)
            {
                return new EnemyWolfAttackState(Npc);
            }
         
            LookAtPlayer();
            Move();
            HandleKeepToGround();
            return this;
        }

        void Move()
        {
            Vector3 delta = Npc.transform.forward * enemyController.Speed * Time.deltaTime;
            // The delta is applied once, through the rigidbody or through the controller.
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
