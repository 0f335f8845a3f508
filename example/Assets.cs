/*
 * Builds every prefab, ScriptableObject and animator controller that the scenes use, in memory,
 * and exposes them through public static fields. Load fills these fields in a fixed order because
 * later steps read earlier results. The characters take GameplayController, the enemy types get
 * their controllers before Loops stretches their clips, and the car timeline takes the third
 * dialog. EngineHost.PrefabMode is true for the whole of Load and is set back to false at its end.
 * The scenes read these fields when they are built, so Load must run before any scene loads.
 */
using BeatemUp;
using UnityEngine;
using UnityEngine.Playables;
using static Example.Build;
using P = UnityEngine.AnimatorControllerParameterType;

namespace Example
{
    /// <summary>
    /// What Unity loads from the project's asset files: prefabs, ScriptableObjects, animator
    /// controllers, and blank placeholders for art and sound.
    /// </summary>
    public static class Assets
    {
        /// <summary>
        /// Holds two character prefabs made by Character(0) and Character(1); each index also
        /// becomes that character's idPerson.
        /// </summary>
        public static GameObject[] Characters;
        public static RuntimeAnimatorController SelectionController, SelectionController2, GameplayController;
        /// <summary>
        /// These avatars and sprites are field initializers, not Load results, so they exist as
        /// soon as the class is first used.
        /// </summary>
        public static Avatar[] GameplayAvatars = { new Avatar { name = "Avatar0" }, new Avatar { name = "Avatar1" } };
        public static Sprite[] Faces = { Sprite("face0"), Sprite("face1") }, Icons = { Sprite("icon0"), Sprite("icon1") };
        public static EnemyType Enemy, WereWolf;
        public static GameObject Grave, GameOverText, PressSpace, Thunder, NumberDisplay, RemyCarTimeline;
        public static Dialog[] Dialogs;
        public static RuntimeAnimatorController DogController, NpcController, KateController, FatManController, CoverController;

        /// <summary>
        /// Names of the clips that GameplayController gets; Controller gives each a length of 1,
        /// and Loops then stretches only Idle, Talking, Die and Victory 0.
        /// </summary>
        static readonly string[] PlayerClips =
        {
            "Move", "Idle", "Select", "StartGame", "Jump", "Hit", "Die", "Victory 0", "Angry", "Talking", "Phone",
            "PunchWeistLeft", "PunchWeistRight", "Elbow Punch", "Punching 2",
            "KickWeistLeft", "KickWeistRight", "KickHeadLeft", "KickHeadRight", "Roundhouse Kick",
            "ComboExtraPunch", "ComboExtraKick"
        };

