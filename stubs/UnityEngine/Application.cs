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
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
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
                // The version string is the entry assembly's Major.Minor, or "0.0" without one,
                // rather than the version set in the player settings as in Unity.
                Version v = (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Version;
                return v == null ? "0.0" : v.Major + "." + v.Minor;
            }
        }

        public static void Quit() { EngineHost.quitRequested = true; }
        /// <summary>
        /// OpenURL only logs the URL here, while Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

        [Obsolete] public static void LoadLevel(string name) { SceneManager.LoadScene(name); }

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
}
