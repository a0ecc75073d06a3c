/*
 * Runs the tutorial panel that unlocks the next bet level with red gems, read from
 * Teach_PlayerNode.m_instance as m_iIntegral against m_iNextBetRedGemValue. When the player can
 * afford it, the panel shows the award gold and pulses the button; otherwise it shows a progress
 * bar and count. UpdateRedGem refreshes this content and extends the container, and
 * HandleShengShuo toggles it between extended and retracted, with m_bCurExtend shared as the only
 * record of which state it is in. Clicks and the bubble guide both lead to BuyUnlockBet or an
 * alert, and BetSuccess spawns a gold fountain and refreshes one second later.
 */
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using PokerUtil;
using PokerCommon.Music;

namespace Happy_BuYu.NewComerTeach
{
    public class BY_LockBetPanel : Happy_BuYu.UITool.BY_BasePanel
    {
        public UISprite control;
        Animation ani_LockBtn;
        public UISprite contain;
        public UILabel betLockBet;
        public UILabel awardContain;
        public UILabel awardGoldNum;
        public UISprite needRedContain;
        public UILabel redGemNum;
        public UISprite redGemBar;
        GameObject eff_LockBet;
        private TweenScale m_containTweenScale;
        private TweenAlpha m_containTweenAlpha;
        /// <summary>
        /// HandleShengShuo is the only code that flips this flag, so every tween change must go
        /// through it or the flag stops matching what is on screen.
        /// </summary>
        bool m_bCurExtend = false;
        /// <summary>
        /// Incremented on each BetSuccess so every spawned gold prop gets a distinct shot id: 501,
        /// then 502, and so on.
        /// </summary>
        int m_iCount = 0;
        /// <summary>
        /// Set after the first TipsFirstPlay so later calls do nothing.
        /// </summary>
        bool m_bAlreadyFirstTips = false;
        public override void Start()
        {
            base.Start();
            if (BY_GlobalData.isIPad)
            {
                transform.localPosition = new Vector3(0, -BY_GlobalData.ipadY_half_off, 0);
            }

            // Playing forward and then reverse leaves both tweens heading toward their start
            // values, so the container begins retracted, matching m_bCurExtend being false.
            m_containTweenScale = contain.GetComponent<TweenScale>();
            m_containTweenAlpha = contain.GetComponent<TweenAlpha>();
            m_containTweenScale.PlayForward();
            m_containTweenAlpha.PlayForward();
            m_containTweenScale.PlayReverse();
            m_containTweenAlpha.PlayReverse();
            // The effect and finger are found by name under this transform and start hidden;
            // UpdateRedGem shows the effect only when unlocking is affordable.
            eff_LockBet = TransforUtil.GetBone("eff_LockBet", transform).gameObject;
            eff_LockBet.SetActive(false);
            tf_finger = TransforUtil.GetBone("tf_finger", transform).gameObject;
            tf_finger.SetActive(false);
            ani_LockBtn = control.GetComponent<Animation>();
            LabReadMoreFormLib();
			// The panel stays hidden after Start until Init activates it.
			gameObject.SetActive(false);
        }
        /// <summary>
        /// Local spawn point of the gold fountain created in BetSuccess.
        /// </summary>
        Vector3 m_vecAppearGold = new Vector3(-230, 40, 0);
        public int m_iGlodJumpMaxTime = 20;
        /// <summary>
        /// 初始化话
        /// </summary>
        public void Init()
        {
            Teach_PlayerNode tPlayer = Teach_PlayerNode.m_instance;
            // At a current max bet of 1000 or more, the unlock UI is collapsed: the button
            // animation is turned off and the container, effect and finger are hidden. BetSuccess
            // repeats this block, and OnClick shows a tip instead.
            if (tPlayer.m_iCurMaxBetValue >= 1000)
            {
                control.GetComponent<Animation>().enabled = false;
                control.transform.localPosition = Vector3.zero;
                contain.gameObject.SetActive(false);
                eff_LockBet.SetActive(false);
                tf_finger.SetActive(false);
            }
            gameObject.SetActive(true);
            betLockBet.text = tPlayer.m_iNextBetValue.ToString();
            // Init only does a full refresh when unlocking is affordable; otherwise it just stops
            // the pulse and recentres the button, leaving the container retracted.
            if (tPlayer.m_iIntegral >= tPlayer.m_iNextBetRedGemValue)
            {
                UpdateRedGem();
            }
            else
            {
				ani_LockBtn.Stop();
                control.transform.localPosition = Vector3.zero;
            }
        }
        /// <summary>
        /// 配置调整窗口
        /// </summary>
        public void MatchAdjust()
        {
            gameObject.SetActive(false);
        }
		/// <summary>
		/// 首次提示
		/// </summary>
		public void TipsFirstPlay()
		{
			if(m_bAlreadyFirstTips)
			{
				return;
			}
			UpdateRedGem();
			m_bAlreadyFirstTips = true;
		}
        /// <summary>
        /// 红钻变化
        /// </summary>
        public void UpdateRedGem()
        {
            Teach_PlayerNode tPlayer = Teach_PlayerNode.m_instance;
            // Both info containers are hidden first and the branch below re-shows exactly one of
            // them.
            awardContain.gameObject.SetActive(false);
            needRedContain.gameObject.SetActive(false);
            betLockBet.text = tPlayer.m_iNextBetValue.ToString();
            if (tPlayer.m_iIntegral >= tPlayer.m_iNextBetRedGemValue)
            {
				ani_LockBtn.Stop();
                ani_LockBtn.Play("eff_game_btn_tiaodong");
                awardContain.gameObject.SetActive(true);
                awardGoldNum.text = tPlayer.m_iNextBetAwardGold.ToString();
                if (tPlayer.m_iCurMaxBetValue >= 1000)
                {
                }
                else
                {
                    eff_LockBet.SetActive(true);
                    // The finger hint is forced off while the current max bet is 10 or less.
                    if (tPlayer.m_iCurMaxBetValue <= 10)
                    {
                        tf_finger.SetActive(false);
                    }
                }
            }
            else
            {
				ani_LockBtn.Stop();
                control.transform.localPosition = Vector3.zero;
                eff_LockBet.SetActive(false);
                tf_finger.SetActive(false);
                needRedContain.gameObject.SetActive(true);
                redGemNum.text = tPlayer.m_iIntegral + "/" + tPlayer.m_iNextBetRedGemValue;
                // Bar fill example: 0/50 gives 0; 3/50 gives 0.06, which is raised to the 0.1
                // minimum; 30/50 gives 0.6.
                float curBarProValue = tPlayer.m_iIntegral / (float)tPlayer.m_iNextBetRedGemValue;
                ///左边固定为0.1吧。现在的最低档红钻底图是一样的。
                if (tPlayer.m_iIntegral == 0)
                {
                    redGemBar.fillAmount = 0;
                }
                else if (curBarProValue < 0.1f)
                {
                    redGemBar.fillAmount = 0.1f;
                }
                else
                {
                    redGemBar.fillAmount = curBarProValue;
                }
            }
            ///当前没有伸出，则播放伸出
            if (!m_bCurExtend)
            {
                HandleShengShuo();
            }
            ///延迟几秒钟自动收缩
            if (tPlayer.m_iIntegral < tPlayer.m_iNextBetRedGemValue)
            {
                CancelInvoke("DelayShuo");
                Invoke("DelayShuo", 6f);
            }
        }
        public int m_iDelayCount = 2;
        /// <summary>
        /// Copied into each spawned gold prop's m_iExtraData in BetSuccess.
        /// </summary>
        public int m_iExtraData = -10001;
		public int iMax = 20;
        void DelayShuo()
        {
            // The container is retracted only if it is still open and the player still cannot
            // afford the unlock, so gaining enough gems during the wait keeps it open.
            if (!m_bCurExtend)
            {
                return;
            }
            Teach_PlayerNode tPlayer = Teach_PlayerNode.m_instance;
            if (tPlayer.m_iIntegral >= tPlayer.m_iNextBetRedGemValue)
            {
                return;
            }
            HandleShengShuo();
        }
        /// <summary>
        /// 购买成功
        /// </summary>
        public void BetSuccess(int iAwardNum)
        {
            m_iCount++;
            PropGeneralInfo temp = null;
            // A pooled prop record is filled as a fountain of iAwardNum gold at m_vecAppearGold,
            // with the gold number hidden, and then handed back to the game container.
            temp = NewComerTeach.Teach_GameContain.Instance().GetIdlePropGeneral();
            temp.iPos = GDUtil.myPlay.m_iTableNumExtra;
            temp.position = m_vecAppearGold;
            temp.iPropId = 0;
            temp.iPropNum = iAwardNum;
            temp.iShotId = 500 + m_iCount;
            temp.iClickId = -1;
            temp.m_bDisplayGoldNum = false;
            temp.m_bFountain = true;
            temp.iBetValue = 1;
            temp.m_iExtraData = m_iExtraData;
            NewComerTeach.Teach_GameContain.Instance().AddPropGeneralInfo(temp);
            ///如果还伸出着，自己自动收缩回去
            HandleShengShuo();
            // Cancelling first means several successes within one second lead to a single refresh,
            // which reads the player values after the purchase.
            CancelInvoke("UpdateRedGem");
            Invoke("UpdateRedGem", 1f);
            ///原来的解锁功能做特殊处理
            Teach_PlayerNode tPlayer = Teach_PlayerNode.m_instance;
            if (tPlayer.m_iCurMaxBetValue >= 1000)
            {
                control.GetComponent<Animation>().enabled = false;
                control.transform.localPosition = Vector3.zero;
                contain.gameObject.SetActive(false);
                eff_LockBet.SetActive(false);
                tf_finger.SetActive(false);
            }
        }
        protected override void OnClick(GameObject go)
        {
            if(!UI_NewPlayerTeach.AllowClick)
            {
                return;
            }
            Teach_PlayerNode tPlayer = Teach_PlayerNode.m_instance;
            // Container clicks count when no teaching is running or the teaching is at Step_Four;
            // button clicks count only when no teaching is running.
            if ((contain.gameObject == go && (!UI_NewPlayerTeach.DoTeaching || UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Four))|| (control.gameObject == go && !UI_NewPlayerTeach.DoTeaching))
            {
                if (tPlayer.m_iCurMaxBetValue >= 1000)
                {
                    BY_UIMediator.Instance.m_tipsPanel.DisplayMainTips(TextLib.GetText("alert_244"));
                    return;
                }
                ///当在未伸出的时候，点击的是lockbtn，需要首先伸出。
                if (control.gameObject == go && !m_bCurExtend)
                {
                    UpdateRedGem();
                    return;
                }
                ///可以解锁
                if (tPlayer.m_iIntegral >= tPlayer.m_iNextBetRedGemValue)
                {
                    tPlayer.BuyUnlockBet();
                }
                ///不可以解锁
                else
                {
                    // To reach this point, a button click must have found the container already
                    // extended, so the toggle for the button retracts it, while a container click
                    // shows the alert.
                    if (contain.gameObject == go)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_167"), null, null, true, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                    }
                    else
                    {
                        HandleShengShuo();
                        /// <summary>一次引导；解锁分、解锁法器前弹出的说话气泡和解锁按钮的点击；</summary>
                        PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                    }
                }
            }
        }