        public static void Load()
        {
            // Stays true until the last step of Load, so every object built in between is made
            // while it is set.
            EngineHost.PrefabMode = true;
            // The two selection controllers share the same clips and a single Idle trigger; only
            // their names differ.
            SelectionController = Controller("Selection", new[] { "Idle", "Select", "StartGame" }, ("Idle", P.Trigger));
            SelectionController2 = Controller("Selection2", new[] { "Idle", "Select", "StartGame" }, ("Idle", P.Trigger));
            GameplayController = Controller("Gameplay", PlayerClips, ("Speed", P.Float), ("Attack", P.Trigger));
            Loops(GameplayController, "Idle", "Talking", "Die", "Victory 0");
            // GameplayController must already be set here, because Character hands it to each
            // Animator at build time. Swapping these lines would leave the characters without a
            // controller.
            Characters = new[] { Character(0), Character(1) };
            // Each enemy type gets its own prefab and a controller named after it; the Enemy
            // prefab starts in EnemyIdle.
            Enemy = EnemyTypeOf("Enemy", EnemyPrefab("Enemy", StartStateEnemyEnum.EnemyIdle), new[] { "Idle", "Hit Head", "Hit Body", "Die", "StrongKnockOut",
                "KickWeistRight", "KickWeistLeft", "PunchWeistRight", "PunchWeistLeft", "KickHeadRight", "KickHeadLeft" });
            WereWolf = EnemyTypeOf("WereWolf", EnemyPrefab("WereWolf", StartStateEnemyEnum.EnemyWolfIdle), new[] { "Idle", "BattleIdle", "Run",
                "Attack1", "Attack2", "Attack3", "Hit Head", "Hit Body", "Die", "StrongKnockOut" });
            // Replaces the 1.5 speed that EnemyTypeOf gives every type.
            WereWolf.Speed = 2.5f;
            // Only Die loops for the enemies; their attack and hit clips keep their 1 second
            // length.
            Loops(Enemy.animatorController, "Die");
            Loops(WereWolf.animatorController, "Die");

            Grave = Obj("Grave");
            Grave.Add<MeshRenderer>();
            // Hidden returns the same object, so GameOverText is stored already inactive.
            GameOverText = Obj("GameOverText").Hidden();
            GameOverText.Add<TMPro.TextMeshPro>(t => t.text = "GAME OVER");
            PressSpace = Obj("PressSpace");
            PressSpace.Add<TMPro.TextMeshPro>(t => t.text = "Press space");
            Thunder = Obj("ThunderEffect");
            Thunder.Add<MeshRenderer>();
            NumberDisplay = Obj("P_NumberDisplay");
            // The number text sits on a child named Number, not on NumberDisplay itself.
            Obj("Number", NumberDisplay).Add<TMPro.TextMeshPro>();

            DogController = Controller("Dog", new[] { "_POLYGON_Dog_Locomotion", "_POLYGON_Dog_Action_Standing_Dig", "_POLYGON_Dog_Action_Standing_Pooping",
                "_POLYGON_Dog_Action_Standing_Peeing", "_POLYGON_Dog_Action_Standing_Shake", "_POLYGON_Dog_Locomotion_Turn180_Idle" },
                ("Movement_f", P.Float), ("ActionType_int", P.Int), ("TurnAngle_int", P.Int));
            // Maps each ActionType_int value to its action state; for example, 8 leads to
            // _POLYGON_Dog_Action_Standing_Peeing. A value with no entry, such as 5, gets no
            // transition.
            foreach (var (value, clip) in new[] { (4, "Dig"), (8, "Peeing"), (9, "Pooping"), (10, "Shake") })
                DogController.intTransitions[("ActionType_int", value)] = "_POLYGON_Dog_Action_Standing_" + clip;
            // A TurnAngle_int of 180 selects the turn-around clip; no other angle has an entry.
            DogController.intTransitions[("TurnAngle_int", 180)] = "_POLYGON_Dog_Locomotion_Turn180_Idle";
            DogController.rootMotionParameter = "Movement_f";
            DogController.rootMotionSpeed = 2f;
            NpcController = NpcIdleControllerAsset();
            KateController = Controller("Kate", new[] { "Idle", "Talking", "Walking", "Phone" });
            FatManController = Controller("FatMan", new[] { "Sit", "LookAround", "Run" });
            CoverController = Controller("Cover", new[] { "Empty", "Cover" }, ("Cover", P.Bool));
            // Kate's Idle and Phone, and FatMan's Sit and LookAround, keep their length of 1; only
            // the named clips are stretched.
            Loops(KateController, "Talking", "Walking");
            Loops(FatManController, "Run");

            // The array order fixes the indices used elsewhere: Dialogs[0] is dialog 1, which
            // Scenes makes the GameController's current dialog, and Dialogs[2] is dialog 3.
            Dialogs = new[] { Dialog1(), Dialog2(), Dialog3(), Dialog10() };
            // Needs Dialogs filled first; index 2 is Dialog3, the one spoken by Remy.
            RemyCarTimeline = CarTimeline(Dialogs[2]);
            EngineHost.PrefabMode = false;
        }

