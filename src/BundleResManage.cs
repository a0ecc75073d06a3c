/*
 * Loads asset bundles from ".dat" files in one directory, caches each bundle together with the
 * object loaded from it, and serves shaders from a dedicated shader bundle. Init must run first:
 * it loads the "shaders" bundle, builds a dependency map from "id:dep1,dep2" strings and creates
 * the cache; until then isInitedBundle is false and FindShader falls back to Shader.Find. Resource
 * paths become bundle ids by replacing '/' with '`' and lowercasing. Load and LoadDependencies
 * fill the cache through AddBundle, while UnloadBundle, UnloadAllBundles and Clear release it.
 * LoadConfig reads a bundle list from XML into game data, which ParseConf copies into the static
 * fields that IsByBundleLoad checks.
 */
using Happy_BuYu.Data;
using Sdk;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Utilities;

public class BundleResManage
{
    private const string TAG = "BundleResManage ";

    /// <summary>
    /// Pairs a loaded bundle with the object loaded from it under the bundle id; either field may
    /// be null after a failed load.
    /// </summary>
    public struct BundlePfb
    {
        public Object pfb;
        public AssetBundle bundle;
    }

    public static int bundleResVer = 0;
    /// <summary>
    /// Filled by ParseConf; IsByBundleLoad treats the text before the first '.' of each entry as a
    /// resource path.
    /// </summary>
    public static List<string> bundleResList = new List<string>();

    private static AssetBundle bundle_Shader;
    private static Dictionary<string, Shader> shaders_Dic;
    /// <summary>
    /// Cache keyed by bundle id, created by Init and nulled by Clear; entries stay even when
    /// loading failed.
    /// </summary>
    private static Dictionary<string, BundlePfb> bundles_Dir;
    /// <summary>
    /// Maps a bundle id to its comma-separated dependency ids.
    /// </summary>
    private static Dictionary<string, string> dependencies_Dic;
    /// <summary>
    /// Joined directly to the file name, so it must end with a path separator.
    /// </summary>
    private static string path_BdResDir;

    /// <summary>
    /// True only between a successful Init and Clear; Init sets this map last.
    /// </summary>
    public static bool isInitedBundle
    {
        get
        {
            return (null != bundles_Dir && null != dependencies_Dic);
        }
    }

    private static AssetBundle LoadAssetBundle(string bundleId)
    {
        // For example, directory "dir/" and id "UI`Panel" give "dir/ui`panel.dat".
        string bundlePath = string.Format("{0}{1}.dat", path_BdResDir, bundleId.ToLower());
        if (File.Exists(bundlePath))
        {
            byte[] ctx = File.ReadAllBytes(bundlePath);
            AssetBundle bundle = AssetBundle.CreateFromMemoryImmediate(ctx);
            if (null != bundle)
            {
                return bundle;
            }
        }
        else if (CPrint.isPrint)
        {
            Debug.LogError("BundleResManage bundle：" + bundlePath + "文件不存在");
        }
        return null;
    }

    public static void Clear()
    {
        if (!isInitedBundle)
            return;
        if (CPrint.isPrint)
        {
            Debug.Log("BundleResManage Clear()");
        }
        dependencies_Dic = null;
        shaders_Dic = null;
        UnloadAllBundles(true);
        bundles_Dir = null;
        // Unloading with true also releases the shaders that shaders_Dic referenced.
        bundle_Shader.Unload(true);
        path_BdResDir = string.Empty;
    }

    public static bool Init(string bundleResDirPath, string[] _deps)
    {
        // A second Init returns true without reloading, ignoring the new directory and
        // dependencies.
        if (null != dependencies_Dic) return true;
        path_BdResDir = bundleResDirPath;

        // The shader bundle is required; without it Init fails and the caches stay null.
        bundle_Shader = LoadAssetBundle("shaders");
        if (null == bundle_Shader)
        {
            if (CPrint.isPrint)
            {
                Debug.LogError("BundleResManage shader bundle=null");
            }
            return false;
        }

        dependencies_Dic = new Dictionary<string, string>();
        int _bundleDeps_Length = 0;
        if (null != _deps)
        {
            _bundleDeps_Length = _deps.Length;
            for (int i = 0; i < _bundleDeps_Length; i++)
            {
                string depStr = _deps[i];
                // Each entry is split at its first colon, e.g. "a`b:c,d" gives key "a`b" and value
                // "c,d"; a repeated key keeps the last value.
                int pos = depStr.IndexOf(':');
                dependencies_Dic[depStr.Substring(0, pos)] = depStr.Substring(pos + 1);
            }
        }
        // An empty dependency map is only logged; Init still succeeds.
        if (dependencies_Dic.Count <= 0)
        {
            if(CPrint.isPrint)
            {
                Debug.LogError("BundleResManage 无bundle依赖项");
            }
        }
        shaders_Dic = new Dictionary<string, Shader>();
        if (bundle_Shader != null)
        {
            Object[] allObjs = bundle_Shader.LoadAll();
            _bundleDeps_Length = allObjs.Length;
            for ( int i = 0; i < _bundleDeps_Length; i++)
            {
                // Keyed by object name; an object that is not a Shader is stored as null.
                shaders_Dic[allObjs[i].name] = allObjs[i] as Shader;
            }
        }
        bundles_Dir = new Dictionary<string, BundlePfb>();
        return true;
    }