        /// <summary>处理自己解锁（说话气泡引导用）</summary>
        public void HandleUnLockBet()
        {
            // Same purchase decision as OnClick but without the click and teaching checks; when
            // unaffordable it shows the alert and also toggles the container.
            Teach_PlayerNode tPlayer = Teach_PlayerNode.m_instance;
            if (tPlayer.m_iIntegral >= tPlayer.m_iNextBetRedGemValue)
            {
                tPlayer.BuyUnlockBet();
            }
            else
            {

                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_167"), null, null, true, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                HandleShengShuo();
                /// <summary>一次引导；解锁分、解锁法器前弹出的说话气泡和解锁按钮的点击；</summary>
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            }
        }

        /// <summary>显示充值钻石</summary>
        public void ShowChargeGemPanel()
        {
            UI_PayWait.ShowRedGemCharge(null);
        }
        /// <summary>
        /// 伸缩
        /// </summary>
        private void HandleShengShuo()
        {
            // Retracting also hides the effect and finger, but extending does not show them;
            // UpdateRedGem decides that.
            if (m_bCurExtend)
            {
                m_containTweenAlpha.PlayReverse();
                m_containTweenScale.PlayReverse();
                eff_LockBet.gameObject.SetActive(false);
                tf_finger.SetActive(false);
            }
            else
            {
                m_containTweenAlpha.PlayForward();
                m_containTweenScale.PlayForward();
            }
            m_bCurExtend = !m_bCurExtend;
        }
        /// <summary>
        /// 获得当前是否扩展了
        /// </summary>
        public bool GetIsExtend()
        {
            return m_bCurExtend;
        }

		#region 读取多语言库


		public UILabel lab_contain_uplock_libtext;

		public UISprite spr_control_2_libpic;

		public GameObject tf_finger;
		/// <summary>
		/// When isReadFromLib is set, the container labels and button sprite are replaced with text
		/// and art looked up from TextLib and GameTools; otherwise the values set in the scene
		/// stay.
		/// </summary>
		private void LabReadMoreFormLib()
		{
			if (!isReadFromLib)
			{
				return;
			}

			lab_contain_uplock_libtext.text = TextLib.GetText("alert_425");
			awardContain.text = TextLib.GetText("alert_426");

			GameTools.SetPicUISprite(spr_control_2_libpic,"by_fight_freedom_btn_outload",true);
		}
		#endregion
	}
}
