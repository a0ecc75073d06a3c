/*
 * Runs the share-and-recall reward screen. It is a singleton panel built from a prefab, with a
 * progress bar and four reward slots laid out from ShareData.m_listCallAwardByMeAttri; that list's
 * last entry sets the bar's full scale. ShowUI resets the click lock. Until ShareData records that
 * the invite info has arrived, ShowUI hides the panel and requests the info, and HandleInfoRes
 * stores the reply and shows the panel again. Clicking a reachable, unclaimed slot stores its
 * index in gainAcitveIndex and sends a claim. HandleInfoRes_CallBackAward reads that same index to
 * grant the items and mark the slot claimed, so only one claim can be pending at a time. Other
 * clicks open the sharing, reward or friend-recall views.
 */
namespace Happy_BuYu.Lobby
{
    // 分享有礼主界面
    using UnityEngine;
    using System.Runtime.InteropServices;
    using Sdk;
    using Happy_BuYu.GlobalVO;
    using PokerCommon.Model.Msg;
    using PokerCommon.Util;
    using PokerCommon.Model;

    public class UI_ShareMain : MonoBehaviour
    {
        /// <summary>
        /// Used as the name of the instantiated panel GameObject.
        /// </summary>
        private const string TAG = "UI_ShareMain";

        /// <summary>
        /// Set in Awake and cleared only by DestroyUI; the static methods that touch the panel
        /// check it for null before using it.
        /// </summary>
        public static UI_ShareMain self;

        /// <summary>
        /// 获取积分按钮
        /// </summary>
        public UIButton btn_gain;
        /// <summary>
        /// 发送邮件按钮
        /// </summary>
        public UIButton btn_send;
        /// <summary>
        /// 查看回报按钮
        /// </summary>
        public UIButton btn_look;
        /// <summary>
        /// 召回好友按钮
        /// </summary>
        public UIButton btn_call;

        /// <summary>
        /// 分享类型
        /// </summary>
        private static int shareType = -1;

        /// <summary>
        /// Index of the slot whose claim is waiting for its reply, or -1 when none is pending.
        /// OnClick refuses new claims while it is 0 or more, the claim reply reads it and resets
        /// it, and ShowUI also resets it.
        /// </summary>
        public static int gainAcitveIndex = -1;

        /// <summary>
        /// Sequential layout keeps the header as the message's first and only field, so request 82
        /// carries nothing beyond the header.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendMsg
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        /// <summary>
        /// The first call instantiates the prefab under tm at pos, names it TAG, adds this
        /// component (whose Awake sets self) and leaves it inactive. Later calls skip creation and
        /// go to ShowUI, so tm and pos only matter on the first call.
        /// </summary>
        public static void LoadUI(Transform tm, Vector3 pos)
        {
            if (self == null)
            {
                GameObject go_skill = Tools.makeInstance("BY/UIPrefab/Share/UI_ShareMain", tm, pos);
                go_skill.name = TAG;
                go_skill.AddComponent<UI_ShareMain>();
                go_skill.SetActive(false);
            }
            else
            {
                ShowUI(); 
            }
        }