        /// <summary>States that loop until something else is played.</summary>
        static void Loops(RuntimeAnimatorController controller, params string[] states)
        {
            // Every clip of the controller is matched by name against the list. A listed name with
            // no clip changes nothing, and clips not listed keep their current length.
            foreach (var clip in controller.animationClips)
                if (System.Array.IndexOf(states, clip.name) >= 0) clip.length = float.MaxValue;
        }

        static GameObject Character(int index)
        {
            var c = Obj("Character" + index);
            c.Add<Animator>(a => a.runtimeAnimatorController = GameplayController);
            c.Add<Rigidbody>();
            // idPerson equals the index, so Character0 is person 0, the speaker of the "You" line
            // in Dialog1.
            c.Add<TurnOfOnAnimatonDialog>(t => t.idPerson = index);
            Obj("Skin", c).Add<SkinnedMeshRenderer>();
            // Set writes the hit box's bodyPart by reflection and throws if the component has no
            // such field. Box makes a trigger by default, here 0.5 by 0.5 by 0.6, on a child 0.6
            // in front.
            Obj("Fist", c, new Vector3(0, 1, 0.6f), LayerTags.PlayerHitBox).Add<PlayerHitBox>().Set("bodyPart", BodyParts.RightArm).gameObject.Box(new Vector3(0.5f, 0.5f, 0.6f));
            Obj("Foot", c, new Vector3(0, 0.6f, 0.6f), LayerTags.PlayerHitBox).Add<PlayerHitBox>().Set("bodyPart", BodyParts.RightLeg).gameObject.Box(new Vector3(0.5f, 0.5f, 0.6f));
            // The hurt box is 1.8 tall and centred at height 1, so it spans from 0.1 to 1.9 above
            // the character's root.
            Obj("Hurt", c, new Vector3(0, 1, 0), LayerTags.PlayerHurtBox).Add<PlayerHurtBox>().Set("bodyPart", BodyParts.Body).gameObject.Box(new Vector3(0.5f, 1.8f, 0.5f));
            // Positions are local, so the hand sits 0.3 to the side of and 1 above the character
            // root.
            var hand = Obj("RightHand", c, new Vector3(0.3f, 1, 0));
            var phone = Obj("Phone", hand);
            phone.Add<MeshRenderer>();
            // The phone must exist before PropHolder is added, because the initializer stores it
            // as the held prop.
            hand.Add<PropHolder>(p => { p.BodyParts = BodyParts.RightHand; p.Prop = phone; });
            return c;
        }

        /// <summary>
        /// Builds an enemy root with a label, a health bar, physics, a model, a skin and three
        /// boxes. Every child is named after the enemy, for example EnemyHead or WereWolfHead.
        /// </summary>
        static GameObject EnemyPrefab(string name, StartStateEnemyEnum start)
        {
            var e = Obj(name);
            var text = Obj(name + "Text", e, new Vector3(0, 2.5f, 0)).Add<TMPro.TextMeshPro>();
            var bar = Obj(name + "Health", e, new Vector3(0, 2.2f, 0));
            // The fill image is created before HealthUI so that the initializer can take it.
            var fill = Image(name + "HealthBar", bar);
            bar.Add<HealthUI>(h => h.HealthBar = fill);
            // HealthUI was added to bar on the line above, so GetComponent finds it; Set then
            // writes the label into the controller's text field by reflection.
            e.Add<EnemyController>(c => { c.StartStateEnemy = start; c.UseLookAt = true; c.healthUI = bar.GetComponent<HealthUI>(); }).Set("text", text);
            e.Add<CharacterController>(c => c.center = new Vector3(0, 1, 0));
            e.Add<Rigidbody>();
            e.Add<Dissolve>();
            Obj(name + "Model", e).Add<Animator>();
            Obj(name + "Skin", e).Add<SkinnedMeshRenderer>();
            // The head box, centred at 1.6 with a size of 0.4, spans 1.4 to 1.8. The body box
            // below it, centred at 1 with a height of 0.8, spans 0.6 to 1.4, so the two touch.
            Obj(name + "Head", e, new Vector3(0, 1.6f, 0), LayerTags.EnemyHurtBox).Add<EnemyHurtBox>().Set("bodyPart", BodyParts.Head).gameObject.Box(new Vector3(0.4f, 0.4f, 0.4f));
            Obj(name + "Body", e, new Vector3(0, 1, 0), LayerTags.EnemyHurtBox).Add<EnemyHurtBox>().Set("bodyPart", BodyParts.Body).gameObject.Box(new Vector3(0.6f, 0.8f, 0.6f));
            // The enemy's only hit box is its right fist, on the EnemyHitBox layer.
            Obj(name + "Fist", e, new Vector3(0, 1.2f, 0.6f), LayerTags.EnemyHitBox).Add<EnemyHitBox>().Set("bodyPart", BodyParts.RightArm).gameObject.Box(new Vector3(0.5f, 0.5f, 0.5f));
            return e;
        }

