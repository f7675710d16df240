// Stand-in for Unity's UnityEngine.Resources: the project's assets are not here, so each load gives a blank placeholder;
// a TextAsset reads Resources/NAME.txt beside the program when there is one.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone => true;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Clear() => loaded.Clear();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        /// <summary>
        /// A missing path still gives a new placeholder, unlike Unity, which returns null.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            if (loaded.TryGetValue(key, out var found) && !Object.IsDead(found)) return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Object made;
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) made = Prefab(path, name);
            else if (typeof(Component).IsAssignableFrom(systemTypeInstance)) made = Prefab(path, name).GetComponent(systemTypeInstance);
            else made = EngineHost.NewAsset(systemTypeInstance, name);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (made is TextAsset t && File.Exists(file)) t.content = File.ReadAllText(file);
            if (made != null) loaded[key] = made;
            return made;
        }

        static GameObject Prefab(string path, string name)
        {
            string key = path + "|" + typeof(GameObject).FullName;
            if (loaded.TryGetValue(key, out var found) && !Object.IsDead(found)) return (GameObject)found;
            var go = new GameObject(name, true, true, null);
            loaded[key] = go;
            return go;
        }

        /// <summary>
        /// Nothing is freed and the cache stays full, unlike Unity, which unloads assets no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
