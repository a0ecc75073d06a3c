/*
 * Runs the miner-mode level-complete panel. The static ShowUI entry point marks the panel as
 * freshly opened and defers UpdateInfo through Invoke. UpdateInfo fills in the button layout,
 * score, level number and stars, then shows this panel and the game's second panel. Awake caches
 * the child widgets by path, wires OnClick to the Next and Share buttons and publishes the
 * instance through self, so ShowUI needs Awake to have run first. Next returns to the map. The
 * first Share press per opening captures the screen and opens the share UI from the capture
 * callback; later presses skip straight to that callback.
 */
using UnityEngine;
using PokerCommon.Music;

namespace Happy_BuYu.Miner
{
    public class UI_MinerWin : MonoBehaviour
    {
        const string TAG = "UI_MinerWin";

        GameObject root_PassRound;
        /// <summary>
        /// Filled in Awake from children star_1 to star_3; UpdateInfo shows the first latelyStar of
        /// them and hides the rest.
        /// </summary>
        UISprite[] spr_starArr = new UISprite[3];
        GameObject btn_Next;
        GameObject btn_Share;
        GameObject btn_Share1;
        GameObject btn_Share2;
        GameObject btn_Close;
        UISprite spr_BtnText;
        UISprite spr_ShareText;
        UITexture tex_Congratulate;
        UILabel lab_CustomNum;
        UILabel lab_score;
        /// <summary>
        /// Set by ShowUI's caller; it picks the Next button art and which map-return sequence
        /// OnClick runs.
        /// </summary>
        bool isFirst;
        int act;
        UILabel lb_LevelNote;
        Transform tm_VipAdd;
        public static UI_MinerWin self = null;

        public UITexture texture_Game;
        UITexture texture_Share;
        /// <summary>
        /// True from ShowUI until the capture callback runs, so only the first Share press after
        /// each opening takes a new screenshot.
        /// </summary>
        bool isNewOpen = false;
        public static bool isShareZone;

        /// <summary>
        /// Returns early if the panel is already active, so a repeated call neither resets isFirst
        /// nor replays the music. With a zero delay, Unity's Invoke still runs UpdateInfo later
        /// rather than inline.
        /// </summary>
        public static void ShowUI(bool isFirst)
        {
            if (self.gameObject.activeSelf) return;

            self.isNewOpen = true;
            self.isFirst = isFirst;
            isShareZone = false;

            self.Invoke("UpdateInfo", 0f);

            MusicManage.PlayMusicByNum("goldwin");
        }

        void Awake()
        {
            self = this;
            //添加组件
            root_PassRound = transform.FindChild("root_PassRound").gameObject;
            btn_Next = transform.FindChild("root_PassRound/UI_btn_Next").gameObject;
            spr_BtnText = btn_Next.transform.FindChild("Sprite/spr_NextRound").GetComponent<UISprite>();
            BY_MinerTools.AddClick(btn_Next, OnClick);
            // Press-scale effects on both buttons stay off until CallBack_ScreenCapture enables
            // them.
            btn_Next.GetComponent<UIButtonScale>().enabled = false;
            tex_Congratulate = transform.FindChild("root_PassRound/UI_texture/gxgg/Sprite").GetComponent<UITexture>();
            lb_LevelNote = transform.FindChild("root_PassRound/UI_texture/di/guanka/di_guan").GetComponent<UILabel>();
            btn_Share = transform.FindChild("root_PassRound/UI_btn_Share").gameObject;
            BY_MinerTools.AddClick(btn_Share, OnClick);
            btn_Share.GetComponent<UIButtonScale>().enabled = false;
            spr_ShareText = btn_Share.transform.FindChild("Sprite/Sprite").GetComponent<UISprite>();
            texture_Game = transform.transform.FindChild("gameText").GetComponent<UITexture>();
            tm_VipAdd = transform.FindChild("root_PassRound/tm_VipAdd");
            for (int i = 0; i < spr_starArr.Length; i++)
            {
                // Child names are 1-based: i = 0 looks up star_1.
                spr_starArr[i] = transform.FindChild("root_PassRound/UI_texture/star_all/star_" + (i + 1)).GetComponent<UISprite>();
            }
            lab_CustomNum = transform.FindChild("root_PassRound/UI_texture/di/guanka/lab").GetComponent<UILabel>();
            lab_score = transform.FindChild("root_PassRound/UI_texture/fenshu/Label").GetComponent<UILabel>();
            PicLib.SetUITextureByNum(tex_Congratulate, "by_xxwf_v_gx", true);

            lb_LevelNote.text = TextLib.GetText("alert_601");
        }