        /// <summary>
        /// Packs a prefab and a new controller into an EnemyType with shared default stats; callers
        /// change single values afterwards, as Load does for WereWolf's speed.
        /// </summary>
        static EnemyType EnemyTypeOf(string name, GameObject prefab, string[] clips)
        {
            var t = ScriptableObject.CreateInstance<EnemyType>();
            t.name = name;
            t.enemyPrefab = prefab;
            // Unlike in the player controller, Attack here is a Bool, and there is an extra
            // Walking trigger.
            t.animatorController = Controller(name, clips, ("Speed", P.Float), ("Attack", P.Bool), ("Walking", P.Trigger));
            t.MaxHealth = 45;
            t.Speed = 1.5f;
            t.Damage = 30;
            t.TimeBetweenAttacks = 1.2f;
            t.AttackRange = 1f;
            t.DistanceView = 6;
            t.TimeAfterLostAttackDisntance = 0.5f;
            return t;
        }

        /// <summary>Idle, then the idle variants, each of which asks for another when it ends.</summary>
        static RuntimeAnimatorController NpcIdleControllerAsset()
        {
            // GetFields returns the public fields of NpcIdleAnimationTags, and each is read with a
            // null target, which works for static and const fields.
            var names = typeof(NpcIdleAnimationTags).GetFields();
            // Has one slot more than the number of fields, so Idle can sit at the front.
            var clips = new string[names.Length + 1];
            clips[0] = NpcIdleAnimationTags.Idle;
            for (int i = 0; i < names.Length; i++) clips[i + 1] = (string)names[i].GetValue(null);
            // Distinct drops repeated names, such as Idle when it is also one of the fields, so
            // each clip name appears only once.
            var c = Controller("Npc", System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Distinct(clips)), ("OtherIdle", P.Int));
            // Every clip here, Idle included, lasts 2 seconds instead of the default 1.
            foreach (var clip in c.animationClips) clip.length = 2f;
            c.behaviours[NpcIdleAnimationTags.Idle] = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<SetOtherIdleToZero>() };
            foreach (var clip in c.animationClips)
                if (clip.name != NpcIdleAnimationTags.Idle)
                    c.behaviours[clip.name] = new StateMachineBehaviour[] { ScriptableObject.CreateInstance<GetNextAnimationAfterFinish>() };
            // This replaces the entry that the loop gave Dance1, so it must come after the loop.
            // Dance1 then has the sound trigger as well as the next-animation behaviour.
            c.behaviours[NpcIdleAnimationTags.Dance1] = new StateMachineBehaviour[]
                { ScriptableObject.CreateInstance<TriggerSoundEffect>(), ScriptableObject.CreateInstance<GetNextAnimationAfterFinish>() };
            return c;
        }

        /// <summary>
        /// Photo is named photo_ plus the lowercase title, so "Kate" gives photo_kate, and a null
        /// title would throw. When no sounds are passed, Sound is an empty array.
        /// </summary>
        static DialogItem Line(int id, int person, string title, string text, string tag = null, params AudioClip[] sound)
        {
            var item = ScriptableObject.CreateInstance<DialogItem>();
            item.id = id;
            item.PersonId = person;
            item.Title = title;
            item.Text = text;
            item.Photo = Sprite("photo_" + title.ToLowerInvariant());
            item.Sound = sound;
            item.Tag = tag;
            return item;
        }

        /// <summary>
        /// Every dialog starts with a volume of 0.5 and half a second of delay before the first
        /// sentence and after the last; the Dialog methods set the rest.
        /// </summary>
        static Dialog NewDialog(int id, int player, params DialogItem[] items)
        {
            var d = ScriptableObject.CreateInstance<Dialog>();
            d.name = "Dialog" + id;
            d.Id = id;
            d.PLayerIdInDialog = player;
            d.Volume = 0.5f;
            d.dialogItems = items;
            d.DialogFirstSentanceDelay = 0.5f;
            d.DialogLastSentanceDelay = 0.5f;
            d.TimeToChangePlayetStateToGameplayAfterDialog = 0.5f;
            return d;
        }

        static Dialog Dialog1()
        {
            // A 0.05 second clip, attached only to the first line.
            var letter = Clip("letter", 0.05f);
            // Person ids 1 and 2 match the idPerson values of Kate and Joe in the GamePlay scene,
            // and 0 matches Character0. Only the last line carries the Finish tag.
            var d = NewDialog(1, 0,
                Line(1, 1, "Kate", "Hey! Over here.", null, letter),
                Line(2, 0, "You", "What happened?"),
                Line(3, 2, "Joe", "They took the street."),
                Line(4, 1, "Kate", "Follow me.", "Finish"));
            d.UseCurtainBeforeDialog = true;
            d.TimeToKeepCurtainClosed = 1f;
            d.ChangeCamera = true;
            // The dialog uses camera 1, camera 0 afterwards, and then places the player at x = -8,
            // the GamePlay scene's first spawn point.
            d.CameraIndexBeforeDialog = 1;
            d.ChangeCameraAfterDialog = true;
            d.CameraIndexAfterDialog = 0;
            d.SetPlayerPositionAfterDialog = true;
            d.PlayerPositionAfter = new Vector3(-8, 0, 0);
            return d;
        }

        static Dialog Dialog2() => NewDialog(2, 0,
            Line(7, 1, "Kate", "They took my phone."),
            Line(8, 1, "Kate", "And laughed."));

        static Dialog Dialog3()
        {
            // This dialog uses player id 1, both lines are Remy's, and the line ids restart at 1
            // as in Dialog1.
            var d = NewDialog(3, 1, Line(1, 1, "Remy", "Nice car."), Line(2, 1, "Remy", "Let's go."));
            d.ChangeCameraAfterDialog = true;
            d.CameraIndexAfterDialog = 0;
            return d;
        }

        static Dialog Dialog10() => NewDialog(10, 0, Line(1, 0, "Test", "Testing."));

        /// <summary>The car cutscene: the dialog at 1 s, the end at 3 s.</summary>
        static GameObject CarTimeline(Dialog dialog)
        {
            // Car and Remy are children of the timeline object.
            var t = Obj("RemyCarTimeline");
            var car = Obj("Car", t);
            var remy = Obj("Remy", t);
            var asset = ScriptableObject.CreateInstance<PlayableAsset>();
            // Binds the car's Animator to the track streamed as Car.
            asset.tracks.Add(new PlayableBinding { sourceObject = car.Add<Animator>(), streamName = "Car" });
            asset.signals.Add((1f, "StartDialog"));
            asset.signals.Add((3f, "EndAnimation"));
            // The timeline lasts 4 seconds, one second past the last signal.
            asset.duration = 4f;
            t.Add<PlayableDirector>(d => d.playableAsset = asset);
            // The director and the dialog script share the root object; Remy's
            // DisconnectFromParrent is created here and handed to the script.
            t.Add<StartDialogRemyCar>(s => { s.dialog = dialog; s.RemyDisconectFromParentObject = remy.Add<DisconnectFromParrent>(); });
            return t;
        }
    }
}
