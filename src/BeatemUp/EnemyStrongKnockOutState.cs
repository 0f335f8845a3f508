/*
 * Throws an enemy back after a strong hit. The constructor randomizes the distance, height and
 * duration around GameController's values. Update moves the CharacterController along a straight
 * rising path for kickDuration, then lets it fall under gravity at the same horizontal speed. On
 * landing it either returns the enemy to idle after 1.5 seconds or, with no health left, starts
 * the death coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BeatemUp 
{
    public class EnemyStrongKnockOutState : EnemyBaseState
    {
        int counterFrames = 0;
        /// <summary>
        /// Set at the start of WaitAfterGoWalking and of Die; from then on Update only returns
        /// state, and the flight and landing code stop running.
        /// </summary>
        bool StartElevetionDownOrWalkingProcess = false;
        /// <summary>
        /// These initializers read GameController.Instance when the state is created, so the tuning
        /// values in force at that moment apply to this throw.
        /// </summary>
        float kickHeight = GameController.Instance.kickHeight; // Wysokość skoku
        float randomHeight = GameController.Instance.randomHeight; // Wysokość skoku
        float kickDistance = GameController.Instance.kickDistance; // Odległość skoku
        float randomDistance = GameController.Instance.randomDistance; // Odległość skoku
        float kickDuration = GameController.Instance.kickDuration; // Czas trwania skoku
        float randomDuration = GameController.Instance.randomDuration; // Czas trwania skoku
        float gravity = -9.81f; // Grawitacja
        float currentTime = 0f;
        Vector3 startPosition;
        float verticalVelocity = 0;
        EnemyBaseState state;

        public EnemyStrongKnockOutState(GameObject npc)
        {
            float halfrandomD = this.randomDistance / 2f;
            // Each value is spread evenly around its base as base minus r/2 plus Range(0, r); with
            // kickDistance 3 and randomDistance 1 it lands between 2.5 and 3.5.
            this.kickDistance = this.kickDistance - halfrandomD + Random.Range(0, this.randomDistance);

            float halfrandomH = this.randomHeight / 2f;
            this.kickHeight = this.kickHeight - halfrandomH + Random.Range(0f, this.randomHeight);

            float halfrandomDuration = this.randomDuration / 2f;
            this.kickDuration = this.kickDuration - halfrandomDuration + Random.Range(0f, this.randomDuration);
            state = this;
            this.stateName = "EnemyStrongKnockOutState";
            this.AssignEnemyVariables(npc);
            Animator.SetFloat("Speed", 0);
            Animator.SetTrigger(AnimationTags.StrongKnockOut);

            // Zapisz początkową pozycję
            startPosition = npc.transform.position;

            EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "Die", enemy = true });
        }

        private IEnumerator Die()
        {
            this.StartElevetionDownOrWalkingProcess = true;
            yield return new WaitForSeconds(1f); // Czekaj na zakończenie animacji
            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(this.enemyController.Die());
        }

        public override BaseState Update()
        {
            if (this.StartElevetionDownOrWalkingProcess)
                return state;

            // Zaktualizuj czas
            currentTime += Time.deltaTime;

            Vector3 currentDir = this.enemyController.knockbackDirection;
            // Zeroing z keeps the throw out of depth. The vector is used without normalizing, so
            // its length scales the distance travelled.
            currentDir.z = 0;

            if (currentTime <= kickDuration)
            {
                // Oblicz pozycję na podstawie czasu
                float t = (currentTime / kickDuration);
                float verticalOffset = Mathf.Lerp(0, kickHeight, t);
                Vector3 horizontalOffset = currentDir * Mathf.Lerp(0, kickDistance, t);
                // The target is rebuilt from the start point each frame instead of being
                // accumulated. With kickDuration 0.5, kickHeight 1 and kickDistance 3, at 0.25 s t
                // is 0.5, so the target is 0.5 up and 1.5 along the direction.
                Vector3 targetPosition = startPosition + Vector3.up * verticalOffset + horizontalOffset;

                // Przesuń NPC
                this.characterController.Move(targetPosition - this.Npc.transform.position);
            }
            else
            {
                // Grawitacja
                verticalVelocity += gravity * Time.deltaTime;
                // After the rise the horizontal speed stays at kickDistance / kickDuration (3 /
                // 0.5 = 6 units a second). verticalVelocity starts at 0 and grows downward.
                Vector3 rigidbodyMove = ((currentDir * (kickDistance / kickDuration)) + (Vector3.up * verticalVelocity)) * Time.deltaTime;

                this.characterController.Move(rigidbodyMove);

                // Sprawdź, czy postać wylądowała
                if (currentTime > (kickDuration * 4) || (this.Npc.transform.position.y <= startPosition.y && verticalVelocity < 0) || this.characterController.isGrounded)
                {
                    // Landing is any of three cases: four times kickDuration has passed (2 s for
                    // 0.5), the enemy has fallen back below its start height, or the controller
                    // reports ground.
                    verticalVelocity = 0;

                    // Ustaw pozycję Y na poziom startowy, aby uniknąć przenikania
                    if (this.Npc.transform.position.y < startPosition.y)
                    {
                        this.Npc.transform.position = new Vector3(this.Npc.transform.position.x, startPosition.y, this.Npc.transform.position.z);
                    }

                    // Health above zero stands the enemy for 1.5 s and then idles it; zero or less
                    // runs Die.
                    if (this.enemyController.Health > 0)
                    {
                        CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(WaitAfterGoWalking());
                    }
                    else
                    {
                        CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(this.Die());
                    }
                }
            }

            return this.state;
        }

        private IEnumerator WaitAfterGoWalking()
        {
            this.StartElevetionDownOrWalkingProcess = true;
            yield return new WaitForSeconds(1.5f);
            // Replacing state makes the next Update hand EnemyIdleState back to its caller.
            this.state = new EnemyIdleState(this.Npc);
        }

        private bool IsGrounded()
        {
            float radius = 0.5f;
            Color sphereColor = Color.blue;
            int sphereSegments = 16;
            // Sprawdź kolizje w pionie
            bool isGrounded = Physics.CheckCapsule(this.Npc.transform.position, this.Npc.transform.position + Vector3.down * 1f, radius, LayerMask.GetMask("Default"));
            DebugExtension.DrawWireSphere(this.Npc.transform.position, radius, sphereColor, sphereSegments);
            DebugExtension.DrawWireSphere(this.Npc.transform.position + Vector3.down * 1f, radius, sphereColor, sphereSegments);

            return isGrounded;
        }
    }
}
