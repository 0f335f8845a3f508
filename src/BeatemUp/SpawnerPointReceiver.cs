/*
 * Spawn point that listens for SpawnerTriggerEvent and acts only when the event's counter equals
 * its own Counter. It then creates each configured enemy at its position over successive frames,
 * turns it toward a LookAt object or the player, gives it stats from its EnemyType and optionally
 * an idle start state. Awake throws if Counter is negative, and Start throws if startStateEnums
 * and enemyTypes differ in length. Outside debug mode its marker mesh and child UI are hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace BeatemUp
{
    public class SpawnerPointReceiver : MonoBehaviour
    {
    
        public EnemyType[] enemyTypes;
        /// <summary>
        /// One entry per enemyTypes entry, at the same index.
        /// </summary>
        public StartStateEnum[] startStateEnums;
        public TextMeshProUGUI text;
        public GameObject LookAt;
   
        /// <summary>
        /// The default -1 means unset; Awake rejects any negative value.
        /// </summary>
        public int Counter=-1;
        bool triggered = false;

        BoxCollider collider;


        /// <summary>
        /// Registers in Awake, so triggers fired during any Start can already reach this point.
        /// </summary>
        private void Awake()
        {
            if(Counter < 0)
            {
                throw new Exception("SpawnerPoint - Counter musi być ustawiony");
            }
            EventBus.Instance.Register<SpawnerTriggerEvent>(onSpawn);
        }

        private void Start()
        {
            // Check to see if all start states are set
            if (startStateEnums.Length != enemyTypes.Length)
            {
                throw new Exception("Liczba stanów startowych musi być równa liczbie obiektów do spawnowania");
            }

            collider = GetComponent<BoxCollider>();
            // disable meshRender, unless the debug view shows the markers
            if (!GameController.Instance.debug)
            {
                GetComponent<MeshRenderer>().enabled = false;

                var canvasRenderers = GetComponentsInChildren<CanvasRenderer>();
                foreach (var renderer in canvasRenderers)
                {
                    // Culling hides the canvas elements without disabling them.
                    renderer.cull = true;
                }
            }


            if(!GameController.Instance.debug)
            {
                GetComponent<MeshRenderer>().enabled = false;

                var canvasRenderers2 = GetComponentsInChildren<CanvasRenderer>();
                foreach (var renderer in canvasRenderers2)
                {
                    renderer.cull = true;
                }
            }
        }


        private void OnDestroy()
        {
            EventBus.Instance.Unsubscribe<SpawnerTriggerEvent>(onSpawn);
        }

        void onSpawn(EventData data)
        {
       
            // Every receiver gets every trigger event; for example, an event with counter 3 spawns
            // only at the receiver whose Counter is 3.
            if (data.counter != Counter)
            {
                return;
            }
            StartCoroutine(Spawn(data));
        }

        /// <summary>
        /// Waits one frame before creating each enemy and one after, so N enemy types take about 2N
        /// frames. The debug label is updated at the end.
        /// </summary>
        IEnumerator Spawn(EventData data)
        {
            int indeks = data.indeks;
            int i = 0;
            foreach (var enemy in enemyTypes)
            {
                yield return null;
                GameObject enemyGameObject = Instantiate(enemy.enemyPrefab, transform.position, Quaternion.identity);
                 Vector3 PlayerPosition = GameController.Instance.PlayerController.transform.position;
                 // Without a LookAt object, the target is the player's X and Z at this point's
                 // height, so the enemy turns only about the vertical axis.
                 Vector3 lookAt = LookAt != null ? LookAt.transform.position : new Vector3(PlayerPosition.x, transform.position.y, PlayerPosition.z);
                 enemyGameObject.transform.LookAt(lookAt);

                 EnemyController controller = enemyGameObject.GetComponent<EnemyController>();
                EnemyDataClass enemyData = enemy.GetEnemyData();
                // Each enemy gets a fresh data object from its asset.
                controller.SetEnemyData(enemyData);

                // Only Idle is applied here; other start state values set no state in this method.
                if (startStateEnums[i] == StartStateEnum.Idle)
                {
                    controller.SetState(new EnemyIdleState(enemyGameObject));
                }

                yield return null;
                i++;
            }
            // Shows the player index carried by the trigger event.
            text.text = "Received " + indeks.ToString();
            Debug.Log($"From SpawnerPoint {data.indeks} {data.counter}");
        }
    }
}
