/*
 * Loads asset files and bundles asynchronously, from a base directory or over HTTP, and hands each
 * one to registered callbacks. LoadAsync records a callback and queues the path. On each Update,
 * LoopLogic moves finished loads into the loaded table, starts pending loads up to the concurrency
 * limit as AssetContent coroutines, and then runs the callbacks for paths that are loaded. Four
 * collections hold the state: pending paths, loading contents, loaded contents and callback items,
 * all keyed by the requested path. Once every callback for a path has been consumed, its content
 * is unloaded and dropped. Initialise must run, as Awake does, before any other call.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using MeltaRa.Utillities;


namespace AssetComm
{
    public class AssetBundleAsyncLoader : AssetBundleBaseLoader, IAssetLoader, IAssetAsyncLoader
    {
        public AssetBundleAsyncLoader() : base() { }

        public void SetBasePath(string strPath) { m_strBasePath = strPath; }
        public void SetDefCallBack(LoadCallBack pCallBack) { m_pDefCallback = pCallBack; }
        /// <summary>
        /// Removes every registration of this delegate for the path, but the callback item itself
        /// stays. Once the path is loaded and no callbacks remain, runCallBack drops the item and
        /// unloads the content.
        /// </summary>
        public void UnRegCallBack(string strPath, LoadCallBack pCallBack)
        {
            if (m_sCallBackItems.ContainsKey(strPath))
            {
                AssetCallBackItem pItem = m_sCallBackItems[strPath];
                pItem.RemoveCall(pCallBack, true/*remove all*/);
            }
        }

        public void LoadAsync(string strPath) { this.LoadAsync(strPath, m_pDefCallback); }
        /// <summary>
        /// The callback is registered even when the path is already loaded or in flight, so a late
        /// caller still gets the content on the next runCallBack. The checks below only keep each
        /// path in at most one of the three stages.
        /// </summary>
        public void LoadAsync(string strPath, LoadCallBack pCallBack)
        {
            addCallback(strPath, pCallBack);

            if (m_sBundleLoaded.ContainsKey(strPath))
                return;
            if (m_sBundleLoading.ContainsKey(strPath))
                return;
            if (m_sBundlePending.Contains(strPath))
                return;

            m_sBundlePending.Add(strPath);
        }

        /// <summary>
        /// Frees the content's data and forgets the path, so a later LoadAsync of the same path
        /// starts a fresh load. Contents that are still pending or loading are not touched.
        /// </summary>
        public void UnloadAsset(string strPath)
        {
            if (m_sBundleLoaded.ContainsKey(strPath))
            {
                m_sBundleLoaded[strPath].Unload();
                m_sBundleLoaded.Remove(strPath);
            }
        }
        public void UnloadAllAsset()
        {
            foreach (AssetContent content in m_sBundleLoaded.Values)
            {
                content.Unload();
            }
            m_sBundleLoaded.Clear();
        }

        // this will be lagging
        public void FreeMemory()
        {
            // Restarting the timer here means an explicit call also delays the next automatic
            // clean by a full interval.
            m_iLastFree = (int)Time.realtimeSinceStartup;
            
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

        /// <summary>
        /// Sets the interval in seconds for runAutoClean. Zero or a negative value, the Initialise
        /// default, turns automatic freeing off.
        /// </summary>
        public void AutoFreeMemory(int iSeconds) { m_iAutoFreeInterval = iSeconds; }
        
        // MAIN LOOP
        public virtual void LoopLogic()
        {
            // Order matters here. Finished loads are moved out first, so their slots are free for
            // pending paths in the same frame. Callbacks run last, so a load that finished this
            // frame is delivered now.
            runAutoClean();
            runCheckAssetLoaded();
            runAddLoadingAsset();
            runCallBack();
        }

        protected void runAutoClean()
        {
            if (m_iAutoFreeInterval <= 0)
                return;

            float fNow = Time.realtimeSinceStartup;
            // Example: with an interval of 30, a last free at 100 s and now at 130.5 s, 30.5 > 30,
            // so memory is freed and the timer restarts at 130.
            if (fNow - m_iLastFree > m_iAutoFreeInterval)
            {
                FreeMemory();
            }
        }

        protected void runCheckAssetLoaded()
        {
            // Iterates a copy of the keys because entries are removed from the dictionary inside
            // the loop.
            foreach (string strPath in new List<string>(m_sBundleLoading.Keys))
            {
                AssetContent content = m_sBundleLoading[strPath];
                if (content.IsLoaded())
                {
                    m_sBundleLoaded.Add(strPath, content);
                    m_sBundleLoading.Remove(strPath);
                }
            }
        }

        protected void runAddLoadingAsset()
        {
            if (m_sBundleLoading.Count >= m_iConcurrentCount)
                return;

            // Walks pending from the end, so the most recently queued paths start first, and
            // RemoveAt(i) leaves the unvisited lower indexes in place. Example: with a limit of 3,
            // two loading and four pending, only the last pending path starts this frame and the
            // others wait.
            for (int i = m_sBundlePending.Count - 1; i >= 0; --i)
            {
                if (m_sBundleLoading.Count >= m_iConcurrentCount)
                    break;

                AssetContent content = GenAssetContent();
                content.SetReqPath(m_sBundlePending[i]);
                // The requested path stays the key, while the content loads from the base path
                // joined with the path, plus the bundle extension when it has none.
                content.SetModifiedPath(Utilities.PathTool.ConcatDir(m_strBasePath, AddExtName(m_sBundlePending[i])));//CONCAT path
               


                // A remote path that may not be fetched, because remote support is off or is Wi-Fi
                // only without Wi-Fi, goes straight to the loaded table without loading. Its
                // callbacks then run with a content that holds no data.
                if (IsRemoteAsset(m_sBundlePending[i]))
                {
                    switch (m_eSupportRemote)
                    {
                        case RemoteAssetSupport.NO:
                            m_sBundleLoaded.Add(m_sBundlePending[i], content);
                            break;

                        default:
                            if ((IsWifi() == false) && (m_eSupportRemote == RemoteAssetSupport.WIFI_ONLY))
                            {
                                m_sBundleLoaded.Add(m_sBundlePending[i], content);
                            }
                            else
                            {
                                m_sBundleLoading.Add(m_sBundlePending[i], content);
                                StartCoroutine(content.StartLoading());
                            }
                            break;
                    }
                }
                else
                {
                    m_sBundleLoading.Add(m_sBundlePending[i], content);                    
                    StartCoroutine(content.StartLoading());
                }

                m_sBundlePending.RemoveAt(i);

            }
        }
        protected void runCallBack()
        {
            if (m_sCallBackItems.Count <= 0)
                return;

            // Copies the keys because finished items are removed while iterating. For each loaded
            // path, callbacks that return true are consumed, and ones that return false stay and
            // are called again every frame. When none remain, the item is removed and the content
            // unloaded, so a content lives only while someone waits on it.
            foreach (string strPath in new List<string>(m_sCallBackItems.Keys))
            {
                if (m_sBundleLoaded.ContainsKey(strPath))
                {
                    AssetCallBackItem pItem = m_sCallBackItems[strPath];
                    pItem.DoCall(m_sBundleLoaded[strPath]);

                    if (pItem.IsCallOver())
                    {
                        m_sCallBackItems.Remove(strPath);

                        UnloadAsset(strPath);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the defaults: no auto clean, remote loads only on Wi-Fi, three loads at a time and
        /// an empty base path.
        /// </summary>
        public virtual void Initialise()
        {

            m_iLastFree = (int)Time.realtimeSinceStartup;
            m_iAutoFreeInterval = 0;//not auto clean

            m_sBundleLoaded = new Dictionary<string, AssetContent>();
            m_sCallBackItems = new Dictionary<string, AssetCallBackItem>();

            m_sBundleLoading = new Dictionary<string, AssetContent>();
            m_sBundlePending = new List<string>();

            m_eSupportRemote = RemoteAssetSupport.WIFI_ONLY;
            m_iConcurrentCount = 3;
            m_strBasePath = string.Empty;
        }
        
        /// <summary>
        /// Factory for each load. A subclass can return its own AssetContent type, for example one
        /// that overrides Decryt.
        /// </summary>
        public virtual AssetContent GenAssetContent() { return new AssetContent(this); }
        void Awake()
        {
            Initialise();
        }

        void Update()
        {
            LoopLogic();
        }

        /// <summary>
        /// Adds the callback with a duplicate check, so registering the same delegate twice for a
        /// path still calls it once. A null default callback is stored too, and DoCall later
        /// removes it.
        /// </summary>
        protected void addCallback(string strPath, LoadCallBack pCallBack)
        {
            if (m_sCallBackItems.ContainsKey(strPath))
            {
                AssetCallBackItem pItem = m_sCallBackItems[strPath];
                pItem.AddCall(pCallBack, true/*unique check*/);
            }
            else
            {
                AssetCallBackItem pItem = new AssetCallBackItem();
                pItem.resource = strPath;
                pItem.AddCall(pCallBack, true/*unique check*/);
                m_sCallBackItems.Add(strPath, pItem);
            }
        }

        /// <summary>
        /// Only local-area network reachability counts as Wi-Fi; carrier data counts as not Wi-Fi.
        /// </summary>
        public bool IsWifi()
        {
            return (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork);
        }

        public RemoteAssetSupport IsRemoteSupport() { return m_eSupportRemote; }
        public void SetRemoteSupport(RemoteAssetSupport support) { m_eSupportRemote = support; }
        /// <summary>
        /// runAddLoadingAsset reads this count every frame, and zero or less stops any new load
        /// from starting.
        /// </summary>
        public void SetConcurrentCount(int iCount) { m_iConcurrentCount = iCount; }
        #region Protected Member
        //bundle
        protected RemoteAssetSupport m_eSupportRemote;

        /// <summary>
        /// Whole seconds since startup at the last FreeMemory.
        /// </summary>
        protected int m_iLastFree;
        protected int m_iAutoFreeInterval;

        /// <summary>
        /// All four collections are keyed by requested path. LoadAsync adds a path to pending only
        /// when it is in none of the pending, loading and loaded collections.
        /// </summary>
        protected Dictionary<string, AssetContent> m_sBundleLoaded;
        protected Dictionary<string, AssetContent> m_sBundleLoading;
        protected List<string> m_sBundlePending;
        protected Dictionary<string, AssetCallBackItem> m_sCallBackItems;
        protected LoadCallBack m_pDefCallback;
        protected int m_iConcurrentCount;

        protected string m_strBasePath;

        #endregion
    }
}
