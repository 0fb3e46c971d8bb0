// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registered per build index.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }

        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
        public string name { get { return data == null ? null : data.name; } }
        public string path { get { return data == null ? "" : "Assets/Scenes/" + data.name + ".unity"; } }
        public bool isLoaded { get { return data != null && data.loaded; } }
        public int handle { get { return data == null ? 0 : data.handle; } }
        public bool IsValid() { return data != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Engine.LiveRoots()) if (go.sceneData == data) list.Add(go);
            return list.ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene s && s.data == data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static int sceneCount { get { return Engine.scenes.Count; } }
        public static int sceneCountInBuildSettings { get { return Engine.registered.Count; } }
        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }
        public static Scene GetSceneAt(int index) { return new Scene(Engine.scenes[index]); }
        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (SceneData s in Engine.scenes) if (s.buildIndex == buildIndex) return new Scene(s);
            return new Scene(null);
        }
        public static Scene GetSceneByName(string name)
        {
            foreach (SceneData s in Engine.scenes) if (s.name == name) return new Scene(s);
            return new Scene(null);
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { Engine.QueueLoad(sceneBuildIndex, null, mode, null); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.QueueLoad(-1, sceneName, mode, null); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Engine.QueueLoad(sceneBuildIndex, null, mode, op);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Engine.QueueLoad(-1, sceneName, mode, op);
            return op;
        }
    }
}
