/*
 * Lobby top-bar panel that shows the local player's id and gun bet value; a tap on its box sprite
 * calls UI_Lb_Top's OpenOrCloseLb_Top2UI.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    public class UI_Lb_Top2 : BY_BasePanel
    {
        private const string TAG = "UI_Lb_Top2 ";
        public static UI_Lb_Top2 self;
        public UILabel lab_User;
        public UILabel lab_Pao;
        public UISprite spr_Box;
        public  UILabel lab_pao_libtext;
        public  UILabel lab_user_libtext;

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        protected override void OnClick(GameObject go)
        {
            if (CPrint.isPrint)
                Debug.Log(TAG + "OnClick() go = " + go.name);

            // Clicks are ignored unless the island panel allows them and
            // UIManager.isAllowClickOpenUI is false.
            if ( !BY_LbIslandPanel.isAllowOnClick() || UIManager.isAllowClickOpenUI)
                return;

            if (go == this.spr_Box.gameObject)
            {
                UI_Lb_Top.self.OpenOrCloseLb_Top2UI();
            }
        }
            

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            // Cleared after the base teardown so the static handle does not outlive the panel.
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            // Expects the current player to be a BY_LbPlayerNode, because the as-cast yields null
            // for any other type and the member reads below need a non-null value.
            BY_LbPlayerNode myPlayer = GDUtil.myPlay as BY_LbPlayerNode;
            lab_User.text = BY_GlobalData.GetIdAndServerPlatformNoStr(myPlayer.m_iUserID.ToString());

            lab_Pao.text = myPlayer.m_iGunBetValue.ToString();

            LabReadMoreFormLib();
        }

        void LabReadMoreFormLib()
        {
            // Caption labels keep their prefab text unless the base panel is set to read text from
            // the library.
            if (!BY_BasePanel.isReadFromLib)
            {
                return;
            }

            lab_pao_libtext.text = TextLib.GetText("alert_156");
            lab_user_libtext.text = TextLib.GetText("alert_155");
        }

    }//end Class
}//end namespace
