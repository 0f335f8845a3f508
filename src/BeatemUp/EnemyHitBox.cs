/*
 * Marks a collider that deals an enemy's damage and is tagged with the body part it stands for.
 * GetDamage reports that part and asks the parent EnemyController for the damage value.
 */
using UnityEngine;

namespace BeatemUp
{
    public class EnemyHitBox : MonoBehaviour
    {
        [SerializeField] private BodyParts bodyPart;
        private EnemyController enemyController;

        private void Start()
        {
            // Szukaj skryptu w obiektach nadrzędnych
            enemyController = GetComponentInParent<EnemyController>();

            // GetComponentInParent also searches this object. Throwing at Start makes a hit box
            // with no controller fail immediately rather than on its first hit.
            if (enemyController == null)
            {
                Debug.LogError("Nie znaleziono EnemyController w obiekcie nadrzędnym!");
                throw new System.Exception("Nie znaleziono EnemyController w obiekcie nadrzędnym!");
            }
        }

        public float GetDamage(out BodyParts hitbodyPart)
        {
            hitbodyPart = bodyPart;
            return enemyController.DoDamageToPlayer(bodyPart);
        }
    }
}
