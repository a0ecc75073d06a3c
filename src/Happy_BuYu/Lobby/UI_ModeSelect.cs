/*
 * Runs the lobby's mode selection panel: four mode buttons, an animated dragon on the first, a
 * speed match countdown or in-progress marker on the second, and an energy badge on the third.
 * LoadUI creates the panel once and hides it. Awake wires the buttons, lock sprites, panel depths
 * and animation lengths, and ShowUI resets per-show state. Update polls server time every frame
 * and, only when its state changes, starts or stops a timed idle/attack loop. Clicks go through
 * Logic_ClickModeBtn, which records the mode in index_ModeSelected so BackToModeSelect can undo
 * that mode's screens.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYu.Miner;
using Sdk;


namespace Happy_BuYu.Lobby
{
    public class UI_ModeSelect : BY_BasePanel
    {
        /// <summary>
        /// Four aliases share 0, meaning no mode. Values 1 to 4 are the buttons in order, and
        /// Logic_ClickModeBtn subtracts 1 to index modeLockState, so Index_Aquarium (4) reads
        /// modeLockState[3].
        /// </summary>
        public enum ModeIndex
        {
            Index_No = 0,
            Index_None = 0,
            Index_NoSelected = 0,
            None = 0,
            Index_Common = 1,
            Index_Match = 2,
            Index_CopyMap = 3,
            Index_Aquarium = 4
        }

        private const string TAG = "UI_ModeSelect ";
        private const string pfbName = "UI_ModeSelect";

        //字符串常量
        public static string[] modeNameArr = new string[5]{
            "模式选择",
            "经典模式",
            "快速赛",
            "抓抓乐",
            "水族箱",
        };

        /// <summary>
        /// Singleton set in Awake and cleared in DestroyUI. LoadUI and the static methods read it,
        /// so the static methods need the panel to exist.
        /// </summary>
        public static UI_ModeSelect self;

        public UIButton btn_Mode1;
        public UIButton btn_Mode2;
        public UIButton btn_Mode3;
        public UIButton btn_Mode4;
        /// <summary>
        /// Filled in Awake in button order, so entry i lines up with modeLockState[i].
        /// </summary>
        private UIButton[] btnArr_Mode;
        public UISprite spr_hot;
        private TweenScale spr_hot_tw_scale;
        //===============
        //前置解锁等级限制
        public bool[] modeLockState = new bool[4]{
            false,//Mode1
            false,//Mode2
            false,//Mode3
            false,//Mode4
        };

        //===============
        //赛季，限时赛
        //本地计算距离开始比赛时间
        public UISprite spr_Matching;
        public UISprite spr_StartMatchTime;
        public UILabel lab_StartMatch;
        //龙动画
        public UIPanel panel_dragon;
        public UIPanel spr_kuang;
        //龙动画
        private Animation anim_dragon;
        private AnimationState anim_dragon_state;
        private AnimationState anim_dragon_atk_state;
        private GameObject eff_fire;
        /// <summary>
        /// Wait before the attack plays: three idle clip lengths, computed in Awake.
        /// </summary>
        private float eff_lobby_dragon_animTime = 0;
        /// <summary>
        /// Wait before returning to idle: one attack clip length.
        /// </summary>
        private float eff_lobby_dragon_atk_animTime = 0;

        //开失赛动画
        private UIPanel spr_kss;
        private UIPanel spr_kss_front;

        /// <summary>
        /// Set to 0 on every show. Update then moves it to 1 while no speed match is running and to
        /// 2 while one is, and compares it with the previous frame to act only on changes.
        /// </summary>
        private int mode_doing_index;

        /// <summary>
        /// Static, so it survives the panel being hidden. Logic_ClickModeBtn sets it, and
        /// BackToModeSelect reads it and then resets it to Index_No.
        /// </summary>
        public static ModeIndex index_ModeSelected = ModeIndex.Index_No;

        //库表字段
        public UISprite spr_font_1;
        public UISprite spr_font_2;
        public UISprite spr_font_3;
        public UISprite spr_font_4;

        //快速赛动画
        private Animation spr_kss_anim;

        public GameObject tf_finger;
        public static int finger_state = 0;//0:初始/1:引导步骤1完成/2待点击

        /// <summary>
        /// Creates the panel at most once; a call while self is set does nothing. self is
        /// dereferenced right after OpenUI, so this depends on the prefab's Awake having already
        /// assigned self. The panel then stays hidden until ShowUI.
        /// </summary>
        public static void LoadUI()
        {
            if (null != self)
            {
                return;
            }

            GlobalVO.UIManager.OpenUI(
                "-201",
                "UIPrefab/ModeSelect/UI_ModeSelect",
                "Happy_BuYu.Lobby.UI_ModeSelect",
                "UI_Root/Camera_UI_Bg/CenterAnchor",
                "UI_Bg",
                null, 0f, 0f, 1f);

            self.gameObject.SetActive(false);
        }

        public override void Awake()
        {
            self = this;
            base.Awake();

            // btnArr_Mode must be filled before SetModeLockState, which walks it.
            btnArr_Mode = new UIButton[4];
            btnArr_Mode[0] = btn_Mode1;
            btnArr_Mode[1] = btn_Mode2;
            btnArr_Mode[2] = btn_Mode3;
            btnArr_Mode[3] = btn_Mode4;

            SetModeLockState();

            //龙动画
            panel_dragon = this.transform.FindChild("btn_Mode1/panel_dragon").GetComponent<UIPanel>();
            spr_kuang = this.transform.FindChild("btn_Mode1/spr_kuang").GetComponent<UIPanel>();
            // The dragon draws one step above this panel and its frame two steps above, so the
            // frame covers the dragon. The speed match panels below use the same +1/+2 layering.
            panel_dragon.depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
            spr_kuang.depth = this.gameObject.GetComponent<UIPanel>().depth + 2;
            //开失赛动画
            spr_kss = this.transform.FindChild("btn_Mode2/spr_kss").GetComponent<UIPanel>();
            spr_kss.depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
            spr_kss_front = this.transform.FindChild("btn_Mode2/spr_kss_front").GetComponent<UIPanel>();
            spr_kss_front.depth = this.gameObject.GetComponent<UIPanel>().depth + 2;
            //===
            if (null != UI_Lb_Bottom.self && UI_Lb_Bottom.self.GetComponent<UIPanel>().depth <= spr_kuang.depth)
            {
                // The bottom bar is raised just above the frame if it would draw under it. For
                // example, a panel depth of 10 puts the frame at 12 and the bottom bar at 13.
                UI_Lb_Bottom.self.GetComponent<UIPanel>().depth = spr_kuang.depth + 1;
            }
            //龙动画
            anim_dragon = panel_dragon.GetComponent<Animation>();
            anim_dragon_state = anim_dragon["idle"];
            anim_dragon_atk_state = anim_dragon["attack"];
            // Idle is held for three of its own lengths before attacking, so an idle clip of 2
            // seconds gives a 6 second wait.
            eff_lobby_dragon_animTime = anim_dragon_state.length * 3;
            eff_lobby_dragon_atk_animTime = anim_dragon_atk_state.length;

            spr_hot_tw_scale = spr_hot.GetComponent<TweenScale>();

            spr_kss_anim = btn_Mode2.transform.FindChild("spr_kss").GetComponent<Animation>();
            // Stays off until Update sees a match running, which switches it on and sets it to
            // Loop.
            spr_kss_anim.enabled = false;
            spr_kss_anim.wrapMode = WrapMode.Once;

            tf_finger = btn_Mode4.transform.FindChild("tf_finger").gameObject;
            // The guide finger on the fourth button starts hidden, and BackToModeSelect may show
            // it.
            tf_finger.SetActive(false);

            finger_state = 0;

            tweenScale_tili = spr_tili.GetComponent<TweenScale>();
        }
        public override void HideUI()
        {
            base.HideUI();

            // Both pending callbacks are cancelled so the idle/attack loop stops while hidden. It
            // restarts only when Update next sees a state change.
            CancelInvoke("Play_dragonAnim_atk");
            CancelInvoke("Play_dragonAnim");
        }
        public override void DestroyUI()
        {
            base.DestroyUI();

            // Clearing self lets LoadUI create a new panel later.
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            // The fire effect is looked up again on each show and hidden, so it appears only
            // during an attack.
            eff_fire = panel_dragon.transform.FindChild("eff_dragon_attack").gameObject;
            eff_fire.SetActive(false);

            // Resets mode_doing_index to 0, a value Update never sets. The next frame's comparison
            // therefore always differs and restarts the dragon or speed match state.
            SetGameObjectEnable();

            UI_ShowEnterAquariumUI.OpenUIFrom_Other();

            // Allows one new energy recovery request after each show.
            isSendRecoverEnergy = false;

            LabReadMoreFormLib();

            if (
                UI_LbBg.self != null &&
                UI_LbBg.self.sun_glow_panel != null)
            {
                // Places the lobby background's glow panel one step above the dragon panel.
                UI_LbBg.self.sun_glow_panel.depth = panel_dragon.depth + 1;
            }
        }

        public void SetGameObjectEnable()
        {
            mode_doing_index = 0;

            spr_hot_tw_scale.enabled = false;
            // The dragon animation stays off until Update enables it in state 1.
            anim_dragon.enabled = false;

            this.gameObject.SetActive(true);

            isSendRecoverEnergy = false;
        }

        /// <summary>
        /// Idle half of a self-scheduling loop: rewinds and plays idle, then schedules the attack
        /// after eff_lobby_dragon_animTime. Cancelling first keeps at most one attack call pending.
        /// </summary>
        private void Play_dragonAnim()
        {
            eff_fire.SetActive(false);

            anim_dragon_state.time = 0;
            anim_dragon.Play("idle");

            this.CancelInvoke("Play_dragonAnim_atk");
            this.Invoke("Play_dragonAnim_atk", eff_lobby_dragon_animTime);
        }
        private void Play_dragonAnim_atk()
        {
            anim_dragon_atk_state.time = 0;
            anim_dragon.Play("attack");

            eff_fire.SetActive(false);
            // Toggled off and then on, so the effect object is re-enabled even when it was already
            // active and starts again on each attack.
            eff_fire.SetActive(true);

            this.CancelInvoke("Play_dragonAnim");
            // Schedules the return to idle after one attack length, which closes the loop with
            // Play_dragonAnim.
            this.Invoke("Play_dragonAnim", eff_lobby_dragon_atk_animTime);
        }

        /// <summary>
        /// Runs every frame: picks the speed match state, refreshes the energy badge, then acts on
        /// any change of mode_doing_index. If lab_StartMatch is null, the state keeps its previous
        /// value.
        /// </summary>
        void Update()
        {
            //============================================
            int mode_doing_index_last = mode_doing_index;
            //比赛时间
            if (lab_StartMatch != null)
            {
                //是否即将进入快速赛
                if (BY_SpeedMatchProfile.IsSpeedMatchTime(0))
                {
                    // A match is running, so the countdown is cleared and the looping in-progress
                    // animation is shown.
                    lab_StartMatch.text = string.Empty;
                    spr_StartMatchTime.gameObject.SetActive(false);
                    spr_Matching.gameObject.SetActive(true);
                    spr_kss_anim.enabled = true;
                    spr_kss_anim.wrapMode = WrapMode.Loop;
                    mode_doing_index = 2;//开龙模式未开放 开失赛开启动画
                }
                else
                {
                    string sText = string.Empty;
                    TimeIntervalAttri pTimeIntervalAttri = BY_SpeedMatchProfile.m_lisSpeedMatchTime[0];
                    if (pTimeIntervalAttri != null)
                    {
                        // Start of today from server time. The start and end arrays hold offsets
                        // from it, and the 86400000 added below is one day in milliseconds, so all
                        // times here are in milliseconds.
                        long nStartDate = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
                        long nTimeNow = BY_GlobalData.GetServerTime();
                        // Finds the first start later than now and shows the time left until it.
                        // With starts at 10:00 and 20:00 and the time now 15:00, this gives 5
                        // hours.
                        for (int i = 0; i < pTimeIntervalAttri.szStartTimeArr.Length; i++)
                        {
                            long nTime_begin = nStartDate + pTimeIntervalAttri.szStartTimeArr[i];
                            long nTime_end = nStartDate + pTimeIntervalAttri.szEndTimeArr[i];
                            if (nTimeNow < nTime_begin)
                            {
                                sText = Tools.getTimeStr4(nTime_begin - nTimeNow);
                                break;
                            }
                        }
                        // Every start today has passed, so the countdown targets tomorrow's first
                        // start. At 22:00 with a first start of 10:00, that is 12 hours.
                        if (string.IsNullOrEmpty(sText))
                        {
                            long nTime_next = nStartDate + pTimeIntervalAttri.szStartTimeArr[0] + 86400000L;
                            sText = Tools.getTimeStr4(nTime_next - nTimeNow);
                        }
                    }

                    lab_StartMatch.text = sText;
                    spr_StartMatchTime.gameObject.SetActive(true);
                    spr_Matching.gameObject.SetActive(false);
                    spr_kss_anim.wrapMode = WrapMode.Once;
                    mode_doing_index = 1;//开龙模式
                }

            }

            // While the double event is open, the third button shows its marker and the energy
            // logic is skipped.
            if (BY_MinerDoubleData.GetMinerDoubleIsOpen())
            {
                spr_Matching_3.gameObject.SetActive(true);
                spr_tili.gameObject.SetActive(false);
            }
            else
            {
                //体力Cd
                long deffrent = BY_GoldenMinerData.m_MinerEnergyStartTime + BY_GoldenMinerData.m_MinerEnergyRecoverTime - BY_GlobalData.GetServerTime();
                // Full energy needs no recovery. Otherwise, once the cooldown (start plus recovery
                // time minus now) reaches zero, one recovery request is sent, and
                // isSendRecoverEnergy blocks repeats on later frames until the next show.
                if (BY_GoldenMinerData.m_MinerEnergy >= BY_GoldenMinerData.m_MinerMaxEnergyLimit)
                {

                }
                else if (deffrent <= 0 && !isSendRecoverEnergy)
                {
                    isSendRecoverEnergy = true;
                    BY_MinerNetSender.SendMinerRecoverEnergy();
                }

                spr_Matching_3.gameObject.SetActive(false);
                // The energy badge appears only when tiliTime is unset or already past and energy
                // is at least 6.
                if (GameRedPointAndReSendAct.tiliTime == 0 || BY_GlobalData.GetServerTime() >= GameRedPointAndReSendAct.tiliTime)
                {
                    if (BY_GoldenMinerData.m_MinerEnergy >= 6)
                    {
                        spr_tili.gameObject.SetActive(true);
                    }
                    else
                    {
                        spr_tili.gameObject.SetActive(false);
                    }
                }
                else
                {
                    spr_tili.gameObject.SetActive(false);
                }
            }

            // Acts only on frames where the state changed, so the Invoke loop is started once
            // rather than every frame.
            if (mode_doing_index_last != mode_doing_index)
            {
                //开龙模式
                if (this.mode_doing_index == 1)
                {
                    anim_dragon.wrapMode = WrapMode.Loop;
                    anim_dragon.enabled = true;
                    this.Play_dragonAnim();
                }
                //龙未开放 开快速赛
                else if (this.mode_doing_index == 2)
                {
                    // State 2 stops the loop by cancelling both pending calls, and makes the
                    // dragon and the hot tween play once.
                    anim_dragon.wrapMode = WrapMode.Once;
                    spr_hot_tw_scale.style = UITweener.Style.Once;
                    CancelInvoke("Play_dragonAnim");
                    CancelInvoke("Play_dragonAnim_atk");
                }
            }

            //============================================
        }

        /// <summary>
        /// Ignores every click while UIManager reports an open in progress or has
        /// isAllowClickOpenUI set.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            //之前点击按钮后 是否有等待打开的UI
            if (CPrint.isPrint)
                Debug.Log(TAG + "OnClick() go = " + go.name + ",isOpenIng=" + GlobalVO.UIManager.isOpenIng + ",isAllowClickOpenUI=" + GlobalVO.UIManager.isAllowClickOpenUI);

            if (GlobalVO.UIManager.isOpenIng
                || GlobalVO.UIManager.isAllowClickOpenUI)
            {
                return;
            }

            if (go == btn_Mode1.gameObject)
            {
                // The first button returns if FunctionControl reports its function closed, or if
                // CheckAndSendGetRoomListInfoReq(2) returns true. Otherwise it resets
                // sendGetSceneData_from to 0 before entering.
                if (!FunctionControl.GetFunctionIsOpen("203", true))
                {
                    return;
                }

                if (BY_LbChooseScenePanel.CheckAndSendGetRoomListInfoReq(2))
                {
                    return;
                }

                BY_LbChooseScenePanel.sendGetSceneData_from = 0;
                OnClickBtnToSecondLobby();
            }
            else if (go == btn_Mode2.gameObject)
            {
                // The other buttons do nothing while sendGetSceneData_from is above 0.
                if (BY_LbChooseScenePanel.sendGetSceneData_from > 0)
                {
                    return ;
                }
                Logic_ClickModeBtn(ModeIndex.Index_Match);
                tf_finger.SetActive(false);
            }
            else if (go == btn_Mode3.gameObject)
            {
                if (BY_LbChooseScenePanel.sendGetSceneData_from > 0)
                {
                    return ;
                }
                Logic_ClickModeBtn(ModeIndex.Index_CopyMap);
                tf_finger.SetActive(false);
            }
            else if (go == btn_Mode4.gameObject)
            {
                // The fourth button has its own function gate before that check.
                if(!FunctionControl.GetFunctionIsOpen("238", true))
                {
                    return;
                }
                if (BY_LbChooseScenePanel.sendGetSceneData_from > 0)
                {
                    return;
                }
                Logic_ClickModeBtn(ModeIndex.Index_Aquarium);
                tf_finger.SetActive(false);
            }
        }

        /// <summary>
        /// Public entry to the first mode; logs a game node, enters the mode and hides the guide
        /// finger.
        /// </summary>
        public void OnClickBtnToSecondLobby()
        {
            Happy_BuYus.Util.BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 131, "UI_ModeSelect 点经典模式");
            Logic_ClickModeBtn(ModeIndex.Index_Common);
            tf_finger.SetActive(false);
        }

        /// <summary>
        /// from defaults to 1, and only then does the Match branch open its mode screen; other
        /// values just hide the lobby UI. Values at or below Index_No return at once, and a locked
        /// mode shows a message and leaves index_ModeSelected unchanged.
        /// </summary>
        public void Logic_ClickModeBtn(ModeIndex modeIndex, int from = 1)
        {
            if (CPrint.isPrint)
                Debug.LogError(TAG + "BackToModeSelect-modeIndex=" + modeIndex + ",from=" + from);

            if (modeIndex <= ModeIndex.Index_No)
            {
                return;
            }
            int tempIndex = (int)modeIndex - 1;
            if (modeLockState[tempIndex])
            {
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
                return;
            }
            // Recorded before branching so BackToModeSelect knows which mode's screens to close.
            index_ModeSelected = modeIndex;
            if (modeIndex == ModeIndex.Index_No)
            {

            }
            else if (modeIndex == ModeIndex.Index_Common)
            {
                HideLobbyBaseUI();
                BY_LbIslandPanel.ResetParameter();
                InsideMsgUtil.SendInsideMsg("msg101", null);

                GlobalVO.UIManager.HideUI("-105");

                UI_FastMatchSignUp.ShowEnterFastMatchSign();
            }
            else if (modeIndex == ModeIndex.Index_Match)
            {
                HideLobbyBaseUI();
                if (from == 1)
                {
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_AthleticsModeSelect, (object)null, 0f, 0f);
                    UI_LbBg.self.ShowUI(null);
                    UI_FastMatchSignUp.HideEnterFastMatchSign();
                }
            }
            else if (modeIndex == ModeIndex.Index_CopyMap)
            {
                // The third mode waits behind the loading screen, and EnterToCopyMap runs when it
                // calls back.
                UI_Loading.Init(EnterToCopyMap, null, true);
            }
            else if (modeIndex == ModeIndex.Index_Aquarium)
            {
                // The aquarium opens its game directly, without calling HideLobbyBaseUI.
                AQ_GameMain.OpenAQ_Game(null);
            }
        }

        /// <summary>
        /// Works through the static self, so it hides the singleton panel. It also shows the top
        /// bar's back button, which BackToModeSelect hides again.
        /// </summary>
        public void HideLobbyBaseUI()
        {
            UI_ModeSelect.self.HideUI();
            GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_RunningPackLlight);
            GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_Lb_RankingPanel);
            GlobalVO.UIManager.HideUI("-205");
            UI_Lb_Top.self.btn_Back.gameObject.SetActive(true);
        }

        private void EnterToCopyMap(object value)
        {
            // isGetInfo is set before the info request is sent.
            UI_MinerModeSelect.isGetInfo = true;
            HideLobbyBaseUI();
            BY_MinerNetSender.SendGetMinerInfo();
        }


        /**
         * 点击返回选择模式按钮
         */
        public static void BackToModeSelect()
        {
            if (CPrint.isPrint)
                Debug.LogError(TAG + "BackToModeSelect-index_ModeSelected=" + index_ModeSelected);

            // Restores the common lobby screens first, then undoes only what the recorded mode
            // opened. It ends by resetting the record, so a second call skips the per-mode step.
            // Needs self, UI_LbBg.self and UI_Lb_Top.self to exist.
            GlobalVO.UIManager.BackSelectUISceneHideUI();

            UI_ModeSelect.self.ShowUI(null);

            if (!BY_GlobalData.IsIosAuditVer())
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_RankingPanel, (object)null, 0f, 0f);
            UI_LbBg.self.ShowUI(null);

            UI_Lb_Top.self.btn_Back.gameObject.SetActive(false);
            GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_RunningPackLlight, (object)null, 0f, 0f);
            if (null != UI_Lb_Right.self)
                UI_Lb_Right.self.ShowUI(null);

            if (null != BY_LbIslandPanel.instance)
            {
                BY_LbIslandPanel.instance.SetVisible(false);
            }

            if (index_ModeSelected == ModeIndex.Index_Common || index_ModeSelected == ModeIndex.Index_Match)
            {
                // The guide moves from 1 to 2 only once. The finger on the fourth button shows
                // only if that mode is not locked.
                if (finger_state == 1)
                {
                    finger_state = 2;
                    if (!self.modeLockState[3])
                    {
                        self.tf_finger.SetActive(true);
                    }
                }

                // Returning from the match mode hides the sign-up panel and shows its entry again.
                if (index_ModeSelected == ModeIndex.Index_Match)
                {
                    GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_Lb_FastMatchSignUp);
                    UI_FastMatchSignUp.ShowEnterFastMatchSign();
                }
            }
            else if (index_ModeSelected == ModeIndex.Index_CopyMap)
            {
                // Returning from the third mode restores the bottom bar's lobby root and the
                // bottom and right anchors, and hides the miner mode screen.
                UI_Lb_Top.self.btn_Back.gameObject.SetActive(false);
                UI_Lb_Bottom.self.ShowUI(null);
                UI_Lb_Bottom.self.root_LB.gameObject.SetActive(true);
                UI_Lb_Bottom.self.root_AO.gameObject.SetActive(false);
                MyRoot.self.anchor_Bottom_UI_Bg.gameObject.SetActive(true);
                MyRoot.self.anchor_Right_UI_Bg.gameObject.SetActive(true);
                GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_MinerModeSelect);
            }
            else if (index_ModeSelected == ModeIndex.Index_Aquarium)
            {
                UI_GameFriendBeInvite.Agree();
                AQ_GameMain.closeAQ_Game();
            }

            index_ModeSelected = ModeIndex.Index_No;
        }

        /// <summary>
        /// Applies modeLockState to each button once. A locked button is disabled, with spr_lock
        /// passed to ButtonIsDisable, and the lock sprite's visibility follows the flag.
        /// </summary>
        private void SetModeLockState()
        {
            UIButton curBtn;
            Transform trans_lock;
            bool tempState;
            for (int i = 0; i < btnArr_Mode.Length; i++)
            {
                curBtn = btnArr_Mode[i];
                trans_lock = curBtn.transform.FindChild("spr_lock");
                if (null == trans_lock)
                {
                    // The first button's lock sprite sits inside its dragon panel, so a second
                    // path is tried. A button with neither path gets no lock sprite toggle.
                    trans_lock = curBtn.transform.FindChild("panel_dragon/spr_lock");
                }
                tempState = modeLockState[i];
                if (tempState)
                {
                    GameTools.ButtonIsDisable(curBtn, true, new string[1] { "spr_lock" });
                }
                if (null != trans_lock)
                {
                    trans_lock.gameObject.SetActive(tempState);
                }
            }
        }

        //==========
        public bool isSendRecoverEnergy = false;

        public UILabel lab_fishchat;
        public UISprite spr_fishchat;

        /// <summary>
        /// Does nothing until the panel exists. A type of 1 picks one message and any other
        /// positive type another. Zero or below shows the pokedex message if
        /// CheckIsHaveShow_AQ_ShopPokedexAlert returns true, and otherwise hides the bubble.
        /// </summary>
        public static void SetAQ_FishState(int type)
        {
            if (self == null)
            {
                return;
            }
            if (type > 0)
            {
                self.spr_fishchat.gameObject.SetActive(true);
                if (type == 1)
                {
                    self.lab_fishchat.text = TextLib.GetText("alert_691");
                }
                else
                {
                    self.lab_fishchat.text = TextLib.GetText("alert_692");
                }
            }
            else if (CheckIsHaveShow_AQ_ShopPokedexAlert())
            {
                self.spr_fishchat.gameObject.SetActive(true);
                self.lab_fishchat.text = TextLib.GetText("alert_799");
            }
            else
            {
                self.spr_fishchat.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Returns true at most once. On the first call where any pokedex entry's held count of
        /// item cardList[0] reaches cardList[1], it sets the global flag and returns true; later
        /// calls return false. For example, an entry needing 5 with 5 held returns true. Casts the
        /// local player to BY_LbPlayerNode.
        /// </summary>
        public static bool CheckIsHaveShow_AQ_ShopPokedexAlert()
        {
            if (!BY_GlobalData.isHaveShow_AQ_ShopPokedexAlert)
            {
                BY_LbPlayerNode myPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
                AQ_ShopCof cof;
                int count;
                for (int i = 0; i < AQ_ShopData.shopPokedexList.Count; i++)
                {
                    cof = AQ_ShopData.shopPokedexList[i];
                    count = myPlayerNode.GetPropCount(cof.cardList[0]);
                    if (count >= cof.cardList[1])
                    {
                        BY_GlobalData.isHaveShow_AQ_ShopPokedexAlert = true;
                        return true;
                    }
                }
            }
            return false;
        }

        public UISprite spr_Matching_3;

        public UISprite spr_tili;
        public UILabel lab_tili;
        public TweenScale tweenScale_tili;

        /// <summary>
        /// Swaps the four title sprites only when isReadFromLib is set; otherwise the prefab's
        /// sprites stay.
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
                return;

            ////模式
            GameTools.SetPicUISprite(spr_font_1, "by_lobby_mode_title_jdms", true);
            GameTools.SetPicUISprite(spr_font_2, "by_lobby_mode_title_kss", true);
            GameTools.SetPicUISprite(spr_font_3, "by_lobby_mode_title_yzcc", true);
            GameTools.SetPicUISprite(spr_font_4, "by_lobby_mode_title_szx", true);

        }
    }
}
