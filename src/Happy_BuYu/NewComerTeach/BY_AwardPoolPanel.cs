/*
 * Runs the prize-pool panel of the beginner-teaching fish scene. It shows progress toward a
 * required fish count, counts a gold label up to the pool value, and opens the lottery UI. Start
 * caches tweens, checks a per-user PlayerPrefs entry to decide whether to schedule the low-gold
 * popup, and then deactivates the panel. Init must be called afterwards to reactivate it and seed
 * the counter. HandleExtend opens or closes the pool and refreshes it through UpdateAwardPool,
 * which drives the repeating UpdateGoldNum tick, and HideAwardPool closes it on a timer. A match
 * button and the low-gold popup share the panel, and SetMatch_spr shifts the popup sideways
 * depending on whether the button is shown.
 */
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.Miner;
using Happy_BuYu.NewComerTeach;
using Happy_BuYu.UITool;
using PokerCommon.Music;
using PokerCommon.Util;
using Sdk;
using System;
using System.Text;
using UnityEngine;

namespace Happy_BuYu.NewComerTeach
{
    public class BY_AwardPoolPanel : BY_BasePanel
    {
        /// <summary>
        /// PlayerPrefs key prefix for the low-gold popup; the user id is appended, and the stored
        /// value is either a server-time string or "-1".
        /// </summary>
        public const string noMoney_changeNewFishGame = "noMoney_changeNewFishGame1";
        public UISprite control;
        Animation ani_LotteryBtn;
        public UISprite contain;

        public UISprite needFishContain;
        public UISprite awardFishBar;
        public UILabel award_fish_lab;
        public UILabel click_lottery_lab;
        public UILabel gold_num_lab;
        public UILabel awardFishNum_lab;
        GameObject eff_Award;
        TweenScale m_containTweenScale;
        TweenAlpha m_containTweenAlpha;
        /// <summary>
        /// True while the pool is expanded; HandleExtend compares against it so repeated requests
        /// do not replay the tweens.
        /// </summary>
        bool m_bCurExtend;
        /// <summary>
        /// Gold counter state: the value now shown in gold_num_lab, the target it climbs to
        /// (m_iShowGoldNum) and the step added each tick (m_iAddGoldOnce).
        /// </summary>
        int m_iCurGoldNumInLab;
        int m_iShowGoldNum;
        int m_iAddGoldOnce;
        Teach_PlayerNode m_myPlayerNode;

        //闯关用
        public UISprite match_spr;
        public UISprite spr_StateInfo;
        TweenPosition m_tweenPosMatch;
        public UISprite spr_noMoney;
        public UIButton btn_noMoney;
        public UIButton btn_noMoney_select;
        public UISprite spr_noMoney_tick;
        /// <summary>
        /// Static room type checked in Start; -1 by default, so the low-gold check is scheduled
        /// only when another part of the code sets 3, 4, 6 or 7.
        /// </summary>
        public static int noMoney_roomType = -1;
        /// <summary>
        /// Set just before ReturnLobby when the player leaves through the low-gold button.
        /// </summary>
        public static bool isExitFishGameFromNoMoney;
        public UIButton btn_noMoney_close;

        public UILabel lab_noMoney_alert;
        public UILabel lab_noMoney_noshowalert;

