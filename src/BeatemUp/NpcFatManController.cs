using UnityEngine;

namespace BeatemUp
{
    /// <summary>
    /// The fat man NPC: sits until the player comes near, then stands up, screams and runs along
    /// his waypoints. It starts in NpcFatManIdleState and runs its state each frame.
    /// </summary>
    public class NpcFatManController : MonoBehaviour
    {
        [Header("State")]
        public string stateStr;
        public float Distatnce;

        [Header("Npc")]
        public Animator animator;
        public float DistanceView = 4f;
        public float Speed = 3f;

        [Header("Waypoints")]
        public GameObject[] Waypoints;
        public float DistanceToWaypoint = 0.5f;

        [Header("Sounds")]
        public AudioClip FootStep;
        public AudioClip Scream;

        private AudioSource audioSource;
        BaseState state;

        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        void Start()
        {
            state = new NpcFatManIdleState(gameObject);
        }

        void Update()
        {
            state = state?.Update();
        }

        public void PlayFootStep()
        {
            audioSource.clip = FootStep;
            audioSource.loop = true;
            audioSource.Play();
        }

        public void PlayScream()
        {
            audioSource.PlayOneShot(Scream);
        }

        public void DestroyMe()
        {
            Destroy(gameObject);
        }
    }
}
