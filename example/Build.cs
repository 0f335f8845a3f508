/*
 * Creates game objects and components in single expressions, so the asset and scene code can build
 * whole hierarchies as nested calls. Obj makes and places an object, and Add attaches a component
 * and runs an initializer on it. Set writes a field by reflection, and the remaining helpers wrap
 * these for colliders, UI, sprites, clips and controllers.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>Small helpers for building objects as a designer does in the editor.</summary>
    static class Build
    {
        public static GameObject Obj(string name, GameObject parent = null, Vector3 position = default, string layer = null)
        {
            var g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent.transform);
            // Set after parenting, so the position is relative to the parent, or to the world when
            // there is no parent.
            g.transform.localPosition = position;
            if (layer != null) g.layer = LayerMask.NameToLayer(layer);
            return g;
        }

        public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
        {
            var c = g.AddComponent<T>();
            // The initializer runs on the attached component before it is returned, so chained
            // calls already see its settings.
            set?.Invoke(c);
            return c;
        }

        public static GameObject Hidden(this GameObject g)
        {
            g.SetActive(false);
            return g;
        }

        /// <summary>Sets a [SerializeField] private field, as the inspector does.</summary>
        public static T Set<T>(this T c, string field, object value) where T : Component
        {
            // Climbs the base types because GetField on a derived type does not return a private
            // field declared in a base class.
            for (var t = c.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
                if (f != null) { f.SetValue(c, value); return c; }
            }
            // When no type in the chain has the field, the exception carries the field's name.
            throw new ArgumentException(field);
        }

        /// <summary>
        /// Makes a trigger unless told otherwise, centred on the object by default.
        /// </summary>
        public static BoxCollider Box(this GameObject g, Vector3 size, bool trigger = true, Vector3 center = default) =>
            g.Add<BoxCollider>(b => { b.size = size; b.isTrigger = trigger; b.center = center; });

        public static TMPro.TextMeshProUGUI Text(string name, GameObject parent, string text = "") =>
            Obj(name, parent).Add<TMPro.TextMeshProUGUI>(t => t.text = text);

        public static Image Image(string name, GameObject parent, Sprite sprite = null) =>
            Obj(name, parent).Add<Image>(i => i.sprite = sprite);

        public static Button Button(string name, GameObject parent, UnityEngine.Events.UnityAction onClick)
        {
            var b = Obj(name, parent).Add<Button>();
            b.onClick.AddListener(onClick);
            return b;
        }

        public static Sprite Sprite(string name) => new Sprite { name = name };
        public static AudioClip Clip(string name, float length = 1f) => new AudioClip { name = name, length = length };

        /// <summary>An animator controller with the clip and parameter names that the scripts use;
        /// the first clip is the state the others return to.</summary>
        public static RuntimeAnimatorController Controller(string name, string[] clips, params (string name, AnimatorControllerParameterType type)[] parameters) =>
            new RuntimeAnimatorController
            {
                name = name,
                animationClips = clips.Select(c => new AnimationClip { name = c, length = 1f }).ToArray(),
                parameters = parameters.Select(p => new AnimatorControllerParameter { name = p.name, type = p.type }).ToArray()
            };
    }
}