        //闯关用
        public override void Start()
        {
            base.Start();
            if (BY_GlobalData.isIPad)
                transform.localPosition = new Vector3(0, -BY_GlobalData.ipadY_half_off, 0);
            LabReadMoreFormLib();

            m_containTweenScale = contain.GetComponent<TweenScale>();
            m_containTweenAlpha = contain.GetComponent<TweenAlpha>();
            // Each tween is played forward and then immediately reversed, so the last direction
            // requested is the collapsed one.
            m_containTweenScale.PlayForward();
            m_containTweenAlpha.PlayForward();
            m_containTweenScale.PlayReverse();
            m_containTweenAlpha.PlayReverse();

            eff_Award = PokerUtil.TransforUtil.GetBone("eff_Award", transform).gameObject;
            eff_Award.SetActive(false);

            // Hides the match button, which also places the low-gold popup at x = 100.
            SetMatch_spr(false);
            spr_noMoney.gameObject.SetActive(false);
            spr_noMoney_tick.gameObject.SetActive(false);
            m_tweenPosMatch = match_spr.GetComponent<TweenPosition>();
            AddClick(match_spr.gameObject);
            m_tweenPosMatch.enabled = false;

            ani_LotteryBtn = control.GetComponent<Animation>();
            m_myPlayerNode = Teach_PlayerNode.m_instance;

            // An empty or "-1" entry schedules the check only for room types 3 and 4. A stored
            // time reschedules it only for types 6 and 7, and only once the server time has
            // advanced at least 604800000 past the stored value.
            string str_noMoneyCon = PlayerPrefs.GetString(noMoney_changeNewFishGame + BY_GlobalData.m_iUserId, string.Empty);
            if (string.IsNullOrEmpty(str_noMoneyCon) || str_noMoneyCon.Equals("-1"))
            {
                if (noMoney_roomType == 3 || noMoney_roomType == 4)
                    Invoke("UpdateNoMoney", 1f);
            }
            else
            {
                // long.Parse throws if the stored entry is neither empty, "-1" nor numeric.
                long time = long.Parse(str_noMoneyCon);
                long timeInterval = BY_GlobalData.GetServerTime() - time;
                if (timeInterval >= 604800000L)
                {
                    if (noMoney_roomType == 6 || noMoney_roomType == 7)
                    {
                        Invoke("UpdateNoMoney", 1f);
                    }
                }
            }

            lab_noMoney_alert.text = TextLib.GetText("alert_480");
            lab_noMoney_noshowalert.text = TextLib.GetText("alert_481");

            btn_chat.gameObject.SetActive(false);

            // The panel ends Start inactive; Init reactivates it.
            gameObject.SetActive(false);
        }

        public void Init()
        {
            gameObject.SetActive(true);
            // Seeding the label with the current pool value makes the next UpdateAwardPool count
            // up only from the pool's present value.
            m_iCurGoldNumInLab = m_myPlayerNode.m_iCurAwardPoolGoldNum;
            if (m_myPlayerNode.m_iCurAwardFishNum >= m_myPlayerNode.m_iNeedAwardFishNum)
            {
                HandleExtend(true);
            }
            else
            {
                ani_LotteryBtn.Stop();
                ani_LotteryBtn.transform.localPosition = Vector3.zero;
            }

            // A bet of 30 or more starts the 5-second match-button check; lower bets keep the
            // button hidden.
            if (m_myPlayerNode.m_iCurBetValue >= 30)
                InvokeRepeating("InvokeAlertFastMatchSignUpBtn", 0f, 5f);
            else
            {
                SetMatch_spr(false);
            }
        }

        protected override void OnClick(GameObject go)
        {
            // All clicks are ignored while the teaching flow disallows them.
            if (!UI_NewPlayerTeach.AllowClick)
            {
                return;
            }
            Teach_PlayerNode m_playerNode = Teach_PlayerNode.m_instance;
            if (control.gameObject == go)
            {
                HandleExtend(!m_bCurExtend);
                MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            }
            else if (contain.gameObject == go)
            {
                HandleExtend(!m_bCurExtend);
                UIManager.OpenUI(UI_Id.UIId_Lb_Lottery, UI_ChooseLotteryPanel.FromType.FromType_NewPlayerTeach, 0f, 0f);
            }
            else if (match_spr.gameObject == go)
            {
                if (UI_FastMatchSignUp.isFishSceneBigAwardMatchBtnAsFastMatchAlertBtn) { AlertEnterFastMatch(); }
                else
                {
                    BY_UIMediator.Instance.m_operationPanel.HideTip(1);
                    StopMatchTween();
                }
            }
            else if (btn_noMoney.gameObject == go)
            {
                // With no gold, the pay panel opens and the player stays in the scene.
                if (m_myPlayerNode.m_iCurGlodNum <= 0)
                {
                    UIManager.OpenUI(UI_Id.UIId_PayGold, null, 0f, 0f);
                    return;
                }
                isExitFishGameFromNoMoney = true;
                BY_GameMain.self.ReturnLobby();
                // A ticked box saves the current server time, which suppresses the popup later in
                // Start unless the room type is 6 or 7 and enough time has passed. An unticked box
                // writes "-1", which restores the normal behaviour.
                if (spr_noMoney_tick.gameObject.activeSelf)
                {
                    PlayerPrefs.SetString(noMoney_changeNewFishGame + BY_GlobalData.m_iUserId,
                    BY_GlobalData.GetServerTime().ToString());
                }
                else
                {
                    PlayerPrefs.SetString(noMoney_changeNewFishGame + BY_GlobalData.m_iUserId, "-1");
                }
                PlayerPrefs.Save();
            }
            else if (btn_noMoney_select.gameObject == go)
            {
                spr_noMoney_tick.gameObject.SetActive(!spr_noMoney_tick.gameObject.activeSelf);
            }
            else if (btn_noMoney_close.gameObject == go)
            {
                // Closing saves the time only when ticked; an unticked close leaves the stored
                // entry unchanged.
                if (spr_noMoney_tick.gameObject.activeSelf)
                {
                    PlayerPrefs.SetString(noMoney_changeNewFishGame + BY_GlobalData.m_iUserId,
                    BY_GlobalData.GetServerTime().ToString());
                }
                spr_noMoney.gameObject.SetActive(false);
            }
        }

