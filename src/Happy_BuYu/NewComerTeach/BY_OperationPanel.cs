/*
 * Runs the newcomer-teaching operation panel, which has six buttons: four prop slots and two skill
 * slots (violent and avatar), plus a pause button and one shared tip overlay. Start caches the
 * child widgets by name and hides the panel. Init lays the buttons out, loads per-user PlayerPrefs
 * flags and starts the repeating timers. A click picks a slot, and that slot decides between the
 * prop path (JudgeUseProp, JudgeBuyProp) and the skill path (JudgeUseSkill) on Teach_PlayerNode;
 * alert-panel callbacks later read m_iLastPropClick to finish a purchase. UpdateFiveMs counts down
 * the per-slot cooldowns that UpdatePropCdTime and UpdateSkillCdTime load, and redraws the masks.
 * CheckTip, NewerGuide and HideTip share the overlay, using m_iCurTipStatus to track which tip is
 * showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Util;
using PokerCommon.Util;
using PokerCommon.Model.Msg;
using PokerCommon.Music;
using Happy_BuYus.Util;
using Happy_BuYu.Lobby;
using Happy_BuYu.NewComerTeach;

namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// Overrides BY_BasePanel's OnClick for the button clicks, and Start calls base.Start before
    /// doing its own setup.
    /// </summary>
    public class BY_OperationPanel : BY_BasePanel
    {
        private const String TAG = "BY_OperationPanel ";

        /// <summary>
        /// Every per-slot array below is sized by this count and indexed in the same order as
        /// btnArr_Prop.
        /// </summary>
        private const int count_PropOpItem = 6; // 操作道具按钮数量
        /// <summary>
        /// These are slot indexes into btnArr_Prop and every per-slot array; PropFlyToCountEff uses
        /// them to map a prop id to its count label.
        /// </summary>
        public const int index_PropOpItem_LockFish = 0;
        private const int index_PropOpItem_Ice = 1;
        private const int index_PropOpItem_Cucurbit = 2;
        public const int index_PropOpItem_Violent = 3;
        public const int index_PropOpItem_Avatar = 4;
        private const int index_PropOpItem_Nbomb = 5;

        /// <summary>
        /// 道具操作按钮数组（锁定、冰冻、葫芦、狂暴、一键、超级炸弹）
        /// </summary>
        private List<UIButton> btnArr_Prop = new List<UIButton>();
        /// <summary>
        /// tip_obj is one overlay reused for every tip and for the newcomer guide; CheckTip and
        /// NewerGuide reposition it and switch its arrow, circle and hand effects for each kind of
        /// tip.
        /// </summary>
        public UILabel tip_obj;
        public UILabel tip_lab;
        public GameObject tip_lab_Bg;
        public UISprite tip_bg_spr;
        Transform tm_Arrow;
        public UISprite spr_Arrow;
        public UISprite spr_yingdao_shou;
        GameObject go_Eff_Shou;
        GameObject go_Eff_Shou_B;
        Transform tm_Circle;
        public static BY_OperationPanel instance;
        // 道具操作按钮上方的价格
        UISprite[] sprArr_PropPrice = new UISprite[count_PropOpItem];
        UILabel[] labArr_PropPrice = new UILabel[count_PropOpItem];
        /// <summary>
        /// Holds the prop id for each slot, in btnArr_Prop order. An id above 0 sends a click down
        /// the prop path (HandleOperationProp, BuyProp). The two 0 entries mark slots 3 and 4 as
        /// skills, whose ids come from playerNode.GetViolent and GetAvatar at click time.
        /// UpdatePropNum skips the 0 entries.
        /// </summary>
        static int[] propNumArr = new int[] {
            310,      // 锁定
            309,      // 冰冻
            364,      // 加农炮
            0,        // 狂暴
            0,        // 一键
            368         // 超级炸弹
        };
        // 道具操作按钮上显示持有数量的标签
        UILabel[] labArr_PropCount = new UILabel[count_PropOpItem];
        /// <summary>
        /// These are the scale tweens on the count labels; Start rewinds and disables each one, and
        /// PropFlyToCountEff replays one when a prop arrives.
        /// </summary>
        TweenScale[] twSArr_PropCount = new TweenScale[count_PropOpItem];
        /// <summary>
        /// This is one shared from/to pair. Start overwrites it for every label that has a tween,
        /// so the values of the last such slot are the ones PropFlyToCountEff applies to every
        /// slot.
        /// </summary>
        Vector3 startValue_TwS_PropCount = Vector3.zero;
        Vector3 endValue_TwS_PropCount = Vector3.zero;
        // 道具操作按钮上显示未解锁的图标
        UISprite[] sprArr_PropLock = new UISprite[count_PropOpItem];
        //道具技能L1 L2
        UISprite[] sprArr_PropLv1 = new UISprite[count_PropOpItem];
        UISprite[] sprArr_PropLv2 = new UISprite[count_PropOpItem];

        // 倒计时遮罩
        private List<UISprite> m_lisMask = new List<UISprite>();
        /// <summary>
        /// Holds the remaining cooldown per slot. UpdatePropCdTime and UpdateSkillCdTime load it,
        /// UpdateFiveMs subtracts propCdTime_Change each tick, and OnClick and HandleLock refuse a
        /// slot while its value is above 0.
        /// </summary>
        private int[] m_arrPropCdTime = new int[count_PropOpItem];    // 道具CD时间
        /// <summary>
        /// This step matches the 0.05 s repeat of UpdateFiveMs, so a cooldown of 3000 empties after
        /// 60 ticks, about 3 seconds.
        /// </summary>
        public const int propCdTime_Change = 50;    // 道具冷却时间变化量（毫秒）
        private bool[] m_bShowBuyPropTip = new bool[count_PropOpItem];   // 是否显示购买道具提示
        /// <summary>
        /// ConfirmBuyProp and OnSelectNoTipAgain run later as alert callbacks and read this to know
        /// which slot to act on; -1 makes both of them return without doing anything.
        /// </summary>
        private int m_iLastPropClick = -1;  // 上一次按了哪个道具按钮
        public UIButton prop_1_btn; // 锁定按钮
        public UIButton prop_2_btn; // 冰冻按钮
        public UIButton prop_3_btn; // 葫芦
        public UIButton prop_4_btn; // 狂暴按钮
        public UIButton prop_5_btn; // 一键按钮
        public UIButton prop_6_btn; // 超级炸弹
        /// <summary>
        /// Local position of the third button, taken in Start and taken again in Init after the
        /// iPad shift.
        /// </summary>
        private Vector3 posInit_Btn_3;
        public UISprite spr_Prop3;
        public UISprite spr_Prop3_2;    // 加农炮背景图
        /// <summary>
        /// 加农炮遮罩
        /// </summary>
        public UISprite prop_3_mask_2;

        /// <summary>
        /// These are the cooldown masks in slot order; Start adds them to m_lisMask, and their
        /// fillAmount shows the share of the cooldown still left.
        /// </summary>
        public UISprite prop_1_mask;
        public UISprite prop_2_mask;
        public UISprite prop_3_mask; // 加农炮遮罩
        public UISprite prop_4_mask;
        public UISprite prop_5_mask; // 一键道具遮罩
        public UISprite prop_6_mask; // 超级炸弹遮罩

        public UISprite prop_des_spr;
        public UILabel prop_des_lab;
        private bool m_bAlreadyTipLock = false;	// 已经提示过锁头可以更便捷了
        private bool m_bAlreadyTipMatch = false;  // 已经提示过参加大奖赛了
        private bool m_bAlreadyTipViolent = false;    // 已经提示过使用狂暴加V3了
        private bool m_bAlreadyTipMatchGemAward = false;    // 已经提示过可领钻石
        private int m_iCurTipStatus = 0;    // 当前正在提示的状态：0代表没有提示信息显示
        /// <summary>
        /// When true, JudgeAutoFire clicks the lock button each second while its mask is hidden.
        /// </summary>
        private bool m_bAutoFire;
        bool m_bIsNeedShowPropDes;
        /// <summary>
        /// Latches the end of the newcomer guide. NewerGuide(false) then runs its hide,
        /// rescheduling and record only once, even though Update calls it on every frame the mouse
        /// is held.
        /// </summary>
        private bool m_bIsAlredayStopNewerGuide;
        /// <summary>
        /// Both fields are cached in Start; UpdatePropNum and several other methods reload them
        /// from the singletons when they are null.
        /// </summary>
        Teach_PlayerNode playerNode;
        BY_GameGlobalParam globalParams;
        public UIButton btn_Pause;
        bool isHaveSetIPadPos = false;
        Transform tm_bottom_prop_1_btn;
        Transform tm_bottom_prop_2_btn;
        /// <summary>
        /// Holds the y shift the iPad layout in Init applied to each slot; entries stay 0
        /// otherwise. CheckTip adds entry 0 so the lock tip stays beside the lock button.
        /// </summary>
        float[] move_dis_abs_Y_btnArr_Prop;
        /// <summary>
        /// 射击按钮倒计时
        /// </summary>
        public UILabel lab_shootAutoTime;
        /// <summary>
        /// 免费
        /// </summary>
        public UISprite spr_free;
        /// <summary>
        /// 射击按钮
        /// </summary>
        public UIButton shootAuto_btn;

        /// <summary>
        /// Caches widget references by child name and hides the panel until Init shows it. For each
        /// button, a missing child leaves that slot's array entry null.
        /// </summary>
        public override void Start()
        {
            base.Start();
            isHaveSetIPadPos = false;
            // 为了适配iPad，现在没有中间按钮了，所以只需要在启动时先隐藏掉即可（动态设置按钮位置可能会出现一闪一闪的情况）
            this.gameObject.SetActive(false);
            playerNode = Teach_PlayerNode.m_instance;
            this.globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            tip_lab_Bg = tip_lab.transform.parent.gameObject;

            btnArr_Prop.Add(prop_1_btn); // 第一个按钮是锁定
            btnArr_Prop.Add(prop_2_btn); // 第二个按钮是冰冻
            btnArr_Prop.Add(prop_3_btn);   // 第三个按钮是加农炮
            btnArr_Prop.Add(prop_4_btn); // 第四个按钮是狂暴
            btnArr_Prop.Add(prop_5_btn); // 第五个按钮是一键
            btnArr_Prop.Add(prop_6_btn); // 第六个按钮是超级炸弹

            // Sized from btnArr_Prop so it lines up with the slot indexes.
            move_dis_abs_Y_btnArr_Prop = new float[btnArr_Prop.Count];
            posInit_Btn_3 = prop_3_btn.transform.localPosition;
            for (int i = 0; i < btnArr_Prop.Count; i++)
            {
                UIButton propOpBtn = btnArr_Prop[i];
                // 价格背景图
                Transform tm_price = propOpBtn.transform.FindChild("prop_price");
                sprArr_PropPrice[i] = tm_price != null ? tm_price.GetComponent<UISprite>() : null;
                // 价格标签
                tm_price = sprArr_PropPrice[i].transform.FindChild("price_lab");
                labArr_PropPrice[i] = tm_price != null ? tm_price.GetComponent<UILabel>() : null;

                // 数量标签
                Transform tm_num = propOpBtn.transform.FindChild("prop_num_lab");
                labArr_PropCount[i] = tm_num != null ? tm_num.GetComponent<UILabel>() : null;
                // 锁头图标
                Transform tm_lock = propOpBtn.transform.FindChild("lock_spr");
                sprArr_PropLock[i] = tm_lock != null ? tm_lock.GetComponent<UISprite>() : null;

                Transform tm_lv1 = propOpBtn.transform.FindChild("LV1");
                sprArr_PropLv1[i] = tm_lv1 != null ? tm_lv1.GetComponent<UISprite>() : null;
                Transform tm_lv2 = propOpBtn.transform.FindChild("LV2");
                sprArr_PropLv2[i] = tm_lv2 != null ? tm_lv2.GetComponent<UISprite>() : null;
                if (labArr_PropCount[i] != null)
                {
                    // The count pulse starts rewound and disabled; only PropFlyToCountEff plays
                    // it.
                    twSArr_PropCount[i] = labArr_PropCount[i].GetComponent<TweenScale>();
                    if (twSArr_PropCount[i] != null)
                    {
                        twSArr_PropCount[i].ResetToBeginning();
                        twSArr_PropCount[i].enabled = false;
                        this.startValue_TwS_PropCount = twSArr_PropCount[i].from;
                        this.endValue_TwS_PropCount = twSArr_PropCount[i].to;
                    }
                }
            }

            // Added in the same order as btnArr_Prop, so m_lisMask[i] is the mask of slot i.
            m_lisMask.Add(prop_1_mask);
            m_lisMask.Add(prop_2_mask);
            m_lisMask.Add(prop_3_mask);
            m_lisMask.Add(prop_4_mask);
            m_lisMask.Add(prop_5_mask);
            m_lisMask.Add(prop_6_mask);

            // These are the pieces of the single tip overlay, switched on and off per tip by
            // CheckTip and NewerGuide.
            tm_Arrow = tip_obj.transform.Find("tm_Arrow");
            go_Eff_Shou = tip_obj.transform.Find("eff_tip").gameObject;
            go_Eff_Shou_B = tip_obj.transform.Find("eff_tip_B").gameObject;
            tm_Circle = tip_obj.transform.Find("tm_Circle");
            tip_obj.gameObject.SetActive(false);
            m_bAlreadyTipLock = false;
            m_bAlreadyTipMatch = false;
            m_bAlreadyTipViolent = false;
            m_bAlreadyTipMatchGemAward = false;
            m_bIsNeedShowPropDes = false;
            // The description and the auto-shoot widgets start hidden.
            this.prop_des_spr.gameObject.SetActive(false);
            this.lab_shootAutoTime.gameObject.SetActive(false);
            this.spr_free.gameObject.SetActive(false);
            this.shootAuto_btn.gameObject.SetActive(false);
        }

        /// <summary>
        /// Lays out and shows the panel, then loads per-user state from PlayerPrefs and starts the
        /// repeating work. It depends on Start having run, because it reads the cached arrays and
        /// playerNode.
        /// </summary>
        public void Init()
        {
            var tmpPanelTm = this.transform.parent;
            // Adjusts the lock and ice buttons against the parent panel's right anchor.
            GameTools.PosAdjust_RightAnchor(tmpPanelTm, this.prop_1_btn.gameObject);
            GameTools.PosAdjust_RightAnchor(tmpPanelTm, this.prop_2_btn.gameObject);
            // The iPad layout is applied once per Start, guarded by isHaveSetIPadPos, so a second
            // Init does not shift the buttons again.
            if (BY_GlobalData.isIPad && !isHaveSetIPadPos)
            {
                isHaveSetIPadPos = true;
                tm_bottom_prop_1_btn = prop_1_btn.transform;
                tm_bottom_prop_2_btn = prop_2_btn.transform;
                for (int i = 0; i < this.btnArr_Prop.Count; i++)
                {
                    // The first pass records each button's original y.
                    move_dis_abs_Y_btnArr_Prop[i] = this.btnArr_Prop[i].transform.localPosition.y;
                }
                GameTools.SetIPadPosY(tm_bottom_prop_1_btn, 0f);
                GameTools.SetIPadPosY(tm_bottom_prop_2_btn, 0f);
                // Buttons from slot 2 on drop by 35 + 10 × i: 55 for slot 2, rising to 85 for slot
                // 5.
                for (int i = 2; i < this.btnArr_Prop.Count; i++)
                {
                    this.btnArr_Prop[i].transform.localPosition = new Vector3(this.btnArr_Prop[i].transform.localPosition.x, this.btnArr_Prop[i].transform.localPosition.y - 35f - 10 * i, this.btnArr_Prop[i].transform.localPosition.z);
                }
                this.posInit_Btn_3 = this.prop_3_btn.transform.localPosition;
                for (int i = 0; i < this.btnArr_Prop.Count; i++)
                {
                    // The second pass turns each stored y into the shift itself (new y minus old),
                    // giving -55 for slot 2; slots 0 and 1 get whatever SetIPadPosY changed.
                    move_dis_abs_Y_btnArr_Prop[i] = this.btnArr_Prop[i].transform.localPosition.y - move_dis_abs_Y_btnArr_Prop[i];
                }
            }
            this.gameObject.SetActive(true);
            // The three daily tip keys store the day of year on which the tip was shown, so a
            // match here means it was already shown today. A tip shown on day 45 stores 45, and a
            // run on day 46 finds no match and allows the tip again.
            int iTheDayOfToday = DateTime.Now.DayOfYear;
            // 每日参加大奖赛提示（当天提示过后不再提示）

            if(PlayerPrefs.GetInt("matchTipDate_"+playerNode.m_iUserID,-1)==iTheDayOfToday)
            {
                this.m_bAlreadyTipMatch = true;
            }

            if (PlayerPrefs.GetInt("matchViolentTip_"+playerNode.m_iUserID,-1)==iTheDayOfToday)
            {
                this.m_bAlreadyTipViolent = true;
            }

            if (PlayerPrefs.GetInt("matchRedGemAwardTip_"+playerNode.m_iUserID,-1)==iTheDayOfToday)
            {
                this.m_bAlreadyTipMatchGemAward = true;
            }
           
            // Prices are filled here only for the first three slots; slots 3 and 4 get theirs in
            // RefreshSkill and slot 5 in CheckNBomberShow.
            labArr_PropPrice[0].text = BY_ShopProfiles.GetSysBuyAttri(propNumArr[0]).m_iBuyPrice.ToString();
            labArr_PropPrice[1].text = BY_ShopProfiles.GetSysBuyAttri(propNumArr[1]).m_iBuyPrice.ToString();
            labArr_PropPrice[2].text = BY_ShopProfiles.GetSysBuyAttri(propNumArr[2]).m_iBuyPrice.ToString();
            this.RefreshSkill();
            // 显示是否显示购买道具提示
            for (int i = 0; i < count_PropOpItem; i++)
            {
                // Any saved key for slot i and this user, whatever its value, turns the purchase
                // confirmation off; OnSelectNoTipAgain writes that key.
                if (PlayerPrefs.HasKey("NoTipAgainforBuyPorp" + i+playerNode.m_iUserID))
                {
                    m_bShowBuyPropTip[i] = false;
                }
                else
                {
                    m_bShowBuyPropTip[i] = true;
                }
            }

            // Draws counts and masks once straight away. UpdateFiveMs is then cancelled before it
            // is rescheduled, so repeated Init calls leave a single 0.05 s timer.
            this.UpdatePropNum();
            this.UpdateFiveMs();
            CheckNBomberShow();
            this.CancelInvoke("UpdateFiveMs");
            this.InvokeRepeating("UpdateFiveMs", 0.05f, 0.05f);
            // New players see the guide overlay first; CheckTip starts only after
            // NewerGuide(false) ends the guide.
            if (BY_GlobalData.g_bIsNewer == true)
            {
                this.NewerGuide(true);
            }
            else
            {
                this.CancelInvoke("CheckTip");
                this.InvokeRepeating("CheckTip", 15, 5);    // 定时检查是否出现提示
            }

            // Checks auto fire once a second, with the first check one second after Init.
            this.InvokeRepeating("JudgeAutoFire", 1, 1);

        }

        /// <summary>
        /// A hidden slot 0 mask is taken as the sign that the lock is off cooldown; the simulated
        /// click then passes through all the checks in OnClick.
        /// </summary>
        void JudgeAutoFire()
        {
            if (!this.m_bAutoFire) return;
            if (!m_lisMask[0].gameObject.activeSelf)
            {
                this.OnClick(this.prop_1_btn.gameObject);
            }
        }
        /// <summary>
        /// AI 锁定结束，自动发射要停掉
        /// </summary>
        public void StopLockFishAndAutoFire()
        {
            // Cancelling UpdateFiveMs also freezes every cooldown countdown and mask until
            // PlayLoackFishAndAutoFire restarts it.
            this.CancelInvoke("UpdateFiveMs");
            this.CancelInvoke("JudgeAutoFire");
        }
        /// <summary>
        /// 重新开启暂停锁定和自动发射
        /// </summary>
        public void PlayLoackFishAndAutoFire()
        {
            // Restarts both repeats with the same delays and intervals that Init uses.
            this.InvokeRepeating("UpdateFiveMs", 0.05f, 0.05f);
            this.InvokeRepeating("JudgeAutoFire", 1, 1);
        }

        /// <summary>
        /// Holding the first mouse button during the newcomer guide ends it, and
        /// m_bIsAlredayStopNewerGuide limits that to one run. Nothing here runs while
        /// m_bFirstRoomMaxWin is set.
        /// </summary>
        private void Update()
        {
            if (playerNode.m_bFirstRoomMaxWin) return;
            if (BY_GlobalData.g_bIsNewer && Input.GetMouseButton(0))
            {
                NewerGuide(false);
            }
        }

        /// <summary>
        /// 左下角道具和技能被点击
        /// </summary>
        override protected void OnClick(GameObject go)
        {
            if (CPrint.isPrint) Debug.Log("BY_OperationPanel OnClick() go = " + go.name);
            // The pause button is checked before the fire-pause and AllowClick gates, so it opens
            // the pause window even when those gates would refuse a prop click.
            if (go == btn_Pause.gameObject)
            {
                UIManager.OpenUI(UI_Id.UIId_GamePause, UI_GamePause.FromType.Type_NewPlayerTeach);
                return;
            }
            if (playerNode.m_bIsPauseFire) return;
            if (!UI_NewPlayerTeach.AllowClick) return;

            // Reset before matching, so a click that is refused or matches no slot leaves -1, and
            // a later alert callback then does nothing.
            m_iLastPropClick = -1;
            for (int i = 0; i < btnArr_Prop.Count; i++)
            {
                UIButton propOpBtn = btnArr_Prop[i];
                if (go == propOpBtn.gameObject)
                {
                    if (m_arrPropCdTime[i] > 0)
                    {
                        break;
                    }
                    // Slots 0, 3 and 4 (lock, violent, avatar) share the daily use limit checked
                    // through IsOver_TodayUse(0).
                    if (i == 0 || i == 3 || i == 4)
                    {
                        if (BY_GlobalData.IsOver_TodayUse(0))
                        {
                            break;
                        }
                    }

                    m_iLastPropClick = i;
                    int iPropNum = propNumArr[i];
                    // Slots with a prop id go through HandleOperationProp. Using the lock prop
                    // (310) also closes the lock tip through HideTip(3), which sets
                    // m_bAlreadyTipLock.
                    if (iPropNum > 0)
                    {
                        this.HandleOperationProp(iPropNum);
                        if (iPropNum == 310)
                        {
                            this.HideTip(3);
                        }
                    }
                    // 技能请求
                    else
                    {
                        // Skill slots pass the player's current skill id. If GetViolent or
                        // GetAvatar returns 0, HandleOperationSkill shows the VIP prompt instead.
                        if (i == index_PropOpItem_Violent) // 狂暴
                        {
                            HandleOperationSkill(playerNode.GetViolent());
                        }
                        else if (i == index_PropOpItem_Avatar)  // 一键
                        {
                            HandleOperationSkill(playerNode.GetAvatar());
                        }
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Runs the lock slot's click path without a button: it applies the same cooldown and
        /// daily-limit checks, and sets m_iLastPropClick to 0 so the buy callbacks act on the lock.
        /// </summary>
        public void HandleLock()
        {
            if (m_arrPropCdTime[0] > 0)
            {
                return;
            }
            if (BY_GlobalData.IsOver_TodayUse(0))
            {
                // 今日使用已满
                return;
            }

            m_iLastPropClick = 0;
            int iPropNum = propNumArr[0];
            if (iPropNum > 0)
            {
                this.HandleOperationProp(iPropNum);
                if (iPropNum == 310)
                {
                    this.HideTip(3);
                }
            }
        }
        /// <summary>
        /// 技能处理
        /// </summary>
        /// <param name="iSkillType"></param>
        private void HandleOperationSkill(int iSkillType)
        {
            // Checks run in order: fast match room, missing skill (id 0 or less), bet value under
            // 10, then playerNode.JudgeUseSkill. Only when all of them pass does it buy and use
            // the skill, after an optional confirmation.
            String strAlert = String.Empty;
            BY_GameGlobalParam gfgp = globalParams;

            // Falls back to the global parameters when the cached field is still null.
            if (gfgp == null)
            {
                gfgp = GDUtil.globalParams as BY_GameGlobalParam;
            }
            if (gfgp.m_bIsFastMatchRoom)  //快速赛房间，技能不可用
            {
                strAlert = TextLib.GetText("alert_102");
                InsideMsgUtil.SendInsideMsg("tipsShow", strAlert, gfgp.m_strFishChildKey);
                return;
            }

            // A skill id of 0 or less means the player does not have that skill; m_iLastPropClick
            // picks the VIP text, with 3 for violent and anything else for avatar.
            if (iSkillType <= 0)
            {
                if (m_iLastPropClick == 3)   // 低Vip狂暴特权引导购买更高Vip
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_103"),
                     null,
                     ShowVipPanel,
                     true,
                     null,
                     10);
                }
                else  // 低Vip一键特权引导购买更高Vip
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_104"),
                                     null,
                                     ShowVipPanel,
                                     true,
                                     null,
                                     10);
                }
                return;
            }

            // This uses the same bet-value threshold of 10 as HandleBuyProp.
            if (playerNode.m_iCurMaxBetValue < 10)
            {
                strAlert = TextLib.GetText("alert_105");
                InsideMsgUtil.SendInsideMsg("tipsShow", strAlert, gfgp.m_strFishChildKey);
                return;
            }

            // 判断技能有效性
            switch (playerNode.JudgeUseSkill(iSkillType, ref strAlert)) {
                case 1: // 提示性内容 如：CD时间至 
                    InsideMsgUtil.SendInsideMsg("tipsShow", strAlert, gfgp.m_strFishChildKey);
                    break;
                case 2: // 金币或钻石不足
                    InsideMsgUtil.SendInsideMsg("tipsShow", strAlert, gfgp.m_strFishChildKey);
                    break;
                case 3: // 钻石不足 武器升级
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_018"),
                        null,
                        ShowChargeGemPanel,
                        true,
                        null,
                        10);
                    break;
                default://通过升级判断 or 技能激活
                    // With the confirmation on, the message quotes the price shown on the slot's
                    // price label. The alert's confirm runs ConfirmBuyProp, and its extra choice
                    // runs OnSelectNoTipAgain.
                    if (IsShowBuyTip(iSkillType))
                    {
                        String strSkillName = string.Empty;
                        if (m_iLastPropClick == 3)    // 低Vip狂暴特权引导购买更高Vip
                        {
                            strSkillName += TextLib.GetText("alert_106", new object[] { labArr_PropPrice[m_iLastPropClick].text });
                        }
                        else if (m_iLastPropClick == 4)   // 低Vip一键特权引导购买更高Vip
                        {
                            strSkillName += TextLib.GetText("alert_107", new object[] { labArr_PropPrice[m_iLastPropClick].text });
                        }
                        else
                        {
                            // Only slots 3 and 4 have skill texts, so any other slot stops here
                            // without an alert and without buying.
                            return;
                        }
                        BY_AlertPanel.m_instance.Display(strSkillName,
                            null,
                            ConfirmBuyProp,
                            true,
                            null,
                            10,
                            null,
                            true,
                            OnSelectNoTipAgain);
                    }
                    else
                    {
                        // With the confirmation turned off, the skill is bought and used straight
                        // away.
                        ConfirmBuyProp();
                    }
                    break;
            }
        }
        public void ShowVipPanel()
        {
            UIManager.OpenUI(UI_Id.UIId_Lb_Vip, UI_Vip.openByUIButtom);
        }
        /// <summary>
        /// 处理使用锁定、冰冻和加农炮
        /// </summary>
        public void HandleOperationProp(int iPropId)
        {
            // Code 0 uses the prop, code 1 goes on to the purchase checks, codes 2 and 4 show
            // alerts, and code 3 returns before the button sound. Every other path, including
            // codes not listed, plays the sound.
            String strAlert = String.Empty;
            int iCode = playerNode.JudgeUseProp(iPropId, ref strAlert);
            if (CPrint.isPrint) CPrint.printWarning("BY_OperationPanel HandleOperationProp() iResult=" + iCode + ",content=" + strAlert);
            switch (iCode)
            {
                case 0: // 可以使用
                    playerNode.UseProp(iPropId);
                    break;
                case 1: // 检测道具的买卖
                    this.HandleBuyProp(iPropId);
                    break;
                case 2: // 提示性内容 如：CD时间至
                    if (globalParams == null)
                    {
                        globalParams = GDUtil.globalParams as BY_GameGlobalParam;
                    }
                    BY_AlertPanel.m_instance.Display(strAlert,
                        null,
                        null,
                        true,
                        null,
                        10);
                    break;
                case 3: // 道具不可使用
                    return;
                case 4: // 道具不可使用
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_108"),
                        null,
                        null,
                        true,
                        null,
                        10);
                    break;
            }
            // ===== 按钮音效
            MusicManage.PlayMusicByNum("by_btn_1");
        }

        private void HandleBuyProp(int iPropId)
        {
            // A bet value of at least 10 is needed before any purchase; the same 10 is passed into
            // the alert text.
            String strAlert = String.Empty;
            if (playerNode.m_iCurMaxBetValue < 10)
            {
                strAlert = TextLib.GetText("alert_109",new object[] { 10 });
                if (globalParams == null)
                {
                    globalParams = GDUtil.globalParams as BY_GameGlobalParam;
                }
                BY_AlertPanel.m_instance.Display(strAlert,
                    null,
                    null,
                    true,
                    null,
                    10);
                return;
            }
            // Code 0 asks for confirmation with the price and prop name, unless the player turned
            // that off for this prop. Code 1 offers the gem charge, and code 2 shows strAlert as a
            // tip. Other codes do nothing.
            int iCode = playerNode.JudgeBuyProp(iPropId, ref strAlert);
            switch (iCode)
            {
                case 0: // 可以购买
                    if (IsShowBuyTip(iPropId))
                    {
                        // 金币提示面板
                        int iPropPrice = BY_ShopProfiles.GetSysBuyAttri(iPropId).m_iBuyPrice;
                        String strPropName = BY_PropManage.GetPropDes(iPropId).GetPropName();
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_243",new object[] {iPropPrice,strPropName }),
                            null,
                            ConfirmBuyProp,
                            true,
                            null,
                            10,
                            null,
                            true,
                            OnSelectNoTipAgain);
                    }
                    else
                    {
                        ConfirmBuyProp();
                    }
                    break;
                case 1: // 钻石不足
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_018"),
                        null,
                        ShowChargeGemPanel,
                        true,
                        null,
                        10
                        );
                    break;
                case 2: // 提示性内容 如：CD时间至
                    if (globalParams == null)
                    {
                        globalParams = GDUtil.globalParams as BY_GameGlobalParam;
                    }
                    InsideMsgUtil.SendInsideMsg("tipsShow", strAlert, globalParams.m_strFishChildKey);
                    break;
            }
        }
        
        /// <summary>
        /// Alert callback that opens the red gem charge window.
        /// </summary>
        public void ShowChargeGemPanel()
        {
            UI_PayWait.ShowRedGemCharge(null);
        }

        /// <summary>
        /// Runs as an alert callback, so it rereads the slot from m_iLastPropClick. Props are
        /// passed to BuyProp. Skills are requested through UseSkillReq with the current skill id,
        /// followed by the button sound and HideTip(2), which closes a status 2 or 3 tip.
        /// </summary>
        private void ConfirmBuyProp()
        {
            if (m_iLastPropClick < 0) return;
            int iPropNum = propNumArr[m_iLastPropClick];
            // 购买道具
            if (iPropNum > 0)
            {
                playerNode.BuyProp(iPropNum);
            }
            // 购买技能，并使用
            else
            {
                if (m_iLastPropClick == index_PropOpItem_Violent) // 狂暴
                {
                    playerNode.UseSkillReq(playerNode.GetViolent());
                }
                else if (m_iLastPropClick == index_PropOpItem_Avatar)  // 一键
                {
                    playerNode.UseSkillReq(playerNode.GetAvatar());
                }
                // ===== 按钮音效
                MusicManage.PlayMusicByNum("by_btn_1");
                this.HideTip(2);
            }
        }

        /// <summary>
        /// Starts a prop slot's cooldown from BY_PropManage. Ids that are not on the panel are
        /// ignored, and the skill slots are set in UpdateSkillCdTime instead.
        /// </summary>
        public void UpdatePropCdTime(int iPropId)
        {
            switch (iPropId)
            {
                case 310:
                    m_arrPropCdTime[0] = BY_PropManage.GetPropUseCDTime(iPropId);
                    break;
                case 309:
                    m_arrPropCdTime[1] = BY_PropManage.GetPropUseCDTime(iPropId);
                    break;
                case 364:
                    m_arrPropCdTime[2] = BY_PropManage.GetPropUseCDTime(iPropId);
                    break;
                case 368:
                    m_arrPropCdTime[5] = BY_PropManage.GetPropUseCDTime(iPropId);
                    break;
            }
        }

        /// <summary>
        /// Both levels of each skill share one slot: 106 or 107 load slot 3, and 104 or 105 load
        /// slot 4, matching the Lv1 and Lv2 icons in RefreshSkill.
        /// </summary>
        public void UpdateSkillCdTime(int iSkillType)
        {
            switch (iSkillType)
            {
                case 106:
                case 107:
                    m_arrPropCdTime[3] = BY_SkillProfiles.GetActiveSkillAttri(iSkillType).m_iCdTime;
                    break;
                case 104:
                case 105:
                    m_arrPropCdTime[4] = BY_SkillProfiles.GetActiveSkillAttri(iSkillType).m_iCdTime;
                    break;
            }
        }

        /// <summary>
        /// Redraws the count, price and mask of the four prop slots (0, 1, 2 and 5); the skill
        /// slots are skipped because their id is 0. UpdateFiveMs calls this on every pass.
        /// </summary>
        public void UpdatePropNum()
        {
            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }
            for (int i = 0; i < btnArr_Prop.Count; i++)
            {
                int iPropNum = propNumArr[i];
                if (iPropNum <= 0) continue;
                PropInfoDef propInfo = playerNode.GetPropIDInfo(iPropNum);

                // When the slot is out of stock, the price replaces the count while the slot is
                // not cooling, and the mask covers it while it is cooling.
                if (propInfo == null || propInfo.iPropNum == 0)
                {
                    // 没有道具了，显示价格，让玩家去购买
                    labArr_PropCount[i].gameObject.SetActive(false);
                    if (m_arrPropCdTime[i] == 0)
                    {

                        sprArr_PropPrice[i].gameObject.SetActive(true);
                        labArr_PropPrice[i].gameObject.SetActive(true);
                        m_lisMask[i].gameObject.SetActive(false);
                        if (i == 2) // 下标为2 为加农炮
                        {
                            prop_3_mask_2.gameObject.SetActive(false);// 第3个按钮遮罩再加上加农炮2次遮罩
                        }
                    }
                    else
                    {
                        sprArr_PropPrice[i].gameObject.SetActive(false);
                        labArr_PropPrice[i].gameObject.SetActive(false);
                        if (i == 2) // 下标为2 为加农炮
                        {
                            // In the fast match room the cannon slot uses its second mask.
                            if (this.globalParams.m_bIsFastMatchRoom)
                            {
                                prop_3_mask_2.gameObject.SetActive(true);
                            }
                            else
                            {
                                m_lisMask[i].gameObject.SetActive(true);
                            }
                        }
                        else
                        {
                            m_lisMask[i].gameObject.SetActive(true);
                        }
                    }
                }
                else
                {
                    // When the slot is in stock, the count replaces the price and the mask is left
                    // to UpdateFiveMs.
                    labArr_PropCount[i].text = propInfo.iPropNum.ToString();
                    labArr_PropCount[i].gameObject.SetActive(true);
                    sprArr_PropPrice[i].gameObject.SetActive(false);
                    labArr_PropPrice[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 每0.05s发送执行
        /// </summary>
        void UpdateFiveMs()
        {
            // 更新冷却时间
            for (int i = 0; i < m_arrPropCdTime.Length; i++)
            {
                // Counts each active cooldown down by propCdTime_Change.
                if (m_arrPropCdTime[i] > 0)
                {
                    bool bCanCd = false;
                    // Only slot 0 can be paused: when BY_PlaneInfoPanel reports a pause, the lock
                    // cooldown skips this tick.
                    if (i == 0 && BY_PlaneInfoPanel.instance.IsPausePropCdTime(i, null))
                    {
                        bCanCd = true;
                    }
                    if (!bCanCd)
                    {
                        m_arrPropCdTime[i] -= propCdTime_Change;
                    }
                }
            }

            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }

            // 更新背景蒙版
            for (int i = 0; i < m_arrPropCdTime.Length; i++)
            {
                // Runs before each slot's mask is set, so the mask choice made below in this pass
                // overrides what UpdatePropNum set.
                UpdatePropNum();
                if (m_arrPropCdTime[i] > 0)
                {
                    if (i == 2) // 下标为2 为加农炮
                    {
                        if (this.globalParams.m_bIsFastMatchRoom)
                        {
                            prop_3_mask_2.gameObject.SetActive(true);
                        }
                        else
                        {
                            m_lisMask[i].gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        m_lisMask[i].gameObject.SetActive(true);
                    }
                    switch (i)
                    {
                        case 0:
                            // fillAmount is the remaining time over the full cooldown: 1500 of
                            // 3000 gives 0.5, so the mask shrinks from 1 toward 0.
                            m_lisMask[i].fillAmount = (float)m_arrPropCdTime[i] / (float)BY_PropManage.GetPropUseCDTime(310);
                            // The gun status is removed once the fill falls to 0.02 or less, or
                            // when only the last tick of the cooldown remains.
                            if (m_lisMask[i].fillAmount <= 0.02f || m_arrPropCdTime[i] <= propCdTime_Change)
                            {
                                Teach_GunMediator.m_Instance.m_gunContain.RemoveGunStatus(0, 6);
                                playerNode.m_dicLogicGunStatus.Remove(6);
                            }
                            break;
                        case 1:
                            m_lisMask[i].fillAmount = (float)m_arrPropCdTime[i] / (float)BY_PropManage.GetPropUseCDTime(309);
                            break;
                        case 2:
                            if (this.globalParams.m_bIsFastMatchRoom)
                            {
                                this.prop_3_mask_2.fillAmount = (float)m_arrPropCdTime[i] / (float)BY_PropManage.GetPropUseCDTime(364);
                            }
                            else
                            {
                                m_lisMask[i].fillAmount = (float)m_arrPropCdTime[i] / (float)BY_PropManage.GetPropUseCDTime(364);
                            }
                            break;
                        case 3:
                            // The skill slots divide by the cooldown of the player's current skill
                            // level.
                            m_lisMask[i].fillAmount = (float)m_arrPropCdTime[i] / (float)BY_SkillProfiles.GetActiveSkillAttri(playerNode.GetViolent()).m_iCdTime;
                            break;
                        case 4:
                            m_lisMask[i].fillAmount = (float)m_arrPropCdTime[i] / (float)BY_SkillProfiles.GetActiveSkillAttri(playerNode.GetAvatar()).m_iCdTime;
                            break;
                        case 5:
                            m_lisMask[i].fillAmount = (float)m_arrPropCdTime[i] / (float)BY_PropManage.GetPropUseCDTime(368);
                            break;
                    }
                }
                else
                {
                    // A finished slot loses its mask; the cannon's second mask is hidden here only
                    // in the fast match room.
                    m_lisMask[i].gameObject.SetActive(false);
                    if (this.globalParams.m_bIsFastMatchRoom)
                    {
                        if (i == 2) // 下标为2 为加农炮
                        {
                            this.prop_3_mask_2.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs every 5 s after a 15 s delay once the guide is over. It picks a tip type, lays out
        /// the shared overlay for it, and records the type in m_iCurTipStatus so that HideTip(int)
        /// can tell which tip is up.
        /// </summary>
        private void CheckTip()
        {
            if (this.globalParams == null)
            {
                this.globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }
            int iType = 0;

            // 0/1表示首次赛[必出]，2狂暴推荐赛，3锁定玩法提示，4赢钻石时提示红钻石赛，-1表示无提示信息
            switch (iType)
            {
                // Type 0 means no tip, so any tip currently shown fades out.
                case 0:
                    this.HideTip();
                    break;
                case 1: // 奖金赛提示
                    if (BY_GlobalData.g_bIsNewer == true || (UI_ModeSelect.self != null && UI_ModeSelect.self.modeLockState[1])) return;
                    tip_lab.text = "参加[ffff00]大奖赛[-]，千元大奖等你拿";
                    tip_obj.transform.localPosition = new Vector3(-815, -550, 0);
                    tip_obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    tip_obj.alpha = 1;
                    GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                    tm_Arrow.gameObject.SetActive(true);
                    tm_Circle.gameObject.SetActive(false);
                    tm_Arrow.localRotation = Quaternion.Euler(0, 0, 180);
                    tm_Arrow.transform.localPosition = new Vector3(-206f, 1.5f, 0);
                    spr_Arrow.gameObject.SetActive(true);
                    spr_yingdao_shou.gameObject.SetActive(false);
                    go_Eff_Shou.SetActive(false);
                    go_Eff_Shou_B.SetActive(false);
                    tip_lab_Bg.transform.localPosition = new Vector3(0, 0, 0);
                    tip_lab_Bg.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    this.m_bAlreadyTipMatch = true;
                    // Stores today's day of year for this user, so Init skips this tip for the
                    // rest of the day.
                    PlayerPrefs.SetInt("matchTipDate_" + playerNode.m_iUserID, DateTime.Now.DayOfYear);
                    PlayerPrefs.Save();
                    tip_obj.gameObject.SetActive(true);
                    CancelInvoke("HideTip");
                    // Auto-hides after 15 s; any earlier scheduled hide is cancelled first, so
                    // only one hide is pending at a time.
                    Invoke("HideTip", 15);
                    break;
                case 2:// 狂暴提示
                    // The text follows the skill level: 106 gets the first text, and any other id
                    // gets the higher one.
                    if (this.playerNode.GetViolent() == 106)
                    {
                        tip_lab.text = "击杀鱼概率x2,比赛[ffff00]积分+40%[-]";
                    }
                    else
                    {
                        tip_lab.text = "击杀鱼概率x3,比赛[ffff00]积分+60%[-]";
                    }
                    // Placed level with the violent button.
                    tip_obj.transform.localPosition = new Vector3(-395f, prop_4_btn.transform.localPosition.y, 0);
                    tip_obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    tip_obj.alpha = 1;
                    GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                    tm_Arrow.gameObject.SetActive(true);
                    tm_Circle.gameObject.SetActive(false);
                    tm_Arrow.localRotation = Quaternion.Euler(0, 0, 0);
                    tm_Arrow.transform.localPosition = new Vector3(218f, 1.5f, 0);
                    spr_Arrow.gameObject.SetActive(false);
                    spr_yingdao_shou.gameObject.SetActive(true);
                    go_Eff_Shou.SetActive(true);
                    go_Eff_Shou_B.SetActive(false);
                    tip_lab_Bg.transform.localPosition = new Vector3(0, 0, 0);
                    tip_lab_Bg.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    this.m_bAlreadyTipViolent = true;
                    PlayerPrefs.SetInt("matchViolentTip_" + playerNode.m_iUserID, DateTime.Now.DayOfYear);
                    PlayerPrefs.Save();
                    tip_obj.gameObject.SetActive(true);
                    CancelInvoke("HideTip");
                    Invoke("HideTip", 25);
                    break;
                case 3: // 锁定提示
                    tip_lab.text = TextLib.GetText("alert_279");
                    tm_Arrow.gameObject.SetActive(true);
                    tm_Circle.gameObject.SetActive(false);
                    var tmpPanelTm = this.gameObject.transform.parent;
                    // Corrects for the parent's scale: with parent x 100 and scale 0.8 the shift
                    // is 100 × 0.2 = 20, so x becomes -554. The y adds the iPad shift of the lock
                    // button.
                    float tmpX = tmpPanelTm.transform.localPosition.x * (1 - tmpPanelTm.transform.localScale.x);
                    tip_obj.transform.localPosition = new Vector3(-534f - tmpX, -403f + this.move_dis_abs_Y_btnArr_Prop[0], 0);
                    tip_obj.transform.localRotation = Quaternion.Euler(0, 0, 270);
                    tip_obj.alpha = 1;
                    GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                    tm_Arrow.localRotation = Quaternion.Euler(0, 0, 0);
                    tm_Arrow.transform.localPosition = new Vector3(218f, 1.5f, 0);
                    spr_Arrow.gameObject.SetActive(false);
                    spr_yingdao_shou.gameObject.SetActive(true);
                    go_Eff_Shou.SetActive(false);
                    go_Eff_Shou_B.SetActive(true);
                    tip_lab_Bg.transform.localPosition = new Vector3(140.0f, 0, 0);
                    tip_lab_Bg.transform.localRotation = Quaternion.Euler(0, 0, 90);
                    // The lock tip has no auto-hide; it closes through HideTip(3) when the lock is
                    // used or HideTip(2) after a skill purchase.
                    CancelInvoke("HideTip");
                    tip_obj.gameObject.SetActive(true);
                    break;
                case 4: // 红钻石提示
                    // The 3000 points threshold is fixed in code, while the gem award comes from
                    // the match config.
                    tip_lab.text = "积分达到" + 3000 + "即可获得[ffff00]" + BY_MatchProfiles.GetMatchConf().m_iRedGemAward + "钻石[-]";
                    tip_obj.transform.localPosition = new Vector3(-600f, -450f, 0);
                    tip_obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    tip_obj.alpha = 1;
                    GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                    tm_Arrow.gameObject.SetActive(true);
                    tm_Circle.gameObject.SetActive(false);
                    tm_Arrow.localRotation = Quaternion.Euler(0, 0, -90);
                    tm_Arrow.transform.localPosition = new Vector3(0, -55, 0);
                    spr_Arrow.gameObject.SetActive(false);
                    spr_yingdao_shou.gameObject.SetActive(true);
                    go_Eff_Shou.SetActive(true);
                    go_Eff_Shou_B.SetActive(false);
                    tip_lab_Bg.transform.localPosition = new Vector3(0, 0, 0);
                    tip_lab_Bg.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    this.m_bAlreadyTipMatchGemAward = true;

                    PlayerPrefs.SetInt("matchRedGemAwardTip_" + playerNode.m_iUserID, DateTime.Now.DayOfYear);
                    PlayerPrefs.Save();
                    tip_obj.gameObject.SetActive(true);
                    CancelInvoke("HideTip");
                    Invoke("HideTip", 10);
                    break;
                default:
                    break;
            }

            // Set after the switch so that HideTip(int) can match a later hide request against the
            // tip that is currently up.
            this.m_iCurTipStatus = iType;
        }

        /// <summary>
        /// Shows (true) or ends (false) the newcomer guide on the shared tip overlay. Showing it
        /// sends record 165; ending it hands the overlay to CheckTip's schedule and sends record
        /// 167.
        /// </summary>
        private void NewerGuide(bool bIsShow)
        {
            if (bIsShow)
            {
                tip_lab.text = TextLib.GetText("alert_542");
                int temIndex = (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos;
                // Seats with display position 0 or 2 put the circle at x -818 and other seats at
                // -378, both corrected for the parent's scale in the same way as CheckTip.
                if (temIndex == 0 || temIndex == 2)
                {
                    var tmpPanelTm = this.gameObject.transform.parent;
                    tip_obj.transform.localPosition = new Vector3(-818f - tmpPanelTm.transform.localPosition.x * (1 - tmpPanelTm.transform.localScale.x), -450f, 0);
                }
                else
                {
                    var tmpPanelTm = this.gameObject.transform.parent;
                    tip_obj.transform.localPosition = new Vector3(-378f - tmpPanelTm.transform.localPosition.x * (1 - tmpPanelTm.transform.localScale.x), -450f, 0);
                }
                tip_obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
                tip_obj.alpha = 1;
                GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                tm_Arrow.localRotation = Quaternion.Euler(0, 0, -90);
                tm_Arrow.transform.localPosition = new Vector3(0, -55, 0);
                spr_Arrow.gameObject.SetActive(true);
                spr_yingdao_shou.gameObject.SetActive(false);
                go_Eff_Shou.SetActive(false);
                tip_obj.gameObject.SetActive(true);
                // The guide shows the circle instead of the arrow.
                tm_Arrow.gameObject.SetActive(false);
                tm_Circle.gameObject.SetActive(true);
                // The text background is moved to x 20000, far from the rest of the overlay.
                tip_lab_Bg.transform.localPosition = new Vector3(20000, 0, 0);
                tip_lab_Bg.transform.localRotation = Quaternion.Euler(0, 0, 0);

                BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 165);
            }
            else
            {
                // Ends the guide only once, whatever number of frames Update calls this in.
                if (!m_bIsAlredayStopNewerGuide)
                {
                    this.HideTip(0);


                    this.CancelInvoke("CheckTip");
                    this.InvokeRepeating("CheckTip", 15, 5);    // 定时检查是否出现提示

                    BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 167);
                    m_bIsAlredayStopNewerGuide = true;
                }
            }
        }

        /// <summary>
        /// Cancels any timed hide and hides whatever tip is up. The Invoke and CancelInvoke calls
        /// in this class refer to it by the name HideTip.
        /// </summary>
        public void HideTip()
        {
            this.CancelInvoke("HideTip");
            this.HideTip(0);
        }

        /// <summary>
        /// Status 0 hides any tip. A nonzero status hides only the matching tip, except that 2 also
        /// hides tip 3. With tip 3 up, HideTip(2) fades it out while HideTip(4) leaves it. Status 2
        /// or 3 also marks the lock tip as done, even when nothing is hidden.
        /// </summary>
        public void HideTip(int iHideStatus)
        {
            if (iHideStatus == 2 || iHideStatus == 3)
            {
                this.m_bAlreadyTipLock = true;
            }
            if (iHideStatus != 0 && iHideStatus != m_iCurTipStatus)
            {
                if (!(iHideStatus == 2 && m_iCurTipStatus == 3))// 选了锁定支付成功
                {
                    return;
                }
            }

            // A visible tip fades out and UnActiveTip deactivates it when the tween ends; a tip
            // already at alpha 0 is deactivated at once.
            if (tip_obj.gameObject.activeSelf)
            {
                if (tip_obj.alpha != 0)
                {
                    TweenAlpha tweenAlpha = tip_obj.gameObject.GetComponent<TweenAlpha>();
                    tweenAlpha.from = 1;
                    tweenAlpha.to = 0;
                    tweenAlpha.ResetToBeginning();
                    tweenAlpha.PlayForward();
                    tweenAlpha.eventReceiver = this.gameObject;
                    tweenAlpha.callWhenFinished = "UnActiveTip";
                }
                else
                {
                    this.UnActiveTip();
                }
            }

            // Cleared even when no tip was active.
            m_iCurTipStatus = 0;
        }

        /// <summary>
        /// HideTip's fade names this method as its end callback, so renaming it breaks that
        /// callback.
        /// </summary>
        public void UnActiveTip()
        {
            tip_obj.gameObject.SetActive(false);
        }

        /// <summary>
        /// Maps a prop or skill id to its slot's flag, comparing skill ids with the player's
        /// current ones. An id that matches no slot returns true, so its confirmation is shown.
        /// </summary>
        private bool IsShowBuyTip(int iPropType)
        {
            if (iPropType == 310)
            {
                return m_bShowBuyPropTip[0];
            }
            else if (iPropType == 309)
            {
                return m_bShowBuyPropTip[1];
            }
            else if (iPropType == 364)
            {
                return m_bShowBuyPropTip[2];
            }
            else if (iPropType == playerNode.GetViolent())
            {
                return m_bShowBuyPropTip[3];
            }
            else if (iPropType == playerNode.GetAvatar())
            {
                return m_bShowBuyPropTip[4];
            }
            else if (iPropType == 368)
            {
                return m_bShowBuyPropTip[5];
            }

            return true;
        }

        /// <summary>
        /// 不再提示
        /// </summary>
        public void OnSelectNoTipAgain()
        {
            // Does nothing when no slot is recorded.
            if (m_iLastPropClick < 0) return;
            m_bShowBuyPropTip[m_iLastPropClick] = false;
            // The key is the prefix plus the slot plus the user id, the same string Init tests
            // with HasKey: slot 1 and user 23 give NoTipAgainforBuyPorp123.
            PlayerPrefs.SetInt("NoTipAgainforBuyPorp" + m_iLastPropClick+playerNode.m_iUserID, 1);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// vip升级通知重设
        /// </summary>
        public void OnVipLevUp()
        {
            // Unlocking depends on the VIP level, so both redraws run when the level changes.
            this.RefreshSkill();
            this.CheckNBomberShow();
        }

        /// <summary>
        /// 技能刷新
        /// </summary>
        private void RefreshSkill()
        {
            // A skill slot is locked when the player has no such skill (id 0) or is in the fast
            // match room; a locked slot shows the lock and hides its price and level icons.
            bool bIsLock = false;
            if (this.globalParams == null)
            {
                this.globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }
            if (playerNode.GetViolent() == 0 || this.globalParams.m_bIsFastMatchRoom)
            {
                bIsLock = true;
            }

            sprArr_PropLock[3].gameObject.SetActive(bIsLock);
            sprArr_PropPrice[3].gameObject.SetActive(!bIsLock);
            if (bIsLock)
            {
                sprArr_PropLv1[3].gameObject.SetActive(false);
                sprArr_PropLv2[3].gameObject.SetActive(false);
            }
            else
            {
                // 106 lights Lv1 and 107 lights Lv2; any other violent id changes neither icon.
                switch (playerNode.GetViolent())
                {
                    case 106:
                        sprArr_PropLv1[3].gameObject.SetActive(true);
                        sprArr_PropLv2[3].gameObject.SetActive(false);
                        break;
                    case 107:
                        sprArr_PropLv1[3].gameObject.SetActive(false);
                        sprArr_PropLv2[3].gameObject.SetActive(true);
                        break;

                }
                // The price comes from the skill profile of the current level.
                labArr_PropPrice[3].text = BY_SkillProfiles.GetActiveSkillAttri(playerNode.GetViolent()).m_iPrice.ToString();
            }
            bIsLock = false;
            if (playerNode.GetAvatar() == 0 || this.globalParams.m_bIsFastMatchRoom)
            {
                bIsLock = true;
            }

            sprArr_PropLock[4].gameObject.SetActive(bIsLock);
            sprArr_PropPrice[4].gameObject.SetActive(!bIsLock);
            if (bIsLock)
            {
                sprArr_PropLv1[4].gameObject.SetActive(false);
                sprArr_PropLv2[4].gameObject.SetActive(false);
            }
            else
            {
                // 104 lights Lv1 and 105 lights Lv2; any other avatar id changes neither icon.
                switch (playerNode.GetAvatar())
                {
                    case 104:
                        sprArr_PropLv1[4].gameObject.SetActive(true);
                        sprArr_PropLv2[4].gameObject.SetActive(false);
                        break;
                    case 105:
                        sprArr_PropLv1[4].gameObject.SetActive(false);
                        sprArr_PropLv2[4].gameObject.SetActive(true);
                        break;

                }
                labArr_PropPrice[4].text = BY_SkillProfiles.GetActiveSkillAttri(playerNode.GetAvatar()).m_iPrice.ToString();
            }
        }

        /// <summary>
        /// Sets the super bomb slot's count, price and lock from the stock of prop 368 and the VIP
        /// level, then decides which slots show for the room type.
        /// </summary>
        public void CheckNBomberShow()
        {
            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }
            if (globalParams.m_bIsGrandPrixRoom || globalParams.m_bIsFastMatchRoom)
            {
                btnArr_Prop[5].gameObject.SetActive(false);
            }
            else
            {
                btnArr_Prop[5].gameObject.SetActive(false);
                int iNum = playerNode.GetPropNum(368);
                labArr_PropCount[5].text = iNum.ToString();
                // VIP 2 or above unlocks the super bomb. The price shows only when stock is 0 or
                // less and the count only when it is above 0, so 3 in stock shows 3 and no price.
                if (playerNode.m_iVipLev >= 2)
                {
                    sprArr_PropLock[5].gameObject.SetActive(false);
                    labArr_PropPrice[5].text = BY_ShopProfiles.GetSysBuyAttri(368).m_iBuyPrice.ToString();
                    labArr_PropPrice[5].gameObject.SetActive(iNum <= 0);
                }
                else
                {
                    sprArr_PropLock[5].gameObject.SetActive(true);
                    sprArr_PropPrice[5].gameObject.SetActive(false);
                }

                labArr_PropCount[5].gameObject.SetActive(iNum > 0);
            }

            // In a fast match room ice is hidden and violent, avatar and cannon are shown;
            // elsewhere the reverse applies.
            btnArr_Prop[1].gameObject.SetActive(!globalParams.m_bIsFastMatchRoom); // 快速赛房间不显示冰冻
            btnArr_Prop[3].gameObject.SetActive(globalParams.m_bIsFastMatchRoom);
            btnArr_Prop[4].gameObject.SetActive(globalParams.m_bIsFastMatchRoom);
            btnArr_Prop[2].gameObject.SetActive(globalParams.m_bIsFastMatchRoom); // 快速赛房间显示加农炮
        }

        /// <summary>
        /// 这个道具是否可以飞到这个界面的某个位置
        /// </summary>
        /// <param name="playerSeatIndex"></param>
        /// <param name="propNum"></param>
        /// <param name="toPos"></param>
        /// <returns></returns>
        public bool GetPropFlyToPos(int playerSeatIndex, int propNum, ref Vector3 toPos)
        {
            // Only the local player's seat gets a target; for any other seat toPos is left
            // unchanged and false is returned.
            if (playerSeatIndex != GDUtil.myPlay.m_iTableNumExtra)
            {
                return false;
            }
            if (propNum == 310)
            {
                // The target is the button's local position plus a fixed (600, 360) offset, so a
                // button at (-500, -300) gives (100, 60).
                toPos = btnArr_Prop[0].transform.localPosition + new Vector3(600, 360f, 0);
                return true;
            }
            else if (propNum == 309)
            {
                toPos = btnArr_Prop[1].transform.localPosition + new Vector3(600, 360f, 0);
                return true;
            }
            else if (propNum == 364)
            {
                toPos = btnArr_Prop[2].transform.localPosition + new Vector3(600, 360f, 0);
                return true;
            }
            else if (propNum == 368)
            {
                toPos = btnArr_Prop[5].transform.localPosition + new Vector3(600, 360f, 0);
                return true;
            }
            // Skill slots and other ids have no fly target.
            return false;
        }
        /// <summary>
        /// Replays the count label pulse for the slot of an arriving prop, first resetting from/to
        /// to the pair saved in Start. Returns false for ids that have no slot.
        /// </summary>
        public bool PropFlyToCountEff(int propNum)
        {
            int ibtnArr_PropIdx = -1;
            if (propNum == 310)
            {
                ibtnArr_PropIdx = BY_OperationPanel.index_PropOpItem_LockFish;
            }
            else if (propNum == 309)
            {
                ibtnArr_PropIdx = BY_OperationPanel.index_PropOpItem_Ice;
            }
            else if (propNum == 364)
            {
                ibtnArr_PropIdx = BY_OperationPanel.index_PropOpItem_Cucurbit;
            }
            else if (propNum == 368)
            {
                ibtnArr_PropIdx = BY_OperationPanel.index_PropOpItem_Nbomb;
            }
            if (ibtnArr_PropIdx >= 0)
            {
                this.twSArr_PropCount[ibtnArr_PropIdx].from = this.startValue_TwS_PropCount;
                this.twSArr_PropCount[ibtnArr_PropIdx].to = this.endValue_TwS_PropCount;
                this.twSArr_PropCount[ibtnArr_PropIdx].ResetToBeginning();
                this.twSArr_PropCount[ibtnArr_PropIdx].PlayForward();
                return true;
            }
            return false;
        }
    }
}
