// Stand-in for Unity's UnityEngine.Time, Debug, Screen, Input, Application, SceneManagement.SceneManager, Physics and the engine's enums and attributes.
using System;
using System.Diagnostics;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double last;
        internal static double Now => clock.Elapsed.TotalSeconds;
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)Now;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        internal static void NextFrame()
        {
            double now = Now;
            // As Unity does, one frame never counts more than a third of a second.
            deltaTime = frameCount == 0 ? 0f : (float)Math.Min(now - last, 1.0 / 3.0);
            last = now;
            frameCount++;
            time += deltaTime;
        }
        internal static void Restart() { frameCount = 0; time = deltaTime = 0f; }
    }

    public static class Debug
    {
        static string Text(object m) => m == null ? "Null" : m.ToString();
        public static void Log(object message) => Console.WriteLine(Text(message));
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + Text(message));
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + Text(message));
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
        public static void LogException(Exception e, Object context) => LogException(e);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes that do not follow any window, unlike Unity, which reports the real screen
        /// or window.
        /// </summary>
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
    }

    public static class Input
    {
        // Set by the host's input (EngineHost.Click) while a click is delivered.
        public static Vector3 mousePosition { get; internal set; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                // The folder comes from BLACKJACK_DATA, or is userdata under the working
                // directory, and is made on each read; Unity instead uses a per-platform folder
                // named from the company and product.
                string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("BLACKJACK_DATA") ?? "userdata");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }
        public static string dataPath => Path.Combine(persistentDataPath, "Data");
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static bool isPlaying => true;
        public static bool runInBackground { get; set; }
        public static string version => "1.0";
        public static string bundleIdentifier => "com.example.blackjack";
        /// <summary>
        /// Always answers a local network, unlike Unity, which reports the device's real
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void LoadLevel(string name) => EngineHost.RequestLoad(name);
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            var hits = new System.Collections.Generic.List<Collider>();
            foreach (var c in EngineHost.SceneComponents(true))
                if (c is Collider col && col.enabled && col.Reach(position) <= radius) hits.Add(col);
            return hits.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => EngineHost.RequestLoad(sceneName);
    }
}
