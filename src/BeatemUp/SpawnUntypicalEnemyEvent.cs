/*
 * Payload for spawning a special enemy of a given type at a world position, with an optional tag.
 */
using UnityEngine;

namespace BeatemUp
{
    public class SpawnUntypicalEnemyEvent : BaseEvent
    {
        public EnemyType enemyType;
        public string tag;
        public Vector3 position;
    }
}
