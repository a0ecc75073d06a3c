/*
 * Runs the treasure-chest mini-game panel. Awake finds its child objects, starts the mini-game
 * music and clones six chests into a grid. It then starts the bubble hints and a countdown that
 * ticks once per second. ShowUI reads the stake, seconds left and allowed opens from the message
 * the sender passes to OpenUI. A chest click sends the choice through UI_SeekTreasureSender and
 * blocks all clicks with isSending until ReturnServerResult shows an award or a bomb; the sender
 * reaches that method through the static self. The panel closes through its close, lose or win
 * buttons or when the countdown ends, and DestroyUI credits the award unless the game was given
 * up.
 */
using PokerCommon.Music;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Sdk;
using Happy_BuYu.Game;
using Happy_BuYu.UITool;
using Happy_BuYu.Data;
using PokerCommon.Util;
using Happy_BuYu;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Utilities;
using UnityEngine;

/* 钓鱼游戏————寻宝游戏 */

namespace Fishery
{
    public class UI_SeekTreasure : BY_BasePanel
    {
        const string TAG = "UI_SeekTreasure ";
        public UILabel Open_lab;
        public UIButton btn_Close;
        /// <summary>
        /// Opens left: ShowUI sets it from leftTimes, and OnClick lowers it on every chest click
        /// before checking it. Zero after a win result brings up the win screen.
        /// </summary>
        public int btn_BaoXiang_count;
        public Transform BaoXiang_Group;
        public Transform btn_Treasure;
        public Transform btn_Treasure_Clone;
        public UILabel lab_TimeRemaining;
        /// <summary>
        /// Seconds left: ShowUI sets it from the message's leftSecond, and CountDown lowers it by
        /// one each second.
        /// </summary>
        public int timeRemain;
        public int MaxOpenBoxNum;
        /// <summary>
        /// The stake from the start message. ReturnServerResult adds poolMoney to it to get
        /// TotalMoney, and the pond label always shows it before the "+".
        /// </summary>
        public int baseMoney;
        public UILabel lab_Pond_Num;
        /// <summary>
        /// One bubble entry per cloned chest, in clone order, so index i belongs to btn_Treasure_i.
        /// </summary>
        private List<QiPao> listQP = new List<QiPao>();
        /// <summary>
        /// Bubbles now on screen, oldest first. CloseSprQiPao removes from the front, and
        /// RandomOpenQiPao skips any entry found here.
        /// </summary>
        private List<QiPao> listQP2 = new List<QiPao>();
        public GameObject Pond_Lose;
        public UIButton btn_seekTre_Lose;
        public Transform spr_seekTopBg;
        public TweenPosition twPosP;
        /// <summary>
        /// True from the moment a chest choice is sent until its result is shown
        /// (isPlayFinishedAward, or the bomb branch). While it is true, OnClick ignores every
        /// click, including close and help.
        /// </summary>
        bool isSending = false;
        public UISprite spr_Bomb;
        public Transform BackGround;
        public UISprite spr_Title_bg_g;
        public UIButton btn_Help_BG;
        public Transform spr_Seek_Mark;
        public UIButton btn_MarkSeekTre_Close;
        public UILabel lab_Seek_Mark;
        /// <summary>
        /// The stake plus the latest poolMoney. FlauntAndGiveUp and FinishedWin show it as the
        /// payout. It is separate from the sender's static TotalMoney, which AddAward credits.
        /// </summary>
        public int TotalMoney;
        public bool isInvokeAddMoney;
        public int BaseMoney;
        public bool isPlayTwePosFin;
        public UISprite spr_seekDownBg;
        public Transform Pond_State_Win;
        public UIButton btn_Win_OK;
        public UIButton btn_Win_Cancel;
        /// <summary>
        /// These flags are static, so they outlive the panel. Only the win-cancel and lose buttons
        /// set them.
        /// </summary>
        public static bool clearingBtnWin;
        public static bool clearingBtnTie;
        public static bool clearingBtnLose;
        public TweenAlpha TweA_collision;
        public UISprite spr_Lose_content;
        public UISprite lab_Bottom;
        public UISprite spr_Wing;
        /// <summary>
        /// Values copied in by ParseConfig. RandomOpenQiPao waits Random_Text_Time seconds between
        /// bubbles and compares against Random_Text_Rate. It picks text ids from
        /// Random_Text_Interval[0] up to, but not including, [1], and hides each bubble after
        /// Show_Time seconds.
        /// </summary>
        public static int Random_Text_Time;
        public static int Random_Text_Rate;
        public static int[] Random_Text_Interval;
        public static int Show_Time;
        /// <summary>
        /// The chest clicked last, stored after its choice was sent. ReturnServerResult and
        /// isPlayFinishedAward work on this object.
        /// </summary>
        private GameObject gObj;
        #region 初始赋值
        /// <summary>
        /// Set in Awake and cleared in DestroyUI. The sender routes act 5 results through it, and
        /// QiPao.FindQiPao reads the current clone through it.
        /// </summary>
        public static UI_SeekTreasure self = null;
        public override void Awake()
        {
            // This must come before CloneTreasure, because QiPao.FindQiPao reads
            // self.btn_Treasure_Clone.
            self = this;
            base.Awake();
            BackGround = transform.Find("BackGround");
            BaoXiang_Group = BackGround.Find("BaoXiang_Group");
            btn_Treasure = BaoXiang_Group.Find("btn_Treasure");
            Pond_Lose = transform.Find("Pond_Lose").gameObject;
            spr_seekTopBg = transform.Find("spr_seekTopBg");
            spr_Seek_Mark = transform.Find("spr_Seek_Mark");
            Pond_State_Win = transform.Find("Pond_State_Win");
            twPosP = spr_seekTopBg.gameObject.GetComponent<TweenPosition>();
            TweA_collision = transform.Find("collision").GetComponent<TweenAlpha>();
            PlayMusic();
            CloneTreasure();
            // The first bubble appears after 3 s, and the countdown first ticks 1 s after Awake.
            Invoke("RandomOpenQiPao", 3f);
            InvokeRepeating("CountDown", 1f, 1f);
        }
        #endregion

