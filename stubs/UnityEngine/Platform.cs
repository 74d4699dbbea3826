// Stand-in for Unity's UnityEngine.Application, Screen, Cursor, Debug and Resources.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17,
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// A fixed value here, where Unity returns the application identifier from the player
        /// settings.
        /// </summary>
        public static string identifier => "com.game.sniper";

        /// <summary>
        /// This only raises a flag for the host, where Unity closes the running player.
        /// </summary>
        public static void Quit() => Engine.QuitRequested = true;
        public static void OpenURL(string url) => Engine.OpenedUrls.Add(url);
    }

    public static class Screen
    {
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        public static bool lockCursor { get; set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log.WriteLine(message ?? "Null");
        public static void LogWarning(object message) => Engine.Log.WriteLine("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Engine.Log.WriteLine("Error: " + (message ?? "Null"));
        public static void LogException(Exception e) => Engine.Log.WriteLine("Exception: " + e);
    }

    public static class Resources
    {
        /// <summary>The file Resources/path.* beside the program, as an object of the asked type; else null.</summary>
        public static Object Load(string path, Type type)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir, stem + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != stem) continue;
                if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract || typeof(Component).IsAssignableFrom(type)) return null;
                var o = (Object)Activator.CreateInstance(type, true);
                o.name = stem;
                return o;
            }
            return null;
        }
    }
}
