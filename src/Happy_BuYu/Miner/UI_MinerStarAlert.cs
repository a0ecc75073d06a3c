/*
 * Popup showing how many stars the current level needs to open beside the player's accumulated
 * stars. ShowUI fills the labels and shifts each star icon right to follow its number. Both the
 * close and the confirm button hide it, and hiding shows the map's finger hint again.
 */
namespace Happy_BuYu.Miner
{
    using Happy_BuYu.UITool;
    using UnityEngine;

    /// <summary>
    /// 冒险提示界面.
    /// </summary>
    public class UI_MinerStarAlert : BY_BasePanel
    {
        #region 变量
        /// <summary>
        /// 单例.
        /// </summary>
        public static UI_MinerStarAlert self = null;

        /// <summary>
        /// 名字标签.
        /// </summary>
        private const string TAG = "UI_MinerStarAlert ";

        /// <summary>
        /// 关闭按钮.
        /// </summary>
        public UIButton btn_Close;

        /// <summary>
        /// 确定按钮.
        /// </summary>
        public UIButton btn_Confirm;

        /// <summary>
        /// 条件文本.
        /// </summary>
        public UILabel lb_CondText;

        /// <summary>
        /// 当前文本.
        /// </summary>
        public UILabel lb_CurText;

        /// <summary>
        /// 条件星星.
        /// </summary>
        public UILabel lb_CondStar;

        /// <summary>
        /// 当前星星.
        /// </summary>
        public UILabel lb_CurStar;

        /// <summary>
        /// 条件星星.
        /// </summary>
        public UISprite spr_CondStar;

        /// <summary>
        /// 当前星星.
        /// </summary>
        public UISprite spr_CurStar;
        #endregion

        /// <summary>
        /// 显示.
        /// </summary>
        /// <param name="objEx">扩展.</param>
        public override void ShowUI(object objEx)
        {
            this.lb_CondText.text = TextLib.GetText("alert_587");
            this.lb_CurText.text = TextLib.GetText("alert_588");
            this.lb_CondStar.text = UI_MinerModeSelect.self.levelManage.curLevel.openCond.ToString();
            this.lb_CurStar.text = BY_GoldenMinerData.m_MinerAccumulateStar.ToString();

            // Each icon moves 17 units right per extra digit; for example, an open condition of
            // 120 places it at 170 + 2 * 17 = 204.
            Vector3 pos = this.spr_CondStar.transform.localPosition;
            pos.x = 170 + (UI_MinerModeSelect.self.levelManage.curLevel.openCond.ToString().Length - 1) * 17;
            this.spr_CondStar.transform.localPosition = pos;

            pos = this.spr_CurStar.transform.localPosition;
            // The current-star icon starts from 85, so 9 stars leaves it at 85 and 15 stars moves
            // it to 102.
            pos.x = 85 + (BY_GoldenMinerData.m_MinerAccumulateStar.ToString().Length - 1) * 17;
            this.spr_CurStar.transform.localPosition = pos;

            base.ShowUI(objEx);
        }
        
        /// <summary>
        /// 创建.
        /// </summary>
        public override void Awake()
        {
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            // After the base hide, the map's finger hint is shown again if the map exists.
            if (UI_MinerMap.self != null)
            {
                UI_MinerMap.self.ShowFinger();
            }
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == this.btn_Close.gameObject || go == this.btn_Confirm.gameObject)
            {
                this.HideUI();
            }
        }
    }
}
