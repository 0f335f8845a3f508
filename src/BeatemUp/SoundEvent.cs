/*
 * Payload asking for a clip to be played at a given volume.
 */
using UnityEngine;

namespace BeatemUp
{
    public class SoundEvent : BaseEvent
    {
        public float Volume;
        public AudioClip AudioClip;

    }
}
