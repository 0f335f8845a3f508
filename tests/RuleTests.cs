/*
 * Each test drives the game's rules through World, which loads a scene and plays game time, then
 * checks return values, properties, event-bus listeners or the printed output. The game's
 * singletons live for the whole process, so tests that register a listener unsubscribe it before
 * asserting, and tests that change GameController fields put them back at the end. Frames is used
 * where a test needs single engine frames instead of seconds.
 */
using System.Collections.Generic;
using System.Linq;
using BeatemUp;
using TMPro;
using UnityEngine;
using Xunit;

namespace BeatemUp.Tests
{
    /// <summary>The rules, branches and error paths that the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Steps the engine exactly count frames through EngineHost.Frame; a count of zero or less
        /// steps nothing.
        /// </summary>
        static void Frames(int count) { for (int i = 0; i < count; i++) EngineHost.Frame(); }

        [Fact]
        public void ComboManagerMatchesBothCombosOnTheLastThreeAttacksWithinTheWindow()
        {
            var combos = new AttackComboManager(1f);
            Assert.False(combos.AddAttack(AttackType.Kick));
            Assert.False(combos.AddAttack(AttackType.Punch));
            // Kick, Punch, Punch is the first full match; the next Kick then matches Punch, Punch,
            // Kick, so matching keeps running on the last three attacks rather than restarting
            // after a combo.
            Assert.True(combos.AddAttack(AttackType.Punch));
            Assert.Equal(AnimationCombo.ComboExtraKick, combos.ComboAnimation);
            Assert.True(combos.AddAttack(AttackType.Kick));
            Assert.Equal(AnimationCombo.ComboExtraPunch, combos.ComboAnimation);

            // After 61 Update calls collecting has stopped, so a new attack starts over, matches
            // nothing and leaves ComboAnimation null.
            for (int i = 0; i < 61; i++) combos.Update();
            Assert.False(combos.IsCollecting);
            Assert.False(combos.AddAttack(AttackType.Kick));
            Assert.Null(combos.ComboAnimation);
        }

        [Fact]
        public void DialogEndsAfterItsLastLineAndAnUnknownIdIsIgnored()
        {
            World.Load("GamePlay");
            var lines = new List<int>();
            // Records the SentenceId of every line the dialog system asks the UI to show.
            System.Action<EventData> listener = e => lines.Add(((UIDisplayDialogEvent)e.data).SentenceId);
            EventBusUI.Instance.Register<UIDisplayDialogEvent>(listener);

            // A new-dialog event for id 99, which GetDialog returns null for, must add nothing to
            // lines and must not end any dialog.
            EventBusUI.Instance.Fire<UINewDialogEvent>(new EventData(new UINewDialogEvent { DialogId = 99 }));
            int ended = 0;
            // Dialog 2 is expected to show sentences 7 then 8 and call the completion callback
            // once; eight seconds of play lets it run to its end.
            GameController.Instance.DisplayDialog(GameController.Instance.GetDialog(2), () => ended++);
            var output = World.Run(8);
            EventBusUI.Instance.Unsubscribe<UIDisplayDialogEvent>(listener);

            Assert.Equal(new[] { 7, 8 }, lines);
            Assert.Equal(1, ended);
            // Splitting the output on "FinishDialog" and skipping the first piece counts its
            // occurrences, which must be exactly one.
            Assert.Single(output.Split("FinishDialog").Skip(1));
            Assert.Null(GameController.Instance.GetDialog(99));
        }

        [Fact]
        public void AnimationDurationIsTheClipLengthOrMinusOne()
        {
            World.Load("Menu");
            var animator = new GameObject("Durations").AddComponent<Animator>();
            // An Animator with no controller gives -1.
            Assert.Equal(-1f, GameController.Instance.GetAnimationDurationByClipName("Idle", animator));
            animator.runtimeAnimatorController = Example.Assets.DogController;
            // A clip present in the dog controller returns its length, 1 second here, while the
            // next call's clip name is not found and also gives -1.
            Assert.Equal(1f, GameController.Instance.GetAnimationDurationByClipName(DogAnimationTags.DigAnimationClip, animator));
            Assert.Equal(-1f, GameController.Instance.GetAnimationDurationByClipName(DogAnimationTags.Turn90LeftAnimationClip, animator));
        }

        static EnemyController SpawnEnemy()
        {
            // The enemy is placed at (-6, 0, 0) and given its data, then one frame is played
            // before the test hits it.
            var enemy = Object.Instantiate(Example.Assets.Enemy.enemyPrefab, new Vector3(-6, 0, 0), Quaternion.identity);
            var controller = enemy.GetComponent<EnemyController>();
            controller.SetEnemyData(Example.Assets.Enemy.GetEnemyData());
            Frames(1);
            return controller;
        }

