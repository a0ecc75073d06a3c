/*
 * Drives a top-anchored bar that shows the player's name, level, experience, VIP badge, currency
 * counts, and network and battery icons, and routes clicks on its buttons and counters to other
 * panels. One instance is kept in the static self, which is set in Awake and cleared in DestroyUI;
 * LoadUI, Clear and the battery callback all go through it. Balances arrive through SetMoneyEtc,
 * which overwrites a count and mirrors it to other panels, or through AddMoneyEtc, which adds to
 * the cached count and pulses the label. Awake captures each label's scale tween before the first
 * RefreshGoldEtc. The survey flags decide both the first-pay button's icons and whether its click
 * raises a survey alert instead of a shop.
 */
using PokerCommon.Music;
using PokerCommon.Util;
using UnityEngine;
using DG.Tweening;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Miner;
using Utilities;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;

public partial class UI_Lb_Top : BY_BasePanel
{
    private const string TAG = "UI_Lb_Top ";

    private const string pfbName = "UI_Lb_Top";

    /// <summary>
    /// Single live instance: assigned in Awake before base.Awake runs and reset to null in
    /// DestroyUI. LoadUI uses it to avoid loading a second copy, and the static RefreshBattery uses
    /// it to reach the sprites.
    /// </summary>
    public static UI_Lb_Top self;

    /// <summary>
    /// 资产种类: the prop ids SetMoneyEtc takes
    /// </summary>
    public class MoneyType
    {
        public const int Type_Diamond = 1;
        public const int Type_Fish = 6;
    }

    public UILabel lab_Ver;
    public UISprite spr_HeadBg;
    public UITexture tex_RoleHead;
    public UILabel lab_Name;
    public UILabel lab_Exp;
    public UISprite spr_ExpBar;
    public UILabel lab_Lv;
    public Transform spr_guizu;
    public UILabel Lab_gzlevel;

    /// <summary>
    /// 钱币（金币）
    /// </summary>
    public UIButton btn_PayGold;
    public UISprite spr_GoldBg;
    public UILabel lab_Gold;
    /// <summary>
    /// Cached count shown on lab_Gold. AddGold adds to this value rather than rereading the player,
    /// so it must first be seeded by SetMoneyEtc, which RefreshGoldEtc does from Awake.
    /// </summary>
    private int gold_Cur = 0;
    /// <summary>
    /// Copies of the tween's from/to scales taken in Awake. AddGold restores them before each play,
    /// so every gain pulses between the same two scales.
    /// </summary>
    private Vector3 startValue_TwS_Gold = Vector3.zero, endValue_TwS_Gold = Vector3.zero;
    private TweenScale twS_Gold;

    /// <summary>
    /// 钻石
    /// </summary>
    public UIButton btn_PayDiamond;
    public UISprite spr_DiamondBg;
    public UILabel lab_Diamond;
    private int diamond_Cur = 0;
    private Vector3 startValue_TwS_Diamond = Vector3.zero, endValue_TwS_Diamond = Vector3.zero;
    private TweenScale twS_Diamond;

    /// <summary>
    /// 奖券
    /// </summary>
    public UIButton btn_PayCoupon;
    public UISprite spr_CouponBg;
    public UILabel lab_Coupon;
    private int coupon_Cur = 0;
    private Vector3 startValue_TwS_Coupon = Vector3.zero, endValue_TwS_Coupon = Vector3.zero;
    private TweenScale twS_Coupon;

    /// <summary>
    /// 金豆
    /// </summary>
    public UIButton btn_PayBean;
    public UISprite spr_BeanBg;
    public UILabel lab_Bean;
    private int bean_Cur = 0;
    private Vector3 startValue_TwS_Bean = Vector3.zero, endValue_TwS_Bean = Vector3.zero;
    private TweenScale twS_Bean;

    public TweenScale tweenScale;

    public UISprite spr_MailCount;
    public UILabel lab_MailCount;
    public UIButton btn_FirstPay;
    public UIButton btn_GiftBag;
    public UIButton btn_Back;
    private TweenPosition m_tweenPos;

    public UISprite spr_TiLiBg;
    public UIButton btn_TiLi;

    public UILabel lab_Pearl;
    public UILabel lab_Ticket;

    [HideInInspector]
    public bool isTodayFirstLogin;
    /// <summary>
    /// Set once IsAlertQuestion type 2 sees a paoValue of 100 or more. It arms the survey alert for
    /// a later type 2 call made with paoValue 0.
    /// </summary>
    private bool isToPao100_Question;
    /// <summary>
    /// Marks that the type 2 survey alert was already shown, so it appears at most once until Clear
    /// resets it.
    /// </summary>
    private bool isAlertQuestion_UnLockPao100;

