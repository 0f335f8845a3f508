/*
 * Holds the werewolf in battle idle for a fixed three seconds after it is created, playing the
 * idle trigger and a sound once. After that, each frame it checks whether the player is within
 * DistanceView and, if so, switches to an unblocked EnemyWolfWalkToPlayerState. Until the delay
 * ends it only keeps the wolf on the ground.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp
{
    public class EnemyWolfIdleState : EnemyBaseState
    {
        bool canChangeState;
        public EnemyWolfIdleState(GameObject npc)
        {
            stateName = nameof(EnemyWolfIdleState);
          
            AssignEnemyVariables(npc);
            Animator.SetTrigger(WereWolfAnimationsTags.BattleIdle);
            EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "WereWolf", indeks = 5 });
            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(WaitForChangeState());
        }

        IEnumerator WaitForChangeState()
        {
            yield return new WaitForSeconds(3f);
            canChangeState = true;
        }

        public override BaseState Update()
        {
            HandleKeepToGround();
            if (!canChangeState)
            {
                return this;
            }
            Distance = CalculateDistance();
            if (Distance <= enemyController.DistanceView)
            {
                return new EnemyWolfWalkToPlayerState(Npc,false);
            }
            // Reached only while the player is out of view, so the wolf keeps facing them without
            // moving.
            LookAtPlayer();
           
            return this;
        }
    }
}
