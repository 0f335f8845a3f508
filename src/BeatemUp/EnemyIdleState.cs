/*
 * Waits for the player. Each frame it applies gravity and measures the distance; it switches to
 * EnemyWalkToPlayerState once the player is within DistanceView, and otherwise turns to face them.
 */
using UnityEngine;

namespace BeatemUp 
{ 
    public class EnemyIdleState : EnemyBaseState
    {
        public EnemyIdleState(GameObject npc)
        {
            this.stateName = "EnemyIdleState";
            this.AssignEnemyVariables(npc);
            Animator.SetFloat("Speed", 0);
        }

        public override BaseState Update()
        {           
            this.HandleKeepToGround();
            // Obliczenia do określenia czy dystans jest okay
            this.Distance = this.CalculateDistance();

            // The comparison is inclusive: a distance equal to DistanceView already starts the
            // walk.
            if (this.Distance <= this.enemyController.DistanceView)
            {
                return new EnemyWalkToPlayerState(this.Npc, false);
            }

            this.LookAtPlayer();
            return this;
        }
    }
}
