/*
 * Chooses once whether assets load from asset bundles or from Resources, then lazily creates a
 * single scene-persistent loader component of that kind. Call SetLoadType before the first
 * GetLoader, because the loader is built only once.
 */
using System;
using UnityEngine;

using AssetComm;

public enum ResourceLoadType
{
    RLT_ASSETBUNDLE,
    RLT_RESOURCES,
}

public class AsLoader
{
    static ResourceLoadType g_pLoaderType;
    static IAssetSyncLoader g_pLoader = null;
    static GameObject g_pObject = null;

    static bool g_bLoadTypeSet = false;

    public AsLoader()
    {
    }

    public static void SetLoadType(ResourceLoadType type)
    {
        // Repeating the same type is allowed; only switching to a different type after the first
        // call throws.
        if(g_bLoadTypeSet == true && type != g_pLoaderType)
        {
            throw new System.Exception("this function can be called only once.");
        }

        g_bLoadTypeSet = true;
        g_pLoaderType = type;
    }

    public static IAssetSyncLoader GetLoader()
    {
        if(g_pLoader == null && g_pObject == null)
        {
            g_pObject = new GameObject("ResourceLoader");
            GameObject.DontDestroyOnLoad(g_pObject);
            // Without an earlier SetLoadType, the enum default RLT_ASSETBUNDLE is used.
            if (g_pLoaderType == ResourceLoadType.RLT_ASSETBUNDLE)
            {
                g_pLoader = g_pObject.AddComponent<AssetBundleSyncLoader>();
            }
            else
            {
                g_pLoader = g_pObject.AddComponent<ResourceLoader>();
            }
        }

        return g_pLoader;
    }
}