    public static Object GetCachedObj(string resPath)
    {
        string bundleId = resPath.Replace('/', '`').ToLower();
        // Only looks in the cache and never loads; needs Init to have created bundles_Dir.
        if (bundles_Dir.ContainsKey(bundleId))
        {
            return bundles_Dir[bundleId].pfb;
        }
        return null;
    }

    public static void LoadDependencies(string resPath)
    {
        string bundleId = resPath.Replace('/', '`').ToLower();
        if (null == dependencies_Dic || !dependencies_Dic.ContainsKey(bundleId))
        {
            return;
        }
        // Dependency ids are used exactly as listed, without lowercasing, as cache keys.
        string[] deps = dependencies_Dic[bundleId].Split(new char[1] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);

        if (CPrint.isPrint)
        {
            Debug.Log("BundleResManage 开始装载 bundleId=" + bundleId + " 的依赖项,deps=" + deps);
        }

        if (null == deps)
        {
            return;
        }

        for (int i = 0, length = deps.Length; i < length; i++)
        {
            // Loads only the dependencies, not the bundle named by resPath.
            AddBundle(deps[i]);
        }
    }

    public static Shader FindShader(string shaderId)
    {
        if (CPrint.isPrint)
        {
            Debug.Log("BundleResManage FindShader() shaderId=" + shaderId + ",isInitedBundle=" + isInitedBundle);
        }

        if (!isInitedBundle)
        { 
            return Shader.Find(shaderId);
        }

        Shader ret = null;
        // A missing name or a non-shader object yields null and an error log.
        if (shaders_Dic.ContainsKey(shaderId))
        {
            ret = shaders_Dic[shaderId];
        }
        if (null == ret)
        {
            if(CPrint.isPrint)
            {
                Debug.LogError("BundleResManage 装载Shader失败,shaderId=" + shaderId);
            }
        }
        return ret;
    }

    public static Object Load(string resPath)
    {
        string bundleId = resPath.Replace('/', '`').ToLower();
        
        // Does not load dependencies; callers call LoadDependencies first when needed.
        BundlePfb val = AddBundle(bundleId);
        if (null != val.pfb)
        {
            return val.pfb;
        }
        return null;
    }

    private static BundlePfb AddBundle(string bundleId)
    {
        BundlePfb val;
        val.pfb = null;
        // Cached entries: an object returns at once, a bundle without object retries the asset
        // load, and an entry with neither falls through to reload the file.
        if (bundles_Dir.ContainsKey(bundleId))
        {
            val = bundles_Dir[bundleId];
            if (null != val.pfb)
            {
                return val;
            }
            else if (null != val.bundle)
            {
                // The asset is looked up under the same name as the bundle id.
                val.pfb = val.bundle.Load(bundleId);
                bundles_Dir[bundleId] = val;
                return val;
            }
        }

        val.bundle = LoadAssetBundle(bundleId);
        val.pfb = null;
        if (null != val.bundle)
        {
            val.pfb = val.bundle.Load(bundleId);
        }
        else
        {
            if(CPrint.isPrint)
            {
                Debug.LogError("BundleResManage 装载bundle=" + bundleId + " 失败");
            }
            
        }
        // Stored even when the file was missing, so later calls retry the load.
        bundles_Dir[bundleId] = val;

        return val;
    }

    public static void UnloadAllBundles(bool unloadAllLoaderObjects)
    {
        if (null != bundles_Dir)
        {
            foreach (KeyValuePair<string, BundlePfb> kv in bundles_Dir)
            {
                if (null != kv.Value.bundle)
                {
                    kv.Value.bundle.Unload(unloadAllLoaderObjects);
                }
            }
            // Also drops entries whose bundle never loaded.
            bundles_Dir.Clear();
        }
    }