    public UISprite spr_giftbag_libpic;
    public UISprite spr_jujijin_libpic;
    private UISprite spr_FirstPay;
    private UISprite spr_FirstPay_1;
    private UISprite spr_FirstPay_glow;

    public UIButton btn_Wifi, btn_Power,btn_QQPrivilege;
    public UISprite spr_Wifi,spr_FreeFlow,spr_power,spr_QQPrivilege;
    public UILabel lab_PingTime;

    public UISprite spr_tequan;
    public UIButton btn_tequan;

    public UISprite spr_Bg;
    public UISprite spr_ExpBarBg;
    public override void Awake()
    {
        self = this;
        base.Awake();

        //跑海贵族
        spr_guizu= this.transform.FindChild("tm_RoleHead/spr_guizu");

        // The first-pay button must have children named "spr", "spr1" and "glow" with UISprite
        // components. RefreshFirstPayBtn swaps all three sprites together.
        spr_FirstPay = btn_FirstPay.transform.FindChild("spr").GetComponent<UISprite>();
        spr_FirstPay_1 = btn_FirstPay.transform.FindChild("spr1").GetComponent<UISprite>();
        spr_FirstPay_glow = btn_FirstPay.transform.FindChild("glow").GetComponent<UISprite>();
        btn_Back.gameObject.SetActive(false);
        // Each currency label needs a TweenScale component. The tween is reset to its start and
        // disabled so the label rests at the from scale until a positive Add call plays it.
        twS_Gold = lab_Gold.gameObject.GetComponent<TweenScale>();
        twS_Gold.ResetToBeginning();
        twS_Gold.enabled = false;
        startValue_TwS_Gold = twS_Gold.from;
        endValue_TwS_Gold = twS_Gold.to;

        twS_Diamond = lab_Diamond.gameObject.GetComponent<TweenScale>();
        twS_Diamond.ResetToBeginning();
        twS_Diamond.enabled = false;
        startValue_TwS_Diamond = twS_Diamond.from;
        endValue_TwS_Diamond = twS_Diamond.to;

        twS_Coupon = lab_Coupon.gameObject.GetComponent<TweenScale>();
        twS_Coupon.ResetToBeginning();
        twS_Coupon.enabled = false;
        startValue_TwS_Coupon = twS_Coupon.from;
        endValue_TwS_Coupon = twS_Coupon.to;

        twS_Bean = lab_Bean.gameObject.GetComponent<TweenScale>();
        twS_Bean.ResetToBeginning();
        twS_Bean.enabled = false;
        startValue_TwS_Bean = twS_Bean.from;
        endValue_TwS_Bean = twS_Bean.to;

        m_tweenPos = this.gameObject.GetComponent<TweenPosition>();

        // RefreshGoldEtc seeds the cached counts that the Add methods build on, and it registers
        // the battery callback.
        this.RefreshGoldEtc();
        this.LabReadMoreFormLib();
    }

