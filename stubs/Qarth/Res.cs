// Stand-in for the Qarth framework: resource loading over Resources, and object pools.
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    /// <summary>
    /// A name that starts with "Resources/" is a path under Resources; a bare name is found by its
    /// file name.
    /// </summary>
    public class ResLoader
    {
        const string Prefix = "Resources/";

        public static ResLoader Allocate(string name = null, object strategy = null)
        {
            return new ResLoader();
        }

        public Object LoadSync(string name)
        {
            return Resources.Load(name.StartsWith(Prefix) ? name.Substring(Prefix.Length) : Resources.FindPath(name));
        }

        /// <summary>
        /// Loads what was queued on this loader; nothing is queued in this game.
        /// </summary>
        public void LoadSync()
        {
        }

        /// <summary>
        /// Loaded assets stay cached by Resources, so there is nothing to give back.
        /// </summary>
        public void Recycle2Cache()
        {
        }
    }

    public class ResMgr : TMonoSingleton<ResMgr>
    {
        public void InitResMgr()
        {
            Resources.FindPath(string.Empty);
        }
    }

    public class ResHolder : TSingleton<ResHolder>
    {
        readonly ResLoader m_Loader = ResLoader.Allocate("ResHolder");

        public ResLoader loader { get { return m_Loader; } }
    }

    public class PoolObjectComponent : MonoBehaviour
    {
        public virtual void OnReset2Cache()
        {
        }
    }

    public class GameObjectPool
    {
        readonly GameObject m_Prefab;
        readonly int m_MaxCacheCount;
        readonly Transform m_Root;
        readonly Stack<GameObject> m_Cache = new Stack<GameObject>();
        readonly HashSet<GameObject> m_Cached = new HashSet<GameObject>();
        int m_CreateCount;

        /// <summary>
        /// How many objects the pool may make in all; -1 for no limit. Past it Allocate gives null.
        /// </summary>
        public int maxCreateCount = -1;

        internal GameObjectPool(string name, GameObject prefab, int maxCacheCount, int initCount, Transform root)
        {
            m_Prefab = prefab;
            m_MaxCacheCount = maxCacheCount;
            m_Root = root ?? new GameObject("Pool_" + name).transform;
            for (int i = 0; i < initCount; i++)
            {
                Recycle(Create());
            }
        }

        GameObject Create()
        {
            m_CreateCount++;
            GameObject go = Object.Instantiate(m_Prefab, m_Root);
            TMonoSingleton<GameObjectPoolMgr>.S.m_Owners[go] = this;
            return go;
        }

        public GameObject Allocate()
        {
            GameObject go;
            if (m_Cache.Count > 0)
            {
                go = m_Cache.Pop();
                m_Cached.Remove(go);
            }
            else if (maxCreateCount >= 0 && m_CreateCount >= maxCreateCount)
            {
                return null;
            }
            else
            {
                go = Create();
            }
            go.SetActive(true);
            return go;
        }

        public void Recycle(GameObject go)
        {
            if (go == null || m_Cached.Contains(go))
            {
                return;
            }
            foreach (PoolObjectComponent component in go.GetComponents<PoolObjectComponent>())
            {
                component.OnReset2Cache();
            }
            go.SetActive(false);
            go.transform.SetParent(m_Root, false);
            if (m_Cache.Count >= m_MaxCacheCount)
            {
                Object.Destroy(go);
                m_CreateCount--;
                return;
            }
            m_Cache.Push(go);
            m_Cached.Add(go);
        }
    }

    public class GameObjectPoolGroup
    {
        readonly List<GameObjectPool> m_Pools = new List<GameObjectPool>();

        public void AddPool(GameObjectPool pool)
        {
            m_Pools.Add(pool);
        }
    }

    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        readonly Dictionary<string, GameObjectPool> m_Pools = new Dictionary<string, GameObjectPool>();
        internal readonly Dictionary<GameObject, GameObjectPool> m_Owners = new Dictionary<GameObject, GameObjectPool>();
        readonly GameObjectPoolGroup m_Group = new GameObjectPoolGroup();

        public GameObjectPoolGroup group { get { return m_Group; } }

        public GameObjectPool CreatePool(string name, GameObject prefab, int maxCount, int initCount, Transform root = null)
        {
            GameObjectPool pool = new GameObjectPool(name, prefab, maxCount, initCount, root);
            m_Pools[name] = pool;
            return pool;
        }

        public void AddPool(string name, GameObject prefab, int maxCount, int initCount)
        {
            CreatePool(name, prefab, maxCount, initCount);
        }

        public GameObject Allocate(string name)
        {
            return m_Pools[name].Allocate();
        }

        /// <summary>
        /// Gives the object back to the pool that made it; one that no pool made is destroyed.
        /// </summary>
        public void Recycle(GameObject go)
        {
            GameObjectPool pool;
            if (go != null && m_Owners.TryGetValue(go, out pool))
            {
                pool.Recycle(go);
            }
            else if (go != null)
            {
                Object.Destroy(go);
            }
        }
    }
}
