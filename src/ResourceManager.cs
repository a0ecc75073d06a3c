/*
 * Loads prefabs, caches them by resource name in allCaches, and hands out instances, drawing first
 * on PoolManager. CreatePrefabPoolAsync starts at most one asset bundle load per name. Later
 * callers for the same name have their callbacks chained in OnPrefabFinishLoading, and the
 * coroutine invokes that chain once the prefab arrives, then clears the loading flag and the
 * chain. The ResourceManager object also serves as the persistent coroutine host for the other
 * managers, and effects played through PlayEffectGameObject go back to the pool after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ResourceManager : MonoBehaviour
{
    private static ResourceManager instance = null;

    public static Dictionary<string, UnityEngine.Object> allCaches = new Dictionary<string, UnityEngine.Object>();

	private static Dictionary<string, string> prefabPoolsInLoading = new Dictionary<string, string>();

	private static Dictionary<string, PrefabCreateFinish> OnPrefabFinishLoading = new Dictionary<string, PrefabCreateFinish>();

    public const string CoroutineGameObjectName = "GameStartCoroutine";

    public static ResourceManager Instance()
    {
        if (instance == null)
        {
            GameObject go = new GameObject(ResourceManager.CoroutineGameObjectName);
            DontDestroyOnLoad(go);
            instance = go.AddComponent<ResourceManager>();
        }
        return instance;
    }
    public static GameObject PlayEffectGameObject(GameObject clone, Transform parent, Vector3 position, float time)
    {
        GameObject obj = PoolManager.Instantiate(clone, parent, position);
        ParticleSystem[] particleChildren = obj.GetComponentsInChildren<ParticleSystem>();
        for (int i = 0; i < particleChildren.Length; i++)
        {
            particleChildren[i].Play();
        }

        // A negative time keeps the object; otherwise it is returned after time seconds to a pool
        // capped at 5 per name.
        if (time >= 0)
        {
            ResourceManager.Instance().StartCoroutine(DestroyGameObject(obj, time, 5));
        }

        return obj;
    }
    public static GameObject LoadGameObject(string resourceName, string path)
    {
        // Order: a pooled object, then a copy of the cached prefab, then a load through Sdk.Tools
        // from path/resourceName; the result is null when all fail or path is null.
        GameObject newGameObject = PoolManager.GetPrefab(resourceName);
        if (newGameObject == null)
        {
            // 已经加载过的预制物 直接复制出来
            if (IsResourceCache(resourceName))
            {
                GameObject go = allCaches[resourceName] as GameObject;
                newGameObject = GameObject.Instantiate(go) as GameObject;
                normalizeName(newGameObject);
				newGameObject.SetActive(true);
            }
            else if (path != null)
            {
				// A prefab loaded here is not put into allCaches.
				GameObject go = Sdk.Tools.Load (path + "/" + resourceName) as GameObject;
				if (go != null)
				{
					newGameObject = GameObject.Instantiate(go) as GameObject;
					normalizeName(newGameObject);
				}
            }
        }
        else
        {
            newGameObject.SetActive(true);
        }
        return newGameObject;
    }
    public static bool IsResourceCache(string resourceName)
    {
        if (allCaches.ContainsKey(resourceName))
        {
            return true;
        }
        return false;
    }

    public static void CreatePrefabPoolAsync(string dir, string resourceName)
    {
        CreatePrefabPoolAsync(dir, resourceName, null);
    }

	public static void CreatePrefabPoolAsync(string dir, string resourceName, PrefabCreateFinish OnPrefabFinish)
    {
        if (allCaches.ContainsKey(resourceName))
        {
            if (OnPrefabFinish != null)
            {
                OnPrefabFinish((allCaches[resourceName] as GameObject));
            }
        }
        else
        {
            if (prefabPoolsInLoading.ContainsKey(resourceName))
            {
				// Callbacks for a name that is already loading join the existing delegate chain
				// and fire when the first load finishes.
				OnPrefabFinishLoading[resourceName] += OnPrefabFinish;
                return;
            }
            prefabPoolsInLoading.Add(resourceName, resourceName);
			
			//填加异步加载回调
            //将每个人的回调以链表的形式保存，加载完成后直接回调链表就好了
			OnPrefabFinishLoading.Add(resourceName, OnPrefabFinish);
            // The callback is passed as null because it is already stored in
            // OnPrefabFinishLoading, and the coroutine invokes both.
            ResourceManager.Instance().StartCoroutine(CreatePrefabPoolAsyncImpl(dir, resourceName, null));
        }
    }

	private static IEnumerator CreatePrefabPoolAsyncImpl(string dir, string resourceName, PrefabCreateFinish OnPrefabFinish)
    {
        if (allCaches.ContainsKey(resourceName))
        {
            if (OnPrefabFinish != null)
            {
                OnPrefabFinish((allCaches[resourceName] as GameObject));
            }
			if (OnPrefabFinishLoading.ContainsKey(resourceName) && OnPrefabFinishLoading[resourceName] != null) {
				OnPrefabFinishLoading [resourceName] ((allCaches [resourceName] as GameObject));
			}
        }
        else
        {
            UnityEngine.Object[] result = new UnityEngine.Object[1];
            yield return ResourceManager.Instance().StartCoroutine(AssetBundleManager.LoadGameObject(dir, resourceName, typeof(GameObject), result, true));
            GameObject go = result[0] as GameObject;
            // When the load yields no GameObject, nothing is cached and no callback runs; the
            // chain is still discarded below, so callers waiting on this name get no call.
            if (go != null)
            {
                allCaches.Add(resourceName, go);
				if (OnPrefabFinish != null)
				{
					OnPrefabFinish(go);
				}

				if(OnPrefabFinishLoading.ContainsKey(resourceName) && OnPrefabFinishLoading[resourceName] != null)
				{
					OnPrefabFinishLoading[resourceName](go);
				}
            }
        }

        //资源加载完成 清除正在加载的标记。
        prefabPoolsInLoading.Remove(resourceName);
        // Clearing both maps lets a later request for the same name, for example after a failed
        // load, start a fresh load.
        if (OnPrefabFinishLoading.ContainsKey(resourceName))
        {
			OnPrefabFinishLoading[resourceName] = null;
			OnPrefabFinishLoading.Remove (resourceName);
		}
    }

    private static void OnDestroyGameObject(GameObject obj, float waitTime, int poolCount)
    {
        ResourceManager.Instance().StartCoroutine(DestroyGameObject(obj, waitTime, poolCount));
    }

    private static IEnumerator DestroyGameObject(GameObject obj, float waitTime, int poolCount)
    {
        yield return new WaitForSeconds(waitTime);
        PoolManager.DestroyAddPool(obj, poolCount);
    }
    private static void normalizeName(GameObject obj)
    {
        // Cuts at the last "(": "Tree(Clone)" becomes "Tree".
        if (obj.name.Contains("(Clone)"))
        {
            obj.name = obj.name.Substring(0, obj.name.LastIndexOf("("));
        }
    }

	/// <summary>
	/// Receives the loaded prefab itself, not an instance of it.
	/// </summary>
	public delegate void PrefabCreateFinish(GameObject prefab);
}
