/*
 * Background panel for the friend screens. LoadUI creates the prefab once and reuses it
 * afterwards, parenting it to a different anchor on iPad, and places it one depth below the
 * UI_Friend panel when that panel exists. Awake stretches the background and moves the close
 * button on iPad, then registers three buttons for OnClick. Close either returns from a visible
 * share award view or closes the friend UI. The invite button starts a structured share, and the
 * add button opens the friend search UI.
 */
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_Friend_Bg : Happy_BuYu.UITool.BY_BasePanel
    {
        private const string TAG = "UI_Friend_Bg ";
        public static UI_Friend_Bg self;
        public UIButton close_btn;
        public UIButton btn_invite;
        public UIButton btn_addfriend;
        public UITexture Texture_Bg;
        public Transform tm_Background;
        public UILabel lab_top;
        
        //--控件属性 end---------------

        public static GameObject go;
        
        //--Unity回调 begin---------------------------------------------------
        private void Awake()
        {
            self = this;
            tm_Background = Texture_Bg.transform;
            
            //根据设备类型修改大小和位置
            if (GlobalVO.BY_GlobalData.isIPad)
            {
                // The height grows by twice the half offset. For example, a half offset of 40 adds
                // 80 pixels.
                tm_Background.gameObject.GetComponent<UITexture>().height += (int)GlobalVO.BY_GlobalData.ipadY_half_off * 2;
                GameTools.SetIPadPosY(close_btn.transform, 0f, 0);
            }
            
            AddClick(close_btn.gameObject);
            AddClick(btn_invite.gameObject);
            AddClick(btn_addfriend.gameObject);
        }

        //--逻辑 begin--------------------------------------------------------------

        public static void LoadUI()
        {
            CPrint.printString("加载好友背景");
            if (go == null)
            {
                if (GlobalVO.BY_GlobalData.isIPad)
                {
                    go = Sdk.Tools.makeInstance("BY/UIPrefab/Friend/UI_Friend_Bg", 
                        MyRoot.self.anchor_Center_UI_Info, Vector3.zero, Quaternion.identity, Vector3.one);
                }
                else
                {
                    go = Sdk.Tools.makeInstance("BY/UIPrefab/Friend/UI_Friend_Bg",
                        MyRoot.self.anchor_Lb_Bg, Vector3.zero, Quaternion.identity, Vector3.one);
                }
            }
            
            // The name is set on every call, including when the existing instance is reused.
            go.name = "UI_Friend_Bg";
            
            if (UI_Friend.self != null)
            {
                // One depth below the friend panel, so the background draws behind it. For
                // example, a friend panel at depth 10 puts the background at 9.
                go.GetComponent<UIPanel>().depth = UI_Friend.self.GetComponent<UIPanel>().depth - 1;
            }
           
            go.SetActive(true);
        }
        
        private void CallBack(string str, byte[] data)
        {
            
            CPrint.printString("UI_Friend_Bg str=" + str);
        }

        //--逻辑 end--------------------------------------------------------

        //--回调函数  begin--------------------------------------------------------

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name);

            if (go == close_btn.gameObject)
            {
                // When the share award view is showing, close leaves it for the share main view
                // and keeps the friend UI open.
                if (UI_ShareAward.self != null && UI_ShareAward.self.gameObject.activeSelf)
                {
                    UI_ShareAward.DestroyUI();
                    UI_ShareMain.ShowUI();
                }
                else UI_Friend.self.Close();
            }

            else if (go == btn_invite.gameObject)
            {
                string shareTempIconPath = GameSet.resFullPath + "FriendHead/" + (2) + ".png";
                // CallBack receives the share result and only logs it.
                GameShare.Share_StructuredMessage(1, "http://pp.myapp.com/ma_icon/0/icon_12257750_1465377920/96", shareTempIconPath, false, null, CallBack);
            }
            else if (go == btn_addfriend.gameObject)
            {
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_FriendSearch, null, 0f, 0f);
            }
        }

        //--回调函数  end----------------------------------------------------------
    }
}
