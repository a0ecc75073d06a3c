/*
 * Loads the version list and asset bundle bytes, preferring files under GameSet.resFullPath and
 * falling back to the application's streaming assets. LoadVersions fills versionsTable from a
 * binary file. LoadSingleAssetBundle either downloads a bundle through AssetBundleUpdator, when it
 * is absent locally or listed in needUpdateTable, or reads it through LoadFileAsync, and then
 * builds the bundle from memory. Paths become URLs through PathToURL so WWW can read local files,
 * and nested coroutines run on the ResourceManager object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
public class AssetFileManager
{
    public class LoadFileRequest
    {
        public String name;
        public byte[] data;

        public LoadFileRequest(String name)
        {
            this.name = name;
            this.data = null;
        }
    }

    /// <summary>
    /// Set when the version file cannot be read; nothing here sets it back to false.
    /// </summary>
    public static bool loadError = false;

    //版本文件名
    public const string versionsFileName = "pook_versionFile1.dat";
    //版本文件版本
    public const int VERSION_FILE_VERSION = 1;
    //整体包版本号
    public static string versionNum = string.Empty;

    /**
     *  versionsTable : 资源列表 
     *  needUpdateTable ： 需要更新的资源列表 有这个表的资源都是更新后的资源
     **/
    public static Hashtable versionsTable = new Hashtable();
    public static Hashtable needUpdateTable = new Hashtable();
    //更新时间
    public static string storeUpdateTime = null;

    public static IEnumerator LoadVersions()
    {
        // The table is replaced first, so a failed load leaves it empty rather than holding older
        // entries.
        versionsTable = new Hashtable();
        // The downloaded copy is used only when it exists and the PlayerPrefs entry keyed by the
        // file name is at least VERSION_FILE_VERSION; otherwise the streaming assets copy is read.
        String filePath = GameSet.resFullPath + versionsFileName;
        //版本文件不存在 
        //or 
        //版本号小于1
        if (!File.Exists(filePath)
            || PlayerPrefs.GetInt(versionsFileName) < VERSION_FILE_VERSION)
        {
            filePath = (Application.streamingAssetsPath + "/" + versionsFileName);
        }

        byte[] dats = null;
        WWW loader = new WWW(PathToURL(filePath));
        yield return loader;
        if (loader.isDone)
        {
            if (loader.bytes != null
               && loader.bytes.Length > 0)
            {
                dats = loader.bytes;
            }
        }

        if (dats == null)
        {
            loadError = true;
            yield break;
        }
        // Layout: a length-prefixed version string, an Int32 count, then count pairs of path and
        // md5 strings; a repeated path makes Hashtable.Add throw.
        BinaryReader ins = new BinaryReader(new MemoryStream(dats));
        versionNum = ins.ReadString();
        int count = ins.ReadInt32();
        for (int i = 0; i < count; ++i)
        {
            String path = ins.ReadString();
            String md5 = ins.ReadString();
            versionsTable.Add(path, md5);
        }

        ins.Close();
    }

    //环境变量 逻辑文件夹 包名 输出容器
    public static IEnumerator LoadSingleAssetBundle(string dir, string name, object[] ret)
    {
        // For example, dir "ui" and name "main" give "ui/main.assetbundle", the key used for the
        // disk check, needUpdateTable and the download.
        string bundleFile = dir + "/" + name + ".assetbundle";

        string saveFilePath = GameSet.resFullPath + bundleFile;
        if (!File.Exists(saveFilePath) || needUpdateTable.ContainsKey(bundleFile))
        {
            object[] outTmp = new object[1];
            yield return ResourceManager.Instance().StartCoroutine(AssetBundleUpdator.DownloadRemoteAssetBundle(bundleFile, outTmp, true));
            if (outTmp[0] == null)
            {
                yield break;
            }

            byte[] dataTmp = (byte[])outTmp[0];
            AssetBundleCreateRequest req = AssetBundle.CreateFromMemory(dataTmp);
            yield return req;
            if (req.isDone && req.assetBundle != null)
            {
                // ret needs at least two slots, for the bundle and its byte size; on any failure
                // ret is left unchanged.
                ret[0] = req.assetBundle;
                ret[1] = dataTmp.Length;
            }
        }
        else
        {
            LoadFileRequest req = new LoadFileRequest(bundleFile);
            yield return ResourceManager.Instance().StartCoroutine(AssetFileManager.LoadFileAsync(req));
            if (req.data == null)
            {
                yield break;
            }

            AssetBundleCreateRequest req1 = AssetBundle.CreateFromMemory(req.data);
            yield return req1;
            if (req1.isDone && req1.assetBundle != null)
            {
                ret[0] = req1.assetBundle;
                ret[1] = req.data.Length;
            }
        }
    }

    public static IEnumerator LoadFileAsync(LoadFileRequest req)
    {
        String path = FindFile(req.name);
        WWW loader = new WWW(PathToURL(path));
        yield return loader;
        if (loader.isDone)
        {
            if (loader.bytes != null
                && loader.bytes.Length > 0)
            {
                req.data = loader.bytes;
            }
        }
    }

    public static String FindFile(String name)
    {
        string filePath = GameSet.resFullPath + name;
        if (File.Exists(filePath))
        {
            return filePath;
        }
        return Application.streamingAssetsPath + "/" + name;
    }

    public static String PathToURL(String path)
    {
        if (!path.Contains("://"))
        {
            return "file://" + path;
        }
        return path;
    }
}
