// Stand-in for Unity's rendering, camera, time, debug, application and audio types (AudioClip,
// AudioSource). Nothing is drawn or heard: a renderer shown or hidden prints a Screen line, as the
// host's screen, and a clip played prints an Audio line, as its speaker.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Sprite : Object { }
    public class Avatar : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Material(string name) { this.name = name; }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (var p in source.properties) properties[p.Key] = p.Value;
        }
        public void SetVector(string propertyName, Vector4 value) => properties[propertyName] = value;
        public void SetFloat(int nameID, float value) => properties[Shader.Name(nameID)] = value;
        public float GetFloat(string propertyName) => properties.TryGetValue(propertyName, out var v) ? (float)v : 0f;
        internal string Floats() => string.Join(" ", properties.Where(p => p.Value is float).Select(p => $"{p.Key} {(float)p.Value:0.00}"));
    }

    public static class Shader
    {
        static readonly List<string> ids = new List<string>();
        public static int PropertyToID(string name)
        {
            if (!ids.Contains(name)) ids.Add(name);
            return ids.IndexOf(name);
        }
        internal static string Name(int id) => ids[id];
    }

    public class Renderer : Component
    {
        bool isEnabled = true;
        Material own;
        internal Material sharedMaterial { get; set; }
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value != isEnabled && EngineHost.Shows(gameObject)) EngineHost.Print($"Screen: {name} {(value ? "shown" : "hidden")}");
                isEnabled = value;
            }
        }
        /// <summary>This renderer's own copy of its material.</summary>
        public Material material
        {
            get => own ?? (own = new Material(sharedMaterial ?? new Material("Default")));
            set => own = value;
        }
        internal override void OnCopied() { sharedMaterial = own ?? sharedMaterial; own = null; }
        internal virtual string ScreenText => own?.Floats() ?? "";
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer
    {
        readonly Vector3[] points = new Vector3[2];
        public float startWidth { get; set; }
        public float endWidth { get; set; }
        public void SetPosition(int index, Vector3 position) => points[index] = position;
        internal override string ScreenText => $"line {points[0]} to {points[1]}";
    }

    public class CanvasRenderer : Component
    {
        public bool cull { get; set; }
    }

    public class CanvasGroup : Component
    {
        public float alpha { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Projection always uses this fixed 60-degree vertical field of view. Unity uses the
        /// camera's own fieldOfView setting instead.
        /// </summary>
        const float TanHalfFov = 0.57735f; // 60 degree field of view
        public float depth { get; set; }

        static Camera shown;
        internal static void UpdateMain()
        {
            var camera = main;
            if (camera == null || camera == shown) return;
            shown = camera;
            EngineHost.Print($"Screen: {camera.name} live");
        }

        public static Camera main =>
            EngineHost.ActiveComponents<Camera>().FirstOrDefault(c => c.enabled && !c.destroyed && c.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float half = Screen.height / 2f, k = half / (p.z * TanHalfFov);
            return new Vector3(Screen.width / 2f + p.x * k, half + p.y * k, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float half = Screen.height / 2f, k = position.z * TanHalfFov / half;
            var p = new Vector3((position.x - Screen.width / 2f) * k, (position.y - half) * k, position.z);
            return transform.position + transform.rotation * p;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed at 1920 by 1080 here, unlike Unity, where it reports the actual
        /// window or display size.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Time
    {
        public static float time => EngineHost.time;
        public static float deltaTime => EngineHost.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print(message?.ToString());
        /// <summary>
        /// Warnings and errors print just like Log, with no level attached, unlike Unity, which
        /// records them as warnings and errors.
        /// </summary>
        public static void LogWarning(object message) => EngineHost.Print(message?.ToString());
        public static void LogError(object message) => EngineHost.Print(message?.ToString());
        public static void DrawLine(Vector3 start, Vector3 end, Color color) => EngineHost.LinesDrawn++;
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) => EngineHost.LinesDrawn++;
    }

    public static class Application
    {
        /// <summary>
        /// This only sets a flag for the host, whereas Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() => EngineHost.QuitRequested = true;
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    /// <summary>Playing prints the clip's name, as the host's speaker.</summary>
    public class AudioSource : Behaviour
    {
        bool muted;
        public float volume { get; set; } = 1f;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute
        {
            get => muted;
            set
            {
                if (value != muted && loop && clip != null) EngineHost.Print($"Audio: {clip.name}{(value ? " muted" : "")}");
                muted = value;
            }
        }
        public void Play() => Sound(clip, 1f);
        /// <summary>
        /// Stop does nothing here, unlike Unity, which stops the source's playing clip.
        /// </summary>
        public void Stop() { }
        public void PlayOneShot(AudioClip clip) => Sound(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale) => Sound(clip, volumeScale);

        void Sound(AudioClip c, float scale)
        {
            if (c != null && !muted && volume * scale > 0) EngineHost.Print($"Audio: {c.name}");
        }
    }
}
