/*
 * Event payload that names a music clip by index.
 */
using UnityEngine;

namespace BeatemUp
{
    public class PlayMusicClipEvent : BaseEvent
    {
        public int MusicClipIndex;
    }
}
