/*
 * Drives one player. A SpawnPlayerEvent replaces the placeholder model with the chosen character
 * and sets up its animator, hit and hurt colliders, props and dialog handler. It then starts a
 * gameplay state, resets health and starts a health regeneration loop. Each frame the current
 * state object's Update returns the state to use next, and in debug mode a line shows the move
 * direction. Hits come in through TakeDamage, which gives feedback, subtracts health outside a
 * short invulnerability window and switches to a death state at zero. Start reads the Animator
 * from Player, so the spawn event must arrive between Awake and Start.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ChristinaCreatesGames.Animations;
using UnityEngine;
using UnityEngine.UI;

// For UI elements

namespace BeatemUp
{
    public class PlayerController : MonoBehaviour
    {
        [Header("Variables")]
        public bool HitBoxesOn;
        public bool Dead = false;
        public Vector3 move;
        public GameObject TestObject;
        public GameObject TestEffectObject;
        /// <summary>
        /// Taken from the spawned model in SpawnPlayer; SetNewDialogID writes the current dialog id
        /// into it.
        /// </summary>
        public TurnOfOnAnimatonDialog turnOfOnAnimatonDialog;
        public float TimeCounter = 0;
        public bool CanAttack { get; set; } = true;
        /// <summary>
        /// Cleared for TimeAfterReceiveHit seconds by WaitForReceiveDamage after each applied hit,
        /// and cleared on death.
        /// </summary>
        public bool CanReceiveDamage { get;  set; } = true;
        /// <summary>
        /// When set, TakeDamage returns before any camera shake, sound or health change.
        /// </summary>
        public bool DontGetDamages;
        /// <summary>
        /// Cooldown flag for SpawnTestObject, cleared and restored by WaitAfterSpawnTest.
        /// </summary>
        private bool CanSpawnTest = true;

        [Header("Other")]
        public float speed = 2f;
        public float speedFactor = 1.1f;
        public float RotatingFactor = 5f;


        [Header("Health")]
        public float maxHealth = 100;
        public float increaseHealth = 10;
        /// <summary>
        /// Current health: reset to maxHealth on spawn, raised by IncreaseHealth and lowered by
        /// TakeDamage. Damage does not clamp it, so it can go below zero.
        /// </summary>
        private float Health = 100;


        [Header("Damage")]
        public float KickDamage = 20;
        public float PunchDamage = 15;
        public float HeadDamage = 15;

        [Header("Times")]
        public float TimeBetweenAttacks = 0.4f;
        public float TimeHitBoxesActive = 0.3f;
        /// <summary>
        /// Serves both as the invulnerability time after a hit and as the cooldown between test
        /// spawns.
        /// </summary>
        public float TimeAfterReceiveHit = 0.5f;
        public float TimeAfterKnokcout = 1f;
        /// <summary>
        /// Step size of the invulnerability countdown in WaitForReceiveDamage.
        /// </summary>
        public float TimeInterval= 0.1f;
        
        public float jumpSpeed = 5.5f;
        public float gravity = 15;




        /// <summary>
        /// Filled from the spawned model in SpawnPlayer and read again on each SetPhoneVisibility
        /// call.
        /// </summary>
        [Header("PropHodelers")]
        public PropHolder[] PropHolders;

        [SerializeField]
        public float TimeToCombo = 1f;

        [Header("Shake Camera")]
        public float shakeIntensity = 5f;

        public float shakeTime = 0.1f;
        [Header("Force to final punch")]
        public float forceToFinalPunch = 2f;

        public InputController inputController;
        public CharacterController characterController;


        [Header("------   -----")]
        SkinnedMeshRenderer[] meshRenderers;
        Texture[] textures;
        Color[] mainColors;

        /// <summary>
        /// Colliders on the player hit box and hurt box layers, split by GetHitAndHurtBoxes.
        /// </summary>
        private Collider[] HitBoxes;
        private Collider[] HurtBoxes;
        /// <summary>
        /// The spawned character instance, a child of this object; null until SpawnPlayer runs.
        /// </summary>
        private GameObject Player;
        public UnityEngine.Transform Transform => transform;
        public Animator anim;
        /// <summary>
        /// Used as the X and Z parts of a direction for the debug line and the test spawn position.
        /// </summary>
        public float moveDirectionX;
        public float moveDirectionY;
        public float horizontal;
        public float vertical;

        LineRenderer lineRenderer;

        /// <summary>
        /// Current behaviour state; it stays null until SpawnPlayer sets the gameplay state, and is
        /// replaced by whatever Update returns.
        /// </summary>
        BaseState state;

        public bool TestDeath=false;
        /// <summary>
        /// Set from the spawn event and compared with PlayerTags.PlayerLeft and
        /// PlayerTags.PlayerRight to choose facing and spawn lists.
        /// </summary>
        public int PlayerIndex { get; private set; }
        /// <summary>
        /// Registers the spawn handler in Awake, so a spawn event fired before Start still reaches
        /// it, and hands this object to GameController.
        /// </summary>
        void Awake()
        {
            EventBus.Instance.Register<SpawnPlayerEvent>(SpawnPlayer);
            GameController.Instance.SetPlayerController(gameObject);
        }

        /// <summary>
        /// Removes all three handlers registered in Awake and Start.
        /// </summary>
        private void OnDisable()
        {
            // Unregister SpawnPlayer from event both eventbus
            EventBus.Instance.Unsubscribe<SpawnPlayerEvent>(SpawnPlayer);
            EventBusUI.Instance.Unsubscribe<UINewDialogEvent>(SetNewDialogID);
            EventBusUI.Instance.Unsubscribe<UISpecialEvent>(OnUISpecialEvent);
        }
        /// <summary>
        /// Registers the UI handlers, then caches components. Player must already be set here, or
        /// GetComponent on it throws.
        /// </summary>
        void Start()
        {
            EventBusUI.Instance.Register<UINewDialogEvent>(SetNewDialogID);
            EventBusUI.Instance.Register<UISpecialEvent>(OnUISpecialEvent);
            
            inputController = GetComponent<InputController>();
            anim = Player.GetComponent<Animator>();
            characterController = GetComponent<CharacterController>();
            lineRenderer = GetComponent<LineRenderer>();
            // Thin 0.1-unit line used only to show the move direction in debug mode.
            lineRenderer.startWidth = 0.1f;
            lineRenderer.endWidth = 0.1f;

            // Outside debug mode the line renderer stays hidden, and DrawLine returns early.
            if(!GameController.Instance.debug)
            {
                lineRenderer.enabled = false;
            }
        }

       

        /// <summary>
        /// Copies the dialog id from a UINewDialogEvent into the model's dialog component; other
        /// payload types are ignored.
        /// </summary>
        private void SetNewDialogID(EventData data)
        {
            UINewDialogEvent eventData = data.data as UINewDialogEvent;
            if (eventData != null)
            {
                turnOfOnAnimatonDialog.idDialog = eventData.DialogId;
            }
        }

        private void OnUISpecialEvent(EventData data)
        {
        }

        /// <summary>
        /// A null state is skipped by the null-conditional call, so nothing runs before the player
        /// is spawned.
        /// </summary>
        void Update()
        {
            state = state?.Update();
            DrawLine();
        }

        public Collider[] GetHitBoxes()
        {
            return HitBoxes;
        }

        public Collider[] GetHurtBoxes()
        {
            return HurtBoxes;
        }

        void DrawLine()
        {
            if (!GameController.Instance.debug)
            {
                return;
            }

            Vector3 start = transform.position + new Vector3(0, 0.5f, 0);
            Vector3 end = start + new Vector3(moveDirectionX, 0, moveDirectionY) * 2;
            lineRenderer.SetPosition(0, start);
            lineRenderer.SetPosition(1, end);
        }


        /// <summary>
        /// Places a test object 2 units ahead along the move direction at height 1, because the
        /// whole offset is doubled, including 0.5. For example, direction (1, 0) gives position +
        /// (2, 1, 0). It adds a squash and stretch and an effect object.
        /// </summary>
        void SpawnTestObject()
        {
            if (!CanSpawnTest)
            {
                return;
            }

            // The coroutine runs up to its first yield at once, so CanSpawnTest is already false
            // before the objects are created.
            StartCoroutine(WaitAfterSpawnTest());
            Vector3 position = transform.position + new Vector3(moveDirectionX, 0.5f, moveDirectionY) * 2;
            GameObject testObject = Instantiate(TestObject, position, Quaternion.identity);
            testObject.AddComponent<SquashAndStretch>().PlaySquashAndStretch();
            Instantiate(TestEffectObject, position, Quaternion.identity);
        }

        /// <summary>
        /// Blocks further test spawns for TimeAfterReceiveHit seconds.
        /// </summary>
        System.Collections.IEnumerator WaitAfterSpawnTest()
        {
            CanSpawnTest = false;
            yield return new WaitForSeconds(TimeAfterReceiveHit);
            CanSpawnTest = true;
        }

        /// <summary>
        /// Full spawn setup, in order: remove the placeholder, place the root, create and parent
        /// the model, pick a facing, configure the animator, collect renderers, colliders and
        /// props, attach the dialog handler, start gameplay, and reset and report health.
        /// </summary>
        void SpawnPlayer(EventData data)
        {
            Debug.Log(" --- SpawnPlayer ---");

            // A child named "Manekin" is removed if present; if none exists, nothing is removed.
            Transform Manekin = transform.Find("Manekin");
            if (Manekin != null)
            {
                Destroy(Manekin.gameObject);
            }

            // The payload is expected to be a SpawnPlayerEvent; with any other payload eventData
            // is null and the next line throws.
            SpawnPlayerEvent eventData = data.data as SpawnPlayerEvent;

            transform.position = eventData.Position.position;
            transform.rotation = eventData.Position.rotation;
            PlayerIndex = eventData.PlayerIndex;
            // The model is created at the spawn point, turned 90 degrees about Y relative to the
            // root.
            Player = Instantiate(eventData.Player, eventData.Position.position, transform.rotation * Quaternion.Euler(0, 90, 0));
            // Parenting makes the model follow the root's movement and rotation.
            Player.transform.SetParent(transform);
            GameController.Instance.SetPlayer(Player);
            // Once a checkpoint has been reached, the phone prop is hidden on respawn.
            if(GameController.Instance.RichedCheckpoint)
            {
                SetPhoneVisibility(false);
            }
            
            // The right player is turned to face world -Z, the opposite side from the left one.
            if(PlayerIndex == PlayerTags.PlayerRight)
            {
                // The model is already parented at this point, so it turns with the root and keeps
                // its 90-degree offset.
                transform.LookAt(transform.position + Quaternion.AngleAxis(180, Vector3.up) * Vector3.forward);
            }

            // Animator controller and avatar come from the event. With root motion off, animation
            // clips do not move the character by themselves.
            anim = Player.GetComponent<Animator>();
            anim.runtimeAnimatorController = eventData.Animator;
            anim.applyRootMotion = false;


            anim.avatar = eventData.Avatar;
            turnOfOnAnimatonDialog = Player.GetComponent<TurnOfOnAnimatonDialog>();
            // These calls need Player, so they must follow the Instantiate above.
            GetMeshRenderersAndMaterials();
            GetHitAndHurtBoxes();
            PropHolders = Player.GetComponentsInChildren<PropHolder>();

            // A dialog handler is added to the model and given this controller and the same prop
            // list.
            PlayerDialog2Handler playerDialog2Handler = Player.AddComponent<PlayerDialog2Handler>();
            playerDialog2Handler.playerController = this;
            playerDialog2Handler.PropHolders = PropHolders;



            // From here on, Update drives the gameplay state each frame.
            SetState(new PlayerGamePlayState(this));

            // Health starts full and the UI is told so before regeneration begins.
            Health = maxHealth;
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent
            {
                ActualHealth = Health,
                MaxHealth = maxHealth,
                Tag = UITags.ChangeHealth
            })
            {
                eventName = "ChangeHealth"
            });
            // Starts the one-second regeneration loop, which stops only when the object is
            // disabled or destroyed.
            StartCoroutine(IncreaseHealth());
        }

        /// <summary>
        /// Replaces the current state; the next Update calls the new one.
        /// </summary>
        public void SetState(BaseState state)
        {
            this.state = state;
        }

        /// <summary>
        /// Shows or hides the prop of the first holder on the right hand. If there is no such
        /// holder, nothing changes. Player must exist.
        /// </summary>
        public void SetPhoneVisibility(bool visible)
        {

            PropHolders = Player.GetComponentsInChildren<PropHolder>();
            PropHolder holder = PropHolders.FirstOrDefault(x => x.BodyParts == BodyParts.RightHand);

            if(holder != null)
            {
                holder.Prop.SetActive(visible);
            }
        }

        /// <summary>
        /// Splits every collider under the model by layer into hit boxes and hurt boxes, then turns
        /// all hit boxes off so the player does not deal damage until they are enabled again.
        /// </summary>
        void GetHitAndHurtBoxes()
        {


            Collider[] allColliders = Player.GetComponentsInChildren<Collider>();
            // Colliders on any other layer end up in neither array.
            HitBoxes = allColliders?.Where(x => x.gameObject.layer == LayerMask.NameToLayer(LayerTags.PlayerHitBox)).ToArray();
            HurtBoxes = allColliders?.Where(x => x.gameObject.layer == LayerMask.NameToLayer(LayerTags.PlayerHurtBox)).ToArray();


            //disable all hitboxes
            foreach (Collider hitbox in HitBoxes)
            {
                hitbox.enabled = false;
            }
        }

        /// <summary>
        /// Records each skinned renderer's original main texture and color. Reading .material gives
        /// each renderer its own material instance.
        /// </summary>
        void GetMeshRenderersAndMaterials()
        {
            meshRenderers = Player.GetComponentsInChildren<SkinnedMeshRenderer>();
            textures = new Texture[meshRenderers.Length];
            mainColors = new Color[meshRenderers.Length];

            for (int i = 0; i < meshRenderers.Length; i++)
            {
                textures[i] = meshRenderers[i].material.mainTexture;
                mainColors[i] = meshRenderers[i].material.color;
            }
        }

        /// <summary>
        /// Only logs what touched the player; damage is handled by PlayerHurtBox.
        /// </summary>
        private void OnTriggerEnter(Collider other)
        {
            Debug.Log("From Player " + other.name + " Layer=" + other.gameObject.layer + " thislayer=" + gameObject.layer);
        }

        /// <summary>
        /// Maps the attacking body part to its damage: head to HeadDamage, either leg to
        /// KickDamage, and either arm or any other part to PunchDamage. For example, with the
        /// defaults RightLeg gives 20.
        /// </summary>
        internal float Damage(BodyParts bodyPart)
        {
            switch (bodyPart)
            {
                case BodyParts.Head:
                    return HeadDamage;
                case BodyParts.LeftLeg:
                    return KickDamage;
                case BodyParts.RightLeg:
                    return KickDamage;
                case BodyParts.LeftArm:
                    return PunchDamage;
                case BodyParts.RightArm:
                    return PunchDamage;
                default:
                    return PunchDamage;
            }
        }


        /// <summary>
        /// Once a second, while health is below max, adds increaseHealth, clamps to 0..maxHealth
        /// and reports the new value to the UI. For example, 95 + 10 is clamped to 100. Nothing is
        /// fired when health is already full.
        /// </summary>
        public IEnumerator IncreaseHealth()
        {
            while (true)
            {
                yield return new WaitForSeconds(1);
                if (Health < maxHealth)
                {
                    Health += increaseHealth;
                    Health = Mathf.Clamp(Health, 0, maxHealth);
                    EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent
                    {
                        ActualHealth = Health,
                        MaxHealth = maxHealth,
                        Tag = UITags.ChangeHealth
                    })
                    {
                        eventName = "ChangeHealth"
                    });
                }
            }
        }

        /// <summary>
        /// A hit always gives feedback (camera shake, screen effect, hit sound) unless the player
        /// is dead or DontGetDamages is set. Health drops only when CanReceiveDamage is true, so
        /// hits inside the invulnerability window give feedback but no damage.
        /// </summary>
        internal void TakeDamage(float damage, BodyParts bodyPart, BodyParts hitBodyPart)
        {

            if(Dead || DontGetDamages)
            {
                return;
            }
            

            //Shake camera
            ShakeCamera.Instance.Shake(shakeIntensity, shakeTime);
            // The screen effect strength is random between 0.1 and 1 for each hit.
            Effects.SpecialEffects.ScreenDamageEffect(Random.Range(.1f, 1f));

            EventBus.Instance.Fire<SoundEvent>(new EventData(new object())
            {
                eventName = "Hit", enemy= true
            });

            // Inside the invulnerability window the method stops here, after the feedback.
            if (!CanReceiveDamage)
            {
                return;
            }

            // Started before health is changed: the coroutine clears CanReceiveDamage at once, so
            // a second hurt box hit in the same frame is blocked.
            StartCoroutine(WaitForReceiveDamage());


            Debug.Log($"Health={Health}");
            // No lower clamp here; for example 10 - 15 leaves -5, which is what the UI receives.
            Health -= damage;
            EventBusUI.Instance.Fire<UIEvent>(new EventData(new UIEvent()
            {
                ActualHealth = Health,
                MaxHealth = maxHealth,
                Tag = UITags.ChangeHealth
            })
            {
                eventName = "ChangeHealth"
            });

            Debug.Log("PlayerController.TakeDamage");
            Debug.Log("damage: " + damage);
            Debug.Log("bodyPart: " + bodyPart);
            Debug.Log("hitBodyPart: " + hitBodyPart);
            Debug.Log($"Health after={Health}");
            if (Health <= 0)
            {
                Dead = true;
                EventBus.Instance.Fire<SoundEvent>(new EventData(new object())
                {
                    eventName = "PlayerDeath"
                });

                // Assigned directly, which does the same as SetState.
                state = new PlayerDeathState(this);

                // WaitForReceiveDamage, started above, later sets this back to true; further
                // damage is still blocked by the Dead check at the top.
                CanReceiveDamage = false;
            }
            else
            {
                // Non-lethal hits only play the Hit animation trigger.
                anim.SetTrigger("Hit");
            }

          
        }

        /// <summary>
        /// Counts down TimeAfterReceiveHit in TimeInterval steps, then allows damage again. The
        /// defaults 0.5 and 0.1 give about 0.5 seconds. The local TimeCounter hides the public
        /// field of the same name, so the field is not changed.
        /// </summary>
        IEnumerator WaitForReceiveDamage()
        {


            float TimeCounter = TimeAfterReceiveHit;
            CanReceiveDamage = false;

            while (TimeCounter > 0f)
            {
                TimeCounter -= TimeInterval;
                yield return new WaitForSeconds(TimeInterval);
            }
            CanReceiveDamage = true;

        }

        /// <summary>
        /// Entry point used by PlayerHitBox; returns the same value as Damage.
        /// </summary>
        internal float DamageToEnemy(BodyParts bodyPart)
        {


            return Damage(bodyPart);
        }
    }
}
