/*
 * Shows a prompt inviting the player into the aquarium and decides from static state when it may
 * open. OpenUIFrom_Aquarium acts only on its first call: it sets isFirstShow and opens the prompt
 * if the player has at least three login days and the login pop-up sequence has finished.
 * OpenUIFrom_Other opens the prompt only after that first call. OpenUI itself is skipped once
 * PlayerPrefs holds "1" under the per-user EnterAquarium key, which SaveEnterAquarium writes, or
 * once ShowUI has set MyRoot.self.isEnterAquarium.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 进入水族箱
    /// </summary>
    public class UI_ShowEnterAquariumUI : BY_BasePanel
    {

        #region 变量
        public static UI_ShowEnterAquariumUI self = null;

        public UIButton btn_secondUI_ok;
        //第二代UI
        public UISprite spr_alert;
        public UISprite spr_info1;
        public UISprite spr_info2;
        public UISprite spr_info3;
        public UISprite spr_ok_libpic;
        #endregion
        #region 基础函数
        public override void Awake()
        {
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

            base.gameObject.SetActive(true);

            // Polls every half second starting now; PlayMusic cancels the repeat once the sound
            // has played.
            base.InvokeRepeating("PlayMusic", 0, 0.5f);

            // Marks the prompt as shown for this session, which stops OpenUI from opening it
            // again.
            MyRoot.self.isEnterAquarium = true;
        }

        //播放声音
        void PlayMusic()
        {
            // Plays the sound only when the loading object exists and is hidden. While that object
            // is missing or still active, the poll keeps running.
            if (UI_Loading.m_loadingGo != null && !UI_Loading.m_loadingGo.activeSelf)
            {
                MusicManage.PlayMusicByNum("aq_login", MusicManage.AudioSourceType.Type_Special_Teach);
                this.CancelInvoke("PlayMusic");
            }
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name);
            if (go == btn_secondUI_ok.gameObject)
            {
                // Function "238" is checked again on click; if it is closed, nothing happens and
                // the panel stays.
                if (!FunctionControl.GetFunctionIsOpen("238", true))
                {
                    return;
                }
                // Selects aquarium mode through the mode-select panel, hides its guide finger and
                // then destroys this prompt. UI_ModeSelect.self must be live.
                UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Aquarium, 1);
                UI_ModeSelect.self.tf_finger.SetActive(false);
                GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_ShowEnterAquariumUI);
            }
        }
        #endregion

        #region 自身逻辑函数处理
        /// <summary>
        /// 打开该界面
        /// </summary>
        public static void OpenUIFrom_Aquarium()
        {
            if (!FunctionControl.GetFunctionIsOpen("238", false))
                return;

            // isFirstShow makes this a one-shot: every later call returns here.
            if (isFirstShow)
                return;

            // Even when these conditions fail, the first call is used up, leaving any later
            // opening to OpenUIFrom_Other.
            if (GetLoginDays() < 3 || Happy_BuYu.GlobalVO.LoginGameOpenUI.openSortUI != Happy_BuYu.GlobalVO.LoginGameOpenUI.finishUI)
            {
                isFirstShow = true;
                return;
            }
            
            isFirstShow = true;
            OpenUI();
        }
        /// <summary>
        /// 打开该界面
        /// </summary>
        public static void OpenUIFrom_Other()
        {
            if (!FunctionControl.GetFunctionIsOpen("238", false))
                return;
            if (!isFirstShow)
                return;

            if (GetLoginDays() < 3 || Happy_BuYu.GlobalVO.LoginGameOpenUI.openSortUI != Happy_BuYu.GlobalVO.LoginGameOpenUI.finishUI)
                return;

            OpenUI();
        }

        public static int GetLoginDays()
        {
            try
            {
                // Outside the lobby state the result is 0. If myPlay is not a BY_LbPlayerNode, the
                // as cast gives null and the read throws; the exception is logged and 0 is
                // returned.
                if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
                {
                    BY_LbPlayerNode lp = (GDUtil.myPlay as BY_LbPlayerNode);
                    return lp.loginDay;
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("e="+e.StackTrace);
            }
            return 0;
        }

        public static bool isFirstShow = false;

        public static bool isEnterFishScene = false;

        /// <summary>
        /// 打开该界面
        /// </summary>
        public static void OpenUI()
        {
            // Login days block the prompt only before the fish scene has been entered; once
            // isEnterFishScene is true, any login count passes.
            if(GetLoginDays()<3 &&isEnterFishScene == false)
            {
                return;
            }
            string result = PlayerPrefs.GetString("EnterAquarium" + BY_GlobalData.m_iUserId, string.Empty);

            // Any stored value other than "1", including no value, leaves the prompt eligible.
            if(string.IsNullOrEmpty(result) || !result.Equals("1")){
                if(MyRoot.self.isEnterAquarium == false){
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_ShowEnterAquariumUI, null);
                }
            }
        }
        /// <summary>
        /// 存档
        /// </summary>
        public static void SaveEnterAquarium()
        {
            BY_LbPlayerNode lp = (GDUtil.myPlay as BY_LbPlayerNode);
            // The key is per user id, matching the read in OpenUI.
            PlayerPrefs.SetString("EnterAquarium" + BY_GlobalData.m_iUserId, "1");
            PlayerPrefs.Save();
        }
        #endregion
        #region 读取外部图片Lib

        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
                return;
            GameTools.SetPicUISprite(spr_alert, "by_hd_szx",true);
            GameTools.SetPicUISprite(spr_info1, "by_hd_kfl", true);
            GameTools.SetPicUISprite(spr_info2, "by_hd_jb",true);
            GameTools.SetPicUISprite(spr_info3, "by_hd_jy",true);
            GameTools.SetPicUISprite(spr_ok_libpic, "by_hd_ljqw", true);
        }
        #endregion
    }
}
