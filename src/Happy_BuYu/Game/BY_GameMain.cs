/*
 * Runs the fish-game scene on top of BY_SceneMainScript by filling in its hooks. GetMainInitInfo
 * describes resource loading, socket connections and the main UI prefab. InitBefore copies login
 * and server data from BY_GlobalData or BY_CenterServerManage into the game's global params.
 * InitFinal loads the fish data tables and schedules, by name, the entry animation and the loading
 * teardown. Panels are attached under named anchors and registered with BY_UIMediator. Leaving
 * copies player state back to BY_GlobalData, closes the dispatchers and loads another scene;
 * Destory frees the scene's dispatcher, assets and bundles. m_bCanCloseWindow and the static
 * hideLoadingStep track loading progress.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using PokerCommon.MsgIntercept.Interface;
using Happy_BuYus.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.BaseLogic;
using PokerCommon.Util;
using PokerCommon.Model.GlobalData;
using Happy_BuYu.Lobby;
using Happy_BuYu;
using PokerCommon.Model.Msg;
using PokerCommon.Resource;
using PokerUtil;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 游戏场景
    /// </summary>
    public class BY_GameMain : BY_SceneMainScript
    {
        /// <summary>
        /// Prefix for every log line and game-record message sent from this class.
        /// </summary>
        private const string TAG = "BY_GameMain ";

        /// <summary>
        /// 资源加载成功
        /// </summary>
        public const string RESOURCE_SUCCESS = "resourceSuccess";

        /// <summary>
        /// 踢人时间
        /// </summary>
        public const int KICK_OUT_TIME = 600;

        /// <summary>
        /// Set in AwakeInitInfo before the base initialisation runs, so it points at the most
        /// recently awakened instance.
        /// </summary>
        public static BY_GameMain self;

        /// <summary>
        /// AssetBundle列表
        /// </summary>
        private List<AssetBundle> m_lisAssetBundle = new List<AssetBundle>();

        /// <summary>
        /// Filled in InitBefore from the loaded level's name. Destory uses it as the key into
        /// GDUtil.globalParamsAll and GDUtil.myPlayAll, so it must be set before the scene is torn
        /// down.
        /// </summary>
        private string curLoadScreenName = string.Empty;

        /// <summary>
        /// 暂停开始时间
        /// </summary>
        private long m_pauseTime;

        /// <summary>
        /// 退出整个游戏
        /// </summary>
        public static bool m_bQuitAllGame = false;

        /// <summary>
        /// 是否能关闭 (每当这项为false的时候，等于gameMain是载入状态)
        /// </summary>
        public bool m_bCanCloseWindow;

        /// <summary>
        /// Builds a single resource entry whose scan and load components live on a new
        /// "wearseHouse" GameObject. The dispatcher's connection fields are copied from
        /// GDUtil.globalParams, and the main UI prefab, panel namespace and logic command/mediator
        /// are named for the base class.
        /// </summary>
        protected override SceneMainInitInfo GetMainInitInfo()
        {
            BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 125, TAG + "开始加载资源");
            SceneMainInitInfo sceneMainInitInfo = new SceneMainInitInfo();
            sceneMainInitInfo.m_bLoadAsset = true;

            // Host object for the loader components; it is handed over as
            // resourceDataInfo.wearhouses.
            GameObject wearhouses = new GameObject("wearseHouse");
            ResourceDataInfo resourceDataInfo = new ResourceDataInfo();
            //如果是pc端导出不是AssetBundle的时候，直接load
            if (BY_GlobalMethod.IfResourcesLoad())
            {
                // Both branches use the same primary scan mode and the same dynamic scan mode.
                // They differ in how the "Game/GameAssetPath" XML scan is created (plain object
                // vs. component) and in the loader (AssetResourceLoad vs. AssetBundleLoad).
                resourceDataInfo.assetScanMode = new BY_AssetGameUIResourceMode();
                resourceDataInfo.lisOtherAssetScanMode.Add(new AssetScanResourceXmlMode("Game/GameAssetPath", "Game"));
                resourceDataInfo.lisOtherAssetScanMode.Add(new BY_AssetDynamicScanMode());
                resourceDataInfo.assetLoad = wearhouses.AddComponent<AssetResourceLoad>();
            }
            else
            {
                AssetScanXmlMode assetScanModeTemp = wearhouses.AddComponent<AssetScanXmlMode>();
                assetScanModeTemp.Init("Game/GameAssetPath", "Game");
                resourceDataInfo.assetScanMode = new BY_AssetGameUIResourceMode();
                resourceDataInfo.lisOtherAssetScanMode.Add(assetScanModeTemp);
                resourceDataInfo.lisOtherAssetScanMode.Add(new BY_AssetDynamicScanMode());
                AssetBundleLoad assetLoad = wearhouses.AddComponent<AssetBundleLoad>();
                // Shares this instance's list with the bundle loader; Destory calls Unload(true)
                // on every bundle the list holds at that point.
                assetLoad.SetLisAssetBundle(m_lisAssetBundle);
                resourceDataInfo.assetLoad = assetLoad;
            }
            resourceDataInfo.iType = 0;
            resourceDataInfo.wearhouses = wearhouses;
            sceneMainInitInfo.m_lisResourceDataInfos.Add(resourceDataInfo);
            BY_GlobalData.isConnecting_CenterServer = true;

            sceneMainInitInfo.dispatcherInitInfo.m_dispatcherKey = GDUtil.globalParams.m_strKey;
            sceneMainInitInfo.dispatcherInitInfo.m_strIp = GDUtil.globalParams.m_strIP;
            sceneMainInitInfo.dispatcherInitInfo.m_iPort = GDUtil.globalParams.m_iPort;
            sceneMainInitInfo.dispatcherInitInfo.m_strIntranetIp = GDUtil.globalParams.m_strIntranetIP;
            sceneMainInitInfo.dispatcherInitInfo.m_iIntranetPort = GDUtil.globalParams.m_iIntranetPort;
            sceneMainInitInfo.dispatcherInitInfo.ipArr_Proxp = BY_GlobalData.ipArr_Proxp;
            sceneMainInitInfo.dispatcherInitInfo.portArr_Proxy = BY_GlobalData.portArr_Proxy;
            // The bull connection flag is just the inverse of GameSet.isReducePort.
            if(!GameSet.isReducePort)
                sceneMainInitInfo.m_bBullConnect = true;
            else
                sceneMainInitInfo.m_bBullConnect = false;
            sceneMainInitInfo.m_bInitUIAsset = true;

            sceneMainInitInfo.m_sMainUIAssetPath = "Common/uiRoot/prefab/HappyUI_li";
            sceneMainInitInfo.m_sMainUIPanelNameSpace = "Happy_BuYu.Game";
            sceneMainInitInfo.m_sMainUIAssetType = 0;    //0是资源 1是AB变种
            sceneMainInitInfo.m_lisGameLogicCommand.Add(new BY_GameLogicCommand());
            // CreateInstance must run before the next line reads BY_GameLogicMediator.Instance.
            BY_GameLogicMediator.CreateInstance();
            sceneMainInitInfo.m_lisGameLogicMediator.Add(BY_GameLogicMediator.Instance);

            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 78);
            return sceneMainInitInfo;
        }

        /// <summary>
        /// The load is split into iTotalNum equal slices, and iCurLoadFinishalNum acts as the
        /// 1-based number of the current slice. Example: iTotalNum=2, slice 2, 3 of 10 items done
        /// gives 0.3*0.5 + (2-1)/2 = 0.65. All divisions are float, so a zero total yields Infinity
        /// or NaN instead of an exception.
        /// </summary>
        public override void CallBackCurrentProcess(int iCurNum, int iCurLoadTotalNum, int iCurLoadFinishalNum, int iTotalNum)
        {
            /**
                进度计算：
                先计算当前加载资源与这当前1/iTotalNum范围内加载长度的比例值，再加上之前加载过的1/iTotalNum的固定值
            */
            float curFloat = ((float)iCurNum / (float)iCurLoadTotalNum) * (1 / (float)iTotalNum) + ((float)iCurLoadFinishalNum - 1) / (float)iTotalNum;

            UI_Loading.SetProgress(curFloat);
        }


        protected override void AwakeInitInfo()
        {
            // Assigned before base.AwakeInitInfo so that self is already available during the base
            // initialisation.
            self = this;
            base.AwakeInitInfo();
            // While false, OnApplicationQuit on Android cancels every quit request; DestroyLoad
            // sets it to true.
            m_bCanCloseWindow = false;

            string logStr = TAG + "开始进渔场";
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_fishScene_"), logStr);

            // The counter is static and survives scene loads, so it is reset here. DestroyLoad
            // hides the loading screen only once the counter reaches hideLoadingMaxStep.
            hideLoadingStep = 0;
            EnterToFishScene(null);
        }


        


        private void EnterToFishScene(object value)
        {
            // Hides UI through MyRoot and reports the entry; the object argument is not read.
            MyRoot.EnterFishSenceHideUI();
            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 77);
        }
        #region 数据

        /// <summary>
        /// GDUtil.init runs first with the player, table and global-param types. SetRunData must
        /// run before GetConfData because GetConfData reads the user id, token and IP that
        /// SetRunData may have just filled in.
        /// </summary>
        protected override void InitBefore()
        {
            // 初始化消息队列（游戏列队）
            GDUtil.init(typeof(BY_GamePlayerNode), typeof(BY_GameTableItem), typeof(BY_GameGlobalParam));

            ChangeTips();

            SetRunData();
            GetConfData();

            // Captured here so that Destory can find this scene's params and player by level name.
            curLoadScreenName = Application.loadedLevelName;
        }
        /// <summary>
        /// 检测CenterServer是否给了数据
        /// </summary>
        private void SetRunData()
        {
            // A user id of 0 means BY_GlobalData holds no login yet, so id, token, IP and port are
            // taken from BY_CenterServerManage. Otherwise the existing values are kept and only
            // logged.
            if (BY_GlobalData.m_iUserId == 0)
            {
                BY_GlobalData.m_iUserId = BY_CenterServerManage.m_iUserId;
                BY_GlobalData.m_szUserToken = BY_CenterServerManage.m_szUserToken;
                BY_GlobalData.m_szIp = BY_CenterServerManage.m_s_strServerIP;
                BY_GlobalData.m_iPort = (uint)BY_CenterServerManage.m_s_iPort;
            }
            else
            {
                if (CPrint.isPrint)
                {
                    UnityEngine.Debug.LogError("BY_GameMain userId=" + BY_GlobalData.m_iUserId + ",userToken=" + BY_GlobalData.m_szUserToken + ",ip=" + BY_GlobalData.m_szIp + ":" + BY_GlobalData.m_iPort + ",内网ip=" + BY_GlobalData.g_szIntranetIp + ":" + BY_GlobalData.g_iIntranetPort + ",房间id=" + BY_GlobalData.m_serverRoomType + " =" + BY_GlobalData.m_serverRoomType + ",m_serverId=" + BY_GlobalData.m_iServerID);
                }
            }
            // The version number is copied whichever branch ran.
            GDUtil.globalParams.m_strVersionNum = BY_CenterServerManage.m_szLobbyVersion;
        }

        /// <summary>
        /// 获取GDUtil配置数据
        /// </summary>
        private void GetConfData()
        {
            BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
            // The IP passes through BY_Stringutil.ReduceSurplus before it reaches SetGameInfo.
            BY_GlobalData.m_szIp = BY_Stringutil.ReduceSurplus( BY_GlobalData.m_szIp);
            if (CPrint.isPrint)
            {
                Debug.LogWarning( TAG+ "是否是免流量用户（免流量用内网ip）=" + BY_CenterServerManage.isUseFreeFlow);
            }

            // For free-flow users, both the primary and the intranet address pairs become the
            // intranet IP and port. Otherwise the primary pair is m_szIp/m_iPort and the intranet
            // pair stays intranet.
            if (!BY_CenterServerManage.isUseFreeFlow)
            {
                gameGlobalParam.SetGameInfo(BY_GlobalData.m_szIp, BY_GlobalData.m_iPort, BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort);
            }
            else
            {
                gameGlobalParam.SetGameInfo(BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort, BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort);
            }
            

            // Copies the identity and room selection that the game connection uses.
            gameGlobalParam.m_iUserId = BY_GlobalData.m_iUserId;
            gameGlobalParam.m_strUserToken = BY_GlobalData.m_szUserToken;
            gameGlobalParam.m_iServerId = BY_GlobalData.m_iServerID;
            gameGlobalParam.m_iRoomType = BY_GlobalData.m_serverRoomType;
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "GDUtil.globalParams.m_strKey=" + GDUtil.globalParams.m_strKey);
            }
        }
        #endregion

        #region 管理 

        /// <summary>
        /// 启动加载勾子
        /// </summary>
        protected override void InitFinal()
        {
            // Runs once resources are loaded. It broadcasts RESOURCE_SUCCESS, schedules the entry
            // animation at 2 s and DestroyLoad at 4 s, resets the death and quit flags, then
            // synchronously loads the track, script, random-swatch, toll-gate and lineup tables
            // before reporting completion.
            BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 126, TAG + " 资源加载成功");

            InsideMsgUtil.SendInsideMsg(RESOURCE_SUCCESS, string.Empty);

            // Invoke resolves methods by their string names, so renaming
            // OpenEnterFishSceneAnimByInvoke or DestroyLoad silently stops these calls.
            Invoke("OpenEnterFishSceneAnimByInvoke", 2);
            Invoke("DestroyLoad", 4);

            // Both flags are static and could still hold values from an earlier visit to the
            // scene.
            BY_GlobalData.g_bPlayerDead = false;
            m_bQuitAllGame = false;
           
            FishTrackUtil.LoadAllTrackData();
            FishScriptUtil.LoadAllScriptData();
            FishRandSwatchUtil.LoadAllRandSwatchData();
            FishTollGateUtil.LoadAllTollGateData();
            FishLineupUtil.LoadAllFishLieupData();

            BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 127, TAG + " Load鱼轨迹完成");
        }

        /// <summary>
        /// 换Tips
        /// </summary>
        private void ChangeTips()
        {
            UI_Loading.SetTips(BY_LoadTipsProfiles.GetRandomTips(-1), -1);
        }
         
        /// <summary>
        /// Shared loading-hide counter, compared against hideLoadingMaxStep (2) in DestroyLoad.
        /// </summary>
        public static int hideLoadingStep = 0;
        public static int hideLoadingMaxStep = 2;
        /// <summary>
        /// 加载结束销毁loading
        /// </summary>
        private void DestroyLoad()
        {
            // Runs 4 s after InitFinal. It clears pending lobby HTTP requests, plays the entry
            // animation, opens the assistant UI for new players, enables window closing, fixes the
            // iPad layout and advances the hide counter.
            BY_LbHttpMsgReq.ClearReqMsg();
            UI_EnterFishSceneAnim.PlayEnterFishSceneAnim();
            // Any exception from the new-player check is swallowed (for example when GDUtil.myPlay
            // is not a BY_GamePlayerNode), so the rest of the teardown still runs.
            try
            {
                BY_GamePlayerNode viewmyPlay = GDUtil.myPlay as BY_GamePlayerNode;

                if (viewmyPlay.CheckIsNewer())
                {
                    UIManager.OpenUI(UI_Id.UIId_Lb_Assistant, 1);
                }
            }
            catch (Exception)
            {
            }
            // From here on, an Android quit request shows the exit dialog instead of being
            // cancelled outright.
            m_bCanCloseWindow = true;
            if (BY_GlobalData.isIPad && BY_PlaneInfoPanel.instance != null)
            {
                BY_PlaneInfoPanel.instance.SetIPadPos();
            }
            BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 130, TAG + "进到捕鱼场景中");

            // With hideLoadingMaxStep at 2, this call alone takes the counter only from 0 to 1;
            // the loading screen hides once another increment reaches 2.
            hideLoadingStep++;
            if (hideLoadingStep >= hideLoadingMaxStep)
            {
                UI_Loading.HideLoading();
            }
        }

        /// <summary>
        /// Reached through the 2-second Invoke in InitFinal.
        /// </summary>
        private void OpenEnterFishSceneAnimByInvoke()
        {
            UIManager.OpenUI(UI_Id.UIId_FishScene_EnterAnim, null);
        }

        /// <summary>
        /// 设置UI组件
        /// </summary>
        protected override void SetMainUIGO(GameObject mainUIGo)
        {
            // Each son panel configured for the main UI prefab path is fetched as an asset, named,
            // activated and placed under its named anchor in mainUIGo on the "GameUI" layer. The
            // small loaders and alert-panel callbacks are then set up.
            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 79);

            List<BY_SonPanelInfo> lisSonPanelInfos = BY_GlobalUIConfInfo.GetSonPanel(m_sceneMainInitInfo.m_sMainUIAssetPath);

            GameObject rootTemp = null;
            BY_SonPanelInfo sonPanelInfoTemp = null;

            Vector3 vec3 = Vector3.zero;
            for (int i = 0; i < lisSonPanelInfos.Count; i++)
            {
                sonPanelInfoTemp = lisSonPanelInfos[i];
                rootTemp = PokerUtil.TransforUtil.GetBone(sonPanelInfoTemp.m_anchorName, mainUIGo.transform).gameObject;

                GameObject sonPanel = AssetUtil.GetAsset((int)AssetObjectType.GameObject, sonPanelInfoTemp.m_path) as GameObject;
                sonPanel.name = sonPanelInfoTemp.m_name;
                sonPanel.SetActive(true);

                // Setting transform.parent keeps the world position and rewrites localPosition.
                // Saving the prefab's local position first and restoring it afterwards keeps the
                // authored offset relative to the new anchor.
                vec3 = sonPanel.transform.localPosition;
                sonPanel.transform.parent = rootTemp.transform;
                sonPanel.transform.localScale = new Vector3(1, 1, 1);
                sonPanel.transform.localPosition = vec3;
                //资源设置layer层
                BY_GameObjectUtil.SetLayer(sonPanel.transform, "GameUI");
            }

            rootTemp = PokerUtil.TransforUtil.GetBone("CenterAnchor", mainUIGo.transform).gameObject;
            // 初始化DebugInfo面板
            UI_DebugInfo.LoadUI();
            // 初始化大喇叭界面
            UI_Chat.LoadUI();
            // 初始化炸弹弓界面
            UI_NbombAim.LoadUI();
            // 初始化渔场背景资源
            BY_BackGroundContain.PrefabLoad();



            // boss鱼即将到来
            UI_BossFishCome.LoadUI();
            UI_LvUp.LoadUI();

            UI_ShowQingTongPaoZuo.LoadUI();
            UI_ShowAwardUI.LoadUI();
            UI_ShowAwardUI06.LoadUI();

            // Binds the alert panel's exit and close-socket callbacks to this instance;
            // OnApplicationPause also calls exitGameFun after a long pause.
            BY_AlertPanel.m_instance.exitGameFun = ReturnLobby;
            BY_AlertPanel.m_instance.closeSocketFun = CloseSocket;

            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 80);
        }
        #endregion

        /// <summary>
        /// 其他中介类初始化
        /// </summary>
        /// <param name="lisMediators">中介类列表</param>
        protected override void OtherInitMediator(List<IGameLogicMediator> lisMediators, List<Component> lisComponents)
        {
            // Sorts each component by type into the matching BY_UIMediator field. Only the first
            // matching branch applies to a component, and a later component of the same type
            // overwrites an earlier one. The operation and plane-info panels are also stored in
            // their static instance fields, which DestroyLoad reads.
            BY_UIMediator uIMediator = BY_UIMediator.CreateInstance();
            for (int i = 0; i < lisComponents.Count; i++)
            {
                if (lisComponents[i] is BY_OperationPanel)
                {
                    uIMediator.m_operationPanel = lisComponents[i] as BY_OperationPanel;
                    BY_OperationPanel.instance = lisComponents[i] as BY_OperationPanel;
                }
                else if (lisComponents[i] is BY_PlaneInfoPanel)
                {
                    uIMediator.m_planeInfoPanel = lisComponents[i] as BY_PlaneInfoPanel;
                    BY_PlaneInfoPanel.instance = lisComponents[i] as BY_PlaneInfoPanel;
                }
                else if (lisComponents[i] is BY_PlayMainPanel)
                {
                    uIMediator.m_playMainPanel = lisComponents[i] as BY_PlayMainPanel;
                }
                else if (lisComponents[i] is BY_DropPanel)
                {
                    uIMediator.m_dropPanel = lisComponents[i] as BY_DropPanel;
                }
                else if (lisComponents[i] is BY_TipsPanel)
                {
                    uIMediator.m_tipsPanel = lisComponents[i] as BY_TipsPanel;
                }
                else if (lisComponents[i] is BY_BullPanel)
                {
                    uIMediator.m_bullPanel = lisComponents[i] as BY_BullPanel;
                }
                else if (lisComponents[i] is BY_SpeakPanel)
                {
                    uIMediator.m_speakPanel = lisComponents[i] as BY_SpeakPanel;
                }
                else if (lisComponents[i] is BY_LockBetPanel)
                {
                    uIMediator.m_lockBetPanel = lisComponents[i] as BY_LockBetPanel;
                }
                else if (lisComponents[i] is BY_InfullTipsPanel)
                {
                    uIMediator.m_infullTipsPanel = lisComponents[i] as BY_InfullTipsPanel;
                }
                else if (lisComponents[i] is BY_AwardPoolPanel)
                {
                    uIMediator.m_awardPoolPanel = lisComponents[i] as BY_AwardPoolPanel;
                }
            }
        }
        /// <summary>
        /// Looks up this scene's params by curLoadScreenName instead of the current
        /// GDUtil.globalParams. The Dictionary indexer throws KeyNotFoundException if the name is
        /// missing. It then destroys the fish child dispatcher, clears the toll-gate instance,
        /// frees assets and the UI mediator, and unloads the bundles.
        /// </summary>
        protected override void Destory()
        {
            Dictionary<string, FactoryGlobalParams> dir = GDUtil.globalParamsAll;
            BY_GameGlobalParam globalParam = GDUtil.globalParamsAll[curLoadScreenName] as BY_GameGlobalParam;
            // 销毁加载
            DispatcherUtil.DestorySocketDispatcher(globalParam.m_strFishChildKey);

            BY_FishTollGate.m_instance = null;

            AssetUtil.DestoryAsset();

            BY_UIMediator.ReleaseInstance();

            for (int i = 0; i < m_lisAssetBundle.Count; i++)
            {
                // Unload(true) also destroys objects that were loaded from the bundle, so it runs
                // after AssetUtil.DestoryAsset.
                m_lisAssetBundle[i].Unload(true);
            }

            // The money summary below is written only when printing is enabled and has no effect
            // on game state.
            if (CPrint.isPrint)
            {
                BY_GamePlayerNode myPlay = GDUtil.myPlayAll[curLoadScreenName] as BY_GamePlayerNode;

                Debug.LogWarning(TAG + "Destory() " + "[star money:" + myPlay.m_starMoney + "]");
                Debug.LogWarning(TAG + "Destory() " + "[end money:" + myPlay.m_iCurGlodNum + "]");

                Debug.LogWarning(TAG + "Destory() " + "==============" + "reduceMoneyLog" + "===============");
                Debug.LogWarning(TAG + "Destory() " + "[" + "reduceMoney" + ":-" + myPlay.m_iReduceMoneyTotal + "]");
                Debug.LogWarning(TAG + "Destory() " + "{" + "reduceViewMoney" + ":-" + myPlay.m_viewReduceMoney + "}");

                // Nesting is bet value, then shot level, then count.
                foreach (KeyValuePair<int, Dictionary<int, int>> betLog in myPlay.m_reduceMoneyLog)
                {
                    foreach (KeyValuePair<int, int> shotLevelLog in betLog.Value)
                    {
                        Debug.LogWarning(TAG + "Destory() " + "BetValue:" + betLog.Key + " shotLevel:" + shotLevelLog.Key + " Num:" + shotLevelLog.Value);
                    }
                }

                Debug.LogWarning(TAG + "Destory() " + "=================" + "addMoneyLog" + "================");
                Debug.LogWarning(TAG + "Destory() " + "[" + "addMoneyFish" + ":" + myPlay.m_iAddMoneyTotal + "]");
                Debug.LogWarning(TAG + "Destory() " + "[" + "addMoneyShotFail" + ":" + myPlay.m_iAddMoneyShotFailTotal + "]");
                Debug.LogWarning(TAG + "Destory() " + "[" + "addMoneyLockBet" + ":" + myPlay.m_iAddMoneyLockBetTotal + "]");
                Debug.LogWarning(TAG + "Destory() " + "[" + "addMoneyReliefTotal" + ":" + myPlay.m_iAddMoneyReliefTotal + "]");
                Debug.LogWarning(TAG + "Destory() " + "[" + "addMoneyLottery" + ":" + myPlay.m_iAddMoneyLottery + "]");
                Debug.LogWarning(TAG + "Destory() " + "{" + "addViewMoney" + ":" + myPlay.m_viewAddMoney + "}");
                Debug.LogWarning(TAG + "Destory() " + "=====" + "shotfail" + "====");
                foreach (KeyValuePair<int, int> failShotLog in myPlay.m_addMoneyFailShotLog)
                {
                    Debug.LogWarning(TAG + "Destory() " + "BetValue:" + failShotLog.Key + " Num:" + failShotLog.Value);
                }

                Debug.LogWarning(TAG + "Destory() " + "=====" + "fishdead" + "====");
                int iDeadFishGold = 0;
                // Nesting is fish type, then gold number, then bet value, then count.
                foreach (KeyValuePair<int, Dictionary<int, Dictionary<int, int>>> fishTypeLog in myPlay.m_addMoneyFishDeadLog)
                {
                    foreach (KeyValuePair<int, Dictionary<int, int>> goldNumLog in fishTypeLog.Value)
                    {
                        foreach (KeyValuePair<int, int> betValueLog in goldNumLog.Value)
                        {
                            Debug.LogWarning(TAG + "Destory() " + "fish type:" + fishTypeLog.Key + " goldNum:" + goldNumLog.Key + " BetValue:" + betValueLog.Key + " Num:" + betValueLog.Value);
                            // Each entry adds goldNum * betValue * count; for example, gold 20,
                            // bet 10 and 3 kills add 600.
                            iDeadFishGold += goldNumLog.Key * betValueLog.Key * betValueLog.Value;
                        }
                    }
                }

                Debug.LogWarning(TAG + "Destory() " + "iDeadFishGold:" + iDeadFishGold);

                Debug.LogWarning(TAG + "Destory() " + "==================endlog====================");
            }
        }
        /// <summary>
        /// Stores the pause moment in milliseconds. On resume, the elapsed whole seconds
        /// (truncated) are compared with KICK_OUT_TIME. Example: 601 s triggers exitGameFun, while
        /// 600.9 s truncates to 600 and does not.
        /// </summary>
        private void OnApplicationPause(bool bPause)
        {
            if (bPause)
            {
                m_pauseTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            }
            else
            {
                // A resume with no recorded pause leaves m_pauseTime at 0, so no elapsed time is
                // computed.
                if (m_pauseTime == 0)
                {
                    return;
                }
                long iPauseTimeEnd = (DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond - m_pauseTime) / 1000;    //秒数
                if (iPauseTimeEnd > KICK_OUT_TIME)
                {
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning(TAG + "暂停时间超过10分钟退出");
                    }
                    BY_AlertPanel.m_instance.exitGameFun();
                }
            }
        }

        private void OnApplicationQuit()
        {
            // Only Android quits are intercepted. During loading the quit is simply cancelled.
            // After loading, unless m_bQuitAllGame is set, the quit is cancelled and the exit
            // dialog is shown with the player's leave tip. With m_bQuitAllGame set, the quit
            // proceeds.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (!m_bCanCloseWindow)
                {
                    Application.CancelQuit();
                    return;
                }

                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;

                //如果不是退出整个游戏
                if (!m_bQuitAllGame)
                {
                    myPlay.CheckNewerLeaveDirct();
                    BY_AlertPanel.m_instance.DisplayExitGame(myPlay.GetLeaveGameTip(), null);
                    Application.CancelQuit();
                }
            }
        }

        #region  handler

        /// <summary>
        /// 按钮返回大厅方法
        /// </summary>
        public void ReturnLobby()
        {
            // Only starts the loading screen; the actual switch happens in ReturnLobbyNew, which
            // UI_Loading.Init receives as its callback.
            UI_Loading.Init(ReturnLobbyNew);
        }

        /// <summary>
        /// loading结束后切换回大厅
        /// </summary>
        private void ReturnLobbyNew(object value)
        {
            //退到大厅小气泡换文本
            BY_GlobalData.isBackLobbyFromFishScene = true;

            //大厅未扔，清空关于大厅的联网数据
            GoodsNetSender.Clear();
            //Hotfix 2.8 入渔场后回大厅时，清除大厅中的二次确认与重连逻辑
            GameRedPointAndReSendAct.EnterFishSceneBackLobbyClear();


            // Copies the player's currency, experience, level, tasks and props back to
            // BY_GlobalData for the next scene. If there is no player node, the copy is skipped,
            // but the sockets are still closed and the scene still changes.
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            if (myPlay != null)
            {
                //将比赛数据传回给大厅
                BY_GlobalData.g_iBankIntegral = myPlay.m_iBankIntegral;
                BY_GlobalData.g_iBuYuExperience = (int)myPlay.m_iCurExpValue;
                BY_GlobalData.g_iBuYuLevel = (int)myPlay.m_iCurExpLevel;
                BY_GlobalData.g_iIntegral = myPlay.m_iIntegral;
                BY_GlobalData.g_iMoney = myPlay.m_iCurGlodNum;
                BY_GlobalData.coupon = myPlay.coupon;
                BY_GlobalData.g_iPokerMoney = (int)myPlay.m_iPokerMoney;
                // In daily rooms the max bet is not copied back. If the direct cast throws, the
                // error is logged and the max bet is copied anyway.
                try
                {
                    if (!((BY_GameGlobalParam)GDUtil.globalParams).m_bIsDailyRoom)
                    {
                        BY_GlobalData.g_iCurMaxBetValue = myPlay.m_iCurMaxBetValue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("BY_GameMain ,e=" + e);
                    BY_GlobalData.g_iCurMaxBetValue = myPlay.m_iCurMaxBetValue;
                }
                BY_GlobalData.m_listDailyTaskInfo = myPlay.m_listDailyTaskInfo;
                BY_GlobalData.g_bFirstRoomMaxWin = myPlay.m_bFirstRoomMaxWin;
                // Resets the table choice, so the next scene starts without one selected.
                BY_GlobalData.g_iChooseTableNum = 0;

                // Cleared first so the props replace the global dictionary rather than merge into
                // it; Add would otherwise throw on a key that already exists.
                BY_GlobalData.g_dicUserProp.Clear();
                foreach (var prop in myPlay.m_dicUserProp)
                {
                    BY_GlobalData.g_dicUserProp.Add(prop.Key, prop.Value);
                }
            }

            // Network and timers are stopped and the static freeze-background references are
            // released before the scene at index 1 of unitySceneNameArr is loaded.
            CloseSocket();
            CHeart.StopSendHeart();
            GameRestTips.OverRestTipsTiming();
            BY_GameFishData.go_BingDongBg = null;
            BY_GameFishData.animator_BingDongBg = null;
            BY_GameFishData.isShowBingDongBg = false;

            Application.LoadLevel(BY_GlobalData.unitySceneNameArr[1]);
        }

        /// <summary>
        /// For each of the fish-child, main and bull keys, the dispatcher is closed and then
        /// destroyed only if one is registered; keys with no dispatcher are skipped. It is also
        /// used as the alert panel's closeSocketFun.
        /// </summary>
        private void CloseSocket()
        {
            BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
            if (DispatcherUtil.GetDispatcher((GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey) != null)
            {
                DispatcherUtil.GetDispatcher((GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey).Close();
                DispatcherUtil.DestorySocketDispatcher(gameGlobalParam.m_strFishChildKey);
            }
            if (DispatcherUtil.GetDispatcher((GDUtil.globalParams as BY_GameGlobalParam).m_strKey) != null)
            {
                DispatcherUtil.GetDispatcher((GDUtil.globalParams as BY_GameGlobalParam).m_strKey).Close();
                DispatcherUtil.DestorySocketDispatcher(gameGlobalParam.m_strKey);
            }
            if (DispatcherUtil.GetDispatcher((GDUtil.globalParams as BY_GameGlobalParam).m_strBullKey) != null)
            {
                DispatcherUtil.GetDispatcher((GDUtil.globalParams as BY_GameGlobalParam).m_strBullKey).Close();
                DispatcherUtil.DestorySocketDispatcher(gameGlobalParam.m_strBullKey);
            }
        }
        #endregion
    }
}
