/*
 * Drives the daily sign-in panel, which has a row of seven daily rewards for the current seven-day
 * phase and a progress bar with three cumulative-login rewards. ShowUI reads the player node's
 * counters and claimed arrays and derives awardPhase and continuePhase. It then runs Init,
 * UpdateEveryDay and UpdateContinueDay in that order, and either shows the panel or closes it and
 * hands over to the next lobby UI. A daily reward is claimed locally in OnClick and
 * PlayLoginAwardAnim. A bar reward is claimed by sending message 85; the static HandleInfoRes
 * pairs the reply with the static sendGetCAwardList and refreshes through the static self.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_EverydayLoginGift : Happy_BuYu.UITool.BY_BasePanel
    {
        /// <summary>
        /// Prefix for the debug log lines written by SendMsg and HandleInfoRes.
        /// </summary>
        private const string TAG = "UI_EverydayLoginGift ";
        /// <summary>
        /// Live instance, set in Awake and cleared in DestroyUI; the static HandleInfoRes only
        /// refreshes the panel while it is non-null.
        /// </summary>
        public static UI_EverydayLoginGift self;
        /// <summary>
        /// Full width of the progress bar; UpdateContinueDay scales both the fill width and the
        /// three item positions from it.
        /// </summary>
        private int spr_barW = 740;

        public UIButton btn_close;
        public UILabel lab_totalDay;
        public UIButton gain_btn;
        public UISprite spr_iconClone;
        public UISprite spr_bar;
        public UISprite spr_barBg;
        public UISprite spr_upIcon;
        public UITexture tex_upTexture;
        public UILabel click_gain;
        /// <summary>
        /// Filled once by Init; UpdateContinueDay renames each item spr_continue_N so clicks can
        /// map it back to list entry N-1.
        /// </summary>
        Transform[] barGoodsArr;         //持续奖励的3个物品
        /// <summary>
        /// Full-area click target whose click hides the tooltip spr_TanC.
        /// </summary>
        UnityEngine.GameObject collision;

        private BY_LbPlayerNode pLBPlayerNode;
        private int loginDay;
        /// <summary>
        /// Daily entry that can be claimed today, chosen in UpdateEveryDay and read when claiming;
        /// it stays null if no entry of the phase matches curGainNumDay.
        /// </summary>
        private Happy_BuYu.GlobalVO.EDLoginData curEDLoginData;
        private Happy_BuYu.GlobalVO.EDLoginData curEDLoginCData;
        private bool isOpen_First;
        private string qihanlibaoStr;

        private int openServerDay = 1;
        private int awardPhase = 1;			// 当前领取奖励的阶段
        /// <summary>
        /// Day number (data.num) that can be claimed today; ShowUI overwrites the literal.
        /// </summary>
        private int curGainNumDay = 4;
        /// <summary>
        /// Cumulative login days, compared against the day thresholds of the bar entries.
        /// </summary>
        private int continueDay = 4;
        /// <summary>
        /// Equals the index of the first unclaimed bar entry divided by 3.
        /// </summary>
        private int continuePhase = 1;			// 当前领取奖励的阶段
        /// <summary>
        /// Daily num values already claimed; ShowUI replaces the literals with the player node's
        /// array.
        /// </summary>
        private byte[] haveGainNumArr = new byte[] { 1, 3, 4 };
        /// <summary>
        /// Claimed num values for the bar rewards; HandleInfoRes appends to it after each claim
        /// reply.
        /// </summary>
        private byte[] tHaveGainNumArr = new byte[] { 1, 2, 3 };

        /// <summary>
        /// Slots for the seven day cells, filled in Awake from the children day1 to day7.
        /// </summary>
        UnityEngine.GameObject[] dayGoodsObjArr = new UnityEngine.GameObject[7];
        private String[] weekStrArr = new String[] { "Monday", "Tuesday", "Wednesday", "Thursday", "Friday", "Saturday", "Sunday" };
        private int showTopAwardCDay = 7;

        private String url = "http://static.example/wximages";
        private String downLoadTexName = String.Empty;
        /// <summary>
        /// Item whose tooltip spr_upIcon shows while loginDay is below topAwardDay.
        /// </summary>
        private int topAwardNumId = 1501;
        private int topAwardDay = 7;
        // 背景图片
        public UISprite spr_title_libpic1;
        public UISprite spr_bar_libpic2;
        public UISprite spr_font_libpic3;
        public UISprite spr_up_libpic;


        //大厅界面显示领取赠送按钮
        public UISprite spr_WXBg;
        public UISprite spr_QQBg;
        public UISprite spr_MemberBg;

        public UI_EverydayLoginGift()
        {

        }
        #region UI方法
        /// <summary>
        /// Sets self before base.Awake so the static handlers can reach the panel; slot 0 holds the
        /// child daily/day1, and so on up to day7.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();
            for (int i = 1; i < 8; i++)
            {
                dayGoodsObjArr[i - 1] = transform.Find("daily/day" + i).gameObject;
            }
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        /// <summary>
        /// With self cleared, later HandleInfoRes replies still grant the award but no longer
        /// refresh a destroyed panel.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        /// <summary>
        /// Order matters here: the counters and phases must be set before Init, UpdateEveryDay and
        /// UpdateContinueDay run, and the close check further down needs the barGoodsArr that Init
        /// builds.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            url = Happy_BuYu.GlobalVO.BY_CenterServerManage.GetDownLoadImageUrl();
            qihanlibaoStr = TextLib.GetText("startgift_name");
            // Lets UpdateContinueDay subtract one day only on its first refresh.
            isOpen_First = true;
            Happy_BuYu.GlobalVO.LoginGameOpenUI.isForbidClick = true;
            collision = (transform.FindChild("collision")).gameObject;
            AddClick(collision);
            AddClick(spr_upIcon.gameObject);
            AddClick(click_gain.gameObject);

            //领取按钮
            if (GlobalVO.BY_GlobalData.IsChannel_Out())
            {
                // Out channels hide all three claim-bonus backgrounds.
                spr_MemberBg.gameObject.SetActive(false);
                spr_QQBg.gameObject.SetActive(false);
                spr_WXBg.gameObject.SetActive(false);
            }
            else
            {
                // g_pid is a string, so 2 + "" compares against "2"; this branch shows only the WX
                // background, and only when the game center is open and isOpenAbility is 1.
                if (GlobalVO.BY_GlobalData.g_pid == 2 + "")
                {
                    spr_MemberBg.gameObject.SetActive(false);
                    spr_QQBg.gameObject.SetActive(false);
                    if (GlobalVO.BY_GlobalData.isGameCenterOpen)
                    {
                        spr_WXBg.gameObject.SetActive(GameSet.isOpenAbility == 1);
                    }
                    else
                    {
                        spr_WXBg.gameObject.SetActive(false);
                    }
                }
                else if (GlobalVO.BY_GlobalData.g_pid == 1 + "")
                {
                    // Member types 1 and 2 show the member background and move the QQ background
                    // to x=118 beside it; any other type hides it and moves the QQ background to
                    // x=-455.
                    if (GlobalVO.BY_GlobalData.memberType == 1 || GlobalVO.BY_GlobalData.memberType == 2)
                    {
                       spr_MemberBg.gameObject.SetActive(GameSet.isOpenAbility == 1);
                        spr_QQBg.transform.localPosition = new UnityEngine.Vector3(118, -207, 0);
                    }
                    else
                    {
                        spr_MemberBg.gameObject.SetActive(false);
                        spr_QQBg.transform.localPosition = new UnityEngine.Vector3(-455, -207, 0);
                    }
                    if (GlobalVO.BY_GlobalData.isGameCenterOpen)
                    {
                        spr_QQBg.gameObject.SetActive(GameSet.isOpenAbility == 1);
                    }
                    else
                    {
                        spr_QQBg.gameObject.SetActive(false);
                    }
                }
                else
                {
                    spr_MemberBg.gameObject.SetActive(false);
                    spr_QQBg.gameObject.SetActive(false);
                    spr_WXBg.gameObject.SetActive(false);
                }
            }
            



            pLBPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            downLoadTexName = pLBPlayerNode.everydayLoginTopDownLoadTexName;
            // The static claim queue shared with HandleInfoRes starts empty on every showing.
            sendGetCAwardList = new List<int>();



            // DayOfWeek reports Sunday as 0; remapping it to 7 makes Monday to Sunday run 1..7
            // within a phase.
            int dow = (int)(GlobalVO.BY_GlobalData.GetServerDateTime().DayOfWeek);
            if (dow == 0)
            {
                dow = 7;
            }

            curGainNumDay = pLBPlayerNode.m_iReceiveContinousLogin;
            continueDay = pLBPlayerNode.m_iContinousLoginDays;
            haveGainNumArr = pLBPlayerNode.everydayLoginDNumArr;
            tHaveGainNumArr = pLBPlayerNode.everydayLoginCNumArr;
            // Null arrays become empty, so the Length checks and loops below never dereference
            // null.
            if (haveGainNumArr == null)
            {
                haveGainNumArr = new byte[] { };
            }
            if (tHaveGainNumArr == null)
            {
                tHaveGainNumArr = new byte[] { };
            }
            loginDay = pLBPlayerNode.loginDay;


            // Phases are seven-day blocks: days 1..7 are phase 0 and days 8..14 are phase 1. A
            // multiple of 7 belongs to the earlier block, so 14 gives 14/7-1 = 1 while 15 gives
            // 15/7 = 2.
            if (curGainNumDay > 0)
            {
                if (curGainNumDay % 7 == 0)
                {
                    awardPhase = (curGainNumDay / 7) - 1;
                }
                else
                {
                    awardPhase = (curGainNumDay / 7);
                }
            }
            else
            {
                // With no claimable day reported, the phase comes from the first claimed num, and
                // today's number is rebuilt from the weekday. For example, a first claim of 9
                // gives phase 1, and on a Wednesday (dow 3) curGainNumDay becomes 1*7+3 = 10.
                if (haveGainNumArr.Length <= 0)
                {
                    awardPhase = 0;
                }
                else
                {
                    if (haveGainNumArr[0] % 7 == 0)
                    {
                        awardPhase = (haveGainNumArr[0] / 7) - 1;
                    }
                    else
                    {
                        awardPhase = (haveGainNumArr[0] / 7);
                    }
                }
                curGainNumDay = awardPhase * 7 + dow;
            }
            // A first claimed num of 0 yields 0/7-1 = -1, so the phase is clamped to 0.
            if (awardPhase < 0)
            {
                awardPhase = 0;
            }

            // Finds the group of three holding the first unclaimed bar entry; with entries 0..2
            // claimed and entry 3 open, the phase is 3/3 = 1. If every entry is claimed it stays
            // 0.
            continuePhase = 0;
            for (int i = 0; i < Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginTDataAttri.Count; i++)
            {
                bool isGain = IsContinueDayIsGain(Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginTDataAttri[i]);
                if (!isGain)
                {
                    continuePhase = i / 3;
                    break;
                }
            }


            // Label 1 holds the outgoing number and label 2 the incoming one for the counter
            // animation in PlayLoginAwardAnim.
            var lab_totalDay1 = (transform.FindChild("spr_upIcon/lab_totalDay/1")).GetComponent<UILabel>();
            lab_totalDay1.text = String.Empty;
            var lab_totalDay2 = (transform.FindChild("spr_upIcon/lab_totalDay/2")).GetComponent<UILabel>();
            lab_totalDay2.text = loginDay.ToString();
            lab_totalDay2.alpha = 1;

            Init();
            UpdateEveryDay();
            UpdateContinueDay();

            // On the first login of the day, or for a new player, the panel opens with the counter
            // one day behind, so the later animation rolls it up to loginDay.
            if (pLBPlayerNode.m_iTodayFirstLogin == 1 || Happy_BuYu.GlobalVO.BY_GlobalData.g_bIsNewer)
            {
                gameObject.SetActive(true);
                lab_totalDay2.text = (loginDay - 1).ToString();
            }
            else
            {
                // Otherwise the panel stays open only if one of the three current bar rewards has
                // its day reached and is still unclaimed; in that case gain_btn is hidden and only
                // the close button is offered.
                bool canCLose = true;
                for (int i = 0; i < barGoodsArr.Length; i++)
                {
                    var dCLoginTData = Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginTDataAttri[continuePhase * 3 + i];
                    bool isGain = IsContinueDayIsGain(dCLoginTData);
                    if ((!isGain) && continueDay >= dCLoginTData.day)
                    {
                        canCLose = false;
                        break;
                    }
                }
                if (canCLose)
                {
                    // When nothing can be claimed, the panel destroys itself and asks
                    // LoginGameOpenUI to open the next UI in its sequence.
                    Happy_BuYu.GlobalVO.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_EverydayLoginGift);
                    Happy_BuYu.GlobalVO.LoginGameOpenUI.OpenSortUI();
                }
                else
                {
                    btn_close.gameObject.SetActive(true);
                    gain_btn.gameObject.SetActive(false);
                    gameObject.SetActive(true);
                }
            }
            // 绑定图片
            LabReadMoreFormLib();
        }

        /// <summary>
        /// Looks up the three bar items once and registers their clicks; the null check stops
        /// repeat showings from registering the clicks again.
        /// </summary>
        private void Init()
        {
            if (barGoodsArr == null)
            {
                barGoodsArr = new Transform[3];
                barGoodsArr[0] = transform.FindChild("spr_barBg/tf_bar_1");
                barGoodsArr[1] = transform.FindChild("spr_barBg/tf_bar_2");
                barGoodsArr[2] = transform.FindChild("spr_barBg/tf_bar_3");
                AddClick(barGoodsArr[0].gameObject);
                AddClick(barGoodsArr[1].gameObject);
                AddClick(barGoodsArr[2].gameObject);
            }
        }

        /// <summary>
        /// Rebuilds the seven day cells of awardPhase from m_listEDLoginDataAttri, graying past or
        /// claimed days and choosing curEDLoginData. It also reads and maintains a per-user
        /// PlayerPrefs record, stored as "serverTime,day", that marks which day shows the
        /// startgift_name label.
        /// </summary>
        private void UpdateEveryDay()
        {
            String qihanlibaoStrWithID = PlayerPrefs.GetString(qihanlibaoStr + GlobalVO.BY_GlobalData.m_iUserId, String.Empty);
            int giftDay = 0;
            if (!String.IsNullOrEmpty(qihanlibaoStrWithID))
            {
                String[] qihanlibaoStrArr = Sdk.Tools.splitStr(qihanlibaoStrWithID, ",");
                if (qihanlibaoStrArr != null && qihanlibaoStrArr.Length > 1)
                {
                    long qihanlibaoStartTime = long.Parse(qihanlibaoStrArr[0]);
                    // The record expires after 1000*60*60*24*7 = 604,800,000 server-time units,
                    // which is seven days in milliseconds; an expired record is cleared instead of
                    // applied.
                    if (Happy_BuYu.GlobalVO.BY_GlobalData.GetServerTime() - qihanlibaoStartTime <= 1000 * 60 * 60 * 24 * 7)
                    {
                        giftDay = int.Parse(qihanlibaoStrArr[1]);
                    }
                    else
                    {
                        PlayerPrefs.SetString(qihanlibaoStr + GlobalVO.BY_GlobalData.m_iUserId, String.Empty);
                        PlayerPrefs.Save();
                    }
                }
            }
            int sPhase = awardPhase * 7;
            // Walks list indices 7p to 7p+6 for phase p and stops early if the list is shorter;
            // dayNum maps them to slots 0..6, so in phase 1 index 10 goes to slot 3.
            for (int i = sPhase; i < ((awardPhase + 1) * 7) && i < Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginDataAttri.Count; i++)
            {
                var data = Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginDataAttri[i];
                int dayNum = i - sPhase;
                if (dayGoodsObjArr[dayNum] == null)
                {
                    dayGoodsObjArr[dayNum] = transform.FindChild("daily/day" + dayNum).gameObject;
                }
                var gameObj = dayGoodsObjArr[dayNum];

                int dayW = i + 1;
                Transform tagTrans = gameObj.transform;

                UILabel tagName = (tagTrans.FindChild("lab_name")).GetComponent<UILabel>();
                UISprite tagHaveSpr = (tagTrans.FindChild("have_spr")).GetComponent<UISprite>();
                UISprite tagIconSpr = (tagTrans.FindChild("icon_spr")).GetComponent<UISprite>();

                tagName.text = data.GetName();
                GameTools.SetPicUISprite(tagIconSpr, data.iconName);

                bool isGain = false;
                UnityEngine.Color colorGray = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
                for (int j = 0; j < haveGainNumArr.Length; j++)
                {
                    if (haveGainNumArr[j] == data.num)
                    {
                        isGain = true;
                        break;
                    }
                }
                // The claimable cell is chosen only while gain_btn is active, so refreshes after
                // claiming fall through to the claimed and past checks.
                if (curGainNumDay == data.num && gain_btn.gameObject.activeSelf)
                {
                    curEDLoginData = data;
                    // For a new player the claimable day is relabelled and recorded with the
                    // current server time, so the label persists across openings during the
                    // seven-day window.
                    if (Happy_BuYu.GlobalVO.BY_GlobalData.g_bIsNewer)
                    {
                        tagName.text = qihanlibaoStr;
                        PlayerPrefs.SetString(qihanlibaoStr + GlobalVO.BY_GlobalData.m_iUserId, Happy_BuYu.GlobalVO.BY_GlobalData.GetServerTime() + "," + curGainNumDay.ToString());
                        PlayerPrefs.Save();
                    }
                }
                else if (isGain)
                {
                    (tagTrans.FindChild("have_spr")).gameObject.SetActive(true);
                    // Claimed days get the have_spr stamp and are grayed to half brightness.
                    tagTrans.GetComponent<UISprite>().color = colorGray;
                    tagIconSpr.color = colorGray;
                }
                else if (curGainNumDay > data.num)
                {
                    // Earlier days that were never claimed are grayed but get no stamp.
                    tagTrans.GetComponent<UISprite>().color = colorGray;
                    tagIconSpr.color = colorGray;
                }
                // Applied last, so a recorded gift day keeps the gift label whatever its state.
                if (giftDay == data.num)
                {
                    tagName.text = qihanlibaoStr;
                }
            }
        }

        /// <summary>
        /// Lays out the three bar rewards of continuePhase along the bar, in proportion between the
        /// previous group's last day (preDay) and this group's third day. It then sets the fill
        /// width from the login count.
        /// </summary>
        private void UpdateContinueDay()
        {
            int hhhh = continueDay;
            // On the first refresh after a first login the count is shown one day short;
            // isOpen_First is cleared so the refresh from GainAwardAfter uses the full count.
            if (pLBPlayerNode.m_iTodayFirstLogin == 1 || Happy_BuYu.GlobalVO.BY_GlobalData.g_bIsNewer)
            {
                if (isOpen_First)
                {
                    hhhh = hhhh - 1;
                    isOpen_First = false;
                }
            }

            float barWPos = spr_bar.transform.localPosition.x;
            // Needs at least continuePhase*3+3 entries in m_listEDLoginTDataAttri.
            int preDay = continuePhase == 0 ? 0 : Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginTDataAttri[continuePhase * 3 - 1].day;
            int endDay = Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginTDataAttri[continuePhase * 3 + 2].day;
            // For example, with preDay 7 and entry days 10, 14 and 21, subDay is 14 and the day-10
            // item sits at barWPos + 740*3/14, about 158.6.
            int subDay = endDay - preDay;

            for (int i = 0; i < 3; i++)
            {
                int checkConKeDay = continuePhase * 3 + i + 1;

                // The name carries the 1-based list position, which OnClick and GainAwardAfter
                // parse back from after the underscore.
                barGoodsArr[i].name = "spr_continue_" + checkConKeDay;
                var data = Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginTDataAttri[checkConKeDay - 1];
                int checkDay = (data).day;
                float offPos = (float)(checkDay - preDay) / subDay;
                barGoodsArr[i].transform.localPosition = new UnityEngine.Vector3(barWPos + spr_barW * offPos, 10, 0);

                UILabel checkDayLab = (barGoodsArr[i].FindChild("spr_day/lab_daynum")).GetComponent<UILabel>();
                UISprite checkIconSpr = (barGoodsArr[i].FindChild("spr_iconBg/spr_icon")).GetComponent<UISprite>();

                checkDayLab.text = checkDay.ToString();
                GameTools.SetPicUISprite(checkIconSpr, data.iconName);

                // Claimed items show spr_front and lose the glow; items that are reached but
                // unclaimed start their TweenScale and the glow effect.
                bool isGain = IsContinueDayIsGain(data);
                if (isGain)
                {
                    (barGoodsArr[i].FindChild("spr_front")).gameObject.SetActive(true);
                    (barGoodsArr[i].FindChild("spr_iconBg/eff_JL")).gameObject.SetActive(false);
                }
                else if (hhhh >= checkDay)
                {
                    (barGoodsArr[i].GetComponent<TweenScale>()).enabled = true;
                    (barGoodsArr[i].FindChild("spr_iconBg/eff_JL")).gameObject.SetActive(true);
                }

                UISprite checkDaySpr = (barGoodsArr[i].FindChild("spr_day")).GetComponent<UISprite>();

            }
            // The fill follows the days past preDay. For example, continueDay 12, shown as 11 on a
            // first login, gives 11-7 = 4 and a width of 4*740/14 = 211. At or past subDay the bar
            // is full, and at 0 or below it is hidden.
            hhhh = hhhh - preDay;
            if (hhhh >= subDay)
            {
                spr_bar.width = spr_barW;
            }
            else if (hhhh <= 0)
            {
                spr_bar.gameObject.SetActive(false);
            }
            else
            {
                spr_bar.gameObject.SetActive(true);
                spr_bar.width = (int)((float)hhhh * spr_barW / (float)subDay);
            }
        }

        /// <summary>
        /// Scans tHaveGainNumArr for the entry's num; an empty array means nothing has been
        /// claimed.
        /// </summary>
        private bool IsContinueDayIsGain(Happy_BuYu.GlobalVO.EDLoginTData edLoginTData)
        {
            // 判断 继续登录 的这个条目是否已经领取过
            for (int i = 0; i < tHaveGainNumArr.Length; i++)
            {
                if (tHaveGainNumArr[i] == edLoginTData.num)
                {
                    return true;
                }
            }
            return false;
        }

        protected override void OnClick(UnityEngine.GameObject go)
        {
            if (go == (btn_close).gameObject)
            {
                Happy_BuYu.GlobalVO.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_EverydayLoginGift);
                Happy_BuYu.GlobalVO.LoginGameOpenUI.OpenSortUI();
            }
            else if (go == (spr_upIcon).gameObject)
            {
                // The top-reward tooltip appears only before loginDay reaches topAwardDay, and is
                // placed at the fixed point (270, 460).
                if (loginDay < topAwardDay)
                {
                    var strArr = GameTools.GetGoodsInfoStrArrByNumId(topAwardNumId);
                    string name = strArr[0];
                    string descr = strArr[2];

                    lab_TacTit.text = name;
                    lab_Bott.text = descr;
                    Vector3 pos;
                    pos.x = 270; pos.y = 460; pos.z = 0;
                    spr_TanC.transform.localPosition = pos;
                    spr_TanC.gameObject.SetActive(true);
                }
            }
            else if (go == (gain_btn).gameObject || go == (click_gain).gameObject)
            {
                // Clicks on click_gain also route here; once gain_btn is hidden, further clicks do
                // nothing.
                if (!gain_btn.gameObject.activeSelf)
                {
                    return;
                }
                // New players skip the award dialogs: record 33 is sent, SailPlayEffectPanel
                // opens, this panel is destroyed, and opening other UIs by click is disabled.
                if (Happy_BuYu.GlobalVO.BY_GlobalData.g_bIsNewer)
                {
                    Happy_BuYus.Util.BY_GameRecord.getInstance().SendRecord(Happy_BuYu.GlobalVO.BY_GlobalData.m_iUserId, 33);
                    Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_SailPlayEffectPanel, null);

                    Happy_BuYu.GlobalVO.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_EverydayLoginGift);
                    Happy_BuYu.GlobalVO.UIManager.isAllowClickOpenUI = false;
                }
                else
                {
                    // Arms PlayLoginAwardAnim, which is called from outside, to credit the reward,
                    // play the counter animation and refresh the panel.
                    isPlayLoginAwardAnim = true;
                    // The extra pair added to awardShowArr and sent through
                    // GoodsNetSender.AddAward depends on game-center state and memberType: it is
                    // 200 when both are set, 100 when exactly one is set, and absent when neither
                    // is.
                    if (!GlobalVO.BY_GlobalData.IsChannel_Out() && GameSet.isOpenAbility == 1)
                    {
                        if (!GlobalVO.BY_GlobalData.isGameCenterOpen && GlobalVO.BY_GlobalData.memberType == 0)
                        {
                            self.awardShowArr = new int[][] { new int[] { curEDLoginData.GetAwardNumId(), curEDLoginData.GetAwardCount() } };
                        }
                        else if (GlobalVO.BY_GlobalData.isGameCenterOpen && GlobalVO.BY_GlobalData.memberType != 0)
                        {
                            self.awardShowArr = new int[][] { new int[] { curEDLoginData.GetAwardNumId(), curEDLoginData.GetAwardCount() }, new int[] { 6, 200 } };
                            GoodsNetSender.AddAward(new int[][] { new int[] { 6, 200 } }, 1, true);
                        }
                        else
                        {
                            self.awardShowArr = new int[][] { new int[] { curEDLoginData.GetAwardNumId(), curEDLoginData.GetAwardCount() }, new int[] { 6, 100 } };
                            GoodsNetSender.AddAward(new int[][] { new int[] { 6, 100 } }, 1, true);
                        }

                        Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_ShowAwardUI_More, new object[] { self.awardShowArr, null }, 0f, 0f);
                    }
                    else
                    {
                        UI_Lb_Top.self.AddMoneyEtc(curEDLoginData.GetAwardNumId(), curEDLoginData.GetAwardCount());
                    }
                }
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_fishappear_spe");
                // Hiding gain_btn is what makes later refreshes stop treating today's cell as
                // claimable.
                gain_btn.gameObject.SetActive(false);
            }
            else
            {
                bool qiehuan = false;
                for (int i = 0; i < barGoodsArr.Length; i++)
                {
                    if (barGoodsArr[i].gameObject == go)
                    {
                        // Recovers the 1-based list position from the name set in
                        // UpdateContinueDay.
                        int barIndex = GameTools.GetSubStringIntByEndTag(barGoodsArr[i].name, "_");
                        var data = Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginTDataAttri[barIndex - 1];
                        bool isGain = IsContinueDayIsGain(data);
                        // If the reward is not yet reached or is already claimed, this shows its
                        // tooltip 100 units above the item instead of claiming, and registers
                        // collision so that a click there closes the tooltip.
                        if (continueDay < data.day || isGain)
                        {
                            int clickTipsEDId = data.GetAwardNumId();
                            var strArr = GameTools.GetGoodsInfoStrArrByNumId(clickTipsEDId);
                            string name = strArr[0];
                            string descr = strArr[2];

                            lab_TacTit.text = name;
                            lab_Bott.text = descr;
                            Vector3 pos;
                            pos.x = (barGoodsArr[i]).transform.localPosition.x;
                            pos.y = (barGoodsArr[i]).transform.localPosition.y + 100f;
                            pos.z = (barGoodsArr[i]).transform.localPosition.z;
                            spr_TanC.transform.localPosition = pos;

                            if (!qiehuan)
                            {
                                spr_TanC.gameObject.SetActive(true);
                                qiehuan = true;
                            }
                            else
                            {
                                spr_TanC.gameObject.SetActive(false);
                                qiehuan = false;
                            }
                            AddClick(collision.gameObject);
                            return;
                        }
                        // The index is queued before sending so HandleInfoRes can match the reply;
                        // HandleInfoRes reads and removes position 0, which holds the most
                        // recently queued index.
                        sendGetCAwardList.Insert(0, barIndex);
                        SendMsg(barIndex);
                        PokerCommon.Music.MusicManage.PlayMusicByNum("by_fishappear_spe");
                        break;
                    }
                    else if (go == collision.gameObject)
                    {
                        // A click on the collision area reaches this branch and hides the tooltip.
                        spr_TanC.gameObject.SetActive(false);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Redraws both reward rows after a claim and shows the close button; it is called from
        /// PlayLoginAwardAnim and HandleInfoRes.
        /// </summary>
        public void GainAwardAfter()
        {
            UpdateEveryDay();
            UpdateContinueDay();
            bool qiehuanCanClose = true;
            if (gain_btn.gameObject.activeSelf)
            {
                qiehuanCanClose = false;
            }
            if (qiehuanCanClose)
            {
                for (int i = 0; i < barGoodsArr.Length; i++)
                {
                    int barIndex = GameTools.GetSubStringIntByEndTag(barGoodsArr[i].name, "_");
                    var data = Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginTDataAttri[barIndex - 1];
                    bool isGain = IsContinueDayIsGain(data);
                    if ((!isGain) && continueDay > data.day)
                    {
                        qiehuanCanClose = false;
                        break;
                    }
                }
            }
            btn_close.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reward pairs passed to UIId_Lb_ShowAwardUI_More; each inner array is {award num id,
        /// count}.
        /// </summary>
        private int[][] awardShowArr;

        /// <summary>
        /// Runs once after a daily claim: it credits curEDLoginData through UI_Lb_Top, arms
        /// ShowTopAward, sets labels 1 and 2 to loginDay-1 and loginDay, and restarts the counter
        /// animation by switching its object off and on.
        /// </summary>
        public void PlayLoginAwardAnim()
        {
            if (isPlayLoginAwardAnim)
            {
                isPlayLoginAwardAnim = false;
                int edClickNumId = curEDLoginData.GetAwardNumId();
                UI_Lb_Top.self.AddMoneyEtc(edClickNumId, curEDLoginData.GetAwardCount());
                isShowTopAward = true;
                gain_btn.gameObject.SetActive(false);
                var lab_totalDay = transform.FindChild("spr_upIcon/lab_totalDay");
                // With loginDay at 0 or below there is no previous number, so label 1 stays empty.
                if (loginDay <= 0)
                {
                    (lab_totalDay.FindChild("1")).GetComponent<UILabel>().text = String.Empty;
                    (lab_totalDay.FindChild("2")).GetComponent<UILabel>().text = loginDay.ToString();
                }
                else
                {
                    (lab_totalDay.FindChild("1")).GetComponent<UILabel>().text = (loginDay - 1).ToString();
                    (lab_totalDay.FindChild("2")).GetComponent<UILabel>().text = loginDay.ToString();
                }
                (lab_totalDay.GetComponent<UnityEngine.Animation>()).enabled = true;
                lab_totalDay.gameObject.SetActive(false);
                lab_totalDay.gameObject.SetActive(true);
                GainAwardAfter();
            }
        }

        /// <summary>
        /// Set by OnClick and consumed once by PlayLoginAwardAnim.
        /// </summary>
        private bool isPlayLoginAwardAnim;
        /// <summary>
        /// Set by PlayLoginAwardAnim and consumed once by ShowTopAward.
        /// </summary>
        private bool isShowTopAward;

        /// <summary>
        /// Opens the single-award dialog with the icon of equipment 1501 only when the player node
        /// flags the top reward as gained and a daily claim has just played; if the attribute entry
        /// is missing, nothing is shown.
        /// </summary>
        public void ShowTopAward()
        {
            if (pLBPlayerNode.everydayLoginGainTopAward == 1)
            {
                if (isShowTopAward)
                {
                    isShowTopAward = false;
                    GlobalVO.SpecialGunAttribute attriTemp = GlobalVO.BY_SpecialGunProfiles.GetEquipmentBaseAtt(1501);
                    if (attriTemp != null)
                    {
                        GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_ShowAwardUI, new object[] { attriTemp.iconName, "1", null });
                    }
                }
            }
        }

        /// <summary>
        /// With no texture name the static sprite is shown. Otherwise the image named
        /// downLoadTexName is fetched from url as a png, saved into the edLoginTex folder under
        /// resFullPath, and shown in tex_upTexture in place of the sprite.
        /// </summary>
        public void DownloadPicture_EDLogin()
        {
            if (String.IsNullOrEmpty(downLoadTexName))
            {
                spr_upIcon.gameObject.SetActive(true);
                tex_upTexture.gameObject.SetActive(false);
            }
            else
            {
                DownloadPicture.DownloadPic(url + "/" + downLoadTexName + ".png", GameSet.resFullPath + "edLoginTex/" + downLoadTexName + ".png", false, tex_upTexture);
                spr_upIcon.gameObject.SetActive(false);
                tex_upTexture.gameObject.SetActive(true);
            }
        }

        //领取赠动的项
        public UISprite spr_TanC;
        public UILabel lab_TacTit;
        public UILabel lab_Bott;

        /// <summary>
        /// Runs only when the base panel's isReadFromLib is set, and then rebinds the title, bar,
        /// button-text and banner sprites by name.
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }
            GameTools.SetPicUISprite(spr_title_libpic1, "by_sign_title", true);
            GameTools.SetPicUISprite(spr_bar_libpic2, "zs_ui_continue", true);
            GameTools.SetPicUISprite(spr_font_libpic3, "by_sign_btn", true);
            GameTools.SetPicUISprite(spr_up_libpic, "banner", true);
        }
        /* *********************************************发送接受*********************************************** */
        #region 发送接受消息
        #region 结构体

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        public class sendMsg
        {
            /// <summary>
            /// Sequential layout keeps the header first and num after it, in declaration order.
            /// </summary>
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            public int num;
        }
        #endregion

        /// <summary>
        /// Sends message 85 carrying the bar entry's 1-based position; the reply is handled by
        /// HandleInfoRes.
        /// </summary>
        public static void SendMsg(int num)
        {
            CPrint.printString("SendMsg---num=" + num);
            if (CPrint.isPrint)
            {
                UnityEngine.Debug.LogError(TAG + " SendMsg-num=" + num);
            }
            sendMsg msg = new sendMsg();
            msg.num = num;
            BY_LbHttpMsgReq.HttpSendMsg((Int16)85, msg);
        }

        /// <summary>
        /// Static so that HandleInfoRes, which has no instance, can tell which bar reward a reply
        /// belongs to; ShowUI replaces it with a fresh list.
        /// </summary>
        private static List<int> sendGetCAwardList = new List<int>();
        /// <summary>
        /// pMsg is never read. The award comes from the queued entry and is passed to AddAward, the
        /// value is recorded as claimed, and the panel is refreshed if it still exists; a reply
        /// that arrives with an empty queue does nothing.
        /// </summary>
        public static void HandleInfoRes(byte[] pMsg)
        {
            if (CPrint.isPrint)
            {
                UnityEngine.Debug.LogError(TAG + " HandleInfoRes-sendGetCAwardList.Count=" + sendGetCAwardList.Count);
            }
            if (sendGetCAwardList != null)
            {
                if (sendGetCAwardList.Count > 0)
                {
                    var edLoginCData = Happy_BuYu.GlobalVO.EverydayLoginGiftData.m_listEDLoginTDataAttri[sendGetCAwardList[0] - 1];
                    GoodsNetSender.AddAward(new int[][] { new int[] { edLoginCData.GetAwardNumId(), edLoginCData.GetAwardCount() } }, 0, true);
                    if (self != null)
                    {
                        // Appends the queued value to tHaveGainNumArr before GainAwardAfter
                        // redraws the bar.
                        self.tHaveGainNumArr = Sdk.Tools.addToByteArr(self.tHaveGainNumArr, (byte)sendGetCAwardList[0]);
                        self.GainAwardAfter();
                    }
                    sendGetCAwardList.RemoveAt(0);
                }
            }

        }
        #endregion
    }
}
