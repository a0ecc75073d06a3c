/*
 * Loads a scene's assets through Resources.Load on a 0.1 s timer, and also runs the staged
 * progress bar for entering the lobby. StartLoad scans every mode synchronously, then starts
 * LoadAsset or, when there are no paths, starts the progress ticker. The ticker
 * SetLoadPerValueToTaget raises a value toward a target. At each stage value from 88 to 99,
 * SetStepLoadValue does that stage's work and raises the target, so the stages follow one another
 * in order. The target, the current ResourceDataInfo and the load event are static, so the static
 * SetLoadPerValue_Taget can drive the current loader from outside.
 */
using UnityEngine;
using PokerCommon.Util;
using PokerCommon.Resource;
using System.Collections.Generic;

namespace PokerCommon.Resource
{
    /// <summary>
    /// Asset加载方法并且能够报告进度
    /// </summary>
    public class AssetResourceLoad : MonoBehaviour, IAssetLoad
    {
        /// <summary>
        /// 资源保存类型: scenes load their assets as type 0 (ResourceDataInfo.iType).
        /// </summary>
        public class AssetType
        {
            public const int AssetCommon = 0;
        }

        #region [增加加载步骤]

        /// <summary>
        /// Stage values of the progress bar, in the order they run. load_start and load_SOCKET_LINK
        /// share 88, where the steady ticker stops.
        /// </summary>
        public const int load_start = 88;
        public const int load_SOCKET_LINK = 88;
        public const int load_Send_USER_AUTHEN = 89;
        public const int load_Send_GetNearbyPersonInfo = 93;
        public const int load_EnterLobby_dothing = 96;
        public const int load_Pause = 98;
        public const int load_finish = 99;
        #endregion

        #region [方法-- StartLoad]
        private const string TAG = "AssetResourceLoad ";
        private IAssetScanMode m_assetScanMode;
        private List<IAssetScanMode> m_lisAssetScanMode = new List<IAssetScanMode>();
        private List<string> m_lisLoadAssetPath = new List<string>();
        private GameObject m_wearehous;
        private int m_iType;
        private int m_iCurScanPathIndex;
        private int m_iCurLoadIndex;
        /// <summary>
        /// Incremented on every Resources.Load in LoadAsset; in this class it is used only for log
        /// text.
        /// </summary>
        public static int loadCount;
        /// <summary>
        /// Current progress value from 0 to 100. It belongs to this instance, while the target
        /// below is static.
        /// </summary>
        int loadPerValue = 0;



        /// <summary>
        /// Progress target. 0 means no limit, so the ticker climbs freely until it reaches 88.
        /// </summary>
        private static int loadPerValue_Taget = 0;
        static Happy_BuYu.BaseLogic.ResourceDataInfo resourceDataInfo;
        private static IAssetLoadEvent m_assetLoadEvent = null;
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
            m_lisAssetScanMode.Add(assetScanMode);
            m_lisAssetScanMode.AddRange(lisAssetScanMode);
            m_iType = iType;
            // Cleared so the next SetLoadPerValue_Taget fetches the ResourceDataInfo of the scene
            // now loading instead of keeping an earlier one.
            resourceDataInfo = null;
            // If the info is found, this already runs the current loader's SetLoadPerValueToTaget
            // once, before the scan below.
            SetLoadPerValue_Taget(0);//初始几秒 设置加载进度
            for (int asi = 0; asi < m_lisAssetScanMode.Count; asi++)
            {
                IAssetScanMode itemMode = m_lisAssetScanMode[asi];
                // Paths are read straight after ScanningAssert without checking IsDone, so only
                // modes that finish inside ScanningAssert contribute paths.
                itemMode.ScanningAssert();
                m_lisLoadAssetPath.AddRange(itemMode.GetAssertPath());
            }

            if (m_lisLoadAssetPath.Count <= 0)
            {
                AssetUtil.SetAsset(0, string.Empty, null);//防止子资源目录为空时,游戏无法进入。
                if (Application.loadedLevelName == Happy_BuYu.GlobalVO.BY_GlobalData.unitySceneNameArr[0])//-LB场景
                {
                    ExitLoad();
                    return;
                }
                else
                {
                    // Raises progress by 1 every 0.01 s until the value reaches 88.
                    InvokeRepeating("SetLoadPerValueToTaget", 0.01f, 0.01f);
                }
            }
            else
            {
                // Handles one path per 0.1 s tick.
                InvokeRepeating("LoadAsset", 0.1f, 0.1f);
            }
        }
        #endregion

