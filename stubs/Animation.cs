// Stand-in for Unity's animation system, in a plain state model: a controller is a list of clips
// and parameters; Play(name), or a trigger that names a clip, enters that clip's state; a state
// whose clip has run its length goes back to the first clip's state. Entering prints an Anim line.
// An int parameter may name a transition. Root motion, the engine's part, is a forward speed scaled by one float parameter.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
    }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; set; } = new AnimationClip[0];
        public AnimatorControllerParameter[] parameters { get; set; } = new AnimatorControllerParameter[0];
        /// <summary>StateMachineBehaviours by state (clip) name.</summary>
        public Dictionary<string, StateMachineBehaviour[]> behaviours { get; } = new Dictionary<string, StateMachineBehaviour[]>();
        /// <summary>Transitions on an int parameter: setting it to the value enters the state.</summary>
        public Dictionary<(string parameter, int value), string> intTransitions { get; } = new Dictionary<(string, int), string>();
        public string rootMotionParameter { get; set; }
        public float rootMotionSpeed { get; set; }
    }

    public class AnimatorOverrideController : RuntimeAnimatorController { }

    public class Animator : Behaviour
    {
        RuntimeAnimatorController controller;
        Dictionary<string, object> values = new Dictionary<string, object>();
        HashSet<string> triggers = new HashSet<string>();
        float stateTime;

        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;
        string currentState;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => controller;
            set
            {
                controller = value;
                values.Clear();
                triggers.Clear();
                currentState = value?.animationClips.FirstOrDefault()?.name;
                stateTime = 0;
            }
        }

        public AnimatorControllerParameter[] parameters => controller?.parameters ?? new AnimatorControllerParameter[0];

        internal override void OnCopied()
        {
            base.OnCopied();
            values = new Dictionary<string, object>(values);
            triggers = new HashSet<string>(triggers);
        }

        AnimationClip Clip(string state) => controller?.animationClips.FirstOrDefault(c => c.name == state);

        /// <summary>
        /// A trigger that names no clip is only stored here, and nothing in this stub reads it. In
        /// Unity, a trigger parameter fires the transitions that have it as a condition.
        /// </summary>
        public void SetTrigger(string name)
        {
            if (Clip(name) != null) Enter(name);
            else triggers.Add(name);
        }
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void SetFloat(string name, float value) => values[name] = value;
        internal float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0f;
        public void SetBool(string name, bool value) => values[name] = value;
        /// <summary>
        /// A matching int transition is entered at once, with no blend. Unity evaluates transitions
        /// during its animator update instead.
        /// </summary>
        public void SetInteger(string name, int value)
        {
            values[name] = value;
            if (controller != null && controller.intTransitions.TryGetValue((name, value), out var state)) Enter(state);
        }
        /// <summary>
        /// Any name is entered here, even one with no clip, and the next Tick falls back to the
        /// first clip. Unity warns and stays put when the state does not exist.
        /// </summary>
        public void Play(string stateName, int layer) => Enter(stateName);

        void Enter(string state)
        {
            var old = currentState;
            currentState = state;
            stateTime = 0;
            if (EngineHost.Shows(gameObject)) EngineHost.Print($"Anim: {name}: {state}");
            if (old != null) Call(old, (b, a) => b.OnStateExit(a, default, 0));
            if (currentState == state) Call(state, (b, a) => b.OnStateEnter(a, default, 0));
        }

        void Call(string state, Action<StateMachineBehaviour, Animator> call)
        {
            if (controller == null || !controller.behaviours.TryGetValue(state, out var list)) return;
            foreach (var b in list)
            {
                try { call(b, this); }
                catch (Exception e) { EngineHost.Report(e); }
            }
        }

        internal void Tick(float dt)
        {
            if (controller == null || currentState == null) return;
            if (applyRootMotion && controller.rootMotionParameter != null)
                transform.position += transform.forward * (controller.rootMotionSpeed * GetFloat(controller.rootMotionParameter) * dt);
            var first = controller.animationClips.FirstOrDefault()?.name;
            if (currentState == first) return;
            stateTime += dt * speed;
            var clip = Clip(currentState);
            if (clip == null || stateTime >= clip.length) Enter(first);
        }
    }
}
