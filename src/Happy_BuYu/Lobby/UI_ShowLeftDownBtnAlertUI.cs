/*
 * Shows a guide alert with two alternative layouts, chosen by an int passed to ShowUI: 1 shows
 * tm_1 and any other int shows tm_2. The OK button destroys the panel, sets the lobby open type to
 * 52 and leaves the game for the lobby. The close button passes 1 and "DestroyUI" to the base
 * PlayUIOpenVClose.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 新手引导需要的界面
    /// </summary>
    public class UI_ShowLeftDownBtnAlertUI : BY_BasePanel
    {
        #region 变量
        public static UI_ShowLeftDownBtnAlertUI self;

        public UIButton btn_secondUI_ok;//第二代UI
        public UIButton btn_close;
        public UISprite spr_ok_libpic;
        public UISprite spr_alert_1;
        public UISprite spr_info1;
        public UISprite spr_alert_2;
        public UISprite spr_info2;
        public UISprite spr_bottom;
        public Transform tm_1;
        public Transform tm_2;
        /// <summary>
        /// 类型
        /// </summary>
        public int  type ;
        #endregion
        #region 基础函数
        public override void Awake()
        {
            isUserFieldValueNew = true;
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();

            base.gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();

            // Reports this panel's Num to FishSceneOpenSpecialUI when it is destroyed.
            FishSceneOpenSpecialUI.CloseUI(this.Num);

            self = null;
        }

        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);
            LabReadMoreFormLib();

            // A null argument skips layout selection and leaves type at its previous value.
            if(objEx != null){
                try{
                // Unboxing requires a boxed int. Any other type throws; the error is logged and
                // both layouts keep their previous visibility.
                type = (int)objEx;
                if(type == 1){
                    tm_1.gameObject.SetActive(true);tm_2.gameObject.SetActive(false);
                }else{
                    tm_1.gameObject.SetActive(false);tm_2.gameObject.SetActive(true);
                }
                }catch(System.Exception e){
                Debug.LogError("e =="+e.StackTrace);
                }
            }

            PlayUIOpenVClose();
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name);
            if (go == btn_secondUI_ok.gameObject)
            {
                // The panel is destroyed before the open type is set and before the return to
                // lobby starts.
                UIManager.DestroyUI(UI_Id.UIId_ShowLeftDownBtnAlertUI);
                EnterLobby.SetOpenType(52);
                Happy_BuYu.Game.BY_GameMain.self.ReturnLobby();
            }else if(go == btn_close.gameObject){
                PlayUIOpenVClose(1, "DestroyUI");
            }
        }
        #endregion

        #region 读取外部图片Lib

        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
                return;

            GameTools.SetPicUISprite(spr_ok_libpic, "by_hd_qwbm", true);
            GameTools.SetPicUISprite(spr_alert_1, "by_hd_kss", true);
            GameTools.SetPicUISprite(spr_info1, "by_hd_szx",true);

            GameTools.SetPicUISprite(spr_alert_2, "by_hd_bm", true);
            GameTools.SetPicUISprite(spr_info2, "by_hd_ykq", true);

            GameTools.SetPicUISprite(spr_bottom, "by_hd_zgyb", true);
        }
        #endregion
    }
}