        #region [接口方法 -- SetLoadPerValueToTaget]
        public void SetLoadPerValueToTaget()
        {

            // Once a positive target is reached, further calls do nothing until the target is
            // raised.
            if (loadPerValue_Taget > 0 && loadPerValue >= loadPerValue_Taget)
            {
                return;
            }
            loadPerValue++;
            if (loadPerValue > 100)
            {
                loadPerValue = 100;
            }
            m_assetLoadEvent.SetCurrentProcess(100, loadPerValue);//进度
            // Below 88 nothing more happens here; the repeating timer keeps calling.
            if (loadPerValue >= AssetResourceLoad.load_SOCKET_LINK)
            {
                if (loadPerValue == AssetResourceLoad.load_SOCKET_LINK)
                {
                    // The 0.01 s repeating timer from StartLoad stops at 88. After that, each step
                    // is scheduled singly below or by a call that raises the target.
                    CancelInvoke("SetLoadPerValueToTaget");
                }

                // While under the target, the next step follows after 0.1 s; on the target, that
                // stage's work runs. For example, raising the target from 89 to 93 gives 90, 91
                // and 92 at 0.1 s apart, and then 93 runs the nearby-info stage.
                if (loadPerValue < loadPerValue_Taget)
                {

                    Invoke("SetLoadPerValueToTaget", 0.1f);
                }
                else
                {
                    SetStepLoadValue();
                }
            }
        }

        /// <summary>
        /// 设置进度结果对应的状态
        /// </summary>
        void SetStepLoadValue()
        {
            // Stage 88 is reached with the starting target 0 (88 is not below 0) and only tells
            // the load event that assets are done. A later SetLoadPerValue_Taget with a higher
            // target resumes the ticker.
            if (loadPerValue == load_SOCKET_LINK)
            {
                PrintLogData(loadPerValue, "登录连接中心服务器端口");
                m_assetLoadEvent.LoadAssetFinal();
            }
            else if (loadPerValue == load_Send_USER_AUTHEN)
            {
                // If authentication already succeeded, the stage is skipped by raising the target
                // to 93. Otherwise the request is sent and the target stays at 89, so progress
                // holds until something else raises it.
                if (Happy_BuYu.GlobalVO.BY_GlobalData.g_bAuthenSuccess)
                {
                    PrintLogData(loadPerValue, "发送用户认证[跳过]");
                    SetLoadPerValue_Taget(load_Send_GetNearbyPersonInfo);
                }
                else
                {
                    PrintLogData(loadPerValue, "发送用户认证");

                    Happy_BuYu.Lobby.BY_LbHttpMsgReq.SendUserAuthenReq();

                }
            }
            else if (loadPerValue == load_Send_GetNearbyPersonInfo)
            {
                // Nearby-person info is requested only on a fresh, non-guest entry, not on a
                // return from the fish scene; either way the stage moves on to 96.
                if (!Happy_BuYu.GlobalVO.BY_GlobalData.isBackLobbyFromFishScene && !Happy_BuYu.GlobalVO.BY_GlobalData.IsGuest())
                {
                    MsdkBaseModule.WGGetNearbyPersonInfo();
                }
                PrintLogData(loadPerValue, "获取获取附近人信息");
                SetLoadPerValue_Taget(load_EnterLobby_dothing);
            }
            else if (loadPerValue == load_EnterLobby_dothing)
            {
                PrintLogData(loadPerValue, "进到大厅后做的事情 打开特殊UI");
                EnterLobby.EnterLobbyDo_ShowSpecialAlert();
                PrintLogData(loadPerValue, "进到大厅后做的事情 检测是否不显示大厅=" + Happy_BuYu.Lobby.BY_LobbyMain.CheckIsNoShowLobby());
                if (!Happy_BuYu.Lobby.BY_LobbyMain.CheckIsNoShowLobby())
                {
                    Happy_BuYu.Lobby.UI_ModeSelect.self.SetGameObjectEnable();
                }
                PrintLogData(loadPerValue, "进到大厅后做的事情 EnterLobbyDoThing()");
                EnterLobby.EnterLobbyDoThing();
                PrintLogData(loadPerValue, "进到大厅后做的事情 登录游戏执行一次【依次打开UI】");
                Happy_BuYu.GlobalVO.LoginGameOpenUI.StartOpenSortOpenUI();
                // Target 98 leads into the pause stage.
                SetLoadPerValue_Taget(load_Pause);
            }
            else if (loadPerValue == load_Pause)
            {//暂停几秒钟，让UI起到初步的作用
                PrintLogData(loadPerValue, "暂停1秒");
                // SetLoadPerValue_Finish runs after 1 s and sets the target to 99, which runs the
                // final stage.
                Invoke("SetLoadPerValue_Finish", 1f);
            }
            else if (loadPerValue == load_finish)
            {
                PrintLogData(loadPerValue, "结束");
                SetStepFinishValue();
            }
        }

        /// <summary>
        /// Ends the staged run: it drops the scan modes, destroys this component at frame end and
        /// has the lobby close its loading view. It does not call LoadAssetFinal, which stage 88
        /// already called.
        /// </summary>
        private void SetStepFinishValue()
        {
            m_lisAssetScanMode.Clear();
            Destroy(this as Object);
            Happy_BuYu.Lobby.BY_LbMainMediator.Instance.GetLobbyMain().DestroyLoad(true);
        }

