// Stand-in for PoolManager (Path-o-logical Games): the pools dictionary, SpawnPool and PrefabPool.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
        static PoolManager() { Engine.OnReset += () => Pools.pools.Clear(); }
    }

    public class SpawnPoolsDict
    {
        internal readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();
        public SpawnPool this[string key]
        {
            get
            {
                SpawnPool p;
                if (pools.TryGetValue(key, out p)) return p;
                throw new KeyNotFoundException("A Pool with the name '" + key + "' not found. Pools=" + string.Join(", ", pools.Keys));
            }
        }
    }

    [Serializable]
    public class PrefabPool
    {
        public Transform prefab;
        /// <summary>
        /// This stub keeps these settings but never reads them, unlike PoolManager, which uses them
        /// to preload, cap and cull a prefab's instances.
        /// </summary>
        public int preloadAmount = 1, limitAmount = 100, cullAbove = 50, cullDelay = 60, cullMaxPerPass = 10;
        public bool limitInstances, limitFIFO, cullDespawned;
        public PrefabPool() { }
        public PrefabPool(Transform prefab) { this.prefab = prefab; }
    }

    // A pool set up in the scene: its prefabs come from `prefabs` (and the prefab of each `_perPrefabPoolOptions` entry).
    // Nothing is ever despawned, so every Spawn makes a new copy, as PoolManager does when no despawned one waits.
    public sealed class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public Transform[] prefabs = new Transform[0];
        public List<PrefabPool> _perPrefabPoolOptions = new List<PrefabPool>();
        int count;

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName)) poolName = gameObject.name;
            PoolManager.Pools.pools[poolName] = this;
        }

        void OnDestroy()
        {
            SpawnPool p;
            if (PoolManager.Pools.pools.TryGetValue(poolName, out p) && p == this) PoolManager.Pools.pools.Remove(poolName);
        }

        public Transform Spawn(string prefabName)
        {
            Transform prefab = null;
            foreach (Transform t in prefabs) if (t != null && t.name == prefabName) prefab = t;
            foreach (PrefabPool pp in _perPrefabPoolOptions) if (prefab == null && pp.prefab != null && pp.prefab.name == prefabName) prefab = pp.prefab;
            if (prefab == null) throw new KeyNotFoundException("A Prefab with the name '" + prefabName + "' not found in pool " + poolName);
            Transform inst = (Transform)Instantiate(prefab, prefab.position, prefab.rotation);
            inst.name += (++count).ToString("000");
            inst.parent = transform;
            inst.gameObject.SetActive(true);
            return inst;
        }
    }
}
