/*
 * Bootstraps a scene through virtual hooks that subclasses override. Awake reads the screen size
 * and runs AwakeInitInfo, and Start takes a SceneMainInitInfo from GetMainInitInfo. Start then
 * either loads its resource configurations one after another or goes straight to InitStart.
 * Loading is sequential: LoadAsset hands the current ResourceDataInfo to its loader with this
 * object as the IAssetLoadEvent, and each LoadAssetFinal call advances a shared index and starts
 * the next one. InitStart then builds UI components, mediators and commands in that order and
 * hands the last two to a new BY_SimpleMsgDispatchCenter.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon;
using PokerCommon.BaseBusiness;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Music;
using PokerCommon.Resource;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.BaseLogic
{
    public class BY_SceneMainScript : MonoBehaviour, IAssetLoadEvent
    {
        private const string TAG = "BY_SceneMainScript ";

        /// <summary>
        /// 当前已加载配置数
        /// </summary>
        private int m_iCurAlreadyAssetLoadNum;

        /// <summary>
        /// 当前已加载组件
        /// </summary>
        private List<Component> m_lisComponents = new List<Component>();

        /// <summary>
        /// Set in Start from GetMainInitInfo; the loading and init methods all read from it.
        /// </summary>
        public SceneMainInitInfo m_sceneMainInitInfo;
        
        /// <summary>
        /// 框架中介者
        /// </summary>
        private List<IGameLogicMediator> m_lisMediators = new List<IGameLogicMediator>();

        /// <summary>
        /// 框架命令
        /// </summary>
        private List<IGameLogicCommand> m_lisCommands = new List<IGameLogicCommand>();

        protected virtual void SetMainUIGO(GameObject mainUIGo){}

        protected virtual void OtherInitMediator(List<IGameLogicMediator> lisMediators, List<Component> lisComponents){}

        protected virtual void OtherInitAsset(List<Component> lisComponents)
        {
        }
        
        /// <summary>
        /// The default instance has m_bLoadAsset false and an empty resource list, so a subclass
        /// that does not override this skips loading and initialises at once.
        /// </summary>
        protected virtual SceneMainInitInfo GetMainInitInfo()
        {
            return new SceneMainInitInfo();
        }

        protected virtual void AwakeInitInfo()
        {
        }

        protected virtual void InitBefore(){}

        protected virtual void InitFinal(){}

        protected virtual void Destory(){}

        /// <summary>
        /// The argument order differs from SetCurrentProcess: the current item's progress comes
        /// first, followed by the one-based configuration number and the configuration total.
        /// </summary>
        public virtual void CallBackCurrentProcess(int iCurNum, int iCurLoadTotalNum, int iCurLoadFinishalNum, int iTotalNum){
			
		}         

        private void Awake()
        {
            BY_GlobalData.GetScreenWH();
            AwakeInitInfo();
        }

        private void Start()
        {
            InitBefore();

            m_sceneMainInitInfo = GetMainInitInfo();

            if (m_sceneMainInitInfo == null)
            {
                Debug.LogError("screenMain Init Info = null");
                return;
            }

            // With m_bLoadAsset true the list must hold at least one entry, because LoadAsset
            // indexes it without a bounds check.
            if (m_sceneMainInitInfo.m_bLoadAsset)
            {
                LoadAsset();
            }
            else
            {
                this.InitStart();
            }
        }

        private void LoadAsset()
        {
            ResourceDataInfo info = m_sceneMainInitInfo.m_lisResourceDataInfos[m_iCurAlreadyAssetLoadNum];
            // Only one configuration loads at a time; the next one starts only when LoadAssetFinal
            // runs.
            info.assetLoad.StartLoad(info.assetScanMode, info.lisOtherAssetScanMode, this, info.iType, info.wearhouses);
        }

        public void SetCurrentProcess(int iTotalNum, int iCurrentNum)
        {
            // Adds one to turn the zero-based index into a count: while the second of three
            // configurations loads, the last two arguments are 2 and 3.
            CallBackCurrentProcess(iCurrentNum, iTotalNum, m_iCurAlreadyAssetLoadNum + 1, m_sceneMainInitInfo.m_lisResourceDataInfos.Count);
        }

        public ResourceDataInfo GetCurResourceDataInfo()
        {
            // After loading completes the list is cleared, so its count is 0 and this returns
            // null.
            if (m_iCurAlreadyAssetLoadNum < 0 || m_iCurAlreadyAssetLoadNum >= m_sceneMainInitInfo.m_lisResourceDataInfos.Count)
            {
                return null;
            }

            return m_sceneMainInitInfo.m_lisResourceDataInfos[m_iCurAlreadyAssetLoadNum];
        }

        /// <summary>
        /// The index only grows and reaches the list count once every configuration has finished,
        /// which switches this from loading to initialising.
        /// </summary>
        public void LoadAssetFinal()
        {
            //当前加载配置数自增
            m_iCurAlreadyAssetLoadNum++;

            //判断是否已经加载完成整个配置
            if (m_iCurAlreadyAssetLoadNum >= m_sceneMainInitInfo.m_lisResourceDataInfos.Count)
            {
                //清空资源信息配置
                m_sceneMainInitInfo.m_lisResourceDataInfos.Clear();

                //当加载整个资源为加载完成的资源都清理掉//主要清理忽略删除的资源
                Resources.UnloadUnusedAssets();
                GC.Collect();
                // The init chain is started through Invoke with no delay instead of a direct call,
                // after the list is cleared and unused assets are released.
                Invoke("InitStart", 0);
            }
            else
            {
                LoadAsset();
            }
        }

        /// <summary>
        /// Order matters: mediators receive the components from InitAsset, and the dispatcher needs
        /// both mediators and commands before InitFinal runs.
        /// </summary>
        private void InitStart()
        {
            InitAsset();

            InitMediator();

            InitCommand();

            InitMsgForwardCenter();

            InitFinal();
        }

        private void InitAsset()
        {
            if (m_sceneMainInitInfo.m_bInitUIAsset)
            {
                GameObject go =
                    AssetUtil.GetAsset(m_sceneMainInitInfo.m_sMainUIAssetType, m_sceneMainInitInfo.m_sMainUIAssetPath, true) as
                        GameObject;

                if (go != null)
                {
                    go.SetActive(true);
                    // Reparents the UI one level up, to its parent's parent.
                    go.transform.parent = go.transform.parent.parent;
                }

                // Called even when the asset is missing, so overrides must accept null.
                SetMainUIGO(go);

                if (go != null)
                {
                    // Replaces the list with scripts attached to each UIPanel under the UI root,
                    // resolved through the configured panel namespace.
                    m_lisComponents = BY_UIReflection.UIViewAddScript(go.GetComponentsInChildren<UIPanel>(),
                        m_sceneMainInitInfo.m_sMainUIPanelNameSpace);
                }
            }

            // Receives the initial empty list when the main UI is disabled or the asset is
            // missing.
            OtherInitAsset(m_lisComponents);
        }

        private void InitMediator()
        {
            if (m_sceneMainInitInfo.m_sMediatorNameSpace != string.Empty)
            {
                // Mediators found by namespace come first, then those listed in the init info;
                // InitCommand gathers commands the same way.
                m_lisMediators.AddRange(CommandGetterUtil.GetMediator(m_sceneMainInitInfo.m_sMediatorNameSpace));
            }

            m_lisMediators.AddRange(m_sceneMainInitInfo.m_lisGameLogicMediator);

            OtherInitMediator(m_lisMediators, m_lisComponents);
        }

        private void InitCommand()
        {
            if (m_sceneMainInitInfo.m_sCommandNameSpace != string.Empty)
            {
                m_lisCommands.AddRange(CommandGetterUtil.GetCommand(m_sceneMainInitInfo.m_sCommandNameSpace));
            }

            m_lisCommands.AddRange(m_sceneMainInitInfo.m_lisGameLogicCommand);
        }

        /// <summary>
        /// 初始化消息分发中心
        /// </summary>
        private void InitMsgForwardCenter()
        {
            // These logs only describe which endpoint the game state and room type imply; they do
            // not change the connection.
            if (CPrint.isPrint)
            {
                BY_GlobalData.State_Game gameState = BY_GlobalData.GetGameState();
                if (gameState == BY_GlobalData.State_Game.State_Login)
                {
                    Debug.Log("BY_SceneMainScript 初始化网络连接对象，开始连接-大厅地址（登录）");
                }
                else if (gameState == BY_GlobalData.State_Game.State_Lobby)
                {
                    Debug.Log("BY_SceneMainScript 初始化网络连接对象，开始连接-大厅地址（大厅）");
                }
                else if (gameState == BY_GlobalData.State_Game.State_Game)
                {
                    if (BY_GlobalData.m_serverRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJIZIXUAN)
                    {
                        Debug.Log("BY_SceneMainScript 初始化网络连接对象，开始连接-自选房主端口");
                    }
                    else
                    {
                        Debug.Log("BY_SceneMainScript 初始化网络连接对象，开始连接-中心服务器");
                    }
                }
            }

            // The main dispatcher lives on this GameObject and receives every collected command
            // and mediator before StartAction runs.
            BY_SimpleMsgDispatchCenter dispatcher = gameObject.AddComponent<BY_SimpleMsgDispatchCenter>();

            dispatcher.Init(m_sceneMainInitInfo.dispatcherInitInfo);

            dispatcher.AddCommand(m_lisCommands);

            dispatcher.AddMediator(m_lisMediators);

            dispatcher.StartAction(true, true);

            //连接公告
            if (m_sceneMainInitInfo.m_bBullConnect)
            {
                if (BY_GlobalData.m_serverRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJIZIXUAN)
                {
                    Debug.Log("BY_SceneMainScript 初始化网络连接对象-公告，自选房");
                }
                else
                {
                    Debug.Log("BY_SceneMainScript 初始化网络连接对象-公告，此时连的端口是不对的，目的是后面连主端口时连公告端口");
                }

                // The bulletin dispatcher sits on the main camera's GameObject, with its own key
                // and ports from GDUtil.globalParams, a single BulletGameLogic command and no
                // mediators.
                BY_SimpleMsgDispatchCenter dispatcher_Bull = Camera.main.gameObject.AddComponent<BY_SimpleMsgDispatchCenter>();
                
                DispatcherInitInfo info = new DispatcherInitInfo();

                info.m_dispatcherKey = GDUtil.globalParams.m_strBullKey;

		        info.m_strIp = GDUtil.globalParams.m_strIP;
                info.m_iPort = GDUtil.globalParams.m_iBullPort;

                info.m_strIntranetIp = GDUtil.globalParams.m_strIntranetIP;
                info.m_iIntranetPort = GDUtil.globalParams.m_iIntranetBullPort;

                info.ipArr_Proxp = BY_GlobalData.ipArr_Proxp;
		        info.portArr_Proxy = BY_GlobalData.portArr_Proxy;
                dispatcher_Bull.Init(info);

                List<IGameLogicCommand> lisCmdBulletin = new List<IGameLogicCommand>();
                lisCmdBulletin.Add(new BulletGameLogic());
                dispatcher_Bull.AddCommand(lisCmdBulletin);

                dispatcher_Bull.StartAction(false, true);
            }
        }

        private void OnDestroy()
        {
            // Any exception is logged and swallowed, so a throw from Destory skips the socket
            // teardown and MusicManage.Destroy.
            try
            {
                Destory();

                //中心服务器断线

                if (m_sceneMainInitInfo.dispatcherInitInfo.m_dispatcherKey != string.Empty)
                {
                    // The main dispatcher's socket is looked up by its key, and the step is
                    // skipped when the key is empty.
                    DispatcherUtil.DestorySocketDispatcher(m_sceneMainInitInfo.dispatcherInitInfo.m_dispatcherKey);
                }

                MusicManage.Destroy();
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    /// <summary>
    /// 场景脚本初始化信息
    /// </summary>
    public class SceneMainInitInfo
    {
        /// <summary>
        /// 是否需要加载资源 | false | 资源已加载通过此控制跳过资源加载
        /// </summary>
        public bool m_bLoadAsset;

        /// <summary>
        /// 是否加载界面
        /// </summary>
        public bool m_bInitUIAsset;

        /// <summary>
        /// 资源加载配置信息集合
        /// </summary>
        public List<ResourceDataInfo> m_lisResourceDataInfos = new List<ResourceDataInfo>();

        /// <summary>
        /// 界面类型
        /// </summary>
        public int m_sMainUIAssetType;

        /// <summary>
        /// UI的根路径
        /// </summary>
        public string m_sMainUIAssetPath = string.Empty;

        /// <summary>
        /// UI命名空间
        /// </summary>
        public string m_sMainUIPanelNameSpace = string.Empty;

        /// <summary>
        /// 子面板信息
        /// </summary>
        public Dictionary<string, string> m_dicSonPanelInfo = new Dictionary<string, string>();

        /// <summary>
        /// 命令命名空间
        /// </summary>
        public string m_sCommandNameSpace = string.Empty;

        /// <summary>
        /// 界面命令集合
        /// </summary>
        public List<IGameLogicCommand> m_lisGameLogicCommand = new List<IGameLogicCommand>();

        /// <summary>
        /// 中介者命名空间
        /// </summary>
        public string m_sMediatorNameSpace = string.Empty;

        /// <summary>
        /// 界面中介者集合
        /// </summary>
        public List<IGameLogicMediator> m_lisGameLogicMediator = new List<IGameLogicMediator>();

        /// <summary>
        /// 是否连接公告
        /// </summary>
        public bool m_bBullConnect = false;

        /// <summary>
        /// 分发中心初始化信息
        /// </summary>
        public DispatcherInitInfo dispatcherInitInfo = new DispatcherInitInfo();
    }

    /// <summary>
    /// One loading step; LoadAsset passes its fields unchanged to assetLoad.StartLoad.
    /// </summary>
    public class ResourceDataInfo
    {
        public IAssetScanMode assetScanMode;
        public IAssetLoad assetLoad;

        /// <summary>
        /// AssetBundle时 需要传一个挂载物
        /// </summary>
        public GameObject wearhouses;

        public int iType;
        public List<IAssetScanMode> lisOtherAssetScanMode = new List<IAssetScanMode>();
    }
}
