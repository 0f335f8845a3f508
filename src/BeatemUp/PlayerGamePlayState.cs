/*
 * Handles the player during normal play. Each frame PlayerGamePlayState moves and turns the
 * character from input, handles punch and kick presses, advances the combo window and updates the
 * animator Speed. AttackComboManager records every press, keeps the last three and reports when
 * they match one of its combos. A match starts PerformCombo, which changes the camera, plays the
 * combo sound and triggers the combo animation once the current attack ends. The attack and
 * movement locks are coroutines that share CanAttack, CanMove and TimeCounter with the
 * PlayerController through the base class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BeatemUp
{
    public class AttackComboManager
    {
        /// <summary>
        /// Both combos are three attacks long, so only the three most recent presses are compared.
        /// </summary>
        int queueMaxSize = 3;
        /// <summary>
        /// Seconds allowed from the first press of a sequence. Later presses do not restart the
        /// clock.
        /// </summary>
        float timeToCollectCombo;
        float timeCouter;
        bool isCollecting;

        Queue<AttackType> AttackSequence = new Queue<AttackType>();
        /// <summary>
        /// Maps each combo's attacks, joined into one string of enum names such as PunchPunchKick,
        /// to that combo's animation name. The constructor fills it from Combos.
        /// </summary>
        Dictionary<string, string> CombosStr = new Dictionary<string, string>();
        public string ComboAnimation { get; set; }

        Dictionary<string, List<AttackType>> Combos = new Dictionary<string, List<AttackType>>
        {
            {AnimationCombo.ComboExtraPunch,new List<AttackType>{AttackType.Punch,AttackType.Punch,AttackType.Kick } },
            {AnimationCombo.ComboExtraKick,new List<AttackType>{AttackType.Kick,AttackType.Punch,AttackType.Punch } }
        };

        public bool IsCollecting => isCollecting;

        public AttackComboManager(float timeToCollectCombo)
        {
            this.timeToCollectCombo = timeToCollectCombo;
            foreach (var combo in Combos)
            {
                // Two combos with the same sequence would make Add throw here, so every sequence
                // must be unique.
                CombosStr.Add(string.Join("", combo.Value), combo.Key);
            }
        }
        public void Update()
        {
            if (!isCollecting)
            {
                return;
            }

            // Counts down only while collecting. Once it drops below zero the whole sequence is
            // discarded, so a combo must be finished within timeToCollectCombo of its first press.
            timeCouter -= Time.deltaTime;
            if (timeCouter < 0)
            {
                AttackSenquenceClear();
            }
        }

        public void AttackSenquenceClear()
        {
            Debug.Log($"Combo {Time.time} {timeCouter} Clear");
            AttackSequence.Clear();
            isCollecting = false;
        }

        public bool AddAttack(AttackType attackType)
        {
            // An empty queue starts a new window. For example, with a window of 0.6 s, presses at
            // 0 and 0.3 s are kept, but the sequence is cleared at about 0.6 s, so a press at 0.7
            // s starts over.
            if (AttackSequence.Count == 0)
            {
                isCollecting = true;
                timeCouter = timeToCollectCombo;
            }
            AttackSequence.Enqueue(attackType);
            // Drops the oldest entry when a fourth attack arrives. Kick, Punch, Punch, Kick leaves
            // Punch, Punch, Kick, which matches ComboExtraPunch.
            if (AttackSequence.Count > queueMaxSize)
            {
                AttackSequence.Dequeue();
            }
            Debug.Log($"Combo {Time.time} {timeCouter} Add Attach = {string.Join("", AttackSequence)}");
            return IsSequence;
        }

        /// <summary>
        /// Rebuilds the key from the queue and looks it up. It also sets ComboAnimation to the
        /// match, or to null, which the caller reads right after AddAttack returns true.
        /// </summary>
        bool IsSequence
        {
            get
            {
                var seq = string.Join("", AttackSequence);
                if (CombosStr.TryGetValue(seq, out var comboStr))
                {
                    ComboAnimation = comboStr;
                    return true;
                }
                ComboAnimation = null;
                return false;
            }
        }
    }

    public class PlayerGamePlayState : PlayerBaseState
    {
        private bool isJump;
        private float verticalVelocity;
        private AttackComboManager comboManager;

        public PlayerGamePlayState(PlayerController playerController)
        {
            SetPlayervariables(playerController);
            comboManager = new AttackComboManager(timeToCombo);
            anim.SetTrigger(AnimationTags.Move);
        }
        public override BaseState Update()
        {
            Vector3 direction = HandleMove();
            HandleRotation();
            HandleAttack();
            comboManager.Update();
            // direction is normalized, so this is 0 with no input and equal to speed (2 by
            // default) for any held direction, including a diagonal.
            var animatorSpeed = direction.magnitude * speed;
            // Above this threshold the animator plays at the controller's speedFactor. Standing
            // still sets it back to normal speed.
            if (animatorSpeed > 0.05)
            {
                anim.speed = speedFactorForAnimation;
            }
            else
            {
                anim.speed = 1f;
            }
            anim.SetFloat(AnimationTags.Speed, animatorSpeed);
            return this;
        }

        void HandleAttack()
        {

            // Punch is checked first and each branch returns, so at most one attack is handled per
            // frame.
            if (inputController.Punch)
            {
                // The press is recorded before the CanAttack check, so presses made during an
                // attack still build a combo.
                if (comboManager.AddAttack(AttackType.Punch))
                {
                    CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(PerformCombo(comboManager.ComboAnimation));
                }
                if (!CanAttack)
                {
                    return;
                }
                var listPunch = new List<string>
                {
                    AnimationTags.PunchWeistLeft,
                    AnimationTags.PunchWeistRight,
                    AnimationTags.ElbowPunch,
                    AnimationTags.Punching2
                };

                anim.SetTrigger(AnimationTags.Attack);
                EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "HitMiss" });
                // BlockAndWaitToUnblockAfterAttack, started below, runs up to its first yield
                // straight away. It then overwrites TimeCounter with TimeBetweenAttacks.
                TimeCounter += TimeBetweenAttacks;
                int randomIndex = UnityEngine.Random.Range(0, listPunch.Count);
                var punch = listPunch[randomIndex];
                anim.SetTrigger(punch);
                Debug.Log("punch=" + punch);
                CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(BlockAndWaitToUnblockAfterAttack());
                CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(BlockMoveDuringAttack());
                return;
            }
            if (inputController.Kick)
            {
                if (comboManager.AddAttack(AttackType.Kick))
                {
                    CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(PerformCombo(comboManager.ComboAnimation));
                }
                if (!CanAttack)
                {
                    return;
                }
                // RoundhouseKick appears twice, so it has two chances in six, against one in six
                // for each of the other kicks.
                var listKick = new List<string>
                {
                    AnimationTags.KickWeistLeft,
                    AnimationTags.KickWeistRight,
                    AnimationTags.KickHeadLeft,
                    AnimationTags.KickHeadRight,
                    AnimationTags.RoundhouseKick,
                    AnimationTags.RoundhouseKick
                };

                int randomIndex = UnityEngine.Random.Range(0, listKick.Count);
                anim.SetTrigger(AnimationTags.Attack);
                EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { eventName = "KickMiss" });
                TimeCounter += TimeBetweenAttacks;
                anim.SetTrigger(listKick[randomIndex]);
                CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(BlockAndWaitToUnblockAfterAttack());
                CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(BlockMoveDuringAttack());
                return;
            }
        }

        IEnumerator PerformCombo(string comboAnimation)
        {
            // The camera changes to index 3 at once when the combo starts. The second event below
            // goes back to index 0 after a half-second delay.
            ChangeCameraEvent changeComboCaeraEvent = new ChangeCameraEvent() { CameraIndex = 3, Tag = "Combo", Delay = false, DelayBeforChangeInSec = 0f, Instant = false };
            if (comboAnimation == AnimationCombo.ComboExtraKick)
            {
                EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { indeks = 0, eventName = "Combo" });
            }
            if (comboAnimation == AnimationCombo.ComboExtraPunch)
            {
                EventBus.Instance.Fire<SoundEvent>(new EventData(new object()) { indeks = 1, eventName = "Combo" });
            }
            EventBusCamera.Instance.Fire<ChangeCameraEvent>(new EventData(changeComboCaeraEvent));
            float waitMaxSek = 1f;
            float time = waitMaxSek;
            Debug.Log($"Combo {Time.time}   **************** {comboAnimation} ***************");
            // Waits for the current attack's lock to lift, for at most about one second, so the
            // combo still fires if CanAttack stays false.
            while (!CanAttack && time > 0)
            {
                time -= Time.deltaTime;
                yield return null;
            }
            anim.SetTrigger(AnimationTags.Attack);
            anim.SetTrigger(comboAnimation);
            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(BlockAndWaitToUnblockAfterAttack());
            CoroutineRunner.Instance.StartCoroutineFromNonMonoBehaviour(BlockMoveDuringAttack());
            time = waitMaxSek;
            // Waits for the combo's own lock to clear, or about one second at most, before the
            // camera goes back.
            while (!CanAttack && time > 0)
            {
                time -= Time.deltaTime;
                yield return null;
            }
            changeComboCaeraEvent = new ChangeCameraEvent() { CameraIndex = 0, Tag = "Combo", Delay = true, Instant = false, DelayBeforChangeInSec = .5f };
            EventBusCamera.Instance.Fire<ChangeCameraEvent>(new EventData(changeComboCaeraEvent));
            Debug.Log(" *** KONIEC COMBO ***");
        }

        /// <summary>
        /// Movement stays locked for TimeBetweenAttacks, the same span for which
        /// BlockAndWaitToUnblockAfterAttack keeps attacks locked, though that one counts in 0.1 s
        /// steps.
        /// </summary>
        IEnumerator BlockMoveDuringAttack()
        {
            CanMove = false;
            yield return new WaitForSeconds(playerController.TimeBetweenAttacks);
            CanMove = true;
        }

        Vector3 HandleMove()
        {
            // With CanMove false both axes are zero, which also drops the animator Speed to 0.
            moveDirectionX = CanMove ? inputController.moveActionValue.x : 0f;
            moveDirectionY = CanMove ? inputController.moveActionValue.y : 0f;
            horizontal = moveDirectionX;
            vertical = moveDirectionY;
            Vector3 direction = new Vector3(moveDirectionX, 0, moveDirectionY);
            if (characterController.isGrounded)
            {
                direction.y = 0;
                // A small downward velocity while grounded keeps the controller pressed to the
                // floor, so it stays grounded on the next Move.
                verticalVelocity = -0.1f;
                if (isJump)
                {
                    isJump = false;
                    anim.SetTrigger(AnimationTags.Move);

                }
                if (inputController.Jump)
                {
                    isJump = true;
                    anim.SetTrigger(AnimationTags.Jump);
                    verticalVelocity = jumpSpeed;
                }
                
            }
            else
            {
                // In the air, gravity lowers the vertical speed each frame. For example, jumpSpeed
                // 5 and gravity 10 give half a second of rising.
                verticalVelocity -= gravity * Time.deltaTime;
            }
            direction.y = verticalVelocity;
            // The vertical part is scaled by speed too, so jump height and fall rate also grow
            // with speed.
            characterController.Move(direction * Time.deltaTime * speed);
            // Returns the normalized input instead of the moved vector, so jumping and falling do
            // not affect the animator Speed.
            return new Vector3(moveDirectionX, 0, moveDirectionY).normalized;
        }

        void HandleRotation()
        {
            // Maps input (x, y) to the facing (-y, 0, x), a quarter turn from the movement
            // direction. Pressing right, (1, 0), moves along +x but faces +z.
            transform.LookAt(transform.position + new Vector3(-moveDirectionY, 0, moveDirectionX));
        }

        /// <summary>
        /// Attacks are blocked for TimeBetweenAttacks and hit boxes stay enabled for
        /// TimeHitBoxesActive, both counted in 0.1 s steps. For example, 0.35 s runs four ticks,
        /// about 0.4 s.
        /// </summary>
        private IEnumerator BlockAndWaitToUnblockAfterAttack()
        {
            CanAttack = false;
            var HitboxesTimeCounter = TimeHitBoxesActive;
            TimeCounter = TimeBetweenAttacks;
            foreach (var collider in HitBoxes)
            {
                collider.enabled = true;
            }
            HitBoxesOn = true;
            while (TimeCounter > 0)
            {
                TimeCounter -= 0.1f;
                HitboxesTimeCounter -= 0.1f;
                yield return new WaitForSeconds(0.1f);
                // Checked after each 0.1 s wait, so the hit boxes switch off on the first tick
                // where their time reaches zero, while the attack lock may go on.
                if (HitboxesTimeCounter <= 0)
                {
                    foreach (var collider in HitBoxes)
                    {
                        collider.enabled = false;
                    }
                    HitBoxesOn = false;
                }
            }
            // Switches the hit boxes off again at the end, which covers a TimeHitBoxesActive
            // longer than TimeBetweenAttacks.
            foreach (var collider in HitBoxes)
            {
                collider.enabled = false;
            }
            HitBoxesOn = false;
            // Released last, so the wait loops in PerformCombo and the next press see CanAttack
            // true only after the hit boxes are off.
            CanAttack = true;
        }
    }

}
