/*
 * Caches Unity objects in two levels of dictionaries, keyed first by an integer type and then by a
 * string key, and loads them on demand. GetAsset returns a cached object, or calls load, which
 * reads through BundleResManage or Resources.Load and stores the result. A loaded GameObject is
 * cached as a hidden, inactive clone rather than the prefab itself. A type bucket must already
 * exist, created through SetAsset, before GetAsset will load anything into it. The destroy methods
 * remove entries, destroy GameObjects and then ask Unity to unload unused assets.
 */
using PokerCommon.Resource;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace PokerCommon.Util
{
    public class AssetUtil
    {
        private const string TAG = "AssetUtil ";
        /// <summary>
        /// Found by name the first time a GameObject is loaded and reused afterwards; if no such
        /// scene object exists, clones stay at the scene root.
        /// </summary>
        private static GameObject wearseHouse;
        // 主场景资源路径,如果场景很多,可以按下面再添加场景资源路径类型
        public static string pcPath = Application.dataPath + "/bundle/data/";
        /// <summary>
        /// Android and iOS both read from persistentDataPath with the same subfolder; every other
        /// platform uses dataPath.
        /// </summary>
        public static string andriodPath = Application.persistentDataPath + "/bundle/data/";
        public static string iosPath = Application.persistentDataPath + "/bundle/data/";
        // 资源相对路径
        public static string resRelativeDir = string.Empty;
        //lock
        public static object myLock = new object();
        //dictionary <type,<key,asset>>
        public static Dictionary<int, Dictionary<string, UnityEngine.Object>> m_dicAssets = new Dictionary<int, Dictionary<string, UnityEngine.Object>>();

        /// <summary>
        /// Any platform that is neither Android nor the iPhone player, the editor included, gets
        /// pcPath.
        /// </summary>
        public static string GetAssetPath()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return andriodPath;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                return iosPath;
            }
            else
            {
                return pcPath;
            }
        }

        /// <summary>
        /// The bucket for iType is created before the key and asset are checked, so SetAsset(t,
        /// null, null) only makes sure the bucket exists.
        /// </summary>
        public static void SetAsset(int iType, string strKey, UnityEngine.Object asset)
        {
            Dictionary<string, UnityEngine.Object> dicValue;
            if (m_dicAssets.ContainsKey(iType))
            {
                dicValue = m_dicAssets[iType];
            }
            else
            {
                dicValue = new Dictionary<string, UnityEngine.Object>();
                m_dicAssets[iType] = dicValue;
            }

            if (string.IsNullOrEmpty(strKey) || asset == null)
            {
                return;
            }
            dicValue[strKey] = asset;
        }

        /// <summary>
        /// Only inspects the cache and never loads; a cached object that Unity has destroyed
        /// compares equal to null, so it counts as absent.
        /// </summary>
        public static bool HaveAsset(int iType, string strKey)
        {
            if (!m_dicAssets.ContainsKey(iType))
            {
                return false;
            }
            Dictionary<string, UnityEngine.Object> dicValue = m_dicAssets[iType];
            if (!dicValue.ContainsKey(strKey))
            {
                return false;
            }
            if (dicValue[strKey] == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null without loading when the key is empty or the bucket is missing, and loads
        /// when the key is absent or its cached object was destroyed.
        /// </summary>
        public static UnityEngine.Object GetAsset(int iType, string strKey, bool isAddPrefix = true)
        {
            if (string.IsNullOrEmpty(strKey))
            {
                return null;
            }

            // Even if the asset exists on disk, it cannot be loaded until some SetAsset call has
            // created this bucket.
            if (!m_dicAssets.ContainsKey(iType))
            {
                if (CPrint.isPrint) { Debug.LogWarning(TAG + "获取资源 iType=" + iType + " not exists"); }
                return null;
            }

            Dictionary<string, UnityEngine.Object> dicValue = m_dicAssets[iType];
            if (!dicValue.ContainsKey(strKey))
            {
                return load(iType, strKey,isAddPrefix);
            }

            // Unity's overloaded equality makes a destroyed object equal null, so a destroyed
            // entry is loaded again instead of being returned.
            if (dicValue[strKey] == null)
            {
                return load(iType, strKey,isAddPrefix);
            }

            return dicValue[strKey];
        }

        /// <summary>
        /// An asset of the common bucket (type 0), loaded from resRelativeDir + strKey on first use.
        /// </summary>
        public static UnityEngine.Object GetAsset(string strKey)
        {
            // Creates bucket 0 without storing anything, so the next call passes the
            // missing-bucket check.
            SetAsset(0, null, null);
            return GetAsset(0, strKey);
        }

        /// <summary>
        /// Builds the path from resRelativeDir and the key, for example "ui/" plus "panel" gives
        /// "ui/panel"; with isAddPrefix false the key alone is used.
        /// </summary>
        private static UnityEngine.Object load(int iType, string strKey, bool isAddPrefix = true)
        {
            if (string.IsNullOrEmpty(strKey))
            {
                return null;
            }

            string strPath = resRelativeDir + strKey;
            if (!isAddPrefix)
            {
                strPath = strKey;
            }
            UnityEngine.Object obj = null;
            // BundleResManage decides for each path whether it comes from a bundle; dependent
            // bundles are loaded before the bundle that holds the asset.
            if (BundleResManage.IsByBundleLoad(strPath))
            {
                BundleResManage.LoadDependencies(strPath);//先加载引用bundle资源
                obj = BundleResManage.Load(strPath);//再加载bundle资源
                BundleResManage.PrintBundles();//打印加载的bundle
            }
            else
            {
                obj = Resources.Load(strPath);
            }
            //测试数据,统计预设体加载数量
            AssetResourceLoad.loadCount++;
            // The load counter has already been incremented, so failed loads are counted too; a
            // failure is not cached and will be tried again on the next request.
            if (obj == null)
            {
                return null;
            }
            // The cache keeps the instantiated clone, not the loaded prefab, so every caller
            // receives the same instance.
            if (obj is GameObject)
            {
                GameObject go = UnityEngine.Object.Instantiate(obj) as GameObject;
                if (wearseHouse == null)
                {
                    wearseHouse = GameObject.Find("wearseHouse");
                }
                if (wearseHouse != null)
                {
                    go.transform.parent = wearseHouse.transform;
                }
                // Placing the clone at x = 10000 and deactivating it keeps it out of view until a
                // caller uses it.
                go.transform.position = new Vector3(10000, 0, 0);
                go.SetActive(false);
                // Removes Unity's "(Clone)" suffix so the instance name matches the asset's name.
                go.name = go.name.Replace("(Clone)", string.Empty);
                SetAsset(iType, strKey, go);
                return go;
            }

            SetAsset(iType, strKey, obj);
            return obj;
        }
        /// <summary>
        /// Destroys the cached object whatever its kind, removes the key and then unloads unused
        /// assets; a missing bucket or key does nothing after the log line.
        /// </summary>
        public static void DestoryAsset(int iType, string strkey)
        {
            if (CPrint.isPrint) { Debug.Log(TAG + "销毁缓存资源 iType=" + iType + ",resKey=" + strkey); }
            if (!m_dicAssets.ContainsKey(iType))
            {
                return;
            }
            Dictionary<string, UnityEngine.Object> dicValue = m_dicAssets[iType];
            if (!dicValue.ContainsKey(strkey))
            {
                return;
            }

            UnityEngine.Object.Destroy(dicValue[strkey]);
            dicValue.Remove(strkey);

            Resources.UnloadUnusedAssets();
        }
        /// <summary>
        /// Only GameObjects are destroyed; AudioClips and other objects are just dropped from the
        /// cache.
        /// </summary>
        public static void DestroyAsset(int iType)
        {
            if (CPrint.isPrint) { Debug.Log(TAG + "销毁缓存资源 iType=" + iType); }
            if (!m_dicAssets.ContainsKey(iType))
            {
                return;
            }

            Dictionary<string, UnityEngine.Object> dicValue = m_dicAssets[iType];
            foreach (KeyValuePair<string, UnityEngine.Object> de in dicValue)
            {
                if (de.Value is AudioClip)
                {
                }
                else if (de.Value is GameObject)
                {
                    UnityEngine.Object.Destroy(de.Value);
                }
            }
            // The bucket is emptied but kept, so GetAsset for this type can still load afterwards.
            m_dicAssets[iType].Clear();

            DestroyUnusedAssets();
        }

        /// <summary>
        /// 释放所有资源
        /// </summary>
        public static void DestoryAsset()
        {
            Debug.Log(TAG + "销毁全部缓存资源");
            // Resets the load counter that load increments.
            AssetResourceLoad.loadCount = 0;
            foreach (KeyValuePair<int, Dictionary<string, UnityEngine.Object>> de in m_dicAssets)
            {
                foreach (KeyValuePair<string, UnityEngine.Object> obj in de.Value)
                {
                    if (obj.Value is AudioClip)
                    {
                    }
                    else if (obj.Value is GameObject)
                    {
                        // DestroyImmediate with true also lets the call destroy an asset object,
                        // not only a scene instance.
                        UnityEngine.Object.DestroyImmediate(obj.Value, true);
                    }
                }
            }
            // All buckets are removed, so GetAsset(int, ...) returns null until SetAsset creates
            // the bucket again; the one-argument GetAsset recreates bucket 0 itself.
            m_dicAssets.Clear();

            DestroyUnusedAssets();
        }

        public static void DestroyUnusedAssets()
        {
            Resources.UnloadUnusedAssets();
        }
    }
}
