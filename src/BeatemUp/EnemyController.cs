/*
 * Drives one enemy: it advances the current state object every frame, switches hit and hurt
 * collider sets on and off, and handles incoming damage. TakeDamage opens a short window in which
 * further hits are ignored, blinks the meshes, raises sound and visual effect events, and lowers
 * health. At zero health it starts the death sequence, and hits from certain player body parts can
 * randomly trigger a strong knock-out state. SetEnemyData must run before damage arrives or the
 * stat properties are read, because they depend on EnemyData and on the animator it assigns.
 * ElevationDown sinks the body, then SpawnGrave places a grave and destroys the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

namespace BeatemUp
{
    public class EnemyController : MonoBehaviour
    {
        public bool UseSimGravity = true;
        [Header("Enemy Features")]
        public float Health;
        public float TimeAfterGrave = 2f;
        public StartStateEnemyEnum StartStateEnemy;
        public EnemyDataClass EnemyData { get; private set; }
        public float ElevationDownSpeed = 0.011f;
        /// <summary>
        /// These properties read straight from EnemyData and throw a NullReferenceException if
        /// SetEnemyData has not run yet.
        /// </summary>
        public float MaxHealth { get { return EnemyData.MaxHealth; } }
        public float Speed { get { return EnemyData.Speed; } }
        public float Damage { get { return EnemyData.Damage; } }
        public float TimeBetweenAttacks { get { return EnemyData.TimeBetweenAttacks; } }
        public float AttackRange { get { return EnemyData.AttackRange; } }
        public float DistanceView { get { return EnemyData.DistanceView; } }
        public float TimeAfterLostAttackDisntance { get { return EnemyData.TimeAfterLostAttackDisntance; } }
        /// <summary>
        /// A 45 degree tilt about Z, applied to the direction from the player when
        /// knockbackDirection is computed.
        /// </summary>
        private Quaternion rotationToKnockOut = Quaternion.Euler(0, 0, 45);

        public float timeCounter;
        public bool UseLookAt;

        /// <summary>
        /// HitBoxes and HurtBoxes are filled in Start, so these toggles need Start to have run
        /// first.
        /// </summary>
        public void EnableHitBoxes()
        {
            foreach (var hitBox in HitBoxes)
            {
                hitBox.enabled = true;
            }
        }

        public void DisableHitBoxes()
        {
            foreach (var hitBox in HitBoxes)
            {
                hitBox.enabled = false;
            }
        }
        public void EnableHurtBoxes()
        {
            foreach (var hurtBox in HurtBoxes)
            {
                hurtBox.enabled = true;
            }
        }

        public void DisableHurtBoxes()
        {
            foreach (var hurtBox in HurtBoxes)
            {
                hurtBox.enabled = false;
            }
        }

        public string stateName;
        /// <summary>
        /// The new modifier hides the inherited Component.rigidbody member; this field is filled in
        /// Start.
        /// </summary>
        new private Rigidbody rigidbody;
        BaseState state;
        [SerializeField] TextMeshPro text;
        public GameObject PhoneKeeper;
        public HealthUI healthUI;

        public Animator animator { get; private set; }
        private float LastDamage;
        private bool IsDead = false;
        private string LastReceiveDamageToBodyPart;
        private string LastHitByBodyPart;

        private Collider[] HitBoxes;
        private Collider[] HurtBoxes;
        /// <summary>
        /// Copied from GameController in Awake. A knock-out happens when a roll in [0, pool) equals
        /// this digit; for example, pool 5 gives a 1 in 5 chance.
        /// </summary>
        public int randomDigitToStrongKnocKout;
        public int randomPoolToStrongKnocKout;
        private BodyParts[] BodyPartsPlayerHitToKnockOut;

        public Dissolve dissolveEffect;
        /// <summary>
        /// The original textures and colors of each skinned mesh, indexed like meshRenderers, so
        /// blinking and fading can restore them.
        /// </summary>
        private SkinnedMeshRenderer[] meshRenderers;
        Texture[] textures;
        Color[] mainColors;

        void Awake()
        {
            // Reads GameController.Instance, so the game controller must be available when the
            // enemy wakes.
            randomDigitToStrongKnocKout = GameController.Instance.randomDigitToStrongKnocKout;
            randomPoolToStrongKnocKout = GameController.Instance.randomPoolToStrongKnocKout;
            BodyPartsPlayerHitToKnockOut = GameController.Instance.BodyPartsPlayerHitToKnockOut;
        }

        void Start()
        {
            dissolveEffect = GetComponent<Dissolve>();
            rigidbody = GetComponent<Rigidbody>();
            // Disables hit boxes at the end, so the enemy deals no damage until EnableHitBoxes is
            // called.
            GetHitAndHurtBoxes();
            GetMeshRenderersAndMaterials();
        }

        // Update is called once per frame
        void Update()
        {
            // Each state's Update returns the state to use on the next frame. A null result stops
            // updates until SetState or TakeDamage assigns a new state.
            state = state?.Update();
            stateName = state?.stateName;

            if (knockbackDirection != Vector3.zero)
            {
                Debug.DrawLine(transform.position, transform.position + (knockbackDirection * 2), Color.red, 0.1f);
            }

        }

        private void GetMeshRenderersAndMaterials()
        {
            meshRenderers = GetComponentsInChildren<SkinnedMeshRenderer>();
            textures = new Texture[meshRenderers.Length];
            mainColors = new Color[meshRenderers.Length];
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                // Renderer.material creates per-renderer instances; blinking and fading later
                // write to these same instances.
                textures[i] = meshRenderers[i].material.mainTexture;
                mainColors[i] = meshRenderers[i].material.color;
            }

        }

        private void GetHitAndHurtBoxes()
        {
            var colliders = GetComponentsInChildren<Collider>();

            // Layers are matched by the names in LayerTags. A collider on neither layer ends up in
            // neither array.
            HitBoxes = colliders?.Where(x => x.gameObject.layer == LayerMask.NameToLayer(LayerTags.EnemyHitBox))?.ToArray();
            HurtBoxes = colliders?.Where(x => x.gameObject.layer == LayerMask.NameToLayer(LayerTags.EnemyHurtBox))?.ToArray();

            DisableHitBoxes();
        }

        public void SetEnemyData(EnemyDataClass enemyData)
        {
            EnemyData = enemyData;
            animator = GetComponentInChildren<Animator>();
            animator.runtimeAnimatorController = EnemyData.AnimatorController;
            // Health is reset to the full maximum every time data is set.
            Health = MaxHealth;

            // Curret Health equals MaxHealth
        }

        public void SetState(EnemyBaseState enemyState)
        {
            state = enemyState;
        }

        /// <summary>
        /// Debug overlay that writes the state's distance and speed plus the last hit into an
        /// optional TextMeshPro. The casts throw if the state is not an EnemyBaseState.
        /// </summary>
        private void OnGUI()
        {
            if (state == null)
                return;

            var data = $"Dystans={((EnemyBaseState)state)?.Distance}" +
                $"\n {state.stateName}...\n" +
                $"Speed={((EnemyBaseState)state).Speed}";

            data += $"\nHealth={Health}";
            data += $"\nLastDamage={LastDamage}";
            data += "\nReceiveTo=" + LastReceiveDamageToBodyPart;
            data += "\nHitBy=" + LastHitByBodyPart;


            if (text != null)
                text.text = data;

        }

        internal void TakeDamage(float damage, BodyParts receiveToBodyPart, BodyParts hitbyBodyPart, Vector3 position)
        {

            // A hit that arrives inside the window after a previous hit is ignored entirely: no
            // damage and no effects.
            if (!CanReceiveHit)
                return;


            Debug.Log($"-- TakeDamage: {hitbyBodyPart}");


            // Must start first, because it sets CanReceiveHit to false before its first yield.
            // BlinkingEnemy's loop needs that value; with the order reversed, the blink loop would
            // exit at once.
            StartCoroutine(WaitForReceiveDamage());
            StartCoroutine(BlinkingEnemy());

            EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "Hit"});

            // Only Head and Body play a reaction animation; other body parts skip it.
            switch (receiveToBodyPart)
            {
                case BodyParts.Head: animator.SetTrigger(AnimationTags.HitHead); break;
                case BodyParts.Body: animator.SetTrigger(AnimationTags.HitBody); break;
            }

            LastDamage = damage;
            LastReceiveDamageToBodyPart = receiveToBodyPart.ToString();
            LastHitByBodyPart = hitbyBodyPart.ToString();

            // Health can go below zero, and the health bar receives that raw value.
            Health -= damage;
            healthUI?.SetHealth(Health, MaxHealth);

            Debug.Log("******************");

            Debug.Log($"Enemy Health={Health}");

            // Death is deferred inside Die by timeAfterReceiveHit. Meanwhile this method carries
            // on with the effect event and the knock-out roll.
            if (Health <= 0)
            {
                StartCoroutine(Die());
            }

            EventBus.Instance.Fire<VisualEffectEvent>(new EventData(
                new VisualEffectEvent() { Position = transform.position, Damage = damage }) { eventName = "Hit"});

            Debug.Log("EnemyController.TakeDamage");
            Debug.Log("damage: " + damage);
            Debug.Log("bodyPart: " + receiveToBodyPart);
            Debug.Log("hitBodyPart: " + hitbyBodyPart);
            Debug.Log($"Health after={Health}");
            // Only player body parts listed in GameController's knock-out set can cause a strong
            // knock-out.
            if (!BodyPartsPlayerHitToKnockOut.Contains(hitbyBodyPart))
            {
                return;
            }

            int randomDigit = UnityEngine.Random.Range(0, randomPoolToStrongKnocKout);

            Debug.Log($"-- TakeDamage: {randomDigit} = {randomDigitToStrongKnocKout}");

            if (randomDigit == randomDigitToStrongKnocKout)
            {

                // Uderzony z dużą siłą przez gracz - losowa szansa
                // Wektor kierunku od gracza do przeciwnika
                // 2) Przeciwnik upada
                Vector3 directionToPlayer = (transform.position - GameController.Instance.Player.transform.position).normalized;

                // Współczynniki dla przechylenia do tyłu i na boki
                knockbackDirection = rotationToKnockOut * directionToPlayer;

                // This replaces the state directly. If Die was started above, it still swaps in
                // the die state after its delay.
                state = new EnemyStrongKnockOutState(this.gameObject);
            }
        }



        /// <summary>
        /// Alternates between white untextured materials and the saved textures and colors while
        /// hits are blocked and the enemy is alive.
        /// </summary>
        internal IEnumerator BlinkingEnemy()
        {
            float TimeCounter = timeAfterReceiveHit;
            // Each half blink waits the public timeCounter divided by 12; for example, 1.2 gives
            // 0.1 seconds.
            float timeBetweenBlinks = timeCounter / 6 / 2;

            while (CanReceiveHit == false && !IsDead)
            {
                for (int i = 0; i < meshRenderers.Length; i++)
                {
                    meshRenderers[i].material.mainTexture = null;
                    meshRenderers[i].material.color = Color.white;
                }
                yield return new WaitForSeconds(timeBetweenBlinks);

                for (int i = 0; i < meshRenderers.Length; i++)
                {
                    meshRenderers[i].material.mainTexture = textures[i];
                    meshRenderers[i].material.color = mainColors[i];
                }

                yield return new WaitForSeconds(timeBetweenBlinks);

                TimeCounter -= Time.deltaTime;
            }
        }

        /// <summary>
        /// Lowers the alpha of each mesh color from 1 to 0, one step every 0.05 seconds. For
        /// example, time 1 gives a step of 0.05 and 20 steps. Time 0 makes the step infinite, so
        /// the color is clamped to 0 after one pass.
        /// </summary>
        internal IEnumerator FadeOutEnemy(float time)
        {
            float TimeCounter = time;
            float timeTick = 0.05f;
            float delta_alfa = 1f / (time / timeTick);
            float alfa = 1;

            while (alfa > 0)
            {
                alfa = Math.Clamp(alfa - delta_alfa, 0, 1);
                for (int i = 0; i < meshRenderers.Length; i++)
                {
                    meshRenderers[i].material.color = new Color(mainColors[i].r, mainColors[i].g, mainColors[i].b, alfa);
                }

                yield return new WaitForSeconds(timeTick);

                TimeCounter -= Time.deltaTime;
            }
        }

        /// <summary>
        /// Cleared by WaitForReceiveDamage and by Die; while it is false, TakeDamage ignores hits.
        /// </summary>
        public bool CanReceiveHit = true;
        public float timeAfterReceiveHit = 0.6f;

        /// <summary>
        /// Needs a CharacterController on this object. It turns that controller and gravity off so
        /// the transform can move freely, then sinks ElevationDownSpeed every 0.07 seconds until y
        /// is at or below -0.3. From y 0 with 0.011 that takes 28 steps, about 2 seconds.
        /// </summary>
        internal IEnumerator ElevationDown()
        {
            GetComponent<CharacterController>().enabled = false;

            if (rigidbody != null)
                rigidbody.useGravity = false;

            while (transform.position.y > -0.3)
            {
                transform.position = transform.position + new Vector3(0, -ElevationDownSpeed, 0);

                yield return new WaitForSeconds(0.07f);
            }

            StartCoroutine(SpawnGrave());

            yield return new WaitForEndOfFrame();
        }

        internal IEnumerator SpawnGrave()
        {
            // Picks a random grave prefab and a yaw from 160 to 199 degrees, since the integer
            // Range excludes its maximum. The grave is placed 0.35 above the enemy, and the enemy
            // is destroyed TimeAfterGrave seconds later.
            int idx = UnityEngine.Random.Range(0, GameController.Instance.EnemyGrave.Length);
            int degrees = UnityEngine.Random.Range(160, 200);
            Instantiate(GameController.Instance.EnemyGrave[idx], transform.position + new Vector3(0, 0.35f, 0), Quaternion.Euler(0, degrees, 0));
            yield return new WaitForSeconds(TimeAfterGrave);
            DestroyMe();
        }

        private IEnumerator WaitForReceiveDamage()
        {
            CanReceiveHit = false;

            yield return new WaitForSeconds(timeAfterReceiveHit);
            CanReceiveHit = true;
        }

        public Vector3 knockbackDirection = Vector3.zero;
        /// <summary>
        /// After the delay, sets the die state, marks the enemy dead, which ends the BlinkingEnemy
        /// loop, and clears CanReceiveHit.
        /// </summary>
        public IEnumerator Die()
        {
            yield return new WaitForSeconds(timeAfterReceiveHit);

            SetState(new EnemyDieState(gameObject));
            IsDead = true;
            CanReceiveHit = false;
        }

        /// <summary>
        /// The body part is ignored: every hit box deals the same Damage from EnemyData.
        /// </summary>
        internal float DoDamageToPlayer(BodyParts bodyPart)
        {
            return Damage;
        }

        internal void DestroyMe()
        {
            // Destruction is deferred by 0.1 seconds.
            Destroy(gameObject, 0.1f);
        }
  

        /// <summary>
        /// Maps the start-state enum to a new state object; any other value yields null.
        /// </summary>
        private BaseState GetStateByEnum(StartStateEnemyEnum startStateEnemy)
        {
            switch (startStateEnemy)
            {
                case StartStateEnemyEnum.EnemyIdle: return new EnemyIdleState(gameObject);
                case StartStateEnemyEnum.EnemyWolfIdle: return new EnemyWolfIdleState(gameObject);
            }

            return null;
        }
    }
}
