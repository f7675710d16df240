// Stand-in for the Unity player loop: the frame loop, scenes, messages, coroutines, invokes, destroys and placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal bool done, endOfFrame;
        internal int frame;
        internal float wakeAt;
        internal Coroutine waitFor, waiter;
    }

    public static partial class EngineHost
    {
        sealed class InvokeCall { public MonoBehaviour owner; public string method; public float at, repeat; public bool gone; }

        internal static readonly List<Transform> roots = new List<Transform>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static List<Component> pending = new List<Component>();
        static bool building;
        static string sceneToLoad;
        static float fixedAcc;
        static readonly Assembly engineAsm = typeof(Object).Assembly;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // ---- the host's API ----
        public static string SceneName { get; private set; } = "";
        public static int FrameMilliseconds = 16;

        public static void RegisterScene(string name, Action builder)
        {
            scenes[name] = builder;
        }

        // Loads a scene at once (outside a frame); Application.LoadLevel waits for the end of the frame.
        public static void LoadScene(string name) => LoadNow(name);

        public static GameObject[] GetRootObjects() => roots.ConvertAll(t => t.gameObject).ToArray();

        public static void Tick()
        {
            Time.NextFrame();
            behaviours.RemoveAll(b => b.destroyed);
            var list = behaviours.ToArray();
            foreach (var mb in list)
                if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; Call(mb, "Start"); }
            fixedAcc += Time.deltaTime;
            // At most five fixed steps per frame, and a leftover of more than one step is then
            // dropped; Unity instead bounds catch-up by clamping the frame's time to
            // Time.maximumDeltaTime.
            for (int n = 0; fixedAcc >= Time.fixedDeltaTime && n < 5; n++)
            {
                fixedAcc -= Time.fixedDeltaTime;
                foreach (var mb in list) if (mb.live && mb.started) Call(mb, "FixedUpdate");
                Rigidbody.Step(Time.fixedDeltaTime);
            }
            if (fixedAcc > Time.fixedDeltaTime) fixedAcc = 0f;
            foreach (var mb in list) if (mb.live && mb.started) Call(mb, "Update");
            RunInvokes();
            RunRoutines();
            foreach (var mb in list) if (mb.live && mb.started) Call(mb, "LateUpdate");
            foreach (var mb in list) if (mb.live && mb.started) Call(mb, "OnGUI");
            foreach (var r in routines.ToArray()) if (r.endOfFrame && !r.done) Step(r);
            routines.RemoveAll(r => r.done);
            RunDestroys();
            if (sceneToLoad != null) { var s = sceneToLoad; sceneToLoad = null; LoadNow(s); }
        }

        public static void RunFor(float seconds)
        {
            double end = Time.Now + seconds;
            while (Time.Now < end) Frame();
        }

        public static bool RunUntil(Func<bool> condition, float timeoutSeconds)
        {
            double end = Time.Now + timeoutSeconds;
            while (!condition())
            {
                if (Time.Now >= end) return false;
                Frame();
            }
            return true;
        }

        static void Frame()
        {
            double start = Time.Now;
            Tick();
            int left = FrameMilliseconds - (int)((Time.Now - start) * 1000);
            if (left > 0) Thread.Sleep(left);
        }

        // A fresh world for tests: every object is destroyed, all queues cleared; registered scenes stay.
        public static void Reset()
        {
            building = false;
            pending.Clear();
            foreach (var r in roots.ToArray()) DestroyNow(r.gameObject);
            roots.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear();
            sceneToLoad = null; SceneName = ""; fixedAcc = 0f;
            Resources.Clear();
            PlayerPrefs.Reload();
            Time.Restart();
        }

        // ---- scenes ----
        internal static void RequestLoad(string name) => sceneToLoad = name;

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var builder))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var r in roots.ToArray()) if (!r.gameObject.keepOnLoad) DestroyNow(r.gameObject);
            SceneName = name;
            building = true;
            try { builder(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { FinishBuild(); }
        }

        static void FinishBuild()
        {
            for (int i = 0; i < pending.Count; i++)
            {
                var c = pending[i];
                if (c.needsFill && !c.destroyed) { c.needsFill = false; Fill(c); }
            }
            building = false;
            var list = pending;
            pending = new List<Component>();
            foreach (var c in list)
            {
                c.queued = false;
                if (!c.destroyed && !c.go.isAsset && c.go.activeInHierarchy) Wake(c);
            }
        }

        // ---- objects and components ----
        internal static void AddRoot(Transform t) { if (!roots.Contains(t)) roots.Add(t); }
        internal static void RemoveRoot(Transform t) => roots.Remove(t);

        internal static void Attach(GameObject go, Transform t)
        {
            t.go = go; t.awoken = true;
            go.tr = t;
            go.components.Add(t);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.IsDead(go)) return null;
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(go.tr is RectTransform)) SwapToRect(go);
                return go.tr;
            }
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface)
            {
                Debug.LogError("AddComponent: '" + type.Name + "' can't be added to '" + go.name + "'");
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var need in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (need != null && !Has(go, need)) AddComponent(go, need);
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            if (c is MonoBehaviour mb && !go.isAsset) behaviours.Add(mb);
            c.needsFill = building || go.isPlaceholder;
            if (building) { Queue(c); return c; }
            if (c.needsFill) { c.needsFill = false; Fill(c); }
            if (!c.destroyed && !go.isAsset && go.activeInHierarchy) Wake(c);
            return c;
        }

        static bool Has(GameObject go, Type t) { foreach (var c in go.components) if (t.IsInstanceOfType(c)) return true; return false; }

        static void SwapToRect(GameObject go)
        {
            var old = go.tr;
            var rt = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            rt.go = go; rt.awoken = true;
            go.components[go.components.IndexOf(old)] = rt;
            go.tr = rt;
            rt.parentRef = old.parentRef;
            var sib = old.parentRef != null ? old.parentRef.children : roots;
            int i = sib.IndexOf(old);
            if (i >= 0) sib[i] = rt;
            foreach (var c in old.children) { c.parentRef = rt; rt.children.Add(c); }
            old.destroyed = true;
        }

        internal static Component AddMissing(GameObject go, Type type)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface) return null;
            return AddComponent(go, type);
        }

        internal static Transform NewPlaceholder(string name, Transform parent)
        {
            var go = new GameObject(name, true, parent != null && parent.gameObject.isAsset, parent);
            if (parent != null) go.layer = parent.gameObject.layer;
            return go.transform;
        }

        static void Queue(Component c) { if (!c.queued) { c.queued = true; pending.Add(c); } }

        static void Wake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            if (building) { Queue(c); return; }
            c.awoken = true;
            c.OnWake();
            if (c is MonoBehaviour) Call(c, "Awake");
            if (c is Behaviour b && b.enabledFlag && !c.destroyed && c.go.activeInHierarchy) Enable(b);
        }

        internal static void Enable(Behaviour b)
        {
            if (b.live) return;
            b.live = true;
            if (b is MonoBehaviour) Call(b, "OnEnable");
        }

        internal static void Disable(Behaviour b)
        {
            if (!b.live) return;
            b.live = false;
            if (b is MonoBehaviour) Call(b, "OnDisable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive, bool dying = false)
        {
            if (go.isAsset || go.destroyed || (!dying && go.activeInHierarchy != nowActive)) return;
            foreach (var c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                if (nowActive)
                {
                    if (!c.awoken) Wake(c);
                    else if (c is Behaviour b && b.enabledFlag) Enable(b);
                }
                else
                {
                    if (c is Behaviour b) Disable(b);
                    if (c is MonoBehaviour m) StopRoutines(m, r => true);
                }
            }
            foreach (var ch in go.tr.children.ToArray()) if (ch.gameObject.activeSelf) ActiveChanged(ch.gameObject, nowActive, dying);
        }

        // Components of the scene (not prefabs), depth first from the roots.
        internal static IEnumerable<Component> SceneComponents(bool activeOnly)
        {
            foreach (var go in SceneObjects(activeOnly))
                foreach (var c in go.components.ToArray()) if (!c.destroyed) yield return c;
        }
        internal static IEnumerable<GameObject> SceneObjects(bool activeOnly)
        {
            var stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--) stack.Push(roots[i]);
            while (stack.Count > 0)
            {
                var t = stack.Pop();
                if (t.destroyed || (activeOnly && !t.gameObject.activeSelf)) continue;
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
            }
        }

        // GameObject.Find: a name, or a path of names ("a/b/c"; a leading '/' ties it to a root). Active objects only.
        internal static GameObject FindActive(string name)
        {
            bool rooted = name.StartsWith("/");
            var parts = name.Trim('/').Split('/');
            foreach (var go in SceneObjects(true))
            {
                var t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
                if (i < 0 && (!rooted || t == null)) return go;
            }
            return null;
        }

        // ---- destroying ----
        internal static void QueueDestroy(Object obj, float t) => doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + t));

        static void RunDestroys()
        {
            if (doomed.Count == 0) return;
            var due = new List<Object>();
            doomed.RemoveAll(p => { if (p.Value > Time.time) return false; due.Add(p.Key); return true; });
            foreach (var o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsDead(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActiveChanged(go, false, true);
                DestroyTree(go);
                var t = go.transform;
                if (t.parentRef != null) t.parentRef.children.Remove(t); else roots.Remove(t);
            }
            else if (obj is Transform)
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component c)
            {
                if (c is Behaviour b) Disable(b);
                if (c.awoken && c is MonoBehaviour) Call(c, "OnDestroy");
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
            foreach (var c in go.components.ToArray())
                if (c.awoken && c is MonoBehaviour && !c.destroyed) Call(c, "OnDestroy");
            foreach (var c in go.components) c.destroyed = true;
            go.destroyed = true;
        }

        // ---- messages ----
        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

        static MethodInfo[] Methods(Type type, string name)
        {
            lock (methodCache)
            {
                if (methodCache.TryGetValue((type, name), out var found)) return found;
                var l = new List<MethodInfo>();
                for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var m in t.GetMethods(All))
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) l.Add(m);
                return methodCache[(type, name)] = l.ToArray();
            }
        }

        static MethodInfo Pick(Type type, string name, bool withArg)
        {
            var ms = Methods(type, name);
            foreach (var m in ms) if (m.GetParameters().Length == (withArg ? 1 : 0)) return m;
            return ms.Length > 0 ? ms[0] : null;
        }

        static object Run(object target, MethodInfo m, object value)
        {
            try
            {
                var ps = m.GetParameters();
                object[] args = null;
                if (ps.Length == 1)
                    args = new[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        // The engine's own messages (Awake, Start, Update, ...): a method of that name without parameters.
        static void Call(Component c, string name)
        {
            foreach (var m in Methods(c.GetType(), name))
            {
                if (m.GetParameters().Length != 0) continue;
                // Any engine message that returns IEnumerator is run as a coroutine here, Awake
                // included; Unity does this for Start but not for Awake.
                if (Run(c, m, null) is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e);
                return;
            }
        }

        // SendMessage to one object: every MonoBehaviour on it with a method of that name. True if any had one.
        internal static bool Deliver(GameObject go, string name, object value)
        {
            bool any = false;
            foreach (var c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = Pick(c.GetType(), name, value != null);
                if (m == null) continue;
                any = true;
                Run(c, m, value);
            }
            return any;
        }

        internal static object CallByName(MonoBehaviour mb, string name, object value, bool coroutine)
        {
            var m = Pick(mb.GetType(), name, value != null);
            if (m == null)
            {
                Debug.LogError(coroutine ? "Coroutine '" + name + "' couldn't be started!" : "Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return null;
            }
            return Run(mb, m, value);
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) =>
            invokes.Add(new InvokeCall { owner = mb, method = name, at = Time.time + time, repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (var i in invokes) if (i.owner == mb && (name == null || i.method == name)) i.gone = true;
            invokes.RemoveAll(i => i.gone);
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name) =>
            invokes.Exists(i => i.owner == mb && !i.gone && i.method == name);

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (i.gone) continue;
                if (i.owner.destroyed) { i.gone = true; continue; }
                if (Time.time < i.at) continue;
                if (i.repeat >= 0f) i.at += i.repeat; else i.gone = true;
                CallByName(i.owner, i.method, null, false);
            }
            invokes.RemoveAll(i => i.gone);
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator body)
        {
            if (body == null) return null;
            if (mb.destroyed || !mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, body = body };
            routines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopRoutines(MonoBehaviour mb, Predicate<Coroutine> which)
        {
            foreach (var r in routines) if (r.owner == mb && which(r)) r.done = true;
        }

        static void Step(Coroutine c)
        {
            if (c.done) return;
            c.waitFor = null; c.endOfFrame = false; c.wakeAt = 0f;
            bool more;
            try { more = c.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (c.done) return;
            if (!more) { Finish(c); return; }
            c.frame = Time.frameCount;
            // Any other yielded value, null included, resumes one frame later; Unity instead waits
            // for the next fixed step on WaitForFixedUpdate and for completion on an
            // AsyncOperation.
            switch (c.body.Current)
            {
                case WaitForSeconds w: c.wakeAt = Time.time + w.seconds; break;
                case WaitForEndOfFrame _: c.endOfFrame = true; break;
                case Coroutine child when !child.done: c.waitFor = child; child.waiter = c; break;
                case IEnumerator e:
                    var sub = StartRoutine(c.owner, e);
                    if (sub != null && !sub.done) { c.waitFor = sub; sub.waiter = c; }
                    break;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            var w = c.waiter;
            if (w != null && !w.done && w.waitFor == c && !w.owner.destroyed) Step(w);
        }

        static void RunRoutines()
        {
            foreach (var r in routines.ToArray())
            {
                if (r.done) continue;
                if (r.owner.destroyed) { r.done = true; continue; }
                if (r.endOfFrame || r.waitFor != null || r.frame >= Time.frameCount || Time.time < r.wakeAt) continue;
                Step(r);
            }
            routines.RemoveAll(r => r.done);
        }
    }
}
