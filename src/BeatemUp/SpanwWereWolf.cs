/*
 * Testing aid: ticking TestSpawnWereWolf in the Inspector fires one werewolf spawn event at this
 * object's position.
 */
using UnityEngine;

namespace BeatemUp
{
    public class SpanwWereWolf : MonoBehaviour
    {
        public EnemyType wereWolfPrefab;
        
        public bool TestSpawnWereWolf;
        void Awake()
        {
        }

        void Start()
        {
        }

        void Update()
        {
            if (TestSpawnWereWolf)
            {
                // Reset first, so each tick spawns exactly once. No tag is set, unlike the spawn
                // fired by DogKicked.
                TestSpawnWereWolf = false;
                var data = new SpawnUntypicalEnemyEvent {
                    enemyType = wereWolfPrefab,
                    position = transform.position
                };

                EventBus.Instance.Fire<SpawnUntypicalEnemyEvent>(new EventData(data));
            }

        }
    }
}
