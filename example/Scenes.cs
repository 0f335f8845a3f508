/*
 * Builds the objects of the three scenes when EngineHost loads them, wiring components to what
 * Assets.Load made, so that load must come first, as Program.Start orders it. Register maps each
 * scene name to its builder, and Layers sets which physics layers touch. Menu holds the game
 * controller, sound, cameras and demo objects, and PlayerSelection holds the choice screen.
 * GamePlay holds cameras, UI, the player, NPCs, triggers, spawners, dogs and the fat man. Trigger,
 * Dog and VirtualCamera build repeated objects with the same setup.
 */
using System.Linq;
using BeatemUp;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using static Example.Build;

namespace Example
{
    /// <summary>
    /// The three scenes, as a designer sets them in the inspector: the project's own components and
    /// what the jobs pass through.
    /// </summary>
    public static class Scenes
    {
        public static void Register()
        {
            // These are the names passed to EngineHost.LoadScene; Program starts with Menu.
            EngineHost.RegisterScene("Menu", Menu);
            EngineHost.RegisterScene("PlayerSelectionScene", PlayerSelection);
            EngineHost.RegisterScene("GamePlay", GamePlay);
        }

        /// <summary>The layer collision matrix: triggers meet only what they are meant for.</summary>
        public static void Layers()
        {
            // All eight layers are checked against every other layer and against themselves.
            string[] layers = { "Default", LayerTags.PlayerHitBox, LayerTags.EnemyHitBox, LayerTags.PlayerHurtBox, LayerTags.EnemyHurtBox, "Player", "Trigger", "DogTrigger" };
            var meet = new[] { (LayerTags.PlayerHitBox, LayerTags.EnemyHurtBox), (LayerTags.EnemyHitBox, LayerTags.PlayerHurtBox), ("Player", "Trigger"), (LayerTags.PlayerHitBox, "DogTrigger") };
            // With 8 layers this tests 64 ordered pairs. The four pairs in meet, in either order,
            // keep colliding, and every other pair is ignored, including each layer with itself,
            // so two Default or two PlayerHitBox objects never collide.
            foreach (var a in layers)
                foreach (var b in layers)
                    if (!meet.Contains((a, b)) && !meet.Contains((b, a)))
                        Physics.IgnoreLayerCollision(LayerMask.NameToLayer(a), LayerMask.NameToLayer(b));
        }

        static Camera Camera(Vector3 position)
        {
            var c = Obj("Main Camera", null, position).Add<Camera>();
            // The MainCamera tag is what Camera.main looks for.
            c.tag = "MainCamera";
            return c;
        }

