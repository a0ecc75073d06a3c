/*
 * Runs a timed rock-paper-scissors mini game panel built on NGUI widgets and tweens. ShowUI reads
 * the opening MourreGameMsg for the time, the tries and the base stake. OnClick passes the
 * player's pick to UI_MourreSender.SendFist. ChooseBtn takes a result message, reveals the
 * opponent's hand, counts up the pool and opens the win, tie or lose panel through delayed Invoke
 * calls. From a result panel the player either continues, which StateReturn rewinds for another
 * round, or gives up, which slides the frame out and shows the award panel; CloseGiveUp later
 * sends the give-up request and destroys the panel. A once-a-second countdown started in Awake
 * ends the game by itself.
 */
using UnityEngine;



using PokerCommon.Music;

using Sdk;

namespace Fishery
{
    /// <summary>
    /// The OnClick, ShowUI and DestroyUI overrides of BY_BasePanel drive the game. Awake fills many
    /// scene references by child path, so renaming a child in the prefab breaks the lookups.
    /// </summary>
    public class UI_Mourre : Happy_BuYu.UITool.BY_BasePanel
    {
        const string TAG = "UI_Mourre";
        /// <summary>
        /// 底框的初始图片名(准备显示的图片名)
        /// </summary>
        public UISprite spr_Random_mark;
        public UIButton btn_Close;

        public UILabel lab_Pond_residueDegree;
        public UIButton btn_Pond_1;
        public UIButton btn_Pond_2;
        public UIButton btn_Pond_3;
        public GameObject Pond_BackGround;
        public GameObject Pond_State_Lose;
        public GameObject Pond_State_Tie;
        public GameObject Pond_State_Win;
        public UIButton btn_Lose;
        public UIButton btn_Tie_OK;
        public UIButton btn_Tie_Cancel;
        public UIButton btn_Win_OK;
        public UIButton btn_Win_Cancel;
        public UILabel lab_TimeRemaining;
        public UILabel lab_Pond_num;
        /// <summary>
        /// Base stake taken from ShowUI. It is a different field from BaseMoney below, which
        /// differs only in letter case.
        /// </summary>
        public int baseMoney;   //输赢筹码（奖池显示）
        /// <summary>
        /// 倒计时
        /// </summary>
        public int countDownNum = 120;
        /// <summary>
        /// Tries left. It is set from leftTimes in ShowUI and lowered once for each handled result.
        /// The zero checks in the result panels use it to hide the continue buttons.
        /// </summary>
        public int count;
        /// <summary>
        /// Set when a result starts playing and cleared 3 s later in InvokeTransition. While it is
        /// true, OnClick ignores every button, including close and help.
        /// </summary>
        private bool isSending = false;
        public int addPoolMoney;//胜利后加入奖池的金额
        /// <summary>
        /// Alpha tweens on the three hand buttons, restarted for each result.
        /// </summary>
        private TweenAlpha btn_TweA_1;
        private TweenAlpha btn_TweA_3;
        private TweenAlpha btn_TweA_2;
        /// <summary>
        /// 顶部背景
        /// </summary>
        public GameObject spr_TopBg;
        /// <summary>
        /// 顶部背景UI组件
        /// </summary>
        public TweenPosition twPos;        
        public UIButton spr_Help_BG;
        /// <summary>
        /// 规则
        /// </summary>
        public Transform spr_Mark;
        public UIButton btn_Mark_Close;
        public UILabel lab_Mark;
        public int TotalMoney;//该局总金额
        /// <summary>
        /// Counts up toward TotalMoney - baseMoney in UpdateGoldNum. It keeps its value between
        /// rounds, so the next count starts where the last one stopped.
        /// </summary>
        public int BaseMoney;//用于文本变化值
        public bool isInvokeAddMoney=false;//用于检测开始增加数字
        public GameObject spr_Vs;
        public GameObject spr_Random_red;
        public UILabel lab_AdvanceAward;
        /// <summary>
        /// Number of wins so far; it picks the advance award multiplier in UpdateGoldNum.
        /// </summary>
        public int TempAdvanceNum = 0;
        public Transform AdvanceAward;
        public UILabel lab_Advance;
        public Transform eff_baodian;
        public UISprite spr_Random_Pond;//石头剪子布最终图片
        public UISprite spr_Pond_Choice;
        public UISprite spr_ChoicePond;
        public UISprite spr_DownBg;
        public UISprite spr_Pond_Kuang;

