/*
 * Loads a scene's assets from AssetBundle files on disk, driven by polling timers rather than
 * coroutines. StartLoad starts the main scan mode and ListenLoadAssetPathFinal waits for it.
 * ListenOtherLoadAssetPathFinal then runs each extra scan mode one at a time and appends its
 * paths, and SearchDependAsset expands the list with dependencies before LoadAsset handles one
 * path per timer tick. Loaded objects are stored through AssetUtil.SetAsset under the given type,
 * and each opened bundle is added to the list passed to SetLisAssetBundle, which has to be set
 * before loading reaches a bundle. Next ends the run: it restores the frame rate, frees the main
 * scan mode and this component, and tells the load event.
 */
using UnityEngine;
using PokerCommon.Util;
using PokerCommon.Resource;
using System.Collections.Generic;
using System.IO;
using System;

namespace PokerCommon.Resource
{
    /// <summary>
    /// AssetBundle 加载方法
    /// </summary>
    public class AssetBundleLoad : MonoBehaviour, IAssetLoad
    {

        #region [方法-- StartLoad]
        private const string TAG = "AssetBundleLoad ";
        private string m_strAssetBundlePath;
        private IAssetLoadEvent m_assetLoadEvent;
        private IAssetScanMode m_assetScanMode;
        private List<IAssetScanMode> m_lisOtherAssetScanMode = new List<IAssetScanMode>();
        /// <summary>
        /// Cursor over the extra scan modes: m_iOtherCurIndex is the one being handled, m_iOtherMax
        /// is their count, and m_bAlreadyStarScan records whether the current one's scan has been
        /// started.
        /// </summary>
        private int m_iOtherCurIndex;
        private int m_iOtherMax;
        private bool m_bAlreadyStarScan = false;
        private List<string> m_lisLoadAssetPath = new List<string>();
        private GameObject m_wearehous;
        private int m_iType;
        private int m_iCurLoadIndex;
        private List<AssetBundle> m_lisAssetBundle;//回收用
        private int m_iOrginFrameRate;
        private long m_iLastTime = 0;

        /// <summary>
        /// 开始加加载
        /// </summary>
        /// <param name="assetScanMode">扫描方式</param>
        /// <param name="assetLoadEvent">加载事件</param>
        /// <param name="iType">保存管理的类型</param>
        public void StartLoad(IAssetScanMode assetScanMode, List<IAssetScanMode> lisOtherAssetScanMode, IAssetLoadEvent assetLoadEvent, int iType, GameObject warehouse)
        {
            m_iOrginFrameRate = Application.targetFrameRate;
            // -1 is Unity's platform-default rate, set for the duration of loading; the value
            // saved above is put back in Next once the last path is done.
            Application.targetFrameRate = -1;
            m_strAssetBundlePath = AssetUtil.GetAssetPath();
            m_wearehous = warehouse;
            m_assetLoadEvent = assetLoadEvent;
            m_assetScanMode = assetScanMode;
            m_iType = iType;
            this.m_lisOtherAssetScanMode = lisOtherAssetScanMode;

            m_iOtherMax = lisOtherAssetScanMode.Count;
            // The main scan starts here, and the timer below polls it every 0.01 s until IsDone
            // reports true.
            m_assetScanMode.ScanningAssert();
            InvokeRepeating("ListenLoadAssetPathFinal", 0.01f, 0.01f);
        }

        /// <summary>
        /// 将加載的AssetBundle集合傳進來（用于回收）
        /// </summary>
        /// <param name="lisAssetBundle"></param>
        public void SetLisAssetBundle(List<AssetBundle> lisAssetBundle)
        {
            this.m_lisAssetBundle = lisAssetBundle;
        }

        /// <summary>
        /// 监听加载资源路径完成
        /// </summary>
        private void ListenLoadAssetPathFinal()
        {
            if (m_assetScanMode.IsDone() == false)
            {
                return;
            }

            // The main mode's paths become the base list, and the extra modes' paths are appended
            // after them.
            m_lisLoadAssetPath = m_assetScanMode.GetAssertPath();
            CancelInvoke("ListenLoadAssetPathFinal");
            InvokeRepeating("ListenOtherLoadAssetPathFinal", 0.1f, 0.01f);
        }

