/*
 * Each test plays the game from the title in a new process through Game.Play, with a script of
 * clicks, waits, key holds and set lines. It then checks with InOrder that expected output
 * fragments appear in the given order. Because InOrder searches onward from the end of each match,
 * any other lines may fall between the fragments. Some tests also count fragments or require that
 * one is absent. Most scripts start with LeftNoIntro, ChooseLeft or ChooseRight, so a test begins
 * from a known character choice.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static BeatemUp.Tests.Game;

namespace BeatemUp.Tests
{
    /// <summary>One short test a job of the game, played from the start.</summary>
    public class JobTests
    {
        [Fact]
        public void TitleStartButtonClosesTheCurtainAndLoadsTheSelection()
        {
            // 1.2 s after the click is enough for the curtain to close and the selection scene to
            // load.
            var output = Play("click StartButton\nwait 1.2\n");
            InOrder(output, "Scene loaded Menu", "Screen: Curtain shown", "Scene loaded PlayerSelectionScene");
        }

        [Fact]
        public void ChoosingACharacter()
        {
            // A is pressed twice before D, and the Count check below expects index 0 to be set
            // only once. The final Space after D chooses character 1.
            var output = Play("click StartButton\nwait 2\nA 0.1\nA 0.1\nD 0.1\nSpace 0.05\nwait 6\n");
            InOrder(output, "Anim: Player1: Idle", "Anim: Player2: Idle", "Screen: Curtain hidden",
                "SetCharacterIndex=0", "Screen: Cover2 shown", "Screen: Picked1 shown", "Anim: Player1: Select",
                "SetCharacterIndex=1", "Anim: Player1: Idle", "Screen: Cover1 shown", "Screen: Picked2 shown", "Anim: Player2: Select",
                "CHOOSEN 1", "Screen: Chosen2 shown", "Anim: Player2: StartGame", "Audio: thunder",
                "Screen: ThunderEffect(Clone) shown", "Anim: BlindPannel: Empty", "Screen: Curtain shown", "Scene loaded GamePlay");
            Assert.Equal(1, Count(output, "SetCharacterIndex=0"));
        }

        [Fact]
        public void GamePlaySpawnsTheChosenCharacterWithLogoPhotoHealthAndMusic()
        {
            // Choosing the right-hand character spawns Character1 and shows its icon1 logo and
            // face1 photo.
            var output = Play(ChooseRight + "wait 1\n");
            InOrder(output, "Scene loaded GamePlay", " --- SpawnPlayer ---", "Screen: Character1(Clone) shown",
                "Screen: Virtual Camera Main live", "Screen: HealthBar: fill 1.00", "Screen: Logo: icon1", "Screen: Face: face1", "Audio: gameplayMusic");
        }

        [Fact]
        public void IntroDialogForCharacter0AndCarCutsceneForCharacter1()
        {
            // Character 0 gets Kate's dialog and ends at the main camera. Character 1 gets the
            // Remy car timeline instead, which is removed again at the end.
            var dialog = Play(ChooseLeft + "wait 14\n");
            InOrder(dialog, "NewDialogRun", "Screen: Curtain hidden", "Anim: Kate: Talking", "Screen: Title: Kate", "Screen: Text: Hey! Over here.",
                "Anim: Kate: Idle", "Screen: Text: What happened?", "Anim: Joe: Talking", "Screen: Text: They took the street.",
                "FinishDialog", "Screen: CanvasDialog hidden", "Screen: CanvasHealthBar shown", "SetPlayerPosition2", "Screen: Virtual Camera Main live");

            var car = Play(ChooseRight + "wait 16\n");
            InOrder(car, "ShowCurtain1", "Screen: Virtual Camera Dialog2 live", "Screen: RemyCarTimeline(Clone) shown", "Screen: Curtain hidden",
                "Screen: Title: Remy", "Screen: Text: Nice car.", "FinishDialog", "Screen: CanvasDialog hidden", "Screen: Virtual Camera Main live",
                "Screen: Curtain shown", "Screen: Curtain hidden", "Screen: RemyCarTimeline(Clone) gone");
        }
    

        [Fact]
        public void KateWalksAfterTheFinishLineAndStartsDialog2WhereThePlayerGetsAngry()
        {
            // 24 s with the intro covers the first dialog, Kate's walk and the second dialog, and
            // the whole run must print no exception.
            var output = Play(ChooseLeft + "wait 24\n");
            InOrder(output, "FinishDialog", "Anim: Kate: Walking", "KateWalkingToTarget: Finish", "KateWalkingToTarget: NextDialog",
                "NewDialogRun", "Screen: Text: They took my phone.", "Anim: Character0(Clone): Angry", "FinishDialog");
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void MovingAndJumping()
        {
            // Holding D for 2.2 s walks the player into SpawnTrigger1 before Space makes her jump.
            var output = Play(LeftNoIntro + "D 2.2\nSpace 0.05\nwait 1.5\n");
            InOrder(output, "From Player SpawnTrigger1", "Anim: Character0(Clone): Jump", "Anim: Character0(Clone): Move");
        }

        [Fact]
        public void AttacksPlayARandomMoveWithItsSoundAndTheHitBoxes()
        {
            // Setting randomDigitToStrongKnocKout to 99 here contrasts with the knockout run
            // below. There, pool 1 and digit 0 lead to a StrongKnockOut.
            var output = Play(LeftNoIntro + "set GameController randomDigitToStrongKnocKout 99\nD 2.2\nwait 3.5\nJ 0.05\nwait 0.1\nK 0.05\nwait 1\n");
            InOrder(output, "Add Attach = Punch", "Audio: punchMiss", "punch=", "-- TakeDamage: RightArm", "Enemy Health=30", "Add Attach = PunchKick");
            Assert.Equal(1, Count(output, "punch="));
            // The two-line fragment must never occur: no kickMiss sound line may be directly
            // followed by a Character0 animation line.
            Assert.Equal(0, Count(output, "Audio: kickMiss\nAnim: Character0"));
            // A kick pressed with a punch and let go before it is read still counts.
            var together = Play(LeftNoIntro + "press J\npress K\nwait 0.02\nrelease J\nrelease K\nwait 1\n");
            // Both keys are pressed and released within 0.02 s, and the combined move must still
            // be recorded.
            InOrder(together, "Add Attach = Punch", "Add Attach = PunchKick");
        }

        [Fact]
        public void CombosPlayTheirSoundAndSwitchToTheComboCameraAndBack()
        {
            // J, J, K builds PunchPunchKick and K, J, J builds KickPunchPunch. Each is followed by
            // a 3 s wait so the combo ends and the main camera returns before the next starts.
            var output = Play(LeftNoIntro + "J 0.05\nwait 0.1\nJ 0.05\nwait 0.1\nK 0.05\nwait 3\nK 0.05\nwait 0.1\nJ 0.05\nwait 0.1\nJ 0.05\nwait 3\n");
            InOrder(output, "Add Attach = PunchPunchKick", "Audio: comboPunch", "Screen: Virtual Camera Main hidden", "Screen: Virtual Camera Dialog3 Combo live",
                "Anim: Character0(Clone): ComboExtraPunch", "KONIEC COMBO", "Screen: Virtual Camera Main shown", "Screen: Virtual Camera Main live",
                "Add Attach = KickPunchPunch", "Audio: comboKick", "Anim: Character0(Clone): ComboExtraKick");
        }

        [Fact]
        public void TriggerSpawnsEnemiesAndRecordsTheCheckpoint()
        {
            var output = Play(LeftNoIntro + "D 2.2\nwait 1\n");
            // The checkpoint is recorded at the trigger as (-4.00, 1.00, 0.00) before the spawned
            // enemy appears.
            InOrder(output, "From Player SpawnTrigger1", "Checkpoint position set to (-4.00, 1.00, 0.00)", "Screen: Enemy(Clone) shown",
                "From SpawnerPoint 0 1", "Screen: SpawnPoint1Text: Received 0");
        }

        [Fact]
        public void EnemyIdlesWalksAttacksAndChasesAgain()
        {
            // Holding A for 3 s walks the player away after the first attack, so the enemy has to
            // walk to her and attack again.
            var output = Play(LeftNoIntro + "D 2.2\nwait 4\nA 3\nwait 3\n");
            InOrder(output, "EnemyIdleState", "EnemyWalkToPlayerState", "Anim: EnemyModel: ", "Audio: ", "Health after=70", "EnemyAttackState",
                "EnemyWalkToPlayerState", "EnemyAttackState");
        }

        [Fact]
        public void HittingAnEnemyUntilItDiesAndItsGraveAppears()
        {
            // Three punches, each followed by 0.65 s, take the enemy from 30 health to 0. The 8 s
            // wait leaves time for the grave to appear and the enemy to be removed.
            var hits = "J 0.05\nwait 0.65\nJ 0.05\nwait 0.65\nJ 0.05\nwait 8\n";
            var output = Play(LeftNoIntro + "set GameController randomDigitToStrongKnocKout 99\nD 2.2\nwait 3.5\n" + hits);
            InOrder(output, "Audio: hit", "Anim: EnemyModel: Hit Body", "Enemy Health=30", "Screen: P_NumberDisplay(Clone) shown",
                "Enemy Health=0", "Anim: EnemyModel: Die", "Audio: die", "Screen: EnemyHealthBar: fill 0.00", "Screen: Number: -15",
                "Screen: Grave(Clone) shown", "Screen: Enemy(Clone) gone");

            var knockOut = Play(LeftNoIntro + "set GameController randomPoolToStrongKnocKout 1\nset GameController randomDigitToStrongKnocKout 0\nD 2.2\nwait 3.5\nJ 0.05\nwait 3\n");
            InOrder(knockOut, "Enemy Health=30", "Anim: EnemyModel: StrongKnockOut", "Audio: die", "EnemyStrongKnockOutState");
        }

        [Fact]
        public void BeingHitShakesTheCameraAndTakesHealthThatComesBack()
        {
            // The health bar going from 0.80 to 0.90 after the hit is the health coming back.
            var output = Play(LeftNoIntro + "D 2.2\nwait 3.5\nA 2\nwait 2\n");
            InOrder(output, "Screen: Virtual Camera Main: shake 5", "Screen: damage overlay", "Audio: hit", "Health after=70",
                "Anim: Character0(Clone): Hit", "Screen: Virtual Camera Main: shake 0", "Screen: HealthBar: fill 0.80", "Screen: HealthBar: fill 0.90");
        }

        [Fact]
        public void DeathAndRespawnAtTheCheckpoint()
        {
            // Standing 13.5 s among the enemies ends in death, and Space then reloads GamePlay
            // with the player back at the checkpoint. No dialog may run, before or after the
            // reload.
            var output = Play(LeftNoIntro + "D 2.2\nwait 13.5\nSpace 0.02\nwait 5\n");
            InOrder(output, "Health after=0", "Anim: Character0(Clone): Die", "Screen: GameOverText(Clone) shown", "Screen: GameOverText(Clone): GAME OVER",
                "Screen: PressSpace(Clone): Press space", "Screen: Curtain shown", "Scene loaded GamePlay", " --- SpawnPlayer ---", "Screen: Phone hidden",
                "Checkpoint position set to (-4.00, 1.00, 0.00)", "Screen: Curtain hidden");
            Assert.DoesNotContain("NewDialogRun", output);
        }

        [Fact]
        public void EndOfLevelShowsTheEndPanelAndSpacePlaysAgain()
        {
            // Into the other side's end trigger first: its empty spawn lists end it quietly.
            var output = Play(LeftNoIntro + "A 2.5\nD 14\nwait 3\nSpace 0.02\nwait 3\nD 10\nwait 3\n");
            InOrder(output, "From Player EndTriggerRight", "From Player EndTriggerLeft", "Anim: Character0(Clone): Victory 0", "Screen: EndPanel shown",
                "Scene loaded GamePlay", " --- SpawnPlayer ---", "Screen: EndPanel hidden", "From Player EndTriggerLeft", "Screen: EndPanel shown");
            Assert.DoesNotContain("Exception", output);
            // Escape pressed on the end panel must keep the following Space from replaying, so
            // GamePlay loads just once.
            var quit = Play(LeftNoIntro + "D 10\nwait 3\nEscape 0.02\nSpace 0.02\nwait 3\n");
            InOrder(quit, "Screen: EndPanel shown");
            Assert.Equal(1, Count(quit, "Scene loaded GamePlay"));
        }

        [Fact]
        public void KickingTheDogSpawnsTheWerewolf()
        {
            // The kick at the start reaches the dog, and the set line spawns a second werewolf 6 s
            // later. The yelp must sound only once.
            var output = Play(LeftNoIntro + "K 0.05\nwait 6\nset WereWolfSpawner TestSpawnWereWolf True\nwait 0.1\n");
            InOrder(output, "Screen: WereWolf(Clone) shown", "Anim: WereWolfModel: BattleIdle", "Audio: werewolf5", "Werewolf spawnReceive", "Audio: yelp",
                "Anim: WereWolfModel: Run", "EnemyWolfWalkToPlayerState", "Anim: WereWolfModel: Attack", "Audio: werewolf", "Health after=70",
                "Screen: WereWolf(Clone) shown");
            Assert.Equal(1, Count(output, "Audio: yelp"));
        }

        [Fact]
        public void DogsGoThroughTheirActionsInOrder()
        {
            var output = Play(LeftNoIntro + "wait 16\n");
            // Each dog is checked on its own, so lines of the two dogs may interleave.
            // Turn180_Idle is expected twice in the cycle before Peeing comes again.
            foreach (var dog in new[] { "Dog1", "Dog2" })
                InOrder(output, $"Anim: {dog}: _POLYGON_Dog_Action_Standing_Peeing", $"Anim: {dog}: _POLYGON_Dog_Action_Standing_Shake",
                    $"Anim: {dog}: _POLYGON_Dog_Action_Standing_Dig", $"Anim: {dog}: _POLYGON_Dog_Locomotion_Turn180_Idle",
                    $"Anim: {dog}: _POLYGON_Dog_Action_Standing_Pooping", $"Anim: {dog}: _POLYGON_Dog_Locomotion_Turn180_Idle",
                    $"Anim: {dog}: _POLYGON_Dog_Action_Standing_Peeing");
        }

        [Fact]
        public void FatManRunsAwayAlongHisWaypoints()
        {
            // Holding S for 0.3 s and then D for 7 s brings the player near the fat man, who
            // screams and runs until he is gone.
            var output = Play(LeftNoIntro + "S 0.3\nD 7\nwait 6\n");
            InOrder(output, "Anim: FatMan: LookAround", "Audio: scream", "Anim: FatMan: Run", "Audio: footsteps", "Screen: FatMan gone");
        }

        [Fact]
        public void IdleVarietyChoosesAnotherIdleAndPlaysItsSound()
        {
            // 40 s with the intro lets Joe return to Idle between other idles before the hit1
            // sound.
            var output = Play(ChooseLeft + "wait 40\n");
            InOrder(output, "Anim: Joe: Talking", "Anim: Joe: Idle", "Anim: Joe: HappyIdle", "Anim: Joe: Idle", "Anim: Joe: Dance1", "Anim: Joe: Idle", "Audio: hit1");
        }

        [Fact]
        public void SoundSettingsMuteMusicAndEffectsAndShowTheKeys()
        {
            // The first J plays while effects are off, so the Count below expects a single
            // punchMiss, the one after effects are turned back on.
            var output = Play(LeftNoIntro + "wait 1\nclick MusicButton\nclick FxButton\nS 0.05\nJ 0.05\nclick FxButton\nwait 0.5\nJ 0.05\nclick KeysButton\nwait 0.1\n");
            InOrder(output, "Audio: gameplayMusic", "Toggle Music", "Audio: gameplayMusic muted", "Toggle FX", "punch=", "Toggle FX",
                "Audio: punchMiss", "punch=", "Screen: KeysPanel shown");
            Assert.Equal(1, Count(output, "Audio: punchMiss"));
        }

        [Fact]
        public void CamerasChangeByPriorityOrBySwitchingAndShake()
        {
            // TestShakeCamera set after the intro dialog shakes the main camera at 1 and then
            // settles back to 0.
            var output = Play(ChooseLeft + "wait 14\nset GameController TestShakeCamera True\nwait 1\n");
            InOrder(output, "Screen: Virtual Camera Main live", "ChangeCamera2", "Screen: Virtual Camera Dialog1 live", "FinishDialog",
                "Screen: Virtual Camera Main live", "Screen: Virtual Camera Main: shake 1", "Screen: Virtual Camera Main: shake 0");
        }

        [Fact]
        public void InspectorTestSwitchesAndDebugView()
        {
            // The debug switch comes first, so the player's direction line and trigger labels stay
            // visible during the run.
            var output = Play("set GameController debug True\n" + LeftNoIntro + "D 1\nW 1\nA 1\nset GameController TestDialog True\nwait 3\nset GameController TestGameOverText True\nwait 2.5\n");
            // The player's line points 2 units along her move direction (x right, z up).
            static string Direction(Match m)
            {
                // Groups 1 and 2 are the line's start x and z, and groups 3 and 4 its end x and z.
                // For example, (0, 1, 0) to (2, 1, 0) gives dx 2, which reads as right.
                float dx = float.Parse(m.Groups[3].Value) - float.Parse(m.Groups[1].Value), dz = float.Parse(m.Groups[4].Value) - float.Parse(m.Groups[2].Value);
                return dx > 1 ? "right" : dx < -1 ? "left" : dz > 1 ? "up" : "none";
            }
            var lines = Regex.Matches(output, @"Screen: PlayerController: line \((\S+), \S+, (\S+)\) to \((\S+), \S+, (\S+)\)").Select(Direction);
            // D, W and A held in that order must give lines pointing right, then up, then left.
            InOrder(string.Join(" ", lines), "right", "up", "left");
            InOrder(output, "NewDialogRun", "Screen: Title: Test", "Screen: Text: Test", "FinishDialog", "Screen: GameOverText(Clone) shown", "Screen: PressSpace(Clone) shown");
            Assert.DoesNotContain("Screen: PlayerController hidden", output);
            Assert.DoesNotContain("Screen: SpawnTrigger1 hidden", output);
            Assert.Contains("Screen: SpawnTrigger1Text: SpawnTrigger1", output);

            // Without the debug switch, the direction line and the trigger are hidden and no line
            // is printed.
            var plain = Play(LeftNoIntro + "D 2.2\nwait 2\n");
            InOrder(plain, "Screen: PlayerController hidden", "Screen: SpawnTrigger1 hidden", "Screen: EnemyText: Dystans=");
            Assert.DoesNotContain("Screen: PlayerController: line", plain);
        }

        [Fact]
        public void EscapeQuitsFromEveryScene()
        {
            // Escape pressed on the title, the selection screen or in play must stop the rest of
            // the script from taking effect in that scene.
            Assert.DoesNotContain("PlayerSelectionScene", Play("Escape 0.05\nclick StartButton\nwait 2\n"));
            Assert.DoesNotContain("Scene loaded GamePlay", Play("click StartButton\nwait 2\nEscape 0.05\nA 0.1\nSpace 0.05\nwait 6\n"));
            Assert.DoesNotContain("From Player SpawnTrigger1", Play(LeftNoIntro + "Escape 0.05\nD 3\n"));
        }
    }
}