        /// <summary>
        /// Frames cycled by ChangeMarkSpriteName while waiting for a pick. ShowBu, ShowJD and
        /// ShowQT set the same three names directly.
        /// </summary>
        public string[] sprite_NameArr = {
                                            "by_game_cq_qt",
                                            "by_game_cq_jd",
                                            "by_game_cq_bs"
                                        };
        /// <summary>
        /// Index into sprite_NameArr; it wraps from 2 back to 0.
        /// </summary>
        public int spriteI = 0;
        public TweenAlpha TweA_collision;
        public UISprite spr_Lose_content;
        public UISprite spr_Tie_Title;
        public UISprite spr_Wing;
        private int alpha = 100;
        /// <summary>
        /// Object from the last accepted click. ChooseBtn matches it against the three hand
        /// buttons, and if it holds any other object, none of the hand branches run.
        /// </summary>
        private GameObject clickObj;
        /// <summary>
        /// These are static, so they outlive this panel. Each is set when the matching give-up
        /// button is pressed.
        /// </summary>
        static public bool clearingBtnWin = false;
        static public bool clearingBtnTie = false;
        static public bool clearingBtnLose = false;
        /// <summary>
        /// Percent driven by ChangeDiKuangShow and reset to 0 by StateReturn.
        /// </summary>
        public float fillAmountChange=0;
        /// <summary>
        /// Lets ReturnAndHelpTran position the close and help buttons once, until StateReturn
        /// clears it.
        /// </summary>
        public bool Coord_Control=false;
        ///<summary>猜拳最大次数</summary>
        public int fishery_guessMaxNum;  
        /// <summary>
        /// Set in Awake and cleared in DestroyUI, so it is non-null only while a panel instance is
        /// alive.
        /// </summary>
        public static UI_Mourre self = null;

        public override void Awake()
        {
            self = this;  
            base.Awake();
            // These lookups by child path replace whatever the Inspector assigned to these fields.
            spr_TopBg = transform.Find("spr_TopBg").gameObject;
            Pond_BackGround = transform.Find("Pond_BackGround").gameObject;
            Pond_State_Lose = transform.Find("Pond_State_Lose").gameObject;
            Pond_State_Tie = transform.Find("Pond_State_Tie").gameObject;
            Pond_State_Win = transform.Find("Pond_State_Win").gameObject; 
            spr_Mark = transform.Find("spr_Mark");
            btn_TweA_1 = btn_Pond_1.gameObject.GetComponent<TweenAlpha>();
            btn_TweA_2 = btn_Pond_2.gameObject.GetComponent<TweenAlpha>();
            btn_TweA_3 = btn_Pond_3.gameObject.GetComponent<TweenAlpha>();
            TweA_collision = transform.Find("collision").GetComponent<TweenAlpha>();
            twPos = spr_TopBg.GetComponent<TweenPosition>();
            spr_Vs = transform.Find("Pond_BackGround/vs/spr_Vs").gameObject;
            AdvanceAward = transform.Find("AdvanceAward");
            spr_Random_red = Pond_BackGround.transform.Find("spr_Random_red").gameObject;
            // This looks under spr_ChoicePond, which must already be assigned in the Inspector, as
            // must btn_Pond_1 to btn_Pond_3 above.
            eff_baodian = spr_ChoicePond.transform.Find("eff_baodian");
            // The countdown starts one second after Awake. Until ShowUI runs, it counts from the
            // default 120.
            InvokeRepeating("CountDown", 1, 1);
        }

