// Stand-in for the Unity player loop: lifecycle messages (Awake, OnEnable, Start, Update, LateUpdate,
// OnDisable, OnDestroy, OnApplicationQuit), coroutines, Invoke by name, deferred Destroy, Instantiate
// (clones a tree) and the scene's serialized references (filled with placeholders, as no scene is
// written). Frames run only when the host calls EngineLoop.Step/Run; each advances time by 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The host's handle on the frame loop (not a Unity API).</summary>
    public static class EngineLoop
    {
        public const float FrameTime = 1f / 60f;

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        public static void Run(float seconds) => Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));

        /// <summary>Marks an object tree as an asset (a prefab): out of the scene, cloned by Instantiate.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.isAsset = true;
            return go;
        }

        /// <summary>Sends OnApplicationQuit, then destroys every object and resets time (for a new run).</summary>
        public static void Reset()
        {
            foreach (var mb in Engine.Behaviours()) Engine.Call(mb, "OnApplicationQuit");
            foreach (var go in Engine.gameObjects.Where(g => g.transform.parent is null).ToArray()) Engine.DestroyNow(go);
            Engine.gameObjects.Clear();
            Engine.pending.Clear();
            Time.Reset();
            UnityEngine.SceneManagement.SceneManager.Reset();
        }
    }

    /// <summary>
    /// The engine's work. A component's scene references are filled just before its first Awake
    /// (when its object is first active), so a scene built inactive links whatever it holds by then.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<(Object obj, float time)> pending = new List<(Object, float)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Assembly engineAssembly = typeof(Object).Assembly;

        internal sealed class Invocation
        {
            internal readonly string method;
            internal float due;
            internal readonly float repeat;
            internal Invocation(string method, float due, float repeat) { this.method = method; this.due = due; this.repeat = repeat; }
        }

        internal static IEnumerable<MonoBehaviour> Behaviours() =>
            gameObjects.ToArray().SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();

        /// <summary>
        /// Unlike Unity's player loop, this frame has no FixedUpdate step, so FixedUpdate methods
        /// are never called.
        /// </summary>
        internal static void Frame()
        {
            Time.Advance();
            RunStarts();
            foreach (var mb in Behaviours()) if (Live(mb)) Call(mb, "Update");
            foreach (var go in gameObjects.Where(g => g.activeInHierarchy).ToArray())
                foreach (var animator in go.components.OfType<Animator>()) animator.Tick(Time.deltaTime);
            foreach (var mb in Behaviours()) RunInvokes(mb);
            foreach (var mb in Behaviours()) RunCoroutines(mb, false);
            foreach (var mb in Behaviours()) if (Live(mb)) Call(mb, "LateUpdate");
            UnityEngine.UI.Graphic.RebuildDirty();
            foreach (var mb in Behaviours()) RunCoroutines(mb, true);
            RunDestroys();
            Input.EndFrame();
            UnityEngine.SceneManagement.SceneManager.ProcessPending();
        }

        private static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        private static void RunStarts()
        {
            while (true)
            {
                var toStart = Behaviours().Where(mb => Live(mb) && mb.awoken && !mb.started).ToList();
                if (toStart.Count == 0) return;
                foreach (var mb in toStart)
                {
                    if (mb.started || !Live(mb)) continue;
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator routine) StartCoroutine(mb, routine, null);
                }
            }
        }

        // ---- lifecycle ----

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.requiredType) == null && !req.requiredType.IsAbstract) AddComponent(go, req.requiredType);
            var c = (Component)Activator.CreateInstance(type, true);
            c.Attach(go);
            go.components.Add(c);
            if (!(c is MonoBehaviour mb)) return c;
            if (go.activeInHierarchy) Awaken(mb);
            return c;
        }

        private static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                FillSceneReferences(mb, mb, 0);
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Awaken(mb); else Disable(mb);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (go.destroyed) return;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (nowActive) Awaken(mb);
                else
                {
                    Disable(mb);
                    foreach (var c in mb.coroutines) c.stopped = true;
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelfValue) ActivationChanged(child.gameObject, nowActive);
        }

        // ---- destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (!(obj is null) && !obj.destroyed) pending.Add((obj, Time.time + t));
        }

        private static void RunDestroys()
        {
            var due = pending.Where(p => p.time <= Time.time + 1e-5f).ToList();
            pending.RemoveAll(p => p.time <= Time.time + 1e-5f);
            foreach (var p in due) DestroyNow(p.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.transform.parentValue?.children.Remove(go.transform);
                go.destroyed = true;
                gameObjects.Remove(go);
            }
            else if (obj is Transform tr) DestroyNow(tr.gameObject);
            else if (obj is Component comp)
            {
                DestroyComponent(comp);
                comp.gameObject.components.Remove(comp);
            }
            else obj.destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.gameObject.activeInHierarchy) Disable(mb);
                foreach (var co in mb.coroutines) co.stopped = true;
                mb.invokes.Clear();
                if (mb.awoken) Call(mb, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- messages by name ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            lock (methods)
            {
                if (methods.TryGetValue((type, name), out var m)) return m;
                for (Type t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                return methods[(type, name)] = m;
            }
        }

        internal static object Call(MonoBehaviour mb, string name)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null || m.GetParameters().Length != 0) return null;
            return Invoke(mb, m, Array.Empty<object>());
        }

        internal static object InvokeMethod(MonoBehaviour mb, string name, object value)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) { Debug.LogError("No method " + name + " on " + mb.GetType().Name); return null; }
            return InvokeWith(mb, m, value);
        }

        internal static bool CallByName(MonoBehaviour mb, string name, object value)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            InvokeWith(mb, m, value);
            return true;
        }

        /// <summary>Calls a message method, passing the value when it takes one.</summary>
        private static object InvokeWith(MonoBehaviour mb, MethodInfo m, object value) =>
            Invoke(mb, m, m.GetParameters().Length == 0 ? Array.Empty<object>() : new[] { value });

        private static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        private static void RunInvokes(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.invokes.Count == 0) return;
            foreach (var inv in mb.invokes.ToArray())
            {
                if (inv.due > Time.time + 1e-5f || !mb.invokes.Contains(inv)) continue;
                if (inv.repeat > 0f) inv.due += inv.repeat; else mb.invokes.Remove(inv);
                InvokeMethod(mb, inv.method, null);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(routine, methodName);
            mb.coroutines.Add(co);
            Advance(mb, co);
            return co;
        }

        private static void RunCoroutines(MonoBehaviour mb, bool endOfFrame)
        {
            if (mb.coroutines.Count == 0) return;
            foreach (var co in mb.coroutines.ToArray())
            {
                if (co.stopped || co.done) { mb.coroutines.Remove(co); continue; }
                if (co.Ready(endOfFrame)) Advance(mb, co);
            }
        }

        private static void Advance(MonoBehaviour mb, Coroutine co)
        {
            while (!co.stopped && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.stopped = true; break; }
                if (!more) { co.stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.Wait(top.Current);
                return;
            }
            co.done = true;
            mb.coroutines.Remove(co);
        }

        // ---- finding ----

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive) =>
            gameObjects.ToArray().Where(g => includeInactive ? !g.isAsset && !g.destroyed : g.activeInHierarchy)
                .SelectMany(g => type == typeof(GameObject) ? new Object[] { g } : g.components.Where(c => !c.destroyed && type.IsInstanceOfType(c)).Cast<Object>());

        // ---- the scene's references ----

        internal static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType)
            && (f.IsPublic || f.IsDefined(typeof(SerializeField), true));

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t.Assembly != engineAssembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (IsSerialized(f)) yield return f;
        }

        private static void FillSceneReferences(object target, Component owner, int depth)
        {
            foreach (var f in SerializedFields(target.GetType()))
            {
                if (!(f.GetValue(target) is null)) continue;
                object v = Placeholder(f.FieldType, f.Name, owner, depth);
                if (v != null) f.SetValue(target, v);
            }
        }

        private static object Placeholder(Type t, string name, Component owner, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            bool asset = name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0;
            // In Unity an unassigned GameObject or component field stays null. Here such a field
            // gets a new object carrying a blank Image: a child of the owner, or a loose asset
            // when the field name contains "prefab".
            if (t == typeof(GameObject)) return GiveImage(NewChild(name, owner, asset));
            if (typeof(Component).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                if (t.Assembly != engineAssembly)
                {
                    if (!asset && HeldOnce(t) && FindObjects(t, true).FirstOrDefault(o => o.GetType() == t) is Object existing) return existing;
                    for (Transform up = owner.transform; up != null && !asset; up = up.parent)
                        if (up.gameObject.GetComponent(t) is Component holder) return holder; // a link back to the widget that holds it
                    if (t.Assembly.GetTypes().Any(x => x != t && t.IsAssignableFrom(x))) return null; // a base-typed link: the start sets it
                }
                GameObject go = NewChild(name, owner, asset);
                Component c = typeof(Transform).IsAssignableFrom(t) ? go.transform : go.AddComponent(t);
                GiveImage(go);
                return c;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract || t.GetConstructor(Type.EmptyTypes) == null) return null;
                var o = (Object)Activator.CreateInstance(t);
                o.name = name;
                if (o is ScriptableObject) FillSceneReferences(o, owner, depth + 1);
                return o;
            }
            if (depth < 4 && t.IsClass && !t.IsAbstract && t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object o = Activator.CreateInstance(t);
                FillSceneReferences(o, owner, depth + 1);
                return o;
            }
            return null;
        }

        /// <summary>A manager that the scene holds once: its class keeps a static reference to its one object.</summary>
        private static bool HeldOnce(Type t) =>
            t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(f => f.FieldType == t)
            || t.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Any(p => p.PropertyType == t);

        /// <summary>A blank UI object: it carries a blank Image unless its own component is a graphic.</summary>
        private static GameObject NewChild(string name, Component owner, bool asset)
        {
            var go = new GameObject(name);
            if (asset) go.isAsset = true;
            else go.transform.SetParent(owner.transform, false);
            return go;
        }

        private static GameObject GiveImage(GameObject go)
        {
            if (go.GetComponent(typeof(UnityEngine.UI.Graphic)) == null) go.AddComponent<UnityEngine.UI.Image>();
            return go;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null)
            {
                // A non-GameObject original is copied field by field, so any list or other
                // reference it holds is shared with the copy, and the name is unchanged. Unity
                // copies the serialized data and names the copy with "(Clone)".
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.destroyed = false;
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(root, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src) CopyFields(src, (Component)pair.Value, map);
            clone.name = root.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            if (clone.activeInHierarchy) ActivationChanged(clone, true);
            return (Object)map[original];
        }

        private static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentValue = go.transform;
                go.transform.children.Add(cc.transform);
            }
            return go;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            if (src is Behaviour b) ((Behaviour)dst).enabled = b.enabled;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (t.Assembly == engineAssembly ? !f.IsInitOnly : IsSerialized(f))
                        f.SetValue(dst, Remap(f.GetValue(src), map, 0));
        }

        private static object Remap(object v, Dictionary<object, object> map, int depth)
        {
            if (v is null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map, depth), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(Remap(item, map, depth));
                return copy;
            }
            // Unity does not serialize dictionaries, so its Instantiate leaves such a field as the
            // new object's own initializer set it. This stub copies the original's entries into a
            // new dictionary.
            if (v is IDictionary) return Activator.CreateInstance(v.GetType(), v);
            if (depth < 4 && v.GetType().IsSerializable && v.GetType().GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(v.GetType());
                foreach (var f in SerializedFields(v.GetType())) f.SetValue(copy, Remap(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        internal bool stopped, done;
        private object waitFor;
        private int resumeFrame;
        private float resumeTime;

        internal Coroutine(IEnumerator routine, string methodName)
        {
            stack.Push(routine);
            this.methodName = methodName;
        }

        internal void Wait(object instruction)
        {
            waitFor = instruction;
            resumeFrame = Time.frameCount + 1;
            if (instruction is WaitForSeconds w) resumeTime = Time.time + w.seconds;
            if (instruction is WaitForSecondsRealtime r) resumeTime = Time.unscaledTime + r.waitTime;
        }

        internal bool Ready(bool endOfFrame)
        {
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount < resumeFrame) return false;
            switch (waitFor)
            {
                case WaitForSeconds _: return Time.time + 1e-5f >= resumeTime;
                case WaitForSecondsRealtime _: return Time.unscaledTime + 1e-5f >= resumeTime;
                case Coroutine c: return c.done || c.stopped;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Unity resumes after the next physics step. Here this instruction falls to the default case
    /// in Ready, so the coroutine resumes on the next frame's Update-time pass like a plain yield.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        private readonly float until;
        public WaitForSecondsRealtime(float time) { waitTime = time; until = Time.unscaledTime + time; }
        public override bool keepWaiting => Time.unscaledTime + 1e-5f < until;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float unscaledTime => time;
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        /// <summary>
        /// Unlike Unity, deltaTime is always a fixed 1/60 s, whatever real time passes, and time is
        /// the frame count times that step, so 90 frames give time 1.5. There is no time scale, so
        /// unscaledTime always equals time.
        /// </summary>
        internal static void Advance() { frameCount++; deltaTime = EngineLoop.FrameTime; time = frameCount * EngineLoop.FrameTime; }
        internal static void Reset() { frameCount = 0; time = 0f; deltaTime = 0f; }
    }

    public static class Debug
    {
        /// <summary>Errors and exceptions logged since the start (read by the host and tests).</summary>
        public static readonly List<string> errors = new List<string>();
        private static readonly bool verbose = Environment.GetEnvironmentVariable("UNITY_LOG") == "1";

        /// <summary>
        /// Unity always writes to its console. This stub writes Log, and the echo of LogError, to
        /// standard error only when the UNITY_LOG environment variable is "1", while errors are
        /// kept in the list either way.
        /// </summary>
        public static void Log(object message) { if (verbose) Console.Error.WriteLine(message); }
        public static void LogError(object message)
        {
            lock (errors) errors.Add(Convert.ToString(message));
            if (verbose) Console.Error.WriteLine("Error: " + message);
        }
        public static void LogException(Exception exception) => LogError(exception.ToString());
    }
}
