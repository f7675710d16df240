// Stand-in for Unity's object copying (Instantiate) and for the scene data a missing scene or prefab would give (placeholders).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // ---- Instantiate ----
        // The copy is a root object placed at pos/rot in the world.
        internal static Object Clone(Object original, Vector3 pos, Quaternion rot)
        {
            if (Object.IsDead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, original.GetType(), new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            var dst = CopyTree(src, map, made);
            dst.name = src.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, pair.Value, sc.GetType(), map);
            AddRoot(dst.transform);
            dst.transform.localPosition = pos;
            dst.transform.localRotation = rot;
            foreach (var go in made)
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && go.activeInHierarchy) Wake(c);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made)
        {
            var go = new GameObject(src.name, false, true, null) { isAsset = false, isPlaceholder = src.isPlaceholder, layer = src.layer, tag = src.tag };
            go.activeSelfFlag = src.activeSelfFlag;
            made.Add(go);
            var st = src.transform;
            if (st is RectTransform sr)
            {
                if (!(go.tr is RectTransform)) SwapToRect(go);
                var rt = (RectTransform)go.tr;
                rt.anchorMin = sr.anchorMin; rt.anchorMax = sr.anchorMax; rt.pivot = sr.pivot; rt.sizeDelta = sr.sizeDelta;
            }
            var t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[src] = go; map[st] = t;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.components.Add(nc);
                if (nc is Behaviour nb) nb.enabledFlag = ((Behaviour)c).enabledFlag;
                if (nc is MonoBehaviour mb) behaviours.Add(mb);
                map[c] = nc;
            }
            foreach (var ch in st.children)
            {
                if (ch.destroyed) continue;
                var cgo = CopyTree(ch.gameObject, map, made);
                cgo.tr.parentRef = t;
                t.children.Add(cgo.tr);
            }
            return go;
        }

        // Copies what Unity would serialize; for the stand-ins' own types every field of a copyable kind.
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool own = t.Assembly == engineAsm;
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsNotSerialized) continue;
                    if (!own && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    if (!Copyable(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static bool Copyable(Type t)
        {
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            return t.IsClass && t.IsSerializable && t.Assembly != typeof(object).Assembly && t.GetConstructor(System.Type.EmptyTypes) != null;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case string _: return v;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) nl.Add(CopyValue(x, map));
                    return nl;
            }
            var vt = v.GetType();
            if (vt.IsValueType) return v;
            var copy = Activator.CreateInstance(vt);
            CopyFields(v, copy, vt, map);
            return copy;
        }

        // ---- placeholders for null serialized fields of the project's components ----
        static void Fill(Component c)
        {
            // Null strings become "" and null lists become empty lists, close to what Unity's
            // serializer gives. Unity leaves an unassigned object reference null, but here a dead
            // scene reference is set to an existing non-placeholder scene component of a project
            // type, or else to a new placeholder under the owner. Null entries of asset-typed
            // arrays get new assets, and a missing asset array is created with one such entry.
            for (var t = c.GetType(); t != null && t.Assembly != engineAsm; t = t.BaseType)
                foreach (var f in t.GetFields(All))
                {
                    if (f.IsStatic || f.IsLiteral || f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                    Type ft = f.FieldType;
                    object v = f.GetValue(c);
                    if (ft == typeof(string)) { if (v == null) f.SetValue(c, ""); }
                    else if (IsSceneRef(ft)) { if (Object.IsDead(v as Object)) f.SetValue(c, MakeRef(c, ft, f.Name)); }
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && !typeof(Delegate).IsAssignableFrom(ft.GetElementType()))
                    {
                        var et = ft.GetElementType();
                        var arr = (Array)v;
                        if (arr == null) f.SetValue(c, arr = Array.CreateInstance(et, IsAsset(et) ? 1 : 0));
                        for (int i = 0; i < arr.Length; i++)
                        {
                            if (arr.GetValue(i) != null) continue;
                            string n = arr.Length == 1 ? f.Name : f.Name + i;
                            if (IsSceneRef(et)) arr.SetValue(MakeRef(c, et, n), i);
                            else if (IsAsset(et)) arr.SetValue(NewAsset(et, n), i);
                        }
                    }
                    else if (v == null && ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static bool IsSceneRef(Type t) => t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
        static bool IsAsset(Type t) => typeof(Object).IsAssignableFrom(t) && !IsSceneRef(t) && t != typeof(Object);

        static Object MakeRef(Component owner, Type type, string name)
        {
            if (type != typeof(GameObject) && type.Assembly != engineAsm)
                foreach (var c in SceneComponents(false)) if (type.IsInstanceOfType(c) && !c.gameObject.isPlaceholder) return c;
            if (type.IsAbstract || type.IsInterface) return null;
            var t = NewPlaceholder(name, owner.transform);
            if (type == typeof(GameObject)) return t.gameObject;
            if (typeof(Transform).IsAssignableFrom(type)) return t;
            return t.gameObject.AddComponent(type);
        }

        internal static Object NewAsset(Type type, string name)
        {
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null) == null) return null;
            var a = (Object)Activator.CreateInstance(type, true);
            a.name = name;
            return a;
        }
    }
}