    override protected void OnClick(GameObject go)
    {
        if (CPrint.isPrint)
        {
            Debug.LogWarning("UI_Lb_Top OnClick() go=" + go.name
                + ",isOpenIng=" + UIManager.isOpenIng + ",isAllowClickOpenUI=" + UIManager.isAllowClickOpenUI);
        }

        // The click is dropped when the island panel disallows clicks, when a UI is already
        // opening, or when UIManager.isAllowClickOpenUI is true.
        if (!BY_LbIslandPanel.isAllowOnClick() || UIManager.isOpenIng || UIManager.isAllowClickOpenUI)
        {
            return;
        }

        BY_LbPlayerNode m_Player = GDUtil.myPlay as BY_LbPlayerNode;

        if (go == spr_HeadBg.gameObject)
        {
            // The role info panel opens only in the classical mode; the data passed is the own
            // user id followed by 0.
            if (UI_ModeSelect.index_ModeSelected != eUI_ModeSelected.classical)
            {
                return;
            }
            int[] m_data = { BY_GlobalData.m_iUserId, 0 };
            MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            UIManager.OpenUI(UI_Id.UIId_RoleInfo, m_data);
        }
        else if (go == btn_Back.gameObject)
        {
            // Back is resolved in priority order: an open fast-match signup panel is hidden and
            // the athletics mode select is reopened; otherwise a running miner match is answered;
            // only then does it return to mode select.
            if (CheckIsUIShowState(UI_FastMatchSignUp.self))
            {
                UI_FastMatchSignUp.self.HideUI();
                UIManager.OpenUI(UI_Id.UIId_AthleticsModeSelect);
                return;
            }
            if (UI_MinerModeSelect.isEnterMatching)
            {
                UI_MinerModeSelect.ResponseMatching(); 
                return;
            }
            UI_ModeSelect.BackToModeSelect();
        }
        else if (go == btn_FirstPay.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            m_Player.m_bShowEffFirstCharge = false;
            // IsAlertQuestion(1, 0) shows the survey alert when the survey is open, in its time
            // window, and this is the first login today. In that case the click does nothing more,
            // which matches the survey icon that RefreshFirstPayBtn shows in the same state.
            if (this.IsAlertQuestion(1, 0))
            {

            }
            else if (BY_GlobalData.IsShowFirstPay())
            {
                MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                // Closing the first-recharge panel runs OpenVipUIByCallBack, so the VIP panel
                // follows it.
                UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(this.OpenVipUIByCallBack));
            }
            else
            {
                MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                UIManager.OpenUI(UI_Id.UIId_Lb_Vip);
            }
        }
        else if (go == btn_GiftBag.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            UIManager.OpenUI(UI_Id.UIId_Lb_MonthCard);
        }
        else if (go == spr_GoldBg.gameObject
             || go == btn_PayGold.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            OnClick_gold();
        }
        else if (go == spr_DiamondBg.gameObject
              || go == btn_PayDiamond.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            OnClick_diamond();
        }
        else if (go == spr_CouponBg.gameObject
             || go == btn_PayCoupon.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            UI_Pay.OpenUI("103", null);
        }
        else if (go == spr_TiLiBg.gameObject
              || go == btn_TiLi.gameObject
             )
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            MinerStoreData md = BY_GoldenMinerData.GetEnergyExchangeData();
            // When price[0] is 2, the price in price[1] is checked against the player's coupons,
            // and a shortage shows an alert whose callback leads to buying coupons. The energy cap
            // is checked only when the coupons are enough.
            if (md.price[0] == 2 && m_Player.coupon < md.price[1])
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, new MessageCallBack(UI_Pay.CallBack_AlertBuyCoupon));    //奖券不够
            }
            else
            {
                if (BY_GoldenMinerData.m_MinerEnergy >= BY_GoldenMinerData.m_MinerMaxBuyEnergyLimit)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_478"), null);       //购买上限
                }
                else
                {
                    // The exchange entry is stored on UI_MinerMap before the confirm alert.
                    // Confirming runs BuyMinerEnergy, which looks the entry up again and sends its
                    // num.
                    UI_MinerMap.sendStoreData = md;
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_864", md.price[1], md.includeItemsArr[1]), null, new MessageCallBack(BuyMinerEnergy), true);
                }
            }
        }
        else if (go == spr_BeanBg.gameObject
             || go == btn_PayBean.gameObject)
        {
        }
        else if (go == btn_QQPrivilege.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            int loginPlatform = 0;
            // g_pid is compared as a string, so "" + 2 is "2". The panel receives loginPlatform as 1 for "2",
            // 2 for "1" and 0 otherwise.
            if (BY_GlobalData.g_pid == "" + 2)
            {//微信
                loginPlatform = 1;
            }
            else if (BY_GlobalData.g_pid == "" + 1)
            {//QQ
                loginPlatform = 2;
            }
            UIManager.OpenUI(UI_Id.UIId_TeQuan, loginPlatform);
        }
        else if (go == btn_Wifi.gameObject)
        {
            // Both the wifi and power icons only trigger a fresh query here; the icons are redrawn
            // when RefreshWifi or RefreshBattery runs.
            GameLog.GetGamePingTime();
        }
        else if (go == btn_Power.gameObject)
        {
            BatteryAndTime.GetBatteryLevel();
        }
    }

    public void OnClick_gold()
    {
        MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
        // While the first-pay offer is shown, the first-recharge panel opens first, and its
        // callback ChargeMoney then opens pay panel "101". Otherwise "101" opens straight away.
        if (BY_GlobalData.IsShowFirstPay())
        {
            UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(this.ChargeMoney));
        }
        else
            UI_Pay.OpenUI("101", null);
    }
    public void OnClick_diamond()
    {
        MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
        // Same flow as OnClick_gold, with ChargeGem and pay panel "102".
        if (BY_GlobalData.IsShowFirstPay())
        {
            UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(this.ChargeGem));
        }
        else
        {
            UI_Pay.OpenUI("102", null);
        }
    }


    public override void HideUI()
    {
        base.HideUI();
    }
    public override void DestroyUI()
    {
        base.DestroyUI();
        // Clearing self after the base teardown lets LoadUI create the panel again and makes
        // RefreshBattery return early.
        self = null;
    }
    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        // The back button is repositioned on every show, not only in Awake.
        GameTools.SetRightCloseBtnPos(this.transform, btn_Back, 0);
    }

    //打开/关闭 玩家信息条  Lb_Top2
    public void OpenOrCloseLb_Top2UI()
    {
        // Opens the second info bar when it has no instance or is inactive, and otherwise hides
        // it, so repeated calls toggle it.
        if (UI_Lb_Top2.self == null || !UI_Lb_Top2.self.gameObject.activeSelf)
        {
            UIManager.OpenUI(UI_Id.UIId_Lb_Top2);
        }
        else
        {
            UIManager.HideUI(UI_Id.UIId_Lb_Top2);
        }
    }

    public static void LoadUI()
    {
        // Only one bar is loaded. The prefab is opened under the top anchor of the background UI
        // camera.
        if (self != null)
        {
            return;
        }
        UIManager.OpenUI("-202", "UIPrefab/Lb_Top/UI_Lb_Top", pfbName, "UI_Root/Camera_UI_Bg/TopAnchor", "UI_Bg", null, 0f, 0f, 1f);
    }

    /////////////////////////////////////////////////////////////////////////////
    private void AddGold(int add)
    {
        // The count is added without clamping; only SetMoneyEtc clamps to zero. A zero or negative
        // add updates the text but plays no pulse. For example, 500 plus 200 shows "700" and
        // pulses, while 700 minus 100 shows "600" silently.
        gold_Cur += add;
        lab_Gold.text = "" + gold_Cur;
        if (add > 0)
        {
            twS_Gold.from = startValue_TwS_Gold;
            twS_Gold.to = endValue_TwS_Gold;
            twS_Gold.ResetToBeginning();
            twS_Gold.PlayForward();
        }

        // The bag panel is kept in step for gold and diamonds only, both here and in SetMoneyEtc.
        UI_Bag.UpdateMoneyNumber(gold_Cur);
    }
    private void AddDiamond(int add)
    {
        diamond_Cur += add;
        lab_Diamond.text = "" + diamond_Cur;

        if (add > 0)
        {
            twS_Diamond.from = startValue_TwS_Diamond;
            twS_Diamond.to = endValue_TwS_Diamond;
            twS_Diamond.ResetToBeginning();
            twS_Diamond.PlayForward();
        }
        UI_Bag.UpdateDiamondNumber(diamond_Cur);

    }
    private void AddCoupon(int add)
    {
        // Coupon and bean changes are shown on this bar only; nothing else is notified.
        coupon_Cur += add;
        lab_Coupon.text = "" + coupon_Cur;

        if (add > 0)
        {
            twS_Coupon.from = startValue_TwS_Coupon;
            twS_Coupon.to = endValue_TwS_Coupon;
            twS_Coupon.ResetToBeginning();
            twS_Coupon.PlayForward();
        }
    }
    private void AddBean(int add)
    {
        bean_Cur += add;
        lab_Bean.text = "" + bean_Cur;
        if (add > 0)
        {
            twS_Bean.from = startValue_TwS_Bean;
            twS_Bean.to = endValue_TwS_Bean;
            twS_Bean.ResetToBeginning();
            twS_Bean.PlayForward();
        }
    }
    /// <summary>
    /// 刷新玩家资产
    /// </summary>
    /// <param name="propId"></param>
    /// <param name="count"></param>
    public void SetMoneyEtc(int propId, int count)
    {
        // Negative counts become 0 before they are stored or forwarded, so a count of -5 shows "0"
        // everywhere.
        if (count <= 0)
        {
            count = 0;
        }
        // Ids 0, 1, 2 and 53 pick gold, diamond, coupon and bean. Any other id changes nothing
        // here but is still forwarded below. Unlike AddMoneyEtc, an overwrite plays no pulse.
        if (propId == 0)
        {
            gold_Cur = count;
            lab_Gold.text = "" + gold_Cur;
            UI_Bag.UpdateMoneyNumber(gold_Cur);
        }
        else if (propId == 1)
        {
            diamond_Cur = count;
            lab_Diamond.text = "" + diamond_Cur;
            UI_Bag.UpdateDiamondNumber(diamond_Cur);
        }
        else if (propId == 2)
        {
            coupon_Cur = count;
            lab_Coupon.text = "" + coupon_Cur;
        }
        else if (propId == 53)
        {
            bean_Cur = count;
            lab_Bean.text = "" + bean_Cur;
        }

        // The clamped value is mirrored to AQ_Top and UI_FactionDice whenever they have live
        // instances, whatever the prop id.
        if (AQ_Top.self != null)
        {
            AQ_Top.self.SetMoneyEtc(propId, count);
        }
        if (UI_FactionDice.self != null)
        {
            UI_FactionDice.self.SetMoneyEtc(propId, count);
        }
    }
    /// <summary>
    /// Uses the same prop id mapping as SetMoneyEtc and ignores other ids. It touches only this
    /// bar's caches and labels, plus the bag for gold and diamonds, and it does not forward to
    /// AQ_Top or UI_FactionDice.
    /// </summary>
    public void AddMoneyEtc(int propId, int count)
    {
        if (propId == 0)
        {
            this.AddGold(count);
        }
        else if (propId == 1)
        {
            this.AddDiamond(count);
        }
        else if (propId == 2)
        {
            this.AddCoupon(count);
        }
        else if (propId == 53)
        {
            this.AddBean(count);
        }
    }

    /// <summary>
    /// 充钱数
    /// </summary>
    private void ChargeMoney()
    {
        UI_Pay.OpenUI("101", null);
    }

    /// <summary>
    /// 充钻石数
    /// </summary>
    private void ChargeGem()
    {
        UI_Pay.OpenUI("102", null);
    }

    public void RefreshFirstPayBtn()
    {
        if (CPrint.isPrint)
        {
            Debug.LogWarning("UI_Lb_Top isTodayFirstLogin1=" + isTodayFirstLogin);
        }
        // Three icon states are checked in the order the click handler uses: the survey icon when
        // the survey flag is 1, the server time is in the window, and this is the first login
        // today; otherwise the VIP icons once the first-pay offer is no longer shown; otherwise
        // the first-charge icons.
        if (GameSet.questionOpen == 1 && this.IsQuestionTime() && isTodayFirstLogin)
        {
            PicLib.SetUISpriteByNum(spr_FirstPay, "by_lobby_icon_wj");
            PicLib.SetUISpriteByNum(spr_FirstPay_1, "by_lobby_icon_wj_zi");
            PicLib.SetUISpriteByNum(spr_FirstPay_glow, "by_lobby_icon_wj");
        }
        else if (!BY_GlobalData.IsShowFirstPay())
        {
            PicLib.SetUISpriteByNum(spr_FirstPay, "by_lobby_btn_vip_bg");
            PicLib.SetUISpriteByNum(spr_FirstPay_1, "by_lobby_btn3_icon_gztq");
            PicLib.SetUISpriteByNum(spr_FirstPay_glow, "by_lobby_btn_vip_bg_add");
        }
        else
        {
            PicLib.SetUISpriteByNum(spr_FirstPay, "by_lobby_btn_scth_bg");
            PicLib.SetUISpriteByNum(spr_FirstPay_1, "by_lobby_btn3_icon_scth");
            PicLib.SetUISpriteByNum(spr_FirstPay_glow, "by_lobby_btn_scth_bg_add");
        }
    }

    private bool IsQuestionTime()
    {
        // Both bounds default to now but are only compared after being parsed from settings. With
        // neither setting present, the method returns true, so the window is always open.
        System.DateTime start = System.DateTime.Now;
        System.DateTime end = System.DateTime.Now;

        if (!string.IsNullOrEmpty(GameSet.questionStartTime) && !string.IsNullOrEmpty(GameSet.questionEndTime))
        {
            start = Sdk.Tools.getDateTimeByStr(GameSet.questionStartTime);
            end = Sdk.Tools.getDateTimeByStr(GameSet.questionEndTime);
            // Both ends are inclusive: a server time equal to the start or end counts as inside. A
            // start setting with no end checks only the lower bound, and an end with no start
            // checks only the upper bound.
            if (BY_GlobalData.GetServerDateTime().Ticks < start.Ticks || BY_GlobalData.GetServerDateTime().Ticks > end.Ticks)
            {
                return false;
            }
        }
        else if (!string.IsNullOrEmpty(GameSet.questionStartTime) && string.IsNullOrEmpty(GameSet.questionEndTime))
        {
            start = Sdk.Tools.getDateTimeByStr(GameSet.questionStartTime);
            if (BY_GlobalData.GetServerDateTime().Ticks < start.Ticks)
            {
                return false;
            }
        }
        else if (string.IsNullOrEmpty(GameSet.questionStartTime) && !string.IsNullOrEmpty(GameSet.questionEndTime))
        {
            end = Sdk.Tools.getDateTimeByStr(GameSet.questionEndTime);
            if (BY_GlobalData.GetServerDateTime().Ticks > end.Ticks)
            {
                return false;
            }
        }

        return true;
    }

    public bool IsAlertQuestion(int type, int paoValue)
    {
        // A survey flag of 0 or a server time outside the window shows no alert and leaves the
        // type 2 flags untouched.
        if (GameSet.questionOpen == 0 || !this.IsQuestionTime())
        {
            return false;
        }
        if (CPrint.isPrint)
        {
            Debug.LogWarning("UI_Lb_Top isTodayFirstLogin2=" + isTodayFirstLogin);
            Debug.LogWarning("UI_Lb_Top paoValue=" + paoValue + ",isToPao100_Question=" + isToPao100_Question + ",isAlertQuestion_UnLockPao100=" + isAlertQuestion_UnLockPao100);
        }
        bool isBool = false;
        if (isTodayFirstLogin && type == 1)
        {
            isBool = true;
        }
        else if (type == 2)
        {
            // Type 2 works in two steps. For example, a call with paoValue 120 only arms
            // isToPao100_Question and returns false. The next call with paoValue 0 shows the
            // alert, sets isAlertQuestion_UnLockPao100 and returns true, and any further call with
            // 0 returns false.
            if (paoValue > 0)
            {
                int unLockCannonLv = 100;
                if (!isToPao100_Question && paoValue >= unLockCannonLv)
                {
                    isToPao100_Question = true;
                }
            }
            else if (isToPao100_Question && !isAlertQuestion_UnLockPao100)
            {
                isBool = true;
                isAlertQuestion_UnLockPao100 = true;
            }
        }

        if (isBool)
        {
            // Confirming the alert opens the survey address from settings through
            // OpenUrl_Question.
            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_500"), null, new MessageCallBack(this.OpenUrl_Question), false, null, 0, null, true);
        }
        return isBool;
    }

    private void OpenUrl_Question()
    {
        string url = GameSet.confData_QuestionUrl;
        MsdkBaseModule.WGOpenUrl(url);
    }
    /// <summary>
    /// 刷新玩家昵称,用于头像更换
    /// </summary>
    public void RefreshPlayerInfo()
    {
        BY_LbPlayerNode m_Player = GDUtil.myPlay as BY_LbPlayerNode;

        //刷新玩家信息
        if (StringUtils.EraseZeroTail(m_Player.m_szNickName) == string.Empty)//非微信登陆，取账号名
        {
            lab_Name.text = MaskWordNew.MaskWork(m_Player.m_szUserName);
        }
        else//微信登陆，显示微信昵称
        {
            lab_Name.text = MaskWordNew.MaskWork(m_Player.m_szNickName);
        }
        GameTools.SetLabText_LimitW(lab_Name, 96, 80);

        // The VIP level is looked up from the total top-up divided by 100. Any level above 0 shows
        // the badge with its number; otherwise the badge is hidden.
        int vip = BY_VipProfiles.GetVipLevel(m_Player.m_iTotalInfullNum / 100);
        if (vip > 0)
        {
            spr_guizu.gameObject.SetActive(true);
            Lab_gzlevel.text = ""+vip;
        }
        else
        {
            spr_guizu.gameObject.SetActive(false);
        }

        lab_Lv.text = "" + m_Player.m_iBuYuLevel;
        // 1=升级经验
        float upExperience = BY_GameLevelProfiles.GetUpExperience((int)m_Player.m_iBuYuLevel);
        // The ratio stays 0 when the level's required experience is 0 or less, which avoids
        // dividing by zero. For example, 50 of 200 gives 0.25, so the label reads "25%" and the
        // bar is a quarter full. The percent is truncated, so 0.999 reads "99%".
        float curExperience = 0;
        if (upExperience > 0)
        {
            curExperience = (float)(int)m_Player.m_iBuYuExperience / upExperience;
        }

        int roundExperience = (int)(curExperience * 100);
        lab_Exp.text = roundExperience + "%";
        spr_ExpBar.fillAmount = curExperience;

        // When IsChannel_Out is true, or when g_pid is neither "2" nor "1", the privilege button
        // and badge are hidden and the name sits at x 40. A shown badge moves the name to x 55.
        if (BY_GlobalData.IsChannel_Out() == false)
        {
            if (BY_GlobalData.g_pid == "" + 2)
            {//微信
                btn_QQPrivilege.gameObject.SetActive(GameSet.isOpenAbility == 1 );
                GameTools.SetPicUISprite(spr_QQPrivilege, "by_lobby_tq_wx");
                lab_Name.transform.localPosition = new Vector3(55f, 17, 0);
                spr_tequan.transform.localPosition = new Vector3(52f, 17.3f, 0);

                if (BY_GlobalData.isGameCenterOpen)
                {
                    spr_tequan.gameObject.SetActive(true);
                    GameTools.SetPicUISprite(spr_tequan, "by_hy_tjhy_wx");
                }
                else
                {
                    // Both times are reduced to the same time-of-day on their own dates, so they
                    // are equal only when gamecenterTime falls on the server's current day. That
                    // day gets the first sprite and any other day gets the second.
                    long serverTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0);
                    long gameCenterTime = Sdk.Tools.GetTime_TodaySomeTime(Sdk.Tools.getDateTimeByLongTime(Sdk.Tools.JavaTimeToUnityTime(m_Player.gamecenterTime)), 0);
                    if (serverTime == gameCenterTime)
                    {
                        spr_tequan.gameObject.SetActive(true);
                        GameTools.SetPicUISprite(spr_tequan, "by_hy_tjhy_wx");
                    }
                    else
                    {
                        spr_tequan.gameObject.SetActive(true);
                        GameTools.SetPicUISprite(spr_tequan, "by_hy_tjhy_wx2");//领过，是第一代的
                    }
                    // A gamecenterTime of 0 is checked after the sprite choice and overrides it,
                    // hiding the badge and moving the name back to x 40.
                    if (m_Player.gamecenterTime == 0)
                    {
                        lab_Name.transform.localPosition = new Vector3(40f, 17, 0);
                        spr_tequan.gameObject.SetActive(false);
                    }
                }
            }
            else if (BY_GlobalData.g_pid == "" + 1)
            {//QQ
                btn_QQPrivilege.gameObject.SetActive(GameSet.isOpenAbility == 1 );
                GameTools.SetPicUISprite(spr_QQPrivilege, "by_lobby_tq_qq");
                // memberType 0 hides the badge and keeps the name's current y. A value of 1 shows
                // "_qe", and any other nonzero value shows "_qe2".
                if (BY_GlobalData.memberType == 0)
                {
                    spr_tequan.gameObject.SetActive(false);
                    lab_Name.transform.localPosition = new Vector3(40f, lab_Name.transform.localPosition.y, 0);
                }
                else
                {
                    spr_tequan.gameObject.SetActive(true);
                    lab_Name.transform.localPosition = new Vector3(55f, lab_Name.transform.localPosition.y, 0);
                    spr_tequan.transform.localPosition = new Vector3(52f, 17.3f, 0);
                    if (BY_GlobalData.memberType == 1)
                    {
                        GameTools.SetPicUISprite(spr_tequan, "by_hy_tjhy_qe");
                    }
                    else
                    {
                        GameTools.SetPicUISprite(spr_tequan, "by_hy_tjhy_qe2");//领过，是第一代的
                    }
                }
            }
            else 
            {
                btn_QQPrivilege.gameObject.SetActive(false);
                spr_tequan.gameObject.SetActive(false);
                lab_Name.transform.localPosition = new Vector3(40f, 17, 0);
            }
            // The badge scale is set in both privilege branches and in the fallback branch, even
            // where the badge was just hidden.
            spr_tequan.transform.localScale = Vector3.one * 0.9f;
        }
        else
        {
            btn_QQPrivilege.gameObject.SetActive(false);
            spr_tequan.gameObject.SetActive(false);
            lab_Name.transform.localPosition = new Vector3(40f, 17, 0);
        }
    }
    public void RefreshGoldEtc()
    {
        /////////////刷新玩家钱币
        BY_LbPlayerNode m_Player = GDUtil.myPlay as BY_LbPlayerNode;
        // With no player object yet, nothing is refreshed; the wifi and battery icons are also
        // left as they are.
        if (m_Player == null)
        {
            return;
        }

        this.SetMoneyEtc(0, (int)m_Player.m_iMoney);
        this.SetMoneyEtc(1, m_Player.m_iIntegral);
        this.SetMoneyEtc(2, (int)m_Player.coupon);
        // The bean count comes from AO_Param rather than the player, and its counter's parent is
        // hidden right after it is set.
        this.SetMoneyEtc(53, AO_Param.bean_Cur);

        lab_Bean.transform.parent.gameObject.SetActive(false);

        lab_Ver.text = BY_CenterServerManage.m_szLobbyVersion;

        spr_FreeFlow.gameObject.SetActive(BY_CenterServerManage.isUseFreeFlow);
        // The wifi icon is hidden first; RefreshWifi then picks a sprite and shows it again.
        spr_Wifi.gameObject.SetActive(false);

        UI_Lb_Top.RefreshWifi(SdkHelper.netType_NetStrength, SdkHelper.showType_NetStrength, this.spr_Wifi);
        // Registers the static RefreshBattery as the battery callback. It reaches the sprites
        // through self, so it stays safe to call after this bar is destroyed.
        BatteryAndTime.Init(RefreshBattery);
    }
    public void RefreshDailyMatchEtc()
    {
        BY_LbPlayerNode m_Player = GDUtil.myPlay as BY_LbPlayerNode;
        // The pearl label shows the player's count of prop 311, and the ticket label shows the
        // global daily ticket count.
        lab_Pearl.text = "" + m_Player.GetPropNum(311);
        lab_Ticket.text = "" + BY_GlobalData.dailyTicket;
    }
    /// <summary>
    /// 主播面板下滑
    /// </summary>
    public void PlayMoveAnim()
    {
        // The position tween is enabled and rewound first, so every call replays the slide from
        // its start position.
        m_tweenPos.enabled = true;
        m_tweenPos.ResetToBeginning();
        m_tweenPos.PlayForward();
    }
    private void OpenVipUIByCallBack()
    {
        UIManager.OpenUI(UI_Id.UIId_Lb_Vip);
    }
    /// <summary>
    /// 上限后，购买体力
    /// </summary>
    private void BuyMinerEnergy()
    {
        // The exchange entry is fetched again at confirm time rather than reusing the one stored
        // for the alert.
        MinerStoreData md = BY_GoldenMinerData.GetEnergyExchangeData();
        BY_MinerNetSender.SendMinerBuyItem(md.num);     //num=1 只购买体力
    }
    //////////////////////////////////////


    public static void Clear()
    {

        // Resets the three survey flags on the live instance and does nothing when no bar is
        // loaded.
        if (self != null)
        {
            self.isTodayFirstLogin = false;
            self.isToPao100_Question = false;
            self.isAlertQuestion_UnLockPao100 = false;
        }
    }

    private void LabReadMoreFormLib()
    {
        // The two sprites are set by name only when panels read their pictures from the library.
        if (!BY_BasePanel.isReadFromLib)
        {
            return;
        }
        GameTools.SetPicUISprite(spr_giftbag_libpic, "by_lobby_btn_gzlb");
        GameTools.SetPicUISprite(spr_jujijin_libpic, "by_lobby_btn_jjj2");
    }

    public static void RefreshWifi(int netType, int showType, UISprite spr_Wifi)
    {
        string pic_Name = string.Empty;
        string curNetMode = PlatformAPI.GetNetMode();
        // The default comes from the current net mode: "WIFI" gives "wifi_3" and anything else
        // gives "flow_3". netType 1 or 2 combined with showType 1 to 3 overrides it, so netType 1
        // with showType 2 gives "wifi_2". Any other pair keeps the default.
        if (curNetMode.Equals("WIFI"))
        {
            pic_Name = "wifi_3";
        }
        else
        {
            pic_Name = "flow_3";
        }

        if (netType == 1)
        {
            if (showType == 1)
            {
                pic_Name = "wifi_1";
            }
            else if (showType == 2)
            {
                pic_Name = "wifi_2";
            }
            else if (showType == 3)
            {
                pic_Name = "wifi_3";
            }
        }
        else if (netType == 2)
        {
            if (showType == 1)
            {
                pic_Name = "flow_1";
            }
            else if (showType == 2)
            {
                pic_Name = "flow_2";
            }
            else if (showType == 3)
            {
                pic_Name = "flow_3";
            }
        }
        if (!string.IsNullOrEmpty(pic_Name))
        {
            GameTools.SetPicUISprite(spr_Wifi, pic_Name);
            spr_Wifi.gameObject.SetActive(true);
        }
        else
        {
            spr_Wifi.gameObject.SetActive(false);
        }

    }

    static void RefreshBattery(int battery)
    {
        if (self == null)
        {
            return;
        }
        if (CPrint.isPrint)
        {
            Debug.Log("UI_Lb_Top battery=" + battery);
        }
        string pic_Name = string.Empty;
        // Battery bands are 10 or less for "_3", 11 to 80 for "_2", and above 80 for "_1". For
        // example, 10 gives "_3", 80 gives "_2" and 81 gives "_1".
        if (battery <= 10)
        {
            pic_Name = "by_lobby_engry_3";
        }
        else if (battery <= 80)
        {
            pic_Name = "by_lobby_engry_2";
        }
        else
        {
            pic_Name = "by_lobby_engry_1";
        }
        if (!string.IsNullOrEmpty(pic_Name))
        {
            // The power button is shown together with its icon.
            GameTools.SetPicUISprite(self.spr_power, pic_Name);
            self.spr_power.gameObject.SetActive(true);
            self.btn_Power.gameObject.SetActive(true);
        }
        else
        {
            self.spr_power.gameObject.SetActive(false);
            self.btn_Power.gameObject.SetActive(false);
        }
    }
}
