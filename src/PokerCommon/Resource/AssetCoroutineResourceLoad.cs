/*
 * Loads a scene's assets through Resources.Load, one asset per frame in a coroutine, and reports
 * progress as it goes. StartLoad starts the main scan mode and every extra one together.
 * ListenLoadAssetPathFinal polls until all of them report done and then gathers their paths, and
 * StarLoadAsset feeds each path to LoadAsset. LoadFinish tears down once the last asset is stored,
 * or at once when there is nothing to load.
 */
using UnityEngine;
using System.Collections;
using PokerCommon.Util;
using PokerCommon.Resource;
using System.Collections.Generic;

namespace PokerCommon.Resource
{
    /// <summary>
    /// Asset 协同加载方法并且能够报告进度
    /// </summary>
    public class AssetCoroutineResourceLoad : MonoBehaviour,IAssetLoad
    {

        #region [方法-- StartLoad]
        private const string TAG = "AssetCoroutineResourceLoad ";
        private IAssetLoadEvent m_assetLoadEvent;
        private IAssetScanMode m_assetScanMode;
        private List<IAssetScanMode> m_lisOtherAssetScanMode = new List<IAssetScanMode>();
        private List<string> m_lisLoadAssetPath = new List<string>();
        private GameObject m_wearehous;
        private int m_iType;
        private int m_iCurLoadIndex;
        /// <summary>
        /// 开始加加载
        /// </summary>
        /// <param name="assetScanMode">扫描方式</param>
        /// <param name="assetLoadEvent">加载事件</param>
        /// <param name="iType">保存管理的类型</param>
        public void StartLoad(IAssetScanMode assetScanMode, List<IAssetScanMode> lisAssetScanMode, IAssetLoadEvent assetLoadEvent, int iType, GameObject warehouse)
        {
            m_wearehous = warehouse;
            m_assetLoadEvent = assetLoadEvent;
            m_assetScanMode = assetScanMode;
            m_lisOtherAssetScanMode = lisAssetScanMode;
            m_iType = iType;
            m_assetScanMode.ScanningAssert();
            // All extra modes start scanning together here rather than one after another.
            m_lisOtherAssetScanMode.ForEach(mode => mode.ScanningAssert());

            InvokeRepeating("ListenLoadAssetPathFinal", 0.01f, 0.01f);
        }

        /// <summary>
        /// 监听加载资源路径完成
        /// </summary>
        private void ListenLoadAssetPathFinal()
        {
            // Waits until the main mode and every extra mode report done, so a single mode that
            // never finishes holds the load at this point.
            if (m_assetScanMode.IsDone() == false || m_lisOtherAssetScanMode.Exists(mode => mode.IsDone() == false))
            {
                return;
            }
            // The main mode's paths first, then the other modes' in list order.
            m_lisLoadAssetPath.AddRange(m_assetScanMode.GetAssertPath());
            m_lisOtherAssetScanMode.ForEach(mode => m_lisLoadAssetPath.AddRange(mode.GetAssertPath()));
            CancelInvoke("ListenLoadAssetPathFinal");
            StartCoroutine(StarLoadAsset());
        }

        private IEnumerator StarLoadAsset()
        {
            if (m_lisLoadAssetPath.Count == 0)
            {
                LoadFinish();
                yield break;
            }
            for (int i = 0; i < m_lisLoadAssetPath.Count; i++)
            {
                LoadAsset(m_lisLoadAssetPath[i]);
                // yield return 0 waits one frame, so each asset is loaded on its own frame.
                yield return 0;
            }
        }

        /// <summary>
        /// 加载资源
        /// </summary>
        private void LoadAsset(string path)
        {
            // Paths are looked up relative to resRelativeDir inside Resources. A missing asset
            // comes back null and is still stored, as null, through the else branch.
            Object asset = Resources.Load(AssetUtil.resRelativeDir + path);
            Debug.LogWarning("AssetCoroutineResourceLoad加载" + AssetUtil.resRelativeDir + path);
            if (asset is GameObject)
            {
                // Prefabs are kept as inactive clones under the warehouse, with "(Clone)" removed
                // from the name, so the stored object is a scene instance rather than the prefab.
                GameObject go = Instantiate(asset) as GameObject;
                go.transform.parent = m_wearehous.transform;
                go.SetActive(false);
                go.name = go.name.Replace("(Clone)", string.Empty);
                AssetUtil.SetAsset(m_iType, path, go);
            }
            else
            {
                AssetUtil.SetAsset(m_iType, path, asset);
            }

            // The count goes up before reporting, so progress runs from 1 to the total. Reaching
            // the total triggers LoadFinish from inside the last LoadAsset call.
            m_iCurLoadIndex++;
            if (m_assetLoadEvent != null)
            {
                m_assetLoadEvent.SetCurrentProcess(m_lisLoadAssetPath.Count, m_iCurLoadIndex);
            }
            if (m_iCurLoadIndex >= m_lisLoadAssetPath.Count)
            {
                LoadFinish();
            }
        }

        /// <summary>
        /// Ends the load, after the last asset or at once when there is none: frees the scan mode and
        /// this loader, then tells the caller.
        /// </summary>
        private void LoadFinish()
        {
            Resources.UnloadUnusedAssets();
            CancelInvoke();
            if (m_assetScanMode is Object)
            {
                Destroy(m_assetScanMode as Object);
            }
            else
            {
                m_assetScanMode = null;
            }

            // Destroy is deferred to the end of the frame, so LoadAssetFinal below still runs; the
            // coroutine ends right after, with its last loop step.
            Destroy(this as Object);
            m_assetLoadEvent.LoadAssetFinal();
        }
        #endregion

        #region[接口方法 -- SetLoadPerValueToTaget]
        public void SetLoadPerValueToTaget()
        {
        }
        #endregion
    }
}
