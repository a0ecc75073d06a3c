/*
 * Top bar panel over the miner map whose only control is a back button. It keeps itself in the
 * static self field from Awake until DestroyUI and passes back clicks on to UI_MinerMap.LeaveMap.
 */
namespace Happy_BuYu.Miner
{
    using Happy_BuYu.UITool;
    using UnityEngine;

    public class UI_MinerMapTop : BY_BasePanel
    {
        #region 变量
        /// <summary>
        /// 单例.
        /// </summary>
        public static UI_MinerMapTop self = null;

        /// <summary>
        /// 名字标签.
        /// </summary>
        private const string TAG = "UI_MinerMapTop ";

        /// <summary>
        /// 返回按钮.
        /// </summary>
        public UIButton btn_Back;
        #endregion
        
        /// <summary>
        /// 显示.
        /// </summary>
        /// <param name="objEx">扩展.</param>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
        }
        
        /// <summary>
        /// 创建.
        /// </summary>
        public override void Awake()
        {
            self = this;

            base.Awake();
            GameTools.SetRightCloseBtnPos(this.transform, this.btn_Back);
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        protected override void OnClick(GameObject go)
        {
            // Clicks are dropped while the map is playing its star or role head animation, so
            // leaving cannot cut those animations short.
            if (UI_MinerMap.self.isPlayStarAni || UI_MinerMap.self.isPlayRoleHeadAni)
            {
                return;
            }

            if (go == this.btn_Back.gameObject)
            {
                // LeaveMap is called only when the map instance exists and its GameObject is
                // active.
                if (UI_MinerMap.self != null && UI_MinerMap.self.gameObject.activeSelf)
                {
                    UI_MinerMap.self.LeaveMap();
                }
            }
        }
    }
}