        #region 克隆宝箱
        /// <summary>
        /// Builds six chests from the hidden template. Each one starts at the origin, scales in and
        /// tweens to a 3x2 grid, with x at -240, 0 or 240 and y at 70 for chests 0–2 and -120 for
        /// chests 3–5. For example, btn_Treasure_4 ends at (0, -120).
        /// </summary>
        public void CloneTreasure()
        {
            for (int i = 0; i < 6; i++)
            {
                btn_Treasure_Clone = Sdk.Tools.Instantiate(btn_Treasure.gameObject, BaoXiang_Group, Vector3.zero, Vector3.zero).transform;
                btn_Treasure_Clone.gameObject.SetActive(true);
                btn_Treasure_Clone.name = "btn_Treasure_" + i;
                btn_Treasure_Clone.transform.localPosition = Sdk.Tools.GetVector3(0, 0, 0);
                btn_Treasure_Clone.localScale = Vector3.one;
                string objectName = "btn_Treasure_";
                TweenScale twScale = btn_Treasure_Clone.GetComponent<TweenScale>();
                twScale.PlayForward();
                TweenPosition twPos = btn_Treasure_Clone.GetComponent<TweenPosition>();
                // The QiPao is built while btn_Treasure_Clone still points at this clone, so
                // FindQiPao binds to this chest's bubble.
                QiPao _qipao = new QiPao();
                _qipao.FindQiPao();
                listQP.Add(_qipao);
                if (btn_Treasure_Clone.name == objectName + 0)
                {
                    twPos.to.x = -240;
                    twPos.to.y = 70f;
                    twPos.PlayForward();
                }
                else if (btn_Treasure_Clone.name == objectName + 1)
                {
                    twPos.to.x = 0;
                    twPos.to.y = 70f;
                    twPos.PlayForward();
                }
                else if (btn_Treasure_Clone.name == objectName + 2)
                {
                    twPos.to.x = 240f;
                    twPos.to.y = 70f;
                    twPos.PlayForward();
                }
                else if (btn_Treasure_Clone.name == objectName + 3)
                {
                    twPos.to.x = -240f;
                    twPos.to.y = -120f;
                    twPos.PlayForward();
                }
                else if (btn_Treasure_Clone.name == objectName + 4)
                {
                    twPos.to.x = 0;
                    twPos.to.y = -120f;
                    twPos.PlayForward();
                }
                else if (btn_Treasure_Clone.name == objectName + 5)
                {
                    twPos.to.x = 240f;
                    twPos.to.y = -120f;
                    twPos.PlayForward();
                }
                isPlayTwePosFin = true;
                // Chests get no click handler until PlayTwePosFinHit runs 2.2 s later, so clicks
                // made during the move tweens do nothing.
                Invoke("PlayTwePosFinHit", 2.2f);
            }
        }
        /// <summary>
        /// Finds each chest by its generated name and routes its clicks to OnClick.
        /// </summary>
        public void PlayTwePosFinHit()
        {
            for (int i = 0; i < 6; i++)
            {
                UIEventListener.Get(BaoXiang_Group.transform.Find("btn_Treasure_" + i).gameObject).onClick = this.OnClick;
            }
        }
        #endregion

