/*
 * Unity scene script for the lobby, written as overrides of BY_SceneMainScript's hooks. InitBefore
 * fills GDUtil's global params, and GetMainInitInfo reads those params to build the asset loaders,
 * HTTP dispatcher, commands and mediators, so it depends on InitBefore having run. SetMainUIGO
 * attaches the child panels. DestroyLoad enters the lobby once authentication has succeeded, and
 * Invoke_HideLoading then either resumes a pending "try again" flow flagged by another screen or
 * shows the lobby normally. Update pumps the lobby HTTP requests and routes Escape.
 * OnApplicationQuit blocks quitting until loading completes, and Destory unloads the asset bundles
 * gathered by the bundle loader.
 */
using System.Collections.Generic;
using Happy_BuYu.BaseLogic;
using Happy_BuYu.GlobalVO;
using Happy_BuYus.Util;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net;
using PokerCommon.Net.HttpImpl;
using PokerCommon.Resource;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;
using UserFobidden;
using Happy_BuYu.Daily;
using Happy_BuYu.Game;
using PokerCommon.Music;
using System;
using Lobby;
using Lobby.Net;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    public class BY_LobbyMain : BY_SceneMainScript
	{
        private const string TAG = "BY_LobbyMain ";
        /// <summary>
        /// Filled through SetLisAssetBundle only on the AssetBundle branch of GetMainInitInfo;
        /// Destory unloads every entry.
        /// </summary>
        private List<AssetBundle> m_lisAssetBundle = new List<AssetBundle>();
        private long m_pauseTime = 0;     // 游戏暂停时间 单位s

        /// <summary>
        /// Static, so it outlives this instance: ExitGame and ExceptionExitFun set it, and
        /// DestroyLoad clears it.
        /// </summary>
        public static bool m_bQuitAllGame = false; // 退出标记

        /// <summary>
        /// Stays false on the unauthenticated and "try again" paths of DestroyLoad, so
        /// OnApplicationQuit keeps cancelling quits outside the editor.
        /// </summary>
        public bool m_bCanCloseWindow = false; // 用来在资源还没加载完成的时候阻塞关闭界面的请求

        /// <summary>
        /// 当前加载界面的名字，用来判断当前是否是在黑屏的情况下，如果是则没有必要动画黑屏隐藏
        /// 因为在RePlace界面的Start是如果加载界面没有加载则会直接加载
        /// </summary>
        string curLoadScreenName = string.Empty;

        /// <summary>
        /// ExitGame does nothing while this is null.
        /// </summary>
        private static BY_LobbyMain self = null;
        protected override void AwakeInitInfo()
		{
            self = this;
            base.AwakeInitInfo();
            m_bCanCloseWindow = false;
            // DateTime ticks are 100 ns, so dividing by 10,000,000 stores the current UTC time in
            // whole seconds.
            BY_LbHttpMsgReq.m_sendMsgTime = DateTime.UtcNow.Ticks / 10000000;
        }

        protected override void InitBefore()
		{
            // Registers the lobby's player-node, table-item and global-param types; SetRunData
            // below then writes into GDUtil.globalParams.
            GDUtil.init(typeof(BY_LbPlayerNode), typeof(BY_LbTableItem), typeof(BY_LBGlobalParam), true);
            
            ChangeTips();
            SetRunData();

             curLoadScreenName = Application.loadedLevelName;
        }

        protected override void InitFinal()
		{
            // Tells internal-message listeners that the lobby has finished loading.
            InsideMsgUtil.SendInsideMsg("LobbyLoadSucc", null);
        }

        private void SetRunData()
        {
            // The center server's account is copied only while no user id is set yet, that is,
            // while it is 0.
            if (BY_GlobalData.m_iUserId == 0)
            {
                BY_GlobalData.m_iUserId = BY_CenterServerManage.m_iUserId;
                BY_GlobalData.m_szUserToken = BY_CenterServerManage.m_szUserToken;
            }
            // The lobby's params are kept across scenes: they take the account of this log in (another
            // one after a return to the login), whose id and token the HTTP dispatcher below sends.
            GDUtil.globalParams.m_iUserId = BY_GlobalData.m_iUserId;
            GDUtil.globalParams.m_strUserToken = BY_GlobalData.m_szUserToken;

            GDUtil.globalParams.m_iGameId = 249;
            GDUtil.globalParams.m_iServerId = 0;
            GDUtil.globalParams.SetGameInfo(BY_CenterServerManage.GetWebUrl(), BY_CenterServerManage.GetWebBackUrl());
            GDUtil.globalParams.m_strVersionNum = BY_CenterServerManage.m_szLobbyVersion;
        }

        protected override SceneMainInitInfo GetMainInitInfo()
		{
            SceneMainInitInfo sceneMainInitInfo = new SceneMainInitInfo();
            BY_LBGlobalParam tempParam = GDUtil.globalParams as BY_LBGlobalParam;

            sceneMainInitInfo.m_bLoadAsset = true;

            // This GameObject hosts the loader components and is handed over as the resource
            // data's wearhouses.
            GameObject wearhouses = new GameObject("wearseHouse");
            ResourceDataInfo _resourceDataInfo = new ResourceDataInfo();
            // IfResourcesLoad returns true, so the Resources loader branch is the one taken; the
            // else branch sets up an XML scan plus an AssetBundle loader.
            if (BY_GlobalMethod.IfResourcesLoad())
            {
                _resourceDataInfo.assetScanMode = new BY_AssetLobbyUIResourceMode();
                _resourceDataInfo.assetLoad = wearhouses.AddComponent<AssetResourceLoad>();
                _resourceDataInfo.lisOtherAssetScanMode.Add(new AssetScanResourceXmlMode("Lobby/LobbyAssetPath", "Lobby"));
            }
            else
            {
                AssetScanXmlMode assetScanXmlMode = wearhouses.AddComponent<AssetScanXmlMode>();
                assetScanXmlMode.Init("Lobby/LobbyAssetPath", "Lobby");

                AssetBundleLoad assetBundleLoad = wearhouses.AddComponent<AssetBundleLoad>();

                _resourceDataInfo.assetScanMode = new BY_AssetLobbyUIResourceMode();
                _resourceDataInfo.assetLoad = assetBundleLoad;
                _resourceDataInfo.lisOtherAssetScanMode.Add(assetScanXmlMode);
                // The loader receives this script's list, which is how Destory can later unload
                // the bundles it loaded.
                assetBundleLoad.SetLisAssetBundle(m_lisAssetBundle);

            }
            _resourceDataInfo.iType = 0;
            _resourceDataInfo.wearhouses = wearhouses;

            sceneMainInitInfo.m_lisResourceDataInfos.Add(_resourceDataInfo);

            sceneMainInitInfo.dispatcherInitInfo.m_type = DispatcherInitInfo.DispathcerType.HTTP;
            sceneMainInitInfo.dispatcherInitInfo.m_dispatcherKey = GDUtil.globalParams.m_strKey;
            sceneMainInitInfo.dispatcherInitInfo.m_aesDec = new BY_HttpAesDecMd5();
            // The user id and token written by SetRunData are what this packer sends with each
            // request.
            sceneMainInitInfo.dispatcherInitInfo.m_logicDataBale = new HttpLogicDataPackDefault(GDUtil.globalParams.m_iUserId, GDUtil.globalParams.m_strUserToken);
            sceneMainInitInfo.dispatcherInitInfo.m_httpDataPack = new HttpDataPackDefault();
            sceneMainInitInfo.dispatcherInitInfo.m_strURL = GDUtil.globalParams.m_strUrl;
            sceneMainInitInfo.dispatcherInitInfo.m_strBakURL = GDUtil.globalParams.m_strBakUrl;

            sceneMainInitInfo.m_bInitUIAsset = true;

            sceneMainInitInfo.m_sMainUIPanelNameSpace = "Happy_BuYu.Lobby";
            sceneMainInitInfo.m_sMainUIAssetType = 0;

            sceneMainInitInfo.m_lisGameLogicCommand.Add(BY_LbMainCommand.Instance());
            sceneMainInitInfo.m_lisGameLogicMediator.Add(BY_LbMainMediator.CreateInstance(this));
			sceneMainInitInfo.m_lisGameLogicMediator.Add(BY_LbIslandMediator.Instance());
            
            // Gives BY_HexUtil the same decryptor and packers that the dispatcher uses.
            BY_HexUtil.m_aesDec = sceneMainInitInfo.dispatcherInitInfo.m_aesDec;
            BY_HexUtil.m_httpDataPack = sceneMainInitInfo.dispatcherInitInfo.m_httpDataPack;
            BY_HexUtil.m_logicDataPack = sceneMainInitInfo.dispatcherInitInfo.m_logicDataBale;

            return sceneMainInitInfo;
        }

        public override void CallBackCurrentProcess(int iCurNum, int iCurLoadTotalNum, int iCurLoadFinishalNum, int iTotalNum)
        {

            // Example: 3 of 12 gives 0.25. A total of 0 gives NaN or Infinity from the float
            // division.
            float progress = (float)(iCurNum) / (float)(iCurLoadTotalNum);

            UI_Loading.SetProgress(progress, false);
        }

        protected override void SetMainUIGO(GameObject mainUIGo)
        {
            if (CPrint.isPrint)
            {
                Debug.LogError("BY_LobbyMain  SetMainUIGO");
            }
            // The lobby UI is loaded first; the child panels below are then attached under anchors
            // found by name in mainUIGo.
            MyRoot.LoadLobbyUI();

            //加载子ui面板
            BY_GlobalUIConfInfo.Clear();
            List<BY_SonPanelInfo> listSonPanel = BY_GlobalUIConfInfo.GetSonPanel(m_sceneMainInitInfo.m_sMainUIAssetPath);
            GameObject anchor = null;
            BY_SonPanelInfo sonPanel = null;
            Vector3 oldVector = Vector3.zero;
            for (int i = 0; i < listSonPanel.Count; i++)
            {
                sonPanel = listSonPanel[i];
                if (CPrint.isPrint)
                {
                    Debug.Log(TAG + "SetMainUIGO() i=" + sonPanel.m_path);
                }

                anchor = TransforUtil.GetBone(sonPanel.m_anchorName, mainUIGo.transform).gameObject;


                GameObject sonPanelGo = AssetUtil.GetAsset(0, sonPanel.m_path, true) as GameObject;

                sonPanelGo.name = sonPanel.m_name;
                sonPanelGo.SetActive(true);
                // Setting transform.parent keeps the world position, so the local position saved
                // before reparenting is restored and the scale is reset to 1.
                oldVector = sonPanelGo.transform.localPosition;
                sonPanelGo.transform.parent = anchor.transform;
                sonPanelGo.transform.localPosition = oldVector;
                sonPanelGo.transform.localScale = Vector3.one;

                //为当前的UI设置层，如果没有层级信息则不设置
                if(sonPanel.uIInfo != null)
                    sonPanelGo.transform.SetLayer(sonPanel.uIInfo.layerName);
            }

            UI_DebugInfo.LoadUI();
            BY_LbTipsPanel.LoadUI();
            BY_LbChooseScenePanel.LoadUI();
            
            FriendManage.GetChannelFriend();

            // Connects the alert panel's exit, socket-close and exception-exit actions to this
            // script.
            BY_AlertPanel.m_instance.exitGameFun    = ExitGame;
            BY_AlertPanel.m_instance.closeSocketFun = CloseSocket;
            BY_AlertPanel.m_instance.exceptionExitFun = ExceptionExitFun;


            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 21);
            BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 100,TAG);
        }

        protected override void OtherInitMediator(List<IGameLogicMediator> lisMediators, List<Component> lisComponents)
        {
            BY_LbMainMediator mediator = BY_LbMainMediator.Instance;

            for (int i = 0; i < lisComponents.Count; i++)
            {
            }
        }


        private void ChangeTips()
        {
            UI_Loading.SetTips(BY_LoadTipsProfiles.GetRandomTips(-1), 1);
        }

        public void DestroyLoad(bool isAtAssetResourceLoad = false)
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BY_LobbyMain 销毁加载面板 BY_GlobalData.g_bAuthenSuccess=" + BY_GlobalData.g_bAuthenSuccess);
            }
            // Clears any quit request left over from an earlier exit.
            m_bQuitAllGame = false;
            // Without authentication the loading screen is only hidden: the lobby is not entered,
            // music does not start and m_bCanCloseWindow stays false.
            if (!BY_GlobalData.g_bAuthenSuccess)
            {
                string logStr = "\r\nBY_LobbyMain HideLoading 1";
                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), logStr,true);
                UI_Loading.HideLoading();

                return;
            }
        
            // Callers that pass true skip EnterLobbyDoThing.
            if (!isAtAssetResourceLoad)
            {
                EnterLobby.EnterLobbyDoThing();
            }
			
			
			try
			{
                // The loading screen is hidden after 0.5 s; if scheduling throws, it is hidden
                // immediately instead.
                Invoke("Invoke_HideLoading", 0.5F);
			}
			catch (System.Exception e)
			{
				Debug.LogError("BY_LobbyMain  e:" + e);
                Invoke_HideLoading();
			}

            // Only when no "try again" flag is set does the lobby start its music, hide UI "-104"
            // and allow the window to close.
            if (!CheckIsNoShowLobby())
            {
                MusicManage.PlayMusicByNum("by_bg", -1);

                UIManager.HideUI("-104");

                m_bCanCloseWindow = true;
            }
        }

        /// <summary>
        /// 从渔场返回大厅后的界面的判断是否需要播放相应界面的动画
        /// </summary>
        public static bool CheckIsNoShowLobby()
        {
            // The flags are checked in the same order as in Invoke_HideLoading, so the first flag
            // that is true decides both methods.
            if (BY_AwardPoolPanel.isExitFishGameFromNoMoney)                //在渔场中因为金币不足返回大厅需要刷新比赛界面后并自动进入比赛,1
            {
                return true;
            }
            if (UI_FastMatchResult.isTryAgain)                              //快速赛因为金币不足返回大厅需要刷新比赛界面后并自动进入比赛,2
            {
                return true;
            }
            if (Happy_BuYu.Daily.UI_DailyMatchResult.isTryAgain)            //双川飞禽走兽赛因为金币不足返回大厅需要刷新比赛界面后并自动进入比赛,3
            {
                return true;
            }
            if (UI_GrandPrix_WindUp.isTryAgain)                             //飞机场赛因为金币不足返回大厅需要刷新比赛界面后并自动进入比赛,6
            {
                return true;
            }
            if (UI_GameFriendBeInvite.isBackFormFishScene)                  //好友邀请界面因为金币不足返回大厅需要刷新比赛界面后并自动进入比赛,6
            {
                return true;
            }
            return false;
        }

        private void Invoke_HideLoading()
        {
            if (GameSet.isWriteToolsLog)
            {
                string message = "BY_AwardPoolPanel.isExitFishGameFromNoMoney:" + BY_AwardPoolPanel.isExitFishGameFromNoMoney + ",UI_FastMatchResult.isTryAgain:" + UI_FastMatchResult.isTryAgain
                    + ",UI_DailyMatchResult.isTryAgain:" + UI_DailyMatchResult.isTryAgain + ",UI_GrandPrix_WindUp.isTryAgain:" + UI_GrandPrix_WindUp.isTryAgain + ",UI_GameFriendBeInvite.isBackFormFishScene:" + UI_GameFriendBeInvite.isBackFormFishScene;

                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), " Invoke_HideLoading---：" + message, true);
            }
            //渔场金币不足返回大厅
            if (BY_AwardPoolPanel.isExitFishGameFromNoMoney)
            {
                UI_Loading.isReStart = true;
                BY_LbChooseScenePanel.self.GotoNewRoom();
                return;
            }

            //快速赛
            else if (UI_FastMatchResult.isTryAgain)
            {
                UI_Loading.isReStart = true;
                UI_FastMatchSignUp.self.EnterGame(true);
                return;
            }

            //双川飞禽走兽赛
            else if (Happy_BuYu.Daily.UI_DailyMatchResult.isTryAgain)
            {
                UI_Loading.isReStart = true;
                Happy_BuYu.Daily.UI_DailyChoiceRoom.EnterGame(BY_GlobalData.raceType);
                return;
            }

            //飞机场
            else if (UI_GrandPrix_WindUp.isTryAgain)
            {
                UI_Loading.isReStart = true;
                UI_GrandPrix_ConChallenge.EnterGame();
                return;
            }

            //好友邀请
            else if (UI_GameFriendBeInvite.isBackFormFishScene)
            {
                UI_Loading.isReStart = true;
                UI_GameFriendBeInvite.Agree();
                return;
            }
            // Normal path only: the loading screen is hidden, the notice step is scheduled 1 s
            // later and the back-from-fish-scene flag is cleared.
            string logStr = "\r\nBY_LobbyMain HideLoading 2";
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("loading_LB_"), logStr, true);

            UI_Loading.HideLoading();

            Invoke("Invoke_WGShowNotice", 1F);

            BY_GlobalData.isBackLobbyFromFishScene = false;
            
        }

        private void Invoke_WGShowNotice()
        {
            PlatformAPI.RegistNetWorkListener();

            if (BY_CenterServerManage.m_infullType == BY_CenterServerManage.INFULL_TYPE.TENCENT)
            {
            }
            else if (BY_CenterServerManage.m_infullType == BY_CenterServerManage.INFULL_TYPE.Line)
            {
            }
        }

        public void PlayMoveAnim_modeSelect()
        {
            UI_ModeSelect.self.SetGameObjectEnable();
        }

        void Update()
        {
            // Nothing runs while the game state is State_Null or State_No, not even the HTTP
            // request update.
            BY_GlobalData.State_Game nState = BY_GlobalData.GetGameState();
            if (nState == BY_GlobalData.State_Game.State_Null || nState == BY_GlobalData.State_Game.State_No)
            {
                return;
            }

            BY_LbHttpMsgReq.Update();

            // If QGameKitHelper handles the back press, Escape goes no further; otherwise Escape
            // or the debug flag triggers EscapeKeyOperation.
            if (Input.GetKeyDown(KeyCode.Escape) && QGameKitHelper.doOnBackPressed())
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Escape) || UI_DebugInfo.isTest_KeyCodeEscape)
            {
                EscapeKeyOperation.OnClickEscape();
            }
        }

        void OnApplicationQuit()
        {
            // In the Windows editor, quitting is blocked only when the debug flag is set;
            // elsewhere it is cancelled until m_bCanCloseWindow becomes true.
            if (Application.platform != RuntimePlatform.WindowsEditor || UI_DebugInfo.isTest_KeyCodeEscape)
            {
                if (!m_bCanCloseWindow)
                {
                    Application.CancelQuit();
                    return;
                }
            }
        }

        private void ClickStartBtn() // 点击开始按钮
        {
            BY_LbChooseScenePanel.self.ClickStartBtn();
        }

        protected override void Destory()
        {
            // The room-list socket dispatcher is destroyed first. An exception in asset
            // destruction is logged and skips the bundle unloading that follows.
            DispatcherUtil.DestorySocketDispatcher(BY_LBGlobalParam.m_strRoomListKey);

			try
			{
	            AssetUtil.DestoryAsset();
	
	            for (int i = 0; i < m_lisAssetBundle.Count; i++)
	            {
	                // Unload(true) also destroys the objects that were loaded from each bundle.
	                m_lisAssetBundle[i].Unload(true);
	            }
			}
			catch (System.Exception e)
			{
				Debug.Log(e);
			}
        }

        private void ExitGame()
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "ExitGame()");
            }
            if (self == null)
            {
                return;
            }
            // The flag is set before the quit request is sent, and FinalQuit runs 0.5 s later
            // through Invoke.
            m_bQuitAllGame = true;

            BY_LbHttpMsgReq.SendQuitReq();

            Invoke("FinalQuit", 0.5f);
        }

        private void FinalQuit()
        {
            Sdk.Tools.Exit();
        }

        public void ExceptionExitFun()
        {
            m_bQuitAllGame = true; //直接退出,不发送请求

            Sdk.Tools.Exit();
        }

        void CloseSocket()
        {
        }
	}
}
