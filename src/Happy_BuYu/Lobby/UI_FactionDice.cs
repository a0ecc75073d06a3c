/*
 * Drives the club dice panel: the player rolls six dice through request 321, re-rolls the dice
 * that are not sixes through 322, and claims a fish-coin reward sized by the count of sixes
 * through 323. A button click sends a request and raises the static isSending lock. The static
 * HandleInfoRes reads the six face values from the reply, copies them to the player node, and
 * reaches the panel through the static self reference. From there it starts timed Invoke chains
 * that play the cup, number, fly and award animations and then release the lock. curState (0 with
 * no dice in hand, 1 with dice), curNumberArr and anichangeList, which holds the animations of
 * dice already showing six, are shared by the display methods, and SetUIShow reads them to pick
 * the visible buttons. ShowUI fills the animation, sprite and effect arrays that the reply handler
 * uses, and restores the saved hand and the daily counters.
 */
using System;
using UnityEngine;
using Happy_BuYu;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Sdk;
using DG.Tweening;
using PokerCommon.Model;
using PokerCommon.Model.Msg;
using PokerCommon.Util;


namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 骰子
    /// </summary>
    public class UI_FactionDice : BY_BasePanel
    {
        private const string TAG = "UI_FactionDice ";
        private const string pfbName = "UI_FactionDice";
        /// <summary>
        /// Points at the live panel from Awake until DestroyUI; the static reply handler and the
        /// openSending timer reach the panel only through it, and openSending and the claim reply
        /// treat null as a closed panel.
        /// </summary>
        public static UI_FactionDice self;

        /// <summary>UI的按钮</summary>
        public UIButton btn_Fen;
        public UIButton btn_Get;
        public UIButton btn_Close;
        public UIButton btn_Change;
        public UIButton btn_Roll;
        public UILabel lab_AwardCount;
        public UISprite spr_Award;
        public UIButton btn_Rule;

        public UIPanel panel_Award;
        public UIButton btn_SCclose;
        public Transform tab_Award;
        public GameObject awardClone;

        public UISprite spr_bar;
        public UILabel lab_rollTime;
        public UILabel lab_nextNum;
        public UILabel lab_NextAward;
        public UILabel lab_ChangeCost;
        public UIButton btn_PayDiamond;

        /// <summary>获取</summary>
        public UISprite spr_barbg;
        public UILabel lab_Free;
        public UILabel lab_freeNum;
        public UILabel lab_NextInfo;
        public UILabel lab_Diamond;
        public UILabel lab_FishCoin;
        public UISprite spr_MaxAward;
        public UILabel lab_Today;
        public UILabel lab_MaxAwardCount;
        public UILabel lab_RestRoll;
        public UILabel lab_NextRestTime;
        //置灰
        /// <summary>分享灰色</summary>
        public UISprite BG_Fen_Gray;

        /// <summary>分享非灰色</summary>
        public UISprite BG_Fen_NoGray;

        /// <summary>获取灰色</summary>
        public UISprite BG_Get_Gray;

        /// <summary>获取非灰色</summary>
        public UISprite BG_Get_NoGray;

        /// <summary>换一次灰色</summary>
        public UISprite BG_Change_Gray;

        /// <summary>换一次非灰色</summary>
        public UISprite BG_Change_NoGray;
        public UILabel lab_ChangeCost_Gray;
        public UISprite BG_Roll_Gary;
        public UISprite BG_Roll_NoGary;
        public UILabel lab_FreeCountGray;

        public UILabel lab_FreenCountNo;

        /// <summary>激活的骰子</summary>
        public UISprite spr_Act1;

        public UISprite spr_Act2;
        public UISprite spr_Act3;
        public UISprite spr_Act4;
        public UISprite spr_Act5;
        public UISprite spr_Act6;

        public UITexture gameText;

        /// <summary>骰子们</summary>
        public Animation ani_dice1;

        public Animation ani_dice2;
        public Animation ani_dice3;
        public Animation ani_dice4;
        public Animation ani_dice5;
        public Animation ani_dice6;

        public Transform temp_top;
        public Transform temp_DiceBtn;
        public Transform tm_dicecup;
        public Animator cupAnimator;
        public Transform dicecup;
        public Transform dicecup_shadow;

        public UISprite spr_shadow;

        public Transform eff_baodian;
        public Transform tm_DiceShadow;


        public Transform temp_Diceinfo;
        public Transform dg;

        public Animation ani_dragon;
        public Animator ani_Shaizhong;

        private Transform tm_tex_bg;

        private TweenScale tweenScaleFishCoin;

        /// <summary>骰子状态 0，手中有骰子 1</summary>
        private int curState;

        /// <summary>
        /// Face value of each of the six dice, 1 to 6, indexed like animationArr; filled from the
        /// player node in ShowUI and from each roll or change reply, and counted by GetActNum for
        /// the sixes.
        /// </summary>
        private int[] curNumberArr = new int[6];

        private int num_HaveDice;
        /// <summary>
        /// Copy of the player node's changetotleTime, raised by one on each change reply; while it
        /// is below the free-change limit the change is free, and the claim reply zeroes it only
        /// when isNextDay is set.
        /// </summary>
        private int totleChange;
        /// <summary>
        /// Copy of the player node's changeThisTime, the changes made on the hand now held; it goes
        /// back to 0 on claim and on Close.
        /// </summary>
        private int curRound;
        private Animation ani_cur;
        private string aniName_cur;
        private int index;
        /// <summary>
        /// Diamond price of the next paid change, stored by SetUIShow so the change reply deducts
        /// the same amount the button showed.
        /// </summary>
        private int changeCost;
        //进入骰子界面的时间
        private long enterTime;
        //是否该重置了
        private bool isNextDay;
        /// <summary>
        /// Clip names by face: a die showing value v plays aniNameArr[v - 1], so a six plays
        /// number5 and a one plays number0.
        /// </summary>
        public static string[] aniNameArr = {
                                                "number0",
                                                "number1",
                                                "number2",
                                                "number3",
                                                "number4",
                                                "number5"
                                            };
        /// <summary>免费次数</summary>
        private int freeChangeTime = 5;

        /// <summary>
        /// animationArr, actSprArr and diceTmArr are filled by index in ShowUI, so die i, its
        /// active-six marker and its transform share index i with curNumberArr.
        /// </summary>
        private Animation[] animationArr = new Animation[6];
        private UISprite[] actSprArr = new UISprite[6];
        private Transform[] diceTmArr = new Transform[6];
        /// <summary>
        /// Animations of dice that already show six; ShowNumber skips them so kept sixes are not
        /// rolled again, and the list's count sets which marker slot a new six flies to.
        /// </summary>
        private List<Animation> anichangeList = new List<Animation>();
        /// <summary>
        /// Static so the fly effects found in ShowUI stay reachable from the static handler; vecArr
        /// holds each effect's starting local position so SetDiceEnd can move it back after a
        /// claim.
        /// </summary>
        private static GameObject[] flyeffObjArr = new GameObject[6];
        private static Vector3[] vecArr = new Vector3[6];
        private BY_LbPlayerNode lobbyPlayerNode;

        /// <summary>骰子发送消息的标记量</summary>
        public static bool isSending = false;

        public static bool isShareZone = false;

        /// <summary>
        /// Euler rotation per face value, indexed by value minus one, used to turn a die straight
        /// to its stored face when the panel reopens with dice in hand, without playing a roll
        /// clip.
        /// </summary>
        private Vector3[] diceStateRateArr = new Vector3[6] {
            new Vector3(85.5f, 80.0f, 61.7f)
            , new Vector3(0, 202.3f, 178.4f)
            , new Vector3(358, 182.4f, 92.65f)
            , new Vector3(0, 157.6f, 270.0f)
            , new Vector3(0, 50, 0)
            , new Vector3(273, 208.8f, 137.2f)
        };


        /// <summary>
        /// Registers self before base.Awake and looks up the six dice animations, the dragon
        /// animation and the cup Animator by child path, so they exist before ShowUI copies them
        /// into the arrays; the path strings must match the prefab hierarchy.
        /// </summary>
        public override void Awake()
        {
            self = this;
            isUserFieldValueNew = true;
            base.Awake();
            ani_dice1 = this.transform.FindChild("tm_dicecup/tm_parent/dice1_tm/dice1").GetComponent<Animation>();
            ani_dice2 = this.transform.FindChild("tm_dicecup/tm_parent/dice2_tm/dice2").GetComponent<Animation>();
            ani_dice3 = this.transform.FindChild("tm_dicecup/tm_parent/dice3_tm/dice3").GetComponent<Animation>();
            ani_dice4 = this.transform.FindChild("tm_dicecup/tm_parent/dice4_tm/dice4").GetComponent<Animation>();
            ani_dice5 = this.transform.FindChild("tm_dicecup/tm_parent/dice5_tm/dice5").GetComponent<Animation>();
            ani_dice6 = this.transform.FindChild("tm_dicecup/tm_parent/dice6_tm/dice6").GetComponent<Animation>();

            ani_dragon = this.transform.FindChild("dg/dg").GetComponent<Animation>();
            ani_Shaizhong = this.transform.FindChild("tm_dicecup").GetComponent<Animator>();
            // On iPad the top block and the dice buttons are repositioned and the background is
            // scaled; elsewhere the close and rule buttons are placed in the first and second
            // right-hand slots.
            if (BY_GlobalData.isIPad)
            {
                Transform tran = this.transform.parent;
                tm_tex_bg = this.transform.FindChild("Texture");

                GameTools.SetIPadPosY(temp_top, 0);
                GameTools.SetIPadPosY(temp_DiceBtn, 0);

                GameTools.SetIPadScaleY(tm_tex_bg);
            }
            else
            {
                //每个界面的按钮位置都不一样 嘿嘿
                GameTools.SetRightCloseBtnPos(this.transform, btn_Close, 0);
                GameTools.SetRightCloseBtnPos(this.transform, btn_Rule, 1);
            }
        }

        // Use this for initialization
        public override void Start()
        {
            base.Start();
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        /// <summary>
        /// Leaves the panel: stops pending timers, resets the round counter and the kept-six list,
        /// shows the lobby panels that ShowUI hid, refreshes the dice red point on the faction
        /// panel and destroys this panel, which clears self.
        /// </summary>
        public void Close()
        {
            // CancelInvoke with no name stops every Invoke pending on this behaviour, including
            // the ShowNumber, ShowAwardCount and openSending steps of a roll still animating, so
            // none of them fires after the panel is gone.
            this.CancelInvoke();
            this.CancelInvoke("ShowNumber");
            this.CancelInvoke("ShowAwardCount");
            this.CancelInvoke("ShowDiceShadow");
            this.CancelInvoke("SendDiceEnd");
            curRound = 0;
            anichangeList.Clear();
            UI_Faction.self.gameObject.SetActive(true);
            UI_Lb_Top.self.gameObject.SetActive(true);
            UI_Lb_Bottom.self.gameObject.SetActive(true);
            UI_Faction.self.SetDiceRedPoint();
            this.DestroyUI();

        }

        /// <summary>
        /// 处理界面按钮点击事件
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClick(GameObject go)
        {
            // While a request is out or its animation is running, isSending is true and every
            // click, close included, is ignored, so a roll, change or claim cannot be sent twice.
            CPrint.printString(TAG + "OnClick() go=" + go.name + ",isSending=" + isSending);
            if (isSending)
                return;

            if (go == this.btn_Roll.gameObject) //掷骰子事件
            {
                isSending = true;
                // openSending releases the lock after 6 seconds even if no reply arrives; on a
                // normal roll reply, SendingMsgEnd releases it 5 seconds after the reply.
                this.Invoke("openSending", 6f);
                SendMsg_DiceStart();
            }
            else if (go == btn_Fen.gameObject || go == btn_Change.gameObject)
            {
                // 检测是否领取了昨日的奖励
                int sixCount = this.GetActNum();
                //已经是最大奖励，但是客户端没关闭此界面，给出提示不能再次换骰子
                if (sixCount == 6)
                {
                    BY_AlertPanel.m_instance.Display("当前奖励已达到最大");
                    return;
                }

                // No changes counted but a round in progress means the hand was kept from before
                // the counters were reset, so it must be claimed before it can be changed.
                if (totleChange == 0 && curRound > 0)
                {
                    BY_AlertPanel.m_instance.Display("请先领取昨日奖励");
                    return;
                }
                //当前的时间
                long time_4 = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
                // enterTime is midnight of the day the panel opened; if the server date has moved
                // on since then, the hand belongs to the previous day and the change is refused.
                if (time_4 != enterTime)
                {
                    BY_AlertPanel.m_instance.Display("请先领取昨日奖励");
                    return;
                }
                isSending = true;
                // The change reply does not schedule SendingMsgEnd, so this 2.5-second timer is
                // what unlocks clicks after a change.
                this.Invoke("openSending", 2.5f);
                SendMsg_DiceChange();

            }
            else if (go == btn_Close.gameObject)
            {
                Close();
            }
            else if (go == btn_Get.gameObject) //领取事件
            {
                // isNextDay uses the same two tests as the change button; when either finds the
                // hand to be from an earlier day, the claim reply also zeroes the roll and change
                // counters.
                isNextDay = false;
                if (totleChange == 0 && curRound > 0)
                {
                    isNextDay = true;
                }
                //当前的时间
                long time_4 = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
                if (time_4 != enterTime)
                {
                    isNextDay = true;
                }
                for (int i = 0; i < 6; i++)
                {
                    self.actSprArr[i].gameObject.SetActive(false);
                }
                SendMsg_DiceEnd();
            }
            else if (go == btn_Rule.gameObject)
            {
                panel_Award.gameObject.SetActive(true);
            }
            else if (go == btn_SCclose.gameObject)
            {
                panel_Award.gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Checks self, which DestroyUI clears, before touching the buttons, then turns the grey
        /// backgrounds off and releases the click lock.
        /// </summary>
        public void openSending()
        {
            if (self != null)
            {
                SetBtnsToGray(false);
                isSending = false;
            }
        }

        /// <summary>
        /// Clearing self here is what tells openSending and the claim reply that no panel is open.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }



        /// <summary>
        /// Plays a roll clip on each die not yet holding a kept six, choosing the clip that lands
        /// on its new face. Each new six is added to anichangeList and sends its fly effect to the
        /// next free marker slot, with delays staggered by 0.2 seconds. The fly sound and victory
        /// dragon are queued once per call. When no new six appears, the dragon plays show1 and
        /// returns to show0 after 1.533 seconds.
        /// </summary>
        private void ShowNumber()
        {
            int newSixCount = 0;
            bool isCuePlayed = false;
            PokerCommon.Music.MusicManage.PlayMusicByNum("dice_roll", -1);
            for (int i = 0; i < 6; i++)
            {
                if (!anichangeList.Contains(animationArr[i]))
                {

                    animationArr[i].Play(aniNameArr[curNumberArr[i] - 1]);
                    if (curNumberArr[i] == 6)
                    {
                        if (!isCuePlayed)
                        {
                            // 播放骰子飞入音效
                            this.Invoke("PlayflyVoice", 1.2f);
                            this.Invoke("Playvictory", 1f);
                            isCuePlayed = true;
                        }
                        newSixCount++;
                        anichangeList.Add(animationArr[i]);
                        int keptSixCount = anichangeList.Count;
                        flyeffObjArr[i].gameObject.SetActive(true);
                        // Example: with two new sixes in this call, the first effect waits 1.2
                        // seconds and the second 1.4, matching the delay passed to its move.
                        flyeffObjArr[i].transform.GetComponent<Delay>().delayTime = 1f + 0.2f * newSixCount;

                        // keptSixCount counts all kept sixes, including older ones, so slots fill left to
                        // right. The first slot is at x=-279 and the third at -279+2*113=-53.
                        DoTweenTools.DOLocalMove(flyeffObjArr[i], new Vector3(-279 + (keptSixCount - 1) * 113, -294, 0), 0.8f, 1f + 0.2f * newSixCount, Ease.Linear, null);
                    }
                }
            }
            if (newSixCount == 0)
            {
                ani_dragon.Play("show1");
                this.Invoke("PlayDragonAni", 1.533f);
            }
        }


        private void PlayflyVoice()
        {
            PokerCommon.Music.MusicManage.PlayMusicByNum("goldlight", -1);
        }

        private void PlayDiceAni()
        {
            ani_cur.Play(aniName_cur);
        }

        private void Playvictory()
        {
            ani_dragon.Play("shengli");
            this.Invoke("PlayDragonAni", 2.267f);
        }


        /// <summary>
        /// Marks the dice as held (curState 1) and refreshes the buttons; the roll and change
        /// replies both call it before the number animation.
        /// </summary>
        private void RoundDice()
        {
            CPrint.printString(TAG + "curRound = " + curRound);
            curState = 1;
            index = 0;
            SetUIShow();

        }

        /// <summary>
        /// Counts the dice whose face is 6; with faces 6,2,6,6,1,5 it returns 3. That count is the
        /// reward tier used by the award lookups.
        /// </summary>
        private int GetActNum()
        {
            int sixCount = 0;
            for (int i = 0; i < 6; i++)
            {
                if (curNumberArr[i] == 6)
                    sixCount++;
            }
            return sixCount;
        }

        /// <summary>
        /// Updates the award row for the current sixes: sets the reward text for that count, shows
        /// one marker per six with newly shown markers delayed in 0.2-second steps, and slides the
        /// award sprite to sit after the last marker. With no dice in hand the count is treated as
        /// 0.
        /// </summary>
        private void ShowAwardCount()
        {
            int sixCount = 0;
            if (curState == 1)
            {
                sixCount = GetActNum();
            }
            CPrint.printString(TAG + "num = " + sixCount);
            if (sixCount == 6)
            {
                // Six sixes is the top reward, so the claim is sent by itself half a second later,
                // without the player pressing the get button.
                this.Invoke("SendDiceEnd", 0.5f);
                spr_MaxAward.gameObject.SetActive(false);
                if (curState == 1)
                {
                    spr_Award.gameObject.SetActive(true);
                }
                else
                {
                    spr_Award.gameObject.SetActive(false);
                }
            }
            else
            {
                if (curState == 1)
                {
                    spr_Award.gameObject.SetActive(true);
                    spr_MaxAward.gameObject.SetActive(true);
                }
                else
                {
                    spr_Award.gameObject.SetActive(true);
                    spr_MaxAward.gameObject.SetActive(true);
                }
            }
            lab_AwardCount.text = string.Empty + FactionData.GetDiceAwadStrByNum(sixCount);
            int flyIndex = 0;
            for (int i = 0; i < 6; i++)
            {
                if (i < sixCount)
                {
                    // Only markers not yet visible get a new delay, so markers for sixes kept from
                    // earlier changes stay put while new ones appear one after another; for
                    // example, with one old and two new sixes, markers 2 and 3 get 0.4 and 0.6
                    // seconds.
                    if (!actSprArr[i].gameObject.activeSelf)
                    {
                        flyIndex++;
                        actSprArr[i].transform.GetComponent<Delay>().delayTime = 0.2f + 0.2f * flyIndex;
                    }
                    actSprArr[i].gameObject.SetActive(true);
                }
                else
                {
                    actSprArr[i].gameObject.SetActive(false);
                }
            }
            if (sixCount == 0)
            {
                spr_Award.transform.localPosition = new Vector3(-326, -238, 0);
            }
            else
            {
                // Each marker step is 111 units: with 3 sixes the award sprite sits at x = -326 +
                // 2*111 = -104, while 0 and 1 sixes both use -326.
                spr_Award.transform.localPosition = new Vector3(-326 + (sixCount - 1) * 111, -238, 0);
            }
            this.ShowDiceInfo();
        }





        /// <summary>
        /// Timer target used when all six dice show six; it hides the markers and sends the claim
        /// request.
        /// </summary>
        public void SendDiceEnd()
        {
            for (int i = 0; i < 6; i++)
            {
                self.actSprArr[i].gameObject.SetActive(false);
            }
            SendMsg_DiceEnd();
        }

        /// <summary>
        /// Shows the next reward tier and the rolls left. With dice in hand and 2 sixes, the labels
        /// read tier 3 and the reward for 3 sixes; at 6 sixes the next-tier line is hidden.
        /// </summary>
        public void ShowDiceInfo()
        {
            int sixCount = this.GetActNum();
            if (curState == 0)
            {
                sixCount = 0;
            }
            if (sixCount == 6)
            {
                lab_NextInfo.gameObject.SetActive(false);
                lab_Today.transform.localPosition = new Vector3(-15, -185, 0);
            }
            else
            {
                if (curState == 1)
                {
                    lab_Today.transform.localPosition = new Vector3(-15, -145, 0);
                    lab_NextInfo.gameObject.SetActive(true);
                }
                else
                {
                    lab_NextInfo.gameObject.SetActive(false);
                    lab_Today.transform.localPosition = new Vector3(-15, -185, 0);
                }
                lab_nextNum.text = (sixCount + 1).ToString();
                lab_NextAward.text = string.Empty + FactionData.GetDiceAwadStrByNum(sixCount + 1);
            }
            // Rolls left are the roll limit minus the rolls used this period, for example 3 - 1 =
            // 2.
            lab_rollTime.text = (FactionData.restRollCount - lobbyPlayerNode.rollTime).ToString();
        }

        /// <summary>
        /// Picks the visible controls from curState. With no dice, only the roll button shows,
        /// greyed once every roll of the period is used. With dice held, the get button shows
        /// together with either the share button, while free changes remain, or the paid change
        /// button with its diamond price.
        /// </summary>
        public void SetUIShow()
        {
            if (curState == 0)
            {
                this.btn_Roll.gameObject.SetActive(true);
                this.btn_Change.gameObject.SetActive(false);
                this.btn_Fen.gameObject.SetActive(false);
                this.btn_Get.gameObject.SetActive(false);
                this.spr_Award.gameObject.SetActive(false);
                this.spr_barbg.gameObject.SetActive(true);
                this.lab_Free.gameObject.SetActive(false);
                this.spr_MaxAward.gameObject.SetActive(true);
                this.lab_NextInfo.gameObject.SetActive(false);
                lab_Today.transform.localPosition = new Vector3(-15, -185, 0);
                if (lobbyPlayerNode.rollTime == FactionData.restRollCount)
                {
                    this.BG_Roll_Gary.gameObject.SetActive(true);
                    this.BG_Roll_NoGary.gameObject.SetActive(false);
                }
                else
                {
                    this.BG_Roll_Gary.gameObject.SetActive(false);
                    this.BG_Roll_NoGary.gameObject.SetActive(true);
                }

            }
            else
            {
                this.spr_MaxAward.gameObject.SetActive(true);
                this.btn_Roll.gameObject.SetActive(false);
                this.btn_Get.gameObject.SetActive(true);
                this.spr_barbg.gameObject.SetActive(true);
                this.lab_NextInfo.gameObject.SetActive(true);
                lab_Today.transform.localPosition = new Vector3(-15, -145, 0);
                this.btn_Get.transform.localPosition = new Vector3(-166, -145, 0);
                if (totleChange < FactionData.freeChangeTime)
                {
                    lab_freeNum.text = (freeChangeTime - totleChange).ToString();
                    lab_FreeCountGray.text = (freeChangeTime - totleChange) + "/" + freeChangeTime;
                    lab_FreenCountNo.text = (freeChangeTime - totleChange) + "/" + freeChangeTime;
                    this.btn_Change.gameObject.SetActive(false);
                    this.btn_Fen.gameObject.SetActive(true);
                    this.lab_Free.gameObject.SetActive(false);
                }
                else
                {
                    int time = 0;
                    // Paid-change index: if the free changes were all used before this hand
                    // (changes before this round at least the free limit), counting starts at this
                    // round's count; otherwise it counts only changes past the free limit. With a
                    // limit of 5, total 7 and round 3 gives 7 - 5 = 2, the price of change 3;
                    // total 9 and round 3 gives 3, the price of change 4.
                    if (totleChange - curRound >= FactionData.freeChangeTime)
                    {
                        time = curRound;
                    }
                    else
                    {
                        time = this.totleChange - FactionData.freeChangeTime;
                    }
                    this.changeCost = FactionData.GetDiceCostByChangTime(time + 1);
                    lab_ChangeCost.text = string.Empty + FactionData.GetDiceCostByChangTime(time + 1);
                    lab_ChangeCost_Gray.text = string.Empty + FactionData.GetDiceCostByChangTime(time + 1);
                    this.btn_Change.gameObject.SetActive(true);
                    this.btn_Fen.gameObject.SetActive(false);
                    this.lab_Free.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Builds the rule panel's reward table from the dice reward list in two columns 280 units
        /// apart and 50 units per row, so entry 3 lands at (280, -80). Each row shows the six count
        /// and the second value of its award array.
        /// </summary>
        private void InitAwardList()
        {
            List<ClubDiceInfo> tempList = FactionData.GetAllDiceInfo();
            // Existing rows are destroyed first so a rebuild does not stack duplicates.
            Sdk.Tools.DestroyChild(tab_Award.transform);
            for (int i = 0; i < tempList.Count; i++)
            {
                GameObject temp = Instantiate(awardClone);
                temp.SetActive(true);
                temp.transform.parent = tab_Award.transform;
                temp.transform.localPosition = new Vector3((i % 2) * 280, -30 - (i / 2) * 50, 0);
                temp.transform.localScale = Vector3.one;
                UILabel lab_Num = temp.transform.FindChild("lab_Num").GetComponent<UILabel>();
                UILabel lab_AN = temp.transform.FindChild("lab_AN").GetComponent<UILabel>();
                lab_Num.text = tempList[i].actCount.ToString();
                lab_AN.text = "=" + tempList[i].awardArr[1];
            }
        }

        /// <summary>
        /// 设置通过消息改变钻石和金币数量
        /// </summary>
        /// <param name="propId"></param>
        /// <param name="count"></param>
        public void SetMoneyEtc(int propId, int count)
        {
            // Only prop ids 1 (diamonds) and 6 (fish coin) update a label; other ids are ignored.
            if (propId == 1)
            {
                this.lab_Diamond.text = count.ToString();
            }
            else if (propId == 6)
            {
                // The fish coin label subtracts AQ_FishTopUI.addFishCoinTotal from the count
                // passed in; for example, count 500 with addFishCoinTotal 120 shows 380.
                int fish = count - AQ_FishTopUI.addFishCoinTotal;
                this.lab_FishCoin.text = fish.ToString();
            }
        }

        private void ShowDiceShadow()
        {
            tm_DiceShadow.gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns every fly effect to the position saved in ShowUI and hides it, so the next
        /// roll's sixes fly from the dice again.
        /// </summary>
        private void SetDiceEnd()
        {
            for (int i = 0; i < 6; i++)
            {
                flyeffObjArr[i].transform.localPosition = vecArr[i];
                flyeffObjArr[i].gameObject.SetActive(false);
            }

        }

        /// <summary>
        /// Opens the award window with the top reward.
        /// </summary>
        private void ShowMaxAward()
        {
            spr_MaxAward.gameObject.SetActive(false);
            int awardCount_1 = FactionData.GetDiceAwadStrByNum(6);
            // The string "6,<amount>" is split by | into rows and by , into values, giving one row
            // [6, amount], where 6 is the fish coin prop id also used by SetMoneyEtc.
            int[][] awardList = Sdk.Tools.splitStrToIntArr2("6," + awardCount_1, "|", ",", false);
            UI_ShowAwardUI07.ExParam exParam = new UI_ShowAwardUI07.ExParam();
            exParam.list_Award = awardList;
            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI07, exParam);

        }

        /// <summary>
        /// Normal unlock after a roll, scheduled 5 seconds after the roll reply, once the cup,
        /// number and award steps have started.
        /// </summary>
        private void SendingMsgEnd()
        {
            SetBtnsToGray(false);
            isSending = false;
        }

        /// <summary>
        /// Restarts the fish coin label's scale tween from its first frame; tweenScaleFishCoin is
        /// fetched only in ShowUI.
        /// </summary>
        public void showFishCoinScale()
        {
            tweenScaleFishCoin.ResetToBeginning();
            tweenScaleFishCoin.enabled = true;
        }
        /// <summary>
        /// Swaps the grey and normal backgrounds of the change, share and get buttons together; it
        /// is set to true while a reply's animation runs.
        /// </summary>
        void SetBtnsToGray(bool isGray)
        {
            BG_Change_Gray.gameObject.SetActive(isGray);
            BG_Fen_Gray.gameObject.SetActive(isGray);
            BG_Get_Gray.gameObject.SetActive(isGray);
            BG_Change_NoGray.gameObject.SetActive(!isGray);
            BG_Fen_NoGray.gameObject.SetActive(!isGray);
            BG_Get_NoGray.gameObject.SetActive(!isGray);
        }
        /// <summary>
        /// Tints every UISprite under the button, inactive children included, either grey at half
        /// brightness or white.
        /// </summary>
        void SetGrayButton(UIButton btn, bool isGray = false)
        {
            Color grayColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
            Color writeColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
            Color tempColor = writeColor;
            // Check for avail state
            if (!isGray)
            {
                tempColor = grayColor;
            }
            else
            {
                tempColor = writeColor;
            }
            UISprite[] b = btn.GetComponentsInChildren<UISprite>(true);
            if (b != null)
            {
                for (int i = 0; i < b.Length; ++i)
                {
                    b[i].color = tempColor;
                }
            }
        }





        /// <summary>
        /// Hides the cup, dragon, info block, buttons and shadow so the shot shows only the dice
        /// result area, then captures a 1000 by 520 rect scaled to the screen;
        /// CallBack_ScreenCapture shows the hidden parts again.
        /// </summary>
        public void SetDiceShareScreen()
        {

            spr_barbg.gameObject.SetActive(false);
            dicecup.gameObject.SetActive(false);
            dicecup_shadow.gameObject.SetActive(false);
            temp_Diceinfo.gameObject.SetActive(false);
            dg.gameObject.SetActive(false);
            temp_DiceBtn.gameObject.SetActive(false);
            tm_DiceShadow.gameObject.SetActive(false);
            // The scale is the smaller of width/1200 and height/720; for example, a 2400 by 1080
            // screen gives min(2, 1.5) = 1.5, so the rect is 1500 by 780, centred, and shifted by
            // 30*1.5 = 45 on y.
            float Xp = BY_GlobalData.w_Screen * 1f / 1200f;
            float Yp = BY_GlobalData.h_Screen * 1f / 720f;
            float Tp = Mathf.Min(Xp, Yp);
            float poitionX = (Screen.width / 2) - (1000 * Tp / 2);
            float poitionY = (Screen.height / 2) - (520 * Tp / 2) + 30 * Tp;
            float width = 1000 * Tp;
            float height = 520 * Tp;
            string shotPath = ScreenCapture.GetScreenCaptureSavePath() + "ClubDice_1.png";
            StartCoroutine(ScreenCapture.CaptureByRect(gameText, new Rect(poitionX, poitionY, width, height), new Callback<byte[]>(CallBack_ScreenCapture), 0, shotPath, false));
        }
        /// <summary>
        /// Runs when the capture finishes: shows again what SetDiceShareScreen hid, reapplies the
        /// button layout, and opens the share window with code 17 and the amount from the open
        /// award window's first row, so the award window must still be open.
        /// </summary>
        public void CallBack_ScreenCapture(byte[] data)
        {
            spr_barbg.gameObject.SetActive(true);
            dicecup.gameObject.SetActive(true);
            dicecup_shadow.gameObject.SetActive(true);
            temp_Diceinfo.gameObject.SetActive(true);
            dg.gameObject.SetActive(true);
            temp_DiceBtn.gameObject.SetActive(true);
            tm_DiceShadow.gameObject.SetActive(true);
            SetUIShow();
            UIManager.OpenUI(UI_Id.UIId_GameShare, new int[] { 17, UI_ShowAwardUI07.self.curExParam.list_Award[0][1] });
        }

        public void PlayDragonAni()
        {
            ani_dragon.Play("show0");
        }

        /// <summary>
        /// Opens the panel: records today's midnight as enterTime, hides the lobby panels and fills
        /// the arrays. It then restores either an empty hand with the cup's idle animation, or the
        /// saved hand with dice turned to their faces, kept sixes listed and the cup placed at
        /// fixed positions. Finally it loads the change counters, applies the roll reset times and
        /// lays out the buttons and labels.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            isShareZone = false;
            lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            //进入界面下的时间
            enterTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
            tweenScaleFishCoin = lab_FishCoin.transform.GetComponent<TweenScale>();
            UI_Faction.self.gameObject.SetActive(false);
            UI_Lb_Top.self.HideUI();
            UI_Lb_Bottom.self.HideUI();
            tab_Award = panel_Award.transform.FindChild("tab_Award");
            awardClone = panel_Award.transform.FindChild("awardClone").gameObject;
            cupAnimator = tm_dicecup.GetComponent<Animator>();
            eff_baodian = tm_dicecup.FindChild("eff_baodian");
            animationArr[0] = ani_dice1;
            animationArr[1] = ani_dice2;
            animationArr[2] = ani_dice3;

            animationArr[3] = ani_dice4;
            animationArr[4] = ani_dice5;
            animationArr[5] = ani_dice6;
            actSprArr[0] = spr_Act1;
            actSprArr[1] = spr_Act2;

            actSprArr[2] = spr_Act3;
            actSprArr[3] = spr_Act4;
            actSprArr[4] = spr_Act5;
            actSprArr[5] = spr_Act6;
            // Each fly effect's starting position is saved in vecArr here; this is the spot
            // SetDiceEnd returns it to.
            for (int i = 0; i < 6; i++)
            {
                flyeffObjArr[i] = this.transform.FindChild("tm_eff_fly/eff_shaizi_fly_" + (i + 1)).gameObject;
                vecArr[i] = this.transform.FindChild("tm_eff_fly/eff_shaizi_fly_" + (i + 1)).localPosition;
                diceTmArr[i] = this.transform.FindChild("tm_dicecup/tm_parent/dice" + (i + 1) + "_tm/dice" + (i + 1));
            }

            lab_NextRestTime.text = "投掷次数重置时间\n00:00,12:00";
            btn_Roll.transform.localPosition = new Vector3(0, -150, 0);
            lab_RestRoll.text = FactionData.restRollCount.ToString();
            eff_baodian.gameObject.SetActive(false);

            eff_baodian.GetComponent<Delay>().enabled = false;
            anichangeList.Clear();
            if (lobbyPlayerNode.diceLen == 0)//骰子数量为0，视为手中没有骰子。
            {
                curState = 0;
                cupAnimator.enabled = false;
                for (int i = 0; i < 6; i++)
                {
                    animationArr[i].Stop();
                }
                ShowAwardCount();

                tm_DiceShadow.gameObject.SetActive(false);
                ani_Shaizhong.enabled = true;
                ani_Shaizhong.Play("eff_shaizhong_cx");

            }
            else
            {
                curState = 1;
                // The lock is raised and then released at once through SendingMsgEnd below, which
                // also resets the grey backgrounds.
                isSending = true;
                cupAnimator.enabled = false;
                for (int i = 0; i < 6; i++)
                {
                    animationArr[i].Stop();
                    curNumberArr[i] = lobbyPlayerNode.list_DiceNum[i];
                    // A face value v takes rotation diceStateRateArr[v - 1]; for example, a 3 uses
                    // the third entry.
                    diceTmArr[i].localRotation = Quaternion.Euler(diceStateRateArr[curNumberArr[i] - 1]);
                    if (curNumberArr[i] == 6)
                    {
                        // Sixes in the restored hand are listed as kept, so a later change leaves
                        // them alone and ShowNumber slots new sixes after them.
                        anichangeList.Add(animationArr[i]);
                    }
                }
                ani_Shaizhong.enabled = false;
                // With the cup Animator off, the cup and its shadow are set directly to fixed
                // positions.
                dicecup.localPosition = new Vector3(-338, 40, 0);
                dicecup_shadow.localPosition = new Vector3(-340, 40, 0);
                tm_DiceShadow.gameObject.SetActive(true);
                ShowAwardCount();
                this.SendingMsgEnd();

            }
            // The counters are read after ShowAwardCount has run above but before SetUIShow, which
            // needs them for the free or paid change choice.
            freeChangeTime = FactionData.freeChangeTime;
            totleChange = lobbyPlayerNode.changetotleTime;
            curRound = lobbyPlayerNode.changeThisTime;

            //判断骰子次数的重置时间是哪个（重置次数是隔天00：00和中午12点是重置的）
            long time_13 = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 12, 0, 0);
            // time_13 is noon today and time_14 the last second of today, the two possible next
            // reset times; is_renovate is set when the stored reset time is at or before today's
            // midnight, so it fell due on an earlier day.
            long time_14 = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 23, 59, 59);
            bool is_renovate = false;
            long time_Today_0 = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
            CPrint.printString(TAG + "time_Today_0 = " + time_Today_0);
            if (lobbyPlayerNode.nextResetTime <= Sdk.Tools.UnityTimeToJavaTime(time_Today_0))
            {
                is_renovate = true;
            }
            //判断骰子次数的重置时间是否到了或者是过了（如果过了则重新赋值）
            if (lobbyPlayerNode.nextResetTime <= Sdk.Tools.UnityTimeToJavaTime(BY_GlobalData.GetServerTime()))
            {
                // When the stored reset time has passed, the used rolls are zeroed locally and the
                // next reset moves to noon if now is before noon, otherwise to the end of today;
                // opening at 09:00 sets noon, and opening at 15:00 sets 23:59:59.
                lobbyPlayerNode.rollTime = 0;
                if (BY_GlobalData.GetServerTime() < time_13)
                {
                    lobbyPlayerNode.nextResetTime = Sdk.Tools.UnityTimeToJavaTime(time_13);
                }
                else
                {
                    lobbyPlayerNode.nextResetTime = Sdk.Tools.UnityTimeToJavaTime(time_14);
                }
            }

            CPrint.printString(TAG + "num_HaveDice = " + lobbyPlayerNode.rollTime + ",totleChange = " + totleChange+",curRound = "+curRound + ",curState = "+curState);
            this.panel_Award.gameObject.SetActive(false);
            SetUIShow();

            // A hand held across a reset with no roll made since: only the get button stays,
            // centred, so the old hand must be claimed before any change.
            if (lobbyPlayerNode.rollTime == 0 && curState == 1 && is_renovate == true)
            {
                this.btn_Get.transform.localPosition = new Vector3(0, -145, 0);
                this.btn_Fen.gameObject.SetActive(false);
                this.lab_Free.gameObject.SetActive(false);
                this.btn_Change.gameObject.SetActive(false);
            }
            if (tab_Award.childCount == 0)
            {
                InitAwardList();
            }
            ShowDiceInfo();
            // With every roll used and no dice in hand, the reset-time note replaces the today
            // line.
            if (FactionData.restRollCount == lobbyPlayerNode.rollTime && curState == 0)
            {
                lab_NextRestTime.gameObject.SetActive(true);
                lab_Today.gameObject.SetActive(false);
            }
            else
            {
                lab_NextRestTime.gameObject.SetActive(false);
                lab_Today.gameObject.SetActive(true);
            }

            lab_Diamond.text = lobbyPlayerNode.m_iIntegral.ToString();
            lab_FishCoin.text = lobbyPlayerNode.fishCoin.ToString();
            lab_MaxAwardCount.text = string.Empty + FactionData.GetDiceAwadStrByNum(6);
            SetBtnsToGray(false);
            PlayUIOpenVClose();
            this.gameObject.SetActive(true);
        }

        #region 消息
        /// <summary>
        /// The three requests share a body holding only the header and differ by message id: 321
        /// roll, 322 change, 323 claim. HandleInfoRes handles replies with the same ids.
        /// </summary>
        public static void SendMsg_DiceStart()
        {
            CPrint.printString(TAG + "SendMsg_DiceStart");
            sendMsg_DiceStart m_msg = new sendMsg_DiceStart();
            BY_LbHttpMsgReq.HttpSendMsg(321, m_msg, true);
        }

        public static void SendMsg_DiceChange()
        {
            CPrint.printString(TAG + "SendMsg_DiceChange");
            sendMsg_DiceStart m_msg = new sendMsg_DiceStart();
            BY_LbHttpMsgReq.HttpSendMsg(322, m_msg, true);
        }

        public static void SendMsg_DiceEnd()
        {
            CPrint.printString(TAG + "SendMsg_DiceEnd");
            sendMsg_DiceStart m_msg = new sendMsg_DiceStart();
            BY_LbHttpMsgReq.HttpSendMsg(323, m_msg, true);
        }

        /// <summary>
        /// Sequential layout keeps the header as the first and only field of the request body.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendMsg_DiceStart
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }
        /// <summary>
        /// Handles replies by id. Roll and change replies carry six ints, read from byte offset 4,
        /// that replace the dice faces in both the panel and the player node; nothing is read from
        /// the claim reply. A null or empty payload is ignored. Roll and change reach the panel
        /// through self, while the claim also works when self is null.
        /// </summary>
        public static void HandleInfoRes(int msgType, byte[] pMsg)
        {

            if (pMsg == null || pMsg.Length <= 0)
            {
                return;
            }
            BY_LbPlayerNode lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            if (msgType == 321)//开始
            {
                isSending = true;
                DataInputStream tempDataSt = new DataInputStream(pMsg, 4);
                lobbyPlayerNode.list_DiceNum.Clear();
                for (int i = 0; i < 6; i++)
                {
                    self.curNumberArr[i] = tempDataSt.ReadInt();
                    lobbyPlayerNode.list_DiceNum.Add(self.curNumberArr[i]);
                    CPrint.printString("i = " + i + ",curNumberArr[i] = " + self.curNumberArr[i]);
                }

                // Each roll reply uses one roll of the period; diceLen 6 marks the hand as held
                // for the next ShowUI.
                lobbyPlayerNode.rollTime++;

                CPrint.printString(TAG + "lobbyPlayerNode.rollTime2 = " + lobbyPlayerNode.rollTime);

                lobbyPlayerNode.diceLen = 6;

                self.cupAnimator.enabled = true;
                // Turning the cup object off and on restarts its animations from the beginning for
                // this roll.
                self.tm_dicecup.gameObject.SetActive(false);
                self.tm_dicecup.gameObject.SetActive(true);
                self.ani_Shaizhong.enabled = true;
                self.ani_Shaizhong.Play("eff_shaizhong");
                self.tm_DiceShadow.gameObject.SetActive(false);
                self.Invoke("ShowDiceShadow", 3f);

                self.eff_baodian.gameObject.SetActive(true);
                self.eff_baodian.GetComponent<Delay>().enabled = true;
                // Timeline after the reply: buttons grey at once, shadow and numbers at 3 s, award
                // row at 4.5 s, and unlock at 5 s.
                self.RoundDice();
                self.Invoke("ShowNumber", 3f);
                self.Invoke("ShowAwardCount", 4.5f);
                self.Invoke("SendingMsgEnd", 5f);
                self.SetBtnsToGray(true);
            }
            else if (msgType == 322)//换一次
            {
                DataInputStream tempDataSt = new DataInputStream(pMsg, 4);
                lobbyPlayerNode.list_DiceNum.Clear();
                for (int i = 0; i < 6; i++)
                {
                    self.curNumberArr[i] = tempDataSt.ReadInt();
                    lobbyPlayerNode.list_DiceNum.Add(self.curNumberArr[i]);
                    CPrint.printString("i = " + i + ",curNumberArr[i] = " + self.curNumberArr[i]);
                }

                CPrint.printString(TAG + "");
                // Changes past the first five charge the price SetUIShow stored: a negative
                // diamond amount for prop 1 is applied, and the diamond label is refreshed.
                if (self.totleChange >= 5)
                {
                    List<int[]> temp_changeList = new List<int[]>();
                    int[] changeCost = { 1, -self.changeCost };
                    temp_changeList.Add(changeCost);
                    GoodsNetSender.AddAward(temp_changeList.ToArray(), 1, true);
                    self.SetMoneyEtc(1, lobbyPlayerNode.m_iIntegral);
                }

                // The player node's change counts and the panel's copies go up together, so
                // SetUIShow prices the next change from the new totals.
                lobbyPlayerNode.diceLen = 6;
                lobbyPlayerNode.changeThisTime++;
                lobbyPlayerNode.changetotleTime++;
                self.totleChange++;
                self.curRound++;

                self.RoundDice();
                // Unlike a roll, the numbers play at once and the award row follows at 1.5 s;
                // clicks unlock through the 2.5-second timer set in OnClick.
                self.ShowNumber();
                self.Invoke("ShowAwardCount", 1.5f);
                self.SetBtnsToGray(true);
            }
            else if (msgType == 323)//领取奖励
            {
                // With the panel closed, the sixes are counted from the stored hand instead of
                // curNumberArr.
                int sixCount = self != null ? self.GetActNum() : lobbyPlayerNode.list_DiceNum.FindAll(d => d == 6).Count;
                CPrint.printString(TAG + "标志数量：" + sixCount);
                int fishCount = FactionData.GetDiceAwadStrByNum(sixCount);
                //增加游戏内的金币数量
                lobbyPlayerNode.fishCoin += fishCount;
                // fishCoin is raised locally, and the same amount is shown as one [6, amount]
                // award row, as in ShowMaxAward.
                int[][] awardList = Sdk.Tools.splitStrToIntArr2("6," + fishCount, "|", ",", false);
                UI_ShowAwardUI07.ExParam exParam = new UI_ShowAwardUI07.ExParam();
                exParam.list_Award = awardList;
                exParam.fromType = UI_ShowAwardUI07.FromType.FromType_Dice;
                UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI07, exParam);

                // The panel may already be closed, so only the stored dice state is cleared.
                if (self == null)
                {
                    lobbyPlayerNode.list_DiceNum.Clear();
                    lobbyPlayerNode.diceLen = 0;
                    lobbyPlayerNode.changeThisTime = 0;
                    return;
                }
                self.ani_dragon.Play("shengli");
                self.Invoke("PlayDragonAni", 2.267f);
                // Set by the get click when the hand was from an earlier day; the roll and change
                // counters restart along with the hand.
                if (self.isNextDay)
                {
                    lobbyPlayerNode.changetotleTime = 0;
                    lobbyPlayerNode.rollTime = 0;
                    self.num_HaveDice = 0;
                    self.totleChange = 0;
                }
                // Clears the hand in both the panel and the player node, so the next ShowUI opens
                // with no dice and SetUIShow shows the roll button.
                self.anichangeList.Clear();
                self.curState = 0;
                lobbyPlayerNode.list_DiceNum.Clear();
                lobbyPlayerNode.diceLen = 0;
                lobbyPlayerNode.changeThisTime = 0;
                self.curRound = 0;
                self.SetUIShow();
                self.spr_Award.gameObject.SetActive(false);
                self.SetDiceEnd();
                // curState was just set to 0, so this shows the reset note only when every roll of
                // the period has been used.
                if (FactionData.restRollCount == lobbyPlayerNode.rollTime && self.curState == 0)
                {
                    self.lab_NextRestTime.gameObject.SetActive(true);
                    self.lab_Today.gameObject.SetActive(false);
                }
                else
                {
                    self.lab_NextRestTime.gameObject.SetActive(false);
                    self.lab_Today.gameObject.SetActive(true);
                }
                for (int i = 0; i < 6; i++)
                {
                    self.actSprArr[i].gameObject.SetActive(false);
                }
            }
        }
        #endregion
    }

}
