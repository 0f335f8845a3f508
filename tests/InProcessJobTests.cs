/*
 * Loads scenes inside the test process with World.Load and advances simulated time with World.Run.
 * Tests drive input by setting keys through Input and by invoking a Button's onClick, then read
 * component fields and World.Output. The assembly disables parallel tests, so these tests and the
 * statics they share never run at the same time as the other test classes.
 */
using System.Linq;
using BeatemUp;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using UnityStandardAssets.Utility;
using Xunit;

namespace BeatemUp.Tests
{
    /// <summary>The jobs that reach past the keyboard: components called as Unity calls them, and
    /// the events that nothing in the game sends.</summary>
    public class InProcessJobTests
    {
        /// <summary>
        /// Finds the object by name and invokes its Button's onClick, as a UI click would.
        /// </summary>
        static void Click(string button) => GameObject.Find(button).GetComponent<Button>().onClick.Invoke();

        /// <summary>
        /// The key stays down for the given span of simulated time and is released afterwards, so
        /// later frames see it up.
        /// </summary>
        static void Hold(KeyCode key, float seconds)
        {
            Input.SetKey(key, true);
            World.Run(seconds);
            Input.SetKey(key, false);
        }

        [Fact]
        public void SmallComponents()
        {
            World.Load("Menu");
            var views = GameObject.Find("ActivatorMenu").GetComponent<SimpleActivatorMenu>().objects;
            Click("NextCameraButton");
            Click("NextCameraButton");
            // Two clicks from the first view leave only the third view (index 2) active. The third
            // click wraps around to view 0.
            Assert.Equal(new[] { false, false, true }, views.Select(v => v.activeSelf));
            Click("NextCameraButton");
            Assert.True(views[0].activeSelf);

            var switcher = GameObject.Find("CameraSwitcher").GetComponent<MainCameraSwitcher>();
            Click("PlayerCameraButton");
            // The player camera button takes the MainCamera tag from the main camera and disables
            // it, and it enables the selected player camera at depth 10. The main camera button
            // gives the tag back and disables the player camera.
            Assert.Equal(("Untagged", false, "MainCamera", true, 10f), (switcher.MainCamera.tag, switcher.MainCamera.enabled,
                switcher.SelectedPlayerCamera.tag, switcher.SelectedPlayerCamera.enabled, switcher.SelectedPlayerCamera.depth));
            Click("MainCameraButton");
            Assert.Equal(("MainCamera", true, 10f, false), (switcher.MainCamera.tag, switcher.MainCamera.enabled, switcher.MainCamera.depth, switcher.SelectedPlayerCamera.enabled));

            Hold(KeyCode.UpArrow, 0.2f);
            var motion = GameObject.Find("WheelMotion").GetComponent<MeshRenderer>().material.GetFloat("_MotionAmount");
            // The precision argument 3 compares both values rounded to three decimals, so a motion
            // amount near 0.1 after the 0.2 s hold passes.
            Assert.Equal(0.1f, motion, 3);

            var avatars = new[] { new Avatar(), new Avatar() };
            var controllers = new[] { new AnimatorOverrideController(), new AnimatorOverrideController() };
            var model = new GameObject("Model");
            var animatorSwitcher = model.AddComponent<AnimatorControlerSwitcher>();
            animatorSwitcher.animator = model.AddComponent<Animator>();
            animatorSwitcher.selectionController = controllers[0];
            animatorSwitcher.gameplayController = controllers[1];
            animatorSwitcher.selectionAvatar = new Avatar();
            animatorSwitcher.gameplayAvatars = avatars;
            // One short frame lets the new switcher act. After it the animator holds the selection
            // controller.
            World.Run(0.05f);
            Assert.Same(controllers[0], animatorSwitcher.animator.runtimeAnimatorController);
            // Index 2 switches to the gameplay controller but keeps the selection avatar.
            // PlayGameAnimatorController(1) then sets avatars[1], the second element.
            animatorSwitcher.SelectCharacterAnimatorController(2);
            Assert.Same(controllers[1], animatorSwitcher.animator.runtimeAnimatorController);
            Assert.Same(animatorSwitcher.selectionAvatar, animatorSwitcher.animator.avatar);
            animatorSwitcher.PlayGameAnimatorController(1);
            Assert.Same(avatars[1], animatorSwitcher.animator.avatar);

            int lines = EngineHost.LinesDrawn;
            DebugExtension.DrawWireSphere(Vector3.zero, 0.5f, Color.blue, 16);
            // The sphere with 16 segments is expected to draw 48 lines, three times the segment
            // count. This is counted through the host's line counter.
            Assert.Equal(lines + 48, EngineHost.LinesDrawn);

            var timeline = new GameObject("Timeline");
            var director = timeline.AddComponent<PlayableDirector>();
            director.playableAsset = ScriptableObject.CreateInstance<PlayableAsset>();
            var car = new GameObject("Car");
            var remy = new GameObject("Remy");
            var carTrack = ScriptableObject.CreateInstance<PlayableAsset>();
            var remyTrack = ScriptableObject.CreateInstance<PlayableAsset>();
            director.playableAsset.tracks.Add(new PlayableBinding { sourceObject = carTrack, streamName = "Car" });
            director.playableAsset.tracks.Add(new PlayableBinding { sourceObject = remyTrack, streamName = "Remy" });
            director.SetGenericBinding(carTrack, car);
            director.SetGenericBinding(remyTrack, remy);
            // Both tracks are bound first. Removing remy must clear only the binding that points
            // at remy and leave the car's binding in place.
            timeline.AddComponent<StartDialogRemyCar>().RemoveObjectFromTimeline(director, remy);
            Assert.Same(car, director.GetGenericBinding(carTrack));
            Assert.Null(director.GetGenericBinding(remyTrack));
        }

