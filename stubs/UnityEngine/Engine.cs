// Stand-in for the Unity player's internals: object registry, activation (Awake/OnEnable/OnDisable), frame loop, destroys and scene loads.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal sealed class SceneData
    {
        internal int buildIndex;
        internal string name;
        internal bool loaded;
        internal readonly int handle = ++lastHandle;
        static int lastHandle;
        internal SceneData(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
    }

    internal static class Engine
    {
        sealed class PendingDestroy { internal Object obj; internal float due; }
        sealed class PendingLoad { internal int buildIndex; internal string name; internal LoadSceneMode mode; internal AsyncOperation op; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
        static readonly List<PendingLoad> loads = new List<PendingLoad>();
        internal static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> registered = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static SceneData ddolScene = new SceneData(-1, "DontDestroyOnLoad") { loaded = true };
        internal static SceneData activeScene;
        internal static SceneData loadingScene;
        internal static float levelLoadTime;

        static Engine() { ResetScenes(); }

        internal static void ResetScenes()
        {
            scenes.Clear();
            activeScene = new SceneData(-1, "") { loaded = true };
            scenes.Add(activeScene);
            ddolScene = new SceneData(-1, "DontDestroyOnLoad") { loaded = true };
            loadingScene = null;
        }

        internal static void RegisterNew(GameObject go)
        {
            objects.Add(go);
            go.sceneData = loadingScene ?? activeScene;
        }

        internal static List<GameObject> LiveRoots()
        {
            var roots = new List<GameObject>();
            foreach (GameObject go in objects)
                if (!go.isDestroyed && go.transform.parentTransform == null && go.sceneData != null && go.sceneData.loaded) roots.Add(go);
            return roots;
        }

        // Brings every MonoBehaviour under go in line with its object's state: Awake and OnEnable when live and active,
        // OnDisable when not; coroutines stop on objects that are no longer active.
        internal static void Refresh(GameObject go)
        {
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                GameObject g = t.gameObject;
                if (g.isDestroyed) continue;
                foreach (Component c in g.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.isDestroyed || mb.gameObject != g || mb.inAwake) continue;
                    if (g.liveAndActive && !mb.awoken)
                    {
                        mb.awoken = true;
                        mb.inAwake = true;
                        try { Messages.Call(mb, "Awake"); }
                        finally { mb.inAwake = false; }
                    }
                    bool should = g.liveAndActive && mb.enabled && !mb.isDestroyed;
                    if (should && !mb.onEnableCalled)
                    {
                        mb.onEnableCalled = true;
                        Messages.Call(mb, "OnEnable");
                    }
                    else if (!should && mb.onEnableCalled)
                    {
                        mb.onEnableCalled = false;
                        Messages.Call(mb, "OnDisable");
                    }
                }
                if (!g.activeInHierarchy) Coroutines.StopFor(g);
            }
        }

        internal static void Reparented(GameObject go, SceneData oldScene)
        {
            if (go.transform.parentTransform == null) go.sceneData = oldScene ?? loadingScene ?? activeScene;
            Refresh(go);
        }

        internal static List<MonoBehaviour> Running(Func<MonoBehaviour, bool> pick)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject root in LiveRoots())
                foreach (Transform t in root.transform.SelfAndDescendants())
                {
                    if (!t.gameObject.activeInHierarchy) continue;
                    foreach (Component c in t.gameObject.components)
                        if (c is MonoBehaviour mb && !mb.isDestroyed && mb.enabled && pick(mb)) list.Add(mb);
                }
            return list;
        }

        static bool IsRunning(MonoBehaviour mb) { return !mb.isDestroyed && mb.enabled && mb.gameObject.liveAndActive; }

        internal static void Frame()
        {
            Input.BeginFrame();
            foreach (AsyncOperation op in pendingOps.ToArray()) { pendingOps.Remove(op); op.Complete(); }
            foreach (PendingLoad load in loads.ToArray()) { loads.Remove(load); Load(load.buildIndex, load.name, load.mode, load.op); }

            for (int pass = 0; pass < 100; pass++)
            {
                List<MonoBehaviour> toStart = Running(mb => !mb.started);
                if (toStart.Count == 0) break;
                foreach (MonoBehaviour mb in toStart)
                    if (!mb.started && IsRunning(mb)) { mb.started = true; if (Messages.Call(mb, "Start") is System.Collections.IEnumerator e) mb.StartCoroutine(e); }
            }
            foreach (MonoBehaviour mb in Running(mb => mb.started))
                if (IsRunning(mb)) Messages.Call(mb, "Update");
            Coroutines.RunPhase(false);
            foreach (MonoBehaviour mb in Running(mb => mb.started))
                if (IsRunning(mb)) Messages.Call(mb, "LateUpdate");
            Coroutines.RunPhase(true);

            foreach (PendingDestroy d in destroys.ToArray())
                if (d.due <= Time.time + 1e-6f) { destroys.Remove(d); if (!Object.IsNull(d.obj)) DestroyNow(d.obj); }
            Time.Advance();
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            obj.destroyPending = true;
            destroys.Add(new PendingDestroy { obj = obj, due = Time.time + Math.Max(0f, delay) });
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                var tree = new List<Transform>(go.transform.SelfAndDescendants());
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.components.ToArray())
                        if (c is MonoBehaviour mb && mb.onEnableCalled) { mb.onEnableCalled = false; Messages.Call(mb, "OnDisable"); }
                foreach (Transform t in tree)
                    foreach (Component c in t.gameObject.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.isDestroyed) Messages.Call(mb, "OnDestroy");
                Transform p = go.transform.parentTransform;
                if (p != null) { p.children.Remove(go.transform); go.transform.parentTransform = null; }
                foreach (Transform t in tree)
                {
                    Coroutines.StopFor(t.gameObject);
                    foreach (Component c in t.gameObject.components) c.isDestroyed = true;
                    t.gameObject.isDestroyed = true;
                    objects.Remove(t.gameObject);
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            }
            else if (obj is Component comp)
            {
                if (comp is MonoBehaviour mb)
                {
                    if (mb.onEnableCalled) { mb.onEnableCalled = false; Messages.Call(mb, "OnDisable"); }
                    if (mb.awoken) Messages.Call(mb, "OnDestroy");
                    Coroutines.Stop(mb, c => true);
                }
                if (comp.gameObject != null) comp.gameObject.components.Remove(comp);
                comp.isDestroyed = true;
            }
            else obj.isDestroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (Object.IsNull(go)) return;
            // Unity warns that DontDestroyOnLoad only works for root GameObjects or components on
            // them and leaves a child object where it is; this stub moves the child's whole root
            // into the DontDestroyOnLoad scene instead.
            GameObject root = go.transform.root.gameObject;
            if (root.isAssetRoot) return;
            bool wasLive = root.isLive;
            root.sceneData = ddolScene;
            if (!wasLive) Refresh(root);
        }

        internal static void QueueLoad(int buildIndex, string name, LoadSceneMode mode, AsyncOperation op)
        {
            loads.Add(new PendingLoad { buildIndex = buildIndex, name = name, mode = mode, op = op });
        }

        internal static void Load(int buildIndex, string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (name != null)
                foreach (KeyValuePair<int, KeyValuePair<string, Action>> r in registered)
                    if (r.Value.Key == name) buildIndex = r.Key;
            if (!registered.TryGetValue(buildIndex, out KeyValuePair<string, Action> entry))
            {
                // Unity's message goes on to mention AssetBundles and how to add the scene to the
                // build settings; this stub logs only the first part.
                Debug.LogError("Scene '" + (name ?? buildIndex.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in objects.ToArray())
                    if (!go.isDestroyed && go.transform.parentTransform == null && go.sceneData != ddolScene) DestroyNow(go);
                scenes.Clear();
            }
            var scene = new SceneData(buildIndex, entry.Key);
            scenes.Add(scene);
            SceneData outer = loadingScene;
            loadingScene = scene;
            try { if (entry.Value != null) entry.Value(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { loadingScene = outer; }
            scene.loaded = true;
            if (mode == LoadSceneMode.Single || activeScene == null) activeScene = scene;
            levelLoadTime = Time.time;
            foreach (GameObject go in objects.ToArray())
                if (go.sceneData == scene && go.transform.parentTransform == null && !go.isDestroyed) Refresh(go);
            if (op != null) op.Complete();
        }

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.isDestroyed && go.transform.parentTransform == null) DestroyNow(go);
            objects.Clear();
            destroys.Clear();
            loads.Clear();
            pendingOps.Clear();
            registered.Clear();
            Coroutines.Clear();
            ResetScenes();
            levelLoadTime = 0f;
        }
    }
}