        /// <summary>
        /// Handles one result message. It updates the pool target, then, if tries remain, locks the
        /// hand buttons and slides the two hand sprites to the centre. It schedules the reveal at
        /// 0.3 s, the result panel at 1.3 s and the unlock at 3 s.
        /// </summary>
        public void ChooseBtn(UI_MourreSender.MourreGameMsg obj)
        {
            int result = obj.gameResult;
            addPoolMoney = obj.addPoolMoney;
            // Example: baseMoney 1000 and poolMoney 4000 give TotalMoney 5000, so the label counts
            // from 1000+0 to 1000+4000.
            TotalMoney = obj.poolMoney + baseMoney;            
            // Starts 2 s later and ticks every 0.01 s. This call, the sound and isInvokeAddMoney
            // all run before the tries check, so they happen even when the early return below is
            // taken.
            InvokeRepeating("UpdateGoldNum", 2f, 0.01f);
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Special_Match);
            MusicManage.PlayMusicByNum("minigame_golddrop", MusicManage.AudioSourceType.Type_Special_Match);
            isInvokeAddMoney = true;
            if (count <= 0)
            {
                // With no tries left, only an inside message is sent: no animation runs and count
                // is not lowered.
                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", (TextLib.GetText("alert_632")));
                return;
            }
            isSending = true;

            TweenPosition lastPosition = spr_Random_red.GetComponent<TweenPosition>();
            TweenPosition choicePosition = spr_ChoicePond.GetComponent<TweenPosition>();

            // Copies the sprite of the clicked button's hand child into the player's result slot.
            if (clickObj == btn_Pond_1.gameObject)
            {
                spr_Pond_Choice.spriteName = clickObj.transform.Find("spr_Pond_rock").GetComponent<UISprite>().spriteName;
            }
            else if (clickObj == btn_Pond_2.gameObject)
            {
                spr_Pond_Choice.spriteName = clickObj.transform.Find("spr_Pond_scissors").GetComponent<UISprite>().spriteName;
            }
            else if (clickObj == btn_Pond_3.gameObject)
            {
                spr_Pond_Choice.spriteName = clickObj.transform.Find("spr_Pond_paper").GetComponent<UISprite>().spriteName;
            }
            // StateWin_Active and StateTie_Active hide this effect again.
            eff_baodian.gameObject.SetActive(true);
            spr_Pond_Choice.MakePixelPerfect();
            btn_TweA_1.enabled=true;
            btn_TweA_1.ResetToBeginning();
            btn_TweA_2.enabled = true;
            btn_TweA_2.ResetToBeginning();
            btn_TweA_3.enabled = true;
            btn_TweA_3.ResetToBeginning();
            // Stops the frame's idle Animator for a one-shot alpha fade; StateReturn turns the
            // Animator back on.
            spr_Pond_Kuang.GetComponent<Animator>().enabled = false;
            spr_Pond_Kuang.GetComponent<TweenAlpha>().ResetToBeginning();
            spr_Pond_Kuang.GetComponent<TweenAlpha>().enabled = true;
            // Both sprites start 224 units to either side of x = 0 and meet at the centre after a
            // 1 s delay. RedAndChoiceTwePos plays the reverse move.
            lastPosition.from = new Vector3(-224, 57, 0);
            lastPosition.to = new Vector3(0, 57, 0);
            lastPosition.ResetToBeginning();
            lastPosition.delay = 1;
            lastPosition.PlayForward();