        /// <summary>
        /// Ends the run at once, with no progress stages, and tells the load event.
        /// </summary>
        private void ExitLoad()
        {
            m_lisAssetScanMode.Clear();
            Destroy(this as Object);
            m_assetLoadEvent.LoadAssetFinal();
        }

        /// <summary>
        /// 设置进度的目标
        /// </summary>
        /// <param name="valueTaget">大于就加载</param>
        public static void SetLoadPerValue_Taget(int valueTaget = 0)
        {
            loadPerValue_Taget = valueTaget;
            // The current ResourceDataInfo is fetched only while it is null, and its loader is
            // then poked, which for this class runs one ticker step. A failed lookup is logged and
            // leaves the info null, so the next call tries again.
            if (resourceDataInfo == null)
            {
                try
                {
                    resourceDataInfo = m_assetLoadEvent.GetCurResourceDataInfo();
                }
                catch (System.Exception e)
                {
                    CPrint.printException(e);
                }
            }
            if (resourceDataInfo != null && resourceDataInfo.assetLoad != null)
            {
                resourceDataInfo.assetLoad.SetLoadPerValueToTaget();
            }
        }
        public void SetLoadPerValue_Finish()
        {
            SetLoadPerValue_Taget(load_finish);
        }

        /// <summary>
        /// 打印加载进度信息--辅助函数
        /// </summary>
        /// <param name="value"></param>
        /// <param name="info"></param>
        public static void PrintLogData(int value, string info)
        {
            // Writes to the loading log file when tools logging is on, and to the Unity console as
            // an error entry when CPrint.isPrint is set; stage 96 also logs the wait flag.
            if (GameSet.isWriteToolsLog)
            {
                if (value == load_EnterLobby_dothing)
                {
                    UI_Loading.PrintWaitFlagLog();
                }
                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), " PrintLogData---加载进度值：" + value + ",信息：" + info, true);

            }
            if (CPrint.isPrint)
            {
                Debug.LogError("AssetResourceLoad  PrintLogData---加载进度值：" + value + ",信息：" + info);
            }

        }
        #endregion


        /// <summary>
        /// 加载资源
        /// </summary>
        private void LoadAsset()
        {
            string log = TAG;

            if (m_lisLoadAssetPath.Count <= 0)
            {
                log += "m_lisLoadAssetPath.Count <= 0";
                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), log, true);
                ExitLoad();
                m_assetLoadEvent.LoadAssetFinal();
                return;
            }
            // The index is advanced at the end of each tick; the tick that handles the last path
            // also ends the run.
            string path = m_lisLoadAssetPath[m_iCurLoadIndex];

            // A path already stored for this type is skipped but still counts toward progress.
            if (AssetUtil.HaveAsset(m_iType, path))
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + path + "已加载过跳过");
                }
                log += path + "已加载过跳过 \r\n";
            }
            else
            {
                string realPaht = AssetUtil.resRelativeDir + path;
                Object asset = Resources.Load(realPaht);
                loadCount++;
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("AssetResourceLoad AssetResourceLoad加载 " + realPaht + ",加载计数=" + loadCount);
                }
                // A missing asset is only logged; the null is still stored under its path below.
                if (asset == null)
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(path + "不存在");
                    }
                    log += loadCount + "." + realPaht + "(预先加载)  //不存在但是尝试加载 \r\n";
                }
                else
                {
                    log += loadCount + "." + realPaht + "(预先加载)\r\n";
                }
                if (asset is GameObject)
                {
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
            }
            log += "m_assetLoadEvent=" + m_assetLoadEvent + ",CurLoadIndex=" + (m_iCurLoadIndex + 1) + ",LoadAssetPath.Count=" + m_lisLoadAssetPath.Count;
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_fishScene_"), log, true);
            if (m_assetLoadEvent != null)
            {
                m_assetLoadEvent.SetCurrentProcess(m_lisLoadAssetPath.Count, m_iCurLoadIndex + 1);//进度
            }
            // On the last path the run ends: timers stop, every scan mode is destroyed or dropped,
            // this component is destroyed at frame end and the load event is told. The increment
            // below still runs.
            if (m_iCurLoadIndex + 1 >= m_lisLoadAssetPath.Count)
            {
                Resources.UnloadUnusedAssets();
                CancelInvoke();
                for (int asi = 0; asi < m_lisAssetScanMode.Count; asi++)
                {
                    IAssetScanMode itemMode = m_lisAssetScanMode[asi];
                    if (itemMode is Object)
                    {
                        Destroy(m_lisAssetScanMode[asi] as Object);
                    }
                    else
                    {
                        m_lisAssetScanMode[asi] = null;
                    }
                }

                m_lisAssetScanMode.Clear();
                Destroy(this as Object);
                m_assetLoadEvent.LoadAssetFinal();
            }
            m_iCurLoadIndex++;
        }

    }
}