        static void Menu()
        {
            var menuCamera = Camera(new Vector3(0, 1, -10));
            Obj("Input").Add<InputController>();
            var start = Obj("StartButton");
            // The button's listener is StartGame of the StartButton on the same object.
            start.Add<Button>().onClick.AddListener(start.Add<StartButton>().StartGame);

            var game = Obj("GameController");
            var settings = Obj("Settings", game).Add<SoundSettingChangeAndKeysDisplay>();
            Button("MusicButton", settings.gameObject, settings.ToogleMusic);
            Button("FxButton", settings.gameObject, settings.ToogleFx);
            Button("KeysButton", settings.gameObject, settings.ShowKeys);
            // GamePlayUI is added first so that GameController's initializer can take it.
            var ui = game.Add<GamePlayUI>(u =>
            {
                u.KeysPanel = Obj("KeysPanel", game).Hidden();
                u.EndPanel = Obj("EndPanel", game).Hidden();
            });
            game.Add<GameController>(g =>
            {
                g.Curtain = Obj("Curtain", game).Hidden();
                g.gamePlayUI = ui;
                // These assets exist only after Assets.Load has run; Dialogs[0], dialog 1, becomes
                // the current dialog.
                g.MainCharacters = Assets.Characters;
                g.selectionController = Assets.SelectionController;
                g.selectionController2 = Assets.SelectionController2;
                g.gameplayController = Assets.GameplayController;
                g.gameplayAvatars = Assets.GameplayAvatars;
                g.PlayerFace = Assets.Faces;
                g.PlayerIcon = Assets.Icons;
                // Knock-outs come from the fist and the foot, the two body parts of the
                // characters' hit boxes.
                g.BodyPartsPlayerHitToKnockOut = new[] { BodyParts.RightArm, BodyParts.RightLeg };
                g.EnemyGrave = new[] { Assets.Grave };
                g.dialogs = Assets.Dialogs;
                g.dialog = Assets.Dialogs[0];
                g.GameOverTextObject = Assets.GameOverText;
                g.PressSpace = Assets.PressSpace;
                g.RemyCarAnimationTimeline = Assets.RemyCarTimeline;
            });

            var fx = Obj("FxAndSound");
            fx.Add<AudioSource>();
            fx.Add<FxAndSoundController>(f =>
            {
                f.hitSound = new[] { Clip("hit1"), Clip("hit2") };
                f.comboSound = new[] { Clip("comboKick"), Clip("comboPunch") };
                f.hitMissSound = new[] { Clip("punchMiss") };
                f.KickSounds = new[] { Clip("kick") };
                f.KickMissSounds = new[] { Clip("kickMiss") };
                f.DieSounds = new[] { Clip("die") };
                // Six clips, named werewolf0 to werewolf5.
                f.WerewolfSounds = Enumerable.Range(0, 6).Select(i => Clip("werewolf" + i)).ToArray();
                f.gruntSound = Clip("grunt");
                f.thunder = Clip("thunder");
                f.ThunderVisualEffect = Assets.Thunder;
                f.HitVisualEffect = new[] { Assets.NumberDisplay };
                f.MusicClips = new[] { Clip("menuMusic"), Clip("gameplayMusic") };
            });

            // Starts disabled, so the menu camera is the one in use until the switcher changes it.
            var playerCamera = Obj("SelectedPlayerCamera").Add<Camera>(c => c.enabled = false);
            var switcher = Obj("CameraSwitcher").Add<MainCameraSwitcher>(m => { m.MainCamera = menuCamera; m.SelectedPlayerCamera = playerCamera; });
            Button("MainCameraButton", switcher.gameObject, switcher.SetActiveMainCamera);
            Button("PlayerCameraButton", switcher.gameObject, switcher.SetActiveSelectPlayerCamera);
            var activator = Obj("ActivatorMenu").Add<SimpleActivatorMenu>(m =>
                m.objects = new[] { Obj("View0"), Obj("View1").Hidden(), Obj("View2").Hidden() });
            Button("NextCameraButton", activator.gameObject, activator.NextCamera);
            var wheel = Obj("Wheel");
            wheel.Add<Rigidbody>();
            wheel.Add<ExampleWheelController>(w => { w.acceleration = 50; w.motionVectorRenderer = Obj("WheelMotion", wheel).Add<MeshRenderer>(); });
        }

        static void PlayerSelection()
        {
            // Sits closer than the menu camera, at z = -6.
            Camera(new Vector3(0, 1, -6));
            // The selection spawn points are 2 to either side of the centre; GamePlay places its
            // own at -8 and 16.
            Obj("--- Spawn Point1 ---", null, new Vector3(-2, 0, 0));
            Obj("--- Spawn Point2 ---", null, new Vector3(2, 0, 0));
            var area = Obj("SelectionScreenArea");
            var blind = Obj("BlindPannel", area);
            blind.Add<CanvasGroup>();
            // The blind uses the Cover controller, whose clips are Empty and Cover and whose only
            // parameter is the Cover bool.
            blind.Add<Animator>(a => a.runtimeAnimatorController = Assets.CoverController);
            area.Add<SelectionScreenAreaScript>(s =>
            {
                // Two of each, one for each character.
                s.Covers = new[] { Obj("Cover1", area), Obj("Cover2", area) };
                s.Picked = new[] { Obj("Picked1", area), Obj("Picked2", area) };
                s.ChosenPlayerStartGame = new[] { Obj("Chosen1", area), Obj("Chosen2", area) };
                s.ButtonNext = Obj("ButtonNext", area);
                s.BlindPannel = blind;
            });
            var states = Obj("StateController");
            states.Add<InputController>();
            // The choose-player state shares its object with an InputController.
            states.Add<StateController_ChoosePlayer>();
        }

