// Stand-in for Unity's UnityEngine.Object and UnityEngine.GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objName = "";
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }
        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsDead(this);
        public override int GetHashCode() => base.GetHashCode();

        // A component made with `new` (not added to an object) counts as null, as in Unity.
        internal static bool IsDead(Object o) => ReferenceEquals(o, null) || o.destroyed || (o is Component c && ReferenceEquals(c.go, null));
        public static bool operator ==(Object a, Object b)
        {
            if (ReferenceEquals(a, b)) return true;
            bool da = IsDead(a), db = IsDead(b);
            return da && db;
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsDead(o);

        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) { if (!IsDead(obj)) EngineHost.QueueDestroy(obj, t); }
        public static void DestroyObject(Object obj) => Destroy(obj, 0f);
        public static void DestroyObject(Object obj, float t) => Destroy(obj, t);
        public static void DestroyImmediate(Object obj) { if (!IsDead(obj)) EngineHost.DestroyNow(obj); }
        /// <summary>
        /// allowDestroyingAssets is ignored in this stub, while Unity refuses to destroy an asset
        /// unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => DestroyImmediate(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original)
        {
            Transform t = (original as GameObject)?.transform ?? (original as Component)?.transform;
            return EngineHost.Clone(original, t != null ? t.position : Vector3.zero, t != null ? t.rotation : Quaternion.identity);
        }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => EngineHost.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static Object FindObjectOfType(Type type)
        {
            foreach (var c in EngineHost.SceneComponents(true)) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelfFlag = true, keepOnLoad;
        // placeholder: stands for an object of a missing scene or prefab; asset: a prefab (not in the scene).
        internal bool isPlaceholder, isAsset;
        /// <summary>
        /// Any value is kept here, while Unity reports an error for a layer outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted in this stub, while Unity throws when a tag not defined in the
        /// project is set.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, new Type[0]) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = Array.IndexOf(components, typeof(RectTransform)) >= 0;
            EngineHost.Attach(this, rect ? new RectTransform() : new Transform());
            EngineHost.AddRoot(tr);
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool placeholder, bool asset, Transform parent)
        {
            this.name = name;
            isPlaceholder = placeholder;
            isAsset = asset;
            EngineHost.Attach(this, placeholder ? new RectTransform() : new Transform());
            if (parent != null) tr.SetParent(parent, false); else if (!asset) EngineHost.AddRoot(tr);
        }

        public Transform transform => tr;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfFlag;
        public bool activeInHierarchy => activeSelfFlag && (tr.parent == null || tr.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public void SetActive(bool value)
        {
            if (activeSelfFlag == value) return;
            bool was = activeInHierarchy;
            activeSelfFlag = value;
            if (was != activeInHierarchy) EngineHost.ActiveChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => EngineHost.AddComponent(this, type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            // A placeholder gains a missing component when asked for it, where Unity would return
            // null; GetComponentInChildren does the same below.
            return isPlaceholder ? EngineHost.AddMissing(this, type) : null;
        }
        public Component GetComponent(string type)
        {
            foreach (var c in components) if (c.GetType().Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() => Array.ConvertAll(GetComponents(typeof(T)), c => (T)(object)c);
        public Component[] GetComponents(Type type) => Collect(type, false, true, false).ToArray();
        public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T), false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var l = Collect(type, true, includeInactive, true);
            if (l.Count > 0) return l[0];
            return isPlaceholder ? EngineHost.AddMissing(this, type) : null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Collect(typeof(T), true, includeInactive, false).ConvertAll(c => (T)(object)c).ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => Collect(type, true, includeInactive, false).ToArray();

        List<Component> Collect(Type type, bool children, bool includeInactive, bool firstOnly)
        {
            var l = new List<Component>();
            CollectInto(l, type, children, includeInactive, firstOnly);
            return l;
        }
        void CollectInto(List<Component> l, Type type, bool children, bool includeInactive, bool firstOnly)
        {
            if (children && !includeInactive && !activeInHierarchy) return;
            foreach (var c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) { l.Add(c); if (firstOnly) return; }
            if (!children) return;
            foreach (var ch in tr.children.ToArray())
            {
                ch.gameObject.CollectInto(l, type, true, includeInactive, firstOnly);
                if (firstOnly && l.Count > 0) return;
            }
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!EngineHost.Deliver(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, object value) => SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessageUpwards(string methodName, SendMessageOptions options) => SendMessageUpwards(methodName, null, options);
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
        {
            bool any = false;
            for (var t = tr; t != null; t = t.parent) any |= EngineHost.Deliver(t.gameObject, methodName, value);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Broadcast(methodName, value, true) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName, object value, bool top)
        {
            if (!top && !activeInHierarchy) return false;
            bool any = EngineHost.Deliver(this, methodName, value);
            foreach (var ch in tr.children.ToArray()) any |= ch.gameObject.Broadcast(methodName, value, false);
            return any;
        }

        public static GameObject Find(string name) => EngineHost.FindActive(name);
    }
}
