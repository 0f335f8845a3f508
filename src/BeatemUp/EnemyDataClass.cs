/*
 * Plain holder for one enemy type's stats and animator controller, which EnemyController reads
 * through its properties after SetEnemyData. The constructor copies each argument into the field
 * of the same name. The fields stay public, so they can be changed later, and any controller
 * holding this instance sees the change.
 */
using UnityEngine;


namespace BeatemUp
{
    public class EnemyDataClass
    {
        public float MaxHealth;
        public float Speed;
        public float Damage;
        public float TimeBetweenAttacks;
        public float AttackRange;
        public float DistanceView;
        public float TimeAfterLostAttackDisntance;
        public RuntimeAnimatorController AnimatorController;


        public EnemyDataClass(float maxHealth, float speed, float damage,
                    float timeBetweenAttacks, float attackRange,
                    float distanceView, float timeAfterLostAttackDisntance,
                    RuntimeAnimatorController animatorController)
        {
            MaxHealth = maxHealth;
            Speed = speed;
            Damage = damage;
            TimeBetweenAttacks = timeBetweenAttacks;
            AttackRange = attackRange;
            DistanceView = distanceView;
            TimeAfterLostAttackDisntance = timeAfterLostAttackDisntance;
            AnimatorController = animatorController;
        }
    }
}
