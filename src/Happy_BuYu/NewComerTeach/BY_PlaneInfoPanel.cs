/*
 * Drives the four-seat HUD of the tutorial fishing table: seat frames, bankruptcy badges, skill
 * and lottery effects, chat bubbles, gun bet labels, bet buttons, the relief button, reward wheels
 * and a horn cooldown. Start gathers the inspector sprites into arrays indexed by display seat
 * (0–3), clones the player info panel once per seat and hides everything. Init then shows the
 * panel, and AdjustWeizhi places the wheel and button layout. Most decisions read the shared
 * Teach_PlayerNode.m_instance, and m_playerDisPos maps table positions to display seats. Update
 * advances wheel effects, retires finished animations and closes open pop-ups when the player taps
 * elsewhere.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Util;
using Happy_BuYu.UITool;
using DG.Tweening;
using PokerCommon.Music;
using Happy_BuYu.Lobby;
using PokerUtil;

namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// Button taps arrive through the OnClick override. Every per-seat array here has four slots
    /// and is indexed by display seat.
    /// </summary>
    public class BY_PlaneInfoPanel : BY_BasePanel
    {
        private const string TAG = "BY_PlaneInfoPanel ";
        public static BY_PlaneInfoPanel instance;

        //彩色线框
        public UISprite weizhi1_spr;
        /// <summary>
        /// Start fills m_weizhi in the order weizhi1..weizhi4, so index i is display seat i. These
        /// frames are also the tap targets checked in OnClick and Update.
        /// </summary>
        public UISprite weizhi2_spr;
        public UISprite weizhi3_spr;
        public UISprite weizhi4_spr;
        public List<UISprite> m_weizhi = new List<UISprite>();

        public UISprite bg1_spr;
        public UISprite bg2_spr;
        public UISprite bg3_spr;
        public UISprite bg4_spr;
        /// <summary>
        /// Seat backgrounds. ShowWeiZhi enables and disables each one together with its frame.
        /// </summary>
        private List<UISprite> m_bg = new List<UISprite>();

        /// <summary>
        /// Alpha tween of each seat frame, in the same order as m_weizhi. Init replays them.
        /// </summary>
        private List<TweenAlpha> m_tweenAlpha = new List<TweenAlpha>();

        /// <summary>
        /// Index is a table position (iPos/cPos) and the value is a display seat 0–3. -1 means no
        /// one sits there. Methods that take a table position read this before touching any
        /// per-seat array.
        /// </summary>
        private int[] m_playerDisPos = { -1, -1, -1, -1 };
        /// <summary>
        /// -1 means no info panel is open, and CloseDetailSprite returns at once in that state.
        /// </summary>
        private int m_iCurDisPlayInfoPos = -1;

        public UISprite eff_skill_spr_0;
        public UISprite eff_skill_spr_1;
        public UISprite eff_skill_spr_2;
        public UISprite eff_skill_spr_3;
        /// <summary>
        /// Skill banner per display seat. Update hides a banner once its Animation stops playing.
        /// </summary>
        private UISprite[] m_effSkill = new UISprite[4];

        public UISprite pochan_spr_0;
        public UISprite pochan_spr_1;
        public UISprite pochan_spr_2;
        public UISprite pochan_spr_3;
        private UISprite[] m_pochan = new UISprite[4];
        /// <summary>
        /// Scale tweens of the bankruptcy badges. ShowPoCan replays them when asked for an
        /// animation.
        /// </summary>
        private TweenScale[] m_pochanScale = new TweenScale[4];

        public UISprite lottery_spr_0;
        public UISprite lottery_spr_1;
        public UISprite lottery_spr_2;
        public UISprite lottery_spr_3;

        public UISprite chat_spr_0;
        public UISprite chat_spr_1;
        public UISprite chat_spr_2;
        public UISprite chat_spr_3;
        private UISprite[] m_chatSpr = new UISprite[4];

        public UILabel chat_lab_0;
        public UILabel chat_lab_1;
        public UILabel chat_lab_2;
        public UILabel chat_lab_3;
        private UILabel[] m_chatLab = new UILabel[4];
        /// <summary>
        /// Reset to 0 whenever ShowChat posts a new bubble.
        /// </summary>
        private int[] m_iChatShowTime = new int[4];

        /// <summary>
        /// Reward wheels now running. Update drives each one and removes it when bEnd() reports
        /// true.
        /// </summary>
        private List<PlayZhangPan> m_lisZhangPan = new List<PlayZhangPan>();

        public UIButton add_btn;
        public UIButton minus_btn;

        public GameObject arrow_spr;
        public UISprite lock_spr;
        /// <summary>
        /// Lock icon positions. Slot 0 is used by left seats (0 and 2) and slot 1 by right seats (1
        /// and 3). SetIPadPos rebuilds both with y lowered by BY_GlobalData.ipadY_half_off.
        /// </summary>
        private Vector3[] m_vLockSpr = { new Vector3(-298f, -298f, 0f), new Vector3(302f, -298f, 0f) };

        public int arrow_spr_showTime = 0;

        public UIButton jiuJiBtn;
        public UILabel jiuJiLab;
        public UILabel lab_jiuJiOnclick; // 点救济金的提示文字
        private GameObject[] m_eff_lottery = new GameObject[4];
        /// <summary>
        /// True while a seat is in lottery. Update hides the seat's effect only when this is false
        /// and no animation plays, so the exit animation can finish first.
        /// </summary>
        private bool[] m_bIsInLottery = new bool[4];

        private UILabel[] m_gunScoreLab = new UILabel[4];
        private UISprite[] m_gunScoreBgSpr = new UISprite[4];

        public UISprite shootAuto_spr;

        public UIPanel PlayerInfoPanel;
        public GameObject[] PlayerInfoPanelArr;
        /// <summary>
        /// Alpha tweens taken from the four cloned info panels, in the same order as
        /// PlayerInfoPanelArr.
        /// </summary>
        TweenAlpha[] m_playerInfoAlphaArr;
        /// <summary>
        /// Template wheel objects for others and for self. AdjustWeizhi hands them to
        /// PlayZhangPan.Init.
        /// </summary>
        private GameObject zhuangPan;
        private GameObject zhuangPanSelf;

        /// <summary>
        /// Seconds left before relief. Each ReliefTimeCountdown call takes one away.
        /// </summary>
        private int m_reliefTimeCountDown = 0;

        /// <summary>
        /// Makes the arrow tip show at most once between Init calls. AdjustWeizhi sets it up front
        /// for new players, which suppresses the tip.
        /// </summary>
        private bool m_bAlreadyShowArrowTip = false;
        private GameObject m_eff_gold;
        private TweenPosition m_gold_tweenPos;
        private TweenAlpha m_glow_tweenAlpha;
        /// <summary>
        /// Set by OnPoCan one second after the bankruptcy badge appears, and cleared by the
        /// parameterless HidePoCan.
        /// </summary>
        private bool m_bIsInStatusPoCan;
        private GameObject operate_button_obj;
        /// <summary>
        /// Static local positions of the four seat frames. SetIPadPos and AdjustWeizhi both write
        /// them.
        /// </summary>
        public static Vector3[] m_arrChangeGunPos = new Vector3[4];

        public UIButton changeGun_btn;
        public UIButton chat_btn;
        public UIButton shootAuto_btn;
        private TweenScale m_buttonShowTween;
        private bool m_bIsInMatchRoom = false;
        public static bool isBackToLobbyFormJiujijing = false;  // 是否是从救急金面板返回大厅

        public UIButton horn_btn;
        public UISprite horn_mask_spr;
        /// <summary>
        /// Disabled during the horn cooldown so the button can't be pressed.
        /// </summary>
        private BoxCollider horn_btn_collider;
        /// <summary>
        /// Cooldown ticks of 0.05 s each. UpdateCD ends the cooldown at 400 ticks.
        /// </summary>
        private int m_iHornCD = 0;

        private GameObject tm_AlertGun;

        /// <summary>
        /// Own player node, filled in by Start and lazily by the lock-related methods.
        /// </summary>
        Teach_PlayerNode player;


        /// <summary>
        /// How far the iPad adjustment moved add_btn vertically. ShowArrowTip lowers the arrow by
        /// the same distance.
        /// </summary>
        float add_btn_move_dis_abs_Y = 0;

        public UISprite spr_hp_operate_libpic;
        public UISprite spr_lt_operate_libpic;
        public UISprite spr_horn_operate_libpic;
        public UISprite spr_zdkp_operate_libpic;
        public UILabel lab_alertGun_libtext;
        public UISprite choujiangzhong_zi_0_libpic;
        public UISprite choujiangzhong_zi_1_libpic;
        public UISprite choujiangzhong_zi_2_libpic;
        public UISprite choujiangzhong_zi_3_libpic;
        public UISprite arrow_spr_zi;

        /// <summary>
        /// 初始化大厅UI位置
        /// </summary>
        public void SetIPadPos()
        {
            // Shifts every direct child for iPad layout. It then re-caches values that depend on
            // the new positions.
            Transform tran_parent = transform.parent;
            Transform child;
            for (int i = 0; i < transform.childCount; i++)
            {
                child = transform.GetChild(i);
                // Records add_btn's y before and after the shift and keeps the absolute
                // difference. For example, -250 moved to -280 stores 30.
                if(child.name.Equals("add_btn"))
                {
                    add_btn_move_dis_abs_Y = child.localPosition.y;
                    GameTools.SetIPadPosY(child, 0, 0);
                    add_btn_move_dis_abs_Y = Math.Abs(child.localPosition.y - add_btn_move_dis_abs_Y);
                }
                else
                {
                    GameTools.SetIPadPosY(child, 0, 0);
                }
            }
            // m_weizhi is filled in Start. If this runs before Start, the loop does nothing and
            // m_arrChangeGunPos keeps older values.
            for (int i = 0; i < m_weizhi.Count; i++)
            {
                m_arrChangeGunPos[i] = m_weizhi[i].transform.localPosition;
            }
            m_vLockSpr = new Vector3[] { new Vector3(-298f, -298f - BY_GlobalData.ipadY_half_off, 0f), new Vector3(302f, -298f - BY_GlobalData.ipadY_half_off, 0f) };
        }

        public override void Start()
        {
            base.Start();
            // The panel stays hidden until Init activates it.
            this.gameObject.SetActive(false);

            player = Teach_PlayerNode.m_instance;

            arrow_spr = this.transform.FindChild("arrow_spr").gameObject;
            GameTools.SetPicUISprite(weizhi1_spr, "by_fight_wait", false);
            GameTools.SetPicUISprite(weizhi2_spr, "by_fight_wait", false);
            GameTools.SetPicUISprite(weizhi3_spr, "by_fight_wait", false);
            GameTools.SetPicUISprite(weizhi4_spr, "by_fight_wait", false);
            m_weizhi.Add(weizhi1_spr);
            m_weizhi.Add(weizhi2_spr);
            m_weizhi.Add(weizhi3_spr);
            m_weizhi.Add(weizhi4_spr);

            m_effSkill[0] = eff_skill_spr_0;
            m_effSkill[1] = eff_skill_spr_1;
            m_effSkill[2] = eff_skill_spr_2;
            m_effSkill[3] = eff_skill_spr_3;

            m_pochan[0] = pochan_spr_0;
            m_pochan[1] = pochan_spr_1;
            m_pochan[2] = pochan_spr_2;
            m_pochan[3] = pochan_spr_3;

            m_chatSpr[0] = chat_spr_0;
            m_chatSpr[1] = chat_spr_1;
            m_chatSpr[2] = chat_spr_2;
            m_chatSpr[3] = chat_spr_3;
            // Bubble height is fixed at 50. ShowChat sets only the width to fit the text.
            for (int i = 0; i < m_chatSpr.Length; i++)
            {
                m_chatSpr[i].height = 50;
            }
            m_chatLab[0] = chat_lab_0;
            m_chatLab[1] = chat_lab_1;
            m_chatLab[2] = chat_lab_2;
            m_chatLab[3] = chat_lab_3;

            HideArrowSpr();
            PlayerInfoPanelArr = new GameObject[4];
            m_playerInfoAlphaArr = new TweenAlpha[4];
            // Makes four copies of the info panel template under the same parent, with the same
            // position and scale, each hidden. This must come before the per-seat loop below,
            // because ShowWeiZhi(i, true) deactivates PlayerInfoPanelArr[i].
            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
            {
                PlayerInfoPanelArr[i] = GameObject.Instantiate(PlayerInfoPanel.gameObject);
                PlayerInfoPanelArr[i].transform.parent = PlayerInfoPanel.transform.parent;
                PlayerInfoPanelArr[i].transform.localPosition = PlayerInfoPanel.transform.localPosition;
                PlayerInfoPanelArr[i].transform.localScale = PlayerInfoPanel.transform.localScale;
                m_playerInfoAlphaArr[i] = PlayerInfoPanelArr[i].GetComponent<TweenAlpha>();
                PlayerInfoPanelArr[i].gameObject.SetActive(false);
            }
            PlayerInfoPanel.gameObject.SetActive(false);

            // Wheel effect objects. Each receives a Delay component of 0.3 s when it has none, and
            // both start hidden.
            zhuangPan = TransforUtil.GetBone("eff_BJ_zhuanpan", this.transform).gameObject;
            zhuangPanSelf = TransforUtil.GetBone("eff_BJ_zhuanpanSelf", this.transform).gameObject;
            Delay zhuangPanDelay = zhuangPan.GetComponent<Delay>();
            Delay zhuangPanSelfDelay = zhuangPan.GetComponent<Delay>();
            if (zhuangPanDelay == null)
            {
                zhuangPanDelay = zhuangPan.AddComponent<Delay>();
                zhuangPanDelay.delayTime = 0.3f;
            }
            if (zhuangPanSelfDelay == null)
            {
                zhuangPanSelfDelay = zhuangPanSelf.AddComponent<Delay>();
                zhuangPanSelfDelay.delayTime = 0.3f;
            }
            zhuangPan.SetActive(false);
            zhuangPanSelf.SetActive(false);

            // Parts of the relief button. The gold effect and glow are toggled by ShowPoCan,
            // ReliefTimeCountdown and ShowJiujiGlowEff.
            m_eff_gold = TransforUtil.GetBone("eff_gold", jiuJiBtn.transform).gameObject;
            m_gold_tweenPos = TransforUtil.GetBone("jiuJi_Gold_spr", jiuJiBtn.transform).gameObject.GetComponent<TweenPosition>();
            m_glow_tweenAlpha = TransforUtil.GetBone("jiuJi_glow_tex", jiuJiBtn.transform).gameObject.GetComponent<TweenAlpha>();
            m_glow_tweenAlpha.gameObject.SetActive(false);

            m_bg.Add(bg1_spr);
            m_bg.Add(bg2_spr);
            m_bg.Add(bg3_spr);
            m_bg.Add(bg4_spr);

            operate_button_obj = TransforUtil.GetBone("operate_button_obj", this.transform).gameObject;
            operate_button_obj.SetActive(false);
            m_buttonShowTween = operate_button_obj.GetComponent<TweenScale>();

            // Per-seat setup: frames shown, tweens collected, and every effect, badge, bubble and
            // bet label hidden. Child objects are found by name with the seat index appended, such
            // as "eff_cjz_2".
            for (int i = 0; i < 4; i++)
            {
                m_weizhi[i].gameObject.SetActive(true);
                ShowWeiZhi(i, true);
                m_tweenAlpha.Add(m_weizhi[i].gameObject.GetComponent<TweenAlpha>());
                m_effSkill[i].gameObject.SetActive(false);
                m_pochanScale[i] = m_pochan[i].gameObject.GetComponent<TweenScale>();
                m_pochan[i].gameObject.SetActive(false);
                m_eff_lottery[i] = TransforUtil.GetBone("eff_cjz_" + i, this.transform).gameObject;
                m_eff_lottery[i].SetActive(false);
                m_chatSpr[i].gameObject.SetActive(false);
                m_gunScoreBgSpr[i] = transform.Find("gun_score_bg_spr_" + i).gameObject.GetComponent<UISprite>();
                m_gunScoreLab[i] = m_gunScoreBgSpr[i].transform.Find("gun_score_lab_" + i).gameObject.GetComponent<UILabel>();
                m_gunScoreBgSpr[i].gameObject.SetActive(false);
            }

            add_btn.gameObject.SetActive(false);
            minus_btn.gameObject.SetActive(false);
            lock_spr.gameObject.SetActive(false);
            jiuJiBtn.gameObject.SetActive(false);

            UI_BrokeAlert.HideUI_Obj();

            horn_btn_collider = horn_btn.gameObject.GetComponent<BoxCollider>();

            tm_AlertGun = transform.Find("tm_AlertGun").gameObject;
            tm_AlertGun.SetActive(false);


            // Runs last so that sprites and texts from the library overwrite those set above.
            LabReadMoreFormLib();
        }

        public void Init()
        {
            horn_mask_spr.gameObject.SetActive(false);
            this.gameObject.SetActive(true);

            this.m_bAlreadyShowArrowTip = false;
            this.m_bIsInStatusPoCan = false;

            // The PlayForward, ResetToBeginning, PlayForward sequence restarts a tween from its
            // first frame even if it has already played. The same pattern is used throughout this
            // class.
            for (int i = 0; i < 4; i++)
            {
                m_tweenAlpha[i].PlayForward();
                m_tweenAlpha[i].ResetToBeginning();
                m_tweenAlpha[i].PlayForward();
            }

            // Disables every frame and background. Seats become visible again only through
            // RemovePlayer, or Start's initial ShowWeiZhi(i, true).
            for (int i = 0; i < 4; i++)
            {
                ShowWeiZhi(i, false);
            }
        }
        /// <summary>
        /// Only sets m_bIsInMatchRoom.
        /// </summary>
        public void MatchAdjust()
        {
            this.m_bIsInMatchRoom = true;
        }
        public void AdjustWeizhi()
        {
            var self = Teach_PlayerNode.m_instance;
            Vector3[] changepos = new Vector3[4];
            // Wheel positions sit 146 units from each frame toward the screen centre vertically. A
            // frame at y = -300 puts its wheel at -154, and one at y = 200 puts it at 54.
            for (int i = 0; i < 4; i++)
            {
                var pos = this.m_weizhi[i].gameObject.transform.localPosition;
                if (pos.y < 0)
                {
                    pos = pos + new Vector3(0f, 146f, 0f);
                }
                else
                {
                    pos = pos - new Vector3(0f, 146f, 0f);
                }
                changepos[i] = pos;
            }
            PlayZhangPan.Init(this.zhuangPan, this.zhuangPanSelf, changepos);
            // Re-caches frame positions, which may have moved since SetIPadPos.
            for (int i = 0; i < m_weizhi.Count; i++)
            {
                m_arrChangeGunPos[i] = this.m_weizhi[i].transform.localPosition;
            }

            // iPad UI适配
            if (self.m_iDisplayPos == 1 || self.m_iDisplayPos == 3)
            {
                Vector3 originPos = Vector3.zero;
                // 右边2位置上下文字排列相反
                originPos = this.jiuJiBtn.transform.localPosition;
                this.jiuJiBtn.transform.localPosition = new Vector3(233, originPos.y, originPos.z);
                originPos = this.operate_button_obj.transform.localPosition;
                this.operate_button_obj.transform.localPosition = new Vector3(208, originPos.y, originPos.z);
                originPos = this.shootAuto_spr.transform.localPosition;
                this.shootAuto_spr.transform.localPosition = new Vector3(208, originPos.y, originPos.z);
            }

            // Places the lock alert below the operate buttons at their final x.
            tm_AlertGun.transform.localPosition = new Vector3(operate_button_obj.transform.localPosition.x, -165, 0);

            // New players start with auto fire off and the arrow tip suppressed. Everyone else
            // gets the operate buttons opened at once.
            if (BY_GlobalData.g_bIsNewer)
            {
                this.m_bAlreadyShowArrowTip = true;
                StopAutoFire();
            }
            else
            {
                HandleClickGun();
            }
        }

        public void AddPlayer(int iPos)
        {
            var self = Teach_PlayerNode.m_instance;
            // The display seat always comes from the own node's m_iDisplayPos, whatever iPos is
            // passed.
            m_playerDisPos[iPos] = self.m_iDisplayPos;
            ShowWeiZhi(m_playerDisPos[iPos], false);
            // Must follow the mapping above, because SetLotteryStatus reads m_playerDisPos[iPos].
            SetLotteryStatus(iPos, false);
            m_chatSpr[m_playerDisPos[iPos]].gameObject.SetActive(false);
            m_gunScoreBgSpr[m_playerDisPos[iPos]].gameObject.SetActive(true);
            SetGunScore(m_playerDisPos[iPos], (int)self.m_iCurBetValue);
            // Only the local player gets the bet buttons and their side-specific layout.
            if (iPos == GDUtil.myPlay.m_iTableNumExtra)
            {
                add_btn.gameObject.SetActive(true);
                minus_btn.gameObject.SetActive(true);

                AdjustBtn(self.m_iDisplayPos);

                if (BY_GlobalData.g_bReceiveRelief)
                {
                    self.ChangeMinBet();

                }
            }
            else
            {
                // 不是自己的话，没停炮状态就不显示文字。没停火状态的话会在服务器广播时直接显示了
                if (self.m_iCurGlodNum == 0)
                {
                    ShowPoCan(self.m_iDisplayPos, false);
                }
            }
        }

        /// <summary>
        /// Left seats (0 and 2) put add and minus at x -139 and -253. Right seats put them at 266
        /// and 152. minus_btn copies add_btn's y, and z is always 20.
        /// </summary>
        private void AdjustBtn(int iDisPos)
        {
            if (iDisPos == 0 || iDisPos == 2)
            {
                add_btn.transform.localPosition = new Vector3(-139f, add_btn.transform.localPosition.y, 20f);
                minus_btn.transform.localPosition = new Vector3(-253f, add_btn.transform.localPosition.y, 20f);
            }
            else
            {
                add_btn.transform.localPosition = new Vector3(266f, add_btn.transform.localPosition.y, 20f);
                minus_btn.transform.localPosition = new Vector3(152f, add_btn.transform.localPosition.y, 20f);
            }
        }

        public void RemovePlayer(int iPos)
        {
            // ShowWeiZhi and HidePoCan both return without effect when the mapped seat is -1.
            ShowWeiZhi(m_playerDisPos[iPos], true);
            HidePoCan(m_playerDisPos[iPos]);
            if (m_playerDisPos[iPos] >= 0 && m_playerDisPos[iPos] < 4)
            {
                m_chatSpr[m_playerDisPos[iPos]].gameObject.SetActive(false);
                m_gunScoreBgSpr[m_playerDisPos[iPos]].gameObject.SetActive(false);
            }
            // Runs before the mapping is cleared, since SetLotteryStatus looks the seat up through
            // it.
            SetLotteryStatus(iPos, false);
            m_playerDisPos[iPos] = -1;
            add_btn.gameObject.SetActive(false);
            minus_btn.gameObject.SetActive(false);
        }

        // 游戏表现 转盘表现
        public void ShowZhuanPan(int iGoldVal, int iBetValue, Vector3 position, int iPos, int iGunBaseID, int iFishType = 1)
        {
            // Returns only when the reward is small (gold under 60) or the bet is not positive,
            // and the gun base ID is also above 0. Gold 50, bet 10 and gun base 0 still shows a
            // wheel.
            if (iGoldVal < 60 || iBetValue <= 0)
            {
                if (iGunBaseID > 0)
                {
                    return;
                }
            }
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            bool bSelf = (iPos == self.m_iTableNumExtra);
            // Any running wheel of the same owner kind (self or other) is scheduled for
            // destruction, so the new wheel replaces it.
            for (int i = 0; i < m_lisZhangPan.Count; i++)
            {
                if (m_lisZhangPan[i].bSelf() == bSelf)
                {
                    m_lisZhangPan[i].DelayDestroy();
                }
            }
            BY_GameTableItem item = GDUtil.tableItem as BY_GameTableItem;
            // The shown amount is gold times bet, for example 80 × 5 = 400. The seat always comes
            // from the own node's display position.
            m_lisZhangPan.Add(new PlayZhangPan(self.m_iDisplayPos, bSelf, iGoldVal * iBetValue, iGunBaseID, iFishType));
        }

        /// <summary>
        /// 提示新手炮激活
        /// </summary>
        public void ShowGunBaseTip()
        {
            // Invoke looks the method up by name, so the string must match GunBaseTip exactly.
            Invoke("GunBaseTip", 0.5f);
        }
        void GunBaseTip()
        {
            FishSceneOpenSpecialUI.OpenUI("147", null);
        }

        public void ShowPoCan()
        {
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            // Does nothing while the badge is already up or while the player still has gold.
            if (m_pochan[self.m_iDisplayPos].gameObject.activeSelf || self.m_iCurGlodNum > 0)
            {
                return;
            }
            ShowPoCan(self.m_iDisplayPos, true);
            jiuJiBtn.gameObject.SetActive(true);
            m_eff_gold.gameObject.SetActive(false);
            m_gold_tweenPos.enabled = false;
            m_glow_tweenAlpha.enabled = false;
            m_glow_tweenAlpha.gameObject.SetActive(false);

            // Loads the shake data asset and plays a camera shake.
            Teach_PropContain.m_shake.shakeData = AssetUtil.GetAsset(0, "Game/cameraShake/shake", true) as ShakeData;
            Teach_PropContain.m_shake.ImportShakeData();
            Teach_PropContain.m_shake.DoShake();
            // OnPoCan marks the bankrupt state one second later, unless the badge has been hidden
            // in the meantime.
            Invoke("OnPoCan", 1f);
        }

        /// <summary>
        /// iDisplayPos is not range-checked here and must be 0–3. A badge that is already visible
        /// is left as is, so its animation doesn't restart.
        /// </summary>
        public void ShowPoCan(int iDisplayPos, bool bIsShowAni)
        {
            if (m_pochan[iDisplayPos].gameObject.activeSelf)
            {
                return;
            }
            m_pochan[iDisplayPos].gameObject.SetActive(true);
            if (bIsShowAni)
            {
                m_pochanScale[iDisplayPos].PlayForward();
                m_pochanScale[iDisplayPos].ResetToBeginning();
                m_pochanScale[iDisplayPos].PlayForward();
            }
        }

        public void ShowJiujiGlowEff()
        {
            m_glow_tweenAlpha.gameObject.SetActive(true);
            m_glow_tweenAlpha.enabled = true;
            m_glow_tweenAlpha.PlayForward();
            m_glow_tweenAlpha.ResetToBeginning();
            m_glow_tweenAlpha.PlayForward();
            MusicManage.PlayMusicByNum("by_com_error", -1);
        }

        /// <summary>
        /// Out-of-range seats, including -1 from an empty mapping, are ignored.
        /// </summary>
        public void HidePoCan(int iDisplayPos)
        {
            if (iDisplayPos < 0 || iDisplayPos > 3)
            {
                return;
            }
            m_pochan[iDisplayPos].gameObject.SetActive(false);
        }

        private void OnPoCan()
        {
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            // Sets the flag only if the badge is still visible after the one-second delay.
            if (m_bIsInStatusPoCan || !m_pochan[self.m_iDisplayPos].gameObject.activeSelf)
            {
                return;
            }
            m_bIsInStatusPoCan = true;
        }

        public bool GetIsInPoCan()
        {
            return m_bIsInStatusPoCan;
        }

        public bool GetIsReadyGetRelief()
        {
            // Always false.
            return false;
        }

        public void GetRelief()
        {
            // Goes through OnClick, so it obeys the UI_NewPlayerTeach.AllowClick gate and closes
            // any open info panel.
            OnClick(jiuJiBtn.gameObject);
        }

        public void RestoreToUnlockBetValue()
        {
            OnClick(minus_btn.gameObject);
        }

        public void HidePoCan()
        {
            // The flag is cleared even when the badge is already hidden.
            this.m_bIsInStatusPoCan = false;
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            if (!m_pochan[self.m_iDisplayPos].gameObject.activeSelf)
            {
                return;
            }
            HidePoCan(self.m_iDisplayPos);
            jiuJiBtn.gameObject.SetActive(false);
            UI_BrokeAlert.HideUI_Obj();
        }

        /// <summary>
        /// Each call subtracts one second. At zero it shows the claim text, starts the gold effect,
        /// shows the broke alert and cancels any further scheduled calls.
        /// </summary>
        private void ReliefTimeCountdown()
        {
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            m_reliefTimeCountDown--;
            if (m_reliefTimeCountDown <= 0)
            {
                jiuJiLab.text = TextLib.GetText("alert_577");

                m_eff_gold.gameObject.SetActive(true);
                m_gold_tweenPos.enabled = true;

                UI_BrokeAlert.ShowUI_Obj(false);
                CancelInvoke("ReliefTimeCountdown");
                return;
            }
            // Splits the remaining seconds and zero-pads each part. 125 gives "02" and "05". Only
            // the seconds string is passed to the text.
            int iMin = m_reliefTimeCountDown / 60;
            int iSec = m_reliefTimeCountDown % 60;
            string szMin = (iMin < 10) ? "0" + iMin : iMin.ToString();
            string szSec = (iSec < 10) ? "0" + iSec : iSec.ToString();

            jiuJiLab.text = TextLib.GetText("alert_578", szSec);
            // If gold has come back meanwhile, the bankrupt display is cleared.
            if (self.m_iCurGlodNum > 0)
            {
                HidePoCan();
            }
        }

        protected override void OnClick(GameObject go)
        {
            
            Debug.Log("BY_PlaneInfoPanel OnClick() go="+go.name);
            // While the tutorial blocks input, every tap is ignored.
            if (!UI_NewPlayerTeach.AllowClick)
            {
                return;
            }
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            BY_GameGlobalParam param = GDUtil.globalParams as BY_GameGlobalParam;
            // Always true, so every tap that reaches the end closes the info panel. The seat-frame
            // branch returns earlier and skips that.
            bool bIsClickSelf = true;

            if (go == add_btn.gameObject)
            {                
                HandleChangeBet(true);
            }
            else if (go == minus_btn.gameObject)
            {                
                HandleChangeBet(false);
            }
            else if (go == changeGun_btn.gameObject)
            {
                BY_AlertPanel.m_instance.Display("暂时无法操作", null, null, true, null);
                HideOperateButton();
            }
            else if (go == chat_btn.gameObject)            
            {
                BY_AlertPanel.m_instance.Display("暂时无法操作", null, null, true, null);
                HideOperateButton();

            }
            else if (go == shootAuto_btn.gameObject)            
            {
                BY_AlertPanel.m_instance.Display("暂时无法操作", null, null, true, null);
                HideOperateButton();
            }
            else if (go == horn_btn.gameObject)
            {                
            }
            else
            {
                // Taps on other seats' frames do nothing. Only the own seat goes on to ClickSelf.
                for (int i = 0; i < 4; i++)
                {
                    if (go == m_weizhi[i].gameObject)
                    {
                        if (i == self.m_iDisplayPos)
                        {// 点击自己
                            ClickSelf();
                        }
                        return;
                    }
                }
            }

            if (bIsClickSelf)
            {
                CloseDetailSprite();
            }
        }

        /// <summary>
        /// While the lock icon shows, a tap on the own seat buys the unlock if m_iIntegral covers
        /// m_iNextBetRedGemValue, and otherwise shows alert_018. Without the lock, it toggles the
        /// operate buttons.
        /// </summary>
        private void ClickSelf()
        {
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            if (lock_spr.gameObject.activeSelf)
            {
                if (self.m_iIntegral >= (long)self.m_iNextBetRedGemValue)
                {
                    self.BuyUnlockBet();
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_018"), null, null, true, null);
                }
            }
            else
            {
                HandleClickGun();
            }
        }

        public void StopAutoFire()
        {
            shootAuto_spr.gameObject.SetActive(false);
            Teach_GunMediator.CreateInstance().m_bAutoFire = false;
        }

        /// <summary>
        /// Toggles the operate buttons. Opening requires the local player to be mapped by
        /// AddPlayer, since a -1 seat can't index the arrays. It is refused while that seat shows a
        /// chat bubble or the bankrupt badge, and it stops auto fire.
        /// </summary>
        public void HandleClickGun()
        {
            if (operate_button_obj.activeSelf)
            {
                HideOperateButton();
            }
            else
            {
                Teach_PlayerNode self = Teach_PlayerNode.m_instance;
                if (m_chatSpr[this.m_playerDisPos[self.m_iTableNumExtra]].gameObject.activeSelf || m_pochan[this.m_playerDisPos[self.m_iTableNumExtra]].gameObject.activeSelf)
                {
                    return;
                }
                StopAutoFire();
                operate_button_obj.SetActive(true);
                m_buttonShowTween.PlayForward();
                m_buttonShowTween.ResetToBeginning();
                m_buttonShowTween.PlayForward();

            }
        }

        public void JudgeCollider(int iPos, bool bDisplay)
        {
        }

        /// <summary>
        /// Closing the operate buttons is what triggers the one-time arrow tip.
        /// </summary>
        private void HideOperateButton()
        {
            if (!operate_button_obj.activeSelf)
            {
                return;
            }
            operate_button_obj.SetActive(false);
            ShowArrowTip();
        }

        public void ShowChargeGemPanel()
        {
            UI_PayWait.ShowRedGemCharge(new PokerCommon.Util.MessageCallBack((GDUtil.myPlay as BY_GamePlayerNode).ChangeSelfBetShow));
        }

        /// <summary>
        /// Cancels any pending scheduled close and fades out each visible info clone by playing its
        /// tween in reverse. HidePlayerInfo then runs by name when the tween finishes.
        /// </summary>
        public void CloseDetailSprite()
        {
            if (m_iCurDisPlayInfoPos == -1)
            {
                return;
            }
            CancelInvoke("CloseDetailSprite");
            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
            {
                if (PlayerInfoPanelArr[i].activeSelf)
                {
                    this.m_iCurDisPlayInfoPos = -1;
                    m_playerInfoAlphaArr[i].PlayReverse();
                    m_playerInfoAlphaArr[i].ResetToBeginning();
                    m_playerInfoAlphaArr[i].PlayReverse();
                    m_playerInfoAlphaArr[i].eventReceiver = this.gameObject;
                    m_playerInfoAlphaArr[i].callWhenFinished = "HidePlayerInfo";
                }
            }
        }

        public void HidePlayerInfo()
        {
            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
            {
                PlayerInfoPanelArr[i].SetActive(false);
            }
        }

        /// <summary>
        /// Shown once per Init. The arrow sits at (-193, -150 minus the iPad shift), with x moved
        /// to 203 on right seats, and hides itself after 5 s.
        /// </summary>
        private void ShowArrowTip()
        {
            if (this.m_bAlreadyShowArrowTip)
            {
                return;
            }
            this.m_bAlreadyShowArrowTip = true;
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            Vector3 pos = new Vector3(-193f, -150f - add_btn_move_dis_abs_Y, 0f);
            if (self.m_iDisplayPos == 1 || self.m_iDisplayPos == 3)
            {
                pos.x = 203f;
            }

            arrow_spr.transform.localPosition = pos;
            arrow_spr.SetActive(true);
            Invoke("HideArrowSpr", 5f);
        }

        private void HideArrowSpr()
        {
            // Cancels the pending timed hide so that a later one can't fire after a manual hide.
            CancelInvoke("HideArrowSpr");
            arrow_spr.gameObject.SetActive(false);
        }

        private void Update()
        {
            // Removing while iterating: i-- makes the next pass re-check the element that moved
            // into slot i.
            for (int i = 0; i < m_lisZhangPan.Count; i++)
            {
                m_lisZhangPan[i].Update();
                if (m_lisZhangPan[i].bEnd())
                {
                    m_lisZhangPan.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < 4; i++)
            {
                if (m_effSkill[i].gameObject.activeSelf && !m_effSkill[i].GetComponent<Animation>().isPlaying)
                {
                    m_effSkill[i].gameObject.SetActive(false);
                }
                if (!m_bIsInLottery[i] && !m_eff_lottery[i].GetComponent<Animation>().isPlaying)
                {
                    m_eff_lottery[i].SetActive(false);
                }
            }

            // Closes pop-ups when a tap lands outside them. While an info panel or the operate
            // buttons are open, holding the mouse button raycasts from the UI camera. Hits on seat
            // frames, operate buttons, the horn or an info sprite keep the pop-ups open. Any other
            // hit, no hit, or a missing camera closes them.
            bool bIsShowPlayInfoSpr = false;
            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
            {
                if (PlayerInfoPanelArr[i].activeSelf)
                {
                    bIsShowPlayInfoSpr = true;
                    break;
                }
            }
            if (bIsShowPlayInfoSpr || operate_button_obj.activeSelf)
            {
                if (Input.GetMouseButton(0))
                {
                    if (Teach_GameContain.Instance().m_uiCamera !=null)
                    {
                        RaycastHit hit;
                        Ray cameraRay = Teach_GameContain.Instance().m_uiCamera.ScreenPointToRay(Input.mousePosition);
                        if (Physics.Raycast(cameraRay, out hit))
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                if (hit.collider.gameObject == m_weizhi[i].gameObject)
                                {
                                    return;
                                }
                            }
                            if (hit.collider.gameObject == changeGun_btn.gameObject)
                            {
                                return;
                            }
                            if (hit.collider.gameObject == chat_btn.gameObject)
                            {
                                return;
                            }
                            if (hit.collider.gameObject == shootAuto_btn.gameObject)
                            {
                                return;
                            }
                            if (hit.collider.gameObject == horn_btn.gameObject)
                            {
                                return;
                            }
                            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
                            {
                                UISprite playerInfoSpr = PlayerInfoPanelArr[i].transform.FindChild("playerInfo_spr").GetComponent<UISprite>();
                                if (hit.collider.gameObject == playerInfoSpr.gameObject)
                                {
                                    return;
                                }
                            }
                        }// End Physics.Raycast(cameraRay, out hit)
                    }
                    CloseDetailSprite();
                    if (operate_button_obj.activeSelf)
                    {
                        HandleClickGun();
                    }
                }
            }
        }

        private void ChangeGun()
        {
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            // The skin panel opens only when none of the gun status keys 2, 4, 9 or 10 is present.
            if (self.m_dicLogicGunStatus.ContainsKey(2) ||
                self.m_dicLogicGunStatus.ContainsKey(4) ||
                self.m_dicLogicGunStatus.ContainsKey(9) ||
                self.m_dicLogicGunStatus.ContainsKey(10))
            {

            }
            else
            {
                UIManager.OpenUI(UI_Id.UIId_FishScene_EquipmentGunSkinPanel, true, 0f, 0f);
            }
        }

        private void HandleChangeBet(bool bIsAddBet)
        {
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            BY_GameGlobalParam param = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GameTableItem item = (GDUtil.tableItem as BY_GameTableItem);

            // Ticks divided by 10000 gives milliseconds. Presses less than 300 ms apart are
            // dropped.
            long curTime = System.DateTime.UtcNow.Ticks / 10000;
            if (curTime - self.m_lastChangeBetTime < 300)
            {
                return;
            }
            self.m_lastChangeBetTime = curTime;
            uint newBet = 0;
            if (bIsAddBet)
            {
                newBet = self.GetNextMultiplyPower((int)self.m_iCurBetValue);
            }
            else
            {
                newBet = self.GetBeforeMultiplyPower((int)self.m_iCurBetValue);
            }
            // Past the unlocked maximum: nothing happens while lock is in use. A bet already above
            // the maximum snaps back to the minimum. Otherwise the locked bet is requested, and
            // OnChangeBet then shows the lock. With max 100: from 100, add asks for 200; from 200,
            // it calls ChangeMinBet.
            if (self.m_iCurMaxBetValue < (int)newBet)
            {
                if (self.bUsingLock())
                {
                }
                else
                {
                    if (self.m_iCurBetValue > self.m_iCurMaxBetValue)
                    {   // 调回解锁的炮倍
                        self.ChangeMinBet();
                    }
                    else
                    {
                        self.ChangeBetReq(newBet);
                    }
                }
            }
            else
            {
                self.ChangeBetReq(newBet);
            }
        }

        /// <summary>
        /// Toggles the frame and background renderers. The depth bump ends at its original value.
        /// Showing a seat also hides its info clone.
        /// </summary>
        private void ShowWeiZhi(int iPos, bool bIsShow)
        {
            if (iPos < 0 || iPos > 4)
            {
                return;
            }
            m_weizhi[iPos].enabled = bIsShow;
            m_bg[iPos].enabled = bIsShow;
            m_weizhi[iPos].depth++;
            m_weizhi[iPos].depth--;
            if (bIsShow)
            {
                PlayerInfoPanelArr[iPos].SetActive(false);
            }
        }

        public void OnGetJiuJi(int iAddGoldNum, int iDisplayPos)
        {
            // Borrows a pooled prop entry to fly the relief gold from the relief button toward the
            // corner, then resets the bet to the minimum.
            PropGeneralInfo info = null;
            info = Teach_GameContain.Instance().GetIdlePropGeneral();
            info.iPos = GDUtil.myPlay.m_iTableNumExtra;
            info.position = jiuJiBtn.transform.localPosition;
            info.iPropId = 0;
            info.iPropNum = iAddGoldNum;
            info.iShotId = 500;
            info.iClickId = -1;
            info.m_bDisplayGoldNum = false;// 炮身周围的700金币不显示，在炮身上显示
            info.m_bFountain = false;
            info.iBetValue = 1;
            info.m_iExtraData = 3; // 显示在角落处
            Teach_GameContain.Instance().AddPropGeneralInfo(info);
            Teach_PlayerNode.m_instance.ChangeMinBet();
        }

        private void ShowSkillDes(int iSkillType, bool bIsShow)
        {

        }

        public void ShowSkillLab(int iSkillType, int iPos)
        {
            // iPos is a table position. The effect plays at that player's display seat, and Update
            // hides it once its animation ends.
            BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers[iPos] as BY_GamePlayerNode;
            if (player == null)
            {
                return;
            }
            string szName = string.Empty;
            switch (iSkillType)
            {
                case (int)AllEnum.ItemId.ItemId_RandBomb:
                    szName = "by_kb";//炸弹
                    break;
                case (int)AllEnum.ItemId.ItemId_RandHugeBomb:
                    szName = "by_kb2";//超级炸弹
                    break;
                case (int)AllEnum.ItemId.ItemId_Storm:
                case (int)AllEnum.ItemId.ItemId_Skill_Storm:
                    szName = "by_fs";//幻影风暴
                    break;
                case (int)AllEnum.ItemId.ItemId_Skill_Frenzy:
                    szName = "by_zh";//狂暴
                    break;
                // Item IDs without a banner return without showing anything.
                default:
                    return;
            }
            if (szName!= string.Empty)
            {
                int iDisPos = player.m_iDisplayPos;
                m_effSkill[iDisPos].gameObject.SetActive(true);
                GameTools.SetPicUISprite(m_effSkill[iDisPos], szName, false);
                m_effSkill[iDisPos].GetComponent<Animation>().Play();
            }
        }

        public void OnChangeBet()
        {
            Teach_PlayerNode self = Teach_PlayerNode.m_instance;
            BY_GameTableItem item = (GDUtil.tableItem as BY_GameTableItem);
            SetGunScore(self.m_iDisplayPos, (int)self.m_iCurBetValue);
            // 没锁的情况
            if (self.m_iCurBetValue <= self.m_iCurMaxBetValue)
            {
                lock_spr.gameObject.SetActive(false);
                return;
            }
            if (self.m_iDisplayPos == 0 || self.m_iDisplayPos == 2)
            {
                lock_spr.transform.localPosition = this.m_vLockSpr[0];

            }
            else
            {
                lock_spr.transform.localPosition = this.m_vLockSpr[1];
            }
            lock_spr.gameObject.SetActive(true);
        }
        /// <summary>
        /// Writes the bet text and nudges x by its first character: -6 for a leading '1' (100 gives
        /// -6), and -4 otherwise (50 gives -4).
        /// </summary>
        private void SetGunScore(int iDisPos, int iBet)
        {
            this.m_gunScoreLab[iDisPos].text = iBet.ToString();
            Vector3 posOff = m_gunScoreLab[iDisPos].transform.localPosition;
            if (m_gunScoreLab[iDisPos].text[0] == '1')
            {
                posOff.x = -6f;
            }
            else
            {
                posOff.x = -4f;
            }
            m_gunScoreLab[iDisPos].transform.localPosition = posOff;
        }

        /// <summary>
        /// cPos is a table position. The own seat, unmapped seats and calls that match the effect's
        /// current active state are ignored. Entering plays the birth animation, and leaving plays
        /// the exit animation with Update hiding the effect afterwards.
        /// </summary>
        public void SetLotteryStatus(int cPos, bool bIsInLottery)
        {
            int iDisPos = m_playerDisPos[cPos];
            // 自己一直在抽奖动画中
            if (Teach_PlayerNode.m_instance.m_iTableNumExtra == cPos || iDisPos < 0 || m_eff_lottery[iDisPos].activeSelf == bIsInLottery)
            {
                return;
            }
            // 不是在抽奖 当前是抽奖状态
            if (bIsInLottery)
            {
                m_eff_lottery[iDisPos].SetActive(true);
                m_eff_lottery[iDisPos].GetComponent<Animation>().Play("eff_choujiang_birth");
            }
            else
            {
                m_eff_lottery[iDisPos].GetComponent<Animation>().Play("eff_choujiang_exit");
            }
            m_bIsInLottery[iDisPos] = bIsInLottery;
        }

        public void ShowChat(int cPos, string szContent)
        {
            if (m_playerDisPos[cPos] < 0 || szContent == null)
            {
                return;
            }
            int iDisPos = m_playerDisPos[cPos];
            // A NUL found after the first character cuts the text right after it, keeping the NUL
            // itself: "hi\0xx" becomes "hi\0". A NUL at index 0 leaves the text untouched.
            int pos = szContent.IndexOf('\0');
            if (pos > 0)
            {
                szContent = szContent.Remove(szContent.IndexOf('\0') + 1);
            }
            m_chatLab[iDisPos].text = szContent;
            // The bubble is 40 units wider than the printed text.
            m_chatSpr[iDisPos].width = (int)m_chatLab[iDisPos].printedSize.x + 40;
            m_chatSpr[iDisPos].gameObject.SetActive(true);
            m_iChatShowTime[iDisPos] = 0;
        }

        /// <summary>
        /// 小喇叭CD时间初始化
        /// </summary>
        public void RestCDTime()
        {
            // The cooldown lasts 400 ticks at 0.05 s, which is 20 s. The earlier repeat is
            // cancelled first so that calls don't stack.
            m_iHornCD = 0;
            horn_mask_spr.gameObject.SetActive(true);
            horn_mask_spr.fillAmount = 1;
            horn_btn_collider.enabled = false;
            CancelInvoke("UpdateCD");
            InvokeRepeating("UpdateCD", 0.05f, 0.05f);
        }

        /// <summary>
        /// 小喇叭CD计时更新
        /// </summary>
        private void UpdateCD()
        {
            m_iHornCD++;
            if (m_iHornCD < 400)
            {
                // The mask shrinks linearly with the tick count. At 100 ticks the fill is 1 -
                // 100/400 = 0.75.
                horn_mask_spr.fillAmount = 1 - m_iHornCD / 400f;
            }
            else
            {
                horn_mask_spr.gameObject.SetActive(false);
                horn_btn_collider.enabled = true;
                CancelInvoke("UpdateCD");
            }
        }

        /// <summary>
        /// 自己的锁定状态提示 -- 是否显示枪柄弹窗（多锁定下打站炮门）
        /// </summary>
        public void AlertGun_AtLockFish()
        {
            // The alert shows when any entry of isWaitClickLockFishArr is true, and hides
            // otherwise.
            bool isShowAlert = false;
            if (player == null)
                player = Teach_PlayerNode.m_instance;

            if (player != null && player.isWaitClickLockFishArr != null)
            {
                for (int i = 0; i < player.isWaitClickLockFishArr.Length; i++)
                {
                    if (player.isWaitClickLockFishArr[i] == true)
                    {
                        isShowAlert = true;
                        break;
                    }
                }
            }

            if (tm_AlertGun != null)
            {
                tm_AlertGun.SetActive(isShowAlert);
            }
        }
        /// <summary>
        /// 暂停冷却不可点击使用（index_PropOpItem:0导弹，1电鳗，2跳跳炸弹，3球，4狂暴）
        /// </summary>
        public bool IsPausePropCdTime(int index_PropOpItem, Teach_PlayerNode playerNode = null)
        {
            if (player == null)
                player = Teach_PlayerNode.m_instance;

            // Always false for any node other than the own player.
            if (playerNode != null && playerNode != player)
                return false;

            // Counts the locked entries. The rules below block a prop only for exact combinations
            // of gun status key and lock count.
            int _lockedCount = 0;
            for (int i = 0; i < player.isWaitClickLockFishArr.Length; i++)
            {
                if (player.isWaitClickLockFishArr[i] == true)
                {
                    _lockedCount++;
                }
            }

            // Indexes 0 and 3 are blocked at key 2 with 2 locks, at key 4 with 3 locks, and at key
            // 6, 9 or 10 with 1 lock.
            if (index_PropOpItem == 0 || index_PropOpItem == 3)//导弹 球
            {
                if (player.m_dicLogicGunStatus.ContainsKey(2) && _lockedCount == 2)//电鳗
                {
                    return true;
                }

                if (player.m_dicLogicGunStatus.ContainsKey(4) && _lockedCount == 3)//幻影炸弹
                {
                    return true;
                }

                if (player.m_dicLogicGunStatus.ContainsKey(6) ||
                   player.m_dicLogicGunStatus.ContainsKey(9) ||
                   player.m_dicLogicGunStatus.ContainsKey(10))//锁定中，5枪及以上的打站炮门就停用
                {
                    if (_lockedCount == 1)
                    {
                        return true;
                    }
                }
            }
            else if (index_PropOpItem == 4)//狂暴//以下时屏蔽狂暴
            {
                if (player.m_dicLogicGunStatus.ContainsKey(2) && _lockedCount == 2)//电鳗时
                {
                    return true;
                }

                if (player.m_dicLogicGunStatus.ContainsKey(4) && _lockedCount == 3)//幻影炸弹时
                {
                    return true;
                }
            }

            return false;
        }

        // 大厅 把大厅中需要，同时从lib中获得的图片和文字放在该函数最后赋值
        private void LabReadMoreFormLib()
        {
            // Runs only when BY_BasePanel.isReadFromLib is set. The arrow's text sprite is looked
            // up under arrow_spr on first use.
            if (!BY_BasePanel.isReadFromLib)
            {
                return;
            }
            GameTools.SetPicUISprite(this.shootAuto_spr, "autofire", true);

            GameTools.SetPicUISprite(pochan_spr_0, "qp_fight_bankrupt");
            GameTools.SetPicUISprite(pochan_spr_1, "qp_fight_bankrupt");
            GameTools.SetPicUISprite(pochan_spr_2, "qp_fight_bankrupt");
            GameTools.SetPicUISprite(pochan_spr_3, "qp_fight_bankrupt");

            GameTools.SetPicUISprite(spr_hp_operate_libpic, "by_fight_function_change");
            GameTools.SetPicUISprite(spr_lt_operate_libpic, "by_fight_function_talk");
            GameTools.SetPicUISprite(spr_horn_operate_libpic, "by_fight_function_speak");
            GameTools.SetPicUISprite(spr_zdkp_operate_libpic, "by_fight_function_auto");


            lab_alertGun_libtext.text = TextLib.GetText("alert_412");

            GameTools.SetPicUISprite(choujiangzhong_zi_0_libpic, "dz_ui_26", true);
            GameTools.SetPicUISprite(choujiangzhong_zi_1_libpic, "dz_ui_26", true);
            GameTools.SetPicUISprite(choujiangzhong_zi_2_libpic, "dz_ui_26", true);
            GameTools.SetPicUISprite(choujiangzhong_zi_3_libpic, "dz_ui_26", true);

            if (arrow_spr_zi == null)
                arrow_spr_zi = arrow_spr.transform.FindChild("weizhi_myself/zi").GetComponent<UISprite>();
            PicLib.SetUISpriteByName(arrow_spr_zi, "weizhi_2");

        }
    }
}
