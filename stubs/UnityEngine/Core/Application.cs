// Stand-in for the Unity engine: Application. persistentDataPath is $UNITY_PERSISTENT_DATA_PATH, else ~/.welritra (see README).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17,
        WSAPlayerX86 = 18,
        WSAPlayerX64 = 19,
        WSAPlayerARM = 20,
        PS4 = 25,
        XboxOne = 27,
        tvOS = 31,
        Switch = 32,
        PS5 = 44
    }

    public static partial class Application
    {
        internal static bool s_Quit;
        static string s_PersistentDataPath;

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace, type);

        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    s_PersistentDataPath = !string.IsNullOrEmpty(env)
                        ? env
                        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".welritra");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
        }

        // No player folder is here: the data folder is a folder under the persistent data path, so that all writes stay there.
        public static string dataPath
        {
            get
            {
                string path = Path.Combine(persistentDataPath, "Data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string absoluteURL => "";

        public static bool isEditor => false;
        public static bool isPlaying => true;
        /// <summary>
        /// This is always true here. Unity reports whether the player window has focus.
        /// </summary>
        public static bool isFocused => true;
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform => OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static string version => "1.0.0";
        public static string productName => "WELRITRA";

        /// <summary>
        /// This body is empty, so no browser or handler opens the URL.
        /// </summary>
        public static void OpenURL(string url)
        {
        }

        public static void Quit() => Quit(0);

        /// <summary>
        /// exitCode is not used here. Unity's player exits with it.
        /// </summary>
        public static void Quit(int exitCode)
        {
            if (s_Quit) return;
            s_Quit = true;
            EngineLoop.CallOnAll(m => m.OnApplicationQuit, null);
            quitting?.Invoke();
        }
    }

    public static partial class SystemInfo
    {
        /// <summary>
        /// The same fixed value is returned on every machine. Unity gives one per device.
        /// </summary>
        public static string deviceUniqueIdentifier => "00000000000000000000000000000000";
    }
}
