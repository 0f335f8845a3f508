/*
 * Makes the fat man run along the waypoints listed on his NpcFatManController. Each frame he faces
 * the current target and steps forward at Speed; once he is within DistanceToWaypoint, the index
 * moves on to the next waypoint. Passing the last waypoint calls DestroyMe. Each target is set to
 * the NPC's own height, so distance and facing ignore height differences between waypoints.
 */
using UnityEngine;

namespace BeatemUp
{
    public class NpcFatManRunState : EnemyBaseState
    {
        GameObject[] waypoints;
        /// <summary>
        /// Index of the current target in waypoints. It starts at 0, which matches the first target
        /// set in the constructor.
        /// </summary>
        int indeks ;
        Vector3 targetPosition;
        NpcFatManController npcFatManController;
        public NpcFatManRunState(GameObject npc)
        {
            stateName = nameof(NpcFatManRunState);
            
            Npc = npc;
            this.PlayerController = GameController.Instance.PlayerController;
            characterController = Npc.GetComponent<CharacterController>();
            Animator = Npc.GetComponent<NpcFatManController>().animator;
            npcFatManController = npc.GetComponent<NpcFatManController>();
            npcFatManController.stateStr = stateName;
            Animator.SetTrigger(AnimationTags.NpcRunning);
            // Waypoints must hold at least one entry, because the first one is read right below.
            waypoints = npcFatManController.Waypoints;
            // Like later targets, the first target is flattened to the NPC height, so LookAt only
            // turns it around the vertical axis.
            targetPosition = waypoints[0].transform.position;
            targetPosition.y = Npc.transform.position.y;
            npcFatManController.PlayFootStep();
        }
        public override BaseState Update()
        {
            LookAtTarget();
            HandleMove();
           
            return this;
        }

        private void HandleMove()
        {
            // The step always follows the facing that LookAtTarget set earlier in the same Update.
            Vector3 direction = Npc.transform.forward * npcFatManController.Speed * Time.deltaTime;
            characterController.Move(direction);
          
            Distance = CalculateDistanceToTarget();
            if (Distance <= npcFatManController.DistanceToWaypoint)
            {
                indeks++;
                // For example, with three waypoints, reaching the third raises indeks to 3, which
                // equals Length. The NPC is then destroyed instead of the code reading past the
                // array.
                if(indeks >= waypoints.Length)
                {
                    npcFatManController.DestroyMe();
                    return;
                }
                targetPosition = waypoints[indeks].transform.position;
                targetPosition.y = Npc.transform.position.y;
            }
        }

        protected float CalculateDistanceToTarget()
        {
            Distance = Vector3.Distance(Npc.transform.position, targetPosition);
            return Distance;
        }

        protected void LookAtTarget()
        {
            Npc.transform.LookAt(targetPosition);
        }

    }

}
