/*
 * Lobby pop-up that shows the player's VIP compensation gold. When UIManager shows it, ShowUI
 * derives the VIP level from the lobby player's total recharge, looks up that level's gold in
 * VIPSupplementGoldData and fills the content label from the text library. Closing it destroys the
 * panel and then calls LoginGameOpenUI.OpenSortUI. The static self reference is set in Awake and
 * cleared in DestroyUI.
 */
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Sdk;
using UnityEngine;
using Utilities;
using Happy_BuYu.Data;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// VIP补偿奖励主界面类
    /// </summary>
    public class UI_VIPSupplementGoldTips : Happy_BuYu.UITool.BY_BasePanel
    {
        private const string TAG = "UI_VIPSupplementGold ";
        public static UI_VIPSupplementGoldTips self;
        //关闭
        public UIButton btn_Close;
        //标题
        public UISprite spr_Title;
        //背景
        public UITexture bg_Black;

        public UILabel lb_Content;
        public UISprite spr_title_libpic;

        //当前大厅的个人信息
        private BY_LbPlayerNode lobbyPlayerNode;

        public override void Awake()
        {
            gameObject.SetActive(false);
            self = this;
            base.Awake();
        }

        public override void Start()
        {
            base.Start();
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

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            
            lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            // Total recharge is divided by 100 with integer division before the level lookup, so
            // 12345 becomes 123. A level with no table row gives 0 gold.
            int vipLevel = BY_VipProfiles.GetVipLevel(lobbyPlayerNode.m_iTotalInfullNum / 100);
            int goldNum = VIPSupplementGoldData.GetRankAwardDataByRank(vipLevel);

            lb_Content.text = TextLib.GetText("alert_726",vipLevel,goldNum);
            
        }

        protected override void OnClick(GameObject go)
        {
            // A click on the close button or the black backdrop destroys the panel rather than
            // hiding it, so the next open instantiates it again.
            if(go == btn_Close.gameObject || go == bg_Black.gameObject)
            {
                UIManager.DestroyUI(UI_Id.UIId_VIPSupplementGoldTips);
                LoginGameOpenUI.OpenSortUI();
            }
        }


        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }
            GameTools.SetPicUISprite(spr_title_libpic, "by_tk_title", true);//VIP补偿奖励
        }

    }
}
