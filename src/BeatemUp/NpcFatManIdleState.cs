/*
 * Keeps the fat man NPC waiting until the player comes within his DistanceView, then hands over to
 * NpcFatManStandUpState. It takes its references directly from the GameObject and the
 * GameController. It writes its state name, and the distance measured each frame, onto the
 * NpcFatManController.
 */
using UnityEngine;


namespace BeatemUp
{
     public class NpcFatManIdleState : EnemyBaseState
     {
        NpcFatManController npcFatManController;
        public NpcFatManIdleState(GameObject npc)
        {
            stateName = nameof(NpcFatManIdleState);

            Npc = npc;
            this.PlayerController = GameController.Instance.PlayerController;
            characterController = Npc.GetComponent<CharacterController>();
            Animator = Npc.GetComponent<NpcFatManController>().animator;
            npcFatManController = npc.GetComponent<NpcFatManController>();
            npcFatManController.stateStr = stateName;
        }
        public override BaseState Update()
        {
           
            Distance = CalculateDistance();
            npcFatManController.Distatnce = Distance;
            if (Distance <= npcFatManController.DistanceView)
            {
                return new NpcFatManStandUpState(Npc);
            }
            return this;
        }
     }
  

}