        [Fact]
        public void EnemyTakesOneHitAWindowAndIsKnockedOutOnlyByListedBodyPartsOnTheDraw()
        {
            World.Load("GamePlay");
            // These two fields drive the strong-knockout draw; the test pins them here and
            // restores 5 and 2 at the end because GameController outlives the test.
            GameController.Instance.randomPoolToStrongKnocKout = 1;
            GameController.Instance.randomDigitToStrongKnocKout = 0;
            var enemy = SpawnEnemy();
            // Two 15-point hits back to back land only once, so Health reads 30; after 0.65 s a
            // third hit lands and Health falls to 15.
            enemy.TakeDamage(15, BodyParts.Head, BodyParts.LeftLeg, Vector3.zero);
            enemy.TakeDamage(15, BodyParts.Head, BodyParts.LeftLeg, Vector3.zero);
            Assert.Equal(30, enemy.Health);
            Frames(2);
            // A Head hit does not put the enemy into any state, while the later Body hit leads to
            // EnemyStrongKnockOutState.
            Assert.Null(enemy.stateName);

            World.Run(0.65f);
            enemy.TakeDamage(15, BodyParts.Body, BodyParts.RightArm, Vector3.zero);
            Frames(1);
            Assert.Equal(15, enemy.Health);
            Assert.Equal("EnemyStrongKnockOutState", enemy.stateName);

            GameController.Instance.randomPoolToStrongKnocKout = 5;
            GameController.Instance.randomDigitToStrongKnocKout = 2;
        }

        [Fact]
        public void EnemyAndWerewolfChaseAtTheirOwnSpeed()
        {
            World.Load("GamePlay");
            var player = GameController.Instance.PlayerController.transform.position;
            (Transform enemy, Vector3 start) Chaser(EnemyType type, System.Func<GameObject, EnemyBaseState> state)
            {
                // Each chaser starts 4 units along x from the player at the player's z, with its
                // walk state set at once so both begin chasing in the same frame.
                var enemy = Object.Instantiate(type.enemyPrefab, new Vector3(player.x + 4, 0, player.z), Quaternion.identity);
                enemy.GetComponent<EnemyController>().SetEnemyData(type.GetEnemyData());
                enemy.GetComponent<EnemyController>().SetState(state(enemy));
                return (enemy.transform, enemy.transform.position);
            }
            var walker = Chaser(Example.Assets.Enemy, e => new EnemyWalkToPlayerState(e));
            var wolf = Chaser(Example.Assets.WereWolf, e => new EnemyWolfWalkToPlayerState(e));
            World.Run(0.5f);

            // Over 0.5 s each must cover its own type's Speed times 0.5, compared to two decimal
            // places.
            Assert.Equal(Example.Assets.Enemy.Speed * 0.5f, Vector3.Distance(walker.enemy.position, walker.start), 2);
            Assert.Equal(Example.Assets.WereWolf.Speed * 0.5f, Vector3.Distance(wolf.enemy.position, wolf.start), 2);
        }

        [Fact]
        public void KateReachesATargetAtAnotherHeightAndStartsTheNextDialog()
        {
            World.Load("GamePlay");
            // The target is lifted to y = 1 so Kate must reach a point at another height; dialog 1
            // starts the walk, and the log must show both the finish and the move to the next
            // dialog.
            GameObject.Find("KateTarget").transform.position = new Vector3(-3, 1, 2);
            GameController.Instance.DisplayDialog(GameController.Instance.GetDialog(1));
            var output = World.Run(20);

            Assert.Contains("KateWalkingToTarget: Finish", output);
            Assert.Contains("KateWalkingToTarget: NextDialog", output);
        }

        [Fact]
        public void PlayerIsInvulnerableForAMomentAndRegeneratesUpToItsMaximum()
        {
            World.Load("GamePlay");
            var health = new List<float>();
            System.Action<EventData> listener = e =>
            {
                var ui = (UIEvent)e.data;
                // Only ChangeHealth events are kept, as the health each one reports.
                if (ui.Tag == UITags.ChangeHealth) health.Add(ui.ActualHealth);
            };
            EventBusUI.Instance.Register<UIEvent>(listener);
            var player = GameController.Instance.PlayerController.GetComponent<PlayerController>();

            // The first hit lands (95), the second falls in the invulnerable moment, the hit after
            // 0.7 s lands (90), and within 3 s health climbs back to 100 and no higher.
            player.TakeDamage(5, BodyParts.Body, BodyParts.RightArm);
            player.TakeDamage(5, BodyParts.Body, BodyParts.RightArm);
            World.Run(0.7f);
            player.TakeDamage(5, BodyParts.Body, BodyParts.RightArm);
            World.Run(3);
            EventBusUI.Instance.Unsubscribe<UIEvent>(listener);

            Assert.Equal(new float[] { 95, 90, 100 }, health);
        }