        /// <summary>
        /// Clears both textures before destroying the object and nulls self, so ShowUI cannot be
        /// used again until a new instance runs Awake.
        /// </summary>
        public void Destroy()
        {

            if (texture_Game != null)
            {
                texture_Game.mainTexture = null;
            }
            if (texture_Share != null)
            {
                texture_Share.mainTexture = null;
            }

            Destroy(gameObject);
            self = null;
            Sdk.Tools.ResUnload(true);

        }


        void OnClick(GameObject go)
        {
            CPrint.printString("UI_MinerWinOnClick" + go.name);

            if (go == btn_Next)
            {
                // Stops a pending delayed score boost from firing after the panel is left.
                CancelInvoke("PlayScoreChange");
                BY_MinerGame.HideUI();
                // Both branches switch the map to MAPSTATE_MAP, hide this panel and run
                // CustomOverUpdatePoint; only the first-time branch also calls
                // SetMapPointPos(false), after hiding this panel.
                if (isFirst)
                {
                    UI_MinerMap.self.SetOtherInterface();
                    (UI_MinerBase.GetInstance() as UI_GoldenMiner).panel_Second.gameObject.SetActive(false);
                    UI_MinerMap.self.curMapState = UI_MinerMap.MapState.MAPSTATE_MAP;
                    UI_MinerMap.self.gameObject.SetActive(true);

                    gameObject.SetActive(false);
                    UI_MinerMap.self.SetMapPointPos(false);
                    UI_MinerMap.self.CustomOverUpdatePoint();
                }
                else
                {
                    
                    UI_MinerMap.self.SetOtherInterface();
                    UI_MinerMap.self.gameObject.SetActive(true);
                    (UI_MinerBase.GetInstance() as UI_GoldenMiner).panel_Second.gameObject.SetActive(false);
                    UI_MinerMap.self.curMapState = UI_MinerMap.MapState.MAPSTATE_MAP;
                    gameObject.SetActive(false);
                    UI_MinerMap.self.CustomOverUpdatePoint();

                }
                CHeart.StartSendHeart();

            }
            else if (go == btn_Share)
            {
                // A value of 0 shows an alert and returns before any button or HUD state changes.
                if (GameSet.shareOpen == 0)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"), null);
                    return;
                }
                btn_Next.GetComponent<UIButtonScale>().enabled = false;
                btn_Share.GetComponent<UIButtonScale>().enabled = false;
                // Hides the second panel's Texture, both buttons and the HUD pieces so they are
                // left out of the full-screen capture into texture_Game; the callback restores all
                // of them.
                if (isNewOpen)
                {
                    (UI_MinerBase.GetInstance() as UI_GoldenMiner).panel_Second.transform.FindChild("Texture").gameObject.SetActive(false);
                    btn_Next.SetActive(false);
                    btn_Share.SetActive(false);
                    string fileName = ScreenCapture.GetScreenCaptureSavePath() + 0 + ".png";
                    



                    float wd = GlobalVO.BY_GlobalData.w_Screen * 950 / 1200;
                    wd = Mathf.Min(GlobalVO.BY_GlobalData.w_Screen * 950 / 1200, GlobalVO.BY_GlobalData.h_Screen * 950 / 720);
                    HideOrShowOther(false);
                    StartCoroutine(ScreenCapture.CaptureByRect(texture_Game, new Rect(0, 0, GlobalVO.BY_GlobalData.w_Screen, GlobalVO.BY_GlobalData.h_Screen), CallBack_ScreenCapture, 0, fileName, false));
                }
                else
                {
                    // Later presses skip the capture and pass null data to the same callback.
                    CallBack_ScreenCapture(null);
                }
                return;
            }
        }
        /// <summary>
        /// Toggles the task target, target fish and pause button on the base instance, which is
        /// cast to UI_GoldenMiner.
        /// </summary>
        public void HideOrShowOther(bool isShow)
        {
                (UI_MinerBase.GetInstance() as UI_GoldenMiner).spr_TaskTarget.gameObject.SetActive(isShow);
                (UI_MinerBase.GetInstance() as UI_GoldenMiner).trans_TargetFish.gameObject.SetActive(isShow);
                (UI_MinerBase.GetInstance() as UI_GoldenMiner).btn_Pause.gameObject.SetActive(isShow);
        }
        void CallBack_ScreenCapture(byte[] data)
        {
            // Clearing this flag limits screen capture to once per ShowUI.
            isNewOpen = false;


            // Opens the share UI with a one-element argument array.
            GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_GameShare, new int[] { 4 });
            HideOrShowOther(true);
            btn_Next.SetActive(true);
            btn_Share.SetActive(true);
            btn_Next.GetComponent<UIButtonScale>().enabled = true;
            btn_Share.GetComponent<UIButtonScale>().enabled = true;
            (UI_MinerBase.GetInstance() as UI_GoldenMiner).panel_Second.transform.FindChild("Texture").gameObject.SetActive(true);
        }
        /// <summary>
        /// Parses the game's score label, multiplies by 1.1 and rounds up: 100 gives 110, 101 gives
        /// 112 (111.1 rounded up). int.Parse throws if the label text is not an integer.
        /// </summary>
        void PlayScoreChange()
        {
            tm_VipAdd.gameObject.SetActive(true);
            lab_score.text = "" + Mathf.CeilToInt(int.Parse((UI_MinerBase.GetInstance() as UI_GoldenMiner).lb_Score.text) * 1.1f);
            //添加动画
            TweenScale ts = lab_score.transform.GetComponent<TweenScale>();
            // Restarts the scale tween from its start so the new value pops each time.
            ts.ResetToBeginning();
            ts.enabled = true;
        }
        void UpdateInfo()
        {
            if (isFirst)
            {
                PicLib.SetUISpriteByNum(spr_BtnText, "by_kg_cccg_btn_xt_next");
            }
            else
            {
                PicLib.SetUISpriteByNum(spr_BtnText, "by_kg_btn_qd");
            }
            PicLib.SetUISpriteByNum(spr_ShareText, "by_kg_cccg_btn_xt_");

            // For g_pid "1" or "2", Share is shown at x 138 and Next moves to x -146; otherwise
            // Share is hidden and Next is centred at x 0.
            if (GlobalVO.BY_GlobalData.g_pid == "" + 1)
            {
                btn_Next.transform.localPosition = new Vector3(-146, -205, -4);
                btn_Share.SetActive(true);
                btn_Share.transform.localPosition = new Vector3(138, -205, -4);
            }
            else if (GlobalVO.BY_GlobalData.g_pid == "" + 2)
            {
                btn_Next.transform.localPosition = new Vector3(-146, -205, -4);
                btn_Share.SetActive(true);
                btn_Share.transform.localPosition = new Vector3(138, -205, -4);
            }
            else
            {
                btn_Share.SetActive(false);
                btn_Next.transform.localPosition = new Vector3(0, -205, -4);
            }
            // The raw game score appears first; the boosted value replaces it after 1.5 seconds,
            // and only when memberType is 2 and isOpenAbility is 1.
            lab_score.text = (UI_MinerBase.GetInstance() as UI_GoldenMiner).lb_Score.text;
            tm_VipAdd.gameObject.SetActive(false);

            if (GlobalVO.BY_GlobalData.memberType == 2 && GameSet.isOpenAbility == 1)
            {
                Invoke("PlayScoreChange", 1.5f);
            }
            else
            {
                tm_VipAdd.gameObject.SetActive(false);
            }
            lab_CustomNum.text = (UI_MinerModeSelect.self.levelManage.curLevel.levelNum).ToString();

            // The first star sound plays at once; stars two and three invoke playMusic1 at 0.1 s
            // and playMusic2 at 0.2 s by a name built from the index.
            int starCount = UI_MinerModeSelect.self.levelManage.curLevel.latelyStar;
            for (int i = 0; i < spr_starArr.Length; i++)
            {
                if(i < starCount){
                    if(i == 0)
                    {
                        MusicManage.PlayMusicByNum("goldstar");
                    }
                    else
                    {
                        Invoke("playMusic" + i, i* 0.1f);
                    }
                    spr_starArr[i].gameObject.SetActive(true);
                }else{
                    spr_starArr[i].gameObject.SetActive(false);
                }
            }
            // The panel becomes visible only after every field has been filled.
            gameObject.SetActive(true);
            (UI_MinerBase.GetInstance() as UI_GoldenMiner).panel_Second.gameObject.SetActive(true);
        }

        /// <summary>
        /// Reached only through the string-based Invoke in UpdateInfo, so its name must match
        /// "playMusic" plus the star index.
        /// </summary>
        void playMusic1()
        {
            MusicManage.PlayMusicByNum("goldstar1");
        }

        void playMusic2()
        {
            MusicManage.PlayMusicByNum("goldstar2");
        }
    }
}
