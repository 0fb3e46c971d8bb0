// Host side of the Unity engine stand-in: what the Unity player does
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static float frameStep = 1f / 30f;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "MisaTix-persistent");
        public static bool quitRequested;
        public static Action<string> log = line => Console.Error.WriteLine(line);

        public static void RegisterScene(int buildIndex, string name, Action builder)
        {
            Engine.registered[buildIndex] = new KeyValuePair<string, Action>(name, builder);
        }

        public static void LoadScene(int buildIndex) { Engine.Load(buildIndex, null, SceneManagement.LoadSceneMode.Single, null); }

        public static void Frame() { Engine.Frame(); }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }

        public static List<GameObject> GetRootGameObjects() { return Engine.LiveRoots(); }

        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, false) { isAssetRoot = true };
        }

        public static void Reset()
        {
            Engine.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.ForgetCache();
            quitRequested = false;
        }

        public static void SetKeyDown(KeyCode key) { Input.pendingKeys.Add(key); }
        public static void SetTouches(params Touch[] touches) { Input.touchList = touches ?? new Touch[0]; }
        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }
    }
}
