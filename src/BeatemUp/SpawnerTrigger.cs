/*
 * Trigger volume that reacts to a player entering it. It either ends the level for the matching
 * side, or first optionally sends a checkpoint and then fires SpawnerTriggerEvent, one frame
 * apart, for each spawn point number listed for that player, followed by an optional dog spawn
 * event. The left player uses the left-to-right lists and the right player the right-to-left ones.
 * With DisableOnTrigger the spawning runs once and the collider is switched off at the end.
 * Outside debug mode its renderers and UI are hidden.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace BeatemUp
{
    public class SpawnerTrigger : MonoBehaviour
    {

        /// <summary>
        /// When true, spawning runs only once and the collider is disabled after the last event.
        /// </summary>
        public bool DisableOnTrigger = true;
 
        [Header("-- Checkpoint --")]
        public bool SendPlayerPosition;

        [Header("-- Spawner Points Numbers--")]
        public int[] PlayerFromLeftToRight;
        public int[] PlayerFromRightToLeft;

        [Header("-- Spawn Dog")]
        public int SpawnDogFromLeftToRight;
        public int SpawnDogFromRightToLeft;

        [Space(30)]
        [Header(" - Other - ")]
        public TextMeshProUGUI text;

        [Header("End Level")]
        public bool EndLevelPlayerLeft=false;
        public bool EndLevelPlayerRight;

       /// <summary>
       /// Set when spawning starts and checked on later entries when DisableOnTrigger is on.
       /// </summary>
       bool triggered = false;

        BoxCollider collider;


        private void Awake()
        {
        }


        private void Start()
        {
            // The label shows the object's name, for debug view.
            text.text = gameObject.name;
            // get boxcollider component
            collider = GetComponent<BoxCollider>();

            if (!GameController.Instance.debug)
            {
                GetComponent<MeshRenderer>().enabled = false;

                // Includes the MeshRenderer already turned off above, plus all child renderers.
                var renderers = GetComponentsInChildren<Renderer>();

                foreach (var renderer in renderers)
                {
                    renderer.enabled = false;
                }
            
                var canvasRenderers2 = GetComponentsInChildren<CanvasRenderer>();
                foreach (var renderer in canvasRenderers2)
                {
                    renderer.cull = true;
                }
            }
        }




        private void FireEvent(EventData data)
        {
        }



        private void OnTriggerEnter(Collider other)
        {

            // The entering object must have a PlayerController; otherwise GetComponent returns
            // null and reading PlayerIndex throws.
            int playerIndex =other.gameObject.GetComponent<PlayerController>().PlayerIndex;

            // End-level checks come first and return, so an end-level trigger never sends a
            // checkpoint or spawns enemies for that side.
            if(EndLevelPlayerLeft && playerIndex == PlayerTags.PlayerLeft)
            {
                EventBus.Instance.Fire<EndLevelEvent>(new EventData(new object()));
                return;
            }
            else if(EndLevelPlayerRight && playerIndex == PlayerTags.PlayerRight)
            {
                EventBus.Instance.Fire<EndLevelEvent>(new EventData(new object()));
                return;
            }




            // The checkpoint is sent on every entry, including entries after the spawn has already
            // run.
            if(SendPlayerPosition)
            { 
                EventData eventData2 = new EventData(new CheckpointEvent
                {
                    position = transform.position
                });
                EventBus.Instance.Fire<CheckpointEvent>(eventData2);
            }
        
            // Spawning keeps going over the next frames while the collider is still enabled, so a
            // trigger that disables itself fires once, however often it is entered meanwhile.
            if (DisableOnTrigger && triggered) return;
            // Set before the coroutine starts, so a second entry in the same frame is already
            // blocked.
            triggered = true;
            StartCoroutine(Trigger(playerIndex));
            // Debug text showing the player index and whether the collider is still enabled.
            text.text = $"Fired {playerIndex}\nenabled ={collider.enabled}";


            Debug.Log($"From Spawmer {other.name} \nenabled={collider.enabled}");
        }

        /// <summary>
        /// Picks the spawn list and dog number by player index. An index that is neither left nor
        /// right leaves list null, and the foreach throws.
        /// </summary>
        IEnumerator Trigger(int playerIndeks)
        {
        
 
            int[] list = null;
            int spawnDog = 0;

            if (playerIndeks == PlayerTags.PlayerLeft)
            {
                list = PlayerFromLeftToRight;
                spawnDog = SpawnDogFromLeftToRight;
            }
            else if (playerIndeks == PlayerTags.PlayerRight)
            {
                list = PlayerFromRightToLeft;
                spawnDog = SpawnDogFromRightToLeft;
            }

            foreach (var spawnPointNumber in list)
            {
                // Waits one frame before each event, so receivers start their spawns on separate
                // frames.
                yield return null;
                // counter picks the receiver, and indeks carries the player index that the
                // receiver shows on its label.
                EventData eventData = new EventData(playerIndeks)
                {
                    counter = spawnPointNumber,
                    indeks = playerIndeks
                };
                EventBus.Instance.Fire<SpawnerTriggerEvent>(eventData);
            }

            yield return null;

            // For example, SpawnDogFromLeftToRight = 2 sends a dog event with counter 2 when the
            // left player enters.
            if (spawnDog > 0)
            {
                //Spawn Dog
                EventData eventData = new EventData(playerIndeks)
                {
                    counter = spawnDog,
                    indeks = playerIndeks
                };
                EventBus.Instance.Fire<SpawnerDogTriggerEvent>(eventData);
            }


            triggered = true;
            if (DisableOnTrigger)
            {
                // The collider is disabled only after every event has been sent.
                collider.enabled = false;
            }


        }
    }
}