    public static void UnloadBundle(string resPath, bool unloadAllLoaderObjects)
    {
        PrintBundles();
        string bundleId = resPath.Replace('/', '`').ToLower();

        if (CPrint.isPrint)
        {
            Debug.Log("BundleResManage 开始卸载bundleId=" + bundleId + ",resPath=" + resPath);
        }

        // Dependencies are unloaded unless another loaded bundle also lists them.
        if (null != dependencies_Dic && dependencies_Dic.ContainsKey(bundleId))
        {
            string[] deps = dependencies_Dic[bundleId].Split(new char[1] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (CPrint.isPrint)
            {
                Debug.Log("BundleResManage 卸载依赖项,deps=" + deps);
            }
            if (null != deps)
            {
                for (int i = 0, length = deps.Length; i < length; i++)
                {
                    string depedBundleId = deps[i];
                    // A dependency is dropped only if it is cached and no other loaded bundle
                    // lists it; if A and B both depend on c, unloading A keeps c.
                    if (null != bundles_Dir && bundles_Dir.ContainsKey(depedBundleId) && !IsDepUsedByOther(bundleId, depedBundleId))
                    {
                        if (null != bundles_Dir[depedBundleId].bundle)
                        {
                            bundles_Dir[depedBundleId].bundle.Unload(unloadAllLoaderObjects);
                        }
                        bundles_Dir.Remove(depedBundleId);
                    }
                }
            }
        }
        // The bundle itself is removed whether or not its dependencies were kept.
        if (null != bundles_Dir && bundles_Dir.ContainsKey(bundleId))
        {
            if (null != bundles_Dir[bundleId].bundle)
            {
                bundles_Dir[bundleId].bundle.Unload(unloadAllLoaderObjects);
            }
            bundles_Dir.Remove(bundleId);
        }
        PrintBundles();
    }

    private static bool IsDepUsedByOther(string bundleId, string depId)
    {
        foreach (KeyValuePair<string, BundlePfb> kv in bundles_Dir)
        {
            // Skips the bundle being unloaded, entries whose bundle failed to load, and bundles
            // with no dependency entry.
            if (kv.Key == bundleId || null == kv.Value.bundle || !dependencies_Dic.ContainsKey(kv.Key))
                continue;
            string[] others = dependencies_Dic[kv.Key].Split(new char[1] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            if (System.Array.IndexOf(others, depId) >= 0)
                return true;
        }
        return false;
    }

    public static void PrintBundles()
    {
        if (CPrint.isPrint && null != bundles_Dir)
        {
            Debug.Log("BundleResManage 已加载的bundle有如下：");
            foreach (System.Collections.Generic.KeyValuePair<string, BundlePfb> kv in bundles_Dir)
            {
                Debug.Log(TAG + kv.Key);
            }
        }
    }

    public static void LoadConfig(ConfFileReader m_pConfReader,BY_ConfGameData m_ConfGameData)
    {
        string file = string.Empty;

        // The file path is fixed under Application.dataPath.
        file = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/bundleRes.xml");

        m_pConfReader.LoadStr(file);
        m_ConfGameData.bundleResVer = m_pConfReader.GetInt("resVer", "bundleResVer", 0);
        int index = 0;
        // Probes keys index_1 through index_2000 in section "info", skipping empty ones, so
        // numbering may have gaps.
        while (index < 2000)
        {
            ++index;
            string indexValue = m_pConfReader.GetString("info", string.Format("index_{0}", index), string.Empty);

            if (string.IsNullOrEmpty(indexValue))
                continue;
            List<string> arr = Tools.SplitToStrArr(indexValue, new char[] { '\t' });
            if (null == arr)
                continue;
            // Only the first tab-separated field is kept; entries are appended, so a second call
            // adds duplicates.
            m_ConfGameData.bundleResList.Add(arr[0]);
        }
     }

    public static bool ParseConf(BY_ConfGameData data)
    {
        bundleResVer = data.bundleResVer;

        // Shares the list reference instead of copying it.
        bundleResList = data.bundleResList;
        return true;
    }

    public static bool IsByBundleLoad(string resPath)
    {
        if (!isInitedBundle)
        {
            return false;
        }

        // Backslashes become slashes on both sides before an exact, case-sensitive comparison.
        resPath = resPath.Replace('\\', '/');

        for (int i = 0; null != bundleResList && i < bundleResList.Count; ++i)
        {
            // For example, entry "ui\\panel.prefab" becomes "ui/panel", matching resPath
            // "ui/panel".
            string loadResPath = bundleResList[i].Substring(0, bundleResList[i].IndexOf("."));
            loadResPath = loadResPath.Replace('\\', '/');
            
            if (resPath.Equals(loadResPath))
            {
                if (CPrint.isPrint)
                {
                    Debug.Log("BundleResManage 是按照bundle方式加载,resPath="+ resPath);
                }
                return true;
            }

        }
        return false;
    }
}
