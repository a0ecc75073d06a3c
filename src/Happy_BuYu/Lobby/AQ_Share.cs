/*
 * Runs the aquarium screenshot-share flow. ShowUI hides the lobby's top, bottom, friend, right,
 * fish-info and helper panels, shows the capture prompt and decides whether the first-share hint
 * is visible. Tapping the scene sprite captures the screen into gameText. The capture callback
 * makes tex_Share opaque and starts a fade that Update runs each frame, and when the fade ends
 * Update opens panel 256, restores the lobby panels and closes this one. The close button restores
 * the same panels without capturing.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using DG.Tweening;
using PokerCommon.Music;
using Sdk;
using System;
using UnityEngine;


namespace Happy_BuYu.Lobby
{
    public class AQ_Share : BY_BasePanel
    {
        const string TAG = "AQ_Share ";
        public static AQ_Share self = null;                    ///< 静态实例
        const string pfbName = "AQ_Share";

        public UIButton close_btn;
        public UISprite spr_Scene;                             ///< 分享按钮
        public UITexture texture_Share;                        ///< 贴图
        Transform temp_Spr;
        public UITexture gameText;                             ///< 游戏贴图
        public UITexture tex_Share;                            ///< 贴图
        public UISprite spr_lab;
        public UISprite spr_firstShare;                        ///< 首次分享提示
        /// <summary>
        /// While true, OnClick ignores every click; ShowUI resets it to false.
        /// </summary>
        public static Boolean isSending = false;
        
        /// <summary>
        /// Stays true while no fade is running; CallBack_ScreenCapture sets it false to start the
        /// fade in Update.
        /// </summary>
        private bool isPuse = true;
        private float d_Scale;                                 ///< 放缩比
        private float x_Scale;                                 ///< x放缩比
        private float y_Scale;                                 ///< y放缩比
        public static bool isShareZone = false;
        #region Function - UI panel
        /**
         * @brief 实例化脚本 
         * 该方法由Unity3D引擎调用，初始化类中的一些变量数据。
         * 
         */
        public override void Awake ()
        {
            self = this;
            base.Awake ();
            // temp_Spr is found by child name once here; ShowUI then shows it, and it is hidden on
            // capture and at the end of the fade.
            temp_Spr = transform.Find ("temp_Spr");
            GameTools.SetRightCloseBtnPos (transform, close_btn, 0);
        }

        /**
         *@brief 开启脚本（实例化脚本后执行） 
         *  
         */
        public override void Start ()
        {
            base.Start ();
        }

        protected override void OnClick (GameObject go)
        {
            if (CPrint.isPrint)
            {
                CPrint.printString ("AQ_Share OnClick() go=" + go.name + ",isSending=" + isSending);
            }
			
			if (isSending)
			{
				return;
			}
			
            if (go == spr_Scene.gameObject)
            {
                // The prompt sprite is hidden before capture starts, and the capture rectangle
                // covers the whole screen from (0,0) at BY_GlobalData's screen size.
                temp_Spr.gameObject.SetActive (false);
                StartCoroutine (ScreenCapture.CaptureByRect (gameText, 
                                                             new Rect (0, 0, BY_GlobalData.w_Screen, BY_GlobalData.h_Screen), 
                                                             CallBack_ScreenCapture, 0));
            }
            else if (go == close_btn.gameObject)
            {
                // The lobby panels are reactivated with SetActive rather than ShowUI; AQ_HelperUI
                // may be absent, so it alone is null-checked.
                AQ_Bottom.self.gameObject.SetActive (true);
                AQ_Top.self.gameObject.SetActive (true);
                AQ_Friend.self.gameObject.SetActive (true);
                if (AQ_HelperUI.self != null)
                {
                    AQ_HelperUI.self.gameObject.SetActive (true);
                }
                AQ_Right.self.gameObject.SetActive (true);
                PlayUIOpenVClose (1, "HideUI");
            }
        }
        
        /// <summary>
        /// The captured bytes are not read here; the callback only shows tex_Share at alpha 1,
        /// starts the fade and plays the shutter sound.
        /// </summary>
        private void CallBack_ScreenCapture (byte[] data)
        {
            tex_Share.gameObject.SetActive (true);
            isPuse = false;
            tex_Share.color = new Color (tex_Share.color.r, tex_Share.color.g, tex_Share.color.b, 1);
            MusicManage.PlayMusicByNum ("shutter", -1);
        }
        
        void Update ()
        {
            if (!isPuse)
            {
                // Alpha falls by 0.05 each frame, so from 1 it reaches 0 after about 20 frames,
                // regardless of frame time.
                tex_Share.color = new Color (tex_Share.color.r, tex_Share.color.g, tex_Share.color.b, tex_Share.color.a - 0.05f);
                if (tex_Share.color.a <= 0)
                {
                    //消失
                    isPuse = true;
                    tex_Share.color = new Color (tex_Share.color.r, tex_Share.color.g, tex_Share.color.b, 0);
                    tex_Share.gameObject.SetActive (false);
                    // Once the fade finishes, panel 256 is opened with the argument array {6}.
                    UIManager.OpenUI ("256", new int[]{6} );
                    AQ_Bottom.self.gameObject.SetActive (true);
                    AQ_Top.self.gameObject.SetActive (true);
                    AQ_Friend.self.gameObject.SetActive (true);
                    temp_Spr.gameObject.SetActive (false);
                    if (AQ_HelperUI.self != null)
                    {
                        AQ_HelperUI.self.gameObject.SetActive (true);
                    }
                    AQ_Right.self.gameObject.SetActive (true);
                    PlayUIOpenVClose (1, "HideUI");
                }
            }
        }
        
        /**
         *@brief 隐藏界面 
         *  
         */
        public override void HideUI ()
        {
            base.HideUI ();
        }

        /**
         *@brief 销毁界面 
         *  
         */
        public override void DestroyUI ()
        {
            base.DestroyUI ();
            self = null;
        }

        /**
         *@brief 打开界面，并传递参数 
         *@param objEx 传递的参数，类型不限
         */
        public override void ShowUI (object objEx)
        {
            base.ShowUI (objEx);
            isShareZone = false;
            AQ_Top.self.HideUI ();
            AQ_Bottom.self.HideUI ();
            AQ_Friend.self.HideUI ();
			if(AQ_FishInfo.self!=null)
			{
				AQ_FishInfo.self.HideUI ();
			}
            if (AQ_HelperUI.self != null)
            {
                AQ_HelperUI.self.gameObject.SetActive (false);
            }
            AQ_Right.self.HideUI ();
            temp_Spr.gameObject.SetActive (true);
            // The first-share hint is hidden once AQShareAward is 1. Otherwise it shows while
            // today's share count is below 5 (4 shows it, 5 hides it), and UI_GameShare.isGetAward
            // is set to 1.
            if (GameRedPointAndReSendAct.AQShareAward == 1)
            {
                spr_firstShare.gameObject.SetActive (false);
            }
            else
            {
                spr_firstShare.gameObject.SetActive (BY_GlobalData.todayShareTimes < 5);
                UI_GameShare.isGetAward = 1;
            }
            isSending = false;
            GameTools.SetPicUISprite (spr_lab, "by_szx_djfx");
            // d_Scale is the smaller of the width ratio to 1200 and the height ratio to 720; for
            // example, 1920x1080 gives min(1.6, 1.5) = 1.5.
            d_Scale = Mathf.Min (BY_GlobalData.w_Screen * 1f / 1200, BY_GlobalData.h_Screen * 1f / 720);
            PlayUIOpenVClose (0);
        }
        #endregion
    }
}
