/*
 * Payload that names which sound channel to toggle, music or effects.
 */
using UnityEngine;

namespace BeatemUp
{
    public class SoundToggleEvent : BaseEvent
    {
        public enum SoundType { Music, Fx}

        public SoundType soundType;
    }
}
