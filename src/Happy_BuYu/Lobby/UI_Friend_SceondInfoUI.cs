/*
 * Friend recommendation and search panel. ShowUI resets the stored list of users already applied
 * to when it was saved on another day. It then requests recommendations, or builds the card grid
 * from the cached static list. HandleInfoRes parses server replies: it fills recommenlist for a
 * recommendation, or opens the add-friend view for a search hit. initRecomList clones one card per
 * recommended user and attaches the BYGameFriend through a Link component, which OnClick reads
 * back for the add and role info actions. While the static isSending flag is set, OnClick ignores
 * clicks; ShowUI and each reply clear it.
 */
using Happy_BuYu.UITool;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_Friend_SceondInfoUI : BY_BasePanel
    {
        private const string TAG = "UI_Friend_SceondInfoUI ";
        private const string pfbName = "UI_Friend_SceondInfoUI";
        //--控件属性 begin---------------
        public static UI_Friend_SceondInfoUI self;
        public UIButton btn_close;
        public UIButton btn_search;
        public UIScrollView listView;
        public UITable table;
        public Transform spr_Apply;
        public UIInput searchname;
        public UIButton btn_change;
        /// <summary>
        /// Static, so it outlives the panel. ShowUI only requests recommendations when this list is
        /// empty.
        /// </summary>
        public static List<BYGameFriend> recommenlist = new List<BYGameFriend>();
        /// <summary>
        /// Set to the user behind the last add button or card click.
        /// </summary>
        public static BYGameFriend friend_Add;
        /// <summary>
        /// Card grid layout in table-local units: the first card sits at (89, -82), columns are
        /// 197.6 apart and rows are 162 apart.
        /// </summary>
        float x_Start = 89f;
        float y_Start = -82f;
        float y_Space = 162f;
        float x_Space = 197.6f;

        /// <summary>
        /// Number of cards per row.
        /// </summary>
        int count_OneLine = 4;

        //---疯狂点击屏蔽 begin
        public UIButton btn_mask;
        //---疯狂点击屏蔽 end
        
        private static List<GameObject> addBtnList = new List<GameObject>();

        /// <summary>
        /// Head texture of the template card, captured in ShowUI. Each clone is reset to it before
        /// DownloadFriendHead_Alpha is called.
        /// </summary>
        Texture default_Texture;
        //--控件属性 end---------------

        long curTime;

        //--Unity回调 begin---------------------------------------------------
        public override void Awake()
        {
            self = this;

            isUserFieldValueNew = true;
            base.Awake();

            transform.FindChild("Background/Label").GetComponent<UILabel>().text = TextLib.GetText("alert_397");
            searchname.transform.FindChild("lab_name").GetComponent<UILabel>().text = TextLib.GetText("alert_396");
        }

        public override void Start()
        {
            base.Start();
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_Friend_SceondInfoUI OnClick() go=" + go.name + ",isSending=" + isSending);
            // While a request is marked as sending, every click is ignored.
            if (isSending)
            {
                return;
            }

            if (go == btn_close.gameObject)
            {
                PlayUIOpenVClose(1, "Close");

            }
            else if (go == btn_search.gameObject)
            {
                // With an empty search box, a message is shown and nothing is sent.
                if (searchname.value == null || searchname.value == string.Empty)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_458"), null, null, false, null, 10, null);
                    return;

                }
                // Searching for the player's own ID is refused with a message.
                if (GlobalVO.BY_GlobalData.m_iUserId.ToString() == searchname.value)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_464"), null, null, false, null, 10, null);
                    return;
                }
                
                string userId = searchname.value;
                // Only an ID that passes the same-server-platform check is searched, after
                // GetRemoveFirstTwoIdStr. Any other ID is ignored without a message.
                if (GlobalVO.BY_GlobalData.IsSameServerPlatform(userId, 0))
                {
                    userId = GlobalVO.BY_GlobalData.GetRemoveFirstTwoIdStr(userId);
                }
                else return;

                // The remaining ID is parsed as a long and cast to int for the request.
                SendMsg_Search((int)long.Parse(userId), int.Parse(GlobalVO.BY_GlobalData.g_pid));
                
            }
            else if (go.name == "btn_Add")
            {
                // Add buttons sit inside a card, so the friend is read from the parent's Link,
                // which initRecomList sets.
                Link l = go.transform.parent.GetComponent<Link>();
                if (l == null)
                {
                    return;
                }
                object t = l.LinkObject;
                if (t == null)
                {
                    return;
                }
                BYGameFriend friend = (BYGameFriend)t;
                friend_Add = friend;
                string[] obj = { friend.userID.ToString(), friend.nickName };
                // The add view receives the user ID as text and the nickname.
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_FriendYZ, obj, 0f, 0f);
            }
            else if (go == btn_change.gameObject)
            {
                SendMsg_Recommen(int.Parse(GlobalVO.BY_GlobalData.g_pid));
                // The mask button is shown for 10 seconds until HideBtn runs. Clicking it during
                // that time only shows a message, so no further refresh is sent.
                btn_mask.gameObject.SetActive(true);
                Invoke("HideBtn", 10f);
            }
            else if (go == btn_mask.gameObject)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_356"), null, null, false, null, 10, null);
            }
            else if (go.name.Contains("spr_Apply"))
            {
                // A card click reads the friend from the card's own Link. The role info view
                // receives the user ID and a visit number of 0.
                Link l = go.transform.GetComponent<Link>();
                if (l == null)
                {
                    return;
                }
                object t = l.LinkObject;
                if (t == null)
                {
                    return;
                }
                BYGameFriend friend = (BYGameFriend)t;
                friend_Add = friend;
                int iUserVisitNBR = 0;
                int[] param = { friend.userID, iUserVisitNBR };
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_RoleInfo, param, 0f, 0f);
            }
        }

        void HideBtn()
        {
            btn_mask.gameObject.SetActive(false);
        }

        public void initRecomList()
        {
            // Old cards are removed first, so a rebuild never duplicates them.
            Tools.DestroyChild(table.transform);

            for (int i = 0; i < recommenlist.Count; i++)
            {
                GameObject go = GameObject.Instantiate(spr_Apply.gameObject);
                go.SetActive(true);
                Transform tm = go.transform;
                tm.parent = table.transform;
                // The column is i % count_OneLine and the row is i / 4. For example, i = 5 gives x
                // = 89 + 1 × 197.6 = 286.6 and y = -82 - 1 × 162 = -244.
                tm.localPosition = new Vector3(x_Start + i % count_OneLine * x_Space, y_Start - i / 4 * y_Space, 0);
                tm.localScale = Vector3.one;
                BYGameFriend friend = recommenlist[i];
                UITexture head = tm.FindChild("back_icon/head_btn/head_icon").GetComponent<UITexture>();
                UILabel name = go.transform.FindChild("name_label").GetComponent<UILabel>();

                UISprite spr_Act_1 = tm.FindChild("back_icon/head_btn/spr_Act_1").GetComponent<UISprite>();
                UISprite spr_Act_2 = tm.FindChild("back_icon/head_btn/spr_Act_2").GetComponent<UISprite>();
                name.text = friend.nickName;
                GameTools.SetLabText_LimitW(name, 110f, 90f);
                head.mainTexture = default_Texture;
                string url = friend.headIconUrl;
                FriendManage.DownloadFriendHead_Alpha(url, null, head);

                AddClick(go);
                // Users not yet in the applied list show spr_Act_2. Users already applied to show
                // spr_Act_1.
                if (IsCanApply(friend.userID))
                {
                    spr_Act_1.gameObject.SetActive(false);
                    spr_Act_2.gameObject.SetActive(true);
                }
                else
                {
                    spr_Act_1.gameObject.SetActive(true);
                    spr_Act_2.gameObject.SetActive(false);
                }

                int lv_Vip = friend.lv_vip;
                Link linkGo = go.GetComponent<Link>();
                // A Link copied from the template is reused if present; otherwise one is added, so
                // OnClick can find the friend.
                if (linkGo==null)
                {
                    go.AddComponent<Link>().LinkObject = friend;
                }
                else
                {
                    linkGo.LinkObject = friend;
                }
            }
            GameTools.SetUIScrollViewScroll(listView, table.transform, 8);

        }

        private void Close()
        {
            HideUI();

        }

        public override void HideUI()
        {
            base.HideUI();
            searchname.value = string.Empty;
            // Cards are destroyed on hide, but the static list stays, so the next ShowUI rebuilds
            // from it without a request.
            Tools.DestroyChild(table.transform);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            // HandleInfoRes checks self before opening a search result.
            self = null;
        }
        
        /// <summary>
        /// Linear scan of the applied user IDs. It returns true when userID is not among them,
        /// which includes an empty list.
        /// </summary>
        public static bool IsCanApply(int userID)
        {
            for (int ii = 0; ii < FriendManage.haveapplyInfo.Count; ii++)
            {
                if (userID == FriendManage.haveapplyInfo[ii])
                {
                    return false;
                }
            }
            return true;

        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            isSending = false;

            btn_mask.gameObject.SetActive(false);

            // Captured from the template before any cards are built.
            default_Texture = spr_Apply.transform.FindChild("back_icon/head_btn/head_icon").GetComponent<UITexture>().mainTexture;

            // curTime is the server date at 00:00:00. Comparing it with the saved time at 00:00:00
            // therefore compares calendar days.
            curTime = Sdk.Tools.GetTime_TodaySomeTime(GlobalVO.BY_GlobalData.GetServerDateTime(), 0, 0, 0);
            FriendManage.haveapplyInfo.Clear();
            FriendManage.LoadPrefsData_HaveApplyInfo();

            long saveTime = Sdk.Tools.GetTime_TodaySomeTime(Sdk.Tools.getDateTimeByLongTime(FriendManage.saveTime), 0, 0, 0);
            // When the applied list was saved on another day, it is emptied and saved again with
            // the current server time.
            if (saveTime != curTime)
            {
                FriendManage.haveapplyInfo.Clear();
                FriendManage.SavePrefsData_HaveAppList(GlobalVO.BY_GlobalData.GetServerTime(), string.Empty);
            }
            //向服务器请求推荐
            if (recommenlist.Count == 0)
            {
                SendMsg_Recommen(int.Parse(GlobalVO.BY_GlobalData.g_pid));
            }
            else initRecomList();
            PlayUIOpenVClose(0, null);
        }

        //--逻辑 end--------------------------------------------------------
        #region 发送与调用
        //推荐
        public static bool isRecomAdd = false;
        /// <summary>
        /// With sequential layout, the field order here is the order sent: the header, then pid.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            public int pid;
        }

        //请求推荐
        public static void SendMsg_Recommen(int pid)
        {
            CPrint.printString("SendMsg_Recommen ");
            sendMsg t1 = new sendMsg();
            t1.pid = pid;
            BY_LbHttpMsgReq.HttpSendMsg((short)EnumLBMsgType.MSGID_Invite, t1, true);
        }

        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg_Search
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            public int userid;
            public int pid;
        }
        //查找请求
        public static void SendMsg_Search(int userID, int pid, bool fromSuiyuan = false)
        {
            CPrint.printString("SendMsg_Search userID = " + userID + ",pid = " + pid);
            
            sendMsg_Search t1 = new sendMsg_Search();
            t1.userid = userID;
            t1.pid = pid;
            isfromSuiyuan = fromSuiyuan;
            BY_LbHttpMsgReq.HttpSendMsg((short)EnumLBMsgType.MSGID_Search, t1, true);
        }
        public static bool isSending = false;
        public static bool isfromSuiyuan = false;

        /// <summary>
        /// isSending is cleared before anything else, so a null or empty reply still unblocks
        /// clicks.
        /// </summary>
        public static void HandleInfoRes(int byMsgType, byte[] pMsg)
        {
            isSending = false;
            if (pMsg == null || pMsg.Length <= 0)
            {
                return;
            }


            //请求推荐
            if ((short)EnumLBMsgType.MSGID_Invite == byMsgType)
            {
                // Parsing starts at byte 4, skipping the first int, then reads a count and that
                // many fixed-width records.
                DataInputStream reader = new DataInputStream(pMsg, 4);
                int mCount = reader.ReadInt();
                CPrint.printString("mCount=" + mCount);
                recommenlist.Clear();

                for (int i = 0; i < mCount; i++)
                {
                    BYGameFriend friend = new BYGameFriend();
                    friend.userID = reader.ReadInt();
                    // Strings are fixed width: 32 for the name, 256 for the head URL and 20 for
                    // the online time.
                    friend.nickName = reader.ReadString(32);
                    friend.nickName = GlobalVO.MaskWordNew.MaskWork(friend.nickName);//屏蔽字
                    friend.sex = reader.ReadInt();
                    friend.headIconUrl = reader.ReadString(256);
                    friend.lv_vip = reader.ReadInt();
                    friend.lv = reader.ReadInt();
                    friend.time_OnlineTime = Sdk.Tools.str2Long(reader.ReadString(20));
                    friend.centerTime = reader.ReadLong();
                    friend.platform = reader.ReadInt();
                    friend.qqMemberType = reader.ReadInt();
                    // Existing friends and the player are dropped, so recommenlist can end up
                    // shorter than mCount.
                    if (!isHaveWeixinFriend(friend) && friend.userID != GlobalVO.BY_GlobalData.m_iUserId)
                        recommenlist.Add(friend);
                }

                // If an AQ_Friend view exists, it takes the reply; otherwise this panel's grid is
                // rebuilt.
                if (AQ_Friend.self != null && AQ_Friend.self.gameObject)
                {
                    AQ_Friend.self.CallBack_Send(byMsgType);
                }
                else self.initRecomList();
            }

            //查找请求
            else if ((short)EnumLBMsgType.MSGID_Search == byMsgType)
            {
                // A search reply holds one record with the same leading fields, without the
                // trailing fields read for recommendations.
                DataInputStream reader = new DataInputStream(pMsg, 4);
                BYGameFriend friend = new BYGameFriend();
                friend.userID = reader.ReadInt();
                friend.nickName = reader.ReadString(32);
                friend.sex = reader.ReadInt();
                friend.headIconUrl = reader.ReadString(256);
                friend.lv_vip = reader.ReadInt();
                friend.lv = reader.ReadInt();
                // The add-friend view opens only while this panel is active; otherwise the result
                // is dropped.
                if (self != null && self.gameObject.activeSelf)
                {
                    string[] obj = { friend.userID.ToString(), friend.nickName };
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_UI_AQ_AddFriend, obj, 0f, 0f);

                }
            }
        }

        /// <summary>
        /// Returns true when the user ID matches any entry in FriendManage.friendArr_BYGameFriend.
        /// </summary>
        static bool isHaveWeixinFriend(BYGameFriend friend)
        {
            for (int k = 0; k < FriendManage.friendArr_BYGameFriend.Count; k++)
            {
                if (friend.userID == FriendManage.friendArr_BYGameFriend[k].userID)
                {
                    return true;
                }
            }
            return false;
        }

        public class FriendObj2
        {
            public int userID;
            [MyAttribute(32)]
            public string nickName;
            public int sex;
            [MyAttribute(256)]
            public string headiconurl;
            public int lv_vip;
            public int lv;
            [MyAttribute(20)]
            public string lastTime;
        }
        /// <summary>
        /// Same order as the start of a recommendation reply as HandleInfoRes reads it: a result
        /// int, then the record count.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class Msg_result
        {
            public int iResult;
            public int mCount;
        }
        [StructLayout(LayoutKind.Sequential)]
        public class Msg_result_search
        {
            public int iResult;

            public int userID;
            [MyAttribute(32)]
            public string nickName;
            public int sex;
            [MyAttribute(256)]
            public string headiconurl;
            public int lv_vip;
            public int lv;
        }

        #endregion
    }
}
