/*
 * Marker event with no data, used as a bus key.
 */
using UnityEngine;
using UnityEngine.Playables;

namespace BeatemUp
{
    public class StartGameEvent : BaseEvent
    {
          
    }
}
