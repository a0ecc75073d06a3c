/*
 * Drives the bottom item bar of the fish-shooting screen: six slots (lock fish, ice, cucurbit,
 * violent skill, avatar skill, nuclear bomb) whose buttons, price tags, stock counts and cooldown
 * masks are cached by slot index in parallel arrays. Start caches child widgets and hides the
 * panel, and Init lays out the bar, loads per-user preferences, then starts timers that tick
 * cooldowns, show hint bubbles and repeat lock-fish clicks. A click runs OnClick, then
 * HandleOperationProp or HandleOperationSkill, which consult the player node and then use the
 * item, buy it, or show an alert whose confirm callback is ConfirmBuyProp. Several methods are
 * called by name through Invoke, InvokeRepeating, CancelInvoke or a tween callback string, so
 * renaming them stops those timers. The final region keeps a daily allowance of free auto-fire
 * time, counted against server time and saved to PlayerPrefs per user.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYus.Util;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using PokerCommon.Music;

//炸弹捕鱼界面内，底部道具的逻辑功能。
namespace Happy_BuYu.Game
{
    /// <summary>
    /// Every slot index used below (0 to 5) must match the order of btnArr_Prop, m_lisMask and the
    /// index_PropOpItem constants, because all per-slot arrays are addressed with the same index.
    /// </summary>
    public class BY_OperationPanel : BY_BasePanel
    {
        private const string TAG = "BY_OperationPanel ";

        /// <summary>
        /// Sizes every per-slot array. Raising it also needs a new button in btnArr_Prop, a new
        /// mask in m_lisMask and an entry in propNumArr, or the loops that run to Count or Length
        /// index past their end.
        /// </summary>
        private const int count_PropOpItem = 6; //目前用的总道具个数
        public const int index_PropOpItem_LockFish = 0; //锁定鱼道具
        private const int index_PropOpItem_Ice = 1; //冰冻道具
        private const int index_PropOpItem_Cucurbit = 2; //葫芦娃道具
        public const int index_PropOpItem_Violent = 3; //狂暴技能
        public const int index_PropOpItem_Avatar = 4; //分身技能
        private const int index_PropOpItem_Nbomb = 5; //核弹道具

        /// <summary>
        /// Subtracted from each running cooldown on every UpdateFiveMs tick, which repeats every
        /// 0.05 s, so cooldowns fall by 1000 per second. For example, a configured cooldown of 3000
        /// reaches zero after 60 ticks, about three seconds.
        /// </summary>
        public const int propCdTime_Change = 50;
        /// <summary>
        /// Static handle read by RefreshAutoSendFireTime and ResetByZeroTime. Both do nothing while
        /// it is null.
        /// </summary>
        public static BY_OperationPanel instance;

        public UILabel tip_obj; //新手引导的对象
        public UILabel tip_lab; //新手引导中引导语对象
        public GameObject tip_lab_Bg; //新手引导文字的背景对象(需要转圆圈)
        public UISprite tip_bg_spr; //新手引导的背景对象

        private Transform tm_Arrow; //引导箭头的transform 引导钻石用
        public UISprite spr_Arrow; //引导箭头的对象
        public UISprite spr_yingdao_shou; //引导手对象
        private GameObject go_Eff_Shou; //新手引导提示手指滑动鱼，并且提示“再次滑动锁定”
        private GameObject go_Eff_Shou_B; //新手引导提示手指滑动鱼
        private Transform tm_Circle; //引导新手滑动鱼对象

        public UIButton prop_1_btn; //道具1按钮--锁头
        public UIButton prop_2_btn; //道具2按钮--FISH-16
        public UIButton prop_3_btn; //道具3按钮--FISH-17
        public UIButton prop_4_btn; //道具4按钮--狂暴技能
        public UIButton prop_5_btn; //道具5按钮--分身技能
        public UIButton prop_6_btn; //道具6按钮--核弹
        /// <summary>
        /// Home position of the cucurbit button (slot 2). Start captures it, and the iPad branch of
        /// Init captures it again after shifting the buttons. CheckNBomberShow moves the button
        /// back here when the slot is shown in its own place.
        /// </summary>
        private Vector3 posInit_Btn_3;

        public UISprite spr_Prop3;
        public UISprite spr_Prop3_2;
        public UISprite prop_3_mask_2; //道具3的冰冻遮罩2 (只有立即开始匹配房才用)
        public UISprite spr_Prop4;
        public UISprite spr_Prop4_2;
        /// <summary>
        /// List of [propId, count] pairs for daily rooms, rebuilt by CheckNBomberShow with at most
        /// two entries (one per visible button) and read by AlertProp. It stays null when the
        /// player has no free items.
        /// </summary>
        public int[][] dailyFreeItem;

        public UISprite prop_1_mask; //道具1的冰冻遮罩
        public UISprite prop_2_mask; //道具2的冰冻遮罩
        public UISprite prop_3_mask; //道具3的冰冻遮罩
        public UISprite prop_4_mask; //道具4的冰冻遮罩
        public UISprite prop_5_mask; //道具5的冰冻遮罩
        public UISprite prop_6_mask; //道具6的冰冻遮罩，核弹

        public UISprite prop_des_spr; //道具按下的description bg(按下显示)
        public UILabel prop_des_lab; //道具按下的描述的 Label

        /// <summary>
        /// The insertion order in Start fixes the slot index of each button. Every parallel array
        /// and every hard-coded index below depends on that order.
        /// </summary>
        private List<UIButton> btnArr_Prop = new List<UIButton>();
        /// <summary>
        /// These arrays are filled in Start by looking up children by name. An entry is null when a
        /// button lacks that child, and most later code indexes them without a null check.
        /// </summary>
        private UISprite[] sprArr_PropPrice = new UISprite[count_PropOpItem];
        private UILabel[] labArr_PropPrice = new UILabel[count_PropOpItem];
        private UILabel[] labArr_PropCount = new UILabel[count_PropOpItem];
        private UISprite[] sprArr_PropLock = new UISprite[count_PropOpItem];
        private UISprite[] sprArr_PropLv1 = new UISprite[count_PropOpItem];
        private UISprite[] sprArr_PropLv2 = new UISprite[count_PropOpItem];
        private UISprite[] sprArr_PropIcon = new UISprite[count_PropOpItem];
        private UISprite[] sprArr_PropIconBg = new UISprite[count_PropOpItem];

        /// <summary>
        /// Scale tweens on the stock-count labels, replayed by PropFlyToCountEff when a collected
        /// item reaches its slot.
        /// </summary>
        private TweenScale[] twSArr_PropCount = new TweenScale[count_PropOpItem];
        /// <summary>
        /// Start copies from and to from each label tween it finds, so the last tween found sets
        /// the values used by every slot.
        /// </summary>
        private Vector3 startValue_TwS_PropCount = Vector3.zero;
        private Vector3 endValue_TwS_PropCount = Vector3.zero;

        /// <summary>
        /// Cooldown overlays in slot order. Their active state doubles as a "cooling down" flag
        /// (see JudgeAutoFire and CheckIsOpenSmallGame), and fillAmount shows the fraction of
        /// cooldown left.
        /// </summary>
        private List<UISprite> m_lisMask = new List<UISprite>();

        /// <summary>
        /// Remaining cooldown per slot. Any value above zero makes OnClick ignore that slot, and
        /// UpdateFiveMs counts it down.
        /// </summary>
        private int[] m_arrPropCdTime = new int[count_PropOpItem];
        /// <summary>
        /// Per-slot flag for whether the purchase confirmation should appear. Init loads it from
        /// PlayerPrefs and OnSelectNoTipAgain clears it.
        /// </summary>
        private bool[] m_bShowBuyPropTip = new bool[count_PropOpItem];

        private bool m_bAlreadyTipLock;
        private bool m_bAlreadyTipMatch;
        private bool m_bAlreadyTipViolent;
        private bool m_bAlreadyTipMatchGemAward;
        /// <summary>
        /// CheckTip also stores 3 (lock-fish hint) and 4 (match diamond hint) here. HideTip
        /// compares against this value to decide whether a hide request applies.
        /// </summary>
        private int m_iCurTipStatus; //0代表没在提示 1代表在提示比赛 2代表在提示狂暴
        /// <summary>
        /// While true, JudgeAutoFire clicks the lock slot each second once its cooldown mask is
        /// gone.
        /// </summary>
        private bool m_bAutoFire;
        /// <summary>
        /// Prop id shown in each slot. The zeros at slots 3 and 4 send those slots down the skill
        /// path, where the skill type is read from the player node at click time.
        /// </summary>
        private static int[] propNumArr = { 310, 309, 364, 0, 0, 368 }; //0会针对分身和狂暴重新赋值判断
        /// <summary>
        /// Slot of the click being handled, reset to -1 at the start of every click. ConfirmBuyProp
        /// and OnSelectNoTipAgain run later as alert callbacks and read it, so the value must
        /// survive until the alert is answered. Any click reaching the slot loop in between changes
        /// it.
        /// </summary>
        private int m_iLastPropClick = -1;
        private bool m_bIsNeedShowPropDes;
        /// <summary>
        /// Ensures the end of the newcomer guide is handled and recorded only once, even though
        /// Update calls NewerGuide(false) on every frame the mouse is held.
        /// </summary>
        private bool m_bIsAlredayStopNewerGuide;
        private BY_GamePlayerNode playerNode;
        private BY_GameGlobalParam globalParams;

        public UIButton btn_Pause; //暂停游戏按钮

        //屏幕底部ui按钮下移相关逻辑
        private bool isHaveSetIPadPos = false;
        private Transform tm_bottom_prop_1_btn;
        private Transform tm_bottom_prop_2_btn;
        /// <summary>
        /// Per-slot vertical offset applied by the iPad layout in Init. It stays all zero on other
        /// devices and lets CheckTip place the lock-fish hint beside the moved button.
        /// </summary>
        private float[] move_dis_abs_Y_btnArr_Prop;

        //自动开火
        public UIButton shootAuto_btn;
        public UILabel lab_shootAutoTime;
        public UISprite spr_free;

        public UIButton btn_Wifi;
        public UISprite spr_Wifi;
        public UISprite spr_FreeFlow;

        public UILabel lab_PingTime;
        /// <summary>
        /// Key prefixes for the saved auto-fire allowance. The user id is appended so each account
        /// keeps its own values on one device.
        /// </summary>
        private string autoSendFire_LeftTimeStr = "autoSendFire_LeftTime";
        private string autoSendFire_TodayTimeStr = "autoSendFire_TodayTimeStr";
        /// <summary>
        /// Free auto-fire time left today, in the same units as BY_GlobalData.GetServerTime, since
        /// UpdateAutoSendFireTime derives it by subtracting server times.
        /// </summary>
        private int autoSendFireLeftTime = 0;  //自动开火剩余时间
        /// <summary>
        /// Counts UpdateAutoSendFireTime ticks so the remainder is saved to PlayerPrefs only every
        /// tenth tick.
        /// </summary>
        private int updateAutoSendFireTimeCount = 0;  //自动开火剩余计数
        /// <summary>
        /// Server time at which the running free auto-fire ends. Remaining time is recomputed from
        /// it on each tick, so delayed ticks do not make the countdown drift.
        /// </summary>
        private long autoSendFireLeftTimeAddCurTime = 0;  //自动开火剩余时间加当前时间（超过就结束）

        /// <summary>
        /// Caches per-slot widgets and tip children and resets hint flags. It leaves the panel
        /// inactive, and Init later re-enables it.
        /// </summary>
        public override void Start()
        {
            base.Start();

            isHaveSetIPadPos = false;

            gameObject.SetActive(false);
            playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            globalParams = GDUtil.globalParams as BY_GameGlobalParam;

            // Replaces any inspector value with the tip label's parent, which CheckTip and
            // NewerGuide then move and rotate.
            tip_lab_Bg = tip_lab.transform.parent.gameObject;

            btnArr_Prop.Add(prop_1_btn);
            btnArr_Prop.Add(prop_2_btn);
            btnArr_Prop.Add(prop_3_btn);
            btnArr_Prop.Add(prop_4_btn);
            btnArr_Prop.Add(prop_5_btn);
            btnArr_Prop.Add(prop_6_btn);

            move_dis_abs_Y_btnArr_Prop = new float[btnArr_Prop.Count];
            posInit_Btn_3 = prop_3_btn.transform.localPosition;

            // For each button the child names prop_price, price_lab, prop_num_lab, lock_spr, LV1,
            // LV2, prop_prop and spr_Bg are looked up. The price label is looked up under the
            // price sprite, so every button needs a prop_price child or this loop throws.
            for (int i = 0; i < btnArr_Prop.Count; i++)
            {
                UIButton btn_Prop = btnArr_Prop[i];
                Transform tm_propPrice = btn_Prop.transform.FindChild("prop_price");
                sprArr_PropPrice[i] = tm_propPrice != null ? tm_propPrice.GetComponent<UISprite>() : null;
                Transform tm_priceLab = sprArr_PropPrice[i].transform.FindChild("price_lab");
                labArr_PropPrice[i] = tm_priceLab != null ? tm_priceLab.GetComponent<UILabel>() : null;
                Transform tm_propNum = btn_Prop.transform.FindChild("prop_num_lab");
                labArr_PropCount[i] = tm_propNum != null ? tm_propNum.GetComponent<UILabel>() : null;
                Transform tm_lockSpr = btn_Prop.transform.FindChild("lock_spr");
                sprArr_PropLock[i] = tm_lockSpr != null ? tm_lockSpr.GetComponent<UISprite>() : null;
                Transform tm_spr_Lv1 = btn_Prop.transform.FindChild("LV1");
                sprArr_PropLv1[i] = tm_spr_Lv1 != null ? tm_spr_Lv1.GetComponent<UISprite>() : null;
                Transform tm_spr_Lv2 = btn_Prop.transform.FindChild("LV2");
                sprArr_PropLv2[i] = tm_spr_Lv2 != null ? tm_spr_Lv2.GetComponent<UISprite>() : null;
                Transform tm_PropIcon = btn_Prop.transform.FindChild("prop_prop");
                sprArr_PropIcon[i] = tm_PropIcon != null ? tm_PropIcon.GetComponent<UISprite>() : null;
                Transform tm_IconBg = btn_Prop.transform.FindChild("spr_Bg");
                sprArr_PropIconBg[i] = tm_IconBg != null ? tm_IconBg.GetComponent<UISprite>() : null;

                if (labArr_PropCount[i] != null)
                {
                    twSArr_PropCount[i] = labArr_PropCount[i].GetComponent<TweenScale>();
                    if (twSArr_PropCount[i] != null)
                    {
                        // Rewinds and disables each count tween so it plays only when
                        // PropFlyToCountEff starts it.
                        twSArr_PropCount[i].ResetToBeginning();
                        twSArr_PropCount[i].enabled = false;
                        startValue_TwS_PropCount = twSArr_PropCount[i].from;
                        endValue_TwS_PropCount = twSArr_PropCount[i].to;
                    }
                }
            }
            // Must follow the same order as btnArr_Prop, because masks are addressed by slot
            // index.
            m_lisMask.Add(prop_1_mask);
            m_lisMask.Add(prop_2_mask);
            m_lisMask.Add(prop_3_mask);
            m_lisMask.Add(prop_4_mask);
            m_lisMask.Add(prop_5_mask);
            m_lisMask.Add(prop_6_mask);

            // These children must exist under tip_obj. Find returns null otherwise, and the
            // .gameObject access on eff_tip throws.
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
            prop_des_spr.gameObject.SetActive(false);

            lab_shootAutoTime.gameObject.SetActive(false);
            spr_free.gameObject.SetActive(false);

            // The signal icon starts hidden and is then refreshed from the SDK's current network
            // type and strength.
            spr_FreeFlow.gameObject.SetActive(BY_CenterServerManage.isUseFreeFlow);
            spr_Wifi.gameObject.SetActive(false);
            UI_Lb_Top.RefreshWifi(SdkHelper.netType_NetStrength, SdkHelper.showType_NetStrength, spr_Wifi);

            lab_PingTime.text = GameLog.showStr_PingTime;
        }

        /// <summary>
        /// Prepares the bar for the current room: it picks the auto-fire button, adjusts the
        /// layout, loads per-user daily hint flags and no-tip choices, fills prices and stock, and
        /// starts the repeating timers. It reads playerNode and globalParams, so both must be set
        /// up by then.
        /// </summary>
        public void Init()
        {
            // Fast-match, daily and grand-prix rooms hide the auto-fire button. Every other room
            // shows it.
            if (globalParams.m_bIsFastMatchRoom || globalParams.m_bIsDailyRoom || globalParams.m_bIsGrandPrixRoom)
            {
                shootAuto_btn.gameObject.SetActive(false);
            }
            else
            {
                shootAuto_btn.gameObject.SetActive(true);
            }

            Transform _tmthis = transform.parent;
            GameTools.PosAdjust_RightAnchor(_tmthis, prop_1_btn.gameObject);
            GameTools.PosAdjust_RightAnchor(_tmthis, prop_2_btn.gameObject);

            // The iPad layout change is applied once per panel, because isHaveSetIPadPos stays
            // true after the first Init. Running it again would stack the downward shifts.
            if (BY_GlobalData.isIPad && !isHaveSetIPadPos)
            {
                isHaveSetIPadPos = true;

                tm_bottom_prop_1_btn = prop_1_btn.transform;
                tm_bottom_prop_2_btn = prop_2_btn.transform;

                // Stores each button's y before any move, so the loop below can turn it into the
                // offset that was applied.
                for (int ti = 0; ti < btnArr_Prop.Count; ti++)
                {
                    move_dis_abs_Y_btnArr_Prop[ti] = btnArr_Prop[ti].transform.localPosition.y;
                }

                GameTools.SetIPadPosY(tm_bottom_prop_1_btn, 0.0f, 1);
                GameTools.SetIPadPosY(tm_bottom_prop_2_btn, 0.0f, 1);

                // Slots 2 to 5 move down by 35 plus 10 per slot index. Slot 2 drops 55 units, slot
                // 3 drops 65, slot 4 drops 75 and slot 5 drops 85, spreading them further apart
                // the further along they are.
                for (int ti = 2; ti < btnArr_Prop.Count; ti++)
                {
                    btnArr_Prop[ti].transform.localPosition = new Vector3(btnArr_Prop[ti].transform.localPosition.x, btnArr_Prop[ti].transform.localPosition.y - 35.0f - 10 * ti, btnArr_Prop[ti].transform.localPosition.z);
                }

                posInit_Btn_3 = prop_3_btn.transform.localPosition;

                // Each entry becomes new y minus old y. A slot 3 button that started at y = -300
                // ends at -365 and stores -65. Slots 0 and 1 store whatever shift SetIPadPosY gave
                // them.
                for (int ti = 0; ti < btnArr_Prop.Count; ti++)
                {
                    move_dis_abs_Y_btnArr_Prop[ti] = btnArr_Prop[ti].transform.localPosition.y - move_dis_abs_Y_btnArr_Prop[ti];
                }
            }

            gameObject.SetActive(true);
            playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            // The hint flags compare only the day of the year, so a value stored on day 45 also
            // counts as "already shown" on day 45 of any other year.
            int curdate = System.DateTime.Now.DayOfYear;
            if (PlayerPrefs.GetInt("matchTipDate_" + playerNode.m_iUserID, -1) == curdate)
            {
                m_bAlreadyTipMatch = true;
            }
            if (PlayerPrefs.GetInt("matchViolentTip_" + playerNode.m_iUserID, -1) == curdate)
            {
                m_bAlreadyTipViolent = true;
            }
            if (PlayerPrefs.GetInt("matchRedGemAwardTip_" + playerNode.m_iUserID, -1) == curdate)
            {
                m_bAlreadyTipMatchGemAward = true;
            }

            // Prices for slots 0 to 2 come from shop config here. The price for slots 3 and 4
            // comes from RefreshSkill, and the price for slot 5 from CheckNBomberShow.
            labArr_PropPrice[0].text = BY_ShopProfiles.GetSysBuyAttri(BY_PropId.PROP_ID_SUOD).m_iBuyPrice.ToString();
            labArr_PropPrice[1].text = BY_ShopProfiles.GetSysBuyAttri(BY_PropId.PROP_ID_BINGD).m_iBuyPrice.ToString();
            labArr_PropPrice[2].text = BY_ShopProfiles.GetSysBuyAttri(BY_PropId.PROP_ID_HULW).m_iBuyPrice.ToString();

            RefreshSkill();

            for (int i = 0; i < count_PropOpItem; i++)
            {
                // The key is the fixed text, then the slot index, then the user id, with no
                // separator. OnSelectNoTipAgain writes the same key, so both must keep the same
                // layout.
                if (PlayerPrefs.HasKey("NoTipAgainforBuyPorp" + i + playerNode.m_iUserID))
                {
                    m_bShowBuyPropTip[i] = false;
                }
                else
                {
                    m_bShowBuyPropTip[i] = true;
                }
            }

            // Stock is shown before the first cooldown pass. CheckNBomberShow runs last, because
            // it may hide or move buttons that the earlier calls filled.
            UpdatePropNum();
            UpdateFiveMs();
            CheckNBomberShow();

            // The old timer is cancelled first, so a second call to Init does not make the
            // cooldown tick run twice per interval.
            CancelInvoke("UpdateFiveMs");
            InvokeRepeating("UpdateFiveMs", 0.05f, 0.05f);

            // Newcomers get the swipe guide instead of hints. The periodic CheckTip timer starts
            // only once the guide ends, in NewerGuide(false), and daily rooms never get it.
            if (BY_GlobalData.g_bIsNewer)
            {
                NewerGuide(true);
            }
            else
            {
                CancelInvoke("CheckTip");
                if (!globalParams.m_bIsDailyRoom)
                {
                    InvokeRepeating("CheckTip", 15.0f, 5.0f);
                }
            }

            // Repeats every second to let JudgeAutoFire keep pressing the lock slot while
            // auto-fire is on.
            InvokeRepeating("JudgeAutoFire", 1.0f, 1.0f);

            // Loads the saved daily auto-fire allowance and sets its label and free badge.
            InitAutoSendFireTime();
        }

        /// <summary>
        /// Uses the lock slot's cooldown mask as the readiness signal. Each second, if auto mode is
        /// on and the mask is hidden, it sends a click through the same OnClick path as a real
        /// press, so all the usual checks and purchases apply.
        /// </summary>
        private void JudgeAutoFire()
        {
            if (!m_bAutoFire)
            {
                return;
            }
            if (!m_lisMask[0].gameObject.activeSelf)
            {
                OnClick(prop_1_btn.gameObject);
            }
        }

        /// <summary>
        /// Per frame, ends the newcomer guide as soon as the player holds the mouse or touch. It
        /// does nothing while chat or speech input is open, while firing is paused, or when
        /// m_bFirstRoomMaxWin is set.
        /// </summary>
        private void Update()
        {
            // The player node is fetched again when missing, because Update can run before Start
            // or Init have set it.
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            if (BY_UIMediator.Instance.m_speakPanel.GetIsInPut() || (UI_Chat.self != null && UI_Chat.self.GetIsInPut()) || playerNode.m_bIsPauseFire)
            {
                return;
            }
            if (playerNode.m_bFirstRoomMaxWin)
            {
                return;
            }

            if (BY_GlobalData.g_bIsNewer && Input.GetMouseButton(0))
            {
                NewerGuide(false);
            }
        }

        /// <summary>
        /// Pause and Wifi are handled before the paused-fire check, so they keep working while
        /// firing is paused. The auto-fire button toggles by reading the plane panel's auto-fire
        /// sprite. Other buttons are matched to a slot and routed to the prop or skill handler.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "OnClick() go = " + go.name);
            }

            if (go == btn_Pause.gameObject)
            {
                Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_GamePause, UI_GamePause.FromType.Type_Common);
                return;
            }

            // No return after the ping request. The method goes on, and the slot loop below finds
            // no matching button and exits.
            if (go == btn_Wifi.gameObject)
            {
                GameLog.GetGamePingTime();
            }

            if (playerNode.m_bIsPauseFire)
            {
                return;
            }

            if (go == shootAuto_btn.gameObject)
            {
                if (BY_PlaneInfoPanel.instance != null)
                {
                    if (BY_PlaneInfoPanel.instance.shootAuto_spr.gameObject.activeSelf)
                    {
                        EndAutoSendFire();
                    }
                    else
                    {
                        StartAutoSendFire();
                    }
                }
                return;
            }

            // Cleared before the slot loop, so ConfirmBuyProp and OnSelectNoTipAgain ignore clicks
            // that do not reach a usable slot.
            m_iLastPropClick = -1;

            for (int i = 0; i < btnArr_Prop.Count; i++)
            {
                UIButton btn_Prop = btnArr_Prop[i];
                if (go == btn_Prop.gameObject)
                {
                    // A slot that is still cooling down ignores the press entirely, and no tip or
                    // sound is given.
                    if (m_arrPropCdTime[i] > 0)
                    {
                        break;
                    }

                    // The lock, violent and avatar slots (0, 3 and 4) are also blocked when
                    // BY_GlobalData.IsOver_TodayUse(0) reports true.
                    if ((i == 0 || i == 3 || i == 4) && BY_GlobalData.IsOver_TodayUse(0))
                    {
                        break;
                    }

                    m_iLastPropClick = i;
                    int iPropId = propNumArr[i];
                    // A positive id means a stockable prop. Zero means a skill slot, whose
                    // concrete skill type depends on the player's current violent or avatar level.
                    if (iPropId > 0)
                    {
                        HandleOperationProp(iPropId);
                        // Using the lock prop dismisses the lock-fish hint (status 3) and, through
                        // HideTip, marks it as shown so CheckTip does not raise it again.
                        if (iPropId == BY_PropId.PROP_ID_SUOD)
                        {
                            HideTip(3);
                        }
                        break;
                    }
                    else
                    {
                        if (i == index_PropOpItem_Violent)
                        {
                            HandleOperationSkill(playerNode.GetViolent());
                        }
                        else if (i == index_PropOpItem_Avatar)
                        {
                            HandleOperationSkill(playerNode.GetAvatar());
                        }
                        break;
                    }
                }
            }
        }

        //处理按下技能按钮的相关事
        private void HandleOperationSkill(int iSkillType)
        {
            string strTips = string.Empty;

            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }

            if (globalParams.m_bIsFastMatchRoom)
            {
                //比赛场立即开始 不让点这些
                strTips = TextLib.GetText("alert_102");
                InsideMsgUtil.SendInsideMsg("tipsShow", strTips, globalParams.m_strFishChildKey);
                return;
            }

            // Grand-prix rooms accept only the two violent skill types. An avatar skill there gets
            // the alert_841 message.
            if (globalParams.m_bIsGrandPrixRoom && iSkillType > 0 && iSkillType != BY_SkillMisc.TYPE_BASIC_DOUBLE_AGGRESSIVE && iSkillType != BY_SkillMisc.TYPE_BASIC_TRIPLE_AGGRESSIVE)
            {
                strTips = TextLib.GetText("alert_841");
                InsideMsgUtil.SendInsideMsg("tipsShow", strTips, globalParams.m_strFishChildKey);
                return;

            }

            // A type of zero or less means the player's VIP level has not unlocked the skill. The
            // slot clicked picks the message, and both alerts offer the VIP panel.
            if (iSkillType <= 0)
            {
                //玩家的VIP等级不够
                if (m_iLastPropClick == index_PropOpItem_Violent)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_103"), null, new MessageCallBack(this.ShowVipPanel));
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_104"), null, new MessageCallBack(this.ShowVipPanel));
                }
                return;
            }

            if (playerNode.m_iCurMaxBetValue < 10)
            {
                //只有vip并且炮台开到10倍以上的玩家可以使用技能
                strTips = TextLib.GetText("alert_105");
                InsideMsgUtil.SendInsideMsg("tipsShow", strTips, globalParams.m_strFishChildKey);
                return;
            }

            // Daily rooms skip purchase checks. Any free uses left for this skill type go straight
            // to ConfirmBuyProp, and otherwise the alert_863 message is shown.
            if (globalParams.m_bIsDailyRoom)
            {
                if (Happy_BuYu.Daily.DailyMatchTimeData.dic_freeSkill[iSkillType] > 0)
                 {
                    ConfirmBuyProp();   
                }
                else
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_863"), globalParams.m_strFishChildKey);
                }
                return;
            }

            // Result 1 or 2 shows the returned text as a tip, 3 offers diamond top-up, and any
            // other value is a buyable case that may need confirmation.
            int iResult = playerNode.JudgeUseSkill(iSkillType, ref strTips);
            switch (iResult)
            {
                case 1:
                    {
                        //消息提醒
                        InsideMsgUtil.SendInsideMsg("tipsShow", strTips, globalParams.m_strFishChildKey);
                        break;
                    }
                case 2:
                    {
                        //Note: 应该只有比赛场会进这个case
                        InsideMsgUtil.SendInsideMsg("tipsShow", strTips, globalParams.m_strFishChildKey);
                        break;
                    }
                case 3:
                    {
                        //钻石不足 弹充值界面
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_018"), null, new MessageCallBack(ShowChargeGemPanel));
                        break;
                    }
                default:
                    {
                        //消息提醒
                        if (IsShowBuyTip(iSkillType))
                        {
                            string strContent = string.Empty;
                            //提示界面
                            if (m_iLastPropClick == index_PropOpItem_Violent)
                            {
                                // The price shown in the message is read back from the slot's
                                // price label, which RefreshSkill filled from the skill config.
                                strContent += TextLib.GetText("alert_106", labArr_PropPrice[m_iLastPropClick].text);
                            }
                            else if (m_iLastPropClick == index_PropOpItem_Avatar)
                            {
                                strContent += TextLib.GetText("alert_107", labArr_PropPrice[m_iLastPropClick].text);
                            }
                            else
                            {
                                break;
                            }
                            // Confirming calls ConfirmBuyProp, and the extra option calls
                            // OnSelectNoTipAgain. Both read m_iLastPropClick when the alert is
                            // answered.
                            BY_AlertPanel.m_instance.Display(strContent, null, new MessageCallBack(ConfirmBuyProp), true, null, 10, null, true, new MessageCallBack(OnSelectNoTipAgain));
                        }
                        else
                        {
                            //不提醒 直接购买
                            ConfirmBuyProp();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Opens the VIP screen. It is also passed as the confirm callback of the VIP-level alerts.
        /// </summary>
        public void ShowVipPanel()
        {
            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_Vip, Lobby.UI_Vip.openByUIButtom);
        }

        //处理道具 判断是否可用时发包
        public void HandleOperationProp(int iPropId)
        {
            string strTips = string.Empty;
            int iResult = playerNode.JudgeUseProp(iPropId, ref strTips);
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "HandleOperationProp() iResult=" + iResult + ",content=" + strTips);
            }
            switch (iResult)
            {
                case 0: //可使用
                    {
                        playerNode.UseProp(iPropId);
                        break;
                    }
                case 1: //请求购买
                    {
                        HandleBuyProp(iPropId);
                        break;
                    }
                case 2:
                    {
                        //Note: 应该只有比赛场会进这个case
                        if (globalParams == null)
                        {
                            globalParams = GDUtil.globalParams as BY_GameGlobalParam;
                        }
                        InsideMsgUtil.SendInsideMsg("tipsShow", strTips, globalParams.m_strFishChildKey);
                        break;
                    }
                case 3: //当前状态不可使用
                    {
                        return;
                    }
                case 4:
                    //VIP界面
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_108"), null, new MessageCallBack(ShowVipPanel));
                        break;
                    }
            }

            MusicManage.PlayMusicByNum("by_btn_1");
        }

        //处理购买
        private void HandleBuyProp(int iPropId)
        {
            string strTips = string.Empty;
            if (playerNode.m_iCurMaxBetValue < 10)
            {
                //只有vip并且炮台开到10倍以上的玩家可以使用技能
                strTips = TextLib.GetText("alert_109", 10);
                if (globalParams == null)
                {
                    globalParams = GDUtil.globalParams as BY_GameGlobalParam;
                }
                InsideMsgUtil.SendInsideMsg("tipsShow", strTips, globalParams.m_strFishChildKey);
                return;
            }

            int iResult = playerNode.JudgeBuyProp(iPropId, ref strTips);
            switch (iResult)
            {
                case 0: //请求购买
                    {
                        //发送购买消息
                        if (IsShowBuyTip(iPropId))
                        {
                            // The message is built from the shop price and the prop's display
                            // name, in that order, as the two arguments of alert_243.
                            int iBuyPrice = BY_ShopProfiles.GetSysBuyAttri(iPropId).m_iBuyPrice;
                            string strPropName = BY_PropManage.GetPropDes(iPropId).GetPropName();
                            string strContent = TextLib.GetText("alert_243", new string[] { iBuyPrice.ToString(), strPropName });
                            BY_AlertPanel.m_instance.Display(strContent, null, new MessageCallBack(ConfirmBuyProp), true, null, 10, null, true, new MessageCallBack(OnSelectNoTipAgain));
                        }
                        else
                        {
                            //不提醒 直接购买
                            ConfirmBuyProp();
                        }
                        break;
                    }
                case 1: //钻石不足去充值
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_018"), null, new MessageCallBack(ShowChargeGemPanel));
                        break;
                    }
                case 2: //该道具为礼物类道具，VIP等级不足
                    {
                        if (globalParams == null)
                        {
                            globalParams = GDUtil.globalParams as BY_GameGlobalParam;
                        }
                        InsideMsgUtil.SendInsideMsg("tipsShow", strTips, globalParams.m_strFishChildKey);
                        break;
                    }
            }
        }

        public void ShowChargeGemPanel()
        {
            UI_PayWait.ShowRedGemCharge();
        }

        //确认购买道具
        private void ConfirmBuyProp()
        {
            if (m_iLastPropClick < 0)
            {
                return;
            }
            int iPropId = propNumArr[m_iLastPropClick];
            if (iPropId > 0)
            {
                playerNode.BuyProp(iPropId);
            }
            else
            {
                //Note: 发购买技能的包
                if (m_iLastPropClick == index_PropOpItem_Violent)
                {
                    playerNode.UseSkillReq(playerNode.GetViolent());
                }
                else if (m_iLastPropClick == index_PropOpItem_Avatar)
                {
                    playerNode.UseSkillReq(playerNode.GetAvatar());
                }
                MusicManage.PlayMusicByNum("by_btn_1");
                // HideTip(2) also sets m_bAlreadyTipLock, so buying a skill stops the lock-fish
                // hint as well.
                HideTip(2);
            }
        }

        //检测道具cd时间
        public void UpdatePropCdTime(int iPropId)
        {
            switch (iPropId)
            {
                case BY_PropId.PROP_ID_SUOD:
                    {
                        m_arrPropCdTime[0] = BY_PropManage.GetPropUseCDTime(iPropId);
                        break;
                    }
                case BY_PropId.PROP_ID_BINGD:
                    {
                        m_arrPropCdTime[1] = BY_PropManage.GetPropUseCDTime(iPropId);
                        break;
                    }
                case BY_PropId.PROP_ID_HULW:
                    {
                        m_arrPropCdTime[2] = BY_PropManage.GetPropUseCDTime(iPropId);
                        break;
                    }
                case BY_PropId.PROP_ID_HSUD:
                    {
                        m_arrPropCdTime[5] = BY_PropManage.GetPropUseCDTime(iPropId);
                        break;
                    }
            }
        }

        //检测技能cd时间
        public void UpdateSkillCdTime(int iSkillType)
        {
            switch (iSkillType)
            {
                case BY_SkillMisc.TYPE_BASIC_DOUBLE_AGGRESSIVE:
                case BY_SkillMisc.TYPE_BASIC_TRIPLE_AGGRESSIVE:
                    {
                        m_arrPropCdTime[3] = BY_SkillProfiles.GetActiveSkillAttri(iSkillType).m_iCdTime;
                        break;
                    }
                case BY_SkillMisc.TYPE_BASIC_DOUBLE_ARRANGE:
                case BY_SkillMisc.TYPE_BASIC_TRIPLE_ARRANGE:
                    {
                        m_arrPropCdTime[4] = BY_SkillProfiles.GetActiveSkillAttri(iSkillType).m_iCdTime;
                        break;
                    }
            }
        }

        //获取道具存量
        public void UpdatePropNum()
        {
            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }
            for (int i = 0; i < btnArr_Prop.Count; i++)
            {
                int iPropId = propNumArr[i];
                if (iPropId <= 0)
                {
                    if (globalParams.m_bIsDailyRoom)
                    {
                        // In daily rooms the free-use counter appears only when DailyMatchTimeData
                        // has a violent (slot 3) or avatar (slot 4) free-skill key set. A key of
                        // zero or less hides the label.
                        if (i == 3)
                        {
                            if (Happy_BuYu.Daily.DailyMatchTimeData.freeViolentIndex > 0)
                            {
                                labArr_PropCount[i].text = Happy_BuYu.Daily.DailyMatchTimeData.dic_freeSkill[Happy_BuYu.Daily.DailyMatchTimeData.freeViolentIndex].ToString();
                                labArr_PropCount[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                labArr_PropCount[i].gameObject.SetActive(false);
                            }
                        }
                        else if (i == 4)
                        {
                            if (Happy_BuYu.Daily.DailyMatchTimeData.freeAvatarIndex > 0)
                            {
                                labArr_PropCount[i].text = Happy_BuYu.Daily.DailyMatchTimeData.dic_freeSkill[Happy_BuYu.Daily.DailyMatchTimeData.freeAvatarIndex].ToString();
                                labArr_PropCount[i].gameObject.SetActive(true);
                            }
                            else
                            {
                                labArr_PropCount[i].gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        labArr_PropCount[i].gameObject.SetActive(false);
                    }
                    continue;
                }
                //iPropID>0
                PropInfoDef propInfo = playerNode.GetPropIDInfo(iPropId);
                if (propInfo == null || propInfo.iPropNum == 0)
                {
                    // An empty slot that is not cooling down shows its purchase price. In daily
                    // rooms it shows a zero count instead, because items there are not bought.
                    if (m_arrPropCdTime[i] == 0)
                    {
                        m_lisMask[i].gameObject.SetActive(false);
                        if (globalParams.m_bIsDailyRoom)
                        {
                            if (propInfo != null)
                            {
                                labArr_PropCount[i].text = propInfo.iPropNum.ToString();
                            }
                            else
                            {
                                labArr_PropCount[i].text = "0";
                            }
                            labArr_PropCount[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            labArr_PropCount[i].gameObject.SetActive(false);
                            sprArr_PropPrice[i].gameObject.SetActive(true);
                            labArr_PropPrice[i].gameObject.SetActive(true);
                            if (i == 2)
                            {
                                prop_3_mask_2.gameObject.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        labArr_PropCount[i].gameObject.SetActive(false);
                        sprArr_PropPrice[i].gameObject.SetActive(false);
                        labArr_PropPrice[i].gameObject.SetActive(false);
                        if (i == 2)
                        {
                            if (globalParams.m_bIsFastMatchRoom)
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
                    // With stock on hand, the count replaces the price tag. The mask is left as
                    // UpdateFiveMs sets it.
                    labArr_PropCount[i].text = propInfo.iPropNum.ToString();
                    labArr_PropCount[i].gameObject.SetActive(true);
                    sprArr_PropPrice[i].gameObject.SetActive(false);
                    labArr_PropPrice[i].gameObject.SetActive(false);
                }
            }
        }

        //更新cd时间
        private void UpdateFiveMs()
        {
            for (int i = 0; i < m_arrPropCdTime.Length; i++)
            {
                if (m_arrPropCdTime[i] > 0)
                {
                    bool bIsPauseCdTime = false;
                    if (i == index_PropOpItem_LockFish)
                    {
                        // Only the lock slot can be paused. BY_PlaneInfoPanel.instance is used
                        // without a null check, so it must exist while any lock cooldown is
                        // running.
                        if (BY_PlaneInfoPanel.instance.IsPausePropCdTime(i))
                        {
                            bIsPauseCdTime = true;
                        }
                    }
                    if (!bIsPauseCdTime)
                    {
                        // A cooldown can end slightly below zero, for example 30 - 50 = -20. Every
                        // check treats zero or less as ready.
                        m_arrPropCdTime[i] -= propCdTime_Change;
                    }
                }
            }
            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }
            for (int i = 0; i < m_arrPropCdTime.Length; i++)
            {
                // Stock is redrawn before this slot's mask is set, so the mask state chosen below
                // wins for slot i.
                UpdatePropNum();

                if (m_arrPropCdTime[i] <= 0)
                {
                    m_lisMask[i].gameObject.SetActive(false);
                    if (globalParams.m_bIsFastMatchRoom && i == index_PropOpItem_Cucurbit)
                    {
                        prop_3_mask_2.gameObject.SetActive(false);
                    }
                }
                else
                {
                    if (i == index_PropOpItem_Cucurbit)
                    {
                        if (globalParams.m_bIsFastMatchRoom)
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
                            // The fill is the fraction of cooldown left. With 1500 of a 3000
                            // cooldown remaining, fillAmount is 0.5, and it shrinks to 0 as the
                            // cooldown ends.
                            m_lisMask[i].fillAmount = m_arrPropCdTime[i] * 1.0f / BY_PropManage.GetPropUseCDTime(BY_PropId.PROP_ID_SUOD);
                            break;
                        case 1:
                            m_lisMask[i].fillAmount = m_arrPropCdTime[i] * 1.0f / BY_PropManage.GetPropUseCDTime(BY_PropId.PROP_ID_BINGD);
                            break;
                        case 2:
                            if (globalParams.m_bIsFastMatchRoom)
                            {
                                prop_3_mask_2.fillAmount = m_arrPropCdTime[i] * 1.0f / BY_PropManage.GetPropUseCDTime(BY_PropId.PROP_ID_HULW);
                            }
                            else
                            {
                                m_lisMask[i].fillAmount = m_arrPropCdTime[i] * 1.0f / BY_PropManage.GetPropUseCDTime(BY_PropId.PROP_ID_HULW);
                            }
                            break;
                        case 3:
                            // Skill slots divide by the cooldown of the player's current level. If
                            // the level changes while a cooldown runs, the fill fraction changes
                            // with it.
                            m_lisMask[i].fillAmount = m_arrPropCdTime[i] * 1.0f / BY_SkillProfiles.GetActiveSkillAttri(playerNode.GetViolent()).m_iCdTime;
                            break;
                        case 4:
                            m_lisMask[i].fillAmount = m_arrPropCdTime[i] * 1.0f / BY_SkillProfiles.GetActiveSkillAttri(playerNode.GetAvatar()).m_iCdTime;
                            break;
                        case 5:
                            m_lisMask[i].fillAmount = m_arrPropCdTime[i] * 1.0f / BY_PropManage.GetPropUseCDTime(BY_PropId.PROP_ID_HSUD);
                            break;
                    }
                }
            }
        }

        //body - 设置道具提醒显示
        private void CheckTip()
        {
            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }
            int iStatus = -1;
            int iTipStatus = 0;
            if (iStatus == 1 && !m_bAlreadyTipMatch && playerNode.m_iCurMaxBetValue >= 100)
            {
                //提醒比赛
                if (!UI_FastMatchSignUp.isFishSceneBigAwardMatchBtnAsFastMatchAlertBtn)
                {
                    iTipStatus = 1;
                }
            }
            else if (iStatus == 2 && !m_bAlreadyTipViolent && playerNode.GetViolent() != 0
                && playerNode.m_iMatchSignUpCount < 2 && playerNode.m_iIntegral >= BY_SkillProfiles.GetActiveSkillAttri(playerNode.GetViolent()).m_iPrice
                && !playerNode.m_dicLogicGunStatus.ContainsKey(9)
                && !playerNode.m_dicLogicGunStatus.ContainsKey(10)
                && globalParams.m_iRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH)
            {
                //比赛提醒狂暴
                iTipStatus = 2;
            }
            else if (iStatus == 2 && !m_bAlreadyTipMatchGemAward && playerNode.m_iMatchCurPoint >= 1500 && playerNode.m_iMatchHighestPoint < 3000 && playerNode.m_iMatchCurPoint < 3000
                && globalParams.m_iRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH)
            {
                //比赛积分到1500后提醒 低于3000积分奖钻石
                iTipStatus = 4;
            }
            else if (!m_bAlreadyTipLock && labArr_PropCount[0].gameObject.activeSelf && m_arrPropCdTime[0] <= 0 && m_iCurTipStatus == 0)
            {
                //提醒用锁定鱼
                iTipStatus = 3;
            }
            else
            {
                iTipStatus = m_iCurTipStatus;
            }

            // An unchanged status returns early, so a showing hint is not rebuilt or restarted
            // every 5 s.
            if (iTipStatus == m_iCurTipStatus)
            {
                return;
            }

            switch (iTipStatus)
            {
                case 0:
                    {
                        HideTip();
                        break;
                    }
                case 1:
                    {
                        // Newcomers, and players whose mode selector has slot 1 locked, never get
                        // this hint. The early return also leaves m_iCurTipStatus unchanged.
                        if (BY_GlobalData.g_bIsNewer || (Lobby.UI_ModeSelect.self != null && Lobby.UI_ModeSelect.self.modeLockState[1]))
                        {
                            //新手不刷 大奖赛未开放也不刷
                            return;
                        }
                        tip_lab.text = "参加[ffff00]大奖赛[-]，千元大奖等你拿";
                        tip_obj.transform.localPosition = new Vector3(-815f, -550f, 0f);
                        tip_obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        tip_obj.alpha = 1f;
                        GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                        tm_Arrow.gameObject.SetActive(true);
                        tm_Circle.gameObject.SetActive(false);
                        tm_Arrow.localRotation = Quaternion.Euler(0f, 0f, 180f);
                        tm_Arrow.transform.localPosition = new Vector3(-206f, 1.5f, 0f);
                        spr_Arrow.gameObject.SetActive(true);
                        spr_yingdao_shou.gameObject.SetActive(false);
                        go_Eff_Shou.SetActive(false);
                        go_Eff_Shou_B.SetActive(false);
                        tip_lab_Bg.transform.localPosition = new Vector3(0f, 0f, 0f);
                        tip_lab_Bg.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        m_bAlreadyTipMatch = true;
                        // Stores today's day of year under the user's key, so Init marks this hint
                        // as already shown for the rest of the day.
                        PlayerPrefs.SetInt("matchTipDate_" + playerNode.m_iUserID, System.DateTime.Now.DayOfYear);
                        PlayerPrefs.Save();
                        tip_obj.gameObject.SetActive(true);
                        CancelInvoke("HideTip");
                        // The hint hides itself after 15 s. Any pending HideTip is cancelled first
                        // so an earlier timer cannot cut it short.
                        Invoke("HideTip", 15.0f);
                        break;
                    }
                case 2:
                    {
                        if (playerNode.GetViolent() == BY_SkillMisc.TYPE_BASIC_DOUBLE_AGGRESSIVE)
                        {
                            tip_lab.text = "击杀鱼概率x2,比赛[ffff00]积分+40%[-]";
                        }
                        else
                        {
                            tip_lab.text = "击杀鱼概率x3,比赛[ffff00]积分+60%[-]";
                        }

                        // The bubble sits at the same height as the violent skill button (slot 3),
                        // so it lines up even after the iPad shift.
                        tip_obj.transform.localPosition = new Vector3(-395f, prop_4_btn.transform.localPosition.y, 0f);
                        tip_obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        tip_obj.alpha = 1f;
                        GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                        tm_Arrow.gameObject.SetActive(true);
                        tm_Circle.gameObject.SetActive(false);
                        tm_Arrow.localRotation = Quaternion.Euler(0f, 0f, -0f);
                        tm_Arrow.transform.localPosition = new Vector3(218f, 1.5f, 0f);
                        spr_Arrow.gameObject.SetActive(false);
                        spr_yingdao_shou.gameObject.SetActive(true);
                        go_Eff_Shou.SetActive(true);
                        go_Eff_Shou_B.SetActive(false);
                        tip_lab_Bg.transform.localPosition = new Vector3(0f, 0f, 0f);
                        tip_lab_Bg.transform.localRotation = Quaternion.Euler(0f, 0f, -0f);
                        m_bAlreadyTipViolent = true;
                        PlayerPrefs.SetInt("matchViolentTip_" + playerNode.m_iUserID, System.DateTime.Now.DayOfYear);
                        PlayerPrefs.Save();
                        tip_obj.gameObject.SetActive(true);
                        CancelInvoke("HideTip");
                        Invoke("HideTip", 25.0f);
                        break;
                    }
                case 3:
                    {
                        //提醒用锁定鱼
                        tip_lab.text = TextLib.GetText("alert_279");
                        tm_Arrow.gameObject.SetActive(true);
                        tm_Circle.gameObject.SetActive(false);
                        // The shift is the parent's x times (1 - its x scale). With parent x = 100
                        // and scale 0.9 the bubble moves 10 units left, keeping it beside the
                        // scaled button. The iPad y offset of slot 0 is added so the bubble
                        // follows the moved lock button.
                        Transform _tmthis = gameObject.transform.parent;
                        float move_x_this = _tmthis.transform.localPosition.x * (1 - _tmthis.transform.localScale.x);
                        tip_obj.transform.localPosition = new Vector3(-534 - move_x_this, -403f + move_dis_abs_Y_btnArr_Prop[0], 0f);
                        tip_obj.transform.localRotation = Quaternion.Euler(0f, 0f, 270f);
                        tip_obj.alpha = 1f;
                        GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                        tm_Arrow.localRotation = Quaternion.Euler(0f, 0f, -0f);
                        tm_Arrow.transform.localPosition = new Vector3(218f, 1.5f, 0f);
                        spr_Arrow.gameObject.SetActive(false);
                        spr_yingdao_shou.gameObject.SetActive(true);
                        go_Eff_Shou.SetActive(false);
                        go_Eff_Shou_B.SetActive(true);
                        tip_lab_Bg.transform.localPosition = new Vector3(140f, 0f, 0f);
                        tip_lab_Bg.transform.localRotation = Quaternion.Euler(0f, 0f, 90f);
                        // The lock hint has no auto-hide. It stays until HideTip(3) from using the
                        // lock prop, HideTip(2) from buying a skill, or HideTip(0).
                        CancelInvoke("HideTip");
                        tip_obj.gameObject.SetActive(true);
                        break;
                    }
                case 4:
                    {
                        //积分高于1500提醒钻石
                        tip_lab.text = "积分达到" + 3000 + "即可获得[ffff00]" + BY_MatchProfiles.GetMatchConf().m_iRedGemAward + "钻石[-]";
                        tip_obj.transform.localPosition = new Vector3(-600f, -450f, 0f);
                        tip_obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        tip_obj.alpha = 1f;
                        GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                        tm_Arrow.gameObject.SetActive(true);
                        tm_Circle.gameObject.SetActive(false);
                        tm_Arrow.localRotation = Quaternion.Euler(0f, 0f, -90f);
                        tm_Arrow.transform.localPosition = new Vector3(0f, -55f, 0f);
                        spr_Arrow.gameObject.SetActive(false);
                        spr_yingdao_shou.gameObject.SetActive(true);
                        go_Eff_Shou.SetActive(true);
                        go_Eff_Shou_B.SetActive(false);
                        tip_lab_Bg.transform.localPosition = new Vector3(0f, 0f, 0f);
                        tip_lab_Bg.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        m_bAlreadyTipMatchGemAward = true;
                        PlayerPrefs.SetInt("matchRedGemAwardTip_" + playerNode.m_iUserID, System.DateTime.Now.DayOfYear);
                        PlayerPrefs.Save();
                        tip_obj.gameObject.SetActive(true);
                        CancelInvoke("HideTip");
                        Invoke("HideTip", 10.0f);
                        break;
                    }
            }
            m_iCurTipStatus = iTipStatus;
        }

        //显示新手引导
        private void NewerGuide(bool bIsShow)
        {
            if (bIsShow)
            {
                tip_lab.text = TextLib.GetText("alert_542");
                int index = (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos;
                // Seat indices 0 and 2 use the x = -798 placement, and every other seat uses x =
                // -393. Both subtract the same parent-scale compensation as CheckTip.
                if (index == 0 || index == 2)
                {
                    Transform _tmthis = gameObject.transform.parent;
                    tip_obj.transform.localPosition = new Vector3(-798f - _tmthis.transform.localPosition.x * (1f - _tmthis.transform.localScale.x), -480f, 0f);
                }
                else
                {
                    Transform _tmthis = gameObject.transform.parent;
                    tip_obj.transform.localPosition = new Vector3(-393f - _tmthis.transform.localPosition.x * (1f - _tmthis.transform.localScale.x), -480f, 0f);
                }
                tip_obj.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                tip_obj.alpha = 1f;
                GameTools.SetPicUISprite(tip_bg_spr, "by_mfcj_kuang");
                tm_Arrow.localRotation = Quaternion.Euler(0f, 0f, -90f);
                tm_Arrow.transform.localPosition = new Vector3(0f, -55f, 0f);
                spr_Arrow.gameObject.SetActive(true);
                spr_yingdao_shou.gameObject.SetActive(false);
                go_Eff_Shou.SetActive(false);
                tip_obj.gameObject.SetActive(true);
                // This mode shows the circle effect without the arrow.
                tm_Arrow.gameObject.SetActive(false);
                tm_Circle.gameObject.SetActive(true);
                tip_lab_Bg.transform.localPosition = new Vector3(20000f, 0f, 0f);
                tip_lab_Bg.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, (int)BY_GameReconnect.DataType.DataType_SkipNew_Hand_Start);
            }
            else if (!m_bIsAlredayStopNewerGuide)
            {
                // Clears the guide bubble. CheckTip is cancelled and re-armed so it starts with a
                // fresh 15 s delay.
                HideTip(0);
                CancelInvoke("CheckTip");
                if (!globalParams.m_bIsDailyRoom)
                {
                    InvokeRepeating("CheckTip", 15.0f, 5.0f);
                }
                BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, (int)BY_GameReconnect.DataType.DataType_SkipNew_Hand_End);
                m_bIsAlredayStopNewerGuide = true;
            }
        }

        //隐藏提示.
        public void HideTip()
        {
            CancelInvoke("HideTip");
            HideTip(0);
        }
        /// <summary>
        /// Status 2 or 3 marks the lock hint as done. A request is then ignored unless it is 0,
        /// matches the current status, or is 2 while the lock hint (3) is showing. For example,
        /// HideTip(3) while the match hint (1) is up only sets the flag, and the match bubble
        /// stays.
        /// </summary>
        public void HideTip(int iHideStatus)
        {
            if (iHideStatus == 2 || iHideStatus == 3)
            {
                m_bAlreadyTipLock = true;
            }

            if ((iHideStatus != 0 && iHideStatus != m_iCurTipStatus) && !(iHideStatus == 2 && m_iCurTipStatus == 3))
            {
                return;
            }

            if (tip_obj.gameObject.activeSelf)
            {
                // A visible bubble fades out through its TweenAlpha component, which must be on
                // tip_obj. The tween calls UnActiveTip by name when finished. A bubble that is
                // already fully transparent is turned off at once.
                if (tip_obj.alpha != 0.0f)
                {
                    TweenAlpha _ta = tip_obj.gameObject.GetComponent<TweenAlpha>();
                    _ta.from = 1.0f;
                    _ta.to = 0.0f;
                    _ta.ResetToBeginning();
                    _ta.PlayForward();
                    _ta.eventReceiver = gameObject;
                    _ta.callWhenFinished = "UnActiveTip";

                }
                else
                {
                    UnActiveTip();
                }
            }
            // The status is cleared right away, even while the fade plays, so CheckTip can pick a
            // new hint on its next run.
            m_iCurTipStatus = 0;
        }

        //回调
        public void UnActiveTip()
        {
            tip_obj.gameObject.SetActive(false);
        }

        //此界面是否提示购买道具---某一个道具提过以后以后都不提示 每个道具都是可选择是否提示,这个UserID存储的 换登录账号需重新弹出来
        private bool IsShowBuyTip(int iPropType)
        {
            if (iPropType == BY_PropId.PROP_ID_SUOD)
            {
                return m_bShowBuyPropTip[index_PropOpItem_LockFish];
            }
            if (iPropType == BY_PropId.PROP_ID_BINGD)
            {
                return m_bShowBuyPropTip[index_PropOpItem_Ice];
            }
            if (iPropType == BY_PropId.PROP_ID_HULW)
            {
                return m_bShowBuyPropTip[index_PropOpItem_Cucurbit];
            }
            if (iPropType == playerNode.GetViolent())
            {
                return m_bShowBuyPropTip[index_PropOpItem_Violent];
            }
            if (iPropType == playerNode.GetAvatar())
            {
                return m_bShowBuyPropTip[index_PropOpItem_Avatar];
            }
            if (iPropType == BY_PropId.PROP_ID_HSUD)
            {
                return m_bShowBuyPropTip[index_PropOpItem_Nbomb];
            }
            return true;
        }

        //以后不在提示了
        public void OnSelectNoTipAgain()
        {
            if (m_iLastPropClick < 0)
            {
                return;
            }
            m_bShowBuyPropTip[m_iLastPropClick] = false;
            PlayerPrefs.SetInt("NoTipAgainforBuyPorp" + m_iLastPropClick + playerNode.m_iUserID, 1);
            PlayerPrefs.Save();
        }
        #region Vip升级刷新
        /// <summary>
        /// VIP level changes can unlock skills or the nuclear bomb, so both displays are rebuilt.
        /// </summary>
        public void OnVipLevUp()
        {
            RefreshSkill();//主界面技能按钮
            CheckNBomberShow();
        }

        /// <summary>
        /// Sets lock icons, level badges and prices of the skill slots (3 and 4). Daily rooms hide
        /// lock and price for both. Elsewhere a slot is locked when the player has no level of that
        /// skill or the room is fast-match. Otherwise its badge shows level 1 (double) or level 2
        /// (triple) and its price comes from that level's config.
        /// </summary>
        private void RefreshSkill()
        {
            bool isLock = false;

            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }
            if (globalParams.m_bIsDailyRoom)
            {
                sprArr_PropLock[3].gameObject.SetActive(false);
                sprArr_PropPrice[3].gameObject.SetActive(false);

                sprArr_PropLock[4].gameObject.SetActive(false);
                sprArr_PropPrice[4].gameObject.SetActive(false);
            }
            else
            {
                // GetViolent() returning 0 means the player has no violent skill level yet.
                if (playerNode.GetViolent() == 0 || globalParams.m_bIsFastMatchRoom)
                {
                    //比赛场 立即开始房间没有狂暴技能
                    isLock = true;
                }

                sprArr_PropLock[3].gameObject.SetActive(isLock);
                sprArr_PropPrice[3].gameObject.SetActive(!isLock);
                if (isLock)
                {
                    sprArr_PropLv1[3].gameObject.SetActive(false);
                    sprArr_PropLv2[3].gameObject.SetActive(false);
                }
                else
                {
                    switch (playerNode.GetViolent())
                    {
                        case BY_SkillMisc.TYPE_BASIC_DOUBLE_AGGRESSIVE:
                            {
                                sprArr_PropLv1[3].gameObject.SetActive(true);
                                sprArr_PropLv2[3].gameObject.SetActive(false);
                                break;
                            }
                        case BY_SkillMisc.TYPE_BASIC_TRIPLE_AGGRESSIVE:
                            {
                                sprArr_PropLv1[3].gameObject.SetActive(false);
                                sprArr_PropLv2[3].gameObject.SetActive(true);
                                break;
                            }
                    }

                    //调整同一个按钮位置时，策划对那个按钮的价格有要求，要把价格调整为最低的那个按钮的价格
                    labArr_PropPrice[3].text = BY_SkillProfiles.GetActiveSkillAttri(playerNode.GetViolent()).m_iPrice.ToString();
                }

                isLock = false;
                if (playerNode.GetAvatar() == 0 || globalParams.m_bIsFastMatchRoom)
                {
                    //比赛场 立即开始房间没有分身技能
                    isLock = true;
                }

                sprArr_PropLock[4].gameObject.SetActive(isLock);
                sprArr_PropPrice[4].gameObject.SetActive(!isLock);
                if (isLock)
                {
                    sprArr_PropLv1[4].gameObject.SetActive(false);
                    sprArr_PropLv2[4].gameObject.SetActive(false);
                }
                else
                {
                    switch (playerNode.GetAvatar())
                    {
                        case BY_SkillMisc.TYPE_BASIC_DOUBLE_ARRANGE:
                            {
                                sprArr_PropLv1[4].gameObject.SetActive(true);
                                sprArr_PropLv2[4].gameObject.SetActive(false);
                                break;
                            }
                        case BY_SkillMisc.TYPE_BASIC_TRIPLE_ARRANGE:
                            {
                                sprArr_PropLv1[4].gameObject.SetActive(false);
                                sprArr_PropLv2[4].gameObject.SetActive(true);
                                break;
                            }
                    }
                    //替换配置价格
                    labArr_PropPrice[4].text = BY_SkillProfiles.GetActiveSkillAttri(playerNode.GetAvatar()).m_iPrice.ToString();
                }
            }
        }

        /// <summary>
        /// Decides which slot buttons exist for the room. Daily rooms hide all six and then show at
        /// most two free items, props first and free skills after. Other rooms hide the
        /// cucurbit-related buttons in fast-match and grand prix, gate the nuclear bomb on VIP 2,
        /// and arrange slots 2 and 3 for the room type.
        /// </summary>
        public void CheckNBomberShow()
        {
            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }

            if (globalParams.m_bIsDailyRoom)
            {
                btnArr_Prop[0].gameObject.SetActive(false);
                btnArr_Prop[1].gameObject.SetActive(false);
                btnArr_Prop[2].gameObject.SetActive(false);
                btnArr_Prop[3].gameObject.SetActive(false);
                btnArr_Prop[4].gameObject.SetActive(false);
                btnArr_Prop[5].gameObject.SetActive(false);

                for (int i = 0; i < sprArr_PropIconBg.Length; i++)
                {
                    sprArr_PropIconBg[i].gameObject.SetActive(true);
                }

                // index counts free items found. The first is moved to slot 1's position, the
                // second to slot 0's position, and any further item keeps its button hidden. Each
                // placed item sets its icon and mask art and adds a [propId, count] entry to
                // dailyFreeItem.
                int index = 0;
                dailyFreeItem = null;
                foreach (KeyValuePair<int, PropInfoDef> item in playerNode.m_dicUserProp)
                {
                    if (item.Value.iPropNum > 0)
                    {
                        int iIndex = -1;
                        // These ids are the same values propNumArr holds for slots 0, 1, 2 and 5,
                        // so each owned prop lights up its own slot.
                        if (item.Key == 310)
                        {
                            iIndex = 0;
                        }
                        else if (item.Key == 309)
                        {
                            iIndex = 1;
                        }
                        else if (item.Key == 364)
                        {
                            iIndex = 2;
                            // The cucurbit slot shows whichever item the daily data maps to this
                            // prop id.
                            PicLib.SetUISpriteByNum(spr_Prop3, Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Value.iPropID), true, 86, 86);
                        }
                        else if (item.Key == 368)
                        {
                            iIndex = 5;
                        }
                        if (iIndex >= 0)
                        {
                            btnArr_Prop[iIndex].gameObject.SetActive(true);
                            if (sprArr_PropLock[iIndex] != null)
                            {
                                sprArr_PropLock[iIndex].gameObject.SetActive(false);
                            }
                            if (sprArr_PropPrice[iIndex] != null)
                            {
                                sprArr_PropPrice[iIndex].gameObject.SetActive(false);
                            }
                            if (index == 0)
                            {
                                btnArr_Prop[iIndex].transform.localPosition = btnArr_Prop[1].transform.localPosition;
                                PicLib.SetUISpriteByNum(sprArr_PropIcon[iIndex], Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Value.iPropID), true, 86, 86);
                                PicLib.SetUISpriteByNum(m_lisMask[iIndex], Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Value.iPropID), true, 86, 86);
                                dailyFreeItem = Sdk.Tools.addToIntArr2(dailyFreeItem, new int[] { item.Value.iPropID, item.Value.iPropNum });
                            }
                            else if (index == 1)
                            {
                                btnArr_Prop[iIndex].transform.localPosition = btnArr_Prop[0].transform.localPosition;
                                PicLib.SetUISpriteByNum(sprArr_PropIcon[iIndex], Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Value.iPropID), true, 86, 86);
                                PicLib.SetUISpriteByNum(m_lisMask[iIndex], Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Value.iPropID), true, 86, 86);
                                dailyFreeItem = Sdk.Tools.addToIntArr2(dailyFreeItem, new int[] { item.Value.iPropID, item.Value.iPropNum });
                            }
                            else
                            {
                                btnArr_Prop[iIndex].gameObject.SetActive(false);
                            }
                            index++;
                        }
                    }
                }
                // Free skills fill any of the two places left. Keys 104 and 105 go to the avatar
                // slot (4), and every other key goes to the violent slot (3). For example, one
                // owned prop plus a free key 106 puts the prop at slot 1's spot and the violent
                // button at slot 0's spot.
                if (index < 2)
                {
                    foreach (KeyValuePair<int, int> item in Happy_BuYu.Daily.DailyMatchTimeData.dic_freeSkill)
                    {
                        if (item.Value > 0)
                        {
                            int iIndex = -1;
                            if (item.Key == 104 || item.Key == 105)
                            {
                                iIndex = 4;
                            }
                            else
                            {
                                iIndex = 3;
                                PicLib.SetUISpriteByNum(spr_Prop4, Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Key), true, 86, 86);
                            }
                            if (iIndex >= 0)
                            {
                                btnArr_Prop[iIndex].gameObject.SetActive(true);
                                if (index == 0)
                                {
                                    btnArr_Prop[iIndex].transform.localPosition = btnArr_Prop[1].transform.localPosition;
                                    PicLib.SetUISpriteByNum(sprArr_PropIcon[iIndex], Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Key), true, 86, 86);
                                    PicLib.SetUISpriteByNum(m_lisMask[iIndex], Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Key), true, 86, 86);
                                    dailyFreeItem = Sdk.Tools.addToIntArr2(dailyFreeItem, new int[] { item.Key, item.Value });
                                }
                                else if (index == 1)
                                {
                                    btnArr_Prop[iIndex].transform.localPosition = btnArr_Prop[0].transform.localPosition;
                                    PicLib.SetUISpriteByNum(sprArr_PropIcon[iIndex], Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Key), true, 86, 86);
                                    PicLib.SetUISpriteByNum(m_lisMask[iIndex], Happy_BuYu.Daily.DailyMatchTimeData.GetIconByItemId(item.Key), true, 86, 86);
                                    dailyFreeItem = Sdk.Tools.addToIntArr2(dailyFreeItem, new int[] { item.Key, item.Value });
                                }
                                else
                                {
                                    btnArr_Prop[iIndex].gameObject.SetActive(false);
                                }
                            }
                            index++;
                        }
                    }
                }
            }
            else
            {
                // Outside daily rooms the icon backgrounds used for daily items are hidden.
                for (int i = 0; i < sprArr_PropIconBg.Length; i++)
                {
                    sprArr_PropIconBg[i].gameObject.SetActive(false);
                }

                bool bIsHaveCucurbit = true;
                // Fast-match and grand-prix rooms drop the nuclear bomb and, through
                // bIsHaveCucurbit, buttons 1, 3 and 4. The grand-prix branch below shows button 3
                // again.
                if (globalParams.m_bIsFastMatchRoom || globalParams.m_bIsGrandPrixRoom)
                {
                    //比赛场 立即开始房间没有葫芦娃
                    bIsHaveCucurbit = false;
                    //nbomber不显示
                    btnArr_Prop[5].gameObject.SetActive(false);
                }
                else
                {
                    btnArr_Prop[5].gameObject.SetActive(true);

                    int count = playerNode.GetPropNum(BY_PropId.PROP_ID_HSUD);
                    labArr_PropCount[5].text = count.ToString();
                    // VIP 2 and above unlock the nuclear bomb, and its price shows only while none
                    // are in stock. Lower levels see the lock icon and no price.
                    if (playerNode.m_iVipLev >= 2)//vip2开
                    {
                        sprArr_PropLock[5].gameObject.SetActive(false);
                        //替换配置价格
                        labArr_PropPrice[5].text = BY_ShopProfiles.GetSysBuyAttri(BY_PropId.PROP_ID_HSUD).m_iBuyPrice.ToString();
                        labArr_PropPrice[5].gameObject.SetActive(count <= 0);
                    }
                    else
                    {
                        sprArr_PropLock[5].gameObject.SetActive(true);
                        sprArr_PropPrice[5].gameObject.SetActive(false);
                    }
                    labArr_PropCount[5].gameObject.SetActive(count > 0);
                }

                btnArr_Prop[1].gameObject.SetActive(bIsHaveCucurbit);
                btnArr_Prop[3].gameObject.SetActive(bIsHaveCucurbit);
                btnArr_Prop[4].gameObject.SetActive(bIsHaveCucurbit);
                // In grand prix the cucurbit slot is hidden, and the violent button takes slot 1's
                // position with its alternate sprite.
                if (globalParams.m_bIsGrandPrixRoom)
                {
                    btnArr_Prop[2].gameObject.SetActive(false);
                    btnArr_Prop[3].transform.localPosition = btnArr_Prop[1].transform.localPosition;
                    btnArr_Prop[3].gameObject.SetActive(true);
                    spr_Prop4_2.gameObject.SetActive(true);
                    spr_Prop4.gameObject.SetActive(false);
                }
                else if (!bIsHaveCucurbit)
                {
                    // In fast-match rooms the cucurbit button moves into the ice slot's place and
                    // shows its alternate sprite.
                    btnArr_Prop[2].transform.localPosition = btnArr_Prop[1].transform.localPosition;
                    spr_Prop3_2.gameObject.SetActive(true);
                    spr_Prop3.gameObject.SetActive(false);
                }
                else
                {
                    // Normal rooms put the cucurbit button back at its home position and restore
                    // the default sprites. This undoes any earlier move done for another room
                    // type.
                    btnArr_Prop[2].transform.localPosition = posInit_Btn_3;
                    spr_Prop3_2.gameObject.SetActive(false);
                    spr_Prop3.gameObject.SetActive(true);
                    spr_Prop4_2.gameObject.SetActive(false);
                    spr_Prop4.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Gives the landing point for an item that flies to this player's bar: the slot button's
        /// local position plus (600, 360). It returns false for other seats and for items without a
        /// slot here (the skills), leaving toPos unchanged.
        /// </summary>
        public bool GetPropFlyToPos(int playerSeatIndex, int propNum, ref Vector3 toPos)
        {
            if (playerSeatIndex != GDUtil.myPlay.m_iTableNumExtra)
            {
                //排除不是自家座位
                return false;
            }
            if (propNum == BY_PropId.PROP_ID_SUOD)
            {
                toPos = btnArr_Prop[0].transform.localPosition + new Vector3(600f, 360f, 0f);
                return true;
            }
            if (propNum == BY_PropId.PROP_ID_BINGD)
            {
                toPos = btnArr_Prop[1].transform.localPosition + new Vector3(600f, 360f, 0f);
                return true;
            }
            if (propNum == BY_PropId.PROP_ID_HULW)
            {
                toPos = btnArr_Prop[2].transform.localPosition + new Vector3(600f, 360f, 0f);
                return true;
            }
            if (propNum == BY_PropId.PROP_ID_HSUD)
            {
                toPos = btnArr_Prop[5].transform.localPosition + new Vector3(600f, 360f, 0f);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Pulses the stock count of the slot that received an item by replaying its scale tween
        /// from the shared start and end values. It returns false when the item has no slot.
        /// </summary>
        public bool PropFlyToCountEff(int propNum)
        {
            int index = -1;
            if (propNum == BY_PropId.PROP_ID_SUOD)
            {
                index = 0;
            }
            else if (propNum == BY_PropId.PROP_ID_BINGD)
            {
                index = 1;
            }
            else if (propNum == BY_PropId.PROP_ID_HULW)
            {
                index = 2;
            }
            else if (propNum == BY_PropId.PROP_ID_HSUD)
            {
                index = 5;
            }
            if (index >= 0)
            {
                //点亮一下，该增加。。当前数量不会减少，安全
                twSArr_PropCount[index].from = startValue_TwS_PropCount;
                twSArr_PropCount[index].to = endValue_TwS_PropCount;
                twSArr_PropCount[index].ResetToBeginning();
                twSArr_PropCount[index].PlayForward();
                return true;
            }
            return false;
        }

        //打爆炸弹，失败n次，炸弹cd时间清零
        public void SetBrokePropCdTime()
        {
            if (m_arrPropCdTime != null)
            {
                for (int i = 0; i < m_arrPropCdTime.Length; i++)
                {
                    m_arrPropCdTime[i] = 0;
                }
            }
        }

        //检测道具使用后是否打开了小游戏
        public bool CheckIsOpenSmallGame()
        {
            if (prop_4_mask.gameObject.activeSelf || prop_5_mask.gameObject.activeSelf || prop_1_mask.gameObject.activeSelf || (BY_PlaneInfoPanel.instance != null && BY_PlaneInfoPanel.instance.shootAuto_spr.gameObject.activeSelf))
            {
                if (globalParams == null)
                {
                    globalParams = GDUtil.globalParams as BY_GameGlobalParam;
                }
                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_739"), globalParams.m_strFishChildKey);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 免费赛事预览
        /// </summary>
        public void AlertProp()
        {
            if (dailyFreeItem != null)
            {
                if (dailyFreeItem.Length < 2)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_865", GetPropName(dailyFreeItem[0][0]) + "X" + dailyFreeItem[0][1]));
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_866", GetPropName(dailyFreeItem[0][0]) + "X" + dailyFreeItem[0][1], GetPropName(dailyFreeItem[1][0]) + "X" + dailyFreeItem[1][1]));
                }
            }
        }

        /// <summary>
        /// Ids 104 to 107 are skill keys with fixed display names. Any other id gets its name from
        /// BY_PropManage.
        /// </summary>
        private string GetPropName(int iPropId)
        {
            if (iPropId == 104)
            {
                return "双重分身";
            }
            if (iPropId == 105)
            {
                return "三重分身";
            }
            if (iPropId == 106)
            {
                return "双倍狂暴";
            }
            if (iPropId == 107)
            {
                return "三倍狂暴";
            }
            return BY_PropManage.GetPropName(iPropId);
        }
        #endregion

        #region 自动开火
        /// <summary>
        /// A month card gives unlimited use. Otherwise free time must remain and
        /// BY_GlobalData.todayShareTimes must be above zero.
        /// </summary>
        private bool CheckHaveAutoSendFire()
        {
            if (BY_GlobalData.g_iMonthCardRemainDays > 0)
            {
                return true;
            }
            return autoSendFireLeftTime > 0 && BY_GlobalData.todayShareTimes > 0;
        }

        /// <summary>
        /// Saves the remaining time together with today's marker from
        /// Sdk.Tools.GetTime_TodaySomeTime, so GetAutoSendFireTime can tell whether the saved
        /// remainder still belongs to today.
        /// </summary>
        private void SaveAutoSendFireTime()
        {
            long lastNewTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime());
            PlayerPrefs.SetString(autoSendFire_LeftTimeStr + BY_GlobalData.m_iUserId, autoSendFireLeftTime.ToString());
            PlayerPrefs.SetString(autoSendFire_TodayTimeStr + BY_GlobalData.m_iUserId, lastNewTime.ToString());
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Reuses the saved remainder only when its stored day marker equals today's. A missing
        /// key, a missing marker or another day yields the full GameDataCof.autoSendFireTime
        /// allowance. Stored strings that do not parse make long.Parse or int.Parse throw.
        /// </summary>
        private int GetAutoSendFireTime()
        {
            string autoSendFireLeftTimeStr = PlayerPrefs.GetString(autoSendFire_LeftTimeStr + BY_GlobalData.m_iUserId, string.Empty);
            if (!string.IsNullOrEmpty(autoSendFireLeftTimeStr))
            {
                string autoSendFireTodayTimeStr = PlayerPrefs.GetString(autoSendFire_TodayTimeStr + BY_GlobalData.m_iUserId, string.Empty);
                if (!string.IsNullOrEmpty(autoSendFireTodayTimeStr))
                {
                    long lastTime = long.Parse(autoSendFireTodayTimeStr);
                    long curTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime());
                    if (curTime == lastTime)
                    {
                        return int.Parse(autoSendFireLeftTimeStr);   //当天的数据没有重置，还用它
                    }
                }
            }
            return GameDataCof.autoSendFireTime;
        }

        /// <summary>
        /// 刷新自动开火剩余时间
        /// </summary>
        public static void RefreshAutoSendFireTime()
        {
            if (instance != null)
            {
                try
                {
                    instance.InitAutoSendFireTime();
                }
                catch (Exception ex)
                {
                    Debug.LogError(TAG + " e=" + ex);
                }
            }
        }

        /// <summary>
        /// Reloads the allowance and picks the label state: month-card holders see neither timer
        /// nor badge, players with free time and share count see the time and the free badge, and
        /// everyone else sees nothing.
        /// </summary>
        private void InitAutoSendFireTime()
        {
            autoSendFireLeftTime = GetAutoSendFireTime();
            if (BY_GlobalData.g_iMonthCardRemainDays > 0)
            {
                lab_shootAutoTime.gameObject.SetActive(false);
                spr_free.gameObject.SetActive(false);
            }
            else if (autoSendFireLeftTime > 0 && BY_GlobalData.todayShareTimes > 0)
            {
                lab_shootAutoTime.text = Sdk.Tools.getTimeStr6(autoSendFireLeftTime);
                lab_shootAutoTime.gameObject.SetActive(true);
                spr_free.gameObject.SetActive(true);
            }
            else
            {
                lab_shootAutoTime.gameObject.SetActive(false);
                spr_free.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Players without an allowance get the auto-fire alert screen. If the plane panel refuses
        /// to start, nothing else happens. The countdown starts only when the free-time label is
        /// visible, so month-card users are never timed.
        /// </summary>
        private void StartAutoSendFire()
        {
            if (!CheckHaveAutoSendFire())
            {
                Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_AutoSendFireAlert);
                return;
            }

            if (!BY_PlaneInfoPanel.instance.ShootAuto_btn())
            {
                return;
            }

            if (lab_shootAutoTime.gameObject.activeSelf && autoSendFireLeftTime > 0)
            {
                updateAutoSendFireTimeCount = 0;
                // The deadline is remaining time plus current server time. With 600 left at server
                // time 1000 it is 1600, and the first tick runs one interval later.
                autoSendFireLeftTimeAddCurTime = autoSendFireLeftTime + BY_GlobalData.GetServerTime();
                InvokeRepeating("UpdateAutoSendFireTime", 1.0f, 1.0f);
            }
        }

        /// <summary>
        /// Once-per-interval countdown. It saves progress every tenth tick, recomputes the
        /// remainder from the fixed deadline and server time, and ends auto-fire once that reaches
        /// zero or less, clamping the shown time to zero.
        /// </summary>
        private void UpdateAutoSendFireTime()
        {
            updateAutoSendFireTimeCount++;
            if (updateAutoSendFireTimeCount % 10 == 0)
            {
                SaveAutoSendFireTime();
            }
            autoSendFireLeftTime = (int)(autoSendFireLeftTimeAddCurTime - BY_GlobalData.GetServerTime());
            if (autoSendFireLeftTime <= 0)
            {
                autoSendFireLeftTime = 0;
                EndAutoSendFire();
            }
            lab_shootAutoTime.text = Sdk.Tools.getTimeStr4(autoSendFireLeftTime);
        }

        /// <summary>
        /// Stops the countdown and saves the remainder so a later session continues from it. It
        /// then asks the plane panel to stop firing, if the panel exists.
        /// </summary>
        private void EndAutoSendFire()
        {
            CancelInvoke("UpdateAutoSendFireTime");
            SaveAutoSendFireTime();
            if (BY_PlaneInfoPanel.instance != null)
            {
                BY_PlaneInfoPanel.instance.StopAutoFire();
            }
        }

        /// <summary>
        /// Static reset for players without a month card: reloads today's allowance (the full
        /// amount once the saved day marker no longer matches) and moves the deadline so a running
        /// countdown continues from it.
        /// </summary>
        public static void ResetByZeroTime()
        {
            if (instance != null && BY_GlobalData.g_iMonthCardRemainDays <= 0)
            {
                instance.autoSendFireLeftTime = instance.GetAutoSendFireTime();
                instance.autoSendFireLeftTimeAddCurTime = instance.autoSendFireLeftTime + BY_GlobalData.GetServerTime();
            }
        }
        #endregion
    }
}
