// Stand-in for the Unity engine (UnityEngine): the frame loop that the Unity player runs — life-cycle messages,
// coroutines, Invoke, Destroy and scene loads — and EngineHost, through which the player and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Engine components that change with time (animations, sounds, particles) are advanced once a frame.
    internal interface IFrameTicked { void FrameTick(float deltaTime); }

    // Something a coroutine can wait on until it is done (AsyncOperation, WWW).
    internal interface IYieldWait { bool Waiting { get; } }

    public static class EngineHost
    {
        /// <summary>
        /// Every frame advances time by exactly this step, however long it really took. In Unity,
        /// Time.deltaTime measures the real frame instead. For example, EngineHost.Run(1f) rounds 1
        /// / (1/30) to 30 frames and so moves Time.time by one second.
        /// </summary>
        public const float FrameTime = 1f / 30f;
        public static RuntimePlatform Platform = RuntimePlatform.Android;
        public static string DataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-data");
        public static Action<string> Output = Console.WriteLine;
        public static readonly List<string> Lines = new List<string>();
        public static bool QuitRequested;
        // What OnGUI drew in the last frame.
        public static IList<string> GuiLines { get { return GUI.drawn.AsReadOnly(); } }
        // Where WWW sends every request instead of the host the code names (e.g. http://127.0.0.1:8080); null: the named host.
        public static string WwwLoopback;
        // What the device was launched with (a deep link such as prinoria://award/TOKEN), read by the Android stand-in.
        public static string LaunchArguments = "";

        // The device sends the game to the background (true) or brings it back (false).
        public static void ApplicationPause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

        public static void Print(string line)
        {
            Lines.Add(line);
            Output?.Invoke(line);
        }

        // Scenes in build order: the player registers a builder for each name.
        public static void RegisterScene(string name, Action build)
        {
            int i = Engine.sceneNames.IndexOf(name);
            if (i < 0) { Engine.sceneNames.Add(name); Engine.sceneBuilders.Add(build); }
            else Engine.sceneBuilders[i] = build;
        }
        public static IList<string> SceneNames { get { return Engine.sceneNames.AsReadOnly(); } }

        // Loads a scene now, as the start of the next frame would.
        public static void LoadScene(string name) { Engine.pendingLevel = name; Engine.ApplyPendingLevel(); }
        public static void Step() { Engine.Frame(); }
        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / FrameTime));
            for (int i = 0; i < frames && !QuitRequested; i++) Engine.Frame();
        }

        // Ends everything that runs: every object, coroutine, timer and input; time starts again.
        public static void Reset()
        {
            foreach (GameObject go in Engine.scene.ToList()) if (go.transform.parent == null) Engine.DestroyNow(go);
            Engine.scene.Clear();
            Engine.behaviours.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.timedDestroys.Clear();
            Engine.pendingDestroys.Clear();
            Engine.pendingAwakes.Clear();
            Engine.loading.Clear();
            Engine.pendingLevel = null;
            Engine.loadedLevelName = "";
            Engine.ResetTime();
            Input.ResetInput();
            Lines.Clear();
            QuitRequested = false;
        }
    }

    internal static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static readonly List<Component> pendingAwakes = new List<Component>();
        internal static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        internal static readonly List<string> sceneNames = new List<string>();
        internal static readonly List<Action> sceneBuilders = new List<Action>();
        internal static int deferAwake, loadingAsset;
        internal static string pendingLevel, loadedLevelName = "";
        internal static int loadedLevel = -1;

        internal static float time, deltaTime, timeScale = 1f, fixedDeltaTime = 0.02f, realtime, fixedTime, fixedAccumulator, levelLoadTime, unscaledDeltaTime;
        internal static int frameCount;
        internal static bool inFixedUpdate;

        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float at, repeat; }

        internal static void ResetTime()
        {
            time = deltaTime = realtime = fixedTime = fixedAccumulator = levelLoadTime = unscaledDeltaTime = 0f;
            timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0; inFixedUpdate = false;
        }

        internal static void Register(GameObject go) { scene.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return scene.Where(g => !g.destroyed).ToList(); }

        // ---- life cycle ----
        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            if (deferAwake > 0) pendingAwakes.Add(c);
            else if (c.gameObject.activeInHierarchy) Awaken(c);
        }

        internal static void RunDeferredAwakes()
        {
            if (deferAwake > 0) return;
            while (pendingAwakes.Count > 0)
            {
                List<Component> list = pendingAwakes.ToList();
                pendingAwakes.Clear();
                foreach (Component c in list)
                    if (!c.destroyed && !c.awoken && c.gameObject.activeInHierarchy) Awaken(c);
            }
        }

        static void Awaken(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            if (!(c is MonoBehaviour mb)) return;
            CallMessage(mb, "Awake");
            if (!mb.destroyed && mb.enabledRaw && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (deferAwake > 0 && nowActive)
            {
                foreach (GameObject g in Subtree(go)) pendingAwakes.AddRange(g.components.Where(c => !c.awoken));
            }
            foreach (GameObject g in Subtree(go))
                foreach (Component c in g.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (nowActive)
                    {
                        if (!c.awoken) { if (deferAwake == 0) Awaken(c); }
                        else if (c is MonoBehaviour mb && mb.enabledRaw) CallMessage(mb, "OnEnable");
                    }
                    else if (c.awoken && c is MonoBehaviour mb)
                    {
                        if (mb.enabledRaw) CallMessage(mb, "OnDisable");
                        StopCoroutines(mb, null);
                    }
                }
        }

        // The objects of a tree whose own active flag is set (the ones whose state follows the root's).
        static IEnumerable<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
                foreach (Transform c in list[i].transform.children)
                    if (c.gameObject.activeSelfRaw) list.Add(c.gameObject);
            return list;
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            if (b is MonoBehaviour mb) CallMessage(mb, enabled ? "OnEnable" : "OnDisable");
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMessage(Type type, string name, object arg)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType || ps[0].HasDefaultValue : ps[0].ParameterType.IsInstanceOfType(arg)))
                        return m;
                    if (ps.Length == 0 || ps.All(p => p.HasDefaultValue)) best = best ?? m;
                }
                if (best != null) return best;
            }
            return null;
        }

        static MethodInfo Message(Type type, string name)
        {
            lock (messageCache)
            {
                if (!messageCache.TryGetValue((type, name), out MethodInfo m))
                    messageCache[(type, name)] = m = FindMessage(type, name, null);
                return m;
            }
        }

        internal static bool HasMessage(MonoBehaviour mb, string name) { return Message(mb.GetType(), name) != null; }

        internal static void CallMessage(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = arg == null ? Message(mb.GetType(), name) : FindMessage(mb.GetType(), name, arg);
            if (m == null) return;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : ps.Select((p, i) => i == 0 && arg != null ? arg : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            Call(mb, m, args);
        }

        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            ParameterInfo[] ps = m.GetParameters();
            if (args == null && ps.Length > 0) args = ps.Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
            object result;
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return; }
            if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine, m.Name);
        }

        // Sends a message to every live behaviour of the scene (OnApplicationPause, OnLevelWasLoaded ...).
        internal static void SendToAll(string name, object arg)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy) CallMessage(mb, name, arg);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, name = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (co.owner.destroyed) { co.done = true; break; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.wait = current;
                co.yieldFrame = frameCount;
                if (current is WaitForSeconds w) co.resumeAt = time + w.m_Seconds;
                return;
            }
            coroutines.Remove(co);
        }

        enum Phase { Update, Fixed, EndOfFrame }

        static void ResumeCoroutines(Phase phase)
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
                object w = co.wait;
                bool ready;
                if (w is WaitForFixedUpdate) ready = phase == Phase.Fixed;
                else if (w is WaitForEndOfFrame) ready = phase == Phase.EndOfFrame;
                else if (phase != Phase.Update) ready = false;
                else if (w is WaitForSeconds) ready = time >= co.resumeAt;
                else if (w is Coroutine other) ready = other.done;
                else if (w is IYieldWait y) ready = !y.Waiting;
                else ready = frameCount > co.yieldFrame;
                if (ready) Advance(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (co.owner == (object)owner && (name == null || co.name == name)) { co.done = true; coroutines.Remove(co); }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToList())
                if (co.owner == (object)owner && co.stack.Contains(routine)) { co.done = true; coroutines.Remove(co); }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, at = time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invokes.Any(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeEntry inv in invokes.OrderBy(i => i.at).ToList())
            {
                if (!invokes.Contains(inv) || time < inv.at) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat >= 0f) inv.at += Mathf.Max(inv.repeat, 0.0001f); else invokes.Remove(inv);
                MethodInfo m = FindMessage(inv.owner.GetType(), inv.method, null);
                if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.method + " couldn't be called.");
                else Call(inv.owner, m, null);
            }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0f) { if (!pendingDestroys.Contains(obj)) pendingDestroys.Add(obj); }
            else timedDestroys.Add(new KeyValuePair<Object, float>(obj, time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = new List<GameObject> { go };
                for (int i = 0; i < tree.Count; i++) tree.AddRange(tree[i].transform.children.Select(c => c.gameObject));
                foreach (GameObject g in tree)
                    foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                        if (mb.awoken && !mb.destroyed && mb.enabledRaw && g.activeInHierarchy) CallMessage(mb, "OnDisable");
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList()) DestroyComponent(c, false);
                go.transform.SetParentRaw(null);
                foreach (GameObject g in tree) { g.destroyed = true; scene.Remove(g); }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted."); return; }
                DestroyComponent(c, true);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool disable)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (disable && mb.awoken && mb.enabledRaw && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnDisable");
                if (mb.awoken) CallMessage(mb, "OnDestroy");
                StopCoroutines(mb, null);
                CancelInvoke(mb, null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        static void RunDestroys()
        {
            foreach (var pair in timedDestroys.ToList())
                if (time >= pair.Value) { timedDestroys.Remove(pair); if (!pendingDestroys.Contains(pair.Key)) pendingDestroys.Add(pair.Key); }
            while (pendingDestroys.Count > 0)
            {
                Object o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
        }

        // ---- scenes ----
        internal static int SceneIndex(string name) { return sceneNames.IndexOf(name); }

        internal static void ApplyPendingLevel()
        {
            string name = pendingLevel;
            pendingLevel = null;
            if (name == null) return;
            foreach (GameObject go in scene.ToList())
                if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            pendingDestroys.Clear();
            timedDestroys.Clear();
            BuildScene(name);
            levelLoadTime = time;
            SendToAll("OnLevelWasLoaded", loadedLevel);
        }

        internal static void BuildScene(string name, bool additive = false)
        {
            int index = SceneIndex(name);
            loadedLevelName = name;
            loadedLevel = index;
            EngineHost.Print((additive ? "[scene +] " : "[scene] ") + name);
            deferAwake++;
            try { sceneBuilders[index](); }
            catch (Exception e) { Debug.LogException(e); }
            finally { deferAwake--; }
            RunDeferredAwakes();
        }

        // ---- the frame ----
        internal static void Frame()
        {
            ApplyPendingLevel();
            frameCount++;
            unscaledDeltaTime = EngineHost.FrameTime;
            // realtimeSinceStartup grows by the fixed frame step, not by the wall clock that Unity
            // reads. It therefore moves only while frames run, though like Unity's it ignores
            // timeScale.
            realtime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            Input.FrameAdvance(unscaledDeltaTime);

            RunStarts();
            fixedAccumulator += deltaTime;
            while (fixedAccumulator >= fixedDeltaTime && fixedDeltaTime > 0f)
            {
                fixedAccumulator -= fixedDeltaTime;
                fixedTime += fixedDeltaTime;
                inFixedUpdate = true;
                CallAll("FixedUpdate");
                Physics.Simulate(fixedDeltaTime);
                inFixedUpdate = false;
                ResumeCoroutines(Phase.Fixed);
            }
            RunStarts();
            CallAll("Update");
            ResumeCoroutines(Phase.Update);
            RunInvokes();
            foreach (AsyncOperation op in loading.ToList()) op.Advance();
            foreach (GameObject go in SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToList())
                        if (c is IFrameTicked t && !c.destroyed && (!(c is Behaviour b) || b.enabledRaw)) t.FrameTick(deltaTime);
            CallAll("LateUpdate");
            Renderer.UpdateVisibility();
            GUI.drawn.Clear();
            // OnGUI is called once per frame here, after GUI.drawn is cleared. Unity calls it at
            // least twice a frame, for layout and repaint, and again for each input event.
            CallAll("OnGUI");
            ResumeCoroutines(Phase.EndOfFrame);
            RunDestroys();
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (!mb.started && mb.awoken && !mb.destroyed && mb.enabledRaw && mb.gameObject.activeInHierarchy)
                {
                    mb.started = true;
                    CallMessage(mb, "Start");
                }
        }

        static void CallAll(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && !mb.destroyed && mb.enabledRaw && mb.gameObject.activeInHierarchy && HasMessage(mb, message))
                    CallMessage(mb, message);
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string name;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal float resumeAt;
        internal int yieldFrame;
    }

    // A scene loaded in the background: it is built once its progress is complete.
    public class AsyncOperation : YieldInstruction, IYieldWait
    {
        internal string sceneName;
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; } = true;
        bool IYieldWait.Waiting { get { return !isDone; } }

        internal void Advance()
        {
            if (isDone) return;
            // Progress rises by a fixed 0.3 a frame, not with real loading as in Unity. It goes
            // 0.3, 0.6, then 0.9 on the third Advance, when the scene is built if
            // allowSceneActivation is set; otherwise it holds at 0.9 and isDone stays false.
            progress = Mathf.Min(0.9f, progress + 0.3f);
            if (progress < 0.9f || !allowSceneActivation) return;
            Engine.loading.Remove(this);
            Engine.BuildScene(sceneName, true);
            progress = 1f;
            isDone = true;
        }
    }

    public static class Time
    {
        public static float time { get { return Engine.time; } }
        public static float deltaTime { get { return Engine.inFixedUpdate ? Engine.fixedDeltaTime : Engine.deltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.unscaledDeltaTime; } }
        public static float fixedDeltaTime { get { return Engine.fixedDeltaTime; } set { Engine.fixedDeltaTime = value; } }
        public static float fixedTime { get { return Engine.fixedTime; } }
        public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = Mathf.Max(0f, value); } }
        public static float realtimeSinceStartup { get { return Engine.realtime; } }
        public static float timeSinceLevelLoad { get { return Engine.time - Engine.levelLoadTime; } }
        public static int frameCount { get { return Engine.frameCount; } }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true in this stub, while Unity gives true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { EngineHost.Print(message == null ? "Null" : message.ToString()); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { EngineHost.Print("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { EngineHost.Print("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { EngineHost.Print("Exception: " + e); }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void Break() { }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
        WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, LinuxPlayer = 13
    }

    public static class Application
    {
        /// <summary>
        /// Reports EngineHost.Platform, Android unless a test sets it, rather than the platform the
        /// code actually runs on as Unity does.
        /// </summary>
        public static RuntimePlatform platform { get { return EngineHost.Platform; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string loadedLevelName { get { return Engine.loadedLevelName; } }
        public static int loadedLevel { get { return Engine.loadedLevel; } }
        public static int levelCount { get { return Engine.sceneNames.Count; } }
        public static bool isLoadingLevel { get { return Engine.pendingLevel != null || Engine.loading.Count > 0; } }
        /// <summary>
        /// A fixed folder under the machine's temporary path, the same for every game run with this
        /// stub, unlike Unity's folder, which is specific to the application.
        /// </summary>
        public static string persistentDataPath { get { return EngineHost.DataPath; } }
        /// <summary>
        /// Stored only: the frame loop keeps its fixed FrameTime step whatever is set here, while
        /// Unity uses this value to limit the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = 30;
        /// <summary>
        /// Stored only: the game is paused and resumed only when EngineHost.ApplicationPause is
        /// called, whatever this says.
        /// </summary>
        public static bool runInBackground { get; set; }

        public static void LoadLevel(string name)
        {
            if (Engine.SceneIndex(name) < 0) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
            Engine.pendingLevel = name;
        }
        public static void LoadLevel(int index)
        {
            if (index < 0 || index >= Engine.sceneNames.Count) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return; }
            Engine.pendingLevel = Engine.sceneNames[index];
        }
        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            var op = new AsyncOperation { sceneName = name };
            if (Engine.SceneIndex(name) < 0)
            {
                Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return op;
            }
            Engine.loading.Add(op);
            return op;
        }
        public static void Quit()
        {
            EngineHost.Print("[quit]");
            Engine.SendToAll("OnApplicationQuit", null);
            PlayerPrefs.Save();
            // Unlike Unity, which closes the player, this only sets a flag. EngineHost.Run stops
            // before its next frame, but Step still runs frames and every object stays alive until
            // EngineHost.Reset.
            EngineHost.QuitRequested = true;
        }
    }
}
