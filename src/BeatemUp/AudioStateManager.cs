/*
 * Holds two on/off sound flags in a lazily created shared instance. Each toggle flips its flag and
 * then fires a SoundToggleEvent on the EventBus that names which kind of sound changed.
 */
using UnityEngine;
using BeatemUp;

namespace BeatemUp
{
    public class AudioStateManager
    {
        private static AudioStateManager instance;
        public static AudioStateManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // The instance is created with new on first access because the class is a
                    // plain object, not a Unity component.
                    instance = new AudioStateManager();
                }
                return instance;
            }
        }

        void Awake()
        {

        }

        public bool playMusic = true;
        public bool playHitSounds = true;

        public void ToggleMusic()
        {
            playMusic = !playMusic;
            // The event carries only the sound type, and the new on/off value stays in playMusic.
            EventBus.Instance.Fire<SoundToggleEvent>(new EventData(new SoundToggleEvent { soundType = SoundToggleEvent.SoundType.Music }));
        }

        public void ToggleFX()
        {
            playHitSounds = !playHitSounds;
            EventBus.Instance.Fire<SoundToggleEvent>(new EventData(new SoundToggleEvent { soundType = SoundToggleEvent.SoundType.Fx }));
        }

    }
}
