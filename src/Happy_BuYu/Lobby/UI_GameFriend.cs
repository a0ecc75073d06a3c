/*
 * Shows a slide-in list of online friends and lets the player invite them to the current table.
 * ShowUI resets paging, parks the panel off screen and requests page 1. HandleInfoRes parses each
 * page into the static friendlist, then RefreshList appends rows and slides the panel in, and
 * dragging past the end of the list requests further pages up to page 4. UpdateData runs every
 * half second and uses FriendOnline.GetState to switch each row between invitable, cooling down,
 * seated and bet too low. Invite cooldowns live in the static dict keyed by user ID, so they
 * outlast closing and reopening the panel.
 */
using DG.Tweening;
using Happy_BuYu;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Model;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Sdk;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_GameFriend : BY_BasePanel
    {
        private const string TAG = "UI_GameFriend ";

        public static UI_GameFriend self;

        public UIButton btn_close;

        public UIScrollView listView;

        public UITable table;

        public UISprite spr_Friend_Clone;

        public UILabel lab_Clone;

        public UILabel lab_title;

        public UITexture collision;

        /// <summary>
        /// Static so that FriendOnline.GetState, which has no panel reference, can read the seats;
        /// it is assigned in ShowUI.
        /// </summary>
        static BY_GameTableItem tableItem;    //游戏桌子信息
        BY_GameGlobalParam globalParam_new;     //全局变量

        /// <summary>
        /// Slide positions: only x is set, in ShowUI, to 147 on screen and -197 off screen.
        /// </summary>
        Vector3 enter_vec = Vector3.zero;

        Vector3 out_vec = Vector3.zero;

        /// <summary>
        /// Row height: row i is placed at y = -96 * i, and the page scroll offset in RefreshList
        /// uses the same step.
        /// </summary>
        float dis_y = 96f;

        /// <summary>
        /// Invite cooldown in milliseconds of server time: 1 * 60 * 1000 = 60000, added to
        /// GetServerTime when an invite is sent.
        /// </summary>
        long maxTime = 1 * 60 * 1000;       //邀请冷却时间

        /// <summary>
        /// While true, OnClick ignores every click, including close; ShowUI clears it.
        /// </summary>
        public static bool isSending = false;           //是否正在请求数据

        public static List<FriendOnline> friendlist = new List<FriendOnline>();        //所有好友信息


        /// <summary>
        /// Cleared when a further page is requested by dragging and set again when a page response
        /// is parsed, so a drag cannot start a second request while one is pending.
        /// </summary>
        static bool isloadOver = true;      //是否已经加载完数据

        /// <summary>
        /// Next page to request; ShowUI sets it to 1 and HandleInfoRes increments it after every
        /// parsed page.
        /// </summary>
        static int curPage = 1;             //当前页码

        /// <summary>
        /// Row objects in the same order as friendlist; its count tells RefreshList which friends
        /// already have rows.
        /// </summary>
        static List<GameObject> objList = new List<GameObject>();      //好友列表

        /// <summary>
        /// Total reported by the server; zero tells HandleInfoRes that the next response must
        /// replace friendlist and objList instead of appending to them.
        /// </summary>
        static int totalCount = 0;      //在线好友总数

        /// <summary>
        /// Server and table of the last invitation opened in UI_GameFriendBeInvite, forwarded
        /// unchanged with every invite this panel sends.
        /// </summary>
        public static int centerServerId = 0;

        public static int roomNum = 0;

        /// <summary>
        /// Maps a friend's user ID to the server time at which the invite cooldown ends; while a
        /// key is present OnClick refuses another invite to that friend.
        /// </summary>
        public static Dictionary<int, long> dict = new Dictionary<int, long>();

        public override void Awake()
        {
            // The static self lets the static HandleInfoRes reach the live panel.
            self = this;
            base.Awake();
            listView.onDragFinished = OnDragFinished;
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            // With self cleared, HandleInfoRes still updates the lists but builds no rows.
            self = null;
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }
        /// <summary>
        /// Tween callback that hides the panel once the slide-out finishes.
        /// </summary>
        void CloseUI(object o)
        {
            HideUI();
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            isSending = false;
            // Caches the seat table read by GetState and UpdateData.
            tableItem = GDUtil.tableItem as BY_GameTableItem;
            globalParam_new = GDUtil.globalParams as BY_GameGlobalParam;

            // totalCount = 0 makes the next response replace the old list rather than append to
            // it.
            totalCount = 0;
            curPage = 1;
            enter_vec.x = 147;
            out_vec.x = -197;
            transform.localPosition = out_vec;
            lab_Clone.text = TextLib.GetText("alert_455");
            lab_Clone.gameObject.SetActive(false);
            // Kept inactive here; HandleInfoRes activates it and slides it in when a page arrives.
            this.gameObject.SetActive(false);
            SendMsg_GetFriendList_OnLine(curPage);
            // Polls seats and cooldown countdowns every 0.5 s, starting at once.
            InvokeRepeating("UpdateData", 0f, 0.5f);
        }

        void OnDragFinished()
        {
            // Only a finished drag in the positive direction that reached the end of the list,
            // with no page still loading, asks for more.
            if (listView.dir > 0 && listView.isDragFinished && listView.isToTopOrBottom && isloadOver)
            {
                // Caps loading at page 4: after four parsed responses curPage is 5 and no further
                // request is made.
                if (curPage < 5)
                {
                    CPrint.printString("UI_GameFriend  当前页码：" + curPage);
                    isloadOver = false;
                    lab_Clone.gameObject.SetActive(false);
                    SendMsg_GetFriendList_OnLine(curPage);
                }
            }
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_GameFriend OnClick() go=" + go.name);

            if (isSending)   //正在发送
            {
                return;
            }

            // Closing slides the panel to out_vec over 0.2 s and hides it only when the tween
            // calls CloseUI.
            if (btn_close.gameObject == go || collision.gameObject == go)    //关闭
            {
                DoTweenTools.DOLocalMove(gameObject, out_vec, 0.2f, 0, DG.Tweening.Ease.OutCubic, CloseUI);
            }
            else//邀请好友
            {
                try
                {
                    BY_GamePlayerNode play = GDUtil.myPlay as BY_GamePlayerNode;

                    // RefreshList names each invite button after the friend's user ID, so the
                    // clicked name is the target; a non-numeric name makes int.Parse throw, which
                    // the catch below only logs.
                    int targetUserID = int.Parse(go.name);
                    // A key in dict means this friend's cooldown is still registered, so the click
                    // is dropped.
                    if (dict.ContainsKey(targetUserID))
                    {
                        return;
                    }
                    for (int i = 0; i < friendlist.Count; i++)
                    {
                        FriendOnline f = friendlist[i];
                        if (targetUserID == f.userID)
                        {
                            int state = f.GetState();
                            if (state == 3)
                            {
                                //提示炮倍不够
                                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_714"), globalParam_new.m_strFishChildKey);
                                return;
                            }
                        }
                    }

                    // The cooldown is recorded before sending: a click at server time T stores T +
                    // 60000, and UpdateData copies it into the row to show the countdown.
                    dict.Add(targetUserID, BY_GlobalData.GetServerTime() + maxTime);

                    // This call passes 0 for gameServerId; maxBet is the local player's current
                    // maximum bet.
                    SendMsg_InviteFriend(targetUserID, play.m_iCurMaxBetValue, centerServerId, 0, roomNum);
                }
                catch (Exception ex)
                {
                    Debug.LogError("e=" + ex.StackTrace);
                }

            }
        }

        //刷新好友列表
        void RefreshList()
        {
            // Only friends without a row are built: objList.Count is the index of the first new
            // friend, so a later page appends below existing rows.
            int start = objList.Count;
            if (start <= 0)
            {
                start = 0;

                // An empty objList means a fresh first page, so rows left from an earlier opening
                // are destroyed first.
                Tools.DestroyChild(table.transform);
            }
            Vector3 item_vec = Vector3.zero;
            for (int i = start; i < friendlist.Count; i++)
            {
                FriendOnline f = friendlist[i];

                // Rows are spaced by index, e.g. friend 12 sits at y = -96 * 12 = -1152.
                item_vec.y = -dis_y * i;
                GameObject obj = Tools.Instantiate(spr_Friend_Clone.gameObject, table.transform, item_vec, Vector3.one);
                obj.SetActive(true);
                Transform tf = obj.transform;
                GameObject btn_obj = tf.FindChild("btn_Invite").gameObject;
                UITexture head_tex = tf.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();
                UISprite spr_sex = tf.FindChild("head_sprBg/spr_sex").GetComponent<UISprite>();
                UILabel name_lab = tf.FindChild("name_lab").GetComponent<UILabel>();
                UILabel lv_lab = tf.FindChild("Lv_spr/lv_lab").GetComponent<UILabel>();

                UISprite spr_tag = tf.FindChild("btn_Invite/spr_tag").GetComponent<UISprite>();
                UISprite spr_tag_mask = tf.FindChild("btn_Invite/spr_tag_mask").GetComponent<UISprite>();
                UILabel lab_countdown = tf.FindChild("lab_countdown").GetComponent<UILabel>();


                // The row's widgets are kept on the FriendOnline so UpdateData can restyle them
                // without searching the hierarchy again.
                f.lab_countdown = lab_countdown;
                //头像
                FriendManage.DownloadFriendHead_Alpha(f.headiconurl, null, head_tex);
                GameTools.SetPicUISprite(spr_sex, f.sex == 0 ? "by_lobby_rank_male" : "by_lobby_rank_female", true);
                spr_sex.transform.localScale = Vector3.one * 1.6f;
                name_lab.text = f.nickName;
                lv_lab.text = f.lv + "";

                GameTools.SetLabText_LimitW(name_lab, 93f, 77f);

                // This name is what OnClick parses to find the invite target.
                btn_obj.name = f.userID + "";

                f.spr_tag = spr_tag;
                f.btn_Invite = btn_obj.GetComponent<UIButton>();
                f.spr_tag_mask = spr_tag_mask;

                AddClick(btn_obj);

                objList.Add(obj);
            }
            table.repositionNow = true;
            GameTools.SetUIScrollViewScroll(listView, table.transform, 3);
            // curPage is not yet incremented for this page, so when page 2 arrives count2 = (2 -
            // 1) * 10 = 10 and start_y = 96 * 10 + 60 = 1020, scrolling to the first new row if
            // pages hold ten rows.
            if (curPage != 1)
            {
                int start_y = 25;
                int count2 = (curPage - 1) * 10;
                start_y = (int)(dis_y * count2 + 60);
                SpringPanel.Begin(listView.gameObject, new Vector3(5, start_y), 100f);
            }
            else
            {
                // The first page scrolls back to the top.
                SpringPanel.Begin(listView.gameObject, new Vector3(0, -4f), 100f);
            }
            // Styles the new rows at once instead of waiting up to 0.5 s for the repeating call.
            UpdateData();
        }

        void UpdateData()
        {
            // empty ends up as the number of seats holding a player with a nonzero user ID; null
            // seats and ID 0 are not counted.
            int empty = 0;
            for (int i = 0; i < tableItem.m_ArrSPlayers.Length; i++)
            {
                if (tableItem.m_ArrSPlayers[i] == null)
                {
                    continue;
                }
                if (tableItem.m_ArrSPlayers[i].m_iUserID == 0)
                {
                    continue;
                }
                else
                {
                    empty++;
                }
            }

            lab_title.text = "房间空位" + empty + "/4";

            for (int i = 0; i < friendlist.Count; i++)
            {
                FriendOnline f = friendlist[i];
                // Rows rebuilt after reopening start with time 0, so an active cooldown is copied
                // back from dict before the state is computed.
                if (f.time <= 0 && dict.ContainsKey(f.userID))
                {
                    f.time = dict[f.userID];
                }
                // GetState checks in order: seated, bet level below 300, cooldown running,
                // otherwise invitable.
                int state = f.GetState();
                if (state == 0) //没邀
                {
                    f.btn_Invite.gameObject.SetActive(true);
                    f.btn_Invite.enabled = true;
                    f.spr_tag_mask.gameObject.SetActive(false);
                    f.spr_tag.spriteName = "by_yqhy_jh";
                    // Once the cooldown time has passed the entry is dropped, which lets OnClick
                    // accept a new invite.
                    if (dict.ContainsKey(f.userID))
                    {
                        dict.Remove(f.userID);
                        f.time = 0;
                    }
                    f.lab_countdown.text = string.Empty;
                }
                else if (state == 1)    //已邀
                {
                    f.btn_Invite.gameObject.SetActive(true);
                    f.btn_Invite.enabled = false;
                    f.spr_tag_mask.gameObject.SetActive(false);
                    f.spr_tag.spriteName = string.Empty;
                    // A running cooldown with no dict entry gets one stamped with the current
                    // server time.
                    if (!dict.ContainsKey(f.userID))
                    {
                        dict.Add(f.userID, BY_GlobalData.GetServerTime());
                    }
                    // Remaining cooldown in whole seconds: with time = T + 60000 and now T +
                    // 30500, 29500 * 0.001 truncates to 29.
                    f.lab_countdown.text =((int)((f.time-BY_GlobalData.GetServerTime())*0.001f)).ToString() ;
                }
                else if (state == 2)    //在桌
                {
                    f.btn_Invite.gameObject.SetActive(false);
                    f.btn_Invite.enabled = true;
                    f.spr_tag_mask.gameObject.SetActive(true);
                    f.spr_tag.spriteName = "by_yqhy_jh";
                    // Seated friends, like those whose bet level is too low, also lose any pending
                    // cooldown.
                    if (dict.ContainsKey(f.userID))
                    {
                        dict.Remove(f.userID);
                        f.time = 0;
                    }
                    f.lab_countdown.text = string.Empty;
                }
                else if (state == 3)    //级别不够
                {
                    f.btn_Invite.gameObject.SetActive(true);
                    f.btn_Invite.enabled = false;
                    f.spr_tag_mask.gameObject.SetActive(true);
                    f.spr_tag.spriteName = "by_yqhy_jh";
                    if (dict.ContainsKey(f.userID))
                    {
                        dict.Remove(f.userID);
                        f.time = 0;
                    }
                    f.lab_countdown.text = string.Empty;
                }
            }
        }




        /// <summary>
        /// 请求好友数据列表
        /// </summary>
        public static void SendMsg_GetFriendList_OnLine(int page)
        {
            CPrint.printString("SendMsg_GetFriendList_OnLine---page=" + page);

            sendMsg_List msg = new sendMsg_List();

            // The request carries only the page number after the message header.
            msg.page = page;

            DispatcherUtil.SendMsg(121, msg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishHttpKey);
        }
        /// <summary>
        /// 回应响应
        /// </summary>
        /// <param name="byMsgType">By_ msg type.</param>
        /// <param name="pMsg">P message.</param>
        public static void HandleInfoRes(int byMsgType, byte[] pMsg)
        {
            CPrint.printString("UI_GameFriend byMsgType=" + Tools.IntTo0xStr(byMsgType) + ",pMsg=" + pMsg);

            // An empty payload changes no paging state, so isloadOver stays as it was and curPage
            // is not advanced.
            if (pMsg == null || pMsg.Length <= 0)
            {
                return;
            }
            // Reading starts at byte offset 4 of the payload.
            DataInputStream dataInput = new DataInputStream(pMsg, 4);

            // A zero totalCount marks the first page since ShowUI, so both lists are replaced;
            // later pages only refresh the total and append.
            if (totalCount <= 0)
            {
                totalCount = dataInput.ReadInt();//总好友数
                friendlist = new List<FriendOnline>();
                objList = new List<GameObject>();
            }
            else
            {
                totalCount = dataInput.ReadInt();//总好友数
            }

            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;

            // Each record that follows holds the user ID, a 32-byte nickname, sex, a 256-byte head
            // icon URL, level and bet level, read in that order.
            int iNumCnt = dataInput.ReadInt();  //每页的条数10

            for (int i = 0; i < iNumCnt; i++)
            {
                FriendOnline f = new FriendOnline();
                f.userID = dataInput.ReadInt();
                f.nickName = dataInput.ReadString(32);
                f.sex = dataInput.ReadInt();
                f.headiconurl = dataInput.ReadString(256);
                f.lv = dataInput.ReadInt();
                f.paoBeiLv = dataInput.ReadInt();
                //屏蔽字
                f.nickName = MaskWordNew.MaskWork(f.nickName);
                friendlist.Add(f);

                // Restores a cooldown set before the panel was last closed.
                if (dict.ContainsKey(f.userID))
                {
                    f.time = dict[f.userID];
                }
            }

            // The list data is updated even when no panel exists; only row building and the
            // slide-in need self.
            if (self != null)
            {
                self.gameObject.SetActive(true);
                self.RefreshList();


                // Slides from out_vec to x = 147 over 0.2 s; on later pages the panel is already
                // there.
                DoTweenTools.DOLocalMove(self.gameObject, self.enter_vec, 0.2f, 0, DG.Tweening.Ease.InOutSine, null);
            }
            // Runs after RefreshList, which therefore still sees the number of the page just
            // received.
            curPage++;
            isloadOver = true;

        }

        /// <summary>
        /// 发送 邀请好友
        /// </summary>
        public static void SendMsg_InviteFriend(int friendId, int maxBet, int centerServerId, int gameServerId, int roomNum)
        {
            CPrint.printString("SendMsg_InviteFriend---friendId="+friendId+",maxBet="+maxBet
                +",centerServerId="+centerServerId+",gameServerId="+gameServerId
                +",roomNum="+roomNum);

            sendMsg_Invite msg = new sendMsg_Invite();

            msg.friendId = friendId;
            msg.maxBet = maxBet;
            msg.centerServerId = centerServerId;
            msg.gameServerId = gameServerId;
            msg.roomNum = roomNum;

            DispatcherUtil.SendMsg(120, msg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishHttpKey);

        }


        /// <summary>
        /// 回应响应
        /// </summary>
        /// <param name="byMsgType">By_ msg type.</param>
        /// <param name="pMsg">P message.</param>
        public static void HandleInfoRes_invite(int byMsgType, byte[] pMsg)
        {
            CPrint.printError("UI_GameFriend byMsgType=" + Tools.IntTo0xStr(byMsgType) + ",pMsg=" + pMsg);

            if (pMsg == null || pMsg.Length <= 0)
            {
                return;
            }

        }







        /// <summary>
        /// 好友类
        /// </summary>
        public class FriendOnline
        {
            public int userID;
            public string nickName;
            public int sex;
            public string headiconurl;
            public int lv;
            public int paoBeiLv;

            /// <summary>
            /// Server time at which this friend's invite cooldown ends, copied from dict; 0 means
            /// none was recorded.
            /// </summary>
            public long time; //邀请的时间戳

            /// <summary>
            /// Widgets of this friend's row, set in RefreshList and restyled by UpdateData.
            /// </summary>
            public UISprite spr_tag;
            public UISprite spr_tag_mask;
            public UIButton btn_Invite;
            public UILabel lab_countdown;   //时间倒计时

            /// <summary>
            /// A seated friend reports 2 whatever the bet level; time is compared against server
            /// time in milliseconds.
            /// </summary>
            public int GetState()
            {
                //0.没邀 1.已邀 2，在桌 3.级别不够
                for (int i = 0; i < tableItem.m_ArrSPlayers.Length; i++)
                {
                    if (tableItem.m_ArrSPlayers[i] == null)
                    {
                        continue;
                    }
                    if (tableItem.m_ArrSPlayers[i].m_iUserID == userID)
                    {
                        return 2;
                    }
                }
                // Example: bet level 200 gives 3 even while a cooldown is running, so the row
                // shows the mask.
                if (paoBeiLv < 300)    //级别不够
                {
                    return 3;
                }
                else if (time > BY_GlobalData.GetServerTime())
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }

        }




        /// <summary>
        /// Sequential layout keeps the declared field order, header first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg_List
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();

            public int page;
        }

        [StructLayout(LayoutKind.Sequential)]
        private class Msg_result_game
        {
            public int iResult;      //0-失败,1-成功，2 表示好友在房间等待区，3，已经在房间准备了，4，房间满了 5，不在线
            public int count;       //今日剩余赠送
            public int mCount;          //已经领了的次数;
        }

        //邀请
        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg_Invite
        {
            /// <summary>
            /// Header first, then friend ID, bet, both server IDs and table number in declaration
            /// order.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();

            public int friendId;  //好友ID
            public int maxBet;
            //场次id
            public int centerServerId;
            public int gameServerId;
            public int roomNum;
        }
    }
}