        /// <summary>
        /// 监听加载资源路径完成
        /// </summary>
        private void ListenOtherLoadAssetPathFinal()
        {
            // Each tick does one of three things for the current extra mode: start its scan, wait
            // for it, or append its paths and move to the next. With no extra modes this branch is
            // taken on the first tick, and the dependency search starts at once.
            if (m_iOtherCurIndex >= m_iOtherMax)
            {
                CancelInvoke("ListenOtherLoadAssetPathFinal");
                SearchDependAsset();
                return;
            }

            if (m_bAlreadyStarScan == false)
            {
                m_bAlreadyStarScan = true;
                // Returns right after starting, so IsDone is first checked on the next tick, even
                // for a mode that finishes inside ScanningAssert.
                m_lisOtherAssetScanMode[m_iOtherCurIndex].ScanningAssert();
                return;
            }

            if (m_bAlreadyStarScan == true && m_lisOtherAssetScanMode[m_iOtherCurIndex].IsDone() == false)
            {
                return;
            }
            m_lisLoadAssetPath.AddRange(m_lisOtherAssetScanMode[m_iOtherCurIndex].GetAssertPath());
            m_bAlreadyStarScan = false;
            m_iOtherCurIndex++;
        }

        /// <summary>
        /// Static, so the dependency table is shared by every loader and is read from file only
        /// while it is still empty.
        /// </summary>
        private static Dictionary<string, string[]> m_dicDepInfo = new Dictionary<string, string[]>();
        /// <summary>
        /// 查找依赖资源
        /// </summary>
        private void SearchDependAsset()
        {
            for (int i = 0; i < m_lisLoadAssetPath.Count; i++)
            {
                // Prefixes each scanned path so it matches the keys in the dependency file and the
                // bundle file names used in LoadAsset. For example, if resRelativeDir were "x/",
                // then "ui/btn" would become "Resources/x/ui/btn".
                m_lisLoadAssetPath[i] = "Resources/" + AssetUtil.resRelativeDir + m_lisLoadAssetPath[i];
            }

            if (m_dicDepInfo.Count == 0)
            {
                // The dependency file sits beside the folder ending in "data/". Everything up to
                // the last "data/" is kept and "file_game.dat" is appended, so ".../game/data/"
                // gives ".../game/file_game.dat".
                string fileGamePath = m_strAssetBundlePath.Substring(0, m_strAssetBundlePath.LastIndexOf("data/")) + "file_game.dat";
                fileGamePath = fileGamePath.Replace("/", Path.DirectorySeparatorChar.ToString());
                fileGamePath = fileGamePath.Replace("file:\\\\", "file://");
                string content = File.ReadAllText(fileGamePath);
                string[] infos = content.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                int index = 0;
                for (int i = 0; i < infos.Length; i++)
                {
                    // Lines up to and including "</files>" are skipped, and each later line is
                    // read as "asset:dep1,dep2". If there is no "</files>" line, index stays 0 and
                    // every line is read that way.
                    if (infos[i] == "</files>")
                    {
                        index = i + 1;
                        break;
                    }
                }
                for (int i = index; i < infos.Length; i++)
                {
                    string[] assets = infos[i].Split(':');
                    // Dictionary.Add throws on a repeated key, so each asset may appear on only
                    // one line.
                    m_dicDepInfo.Add(assets[0], assets[1].Split(','));
                }

            }

            // Builds the final order: each asset's dependencies first, then the asset itself,
            // skipping any path already queued. For example, if A needs B and C and D needs B, the
            // order is B, C, A, D.
            List<string> lisNewLoadAssetPath = new List<string>();
            for (int i = 0; i < m_lisLoadAssetPath.Count; i++)
            {
                List<string> lisDependAsset = new List<string>();
                if (m_dicDepInfo.ContainsKey(m_lisLoadAssetPath[i]))
                {
                    lisDependAsset.AddRange(m_dicDepInfo[m_lisLoadAssetPath[i]]);
                }
                lisDependAsset.Add(m_lisLoadAssetPath[i]);
                for (int j = 0; j < lisDependAsset.Count; j++)
                {
                    //去除重複數據
                    if (lisNewLoadAssetPath.Contains(lisDependAsset[j]))
                    {
                        continue;
                    }
                    lisNewLoadAssetPath.Add(lisDependAsset[j]);
                }
            }

            m_lisLoadAssetPath = lisNewLoadAssetPath;
            m_iCurLoadIndex = 0;
            InvokeRepeating("LoadAsset", 0.001f, 0.001f);
        }
        /// <summary>
        /// 加载资源
        /// </summary>
        private void LoadAsset()
        {
            // An empty path list finishes the load straight away instead of reading index 0.
            if (m_iCurLoadIndex >= m_lisLoadAssetPath.Count)
            {
                Next();
                return;
            }
            // Bundle files live under the asset root at the prefixed path plus ".dat".
            string str = this.m_strAssetBundlePath + m_lisLoadAssetPath[m_iCurLoadIndex] + ".dat";

            str = str.Replace("/", Path.DirectorySeparatorChar.ToString());
            str = str.Replace("file:\\\\", "file://");

            // A missing bundle file is skipped with no progress report and no entry in the bundle
            // list.
            if (!File.Exists(str))
            {
                Next();
                return;
            }

            AssetBundle assetBundle = null;
            assetBundle = AssetBundle.CreateFromFile(str);
            Debug.LogWarning("AssetBundleLoad加载" + str);

            UnityEngine.Object asset;
            asset = assetBundle.mainAsset;
            // The store key drops the prefix added in SearchDependAsset, so each asset is
            // registered under the path its scan mode gave, e.g. "Resources/x/ui/btn" back to
            // "ui/btn".
            str = m_lisLoadAssetPath[m_iCurLoadIndex].Replace("Resources/" + AssetUtil.resRelativeDir, string.Empty);
            if (asset is GameObject)
            {
                // GameObjects are stored as inactive clones under the warehouse object, named
                // without Unity's "(Clone)" suffix; other asset types are stored as loaded.
                GameObject go = Instantiate(asset) as GameObject;
                go.transform.parent = m_wearehous.transform;
                go.SetActive(false);
                go.name = go.name.Replace("(Clone)", string.Empty);
                AssetUtil.SetAsset(m_iType, str, go);
            }
            else
            {
                AssetUtil.SetAsset(m_iType, str, asset);
            }

            m_lisAssetBundle.Add(assetBundle);//將加載的AssetBundle加入集合中（用于回收)

            if (m_assetLoadEvent != null)
            {
                // Progress is reported as (total paths, paths done), counting from 1.
                m_assetLoadEvent.SetCurrentProcess(m_lisLoadAssetPath.Count, m_iCurLoadIndex + 1);//进度
            }
            Next();
        }

        private void Next()
        {
            // Called after every path, whether loaded or skipped. It returns until the index
            // passes the last path, and only then runs the teardown below.
            m_iCurLoadIndex++;
            if (m_iCurLoadIndex < m_lisLoadAssetPath.Count)
            {
                return;
            }
            Application.targetFrameRate = m_iOrginFrameRate;

            Resources.UnloadUnusedAssets();

            if (m_assetScanMode is UnityEngine.Object)
            {
                // The scan mode is destroyed only if it is a Unity object; a plain C# mode is just
                // released.
                Destroy(m_assetScanMode as UnityEngine.Object);
            }
            else
            {
                m_assetScanMode = null;
            }

            // Destroy takes effect at the end of the frame, so the notification and CancelInvoke
            // below still run on this component.
            Destroy(this as UnityEngine.Object);
            m_assetLoadEvent.LoadAssetFinal();
            CancelInvoke();
        }
        #endregion

        #region[接口方法 -- SetLoadPerValueToTaget]

        /// <summary>
        /// Empty here; this loader reports progress from LoadAsset instead.
        /// </summary>
        public void SetLoadPerValueToTaget()
        {
        }
        #endregion
    }
}
