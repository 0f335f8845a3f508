/*
 * Event payload with one world position; SpawnerTrigger fires it carrying its own position.
 */
using UnityEngine;

namespace BeatemUp
{
    internal class CheckpointEvent : BaseEvent
    {
        public Vector3 position;
    }
}
