// Stand-in for the engine (Unity) itself: the scene, the frame loop that calls the scripts, their
// coroutines, messages, scene loads and destroys. `Engine` is the stand-in's own class, used only by
// the host (example/) and the tests: it registers scene builders, runs frames, sets input and resets
// everything. An exception in one script call is printed like the engine's console, counted, and the
// loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static Action<string> Output = Console.WriteLine;
        public static int ExceptionCount;
        public static string ActiveScene { get; private set; } = "";

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(float due, Object target)> destroys = new List<(float, Object)>();
        static readonly List<(float due, Action action)> timers = new List<(float, Action)>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static string pendingLoad;
        static float fixedAccumulator;
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        internal static int frame;
        internal static float scaledTime, realTime;
        internal static Vector3 mousePosition;
        internal static int mouseDownFrame = -1, mouseUpFrame = -1;
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly Dictionary<string, int> buttonUpFrames = new Dictionary<string, int>();

        /// <summary>Live scene objects, active or not, in creation order (prefabs are not in it).</summary>
        public static IEnumerable<GameObject> SceneObjects => objects;
        public static IReadOnlyDictionary<string, object> Prefs => PlayerPrefs.values;

        public static void RegisterScene(string name, Action build) => builders[name] = build;

        /// <summary>Destroys the current scene's objects (OnDestroy runs) and builds the named scene now.</summary>
        public static void LoadScene(string name)
        {
            if (!builders.TryGetValue(name, out var build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded."); return; }
            ClearScene();
            ActiveScene = name;
            build();
        }

        /// <summary>Destroys the scene's root objects (OnDestroy runs) and drops its coroutines, destroys, timers and loads.</summary>
        static void ClearScene()
        {
            foreach (var go in objects.ToList()) if (go.transform.parentTransform is null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); destroys.Clear(); timers.Clear(); loads.Clear();
            pendingLoad = null;
        }

        /// <summary>Takes the object and its children out of the scene: a prefab gets no calls and is found by no Find.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (var child in go.transform.children) MakePrefab(child.gameObject);
            return go;
        }

        public static void PointerDown(Vector3 screenPosition) { mousePosition = screenPosition; mouseDownFrame = frame + 1; }
        public static void PointerUp() => mouseUpFrame = frame + 1;
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void ButtonUp(string name) => buttonUpFrames[name] = frame + 1;

        public static void Reset(int seed = 1)
        {
            ClearScene();
            ActiveScene = ""; fixedAccumulator = 0;
            frame = 0; scaledTime = realTime = 0; ExceptionCount = 0;
            Time.timeScale = 1f; Time.deltaTime = 0f;
            PlayerPrefs.DeleteAll();
            mousePosition = Vector3.zero; mouseDownFrame = mouseUpFrame = -1; axes.Clear(); buttonUpFrames.Clear();
            Social.Scores.Clear(); Social.Progress.Clear();
            Screen.width = 1920; Screen.height = 1080; Screen.fullScreen = true;
            Random.InitState(seed);
            Lean.LeanPool.Clear();
            Physics.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60f); i > 0; i--) Frame();
        }

        /// <summary>One frame of dt real seconds: Start, fixed steps, Update, coroutines, LateUpdate, scene loads, destroys.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            frame++;
            realTime += dt;
            float scale = Time.timeScale;
            RunStarts();
            fixedAccumulator += dt * scale;
            // Unlike Unity, which caps a frame's fixed steps through Time.maximumDeltaTime, this
            // loop runs as many steps as the accumulated scaled time allows: one 1-second frame at
            // the default 0.02 gives about 50 FixedUpdate calls.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                RunStarts();
            }
            Time.deltaTime = dt * scale;
            scaledTime += Time.deltaTime;
            CallAll("Update");
            foreach (var co in coroutines.ToList()) if (co.lastFrame < frame) Resume(co);
            coroutines.RemoveAll(c => c.done);
            CallAll("LateUpdate");
            foreach (var (due, action) in timers.ToList())
                if (due <= scaledTime) { timers.Remove((due, action)); Guard(action); }
            ProcessLoads(dt);
            foreach (var entry in destroys.ToList())
                if (entry.due <= scaledTime) { destroys.Remove(entry); DestroyNow(entry.target); }
        }

        static void ProcessLoads(float dt)
        {
            foreach (var op in loads.ToList())
            {
                // Progress rises by 1.8 per real second whatever the scene, so it reaches 0.9
                // after 0.5 s, or 30 frames at 1/60, while Unity's rate depends on the actual
                // load; as in Unity, it holds at 0.9 until allowSceneActivation is true.
                op.progressValue = Math.Min(0.9f, op.progressValue + dt * 1.8f);
                if (op.progressValue >= 0.9f && op.allowSceneActivation) { pendingLoad = op.scene; op.progressValue = 1f; op.isDone = true; }
            }
            if (pendingLoad != null) LoadScene(pendingLoad);
        }

        internal static void RequestLoad(string name) => pendingLoad = name;

        internal static AsyncOperation RequestLoadAsync(string name)
        {
            var op = new AsyncOperation { scene = name };
            loads.Add(op);
            return op;
        }

        internal static void After(float seconds, Action action) => timers.Add((scaledTime + seconds, action));

        internal static void Register(GameObject go) => objects.Add(go);

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (var go in objects.ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components.ToList())
                        if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed && !go.destroyed && go.activeInHierarchy)
                            yield return mb;
        }

        static void RunStarts()
        {
            foreach (var mb in LiveBehaviours())
            {
                if (mb.started) continue;
                mb.started = true;
                // Only Start is looked up here, and nothing in this loop calls Awake, OnEnable or
                // OnDisable, which Unity does call.
                var start = Find(mb.GetType(), "Start");
                if (start == null) continue;
                if (start.ReturnType == typeof(IEnumerator))
                {
                    var routine = (IEnumerator)Invoke(mb, start, null);
                    if (routine != null) StartCoroutine(mb, routine);
                }
                else Invoke(mb, start, null);
            }
        }

        static void CallAll(string method)
        {
            foreach (var mb in LiveBehaviours())
            {
                if (!mb.started) continue;
                var m = Find(mb.GetType(), method);
                if (m != null) Invoke(mb, m, null);
            }
        }

        internal static MethodInfo Find(Type type, string name, bool withArgument = false)
        {
            if (methods.TryGetValue((type, name, withArgument), out var cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == (withArgument ? 1 : 0));
            return methods[(type, name, withArgument)] = found;
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (Exception e) { Report(e); }
            return null;
        }

        static void Guard(Action action)
        {
            try { action(); } catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            ExceptionCount++;
            string where = e.StackTrace?.Split('\n').FirstOrDefault(l => !l.Contains("System.Reflection"))?.Trim() ?? "";
            Output(e.GetType().Name + ": " + e.Message + (where.Length > 0 ? "\n  " + where : ""));
        }

        /// <summary>Calls the method on every MonoBehaviour of the object; false where none has it.</summary>
        internal static bool Send(GameObject go, string method, object value)
        {
            bool received = false;
            foreach (var c in go.components.ToList())
            {
                if (c is not MonoBehaviour mb) continue;
                var m = Find(mb.GetType(), method, value != null) ?? Find(mb.GetType(), method, value == null);
                if (m == null) continue;
                received = true;
                Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return received;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return co;
            }
            co.stack.Push(routine);
            coroutines.Add(co);
            Resume(co);
            return co;
        }

        static void Resume(Coroutine co)
        {
            if (co.done) return;
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            switch (co.waitingFor)
            {
                case float until when until > scaledTime: return;
                case AsyncOperation op when !op.isDone: return;
                case Coroutine inner when !inner.done: return;
            }
            co.waitingFor = null;
            co.lastFrame = frame;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!more) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: co.waitingFor = scaledTime + w.seconds; break;
                    case AsyncOperation op: co.waitingFor = op; break;
                    case Coroutine inner: co.waitingFor = inner; break;
                }
                return;
            }
            co.done = true;
        }

        internal static void StopInactiveCoroutines()
        {
            foreach (var co in coroutines)
                if (!co.done && !co.owner.gameObject.activeInHierarchy) co.done = true;
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj is null) return;
            destroys.Add((scaledTime + t, obj));
        }

        /// <summary>
        /// Destroying a Transform only marks it destroyed and leaves its object in the scene, while
        /// Unity refuses with an error.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToList()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.parentTransform?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c && c is not Transform) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.started)
            {
                // OnDestroy runs only for behaviours whose Start has run, so one destroyed before
                // its first frame gets no call, while Unity calls OnDestroy on any behaviour whose
                // object was once active.
                var m = Find(mb.GetType(), "OnDestroy");
                if (m != null) Invoke(mb, m, null);
            }
            c.destroyed = true;
            if (c is not Transform) c.gameObject.components.Remove(c);
        }
    }

    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Sums the dt of the frames run, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => Engine.realTime;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Engine.mousePosition;
        /// <summary>
        /// Only button 0 is tracked, so any other button index always reads false here, unlike
        /// Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDownFrame == Engine.frame;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouseUpFrame == Engine.frame;
        public static bool GetButtonUp(string buttonName) => Engine.buttonUpFrames.TryGetValue(buttonName, out int f) && f == Engine.frame;
        /// <summary>
        /// The value comes back exactly as set, with no sensitivity or gravity smoothing, and any
        /// name is accepted, an unset one reading 0, where Unity throws for an axis not set up in
        /// its Input settings.
        /// </summary>
        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out float v) ? v : 0f;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1920;
        public static int height { get; internal set; } = 1080;
        public static bool fullScreen { get; set; } = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
    }

    /// <summary>Kept in memory across scene loads; a missing key reads 0, 0 or "".</summary>
    public static class PlayerPrefs
    {
        internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0f;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output(message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Output("Error: " + message);
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>OpenURL stands for the phone's handler of the URL (the mail app): it prints the URL.</summary>
    public static class Application
    {
        public static void OpenURL(string url) => Engine.Output("OpenURL: " + url);
    }

    public static class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    public class AsyncOperation
    {
        internal string scene;
        internal float progressValue;
        public bool isDone { get; internal set; }
        public float progress => progressValue;
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoadAsync(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
