/*
 * Displays a four-picture tutorial overlay above a full-screen collision texture. Opened with a
 * null argument, it shows all pictures at once and the first tap closes it. Opened with a non-null
 * argument, it runs a guided mode: background music and sound stop, the pictures appear one per
 * tap in spr_Arr order, and each plays its voice clip, classic_1 to classic_4, on the teach
 * channel. Closing resumes the music and plays the close animation before DestroyUI.
 */
using UnityEngine;

using PokerCommon.Music;
using Happy_BuYu.GlobalVO;

using Happy_BuYu;
using PokerCommon.Util;
using Happy_BuYu.UITool;


namespace Happy_BuYu.Lobby
{
    public class UI_Assistant : BY_BasePanel
    {

        private const string TAG = "UI_Assistant ";

        #region 变量
        public static UI_Assistant self;

        /// <summary>
        /// Reveal order for the guided mode, filled in ShowUI.
        /// </summary>
        private UISprite[] spr_Arr = new UISprite[4];
        private bool isFirst;

        #region UI
        public UITexture collision;

        public UISprite spr_1;
        public UISprite spr_2;
        public UISprite spr_3;
        public UISprite spr_4;

        #endregion

        #region
        /// <summary>
        /// Position in spr_Arr of the last revealed picture in guided mode; it starts at 0 for each
        /// instance.
        /// </summary>
        private int index = 0;
        #endregion
        #endregion

        #region 系统函数
        public override void Awake()
        {
            self = this;
            base.Awake();
            if (BY_GlobalData.isIPad)
            {
                GameTools.SetIPadPosY(spr_1.transform, 0f, 0);
                GameTools.SetIPadPosY(spr_2.transform, 0f, 0);
                GameTools.SetIPadPosY(spr_3.transform, 0f, 0);
                // On iPad the fourth picture is moved by half the iPad vertical offset while the
                // other three get zero.
                GameTools.SetIPadPosY(spr_4.transform, -BY_GlobalData.ipadY_half_off, 0);
            }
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
            PlayUIOpenVClose(0);

            AddClick(collision.gameObject);

            GameTools.SetPicUISprite(spr_1, "by_xsrw_tip1");
            GameTools.SetPicUISprite(spr_2, "by_xsrw_tip3");
            GameTools.SetPicUISprite(spr_3, "by_xsrw_tip2");
            GameTools.SetPicUISprite(spr_4, "by_xsrw_tip4");

            // The reveal order is spr_3, spr_2, spr_1, spr_4, which, with the sprites set above,
            // shows tip2, tip3, tip1 and then tip4.
            spr_Arr[0] = spr_3;
            spr_Arr[1] = spr_2;
            spr_Arr[2] = spr_1;
            spr_Arr[3] = spr_4;

            isFirst = objEx == null ? false : true;

            for (int i = 0; i < spr_Arr.Length; i++)
            {
                spr_Arr[i].gameObject.SetActive(!isFirst);
            }
            if (!BY_GlobalData.isIPad)
            {
                // Shifts the fourth picture by the part of the left anchor's x position taken away
                // by its scale; for example, x of -400 at scale 0.9 gives -40.
                float xPos = MyRoot.self.anchor_Left_UI_Bg.localPosition.x * (1 - MyRoot.self.anchor_Left_UI_Bg.localScale.x);
                float newX = spr_4.transform.localPosition.x + xPos;
                spr_4.transform.localPosition = new Vector3(newX, spr_4.transform.localPosition.y, 0);
            }

            if (isFirst)
            {
                MusicManage.StopMusic(MusicManage.AudioSourceType.Type_BgMusic);
                MusicManage.StopMusic(MusicManage.AudioSourceType.Type_Sound);
                spr_Arr[0].gameObject.SetActive(true);
                MusicManage.PlayMusicByNum("classic_" + (index + 1), MusicManage.AudioSourceType.Type_Special_Teach);
            }
            gameObject.SetActive(true);
        }
        #endregion
        #region 自定义函数
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name);
            if (go == collision.gameObject)
            {
                // Guided mode closes only once index reaches 3, that is, when all four pictures
                // are up. Each earlier tap stops the current clip, reveals the next picture and
                // plays its clip.
                if (!isFirst || index >= 3)
                {
                    MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_BgMusic);
                    MusicManage.ResumeMusic(MusicManage.AudioSourceType.Type_Sound);
                    PlayUIOpenVClose(1, "DestroyUI");
                }
                else
                {
                    MusicManage.StopSoundEffect("classic_" + (index + 1));
                    index++;
                    spr_Arr[index].gameObject.SetActive(true);
                    MusicManage.PlayMusicByNum("classic_" + (index + 1), MusicManage.AudioSourceType.Type_Special_Teach);
                }
            }
        }



        #endregion



    }
}
