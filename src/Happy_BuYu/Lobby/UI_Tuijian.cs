/*
 * Share panel that shows the player's ID, name, level, gender, head and a code image chosen by
 * pid, then shares a screenshot of itself. ShowUI fills the fields, activates the object and calls
 * SendtuijianPanel. SendtuijianPanel computes the capture rectangle and hands it to GameShare, and
 * the share callback hides the panel.
 */
using Happy_BuYu.UITool;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_Tuijian : BY_BasePanel
    {
        private const string TAG = "UI_Tuijian ";

        private const string pfbName = "UI_Tuijian";
        //--控件属性 begin---------------

        public static UI_Tuijian self = null;
      
        public UILabel lab_MyID;
        public UITexture tex_ShareScreenshot;
        public UITexture text_Code_QQ;
        public UITexture text_Code_WX;
        
        public UITexture text_Head;
        public UILabel lab_ID;
        public UILabel lab_Name;
        public UILabel lb_PlayerLv;
        public UISprite spr_Sex;
        //--控件属性 end---------------
        public static bool isSending = false;
        //--Unity回调 begin---------------------------------------------------
        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void Start()
        {
            base.Start();
        }
        
        private void Close()
        {
            HideUI();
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

        public void SetUserInfo()
        {
            // Cast with as, so a player node of another type gives null here.
            BY_LbPlayerNode me = GDUtil.myPlay as BY_LbPlayerNode;
            lb_PlayerLv.text = ("LV." + me.m_iBuYuLevel);
            
            // Head and name are copied from the lobby top bar, so UI_Lb_Top.self must exist at
            // this point.
            text_Head.mainTexture = UI_Lb_Top.self.tex_RoleHead.mainTexture;
            lab_Name.text = UI_Lb_Top.self.lab_Name.text;//玩家名字	
            GameTools.SetLabText_LimitW(lab_Name, 196f, 160f);
            lab_ID.text = TextLib.GetText("alert_573") + GlobalVO.BY_GlobalData.GetIdAndServerPlatformNoStr(GlobalVO.BY_GlobalData.m_iUserId.ToString());
            if (GlobalVO.BY_GlobalData.g_iGender == 0) {
                PicLib.SetUISpriteByNum(spr_Sex, "by_lobby_rank_male", false, 0, 0);
            }
            else
            {
                PicLib.SetUISpriteByNum(spr_Sex, "by_lobby_rank_female", false, 0, 0);
            }
        }

        void SendtuijianPanel()
        {
            // The scale fits a 1200×720 reference into the screen. Taking the smaller ratio keeps
            // the whole area on screen.
            float rateWidth = UnityEngine.Screen.width * 1f / 1200f;
            float rateHeight = UnityEngine.Screen.height * 1f / 720f;
            float rate = Mathf.Min(rateWidth, rateHeight);
            // The 1136×640 capture area is centred. For example, on 1920×1080 the rate is min(1.6,
            // 1.5) = 1.5, giving width 1704, height 960, offsetX = 960 - 852 = 108 and offsetY =
            // 540 - 480 = 60.
            float offsetX = UnityEngine.Screen.width / 2 - 1136f * rate / 2;
            float offsetY = UnityEngine.Screen.height / 2 - 640f * rate / 2;

            float total_Width = 1136 * rate;
            float total_Height = 640 * rate;

            string shareTempIconPath = ScreenCapture.GetScreenCaptureSavePath() + "TuiJIan .png";

            int platform = 0;
            if (GlobalVO.BY_GlobalData.g_pid == "" + 1)
            {
                platform = 0;
            }
            GameShare.Share_PhotoMessage(0, platform, tex_ShareScreenshot, new Rect(offsetX, offsetY, total_Width, total_Height), CallBack_Share, 4,shareTempIconPath,true);
        }
        private void CallBack_Share(byte[] data)
        {
            HideUI();
        }
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            isSending = false;
            // pid "1" shows only the QQ code and pid "2" only the WX code. Other pids leave both
            // images as they were.
            if (GlobalVO.BY_GlobalData.g_pid == "" + 1)
            {
                self.text_Code_QQ.gameObject.SetActive(true);
                self.text_Code_WX.gameObject.SetActive(false);
            }
            else if (GlobalVO.BY_GlobalData.g_pid == "" + 2)
            {
                self.text_Code_QQ.gameObject.SetActive(false);
                self.text_Code_WX.gameObject.SetActive(true);
            }
            self.lab_MyID.text = GlobalVO.BY_GlobalData.GetIdAndServerPlatformNoStr(GlobalVO.BY_GlobalData.m_iUserId.ToString());
            
            SetUserInfo();
            // Activated before the capture, so the panel is visible when SendtuijianPanel runs.
            gameObject.SetActive(true);
            SendtuijianPanel();

        }
    }
}