        [Fact]
        public void EndOfLevelTriggerWinsOverItsSpawnsForThatSideOnly()
        {
            World.Load("GamePlay");
            var spawns = new List<int>();
            // Keeps the counter of every spawner trigger event fired.
            System.Action<EventData> listener = e => spawns.Add(e.counter);
            EventBus.Instance.Register<SpawnerTriggerEvent>(listener);

            // Both triggers share one spot and the counters 7 and 8; only counter 7 must reach the
            // listener, while the victory animation and the end panel still appear.
            Trigger("RightEnd", t => t.EndLevelPlayerRight = true);
            World.Run(0.2f);
            Trigger("LeftEnd", t => t.EndLevelPlayerLeft = true);
            var output = World.Run(3);
            EventBus.Instance.Unsubscribe<SpawnerTriggerEvent>(listener);

            Assert.Equal(new[] { 7 }, spawns);
            Assert.Contains("Anim: Character0(Clone): Victory 0", output);
            Assert.Contains("Screen: EndPanel shown", output);
        }

        static void Trigger(string name, System.Action<SpawnerTrigger> set)
        {
            // The trigger gets the Trigger layer, a trigger BoxCollider at (-8, 1, 0), a
            // MeshRenderer and a TextMeshProUGUI wired into the spawner's text field.
            var trigger = new GameObject(name) { layer = LayerMask.NameToLayer("Trigger") };
            trigger.transform.position = new Vector3(-8, 1, 0);
            trigger.AddComponent<BoxCollider>().isTrigger = true;
            trigger.AddComponent<MeshRenderer>();
            var text = trigger.AddComponent<TextMeshProUGUI>();
            var spawner = trigger.AddComponent<SpawnerTrigger>();
            spawner.text = text;
            // Counter 7 is for left-to-right and 8 for right-to-left; set runs last so a caller
            // can flag one end-of-level side.
            spawner.PlayerFromLeftToRight = new[] { 7 };
            spawner.PlayerFromRightToLeft = new[] { 8 };
            set(spawner);
        }

        [Fact]
        public void DogWalksOnWhenThereIsAnotherPointAndIdlesWhenThereIsNot()
        {
            World.Load("Menu");
            BaseState Shake(int points)
            {
                var dog = new GameObject("Dog");
                var controller = dog.AddComponent<DogController>();
                // The controller is disabled so only the shaking state built below is driven, by
                // the test's own Update calls.
                controller.enabled = false;
                controller.dogAnim = dog.AddComponent<Animator>();
                controller.dogAnim.runtimeAnimatorController = Example.Assets.DogController;
                controller.DogObject = dog;
                // Builds the given number of empty points and aims at the first one.
                controller.TargetPoints = Enumerable.Range(0, points).Select(i => new GameObject("Point" + i).transform).ToArray();
                controller.nextTargetPoint = controller.TargetPoints[0];
                return new Dog1ShakingState(controller);
            }
            var alone = Shake(1);
            var onward = Shake(2);
            World.Run(1.1f);
            // After 1.1 s the shaking state moves on: to idle when there is only one point, to
            // walking when there are two.
            Assert.IsType<Dog1IdleState>(alone.Update());
            Assert.IsType<Dog1WalkingState>(onward.Update());
        }

        [Fact]
        public void SpawnPointWithoutCounterRefusesToStart()
        {
            World.Load("GamePlay");
            new GameObject("Unset").AddComponent<SpawnerPointReceiver>();
            // The output is read now because the next World.Run clears it, and the refusal is
            // printed as soon as the receiver is added.
            var refused = World.Output.ToString();
            // A spawn event with counter -1 follows, and the unset receiver must not show any
            // enemy.
            EventBus.Instance.Fire<SpawnerTriggerEvent>(new EventData(0) { counter = -1 });
            var output = World.Run(0.5f);

            Assert.Contains("SpawnerPoint - Counter musi być ustawiony", refused);
            Assert.DoesNotContain("Enemy(Clone) shown", output);
        }
    }
}
