/*
 * Asset for one enemy kind: prefab, animation setup and combat numbers. GetEnemyData packs the
 * numbers and the animator controller into a new EnemyDataClass for a spawned enemy.
 */
using UnityEngine;

namespace BeatemUp
{
    [CreateAssetMenu(fileName = "EnemyType", menuName = "ScriptableObjects/EnemyType", order = 1)]
    public class EnemyType : ScriptableObject
    {
        public GameObject enemyPrefab;
        public RuntimeAnimatorController animatorController;
        public Avatar Avatar;
        public float MaxHealth;
        public float Speed;
        public float Damage;
        public float TimeBetweenAttacks;
        /// <summary>
        /// AttackRange and DistanceView are distances, passed on unchanged to EnemyDataClass.
        /// </summary>
        public float AttackRange;
        public float DistanceView;
        public float TimeAfterLostAttackDisntance;

        /// <summary>
        /// Builds a new EnemyDataClass on every call, so enemies spawned from the same asset never
        /// share a data object. The prefab and Avatar are not passed in.
        /// </summary>
        public EnemyDataClass GetEnemyData()
        {
            return new EnemyDataClass(MaxHealth, Speed, Damage,
                                      TimeBetweenAttacks, AttackRange,
                                      DistanceView, TimeAfterLostAttackDisntance,
                                      animatorController);
        }
    }
}
