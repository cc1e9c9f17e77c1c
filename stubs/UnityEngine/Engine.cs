// Stand-in for the Unity engine's player loop: the object registry, Awake/OnEnable/Start/Update/
// LateUpdate/FixedUpdate/OnGUI/OnDisable/OnDestroy, Invoke by name, coroutines, deferred Destroy and scene
// loads. The host (example/) calls Step() for each frame; time advances by a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static int serial;
        static int deferDepth;
        static string pendingScene;

        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> SceneBuilder;
        /// <summary>Frame callbacks of plug-ins (DOTween's update), run after Update.</summary>
        public static event Action OnFrame;
        public static bool HasFrameHook(Action a) { return OnFrame != null && OnFrame.GetInvocationList().Contains(a); }
        /// <summary>Exceptions thrown by script callbacks and logged, as Unity's console shows them.</summary>
        public static int ExceptionCount;
        public static readonly List<string> Log = new List<string>();
        public static bool QuitRequested;
        public static string LoadedScene = "";
        /// <summary>The frame in which the last scene was loaded.</summary>
        public static int SceneLoadFrame;
        public static float FrameStep = 1f / 30f;

        static readonly List<KeyValuePair<double, Action>> later = new List<KeyValuePair<double, Action>>();
        /// <summary>Runs an action after the given simulated seconds, in a later frame (a device's asynchronous callbacks).</summary>
        public static void Later(float delay, Action action) { later.Add(new KeyValuePair<double, Action>(Time.timeAsDouble + delay, action)); }

        sealed class InvokeEntry { public MonoBehaviour target; public string method; public double at; public float repeat; }

        /// <summary>Clears the whole world: objects, clock, invokes, coroutines, logs and PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); later.Clear();
            OnFrame = null; SceneBuilder = null; ExceptionCount = 0; Log.Clear(); QuitRequested = false;
            pendingScene = null; LoadedScene = ""; deferDepth = 0;
            Time.Reset(); Input.Clear(); PlayerPrefs.Reload(); Resources.Clear(); GUI.Labels.Clear();
            UnityEngine.AndroidStandIns.AdManager.Reset();
            Assets.SimpleAndroidNotifications.NotificationManager.Scheduled.Clear();
            UnityEngine.Purchasing.StandInStore.Current = null;
        }

        internal static int Register(GameObject go) { objects.Add(go); return ++serial; }
        internal static void Track(Behaviour b) { behaviours.Add(b); }
        public static IEnumerable<GameObject> AllObjects() { return objects.Where(o => !o.destroyed).ToArray(); }
        public static IEnumerable<GameObject> Roots() { return AllObjects().Where(o => o.transform.parent == null); }

        public static void AddLog(string line) { Log.Add(line); }
        public static void LogException(Exception e)
        {
            if (e is TargetInvocationException tie && tie.InnerException != null) e = tie.InnerException;
            ExceptionCount++;
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Console.Error.WriteLine(text);
            Log.Add("EXCEPTION " + e.GetType().Name + ": " + e.Message);
        }

        // ---- scene building: Awake runs once the scene's fields are wired, as Unity deserializes first
        public static void BeginDeferred() { deferDepth++; }
        public static void EndDeferred()
        {
            if (--deferDepth > 0) return;
            foreach (var root in Roots().ToArray()) if (root.activeInHierarchy) ActivateTree(root);
        }
        internal static void EndDeferredQuiet() { deferDepth--; }
        internal static void ActivateNow(GameObject go) { if (deferDepth == 0) ActivateTree(go); }
        static void ActivateTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Awaken(c);
            foreach (var child in go.transform.children.ToArray()) ActivateTree(child.gameObject);
        }

        internal static void Awaken(Component c)
        {
            if (deferDepth > 0 || !(c is Behaviour b) || c.destroyed) return;
            if (!b.awoken)
            {
                b.awoken = true;
                if (b is MonoBehaviour mb) CallMessage(mb, "Awake", null);
            }
            if (b.enabled && !b.enabledCalled && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.enabledCalled = true;
                if (b is MonoBehaviour mb2) CallMessage(mb2, "OnEnable", null);
            }
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            if (deferDepth > 0) return;
            if (active) ActivateTree(go);
            else DeactivateTree(go);
        }
        /// <summary>OnDisable for every enabled script of the subtree that is no longer active, even when a
        /// callback on the way deactivates a child itself.</summary>
        static void DeactivateTree(GameObject go)
        {
            var enabled = new List<Behaviour>();
            Collect(go, enabled);
            foreach (var b in enabled) if (b.enabledCalled && !b.gameObject.activeInHierarchy) Disable(b, true);
        }
        static void Collect(GameObject go, List<Behaviour> list)
        {
            foreach (var c in go.components) if (c is Behaviour b && b.enabledCalled) list.Add(b);
            foreach (var child in go.transform.children) Collect(child.gameObject, list);
        }
        static void Disable(Behaviour b, bool stopCoroutines)
        {
            if (b == null) return;
            if (b.enabledCalled)
            {
                b.enabledCalled = false;
                if (b is MonoBehaviour mb) CallMessage(mb, "OnDisable", null);
            }
            if (stopCoroutines && b is MonoBehaviour m) StopAllCoroutines(m);
        }
        internal static void EnableChanged(Behaviour b, bool enabled)
        {
            if (deferDepth > 0) return;
            if (enabled) Awaken(b); else Disable(b, false);
        }

        // ---- messages by name (any access modifier, inherited ones too)
        public static MethodInfo FindMethod(Type type, string name, int argCount = -1)
        {
            var key = (type, name + "/" + argCount);
            if (methodCache.TryGetValue(key, out var mi)) return mi;
            for (var t = type; t != null && mi == null; t = t.BaseType)
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && (argCount < 0 || m.GetParameters().Length == argCount))
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            methodCache[key] = mi;
            return mi;
        }
        /// <summary>Calls a method by name on a script as Unity's messages do; exceptions are logged.</summary>
        public static object CallMessage(MonoBehaviour target, string name, object[] args)
        {
            if (target == null || target.destroyed) return null;
            var mi = FindMethod(target.GetType(), name, args == null ? -1 : args.Length);
            if (mi == null) return null;
            var ps = mi.GetParameters();
            object[] callArgs = ps.Length == 0 ? null : args ?? new object[ps.Length];
            try
            {
                var result = mi.Invoke(target, callArgs);
                if (result is IEnumerator e && (name == "Start" || name.StartsWith("On"))) { StartCoroutine(target, e); return null; }
                return result;
            }
            catch (Exception ex) { LogException(ex); return null; }
        }
        /// <summary>Sends a message to every script, as Unity sends OnApplicationPause and OnApplicationQuit.</summary>
        public static void Broadcast(string message, object arg)
        {
            foreach (var go in AllObjects())
                foreach (var mb in go.GetComponents<MonoBehaviour>())
                    CallMessage(mb, message, arg == null ? null : new[] { arg });
        }
        public static void Run(Action action)
        {
            try { action(); } catch (Exception ex) { LogException(ex); }
        }

        // ---- invokes
        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float repeat)
        {
            invokes.Add(new InvokeEntry { target = target, method = method, at = Time.timeAsDouble + Math.Max(0f, delay), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour target, string method) { invokes.RemoveAll(i => i.target == (object)target && (method == null || i.method == method)); }

        // ---- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            co.lastFrame = Time.frameCount;
            Advance(co);
            return co;
        }
        static void Advance(Coroutine co)
        {
            co.waitUntil = -1; co.waitFor = null;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); Finish(co); return; }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object cur = top.Current;
                if (cur is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (cur is Coroutine other) { if (!other.done) co.waitFor = other; return; }
                if (cur is WaitForSeconds w) { co.waitUntil = Time.timeAsDouble + w.seconds; return; }
                return;
            }
        }
        static void Finish(Coroutine co) { co.done = true; coroutines.Remove(co); }
        internal static void StopCoroutine(Coroutine co) { if (co != null) Finish(co); }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) { foreach (var c in coroutines.Where(c => c.owner == (object)owner && c.root == routine).ToArray()) Finish(c); }
        internal static void StopCoroutine(MonoBehaviour owner, string name) { foreach (var c in coroutines.Where(c => c.owner == (object)owner && c.root.GetType().Name.Contains("<" + name + ">")).ToArray()) Finish(c); }
        internal static void StopAllCoroutines(MonoBehaviour owner) { foreach (var c in coroutines.Where(c => c.owner == (object)owner).ToArray()) Finish(c); }

        // ---- destroy
        internal static void ScheduleDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + t)); }
        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray())
                {
                    if (c is Behaviour b) { Disable(b, true); if (b.awoken && b is MonoBehaviour mb) CallMessage(mb, "OnDestroy", null); }
                }
                foreach (var c in go.components) c.destroyed = true;
                go.destroyed = true;
                go.transform.DetachFromParent();
                objects.Remove(go);
                behaviours.RemoveAll(b => b.gameObject == (object)go);
                invokes.RemoveAll(i => i.target.gameObject == (object)go);
                coroutines.RemoveAll(c => c.owner.gameObject == (object)go);
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform here destroys its whole GameObject; Unity refuses to
                // destroy a Transform, logs an error and leaves the object in place.
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                if (comp is Behaviour b) { Disable(b, true); if (b.awoken && b is MonoBehaviour mb) CallMessage(mb, "OnDestroy", null); }
                comp.destroyed = true;
                comp.gameObject?.components.Remove(comp);
                behaviours.Remove(comp as Behaviour);
                invokes.RemoveAll(i => i.target == (object)comp);
                coroutines.RemoveAll(c => c.owner == (object)comp);
            }
            else obj.destroyed = true;
        }

        // ---- scenes
        internal static void RequestScene(string name) { pendingScene = name; }
        /// <summary>Unloads the scene's objects (all but DontDestroyOnLoad ones) and has the host build the named scene.</summary>
        public static void LoadSceneNow(string name)
        {
            pendingScene = null;
            foreach (var root in Roots().ToArray()) if (!root.dontDestroy) DestroyNow(root);
            LoadedScene = name;
            SceneLoadFrame = Time.frameCount;
            BeginDeferred();
            try
            {
                SceneBuilder?.Invoke(name);
                foreach (var go in AllObjects()) foreach (var c in go.components) if (!(c is Transform)) Cloner.FillDefaults(c);
            }
            finally { EndDeferred(); }
        }

        static bool Live(Behaviour b) { return !b.destroyed && b.enabled && b.awoken && b.gameObject != null && b.gameObject.activeInHierarchy; }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, invokes, coroutines, plug-ins, LateUpdate, OnGUI, destroys, scene load.</summary>
        public static void Step()
        {
            // Every frame lasts exactly FrameStep of simulated time, unlike Unity, where a frame's
            // length follows the real frame rate.
            Time.Advance(FrameStep);
            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
                if (!b.started && Live(b) && b is MonoBehaviour mb) { b.started = true; CallMessage(mb, "Start", null); }
            // FixedUpdate runs exactly once per frame, just before Update; Unity runs it zero or
            // more times per frame, once for each fixed time step that has elapsed.
            foreach (var b in snapshot) if (b.started && Live(b) && b is MonoBehaviour mb) Call(mb, "FixedUpdate");
            foreach (var b in snapshot) if (b.started && Live(b) && b is MonoBehaviour mb) Call(mb, "Update");

            foreach (var inv in invokes.Where(i => i.at <= Time.timeAsDouble).OrderBy(i => i.at).ToArray())
            {
                if (!invokes.Contains(inv)) continue;
                if (inv.target == null || inv.target.destroyed) { invokes.Remove(inv); continue; }
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                CallMessage(inv.target, inv.method, null);
            }

            foreach (var co in coroutines.ToArray())
            {
                if (co.done || co.lastFrame == Time.frameCount) continue;
                if (co.owner == null || co.owner.destroyed) { Finish(co); continue; }
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (co.waitUntil >= 0 && co.waitUntil > Time.timeAsDouble) continue;
                co.lastFrame = Time.frameCount;
                Advance(co);
            }

            foreach (var l in later.Where(l => l.Key <= Time.timeAsDouble).ToArray()) { later.Remove(l); Run(l.Value); }
            if (OnFrame != null) foreach (Action a in OnFrame.GetInvocationList()) Run(a);
            foreach (var b in snapshot) if (b.started && Live(b) && b is MonoBehaviour mb) Call(mb, "LateUpdate");
            GUI.Labels.Clear();
            // OnGUI runs once per frame, after the labels are cleared; Unity calls OnGUI several
            // times per frame, once for each GUI event such as layout, repaint and input.
            foreach (var b in snapshot) if (b.started && Live(b) && b is MonoBehaviour mb) Call(mb, "OnGUI");

            foreach (var d in destroyQueue.Where(d => d.Value <= Time.timeAsDouble).ToArray()) { destroyQueue.Remove(d); DestroyNow(d.Key); }
            Input.EndFrame();
            if (pendingScene != null) LoadSceneNow(pendingScene);
        }
        static void Call(MonoBehaviour mb, string name) { if (FindMethod(mb.GetType(), name, 0) != null) CallMessage(mb, name, null); }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds) { for (double end = Time.timeAsDouble + seconds; Time.timeAsDouble < end - 1e-6 && !QuitRequested;) Step(); }

        /// <summary>True while anything is scheduled within the horizon (coroutine waits, invokes, destroys, tweens).</summary>
        public static bool Busy(double horizon, Func<bool> tweensRunning)
        {
            double now = Time.timeAsDouble;
            if (tweensRunning != null && tweensRunning()) return true;
            if (invokes.Any(i => i.repeat <= 0 && i.at <= now + horizon)) return true;
            if (destroyQueue.Count > 0 || later.Count > 0) return true;
            return coroutines.Any(c => !c.done && c.waitFor == null && c.waitUntil >= 0 && c.waitUntil <= now + horizon);
        }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal double waitUntil = -1;
        internal Coroutine waitFor;
        internal int lastFrame;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }
}