        static CinemachineVirtualCamera VirtualCamera(string name, Vector3 position, int priority)
        {
            // Cinemachine ranks virtual cameras by priority, so Main at 15 outranks the three
            // dialog cameras at 10.
            var v = Obj(name, null, position).Add<CinemachineVirtualCamera>(c => c.Priority = priority);
            // Each virtual camera gets a Perlin noise component.
            v.AddCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            return v;
        }

        static void GamePlay()
        {
            Camera(new Vector3(0, 3, -10));
            var main = VirtualCamera("Virtual Camera Main", new Vector3(0, 3, -10), 15);
            main.gameObject.Add<ShakeCamera>(s => s.virtualCamera = main);
            VirtualCamera("Virtual Camera Dialog1", new Vector3(-6, 2, -4), 10);
            VirtualCamera("Virtual Camera Dialog2", new Vector3(0, 2, -5), 10);
            VirtualCamera("Virtual Camera Dialog3 Combo", new Vector3(2, 2, -6), 10);

            var dialog = Obj("CanvasDialog");
            Text("Title", dialog);
            Text("Text", dialog);
            Image("Photo", dialog);
            var health = Obj("CanvasHealthBar");
            // The health bar starts empty.
            Image("HealthBar", health).fillAmount = 0;
            Image("Logo", health);
            Image("Face", health);

            // Spawn point 1 matches the position Dialog1 moves the player to after the dialog
            // ends.
            Obj("--- Spawn Point1 ---", null, new Vector3(-8, 0, 0));
            Obj("--- Spawn Point2 ---", null, new Vector3(16, 0, 0));
            // On the Player layer, which by Layers collides only with Trigger.
            var player = Obj("PlayerController", null, default, "Player");
            player.Add<InputController>();
            player.Add<CharacterController>(c => c.center = new Vector3(0, 1, 0));
            player.Add<LineRenderer>();
            player.Add<PlayerController>();
            Obj("Manekin", player);

            var kate = Obj("Kate", null, new Vector3(-6, 0, 2));
            kate.Add<Animator>(a => a.runtimeAnimatorController = Assets.KateController);
            // Kate is person 1 and Joe below is person 2, matching the speakers in Dialog1, whose
            // id is 1.
            kate.Add<TurnOfOnAnimatonDialog>(t => { t.idDialog = 1; t.idPerson = 1; });
            // The walk target sits 3 units to Kate's right, at x = -3.
            kate.Add<KateWalkingToTarget>(k => k.TargetToWalk = Obj("KateTarget", null, new Vector3(-3, 0, 2)));
            var joe = Obj("Joe", null, new Vector3(-7, 0, 3));
            joe.Add<Animator>(a => a.runtimeAnimatorController = Assets.NpcController);
            joe.Add<TurnOfOnAnimatonDialog>(t => { t.idDialog = 1; t.idPerson = 2; });
            joe.Add<NpcIdleController>();

            // Trigger starts both arrays empty; this one sets both directions to {1}, while the
            // end triggers set neither.
            Trigger("SpawnTrigger1", new Vector3(-4, 1, 0), t => { t.PlayerFromLeftToRight = new[] { 1 }; t.PlayerFromRightToLeft = new[] { 1 }; t.SendPlayerPosition = true; });
            // EndTriggerLeft sits at x = 10 and EndTriggerRight at x = -12.
            Trigger("EndTriggerLeft", new Vector3(10, 1, 0), t => t.EndLevelPlayerLeft = true);
            Trigger("EndTriggerRight", new Vector3(-12, 1, 0), t => t.EndLevelPlayerRight = true);
            var point = Obj("SpawnPoint1", null, new Vector3(2, 0, 0));
            point.Box(new Vector3(1, 1, 1));
            point.Add<MeshRenderer>();
            point.Add<SpawnerPointReceiver>(s =>
            {
                // One enemy of the plain Enemy type, starting idle.
                s.Counter = 1;
                s.enemyTypes = new[] { Assets.Enemy };
                s.startStateEnums = new[] { StartStateEnum.Idle };
                s.text = Text("SpawnPoint1Text", point);
                // The label also gets a CanvasRenderer.
                s.text.gameObject.Add<CanvasRenderer>();
            });

            // Each dog's first point equals its start position; Dog3 alone has three points.
            Dog("Dog1", DogStates.Dog1Idle, new Vector3(-7.2f, 0, 0), new Vector3(-7.2f, 0, 0), new Vector3(-7.2f, 0, 3));
            Dog("Dog2", DogStates.Dog2Idle, new Vector3(4, 0, 4), new Vector3(4, 0, 4), new Vector3(6, 0, 4));
            Dog("Dog3", DogStates.Dog3Walking, new Vector3(-6, 0, 6), new Vector3(-6, 0, 6), new Vector3(-2, 0, 6), new Vector3(-4, 0, 8));
            // Receives the WereWolf EnemyType, not a GameObject.
            Obj("WereWolfSpawner", null, new Vector3(12, 0, 0)).Add<SpanwWereWolf>(s => s.wereWolfPrefab = Assets.WereWolf);

            var fatMan = Obj("FatMan", null, new Vector3(6, 0, -2));
            fatMan.Add<Animator>(a => a.runtimeAnimatorController = Assets.FatManController);
            fatMan.Add<CharacterController>(c => c.center = new Vector3(0, 1, 0));
            fatMan.Add<AudioSource>();
            fatMan.Add<NpcFatManController>(f =>
            {
                f.animator = fatMan.GetComponent<Animator>();
                f.DistanceView = 3;
                // The fat man's two waypoints are at x = 9 and x = 14, both at z = -4.
                f.Waypoints = new[] { Obj("Waypoint1", null, new Vector3(9, 0, -4)), Obj("Waypoint2", null, new Vector3(14, 0, -4)) };
                f.FootStep = Clip("footsteps");
                f.Scream = Clip("scream");
            });
        }