            choicePosition.from = new Vector3(224, 57, 0);
            choicePosition.to = new Vector3(0, 57, 0);
            choicePosition.delay = 1;
            choicePosition.ResetToBeginning();
            choicePosition.PlayForward();
            btn_Pond_1.enabled = false;
            btn_Pond_2.enabled = false;
            btn_Pond_3.enabled = false;
            // Both land at 3 s. The buttons turn white and are re-enabled, the choice sprite
            // resets and isSending clears.
            Invoke("ChangeColor", 3f);
            Invoke("InvokeTransition", 3f);
            count--;
            // Uses NGUI colour markup. For example, count 2 with a maximum of 5 gives
            // "[FF00CC]2[-]/5", which shows a coloured 2 followed by /5.
            lab_Pond_residueDegree.text = "[FF00CC]" + count + "[-]/" + fishery_guessMaxNum;
            // The opponent's hand is chosen from the pick and the result. Each result branch uses
            // the same three Show methods in a rotated order, so changing one mapping means
            // checking the other two.
            if (result == 2)    //胜利
            {
                if (clickObj == btn_Pond_1.gameObject)
                {
                    Invoke("ShowJD", 0.3f);
                }
                else if (clickObj == btn_Pond_2.gameObject)
                {
                    Invoke("ShowBu", 0.3f);
                }
                else if (clickObj == btn_Pond_3.gameObject)
                {
                    Invoke("ShowQT", 0.3f);
                }
                // Counted here so that UpdateGoldNum, which starts 2 s later, already uses the new
                // value.
                TempAdvanceNum++;
                Invoke("StateWin_Active", 1.3f);
            }
            else if (result == 1)   //失败
            {
                if (clickObj == btn_Pond_1.gameObject)
                {
                    Invoke("ShowBu", 0.3f);
                }
                else if (clickObj == btn_Pond_2.gameObject)
                {
                    Invoke("ShowQT", 0.3f);
                }
                else if (clickObj == btn_Pond_3.gameObject)
                {
                    Invoke("ShowJD", 0.3f);
                }
                Invoke("StateLose_Active", 1.3f);
            }
            else if (result == 0)   //平局
            {
                if (clickObj == btn_Pond_1.gameObject)
                {
                    Invoke("ShowQT", 0.3f);
                }
                else if (clickObj == btn_Pond_2.gameObject)
                {
                    Invoke("ShowJD", 0.3f);
                }
                else if (clickObj == btn_Pond_3.gameObject)
                {
                    Invoke("ShowBu", 0.3f);
                }
                // On the last try the tie panel must offer only giving up. StateTie_Active also
                // moves the cancel button to the centre.
                if (count == 0)
                {
                    btn_Tie_OK.gameObject.SetActive(false);
                    btn_Tie_OK.GetComponent<Animation>().enabled = false;
                }
                Invoke("StateTie_Active", 1.3f);
            }
        }
        /// <summary>
        /// ShowBu, ShowJD and ShowQT differ only in the sprite name. Each first stops the waiting
        /// cycle, or the next ChangeMarkSpriteName tick would overwrite the revealed hand. It then
        /// sets the name on both sprites and replays the scale pop.
        /// </summary>
        private void ShowBu()
        {
            CancelInvoke("ChangeMarkSpriteName");
            spr_Random_mark.spriteName = "by_game_cq_bs";
            spr_Random_Pond.spriteName = "by_game_cq_bs";
            spr_Random_mark.MakePixelPerfect();
            spr_Random_Pond.MakePixelPerfect();
            spr_Random_Pond.GetComponent<TweenScale>().ResetToBeginning();
            spr_Random_Pond.GetComponent<TweenScale>().PlayForward();
        }
        private void ShowJD()
        {
            CancelInvoke("ChangeMarkSpriteName");
            spr_Random_mark.spriteName = "by_game_cq_jd";
            spr_Random_Pond.spriteName = "by_game_cq_jd";
            spr_Random_mark.MakePixelPerfect();
            spr_Random_Pond.MakePixelPerfect();
            spr_Random_Pond.GetComponent<TweenScale>().ResetToBeginning();
            spr_Random_Pond.GetComponent<TweenScale>().PlayForward();
        }
        private void ShowQT()
        {
            CancelInvoke("ChangeMarkSpriteName");
            spr_Random_mark.spriteName = "by_game_cq_qt";
            spr_Random_Pond.spriteName = "by_game_cq_qt";
            spr_Random_mark.MakePixelPerfect();
            spr_Random_Pond.MakePixelPerfect();
            spr_Random_Pond.GetComponent<TweenScale>().ResetToBeginning();
            spr_Random_Pond.GetComponent<TweenScale>().PlayForward();
        }

