// Stand-in for PoolManager: SpawnPool, hands out instances of prefabs and takes them back, reusing despawned ones.
// Instances get OnSpawned / OnDespawned messages; despawned ones are deactivated and kept under the pool.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        [Serializable]
        class Entry
        {
            public Transform prefab;
            public Transform instance;
            public bool spawned;
        }

        public string poolName = "";

        readonly List<Entry> mEntries = new List<Entry>();

        public Transform Spawn(Transform prefab)
        {
            return Spawn(prefab, transform);
        }

        /// <summary>An instance under parent, at the prefab's local position, rotation and scale.</summary>
        public Transform Spawn(Transform prefab, Transform parent)
        {
            Transform inst = Take(prefab, parent);
            inst.localPosition = prefab.localPosition;
            inst.localRotation = prefab.localRotation;
            inst.localScale = prefab.localScale;
            return Activate(inst);
        }

        /// <summary>An instance under parent, at a world position and rotation.</summary>
        public Transform Spawn(Transform prefab, Vector3 pos, Quaternion rot, Transform parent)
        {
            Transform inst = Take(prefab, parent);
            inst.localScale = prefab.localScale;
            inst.position = pos;
            inst.rotation = rot;
            return Activate(inst);
        }

        /// <summary>A despawned instance of the prefab, or a new one, placed under parent.</summary>
        Transform Take(Transform prefab, Transform parent)
        {
            Entry entry = null;
            mEntries.RemoveAll(e => e.instance == null);
            foreach (Entry e in mEntries)
            {
                if (!e.spawned && e.prefab == prefab)
                {
                    entry = e;
                    break;
                }
            }
            if (entry == null)
            {
                GameObject go = Object.Instantiate(prefab.gameObject, parent != null ? parent : transform, false);
                entry = new Entry { prefab = prefab, instance = go.transform };
                go.name = prefab.name + (mEntries.Count + 1).ToString("000");
                mEntries.Add(entry);
            }
            entry.spawned = true;
            entry.instance.SetParent(parent != null ? parent : transform, false);
            return entry.instance;
        }

        Transform Activate(Transform inst)
        {
            inst.gameObject.SetActive(true);
            inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            Despawn(instance, transform);
        }

        /// <summary>Takes the instance back: OnDespawned, deactivated, moved under parent, kept for reuse.</summary>
        public void Despawn(Transform instance, Transform parent)
        {
            Entry entry = Find(instance);
            if (entry == null || !entry.spawned)
            {
                Debug.LogWarning(string.Format("SpawnPool {0}: {1} was not spawned by this pool", poolName, instance != null ? instance.name : "null"));
                return;
            }
            entry.spawned = false;
            instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            instance.gameObject.SetActive(false);
            instance.SetParent(parent != null ? parent : transform, false);
        }

        public void DespawnAll()
        {
            foreach (Entry e in mEntries.ToArray())
                if (e.spawned && e.instance != null) Despawn(e.instance);
        }

        Entry Find(Transform instance)
        {
            if (instance == null) return null;
            foreach (Entry e in mEntries)
                if (e.instance == instance) return e;
            return null;
        }
    }
}
