/*
 * On the first trigger contact, asks the game event bus to spawn a werewolf beside the player.
 * After 0.6 seconds it plays the kick sound through a SoundEvent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace BeatemUp
{
    public class DogKicked : MonoBehaviour
    {
        public EnemyType wereWolfPrefab;
        public float SpeedAfterKicked = 1f;
        Vector3 addToPosition = new Vector3(5, 0, 0);
        public float distanceToSpawn = 5;
        public bool WereWolfSpawned = false;
        public AudioClip dogKickedSound;
        public DogController dogController;
        private void OnTriggerEnter(Collider other)
        {

            if (WereWolfSpawned)
                return;

            // The spawn side depends on the chosen character. Index 0 places the werewolf
            // distanceToSpawn units along +x, any other index along -x, and it is raised 0.05.
            addToPosition = new Vector3(GameController.Instance.chosenCharacterIndex == 0 ?
                distanceToSpawn : -distanceToSpawn, 0.05f, 0);

            // Set before firing, so any later trigger from any collider returns early and this
            // component spawns at most one werewolf.
            WereWolfSpawned = true;
            // Spawn WereWolf
            var data = new SpawnUntypicalEnemyEvent
            {
                enemyType = wereWolfPrefab,
                position = GameController.Instance.PlayerController.transform.position + addToPosition,
                tag = "WereWolf"
            };

            EventBus.Instance.Fire<SpawnUntypicalEnemyEvent>(new EventData(data));
            StartCoroutine( WaitAndLaunch(0.6f, () => {

                EventBus.Instance.Fire<SoundEvent>(new EventData(new SoundEvent
                {
                    AudioClip = dogKickedSound,
                    Volume = 1
                })
                { enemy = false, eventName = "DogKicked" });
            }));
        }

        public IEnumerator WaitAndLaunch(float sekund, System.Action action)
        {
            yield return new WaitForSeconds(sekund);
            action?.Invoke();
        }
    }
}
