/*
 * Shows the daily-match room list as one card per match config from DailyMatchTimeData and keeps
 * each card's apply button and time label current with a one-second repeating tick. Clicks on a
 * card's rank or apply button recover that card's config from the Link component attached to it.
 * Applying checks the gun bet, the time left and the entry cost through AllowEnter, then calls
 * EnterGame. While the panel is open it moves, shows and hides children of the lobby top bar, and
 * restores them on hide, back or destroy. For players who are not guests, two bottom tip sprites
 * swap places every ten seconds through an Invoke chain that runs until it is cancelled by name.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.UITool;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using PokerCommon.Util;

/// <summary>
/// every day room.
/// </summary> 
namespace Happy_BuYu.Daily
{
    /// <summary>
    /// Panel for picking a daily match room. One live instance is reachable through the static
    /// self, which the static helpers below also read.
    /// </summary>
    public class UI_DailyChoiceRoom : BY_BasePanel
    {
        private const string TAG = "UI_DailyChoiceRoom ";

        /// <summary>
        /// Set in Awake and cleared in DestroyUI, so GetInstance and SetPixePre only work between
        /// those two calls.
        /// </summary>
        protected static UI_DailyChoiceRoom self = null;
        public UIButton btn_help; //help button.
        public UIButton btn_Back;
        public UIButton btn_AddClub;
        public GameObject table;
        public GameObject Obj_DailyChoiceRoom_Clone;
        public UILabel lab_Tips_DailyReward;
        public UILabel lab_NoMatch;
        public UILabel lab_Noclub;
        public UIButton btn_sc;
        public UISprite spr_Tips_DailyReward;
        public UISprite spr_Tips_jlb;
        /// <summary>
        /// Tweens taken from the two tip sprites in Awake. ShowUI sets their endpoints so that the
        /// two tips trade the y positions -361 and -500.
        /// </summary>
        TweenPosition spr_DaiRew;
        TweenPosition spr_jlb;
        /// <summary>
        /// Created lazily by ShowOrHideTopBar(true) and set back to null by
        /// ShowOrHideTopBar(false). They record which top-bar children were moved or shown, and
        /// which were hidden, so that the false call undoes exactly those changes.
        /// </summary>
        private List<UnityEngine.GameObject> list_ShowTop;  //topeibu panel will show.
        private List<UnityEngine.GameObject> list_HideTop; //top panel will hide.
        /// <summary>
        /// Cards built by InitMatchData, in the same order as the match list. RepeatMatchTime and
        /// ChoiceNext index into this list.
        /// </summary>
        List<GameObject> list_Room = new List<GameObject>();
        /// <summary>
        /// The three saved positions are filled when the top bar is shown and read back when it is
        /// hidden. rememberDiamondVPos holds the tm_Coupon position and remPearlPos holds the
        /// tm_Diamond position.
        /// </summary>
        public Vector3 rememberDiamondVPos;	//remember diamond show position.
        public Vector3 remVigorPos;			//remember vigor show position.  
        public Vector3 remPearlPos;			//remember pearl show position.

        public static UI_DailyChoiceRoom GetInstance()
        {
            return self;
        }

        /// <summary>
        /// self is assigned before base.Awake runs, so anything the base calls during Awake can
        /// already reach this instance.
        /// </summary>
        public override void Awake()
        {
            self = this;
            isUserFieldValueNew = true;
            base.Awake();

            spr_DaiRew= spr_Tips_DailyReward.GetComponent<TweenPosition>();
            spr_jlb= spr_Tips_jlb.GetComponent<TweenPosition>();

            // On screens wider than 1200, the back button is placed at x 575 (375 + 100 + 100), y
            // 315. GameTools.SetRightCloseBtnPos then runs in every case and may move it again.
            if (GlobalVO.BY_GlobalData.w_Screen > 1200)
            {
                float leftpox = 375 + 100;
                btn_Back.transform.localPosition = Sdk.Tools.GetVector3(leftpox + 100, 315, 0);
            }
            GameTools.SetRightCloseBtnPos(transform, btn_Back, 0);

            // The help button follows the back button's final x minus 100, so it has to be placed
            // after SetRightCloseBtnPos.
            btn_help.transform.localPosition = Sdk.Tools.GetVector3(btn_Back.transform.localPosition.x - 100, 315, 0);
            // Guests never see the daily-reward tip. For other players its text is filled with
            // DailyData.rank_get_ticket, the name of item 511 and DailyData.get_ticket_max.
            if (GlobalVO.BY_GlobalData.IsGuest())
            {
                spr_Tips_DailyReward.gameObject.SetActive(false);
            }
            else
            {
                spr_Tips_DailyReward.gameObject.SetActive(true);
                lab_Tips_DailyReward.text = TextLib.GetText("alert_806", DailyData.rank_get_ticket, TextLib.GetText("item_name_511"), DailyData.get_ticket_max);
            }
        }

        /// <summary>
        /// Each time the panel opens, it rearranges the top bar, rebuilds every card and restarts
        /// the tick, then resets the bottom tips to their start state.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);			
            ShowOrHideTopBar(true);		//show top top panel.
            InitMatchData();
            // Dividing by the parent's x scale keeps the tip bars 1200 wide on screen. For
            // example, a scale of 0.8 gives a width of 1500.
            spr_Tips_DailyReward.width = (int)(1200 / transform.parent.localScale.x);
            spr_Tips_jlb.width= (int)(1200 / transform.parent.localScale.x);
            // Both tweens are disabled and rewound so that nothing plays until IsPlayJLBTwePos
            // runs. The reward tip starts at -361 and the club tip starts at -500, which is out of
            // view below it.
            spr_jlb.enabled = false;
            spr_DaiRew.enabled = false;
            spr_DaiRew.ResetToBeginning();
            spr_jlb.ResetToBeginning();

            Vector3 RewPos = Sdk.Tools.GetVector3(0, -361, 0);
            Vector3 jlbbPos = Sdk.Tools.GetVector3(0, -500, 0);
            spr_Tips_DailyReward.transform.localPosition = RewPos;
            spr_Tips_jlb.transform.localPosition = jlbbPos;
            spr_DaiRew.from = RewPos;
            spr_DaiRew.to = jlbbPos;
            spr_jlb.from = jlbbPos;
            spr_jlb.to = RewPos;
            // Guests only get the reward tip. For other players, BottomTipsChangeRewardAndJlb
            // decides whether to start the ten-second swap loop.
            if(GlobalVO.BY_GlobalData.IsGuest())
            {
                spr_Tips_jlb.gameObject.SetActive(false);
                lab_Noclub.gameObject.SetActive(false);
                spr_Tips_DailyReward.gameObject.SetActive(true);
            }
            else
            {
                BottomTipsChangeRewardAndJlb();
            }
        }
        /// <summary>
        /// Handlers are told apart by object identity for the fixed buttons and by name for the
        /// per-card buttons. Every card shares the same button names, so the clicked card is found
        /// through the Link on the button's parent.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            Debug.Log("UI_DailyChoiceRoom OnClick() go = " + go.name);
            if (go == btn_help.gameObject)
            {
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_UI_DailyMatchHelp);
            }
            else if (go == btn_Back.gameObject)
            {
                // Both tip timers are cancelled by name. IsPlayJLBTwePos and IsPlayRewardTwePos
                // schedule each other, so cancelling only one would leave the loop running.
                CancelInvoke("IsPlayJLBTwePos");
                CancelInvoke("IsPlayRewardTwePos");
                ShowOrHideTopBar(false);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_AthleticsModeSelect);
                UI_Lb_Top.self.spr_Wifi.gameObject.SetActive(true);
                this.gameObject.SetActive(false);
            }
            else if (go == btn_AddClub.gameObject)
            {
                // HideUI restores the top bar before the club request is sent, and the tip loop is
                // stopped the same way as for the back button.
                HideUI();
                CancelInvoke("IsPlayJLBTwePos");
                CancelInvoke("IsPlayRewardTwePos");
                Faction.SendMsg_GetSelfClub(true, false);
            }
            else if (go.name.Equals("btn_NameRank"))
            {
                // The buttons are direct children of the card, and the card carries the Link. A
                // missing Link or LinkObject makes the click do nothing.
                Link ln = go.transform.parent.GetComponent<Link>();
                if (ln == null)
                {
                    return;
                }
                object obj = ln.LinkObject;
                if (obj == null)
                {
                    return;
                }
                DailyMatchTimeData.DailyMatchTimeCof data = (DailyMatchTimeData.DailyMatchTimeCof)obj;
                //利用timeIndex来判断是否在比赛开始时间段内
                if (data.timeIndex >= 0)
                {
                    // The rank opens only while the server time is in [start, start + lastTime].
                    // start is the day base from GetTime_TodaySomeTime plus
                    // startTimeLongArr[timeIndex]. A config with a negative timeIndex gets the
                    // same alert as a time outside the window.
                    long serTime = GlobalVO.BY_GlobalData.GetServerTime();
                    long endTime = Sdk.Tools.GetTime_TodaySomeTime(GlobalVO.BY_GlobalData.GetServerDateTime());
                    long startTime = endTime + data.startTimeLongArr[data.timeIndex];
                    if (serTime >= startTime && serTime <= startTime + data.lastTime)
                    {
                        GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_UI_DailyMatchRank, data.num);
                    }
                    else
                    {
                        InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_815"));
                    }
                }
                else
                {
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_815"));
                }
            }
            else if (go.name.Equals("btn_ApplyRank"))
            {
                Link ln = go.transform.parent.GetComponent<Link>();
                if (ln == null)
                {
                    return;
                }
                object obj = ln.LinkObject;
                if (obj == null)
                {
                    return;
                }

                DailyMatchTimeData.DailyMatchTimeCof data = (DailyMatchTimeData.DailyMatchTimeCof)obj;
                // Unlike the rank button, the slot is taken from MatchTimeIng using the current
                // server time rather than the cached timeIndex. A negative result makes the click
                // do nothing, with no message.
                int timeIndex = DailyMatchTimeData.MatchTimeIng(data.num, GlobalVO.BY_GlobalData.GetServerTime());
                if (timeIndex >= 0)
                {
                    BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
                    // When the gun bet is below joinMinBet, an alert is shown whose OK button
                    // calls CallBack_Ok, and the apply stops there.
                    if (myPlay.m_iGunBetValue < data.joinMinBet)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_860", data.joinMinBet), null, CallBack_Ok, true,
                            null, 0, null, true, BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                    long endTime = Sdk.Tools.GetTime_TodaySomeTime(GlobalVO.BY_GlobalData.GetServerDateTime());
                    // Entry is refused when 120000 (2*60*1000) or less is left before start +
                    // persistTime, in the same units as GetServerTime. For example, with 90000
                    // left, alert_748 is shown.
                    if (endTime + data.startTimeLongArr[timeIndex] + data.persistTime - GlobalVO.BY_GlobalData.GetServerTime() <= 2 * 60 * 1000)
                    {
                        InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_748"));
                        return;
                    }
                    // AllowEnter returns an empty string to allow entry and a message to refuse
                    // it. The message is passed to the inside-message alert unchanged.
                    string res = AllowEnter(data.num);
                    if (Sdk.Tools.isNull(res))
                    {
                        // The dictionary is rebuilt from the player's current count of every
                        // type-2 item id in the config, because AllowEnter reads it for items
                        // other than 511.
                        DailyMatchTimeData.dic_needItem.Clear();
                        for (int i = 0; data.consumeItem != null && i < data.consumeItem.Length; i++)
                        {
                            if (data.consumeItem[i][2] == 2)
                            {
                                DailyMatchTimeData.dic_needItem[data.consumeItem[i][3]] = myPlay.GetPropNum(data.consumeItem[i][3]);
                            }
                        }
                        // The current gun bet is saved globally before EnterGame, which starts
                        // entering the room through the choose-scene panel.
                        GlobalVO.BY_GlobalData.g_iCurMaxBetValue = (int)myPlay.m_iGunBetValue;
                        EnterGame(data.num);
                    }
                    else
                    {
                        InsideMsgUtil.SendInsideMsg("-206", res);
                    }
                }
            }
            else if (go == btn_sc.gameObject)
            {
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_DailyMatchNotice);
            }
        }
        /// <summary>
        /// Runs from the low-bet alert. It does nothing unless function "203" is open, and
        /// otherwise records a game note with code 132 and goes to the normal play room.
        /// </summary>
        private void CallBack_Ok()
        {
            if (!FunctionControl.GetFunctionIsOpen("203"))
            {
                return;
            }
            Happy_BuYus.Util.BY_GameRecord.getInstance().SendGameNode(GlobalVO.BY_GlobalData.m_iUserId, 132, TAG + TextLib.GetText("alert_242"));
            BY_LbChooseScenePanel.self.GotoRoom_GoPlay(true);
        }

        /// <summary>
        /// Every hide also restores the top bar that ShowUI changed.
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            ShowOrHideTopBar(false);
        }
        /// <summary>
        /// Callback for each finished picture download. Its arguments are not read: every card's
        /// award and title textures are resized to their pixel size each time any download
        /// completes.
        /// </summary>
        static public void SetPixePre(string str, byte[] data)
        {
            for (int i = 0; i < self.list_Room.Count; i++)
            {
                UITexture tex_Award = self.list_Room[i].transform.FindChild("Award_Group/tex_Icon").GetComponent<UITexture>();
                UITexture tex_Title = self.list_Room[i].transform.FindChild("tex_activity").GetComponent<UITexture>();
                tex_Award.MakePixelPerfect();
                tex_Title.MakePixelPerfect();
            }
        }
        /// <summary>
        /// Rebuilds the whole card list. Old cards are destroyed and the tick is cancelled first,
        /// so calling this again, as ShowUI does, never leaves duplicate cards or timers.
        /// </summary>
        public void InitMatchData()
        {
            List<DailyMatchTimeData.DailyMatchTimeCof> matchDataList = DailyMatchTimeData.GetMatchApplyData();
            Sdk.Tools.DestroyChild(table.transform);
            list_Room.Clear();
            CancelInvoke("RepeatMatchTime");
            // With no matches, only the no-match label is shown and no tick is restarted.
            // Otherwise the tick starts now, with a 0 delay, and repeats every second.
            if (matchDataList.Count > 0)
            {
                lab_NoMatch.gameObject.SetActive(false);
                InvokeRepeating("RepeatMatchTime", 0f, 1f);
            }
            else
            {
                lab_NoMatch.gameObject.SetActive(true);
                return;
            }
            string websetDownload = GlobalVO.BY_CenterServerManage.GetDownLoadImageUrl();
            for (int i = 0; i < matchDataList.Count; i++)
            {
                // Cards are spaced 385 apart around x 0 at 0.95 scale. For example, cards 0, 1 and
                // 2 sit at -385, 0 and 385.
                GameObject item = Sdk.Tools.Instantiate(Obj_DailyChoiceRoom_Clone, table.transform, Vector3.zero, Vector3.one * 0.95f);
                item.transform.localPosition = Sdk.Tools.GetVector3((i - 1) * 385, 0, 0);
                item.SetActive(true);
                item.name = "daily_" + i;
                // The config object rides on the card so that OnClick and RepeatMatchTime can read
                // it back without an index.
                item.AddComponent<Link>().LinkObject = matchDataList[i];

                UILabel Lab_MatchName = item.transform.FindChild("lab_Title_Name").GetComponent<UILabel>();
                Lab_MatchName.text = matchDataList[i].matchName;

                UILabel lab_AddIntegral = item.transform.FindChild("lab_AddIntegral").GetComponent<UILabel>();

                GameObject btn_NameRank = item.transform.FindChild("btn_NameRank").gameObject;
                AddClick(btn_NameRank);

                GameObject btn_ApplyRank = item.transform.FindChild("btn_ApplyRank").gameObject;
                AddClick(btn_ApplyRank);

                AddClick(item);
                string path = matchDataList[i].strPath;
                // A picture already known to PicLib is set directly on the sprite. Otherwise the
                // sprite is hidden, the texture is shown, and the PNG is downloaded into
                // activityTex with SetPixePre as the callback.
                if (PicLib.HaveExistPicNum(path))
                {
                    GameTools.SetPicUISprite(item.transform.FindChild("spr_Award_Money").GetComponent<UISprite>(), matchDataList[i].strPath, true);
                }
                else
                {
                    UITexture tex_activity = item.transform.FindChild("tex_activity").GetComponent<UITexture>();
                    item.transform.FindChild("spr_Award_Money").gameObject.SetActive(false);
                    tex_activity.gameObject.SetActive(true);
                    string url = websetDownload + "/" + matchDataList[i].strPath + ".png";
                    Debug.LogError(url);
                    url = PicLib.AddDownloadResMd5Key(url, matchDataList[i].strPath);
                    DownloadPicture.DownloadPic(url,
                                 GameSet.resFullPath + "activityTex/" + matchDataList[i].strPath + ".png"
                                 , false, tex_activity, SetPixePre);
                }

                long serTime = GlobalVO.BY_GlobalData.GetServerTime();
                UILabel lab_AwardMoney = btn_ApplyRank.transform.FindChild("lab_NeedMoney").GetComponent<UILabel>();
                UISprite spr_item = btn_ApplyRank.transform.FindChild("spr_PseudoValues").GetComponent<UISprite>();

                GameObject spr_activity = item.transform.FindChild("spr_activity").gameObject;
                if (matchDataList[i].activityFlag == 1)
                {
                    spr_activity.SetActive(true);
                }
                else
                {
                    spr_activity.SetActive(false);
                }

                //利用timeIndex来判断是否在比赛开始时间段内
                if (matchDataList[i].timeIndex >= 0)
                {
                    // Same start as in OnClick: day base plus startTimeLongArr[timeIndex]. Only
                    // matches that have already started get cost and bonus text here.
                    long endTime = Sdk.Tools.GetTime_TodaySomeTime(GlobalVO.BY_GlobalData.GetServerDateTime());
                    long startTime = endTime + matchDataList[i].startTimeLongArr[matchDataList[i].timeIndex];

                    if (serTime >= startTime)
                    {
                        long endegTime = startTime + matchDataList[i].persistTime;
                        //cishu
                        if (DailyMatchTimeData.dic_ChallengeTime.ContainsKey(matchDataList[i].num) && DailyMatchTimeData.dic_ChallengeTime[matchDataList[i].num] > 0)
                        {
                            // The bonus is the challenge count times updateGradeRate, capped at
                            // max_upgradeRate. For example, 3 × 10 = 30 against a cap of 25 shows
                            // 25. A count that is missing or 0 hides the bonus label.
                            if (DailyMatchTimeData.dic_ChallengeTime[matchDataList[i].num] * DailyData.updateGradeRate >= DailyData.max_upgradeRate)
                            {
                                lab_AddIntegral.text = "再次挑战积分+" + DailyData.max_upgradeRate + "%";
                            }
                            else
                            {
                                lab_AddIntegral.text = "再次挑战积分+" + (DailyMatchTimeData.dic_ChallengeTime[matchDataList[i].num] * DailyData.updateGradeRate) + "%";
                            }
                        }
                        else
                        {
                            lab_AddIntegral.gameObject.SetActive(false);
                        }

                        // Before start + persistTime the entry cost is shown. After it, the label
                        // gets the alert_827 text instead.
                        if (serTime < endegTime)
                        {
                            if (matchDataList[i].consumeItem != null)
                            {
                                // Rows in consumeItem are [min attempt, max attempt, type, value,
                                // count]. The attempt is the past challenge count plus one. For
                                // example, 2 past challenges make attempt 3, which matches a row
                                // {3, 5, ...}.
                                int cishu = 0;
                                if (DailyMatchTimeData.dic_ChallengeTime.ContainsKey(matchDataList[i].num))
                                {
                                    cishu = DailyMatchTimeData.dic_ChallengeTime[matchDataList[i].num];
                                }
                                cishu++;

                                // Only the first row whose range holds the attempt is used. Type 1
                                // shows [3] as the amount. Type 2 shows the icon of item [3] and
                                // the count [4]. Type 3 shows icon 1 and the amount [3].
                                for (int j = 0; j < matchDataList[i].consumeItem.Length; j++)
                                {
                                    if (cishu >= matchDataList[i].consumeItem[j][0] && cishu <= matchDataList[i].consumeItem[j][1])
                                    {
                                        if (matchDataList[i].consumeItem[j][2] == 1)
                                        {
                                            lab_AwardMoney.text = matchDataList[i].consumeItem[j][3] + "";
                                        }
                                        else if (matchDataList[i].consumeItem[j][2] == 2)
                                        {
                                            GameTools.SetGoodsIconUISprite(spr_item, matchDataList[i].consumeItem[j][3]);
                                            lab_AwardMoney.text = matchDataList[i].consumeItem[j][4] + "";
                                        }
                                        else if (matchDataList[i].consumeItem[j][2] == 3)
                                        {
                                            GameTools.SetGoodsIconUISprite(spr_item, 1);
                                            lab_AwardMoney.text = matchDataList[i].consumeItem[j][3] + "";
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            lab_AddIntegral.text = TextLib.GetText("alert_827");
                        }
                    }
                    else
                    {
                        // When the match has not started, the apply button is hidden and the label
                        // is moved to y -160 to show the start time. The cost is taken from the
                        // row for attempt 1.
                        btn_ApplyRank.gameObject.SetActive(false);
                        lab_AddIntegral.text = "开始时间：" + Sdk.Tools.getTimeStr8(startTime);
                        lab_AddIntegral.transform.localPosition = Sdk.Tools.GetVector3(0, -160, 0);
                        int cishu = 1;
                        for (int j = 0; matchDataList[i].consumeItem != null && j < matchDataList[i].consumeItem.Length; j++)
                        {
                            if (cishu >= matchDataList[i].consumeItem[j][0] && cishu <= matchDataList[i].consumeItem[j][1])
                            {
                                if (matchDataList[i].consumeItem[j][2] == 1)
                                {
                                    lab_AwardMoney.text = matchDataList[i].consumeItem[j][3] + "";
                                }
                                else if (matchDataList[i].consumeItem[j][2] == 2)
                                {
                                    GameTools.SetGoodsIconUISprite(spr_item, matchDataList[i].consumeItem[j][3]);
                                    lab_AwardMoney.text = matchDataList[i].consumeItem[j][4] + "";
                                }
                                else if (matchDataList[i].consumeItem[j][2] == 3)
                                {
                                    GameTools.SetGoodsIconUISprite(spr_item, 1);
                                    lab_AwardMoney.text = matchDataList[i].consumeItem[j][3] + "";
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // With no slot index today, the label shows the date of the next match from
                    // GetNextMatchTime instead.
                    long nextTime = DailyMatchTimeData.GetNextMatchTime(matchDataList[i]);
                    lab_AddIntegral.text = Sdk.Tools.UnityTimeToFormat(nextTime, "yyyy-MM-dd") + " 开赛";
                    lab_AddIntegral.transform.localPosition = Sdk.Tools.GetVector3(0, -160, 0);
                }
                // The award icon uses the same local-or-download choice as the title picture. A
                // local sprite is moved to x 90 and the label gets awardText.
                Transform Award_Group = item.transform.FindChild("Award_Group");
                if (matchDataList[i].awardData != null)
                {
                    UISprite spr_Icon = Award_Group.FindChild("spr_Award_One").GetComponent<UISprite>();
                    if (PicLib.HaveExistPicNum(matchDataList[i].awardIcon))
                    {
                        GameTools.SetPicUISprite(spr_Icon, matchDataList[i].awardIcon);
                        spr_Icon.transform.localPosition = Sdk.Tools.GetVector3(90, 0, 0);
                    }
                    else
                    {
                        UITexture tex_Icon = Award_Group.FindChild("tex_Icon").GetComponent<UITexture>();
                        spr_Icon.gameObject.SetActive(false);
                        tex_Icon.gameObject.SetActive(true);
                        string url = websetDownload + "/" + matchDataList[i].awardIcon + ".png";
                        url = PicLib.AddDownloadResMd5Key(url, matchDataList[i].awardIcon);
                        DownloadPicture.DownloadPic(url,
                                GameSet.resFullPath + "activityTex/" + matchDataList[i].awardIcon + ".png"
                                , false, tex_Icon, SetPixePre);
                    }

                    Award_Group.FindChild("lab_str").GetComponent<UILabel>().text = matchDataList[i].awardText;
                }

                Transform spr_InitProp_bg = item.transform.FindChild("spr_InitProp_bg");
                // Up to two free-take icons are shown, from the item ids in freeTakeData[0][0] and
                // freeTakeData[1][0]. With one row, the second sprite is hidden. With none, the
                // whole background is hidden.
                if (matchDataList[i].freeTakeData != null)
                {
                    UISprite spr_One = spr_InitProp_bg.FindChild("spr_InitAwardProp_One").GetComponent<UISprite>();
                    UISprite spr_Two = spr_InitProp_bg.FindChild("spr_InitAwardProp_Two").GetComponent<UISprite>();
                    PicLib.SetUISpriteByNum(spr_One, DailyMatchTimeData.GetIconByItemId(matchDataList[i].freeTakeData[0][0]));
                    if (matchDataList[i].freeTakeData.Length < 2)
                    {
                        spr_Two.gameObject.SetActive(false);
                    }
                    else
                    {
                        PicLib.SetUISpriteByNum(spr_Two, DailyMatchTimeData.GetIconByItemId(matchDataList[i].freeTakeData[1][0]));
                    }

                }
                else
                {
                    spr_InitProp_bg.gameObject.SetActive(false);
                }
                list_Room.Add(item);
            }
        }
        /// <summary>
        /// Runs every second from InitMatchData. It computes the server time and the day base once,
        /// then sets each card's apply button and bottom time bar for its phase.
        /// </summary>
        private void RepeatMatchTime()
        {
            long serTime = GlobalVO.BY_GlobalData.GetServerTime();
            long endTime = Sdk.Tools.GetTime_TodaySomeTime(GlobalVO.BY_GlobalData.GetServerDateTime());
            for (int i = 0; i < list_Room.Count; i++)
            {
                // A card without a Link or LinkObject ends this tick's pass, so the cards after it
                // are not updated until a later tick.
                Link ln = list_Room[i].transform.GetComponent<Link>();
                if (ln == null)
                {
                    return;
                }
                object obj = ln.LinkObject;
                if (obj == null)
                {
                    return;
                }
                DailyMatchTimeData.DailyMatchTimeCof data = (DailyMatchTimeData.DailyMatchTimeCof)obj;
                GameObject btn_Apply = list_Room[i].transform.FindChild("btn_ApplyRank").gameObject;
                GameObject spr_Bottom_Time_Bg = list_Room[i].transform.FindChild("spr_Bottom_Time_Bg").gameObject;
                //利用timeIndex来判断是否在比赛开始时间段内
                if (data.timeIndex >= 0)
                {
                    // Phases relative to start: before it, both are hidden. In [start, start +
                    // persistTime) the button and a remaining-time countdown show. In [start +
                    // persistTime, start + lastTime) the button hides and the award time shows.
                    // From start + lastTime on, both hide. lastTime is tested first.
                    long startTime = endTime + data.startTimeLongArr[data.timeIndex];
                    if (serTime >= startTime + data.lastTime)
                    {
                        btn_Apply.SetActive(false);
                        spr_Bottom_Time_Bg.SetActive(false);
                    }
                    else if (serTime >= startTime)
                    {
                        // Countdown example: with persistTime 3600000 and 600000 elapsed since
                        // start, the label shows getTimeStr8(3000000).
                        long enggTime = startTime + data.persistTime;
                        if (serTime < enggTime)
                        {
                            btn_Apply.SetActive(true);
                            spr_Bottom_Time_Bg.SetActive(true);
                            UILabel lab_Bottom_Time = spr_Bottom_Time_Bg.transform.FindChild("lab_Bottom_Time").GetComponent<UILabel>();
                            lab_Bottom_Time.text = "剩余时间 " + Sdk.Tools.getTimeStr8(enggTime - serTime);
                        }
                        else
                        {
                            // Once entry closes, the bonus label is re-enabled with the alert_827
                            // text, even on a card where InitMatchData hid it.
                            btn_Apply.SetActive(false);
                            spr_Bottom_Time_Bg.SetActive(true);
                            UILabel lab_Bottom_Time = spr_Bottom_Time_Bg.transform.FindChild("lab_Bottom_Time").GetComponent<UILabel>();
                            lab_Bottom_Time.text = "发奖时间 " + data.awardTimeStr;
                            UILabel lab_AddIntegral = list_Room[i].transform.FindChild("lab_AddIntegral").GetComponent<UILabel>();
                            lab_AddIntegral.text = TextLib.GetText("alert_827");
                            lab_AddIntegral.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        btn_Apply.SetActive(false);
                        spr_Bottom_Time_Bg.SetActive(false);
                    }
                }
                else
                {
                    btn_Apply.SetActive(false);
                    spr_Bottom_Time_Bg.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Only animates when more than one card exists, and roomIndex must be a valid index in
        /// list_Room. A card without a TweenScale is left alone.
        /// </summary>
        public void ChoiceNext(int roomIndex, bool isSelected)
        {
            // isDuoHuoDong
            if (list_Room.Count > 1)
            {
                TweenScale ts = list_Room[roomIndex].GetComponent<TweenScale>();
                if (ts == null)
                {
                    return;
                }
                // The selected card grows from 0.8 to 1. A deselected card is rewound first, then
                // shrinks from 1 to 0.8.
                if (isSelected)
                {
                    ts.from = Sdk.Tools.GetVector3(0.8f, 0.8f, 0.8f);
                    ts.to = Sdk.Tools.GetVector3(1f, 1f, 1f);
                    ts.PlayForward();
                }
                else
                {
                    ts.ResetToBeginning();
                    ts.from = Sdk.Tools.GetVector3(1f, 1f, 1f);
                    ts.to = Sdk.Tools.GetVector3(0.8f, 0.8f, 0.8f);
                    ts.PlayForward();
                }
            }
        }

        /// <summary>
        /// Club members see only the reward tip, and any running swap loop is stopped. Anyone else
        /// starts the loop after 10 seconds.
        /// </summary>
        public void BottomTipsChangeRewardAndJlb()
        {
            if (GlobalVO.BY_GlobalData.isAddClub)
            {
                spr_jlb.enabled = false;
                spr_DaiRew.enabled = false;
                spr_Tips_jlb.gameObject.SetActive(false);
                spr_Tips_DailyReward.gameObject.SetActive(true);
                CancelInvoke("IsPlayJLBTwePos");
                CancelInvoke("IsPlayRewardTwePos");
            }
            else
            {
                Invoke("IsPlayJLBTwePos", 10f);
            }
        }

        /// <summary>
        /// Slides the reward tip from -361 to -500 and, after a 1-second tween delay, brings the
        /// club tip from -500 up to -361. It then schedules the reverse in 10 seconds.
        /// </summary>
        public void IsPlayJLBTwePos()
        {
            spr_DaiRew.PlayForward();
            spr_jlb.gameObject.SetActive(true);
            spr_jlb.delay = 1f;
            spr_jlb.PlayForward();
            Invoke("IsPlayRewardTwePos", 10f);
        }

        /// <summary>
        /// Plays both tweens backward, so the two tips return to their start positions. It then
        /// schedules IsPlayJLBTwePos again, so the two methods alternate until both names are
        /// cancelled.
        /// </summary>
        public void IsPlayRewardTwePos()
        {
            spr_jlb.PlayReverse();
            spr_DaiRew.gameObject.SetActive(true);
            spr_DaiRew.delay = 1f;
            spr_DaiRew.PlayReverse();
            Invoke("IsPlayJLBTwePos", 10f);
        }

        /// <summary>
        /// Shows the or hide top bar.
        /// </summary>
        /// <param name="isShow">If set to <c>true</c> is show.</param>
        public void ShowOrHideTopBar(bool isShow)
        {
            // Lazy creation also lets a false call come before any true call: both lists are
            // empty, so only the running light is re-enabled.
            if (list_ShowTop == null)
            {
                list_ShowTop = new List<UnityEngine.GameObject>();
                list_HideTop = new List<UnityEngine.GameObject>();
            }

            // Show and hide must alternate. A second true call would save the already-moved x
            // values as the positions to restore.
            if (isShow)
            {
                int childCount = UI_Lb_Top.self.transform.childCount;
                for (int i = 0; i < childCount; i++)
                {
                    Transform t = UI_Lb_Top.self.transform.GetChild(i);
                    if (t.name.Equals("tm_Coupon"))
                    {
                        // tm_Coupon, tm_Diamond and tm_Vigor have their old positions saved and
                        // are set to x 130, -55 and -260, keeping y and z. tm_Diamond and tm_Vigor
                        // are also made active.
                        rememberDiamondVPos = t.localPosition;
                        t.localPosition = new Vector3(130, t.localPosition.y, t.localPosition.z);
                        list_ShowTop.Add(t.gameObject);
                    }
                    else if (t.name.Equals("tm_Diamond"))
                    {
                        remPearlPos = t.localPosition;
                        t.localPosition = new Vector3(-55, t.localPosition.y, t.localPosition.z);
                        list_ShowTop.Add(t.gameObject);
                        t.gameObject.SetActive(true);
                    }
                    else if (t.name.Equals("tm_Vigor"))
                    {
                        remVigorPos = t.localPosition;
                        t.localPosition = new Vector3(-260, t.localPosition.y, t.localPosition.z);
                        list_ShowTop.Add(t.gameObject);
                        t.gameObject.SetActive(true);
                    }
                    else if (t.name.Equals("tm_DailyTicket"))
                    {
                        // The daily ticket counter is added for non-guests only. Guests get no
                        // ticket entry, so hiding the bar does not touch it.
                        if (!GlobalVO.BY_GlobalData.IsGuest())
                        {
                            list_ShowTop.Add(t.gameObject);
                            t.gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        // These lobby items are hidden only if they are active now, and only those
                        // are listed, so the restore re-shows exactly what was visible before.
                        if (t.name.Equals("tm_Gold") || t.name.Equals("btn_GiftBag") || t.name.Equals("btn_FirstPay") ||
                            t.name.Equals("btn_Mail") || t.name.Equals("btn_QQPrivilege") || t.name.Equals("btn_Back"))
                        {
                            if (t.gameObject.activeSelf)
                            {
                                t.gameObject.SetActive(false);
                                list_HideTop.Add(t.gameObject);
                            }
                        }
                    }
                }
                //隐藏跑灯？
                if (UI_RunningPackLlight.self != null)
                {
                    UI_RunningPackLlight.self.gameObject.SetActive(false);
                }
            }
            else
            {
                // On hide, the three counters go back to their saved positions. tm_Vigor and
                // tm_DailyTicket are deactivated, while tm_Coupon and tm_Diamond stay active.
                for (int i = 0; i < list_ShowTop.Count; i++)
                {
                    Transform t = list_ShowTop[i].transform;
                    if (t.name.Equals("tm_Coupon"))
                    {
                        t.localPosition = rememberDiamondVPos;
                    }
                    else if (t.name.Equals("tm_Vigor"))
                    {
                        t.localPosition = remVigorPos;
                        t.gameObject.SetActive(false);
                    }
                    else if (t.name.Equals("tm_Diamond"))
                    {
                        t.localPosition = remPearlPos;
                    }
                    else if (t.name.Equals("tm_DailyTicket"))
                    {
                        t.gameObject.SetActive(false);
                    }
                }
                for (int i = 0; i < list_HideTop.Count; i++)
                {
                    list_HideTop[i].SetActive(true);
                }

                // Nulling the lists makes the next true call start with fresh, empty lists.
                list_ShowTop = null;
                list_HideTop = null;

                if (UI_RunningPackLlight.self != null)
                {
                    UI_RunningPackLlight.self.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// self is cleared before the top bar is restored. After this, the static SetPixePre and
        /// GetInstance no longer reach this panel.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
            ShowOrHideTopBar(false);
        }


        /// <summary>
        /// 是否满足进入游戏房间条件
        /// </summary>
		public static string AllowEnter(int roomIndex, bool isFishery = false)
        {
            // Checks entry for the config numbered roomIndex and returns an empty string when
            // entry is allowed. Otherwise it returns the first failing message: not in a match
            // slot, or too little of the cost for this attempt.
            DailyMatchTimeData.DailyMatchTimeCof data = DailyMatchTimeData.GetMatchDataByNum(roomIndex);
            if (DailyMatchTimeData.MatchTimeIng(roomIndex, GlobalVO.BY_GlobalData.GetServerTime()) < 0)
            {
                return TextLib.GetText("alert_746");
            }
            // A config with no consumeItem is free, so once the time check passes the result is
            // empty.
            if (data.consumeItem != null)
            {
                int cishu = 0;
                if (DailyMatchTimeData.dic_ChallengeTime.ContainsKey(roomIndex))
                {
                    cishu = DailyMatchTimeData.dic_ChallengeTime[roomIndex];
                }
                cishu++;
                // Row matching is the same as on the cards: the first row whose [min, max] holds
                // the past count plus one. The break means later rows are never checked.
                for (int i = 0; i < data.consumeItem.Length; i++)
                {
                    if (cishu >= data.consumeItem[i][0] && cishu <= data.consumeItem[i][1])
                    {
                        if (data.consumeItem[i][2] == 1)//活力
                        {
                            if (GlobalVO.BY_GlobalData.vigorValue < data.consumeItem[i][3])
                            {
                                return TextLib.GetText("alert_787", "活力");
                            }
                        }
                        else if (data.consumeItem[i][2] == 2)//道具
                        {

                            // Item 511 is checked against the global dailyTicket count. Any other
                            // item id must be present in dic_needItem with at least [4]; a missing
                            // key counts as too few.
                            if (data.consumeItem[i][3] == 511)
                            {
                                if (GlobalVO.BY_GlobalData.dailyTicket < data.consumeItem[i][4])
                                {
                                    return TextLib.GetText("alert_787", GlobalVO.BY_PropManage.GetPropName(data.consumeItem[i][3]));
                                }
                            }
                            else
                            {
                                if (!DailyMatchTimeData.dic_needItem.ContainsKey(data.consumeItem[i][3]) ||
                                    DailyMatchTimeData.dic_needItem[data.consumeItem[i][3]] < data.consumeItem[i][4])
                                {
                                    return TextLib.GetText("alert_787", GlobalVO.BY_PropManage.GetPropName(data.consumeItem[i][3]));
                                }
                            }
                        }
                        else if (data.consumeItem[i][2] == 3)
                        {
                            // Type 3 compares m_iIntegral with [3]. isFishery selects whether the
                            // current player is read as the in-game node or the lobby node.
                            if (isFishery)
                            {
                                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                                if (myPlay.m_iIntegral < data.consumeItem[i][3])
                                {
                                    return TextLib.GetText("alert_787", "钻石");
                                }
                            }
                            else
                            {
                                BY_LbPlayerNode myPlay = GDUtil.myPlay as BY_LbPlayerNode;
                                if (myPlay.m_iIntegral < data.consumeItem[i][3])
                                {
                                    return TextLib.GetText("alert_787", "钻石");
                                }
                            }
                        }
                        break;
                    }
                }
            }
            // An empty string is the success value that OnClick tests with Sdk.Tools.isNull.
            return string.Empty;
        }

        /// <summary>
        /// Stores the config number as the global race type, sets entry type 5 on the choose-scene
        /// panel and starts entering there.
        /// </summary>
        public static void EnterGame(int roomIndex)
        {

            Debug.LogError("进入房间编号 = " + roomIndex);
            GlobalVO.BY_GlobalData.raceType = roomIndex;
            BY_LbChooseScenePanel.self.SetEnterRoomType(5);
            BY_LbChooseScenePanel.self.CallEnterGame();
        }
    }
}
