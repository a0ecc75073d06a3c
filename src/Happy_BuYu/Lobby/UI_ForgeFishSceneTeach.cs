/*
 * Shows a forge teaching panel in the fish scene. ShowUI plays the open animation and treats any
 * non-null argument as an automatic opening: the background and sound channels stop and teaching
 * voice dz_1 plays. The close button undoes that audio change only for automatic openings, then
 * calls PlayUIOpenVClose with the close mode and the name DestroyUI.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Lobby
{
    class UI_ForgeFishSceneTeach : BY_BasePanel
    {
        const string TAG = "UI_ForgeFishSceneTeach ";
        public static UI_ForgeFishSceneTeach self;

        public UIButton btn_close;
        /// <summary>
        /// True only when ShowUI received a non-null argument; any value counts, and its content is
        /// never read.
        /// </summary>
        public bool isAuto = false;

        #region 生命周期方法
        public override void Awake()
        {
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
            this.gameObject.SetActive(false);
        }

        //回收资源
        public override void DestroyUI()
        {

            base.DestroyUI();
            // Cleared so static callers see no live instance.
            self = null;

        }

        //显示界面
        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);

            Sdk.Tools.SetUICloseBtnBoxCollider(btn_close);
            PlayUIOpenVClose(0);

            isAuto = false;
            if (objEx != null)
            {
                isAuto = true;
            }

            if (isAuto)
            {
                PokerCommon.Music.MusicManage.StopMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic);
                PokerCommon.Music.MusicManage.StopMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_Sound);

                PokerCommon.Music.MusicManage.PlayMusicByNum("dz_1", PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);
            }
        }
        #endregion

        #region 按钮点击
        //处理按钮点击
        protected override void OnClick(GameObject go)
        {
            //1.具体解方法参照-- 1.打开Hierarchy节点另开一个窗口。 2.然后选中UIroot节点，根快捷键Ctrl+6，将会把该对象锁定到开的窗口
            //2.打开检索窗口Project窗口，查看路径：聚焦这个脚本，根快捷键Ctrl+3，会定位到脚本目录；点击最顶层（Assets）节点，按快捷键Ctrl+H，则显示对象存放的资源路径
            if (go == this.btn_close.gameObject)
            {
                // Music is resumed only for automatic openings, because only those stopped it in
                // ShowUI.
                if (isAuto)
                {
                    PokerCommon.Music.MusicManage.StopSoundEffect("dz_1");

                    PokerCommon.Music.MusicManage.ResumeMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic);
                    PokerCommon.Music.MusicManage.ResumeMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_Sound);
                    
                }
                PlayUIOpenVClose(1, "DestroyUI");
            }
        }
        #endregion
    }
}