        static void Trigger(string name, Vector3 position, System.Action<SpawnerTrigger> set)
        {
            // On the Trigger layer, which meets only Player.
            var t = Obj(name, null, position, "Trigger");
            // A trigger 1 wide, 3 tall and 6 deep along z.
            t.Box(new Vector3(1, 3, 6));
            t.Add<MeshRenderer>();
            t.Add<SpawnerTrigger>(s =>
            {
                s.text = Text(name + "Text", t);
                // Defaults are set before set runs, so callers replace only the arrays they need.
                s.PlayerFromLeftToRight = s.PlayerFromRightToLeft = new int[0]; // an empty inspector array
                set(s);
            });
        }

        static void Dog(string name, DogStates start, Vector3 position, params Vector3[] points)
        {
            // In every call from GamePlay, the dog starts at the position of its first point.
            var dog = Obj(name, null, position);
            // Root motion is on, and Assets.DogController names Movement_f as its root motion
            // parameter.
            dog.Add<Animator>(a => { a.runtimeAnimatorController = Assets.DogController; a.applyRootMotion = true; });
            var controller = dog.Add<DogController>(d =>
            {
                d.StartState = start;
                d.DogObject = dog;
                d.dogAnim = dog.GetComponent<Animator>();
                // The Rigidbody is added from inside the DogController initializer and stored at
                // once.
                d.rigidbody = dog.Add<Rigidbody>();
                // One marker object per point, named like Dog3Point2 for the third point of Dog3.
                d.TargetPoints = points.Select((p, i) => Obj(name + "Point" + i, null, p).transform).ToArray();
            });
            // The kick zone is a child at height 0.5 on the DogTrigger layer, which meets only
            // PlayerHitBox, so only a player's fist or foot reaches it.
            Obj(name + "Trigger", dog, new Vector3(0, 0.5f, 0), "DogTrigger").Add<DogKicked>(k =>
            {
                k.wereWolfPrefab = Assets.WereWolf;
                k.dogKickedSound = Clip("yelp");
                // controller is the DogController added above, so the kick script acts on the same
                // dog.
                k.dogController = controller;
            }).gameObject.Box(new Vector3(1, 1, 1.2f));
        }
    }
}
