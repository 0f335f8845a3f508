/*
 * Event payload carrying current and maximum health for a display.
 */
using UnityEngine;

namespace BeatemUp
{
    public class  HealthDisplayChangeEvent : BaseEvent
    {
        public float Health;
        public float MaxHealth;
    }
}
