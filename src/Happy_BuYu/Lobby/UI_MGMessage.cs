/*
 * Runs a lobby mailbox panel with three tabs: system mail, broadcast mail and gift records. The
 * system tab shows club invitations first, then the system messages. ShowUI binds child objects
 * and loads the ids of read mail from PlayerPrefs. It then either requests the mail list or
 * renders the lists already held in SystemMsg and GiveMsg. RefreshInfo builds the left list
 * through GetObj, reusing or cloning rows, and RefreshRightInfo fills the detail pane for
 * selectIndex. Static response handlers update those shared lists and redraw the open panel
 * through the static self. Saved read ids feed GetInvalidMailCount, which lowers the badge counts.
 */
using System.Collections.Generic;
using PokerCommon.Model;
using UnityEngine;
using DG.Tweening;
using System.Runtime.InteropServices;
using PokerCommon.Util;
using Happy_BuYu.UITool;
using PokerCommon.Model.Msg;
using Happy_BuYu.GlobalVO;
using Sdk;
using System;
using PokerCommon;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// The live instance is kept in the static self so static response handlers can redraw it.
    /// Awake sets self and DestroyUI clears it, but HideUI leaves it set, so handlers still redraw
    /// a hidden panel.
    /// </summary>
    public class UI_MGMessage : BY_BasePanel
    {
        /// <summary>
        /// Log prefix constant; nothing in this class reads it.
        /// </summary>
        private const string TAG = "UI_MGMessage ";
        /// <summary>
        /// Null when no panel exists; GetSysMsgCount and the club handlers check it before touching
        /// the instance.
        /// </summary>
        public static UI_MGMessage self;

        /// <summary>
        /// Its collider is adjusted by Tools.SetUICloseBtnBoxCollider in every ShowUI.
        /// </summary>
        public UIButton btn_close;
        // 顶部信息list
        public UIButton btn_1;  // 选中状态下的系统邮件
        /// <summary>
        /// Index 1 of topBtnArr, shown when type equals t_friend.
        /// </summary>
        public UIButton btn_2;  // 选中状态下的大喇叭邮件
        /// <summary>
        /// Index 2 of topBtnArr, shown when type equals t_give.
        /// </summary>
        public UIButton btn_3;  // 选中状态下的赠送记录

        // 顶部信息listNo
        public UIButton btn_no_1;   // 未选中状态下的系统邮件
        /// <summary>
        /// Index 1 of topBtnNoArr; clicking it switches to the broadcast tab.
        /// </summary>
        public UIButton btn_no_2;   // 未选中状态下的好友邮件
        /// <summary>
        /// Index 2 of topBtnNoArr; clicking it switches to the gift tab.
        /// </summary>
        public UIButton btn_no_3;   // 未选中状态下的赠送记录

        /// <summary>
        /// Filled in ShowUI and indexed by tab value 0 to 2, so the order must match t_sysMail,
        /// t_friend and t_give.
        /// </summary>
        private UIButton[] topBtnArr = new UIButton[3];
        /// <summary>
        /// Unselected tab buttons, the only click targets that change tabs in OnClick.
        /// </summary>
        private UIButton[] topBtnNoArr = new UIButton[3];

        // 已读系统邮件列表
        public static int t_sysMail = 0;
        // 已读大喇叭邮件列表
        public static int t_friend = 1;
        // 已读赠送记录列表
        public static int t_give = 2;

        // 是否赠送多人邮件 -1：否 其他：邮件类型
        public static int sendMoreMailType = -1;

        // UI状态 0：系统邮件 1：大喇叭邮件 2：赠送记录
        public static int type = 0;

        // 顶部按钮上的邮件数量图片框
        private GameObject[] objCountArr = new GameObject[3];
        // 顶部按钮上的邮件数量
        private UILabel[] labCountArr = new UILabel[3];
        // 顶部按钮上的邮件数量图片框
        private GameObject[] objCountNoArr = new GameObject[3];
        // 顶部按钮上的邮件数量
        private UILabel[] labCountNoArr = new UILabel[3];

        //邮件状态
        BY_LbPlayerNode lobbyPlayerNode;

        //邮件列表的内容widget
        public UIScrollView sw_left;
        //用于列表左对齐
        public SpringPanel sw_left_springPanel;
        //邮件列表的内容widget
        private Transform tm_table;
        // item的clone体
        public UISprite spr_Clone;
        //左侧列表的克隆体
        public GameObject tm_cloneLeft;
        /// <summary>
        /// Shown by RefreshInfo when the current tab has no entries, in which case the detail pane
        /// and one-key button are hidden.
        /// </summary>
        public UISprite spr_alert;//暂无系统邮件
        /// <summary>
        /// Its text is replaced from the text library only when LabReadMoreFormLib runs with
        /// isReadFromLib set.
        /// </summary>
        public UILabel lab_alert;
        //头像的贴图
        Texture default_Texture;
        /// <summary>
        /// Reset to false on every ShowUI; this class never reads it.
        /// </summary>
        public static bool isSending = false;


        //邮件详细内容面板
        public UITexture collision;
        /// <summary>
        /// Detail pane, hidden on an empty tab, in gift mode, and until the first mail list
        /// arrives.
        /// </summary>
        public UISprite spr_right;
        /// <summary>
        /// Receives a library prefix plus the sender name, clipped to width 220.
        /// </summary>
        public UILabel lab_title_right; //发信人
        /// <summary>
        /// Uses a full year-month-day pattern, unlike the row labels, which show only month and
        /// day.
        /// </summary>
        public UILabel lab_time_right; //发信时间
        /// <summary>
        /// Receives a library prefix plus the retention text chosen in RefreshRightInfo.
        /// </summary>
        public UILabel lab_destroytime_right; //销毁时间
        /// <summary>
        /// For multi-award mail this label is copied into the scroll table and then blanked.
        /// </summary>
        public UILabel lab_content_right; //内容
        /// <summary>
        /// Hidden on every RefreshRightInfo and not shown again in this class.
        /// </summary>
        public UILabel lab_comefromName; //公会来源
        /// <summary>
        /// Visible only for claimable system mail and for broadcast mail; its click sends one claim
        /// request.
        /// </summary>
        public UIButton btn_gain; //领取奖励
        /// <summary>
        /// Shown together with btn_agree only when the selected row is a club invitation.
        /// </summary>
        public UIButton btn_refuse; //拒绝加入公会
        /// <summary>
        /// Its click reads the club id from the second comma-separated field of the invitation
        /// info.
        /// </summary>
        public UIButton btn_agree; //同意加入公会
        /// <summary>
        /// Hosts the multi-award grid; hidden unless the selected mail carries more than one award
        /// id.
        /// </summary>
        public UIScrollView scrollView;
        /// <summary>
        /// Parent of the cloned content label and award cells; cleared before each rebuild.
        /// </summary>
        public UITable table;

        // 一键领取邮件奖励
        public UIButton btn_gain_oneKey;

        //点击的item下标
        public int selectIndex = 0;

        //点击的邮件
        static SystemMsg.SystemMessage selectMsg;

        // 图片字体
        public UISprite spr_font_1;
        /// <summary>
        /// These font sprites get their sprite names swapped in LabReadMoreFormLib.
        /// </summary>
        public UISprite spr_font_2;
        /// <summary>
        /// Picture text on the selected gift-record tab.
        /// </summary>
        public UISprite spr_font_3;
        /// <summary>
        /// Picture text on the unselected system tab.
        /// </summary>
        public UISprite spr_font_no_1;
        /// <summary>
        /// Picture text on the unselected broadcast tab.
        /// </summary>
        public UISprite spr_font_no_2;
        /// <summary>
        /// Picture text on the unselected gift tab.
        /// </summary>
        public UISprite spr_font_no_3;
        /// <summary>
        /// Picture text on the one-key claim button.
        /// </summary>
        public UISprite spr_font_gainOneKey;
        /// <summary>
        /// Picture text on the single claim button.
        /// </summary>
        public UISprite spr_font_gain;
        /// <summary>
        /// Picture text on the delete button.
        /// </summary>
        public UISprite spr_font_del;
        /// <summary>
        /// Picture text on the club refuse button.
        /// </summary>
        public UISprite spr_refuse_libpic;
        /// <summary>
        /// Picture text on the club agree button.
        /// </summary>
        public UISprite spr_agree_libpic;


        //------------------赠送记录设置---------------------
        public UISprite spr_left;

        // 赠送记录面板
        public GameObject tf_give;
        // 每一条赠送记录的面板
        public UIScrollView sw_give;
        // 用于赠送面板左对齐
        public SpringPanel sw_give_springPanel;
        // 赠送记录table
        private Transform tm_table_give;
        // 无赠送记录通过提示
        public UILabel lab_alert_give;
        // 赠送记录克隆体
        public UISprite spr_cloneGive;
        //---------------------------------------------------

        /// <summary>
        /// 自己发送的邮件
        /// </summary>
        public UIButton btn_selfSendMail;
        // 邮件列表的点击碰撞器图片
        public UISprite sw_left_collider;

        /// <summary>
        /// Slots 0 to 2 are bound in ShowUI to spr_award_1 through spr_award_3. Slot 1 shows a
        /// single award. Slot 0 is cloned as the grid cell for several awards, and the x gap
        /// between slots 0 and 1 sets the column spacing.
        /// </summary>
        public UnityEngine.GameObject[] objAwardArr = new UnityEngine.GameObject[3];

        // 邮件列表游戏对象
        List<GameObject> sysObjList = new List<GameObject>();

        // 已读的邮件列表
        private List<int> haveReadSysMailIdList = new List<int>();

        // 已读的邮件保存
        private static string haveReadSysMail = "haveReadSysMail";

        //------初始化和释放的方法---------------
        public override void Awake()
        {
            // Set before base.Awake so the static handlers can reach the panel from the earliest
            // point.
            self = this;
            // Runs the base panel's Awake.
            base.Awake();
        }
        /// <summary>
        /// Hides the panel but keeps self set.
        /// </summary>
        public override void HideUI()
        {
            // Runs the base hide logic first.
            base.HideUI();
            // Deactivates the panel's own GameObject.
            gameObject.SetActive(false);
            
            // Lets the lobby bottom bar recount mail, which reads the read ids saved by Close.
            UI_Lb_Bottom.UpdateSysMsgCount(true);
        }
        /// <summary>
        /// Destroys the panel and drops the static reference.
        /// </summary>
        public override void DestroyUI()
        {
            // Runs the base destroy logic first.
            base.DestroyUI();
            // Cleared so the static handlers stop redrawing a destroyed panel.
            self = null;
            
            // Refreshes the bottom-bar mail count once the panel is gone.
            UI_Lb_Bottom.UpdateSysMsgCount(true);
        }
        /// <summary>
        /// Rebuilds all cached references on every open, then loads the read ids and starts the
        /// first render.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            // Runs the base show logic before any child lookups.
            base.ShowUI(objEx);

            // Adjusts the close button's box collider on each open.
            Tools.SetUICloseBtnBoxCollider(btn_close);
            // Clears the one-key claim lock, so an unanswered batch claim from an earlier opening
            // cannot block new ones.
            sendMoreMailType = -1;
            // Found by name each time and hidden; RefreshInfo shows it only for the gift tab.
            tf_give = transform.FindChild("tf_give").gameObject;
            // Hidden until the gift tab is chosen.
            tf_give.SetActive(false);

            // Container for gift rows; GetObj reuses its children by index.
            tm_table_give = sw_give.transform.FindChild("table");

            // Sets the alert text on the gift template, so every gift row cloned from it carries
            // the same text.
            spr_cloneGive.transform.FindChild("lab_alertInfo_give").GetComponent<UILabel>().text = TextLib.GetText("alert_689");

            // 取得已读系统邮箱信息
            string strList = PlayerPrefs.GetString(haveReadSysMail + BY_GlobalData.m_iUserId);
            // The key joins the fixed prefix and the user id, so user 1001 reads
            // "haveReadSysMail1001"; an empty or missing value may yield null, which is guarded
            // below.
            int[] arr = Tools.splitStrToIntArr(strList, ",", false);
            // Replaced rather than appended to, so ids from another user's key never mix in.
            haveReadSysMailIdList = new List<int>();

            // Null from the split leaves the list empty.
            if (arr != null)
            {
                // Copies the saved ids into the working read list.
                for (int i = 0; i < arr.Length; i++)
                {
                    // Each saved id becomes a read mark for this session.
                    haveReadSysMailIdList.Add(arr[i]);
                }
            }

            // Makes the panel's background texture fully opaque.
            collision.alpha = 1;
            // Passes 0 with no callback; the close path passes 1 with the method name "Close".
            PlayUIOpenVClose(0, null);

            //刚开始点击信箱时 领奖reset
            isSending = false;
            // Current player node; the cast yields null if the player is another node type.
            lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;


            // Container for mail rows, the counterpart of tm_table_give.
            tm_table = sw_left.transform.FindChild("table");
            // Spring component on the mail list scroll view.
            sw_left_springPanel = sw_left.GetComponent<SpringPanel>();

            // 顶部按钮1、2、3
            topBtnArr[0] = btn_1;
            // Fills the selected-state tab array in tab order.
            topBtnArr[1] = btn_2;
            // Slot 2 is the gift-record tab.
            topBtnArr[2] = btn_3;

            // 顶部按钮1、2、3、未选中状态
            topBtnNoArr[0] = btn_no_1;
            // Fills the unselected-state tab array in the same order.
            topBtnNoArr[1] = btn_no_2;
            // Slot 2 is the unselected gift tab.
            topBtnNoArr[2] = btn_no_3;

            // Each tab button, selected and unselected, has its own badge, and all start hidden
            // until SetTopCount runs.
            for (int i = 0; i < objCountArr.Length; i++)
            {
                // Badge frame on the selected button.
                objCountArr[i] = topBtnArr[i].transform.FindChild("spr_MailCount").gameObject;
                // Count label inside that badge.
                labCountArr[i] = topBtnArr[i].transform.FindChild("spr_MailCount/lab_MailCount").GetComponent<UILabel>();
                // Hidden until SetTopCount finds a count above zero.
                objCountArr[i].SetActive(false);

                // 未选中状态下：
                objCountNoArr[i] = topBtnNoArr[i].transform.FindChild("spr_MailCount").gameObject;
                // Count label on the unselected button's badge.
                labCountNoArr[i] = topBtnNoArr[i].transform.FindChild("spr_MailCount/lab_MailCount").GetComponent<UILabel>();
                // Only badges 0 and 1 are ever shown again, by SetTopCount; the gift badge stays
                // hidden.
                objCountNoArr[i].SetActive(false);
            }
            // Row template for the mail tabs, cloned by GetObj when the table has too few
            // children.
            tm_cloneLeft = transform.FindChild("spr_left/tm_cloneLeft").gameObject;
            // Captured from the template before any download touches it, so SetListItemInfo can
            // reset reused rows to this image.
            default_Texture = tm_cloneLeft.transform.FindChild("head_sprBg/head_tex").GetComponent<UITexture>().mainTexture;
            // Binds the three award slots of the detail pane.
            for (int i = 0; i < objAwardArr.Length; i++)
            {
                // Index i maps to the child named with i + 1, so slot 0 is spr_award_1.
                objAwardArr[i] = transform.FindChild("spr_right/tf_award/spr_award_" + (i + 1)).gameObject;
            }

            //每次打开界面的时候重置list的item的下标
            type = t_sysMail;
            // Each open starts on the system tab, matching the system list request below.
            RefreshTopButton();

            //...多语言读取
            LabReadMoreFormLib();

            // Activates the panel after all references are bound.
            gameObject.SetActive(true);


            // 没有新的邮件
            if (!GameRedPointAndReSendAct.isSendSysMail)
            {
                // Hides the detail pane until the reply arrives, since no mail has been fetched
                // yet.
                spr_right.gameObject.SetActive(false);

                //请求邮件列表
                SystemMsg.SendMsg(1, 3);
            }
            else
            {
                // Lists are already loaded, so render immediately with selection reset to the
                // first row.
                MsgResult();
                // Persists the read list reloaded above.
                SaveAndUpdateTopMsgCount();
            }
        }

        /// <summary>
        /// Dispatches clicks in a fixed order: close, claim, club agree and refuse, self-send,
        /// one-key claim, tab buttons, then list rows.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            //相应关闭点击
            if (go == btn_close.gameObject)
            {
                //保存已读邮件并刷新顶部邮件数量
                PlayUIOpenVClose(1, "Close");

                // Saving happens in Close, named as the callback of the close animation.
                return;
            }
            //领取奖励
            if (go == btn_gain.gameObject)
            {
                // On the system tab, club rows come first, so the row index minus the club count
                // indexes sysList; with 2 club mails, selectIndex 3 maps to sysList[1].
                if (type == t_sysMail)
                {
                    // Mail without an award id sends nothing.
                    if (SystemMsg.sysList[selectIndex - SystemMsg.sysList_club.Count].awardId == null)
                    {
                        // Nothing to claim for this mail.
                        return;
                    }
                    // Sends the claim for the mapped system message.
                    SystemMsg.SendGetAward(SystemMsg.sysList[selectIndex - SystemMsg.sysList_club.Count]);
                }
                else if (type == t_friend)
                {
                    // On the broadcast tab, row indexes map straight into sysList_friend.
                    SystemMsg.SendGetAward(SystemMsg.sysList_friend[selectIndex]);
                }
                // Gift records have no claim action.
                return;
            }

            // Agree applies only to club invitations, which fill the first rows of the system tab.
            if (go == btn_agree.gameObject)
            {
                // Kept in the static selectMsg because the response handler reads it later for the
                // club name and removes it from the list.
                selectMsg = SystemMsg.sysList_club[selectIndex];
                // The club id is the second comma field, so info "abc,12" sends 12; int.Parse
                // throws if that field is not numeric.
                string[] clubInfoId = Tools.splitStr(selectMsg.info, ",", false);
                // Fewer than two fields sends no request.
                if (clubInfoId != null && clubInfoId.Length > 1)
                {
                    // Sends the club id and mail id to join.
                    SendAgree(int.Parse(clubInfoId[1]), selectMsg.id);
                }
                // Stops further dispatch for this click.
                return;
            }
            // Refuse applies to the selected club invitation.
            if (go == btn_refuse.gameObject)
            {
                // Stored statically for HandleInfoRes_SendRefuse.
                selectMsg = SystemMsg.sysList_club[selectIndex];
                // Only the mail id is sent.
                SendRefuse(selectMsg.id);
                // Stops further dispatch for this click.
                return;
            }

            //自行发送邮件
            if (go == btn_selfSendMail.gameObject)
            {
                // The same club-first index split decides which list the selected mail comes from.
                if (selectIndex < SystemMsg.sysList_club.Count)
                {
                    // Club rows map directly by index.
                    selectMsg = SystemMsg.sysList_club[selectIndex];
                }
                else
                {
                    // System rows are offset by the club count.
                    selectMsg = SystemMsg.sysList[selectIndex - SystemMsg.sysList_club.Count];
                }
                // Opens the follow-up UI with the selected message; this button is shown only for
                // mail whose first award is an out-of-game reward.
                UIManager.OpenUI(UI_Id.UIId_Fishery_UI_MailAddType, selectMsg);
                // Stops further dispatch for this click.
                return;
            }

            //一键领取
            if (go == btn_gain_oneKey.gameObject)
            {
                //领取当前页所有奖励
                string ids = string.Empty;
                // Collects the claimable mail of the current tab.
                List<SystemMsg.SystemMessage> reList = new List<SystemMsg.SystemMessage>();
                // System tab: only sysList is scanned here.
                if (type == t_sysMail)
                {
                    // Uses the system list.
                    reList = SystemMsg.sysList;
                }
                else if (type == t_friend)
                {
                    // Broadcast tab uses the friend list; the gift tab leaves reList empty.
                    reList = SystemMsg.sysList_friend;
                }

                // Builds a comma-joined id list, so claimable mails 5 and 9 give "5,9".
                for (int i = 0; i < reList.Count; i++)
                {
                    // Skips mail without awards and mail whose first award is out of game.
                    if (CheckIsHaveAwardGain(reList[i]))
                    {
                        // Later ids get a comma prefix.
                        if (!string.IsNullOrEmpty(ids))
                        {
                            // Appends with a separator.
                            ids += "," + reList[i].id.ToString();
                        }
                        else
                        {
                            // The first id goes in without a comma.
                            ids += reList[i].id;
                        }
                    }
                }
                // With nothing claimable, a library alert is shown and no request goes out.
                if (string.IsNullOrEmpty(ids))
                {
                    // Posts the library alert text as an inside message.
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_684"));
                    // Stops here with no request.
                    return;
                }

                // A non-negative value marks a batch claim in flight; repeated clicks do nothing
                // until it is set back to -1.
                if (sendMoreMailType >= 0)
                {
                    // Ignores the click while the lock is set.
                    return;
                }
                // Records which tab the batch came from before sending.
                sendMoreMailType = type;
                // Sends every collected id in one request.
                SystemMsg.SendGetAward_more(ids);

                // Stops further dispatch for this click.
                return;
            }

            // 邮件类型头部按钮
            for (int i = 0; i < topBtnNoArr.Length; i++)
            {
                // Only unselected tab buttons switch tabs; clicking the current tab again returns
                // at once.
                if (go == topBtnNoArr[i].gameObject)
                {
                    // Already on this tab.
                    if (type == i)
                        return;
                    // Switches to the clicked tab.
                    type = i;
                    // Swaps the selected and unselected button visibility.
                    RefreshTopButton();
                    // Reset before any render, so the new tab opens on its first row.
                    selectIndex = 0;
                    // Fetches the gift list from the server only if it has not been fetched; the
                    // reply is expected to drive the render.
                    if (type == t_give && !GameRedPointAndReSendAct.isSendGiveMail)
                    {
                        // Requests the gift records.
                        GiveMsg.SendMsg();
                    }
                    //大喇叭邮件
                    else if (type == t_friend && !GameRedPointAndReSendAct.isSendFriendMail)
                    {
                        // Requests broadcast mail only if it has not been fetched.
                        SystemMsg.SendMsg(2, 0);
                    }
                    else
                    {
                        // Data already present, so the lists render directly.
                        RefreshInfo();
                    }

                    // Stops further dispatch for this click.
                    return;
                }
            }

            // Row clicks are matched against the rows built by the last RefreshInfo.
            for (int i = 0; i < sysObjList.Count; i++)
            {
                // Compares the clicked object with each row.
                if (go == sysObjList[i].gameObject)
                {
                    // Clicking the selected row again does nothing.
                    if (selectIndex == i)
                    {
                        // No change to apply.
                        return;
                    }
                    // Clears the old row's highlight before moving the index.
                    ChangeSelectState(false);
                    // Moves the selection to the clicked row.
                    selectIndex = i;
                    // Highlights the new row and hides its red point.
                    ChangeSelectState(true);
                    //刷新右侧信息
                    RefreshRightInfo();

                    //保存已读的邮件ID信息，刷新cell和顶部邮件数目
                    SaveAndUpdateTopMsgCount();
                    // RefreshRightInfo may add the id to the read list, so it is saved first;
                    // GetInvalidMailCount reads the saved copy, and SetTopCount needs it current.
                    SetTopCount();
                }
            }
        }


        /// <summary>
        /// Callback of the close animation: saves the read ids, then hides the panel by its number.
        /// </summary>
        void Close()
        {
            // Persists the read list before hiding.
            SaveAndUpdateTopMsgCount();
            // Hides the panel through the UI manager using the panel's number.
            GlobalVO.UIManager.HideUI(self.Num);
        }

        /// <summary>
        /// Writes the read list as comma-joined text under the per-user key, so [3, 7, -1] becomes
        /// "3,7,-1"; an empty list writes an empty string. Despite the name, it updates no badges.
        /// </summary>
        void SaveAndUpdateTopMsgCount()
        {
            // Starts from an empty string.
            string strSaveIdlist = string.Empty;
            // Joins every read id in list order.
            for (int i = 0; i < haveReadSysMailIdList.Count; i++)
            {
                // Appends the id.
                strSaveIdlist += haveReadSysMailIdList[i];
                // A comma follows every id except the last.
                if (i < haveReadSysMailIdList.Count - 1)
                {
                    // Separator between ids.
                    strSaveIdlist += ",";
                }
            }
            // Same key format as the load in ShowUI and GetInvalidMailCount.
            PlayerPrefs.SetString(haveReadSysMail + BY_GlobalData.m_iUserId, strSaveIdlist);
            // Flushes PlayerPrefs at once rather than waiting for shutdown.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Shows exactly one selected button, the one whose index equals type, and the unselected
        /// form of the other two.
        /// </summary>
        void RefreshTopButton()
        {
            // Visits all three tabs.
            for (int i = 0; i < topBtnArr.Length; i++)
            {
                // The current tab.
                if (type == i)
                {
                    // Shows its selected button.
                    topBtnArr[i].gameObject.SetActive(true);
                    // Hides its unselected button.
                    topBtnNoArr[i].gameObject.SetActive(false);
                }
                else
                {
                    // Hides the selected form of the other tabs.
                    topBtnArr[i].gameObject.SetActive(false);
                    // Shows their unselected form.
                    topBtnNoArr[i].gameObject.SetActive(true);
                }
            }
        }

        /*
				外层函数设置列表item的状态
				*/
        void SetListItemInfo(Transform tm, int id, string headUrl, string name, string info, long time, string itemId, string itemCount, int mType, bool isShowRedPoint)
        {
            // Resets a row, which may be a reused one, to unselected. The red point follows the
            // caller's flag and the head image goes back to the default. Only the name, head image
            // and time are filled; the other arguments are not used here.
            AddClick(tm.gameObject);
            // Unselected-state group of the row.
            GameObject spr_noSelect = tm.FindChild("spr_noSelect").gameObject;
            // Name label of the unselected state.
            UILabel lab_noSelect_name = spr_noSelect.transform.FindChild("lab_name").GetComponent<UILabel>();
            // Time label of the unselected state.
            UILabel lab_noSelect_time = spr_noSelect.transform.FindChild("lab_time").GetComponent<UILabel>();
            // Selected-state group of the row.
            GameObject spr_Select = tm.FindChild("spr_select").gameObject;
            // Name label of the selected state.
            UILabel lab_Select_name = spr_Select.transform.FindChild("lab_name").GetComponent<UILabel>();
            // Time label of the selected state.
            UILabel lab_Select_time = spr_Select.transform.FindChild("lab_time").GetComponent<UILabel>();
            // Head image of the row.
            UITexture texture = tm.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();
            // Red point of the row.
            GameObject redpoint = tm.FindChild("spr_redpoint").gameObject;
            // Shows or hides the red point as the caller decides.
            redpoint.SetActive(isShowRedPoint);
            // Every row starts unselected; ChangeSelectState highlights one afterwards.
            spr_Select.SetActive(false);
            // Unselected group visible.
            spr_noSelect.SetActive(true);

            // Reset first, so a reused row never keeps a head from earlier mail.
            texture.mainTexture = default_Texture;
            if (type != t_sysMail)
            {
                // System mail keeps the default head; other tabs download the sender's head into
                // this texture.
                FriendManage.DownloadFriendHead(headUrl, null, texture);
            }

            // Raw name, replaced by the masked name just below.
            lab_noSelect_name.text = name;
            // Raw name on the selected label.
            lab_Select_name.text = name;
            // The masked name is what the row finally shows.
            lab_noSelect_name.text = MaskWordNew.MaskWork(name);
            // Same masked name on the selected label.
            lab_Select_name.text =MaskWordNew.MaskWork( name);

            // Limits names to width 130 on the two mail tabs.
            if (type == t_sysMail || type == t_friend)
            {
                // Width limit on the unselected name.
                GameTools.SetLabText_LimitW02(lab_noSelect_name, 130);
                // Width limit on the selected name.
                GameTools.SetLabText_LimitW02(lab_Select_name, 130);

            }
            // Both states show the time as month/day hour:minute.
            lab_noSelect_time.text = lab_Select_time.text = Tools.JaveTimeToFormat(time, "MM/dd HH:mm");
        }

        /// <summary>
        /// Returns the row for a list position, reusing an existing child of the current table or
        /// cloning the template. Rows stack 60 units apart in the gift table and 90 in the mail
        /// table, so index 3 sits at y -180 or -270.
        /// </summary>
        Transform GetObj(int index)
        {
            // Stays null only if neither branch assigns it.
            Transform tf = null;
            // 赠送记录
            if (type == t_give)
            {
                // Reuses an existing gift row.
                if (index < tm_table_give.childCount)
                {
                    // Gift row at this position.
                    tf = tm_table_give.GetChild(index);
                    // Places it at -60 per index.
                    tf.localPosition = new Vector3(0, -60 * index, 0);
                    // Reactivates a row that RefreshInfo hid.
                    tf.gameObject.SetActive(true);
                }
                else
                {
                    // Clones the gift template when the table has no row at this index.
                    GameObject item = GameObject.Instantiate(spr_cloneGive.gameObject) as GameObject;
                    // The clone is activated.
                    item.SetActive(true);
                    // Transform of the new row.
                    tf = item.transform;
                    // Parented under the gift table.
                    tf.parent = tm_table_give;
                    // Same -60 step as reused rows.
                    tf.localPosition = new Vector3(0, -60 * index, 0);
                    // Unit scale under the new parent.
                    tf.localScale = Vector3.one;
                }
            }
            else
            {
                // Reuses an existing mail row.
                if (index < tm_table.childCount)
                {
                    // Mail row at this position.
                    tf = tm_table.GetChild(index);
                    // Places it at -90 per index.
                    tf.localPosition = new Vector3(0, -90 * index, 0);
                    // Reactivates a row that RefreshInfo hid.
                    tf.gameObject.SetActive(true);
                }
                else
                {
                    // Clones the mail template when needed.
                    GameObject item = GameObject.Instantiate(tm_cloneLeft) as GameObject;
                    // The clone is activated.
                    item.SetActive(true);
                    // Transform of the new row.
                    tf = item.transform;
                    // Parented under the mail table.
                    tf.parent = tm_table;
                    // Same -90 step as reused rows.
                    tf.localPosition = new Vector3(0, -90 * index, 0);
                    // Unit scale under the new parent.
                    tf.localScale = Vector3.one;
                }
            }

            // The entry animation is set only after the final position, since the tween uses it as
            // its end point.
            SetTweenPara(tf.gameObject);
            return tf;
        }

        //设置tween组件参数
        void SetTweenPara(GameObject obj)
        {
            //首先判断有没有组件，没有添加组件的话，会在运行游戏出现报错，所以添加个判断
            TweenPosition tp = obj.GetComponent<TweenPosition>();
            // Optional tween: it slides the row up 240 units into place, so a row meant for y -90
            // starts at y -330.
            if (tp != null)
            {
                //移动动画起始位置和结束位置设置
                tp.to = obj.transform.localPosition;
                // Start point is 240 units below the target.
                tp.from = Tools.GetVector3(obj.transform.localPosition.x, obj.transform.localPosition.y - 240, obj.transform.localPosition.z);
                // Moves the row to the start so it does not flash at the target before the tween
                // runs.
                obj.transform.localPosition = tp.from;

                //这些语句都是为了让TweenPositon动画播放
                tp.enabled = false;
                // Disabling then enabling, followed by ResetToBeginning, restarts the tween from
                // the start even on a reused row.
                tp.enabled = true;
                // Rewinds the tween to its start.
                tp.ResetToBeginning();
            }

            //进行TweenAlpha设置
            TweenAlpha ta = obj.GetComponent<TweenAlpha>();
            // Optional fade from 0 to 1.
            if (ta != null)
            {
                //透明度渐变参数设置
                ta.to = 1;
                // Fades in from fully transparent.
                ta.from = 0;

                // 赠送记录时，使用的是UISprite
                if (type == t_give)
                {
                    // Gift rows need a UISprite on the tween object, whose alpha starts at 0.
                    ta.GetComponent<UISprite>().alpha = ta.from;
                }
                //邮件详情时，使用的是UILable
                else
                {
                    // Mail rows need a UILabel on the tween object, whose alpha starts at 0.
                    ta.GetComponent<UILabel>().alpha = ta.from;
                }

                //然后各种设置让TweenAlpha动画有效
                ta.enabled = false;
                // Same restart sequence as the position tween.
                ta.enabled = true;
                // Rewinds the fade to its start.
                ta.ResetToBeginning();
            }

        }

        /// <summary>
        /// Redraws the current tab. The gift tab hides all gift rows and refills them, the same as
        /// in the mail tabs. Those tabs hide every mail row, rebuild sysObjList, highlight
        /// selectIndex and refresh the detail pane. An empty tab returns early with the alert shown
        /// and the detail pane and one-key button hidden.
        /// </summary>
        void RefreshInfo()
        {
            // 赠送记录
            if (type == t_give)
            {
                // Gift mode swaps the left and right panes for the gift panel.
                tf_give.SetActive(true);

                // Hides the mail list pane.
                spr_left.gameObject.SetActive(false);
                // Hides the detail pane.
                spr_right.gameObject.SetActive(false);
                // Hides the mail alert.
                spr_alert.gameObject.SetActive(false);

                // 隐藏所有邮件记录
                for (int i = 0; i < tm_table_give.childCount; i++)
                {
                    // Rows past the new count stay hidden; GetObj reactivates the rest.
                    Transform tf = tm_table_give.GetChild(i);
                    // Hides every gift row before refilling.
                    tf.gameObject.SetActive(false);
                }

                // 当没有赠送记录时进行提示
                lab_alert_give.gameObject.SetActive(GiveMsg.giveList.Count <= 0);

                // Fills one row per gift record.
                for (int i = 0; i < GiveMsg.giveList.Count; i++)
                {
                    // Record for this row.
                    GiveMsg.GiveMessage msg = GiveMsg.giveList[i];
                    // Reused or cloned row for this index.
                    Transform tf = GetObj(i);

                    // Time label of the gift row.
                    UILabel lab_time_give = tf.FindChild("lab_time_give").GetComponent<UILabel>();
                    // Giver name label.
                    UILabel lab_name_give = tf.FindChild("lab_name_give").GetComponent<UILabel>();
                    // Award label.
                    UILabel lab_award = tf.FindChild("lab_award_give").GetComponent<UILabel>();
                    // Divider line of the row.
                    UISprite spr_line = tf.FindChild("spr_line").GetComponent<UISprite>();
                    // This local is the row's own alert label, separate from the panel-level field
                    // of the same name.
                    UILabel lab_alert_give = tf.FindChild("lab_alertInfo_give").GetComponent<UILabel>();

                    // 赠送时间
                    lab_time_give.text = Tools.JaveTimeToFormat(msg.time, "MM/dd HH:mm");
                    // 赠送数量名称
                    lab_award.text = msg.itemCount + "个" + msg.itemName;
                    // 分割线
                    spr_line.gameObject.SetActive(i < GiveMsg.giveList.Count - 1);

                    // 赠送玩家
                    lab_name_give.text = MaskWordNew.MaskWork(msg.sendName);

                    // Sets the row's alert text from the library.
                    lab_alert_give.text = TextLib.GetText("alert_525");

                    // Clips the giver name to width 180.
                    GameTools.SetLabText_LimitW02(lab_name_give, 180);

                }

                // Calls RefreshRightInfo for the gift tab, which shows no claim button.
                RefreshRightInfo();
            }
            else
            {
                // Mail mode hides the gift panel.
                tf_give.SetActive(false);

                // Shows the mail list pane.
                spr_left.gameObject.SetActive(true);
                // Shows the detail pane.
                spr_right.gameObject.SetActive(true);

                // Springs the list back to its top offset on every redraw.
                SpringPanel.Begin(sw_left.gameObject, new Vector3(0, -2, 0), 100);

                // 隐藏所有邮件记录
                for (int i = 0; i < tm_table.childCount; i++)
                {
                    // Hides all rows; GetObj reactivates only as many as the new data needs.
                    Transform tf = tm_table.GetChild(i);
                    // Hides this row.
                    tf.gameObject.SetActive(false);
                }

                // Hidden unless the tab turns out to be empty.
                spr_alert.gameObject.SetActive(false);
                //刷新系统邮件
                if (type == t_sysMail)
                {
                    // Refreshes the tab badges first.
                    SetTopCount();
                    // Scrolling and its collider are on only for more than four rows; 3 club plus
                    // 2 system mails gives 5, so scrolling is on.
                    sw_left_collider.gameObject.SetActive((SystemMsg.sysList.Count + SystemMsg.sysList_club.Count) > 4);

                    // Same threshold for the scroll view.
                    sw_left.enabled = (SystemMsg.sysList.Count + SystemMsg.sysList_club.Count) > 4 ? true : false;
                    // Both lists empty means an empty tab.
                    if (SystemMsg.sysList.Count <= 0 && SystemMsg.sysList_club.Count <= 0)
                    {
                        // Shows the empty alert.
                        spr_alert.gameObject.SetActive(true);
                        // Hides the detail pane.
                        spr_right.gameObject.SetActive(false);
                        // Hides the one-key button.
                        btn_gain_oneKey.gameObject.SetActive(false);
                        // Nothing to list.
                        return;
                    }
                    // Shows the detail pane.
                    spr_right.gameObject.SetActive(true);

                    // Rebuilt from scratch, so row clicks always match the current data.
                    sysObjList = new List<GameObject>();
                    // Row count is club mail plus system mail, with the club mail first.
                    for (int i = 0; i < (SystemMsg.sysList_club.Count + SystemMsg.sysList.Count); i++)
                    {
                        // Copy of the index, remapped below for system mail.
                        int tempIndex = i;
                        // Message for this row.
                        SystemMsg.SystemMessage data = null;
                        // 1 marks a club row.
                        int sysType = 0;
                        // Reused or cloned row for this index.
                        Transform tf = GetObj(i);

                        // Red point flag for this row.
                        bool isShowRedPoint = false;
                        // 公会邮件
                        if (tempIndex < SystemMsg.sysList_club.Count)
                        {
                            // Club invitation row.
                            data = SystemMsg.sysList_club[tempIndex];
                            // Marks it as club mail.
                            sysType = 1;
                            // Club rows always show a red point.
                            isShowRedPoint = true;
                        }
                        else
                        {
                            // Shifts the index into sysList.
                            tempIndex -= SystemMsg.sysList_club.Count;
                            // System message for this row.
                            data = SystemMsg.sysList[tempIndex];

                            // Mail without an award shows a red point only until its id appears in
                            // the read list.
                            if (string.IsNullOrEmpty(data.awardId) || string.IsNullOrEmpty(data.awardNum) || data.awardId.Equals(string.Empty) || data.awardNum.Equals(string.Empty))
                            {
                                // Assumed unread until found in the list.
                                isShowRedPoint = true;
                                // Searches the read ids.
                                for (int j = 0; j < haveReadSysMailIdList.Count; j++)
                                {
                                    // Matches this mail's id.
                                    if (SystemMsg.sysList[tempIndex].id == haveReadSysMailIdList[j])
                                    {
                                        // Found, so no red point.
                                        isShowRedPoint = false;
                                        // One match is enough.
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Award mail keeps the red point whether read or not.
                                isShowRedPoint = true; //带奖励的邮件都需要显示小红点
                            }
                        }
                        // Registers the row for OnClick.
                        AddClick(tf.gameObject);


                        // The list position equals the row index, which the selectIndex mapping
                        // relies on.
                        sysObjList.Add(tf.gameObject);
                        // Fills the row with the chosen red point state.
                        SetListItemInfo(tf, data.id, data.headUrl, data.name, data.info, data.time, data.awardId, data.awardNum, sysType, isShowRedPoint);
                    }
                }
                //刷新好友（大喇叭）
                else if (type == t_friend)
                {
                    // Refreshes the tab badges.
                    SetTopCount();
                    // Same four-row scroll threshold as the system tab.
                    sw_left_collider.gameObject.SetActive(SystemMsg.sysList_friend.Count > 4);
                    // Scroll view on only past four rows.
                    sw_left.enabled = SystemMsg.sysList_friend.Count > 4 ? true : false;
                    // No broadcast mail means an empty tab.
                    if (SystemMsg.sysList_friend.Count <= 0)
                    {
                        // Shows the empty alert.
                        spr_alert.gameObject.SetActive(true);
                        // Hides the detail pane.
                        spr_right.gameObject.SetActive(false);
                        // Hides the one-key button.
                        btn_gain_oneKey.gameObject.SetActive(false);
                        // Nothing to list.
                        return;
                    }
                    // Shows the detail pane.
                    spr_right.gameObject.SetActive(true);
                    // Rebuilt for the broadcast rows.
                    sysObjList = new List<GameObject>();
                    // One row per broadcast mail.
                    for (int i = 0; i < SystemMsg.sysList_friend.Count; i++)
                    {
                        // Broadcast mail for this row.
                        SystemMsg.SystemMessage data = SystemMsg.sysList_friend[i];
                        // Reused or cloned row.
                        Transform tf = GetObj(i);
                        // Broadcast rows always show a red point.
                        SetListItemInfo(tf, data.id, data.headUrl, data.name, data.info, data.time, data.awardId, data.awardNum, -1, true);
                        // Registers the row for OnClick.
                        AddClick(tf.gameObject);

                        // Row index equals list position.
                        sysObjList.Add(tf.gameObject);
                    }

                }
                else
                {
                    // 显示滚动视图
                    sw_left_collider.gameObject.SetActive(GiveMsg.giveList.Count > 5);

                    // Reached for any type other than 0 to 2. It lists gift records with the mail
                    // template, and scrolling turns on past five entries.
                    sw_left.enabled = GiveMsg.giveList.Count > 5 ? true : false;

                    // No gift records means an empty list.
                    if (GiveMsg.giveList.Count <= 0)
                    {
                        // Shows the empty alert.
                        spr_alert.gameObject.SetActive(true);
                        // Hides the detail pane.
                        spr_right.gameObject.SetActive(false);
                        // Hides the one-key button.
                        btn_gain_oneKey.gameObject.SetActive(false);
                        // Nothing to list.
                        return;
                    }
                    // Shows the detail pane.
                    spr_right.gameObject.SetActive(true);
                    // Rebuilt for these rows.
                    sysObjList = new List<GameObject>();
                    // One row per gift record.
                    for (int i = 0; i < GiveMsg.giveList.Count; i++)
                    {
                        // Reused or cloned row.
                        GiveMsg.GiveMessage data = GiveMsg.giveList[i];
                        Transform tf = GetObj(i);

                        // Info text comes from the library with item name and count; id 0 and "0"
                        // award strings are passed.
                        SetListItemInfo(tf, 0, data.sendHeadUrl, data.sendName, TextLib.GetText("alert_296", data.itemName, data.itemCount), data.time, "0", "0", -1, false);
                        // Registers the row in the list.
                        sysObjList.Add(tf.gameObject);
                    }
                }
                // Highlights selectIndex after all rows exist.
                ChangeSelectState(true);
                // Fills the detail pane for the current selection.
                RefreshRightInfo();
            }
            
        }

        //改变list状态
        public void ChangeSelectState(bool isSelect)
        {
            // Leaves an out-of-range or missing index alone, so calling it before any rows exist
            // is harmless.
            if (selectIndex < 0 || selectIndex > sysObjList.Count - 1 || sysObjList[selectIndex] == null)
                return;
            if (isSelect)
                //如果是点击后的Select状态，则把右侧红点关闭
                sysObjList[selectIndex].transform.FindChild("spr_redpoint").gameObject.SetActive(false);

            // Toggles the unselected group.
            sysObjList[selectIndex].transform.FindChild("spr_noSelect").gameObject.SetActive(!isSelect);
            // Exactly one of the two state groups is active.
            sysObjList[selectIndex].transform.FindChild("spr_select").gameObject.SetActive(isSelect);
        }

        /// <summary>
        /// Entry point after a list changes: resets the selection to the first row, then redraws.
        /// </summary>
        public void MsgResult()
        {
            // Back to the first row.
            selectIndex = 0;
            // Redraws the current tab.
            RefreshInfo();
        }


        //请求更多信箱信息的方法
        public static void HandleRes_MGMessage(byte byMsgType, byte[] pMsg)
        {
            // Routes a lobby reply by message type to the matching handler; other type values are
            // ignored.
            if (byMsgType == 64)
            {//请求系统消息
                // System mail list.
                SystemMsg.HandleInfoRes(pMsg);
            }
            else if (byMsgType == 67)
            {//请求赠送记录
                // Gift records.
                GiveMsg.HandleInfoRes(pMsg);
            }
            else if (byMsgType == 68)
            {//领取邮件奖励
                // Award claim reply.
                SystemMsg.HandleInfoRes_GetAward(pMsg);
            }
        }

        //请求更多信箱信息的方法
        public static void SendMGMessage()
        {

        }

        /// <summary>
        /// Returns the total for the lobby mail badge. Club mail is emptied once the player has
        /// joined a club, then live tab badges are refreshed. System, club and broadcast counts are
        /// summed minus read system mail, so 5 + 1 + 2 − 3 gives 5.
        /// </summary>
        public static int GetSysMsgCount()
        {
            //更新工会邮件
            if (BY_GlobalData.isAddClub)
            {
                // A fresh empty list replaces the club invitations.
                SystemMsg.sysList_club = new List<SystemMsg.SystemMessage>();
            }

            if (self != null)
            {
                // Updates tab badges only while a panel instance exists.
                self.SetTopCount();
            }
            // System mail count.
            int topCount = SystemMsg.sysList.Count;
            // Read ids count only against system mail, not club or broadcast.
            return topCount + SystemMsg.sysList_club.Count + SystemMsg.sysList_friend.Count - GetInvalidMailCount();
        }

        // 设置顶部邮件数量
        public void SetTopCount()
        {
            // 大于0，则显示，并设置相应的值
            if (SystemMsg.sysList.Count + SystemMsg.sysList_club.Count - GetInvalidMailCount() > 0)
            {
                // Badge 0 shows system plus club mail minus read system mail: 4 system, 1 club and
                // 2 read show 3. Badge 1 shows the broadcast count; the gift badge is not handled
                // here.
                objCountArr[0].SetActive(true);
                // Count on the selected system tab.
                labCountArr[0].text = (SystemMsg.sysList.Count + SystemMsg.sysList_club.Count - GetInvalidMailCount()).ToString();

                // 未选中状态下
                objCountNoArr[0].SetActive(true);
                // Same count on the unselected system button.
                labCountNoArr[0].text = (SystemMsg.sysList.Count + SystemMsg.sysList_club.Count - GetInvalidMailCount()).ToString();
            }
            else
            {
                // No unread system mail, so badge 0 is hidden.
                objCountArr[0].SetActive(false);

                // 未选中状态下
                objCountNoArr[0].SetActive(false);
            }
            // Badge 1 is the raw broadcast count; read state is not applied.
            if (SystemMsg.sysList_friend.Count > 0)
            {
                // Shows badge 1.
                objCountArr[1].SetActive(true);
                // Broadcast count on the selected tab.
                labCountArr[1].text = SystemMsg.sysList_friend.Count.ToString();

                // 未选中状态下
                objCountNoArr[1].SetActive(true);
                // Same count on the unselected tab.
                labCountNoArr[1].text = SystemMsg.sysList_friend.Count.ToString();
            }
            else
            {
                // Hides badge 1 when there is no broadcast mail.
                objCountArr[1].SetActive(false);

                // 未选中状态下
                objCountNoArr[1].SetActive(false);
            }
        }

        // 获得无效的邮件数量
        public static int GetInvalidMailCount()
        {
            // Counts system mails whose ids are in the saved read string, not the in-memory list.
            // Ids marked read since the last SaveAndUpdateTopMsgCount do not count yet.
            int msgCount = 0;

            // Same per-user key written by SaveAndUpdateTopMsgCount.
            string strList = PlayerPrefs.GetString(haveReadSysMail + BY_GlobalData.m_iUserId, string.Empty);
            // Splits the saved ids.
            int[] arr = Tools.splitStrToIntArr(strList, ",", false);
            // No saved ids means zero.
            if (arr != null)
            {
                // Checks each system mail once.
                for (int i = 0; i < SystemMsg.sysList.Count; i++)
                {
                    // Current system mail.
                    SystemMsg.SystemMessage data = SystemMsg.sysList[i];
                    // Compares it against the saved ids.
                    for (int j = 0; j < arr.Length; j++)
                    {
                        // Found in the saved ids.
                        if (SystemMsg.sysList[i].id == arr[j])
                        {
                            // Counts this mail as read.
                            msgCount++;
                            // A mail counts once even if its id was saved more than once.
                            break;
                        }
                    }
                }
            }
            // Number of read system mails.
            return msgCount;
        }

        // 刷新右侧的信息
        public void RefreshRightInfo()
        {
            // 邮件决定是否显示一键领取按钮
            SetGainOneKey();

            // Resets the optional controls each time; the branches below re-enable what the
            // selection needs.
            btn_selfSendMail.gameObject.SetActive(false);
            // Hides the club source label.
            lab_comefromName.gameObject.SetActive(false);
            // Hides the agree button.
            btn_agree.gameObject.SetActive(false);
            // Hides the refuse button.
            btn_refuse.gameObject.SetActive(false);

            // Locals hold the selected entry's fields for all three tabs.
            int id = 0;
            // Sender name.
            string sendName = "";
            // Content text.
            string info = "";
            // Award ids.
            string awardId = "";
            // Award counts.
            string awardNum = "";
            // Retention text.
            string destroyTimeInfo = "";
            // Send time.
            long sendTime = 0;
            // Stays -1 except for club mail, which sets it to 1 and gets agree and refuse instead
            // of awards.
            int sysType = -1;

            // System tab: the selected entry may be a club or system mail.
            if (type == t_sysMail)
            {
                // Selected message.
                SystemMsg.SystemMessage data = null;
                // Club rows come first.
                if (selectIndex < SystemMsg.sysList_club.Count)
                {
                    // Club invitation.
                    data = SystemMsg.sysList_club[selectIndex];
                    // Marks club mail.
                    sysType = 1;
                }
                else
                {
                    // An index past the end of both lists leaves the pane unchanged.
                    if ((selectIndex - SystemMsg.sysList_club.Count) >= SystemMsg.sysList.Count)
                    {
                        // Nothing to show.
                        return;
                    }
                    // System mail, offset by the club count.
                    data = SystemMsg.sysList[selectIndex - SystemMsg.sysList_club.Count];

                }

                // Copies the mail's fields.
                id = data.id;
                // Sender name.
                sendName = data.name;
                // Content.
                info = data.info;
                // Award ids.
                awardId = data.awardId;
                // Award counts.
                awardNum = data.awardNum;
                // Send time.
                sendTime = data.time;
                // Ids -1 and -2 get fixed retention text, no claim button, and count as read on
                // viewing.
                if (data.id == -1 || data.id == -2)
                {
                    // Fixed retention text.
                    destroyTimeInfo = "改名字后消失";
                    // No claim button.
                    btn_gain.gameObject.SetActive(false);

                    // Skips ids already in the list, so the saved string stays free of repeats.
                    if (!haveReadSysMailIdList.Contains(data.id))
                    {
                        // Marks the mail read.
                        haveReadSysMailIdList.Add(data.id);
                    }
                }
                else if (string.IsNullOrEmpty(awardId) || string.IsNullOrEmpty(awardNum) || awardId.Equals(string.Empty) || awardNum.Equals(string.Empty))
                {
                    // Retention is send time plus 7 × 24 × 3600 × 1000 = 604,800,000 ms, seven
                    // days; this sum fits in an int.
                    destroyTimeInfo = Tools.JaveTimeToFormat(sendTime + 7 * 24 * 3600 * 1000, "yyyy/MM/dd HH:mm");
                    // No claim button for plain mail.
                    btn_gain.gameObject.SetActive(false);

                    // Plain mail counts as read once viewed.
                    if (!haveReadSysMailIdList.Contains(data.id))
                    {
                        // Marks the mail read.
                        haveReadSysMailIdList.Add(data.id);
                    }
                }
                else
                {
                    // Award mail keeps its claim button and stays unread until claimed.
                    destroyTimeInfo = "领取奖励后销毁";
                    // Shows the claim button.
                    btn_gain.gameObject.SetActive(true);
                }

            }
            else if (type == t_friend)
            {
                // An index past the end leaves the pane unchanged.
                if (selectIndex >= SystemMsg.sysList_friend.Count)
                {
                    // Nothing to show.
                    return;
                }
                // Selected broadcast mail.
                SystemMsg.SystemMessage data = SystemMsg.sysList_friend[selectIndex];
                // Sender name.
                sendName = data.name;
                // Content.
                info = data.info;
                // Award ids.
                awardId = data.awardId;
                // Award counts.
                awardNum = data.awardNum;
                // Send time.
                sendTime = data.time;
                // Fixed retention text.
                destroyTimeInfo = "领取奖励后销毁";
                // Broadcast mail always shows the claim button.
                btn_gain.gameObject.SetActive(true);
                // Turns the row's red point back on after ChangeSelectState(true) hid it.
                sysObjList[selectIndex].transform.FindChild("spr_redpoint").gameObject.SetActive(true);
            }
            else
            {
                // Gift records have no award fields and no claim.
                if (selectIndex >= GiveMsg.giveList.Count)
                {
                    // Nothing to show.
                    return;
                }
                // Selected gift record.
                GiveMsg.GiveMessage data = GiveMsg.giveList[selectIndex];
                // Giver name.
                sendName = data.sendName;
                // Content comes from the library with item name and count.
                info = TextLib.GetText("alert_295", data.itemName, data.itemCount);
                // No award ids.
                awardId = string.Empty;
                // No award counts.
                awardNum = string.Empty;
                // Send time.
                sendTime = data.time;
                // Fixed retention text.
                destroyTimeInfo = "保持最新10条";
                // No claim button.
                btn_gain.gameObject.SetActive(false);
            }

            // Library prefix plus sender name.
            lab_title_right.text = TextLib.GetText("alert_686") + sendName;
            // Clips the title to width 220.
            GameTools.SetLabText_LimitW02(lab_title_right, 220f);

            // Full date and time of sending.
            lab_time_right.text = Tools.JaveTimeToFormat(sendTime, "yyyy年MM月dd日 HH:mm");
            // Content text.
            lab_content_right.text = info;

            // Library prefix plus retention text.
            lab_destroytime_right.text = TextLib.GetText("alert_685") + destroyTimeInfo;

            //装备信息先设置不显示
            objAwardArr[0].gameObject.SetActive(false);
            // Slots 0 and 2 start hidden; slot 1 is decided below.
            objAwardArr[2].gameObject.SetActive(false);


            // 隐藏滚动面板
            scrollView.gameObject.SetActive(false);
            // 加入公会邮件
            if (sysType == 1)
            {
                // Club invitations show agree and refuse and hide award and claim controls.
                btn_agree.gameObject.SetActive(true);
                // Shows refuse.
                btn_refuse.gameObject.SetActive(true);
                // Hides the award slot.
                objAwardArr[1].gameObject.SetActive(false);
                // Hides the claim button.
                btn_gain.gameObject.SetActive(false);
            }
            // 没有领取、或者领取标识为0 不显示items介绍
            else if (string.IsNullOrEmpty(awardId) || string.IsNullOrEmpty(awardNum) || awardNum.Equals(string.Empty) || awardNum.Equals(string.Empty))
            {
                // No award data, so the award slot stays hidden.
                objAwardArr[1].gameObject.SetActive(false);
            }
            else
            {
                // Both split results are read by position, so awardNum is expected to have an
                // entry for each award id.
                int[] awardIds = Tools.splitStrToIntArr(awardId, ",", false);
                // Award counts by position.
                int[] awardNums = Tools.splitStrToIntArr(awardNum, ",", false);

                // Only the first award id decides whether the mail is an out-of-game reward.
                int numid = awardIds[0];

                // 游戏外虚拟奖励
                if (BY_PropManage.IsGameOutVirAward(numid) || BY_PropManage.IsGameOutRealAward(numid))
                {
                    // An out-of-game reward hides every award view and the claim button and shows
                    // the self-send button. The mail counts as read, then the method returns.
                    table.gameObject.SetActive(false);
                    // Hides slot 0.
                    objAwardArr[0].gameObject.SetActive(false);
                    // Hides slot 1.
                    objAwardArr[1].gameObject.SetActive(false);
                    // Hides slot 2.
                    objAwardArr[2].gameObject.SetActive(false);
                    // Hides the claim button.
                    btn_gain.gameObject.SetActive(false);
                    // Shows the self-send button.
                    btn_selfSendMail.gameObject.SetActive(true);
                    // 加入已读邮件中 有下次登陆自动销毁
                    if (!haveReadSysMailIdList.Contains(id))
                    {
                        // Marks the out-of-game mail read.
                        haveReadSysMailIdList.Add(id);
                    }
                    // Skips the award layout.
                    return;
                }

                // Shows the award table.
                table.gameObject.SetActive(true);

                // Claimable award mail keeps its red point while selected.
                sysObjList[selectIndex].transform.FindChild("spr_redpoint").gameObject.SetActive(true);

                // A single award uses slot 1 in place; several awards build a grid.
                if (awardIds.Length == 1)
                {
                    // Shows slot 1.
                    objAwardArr[1].gameObject.SetActive(true);

                    // Only the first string of the goods info is used, as the name.
                    string[] awardStr = GameTools.GetGoodsInfoStrArrByNumId(awardIds[0]);

                    // Name label of slot 1.
                    UILabel lab_item1_name = objAwardArr[1].transform.FindChild("lab_name").GetComponent<UILabel>();
                    // Item name.
                    lab_item1_name.text = awardStr[0];

                    // Count label.
                    UILabel lab_count = objAwardArr[1].transform.FindChild("lab_count").GetComponent<UILabel>();
                    // Time unit sprite.
                    UISprite spr_timeUnit = objAwardArr[1].transform.FindChild("spr_timeUnit").GetComponent<UISprite>();
                    // Time label.
                    UILabel lab_time = objAwardArr[1].transform.FindChild("lab_time").GetComponent<UILabel>();
                    // Fragment sprite.
                    UISprite spr_fishFragment = objAwardArr[1].transform.FindChild("spr_fishFragment").GetComponent<UISprite>();

                    // Fills count, time and fragment views, and may hide the count label.
                    GameTools.ShowGoodsCountAndTime(awardIds[0], awardNums[0], lab_count, spr_timeUnit, lab_time, spr_fishFragment);

                    //物品Icon设置
                    GameTools.SetGoodsIconUISprite(objAwardArr[1].transform.FindChild("spr_icon").GetComponent<UISprite>(), awardIds[0]);

                    // Centers count and name as one run. Integer division truncates: widths 30 and
                    // 51 give -(83)/2 = -41, so the count sits at -41 and the name at -41 + 30 + 1
                    // = -10.
                    int lab_count_w = Tools.GetUILabelW(lab_count);
                    // Name label width.
                    int lab_item1_name_w = Tools.GetUILabelW(lab_item1_name);
                    // Left edge of the run.
                    float lab_nameX = -(lab_count_w + lab_item1_name_w + 2) / 2;
                    // Count label position.
                    Vector3 tempPos = lab_count.transform.localPosition;
                    // Moves the count to the left edge.
                    tempPos.x = lab_nameX;
                    // Applies the count position.
                    lab_count.transform.localPosition = tempPos;

                    // Name label position.
                    tempPos = lab_item1_name.transform.localPosition;
                    // Name follows the count with a 1-unit gap.
                    tempPos.x = lab_nameX + lab_count_w + 1;
                    // Applies the name position.
                    lab_item1_name.transform.localPosition = tempPos;

                    // Centers time and unit with the same arithmetic.
                    int spr_timeUnitW = spr_timeUnit.width;
                    // Time label width.
                    int lab_timeW = Tools.GetUILabelW(lab_time);
                    // Left edge of the time run.
                    float lab_timeX = -(spr_timeUnitW + lab_timeW + 2) / 2;
                    // Time label position.
                    Vector3 tempPos1 = lab_time.transform.localPosition;
                    // Moves the time to the left edge.
                    tempPos1.x = lab_timeX;
                    // Applies the time position.
                    lab_time.transform.localPosition = tempPos1;

                    // Unit sprite position.
                    tempPos1 = spr_timeUnit.transform.localPosition;
                    // Unit follows the time with a 1-unit gap.
                    tempPos1.x = lab_timeX + lab_timeW + 1;
                    // Applies the unit position.
                    spr_timeUnit.transform.localPosition = tempPos1;

                    // With the count hidden, the name goes to a fixed spot instead of the centered
                    // run.
                    if (!lab_count.gameObject.activeSelf)
                    {
                        // Fixed position (-40, -50).
                        lab_item1_name.transform.localPosition = Tools.GetVector3(-40, -50, 0);
                    }
                }
                else
                {
                    // Several awards are drawn as a grid inside the scroll view.
                    objAwardArr[1].gameObject.SetActive(false);

                    // Shows the scroll view.
                    scrollView.gameObject.SetActive(true);
                    // Clears the previous grid so cells do not pile up across selections.
                    Tools.DestroyChild(table.transform);

                    // The content label is copied into the table at y 286.
                    float tableY = 286f;
                    // Copies the content label into the table.
                    Tools.Instantiate(lab_content_right.gameObject, table.transform, new Vector3(-230f, tableY, 0), Vector3.one);
                    // Grid starts 80 below the copied text; height 40 gives 286 − 40 − 80 = 166.
                    // The height is measured before the original label is blanked.
                    float startY = tableY - Tools.GetUILabelH(lab_content_right) - 80;
                    // The detail label is blanked because its copy now shows the text.
                    lab_content_right.text = string.Empty;

                    // First grid column.
                    float startX = objAwardArr[0].transform.localPosition.x;
                    // Column spacing.
                    float addX = objAwardArr[1].transform.localPosition.x - objAwardArr[0].transform.localPosition.x;

                    // Row spacing.
                    float addY = 150;

                    // Reused cell position.
                    Vector3 pos = Vector3.zero;
                    // One cell per award id.
                    for (int i = 0; i < awardIds.Length; i++)
                    {
                        // Three cells per row: index 4 lands in column 1 and row 1.
                        pos.x = startX + i % 3 * addX;
                        // Rows step down by 150.
                        pos.y = startY - i / 3 * addY;

                        // Cells clone slot 0, which stays hidden itself.
                        GameObject goodsObj = Tools.Instantiate(objAwardArr[0], table.transform, pos).gameObject;
                        // Shows the cloned cell.
                        goodsObj.SetActive(true);
                        // Cell transform.
                        Transform goodsTF = goodsObj.transform;

                        // Goods info for this award; the first string is the name.
                        string[] awardStr = GameTools.GetGoodsInfoStrArrByNumId(awardIds[i]);

                        // Name label.
                        UILabel lab_item1_name = goodsTF.transform.FindChild("lab_name").GetComponent<UILabel>();
                        // Item name.
                        lab_item1_name.text = awardStr[0];

                        // Count label.
                        UILabel lab_count = goodsTF.FindChild("lab_count").GetComponent<UILabel>();
                        // Time unit sprite.
                        UISprite spr_timeUnit = goodsTF.FindChild("spr_timeUnit").GetComponent<UISprite>();
                        // Time label.
                        UILabel lab_time = goodsTF.FindChild("lab_time").GetComponent<UILabel>();
                        // Fragment sprite.
                        UISprite spr_fishFragment = goodsTF.FindChild("spr_fishFragment").GetComponent<UISprite>();

                        // Fills count, time and fragment views, and may hide the count label.
                        GameTools.ShowGoodsCountAndTime(awardIds[i], awardNums[i], lab_count, spr_timeUnit, lab_time, spr_fishFragment);

                        //物品Icon设置
                        GameTools.SetGoodsIconUISprite(goodsTF.FindChild("spr_icon").GetComponent<UISprite>(), awardIds[i]);

                        // Same centering as the single-award case, applied per cell.
                        int lab_count_w = Tools.GetUILabelW(lab_count);
                        // Name label width.
                        int lab_item1_name_w = Tools.GetUILabelW(lab_item1_name);
                        // Left edge of the run.
                        float lab_nameX = -(lab_count_w + lab_item1_name_w + 2) / 2;
                        // Count label position.
                        Vector3 tempPos = lab_count.transform.localPosition;
                        // Moves the count to the left edge.
                        tempPos.x = lab_nameX;
                        // Applies the count position.
                        lab_count.transform.localPosition = tempPos;

                        // Name label position.
                        tempPos = lab_item1_name.transform.localPosition;
                        // Name follows the count with a 1-unit gap.
                        tempPos.x = lab_nameX + lab_count_w + 1;
                        // Applies the name position.
                        lab_item1_name.transform.localPosition = tempPos;

                        // Time label width.
                        int lab_timeW = Tools.GetUILabelW(lab_time);
                        // Unit sprite width.
                        int spr_timeUnitW = spr_timeUnit.width;
                        // Left edge of the time run.
                        float lab_timeX = -(spr_timeUnitW + lab_timeW + 2) / 2;
                        // Time label position.
                        Vector3 tempPos1 = lab_time.transform.localPosition;
                        // Moves the time to the left edge.
                        tempPos1.x = lab_timeX;
                        // Applies the time position.
                        lab_time.transform.localPosition = tempPos1;

                        // Unit sprite position.
                        tempPos1 = spr_timeUnit.transform.localPosition;
                        // Unit follows the time with a 1-unit gap.
                        tempPos1.x = lab_timeX + lab_timeW + 1;
                        // Applies the unit position.
                        spr_timeUnit.transform.localPosition = tempPos1;

                        // Fixed name spot when the count is hidden.
                        if (!lab_count.gameObject.activeSelf)
                        {
                            // Fixed position (-40, -50).
                            lab_item1_name.transform.localPosition = Tools.GetVector3(-40, -50, 0);
                        }
                    }
                }
            }
        }

        // 設定是否開启领取邮件，看本页是不是有待领取的
        private void SetGainOneKey()
        {
            // Shows the one-key claim button when any mail in the current tab passes
            // CheckIsHaveAwardGain. The system tab checks club then system mail; the gift tab
            // always hides it.
            bool isHaveAward = false;
            // System tab.
            if (type == t_sysMail)
            {
                // Club invitations are checked first.
                for (int i = 0; i < SystemMsg.sysList_club.Count; i++)
                {
                    // Checks this club mail.
                    if (CheckIsHaveAwardGain(SystemMsg.sysList_club[i]))
                    {
                        // Found one.
                        isHaveAward = true;
                        // One hit is enough.
                        break;
                    }
                }
                // System list is scanned only if no club mail qualified.
                if (!isHaveAward)
                {
                    // Scans system mail.
                    for (int i = 0; i < SystemMsg.sysList.Count; i++)
                    {
                        // Checks this system mail.
                        if (CheckIsHaveAwardGain(SystemMsg.sysList[i]))
                        {
                            // Found one.
                            isHaveAward = true;
                            // One hit is enough.
                            break;
                        }
                    }
                }
            }
            else if (type == t_friend)
            {
                // Broadcast tab.
                for (int i = 0; i < SystemMsg.sysList_friend.Count; i++)
                {
                    // Checks this broadcast mail.
                    if (CheckIsHaveAwardGain(SystemMsg.sysList_friend[i]))
                    {
                        // Found one.
                        isHaveAward = true;
                        // One hit is enough.
                        break;
                    }
                }
            }
            else
            {
                // Gift tab has nothing to claim.
                isHaveAward = false;
            }

            // Shows or hides the button.
            btn_gain_oneKey.gameObject.SetActive(isHaveAward);
        }

        // 检测邮件是否有可领取的
        public static bool CheckIsHaveAwardGain(SystemMsg.SystemMessage msg)
        {
            // A mail is claimable only if both award strings are non-empty and its first award id
            // is not an out-of-game reward; later ids are not checked.
            if (string.IsNullOrEmpty(msg.awardId) || string.IsNullOrEmpty(msg.awardNum) || msg.awardId.Equals(string.Empty) || msg.awardNum.Equals(string.Empty))
            {
                // No award data.
                return false;
            }
            // Splits the award ids.
            int[] arrAwardIds = Tools.splitStrToIntArr(msg.awardId, ",", false);
            // An empty split array skips the check and counts as claimable.
            if (arrAwardIds.Length > 0)
            {
                // First award id.
                int numid = arrAwardIds[0];

                // 游戏外虚拟奖励
                if (BY_PropManage.IsGameOutVirAward(numid) || BY_PropManage.IsGameOutRealAward(numid))
                {
                    // Out-of-game rewards go through the self-send flow instead.
                    return false;
                }
            }
            // Claimable.
            return true;
        }

        // 清理数据
        public static void Clear()
        {
            // Empties the gift records and destroys the panel, whose DestroyUI also clears self.
            GiveMsg.giveList.Clear();
            // Destroys the mailbox panel by its id.
            GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_Lb_MGMessage);
        }

        //修改文本显示
        void LabReadMoreFormLib()
        {
            // Runs only when the inherited isReadFromLib flag is set; otherwise the prefab's texts
            // and sprites stay.
            if (!isReadFromLib)
            {
                // Leaves the prefab texts and sprites.
                return;
            }
            // Empty-tab alert from the library.
            lab_alert.text = TextLib.GetText("alert_374");
            // Gift alert uses the same text.
            lab_alert_give.text = TextLib.GetText("alert_374");

            // Tab picture text, selected states.
            GameTools.SetPicUISprite(spr_font_1, "by_yj_fnt_xtyj_sel");
            // Broadcast tab, selected.
            GameTools.SetPicUISprite(spr_font_2, "by_yj_fnt_hyyj_sel");
            // Gift tab, selected.
            GameTools.SetPicUISprite(spr_font_3, "by_yj_fnt_zsjl_sel");
            // Tab picture text, unselected states.
            GameTools.SetPicUISprite(spr_font_no_1, "by_yj_fnt_xtyj_nor");
            // Broadcast tab, unselected.
            GameTools.SetPicUISprite(spr_font_no_2, "by_yj_fnt_hyyj_nor");
            // Gift tab, unselected.
            GameTools.SetPicUISprite(spr_font_no_3, "by_yj_fnt_zsjl_nor");

            // Action button picture text.
            GameTools.SetPicUISprite(spr_font_gainOneKey, "by_yj_fnt_yjlq");
            // Claim button picture text.
            GameTools.SetPicUISprite(spr_font_gain, "by_yj_fnt_youjian");
            // Delete button picture text.
            GameTools.SetPicUISprite(spr_font_del, "by_lobby_yj_btn_sc");

            // Club reply button picture text.
            GameTools.SetPicUISprite(spr_refuse_libpic, "by_hy_sqlb_btn_no");
            // Agree button picture text.
            GameTools.SetPicUISprite(spr_agree_libpic, "by_hy_sqlb_btn_yes");
        }
        #region 工会邮件
        /// <summary>
        /// Sequential layout keeps the declared field order: header, then info_id, then mail_id.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class AgreeSend
        {
            /// <summary>
            /// Header created with each message.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            /// <summary>
            /// Club id from the invitation info.
            /// </summary>
            public int info_id;
            /// <summary>
            /// Invitation mail id.
            /// </summary>
            public int mail_id;

        }
        /// <summary>
        /// Same layout rule with only the mail id after the header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class RefuseSend
        {
            /// <summary>
            /// Header created with each message.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            /// <summary>
            /// Invitation mail id.
            /// </summary>
            public int mail_id;
        }
        /// <summary>
        /// Sends the join request under message code 149; the reply is handled by
        /// HandleInfoRes_SendAgree.
        /// </summary>
        public static void SendAgree(int info_id,int mail_id)
        {

            // New message for the request.
            AgreeSend lbMsg = new AgreeSend();
            // Club id.
            lbMsg.info_id = info_id;
            // Mail id.
            lbMsg.mail_id = mail_id;

            // Passes true as the third argument.
            BY_LbHttpMsgReq.HttpSendMsg(149, lbMsg, true);
        }

        public static void HandleInfoRes_SendAgree(byte[] pMsg)
        {
            // Flags club membership, so the next GetSysMsgCount empties the club invitations.
            BY_GlobalData.isAddClub = true;

            // Resets the club money to 0.
            BY_GlobalData.clubMoney = 0;

            // Reads the club name from the static selectMsg, which OnClick sets before sending.
            InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_388", selectMsg.GetClupName()));
            // Drops the accepted invitation before redrawing.
            SystemMsg.sysList_club.Remove(selectMsg);
            if (self != null)
                self.MsgResult();

            // Adds one to the join-task counter.
            Task.AddTaskTimes(Task.T_NA_JoinFation, 1);
        }

        /// <summary>
        /// Sends the refusal under message code 150; HandleInfoRes_SendRefuse handles the reply.
        /// </summary>
        public static void SendRefuse(int mail_id)
        {
            // New message for the request.
            RefuseSend lbMsg = new RefuseSend();
            // Mail id.
            lbMsg.mail_id = mail_id;

            // Same call as SendAgree.
            BY_LbHttpMsgReq.HttpSendMsg(150, lbMsg, true);
        }

        //拒绝加入公会返回
        public static void HandleInfoRes_SendRefuse(byte[] pMsg)
        {
            // Same flow as an accepted invite, but membership and club money stay unchanged.
            InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_389", selectMsg.GetClupName()));
            // Drops the refused invitation.
            SystemMsg.sysList_club.Remove(selectMsg);
            if (self != null)
                self.MsgResult();
        }
        #endregion
    }

}
