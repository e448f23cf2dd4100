// Stand-in for the Unity engine: the player loop (Awake, OnEnable, Start, FixedUpdate, triggers,
// Update, coroutines, animation events, LateUpdate, end-of-frame destroys), Time, Input,
// Application and SceneManager. Unity cannot run here, so this plain library takes its place;
// the host runs it one frame at a time through Engine.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int deferLifecycle;
        static readonly List<(Object obj, float time)> destroys = new List<(Object, float)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool inFrame;

        // Empties the world and starts the clock, input and Random again: a new run.
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear();
            destroys.Clear();
            coroutines.Clear();
            deferLifecycle = 0;
            inFrame = false;
            Time.frameCount = 0;
            Random.Reset();
            Input.Reset();
            Physics.Reset();
            Application.quitRequested = false;
            SceneManager.Reset();
        }

        // Runs one frame of the player loop; the host's UI events (the EventSystem's part) run
        // before the scripts' Update.
        public static void Frame(Action uiEvents = null)
        {
            inFrame = true;
            SceneManager.LoadPending();
            Time.time = Time.frameCount * Time.deltaTime;
            Input.BeginFrame();
            RunStarts();
            // FixedUpdate and the physics step run exactly once per frame here, while Unity runs
            // them zero or more times per frame to keep up with elapsed time.
            ForEachBehaviour(b => Call(b, "FixedUpdate"));
            Physics.Step(Time.fixedDeltaTime);
            RunStarts();
            try { uiEvents?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            ForEachBehaviour(b => Call(b, "Update"));
            RunCoroutines();
            foreach (var a in Live<Animator>()) a.Step(Time.deltaTime);
            ForEachBehaviour(b => Call(b, "LateUpdate"));
            RunDestroys();
            Input.EndFrame();
            Time.frameCount++;
            inFrame = false;
        }

        internal static bool InFrame => inFrame;

        internal static void Register(GameObject go) => objects.Add(go);

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            foreach (var go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is T t && !c.destroyed && (!(c is Behaviour b) || b.enabled)) yield return t;
            }
        }

        static void ForEachBehaviour(Action<MonoBehaviour> action)
        {
            foreach (var b in Live<MonoBehaviour>().ToList())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) action(b);
        }

        static void RunStarts()
        {
            foreach (var b in Live<MonoBehaviour>().ToList())
                if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        // Awake when an object first becomes active, OnEnable each time it does, OnDisable when it stops.
        internal static void Refresh(GameObject root)
        {
            if (deferLifecycle > 0 || root.destroyed) return;
            var list = new List<MonoBehaviour>();
            Collect(root.transform, list);
            foreach (var b in list)
            {
                if (b.destroyed) continue;
                if (b.gameObject.activeInHierarchy && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                bool on = b.awoken && b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;
                if (on && !b.enabledCalled) { b.enabledCalled = true; Call(b, "OnEnable"); }
                else if (!on && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
            }
        }

        static void Collect(Transform t, List<MonoBehaviour> list)
        {
            foreach (var c in t.gameObject.components) if (c is MonoBehaviour b) list.Add(b);
            foreach (var child in t.children.ToArray()) Collect(child, list);
        }

        // Calls a script's message by name; an exception is written to standard error and the frame goes on.
        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out var m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[(type, name)] = m;
            }
            if (m == null) return;
            try
            {
                var parameters = m.GetParameters();
                object result = m.Invoke(b, parameters.Length == 0 ? null : new[] { arg });
                if (result is System.Collections.IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, System.Collections.IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            if (Step(c)) coroutines.Add(c);
            return c;
        }

        // Runs the routine to its next yield; false when it has ended.
        static bool Step(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext()) return false;
            }
            catch (Exception e) { Debug.LogException(e); return false; }
            // Only WaitForSeconds is honoured. Any other yielded value, including a nested
            // coroutine, resumes on the next frame, whereas Unity waits for a yielded coroutine to
            // finish.
            c.resumeAt = c.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time + Time.deltaTime / 2;
            return true;
        }

        static void RunCoroutines()
        {
            foreach (var c in coroutines.ToArray())
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
                if (Time.time + 1e-4f < c.resumeAt) continue;
                if (!Step(c)) coroutines.Remove(c);
            }
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj) destroys.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in destroys.ToArray())
            {
                if (d.time > Time.time + 1e-4f) continue;
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            switch (obj)
            {
                case GameObject go:
                    go.transform.Detach();
                    DestroyTree(go);
                    break;
                case Transform _:
                    // Throws here, while Unity only logs an error and carries on. Because this
                    // runs inside RunDestroys, a scheduled destroy of a Transform escapes Frame.
                    throw new InvalidOperationException("Can't destroy Transform component.");
                case Component c:
                    c.gameObject.components.Remove(c);
                    if (c is MonoBehaviour b && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                    c.destroyed = true;
                    break;
                default:
                    obj.destroyed = true;
                    break;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (var c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable"); }
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static void DestroyAll()
        {
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList()) DestroyTree(go);
            destroys.Clear();
            coroutines.Clear();
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 in this stub, while Unity measures deltaTime anew each frame.
        /// </summary>
        public static float deltaTime => 1f / 60f;
        /// <summary>
        /// Also 1/60 here, where Unity's default fixed step is 0.02 seconds.
        /// </summary>
        public static float fixedDeltaTime => 1f / 60f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only a few of Unity's key codes exist here, and their numeric values are not Unity's.
        /// </summary>
        Escape, Alpha1, Alpha2, Alpha3, A, D, E, F, I, M, R, S, T, W,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift,
    }

    // The host sets the keys, mouse and axes for each frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseHeld = new HashSet<int>(), mousePressed = new HashSet<int>(), mouseDown = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        // A key pressed between two frames is down in the next one.
        public static void SetKey(KeyCode key, bool isPressed)
        {
            if (isPressed && held.Add(key)) pressed.Add(key);
            else if (!isPressed) held.Remove(key);
        }
        public static void SetMouseButton(int button, bool isPressed)
        {
            if (isPressed && mouseHeld.Add(button)) mousePressed.Add(button);
            else if (!isPressed) mouseHeld.Remove(button);
        }
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => mouseDown.Contains(button);

        // Horizontal and Vertical also follow the keys bound to them, as in the engine's input settings.
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float v) && v != 0) return Mathf.Clamp(v, -1, 1);
            // Keyboard axes jump straight to -1, 0 or 1, like Unity's GetAxisRaw. Unity's GetAxis
            // smooths them toward the target over several frames.
            if (axisName == "Horizontal") return Keys(KeyCode.D, KeyCode.RightArrow) - Keys(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Keys(KeyCode.W, KeyCode.UpArrow) - Keys(KeyCode.S, KeyCode.DownArrow);
            return 0;
        }
        static float Keys(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1 : 0;

        internal static void BeginFrame()
        {
            down.Clear(); down.UnionWith(pressed); pressed.Clear();
            mouseDown.Clear(); mouseDown.UnionWith(mousePressed); mousePressed.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear(); mouseDown.Clear();
        }

        internal static void Reset()
        {
            held.Clear(); pressed.Clear(); down.Clear();
            mouseHeld.Clear(); mousePressed.Clear(); mouseDown.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Application
    {
        // Set by Quit; the host reads it and ends.
        public static bool quitRequested { get; internal set; }
        public static void Quit() => quitRequested = true;
        // There is no browser: the address goes to standard output.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public GameObject[] GetRootGameObjects() => Engine.objects.Where(o => o.transform.parent == null).ToArray();
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene current;
        static string pending;

        // The host registers how each scene is built (what the editor's scene file would hold).
        public static void RegisterScene(string sceneName, Action build) => builders[sceneName] = build;

        /// <summary>
        /// The index is ignored and the current scene is always returned, while Unity rejects an
        /// out-of-range index.
        /// </summary>
        public static Scene GetSceneAt(int index) => current;
        public static Scene GetActiveScene() => current;

        // Inside a frame the scene loads at the start of the next one, as in the engine.
        public static void LoadScene(string sceneName)
        {
            if (!builders.ContainsKey(sceneName)) throw new ArgumentException($"Scene '{sceneName}' couldn't be loaded.");
            pending = sceneName;
            if (!Engine.InFrame) LoadPending();
        }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            Engine.DestroyAll();
            current = new Scene { name = sceneName };
            Engine.deferLifecycle++;
            try { builders[sceneName](); }
            finally { Engine.deferLifecycle--; }
            foreach (var go in Engine.objects.Where(o => o.transform.parent == null).ToList()) Engine.Refresh(go);
        }

        internal static void Reset() { current = default; pending = null; }
    }
}
