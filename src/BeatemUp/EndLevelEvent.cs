/*
 * Marker event type with no data, used as a key on an event bus.
 */
using UnityEngine;

namespace BeatemUp
{
    public class EndLevelEvent : BaseEvent
    {

    }
}
