/*
 * Carries the parameters of a camera switch: a target given by index or tag, whether the switch is
 * instant, and an optional delay in seconds.
 */
using UnityEngine;

namespace BeatemUp
{
    public class ChangeCameraEvent : CameraEvent
    {
        public int CameraIndex { get; set; }
        public string Tag { get; set; }

        public bool Instant { get; set; }

        public bool Delay { get; set; }
        public float DelayBeforChangeInSec { get; set; }
    }
}
