/*
 * Event carrying a world position and a damage amount that defaults to 0.
 */
using UnityEngine;

namespace BeatemUp
{
    public class VisualEffectEvent : BaseEvent
    {
        public Vector3 Position;
        public float Damage = 0;
    }
}
