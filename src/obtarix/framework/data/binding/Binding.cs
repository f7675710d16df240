using System.Collections;
using obtarix.framework.utils;

namespace obtarix.framework.data.binding
{
    /// <summary>
    /// Ties keys of a DependencyObject to members (mostly set-only properties) of a target:
    /// map is source key -> target member name. bind copies the values the source holds at once;
    /// in ONE_WAY mode each later SET of a mapped key is pushed too. Binding the same source and
    /// target again replaces the earlier binding, and a target that has been destroyed (a Unity
    /// object that compares equal to null) is dropped on the next push.
    /// </summary>
    public static class Binding
    {
        public static void bind(DependencyObject source, object target, Hashtable map, BindingMode mode = BindingMode.ONE_WAY)
        {
            BindingRelationship rel = new BindingRelationship();
            rel.source = source;
            rel.target = target;
            rel.map = map;
            rel.mode = mode;

            source.bindings.RemoveAll(b => b.target == target);
            if (mode == BindingMode.ONE_WAY)
            {
                source.bindings.Add(rel);
            }
            foreach (DictionaryEntry entry in map)
            {
                object value = source.GET((string)entry.Key);
                if (value != null)
                {
                    ObjectUtils.setMember(target, (string)entry.Value, value);
                }
            }
        }

        internal static void push(DependencyObject source, string key, object value)
        {
            source.bindings.RemoveAll(b => b.target is UnityEngine.Object && (UnityEngine.Object)b.target == null);
            foreach (BindingRelationship rel in source.bindings.ToArray())
            {
                if (rel.map.ContainsKey(key))
                {
                    ObjectUtils.setMember(rel.target, (string)rel.map[key], value);
                }
            }
        }
    }
}