        public void HandleOpenLottery()
        {
            HandleExtend(!m_bCurExtend);
            UIManager.OpenUI(UI_Id.UIId_Lb_Lottery, UI_ChooseLotteryPanel.FromType.FromType_NewPlayerTeach, 0f, 0f);
        }

        /// <summary>
        /// The refresh or effect-hide happens on every call, even when the state is unchanged, so
        /// repeat calls restart the gold counter. Only the tween and timer part returns early.
        /// </summary>
        public void HandleExtend(bool bIsExtend)
        {
            if (bIsExtend)
            {
                UpdateAwardPool();
                UI_Lottery.OnCatchAwardFish();
            }
            else
            {
                eff_Award.SetActive(false);
            }

            if (m_bCurExtend == bIsExtend)
                return;

            m_bCurExtend = bIsExtend;

            if (m_bCurExtend)
            {
                m_containTweenAlpha.PlayForward();
                m_containTweenScale.PlayForward();
                //在新手教学中，等到拿到鱼以后，才能够收起奖池,因为涉及到背景的变化，所以不能使用下面的绝对时间来收起
                if (UI_NewPlayerTeach.self != null
                    && UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Seven)
                {
                    if (m_myPlayerNode.m_iCurAwardFishNum >= m_myPlayerNode.m_iNeedAwardFishNum)
                    {
                        CancelInvoke("HideAwardPool");
                    }
                }
                else
                {
                    CancelInvoke("HideAwardPool");
                    Invoke("HideAwardPool", 6f);
                }
            }
            else
            {
                m_containTweenAlpha.PlayReverse();
                m_containTweenScale.PlayReverse();
            }
        }

        void UpdateAwardPool()
        {
            BY_GameGlobalParam tempGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
            // In a grand-prix room nothing is refreshed, including the gold counter.
            if (tempGlobalParam.m_bIsGrandPrixRoom)
                return;
            if (m_myPlayerNode.m_iCurAwardFishNum >= m_myPlayerNode.m_iNeedAwardFishNum)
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
                // Fill fraction, e.g. 3 of 10 fish gives 0.3.
                float fillMount = (float)m_myPlayerNode.m_iCurAwardFishNum / (float)m_myPlayerNode.m_iNeedAwardFishNum;
                awardFishBar.fillAmount = fillMount;
            }

            m_iShowGoldNum = m_myPlayerNode.m_iCurAwardPoolGoldNum;
            // The counter reaches the target in about 200 ticks, e.g. 1000 → 5000 uses a step of
            // 20. A gap under 200, or a target below the shown value, clamps the step to 1.
            m_iAddGoldOnce = (m_iShowGoldNum - m_iCurGoldNumInLab) / 200;

            if (m_iAddGoldOnce < 1)
            {
                m_iAddGoldOnce = 1;
            }
            CancelInvoke("UpdateGoldNum");
            // Ticks every 0.01 s until UpdateGoldNum cancels itself.
            InvokeRepeating("UpdateGoldNum", 0.0f, 0.01f);
        }

        void UpdateGoldNum()
        {
            // The display is capped at 9999999, which also stops the ticking.
            if (m_iCurGoldNumInLab > 9999999)
            {
                m_iCurGoldNumInLab = 9999999;
                CancelInvoke("UpdateGoldNum");
            }
            else if (m_iCurGoldNumInLab >= m_iShowGoldNum)
            {
                m_iCurGoldNumInLab = m_iShowGoldNum;
                CancelInvoke("UpdateGoldNum");
            }
            else
            {
                m_iCurGoldNumInLab += m_iAddGoldOnce;
                // Clamps the last step so the label never overshoots the target.
                if (m_iCurGoldNumInLab > m_iShowGoldNum)
                {
                    m_iCurGoldNumInLab = m_iShowGoldNum;
                }
            }
            gold_num_lab.text = m_iCurGoldNumInLab.ToString();
        }

