/*
 * A score widget for one table seat, with gold and gem counters, an animated "+N" pop-up, and name
 * and sex display. The constructor looks up child labels, sprites and tweens by name and saves the
 * tween scales and label positions so every later pop can restore them. Init binds the widget to a
 * seat, zeroes both counters and picks the colored or gray pop-up label depending on whether the
 * seat is the local player's. Add, Reduction and Reset methods change m_iGoldNum and m_iGemNum and
 * redraw their labels from them. The fast-match, daily and grand-prix setters turn an absolute
 * value into an add or a reduction, and queue positive point gains for the pop-up.
 */
using UnityEngine;
using PokerUtil;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Common;

namespace Happy_BuYu.Game
{
    class PlayMainSubContain
    {
        public UISprite widget;
        /// <summary>
        /// Seat index into m_ArrSPlayers, compared with the local player's m_iTableNumExtra; -1
        /// until Init runs.
        /// </summary>
        public int m_iPos = -1;
        /// <summary>
        /// Compared with the local player's m_iDisplayPos in AddGold and AddGem to decide whether
        /// to resync from the player node.
        /// </summary>
        public int m_iDisplayPos = -1;
        /// <summary>
        /// Displayed counters; the labels are always re-rendered from these values, never parsed
        /// back.
        /// </summary>
        private int m_iGoldNum;
        private int m_iGemNum;
        private bool m_bIsSelf;

        private UILabel gold_num_lab;
        private UILabel gem_num_lab;
        /// <summary>
        /// Points at whichever of the two pop-up labels is active for this seat, as chosen by Init.
        /// </summary>
        private UILabel gold_add_lab;
        private UILabel gold_add_lab_noGray;
        private UILabel gold_add_lab_gray;
 
        private UISprite gold_spr;
        private UISprite gem_spr;

        private TweenScale m_goldNumEffect;
        /// <summary>
        /// Tween endpoints captured at construction and reassigned before each replay of the pop.
        /// </summary>
        private Vector3 m_goldScaleStar = Vector3.zero;
        private Vector3 m_goldScaleEnd = Vector3.zero;

        private TweenScale m_gemNumEffect;
        private Vector3 m_gemScaleStar = Vector3.zero;
        private Vector3 m_gemScaleEnd = Vector3.zero;

        private TweenColor m_goldNumColorEffect;
        private TweenColor m_gemNumColorEffect;

        private TweenAlpha m_addGoldLableEffect;

        /// <summary>
        /// The first AddGold always applies and animates, even for zero, and is not counted in
        /// m_viewAddMoney.
        /// </summary>
        public bool m_bFirstAddGold = true;
        /// <summary>
        /// Cleared by UnShowAddGoldLab; after that, AddGold no longer takes values off the seat's
        /// queues.
        /// </summary>
        private bool m_bIsShowAddGoldLab = true;
        private Vector3 m_goldPos = Vector3.zero;
        private Vector3 m_gemPos = Vector3.zero;
        private UISprite spr_sex = null;
        private UILabel lab_name = null;

        /// <summary>
        /// The number labels must carry TweenScale and TweenColor components. Each tween is reset
        /// and disabled so nothing plays until a value changes.
        /// </summary>
        public PlayMainSubContain(UISprite widget)
        {
            this.widget = widget;
            gold_num_lab = PokerUtil.TransforUtil.GetBone("gold_num_lab", this.widget.transform).GetComponent<UILabel>();
            gem_num_lab = PokerUtil.TransforUtil.GetBone("gem_num_lab", this.widget.transform).GetComponent<UILabel>();
            gold_add_lab_noGray = PokerUtil.TransforUtil.GetBone("gold_add_lab", this.widget.transform).GetComponent<UILabel>();
            gold_add_lab_gray = PokerUtil.TransforUtil.GetBone("gold_add_lab_gray", this.widget.transform).GetComponent<UILabel>();
            gold_spr = PokerUtil.TransforUtil.GetBone("gold_spr", this.widget.transform).GetComponent<UISprite>();
            gem_spr = PokerUtil.TransforUtil.GetBone("gem_spr", this.widget.transform).GetComponent<UISprite>();

            spr_sex = PokerUtil.TransforUtil.GetBone("spr_sex", this.widget.transform).GetComponent<UISprite>();
            lab_name = PokerUtil.TransforUtil.GetBone("lab_name", this.widget.transform).GetComponent<UILabel>();

            gold_add_lab_noGray.gameObject.SetActive(false);
            gold_add_lab_gray.gameObject.SetActive(false);
            gold_add_lab = gold_add_lab_noGray;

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

            // The alpha tween starts on the plain pop-up label; Init re-reads it from whichever
            // pop-up label it picks for the seat.
            m_addGoldLableEffect = gold_add_lab.gameObject.GetComponent<TweenAlpha>();
        }

