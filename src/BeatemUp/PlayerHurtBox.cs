/*
 * Player's damageable collider. When an enemy hit box enters its trigger, it passes the enemy's
 * damage, its own body part and the enemy's attacking body part to PlayerController.TakeDamage.
 */
using UnityEngine;

namespace BeatemUp
{
    public class PlayerHurtBox : MonoBehaviour
    {
        [SerializeField]
        BodyParts bodyPart;
        PlayerController playerController;

        void Start()
        {
            playerController = GetComponentInParent<PlayerController>();
            if (playerController == null)
            {
                Debug.LogWarning("Nie znaleziono PLayerController w obiekcie nadrzędnym!");
            }
        }
        private void OnTriggerEnter(Collider other)
        {
            // Colliders without an EnemyHitBox are ignored.
            EnemyHitBox hitBox = other.GetComponent<EnemyHitBox>();
            if (hitBox != null)
            {
                // GetDamage runs first and fills hitBodyPart, because arguments are evaluated left
                // to right, so TakeDamage receives the filled value.
                playerController.TakeDamage(hitBox.GetDamage(out BodyParts hitBodyPart), bodyPart, hitBodyPart);
            }
        }
    }
}