        #region 返回服务器返回值
        /// <summary>
        /// 1=赢钱,2=炸弹
        /// </summary>
        /// <param name="seekMsg"></param>
        public void ReturnServerResult(UI_SeekTreasureSender.SeekTreasureGameMsg seekMsg)
        {
            // TotalMoney is the stake plus the pool. For example, baseMoney 1000 and poolMoney 500
            // give TotalMoney 1500, and UpdateGoldNum then counts the label up to "1000+500". The
            // count-up and its sound run for both result types.
            int chooseResultType = seekMsg.chooseResultType;
            int chooseResultRate = seekMsg.chooseResultRate;
            TotalMoney = baseMoney + seekMsg.poolMoney;
            isInvokeAddMoney = true;
            InvokeRepeating("UpdateGoldNum", 0f, 0.01f);
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Special_Match);
            MusicManage.PlayMusicByNum("minigame_golddrop", MusicManage.AudioSourceType.Type_Special_Match);
            // A name such as "btn_Treasure_3" splits on "_" into three parts, so str[2] is the
            // chest index.
            string[] str = Sdk.Tools.splitStr(gObj.name, "_", false);
            if (chooseResultType == 1)
            {
                if (gObj.name == "btn_Treasure_" + str[2])
                {
                    var controlAnim = gObj.transform.GetComponent<SpriteAnim3>();
                    controlAnim.enabled = true;
                    UIButton btn = gObj.transform.GetComponent<UIButton>();
                    btn.isEnabled =false;
                    var Award = gObj.transform.FindChild("Award");
                    var lblAward = Award.FindChild("lab_Award").GetComponent<UILabel>();
                    lblAward.text = chooseResultRate + "%";
                    // The award label is shown 0.5 s later, and isSending is cleared only at that
                    // point, so the next chest can be clicked only after then.
                    Invoke("isPlayFinishedAward", 0.5f);
                    MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
                    MusicManage.PlayMusicByNum("minigame_box", MusicManage.AudioSourceType.Type_Sound);
                }
                // With no opens left, the win screen follows 1 s after the last award.
                if (btn_BaoXiang_count == 0)
                {
                    Invoke("StateWin_Active", 1f);
                }
            }
            else if (chooseResultType == 2)
            {
                // A bomb hides the chest and plays the bomb effect at its position. It also sets
                // the opens label to dashes and the pond label back to the bare stake.
                var btnTrue = BaoXiang_Group.Find("btn_Treasure_" + str[2]).GetComponent<UIButton>();
                btnTrue.isEnabled = false;
                if (gObj.name == "btn_Treasure_" + str[2])
                {
                    spr_Bomb.gameObject.SetActive(true);
                    spr_Bomb.transform.localPosition = gObj.transform.localPosition;
                    gObj.SetActive(false);
                    GameObject objBomb = spr_Bomb.transform.Find("eff_baoxiang_zd").gameObject;
                    objBomb.SetActive(true);
                    UIButton btn = gObj.transform.GetComponent<UIButton>();
                    btn.isEnabled = false;
                    Open_lab.text = "[FF00CC]  --[-]/--";
                    lab_Pond_Num.text = baseMoney.ToString();
                    isSending = false;
                    MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
                    MusicManage.PlayMusicByNum("minigame_bomb", MusicManage.AudioSourceType.Type_Sound);
                    Invoke("OpenLosePage", 1f);
                }
                // From here on, OnClick sends no further choices.
                UI_SeekTreasureSender.status = UI_SeekTreasureSender.GAME_OVER_STATE;
            }
        }
        #endregion

