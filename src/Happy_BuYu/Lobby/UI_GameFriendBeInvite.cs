/*
 * Queues friend invitations received as JSON and shows them one at a time in a dialog that can
 * take the player to the inviter's room. ReceiveBeInviteMessage parses eight strings per
 * invitation, puts new ones at the front of receiveList and calls OpenUI. OpenUI then opens the
 * dialog, postpones it or discards the whole queue, depending on loading, a refusal cooldown, the
 * player's bet and the current mode. ShowUI pops the front entry, copies its server ID and table
 * number into UI_GameFriend's statics and fills the labels once the room server list is known.
 * Agreeing leaves the current mode and lets Agree point the room-list connection at the chosen
 * server; EnterChooseRoom sends the table request.
 */
using Happy_BuYu;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Miner;
using Happy_BuYu.UITool;
using PokerCommon.Model;
using PokerCommon.Util;
using Sdk;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_GameFriendBeInvite : BY_BasePanel
    {
        private const string TAG = "UI_GameFriendBeInvite ";

        public static UI_GameFriendBeInvite self;

        public UIButton btn_agree;

        public UIButton btn_refuse;

        public UILabel lab_lv;

        public UILabel lab_paobei;

        public UILabel lab_room;

        public UILabel lab_name;

        public UILabel lab_info;

        public UITexture head_tex;

        public UISprite spr_sex;

        /// <summary>
        /// The invitation being shown: element 0 name, 1 sex, 2 head URL, 3 level, 4 bet, 5 server
        /// ID and 7 table number, as read by ShowUI and Init.
        /// </summary>
        public string[] infoArr;

        
        /// <summary>
        /// Pending invitations, newest first; HideUI and several OpenUI filters empty it.
        /// </summary>
        public static List<string[]> receiveList = new List<string[]>();

        public static bool isConnectFromGameFriend = false;//当前是否正在连接房间（由好友邀请而主动断开连接房间）

        /// <summary>
        /// Lets Agree proceed even when the dialog is no longer open; ShowUI clears it.
        /// </summary>
        public static bool isBackFormFishScene = false;//是否是正在从捕鱼单机切回到大厅

        /// <summary>
        /// Server time in ms of the last refusal; OpenUI shows nothing for 3 * 60 * 1000 = 180000
        /// ms after it.
        /// </summary>
        public static long refuseTime = 0; //拒绝的时间

        public static void OpenUI()
        {
            
            if (receiveList.Count > 0)
            {
                // While the loading screen is up or within three minutes of a refusal the queue is
                // kept, so a later call can still show it; each filter after these discards every
                // queued invitation.
                if (UI_Loading.m_loadingGo != null && UI_Loading.m_loadingGo.activeSelf)
                {
                    return;
                }
                if (BY_GlobalData.GetServerTime() - refuseTime < (3 * 60 * 1000))   //3分钟之内
                {
                    return;
                }
                //过滤掉炮倍不够
                if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
                {
                    BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
                    // Invitations are only shown at a bet of at least 300, the same threshold
                    // UI_GameFriend uses before inviting.
                    if (play.m_iGunBetValue < 300)
                    {
                        receiveList.Clear();
                        return;
                    }
                }
                else if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
                {
                    BY_GamePlayerNode play = GDUtil.myPlay as BY_GamePlayerNode;
                    if (play.m_iCurMaxBetValue < 300)
                    {
                        receiveList.Clear();
                        return;
                    }
                }

                if (UI_PayWait.Self != null && UI_PayWait.Self.gameObject.activeSelf)
                {
                    receiveList.Clear();
                    return;
                }

                //屏蔽已经在匹配房间的时候
                if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
                {
                    BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
                    if (globalParam.m_bIsFastMatchRoom)
                    {
                        receiveList.Clear();
                        return;
                    }
                }

                // A running miner game or an active miner matching screen also drops the queue.
                if (BY_MinerGame.GetInstance() != null || (UI_MinerMatching.self != null && UI_MinerMatching.self.gameObject != null && UI_MinerMatching.self.gameObject.activeSelf))
                {
                    receiveList.Clear();
                    return;
                }



                UIManager.OpenUI(UI_Id.UIId_GameFriendBeInvite, null, 0f, 0f);
            }
            else
            {
                // With nothing queued the dialog is hidden.
                receiveList.Clear();
                UIManager.HideUI(UI_Id.UIId_GameFriendBeInvite);
            }
        }


        //受到好友邀请的消息
        //昵称、性别、头像、等级、炮倍、服务器id、桌子号
        public static void ReceiveBeInviteMessage(string dataStr)
        {
            if (string.IsNullOrEmpty(dataStr))
            {
                return;
            }
            string[] infoArr = null;
            try
            {
                // Elements 0 to 7 of the payload are read by index as strings.
                JSONObject d = JSON.Load(dataStr);

                infoArr = Tools.addToStrArr(infoArr, d.optString(0));
                infoArr = Tools.addToStrArr(infoArr, d.optString(1));
                infoArr = Tools.addToStrArr(infoArr, d.optString(2));
                infoArr = Tools.addToStrArr(infoArr, d.optString(3));
                infoArr = Tools.addToStrArr(infoArr, d.optString(4));
                infoArr = Tools.addToStrArr(infoArr, d.optString(5));
                infoArr = Tools.addToStrArr(infoArr, d.optString(6));
                infoArr = Tools.addToStrArr(infoArr, d.optString(7));


                if (infoArr == null)
                {
                    return;
                }

                // Duplicates are matched on element 0 only; a repeat keeps the older queued entry
                // and its data.
                bool isIn = false;
                for (int i = 0; i < receiveList.Count; i++)
                {
                    if (receiveList[i][0].Equals(infoArr[0]))//为好友id
                    {
                        isIn = true;
                        break;
                    }
                }
                if (!isIn)
                {
                    // Inserting at the front means ShowUI takes the most recently received new
                    // invitation.
                    receiveList.Insert(0, infoArr);
                }


                // Only tries to open when the dialog is not showing; otherwise the entry stays
                // queued.
                if (self == null || self.gameObject == null || !self.gameObject.activeSelf)
                {
                    OpenUI();
                }

            }
            catch (Exception ex)
            {
                // Exceptions from parsing or opening are only logged.
                Debug.LogError("e=" + ex.StackTrace);

            }
        }

        //界面：
        public override void Awake()
        {
            // The static self is what OpenUI, Agree and IsOpenUI use to reach the dialog.
            self = this;
            base.Awake();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void HideUI()
        {
            base.HideUI();
            // Stops the Init polling started in ShowUI and drops every remaining invitation, so
            // closing the dialog discards the queue.
            CancelInvoke("Init");
            receiveList.Clear();
            gameObject.SetActive(false);
        }
        void CloseUI(object o)
        {
            HideUI();
        }

        /// <summary>
        /// Static hook for callers without a reference; does nothing when no dialog exists.
        /// </summary>
        public static void HideUI_special()
        {
            if (self != null)
            {
                self.HideUI();
            }
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            isBackFormFishScene = false;

            // receiveList must be non-empty here; OpenUI only opens the dialog when it has
            // entries.
            infoArr = receiveList[0];
            receiveList.RemoveAt(0);
            if (infoArr != null)
            {
                // These statics are read by ConnectChooseRoomServer, EnterChooseRoom and
                // UI_GameFriend's invites; a non-numeric entry makes int.Parse throw.
                UI_GameFriend.centerServerId = int.Parse(infoArr[5]);
                UI_GameFriend.roomNum = int.Parse(infoArr[7]);
            }

            // Without the room server list the room cannot be named, so the list is requested, the
            // children are hidden and Init is retried every 0.5 s until the flag is set.
            if (!BY_GlobalData.isHaveGetChooseRoomCenterServerInfo)
            {
                BY_LbHttpMsgReq.SendGetRoomListInfoReq(1, -1);
                //隐藏所有子物体
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform tf = transform.GetChild(i);
                    tf.gameObject.SetActive(false);
                }
                gameObject.SetActive(true);
                InvokeRepeating("Init", 0.5f, 0.5f);
            }
            else
            {
                Init();
                gameObject.SetActive(true);
            }
        }

        void Init()
        {
            // Does nothing until the room server list is available; the first successful run
            // cancels the polling.
            if (BY_GlobalData.isHaveGetChooseRoomCenterServerInfo && infoArr != null)
            {
                CancelInvoke("Init");
                lab_name.text = infoArr[0];
                GameTools.SetPicUISprite(spr_sex, int.Parse(infoArr[1]) == 0 ? "by_lobby_rank_male" : "by_lobby_rank_female", true);
                spr_sex.transform.localScale = Vector3.one * 1.4f;

                FriendManage.DownloadFriendHead_Alpha(infoArr[2], null, head_tex);//头像
                lab_lv.text = "[4482b1]等级[f7000c]" + infoArr[3];
                lab_paobei.text = "[4482b1]炮[f7000c]" + infoArr[4];
                // Servers under key 6 of the lobby info map; the room label uses the 1-based
                // position of the matching server, so the third entry shows 3, and no match leaves
                // lab_room unchanged.
                List<FishLobbyInfoDef> tempList = BY_CenterServerManage.m_mapFishLobbyInfo[6];
                for (int i = 0; i < tempList.Count; i++)
                {
                    if (tempList[i].iServerId == UI_GameFriend.centerServerId)
                    {
                        lab_room.text = TextLib.GetText("roomname_10") + (i + 1) + TextLib.GetText("alert_471") + "\n自选房间" + UI_GameFriend.roomNum;
                        break;
                    }
                }

                GameTools.SetLabText_LimitW(lab_name, 95, 79);

                // Re-shows the children hidden in ShowUI.
                for (int i = 0; i < transform.childCount; i++)
                {
                    Transform tf = transform.GetChild(i);
                    tf.gameObject.SetActive(true);
                }
            }
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_GameFriendBeInvite OnClick() go=" + go.name);
            // Each mode is left in its own way before connecting: aquarium plays a transition back
            // to mode select, a fish game returns to the lobby, the copy map leaves the map, and
            // other screens close overlapping panels.
            if (btn_agree.gameObject == go)   //同意
            {
                if(UI_ModeSelect.index_ModeSelected == UI_ModeSelect.ModeIndex.Index_Aquarium)
                {
                    AQ_FishGuideUI.self.ShowNightEffect(UI_ModeSelect.BackToModeSelect);
                }
                else if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
                {
                    // Agree is not called here; the flag lets a later Agree call proceed even if
                    // the dialog has closed.
                    isBackFormFishScene = true;

                    BY_GameMain.self.ReturnLobby();
                }
                else if(UI_ModeSelect.index_ModeSelected == UI_ModeSelect.ModeIndex.Index_CopyMap)
                {
                    if (UI_MinerMap.self != null && UI_MinerMap.self.gameObject != null && UI_MinerMap.self.gameObject.activeSelf)
                    {
                        UI_MinerMap.self.LeaveMap();
                    }
                    UI_ModeSelect.BackToModeSelect();
                    Agree();
                }
                else
                {
                    if (UI_Bag.self != null && UI_Bag.self.gameObject.activeSelf)
                    {
                        UI_Bag.self.CloseUI(true);
                    }
                    if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
                    {
                        UI_Faction.self.ExitClubUI();
                        UI_Faction.self.Close();
                    }
                    if (UI_Niudanji.self != null && UI_Niudanji.self.gameObject.activeSelf && UI_NiudanRank.self != null)
                    {
                        UI_NiudanRank.self.Close();
                    }
                    UIManager.FishSceneBackLobbyHideUI_GameFriendUI();

                    Agree();
                }


            }
            else if (btn_refuse.gameObject == go)
            {
                // Starts the three-minute window in which OpenUI shows no invitation; HideUI also
                // discards the queue.
                refuseTime = BY_GlobalData.GetServerTime();
                HideUI();
            }
        }

        public static void Agree()
        {
            // Runs only while the dialog is open or after agreeing from inside a game; self must
            // exist because it is hidden afterwards.
            if (IsOpenUI() || isBackFormFishScene)
            {
                //连接选场服务器
                ConnectChooseRoomServer();

                receiveList.Clear();

                self.HideUI();
            }
        }

        public static bool IsOpenUI()
        {
            return (self != null && self.gameObject != null && self.gameObject.activeSelf);
        }


        public static void ConnectChooseRoomServer()
        {
            // Looks up the invited server ID among the entries under key 6 and copies its public
            // and intranet address into the global connection settings.
            List<FishLobbyInfoDef> tempList = BY_CenterServerManage.m_mapFishLobbyInfo[6];
            int index = -1;
            for (int i = 0; i < tempList.Count; i++)
            {
                if (tempList[i].iServerId == UI_GameFriend.centerServerId)
                {
                    BY_GlobalData.m_szIp = tempList[i].szServerIp;
                    BY_GlobalData.m_iPort = (uint)tempList[i].iServerPort;
                    BY_GlobalData.g_szIntranetIp = tempList[i].szIntranetIp;
                    BY_GlobalData.g_iIntranetPort = tempList[i].iIntranetPort;
                    index = i;
                    break;
                }
            }

            // An unknown server ID leaves the connection unchanged and isConnectFromGameFriend
            // unset.
            if (index < 0)
            {
                return;
            }

            isConnectFromGameFriend = true;
            // With no room-list dispatcher a new connection is made by list index; otherwise the
            // existing one is redirected.
            if (DispatcherUtil.GetDispatcher(BY_LBGlobalParam.m_strRoomListKey) == null)
            {
                BY_LbMainCommand.ConnectRoomServer(index);
            }
            else
            {
                if (CPrint.isPrint)
                {
                    Debug.LogWarning("UI_GameFriendBeInvite ShowUI---是否是免流量用户（免流量用内网ip）="
                        +BY_CenterServerManage.isUseFreeFlow);

                }
                
                // Free-flow users get the intranet address in both address pairs.
                if (!BY_CenterServerManage.isUseFreeFlow)
                {
                    DispatcherUtil.GetDispatcher(BY_LBGlobalParam.m_strRoomListKey).ChangeConnect(BY_GlobalData.m_szIp, (uint)BY_GlobalData.m_iPort,
                        BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort);
                    
                }
                else
                {
                    DispatcherUtil.GetDispatcher(BY_LBGlobalParam.m_strRoomListKey).ChangeConnect(BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort,
                        BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort);

                }
            }
        }



        public static void EnterChooseRoom()
        {
            //桌子号
            ClientRoomCheckTableMsgDef gotoTblMsg = new ClientRoomCheckTableMsgDef();
            // The message takes a zero-based table index while the global keeps the 1-based
            // number: room 5 sends iTableNum 4 and stores 5.
            gotoTblMsg.iTableNum = UI_GameFriend.roomNum - 1;
            BY_GlobalData.g_iChooseTableNum = UI_GameFriend.roomNum;
            if (CPrint.isPrint)
            {
                Debug.Log("UI_GameFriendBeInvite EnterChooseRoom发送 0XC2-进自选房（1）UI_GameFriend.roomNum="+ UI_GameFriend.roomNum);
            }
            // Sent over the room-list connection that ConnectChooseRoomServer sets up.
            int sresutl = DispatcherUtil.SendMsg(194, gotoTblMsg, BY_LBGlobalParam.m_strRoomListKey);
        }

    }
}
