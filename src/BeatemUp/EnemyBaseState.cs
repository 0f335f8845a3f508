/*
 * Shared data and helpers for enemy states. AssignEnemyVariables fills the BaseState player fields
 * and caches the enemy's components. The helpers face the player, measure speed and distance, and
 * apply simple gravity through the CharacterController. Distance and Speed are public and are
 * updated as side effects of the Calculate methods.
 */
using UnityEngine;

namespace BeatemUp 
{ 
    public abstract class EnemyBaseState : BaseState
    {
        protected EnemyController enemyController;
        protected GameObject Npc;
        protected GameObject PlayerController;
        protected CharacterController characterController;
        protected Rigidbody rb;
        public float Distance;
        public float Speed;
        protected Vector3 previousPosition;
        protected Vector3 velocity = Vector3.zero;
        protected bool moveWithRigidbody = false;
        protected bool isDead = false;

        protected void AssignEnemyVariables(GameObject npc)
        {
            // Fills the BaseState fields from GameController (player, characters, chosen index)
            // before the enemy's own components are cached.
            this.AssignVariables();

            this.Npc = npc;
            previousPosition = this.Npc.transform.position;
            this.PlayerController = GameController.Instance.PlayerController;
      
            this.enemyController = this.Npc.GetComponent<EnemyController>();
            this.characterController = this.Npc.GetComponent<CharacterController>();
            this.rb = this.Npc.GetComponent<Rigidbody>();
            // The animator comes from EnemyController's animator field, not from an Animator
            // component on the NPC.
            this.Animator = this.Npc.GetComponent<EnemyController>().animator;
        }

        protected void LookAtPlayer()
        {
            Vector3 npcPosition = this.PlayerController.transform.position;
            npcPosition.y = this.Npc.transform.position.y; // Utrzymuj poziom na podłodze
            // With UseLookAt the Transform turns itself. The other branch builds a yaw-only
            // rotation that zeroes pitch and roll toward the same floor-level point.
            if (this.enemyController.UseLookAt)
            {
                this.Npc.transform.LookAt(npcPosition);
            }
            else
            {
                // Oblicz kierunek patrzenia
                Vector3 directionToLook = (npcPosition - this.Npc.transform.position).normalized;

                // Ogranicz ruch 'Up i Down'
                directionToLook.y = 0;

                // Utwórz obrót na podstawie kierunku
                Quaternion targetRotation = Quaternion.LookRotation(directionToLook);

                // Opcjonalnie, uniemożliwienie modelowi odchylenia (ograniczenie osi X i Z)
                this.Npc.transform.rotation = Quaternion.Euler(0, targetRotation.eulerAngles.y, 0);
            }
        }

        protected float CalculateSpeed()
        {
            // moveWithRigidbody selects the Rigidbody's velocity, otherwise the
            // CharacterController's; the result is also stored in Speed.
            Speed = moveWithRigidbody ? rb.velocity.magnitude : this.characterController.velocity.magnitude;
            return Speed;
        }

        protected float CalculateDistance()
        {
            Distance = Vector3.Distance(this.Npc.transform.position, this.PlayerController.transform.position);
            return Distance;
        }

        protected void HandleKeepToGround()
        {
            // With UseSimGravity off this returns at once, so the dead-rotation reset below is
            // skipped as well.
            if (!this.enemyController.UseSimGravity) return;

            // Grounded and falling resets vertical speed to -2, so it stops growing but still
            // presses into the floor. At 60 fps the next step adds about -0.16, giving a move of
            // about -0.036 units.
            if (this.characterController.isGrounded && velocity.y < 0)
            {
                velocity.y = -2f;
            }
    
            // Simulate gravity
            velocity.y += gravity * Time.deltaTime;
            characterController.Move(velocity * Time.deltaTime);

            // Dead enemies are held upright by resetting rotation to identity on every call.
            if (isDead)
            {
                this.Npc.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }

        protected float gravity = -9.81f; 
    }
}