        #region OnClick
        protected override void OnClick(GameObject go)
        {
            // Any click, not only chest clicks, is dropped while a choice is awaiting its result.
            if (isSending)
            {
                return;
            }
            base.OnClick(go);
            if (go.name.StartsWith("btn_Treasure_"))
            {
                // The count drops before it is checked. With 1 left it becomes 0 and the choice is
                // sent. With 0 left it becomes -1, a tip is shown and the count is put back to 0.
                btn_BaoXiang_count--;

                if (btn_BaoXiang_count >= 0)
                {
                    if (UI_SeekTreasureSender.status == UI_SeekTreasureSender.GAME_OVER_STATE)
                    {
                        isSending = false;
                        return;
                    }
                    string[] str = Sdk.Tools.splitStr(go.name, "_", false);
                    if (go.name == "btn_Treasure_" + str[2])
                    {
                        // The chest index is parsed first and then raised by one, so chest "3"
                        // is sent as byte 4.
                        UI_SeekTreasureSender.SendSeekTreasure((byte)(int.Parse(str[2]) + 1));
                        isSending = true;
                    }
                    // Shows opens left over the maximum, for example "2/3", with the first number
                    // in colour.
                    Open_lab.text = "[FF00CC]" + btn_BaoXiang_count + "[-]/" + MaxOpenBoxNum;
                    Transform eff_baoxiang_open = go.transform.Find("eff_baoxiang_open");
                    eff_baoxiang_open.gameObject.SetActive(true);
                    go.transform.Find("spr_QiPao").gameObject.SetActive(false);
                    MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
                    MusicManage.PlayMusicByNum("minigame_btn", MusicManage.AudioSourceType.Type_Sound);
                }
                else if (btn_BaoXiang_count < 0)
                {
                    //提示点击次数
                    var fish = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
                    InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_738"), fish.m_strFishChildKey);
                    btn_BaoXiang_count = 0;
                    return;
                }
                // Only accepted chest clicks reach this line, so gObj always refers to the chest
                // whose result is awaited.
                gObj = go;
            }
            else if (go == btn_Close.gameObject)
            {
                // Asks before leaving. FlauntAndGiveUp is passed in for the confirm action.
                BY_AlertPanel.m_instance.Display(TextLib.GetText("minigame_exit"), null, FlauntAndGiveUp, true, null, 10, null);
            }
            else if (go == btn_seekTre_Lose.gameObject)
            {     //非常规的返回按钮
                // Slides the bars out and plays the lose content's scale tween. FlauntAndGiveUp
                // runs 0.5 s later so the tweens can play first.
                SettleBtnGiveUp();
                var twScaleSprLoseContent = spr_Lose_content.GetComponent<TweenScale>();
                twScaleSprLoseContent.ResetToBeginning();
                twScaleSprLoseContent.PlayForward();
                btn_seekTre_Lose.gameObject.SetActive(false);
                clearingBtnLose = true;
                Invoke("FlauntAndGiveUp", 0.5f);
            }
            else if (go == btn_Help_BG.gameObject)
            {     //寻宝小游戏的问号按钮
                lab_Seek_Mark.text = TextLib.GetText("minigame2_rule");
                var ani = spr_Seek_Mark.GetComponent<Animation>();
                ani.Play("BY_UI_chuxian");
                spr_Seek_Mark.gameObject.SetActive(true);
            }
            else if (go == btn_MarkSeekTre_Close.gameObject)
            {     //关闭寻宝小游戏的问号按钮
                var ani = spr_Seek_Mark.GetComponent<Animation>();
                ani.Play("BY_UI_xiaoshi");
                Invoke("CloseSeekMarkRule", 0.5f);
            }
            else if (go == btn_Win_OK.gameObject)
            {
                // Brings the chests back after the win screen. When no opens remain, the panel is
                // destroyed instead of continuing.
                BaoXiang_Group.gameObject.SetActive(true);
                Pond_State_Win.gameObject.SetActive(false);
                if (btn_BaoXiang_count == 0)
                {
                    UIManager.DestroyUI(UI_Id.UIId_Fishery_Treasure);
                }
            }
            else if (go == btn_Win_Cancel.gameObject)
            {     //彩金结算后点击按钮   领取奖池结算界面
                // Leaves from the win screen with the same slide-out. The award panel opens 0.5 s
                // later.
                SettleBtnGiveUp();
                spr_Wing.GetComponent<TweenScale>().ResetToBeginning();
                spr_Wing.GetComponent<TweenScale>().PlayForward();
                Invoke("FlauntAndGiveUp", 0.5f);
                clearingBtnWin = true;
            }
        }
        public void CloseSeekMarkRule()
        {
            spr_Seek_Mark.gameObject.SetActive(false);
        }
        #endregion

