// Stand-in for the Unity engine's Time, Debug and Application: the clock the host advances, the log
// on standard output, and the persistent-data folder a setting chooses.
using System;
using System.IO;

namespace UnityEngine {
    public static class Time {
        public static int frameCount { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void BeginFrame(float dt) {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset() {
            frameCount = 0;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
            timeScale = 1f;
        }
    }

    public static class Debug {
        /// <summary>A development build (a host setting; false for the start).</summary>
        public static bool isDebugBuild;

        public static void Log(object message) {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message) {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message) {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum RuntimePlatform {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        LinuxPlayer = 13
    }

    public static class Application {
        private static string _persistentDataPath;

        /// <summary>The setting GAME_PERSISTENT_DATA_PATH chooses the folder; by default it lies
        /// beside the program. Tests set a temporary one.</summary>
        public static string persistentDataPath {
            get {
                if (_persistentDataPath == null) {
                    _persistentDataPath = Environment.GetEnvironmentVariable("GAME_PERSISTENT_DATA_PATH")
                        ?? Path.Combine(AppContext.BaseDirectory, "PersistentData");
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        public static RuntimePlatform platform {
            get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>The last address the game asked to open; the stand-in opens nothing.</summary>
        public static string LastOpenedURL { get; private set; }

        public static void OpenURL(string url) {
            LastOpenedURL = url;
            Debug.Log("OpenURL " + url);
        }
    }
}
