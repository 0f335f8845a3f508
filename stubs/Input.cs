// Stand-in for Unity's keyboard input (Input, KeyCode) and the Input System package's actions
// (UnityEngine.InputSystem.InputAction), fed by the host's keyboard through Input.SetKey.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Only these keys exist, numbered by their order here, so their integer values differ from
    /// Unity's KeyCode, where Space is 32 and A is 97.
    /// </summary>
    public enum KeyCode
    {
        None, Space, Escape,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, LeftArrow, RightArrow
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> previous = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>();

        /// <summary>The host's keyboard: a key goes down or comes up before the next frame.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) held.Add(key);
            else held.Remove(key);
        }

        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(held.Except(previous));
            previous = new HashSet<KeyCode>(held);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    public class InputAction
    {
        static readonly List<InputAction> enabledActions = new List<InputAction>();
        readonly List<KeyCode> keys = new List<KeyCode>();
        readonly Dictionary<string, List<KeyCode>> composite = new Dictionary<string, List<KeyCode>>();
        object lastValue;

        internal string name { get; }
        internal InputActionType type { get; }
        public event Action<CallbackContext> started, performed, canceled;

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            this.name = name;
            this.type = type;
            if (binding != null) AddBinding(binding);
        }

        /// <summary>
        /// Only text after the first slash is matched, case-insensitively, against KeyCode, so a
        /// path to any other device's control, such as a gamepad button, makes Enum.Parse throw,
        /// where the Input System would bind it.
        /// </summary>
        static KeyCode Key(string path) => (KeyCode)Enum.Parse(typeof(KeyCode), path.Substring(path.IndexOf('/') + 1), true);

        internal void AddBinding(string path) => keys.Add(Key(path));

        /// <summary>A "2DVector" composite of up, down, left and right keys.</summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public class CompositeSyntax
        {
            readonly InputAction action;
            internal CompositeSyntax(InputAction action) { this.action = action; }
            public CompositeSyntax With(string part, string path)
            {
                part = part.ToLowerInvariant();
                if (!action.composite.ContainsKey(part)) action.composite[part] = new List<KeyCode>();
                action.composite[part].Add(Key(path));
                return this;
            }
        }

        public void Enable()
        {
            if (!enabledActions.Contains(this)) enabledActions.Add(this);
        }

        public void Disable() => enabledActions.Remove(this);

        bool Held(string part) => composite.TryGetValue(part, out var list) && list.Any(Input.GetKey);

        object Value()
        {
            if (composite.Count == 0) return keys.Any(Input.GetKey);
            var v = new Vector2((Held("right") ? 1 : 0) - (Held("left") ? 1 : 0), (Held("up") ? 1 : 0) - (Held("down") ? 1 : 0));
            return v.magnitude > 1 ? new Vector2(v.x / v.magnitude, v.y / v.magnitude) : v;
        }

        static bool IsZero(object v) => v is bool b ? !b : (Vector2)v == Vector2.zero;

        /// <summary>A button starts and performs when its key goes down and cancels when it comes up;
        /// a vector starts when it leaves zero, performs when it changes, cancels back at zero.</summary>
        internal static void UpdateAll()
        {
            foreach (var a in enabledActions.ToArray())
            {
                var value = a.Value();
                var last = a.lastValue ?? (value is bool ? (object)false : Vector2.zero);
                a.lastValue = value;
                if (value.Equals(last)) continue;
                var context = new CallbackContext(value);
                if (IsZero(value)) { a.canceled?.Invoke(context); continue; }
                if (IsZero(last)) a.started?.Invoke(context);
                a.performed?.Invoke(context);
            }
        }

        public struct CallbackContext
        {
            readonly object value;
            internal CallbackContext(object value) { this.value = value; }
            /// <summary>
            /// A value read as any type other than the one stored gives default here, so a pressed
            /// button read as float gives 0, where the Input System gives 1.
            /// </summary>
            public T ReadValue<T>() where T : struct => value is T t ? t : default;
            public bool ReadValueAsButton() => value is bool b ? b : !IsZero(value);
        }
    }
}
