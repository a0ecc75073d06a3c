/*
 * Shows the fishing rooms as a three-slot carousel, lets the player rotate it, and checks gold and
 * gun bet before sending the request to enter a room. Init copies the room groups held in
 * BY_CenterServerManage.m_mapFishLobbyInfo into a sorted list, builds one SceneInfo per group, and
 * fills the before, current and next slots around the room that FindFitRoom picks. Entering runs
 * through the private GotoRoom, then CheckEnterRoom, then CallEnterGame2 and CallEnterGame.
 * CallEnterGame picks a random server from GetOpenRoom and writes its address into BY_GlobalData
 * before it sends the start request. When room data is missing, CheckAndSendGetRoomListInfoReq
 * sends an HTTP request, and SendGetRoomSucceedCallBack later resumes the step named by the shared
 * static sendGetSceneData_from. Static helpers mark a server as unreachable and switch the
 * connection to another open server of the same room type.
 */
using Happy_BuYu.Lobby;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using Happy_BuYu;
using Happy_BuYu.Game;
using System;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using PokerCommon.Model;
using Happy_BuYus.Util;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Panel instance exposed through the static self, which Awake assigns; the static methods
    /// reach the room list and the enter-game path only through it.
    /// </summary>
    public class BY_LbChooseScenePanel : BY_BasePanel
    {
        #region 声明
        private const string TAG = "BY_LbChooseScenePanel ";//--打印用

        /// <summary>
        /// 渔场界面预制体名字
        /// </summary>
        private const string pfbName = "BY_LbChooseScenePanel";

        /// <summary>
        /// lb呼叫ChooseRoomPanel
        /// </summary>
        public const string LB_CALL_CHOOSE_ROOM_PANEL = "lbCallChooseRoomPanel";

        /// <summary>
        /// CheckEnterRoom refuses room type 1 when the player's gun bet is at or above this value.
        /// </summary>
        public const int REFUSE_ENTER_XINSHOU_ROOM_BET = 100;

        public const int sendGetSceneData_to_Game = 1;//从房间选择界面进入Game
        public const int sendGetSceneData_to_SecondLobby = 2;//进入2级大厅
        public const int sendGetSceneData_to_CallEnterGame = 3;//进入CallEnterGame
        public const int sendGetSceneData_to_JudgeBlockRoom = 4;//JudgeBlockRoom
        public const int sendGetSceneData_to_Jiujijing = 5;//JudgeBlockRoom
        /// <summary>
        /// Names the step SendGetRoomSucceedCallBack resumes once room data arrives; the callback
        /// resets it to 0, which matches no branch, so each setting is used once.
        /// </summary>
        public static int sendGetSceneData_from = 0;

        /// <summary>
        /// Shared buffer that GetOpenRoom clears and refills on every call, so a list returned
        /// earlier changes when GetOpenRoom is called again.
        /// </summary>
        static List<FishLobbyInfoDef> lisFishLobbyRoom = new List<FishLobbyInfoDef>();

        public static BY_LbChooseScenePanel self;
        public UIButton BtnStart;
        public UISprite start_spr;
        private List<ShowSceneInfo> m_listShowSceneInfo = new List<ShowSceneInfo>();//场景显示列表,比如四个场景，动画效果就左右显示两个
        /// <summary>
        /// The three carousel slots; MoveSceneLeft and MoveSceneRight rotate these references so
        /// the same three slot objects are reused.
        /// </summary>
        ShowSceneInfo m_CurScene;
        ShowSceneInfo m_BeforeScene;
        ShowSceneInfo m_NextScene;

        ///<summary>
        /// 记录所有中心服务供选择
        /// name第二层标识区分
        /// int公共服，个人专属  1对应公共，0对应个人专属
        ///</summary>
        private List<List<FishLobbyInfoDef>> m_listFishLobbyInfo;//第一层标识class或者int类型转换
        /// <summary>
        /// Built by Init in the same order as the sorted m_listFishLobbyInfo, so an index here and
        /// an index there name the same room group.
        /// </summary>
        public List<SceneInfo> m_lisSceneInfo;
        //player
        public int m_iEnterRoomType;//当前选择的场景，成功进入将上报
        public int m_iEnterRoomType_remember;//上次要进入的房间-用于CallEnterGame请求时中转
        int m_iChosenIndex;//当前选择的索引
        /// <summary>
        /// True for 0.2 s after a carousel move until EndMove clears it; while set, further moves
        /// and entering the centre room are ignored.
        /// </summary>
        bool m_bIsMoving = false;

        #region 加入
        public UIButton btn_ChooseRoom;
        public UISprite start_text;
        /// <summary>
        /// 当前选择房间后，该场景进入的相关信息
        /// </summary>
        public static SceneInfo sceneInfo_Enter;
        #endregion

        #endregion

        #region UI生命周期
        public override void Awake()
        {
            // Assigned before base.Awake so self is already set while the base class initialises.
            self = this;

            base.Awake();
        }
        public override void Start()
        {
            base.Start();

            // The panel starts hidden; StartLoadGameNew activates it again before starting its
            // coroutine, which Unity cannot run on an inactive object.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Fades the panel in from alpha 0 to 1 over 0.1 s with an ease-out curve.
        /// </summary>
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0;
            endAlpha = 1f;
            duration = 0.1f;
            method = UITweener.Method.EaseOut;
            return true;
        }
        #endregion

        #region 显示

    	public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }
        public void Init()
        {
            // With no center-server groups at all, the player is shown an exit-game alert and no
            // lists or slots are built.
            if (BY_CenterServerManage.m_mapFishLobbyInfo.Count == 0)
            {
                //--没有中心服务器
                string err = TAG + "没有中心服务器";
                if (CPrint.isPrint)
                {
                    Debug.LogError(err);
                }
                GameLog.Log_Net(err, string.Empty, 0);
                BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_065") + ", no center server");
                return;
            }
            GameTools.SetPicUISprite(start_text, "by_hd_xuanzuo", true);
            
            m_lisSceneInfo = new List<SceneInfo>();
            m_listFishLobbyInfo = new List<List<FishLobbyInfoDef>>();
            // Groups with keys 6 and 4 are left out of the carousel; the btn_ChooseRoom handler
            // reads room profile 6 on its own.
            foreach (KeyValuePair<int, List<FishLobbyInfoDef>> pair in BY_CenterServerManage.m_mapFishLobbyInfo)
            {
                if (pair.Key == 6)
                {
                    continue;
                }
                if(pair.Key == 4)
                {
                    continue;
                }
                m_listFishLobbyInfo.Add(pair.Value);
            }
            // Sorting makes list order independent of the dictionary's enumeration order.
            m_listFishLobbyInfo.Sort(CompareFishLobbyInfo);
            //--
            for (int i = 0; i < m_listFishLobbyInfo.Count; i++)
            {
                // Only the first server entry of a group is read for the room's name, online count
                // and limits.
                FishLobbyInfoDef fishLobbyInfoDef0 = m_listFishLobbyInfo[i][0];
                int minGunBet = BY_RoomProfiles.GetMinGunBet(fishLobbyInfoDef0.iRoomId);
                // A -1 minimum bet ends Init at once: m_lisSceneInfo keeps only the rooms added so
                // far and the three slots are not set up.
                if(minGunBet == -1)
                {
                    //防止出现128服务器节点，导致无法获取259金币炮台倍率
                    return;
                }
                SceneInfo pSceneInfo = new SceneInfo();
                pSceneInfo.szRoomName = BY_RoomProfiles.GetRoomName(fishLobbyInfoDef0.iRoomId);
                pSceneInfo.onlineNum = fishLobbyInfoDef0.sRoomOnLineNum;
                pSceneInfo.bIsOpen = BY_RoomProfiles.IsOpen(fishLobbyInfoDef0.iRoomId);
                pSceneInfo.sRoomType = (short)fishLobbyInfoDef0.iRoomId;
                //--增加的修改了的属性，可以考虑重新初始化所有属性和ServerType类似
                pSceneInfo.iMinMoneyLimit = fishLobbyInfoDef0.iMinMoneyLimit;
                pSceneInfo.iMaxMoneyLimit = fishLobbyInfoDef0.iMaxMoneyLimit;
                pSceneInfo.iMinGun = minGunBet;
                // Only room type 4 gets free seat choice; every other room type gets false.
                if (pSceneInfo.sRoomType == 4)
                {
                    pSceneInfo.bIfCanChooseSeat = true;
                }
                else
                {
                    pSceneInfo.bIfCanChooseSeat = false;
                }
                m_lisSceneInfo.Add(pSceneInfo);
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "Init() i=" + i + ",房间类型=" + (BY_GlobalData.ROOM_ID)fishLobbyInfoDef0.iRoomId
                        + " (=" + fishLobbyInfoDef0.iRoomId + "),房间名=" + pSceneInfo.szRoomName
                        + ",在线人数=" + fishLobbyInfoDef0.sRoomOnLineNum);
                }
            }
            // Reached only when every group was skipped; the player sees an exit-game alert as in
            // the no-server case.
            if (m_lisSceneInfo.Count <= 0)
            {
                //--没有房间
                string err = TAG + "没有房间信息";
                if (CPrint.isPrint)
                {
                    Debug.LogError(err);
                }
                GameLog.Log_Net(err, string.Empty, 0);
                BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_065") + ",no room");
                return;
            }
            // The fit room goes in the middle slot and its ring neighbours go to the sides. For
            // example, with four rooms and fitIndex 0, the before slot shows index 3 and the next
            // slot shows index 1.
            int fitIndex = FindFitRoom();
            // Each slot registers clicks on its root object and on its choose_room_btn child;
            // OnClick tells them apart by comparing against the current slot objects.
            GameObject tempGo = transform.Find("SceneInfo_0").gameObject;
            m_BeforeScene = new ShowSceneInfo();
            m_BeforeScene.Init(tempGo, GetBeforeScene(m_lisSceneInfo[fitIndex]), 0);
            AddClick(tempGo);
            tempGo = tempGo.transform.Find("choose_room_btn").gameObject;
            AddClick(tempGo);

            tempGo = transform.Find("SceneInfo_1").gameObject;
            m_CurScene = new ShowSceneInfo();
            m_CurScene.Init(tempGo, m_lisSceneInfo[fitIndex], 1);
            AddClick(tempGo);
            tempGo = tempGo.transform.Find("choose_room_btn").gameObject;
            AddClick(tempGo);

            tempGo = transform.Find("SceneInfo_2").gameObject;
            m_NextScene = new ShowSceneInfo();
            m_NextScene.Init(tempGo, GetNextScene(m_lisSceneInfo[fitIndex]), 2);
            AddClick(tempGo);
            tempGo = tempGo.transform.Find("choose_room_btn").gameObject;
            AddClick(tempGo);
        }

        /// <summary>
        /// Finds the first entry with the same room type (index 0 if none matches) and steps back
        /// one, wrapping to the end. With four rooms, index 0 gives 3 and index 2 gives 1; with one
        /// room it returns that same room.
        /// </summary>
        private SceneInfo GetBeforeScene(SceneInfo curScene)
        {
            int tempIndex = 0;
            for (int i = 0; i < m_lisSceneInfo.Count; i++)
            {
                if (m_lisSceneInfo[i].sRoomType == curScene.sRoomType)
                {
                    tempIndex = i;
                    break;
                }
            }

            int BeforeScenedex = tempIndex - 1;
            if (BeforeScenedex < 0)
            {
                BeforeScenedex = m_lisSceneInfo.Count - 1;
            }

            return m_lisSceneInfo[BeforeScenedex];
        }

        /// <summary>
        /// Same lookup as GetBeforeScene but steps forward and wraps to the start: with four rooms,
        /// index 3 gives 0.
        /// </summary>
        private SceneInfo GetNextScene(SceneInfo curScene)
        {
            int tempIndex = 0;
            for (int i = 0; i < m_lisSceneInfo.Count; i++)
            {
                if (m_lisSceneInfo[i].sRoomType == curScene.sRoomType)
                {
                    tempIndex = i;
                    break;
                }
            }

            int NextSceneIndex = tempIndex + 1;
            if (NextSceneIndex == m_lisSceneInfo.Count)
            {
                NextSceneIndex = 0;
            }

            return m_lisSceneInfo[NextSceneIndex];
        }
        #endregion

        #region private functon
        /// <summary>
        /// Opens the first-recharge UI when first pay applies, with ChargeMoney as its callback;
        /// otherwise it opens the pay UI straight away.
        /// </summary>
        private void CallChargePanel()
        {
            if (BY_GlobalData.IsShowFirstPay())
            {
                UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(ChargeMoney), 0f, 0f);
            }
            else
            {
                UI_Pay.OpenUI("101", null);
            }
        }

        private void ChargeMoney()
        {
            UI_Pay.OpenUI("101", null);
        }
        #endregion
        #region public function
        /// <summary>
        /// Sets m_iEnterRoomType from the first entry of group iIndex; an index outside the list
        /// changes only m_iChosenIndex.
        /// </summary>
        public void ChooseRoom(int iIndex)
        {
            m_iChosenIndex = iIndex;
            for (int i = 0; i < m_listFishLobbyInfo.Count; i++)
            {
                if (i == iIndex)
                {
                    BY_LbPlayerNode pMe = GDUtil.myPlay as BY_LbPlayerNode;
                    m_iEnterRoomType = m_listFishLobbyInfo[i][0].iRoomId;
                }
            }
        }

        public void ReChoose()
        {
        }
        public static void OpenCopyMap()
        {
        }

        /// <summary>
        /// Positive x moves the carousel right, any other delta moves it left; drag events arriving
        /// within 0.2 s of a move are dropped by m_bIsMoving.
        /// </summary>
        protected override void OnDrag(GameObject go, Vector2 delta)
        {
            if (go == m_CurScene.ObjSceneInfo || go == m_BeforeScene.ObjSceneInfo || go == m_NextScene.ObjSceneInfo)
            {
                if (delta.x > 0)
                {
                    MoveSceneRight();
                }
                else
                {
                    MoveSceneLeft();
                }
            }
        }
        /// <summary>
        /// Side slots rotate the carousel, while the centre slot and its choose button act on the
        /// current room. Checks compare against the slot references as they are now, so after a
        /// rotation the same object can mean a different action.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (go == m_BeforeScene.ObjSceneInfo)
            {
                MoveSceneRight();
            }
            else if (go == m_CurScene.ObjSceneInfo)
            {
                if (m_bIsMoving)
                {
                    //证明正在移动中
                    return;
                }
                GotoRoom(m_CurScene.DataSceneInfo);
            }
            else if (go == m_NextScene.ObjSceneInfo)
            {
                MoveSceneLeft();
            }
            else if (go == m_CurScene.choose_room_btn.gameObject)//custom添加，自由选择场次
            {
                if (m_bIsMoving)
                {
                    //证明正在移动中
                    return;
                }
                GotoChooseRoom();
            }
            else if (go == BtnStart.gameObject)
            {//根据玩家的条件进入房间
                // The start button ignores the carousel position and enters whatever room
                // FindFitRoom picks.
                int roomIndex = FindFitRoom();
                GotoRoom(m_lisSceneInfo[roomIndex]);
            }
            else if(go == btn_ChooseRoom.gameObject)
            {
                BY_LbPlayerNode pPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
                // Room profile 6 supplies both thresholds here: a gun bet below its minimum bet or
                // gold below its minimum both stop with an inside message. GotoChooseRoom then
                // checks the gold minimum of profile 3 again.
                RoomAttribute pRoomAttri = BY_RoomProfiles.GetRoomAttri(6);
                if (CPrint.isPrint) Debug.LogWarning(TAG + "name=" + pRoomAttri.m_strRoomName);
                int iJoinMinBet = BY_RoomProfiles.GetMinGunBet(6);
                if (pPlayerNode.m_iGunBetValue < iJoinMinBet)
                {
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_309", iJoinMinBet));
                    return;
                }
                int iJoinMinGold = BY_RoomProfiles.GetInitiativeGoldMin(6);
                if (iJoinMinGold > pPlayerNode.m_iMoney)
                {
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_313", iJoinMinGold));
                    return;
                }
                if (CPrint.isPrint) Debug.LogWarning(TAG + "BY_LbChooseScenePanel.self.GotoChooseRoom ====");
                self.GotoChooseRoom();
            }
        }

        //--新方法-进入场景

        public void GotoRoom_GoPlay(bool isChangeCommon = false)
        {
            // Returns at once when function "203" is reported closed.
            if(!FunctionControl.GetFunctionIsOpen("203", true))
            {
                return;
            }
            // When room data is missing, a room-list request is sent with from 1 and nothing else
            // happens on this call.
            if(CheckAndSendGetRoomListInfoReq(1))
            {
                return;
            }
            BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
            // With zero or negative gold the charge alert is shown instead of an entry attempt.
            if (myPlay.m_iMoney <= 0)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_066"), string.Empty, CallChargePanel, true, null, 10, CallChargePanel);
            }
            else
            {
                //--用于初始化渔场界面消息、主界面消息等部分进入参数--目前是根据房间来总体配置的（必须在BY_AwardPoolPanel.CreateShowServerSyncFishAward方法前面，因为消息初始化渔场消息的时候用的BY_GlobalData.g_ShowServerInfo）
                GotoRoom(m_lisSceneInfo[FindFitRoom()]);
                // Selecting common mode happens after GotoRoom returns, so it is set whatever the
                // entry check decided.
                if (isChangeCommon)
                {
                    UI_ModeSelect.index_ModeSelected = UI_ModeSelect.ModeIndex.Index_Common;
                }
                BY_AlertPanel.m_instance.isInClubUI = false;
            }
        }

        ///<summary>
        /// 检测是否获取了房间信息,==true时应该有异常情况
        ///</summary>
        public static bool CheckAndSendGetRoomListInfoReq(int from)
        {
            if (CPrint.isPrint)
            {
                if (BY_CenterServerManage.m_mapFishLobbyInfo != null)
                {
                    Debug.LogWarning(TAG + "检测是否获取了房间信息,from=" + from + ",m_mapFishLobbyInfo.Count=" + BY_CenterServerManage.m_mapFishLobbyInfo.Count);

                }
                else
                {
                    Debug.LogWarning(TAG + "检测是否获取了房间信息,from=" + from + ",m_mapFishLobbyInfo=" + BY_CenterServerManage.m_mapFishLobbyInfo);

                }
                if (self != null)
                {
                    if (self.m_lisSceneInfo != null)
                    {
                        Debug.LogWarning(TAG + "检测是否获取了房间信息,from=" + from + ",self.m_lisSceneInfo.Count=" + self.m_lisSceneInfo.Count);

                    }
                    else
                    {
                        Debug.LogWarning(TAG + "检测是否获取了房间信息,from=" + from + ",m_lisSceneInfo=" + self.m_lisSceneInfo);

                    }
                }
                else
                {
                    Debug.LogWarning(TAG + "检测是否获取了房间信息,from=" + from + ",self=" + self);

                }
            }
            if (BY_CenterServerManage.m_mapFishLobbyInfo == null || BY_CenterServerManage.m_mapFishLobbyInfo.Count <= 0
                || self == null || self.m_lisSceneInfo == null || self.m_lisSceneInfo.Count <= 0)
            {
                //--没有获取房间信息，需要发送http消息，获取房间消息
                BY_LbHttpMsgReq.SendGetRoomListInfoReq(0, from);
                return true;
            }
            return false;
        }

        ///<summary>
        /// 发送获取房间请求成府后--继续往下执行执行该方法
        ///</summary>
        public static void SendGetRoomSucceedCallBack()
        {
            if (CPrint.isPrint) Debug.LogWarning(TAG + "发送获取房间请求成功后的继续往下执行调用,from=" + sendGetSceneData_from);

            if (sendGetSceneData_from == sendGetSceneData_to_Game)
            {
                //--进入房间--成败
                if (self != null)
                {
                    self.GotoRoom_GoPlay(true);
                }
            }
            else if (sendGetSceneData_from == sendGetSceneData_to_SecondLobby)
            {
                //--回到2级大厅
                if (UI_ModeSelect.self != null)
                {
                    UI_ModeSelect.self.OnClickBtnToSecondLobby();
                }
            }
            else if (sendGetSceneData_from == sendGetSceneData_to_CallEnterGame)
            {
                //--CallEnterGame
                if (self != null)
                {
					// FindFitRoom and the private GotoRoom overwrite m_iEnterRoomType, so the
					// value CallEnterGame saved before requesting data is restored before
					// retrying.
					self.m_iEnterRoomType = self.m_iEnterRoomType_remember;
					if (CPrint.isPrint) Debug.LogError(TAG + " SendGetRoomSucceedCallBack--还原---m_iEnterRoomType=" + self.m_iEnterRoomType);
					self.CallEnterGame();
                }
            }
            else if(sendGetSceneData_from == sendGetSceneData_to_JudgeBlockRoom)
            {
				//--JudgeBlockRoom
				BY_LbMainMediator.Instance.JudgeBlockRoom(BY_GlobalData.m_iCentServerID);
            }
            else if (sendGetSceneData_from == sendGetSceneData_to_Jiujijing)
            {
                BY_LbMainMediator.EnterRoom();
            }
            sendGetSceneData_from = 0;
        }
        public void GotoRoom(int index)
        {
            if (CPrint.isPrint) Debug.LogWarning(TAG + "GotoRoom() m_lisSceneInfo.Count" + m_lisSceneInfo.Count);
            // An index at or past the end of the list does nothing.
            if (m_lisSceneInfo != null && index < m_lisSceneInfo.Count)
            {
                GotoRoom(m_lisSceneInfo[index]);
            }
        }

        public void GotoNewRoom()
        {
            // Always enters the second room in the list, so at least two rooms must exist.
            GotoRoom(m_lisSceneInfo[1]);
        }

        ///<summary>
        /// 0可以进入，2没有房间，3金币不足，去充值，4其他原因
        ///</summary>
        public int CheckRoom(int index, ref string szReason)
        {
            if (CPrint.isPrint) Debug.LogWarning(TAG + "CheckRoom() 房间列表总数=" + m_lisSceneInfo.Count);
            if(index == 3 || index == 4)
            {
                szReason = "尚未开放";
                return 4;
            }
            if (m_lisSceneInfo != null && index < m_lisSceneInfo.Count)
            {
                if (CPrint.isPrint) Debug.LogWarning(TAG + "CheckRoom() 检测房间=" + m_lisSceneInfo[index].szRoomName);
                return CheckEnterRoom(m_lisSceneInfo[index], ref szReason);
            }
            szReason = "尚未开放";
            return 4;
        }
        #endregion
        #region private function
        //+++++++++++++++++++private 
        private void GotoRoom(SceneInfo DataSceneInfo)
        {//特定方法专用，如果引用多处应重新设计方法
            sceneInfo_Enter = DataSceneInfo;

            if (CPrint.isPrint) Debug.LogWarning(TAG + "GotoRoom() 准备进入房间名=" + DataSceneInfo.szRoomName + ",房间id=" + (BY_GlobalData.ROOM_ID)DataSceneInfo.sRoomType + " (=" + DataSceneInfo.sRoomType + ")");
            string szContent = string.Empty;
            int iResult = CheckEnterRoom(DataSceneInfo, ref szContent);
            m_iEnterRoomType = DataSceneInfo.sRoomType;
            BY_AwardPoolPanel.noMoney_roomType = DataSceneInfo.sRoomType;
            BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 121, TAG + "进入房间-条件iResult:" + iResult);
            if (iResult == 0)
            {//0可以进入，2没有房间，3金币不足，去充值，4其他原因
                //简化进入游戏请求
                CallEnterGame2();
            }
            else if (iResult == 2 || iResult == 4)
            {
                BY_AlertPanel.m_instance.Display(szContent);
                InsideMsgUtil.SendInsideMsg("msg103", szContent);
            }
            else if (iResult == 3)
            {
                BY_AlertPanel.m_instance.Display(szContent, string.Empty, CallChargePanel, false, null, 0, CallChargePanel);
                InsideMsgUtil.SendInsideMsg("msg103", szContent);
            }
        }

        /// <summary>
        /// 进入自选房间
        /// </summary>
        public void GotoChooseRoom()
        {
            BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
            int iJoinMinGold = BY_RoomProfiles.GetInitiativeGoldMin(3);
            if (iJoinMinGold > myPlay.m_iMoney)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_067", iJoinMinGold), string.Empty, CallChargePanel, false, null, 10, CallChargePanel);
                return;
            }
           
            if(CPrint.isPrint) Debug.LogError(TAG + "DateTime.Now=" + (DateTime.Now - myPlay.m_dtGetRoomList).TotalSeconds);
            
            //--配置数据大于10分钟重新获取房间信息
            if ((DateTime.Now - myPlay.m_dtGetRoomList).TotalSeconds > 10 * 60)
            {
                BY_LbHttpMsgReq.SendGetRoomListInfoReq(1, -1);
                return;
            }
            else
            {
                if(CPrint.isPrint) Debug.LogError(TAG + "打开自选房界面");
                InsideMsgUtil.SendInsideMsg(LB_CALL_CHOOSE_ROOM_PANEL, null);
            }
        }

        /// <summary>
        /// With four rooms showing 3, 0, 1, a left move shows 0, 1, 2: the old before slot takes
        /// room 2 (after the old next room 1) and becomes the next slot.
        /// </summary>
        private void MoveSceneLeft()
        {
            if (m_bIsMoving)
            {
                return;
            }
            m_bIsMoving = true;
            // The scene that wraps around is refilled with the one after the old next scene,
            // so the three slots stay in ring order. Slot references rotate so that next becomes
            // current.
            m_BeforeScene.MoveToLeft(GetNextScene(m_NextScene.DataSceneInfo));
            m_CurScene.MoveToLeft();
            m_NextScene.MoveToLeft();
            ShowSceneInfo temp = m_BeforeScene;
            m_BeforeScene = m_CurScene;
            m_CurScene = m_NextScene;
            m_NextScene = temp;
            // EndMove is called by name after 0.2 s, matching the slot tween; until then
            // m_bIsMoving blocks input.
            Invoke("EndMove", 0.2f);
        }

        /// <summary>
        /// With four rooms showing 3, 0, 1, a right move shows 2, 3, 0: the old next slot takes
        /// room 2 and becomes the before slot.
        /// </summary>
        private void MoveSceneRight()
        {
            if (m_bIsMoving)
            {
                return;
            }
            m_bIsMoving = true;
            m_BeforeScene.MoveToRight();
            m_CurScene.MoveToRight();
            // This mirrors MoveSceneLeft. The wrapping slot takes the one before the old previous
            // scene.
            m_NextScene.MoveToRight(GetBeforeScene(m_BeforeScene.DataSceneInfo));
            ShowSceneInfo temp = m_NextScene;
            m_NextScene = m_CurScene;
            m_CurScene = m_BeforeScene;
            m_BeforeScene = temp;
            Invoke("EndMove", 0.2f);
        }

        /// <summary>
        /// Cancelling every pending EndMove call clears any extra queued call so the flag is reset
        /// just once.
        /// </summary>
        void EndMove()
        {
            CancelInvoke("EndMove");
            m_bIsMoving = false;
        }

        /// <summary>
        /// 点击开始按钮
        /// </summary>
        public void ClickStartBtn()
        {
            OnClick(BtnStart.gameObject);
        }

        /// <summary>
        /// A group whose first entry has server id 4 sorts after all others; the rest go in
        /// ascending server id. For example, ids 4, 2, 1 sort to 1, 2, 4. Equal ids never return 0,
        /// so their order is not fixed.
        /// </summary>
        private int CompareFishLobbyInfo(List<FishLobbyInfoDef> x, List<FishLobbyInfoDef> y)
        {
            if (x[0].iServerId == 4)
            {//--土豪秒杀应放到最后
                return 1;
            }
            else if (y[0].iServerId == 4)
            {//--土豪秒杀应放到最后
                return -1;
            }
            if (x[0].iServerId < y[0].iServerId)
                return -1;
            return 1;
        }

      

        /// <summary>
        /// 查找合适的房间
        /// </summary>
        /// <returns></returns>
        public int FindFitRoom(bool isAutoMove = false)
        {
            BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
            int defaultIndex = 0;
            int autoMoveIndex = -1;
            int tempType = m_lisSceneInfo[0].sRoomType;
            m_iEnterRoomType = tempType;
            for (int i = m_lisSceneInfo.Count - 1; i > 0; i--)
            {//--从大房间开始，检测第一个能进入的房间-当前如果打开80房间，20倍炮，检测的时候从80房间开始
                tempType = m_lisSceneInfo[i].sRoomType;
                if (BY_GlobalData.IsAllMatchRoom(tempType))
                {
                    continue;
                }

                if (myPlay.m_iGunBetValue < BY_RoomProfiles.GetMinGunBet(tempType))
                {//--炮台倍率小于该房间最低倍率
                    continue;
                }             
                if (myPlay.m_iMoney < BY_RoomProfiles.GetRecommendationGoldMin(tempType))
                {//--自己的金币低于该房间推荐最低金币
                    continue;
                }
                if (!BY_RoomProfiles.IsOpen(tempType))
                {//--关闭
                    continue;
                }

                m_iEnterRoomType = tempType;
                defaultIndex = i;
                autoMoveIndex = i;
                break;
            }
            // noMoney_roomType always matches m_iEnterRoomType as chosen here.
            BY_AwardPoolPanel.noMoney_roomType = m_iEnterRoomType;
            if (isAutoMove)
            {
                return autoMoveIndex;
            }
            else
            {
                return defaultIndex;
            }
        }

        /// <summary>
        /// 0可以进入，2没有房间，3金币不足，去充值，4其他原因
        /// </summary>
        /// <param name="DataSceneInfo"></param>
        /// <returns></returns>
        public int CheckEnterRoom(SceneInfo DataSceneInfo, ref string szReason)
        {
            int enterRoomType = DataSceneInfo.sRoomType;
            BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
            if (CPrint.isPrint) Debug.LogWarning(TAG + "CheckEnterRoom() 判断房间id=" + (BY_GlobalData.ROOM_ID)enterRoomType + " (=" + enterRoomType + ")");
            if (!BY_RoomProfiles.IsOpen(enterRoomType))
            {
                szReason = "暂未开放，敬请期待";
                return 4;
            }
            if (!BY_CenterServerManage.m_mapFishLobbyInfo.ContainsKey(enterRoomType))
            {
                szReason = ("无该房间信息,类型=" + enterRoomType);
                return 4;
            }
            if (myPlay.m_iGunBetValue < DataSceneInfo.iMinGun)
            {
                if (CPrint.isPrint) Debug.LogWarning(TAG + "CheckEnterRoom() 玩家炮台倍率" + myPlay.m_iGunBetValue + "低于房间倍率" + DataSceneInfo.iMinGun + "无法进入");
                szReason = ("炮台低于房间进入限制");
                return 4;
            }
            if (BY_CenterServerManage.m_mapFishLobbyInfo[enterRoomType].Count <= 0)
            {
                szReason = ("(1)无空置房间,类型=" + enterRoomType);
                return 2;
            }
            if (myPlay.m_iMoney > DataSceneInfo.iMaxMoneyLimit)
            {
                szReason = ("金币高于房间进入限制");
                return 2;
            }
            int GoldMin = BY_RoomProfiles.GetInitiativeGoldMin(enterRoomType);
            if (GoldMin > myPlay.m_iMoney)
            {
                szReason = ( DataSceneInfo.szRoomName + "需要玩家金币数量大于" + GoldMin + "才可进入");
                return 3;
            }

            if (enterRoomType == 1)
            {
                if (myPlay.m_iGunBetValue >= REFUSE_ENTER_XINSHOU_ROOM_BET)
                {
                    szReason = "您的炮台等级高于本房间限制，\n试试其他房间吧";
                    return 2;
                }
                // Room type 1 also refuses a player whose gun already meets room type 2's minimum
                // bet and whose gold exceeds room type 1's initiative maximum.
                if (myPlay.m_iGunBetValue >= BY_RoomProfiles.GetMinGunBet(enterRoomType + 1) && myPlay.m_iMoney > BY_RoomProfiles.GetInitiativeGoldMax(enterRoomType))
                {
                    szReason = "您已超过进入该房间的条件!\n试试其他房间吧";
                    return 2;
                }
            }
            // An entry passes only if it is checked, reachable and inside its opening hours right
            // now.
            List<FishLobbyInfoDef> lisRoom = GetOpenRoom(BY_CenterServerManage.m_mapFishLobbyInfo[enterRoomType]);
            if (lisRoom.Count <= 0)
            {
                szReason = ("(2)无空置房间,类型=" + enterRoomType + ",该类房间数=" + BY_CenterServerManage.m_mapFishLobbyInfo[enterRoomType].Count);
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// 设置进入的房间类型
        /// </summary>
        /// <param name="iEnterRoomType"></param>
        public void SetEnterRoomType(int iEnterRoomType)
        {
            m_iEnterRoomType = iEnterRoomType;
        }
        
     

        /// <summary>
        /// 检查网络等状态后-发送请求-进入
        /// </summary>
        public void CallEnterGame2()
        {
            // Players who are not new go through the free-memory check, with CallEnterGame as its
            // callback; when that check returns false, CallEnterGame runs at once.
            if (!BY_GlobalData.g_bIsNewer)
            {
                if (!BY_AlertPanel.AlertFreeMemoryNotEnough(CallEnterGame, true))
                {
                    CallEnterGame();
                }
            }
            else
            {
                CallEnterGame();
            }
        }

        /// <summary>
        /// 发送进渔场的请求
        /// </summary>
        public void CallEnterGame()
        {
            //--需要先获取该房间信息

            if(CheckAndSendGetRoomListInfoReq(3))
            {
                m_iEnterRoomType_remember = m_iEnterRoomType;
				if (CPrint.isPrint) Debug.LogError(TAG + "CallEnterGame---记录 m_iEnterRoomType=" + m_iEnterRoomType);
				return;
            }

            if (CPrint.isPrint)  Debug.LogWarning(TAG + "CallEnterGame() 房间id=" + (BY_GlobalData.ROOM_ID)m_iEnterRoomType + " =" + m_iEnterRoomType + ",m_strDownloadUrl=" + BY_LoginMainMediator.m_strDownloadUrl);
            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 72);
            BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 122, TAG + "发送进渔场请求");

            BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
            // Saved so SetFishLobbyInfo_IsUnableToConnect and EnterNextFishLobby_CanConnect later
            // look in the same room-type group.
            BY_GlobalData.m_serverRoomType = (BY_GlobalData.ROOM_ID)m_iEnterRoomType;
            if (CPrint.isPrint)  Debug.LogWarning(TAG + "房间id=" + (BY_GlobalData.ROOM_ID)m_iEnterRoomType + " (=" + m_iEnterRoomType + ")");

            //--设置网络连接
            List<FishLobbyInfoDef> listOpenRoom = GetOpenRoom(BY_CenterServerManage.m_mapFishLobbyInfo[(int)m_iEnterRoomType]);
            int randomIDnex = 0;
            // A random server spreads players over the open servers; Next(Count) returns 0 to
            // Count-1, and a single server is used without drawing.
            if (listOpenRoom.Count > 1)
            {
                randomIDnex = BY_LbCommMethod.g_random.Next(listOpenRoom.Count);
            }
            BY_GlobalData.m_szIp = listOpenRoom[randomIDnex].szServerIp;
            BY_GlobalData.m_iPort = (uint)listOpenRoom[randomIDnex].iServerPort;
            BY_GlobalData.g_szIntranetIp = listOpenRoom[randomIDnex].szIntranetIp;
            BY_GlobalData.g_iIntranetPort = listOpenRoom[randomIDnex].iIntranetPort;
            // The table choice is reset to 0 for this entry.
            BY_GlobalData.g_iChooseTableNum = 0;
            if (CPrint.isPrint) Debug.LogWarning(TAG + "CallEnterGame() connect: ip=" + BY_GlobalData.m_szIp + ":" + BY_GlobalData.m_iPort + ",内网ip=" + BY_GlobalData.g_szIntranetIp + ":" + BY_GlobalData.g_iIntranetPort);

            BY_LbHttpMsgReq.SendGameStartReq();
        }
        /// <summary>
        /// 开始加载游戏场景
        /// </summary>
        public void StartLoadGame()
        {
            UI_Loading.InitLoad(true, StartLoadGameNew, null, false);
        }

        public void StartLoadGameNew(object value)
        {
            UIManager.HideUI(UI_Id.UIId_Lb_IslandInfo);

            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 74);

            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            //赋值财富值
            BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
            // Player values are copied into the global data, and the current gun count is kept as
            // lastGunNum, before the game scene loads.
            BY_GlobalData.LBSetGlobalDate(myPlay);
            BY_GlobalData.lastGunNum = BY_GlobalData.currentGunNum;
            StartCoroutine(LoadGameSence());
        }
        /// <summary>
        /// The heartbeat stops before the scene change, and the lobby is left right after LoadLevel
        /// is issued. The loop then yields each frame while Application.isLoadingLevel reports
        /// loading.
        /// </summary>
        IEnumerator LoadGameSence()
        {
            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 76);
            BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 124, TAG + " 加载BY_Game预设");

            CHeart.StopSendHeart();
            
            Application.LoadLevel(BY_GlobalData.unitySceneNameArr[2]);

            BY_LbCommMethod.LeaveLobby();
            while (Application.isLoadingLevel)
            {//加载游戏场景0
                yield return 0;
            }
        }
        /// <summary>
        /// 判断没满的房子
        /// </summary>
        /// <returns>没满的房子集合</returns>
        static List<FishLobbyInfoDef> GetOpenRoom(List<FishLobbyInfoDef> pFishLobbyInfo)
        {
            string result = TAG + "GetOpenRoom() 该类型房间数=" + pFishLobbyInfo.Count;
            if (lisFishLobbyRoom == null)
            {
                lisFishLobbyRoom = new List<FishLobbyInfoDef>();
            }
            else
            {
                lisFishLobbyRoom.Clear();
            }
            // Local clock hour, 0 to 23, compared against each entry's window.
            int iHour = DateTime.Now.Hour;
            for (int i = 0; i < pFishLobbyInfo.Count; i++)
            {
                FishLobbyInfoDef info = pFishLobbyInfo[i] as FishLobbyInfoDef;
                if (info.sChecked < 1)
                {
                    continue;
                }
                if (info.isUnableToConnect)
                {
                    result += ("\r\n 此房间不能连接," + info.GetPrintInfo());
                    continue;
                }
                // A window whose start hour is not after its end hour is accepted while the hour
                // is between the start and the end. For example, 10 and 12 accept hours 10
                // through 12. A window whose start is after its end wraps past midnight. For
                // example, 22 and 2 accept hours 22 and 23, and every hour below 2.
                if (info.iBegineTime <= info.iEndTime)
                {
                    if (iHour >= info.iBegineTime && iHour <= info.iEndTime)
                    {
                        lisFishLobbyRoom.Add(info);
                    }
                }
                else
                {
                    if (iHour >= info.iBegineTime || iHour < info.iEndTime)
                    {
                        lisFishLobbyRoom.Add(info);
                    }
                }
            }
            result += "\r\n 可连接房间数=" + lisFishLobbyRoom.Count;
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), result, true);
            if (CPrint.isPrint)  Debug.LogWarning(result);

            return lisFishLobbyRoom;
        }

        /// <summary>
        /// 设置中心服务器不能连接状态
        /// </summary>
        /// <param name="ipStr"></param>
        /// <param name="port"></param>
        /// <param name="from">1中心服务器连接失败，2尝试连接下一个中心服务器失败(1和2发送请求错误日志)，3链接socket失败</param>
        public static void SetFishLobbyInfo_IsUnableToConnect(string ipStr, int port, int from)
        {
            string[] pIpAndPortArr = Sdk.Tools.splitStr(ipStr, "|", false);
            string strIp = string.Empty;
            if (pIpAndPortArr != null)
            {
                strIp = pIpAndPortArr[0];//去掉端口号
            }
            string result = "BY_LbChooseScenePanel 设置某中心服务器为不能连接状态,from=" + from + ",房间id=" + BY_GlobalData.m_serverRoomType + ",ip=" + ipStr + ":" + port
                + ",m_mapFishLobbyInfo.Count=" + BY_CenterServerManage.m_mapFishLobbyInfo.Count;
            if (BY_CenterServerManage.m_mapFishLobbyInfo.Count > 0)
            {
                // The group is looked up by the room type CallEnterGame stored in
                // m_serverRoomType.
                List<FishLobbyInfoDef> pFishLobbyInfo = BY_CenterServerManage.m_mapFishLobbyInfo[(int)BY_GlobalData.m_serverRoomType];
                result += ",pFishLobbyInfo=" + pFishLobbyInfo;
                if (pFishLobbyInfo != null)
                {
                    for (int i = 0; i < pFishLobbyInfo.Count; i++)
                    {
                        FishLobbyInfoDef infoDef = pFishLobbyInfo[i] as FishLobbyInfoDef;
                        if (infoDef.szServerIp.Equals(strIp) && infoDef.iServerPort == port)
                        {
                            infoDef.isUnableToConnect = true;
                            result += ("\r\n,1 设置某中心服务器为不能连接状态," + infoDef.GetPrintInfo());
                            break;
                        }
                        if (infoDef.szIntranetIp.Equals(strIp) && infoDef.iIntranetPort == port)
                        {
                            infoDef.isUnableToConnect = true;
                            result += ("\r\n,2 设置某中心服务器为不能连接状态," + infoDef.GetPrintInfo());
                            break;
                        }
                    }
                }
            }
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), result, true);
            if (CPrint.isPrint)  Debug.LogWarning(result);
        }

        /// <summary>
        /// 寻找下一个中心服务器
        /// </summary>
        /// <returns>是否找到可连接的中心服务器</returns>
        public static bool EnterNextFishLobby_CanConnect(int from = 0, string setNetKey = null)
        {
            string result = "BY_LbChooseScenePanel from=" + from + ",准备连接其它中心服务器,房间id=" + BY_GlobalData.m_serverRoomType
                + "(=" + BY_GlobalData.m_serverRoomType + "),m_mapFishLobbyInfo.Count=" + BY_CenterServerManage.m_mapFishLobbyInfo.Count;
            if (BY_CenterServerManage.m_mapFishLobbyInfo.Count > 0)
            {
                List<FishLobbyInfoDef> listOpenRoom = GetOpenRoom(BY_CenterServerManage.m_mapFishLobbyInfo[(int)BY_GlobalData.m_serverRoomType]);

                if (listOpenRoom.Count <= 0)
                {
                    result += "\r\n,没有可以连接的中心服务器了";
                    Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), result, true);
                    if (CPrint.isPrint)  Debug.LogWarning(result);
                    return false;
                }
                // Set only once an open server has been found.
                BY_GlobalData.isConnecting_CenterServer = true;
                int randomIDnex = BY_LbCommMethod.g_random.Next(listOpenRoom.Count);
                BY_GlobalData.m_szIp = listOpenRoom[randomIDnex].szServerIp;
                BY_GlobalData.m_iPort = (uint)listOpenRoom[randomIDnex].iServerPort;
                BY_GlobalData.g_szIntranetIp = listOpenRoom[randomIDnex].szIntranetIp;
                BY_GlobalData.g_iIntranetPort = listOpenRoom[randomIDnex].iIntranetPort;
                result += ("\r\n,该类房间数="
                    + BY_CenterServerManage.m_mapFishLobbyInfo[(int)BY_GlobalData.m_serverRoomType].Count
                    + ",可进数=" + listOpenRoom.Count + ",将进" + BY_GlobalData.m_szIp + ":" + BY_GlobalData.m_iPort + "," + listOpenRoom[randomIDnex].GetPrintInfo());
                Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), result, true);
                if (CPrint.isPrint)  Debug.LogWarning(result);
            }
            else
            {
                return false;
            }

            //--
            PokerCommon.Model.GlobalData.FactoryGlobalParams pDataBase = GDUtil.globalParams;
            if (CPrint.isPrint) Debug.LogWarning(TAG + "是否是免流量用户（免流量用内网ip）=" + BY_CenterServerManage.isUseFreeFlow);
            if (!BY_CenterServerManage.isUseFreeFlow)
            {
                pDataBase.SetOnlyGameInfo(BY_GlobalData.m_szIp,BY_GlobalData.m_iPort, BY_GlobalData.g_szIntranetIp,(uint)BY_GlobalData.g_iIntranetPort);
            }
            else
            {
                pDataBase.SetOnlyGameInfo(BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort, BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort);
            }

            string netKey = pDataBase.m_strKey;
            if (!string.IsNullOrEmpty(setNetKey))
            {
                netKey = setNetKey;
            }

            DispatcherUtil.GetDispatcher(netKey).ChangeConnect(pDataBase.m_strIP, pDataBase.m_iPort, pDataBase.m_strIntranetIP, pDataBase.m_iIntranetPort);
            //--
            return true;
        }
        #endregion

        /// <summary>
        /// Shows the panel if it already exists; otherwise opens its prefab by path and by type
        /// name.
        /// </summary>
        public static void LoadUI()
        {
            if (self != null)
            {
                self.ShowUI();
                return;
            }
            UIManager.OpenUI("-207", "Common/ui/prefab/Lobby/" + pfbName, "Happy_BuYu.Lobby." + pfbName);
        }

        /// <summary>
        /// 从Lib读取文本
        /// </summary>
        private void LabReadMoreFormLib()
        {
            // The start sprite is set only when isReadFromLib is true.
            if (!isReadFromLib)
            {
                return;
            }
            GameTools.SetPicUISprite(start_spr, "by_lobby_tt_btn_xz", true);
        }
    }
}