        #region 结算
        /// <summary>
        /// Hides this panel, which stays alive, and opens the award panel with a single entry of
        /// {0, TotalMoney}.
        /// </summary>
        public void FlauntAndGiveUp() {
            HideUI();
            var param = new UI_ShowAwardUI04.ExParam();
            param.list_Award = new int[][] 
            {
                new int[] { 0, TotalMoney }
            };
            param.fromType = UI_ShowAwardUI04.FromType.FromType_FisherySeekTreasure;
            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, param);
        }
        /// <summary>
        /// Both of these methods give up and destroy the panel after a 0.5 s delay.
        /// </summary>
        public void ClearingBtn()
        {
            Invoke("CloseAndGiveUp", 0.5f);
        }
        public void ClearingBtnLose()
        {
            Invoke("CloseAndGiveUp", 0.5f);
        }
        /// <summary>
        /// 非常规按钮的结算方法
        /// </summary>
        public void SettleBtnGiveUp()
        {
            TweA_collision.ResetToBeginning();
            TweA_collision.PlayForward();
            twPosP.ResetToBeginning();
            twPosP.from.y = 284f;
            twPosP.to.y = 480f;
            twPosP.PlayForward();
            var tp = spr_seekDownBg.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            tp.from.y = -284f;
            tp.to.y = -480f;
            tp.PlayForward();
        }
        #endregion

        #region 展示数字跳跃效果
        /// <summary>
        /// Called every 0.01 s. The gain counter rises by max(1, gain / 200), so a gain of 500
        /// rises by 2 per tick and ends in about 250 ticks. A gain of 0 is clamped to 0 on the
        /// first tick. BaseMoney is not reset here, so a later result counts on from the gain
        /// already shown.
        /// </summary>
        void UpdateGoldNum()
        {
            if (isInvokeAddMoney)
            {
                // BaseMoney is the gain and is different from baseMoney, the stake. The step is
                // at least 1, so gains under 200 still count up.
                BaseMoney += Mathf.Max(1, (TotalMoney - baseMoney) / 200);
                if (BaseMoney >= (TotalMoney - baseMoney))
                {
                    BaseMoney = TotalMoney - baseMoney;
                    isInvokeAddMoney = false;
                    // Stops the gold-drop sound that ReturnServerResult started.
                    MusicManage.StopMusic(MusicManage.AudioSourceType.Type_Special_Match);
                }
                lab_Pond_Num.text = baseMoney + "+" + BaseMoney;
            }
        }
        #endregion

        #region 展示状态
        //展示 彩金
        public void StateWin_Active()
        {
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
            MusicManage.PlayMusicByNum("minigame_win", MusicManage.AudioSourceType.Type_Sound);
            lab_Bottom.gameObject.SetActive(false);
            BaoXiang_Group.gameObject.SetActive(false);
            Pond_State_Win.gameObject.SetActive(true);
            if (btn_BaoXiang_count == 0)
            {
                btn_Win_OK.gameObject.SetActive(false);
                btn_Win_OK.transform.localPosition = Sdk.Tools.GetVector3(0, 3000, 0);
                btn_Win_Cancel.transform.localPosition = Sdk.Tools.GetVector3(0, -100, 0);
            }
        }
        /// <summary>
        /// Opens the same award panel as FlauntAndGiveUp, but without hiding this panel first.
        /// </summary>
        public void FinishedWin()
        {
            BaoXiang_Group.gameObject.SetActive(false);
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
            MusicManage.PlayMusicByNum("minigame_win", MusicManage.AudioSourceType.Type_Sound);
            var param = new UI_ShowAwardUI04.ExParam();
            param.list_Award = new int[][] 
            {
                new int[] { 0, TotalMoney }
            };
            param.fromType = UI_ShowAwardUI04.FromType.FromType_FisherySeekTreasure;
            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, param);
        }
        /// <summary>
        /// The give-up message goes out only while the sender is in game. Sending it sets isGiveUp,
        /// so DestroyUI then leaves the crediting to the sender's act 7 handling.
        /// </summary>
        public void CloseAndGiveUp()
        {
            MusicManage.StopMusic(MusicManage.AudioSourceType.Type_Special_Match);
            UI_SeekTreasureSender.SendGiveUpGame();
            UIManager.DestroyUI(UI_Id.UIId_Fishery_Treasure);
        }
        /// <summary>
        /// Hides the chest background and title and shows the lose screen, 1 s after the bomb.
        /// </summary>
        public void OpenLosePage()
        {
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
            MusicManage.PlayMusicByNum("minigame_lose", MusicManage.AudioSourceType.Type_Sound);
            BackGround.gameObject.SetActive(false);
            spr_Title_bg_g.gameObject.SetActive(false);
            Pond_Lose.gameObject.SetActive(true);
        }
        /// <summary>
        /// Shows the rate label that ReturnServerResult filled in and lets clicks through again.
        /// </summary>
        public void isPlayFinishedAward()
        {
            Transform Award = gObj.transform.FindChild("Award");
            Award.gameObject.SetActive(true);

            isSending = false;
        }
        #endregion

        #region 倒计时
        /// <summary>
        /// At zero, CancelInvoke stops every pending Invoke on this panel, including bubbles and
        /// the count-up. The panel then gives up and destroys itself and the award panel. For
        /// example, leftSecond 30 shows "29s" after the first tick.
        /// </summary>
        public void CountDown()
        {
            timeRemain--;
            lab_TimeRemaining.text = timeRemain + "s";
            if (timeRemain == 0)
            {
                CancelInvoke();
                UI_SeekTreasureSender.SendGiveUpGame();
                UIManager.DestroyUI(UI_Id.UIId_Fishery_Treasure);
                UIManager.DestroyUI(UI_Id.UIId_Lb_ShowAwardUI04);
            }
        }
        #endregion

        #region 开启气泡说明
        /// <summary>
        /// Collects the bubbles that are not showing, by reference, and picks one at random. It
        /// picks the text "alert_" + id, with id from Random_Text_Interval[0] up to but not
        /// including [1]. A chest whose Award is visible is skipped by retrying at once. A shown
        /// bubble schedules its own hiding and the next bubble. When every bubble is showing, the
        /// list is empty, the loop does nothing and no further bubble is scheduled.
        /// </summary>
        public void RandomOpenQiPao()
        {
            int digit = UnityEngine.Random.Range(0, 100);
            digit = 0;
            List<QiPao> listMidQiPmo = new List<QiPao>();
            for (int i = 0; i < listQP.Count; i++)
            {
                bool isShowing = false;
                for (int j = 0; j < listQP2.Count; j++)
                {
                    if (listQP[i] == listQP2[j])
                    {
                        isShowing = true;
                    }
                }
                if (!isShowing)
                {
                    listMidQiPmo.Add(listQP[i]);
                }
            }
            int index = UnityEngine.Random.Range(0, listMidQiPmo.Count);
            int qiPao = UnityEngine.Random.Range(Random_Text_Interval[0], Random_Text_Interval[1]);
            string lab_qiPao = "alert_" + qiPao;
            if (digit <= Random_Text_Rate)
            {
                for (int n = 0; n < listMidQiPmo.Count; n++)
                {
                    if (n == index)
                    {
                        if (!listMidQiPmo[n].temp_Award.activeSelf)
                        {
                            listMidQiPmo[n].spr_QiPao.gameObject.SetActive(true);
                            listMidQiPmo[n].lab_QiPao.text = TextLib.GetText(lab_qiPao);
                            listQP2.Add(listMidQiPmo[n]);
                            self.Invoke("CloseSprQiPao", Show_Time);
                            self.Invoke("RandomOpenQiPao", Random_Text_Time);
                        }
                        else
                        {
                            self.Invoke("RandomOpenQiPao", 0f);
                        }
                    }
                }

            }
        }
        /// <summary>
        /// The bubble sprite, its label and the Award object of one cloned chest.
        /// </summary>
        public class QiPao
        {
            public UISprite spr_QiPao;
            public GameObject temp_Award;
            public UILabel lab_QiPao;
            public UISprite tempSprite;
            public void FindQiPao()
            {
                // This reads the panel's btn_Treasure_Clone, so it must be called right after that
                // field is set to the new clone.
                spr_QiPao = self.btn_Treasure_Clone.Find("spr_QiPao").GetComponent<UISprite>();
                temp_Award = self.btn_Treasure_Clone.Find("Award").gameObject;
                lab_QiPao = spr_QiPao.transform.Find("lab_QiPao").GetComponent<UILabel>();
                tempSprite = spr_QiPao;
            }
        }
        /// <summary>
        /// Hides the oldest bubble shown and removes it from the list, so RandomOpenQiPao can pick
        /// its chest again.
        /// </summary>
        public void CloseSprQiPao()
        {
            if (listQP2.Count > 0)
            {
                listQP2[0].tempSprite.gameObject.SetActive(false);
                listQP2.RemoveAt(0);
            }
        }
        #endregion

        #region 解析XMl文件
        /// <summary>
        /// Copies the loaded values into the static fields. The interval string is split on ","
        /// into ints, and RandomOpenQiPao reads entries [0] and [1], so it needs at least two.
        /// </summary>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            Random_Text_Time = data.Random_Text_Time;
            Random_Text_Rate = data.Random_Text_Rate;
            Random_Text_Interval = Sdk.Tools.splitStrToIntArr(data.Random_Text_Interval, ",");
            Show_Time = data.Show_Time;
            return true;
        }
        /// <summary>
        /// Reads the "boxgame" section of an XML file under Application.dataPath. Each integer key
        /// must be present and numeric, because int.Parse throws on the empty default.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            string strXmlData = string.Empty;
            strXmlData = File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/miniGameCof.xml");
            m_pConfReader.LoadStr(strXmlData);
            m_ConfGameData.Random_Text_Time = int.Parse(m_pConfReader.GetString("boxgame", "RANDOM_TEXT_TIME", string.Empty));
            m_ConfGameData.Random_Text_Rate = int.Parse(m_pConfReader.GetString("boxgame", "RANDOM_TEXT_RATE", string.Empty));
            m_ConfGameData.Random_Text_Interval = m_pConfReader.GetString("boxgame", "RANDOM_TEXT_INTERVAL", string.Empty);
            m_ConfGameData.Show_Time = int.Parse(m_pConfReader.GetString("boxgame", "SHOW_TIME", string.Empty));
        }
        #endregion

        #region 坐标转换
        public override void HideUI()
        {
            base.HideUI();
        }
        public bool Coord_Control = false;
        /// <summary>
        /// Places the close and help buttons once, and Coord_Control stops later ShowUI calls from
        /// moving them again.
        /// </summary>
        public void ReturnAndHelpTran()
        {
            if (!Coord_Control)
            {
                GameTools.SetRightCloseBtnPos(base.transform, btn_Close, 0);
                GameTools.SetRightCloseBtnPos(base.transform, btn_Help_BG, 1);
                Coord_Control = true;
            }
        }
        #endregion

        #region ShowUI
        /// <summary>
        /// objEx must be the SeekTreasureGameMsg from the sender's act 3 handling. The top bar
        /// slides in from y 500 to 270.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            UI_SeekTreasureSender.SeekTreasureGameMsg seekMsg = (UI_SeekTreasureSender.SeekTreasureGameMsg)objEx;
            timeRemain = seekMsg.leftSecond;
            MaxOpenBoxNum = seekMsg.leftTimes;
            // Opens left starts at the server's leftTimes.
            btn_BaoXiang_count = MaxOpenBoxNum;
            baseMoney = seekMsg.baseMoney;
            lab_Pond_Num.text =( baseMoney + "+0");
            TotalMoney = baseMoney;
            var twPos = spr_seekTopBg.gameObject.GetComponent<TweenPosition>();
            twPos.from.y = 500f;
            twPos.to.y = 270f;
            twPos.PlayForward();
            ReturnAndHelpTran();
        }
        #endregion

        #region 音效
        void PlayMusic()
        {
            MusicManage.StopMusic(MusicManage.AudioSourceType.Type_BgMusic);
            MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_BgMusic2);
            MusicManage.PlayMusicByNum("minigame", MusicManage.AudioSourceType.Type_BgMusic2);
        }
        #endregion

        /// <summary>
        /// Clearing self makes the sender drop any later act 5 result. When isGiveUp is true, the
        /// sender credits the award on its act 7 message instead of here.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
            if (!UI_SeekTreasureSender.isGiveUp)
            {
                UI_SeekTreasureSender.AddAward();
            }

            PokerCommon.Music.MusicManage.ResumeMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic);
            PokerCommon.Music.MusicManage.StopMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic2);
        }
    }
}