        /// <summary>
        /// m_bIsSelf is true when iPos equals the local table number. Fast-match, daily and
        /// grand-prix rooms hide the sex icon and name. In other rooms the seat's player is read
        /// from m_ArrSPlayers: sexType_atFishGame 0 picks the male icon, and the masked second
        /// nickname is used when it is non-empty.
        /// </summary>
        public void Init(int iPos, int iDisplay)
        {
            m_iGoldNum = 0;
            m_iGemNum = 0;
            m_iPos = iPos;
            m_iDisplayPos = iDisplay;
            gold_num_lab.text = m_iGoldNum.ToString();
            gem_num_lab.text = m_iGemNum.ToString();
            m_bIsSelf = (iPos == (GDUtil.myPlay as BY_GamePlayerNode).m_iTableNumExtra);

            gold_add_lab_gray.text = string.Empty;
            gold_add_lab_noGray.text = string.Empty;
            if (m_bIsSelf)
            {
                gold_add_lab_noGray.gameObject.SetActive(true);
                gold_add_lab_gray.gameObject.SetActive(false);
                gold_add_lab = gold_add_lab_noGray;
            }
            else
            {
                gold_add_lab_noGray.gameObject.SetActive(false);
                gold_add_lab_gray.gameObject.SetActive(true);
                gold_add_lab = gold_add_lab_gray;
            }
            m_addGoldLableEffect = gold_add_lab.gameObject.GetComponent<TweenAlpha>();

            BY_GameGlobalParam roomParam = GDUtil.globalParams as BY_GameGlobalParam;
            if (roomParam.m_bIsFastMatchRoom || roomParam.m_bIsDailyRoom || roomParam.m_bIsGrandPrixRoom)
            {
                spr_sex.gameObject.SetActive(false);//快速选场模式下隐藏
                lab_name.gameObject.SetActive(false);//快速选场模式下隐藏
            }
            else
            {
                spr_sex.gameObject.SetActive(true);//普通模式显示
                lab_name.gameObject.SetActive(true);//普通模式显示

                BY_GamePlayerNode gamePlayerNode = GDUtil.tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;

                spr_sex = PokerUtil.TransforUtil.GetBone("spr_sex", this.widget.transform).GetComponent<UISprite>();
                GameTools.SetPicUISprite(spr_sex, gamePlayerNode.sexType_atFishGame == 0 ? "by_lobby_rank_male" : "by_lobby_rank_female", false);

                if (gamePlayerNode.m_strNickName2.Length > 0)
                {
                    lab_name.text = MaskWordNew.MaskWork(gamePlayerNode.m_strNickName2);
                }
                else
                {
                    lab_name.text = MaskWordNew.MaskWork(gamePlayerNode.m_strNickName);
                }

                GameTools.SetLabText_LimitW(lab_name, 164.0f, 148.0f);
            }
        }

        /// <summary>
        /// Init(0, 0) also recomputes m_bIsSelf and the name display for seat 0 before the widget
        /// is hidden.
        /// </summary>
        public void clear()
        {
            Init(0, 0);
            this.widget.gameObject.SetActive(false);
        }

