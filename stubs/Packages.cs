// Stand-ins for the packages and small third-party scripts that src/ uses: Cinemachine's virtual
// cameras and Perlin noise, Timeline's PlayableDirector, SquashAndStretch and SpecialEffects.
// Plain code written from how src/ uses them; the screen they drive is printed as Screen lines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineComponentBase
    {
        internal CinemachineVirtualCamera owner;
    }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        float amplitude;
        /// <summary>A change of amplitude is the camera shaking or settling.</summary>
        public float m_AmplitudeGain
        {
            get => amplitude;
            set
            {
                if (value != amplitude && owner != null && EngineHost.Shows(owner.gameObject))
                    EngineHost.Out.WriteLine($"Screen: {owner.name}: shake {value:0.##}");
                amplitude = value;
            }
        }
        public float m_FrequencyGain { get; set; }
    }

    /// <summary>The live camera is the active one of highest Priority; a change prints a Screen line.</summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        static CinemachineVirtualCamera live;
        readonly List<CinemachineComponentBase> stages = new List<CinemachineComponentBase>();
        public int Priority { get; set; } = 10;

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase => stages.OfType<T>().FirstOrDefault();

        public T AddCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            var stage = new T { owner = this };
            stages.Add(stage);
            return stage;
        }

        internal static void UpdateLive()
        {
            CinemachineVirtualCamera best = null;
            foreach (var c in EngineHost.ActiveComponents<CinemachineVirtualCamera>())
                if (c.enabled && !c.destroyed && (best == null || c.Priority >= best.Priority)) best = c;
            if (best == live || best == null) return;
            live = best;
            EngineHost.Out.WriteLine($"Screen: {best.name} live");
        }
    }
}

namespace UnityEngine.Playables
{
    public struct PlayableBinding
    {
        public Object sourceObject { get; set; }
        public string streamName { get; set; }
    }

    /// <summary>A timeline: its tracks and, in plainest form, its signals (a time and the method that
    /// receives it on the director's object).</summary>
    public class PlayableAsset : ScriptableObject
    {
        public List<PlayableBinding> tracks { get; } = new List<PlayableBinding>();
        public IEnumerable<PlayableBinding> outputs => tracks;
        public List<(float time, string receiver)> signals { get; } = new List<(float, string)>();
        public float duration { get; set; }
    }

    public class PlayableDirector : Behaviour
    {
        Dictionary<Object, Object> bindings = new Dictionary<Object, Object>();
        bool playing, played;
        public PlayableAsset playableAsset { get; set; }
        double time;

        internal override void OnCopied()
        {
            base.OnCopied();
            bindings = new Dictionary<Object, Object>(bindings);
        }

        public void Play() { playing = true; played = true; }
        public void Pause() => playing = false;
        public void Evaluate() { }
        public Object GetGenericBinding(Object key) => key != null && bindings.TryGetValue(key, out var v) ? v : null;
        public void SetGenericBinding(Object key, Object value) => bindings[key] = value;

        /// <summary>Plays on enable; fires each signal that its time passes.</summary>
        internal void Tick(float dt)
        {
            if (!played) Play();
            if (!playing || playableAsset == null) return;
            double before = time;
            time += dt;
            foreach (var s in playableAsset.signals.Where(s => s.time > before && s.time <= time).ToArray())
                foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToArray())
                    EngineHost.Send(b, s.receiver);
            if (time >= playableAsset.duration) playing = false;
        }
    }
}

namespace ChristinaCreatesGames.Animations
{
    /// <summary>A short scale pulse of its transform.</summary>
    public class SquashAndStretch : MonoBehaviour
    {
        public void PlaySquashAndStretch() => StartCoroutine(Pulse());

        IEnumerator Pulse()
        {
            var scale = transform.localScale;
            transform.localScale = new Vector3(scale.x * 1.2f, scale.y * 0.8f, scale.z * 1.2f);
            yield return new WaitForSeconds(0.1f);
            transform.localScale = new Vector3(scale.x * 0.9f, scale.y * 1.1f, scale.z * 0.9f);
            yield return new WaitForSeconds(0.1f);
            transform.localScale = scale;
        }
    }
}

namespace Effects
{
    /// <summary>The screen's damage overlay.</summary>
    public static class SpecialEffects
    {
        static float overlay;

        public static void ScreenDamageEffect(float intensity)
        {
            overlay = intensity;
            EngineHost.Out.WriteLine($"Screen: damage overlay {intensity:0.00}");
        }

        public static void ClearEffect()
        {
            if (overlay > 0) EngineHost.Out.WriteLine("Screen: damage overlay cleared");
            overlay = 0;
        }
    }
}
