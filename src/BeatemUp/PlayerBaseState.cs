/*
 * Gives every player state a thin view over one PlayerController. Most properties read or write
 * that controller's fields directly, so changes one state makes to CanAttack, TimeCounter or the
 * movement axes are seen by the next state and by the controller. Each derived constructor must
 * call SetPlayervariables before it uses these members. That call stores the controller they all
 * read through, and caches the hit and hurt box arrays and the combo time.
 */
using UnityEngine;

namespace BeatemUp
{
    public abstract class PlayerBaseState : BaseState
    {
        /// <summary>
        /// The setters write through to the controller, so these four axis values are shared state
        /// rather than copies held by each state.
        /// </summary>
        public float moveDirectionX
        {
            get { return playerController.moveDirectionX; }
            set { playerController.moveDirectionX = value; }
        }
        public float moveDirectionY
        { get { return playerController.moveDirectionY; } set { playerController.moveDirectionY = value; } }
        public float horizontal
        { get { return playerController.horizontal; } set { playerController.horizontal = value; } }
        public float vertical
        { get { return playerController.vertical; } set { playerController.vertical = value; } }
        protected PlayerController playerController;
        /// <summary>
        /// Fetched once when the state is built, unlike the properties below, which read the
        /// controller on every access.
        /// </summary>
        protected Collider[] HitBoxes;
        protected Collider[] HurtBoxes;
        /// <summary>
        /// Taken from TimeToCombo during setup. PlayerGamePlayState passes it on as the combo
        /// collection window.
        /// </summary>
        protected float timeToCombo;

        protected float speedFactorForAnimation { get { return playerController.speedFactor; } }

        /// <summary>
        /// Movement multiplier for each state. PlayerGamePlayState scales both the motion and the
        /// animator Speed value by it.
        /// </summary>
        protected float speed = 2f;
        protected float RotatingFactor = 2f;
        protected bool CanSpawnTest = true;
        /// <summary>
        /// False while an attack plays, which makes PlayerGamePlayState.HandleMove zero the
        /// movement input.
        /// </summary>
        protected bool CanMove = true;

        protected GameObject TestObject;
        protected GameObject TestEffectObject;

        protected void SetPlayervariables(PlayerController playerController)
        {
            this.playerController = playerController;
            HitBoxes = playerController?.GetHitBoxes();
            HurtBoxes = playerController?.GetHurtBoxes();
            timeToCombo = playerController.TimeToCombo;
        }
        protected bool HitBoxesOn
        {
            get { return playerController.HitBoxesOn; }
            set { playerController.HitBoxesOn = value; }
        }
        protected Transform transform { get { return playerController.Transform; } }
        protected Animator anim { get { return playerController?.anim; } }
        protected float KickDamage { get { return playerController.KickDamage; } }
        protected float PunchDamage { get { return playerController.PunchDamage; } }
        protected float HeadDamage { get { return playerController.HeadDamage; } }

        protected float TimeBetweenAttacks { get { return playerController.TimeBetweenAttacks; } }
        protected float TimeHitBoxesActive { get { return playerController.TimeHitBoxesActive; } }
        protected float TimeAfterReceiveHit { get { return playerController.TimeAfterReceiveHit; } }
        protected float TimeAfterKnokcout { get { return playerController.TimeAfterKnokcout; } }
        protected float TimeInterval { get { return playerController.TimeInterval; } }

        /// <summary>
        /// Shared with the controller. PlayerGamePlayState adds to it when an attack starts and
        /// counts it down in BlockAndWaitToUnblockAfterAttack.
        /// </summary>
        protected float TimeCounter
        {
            get { return playerController.TimeCounter; }
            set { playerController.TimeCounter = value; }
        }
        protected float jumpSpeed { get { return playerController.jumpSpeed; } }

        protected float gravity { get { return playerController.gravity; } }

        protected int PlayerIndex { get; private set; }

        /// <summary>
        /// Written by the attack coroutines and read by input handling. False means a press still
        /// counts toward a combo but plays no single attack.
        /// </summary>
        protected bool CanAttack
        {
            get
            {
                return playerController.CanAttack;
            }
            set { playerController.CanAttack = value; }
        }

        protected bool CanReceiveDamage
        {
            get
            {
                return playerController.CanReceiveDamage;
            }
            set { playerController.CanReceiveDamage = value; }
        }

        protected InputController inputController { get { return playerController.inputController; } }
        protected CharacterController characterController { get { return playerController.characterController; } }
    }
}
