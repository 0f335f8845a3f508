/*
 * Sits on a player attack collider and reports the damage for its configured body part, asking the
 * PlayerController found on a parent.
 */
using UnityEngine;

namespace BeatemUp
{
    public class PlayerHitBox : MonoBehaviour
    {
        [SerializeField]
        BodyParts bodyPart;

        PlayerController playerController;
        void Start()
        {
            // The controller is looked up once, in Start.
            playerController = GetComponentInParent<PlayerController>();
            if (playerController == null)
            {
                Debug.LogWarning("Nie znaleziono EnemyController w obiekcie nadrzędnym!");
            }
        }

        /// <summary>
        /// Returns the configured body part through the out parameter and the matching damage from
        /// the controller. It throws if Start found no controller.
        /// </summary>
        public float GetDamage(out BodyParts hitbodyPart)
        {
            hitbodyPart = bodyPart;
            return playerController.DamageToEnemy(bodyPart);
        }
    }
}