        /// <summary>
        /// Dispatches every button on the panel. The hand buttons only send the pick; the animation
        /// waits for ChooseBtn.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            // This return covers every button while a result plays, not only the hands.
            if (isSending) return;
            clickObj = go;
            if (go == btn_Pond_1.gameObject)
            {
                MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
                MusicManage.PlayMusicByNum("minigame_btn", MusicManage.AudioSourceType.Type_Sound);
                // Buttons 1, 2 and 3 send 1, 2 and 3. Their children spr_Pond_rock,
                // spr_Pond_scissors and spr_Pond_paper hold the matching art.
                UI_MourreSender.SendFist(1);
            }
            else if (go == btn_Pond_2.gameObject)
            {
                MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
                MusicManage.PlayMusicByNum("minigame_btn", MusicManage.AudioSourceType.Type_Sound);
                UI_MourreSender.SendFist(2);
            }
            else if (go == btn_Pond_3.gameObject)
            {
                MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
                MusicManage.PlayMusicByNum("minigame_btn", MusicManage.AudioSourceType.Type_Sound);
                UI_MourreSender.SendFist(3);
            }
            else if (go == btn_Lose.gameObject)
            {
                // Each give-up path slides the frame out, hides its buttons, opens the award panel
                // after 0.5 s and sets a static clearing flag.
                SettleBtnGiveUp();
                btn_Lose.gameObject.SetActive(false);
                spr_Lose_content.GetComponent<TweenScale>().ResetToBeginning();
                spr_Lose_content.GetComponent<TweenScale>().PlayForward();
                Invoke("FlauntAndGiveUp", 0.5f);
                clearingBtnLose = true;
            }
            else if (go == btn_Tie_OK.gameObject)
            {
                // Continuing rewinds the board for another round; with no tries left, the panel is
                // destroyed instead.
                StateReturn();
                Pond_State_Tie.SetActive(false);
                if (count == 0)
                {
                    spr_Tie_Title.GetComponent<TweenScale>().ResetToBeginning();
                    spr_Tie_Title.GetComponent<TweenScale>().PlayForward();
                    Happy_BuYu.GlobalVO.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Fishery_Mourre);
                }
            }
            else if (go == btn_Tie_Cancel.gameObject)
            {
                
                SettleBtnGiveUp();

                spr_Tie_Title.GetComponent<TweenScale>().ResetToBeginning();
                spr_Tie_Title.GetComponent<TweenScale>().PlayForward();


                btn_Tie_Cancel.gameObject.SetActive(false);
                btn_Tie_OK.gameObject.SetActive(false);
                Invoke("FlauntAndGiveUp", 0.5f);
                clearingBtnTie = true;
            }
            else if (go == btn_Win_OK.gameObject)
            {
                StateReturn();
                Pond_State_Win.SetActive(false);
                if (count == 0)
                {
                    Happy_BuYu.GlobalVO.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Fishery_Mourre);
                }
            }
            else if (go == btn_Win_Cancel.gameObject)
            {
                SettleBtnGiveUp();

                btn_Win_Cancel.gameObject.SetActive(false);
                btn_Win_OK.gameObject.SetActive(false);
                spr_Wing.GetComponent<TweenScale>().ResetToBeginning();
                spr_Wing.GetComponent<TweenScale>().PlayForward();

                // Only the win give-up path stops the special-match channel here, which also cuts
                // the gold-drop sound if it is still playing.
                MusicManage.StopMusic(MusicManage.AudioSourceType.Type_Special_Match);
                clearingBtnWin = true;
                Invoke("FlauntAndGiveUp", 0.5f);
            }
            else if (go == btn_Close.gameObject)
            {
                // FlauntAndGiveUp is passed as the alert's callback instead of being called
                // directly.
                BY_AlertPanel.m_instance.Display(TextLib.GetText("minigame_exit"), null,new MessageCallBack(FlauntAndGiveUp),true, null, 10, null, true, BY_AlertPanel.ShowType.type_Common);
            }
            else if (go == spr_Help_BG.gameObject)//显示帮助
            {
                lab_Mark.text = TextLib.GetText("minigame1_rule");
                Animation ani = spr_Mark.gameObject.GetComponent<Animation>();
                ani.Play("BY_UI_chuxian");
                spr_Mark.gameObject.SetActive(true);
            }
            else if (go == btn_Mark_Close.gameObject)
            {
                Animation ani = spr_Mark.gameObject.GetComponent<Animation>();
                ani.Play("BY_UI_xiaoshi");
                // The delay lets the 0.5 s hide animation play before the object is deactivated.
                Invoke("CloseMarkSpr",0.5f);
            }
        }
        public void CloseMarkSpr()
        {
            spr_Mark.gameObject.SetActive(false);
        }
        /// <summary>
        /// Hides the panel rather than destroying it and opens the award panel with one entry {0,
        /// TotalMoney}. The panel is destroyed later by CloseGiveUp or the countdown.
        /// </summary>
        public void FlauntAndGiveUp()
        {
            HideUI();
            Happy_BuYu.Lobby.UI_ShowAwardUI04.ExParam m_param;
            m_param = new Happy_BuYu.Lobby.UI_ShowAwardUI04.ExParam();
            // With TotalMoney 5000 the award list is [[0, 5000]].
            m_param.list_Award = new int[][] { new int[] { 0, TotalMoney } };
            m_param.fromType = Happy_BuYu.Lobby.UI_ShowAwardUI04.FromType.FromType_FisheryMourre;
            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_ShowAwardUI04, m_param, 0f, 0f);
        }
        
        /// <summary>
        /// The three clearing methods behave the same: each waits 0.5 s and then calls CloseGiveUp.
        /// </summary>
        public void ClearingBtn()
        {
            Invoke("CloseGiveUp", 0.5f);
        }
        public void ClearingBtnTie()
        {
            Invoke("CloseGiveUp", 0.5f);
        }
        public void ClearingBtnLose()
        {
            // The static flag that leads here outlives its round, so a later round still running can
            // be settled here too: it gives up (SendApplyGiveUp acts only in a round) as the others do.
            Invoke("CloseGiveUp", 0.5f);
        }
        /// <summary>
        /// Fades the collision layer while sliding the top background up from y 284 to 480 and the
        /// bottom one down from -284 to -480.
        /// </summary>
        public void SettleBtnGiveUp()
        {
            TweA_collision.ResetToBeginning();
            TweA_collision.PlayForward();

            twPos.ResetToBeginning();
            // Only y is written, so x and z keep the values already on the tween.
            twPos.from.y=284;
            twPos.to.y=480;
            twPos.PlayForward();

            TweenPosition tw_DownBg = spr_DownBg.GetComponent<TweenPosition>();
            tw_DownBg.ResetToBeginning();
            tw_DownBg.from.y = -284;
            tw_DownBg.to.y = -480;
            tw_DownBg.PlayForward();
        }
        /// <summary>
        /// Snaps both hand sprites to the centre, then after 0.2 s slides them 224 units out to
        /// opposite sides. This is the reverse of the move in ChooseBtn.
        /// </summary>
        public void RedAndChoiceTwePos()
        {
            spr_Random_red.transform.localPosition = Tools.GetVector3(0, 57, 0);
            spr_ChoicePond.transform.localPosition = Tools.GetVector3(0, 57, 0);
            Vector3 from=new Vector3(0,57,0);
            Vector3 to = new Vector3(-224, 57, 0);
            TweenPosition TwePos_1 = spr_Random_red.GetComponent<TweenPosition>();
            TwePos_1.from = from;
            TwePos_1.to = to;
            TwePos_1.delay = 0.2f;
            TwePos_1.PlayForward();

            from = new Vector3(0, 57, 0);
            to = new Vector3(224, 57, 0);
            TweenPosition TwePos_2 = spr_ChoicePond.GetComponent<TweenPosition>();
            TwePos_2.from = from;
            TwePos_2.to = to;
            TwePos_2.delay = 0.2f;
            TwePos_2.PlayForward();
        }
        /// <summary>
        /// The destroy runs after the give-up request. DestroyUI then checks
        /// UI_MourreSender.isGiveUp before calling AddAward.
        /// </summary>
        public void CloseGiveUp()
        {
            UI_MourreSender.SendApplyGiveUp();
            Happy_BuYu.GlobalVO.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Fishery_Mourre);
        }

        private void CountDown()
        {
            // Decrements before displaying, so a start of 120 shows 119s on the first tick.
            countDownNum--;
            lab_TimeRemaining.text=countDownNum+"s";
            if (countDownNum == 0)
            {
                // CancelInvoke with no name stops every pending call on this panel, including the
                // gold count and the sprite cycle, before both panels are destroyed.
                CancelInvoke();
                UI_MourreSender.SendApplyGiveUp();
                Happy_BuYu.GlobalVO.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Fishery_Mourre);
                Happy_BuYu.GlobalVO.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_ShowAwardUI04);
            }
        }

        /// <summary>
        /// Puts the neutral sprite back in the player's slot and reopens clicks; it runs 3 s after
        /// ChooseBtn.
        /// </summary>
        private void InvokeTransition()
        {
            spr_Pond_Choice.spriteName = "by_game_cq_wh22";
            spr_Pond_Choice.MakePixelPerfect();
            isSending = false;
        }
        private void StateLose_Active()
        {
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
            MusicManage.PlayMusicByNum("minigame_lose", MusicManage.AudioSourceType.Type_Sound);
            AdvanceAward.gameObject.SetActive(false);
            Animator ani = Pond_State_Lose.transform.Find("spr_Lose_content").GetComponent<Animator>();
            ani.gameObject.SetActive(true);
            // The board is hidden while a result panel shows; StateReturn shows it again.
            Pond_BackGround.SetActive(false);
            Pond_State_Lose.SetActive(true);
        }

        private void StateTie_Active()
        {
            eff_baodian.gameObject.SetActive(false);
            AdvanceAward.gameObject.SetActive(false);
            Animator ani = Pond_State_Tie.transform.Find("spr_Tie_Title").GetComponent<Animator>();
            ani.gameObject.SetActive(true);
            Pond_BackGround.SetActive(false);
            Pond_State_Tie.SetActive(true);
            // Uses <= 0, matching the check in ChooseBtn. When cancel is the only choice, it moves
            // to the middle of the panel.
            if (count <= 0)
            {
                btn_Tie_OK.gameObject.SetActive(false);
                btn_Tie_Cancel.transform.localPosition = new Vector3(0, -100, 0);
            }
        }

        /// <summary>
        /// Undoes the button lock from ChooseBtn; setting white clears any tint left on the
        /// sprites.
        /// </summary>
        private void ChangeColor()
        {
            btn_Pond_1.gameObject.GetComponent<UISprite>().color = Color.white;
            btn_Pond_2.gameObject.GetComponent<UISprite>().color = Color.white;
            btn_Pond_3.gameObject.GetComponent<UISprite>().color = Color.white;
            btn_Pond_1.enabled = true;
            btn_Pond_2.enabled = true;
            btn_Pond_3.enabled = true;
        }
        /// <summary>
        /// Rewinds the board after Win OK or Tie OK. It resets and disables both tweens, puts the
        /// sprites back at their side positions and runs the frame Animator again. It restarts the
        /// waiting cycle after 1 s and repositions the close and help buttons.
        /// </summary>
        public void StateReturn()
        {
            fillAmountChange = 0;
            spr_Random_red.GetComponent<TweenPosition>().ResetToBeginning();
            spr_Random_red.GetComponent<TweenPosition>().enabled = false;
            spr_ChoicePond.GetComponent<TweenPosition>().ResetToBeginning();
            spr_ChoicePond.GetComponent<TweenPosition>().enabled = false;
            spr_Pond_Kuang.GetComponent<Animator>().enabled = true;
            spr_Random_red.transform.localPosition = Tools.GetVector3(-224, 57, 0);
            spr_ChoicePond.transform.localPosition = Tools.GetVector3(224, 57, 0);
            Invoke("TransferInvoke", 1f);
            // Cleared first so the ReturnAndHelpTran call below positions the buttons again.
            Coord_Control=false;
            ReturnAndHelpTran();
            spr_Vs.GetComponent<Delay>().enabled = false;
            Pond_BackGround.SetActive(true);
            AdvanceAward.gameObject.SetActive(true);
        }

        private void StateWin_Active()
        {
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
            MusicManage.PlayMusicByNum("minigame_win", MusicManage.AudioSourceType.Type_Sound);
            eff_baodian.gameObject.SetActive(false);
            AdvanceAward.gameObject.SetActive(false);
            Animator ani = Pond_State_Win.transform.Find("spr_Wing").GetComponent<Animator>();
            ani.gameObject.SetActive(true);
            Pond_BackGround.SetActive(false);
            Pond_State_Win.SetActive(true);
            // On the last try the OK button is hidden and moved far off to y 3000, leaving only
            // the centred cancel button.
            if (count == 0)
            {
                AdvanceAward.gameObject.SetActive(false);
                btn_Win_OK.gameObject.SetActive(false);
                btn_Win_OK.transform.localPosition = Sdk.Tools.GetVector3(0, 3000, 0);
                btn_Win_Cancel.transform.localPosition = new Vector3(0, -100, 0);
            }    
        }

        /// <summary>
        /// Each tick adds 1/200 of the gain, at least 1, and clamps at the gain. Example: a gain of
        /// 4000 adds 20 per tick and stops after 200 ticks. A gain of 150 adds 1 per tick, because
        /// 150/200 is 0 in integer division.
        /// </summary>
        private void UpdateGoldNum()
        {
            if (isInvokeAddMoney == true)
            {
                BaseMoney += Mathf.Max(1, (TotalMoney-baseMoney) / 200);
                if (BaseMoney >= TotalMoney - baseMoney)
                {                    
                    BaseMoney = TotalMoney - baseMoney;
                    isInvokeAddMoney = false;
                    CancelInvoke("UpdateGoldNum");
                    MusicManage.StopMusic(MusicManage.AudioSourceType.Type_Special_Match);
                }
                
                // Shows the base stake, then the counted gain.
                lab_Pond_num.text=baseMoney+"+"+BaseMoney;
                if (TempAdvanceNum < 3)
                {
                    // The advance award is baseMoney × (1 + 0.5 × 2^wins). With baseMoney 1000, 0
                    // wins give 1500, 1 win gives 2000 and 2 wins give 3000. From 3 wins on, the
                    // label keeps its last value.
                    lab_AdvanceAward.text = (baseMoney * (1 + 0.5 * Mathf.Pow(2, TempAdvanceNum))).ToString();
                }
            }
        }
        /// <summary>
        /// Shows the frame at spriteI, then advances the index, so repeated calls cycle 0, 1, 2, 0.
        /// </summary>
        public void ChangeMarkSpriteName()
        {
            spr_Random_Pond.spriteName = sprite_NameArr[spriteI];
            spriteI++;
            if (spriteI > 2) { spriteI = 0; }
            spr_Random_Pond.MakePixelPerfect();
        }
        /// <summary>
        /// Starts the waiting cycle after a 1 s delay, stepping every 0.15 s until a Show method
        /// cancels it.
        /// </summary>
        public void TransferInvoke()
        {
            InvokeRepeating("ChangeMarkSpriteName", 1f, 0.15f);
        }
        /// <summary>
        /// The fill is set before adding 2, so calls show 0, 0.02, and so on up to 0.98. The repeat
        /// is cancelled on the call that reaches 100.
        /// </summary>
        public void ChangeDiKuangShow()
        {
            spr_Pond_Kuang.fillAmount= fillAmountChange/100;
            fillAmountChange += 2f;
            if (fillAmountChange >= 100)
            {
                CancelInvoke("ChangeDiKuangShow");
            }
        }
        public void ReturnAndHelpTran()
        {
            if (!Coord_Control)
            {
                GameTools.SetRightCloseBtnPos(this.transform, btn_Close, 0);
                GameTools.SetRightCloseBtnPos(this.transform, spr_Help_BG, 1);
                Coord_Control = true;
            }
        }

        /// <summary>
        /// objEx must be a MourreGameMsg, or the cast throws. Example: leftTimes 5 sets both count
        /// and fishery_guessMaxNum to 5.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            UI_MourreSender.MourreGameMsg msg = (UI_MourreSender.MourreGameMsg)objEx;
            countDownNum = msg.leftSecond;
            fishery_guessMaxNum=count = msg.leftTimes;

            baseMoney = msg.baseMoney;
            lab_Pond_num.text = msg.baseMoney + "+" + "0";
            // The opening advance value is 1.5 × baseMoney, the same as UpdateGoldNum's formula
            // with zero wins.
            lab_AdvanceAward.text = (baseMoney*1.5).ToString();
            lab_Advance.text = TextLib.GetText("alert_795");
            TotalMoney = baseMoney;
            PlayMusic();
            Invoke("TransferInvoke", 1f);
            RedAndChoiceTwePos();
            ReturnAndHelpTran();
        }
        /// <summary>
        /// Clears self and, unless the sender reports a give-up, calls UI_MourreSender.AddAward. It
        /// then switches back to the normal background music that PlayMusic stopped.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
            if (!UI_MourreSender.isGiveUp)
            {
                UI_MourreSender.AddAward();
            }
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_BgMusic);
            MusicManage.StopMusic(MusicManage.AudioSourceType.Type_BgMusic2);
        }

        /// <summary>
        /// Switches background channels for the mini game; DestroyUI reverses the switch.
        /// </summary>
        private void PlayMusic()
        {
            MusicManage.StopMusic(MusicManage.AudioSourceType.Type_BgMusic);
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_BgMusic2);
            MusicManage.PlayMusicByNum("minigame", MusicManage.AudioSourceType.Type_BgMusic2);

        }
    }
}