        void HideAwardPool()
        {
            // Cancelling first removes any pending duplicate, whether this ran from the timer or
            // was called directly.
            CancelInvoke("HideAwardPool");
            if (!m_bCurExtend)
                return;
            HandleExtend(false);
        }

        //闯关用
        public void SetCurMatchStatus(int iStatus)
        {
            // && binds tighter than ||, so this returns when the mode-select panel exists and lock
            // state 1 is set, or whenever the player is flagged as new.
            if (UI_ModeSelect.self != null && UI_ModeSelect.self.modeLockState[1] || BY_GlobalData.g_bIsNewer)
            {
                return;
            }
            Teach_PlayerNode m_myPlayerNode = Teach_PlayerNode.m_instance;
            int iCurMatchCount = m_myPlayerNode.m_iMatchSignUpCount;
            if (!match_spr.gameObject.activeSelf)
            {
                SetMatch_spr(true);
            }
            // Each status picks a button sprite. Only status 1 animates, and StopMatchTween halts
            // that after 30 s. Status 3 uses the full-sign-up sprite once the sign-up count
            // reaches the configured maximum.
            switch (iStatus)
            {
                case 0:
                    GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match4", false);
                    m_tweenPosMatch.enabled = false;
                    break;
                case 1:
                    GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match1", false);
                    m_tweenPosMatch.enabled = true;
                    m_tweenPosMatch.ResetToBeginning();
                    m_tweenPosMatch.PlayForward();
                    Invoke("StopMatchTween", 30f);
                    break;
                case 2:
                    GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match3", false);
                    m_tweenPosMatch.enabled = false;
                    break;
                case 3:
                    if (iCurMatchCount >= BY_MatchProfiles.GetMatchConf().m_iMaxSignUpCount)
                    {
                        GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match4", false);
                        m_tweenPosMatch.enabled = false;
                    }
                    else
                    {
                        GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match2", false);
                        m_tweenPosMatch.enabled = false;
                    }
                    break;
                case 4:
                    GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match4", false);
                    m_tweenPosMatch.enabled = false;
                    break;
                default:
                    break;
            }
        }

        void StopMatchTween()
        {
            m_tweenPosMatch.enabled = false;
            CancelInvoke("StopMatchTween");
        }
        //闯关用
        public void ClickMatchButton()
        {
            // Goes through OnClick so the AllowClick guard still applies.
            OnClick(match_spr.gameObject);
        }

        public void MatchAdjust()
        {
            contain.gameObject.SetActive(false);
            control.gameObject.SetActive(false);
            eff_Award.gameObject.SetActive(false);
        }

        /// <summary>
        /// Unlike MatchAdjust, this also hides the match button, which moves the low-gold popup,
        /// and deactivates the whole panel.
        /// </summary>
        public void FastMatchAdjust()
        {
            MatchAdjust();
            SetMatch_spr(false);
            gameObject.SetActive(false);
        }

