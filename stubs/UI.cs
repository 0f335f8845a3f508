// Stand-in for Unity UI (UnityEngine.UI.Image and Button, UnityEngine.Events), UI Toolkit's
// Image (a type only), TextMeshPro's text components and Unity's scene manager.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                try { call(); }
                catch (Exception e) { EngineHost.Report(e); }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    public class Button : Behaviour
    {
        public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
    }
}

namespace UnityEngine.UIElements
{
    public class Image { }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text { get; set; } = "";
    }
    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only Single exists here, while Unity also has Additive.
    /// </summary>
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    /// <summary>
    /// This class is empty here. Unity's AsyncOperation reports progress and completion, which
    /// callers of LoadSceneAsync or UnloadSceneAsync can't read from this stub.
    /// </summary>
    public class AsyncOperation { }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event Events.UnityAction<Scene> sceneUnloaded;

        internal static void RaiseLoaded(Scene scene)
        {
            foreach (Events.UnityAction<Scene, LoadSceneMode> d in sceneLoaded?.GetInvocationList() ?? new Delegate[0])
            {
                try { d(scene, LoadSceneMode.Single); }
                catch (Exception e) { EngineHost.Report(e); }
            }
        }

        internal static void RaiseUnloaded(Scene scene)
        {
            try { sceneUnloaded?.Invoke(scene); }
            catch (Exception e) { EngineHost.Report(e); }
        }

        /// <summary>Both replace the scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) { EngineHost.RequestLoad(sceneName); return new AsyncOperation(); }
        public static AsyncOperation UnloadSceneAsync(string sceneName) { EngineHost.RequestUnload(sceneName); return new AsyncOperation(); }
        public static Scene GetActiveScene() => new Scene(EngineHost.activeScene);
    }
}
