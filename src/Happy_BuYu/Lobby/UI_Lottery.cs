using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Prize draw panel of the fish scene's award pool: shows the award fish killed against the
    /// number a draw needs and the prizes of the level the pool's gold reaches; the draw button asks
    /// the room for a draw at that level, whose cards come in UI_ChooseLotteryPanel ("139").
    /// </summary>
    public class UI_Lottery : BY_BasePanel
    {
        private const string TAG = "UI_Lottery ";

        public static UI_Lottery self;

        public UIButton btn_close;
        public UIButton btn_lottery;
        public UIButton btn_awardFish;
        public UILabel lab_fishNum;
        public UILabel lab_gold;
        public UILabel lab_award;

        /// <summary>
        /// Where the panel was opened from; the award fish panel gives it back when it reopens this
        /// one.
        /// </summary>
        public UI_ChooseLotteryPanel.FromType fromType = UI_ChooseLotteryPanel.FromType.FromType_FishingGround;

        private int m_iLotteryLev;

        public override void Awake()
        {
            self = this;
            isUserFieldValueNew = true;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            fromType = objEx is UI_ChooseLotteryPanel.FromType ? (UI_ChooseLotteryPanel.FromType)objEx : UI_ChooseLotteryPanel.FromType.FromType_FishingGround;
            gameObject.SetActive(true);
            Refresh();
        }

        /// <summary>
        /// Refreshes the open panel when an award fish is caught.
        /// </summary>
        public static void OnCatchAwardFish()
        {
            if (self != null && self.gameObject.activeSelf)
            {
                self.Refresh();
            }
        }

        private void Refresh()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            int curFish = player != null ? player.m_iCurAwardFishNum : 0;
            int needFish = player != null ? player.m_iNeedAwardFishNum : 0;
            int gold = player != null ? player.m_iCurAwardPoolGoldNum : 0;
            m_iLotteryLev = System.Math.Max(0, BY_LotteryProfiles.GetCurLotteryLev(gold));
            lab_fishNum.text = curFish + "/" + needFish;
            lab_gold.text = gold.ToString();
            LotteryAttribute attri = BY_LotteryProfiles.GetLotteryAttri(m_iLotteryLev);
            lab_award.text = attri != null ? string.Join(" ", attri.m_listPropsName) : string.Empty;
            // The tutorial's draw is always ready.
            btn_lottery.gameObject.SetActive(fromType == UI_ChooseLotteryPanel.FromType.FromType_NewPlayerTeach || curFish >= needFish);
        }

        protected override void OnClick(GameObject go)
        {
            if (go == btn_close.gameObject)
            {
                HideUI();
            }
            else if (go == btn_lottery.gameObject)
            {
                HandleGoToChooseLottery();
            }
            else if (go == btn_awardFish.gameObject)
            {
                HideUI();
                UIManager.OpenUI(UI_Id.UIId_Lb_AwardFishPanel, null, 0f, 0f);
            }
        }

        /// <summary>
        /// Starts the draw: the room is asked for one at the current level, while the tutorial
        /// deals the level's prizes itself.
        /// </summary>
        public void HandleGoToChooseLottery()
        {
            HideUI();
            if (fromType != UI_ChooseLotteryPanel.FromType.FromType_NewPlayerTeach)
            {
                (GDUtil.myPlay as BY_GamePlayerNode).LotteryReq(m_iLotteryLev);
                return;
            }
            LotteryAttribute attri = BY_LotteryProfiles.GetLotteryAttri(m_iLotteryLev);
            ushort[] ids = new ushort[attri.m_listPropsID.Count];
            uint[] nums = new uint[attri.m_listPropsNum.Count];
            for (int i = 0; i < ids.Length; i++)
            {
                ids[i] = (ushort)attri.m_listPropsID[i];
                nums[i] = (uint)attri.m_listPropsNum[i];
            }
            UIManager.OpenUI(UI_Id.UIId_Lb_ChooseLotteryPanel, new object[] { ids, nums, (int)fromType }, 0f, 0f);
        }
    }
}
