/*
 * Runs the club red-packet panel: it shows contribution totals, packet counts and the payout tier
 * for the club's current member count, and builds a table of every tier. The grab button runs
 * local eligibility checks on BY_GlobalData.club_Self and the join time before SendMsg posts
 * request 143. HandleInfoRes handles the reply: it credits the money, records the claim, drops a
 * matching pending packet and refreshes the panel through the static self if it is open.
 * redPacketCount is cached by RefreshUILabel and read by OnClick, so ShowUI must refresh before
 * the button can be trusted.
 */
using PokerCommon.Model.Msg;
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PokerCommon;
using Happy_BuYu.UITool;
using PokerCommon.Model;
using Sdk;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{

    class UI_FactionRedPacket : BY_BasePanel
    {
        /// <summary>
        /// Set in Awake and cleared in DestroyUI; static handlers use it to reach the open panel
        /// and skip UI work when it is null.
        /// </summary>
        public static UI_FactionRedPacket self = null;
        private const string TAG = "UI_FactionRedPacket ";
        public UIButton close_btn, btn_award, btn_rank;
        public UILabel lab_yesterday, lab_today, lab_contribution, lab_curRedPecket, lab_Award, lab_NextPhase;
        public UIButton btn_rule;
        public UIPanel Panel_secondUI;
        public UIButton close_btn_s;
        public UILabel lab_1_s, lab_2_s, lab_3_s, lab_4_s, lab_5_s;
        public UISprite spr_topfont;
        public UIButton btn_Red;
        public UIPanel Panel_RedLv;
        public UIButton close_btn_Red;
        public UIScrollView listView;
        public UITable table;
        public GameObject clone_Red;
        private float clubRedScale = 0;
        /// <summary>
        /// Sum of pending and already-claimed packets from the last RefreshUILabel; OnClick refuses
        /// a grab when it is zero or less, so it can lag until the next refresh.
        /// </summary>
        private int redPacketCount = 0;
        private Transform tm_top_btn_close;
        private Transform tm_tex_bg;
		public static bool isShareZone;
        public override void Awake()
        {
            // Assigned before base.Awake so that anything the base runs can already find this
            // instance.
            self = this;
            base.Awake();

            //资源加载
            GameTools.SetPicUISprite(spr_topfont, "by_jlb_qhb_title", true);
            GameTools.SetPicUISprite(btn_award.transform.FindChild("spr_font").GetComponent<UISprite>(), "by_jlb_btn_qhb_title", true);
            GameTools.SetPicUISprite(btn_rank.transform.FindChild("spr_font").GetComponent<UISprite>(), "by_jlb_btn_phb", true);
            GameTools.SetPicUISprite(btn_rule.transform.FindChild("spr_font").GetComponent<UISprite>(), "by_jlb_btn_gz", true);
            Panel_secondUI.transform.FindChild("spr_item/Label").GetComponent<UILabel>().text = TextLib.GetText("alert_569");
            // Overrides any assigned template with the child found under Panel_RedLv; InitRedPhase
            // clones this object for each tier row.
            clone_Red = Panel_RedLv.transform.FindChild("clone_Red").gameObject;

            // On iPad the close button and background texture are adjusted; otherwise all three
            // close buttons are placed with the right-edge helper instead.
            if (BY_GlobalData.isIPad)
            {
                tm_top_btn_close = close_btn.transform;
                tm_tex_bg = this.transform.FindChild("Texture");

                GameTools.SetIPadPosY(tm_top_btn_close, 0f, 0);
                GameTools.SetIPadScaleY(tm_tex_bg);
            }
            else
            {
                GameTools.SetRightCloseBtnPos(this.transform, close_btn, 0);
                GameTools.SetRightCloseBtnPos(this.transform, close_btn_Red, 0);
                GameTools.SetRightCloseBtnPos(this.transform, close_btn_s, 0);
            }
        }
        public override void Start()
        {
            base.Start();
        }
        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
            
        }
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
			// Sets the share award flag when fewer than 5 shares were made today.
			if (BY_GlobalData.todayShareTimes < 5)
			{
				UI_GameShare.isGetAward = 1;
			}
			
            // Stacks this panel one depth above UI_Faction's panel, so UI_Faction.self must exist
            // when this opens.
            gameObject.GetComponent<UIPanel>().depth = UI_Faction.self.runningPackLlight_tm.GetComponent<UIPanel>().depth + 1;
            close_btn.SetUICloseBtnBoxCollider();
            PlayUIOpenVClose(0, null);

            lab_1_s.text = TextLib.GetText("alert_342");
            lab_2_s.text = TextLib.GetText("alert_343");
            lab_3_s.text = TextLib.GetText("alert_344");
            lab_4_s.text = TextLib.GetText("alert_345");
            lab_5_s.text = TextLib.GetText("alert_346");

            // Both sub-panels sit one above the main panel so they draw over it when activated.
            Panel_secondUI.depth = gameObject.GetComponent<UIPanel>().depth + 1;
            Panel_RedLv.depth = gameObject.GetComponent<UIPanel>().depth + 1;

            // Rows and labels are filled before the object is activated, which also sets
            // redPacketCount for OnClick.
            InitRedPhase();
            RefreshUILabel();
            gameObject.SetActive(true);

        }
        void RefreshUILabel()
        {
            if (BY_GlobalData.club_Self.fireIDArr == null || BY_GlobalData.club_Self.fireIDArr.Count == 0)
            {
                // A club with no members listed in fireIDArr gets a zero scale instead of a table
                // lookup.
                clubRedScale = 0;
            }
            else
            {
                clubRedScale = FactionData.GetYesScaleByNum(BY_GlobalData.club_Self.fireIDArr.Count);
            }
            // The bracketed hex is an NGUI colour tag applied to the value after the caption.
            lab_yesterday.text = TextLib.GetText("alert_546") + "[0fffff]" + BY_GlobalData.club_Self.yesContribution;
            lab_today.text = TextLib.GetText("alert_547") + "[0fffff]" + BY_GlobalData.club_Self.todayContribution;
            lab_contribution.text = TextLib.GetText("alert_664") + "[0fffff]" + BY_GlobalData.club_Self.GetYesterdayRedPacketTotalMoney();

            //当前红包个数
            int yesPacketCount = BY_GlobalData.club_Self.yesPacket == null ? 0 : BY_GlobalData.club_Self.yesPacket.Count;
            int readPacketCount = BY_GlobalData.club_Self.readPacketRecordArr == null ? 0 : BY_GlobalData.club_Self.readPacketRecordArr.Count;
            // Shown as pending over total: 3 pending and 2 already claimed gives "3/5".
            redPacketCount = yesPacketCount + readPacketCount;
            lab_curRedPecket.text = TextLib.GetText("alert_549") + "[0fffff]" + yesPacketCount + "/" + (yesPacketCount + readPacketCount);

            //当天可领取红包数及额度
            if (BY_GlobalData.club_Self.fireIDArr == null || BY_GlobalData.club_Self.fireIDArr.Count == 0)
            {
                // With no members both labels are hidden, though their text is still filled with
                // zero or one placeholders.
                lab_Award.gameObject.SetActive(false);
                lab_Award.text = TextLib.GetText("alert_662", 0, 0, 0);
                lab_NextPhase.gameObject.SetActive(false);
                lab_NextPhase.text = TextLib.GetText("alert_663", 1);
            }
            else
            {
                // Arguments are the member count, the tier share as a percent, and RedMax times
                // that share as a percent; redScale 0.05 with RedMax 2 gives 5 and 10.
                lab_Award.text = TextLib.GetText("alert_662",
                    BY_GlobalData.club_Self.fireIDArr.Count,
                    FactionData.GetRedDataByNum(BY_GlobalData.club_Self.fireIDArr.Count).redScale * 100,
                    FactionData.GetRedDataByNum(BY_GlobalData.club_Self.fireIDArr.Count).RedMax *
                    FactionData.GetRedDataByNum(BY_GlobalData.club_Self.fireIDArr.Count).redScale * 100);
                lab_Award.gameObject.SetActive(true);
                //下一阶段成员数获取
                List<ClubRedPacketData> clubReds = FactionData.GetAllClubRedInfo();
                // The last tier's minimum marks the top phase; indexing needs at least one tier in
                // the list.
                int nextNum = clubReds[clubReds.Count - 1].memNumMin;
                // At or past the top phase the next-phase hint is hidden; otherwise it shows the
                // current tier's upper bound plus one, so a 1-10 tier prompts for 11 members.
                if (BY_GlobalData.club_Self.fireIDArr.Count >= nextNum)
                {
                    lab_NextPhase.gameObject.SetActive(false);
                }
                else
                {
                    lab_NextPhase.gameObject.SetActive(true);
                    lab_NextPhase.text = TextLib.GetText("alert_663", FactionData.GetRedDataByNum(BY_GlobalData.club_Self.fireIDArr.Count).memNumMax + 1);
                }
            }
        }

        protected override void OnClick(GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                PlayUIOpenVClose(1, "HideUI");
            }
            else if (go == btn_award.gameObject)
            {
                // Both times are reduced to the start of their day, so joining at any hour today
                // makes joinDayTime equal serverDayTime and the grab is refused until tomorrow.
                long joinDayTime = Sdk.Tools.GetTime_TodaySomeTime(Sdk.Tools.getDateTimeByLongTime(BY_GlobalData.joinClubTime), 0, 0, 0);
                long serverDayTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
                if (joinDayTime >= serverDayTime)
                {
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_391"));
                    return;
                }
                // Uses the cached count from RefreshUILabel rather than recounting the lists.
                if (redPacketCount <= 0)
                {
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_340", 10000));
                    return;
                }
                if (!BY_GlobalData.club_Self.isFire())
                {
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_339"));
                    return;
                }
                if (BY_GlobalData.club_Self.isHavePacket())
                {
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_341"));
                    return;
                }
                // Reached only after all four checks pass; the result arrives later in
                // HandleInfoRes.
                SendMsg();
            }
            else if (go == btn_rank.gameObject)
            {
                UIManager.OpenUI(UI_Id.UIId_FactionRankGS, null, 0f, 0f);
            }
            else if (go == btn_rule.gameObject)
            {
                Panel_secondUI.gameObject.SetActive(true);
            }
            else if (go == close_btn_s.gameObject)
            {
                Panel_secondUI.gameObject.SetActive(false);
            }
            else if (go == btn_Red.gameObject)
            {
                Panel_RedLv.gameObject.SetActive(true);
            }
            else if (go == close_btn_Red.gameObject)
            {
                Panel_RedLv.gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// Static check of the same conditions as the grab button, usable without the panel open;
        /// it recounts the lists instead of using redPacketCount and returns true only when every
        /// test passes.
        /// </summary>
        public static bool CheckHavePacket()
        {
            long joinDayTime = Sdk.Tools.GetTime_TodaySomeTime(Sdk.Tools.getDateTimeByLongTime(BY_GlobalData.joinClubTime), 0, 0, 0);
            long serverDayTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
            if (joinDayTime >= serverDayTime)
            {
                return false;
            }
            if (!BY_GlobalData.club_Self.isFire())
            {
                return false;
            }
            if (BY_GlobalData.club_Self.isHavePacket())
            {
                return false;
            }
            //当前红包个数
            int yesPacketCount = BY_GlobalData.club_Self.yesPacket == null ? 0 : BY_GlobalData.club_Self.yesPacket.Count;
            int readPacketCount = BY_GlobalData.club_Self.readPacketRecordArr == null ? 0 : BY_GlobalData.club_Self.readPacketRecordArr.Count;
            if (yesPacketCount + readPacketCount <= 0)
            {
                return false;
            }
            return true;
        }
        void InitRedPhase()
        {
            List< ClubRedPacketData> redPacketData = FactionData.GetAllClubRedInfo();
            CPrint.printString("UI_FactionRedPacket redPacketData.count = " + redPacketData.Count);
            // Existing rows are destroyed first so that reopening the panel does not duplicate the
            // tier table.
            table.transform.DestroyChild();
            for (int i = 0; i < redPacketData.Count; i++)
            {
                GameObject go = GameObject.Instantiate(clone_Red);
                go.SetActive(true);
                go.transform.parent = table.transform;
                // Rows step 38 units down from -80, so the third row (i = 2) starts at y = -156
                // before the table repositions them.
                go.transform.localPosition = new Vector3(320, -80 - i * 38, 0);
                go.transform.localScale = Vector3.one;
                UISprite spr_Clonebg_Sprite = go.transform.FindChild("spr_Clonebg").GetComponent<UISprite>();
                UILabel lab_Phase_Label = go.transform.FindChild("lab_Phase").GetComponent<UILabel>();
                UILabel lab_mem_Label = go.transform.FindChild("lab_mem").GetComponent<UILabel>();
                UILabel lab_kechou_Label = go.transform.FindChild("lab_kechou").GetComponent<UILabel>();
                UILabel lab_maxRed_Label = go.transform.FindChild("lab_maxRed").GetComponent<UILabel>();
                // Even rows hide the background sprite and odd rows show it, giving alternating
                // stripes.
                if (i % 2 == 0)
                {
                    spr_Clonebg_Sprite.gameObject.SetActive(false);
                }
                else
                {
                    spr_Clonebg_Sprite.gameObject.SetActive(true);
                }
                // The tier whose inclusive member range holds the current count is drawn with a
                // yellow colour tag; other rows use default colour.
                if (BY_GlobalData.club_Self.fireIDArr.Count >= redPacketData[i].memNumMin &&
                    BY_GlobalData.club_Self.fireIDArr.Count <= redPacketData[i].memNumMax)
                {
                    lab_Phase_Label.text = "[ffff00]" + (i + 1) + "阶段";
                    lab_mem_Label.text = "[ffff00](" + redPacketData[i].memNumMin + "-" + redPacketData[i].memNumMax + "人)";
                    lab_kechou_Label.text = "[ffff00]" + redPacketData[i].redScale * 100 + "%";
                    lab_maxRed_Label.text = "[ffff00]" + redPacketData[i].RedMax * redPacketData[i].redScale * 100 + "%";
                }
                else
                {
                    lab_Phase_Label.text = (i + 1) + "阶段";
                    lab_mem_Label.text = "(" + redPacketData[i].memNumMin + "-" + redPacketData[i].memNumMax + "人)";
                    lab_kechou_Label.text = redPacketData[i].redScale * 100 + "%";
                    lab_maxRed_Label.text = redPacketData[i].RedMax * redPacketData[i].redScale * 100 + "%";
                }

            }
            // Asks the table to lay out its new children before the scroll view is set up.
            table.repositionNow = true;
            GameTools.SetUIScrollViewScroll(listView, table.transform, 7);
        }


        /// <summary>
        /// Request body holding only the message header; sequential layout keeps field order fixed
        /// for serialization.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendMsg
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        public static void SendMsg()
        {
            CPrint.printString("SendMsg -- 俱乐部-抽红包");
            sendMsg SendMsg = new sendMsg();

            // Sends an empty-bodied request with id 143; the reply is routed to HandleInfoRes.
            BY_LbHttpMsgReq.HttpSendMsg(143, SendMsg, true);
        }
        public static void HandleInfoRes(byte[] pMsg)
        {
            // Null or empty replies are ignored, so nothing is credited or recorded.
            if (pMsg == null || pMsg.Length <= 0) return;

            // Reading starts at offset 4, skipping the first four bytes, and the next int is the
            // amount won.
            DataInputStream _inStream = new DataInputStream(pMsg, 4);
            int money = _inStream.ReadInt();            
            PokerCommon.Music.MusicManage.PlayMusicByNum("by_fishappear_spe",-1);
            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI03, money, 0f, 0f);
            BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
            // Credits the amount to the local player; the cast assumes the current player node is
            // a BY_LbPlayerNode.
            player.AddMoneyOrPropEtc(0, money, true);
            Faction.readPacketRecord tempReaddata = new Faction.readPacketRecord();
            tempReaddata.userID = BY_GlobalData.m_iUserId;
            tempReaddata.money = money;
            // Recording the claim here keeps the pending/total count correct without a server
            // refresh; the list must already exist.
            BY_GlobalData.club_Self.readPacketRecordArr.Add(tempReaddata);
            if (BY_GlobalData.club_Self.yesPacket != null)
            {
                // Removes only the first pending packet equal to the amount won: [500, 200, 500]
                // with 500 won becomes [200, 500], and no entry is removed if none matches.
                for (int i = 0; i < BY_GlobalData.club_Self.yesPacket.Count; i++)
                {
                    if (money == BY_GlobalData.club_Self.yesPacket[i])
                    {
                        BY_GlobalData.club_Self.yesPacket.RemoveAt(i);
                        break;
                    }
                }
            }
            // Labels are refreshed only when the panel is alive, which also recomputes
            // redPacketCount.
            if (self != null)
            {
                self.RefreshUILabel();
            }
            // Adds one to the red-packet task counter after each successful grab.
            Task.AddTaskTimes(Task.T_RobRedPacket, 1, null);
        }
    }
}
