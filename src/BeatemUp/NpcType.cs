/*
 * Asset for one NPC kind with the same fields as EnemyType. Its GetNpcData builds the same
 * EnemyDataClass, so NPC stats go through the enemy data path.
 */
using UnityEngine;

namespace BeatemUp
{
    [CreateAssetMenu(fileName = "NpcType", menuName = "ScriptableObjects/NpcType", order = 1)]
    public class NpcType : ScriptableObject
    {
        public GameObject enemyPrefab;
        public RuntimeAnimatorController animatorController;
        public Avatar Avatar;
        public float MaxHealth;
        public float Speed;
        public float Damage;
        public float TimeBetweenAttacks;
        public float AttackRange;
        public float DistanceView;
        public float TimeAfterLostAttackDisntance;

        /// <summary>
        /// Returns a new EnemyDataClass with the same arguments, in the same order, as
        /// EnemyType.GetEnemyData. The prefab and Avatar are not included.
        /// </summary>
        public EnemyDataClass GetNpcData()
        {
            return new EnemyDataClass(MaxHealth, Speed, Damage,
                                      TimeBetweenAttacks, AttackRange,
                                      DistanceView, TimeAfterLostAttackDisntance,
                                      animatorController);
        }
    }
}
