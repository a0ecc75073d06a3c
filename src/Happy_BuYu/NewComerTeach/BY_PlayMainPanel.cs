/*
 * Drives the four-seat money and gem display for the tutorial game screen. Start builds one
 * PlayMainSubContain per seat widget, hides them all and collects the nine bullet-bar sprites, and
 * Init later shows the panel. Callers address seats by display slot 0 to 3, and the panel forwards
 * each change to that slot's container. The local player's slot comes from
 * Teach_PlayerNode.m_instance, which is fetched lazily and cached in playerNode. In fast-match
 * rooms gold holds points and gems hold shots; the local player's shots go to the shared bullet
 * bar instead, with counts converted by BulletNumTo.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// 游戏主界面-新手教学
    /// </summary>
    public class BY_PlayMainPanel : BY_BasePanel
    {
        public const string TAG = "BY_PlayMainPanel ";

        public UILabel version_num_lab;
		public UISprite widge1;
        public UISprite widge2;
        public UISprite widge3;
        public UISprite widge4;

        /// <summary>
        /// Indexed by display slot, so widge1 to widge4 are slots 0 to 3; every public method
        /// indexes it directly with no range check.
        /// </summary>
        private PlayMainSubContain[] contains;

        public UISprite spr_Bullet;
        public UILabel lab_Bullet;
        /// <summary>
        /// Segments of the local player's fast-match bullet bar, filled from left to right by
        /// SetFastMatchSelfBulletNum.
        /// </summary>
        private UISprite[] sprArr_BulletProgress;
        private Teach_PlayerNode playerNode;
        private BY_GameGlobalParam globalParams;

        public UIButton btn_auto;

        private bool isHaveAlertLongTimeNotFire = false;
        private Dictionary<int, bool> m_dicNotFireTips = new Dictionary<int, bool>();
        private Dictionary<int, bool> m_dicNetDelayTips = new Dictionary<int, bool>();

        /// <summary>
        /// Per-panel flag: the first gem add for the local slot during the panel's lifetime skips
        /// the lock-bet panel refresh.
        /// </summary>
        private bool m_bFirstAddRedGem = true;

        public override void Start()
        {
            base.Start();
            // The panel starts hidden; it only appears once Init is called.
            this.gameObject.SetActive(false);

            // Containers exist only after Start, so any seat call made earlier finds contains
            // null.
            contains = new PlayMainSubContain[4];
            contains[0] = new PlayMainSubContain(widge1);
            contains[1] = new PlayMainSubContain(widge2);
            contains[2] = new PlayMainSubContain(widge3);
            contains[3] = new PlayMainSubContain(widge4);
            for (int i = 0; i < contains.Length; i++)
            {
                contains[i].widget.gameObject.SetActive(false);
            }


            spr_Bullet.gameObject.SetActive(false);
            sprArr_BulletProgress = new UISprite[9];
            for (int i = 0; i < sprArr_BulletProgress.Length; i++)
            {
                // Looks up children by name, spr_Progress_1 through spr_Progress_9, under
                // spr_Bullet.
                sprArr_BulletProgress[i] = PokerUtil.TransforUtil.GetBone("spr_Progress_" + (i + 1), spr_Bullet.transform).GetComponent<UISprite>();
            }
        }

        public void Init()
        {
            this.gameObject.SetActive(true);
            version_num_lab.text = BY_CenterServerManage.m_szLobbyVersion;
            btn_auto.gameObject.SetActive(false);
        }

        public void AdjustPlayMain()
        {
        }

        /// <summary>
        /// Turns off the floating "+gold" label for every slot except the local one. The flag is
        /// never set back, so ShowAddGoldLab returns early for those seats from then on.
        /// </summary>
        public void MatchAdjust()
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }

            int iDisplayPos = playerNode.m_iDisplayPos;
            for (int i = 0; i < 4; i++)
            {
                if (i == iDisplayPos)
                {
                    continue;
                }

                contains[i].UnShowAddGoldLab();

            }
        }

        /// <summary>
        /// Swaps the fast-match icons on all four slots; only the local slot gets the diamond gem
        /// icon.
        /// </summary>
        public void FastMatchAdjust()
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }
            int iDisplayPos = playerNode.m_iDisplayPos;
            for (int i = 0; i < 4; i++)
            {
                if (i == iDisplayPos)
                {
                    contains[i].FastMatchAdjust(true);
                }
                else
                {
                    contains[i].FastMatchAdjust(false);
                }
            }
        }

        /// <summary>
        /// iPos is the table seat and iDisplayPos the screen slot; Init zeroes the counts and marks
        /// the container as self when iPos matches the local table seat.
        /// </summary>
        public void AddPlay(int iPos, int iDisplayPos)
        {
            contains[iDisplayPos].widget.gameObject.SetActive(true);
            contains[iDisplayPos].Init(iPos, iDisplayPos);
        }

        /// <summary>
        /// Searches by table seat, not by slot, and hides only the first match; the counts stay as
        /// they are until the next Init.
        /// </summary>
        public void RemovePlay(int iPos)
        {
            for (int i = 0; i < contains.Length; i++)
            {
                if (contains[i].m_iPos == iPos)
                {
                    contains[i].widget.gameObject.SetActive(false);
                    break;
                }
            }
        }

        public void RemindNoMoney()
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }

            contains[playerNode.m_iDisplayPos].RemindNoGold();
        }

        /// <summary>
        /// Adds to one slot's gold. For the local slot it also hides the plane-info marker and, in
        /// day-match rooms, asks to raise the bet to the current maximum when it differs. Other
        /// slots hide their marker only for positive amounts.
        /// </summary>
        public void AddMoney(int moneyNum, int iDisplayPos)
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }

            if (globalParams == null)
            {
                // Cached after the first call; the cast yields null if the global params are of
                // another type.
                globalParams = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            }

            contains[iDisplayPos].AddGold(moneyNum);

            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                Teach_UIMediator.Instance.m_planeInfoPanel.HidePoCan();

                if (globalParams.m_iRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH)
                {
                    if (playerNode.m_iCurBetValue != playerNode.m_iCurMaxBetValue)
                    {
                        playerNode.ChangeBetReq((uint)playerNode.m_iCurMaxBetValue);
                    }
                }
            }
            else
            {
                if (moneyNum > 0)
                    Teach_UIMediator.Instance.m_planeInfoPanel.HidePoCan(iDisplayPos);
            }
        }

        public void ClearMoney(int iDisplayPos)
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }

            // The local slot's gold is never zeroed through this path.
            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                return;
            }
            contains[iDisplayPos].ClearGold();
        }

        public void ReductionMoney(int moneyNum, int iDisplayPos)
        {

            // Reads the params into a local on every call instead of using the cached field. In
            // fast-match rooms the gold shows points, which change only through SetFastMatchPoint.
            BY_GameGlobalParam globalParams = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            if (!globalParams.m_bIsFastMatchRoom)
            {
                contains[iDisplayPos].ReductionGold(moneyNum);
            }
        }

        public void ResetMoney(int iMoney)
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }

            // Overwrites the local slot's gold directly, with no tween and no change to the view
            // counters.
            contains[playerNode.m_iDisplayPos].ResetGold(iMoney);
        }

        public void RemindNoGem()
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }

            contains[playerNode.m_iDisplayPos].RemindNoGem();
        }

        public void AddGem(int gemNum, int iDisplayPos)
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }

            BY_GameGlobalParam globalParams = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;

            // In fast-match rooms only the local slot takes gem adds here; other slots get their
            // shot counts through SetFastMatchShotNum instead.
            if (globalParams.m_bIsFastMatchRoom)
            {
                if (iDisplayPos == playerNode.m_iDisplayPos)
                {
                    contains[iDisplayPos].AddSelfGem(gemNum);
                }
                else
                {
                    return;
                }
            }
            else
            {
                contains[iDisplayPos].AddGem(gemNum);
            }
            // Only the local slot triggers the lock-bet red-gem refresh, and the very first time
            // it is skipped.
            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                if (m_bFirstAddRedGem)
                {
                    m_bFirstAddRedGem = false;
                    return;
                }
                Teach_UIMediator.Instance.m_lockBetPanel.UpdateRedGem();
            }
        }

        public void ReductionGem(int gemNum, int iDisplayPos)
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }

            BY_GameGlobalParam globalParams = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;

            // Same routing as AddGem, but the refresh below happens only while the lock-bet panel
            // reports it is extended.
            if (globalParams.m_bIsFastMatchRoom)
            {
                if (iDisplayPos == playerNode.m_iDisplayPos)
                {
                    contains[iDisplayPos].ReduceSelfGem(gemNum);
                }
                else
                {
                    return;
                }
            }
            else
            {
                contains[iDisplayPos].ReductionGem(gemNum);
            }
            if (iDisplayPos == playerNode.m_iDisplayPos && Teach_UIMediator.Instance.m_lockBetPanel.GetIsExtend())
            {
                Teach_UIMediator.Instance.m_lockBetPanel.UpdateRedGem();
            }
        }

        private void Update()
        {
            // Re-resolves the player node every frame until it exists, so later calls find it
            // cached.
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }
        }

        protected override void OnClick(GameObject go)
        {
        }

        private void RestTween(List<UITweener> tweeners)
        {
            // Rewinds each tweener to its start and enables it again.
            for (int i = 0; i < tweeners.Count; i++)
            {
                tweeners[i].ResetToBeginning();
                tweeners[i].enabled = true;
            }
        }

        public void SetBloodProgressBar(uint now, uint max)
        {

        }

        public void AddBloodChangeTips(int iValue)
        {

        }

        public void SetFastMatchPoint(int iPoint, int iDisplayPos)
        {
            BY_GameGlobalParam globalParams = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            // Outside fast-match rooms points are ignored. The value is an absolute total, and the
            // container turns it into a difference.
            if (!globalParams.m_bIsFastMatchRoom)
            {
                return;
            }

            contains[iDisplayPos].SetFastMatchPoint(iPoint);
        }


        public void SetFastMatchShotNum(int iShotNum, int iDisplayPos)
        {
            BY_GameGlobalParam globalParams = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            if (!globalParams.m_bIsFastMatchRoom)
            {
                return;
            }

            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }

            // The local slot shows its shots on the shared bullet bar and makes that bar visible.
            // Other slots get the converted value written as their gem count.
            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                spr_Bullet.gameObject.SetActive(true);
                SetFastMatchSelfBulletNum(iShotNum);
            }
            else
            {
                int showNum = BulletNumTo(iShotNum);
                contains[iDisplayPos].SetFastMatchShotNum(showNum);
            }
        }

        //加速模式下，自己的弹药数
        private void SetFastMatchSelfBulletNum(int bulletNum)
        {
            // The label shows the converted value from BulletNumTo, not the raw shot count.
            int showNum = BulletNumTo(bulletNum);
            lab_Bullet.text = showNum.ToString();

            // The number of lit segments scales the count against m_iTurnLeftShotNum[0] using
            // integer division. For example, if that entry were 90, then 25 shots give 25*9/90 = 2
            // segments. A result above 9 still lights only the nine segments.
            int average = bulletNum * sprArr_BulletProgress.Length / BY_SpeedMatchProfile.m_iTurnLeftShotNum[0];
            // Any nonzero count shows at least one segment: with the same 90, 5 shots give 0,
            // which is raised to 1.
            if (average < 1 && bulletNum > 0)
            {
                average = 1;
            }

            for (int i = 0; i < sprArr_BulletProgress.Length; i++)
            {
                bool bIsActive = i + 1 <= average;

                sprArr_BulletProgress[i].gameObject.SetActive(bIsActive);
                if (bIsActive)
                {
                    // The sprite depends on the total number lit, not on the segment index, so
                    // every lit segment shares one sprite: more than 6 uses _1, 4 to 6 uses _2,
                    // and 1 to 3 uses _3.
                    if (average > 6)
                    {

                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_1", false);
                    }

                    else if (average > 3)
                    {
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_2", false);
                    }
                    else
                    {
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_3", false);
                    }
                }
            }
        }

        //子弹数转换
        public int BulletNumTo(int bulletNum)
        {
            // Values shots in tiers. Shots above m_iTurnLeftShotNum[1] count at m_iTurnBet[0],
            // shots between entries [2] and [1] at m_iTurnBet[1], and the lowest [2] shots at
            // m_iTurnBet[2]. For example, with thresholds 60 and 30 and bets 3, 2 and 1, 70 shots
            // give 3*10 + 2*30 + 1*30 = 120. The tiers only add up consistently when [1] is at
            // least [2].
            int bulletConvert = 0;
            if (bulletNum >= BY_SpeedMatchProfile.m_iTurnLeftShotNum[1])
            {
                bulletConvert += BY_SpeedMatchProfile.m_iTurnBet[0] * (bulletNum - BY_SpeedMatchProfile.m_iTurnLeftShotNum[1]);
                bulletConvert += BY_SpeedMatchProfile.m_iTurnBet[1] * (BY_SpeedMatchProfile.m_iTurnLeftShotNum[1] - BY_SpeedMatchProfile.m_iTurnLeftShotNum[2]);
                bulletConvert += BY_SpeedMatchProfile.m_iTurnBet[2] * BY_SpeedMatchProfile.m_iTurnLeftShotNum[2];
            }
            else if (bulletNum >= BY_SpeedMatchProfile.m_iTurnLeftShotNum[2])
            {
                bulletConvert += BY_SpeedMatchProfile.m_iTurnBet[1] * (bulletNum - BY_SpeedMatchProfile.m_iTurnLeftShotNum[2]);
                bulletConvert += BY_SpeedMatchProfile.m_iTurnBet[2] * BY_SpeedMatchProfile.m_iTurnLeftShotNum[2];
            }
            else
            {
                bulletConvert += BY_SpeedMatchProfile.m_iTurnBet[2] * bulletNum;

            }
            return bulletConvert;
        }
    }

    /// <summary>
    /// Holds one seat's gold and gem counts, the child labels and sprites found by name under its
    /// widget, and the tweens that animate count changes.
    /// </summary>
    class PlayMainSubContain
    {
        /// <summary>
        /// The shown values; the fast-match setters compute differences against these.
        /// </summary>
        private int m_iGoldNum = 0;
        private int m_iGemNum = 0;
        private bool m_bIsSelf = false;
        private UILabel gold_num_lab;
        private UILabel gem_num_lab;
        private UILabel gold_add_lab;
        private UISprite gold_spr;
        private UISprite gem_spr;
        private UISprite spr_sex;
        private UILabel lab_name;
        private TweenAlpha m_gemLianEffect;
        private TweenScale m_goldNumEffect;
        private TweenScale m_gemNumEffect;
        private TweenColor m_goldNumColorEffect;
        private TweenColor m_gemNumColorEffect;
        private TweenAlpha m_addGoldLableEffect;

        public int m_iPos = -1;
        public int m_iDisplayPos = -1;

        public UISprite widget;

        /// <summary>
        /// The first AddGold always runs, even for 0, and is not added to the player's view total;
        /// Init does not reset this flag.
        /// </summary>
        public bool m_bFirstAddGold = true;

        private bool m_bIsShowAddGoldLab = true;

        /// <summary>
        /// The tween endpoints captured at construction, written back before each play so every
        /// animation runs between the same scales.
        /// </summary>
        private Vector3 m_goldScaleStar = Vector3.zero;
        private Vector3 m_gemScaleStar = Vector3.zero;
        private Vector3 m_goldScaleEnd = Vector3.zero;
        private Vector3 m_gemScaleEnd = Vector3.zero;

        /// <summary>
        /// Original label positions, restored before each animated update so the labels start from
        /// the same spot.
        /// </summary>
        private Vector3 m_goldPos = Vector3.zero;
        private Vector3 m_gemPos = Vector3.zero;


        /// <summary>
        /// Every named child must exist, and both number labels must carry a TweenScale and a
        /// TweenColor, since they are used right away. All tweens are rewound and disabled so
        /// nothing plays until a value changes.
        /// </summary>
        public PlayMainSubContain(UISprite widget)
        {
            this.widget = widget;
            gold_num_lab = PokerUtil.TransforUtil.GetBone("gold_num_lab", widget.transform).GetComponent<UILabel>();
            gem_num_lab = PokerUtil.TransforUtil.GetBone("gem_num_lab", widget.transform).GetComponent<UILabel>();
            gold_add_lab = PokerUtil.TransforUtil.GetBone("gold_add_lab", widget.transform).GetComponent<UILabel>();
            gold_spr = PokerUtil.TransforUtil.GetBone("gold_spr", widget.transform).GetComponent<UISprite>();
            gem_spr = PokerUtil.TransforUtil.GetBone("gem_spr", widget.transform).GetComponent<UISprite>();
            spr_sex = PokerUtil.TransforUtil.GetBone("spr_sex", widget.transform).GetComponent<UISprite>();
            spr_sex.gameObject.SetActive(false);
            lab_name = PokerUtil.TransforUtil.GetBone("lab_name", widget.transform).GetComponent<UILabel>();
            lab_name.gameObject.SetActive(false);
            gold_add_lab.gameObject.SetActive(false);

            m_goldNumEffect = gold_num_lab.gameObject.GetComponent<TweenScale>();
            m_goldNumEffect.ResetToBeginning();
            m_goldNumEffect.enabled = false;
            m_goldNumColorEffect = gold_num_lab.gameObject.GetComponent<TweenColor>();
            m_goldNumColorEffect.ResetToBeginning();
            m_goldNumColorEffect.enabled = false;
            m_goldScaleStar = m_goldNumEffect.from;
            m_goldScaleEnd = m_goldNumEffect.to;
            m_goldPos = gold_num_lab.transform.localPosition;

            m_gemNumEffect = gem_num_lab.gameObject.GetComponent<TweenScale>();
            m_gemNumEffect.ResetToBeginning();
            m_gemNumEffect.enabled = false;
            m_gemNumColorEffect = gem_num_lab.gameObject.GetComponent<TweenColor>();
            m_gemNumColorEffect.ResetToBeginning();
            m_gemNumColorEffect.enabled = false;
            m_gemScaleStar = m_gemNumEffect.from;
            m_gemScaleEnd = m_gemNumEffect.to;
            m_gemPos = gem_num_lab.transform.localPosition;

            m_addGoldLableEffect = gold_add_lab.gameObject.GetComponent<TweenAlpha>();

        }

        public void Init(int iPos, int iDisplay)
        {
            m_iGoldNum = 0;
            m_iGemNum = 0;
            m_iPos = iPos;
            m_iDisplayPos = iDisplay;

            gold_num_lab.text = m_iGoldNum.ToString();
            gem_num_lab.text = m_iGemNum.ToString();
            // Self is decided by comparing the table seat with the player node's m_iTableNumExtra,
            // not by the display slot.
            if (iPos == Teach_PlayerNode.m_instance.m_iTableNumExtra)
            {
                m_bIsSelf = true;
            }
            else
            {
                m_bIsSelf = false;
            }
        }

        public void clear()
        {
            // Resets to seat 0 and slot 0 with zero counts, then hides the widget.
            Init(0, 0);
            widget.gameObject.SetActive(false);
        }

        public void AddGold(int moneyNum)
        {
            // After the first call, zero adds do nothing at all, not even a tween.
            if (!m_bFirstAddGold && moneyNum == 0)
            {
                return;
            }
            Teach_PlayerNode playerNode = Teach_PlayerNode.m_instance;

            // Gold added to the local seat accumulates into m_viewAddMoney on the player node.
            if (!m_bFirstAddGold && m_bIsSelf == true)
            {
                playerNode.m_viewAddMoney += moneyNum;
            }

            ShowAddGoldLab();
            m_goldNumEffect.from = m_goldScaleStar;
            m_goldNumEffect.to = m_goldScaleEnd;
            m_goldNumEffect.ResetToBeginning();
            m_iGoldNum += moneyNum;
            gold_num_lab.transform.localPosition = m_goldPos;
            gold_num_lab.text = m_iGoldNum + string.Empty;
            m_goldNumEffect.PlayForward();
            m_bFirstAddGold = false;
        }

        private void ShowAddGoldLab()
        {
            // Pops at most one amount per call, taking from the shot queue first and then the
            // extra queue. Both queues are on the shared player node, so whichever seat calls this
            // consumes the entry. A zero or an empty queue shows nothing.
            if (!m_bIsShowAddGoldLab)
            {
                return;
            }

            Teach_PlayerNode playerNode = Teach_PlayerNode.m_instance;
            int addMoney = 0;
            if (playerNode.m_queShotAddMoney.Count > 0)
            {
                addMoney = playerNode.m_queShotAddMoney.Dequeue();
            }
            else if (playerNode.m_queExtraAddMoney.Count > 0)
            {
                addMoney = playerNode.m_queExtraAddMoney.Dequeue();
            }

            if (addMoney == 0)
            {
                return;
            }
            // Builds text such as "+150" for an amount of 150.
            gold_add_lab.text = "+";
            gold_add_lab.text += addMoney;
            gold_add_lab.gameObject.SetActive(true);
            m_addGoldLableEffect.ResetToBeginning();
            m_addGoldLableEffect.PlayForward();
        }

        private void HideAddGoldLab()
        {
            gold_add_lab.gameObject.SetActive(false);
        }



        public void AddGem(int gemNum)
        {
            CPrint.printString("BY_PlayMainPanel AddGem() 前=" + m_iGemNum);

            // Going up from zero sets the number without animation; any later add plays the scale
            // tween.
            if (m_iGemNum == 0)
            {
                m_iGemNum += gemNum;
                gem_num_lab.text = m_iGemNum + string.Empty;
            }
            else
            {
                m_gemNumEffect.from = m_gemScaleStar;
                m_gemNumEffect.to = m_gemScaleEnd;
                m_gemNumEffect.ResetToBeginning();
                m_iGemNum += gemNum;
                gem_num_lab.transform.localPosition = m_gemPos;
                gem_num_lab.text = m_iGemNum + string.Empty;
                if (m_gemLianEffect != null)
                {
                    m_gemLianEffect.ResetToBeginning();
                    m_gemLianEffect.PlayForward();
                }
                m_gemNumEffect.PlayForward();
            }

            CPrint.printString("BY_PlayMainPanel AddGem() 后=" + m_iGemNum);
        }

        public void ReductionGold(int moneyNum)
        {
            // There is no floor, so the count can go negative. Amounts taken from the local seat
            // add to m_viewReduceMoney.
            m_iGoldNum -= moneyNum;
            gold_num_lab.text = m_iGoldNum + string.Empty;

            Teach_PlayerNode playerNode = Teach_PlayerNode.m_instance;
            if (playerNode.m_iTableNumExtra == m_iPos)
            {
                playerNode.m_viewReduceMoney += moneyNum;
            }
        }

        public void ClearGold()
        {
            if (m_iGoldNum == 0)
            {
                return;
            }
            m_iGoldNum = 0;
            gold_num_lab.text = m_iGoldNum + string.Empty;
        }

        public void ResetGold(int iMoney)
        {
            m_iGoldNum = iMoney;
            gold_num_lab.text = m_iGoldNum + string.Empty;
        }

        public void ReductionGem(int gemNum)
        {
            m_iGemNum -= gemNum;
            gem_num_lab.text = m_iGemNum + string.Empty;
        }

        /// <summary>
        /// Plays the scale tween together with the colour tween as a warning flash on the gold
        /// number.
        /// </summary>
        public void RemindNoGold()
        {
            m_goldNumEffect.from = m_goldScaleStar;
            m_goldNumEffect.to = m_goldScaleEnd;
            m_goldNumEffect.ResetToBeginning();
            m_goldNumEffect.PlayForward();

            m_goldNumColorEffect.ResetToBeginning();
            m_goldNumColorEffect.PlayForward();
        }

        public void RemindNoGem()
        {
            m_gemNumEffect.from = m_gemScaleStar;
            m_gemNumEffect.to = m_gemScaleEnd;
            m_gemNumEffect.ResetToBeginning();
            m_gemNumEffect.PlayForward();

            m_gemNumColorEffect.ResetToBeginning();
            m_gemNumColorEffect.PlayForward();
        }

        public void AdjustRotation()
        {
            // Flips each gold and gem element 180 degrees about the x axis.
            gold_spr.transform.localRotation = Quaternion.Euler(180, 0, 0);
            gold_num_lab.transform.localRotation = Quaternion.Euler(180, 0, 0);
            gem_spr.transform.localRotation = Quaternion.Euler(180, 0, 0);
            gem_num_lab.transform.localRotation = Quaternion.Euler(180, 0, 0);
            gold_add_lab.transform.localRotation = Quaternion.Euler(180, 0, 0);
        }

        public void UnShowAddGoldLab()
        {
            this.m_bIsShowAddGoldLab = false;
        }

        //加速比赛场
        public void FastMatchAdjust(bool bIsSelf)
        {

            GameTools.SetPicUISprite(gold_spr, "by_kks_icon_score", false);

            if (bIsSelf)
            {
                GameTools.SetPicUISprite(gem_spr, "by_lobby_icon_diamond", false);
            }
            else
            {
                GameTools.SetPicUISprite(gem_spr, "by_kks_yxb", false);
            }
        }

        /// <summary>
        /// Unlike AddGem, this always animates, even when starting from zero.
        /// </summary>
        public void AddSelfGem(int iAddNum)
        {

            m_gemNumEffect.from = m_gemScaleStar;
            m_gemNumEffect.to = m_gemScaleEnd;
            m_gemNumEffect.ResetToBeginning();
            m_iGemNum += iAddNum;
            gem_num_lab.transform.localPosition = m_gemPos;
            gem_num_lab.text = m_iGemNum + string.Empty;
            m_gemLianEffect.ResetToBeginning();
            m_gemLianEffect.PlayForward();
            m_gemNumEffect.PlayForward();
        }

        public void ReduceSelfGem(int iReduceNum)
        {

            m_iGemNum -= iReduceNum;
            gem_num_lab.text = m_iGemNum + string.Empty;
        }

        public void SetFastMatchPoint(int iPoint)
        {
            // Turns an absolute total into a change. With 100 shown, a target of 130 calls
            // AddGold(30) and a target of 80 calls ReductionGold(20). An equal total calls
            // ReductionGold(0), which only rewrites the text.
            int iRestNum = iPoint - m_iGoldNum;
            if (iRestNum > 0)
            {
                AddGold(iRestNum);
            }
            else
            {
                ReductionGold(-iRestNum);
            }
        }

        public void SetFastMatchShotNum(int iShotNum)
        {
            // The same difference logic as the points setter, applied to the gem count.
            int iRestNum = iShotNum - m_iGemNum;
            if (iRestNum > 0)
            {
                AddGem(iRestNum);
            }
            else
            {
                ReductionGem(-iRestNum);
            }
        }

    }
}
