/*
 * Turns game events into sound and visual feedback. One persistent instance survives scene loads
 * and subscribes to four event types in Start. Effects play as one-shots on a shared AudioSource,
 * and music loops on a second source added at runtime. Sound events are dispatched by eventName to
 * random or indexed clips, and visual events spawn short-lived prefabs. The camera reference is
 * refreshed on every scene load because the instance outlives the scene it was created in.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace BeatemUp
{
    public class FxAndSoundController : MonoBehaviour
    {
        [Header("Audio effects")]
        public AudioSource audioSource;
        public AudioClip[] hitSound;
        public AudioClip[] comboSound;
        public AudioClip[] hitMissSound;
        public AudioClip[] KickSounds;
        public AudioClip[] KickMissSounds;
        public AudioClip[] DieSounds;
        public AudioClip[] WerewolfSounds;
        public AudioClip gruntSound;
        public AudioClip thunder;

        [Header("Music")]
        public AudioClip[] MusicClips;
        private AudioSource musicSource;

        [Header("Visual effects")]
        public GameObject ThunderVisualEffect;
        public GameObject DeadSkullEffect;
        public GameObject SoulEscapeEffect;

        public GameObject[] HitVisualEffect;

        private Camera camera;

        public static FxAndSoundController instance;

        public float ThunderLastingTime = 2.5f;



        void Awake()
        {
            if (instance == null)
            {
                // The first instance claims the static reference; any later copy, such as one in a
                // reloaded scene, destroys its own game object so only one instance keeps playing.
                instance = this;
                DontDestroyOnLoad(gameObject);
                // Camera.main belongs to the loaded scene, so without this hook SpawnHitEffect
                // would keep converting positions with the previous scene's camera.
                SceneManager.sceneLoaded += OnSceneLoaded;
            } else
            {
                Destroy(gameObject);
            }
        }

        void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
        {
            camera = Camera.main;
        }

        void Start()
        {
            camera = Camera.main;
            
            // This replaces any inspector-assigned audioSource with the component on this object.
            audioSource = GetComponent<AudioSource>();
            // Music gets its own source, so the volume changes in PlaySound and the Stop in
            // StopAudio never affect the music track.
            musicSource = gameObject.AddComponent<AudioSource>();

            EventBus.Instance.Register<SoundEvent>(PlaySound);
            EventBus.Instance.Register<VisualEffectEvent>(PlayVisualEffect);
            EventBus.Instance.Register<PlayMusicClipEvent>(PlayMusic);
            EventBus.Instance.Register<SoundToggleEvent>(ToggleSound);
        }

        void PlayMusic(EventData data)
        {
            // The clip loops on the music source; the sender's indeks selects it.
            musicSource.clip = MusicClips[data.indeks];
            musicSource.loop = true;
            // The mute flag is reapplied for every new track, so a disabled music setting stays in
            // force when the clip changes; indeks must be a valid index into MusicClips.
            musicSource.mute = !AudioStateManager.Instance.playMusic;
            musicSource.Play();
        }

        void ToggleSound(EventData data)
        {
            var toggle = data.data as SoundToggleEvent;
            if (toggle == null) return;
            // The current setting is read instead of flipping mute, so repeated toggle events
            // agree with AudioStateManager; any soundType other than Music controls the effects
            // source.
            if (toggle.soundType == SoundToggleEvent.SoundType.Music)
            {
                musicSource.mute = !AudioStateManager.Instance.playMusic;
            }
            else
            {
                audioSource.mute = !AudioStateManager.Instance.playHitSounds;
            }
        }



        void PlaySound(EventData data)
        {
            if (data.enemy)
            {
                // Volume is set on the source itself and stays until the next sound event.
                // PlayOneShot scales it further: an enemy yelp sent with Volume 0.5 plays at 0.8 ×
                // 0.5 = 0.4.
                audioSource.volume=0.8f;
            } else
            {
                audioSource.volume = 1.0f;
            }

            if (data.eventName == "Thunder")
            {
                PlayThunder(ThunderLastingTime);

            } else
            if (data.eventName == "Hit")
            {
                PlayHitSound(data, hitSound);
            }
            else if (data.eventName == "Combo")
            {
                PlayComboSound(data, comboSound);
            }
            
            else if (data.eventName == "Kick")
            {
                PlayHitSound(data, KickSounds);
            }

            else if (data.eventName == "HitMiss")
            {
                PlayHitSound(data, hitMissSound);
            }
            else if (data.eventName == "KickMiss")
            {
                PlayHitSound(data, KickMissSounds);
            }
            else if (data.eventName == "Die")
            {
                PlayDieSound();
            }
            else if (data.eventName == "Dialog")
            {
                PlayDialogSoundLetter(data);
            }

            else if (data.eventName == "DogKicked")
            {
                 PlayYelpDog(data);
            }

            else if (data.eventName == "WereWolf")
            {
                        PlayWereWolfSound(data);
            }
            
            else
            {
                // Any eventName not matched above falls back to the first hit clip.
                audioSource.PlayOneShot(hitSound[0]);
            }
        }

        void PlayDieSound()
        {
            int indeks = Random.Range(0, DieSounds.Length);
            audioSource.PlayOneShot(DieSounds[indeks]);
        }

        void PlayHitSound(EventData data, AudioClip[] hitSounds)
        {
            // The integer Random.Range excludes its upper bound, so three clips give an index from
            // 0 to 2. An empty array yields index 0, which is out of range.
            int indeks = Random.Range(0, hitSounds.Length);
            audioSource.PlayOneShot(hitSounds[indeks]);
        }

        void PlayComboSound(EventData data, AudioClip[] combo)
        {
            // The sender chooses the clip directly, so indeks must be within the array passed in.
            int indeks = data.indeks;
            audioSource.PlayOneShot(combo[indeks]);
        }

        void PlayYelpDog(EventData data)
        {
            // The clip and volume come from the event payload rather than from this controller's
            // arrays; a missing payload or clip plays nothing.
            SoundEvent soundEvent = data.data as SoundEvent;
            if (soundEvent == null) return;

            if (soundEvent.AudioClip == null)
            {
                return;
            }
            float volume = soundEvent.Volume;
            AudioClip yelp = soundEvent.AudioClip;
            
            audioSource.PlayOneShot(yelp, volume);
        }

        void PlayDialogSoundLetter(EventData data)
        {
            SoundEvent soundEvent = data.data as SoundEvent;
            if (soundEvent != null)
            {
                AudioClip letterSound = soundEvent.AudioClip;
                float volume = soundEvent.Volume;
                if(letterSound!= null) { 
                    audioSource.PlayOneShot(letterSound, volume);
                }
            }
        }

        void PlayWereWolfSound(EventData data)
        {
            int indeks = data.indeks;
            audioSource.PlayOneShot(WerewolfSounds[indeks]);
        }

        void PlayThunder(float duration)
        {

            audioSource.PlayOneShot(thunder);
        

            // StopAudio stops the whole shared source, so any other clip still playing after
            // ThunderLastingTime seconds is cut off too. A newer thunder moves the stop to its own
            // end.
            CancelInvoke("StopAudio");
            Invoke("StopAudio", duration);
        }

        void StopAudio()
        {
            audioSource.Stop(); 
        }

        void PlayVisualEffect(EventData data)
        {
            if (data.eventName == "Hit")
            {
                SpawnHitEffect(data);
            }
            else if (data.eventName == "Thunder")
            {
                // The Thunder payload must be a boxed Vector3, otherwise this cast throws.
                Vector3 pos = (Vector3)data.data;

                // The bolt is placed half a unit along world z from the given point.
                Vector3 ThunderPoint = pos + new Vector3(0, 0, 0.5f);

                GameObject temp = Instantiate(ThunderVisualEffect, ThunderPoint, Quaternion.identity);

                Destroy(temp, 0.5f);
            }
        }

        void SpawnHitEffect(EventData data)
        {
            Vector3 hit_point = ((VisualEffectEvent)data.data).Position;
            float damage = ((VisualEffectEvent)data.data).Damage;

            // Screen-space z is the depth in world units from the camera. Subtracting 0.7 and
            // converting back keeps the same on-screen spot but moves the effect toward the
            // camera, so a hit 10 units away spawns its effect 9.3 units away, in front of the
            // character.
            Vector3 screenPos = camera.WorldToScreenPoint(hit_point);

            screenPos.z -= 0.7f;
            
            Vector3 effect_pos = camera.ScreenToWorldPoint(screenPos);


            GameObject randomEffect = HitVisualEffect[Random.Range(0, HitVisualEffect.Length)];

            GameObject effect = Instantiate(randomEffect, effect_pos, Quaternion.identity);


            // The chosen prefab's name is compared, not the instance's name. Only the number
            // prefab gets a damage label; a damage of 12.5 shows "-12.5".
            if (randomEffect.name == "P_NumberDisplay")
            {
                
                var text = effect.GetComponentInChildren<TextMeshPro>();
                text.text = "-" + damage;
                
            }

            Destroy(effect,2f);

        }



    }


}