        [Fact]
        public void Dog3WalksFromPointToPoint()
        {
            World.Load("GamePlay");
            var dog = GameObject.Find("Dog3").GetComponent<DogController>();
            var visited = new System.Collections.Generic.List<int>();
            // 40 steps of 0.5 s give 20 s of simulated time. A target index is recorded only when
            // it differs from the last one recorded. Because LastOrDefault of the empty list is 0,
            // a starting index of 0 is never recorded, and the walk is expected to read 1, 2, 0,
            // 1.
            for (int i = 0; i < 40; i++)
            {
                World.Run(0.5f);
                if (visited.LastOrDefault() != dog.TargetIndex) visited.Add(dog.TargetIndex);
            }
            Assert.Equal("Dog3WalkingState", dog.stateDescription);
            Assert.Equal(new[] { 1, 2, 0, 1 }, visited.Take(4));
        }

        [Fact]
        public void ReceivedOnlyEvents()
        {
            World.Load("PlayerSelectionScene");
            World.Run(2);
            Hold(KeyCode.A, 0.1f);
            // StartGameEvent is fired by hand here, since nothing in the game sends it.
            EventBus.Instance.Fire<StartGameEvent>(new EventData(null));
            var started = World.Output.ToString();
            Hold(KeyCode.Space, 0.1f);
            var chosen = World.Output.ToString();
            World.Run(0.1f);
            Hold(KeyCode.Space, 0.05f);
            var blocked = World.Output.ToString();
            World.Run(0.4f);
            Hold(KeyCode.Space, 0.05f);
            var again = World.Output.ToString();
            World.Run(6);

            Assert.Contains("SetGamePlayState -- start game", started);
            // The three checks expect one choice on the first Space, none on a press 0.1 s later,
            // and one again on a press after a further 0.4 s.
            Assert.Single(chosen.Split("CHOOSEN 0").Skip(1));
            Assert.Empty(blocked.Split("CHOOSEN 0").Skip(1));
            Assert.Single(again.Split("CHOOSEN 0").Skip(1));

            // A UI special event tagged PickedPhoneByNpc is expected to hide the Phone renderer.
            EventBusUI.Instance.Fire<UISpecialEvent>(new EventData(new UISpecialEvent { Tag = ActionTags.PickedPhoneByNpc }));
            Assert.Contains("Screen: Phone hidden", World.Output.ToString());
        }
    }
}
