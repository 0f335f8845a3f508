/*
 * Marks a collider that receives damage for an enemy. When a trigger overlaps a player hit box, it
 * takes the damage and attacking body part from that box and passes them, with its own body part,
 * to the parent EnemyController.
 */
using UnityEngine;

namespace BeatemUp
{
    public class EnemyHurtBox : MonoBehaviour
    {
        [SerializeField] private BodyParts bodyPart;
        private EnemyController enemyController;


        private void Start()
        {
            // Szukaj skryptu w obiektach nadrzędnych
            enemyController = GetComponentInParent<EnemyController>();

            if (enemyController == null)
            {
                Debug.LogError("Nie znaleziono EnemyController w obiekcie nadrzędnym!");
                throw new System.Exception("Nie znaleziono EnemyController w obiekcie nadrzędnym!");
            }
        }
        /// <summary>
        /// Colliders without a PlayerHitBox are ignored. For real hits, the controller's own window
        /// decides whether the damage counts.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            var hitBox = other.GetComponent<PlayerHitBox>();
            if (hitBox != null)
            {
                float damage = hitBox.GetDamage(out BodyParts hitBodyPart);
                enemyController.TakeDamage(damage, bodyPart, hitBodyPart, transform.position);
            }
        }
    }
}
