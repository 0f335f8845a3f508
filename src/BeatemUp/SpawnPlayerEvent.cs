/*
 * Payload describing a player to spawn: prefab, spawn transform, avatar, animator controller and
 * player index. The constructor sets all of them together, and the setters stay public.
 */
using UnityEngine;

namespace BeatemUp
{
    public class SpawnPlayerEvent : BaseEvent
    {
        public GameObject Player { get; set; }
        public Transform Position { get; set; }

        public Avatar Avatar { get; set; }

        public RuntimeAnimatorController Animator { get; set; }

        public int PlayerIndex { get; set; } 

        public SpawnPlayerEvent(int playerIndex , GameObject player, Transform position, Avatar avatar, RuntimeAnimatorController animator)
        {
            Player = player;
            Position = position;
            Avatar = avatar;
            Animator = animator;
            PlayerIndex = playerIndex;
        }
    }
}
