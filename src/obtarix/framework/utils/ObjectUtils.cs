using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace obtarix.framework.utils
{
    /// <summary>
    /// Copies parsed JSON (Hashtable) values into typed objects by member name. A map is
    /// source key -> destination member name; values are converted to the member's type
    /// (numbers to text, text to numbers and so on).
    /// </summary>
    public static class ObjectUtils
    {
        private const BindingFlags MEMBERS = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// The identity map of the object's public settable properties and public fields.
        /// </summary>
        public static Hashtable getMapList(this object obj)
        {
            Hashtable map = new Hashtable();
            Type type = obj.GetType();
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.CanWrite && p.GetIndexParameters().Length == 0)
                {
                    map[p.Name] = p.Name;
                }
            }
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!f.IsInitOnly)
                {
                    map[f.Name] = f.Name;
                }
            }
            return map;
        }

        /// <summary>
        /// For each map entry whose key src holds, sets the destination member. With ignoreNull a
        /// null source value leaves the member as it is.
        /// </summary>
        public static void copyValues(object src, object dst, Hashtable map, bool ignoreNull = true)
        {
            IDictionary dict = src as IDictionary;
            foreach (DictionaryEntry entry in map)
            {
                string key = (string)entry.Key;
                object value;
                if (dict != null)
                {
                    if (!dict.Contains(key))
                    {
                        continue;
                    }
                    value = dict[key];
                }
                else
                {
                    PropertyInfo p = src.GetType().GetProperty(key, BindingFlags.Public | BindingFlags.Instance);
                    if (p == null || !p.CanRead)
                    {
                        continue;
                    }
                    value = p.GetValue(src);
                }
                if (value == null && ignoreNull)
                {
                    continue;
                }
                setMember(dst, (string)entry.Value, value);
            }
        }

        /// <summary>
        /// Replaces every item of the list by a new itemType filled from it through copyValues,
        /// and returns the same list.
        /// </summary>
        public static ArrayList replaceArrayItems(this ArrayList list, Type itemType, Hashtable map)
        {
            for (int i = 0; i < list.Count; i++)
            {
                object item = Activator.CreateInstance(itemType);
                copyValues(list[i], item, map);
                list[i] = item;
            }
            return list;
        }

        /// <summary>
        /// Sets a property or field by name, converting the value to its type. A member that is
        /// missing is logged and skipped; one whose value cannot be converted is left as it is.
        /// </summary>
        internal static void setMember(object target, string name, object value)
        {
            try
            {
                Type type = target.GetType();
                PropertyInfo p = type.GetProperty(name, MEMBERS);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(target, convert(value, p.PropertyType), BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
                FieldInfo f = type.GetField(name, MEMBERS);
                if (f != null)
                {
                    f.SetValue(target, convert(value, f.FieldType));
                    return;
                }
                UnityEngine.Debug.LogWarning("ObjectUtils: " + type.Name + " has no member " + name);
            }
            catch (Exception e)
            {
                if (!(e is InvalidCastException || e is FormatException || e is OverflowException))
                {
                    UnityEngine.Debug.LogError("ObjectUtils: setting " + name + " failed: " + e);
                }
            }
        }

        private static object convert(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
            {
                return value;
            }
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