        /// <summary>
        /// In normal rooms, or in grand prix for the local seat, a widget on the local display
        /// position replaces moneyNum with m_iCurGlodNum minus m_iGoldNum. For example, label 1000,
        /// total 1250 and a passed 300 adds 250. An exception is only logged and the passed value
        /// is kept. ShowAddGoldLab runs before the zero check, so a queued pop-up still shows when
        /// the change is 0.
        /// </summary>
        public void AddGold(int moneyNum)
        {
            BY_GameGlobalParam roomParam = GDUtil.globalParams as BY_GameGlobalParam;
            if ((!roomParam.m_bIsFastMatchRoom && !roomParam.m_bIsDailyRoom && !roomParam.m_bIsGrandPrixRoom) || (roomParam.m_bIsGrandPrixRoom && m_bIsSelf))
            {
                try
                {
                    int addNum = 0;
                    BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
                    if (m_iDisplayPos == myPlayerNode.m_iDisplayPos)
                    {
                        addNum = (int)myPlayerNode.m_iCurGlodNum - m_iGoldNum;
                        moneyNum = addNum;
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("BY_PlayMainPanel---AddGold-e=" + e.StackTrace);
                }
            }
            ShowAddGoldLab();

            if (!m_bFirstAddGold && moneyNum == 0)
            {
                return;
            }

            BY_GamePlayerNode node_data = GDUtil.myPlay as BY_GamePlayerNode;
            if (!m_bFirstAddGold && m_bIsSelf)
            {
                // Only local-seat gains after the first call build up in m_viewAddMoney.
                node_data.m_viewAddMoney += moneyNum;
            }

            m_goldNumEffect.from = m_goldScaleStar;
            m_goldNumEffect.to = m_goldScaleEnd;
            m_goldNumEffect.ResetToBeginning();

            m_iGoldNum += moneyNum;
            gold_num_lab.transform.localPosition = m_goldPos;
            gold_num_lab.text = m_iGoldNum + string.Empty;
            m_goldNumEffect.PlayForward();
            m_bFirstAddGold = false;
        }

        /// <summary>
        /// The shot queue takes priority over the extra queue, and each call takes one value. For
        /// example, with shot queue [30] and extra queue [5] the label shows "+30" and the 5 waits
        /// for the next call. Empty queues or a zero value show nothing.
        /// </summary>
        private void ShowAddGoldLab()
        {
            if (!m_bIsShowAddGoldLab)
            {
                return;
            }
            BY_GamePlayerNode node_data = GDUtil.tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
            int addNum = 0;
            if (node_data.m_queShotAddMoney.Count > 0)
            {
                addNum = node_data.m_queShotAddMoney.Dequeue();
            }
            else if (node_data.m_queExtraAddMoney.Count > 0)
            {
                addNum = node_data.m_queExtraAddMoney.Dequeue();
            }

            if ( addNum == 0)
            {
                return;
            }
            gold_add_lab.text = "+";
            gold_add_lab.text += addNum.ToString();
            gold_add_lab.gameObject.SetActive(true);
            m_addGoldLableEffect.ResetToBeginning();
            m_addGoldLableEffect.PlayForward();
        }

        private void HideAddGoldLab()
        {
            gold_add_lab.gameObject.SetActive(false);
        }

        /// <summary>
        /// Resyncs from _m_iIntegral under the same room and position rules as AddGold. While the
        /// counter is 0 the value is set without the scale pop, including after reductions to zero.
        /// </summary>
        public void AddGem(int gemNum)
        {
            BY_GameGlobalParam roomParam = GDUtil.globalParams as BY_GameGlobalParam;
            if ((!roomParam.m_bIsFastMatchRoom && !roomParam.m_bIsDailyRoom && !roomParam.m_bIsGrandPrixRoom) || (roomParam.m_bIsGrandPrixRoom && m_bIsSelf))
            {
                try
                {
                    int addNum = 0;
                    BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
                    if (m_iDisplayPos == myPlayerNode.m_iDisplayPos)
                    {
                        addNum = (int)myPlayerNode._m_iIntegral - m_iGemNum;
                        gemNum = addNum;
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("BY_PlayMainPanel---AddGem-e=" + e.StackTrace);
                }
            }

            CPrint.printString("BY_PlayMainPanel AddGem() 前=" + m_iGemNum);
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
                m_gemNumEffect.PlayForward();
            }
            CPrint.printString("BY_PlayMainPanel AddGem() 后=" + m_iGemNum);
        }

        /// <summary>
        /// There is no lower bound, so the counter can go negative. The local-seat test is
        /// evaluated live here rather than taken from m_bIsSelf, and it adds to m_viewReduceMoney.
        /// </summary>
        public void ReductionGold(int moneyNum)
        {
            m_iGoldNum -= moneyNum;
            gold_num_lab.text = m_iGoldNum + string.Empty;

            BY_GamePlayerNode node_data = GDUtil.myPlay as BY_GamePlayerNode;
            if (node_data.m_iTableNumExtra == m_iPos)
            {
                node_data.m_viewReduceMoney += moneyNum;
            }
        }

        /// <summary>
        /// Skips the label write when the counter is already zero.
        /// </summary>
        public void ClearGold()
        {
            if (m_iGoldNum == 0)
            {
                return;
            }

            m_iGoldNum = 0;
            gold_num_lab.text = m_iGoldNum + string.Empty;
        }
        /// <summary>
        /// Sets the value without animation and without touching the view totals.
        /// </summary>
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
        /// Replays the scale and color tweens to flag the counter without changing its value.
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

        /// <summary>
        /// Flips the labels and icons 180 degrees around X, including whichever pop-up label is
        /// selected at call time.
        /// </summary>
        public void AdjustRotation()
        {
            gold_spr.transform.localRotation = Quaternion.Euler(180.0f, 0.0f, 0.0f);
            gold_num_lab.transform.localRotation = Quaternion.Euler(180.0f, 0.0f, 0.0f);

            gem_spr.transform.localRotation = Quaternion.Euler(180.0f, 0.0f, 0.0f);
            gem_num_lab.transform.localRotation = Quaternion.Euler(180.0f, 0.0f, 0.0f);

            gold_add_lab.transform.localRotation = Quaternion.Euler(180.0f, 0.0f, 0.0f);
        }

        public void UnShowAddGoldLab()
        {
            m_bIsShowAddGoldLab = false;
        }

        /// <summary>
        /// Uses the diamond gem icon for the local seat and the other icon for everyone else;
        /// DailyAdjust and GrandPrixAdjust set the same sprites.
        /// </summary>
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
        /// Unlike AddGem, always plays the pop and never resyncs from the player node.
        /// </summary>
        public void AddSelfGem(int iAddNum)
        {
            m_gemNumEffect.from = m_gemScaleStar;
            m_gemNumEffect.to = m_gemScaleEnd;
            m_gemNumEffect.ResetToBeginning();

            m_iGemNum += iAddNum;
            gem_num_lab.transform.localPosition = m_gemPos;
            gem_num_lab.text = m_iGemNum + string.Empty;
            m_gemNumEffect.PlayForward();
        }

        public void ReduceSelfGem(int iReduceNum)
        {
            m_iGemNum -= iReduceNum;
            gem_num_lab.text = m_iGemNum + string.Empty;
        }

        /// <summary>
        /// Works on the difference from the shown value. With label 200 and iPoint 260, 60 is
        /// queued on the m_iLastPos seat's shot queue and AddGold(60) runs. An equal value calls
        /// ReductionGold(0), which only redraws the label.
        /// </summary>
        public void SetFastMatchPoint(int iPoint)
        {
            int addNum = iPoint - m_iGoldNum;
            if (addNum > 0)
            {
                try
                {
                    BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                    if (tableItem.m_iLastPos >= 0)
                    {
                        BY_GamePlayerNode node_data = tableItem.m_ArrSPlayers[tableItem.m_iLastPos] as BY_GamePlayerNode;
                        node_data.m_queShotAddMoney.Enqueue(addNum);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("BY_PlayMainPanel---SetFastMatchPoint---E:" + e);
                }

                AddGold(addNum);
            }
            else
            {
                ReductionGold(-addNum);
            }
        }

        /// <summary>
        /// With label 10 and iShotNum 7 this calls ReductionGem(3); gains go through AddGem and are
        /// not queued.
        /// </summary>
        public void SetFastMatchShotNum(int iShotNum)
        {
            int addNum = iShotNum - m_iGemNum;
            if (addNum > 0)
            {
                AddGem(addNum);
            }
            else
            {
                ReductionGem(-addNum);
            }
        }

        /// <summary>
        /// Same steps as SetFastMatchPoint: positive differences are queued on the last shooter's
        /// seat before AddGold.
        /// </summary>
        public void SetDailyIntegral(int iPoint)
        {
            int addNum = iPoint - m_iGoldNum;
            if (addNum > 0)
            {
                try
                {
                    BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                    if (tableItem.m_iLastPos >= 0)
                    {
                        BY_GamePlayerNode node_data = tableItem.m_ArrSPlayers[tableItem.m_iLastPos] as BY_GamePlayerNode;
                        node_data.m_queShotAddMoney.Enqueue(addNum);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("BY_PlayMainPanel---SetFastMatchPoint---E:" + e);
                }

                AddGold(addNum);
            }
            else
            {
                ReductionGold(-addNum);
            }
        }

        /// <summary>
        /// Same add-or-reduce split as SetFastMatchShotNum.
        /// </summary>
        public void SetDailyShotNum(int iShotNum)
        {
            int addNum = iShotNum - m_iGemNum;
            if (addNum > 0)
            {
                AddGem(addNum);
            }
            else
            {
                ReductionGem(-addNum);
            }
        }

        public void DailyAdjust(bool bIsSelf)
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
        /// Ignores the local seat, whose points AddGold resyncs from the player node in grand-prix
        /// rooms.
        /// </summary>
        public void SetGrandPrixIntegral(int iPoint)
        {
            if (m_bIsSelf)
            {
                return;
            }
            int addNum = iPoint - m_iGoldNum;
            if (addNum > 0)
            {
                try
                {
                    BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
                    if (tableItem.m_iLastPos >= 0)
                    {
                        BY_GamePlayerNode node_data = tableItem.m_ArrSPlayers[tableItem.m_iLastPos] as BY_GamePlayerNode;
                        node_data.m_queShotAddMoney.Enqueue(addNum);
                    }
                }
                catch (System.Exception e)
                {
                    Debug.LogError("BY_PlayMainPanel---SetFastMatchPoint---E:" + e);
                }

                AddGold(addNum);
            }
            else
            {
                ReductionGold(-addNum);
            }
        }

        /// <summary>
        /// Same add-or-reduce split as the other shot setters.
        /// </summary>
        public void SetGrandPrixShotNum(int iShotNum)
        {
            int addNum = iShotNum - m_iGemNum;
            if (addNum > 0)
            {
                AddGem(addNum);
            }
            else
            {
                ReductionGem(-addNum);
            }
        }

        public void GrandPrixAdjust(bool bIsSelf)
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
    }
}
