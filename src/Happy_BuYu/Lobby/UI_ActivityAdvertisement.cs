/*
 * Shows activity advertisements one at a time from a static list of notice records. Each tap on
 * the close button advances to the next notice, and the tap after the last one destroys the panel
 * and calls LoginGameOpenUI.OpenSortUI. Each record's sHyperlink holds an image name and an
 * optional target separated by "|". The image is loaded from local assets or downloaded into the
 * main texture. Tapping the picture opens the target as a URL or jumps to an in-game activity. The
 * static list, counters and self reference outlive the panel and are reset by DestroyUI or
 * ClearAll.
 */
using System;
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;
using PokerCommon.Music;
using PokerCommon.Util;
using Sdk;
using UnityEngine;
using Happy_BuYu.GlobalVO;

using Happy_BuYu;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    public class UI_ActivityAdvertisement : BY_BasePanel
    {

        private const string TAG = "UI_ActivityAdvertisement ";
        public const string advertisement_IsShow = "advertisement_IsShow_";
        public static UI_ActivityAdvertisement self;

        public UIButton btn_Close;
        public UISprite spr_Title;
        public UITexture tex_MainPic;

        /// <summary>
        /// Shared by all instances. Awake only creates it when it is null, so records stored before
        /// the panel exists are kept.
        /// </summary>
        public static System.Collections.Generic.List<MsgAdvertisementReqDef> list_NoticeMsg;
        public static bool isDownLoadComplate = false;

        /// <summary>
        /// Number of notices shown so far. After ShowNotice it points one past the notice on
        /// screen, which is why picture clicks read index - 1.
        /// </summary>
        public int index = 0;

        public static int downIndex = 0;

        public static Texture[] picTexArr;
        public static UITexture downLoadSaveTex;

        public static string staticUrl = "http://static.images.example/wximages";

        public Animation openAnim;

        #region init
        public override void Awake()
        {
            // The panel starts inactive and is passed to base.ShowUI only once the first notice
            // has been set up.
            gameObject.SetActive(false);
            self = this;
            base.Awake();

            if (list_NoticeMsg == null)
            {
                list_NoticeMsg = new System.Collections.Generic.List<MsgAdvertisementReqDef>();
            }
            PicLib.SetUISpriteByNum(spr_Title, "by_hd_jingcaihuodong");
            // Replaces the default base address with the one from the center server before any
            // picture is requested.
            staticUrl = BY_CenterServerManage.GetDownLoadImageUrl();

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
            UI_ActivityAdvertisement.list_NoticeMsg.Clear();
            UI_ActivityAdvertisement.isDownLoadComplate = false;
            downIndex = 0;
            index = 0;
            self = null;
        }
        /// <summary>
        /// Static reset usable when no instance exists. Unlike DestroyUI, it leaves an instance's
        /// index untouched.
        /// </summary>
        public static void ClearAll()
        {
            UI_ActivityAdvertisement.list_NoticeMsg.Clear();
            UI_ActivityAdvertisement.isDownLoadComplate = false;
            downIndex = 0;
            self = null;
        }

        /// <summary>
        /// Each open restarts from the first notice. With an empty list the panel destroys itself
        /// and hands over to the next popup without being shown.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            openAnim = transform.GetComponent<Animation>();
            index = 0;
            if (UI_ActivityAdvertisement.list_NoticeMsg.Count > 0)
            {
                ShowNotice();
            }
            else
            {
                UIManager.DestroyUI(UI_Id.UIId_Lb_ActivityAdvertisement);
                LoginGameOpenUI.OpenSortUI();
            }

        }


        #endregion

        #region proto

        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetNoticeqReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetNoticeqResDef
        {
            public int iResult;
            public int iNoticeCount;
        }

        /// <summary>
        /// One advertisement record. sHyperlink is split on "|" into an image name (part 0) and a
        /// click target (part 1).
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgAdvertisementReqDef
        {
            public int iId;
            public int iPriority;
            public int iLayout;

            [MyAttribute(50)]
            public string sTitle;
            [MyAttribute(300)]
            public string sContent;
            [MyAttribute(150)]
            public string sHyperlink;
            [MyAttribute(16)]
            public string sButtonStr;
            public int iFrequency;
        }
        #endregion

        #region fun

        protected override void OnClick(GameObject go)
        {

            if (go == btn_Close.gameObject)
            {
                // index equals Count once every notice has been shown. For example, with 3 notices
                // the third ShowNotice leaves index at 3, so the next tap closes instead of
                // advancing.
                if (index == list_NoticeMsg.Count)
                {
                    UIManager.DestroyUI(UI_Id.UIId_Lb_ActivityAdvertisement);
                    LoginGameOpenUI.OpenSortUI();
                    return;
                }
                openAnim.Play();
                ShowNotice();
            }
            else if (go == tex_MainPic.gameObject)
            {
                string[] arr_Str = Sdk.Tools.splitStr(list_NoticeMsg[index - 1].sHyperlink, "|");
                // A link with no "|" part has no target, so the click does nothing.
                if (arr_Str.Length > 1)
                {
                    if (arr_Str[1].StartsWith("http"))
                    {
                        MsdkBaseModule.WGOpenUrl(arr_Str[1]);
                    }
                    else
                    {
                        if (CPrint.isPrint)
                            Debug.LogError("点击跳转的编号：" + arr_Str[1]);
                        // Any target not starting with "http" is treated as an activity
                        // identifier: the panel is destroyed and SetFinish(false) is called before
                        // the jump.
                        UIManager.DestroyUI(UI_Id.UIId_Lb_ActivityAdvertisement);
                        LoginGameOpenUI.SetFinish(false);
                        Happy_BuYu.CustomActivity.UI_CustomizeActivity.GoToActivity(arr_Str[1], 5);
                    }
                }
            }

        }
        private void ShowNotice()
        {
            if (list_NoticeMsg.Count > 0)
            {
                string[] arr_Str = Sdk.Tools.splitStr(list_NoticeMsg[index].sHyperlink, "|");
                // A texture under Textures-GUI with the image name is used first. Only when none
                // is found is name.jpg downloaded from staticUrl, with an md5 key added to the
                // URL, saved under the Advertisement folder and drawn into tex_MainPic.
                Texture resTex = AssetUtil.GetAsset(0, "Textures-GUI/" + arr_Str[0], true) as Texture;
                if (resTex == null)
                {
                    string upLoadURL = staticUrl + "/" + arr_Str[0] + ".jpg";
                    upLoadURL = PicLib.AddDownloadResMd5Key(upLoadURL, arr_Str[0]);
                    DownloadPicture.DownloadPic(upLoadURL, GameSet.resFullPath + "Advertisement/" + arr_Str[0] + ".jpg", false, tex_MainPic);
                }
                else
                {
                    tex_MainPic.mainTexture = resTex;
                }
                // Only the first notice calls base.ShowUI; later notices just swap the picture in
                // the already open panel.
                if (index == 0)
                {
                    base.ShowUI(null);
                }
                index++;
            }
            else
            {
                UIManager.DestroyUI(UI_Id.UIId_Lb_ActivityAdvertisement);
                LoginGameOpenUI.OpenSortUI();
            }
        }

        #endregion
    }
}
