// Stand-in for Unity's player loop: the host-facing Engine class, life cycle, coroutines, Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's handle on the engine: scenes, frames, input and what the game asked of the platform.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static int pendingScene = -1;
        internal static bool building;

        public static bool QuitRequested { get; internal set; }
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static TextWriter Log { get; set; } = Console.Out;
        public static Vector3 MousePosition { get => Input.mousePos; set => Input.mousePos = value; }

        public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);

        /// <summary>Runs build with Awake/OnEnable held back, then wakes every active object in creation order.</summary>
        public static void Build(Action build)
        {
            bool outer = !building;
            building = true;
            try { build(); }
            finally { if (outer) building = false; }
            if (!outer) return;
            foreach (var go in objects.ToArray()) Refresh(go);
        }

        public static void Reset()
        {
            building = false;
            foreach (var go in objects.ToArray())
                if (go.tr.parentT == null) DestroyNow(go);
            foreach (var go in objects) go.destroyed = true;
            objects.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            pendingScene = -1;
            SceneManager.active = new Scene(-1, "");
            Input.Reset();
            Time.Reset();
            Screen.width = 960;
            Screen.height = 640;
            Screen.lockCursor = false;
            Cursor.visible = true;
            Application.platform = RuntimePlatform.WindowsPlayer;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            QuitRequested = false;
            OpenedUrls.Clear();
            PlayerPrefs.ResetMemory();
            Gizmos.Calls.Clear();
            Gizmos.color = Color.white;
        }

        /// <summary>Advances time by seconds (scaled by Time.timeScale) and runs one frame.
        /// FixedUpdate runs once a frame while scaled time moves.</summary>
        public static void Frame(float seconds = 1f / 60f)
        {
            Time.Advance(seconds);
            var all = new List<Component>();
            foreach (var go in objects.ToArray()) all.AddRange(go.components);
            foreach (var c in all)
                if (c is MonoBehaviour mb && mb.enableDone && !mb.started && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e && mb.go.activeInHierarchy) StartRoutine(e, mb, null);
                }
            if (Time.deltaTime > 0)
            {
                RunPhase(all, "FixedUpdate");
                // Rigidbodies only move by their velocity times deltaTime here, with no gravity or
                // collisions. Unity's physics step also applies those.
                foreach (var c in all)
                    if (c is Rigidbody rb && !rb.destroyed && !rb.isKinematic && rb.go.activeInHierarchy)
                        rb.transform.position += rb.velocity * Time.deltaTime;
            }
            RunPhase(all, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.Ready()) Step(c);
            RunPhase(all, "LateUpdate");
            EndOfFrame();
        }

        /// <summary>Frames of 1/60 s until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Round(seconds * 60));
            for (int i = 0; i < n; i++) Frame(1f / 60f);
        }

        public static void SetKey(KeyCode key, bool held) => Input.Set(Input.keys, key, held);
        public static void SetMouseButton(int button, bool held) => Input.Set(Input.keys, (KeyCode)((int)KeyCode.Mouse0 + button), held);
        public static void SetButton(string name, bool held) => Input.Set(Input.buttons, name, held);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void SetTouches(params Touch[] touches) => Input.touchList = (Touch[])touches.Clone();

        static void RunPhase(List<Component> all, string method)
        {
            foreach (var c in all)
                if (c is MonoBehaviour mb && mb.started && mb.enableDone && !mb.destroyed) Call(mb, method);
        }

        static void EndOfFrame()
        {
            while (true)
            {
                var due = pendingDestroys.FindAll(p => p.due <= Time.timeD + 1e-6);
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(p => p.due <= Time.timeD + 1e-6);
                foreach (var p in due) DestroyNow(p.obj);
            }
            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                foreach (var go in objects.ToArray())
                    if (go.tr.parentT == null && !go.dontDestroy) DestroyNow(go);
                Time.levelStart = Time.timeD;
                SceneManager.active = new Scene(index, scenes[index].name);
                Build(scenes[index].build);
            }
            Input.EndFrame();
        }

        // ---- life cycle ----

        internal static void RefreshTree(GameObject root)
        {
            foreach (var g in root.Subtree()) Refresh(g);
        }

        /// <summary>Brings each script of go in line with its state: Awake, OnEnable, OnDisable, coroutines stopped.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || go.destroyed) return;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (c is AudioSource a && go.activeInHierarchy && !a.awoken)
                {
                    a.awoken = true;
                    if (a.playOnAwake && a.clip != null && a.enabled) a.Play();
                }
                if (!(c is MonoBehaviour mb)) continue;
                if (!go.activeInHierarchy)
                {
                    if (mb.enableDone) { mb.enableDone = false; Call(mb, "OnDisable"); }
                    StopAllRoutines(mb);
                    continue;
                }
                if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                if (mb.destroyed || go.destroyed) continue;
                bool on = mb.enabledField && go.activeInHierarchy;
                if (on && !mb.enableDone) { mb.enableDone = true; Call(mb, "OnEnable"); }
                else if (!on && mb.enableDone) { mb.enableDone = false; Call(mb, "OnDisable"); }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = go.Subtree();
                foreach (var g in tree)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            StopAllRoutines(mb);
                            if (mb.enableDone) { mb.enableDone = false; Call(mb, "OnDisable"); }
                        }
                foreach (var g in tree)
                {
                    foreach (var c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                        c.destroyed = true;
                    }
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.tr.parentT?.children.Remove(go.tr);
                go.tr.parentT = null;
            }
            else if (obj is Component c)
            {
                // Ignored silently here. Unity refuses this too, but it logs an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb)
                {
                    StopAllRoutines(mb);
                    if (mb.enableDone) { mb.enableDone = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.go?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>The method named so in the most derived class that declares one (private or public).</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            if (methods.TryGetValue((type, name, argCount), out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo best = null;
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
                    if (best == null || m.GetParameters().Length == argCount) best = m;
                }
                if (best != null) { found = best; break; }
            }
            return methods[(type, name, argCount)] = found;
        }

        /// <summary>Calls a life-cycle message (no parameters) if the script has one.</summary>
        internal static object Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name, 0);
            return m == null || m.GetParameters().Length != 0 ? null : Invoke(mb, m, null);
        }

        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            catch (ArgumentException e) { Debug.LogException(e); return null; }
        }

        // ---- coroutines ----

        internal static Coroutine StartRoutine(IEnumerator routine, MonoBehaviour owner, Coroutine parent)
        {
            var c = new Coroutine { routine = routine, owner = owner };
            if (parent != null) parent.nested = c;
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.waitFor = null;
            c.resumeAt = double.NegativeInfinity;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more || c.done) { StopRoutine(c); return; }
            c.lastFrame = Time.frameCount;
            // Any other yielded value, null included, leaves the routine to resume on a later
            // frame after Update. Unity resumes some special yield instructions, such as
            // WaitForFixedUpdate, at other points of the frame.
            switch (c.routine.Current)
            {
                case WaitForSeconds w: c.resumeAt = Time.timeD + w.seconds; break;
                case Coroutine k: c.waitFor = k; break;
                case IEnumerator e: c.waitFor = StartRoutine(e, c.owner, c); break;
            }
        }

        internal static void StopRoutine(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
            if (c.nested != null && !c.nested.done) StopRoutine(c.nested);
        }

        internal static void StopAllRoutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines.ToArray())
                if (c.owner == (object)owner) StopRoutine(c);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal Coroutine waitFor, nested;
        internal double resumeAt;
        internal bool done;
        internal int lastFrame;

        internal Coroutine() { }

        internal bool Ready() =>
            lastFrame < Time.frameCount
            && (waitFor == null || waitFor.done)
            && Time.timeD + 1e-6 >= resumeAt;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        internal static double timeD, unscaledD, levelStart;
        static float scale = 1f;

        public static float time => (float)timeD;
        public static float unscaledTime => (float)unscaledD;
        public static float timeSinceLevelLoad => (float)(timeD - levelStart);
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Not smoothed in this stub. Unity averages it over recent frames.
        /// </summary>
        public static float smoothDeltaTime => deltaTime;
        public static int frameCount { get; private set; }
        public static float timeScale
        {
            get => scale;
            set => scale = Math.Max(0f, value);
        }

        internal static void Advance(float seconds)
        {
            frameCount++;
            unscaledDeltaTime = seconds;
            // Not capped here, unlike Unity, which limits deltaTime to Time.maximumDeltaTime.
            deltaTime = seconds * scale;
            unscaledD += seconds;
            timeD += deltaTime;
        }

        internal static void Reset()
        {
            timeD = unscaledD = levelStart = 0;
            scale = 1f;
            deltaTime = unscaledDeltaTime = 0;
            frameCount = 0;
        }
    }
}
