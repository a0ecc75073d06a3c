/*
 * Keeps inactive GameObjects in per-name lists so they can be reused instead of created again.
 * Names are keyed with any "(Clone)" removed, so a prefab and its copies share one list.
 * DestroyAddPool deactivates objects and stores them up to a per-call limit, while Instantiate and
 * GetPrefab take the oldest stored object first; clearPool destroys everything pooled. Pooled
 * non-UI objects are parented under a persistent PoolManager object created on demand.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolManager : MonoBehaviour
{
    private static PoolManager instance = null;

    private static Dictionary<string, List<GameObject>> poolPrefabs = new Dictionary<string, List<GameObject>>();
    private static Dictionary<string, string> prefabPoolsInLoading = new Dictionary<string, string>();

    public static PoolManager Instance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject("PoolManager");
            DontDestroyOnLoad(go);
            instance = go.AddComponent<PoolManager>();
        }
        return instance;
    }
    public static GameObject Instantiate(GameObject clone, Transform parent, Vector3 position)
    {
        GameObject go = null;
        // Example: "Bullet(Clone)" looks up the "Bullet" list.
        string name = clone.name.Replace("(Clone)", string.Empty);
        if (poolPrefabs.ContainsKey(name))
        {
            List<GameObject> poolCache = poolPrefabs[name];
            if (poolCache.Count > 0)
            {
                go = poolCache[0];
                poolCache.RemoveAt(0);
                poolPrefabs[name] = poolCache;
            }
       }

        if (go == null)
        {
            // With one argument this resolves to UnityEngine.Object.Instantiate, not to this
            // three-argument method.
            go = Instantiate(clone) as GameObject;
            go.name = go.name.Replace("(Clone)", string.Empty);
        }
        go.SetActive(true);

        // The transform is reset because a pooled object still holds the parent and transform from
        // its last use.
        go.transform.parent = parent;
        go.transform.localPosition = position;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;

        return go;
    }
    public static GameObject GetPrefab(string resourceName)
    {
        if (poolPrefabs.ContainsKey(resourceName))
        {
            List<GameObject> poolCache = poolPrefabs[resourceName];
            if (poolCache.Count > 0)
            {
                GameObject go = poolCache[0];
                poolCache.RemoveAt(0);
                poolPrefabs[resourceName] = poolCache;
                go.SetActive(true);
                return go;
            }
        }
        // Unlike Instantiate, this returns null on an empty pool and leaves the object's parent
        // and transform as they were.
        return null;
    }
    public static void DestroyAddPool(GameObject obj, int prefabCount)
    {
        DestroyAddPool(obj, prefabCount, false);
    }
    public static void DestroyAddPool(GameObject obj, int prefabCount, bool isUI)
    {
        if (obj == null)
        {
            return;
        }

        // 同类型池满就直接删除
        List<GameObject> poolCache = null;
        string name = obj.name.Replace("(Clone)", string.Empty);
        if (poolPrefabs.ContainsKey(name))
        {
            poolCache = poolPrefabs[name];
            // The limit applies only to an existing list: with prefabCount 5, a sixth object is
            // destroyed, but the first object of a new name is kept, even for 0.
            if (poolCache.Count >= prefabCount)
            {
                Destroy(obj);
                return;
            }
        }
        else
        {
            poolCache = new List<GameObject>();
            poolPrefabs.Add(name, poolCache);
        }

        if (!isUI)
        {
            obj.transform.parent = Instance().transform;
        }


        obj.SetActive(false);
        poolCache.Add(obj);
    }
    public static void clearPool()
    {
        foreach (string key in poolPrefabs.Keys)
        {
            List<GameObject> value = poolPrefabs[key];
            for (int i = 0; i < value.Count; ++i)
            {
                Destroy(value[i]);
            }
            value.Clear();
        }
        poolPrefabs.Clear();
    }
}
