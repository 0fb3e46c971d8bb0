// Stand-in for UnityEngine.Application: paths, platform and the quit/URL/level-load requests the host sees.
using System;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;

        public static string persistentDataPath
        {
            get
            {
                string p = EngineHost.persistentDataPath;
                Directory.CreateDirectory(p);
                return p;
            }
        }
        public static string temporaryCachePath { get { return Path.GetTempPath(); } }
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static bool isFocused { get { return true; } }
        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }
        public static string version
        {
            get
            {
                Version v = (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Version;
                return v == null ? "0.0" : v.Major + "." + v.Minor;
            }
        }
        public static string productName { get { return (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Name; } }
        public static string unityVersion { get { return "stand-in"; } }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        public static void Quit() { EngineHost.quitRequested = true; }
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        [Obsolete] public static int loadedLevel { get { return SceneManager.GetActiveScene().buildIndex; } }
        [Obsolete] public static string loadedLevelName { get { return SceneManager.GetActiveScene().name; } }
        [Obsolete] public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        [Obsolete] public static void LoadLevel(int index) { SceneManager.LoadScene(index); }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler != null) handler(condition, stackTrace, type);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish,
        French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish,
        Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
        ChineseSimplified, ChineseTraditional, Unknown
    }
}