        /// <summary>
        /// Called every 5 s from Init. Does nothing unless the fast-match flag is set and the room
        /// is not a fast-match room. The button is shown only during speed-match time or while the
        /// miner double event is open. The automatic prompt fires once per process, via the static
        /// flag, and only at experience level 5 or higher.
        /// </summary>
        void InvokeAlertFastMatchSignUpBtn()
        {
            if (!UI_FastMatchSignUp.isFishSceneBigAwardMatchBtnAsFastMatchAlertBtn)
                return;
            BY_GameGlobalParam tempGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
            if (tempGlobalParam.m_bIsFastMatchRoom) //快速赛房间，就不闪烁了
                return;

            SetMatch_spr(BY_SpeedMatchProfile.IsSpeedMatchTime() || BY_MinerDoubleData.GetMinerDoubleIsOpen());
            if (BY_SpeedMatchProfile.IsSpeedMatchTime() || BY_MinerDoubleData.GetMinerDoubleIsOpen())
            {
                if (!isHaveAlertEnterFastMatchByUpdate)
                {
                    isHaveAlertEnterFastMatchByUpdate = true;
                    if (m_myPlayerNode.m_iCurExpLevel >= 5)
                    {
                        AlertEnterFastMatch(true);
                    }
                }
                GameTools.SetPicUISprite(spr_StateInfo, "by_fight_freedom_btn_match1", false);
            }
        }
        public static bool isCommonFishSceneEnterFastMatch;
        public static bool isHaveAlertEnterFastMatchByUpdate;
        /// <summary>
        /// A manual call (isOnce false) always shows the exit alert. The automatic call shows it
        /// only when there is no stored time, the stored time is ahead of the local clock, or
        /// today's normalised time is later than the stored day's. In every other case bShowOne
        /// stays true and the alert is skipped.
        /// </summary>
        void AlertEnterFastMatch(bool isOnce = false)
        {
            Teach_PlayerNode m_myPlayerNode = Teach_PlayerNode.m_instance;
            string str_saveLocalFastMatchKey = "AlertEnterFastMatch" + m_myPlayerNode.m_iUserID;
            if (!isOnce)
            {
                m_myPlayerNode.CheckNewerLeaveDirct();
                if (BY_SpeedMatchProfile.IsSpeedMatchTime())
                {
                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_095"));
                }
                else
                {
                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_690"));
                }
                isCommonFishSceneEnterFastMatch = true;
                return;
            }
            bool bShowOne = true;
            string str_saveLocalFastMatch = PlayerPrefs.GetString(str_saveLocalFastMatchKey);
            if (string.IsNullOrEmpty(str_saveLocalFastMatch)) bShowOne = false;
            if (bShowOne)
            {
                long saveTime = long.Parse(str_saveLocalFastMatch);
                if (Tools.GetTime_Local() - saveTime < 0) bShowOne = false;
                if (bShowOne)
                {
                    // Both the stored time and now go through GetTime_TodaySomeTime with 0, 0, 0,
                    // so two times on the same day compare equal and the alert is skipped.
                    saveTime = Tools.GetTime_TodaySomeTime(new DateTime(saveTime * TimeSpan.TicksPerMillisecond), 0, 0, 0);
                    long curTime = Tools.GetTime_TodaySomeTime(DateTime.Now, 0, 0, 0);
                    if (curTime > saveTime)
                    {
                        bShowOne = false;
                    }
                }
            }
            if (!bShowOne)
            {
                // Stores the local time before alerting, so a later automatic call that day finds
                // the record.
                PlayerPrefs.SetString(str_saveLocalFastMatchKey, Tools.GetTime_Local().ToString());
                PlayerPrefs.Save();

                m_myPlayerNode.CheckNewerLeaveDirct();
                if (BY_SpeedMatchProfile.IsSpeedMatchTime())
                {
                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_095"));
                }
                else
                {
                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_690"));
                }
                isCommonFishSceneEnterFastMatch = true;
            }
        }

        /// <summary>
        /// Keeps the popup's y and z and sets only x: 250 beside a visible match button, 100
        /// otherwise.
        /// </summary>
        void SetMatch_spr(bool isShow)
        {
            Vector3 pos;
            pos.y = spr_noMoney.transform.localPosition.y;
            pos.z = spr_noMoney.transform.localPosition.z;
            if (isShow)
            {
                match_spr.gameObject.SetActive(true);
                pos.x = 250f;
                spr_noMoney.transform.localPosition = pos;
            }
            else
            {
                match_spr.gameObject.SetActive(false);
                pos.x = 100f;
                spr_noMoney.transform.localPosition = pos;
            }
        }

        /// <summary>
        /// Polls once a second until gold is strictly between 0 and 30000, then shows the popup
        /// once and stops rescheduling.
        /// </summary>
        public void UpdateNoMoney()
        {
            if (m_myPlayerNode.m_iCurGlodNum > 0
                    && m_myPlayerNode.m_iCurGlodNum < 30000)
            {
                spr_noMoney.gameObject.SetActive(true);
            }
            else
            {
                Invoke("UpdateNoMoney", 1f);
            }
        }

        void LabReadMoreFormLib()
        {
            // Label and sprite texts are replaced from the text library only when isReadFromLib is
            // set.
            if (!isReadFromLib)
                return;
            award_fish_lab.text = TextLib.GetText("alert_409");
            award_tank_lab_libtext.text = TextLib.GetText("alert_410");
            click_lottery_lab.text = TextLib.GetText("alert_411");
            GameTools.SetPicUISprite(spr_control2_libpic, "by_fight_freedom_btn_reward", true);
            GameTools.SetPicUISprite(spr_font_noMoney_libtext, "by_fight_dbf_btn", true);
        }
        public UILabel award_tank_lab_libtext;

        public UISprite spr_control2_libpic;
        public UISprite spr_font_noMoney_libtext;
        public UIButton btn_chat;
    }
}
