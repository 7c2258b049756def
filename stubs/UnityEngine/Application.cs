// Stand-in for UnityEngine's Application and the enums it reports (engine not available here).
using System;
using System.IO;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17, WSAPlayerX86 = 18, WSAPlayerX64 = 19, WSAPlayerARM = 20,
        PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32, Lumin = 33, Stadia = 34
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage
    {
        Afrikaans = 0, Arabic = 1, Basque = 2, Belarusian = 3, Bulgarian = 4, Catalan = 5, Chinese = 6, Czech = 7,
        Danish = 8, Dutch = 9, English = 10, Estonian = 11, Faroese = 12, Finnish = 13, French = 14, German = 15,
        Greek = 16, Hebrew = 17, Hugarian = 18, Icelandic = 19, Indonesian = 20, Italian = 21, Japanese = 22,
        Korean = 23, Latvian = 24, Lithuanian = 25, Norwegian = 26, Polish = 27, Portuguese = 28, Romanian = 29,
        Russian = 30, SerboCroatian = 31, Slovak = 32, Slovenian = 33, Spanish = 34, Swedish = 35, Thai = 36,
        Turkish = 37, Ukrainian = 38, Vietnamese = 39, ChineseSimplified = 40, ChineseTraditional = 41,
        Unknown = 42, Hungarian = 18
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string s_persistentDataPath;

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;
        public static event Action quitting;

        /// <summary>
        /// Fixed to false here, and platform below is fixed to Android; Unity reports where the
        /// code is actually running.
        /// </summary>
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static SystemLanguage systemLanguage => Engine.SystemLanguage;
        /// <summary>
        /// Always reachable over the local network here, whereas Unity reports the device's current
        /// connection.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string identifier => "com.example.game";
        public static int targetFrameRate { get; set; } = -1;
        public static string dataPath => Path.Combine(Resources.RepoRoot, "Assets");
        public static string persistentDataPath
        {
            get
            {
                if (s_persistentDataPath == null) s_persistentDataPath = Path.Combine(Path.GetTempPath(), "unity-stand-in-data");
                Directory.CreateDirectory(s_persistentDataPath);
                return s_persistentDataPath;
            }
        }

        /// <summary>
        /// Only logs the address, whereas Unity opens it in the system's browser or handling app.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL: " + url);

        internal static void Raise(string condition, string stackTrace, LogType type)
        {
            var a = logMessageReceived;
            var b = logMessageReceivedThreaded;
            if (a != null) Engine.Guard(() => a(condition, stackTrace, type));
            if (b != null) Engine.Guard(() => b(condition, stackTrace, type));
        }

        internal static void ResetState()
        {
            logMessageReceived = null;
            logMessageReceivedThreaded = null;
            quitting = null;
            targetFrameRate = -1;
        }
    }
}