        /// <summary>
        /// Binds every widget by a fixed child path, so a renamed prefab child fails here. All
        /// buttons, the info popup and the four award slots (tf_award_1 to tf_award_4) share the
        /// single OnClick handler.
        /// </summary>
        private void Awake()
        {
            self = this;

            btn_gain = this.transform.FindChild("spr_1/btn_gain").GetComponent<UIButton>();
            btn_send = this.transform.FindChild("spr_2/btn_send").GetComponent<UIButton>();
            btn_look = this.transform.FindChild("spr_3/btn_look").GetComponent<UIButton>();

            spr_bar = this.transform.FindChild("tm_bottom/spr_bar_bg/spr_bar").GetComponent<UISprite>();
            btn_call = this.transform.FindChild("tm_bottom/btn_call").GetComponent<UIButton>();

            for (int i = 0; i < tm_awardArr.Length; i++)
            {
                tm_awardArr[i] = this.transform.FindChild("tm_bottom/spr_bar_bg/panel_award/tf_award_"+(i+1));
                UIEventListener.Get(tm_awardArr[i].gameObject).onClick = OnClick;
            }
            plane_dt_top_info = this.transform.FindChild("tm_bottom/plane_dt_top_info").GetComponent<UIPanel>();
            lab_alert_dttopinfo = this.transform.FindChild("tm_bottom/plane_dt_top_info/lab_alert_dttopinfo").GetComponent<UILabel>();
            lab_alert_2_dttopinfo = this.transform.FindChild("tm_bottom/plane_dt_top_info/lab_alert_2_dttopinfo").GetComponent<UILabel>();
            spr_into_award_1 = this.transform.FindChild("tm_bottom/plane_dt_top_info/spr_into_award_1").GetComponent<UISprite>();
            spr_into_award_2 = this.transform.FindChild("tm_bottom/plane_dt_top_info/spr_into_award_2").GetComponent<UISprite>();
            lab_num_1 = this.transform.FindChild("tm_bottom/plane_dt_top_info/spr_into_award_1/Label").GetComponent<UILabel>();
            lab_num_2 = this.transform.FindChild("tm_bottom/plane_dt_top_info/spr_into_award_2/Label").GetComponent<UILabel>();
            spr_roleRealCount = this.transform.FindChild("tm_bottom/spr_bar_bg/panel_award/spr_roleRealCount").GetComponent<UISprite>();
            lab_roleRealCount = spr_roleRealCount.transform.FindChild("lab_roleRealCount").GetComponent<UILabel>();

            UIEventListener.Get(btn_gain.gameObject).onClick = OnClick;
            UIEventListener.Get(btn_send.gameObject).onClick = OnClick;
            UIEventListener.Get(btn_look.gameObject).onClick = OnClick;
            UIEventListener.Get(plane_dt_top_info.gameObject).onClick = OnClick;
            UIEventListener.Get(btn_call.gameObject).onClick = OnClick;
        }
        void OnEnble()
        {
            ShowUI();
        }
        /// <summary>
        /// Only deactivates the panel; self stays set, so the next LoadUI reuses this instance
        /// instead of building a new one.
        /// </summary>
        public static void HideUI()
        {
            if (self != null)
            {
                self.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Destroys the panel immediately and clears self, so the next LoadUI instantiates the
        /// prefab again.
        /// </summary>
        public static void DestroyUI()
        {
            if (self != null)
            {
                GameObject.DestroyImmediate(self.gameObject);
                self = null;
            }
        }
        /// <summary>
        /// Refreshes the cached player node and calls Init on every show, even when the panel stays
        /// hidden while waiting for the invite info.
        /// </summary>
        public static void ShowUI()
        {
            if (self != null)
            {
                self.lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
                shareType = -1;
                // The flag is set by HandleInfoRes, which also reactivates the panel. If the
                // request is blocked by isForbidShare, nothing is sent and the panel stays hidden.
                if (!ShareData.isSendGetUserRedPackeyInfo)
                {
                    self.gameObject.SetActive(false);
                    SendMsg_GetUserRedPackeyInfo();
                }
                else
                {
                    self.gameObject.SetActive(true);
                }
                gainAcitveIndex = -1;
                self.Init();
            }
        }

        /// <summary>
        /// Refreshed by each ShowUI; OnClick reads its m_iGunBetValue to choose the alert for the
        /// gain button.
        /// </summary>
        private BY_LbPlayerNode lobbyPlayerNode;
        /// <summary>
        /// 进度条最大值
        /// </summary>
        public int barValueMax;

        public UIPanel plane_dt_top_info;
        public UILabel lab_alert_dttopinfo;
        public UILabel lab_alert_2_dttopinfo;
        public UISprite spr_into_award_1;
        public UISprite spr_into_award_2;
        public UILabel lab_num_1;
        public UILabel lab_num_2;

        public UIPanel spr_bar_panel;
        public UISprite spr_bar;
        public UISprite spr_roleRealCount;
        public UILabel lab_roleRealCount;
        /// <summary>
        /// Always four slots; the loops over it read the same indexes of m_listCallAwardByMeAttri,
        /// so that list needs at least four entries.
        /// </summary>
        public Transform[] tm_awardArr = new Transform[4];

        /// <summary>
        /// Lays out the slots along the bar in proportion to their thresholds. Example: bar width
        /// 400 with a last threshold of 20 puts a 5-person slot at startX + 5*400/20 = startX +
        /// 100.
        /// </summary>
        void Init()
        {
            spr_bar_panel = spr_bar.GetComponent<UIPanel>();
            float startX = spr_bar.transform.localPosition.x;
            float OffsetX = 0;
            
            // The last entry's roleCount is the full scale for both slot positions and the fill
            // ratio.
            int maxRoleNum = ShareData.m_listCallAwardByMeAttri[ShareData.m_listCallAwardByMeAttri.Count-1].roleCount;
            for (int i = 0; i < tm_awardArr.Length; i++)
            {
                OffsetX = (float)ShareData.m_listCallAwardByMeAttri[i].roleCount * spr_bar.width / maxRoleNum;
                // The first slot is pinned 40 units right of the bar start, whatever its
                // threshold.
                if (i == 0)
                {
                    tm_awardArr[i].transform.localPosition = new Vector3(startX + 40,tm_awardArr[i].transform.localPosition.y,tm_awardArr[i].transform.localPosition.z);
                }
                else
                {
                    tm_awardArr[i].transform.localPosition = new Vector3(startX + OffsetX, tm_awardArr[i].transform.localPosition.y, tm_awardArr[i].transform.localPosition.z);
                }
                // Assigning with = replaces the handler, so repeated Init calls do not stack click
                // callbacks.
                UIEventListener.Get(tm_awardArr[i].gameObject).onClick = OnClick;
            }
            barValueMax = spr_bar.width * 2;
            // Starts with the full clip; UpdateAwardInfo then narrows it to the real progress.
            spr_bar_panel.baseClipRegion = new Vector4(0,0,barValueMax,50);
            UpdateAwardInfo();
            UI_ShareAward.HideUI();
        }

        #region 进度条、玩家数量处理
        /// <summary>
        /// Fills the bar by the recalled count over the last threshold, labels each slot with its
        /// threshold, sets each slot's state and places the live-count badge.
        /// </summary>
        void UpdateAwardInfo()
        {
            //进度条数据
            int maxRoleNum = ShareData.m_listCallAwardByMeAttri[ShareData.m_listCallAwardByMeAttri.Count - 1].roleCount;
            float ratio = (float)ShareData.haveCallBackRoleCount / maxRoleNum;
            // Keeps a visible sliver near both ends. For example, a ratio of 0.003 becomes 0.005,
            // 0.997 becomes 0.995, 1.2 becomes 1 and 0 stays 0; exactly 1 stays 1 because the >= 1
            // check comes first.
            if (ratio <= 0)
            {
                ratio = 0;
            }
            else if (ratio <= 0.005f)
            {
                ratio = 0.005f;
            }
            else if (ratio >= 1)
            {
                ratio = 1;
            }
            else if (ratio >= 0.995f)
            {
                ratio = 0.995f;
            }
            // Example: barValueMax 800 with 3 of 20 recalled gives 800 * 0.15 = 120 units of fill.
            float targetClipWidth = barValueMax * ratio;
            if (targetClipWidth <=0)
            {
                // A zero width is replaced by 0.1 so the clip region never has zero width.
                targetClipWidth = 0.1f;
            }
            spr_bar_panel.baseClipRegion = new Vector4(0, 0, targetClipWidth, 0);

            for (int i = 0; i < tm_awardArr.Length; i++)
            {
                // Each slot label shows its threshold followed by 人, e.g. "5人".
                tm_awardArr[i].transform.FindChild("lab_num").GetComponent<UILabel>().text = ShareData.m_listCallAwardByMeAttri[i].roleCount+"人";
                SetAwardState(i);
            }

            //玩家数量数据
            if (ShareData.haveCallBackRoleCount > 0)
            {
                // The badge is centred on the filled part, e.g. 120 units of fill places it 60
                // units right of the bar's x; with no recalls it is hidden.
                lab_roleRealCount.text = ShareData.haveCallBackRoleCount.ToString();
                spr_roleRealCount.transform.localPosition = new Vector3(spr_bar.transform.localPosition.x + targetClipWidth * 0.5f, spr_roleRealCount.transform.localPosition.y, spr_roleRealCount.transform.localPosition.z);
                spr_roleRealCount.gameObject.SetActive(true);
            }
            else
            {
                spr_roleRealCount.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Opens the info popup above a slot that cannot be claimed yet or is already claimed,
        /// showing its threshold and up to two award items.
        /// </summary>
        void UpdateAwardInfo_secondUI(int index)
        {
            plane_dt_top_info.gameObject.SetActive(true);
            float offsetX = tm_awardArr[index].transform.localPosition.x;
            if (index == 0)
            {
                // The popup is shifted left of the slot: by 20 for the pinned first slot and by 67
                // for the others.
                offsetX = offsetX - 20;
            }
            else
            {
                offsetX = offsetX - 67;
            }
            plane_dt_top_info.transform.localPosition = new Vector3(offsetX, plane_dt_top_info.transform.localPosition.y, plane_dt_top_info.transform.localPosition.z);
            lab_alert_dttopinfo.text = "召回" + ShareData.m_listCallAwardByMeAttri[index].roleCount + "人[ffff00]可领取";
            // Each award entry is a pair of prop id and count. Two or more entries show only the
            // first two; null leaves the icons as they were last set.
            int[][] awardArr = ShareData.m_listCallAwardByMeAttri[index].awardArr;
            if (awardArr != null)
            {
                if (awardArr.Length == 1)
                {
                    spr_into_award_1.gameObject.SetActive(true);
                    spr_into_award_2.gameObject.SetActive(false);

                    PicLib.SetUISpriteByNum(spr_into_award_1, BY_PropManage.GetPropIconName(awardArr[0][0]), false);
                    lab_num_1.text = awardArr[0][1].ToString();
                }
                else
                {
                    spr_into_award_1.gameObject.SetActive(true);
                    spr_into_award_2.gameObject.SetActive(true);
                    PicLib.SetUISpriteByNum(spr_into_award_1, BY_PropManage.GetPropIconName(awardArr[0][0]), false);
                    lab_num_1.text = awardArr[0][1].ToString();
                    PicLib.SetUISpriteByNum(spr_into_award_2, BY_PropManage.GetPropIconName(awardArr[1][0]), false);
                    lab_num_2.text = awardArr[1][1].ToString();
                }
            }
        }
        /// <summary>
        /// Puts a slot in one of three states: claimed (mask and claimed mark shown, one-shot
        /// tween); reachable but unclaimed (marks hidden, looping scale tween that is also enabled
        /// here); or not yet reached (marks hidden, one-shot tween).
        /// </summary>
        void SetAwardState(int index)
        {
            Transform tm = tm_awardArr[index];

            ShareData.CallAward data = ShareData.m_listCallAwardByMeAttri[index];
            GameObject tm_icon = tm_awardArr[index].transform.FindChild("spr_icon").gameObject;
            TweenScale tweenScale = tm_icon.GetComponent<TweenScale>();
            GameObject go_mask = tm_awardArr[index].transform.FindChild("spr_icon/spr_icon_mask").gameObject;
            GameObject go_shuzhi = tm_awardArr[index].transform.FindChild("spr_icon/spr_havegain").gameObject;
            if (data.isGain)
            {
                go_mask.SetActive(true);
                go_shuzhi.SetActive(true);
                tweenScale.style = UITweener.Style.Once;
            }
            else
            {
                if (ShareData.haveCallBackRoleCount >= data.roleCount)
                {
                    go_mask.SetActive(false);
                    go_shuzhi.SetActive(false);
                    tweenScale.enabled = true;
                    tweenScale.style = UITweener.Style.Loop;
                }
                else
                {
                    go_mask.SetActive(false);
                    go_shuzhi.SetActive(false);
                    tweenScale.style = UITweener.Style.Once;
                }
            }
        }
        #endregion

        /// <summary>
        /// Every click first hides the info popup, so clicking the popup itself only closes it,
        /// which is why its branch is empty.
        /// </summary>
        private void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name);
            plane_dt_top_info.gameObject.SetActive(false);
            // Gain button: a player who was invited gets alert_021; otherwise a gun bet value of
            // 50 or more gets alert_022. Both alerts lead to the share UI through OpenSendShareUI,
            // and any other player goes straight to the share-code UI.
            if (go == btn_gain.gameObject)
            {
                if (ShareData.isHaveBeInvite)
                {
                    BY_AlertPanel.m_instance.Display(
                    TextLib.GetText("alert_021"),
                    TextLib.GetText("alert_001"),
                    new MessageCallBack(OpenSendShareUI)
                    );
                }
                else if (lobbyPlayerNode.m_iGunBetValue >= 50)
                {
                    BY_AlertPanel.m_instance.Display(
                    TextLib.GetText("alert_022"),
                    TextLib.GetText("alert_001"),
                    new MessageCallBack(OpenSendShareUI)
                    );
                }
                else   
                {
                    UIManager.OpenUI(UI_Id.UIId_Lb_ShareCode);
                }
            
            }
            else if (go == btn_send.gameObject)
            {
                UIManager.OpenUI(UI_Id.UIId_Tuijian);
            }
            else if (go == btn_look.gameObject)
            {
                //打开奖励界面
                UI_ShareAward.LoadUI(this.transform.parent,new Vector3(0,0,0));
                // The reward view is loaded under the same parent before this panel hides.
                HideUI();
            }
            else if (go == btn_call.gameObject)
            {
                // Switches the friend screen to its recall list (sub_type 1); UI_Friend_Bg.self
                // and UI_Friend.self must already exist.
                HideUI();
                UI_Friend_Bg.self.btn_addfriend.gameObject.SetActive(true);
                UI_Friend_Bg.self.btn_invite.gameObject.SetActive(true);
                UI_Friend.self.listView.gameObject.SetActive(true);
                UI_Friend.sub_type = 1;
                UI_Friend.self.RefreshlefBtn();
            }
            else if (go == plane_dt_top_info.gameObject)
            {

            }
            else
            {
                //点击了积分奖励
                for (int j = 0; j < tm_awardArr.Length; j++)
                {
                    // Any other clicked object is matched against the four slots; an object that
                    // matches none is ignored.
                    if (go == tm_awardArr[j].gameObject)
                    {
                        ShareData.CallAward data = ShareData.m_listCallAwardByMeAttri[j];
                        // Claimable means not yet claimed and the recalled count has reached the
                        // threshold, e.g. 6 recalled against a 5-person slot.
                        if (!data.isGain && ShareData.haveCallBackRoleCount >= data.roleCount)
                        {
                            //动画播放过程中锁定按钮点击
                            if (gainAcitveIndex >= 0)
                            {
                                return;
                            }
                            // The index is stored before sending so the reply handler knows which
                            // slot to grant.
                            gainAcitveIndex = j;
                            SendCallBackAwardInfo(data.num);
                        }
                        else
                        {
                            // Slots that are claimed or not yet reached show their info popup
                            // instead of claiming.
                            UpdateAwardInfo_secondUI(j);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Confirm callback for both gain-button alerts.
        /// </summary>
        void OpenSendShareUI()
        {
            UIManager.OpenUI(UI_Id.UIId_Tuijian);
        }

        #region 玩法规则数据处理
        /// <summary>
        /// 游戏中分享玩法规则
        /// </summary>
        public static void GameShareType()
        {
            // shareType is otherwise only reset to -1 by ShowUI.
            shareType = 2;
        }
        /// <summary>
        /// 分享成功回调
        /// </summary>
        public static void GameShareSuccess()
        {
            // Called once a share succeeds, and forwards to ShareNetSender.
            ShareNetSender.Send_shareRedPacket();
        }
        #endregion


        /// <summary>
        /// Closes both this panel and the reward view.
        /// </summary>
        public static void HideAll()
        {
            HideUI();
            UI_ShareAward.HideUI();
        }
        /// <summary>
        /// 获取好友召回详细信息
        /// </summary>
        public static void SendMsg_GetUserRedPackeyInfo()
        {
            // No request is made while sharing is forbidden.
            if (ShareNetSender.isForbidShare)
            {
                return;
            }

            CPrint.printString("SendMsg---SendMsg_GetUserRedPackeyInfo");

            sendMsg pMsg = new sendMsg();

            BY_LbHttpMsgReq.HttpSendMsg(82, pMsg, true);
        }

        public static void HandleInfoRes(byte[] pMsg)
        {
            if (pMsg == null)
            {
                return;
            }
            // The flag is set before parsing, so the next ShowUI shows the panel without
            // requesting again.
            ShareData.isSendGetUserRedPackeyInfo = true;
            // Reading starts after the first four bytes. The fields are read in order: a flag byte
            // where 1 means true, an int, another flag byte, and an 8-length string.
            DataInputStream streamIn = new DataInputStream(pMsg, 4);
            ShareData.isHaveBeInvite = (streamIn.ReadByte() == 1);//是否被别人邀请过
            ShareData.myInviteUserCount = streamIn.ReadInt();//我邀请了多少人安装游戏
            ShareData.isHaveShare = (streamIn.ReadByte() == 1);//是否召回玩家
            ShareData.inviteMeUserIdStr = streamIn.ReadString(8);//邀请我的玩家id

            if (self != null)
            {
                self.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 发送召回好友的奖励信息
        /// </summary>
        /// <param name="num"></param>
        public static void SendCallBackAwardInfo(int num)
        {
            // When this returns early, the index stored by OnClick stays set, so slot claims stay
            // locked until ShowUI resets it.
            if (ShareNetSender.isForbidShare)
            {
                return;
            }
            CPrint.printString("UI_ShareMain SendCallBackAwardInfo---num:" + num);
            sendCallBackAward pMsg = new sendCallBackAward();
            pMsg.num = num;
            BY_LbHttpMsgReq.HttpSendMsg(124, pMsg, true);
        }
        /// <summary>
        /// Sequential layout places the header first and num right after it in the request 124
        /// body.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class  sendCallBackAward
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int num;
        }
        /// <summary>
        /// Reads nothing from the reply; the slot is found through gainAcitveIndex, which OnClick
        /// set before sending the claim.
        /// </summary>
        public static void HandleInfoRes_CallBackAward(byte[] pMsg)
        {
            ShareData.CallAward data = ShareData.m_listCallAwardByMeAttri[gainAcitveIndex];
            //增加道具
            GoodsNetSender.AddAward(data.awardArr, 0, true);//邀请获取积分
            // Marking the shared entry keeps the slot in the claimed state on later Init calls.
            data.isGain = true;
            if (self != null)
            {
                self.SetAwardState(gainAcitveIndex);
            }
            gainAcitveIndex = -1;
        }

    }
}
