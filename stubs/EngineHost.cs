// Stand-in for the Unity player loop: scenes, lifecycle calls, coroutines, Invoke, Instantiate and
// Destroy, one frame at a fixed 1/60 s step. Not Unity code: the host (example/) and the tests drive
// it frame by frame and register the scenes as code that builds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal const float FrameTime = 1f / 60f;
        /// <summary>Where Debug lines and the host's Audio and Screen lines go.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>While true, new GameObjects are prefab assets: never awakened, updated or found.</summary>
        public static bool PrefabMode;
        public static bool QuitRequested { get; internal set; }
        static int FrameCount;
        /// <summary>Debug.DrawLine calls so far; nothing is drawn.</summary>
        public static int LinesDrawn { get; internal set; }

        internal static float time;
        internal static readonly List<GameObject> live = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly Dictionary<Component, string> screenShown = new Dictionary<Component, string>();
        internal static string activeScene = "";
        static string pendingLoad, pendingUnload;
        static bool building, loading, inEndOfFrame;

        internal static IEnumerable<GameObject> Live => live.Where(g => !g.destroyed);

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Loads a scene at once, as the player does with the first scene.</summary>
        public static void LoadScene(string name) => DoLoad(name);

        internal static void RequestLoad(string name) => pendingLoad = name;
        internal static void RequestUnload(string name) => pendingUnload = name;

        internal static void Register(GameObject g)
        {
            if (!g.prefab) live.Add(g);
        }

        internal static void Print(string line) => Out.WriteLine(line);
        internal static bool Shows(GameObject g) => g != null && !g.prefab && !building;

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            var at = new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
            Print($"{e.GetType().Name}: {e.Message} (at {at?.DeclaringType?.Name}.{at?.Name})");
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null) break;
            }
            return methods[key] = found;
        }

        /// <summary>Calls a script's message method by name, private ones included; a throw is printed.</summary>
        internal static void Send(Component c, string method, params object[] args)
        {
            var m = FindMethod(c.GetType(), method, args.Length);
            if (m == null) return;
            // A message method that returns IEnumerator, such as a coroutine Start, is invoked
            // here, but its iterator is never stepped, so its body never runs. Unity starts such a
            // method as a coroutine.
            try { m.Invoke(c, args); }
            catch (Exception e) { Report(e); }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            go.Attach(c);
            if (!go.prefab && !building && go.activeInHierarchy) Awaken(c);
            return c;
        }

        static void Awaken(Component c)
        {
            if (!(c is Behaviour b) || b.awakened || c.destroyed) return;
            b.awakened = true;
            if (b is MonoBehaviour)
            {
                Send(b, "Awake");
                if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
            }
        }

        internal static void ActivateTree(GameObject root)
        {
            foreach (var g in root.SelfAndDescendants(false).ToArray())
            {
                if (!g.everActive)
                {
                    g.everActive = true;
                    foreach (var c in g.components.Where(IsScreenItem)) screenShown[c] = loading ? ScreenValue(c) : "";
                }
                foreach (var c in g.components.ToArray())
                {
                    if (c is Behaviour b && b.awakened && b is MonoBehaviour && b.enabled && !b.destroyed && g.activeInHierarchy)
                        Send(b, "OnEnable");
                    else Awaken(c);
                }
            }
        }

        internal static void Activate(GameObject g)
        {
            g.active = true;
            if (Shows(g)) Print($"Screen: {g.name} shown");
            if (!g.prefab && !building && g.activeInHierarchy) ActivateTree(g);
        }

        internal static void Deactivate(GameObject g)
        {
            var wasActive = !g.prefab && !building && g.activeInHierarchy;
            var subtree = wasActive ? g.SelfAndDescendants(false).ToArray() : new GameObject[0];
            g.active = false;
            if (Shows(g)) Print($"Screen: {g.name} hidden");
            foreach (var c in subtree.SelectMany(x => x.components).OfType<MonoBehaviour>().ToArray())
                if (c.awakened && c.enabled) Send(c, "OnDisable");
            foreach (var co in coroutines) if (co.owner != null && subtree.Contains(co.owner.gameObject)) co.done = true;
        }

        // ---- Instantiate ----
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original is Component comp)
                return Clone(comp.gameObject, position, rotation) is GameObject g ? g.components[comp.gameObject.components.IndexOf(comp)] : null;
            if (!(original is GameObject source))
            {
                var copy = original.ShallowCopy();
                copy.destroyed = false;
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            foreach (var pair in map.ToArray())
                if (pair.Value is Component c && !(c is Transform)) Remap(c, map);
            if (Shows(root) && root.activeSelf) Print($"Screen: {root.name} shown");
            if (!root.prefab && !building && root.activeInHierarchy) ActivateTree(root);
            return root;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var n = new GameObject(source.name, PrefabMode) { active = source.active, tag = source.tag, layer = source.layer };
            Register(n);
            map[source] = n;
            foreach (var c in source.components)
            {
                var copy = (Component)c.ShallowCopy();
                copy.destroyed = false;
                n.Attach(copy);
                copy.OnCopied();
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentT = n.transform;
                n.transform.children.Add(childCopy.transform);
            }
            return n;
        }

        /// <summary>References into the copied hierarchy point at the copies; arrays are copied.</summary>
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (v is Array a)
                    {
                        var copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out var m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is null) return;
            destroys.Add((obj, time + delay));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                var all = g.SelfAndDescendants(true).ToArray();
                var behaviours = all.SelectMany(x => x.components).OfType<MonoBehaviour>().ToArray();
                foreach (var b in behaviours) if (b.awakened && b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                foreach (var b in behaviours) if (b.awakened) Send(b, "OnDestroy");
                foreach (var x in all)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) c.destroyed = true;
                }
                g.transform.parentT?.children.Remove(g.transform);
                live.RemoveAll(x => x.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && b.awakened)
                {
                    if (b.enabled && b.gameObject.activeInHierarchy) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- Coroutines and Invoke ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // This starts and steps a coroutine even when its owner's GameObject is inactive.
            // Unity refuses to start a coroutine on an inactive object and logs an error.
            var co = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Report(e); more = false; }
            if (!more) { co.done = true; return; }
            var y = co.routine.Current;
            co.resumeFrame = FrameCount + 1;
            co.resumeTime = y is WaitForSeconds w ? time + w.seconds : -1;
            co.endOfFrame = y is WaitForEndOfFrame ? (inEndOfFrame ? FrameCount + 1 : FrameCount) : -1;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) => invokes.Add((owner, method, time + delay));
        internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && i.method == method);

        static bool Alive(MonoBehaviour b) => b != null && b.gameObject.activeInHierarchy;

        // ---- The frame ----
        public static void Frame()
        {
            FrameCount++;
            time = FrameCount * FrameTime;
            Input.BeginFrame();
            InputSystem.InputAction.UpdateAll();

            foreach (var b in ActiveComponents<MonoBehaviour>())
                if (b.awakened && b.enabled && !b.started && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // Physics steps exactly once per frame here. Unity's fixed-timestep loop can run zero
            // or several physics steps in one frame.
            Physics.Step();
            // Only Start, Update, OnGUI and the enable, disable and destroy messages reach
            // scripts. Unity also sends FixedUpdate and LateUpdate to scripts that define them.
            foreach (var b in ActiveComponents<MonoBehaviour>())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "Update");

            coroutines.RemoveAll(c => c.done || c.owner == null || c.owner.destroyed);
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.endOfFrame < 0 && Alive(co.owner) && FrameCount >= co.resumeFrame && (co.resumeTime < 0 || time >= co.resumeTime - 1e-4f))
                    Step(co);
            foreach (var inv in invokes.ToArray())
                if (time >= inv.time - 1e-4f)
                {
                    invokes.Remove(inv);
                    if (Alive(inv.owner)) Send(inv.owner, inv.method);
                }

            foreach (var a in ActiveComponents<Animator>()) if (a.enabled && !a.destroyed) a.Tick(FrameTime);
            foreach (var d in ActiveComponents<Playables.PlayableDirector>()) if (d.enabled && !d.destroyed) d.Tick(FrameTime);
            Camera.UpdateMain();
            Cinemachine.CinemachineVirtualCamera.UpdateLive();

            // OnGUI is sent once per frame here. Unity calls it several times per frame, once for
            // each GUI event such as layout and repaint.
            foreach (var b in ActiveComponents<MonoBehaviour>())
                if (b.started && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnGUI");

            inEndOfFrame = true;
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.endOfFrame >= 0 && co.endOfFrame <= FrameCount && Alive(co.owner)) Step(co);
            inEndOfFrame = false;

            FlushDestroys();
            if (pendingUnload != null) { var n = pendingUnload; pendingUnload = null; Unload(n); }
            if (pendingLoad != null) { var n = pendingLoad; pendingLoad = null; DoLoad(n); }
            if (FrameCount % 60 == 0) ReportScreen();
        }

        static void FlushDestroys()
        {
            foreach (var d in destroys.ToArray())
                if (time >= d.time - 1e-4f)
                {
                    destroys.Remove(d);
                    if (d.obj is GameObject g && Shows(g) && !g.destroyed) Print($"Screen: {g.name} gone");
                    DestroyNow(d.obj);
                }
        }

        internal static T[] ActiveComponents<T>() => Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

        // ---- Scenes ----
        static void Unload(string name)
        {
            foreach (var g in Live.Where(g => g.transform.parent == null && !g.persistent).ToArray()) DestroyNow(g);
            if (activeScene != "") SceneManager.RaiseUnloaded(new Scene(activeScene));
            activeScene = "";
        }

        static void DoLoad(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Print($"Scene '{name}' couldn't be loaded: it is not registered");
                return;
            }
            Unload(activeScene);
            activeScene = name;
            int first = live.Count;
            building = true;
            try { build(); }
            catch (Exception e) { Report(e); }
            building = false;
            loading = true;
            foreach (var g in live.Skip(first).Where(g => g.transform.parent == null).ToArray())
                if (!g.destroyed && g.activeInHierarchy) ActivateTree(g);
            loading = false;
            SceneManager.RaiseLoaded(new Scene(name));
            foreach (var d in destroys.Where(d => d.time <= time).ToArray()) { destroys.Remove(d); DestroyNow(d.obj); }
        }

        // ---- The screen: texts, images, the float properties of a renderer's own material, lines ----
        static bool IsScreenItem(Component c) => c is TMPro.TMP_Text || c is UI.Image || c is Renderer;

        static string ScreenValue(Component c)
        {
            if (c is TMPro.TMP_Text t) return (t.text ?? "").Replace("\n", " | ");
            if (c is Renderer r) return r.ScreenText;
            var i = (UI.Image)c;
            var value = i.sprite != null ? i.sprite.name : "";
            return i.sprite == null || i.fillAmount < 1f ? $"{value} fill {i.fillAmount:0.00}".Trim() : value;
        }

        static void ReportScreen()
        {
            foreach (var g in Live.Where(g => g.activeInHierarchy).ToArray())
                foreach (var c in g.components.Where(IsScreenItem))
                {
                    if (c is LineRenderer line && !line.enabled) continue;
                    var value = ScreenValue(c);
                    if (screenShown.TryGetValue(c, out var shown) && shown == value) continue;
                    screenShown[c] = value;
                    Print($"Screen: {g.name}: {value}");
                }
            foreach (var gone in screenShown.Keys.Where(k => k.destroyed).ToArray()) screenShown.Remove(gone);
        }
    }
}
