/*
 * Runs the in-game award-pool panel. It holds a collapsible pool display whose gold label counts
 * up toward the player node's pool total, and it shows when enough award fish have been caught to
 * draw. The same corner also holds a match or special-event button, a low-chips prompt and a
 * personal-center entry. Start caches components, sets the tweens to collapsed, may schedule the
 * low-chips check from PlayerPrefs and the room type, then hides the panel; Init shows it again
 * and starts the repeating five-second match-button refresh and the one-shot special-button
 * countdown. Static fields keep some state across panel instances.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu;
using Happy_BuYu.UITool;
using Happy_BuYu.Miner;
using PokerCommon.Util;
using DG.Tweening;

namespace Happy_BuYu.Game{
    public class BY_AwardPoolPanel : BY_BasePanel{
        /// <summary>
        /// PlayerPrefs key prefix; the user id is appended. The stored value is "-1" or a
        /// server-time string written when the player leaves or closes the prompt with the tick
        /// shown.
        /// </summary>
        public const string noMoney_changeNewFishGame = "noMoney_changeNewFishGame1";
        
        /// <summary>
        /// Read only in Start. The default -1 matches none of the room types checked there (3, 4,
        /// 6, 7), so nothing is scheduled until it is set.
        /// </summary>
        public static int noMoney_roomType = -1;

        /// <summary>
        /// Seconds passed to Invoke for ShowSpecialByCoundDown; 1800 seconds is 30 minutes.
        /// </summary>
        public static float showSpecialBtn_coundDown = 1800f;

        public UISprite control;
        /// <summary>
        /// Bounce animation on the control sprite; played while the draw is ready, otherwise
        /// stopped and moved back to local zero.
        /// </summary>
        Animation ani_LotteryBtn;
        public UISprite contain;
        public UISprite needFishContain;
        public UISprite awardFishBar;

        public UILabel award_fish_lab;
        public UILabel click_lottery_lab;
        public UILabel gold_num_lab;
        public UILabel awardFishNum_lab;

        /// <summary>
        /// Found by name under this panel in Start; active only while the pool is shown and the
        /// award fish count meets the requirement.
        /// </summary>
        GameObject eff_Award;

        TweenScale m_containTweenScale;
        TweenAlpha m_containTweenAlpha;

        /// <summary>
        /// Whether the pool container is shown; HandleExtend compares against it so tweens and the
        /// auto-hide timer run only on a real change.
        /// </summary>
        bool m_bCurExtend;

        /// <summary>
        /// Number currently shown on gold_num_lab; UpdateGoldNum steps it toward m_iShowGoldNum.
        /// </summary>
        int m_iCurGoldNumInLab;
        int m_iShowGoldNum;
        /// <summary>
        /// Amount added per UpdateGoldNum tick, never below 1.
        /// </summary>
        int m_iAddGoldOnce;

        private BY_GamePlayerNode m_myPlayerNode;

        public UISprite match_spr;          // 点击匹配赛 跳出界面
        public UISprite spr_StateInfo;      // 比赛状态
        TweenPosition m_tweenPosMatch;      // 摆动

        public UISprite spr_noMoney;        // 筹码不足
        public UIButton btn_noMoney;        // 点击跳到大厅
        public UIButton btn_noMoney_select; // 点击选中跳转

        public UISprite spr_noMoney_tick;   // 选中图片
        /// <summary>
        /// Set true when the player leaves through the low-chips button with positive gold.
        /// </summary>
        public static bool isExitFishGameFromNoMoney;
        public UIButton btn_noMoney_close;  // 关掉不再提示
        public UILabel lab_noMoney_alert;  //下次不再提示文字1
        public UILabel lab_noMoney_noshowalert;  //下次不再提示文字2
        public UILabel award_tank_lab_libtext;//奖池文字
        public UISprite spr_control2_libpic;//奖池图片
        public UISprite spr_font_noMoney_libtext;//低保文字

        //个人中心入口
        public UIButton btn_Faction;
        /// <summary>
        /// Layout position of the personal-center button, captured in Init; ShowBtn_Faction slides
        /// the button back to it.
        /// </summary>
        public Vector3 vec_taget;
        /// <summary>
        /// Loaded from PlayerPrefs in Init and set by ShowBtn_Faction(true); gates whether the
        /// personal-center button may show.
        /// </summary>
        public bool isShowFirstKillRedPacket = false;

        /// <summary>
        /// Reset in Start and set by ShowSpecialByCoundDown; while true, Init schedules no new
        /// countdown.
        /// </summary>
        public static bool isShowSpecialBtn = false;

        public UISprite spr_specialinfo;
        public UISprite spr_StateSpecialInfo2;//代理商信息标签
        public UIButton btn_chat;
        /// <summary>
        /// Static guard so the automatic alert from InvokeAlertFastMatchSignUpBtn fires at most
        /// once while it stays true.
        /// </summary>
        public static bool isHaveAlertEnterFastMatchByUpdate;
        #region mono
        /// <summary>
        /// Must run before Init, which depends on m_myPlayerNode, ani_LotteryBtn and eff_Award
        /// cached here.
        /// </summary>
        public override void Start(){
            base.Start ();
            isShowSpecialBtn = false;
            if(BY_GlobalData.isIPad){
                transform.localPosition = new Vector3(0, -BY_GlobalData.ipadY_half_off);
            }
            LabReadMoreFormLib();
            m_containTweenScale = contain.GetComponent<TweenScale>();
            m_containTweenAlpha = contain.GetComponent<TweenAlpha>();
            // Playing forward and then reverse at once sends both tweens back toward their start,
            // so the container begins collapsed, matching m_bCurExtend being false.
            m_containTweenScale.PlayForward();
            m_containTweenAlpha.PlayForward();
            m_containTweenScale.PlayReverse();
            m_containTweenAlpha.PlayReverse();

            eff_Award = PokerUtil.TransforUtil.GetBone("eff_Award",this.transform).gameObject;
            eff_Award.SetActive(false);

            SetMatch_spr(false);
            spr_noMoney.gameObject.SetActive(false);
            spr_noMoney_tick.gameObject.SetActive(false);

            m_tweenPosMatch = match_spr.GetComponent<TweenPosition>();
            AddClick(match_spr.gameObject);
            m_tweenPosMatch.enabled = false;
            ani_LotteryBtn  = control.GetComponent<Animation>();
            m_myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;

            // An empty or "-1" value means no timestamp was saved.
            string noMoney_changeStr = PlayerPrefs.GetString(noMoney_changeNewFishGame+BY_GlobalData.m_iUserId, string.Empty);
            if(string.IsNullOrEmpty(noMoney_changeStr)||noMoney_changeStr.Equals("-1"))
            {
                // With no timestamp the prompt is scheduled only for room types 3 and 4. With a
                // timestamp at least 604800000 server-time units old, it is scheduled only for
                // types 6 and 7. Any other case schedules nothing.
                if(noMoney_roomType == 3 ||noMoney_roomType == 4)
                {
                    Invoke("UpdateNoMoney", 1f);
                }
            }
            else
            {
                // long.Parse throws on a non-numeric value; this class writes only "-1", handled
                // above, or a number from ToString.
                long noMoney_time = long.Parse(noMoney_changeStr);
                long noMoney_cha = BY_GlobalData.GetServerTime() - noMoney_time;
                if(noMoney_cha>= 604800000)
                {
                    if(noMoney_roomType == 6 ||noMoney_roomType == 7)
                    {
                        Invoke("UpdateNoMoney", 1f);
                    }
                }
            }
            lab_noMoney_alert.text = TextLib.GetText("alert_480");
            lab_noMoney_noshowalert.text = TextLib.GetText("alert_481");

            if ((GDUtil.globalParams as BY_GameGlobalParam).m_bIsFastMatchRoom)
            {
                btn_chat.gameObject.SetActive(false);
            }
            else
            {
                btn_chat.gameObject.SetActive(true);
            }
            // The panel stays hidden until Init activates it.
            gameObject.SetActive(false);
        }
        #endregion

        #region function
        /// <summary>
        /// Can be called more than once, as ShowSpecialByCoundDown calls it again. It re-reads the
        /// saved flag and reopens the pool if the draw is ready.
        /// </summary>
        public void Init()
        {
            gameObject.SetActive(true);
            btn_Faction.gameObject.SetActive(false);
            vec_taget = btn_Faction.transform.localPosition;
            string savedFlag = PlayerPrefs.GetString("FirstKillRedPacketFish_UI"+BY_GlobalData.m_iUserId, string.Empty);
            // Only the exact string "1" enables the flag.
            isShowFirstKillRedPacket = !string.IsNullOrEmpty(savedFlag)&&savedFlag.Equals("1");

            // The label starts at the current pool value, so an immediate HandleExtend(true) finds
            // no gap to count through.
            m_iCurGoldNumInLab = m_myPlayerNode.m_iCurAwardPoolGoldNum;
            if(m_myPlayerNode.m_iCurAwardFishNum >= m_myPlayerNode.m_iNeedAwardFishNum)
            {
                HandleExtend(true);
            }
            else
            {
                ani_LotteryBtn.Stop();
                ani_LotteryBtn.transform.localPosition = Vector3.zero;
            }
            //在比赛场 不显示 试试手气
            BY_GameGlobalParam gg = GDUtil.globalParams as BY_GameGlobalParam;
            // The repeating match-button refresh runs only outside grand-prix, daily and
            // fast-match rooms.
            if(!gg.m_bIsGrandPrixRoom && !gg.m_bIsDailyRoom && !BY_GlobalData.IsFastMatchRoom(gg.m_iRoomType))
            {
                InvokeRepeating("InvokeAlertFastMatchSignUpBtn", 0f, 5f);
            }

            // 30分钟后出特殊活动按钮
            if (!isShowSpecialBtn)
            {
                // A second Init from ShowSpecialByCoundDown sees isShowSpecialBtn already true and
                // schedules nothing more.
                Invoke("ShowSpecialByCoundDown", showSpecialBtn_coundDown);
            }
        }

        protected override void OnClick(GameObject go)
        {
            // Every click is ignored while the player node has firing paused.
            if (m_myPlayerNode.m_bIsPauseFire == true)
            {
                return;
            }
            if (control.gameObject == go)
            {
                // The control toggles the pool. A tap on the container toggles it too and also
                // opens the lottery UI.
                HandleExtend(!m_bCurExtend);
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            }
            else if(contain.gameObject == go)
            {
                HandleExtend(!m_bCurExtend);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_Lottery);
                return;
            }
            else if(btn_chat.gameObject == go)
            {
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_FishScene_Chat,true);
                return;
            }
            else if (match_spr.gameObject == go)
            {
                // 比赛是否开启
                if (GlobalVO.BY_SpeedMatchProfile.IsSpeedMatchTime(0) || BY_MinerDoubleData.GetMinerDoubleIsOpen())
                {
                    // When the match button acts as the fast-match alert button,
                    // AlertEnterFastMatch(false) opens the alert at once, with no once-a-day
                    // check.
                    if (UI_FastMatchSignUp.isFishSceneBigAwardMatchBtnAsFastMatchAlertBtn)
                    {
                        AlertEnterFastMatch(false);
                        return;
                    }
                    BY_UIMediator.Instance.m_operationPanel.HideTip(1);
                    StopMatchTween();
                }
                else
                {
                    // Outside speed-match time and miner double, the button opens the special-info
                    // screen.
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_ShowSpecialInfo);
                }
                return;
            }else if(btn_noMoney.gameObject == go)
            {
                // Zero or negative gold opens the pay screen instead of leaving. Otherwise the
                // player returns to the lobby and the choice is saved: the tick stores the server
                // time, which holds back the prompt until the time has aged (see Start); no tick
                // stores "-1".
                if(m_myPlayerNode.m_iCurGlodNum<=0)
                {
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_PayGold);
                    return;
                }
                else
                {
                    isExitFishGameFromNoMoney = true;
                    BY_GameMain.self.ReturnLobby();

                    if(spr_noMoney_tick.gameObject.activeSelf)
                    {
                        PlayerPrefs.SetString(noMoney_changeNewFishGame +GlobalVO.BY_GlobalData.m_iUserId, GlobalVO.BY_GlobalData.GetServerTime().ToString());
                    }
                    else
                    {
                        PlayerPrefs.SetString(noMoney_changeNewFishGame +GlobalVO.BY_GlobalData.m_iUserId, "-1");
                    } 
                    PlayerPrefs.Save();
                }
                
            }else if(btn_noMoney_select.gameObject == go)
            {
                // Toggles the tick image; its active state is the saved choice.
                spr_noMoney_tick.gameObject.SetActive(!spr_noMoney_tick.gameObject.activeSelf);
            }
            else if(btn_noMoney_close.gameObject == go)
            {
                // Closing saves a timestamp only when ticked; without the tick the earlier value
                // stays.
                if(spr_noMoney_tick.gameObject.activeSelf)
                {
                    PlayerPrefs.SetString(noMoney_changeNewFishGame +GlobalVO.BY_GlobalData.m_iUserId, GlobalVO.BY_GlobalData.GetServerTime().ToString());
                }
                spr_noMoney.gameObject.SetActive(false);
            }
            else if(btn_Faction.gameObject == go)
            {
                // BackToFaction runs only as the confirm callback of the alert.
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_644"), null, BackToFaction);
            }
        }

        void BackToFaction()
        {
            // The lobby open type is set before ReturnLobby, so it is in place when the lobby is
            // entered.
            EnterLobby.SetOpenType(3);
            BY_GameMain.self.ReturnLobby();
        }

        /// <summary>
        /// Opening always refreshes the pool and notifies UI_Lottery, even if already open; closing
        /// always hides the effect. The tweens and the 6-second auto-hide run only when the state
        /// actually changes.
        /// </summary>
        public void HandleExtend(bool bIsExtend)
        {
            if(bIsExtend)
            {

                UpdateAwardPool();
                Happy_BuYu.Lobby.UI_Lottery.OnCatchAwardFish();
            }
            else
            {
                eff_Award.SetActive(false);
            }
            
            if(m_bCurExtend == bIsExtend)
            {
                return;
            }

            m_bCurExtend = bIsExtend;

            if(m_bCurExtend)
            {
                m_containTweenAlpha.PlayForward();
                m_containTweenScale.PlayForward();
                // Cancelling first keeps a single auto-hide timer pending, so a close and reopen
                // within 6 seconds is not cut short by the old timer.
                CancelInvoke("HideAwardPool");
                Invoke("HideAwardPool",6);
            }
            else
            {
                m_containTweenAlpha.PlayReverse();
                m_containTweenScale.PlayReverse();
            }
        }

        void UpdateAwardPool()
        {
            BY_GameGlobalParam gg = GDUtil.globalParams as BY_GameGlobalParam;
            // In grand-prix rooms neither the fish count nor the gold label is updated.
            if (gg.m_bIsGrandPrixRoom)
            {
                return;
            }
            if(m_myPlayerNode.m_iCurAwardFishNum >= m_myPlayerNode.m_iNeedAwardFishNum)
            {
                ani_LotteryBtn.Stop();
                ani_LotteryBtn.Play("eff_game_btn_tiaodong");
                click_lottery_lab.gameObject.SetActive(true);
                needFishContain.gameObject.SetActive(false);
                award_fish_lab.gameObject.SetActive(false);
                eff_Award.SetActive(true);
            }
            else
            {
                ani_LotteryBtn.Stop();
                ani_LotteryBtn.transform.localPosition = Vector3.zero;

                click_lottery_lab.gameObject.SetActive(false);
                needFishContain.gameObject.SetActive(true);
                award_fish_lab.gameObject.SetActive(true);
                eff_Award.SetActive(false);
                awardFishNum_lab.text = m_myPlayerNode.m_iCurAwardFishNum + "/" + m_myPlayerNode.m_iNeedAwardFishNum;

                // Fill is current over needed; for example 3 of 10 shows "3/10" and fills 0.3.
                float awardFishFill = (float)m_myPlayerNode.m_iCurAwardFishNum/m_myPlayerNode.m_iNeedAwardFishNum;
                awardFishBar.fillAmount = awardFishFill;
            }

            m_iShowGoldNum = m_myPlayerNode.m_iCurAwardPoolGoldNum;
            // The gap is spread over about 200 ticks. Label 1000 and target 21000 give 100 per
            // tick. A gap under 200, or a negative one, gives step 1.
            m_iAddGoldOnce = (m_iShowGoldNum - m_iCurGoldNumInLab)/ 200 ;
            if(m_iAddGoldOnce < 1)
            {
                m_iAddGoldOnce = 1;
            }
            // Cancelling keeps a single count-up running when the pool refreshes again.
            CancelInvoke("UpdateGoldNum");
            InvokeRepeating("UpdateGoldNum", 0, 0.01f);
        }

        void UpdateGoldNum()
        {
            // The cap is checked before the target, so the label stops at 9999999 even when the
            // target is higher.
            if(m_iCurGoldNumInLab>9999999)
            {
                m_iCurGoldNumInLab = 9999999;
                CancelInvoke("UpdateGoldNum");
            }
            else if(m_iCurGoldNumInLab>=m_iShowGoldNum)
            {
                // Also covers a target below the label: it snaps down at once and counting stops.
                m_iCurGoldNumInLab = m_iShowGoldNum;
                CancelInvoke("UpdateGoldNum");
            }
            else
            {
                m_iCurGoldNumInLab += m_iAddGoldOnce;
                if(m_iCurGoldNumInLab > m_iShowGoldNum)
                {
                    // Clamps overshoot; 20950 plus 100 gives 21050, shown as 21000, and the next
                    // tick stops counting.
                    m_iCurGoldNumInLab = m_iShowGoldNum;
                }
            }
            gold_num_lab.text = m_iCurGoldNumInLab.ToString();
        }
        /// <summary>
        /// Runs 6 seconds after opening; does nothing if the pool was already closed.
        /// </summary>
        void HideAwardPool()
        {
            CancelInvoke("HideAwardPool");
            if(!m_bCurExtend)
            {
                return;
            }
            HandleExtend(false);
        }

        // 设置匹配状态
        public void SetCurMatchStatus(int iStatus)
        {
            // Makes no change while mode-select lock 1 is set or the player is new; otherwise
            // makes sure the match button is shown.
            if ((Lobby.UI_ModeSelect.self != null && Lobby.UI_ModeSelect.self.modeLockState [1]) || GlobalVO.BY_GlobalData.g_bIsNewer)
            {
                return;
            }
            BY_GamePlayerNode myNode = GDUtil.myPlay as BY_GamePlayerNode;
            int matchSignUpCount = myNode.m_iMatchSignUpCount;

            if (!match_spr.gameObject.activeSelf) {
                SetMatch_spr (true);
            }
            // Only status 1 starts the swing tween, and it is stopped after 30 seconds. Status 3
            // picks its sprite by comparing the sign-up count with the configured maximum. Values
            // outside 0 to 4 only make the button visible.
            switch(iStatus)
            {
                case 0:// 休息时间
                    GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match4");
                    m_tweenPosMatch.enabled = false;
                    break;
                case 1://匹配中
                    GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match1");
                    m_tweenPosMatch.enabled = true;
                    m_tweenPosMatch.ResetToBeginning();
                    m_tweenPosMatch.PlayForward();
                    Invoke("StopMatchTween", 30);
                    break;
                case 2://正在比赛
                    GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match3");
                    m_tweenPosMatch.enabled = false;
                    break;
                case 3://我已经报名过了
                    if(matchSignUpCount>=GlobalVO.BY_MatchProfiles.GetMatchConf().m_iMaxSignUpCount)
                    {
                        GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match4");
                        m_tweenPosMatch.enabled = false;
                    }
                    else
                    {
                        GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match2");
                        m_tweenPosMatch.enabled = false;
                    }
                    break;
                case 4:
                    GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match4");
                    m_tweenPosMatch.enabled = false;
                    break;
            }

        }

        /// <summary>
        /// Also cancels a pending call, so an early stop from a click leaves no timer behind.
        /// </summary>
        void StopMatchTween()
        {
            m_tweenPosMatch.enabled = false;
            CancelInvoke("StopMatchTween");
        }

        public void ClickMatchButton()
        {
            // Goes through OnClick, so it is also ignored while firing is paused.
            OnClick(match_spr.gameObject);
        }

        public void MatchAdjust()
        {
            contain.gameObject.SetActive(false);
            control.gameObject.SetActive(false);
            eff_Award.gameObject.SetActive(false);
        }

        /// <summary>
        /// Hides the pool parts and the match button, then the whole panel.
        /// </summary>
        public void FastMatchAdjust()
        {
            MatchAdjust();
            SetMatch_spr(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Called every five seconds from Init. The match button is shown while speed-match time,
        /// miner double or special info is active; the first time this is true, a player at level 5
        /// or above gets the once-a-day alert.
        /// </summary>
        void InvokeAlertFastMatchSignUpBtn()
        {
            if (!UI_FastMatchSignUp.isFishSceneBigAwardMatchBtnAsFastMatchAlertBtn)
            {
                return;
            }
            if ((GDUtil.globalParams as BY_GameGlobalParam).m_bIsFastMatchRoom) 
            {
                return;
            }
            SetMatch_spr(BY_SpeedMatchProfile.IsSpeedMatchTime(0) || BY_MinerDoubleData.GetMinerDoubleIsOpen() || Lobby.UI_ShowSpecialInfo.CheckIsShowSpecialInfo());

            if (BY_SpeedMatchProfile.IsSpeedMatchTime(0) || BY_MinerDoubleData.GetMinerDoubleIsOpen() || Lobby.UI_ShowSpecialInfo.CheckIsShowSpecialInfo())
            {
                if (!isHaveAlertEnterFastMatchByUpdate)
                {
                    isHaveAlertEnterFastMatchByUpdate = true;
                    if (m_myPlayerNode.m_iCurExpLevel >= 5)
                    {
                        AlertEnterFastMatch(true);
                    }
                }

                GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match1", true);
                spr_specialinfo.gameObject.SetActive(false);
                match_spr.enabled = true;
                spr_StateInfo.gameObject.SetActive(true);
                // Speed match has priority over miner double. Special info alone hides the match
                // button sprite, shows the special-info sprite and turns off the bounce and the
                // other panels' animations.
                if (BY_SpeedMatchProfile.IsSpeedMatchTime(0))
                {
                    match_spr.spriteName = "by_fight_freedom_btn_match_bg";
                }
                else if (BY_MinerDoubleData.GetMinerDoubleIsOpen())
                {
                    match_spr.spriteName = "by_xf_dwbm";
                }
                else
                {
                    match_spr.enabled = false;
                    spr_specialinfo.gameObject.SetActive(true);
                    spr_StateInfo.gameObject.SetActive(false);
                    ani_LotteryBtn.Stop();
                    ani_LotteryBtn.enabled = false;
                    ani_LotteryBtn.transform.localPosition = Vector3.zero;
                    BY_InfullTipsPanel.SetAnim(false);
                    BY_LockBetPanel.SetAnim(false);
                }
            }

            // Below bet value 30 the match button shows only for special info, even during speed
            // match or miner double; otherwise it is hidden.
            if (m_myPlayerNode.m_iCurBetValue < 30)
            {
                // 显示赛事活动
                if (Lobby.UI_ShowSpecialInfo.CheckIsShowSpecialInfo())
                {
                    match_spr.enabled = false;
                    spr_specialinfo.gameObject.SetActive(true);
                    spr_StateInfo.gameObject.SetActive(false);
                    ani_LotteryBtn.Stop();
                    ani_LotteryBtn.enabled = false;
                    ani_LotteryBtn.transform.localPosition = Vector3.zero;
                    BY_InfullTipsPanel.SetAnim(false);
                    BY_LockBetPanel.SetAnim(false);
                }
                else
                {
                        SetMatch_spr(false);
                }
            }

            // While special info is not shown, the lottery bounce is restored if the draw is
            // ready; grand-prix rooms return before the other panels' animations are turned back
            // on.
            if (!spr_specialinfo.gameObject.activeSelf)
            {
                // 正常的比赛打破头
                BY_GameGlobalParam gg = GDUtil.globalParams as BY_GameGlobalParam;
                if (gg.m_bIsGrandPrixRoom)
                {
                    return;
                }
                if (m_myPlayerNode.m_iCurAwardFishNum >= m_myPlayerNode.m_iNeedAwardFishNum && !ani_LotteryBtn.enabled)
                {
                    ani_LotteryBtn.enabled = true;
                    ani_LotteryBtn.Stop();
                    ani_LotteryBtn.Play("eff_game_btn_tiaodong");
                }
                BY_InfullTipsPanel.SetAnim(true);
                BY_LockBetPanel.SetAnim(true);
            }
        }

        /// <summary>
        /// With isOnce false the alert opens at once. With true it opens at most once per calendar
        /// day, using a local-time string stored per user id. It shows when nothing is stored, when
        /// the stored time is later than now, or when today's start-of-day is later than that of
        /// the stored time.
        /// </summary>
        void AlertEnterFastMatch(bool isOnce = false)
        {
            BY_GamePlayerNode myNode = GDUtil.myPlay as BY_GamePlayerNode;

            string key = "AlertEnterFastMatch"+myNode.m_iUserID;

            if (!isOnce)
            {
                myNode.CheckNewerLeaveDirct();
                if (BY_SpeedMatchProfile.IsSpeedMatchTime(0))
                {
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_ShowLeftDownBtnAlertUI, 1);
                }
                else if (BY_MinerDoubleData.GetMinerDoubleIsOpen())
                {
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_ShowLeftDownBtnAlertUI, 2);   
                }
                return;
            }
            bool isOk = true; // 是否弹窗
            string strTime = PlayerPrefs.GetString(key);
            if (string.IsNullOrEmpty(strTime))
            {
                isOk = false;
            }
            if (isOk)
            {
                long lastTime = long.Parse(strTime);
                long time_difference_cha = Sdk.Tools.GetTime_Local() - lastTime;
                if (time_difference_cha < 0)
                {
                    isOk = false; // 超时 重新计时
                }
                if (isOk)
                {
                    // The stored value times 10000 is used as DateTime ticks to get the start of
                    // its day for the compare.
                    lastTime = Sdk.Tools.GetTime_TodaySomeTime(new System.DateTime(lastTime*10000), 0, 0, 0);
                    long todayZero = Sdk.Tools.GetTime_TodaySomeTime(System.DateTime.Now, 0, 0, 0);
                    if (todayZero > lastTime)
                    {
                        isOk = false; // 超时 重新计时
                    }
                }
            }
            if(!isOk)
            {
                // The time is saved before the alert opens, so later calls the same day show
                // nothing. Type 1 is for speed match, 2 for miner double; with neither, no alert
                // opens.
                PlayerPrefs.SetString(key, Sdk.Tools.GetTime_Local().ToString());
                PlayerPrefs.Save();
                myNode.CheckNewerLeaveDirct();
                if (BY_SpeedMatchProfile.IsSpeedMatchTime(0))
                {
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_ShowLeftDownBtnAlertUI, 1);
                }
                else if (BY_MinerDoubleData.GetMinerDoubleIsOpen())
                {
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_ShowLeftDownBtnAlertUI, 2);   
                }
            }
        }

        /// <summary>
        /// The low-chips sprite keeps its y and z and moves to x 210 beside a visible match button
        /// or x 100 without it. When hidden, ShowBtn_Faction(false) may show the personal-center
        /// button in its place.
        /// </summary>
        void SetMatch_spr(bool isShow)
        {
            Vector3 noMoneyPos;
            noMoneyPos.y = spr_noMoney.transform.localPosition.y;
            noMoneyPos.z = spr_noMoney.transform.localPosition.z;

            if (isShow){

                match_spr.gameObject.SetActive (true);

                noMoneyPos.x = 210;
                spr_noMoney.transform.localPosition = noMoneyPos;
                btn_Faction.gameObject.SetActive(false);
            } else {
                match_spr.gameObject.SetActive (false);

                noMoneyPos.x = 100;
                spr_noMoney.transform.localPosition = noMoneyPos;
                ShowBtn_Faction(false);
            }
        }

        /// <summary>
        /// Polls once a second until gold is above 0 and below 30000, then shows the prompt and
        /// stops polling.
        /// </summary>
        public void UpdateNoMoney()
        {
           if(m_myPlayerNode.m_iCurGlodNum>0 && m_myPlayerNode.m_iCurGlodNum < 30000)
           {
                spr_noMoney.gameObject.SetActive(true);
           }
           else
           {
                Invoke("UpdateNoMoney",1);
           }
        }
        //个人中心入口开启
        public void ShowBtn_Faction(bool isMove)
        {
            // Nothing happens while isAddClub is set. A hidden button stays hidden unless the
            // first-kill flag is set in memory or in PlayerPrefs.
            if(BY_GlobalData.isAddClub)
            {
                return;
            }
            if(!btn_Faction.gameObject.activeSelf)
            {
                if(!isShowFirstKillRedPacket)
                {
                    string savedFlag = PlayerPrefs.GetString("FirstKillRedPacketFish_UI"+BY_GlobalData.m_iUserId, string.Empty);
                    if(string.IsNullOrEmpty(savedFlag)||!savedFlag.Equals("1"))
                    {
                        return;
                    }
                }
            }
            
            if(isMove)
            {
                // If the match button is visible, only the flag is recorded; the button appears
                // later when SetMatch_spr(false) calls this method.
                if(match_spr.gameObject.activeSelf)
                {
                    isShowFirstKillRedPacket = true;
                }
                else
                {
                    btn_Faction.gameObject.SetActive(true);
                    // Starts from a fixed local position and moves back to vec_taget.
                    btn_Faction.transform.localPosition = new Vector3(608,-334,0);
                    DoTweenTools.DOLocalMove(btn_Faction.gameObject, vec_taget, 0.5f, 0.5f, Ease.Linear, null);
                    isShowFirstKillRedPacket = true;
                }
            }
            else
            {
                if(isShowFirstKillRedPacket)
                {
                    btn_Faction.gameObject.SetActive(true);
                }
            }
        }

        // 显示特殊活动
        void ShowSpecialByCoundDown()
        {
            // The flag is set before Init so the re-run does not schedule another countdown.
            isShowSpecialBtn = true;
            Init();
        }
        #endregion


        void LabReadMoreFormLib()
        {
            // Texts and sprites are swapped for library versions only when isReadFromLib is set;
            // otherwise the values set in the scene stay.
            if(!BY_BasePanel.isReadFromLib) 
            {
                return;
            }
            award_fish_lab.text = TextLib.GetText("alert_409");
            award_tank_lab_libtext.text = TextLib.GetText("alert_410");
            click_lottery_lab.text = TextLib.GetText("alert_411");
            GameTools.SetPicUISprite(spr_control2_libpic, "by_fight_freedom_btn_reward", true);
            GameTools.SetPicUISprite(spr_font_noMoney_libtext, "by_fight_dbf_btn", true);
        }

    }
}
