/*
 * Marker event with no data, used as a bus key.
 */
using UnityEngine;

namespace BeatemUp
{
    public class SpawnerDogTriggerEvent : BaseEvent
    {
    }
}
