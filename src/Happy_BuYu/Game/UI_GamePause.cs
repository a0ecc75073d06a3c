/*
 * Pause panel shared by several game modes. ShowUI records which mode opened it (a FromType passed
 * as the show argument) and lays out the buttons, and OnClick then routes Close and Leave
 * according to that mode. When AO_TopUI.self exists, that check runs before the mode check, so
 * Close and Leave restore Time.timeScale and just deactivate the panel instead of hiding it
 * through the UI manager. Leave from the main scene ends in CallBack_Ok, which returns to the
 * lobby and hides the panel, while the other modes hand control to their own scene objects. The
 * static self is set in Awake and cleared in DestroyUI.
 */
using Happy_BuYu;
using Happy_BuYu.UITool;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.Miner;
using PokerCommon.Music;
using Happy_BuYu.Lobby;
using Happy_BuYu.NewComerTeach;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 暂停游戏
    /// </summary>
    public class UI_GamePause : BY_BasePanel
    {
        private const string TAG = "UI_GamePause ";

        private const string pfbName = "UI_GamePause";
        /// <summary>
        /// Points at the most recently awoken panel; Awake sets it and DestroyUI sets it back to
        /// null.
        /// </summary>
        public static UI_GamePause self;

        //按钮
        public UIButton btn_Close;

        public UIButton btn_Leave;

        public UIButton btn_MusicOnOff;

        public UIButton btn_Inivite;

        //图片
        public UISprite spr_MusicOnOff;

        public UISprite spr_Invite;

        /// <summary>
        /// Values arrive as the integer argument to ShowUI and decide what Close and Leave do in
        /// OnClick.
        /// </summary>
        public enum FromType
        {
            Type_Common = 0,    //from游戏主场景的暂停菜单
            Type_GoldMiner = 1,          //from捕鱼的暂停菜单
            Type_Aquarium = 2,           //from水族馆的暂停菜单
            Type_MinerMap = 3,
            Type_NewPlayerTeach = 4,
        }
        /// <summary>
        /// Keeps its last value when ShowUI gets a null argument, so a reopened panel keeps the
        /// previous mode; it starts as Type_Common.
        /// </summary>
        private FromType fromType = FromType.Type_Common;

        /// <summary>
        /// Leave label sprite, swapped in LabReadMoreFormLib when pictures are read from the
        /// library.
        /// </summary>
        public UISprite spr_font_leave_libpic;
        /// <summary>
        /// Each of these three buttons calls MsdkBaseModule.OpenYHXY with its own index: 1, 2 or 3.
        /// </summary>
        public UIButton btn_YHXY1;
        public UIButton btn_YHXY2;
        public UIButton btn_YHXY3;

        public override void Awake()
        {
            self = this;
            base.Awake();
        }


        protected override void OnClick(GameObject go)
        {
            Debug.Log("UI_GamePause OnClick() go = " + go.name);

            if (go == btn_Close.gameObject)
            {
                // A live AO_TopUI takes precedence over fromType: timeScale goes back to 1,
                // PauseSkillTime(false) is called on the bottom bar, and the panel is only
                // deactivated, not hidden through the UI manager.
                if (AO_TopUI.self != null)
                {
                    Time.timeScale = 1.0f;
                    AO_BottomUI.self.PauseSkillTime(false);
                    gameObject.SetActive(false);
                    return;
                }
                if (fromType == FromType.Type_Common ||
                    fromType == FromType.Type_Aquarium ||
                    fromType == FromType.Type_MinerMap ||
                    fromType == FromType.Type_NewPlayerTeach)
                {
                    GlobalVO.UIManager.HideUI(this.Num);
                }
                else if (fromType == FromType.Type_GoldMiner)
                {
                    GlobalVO.UIManager.HideUI(this.Num);

                    // For the miner game the resume moment is recorded with the local time before
                    // the game state goes back to GAME_INGAME.
                    BY_MinerParamRecord.CreateInstance().AddGamePausePointOfTime(Tools.GetTime_Local());

                    ((UI_GoldenMiner)UI_GoldenMiner.GetInstance()).ChangeMinerGameState(BY_MinerGame.GameState.GAME_INGAME);
                }
            }
            else if (go == btn_Leave.gameObject)
            {
                // Same AO_TopUI shortcut as Close, but it opens the exit prompt through
                // ExitGame_Alert instead of resuming play.
                if (AO_TopUI.self != null)
                {
                    Time.timeScale = 1.0f;
                    AO_TopUI.self.ExitGame_Alert();
                    gameObject.SetActive(false);
                    return;
                }
                if (fromType == FromType.Type_Common) //在主场内返回
                {
                    // Room flags are checked in order: daily, fast match, then grand prix; the
                    // first match picks the open type given to EnterLobby before CallBack_Ok runs.
                    BY_GameGlobalParam _globalParams = GDUtil.globalParams as BY_GameGlobalParam;

                    if (_globalParams.m_bIsDailyRoom == true)
                    {
                        EnterLobby.SetOpenType(51);//关闭每日赛房间
                        // Only the daily room asks for confirmation: CallBack_Ok is passed as the
                        // alert's OK handler, so the return to the lobby waits for the player.
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_804"), null, CallBack_Ok, true, null, 0, null, true, BY_AlertPanel.ShowType.type_Common);
                    }
                    else if (GlobalVO.BY_GlobalData.IsFastMatchRoom((int)_globalParams.m_iRoomType))
                    {
                        EnterLobby.SetOpenType(5);//这里关闭快速赛房间后返回的是初级房，如果需要无需关闭，正常返回此类型即可
                        CallBack_Ok();
                    }
                    else if (_globalParams.m_bIsGrandPrixRoom)
                    {
                        EnterLobby.SetOpenType(53);//关闭大奖赛房间
                        CallBack_Ok();

                    }
                    else
                    {
                        // Ordinary rooms leave at once without setting an open type.
                        CallBack_Ok();
                    }
                }
                else if (fromType == FromType.Type_GoldMiner)  //在捕鱼内退出
                {
                    ((UI_GoldenMiner)UI_GoldenMiner.GetInstance()).isActiveClickExit = true;

                    // The isActiveClickExit flag is set on the line above, before the state
                    // changes to GAME_LEAVE, so the flag is already in place when that change is
                    // handled.
                    GlobalVO.UIManager.HideUI(this.Num);

                    ((UI_GoldenMiner)UI_GoldenMiner.GetInstance()).ChangeMinerGameState(BY_MinerGame.GameState.GAME_LEAVE);
                }
                else if (fromType == FromType.Type_Aquarium)
                {
                    //水族馆退出
                    AQ_FishGuideUI.self.ShowNightEffect(UI_ModeSelect.BackToModeSelect);
                }
                else if (fromType == FromType.Type_MinerMap)
                {
                    // The map is left before the panel is hidden.
                    UI_MinerMap.self.LeaveMap();
                    GlobalVO.UIManager.HideUI(this.Num);
                }
                else if (fromType == FromType.Type_NewPlayerTeach)
                {
                    // The teaching panel may already be gone; the pause panel is hidden either
                    // way.
                    if (UI_NewPlayerTeach.self != null)
                    {
                        UI_NewPlayerTeach.self.TeachFinish();
                    }
                    GlobalVO.UIManager.HideUI(this.Num);
                }
            }
            else if (go == btn_MusicOnOff.gameObject)
            {
                //音乐按钮
                if (MusicManage.GetMusicOnOff() == false)
                {
                    // The toggle flips the stored setting and the icon together, then the button
                    // sound below plays in both cases.
                    MusicManage.SetMusicOnOff(true);
                    GameTools.SetPicUISprite(spr_MusicOnOff, "by_fight_btn_music_on", false);
                }
                else
                {
                    MusicManage.SetMusicOnOff(false);
                    GameTools.SetPicUISprite(spr_MusicOnOff, "by_fight_btn_music_off", false);
                }
                //播放音乐
                MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            }
            else if (go == this.btn_Inivite.gameObject)
            {
                //邀请按钮

                //播放音乐
                MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);

                //分享截图
                string saveName = GameSet.resFullPath + "InviteIcon/" + 2 + ".png";
                // Shares a structured message that uses the local image InviteIcon/2.png under
                // resFullPath, with CallBack as the result handler.
                GameShare.Share_StructuredMessage(1, "http://pp.myapp.com/ma_icon/0/icon_12257750_1465377920/96", saveName, false, null, CallBack);
            }
            else if (go == this.btn_YHXY1.gameObject)
            {
                MsdkBaseModule.OpenYHXY(1);
            }
            else if (go == this.btn_YHXY2.gameObject)
            {
                MsdkBaseModule.OpenYHXY(2);
            }
            else if (go == this.btn_YHXY3.gameObject)
            {
                MsdkBaseModule.OpenYHXY(3);
            }
        }

        /// <summary>
        /// Shared exit to the lobby: runs the player node's CheckNewerLeaveDirct, returns the main
        /// game to the lobby, then hides this panel.
        /// </summary>
        private void CallBack_Ok()
        {
            (GDUtil.myPlay as BY_GamePlayerNode).CheckNewerLeaveDirct();
            BY_GameMain.self.ReturnLobby();
            GlobalVO.UIManager.HideUI(this.Num);
        }

        //回调
        private void CallBack(string str, byte[] data)
        {
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();

            // Cleared so code that tests self for null treats the panel as gone.
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            if (objEx != null)
            {
                // objEx is unboxed as an int, so callers pass the FromType's integer value; a null
                // argument leaves fromType unchanged.
                this.fromType = (FromType)((int)objEx);
            }

            //邀请按钮屏蔽
            if (fromType == FromType.Type_Common || fromType == FromType.Type_MinerMap || fromType == FromType.Type_Aquarium)
            {
                //判断游客
                if (GlobalVO.BY_GlobalData.IsGuest() || GlobalVO.BY_GlobalData.g_pid == (4).ToString())
                {
                    //微信
                    this.btn_Inivite.gameObject.SetActive(false);
                    // Guests, and players whose g_pid equals "4", lose the invite button in these
                    // three modes; Leave moves to y -60 and music to y 72, each keeping its x and
                    // getting z 0.
                    this.btn_Leave.transform.localPosition = new Vector3(this.btn_Leave.transform.localPosition.x, -60f, 0f);
                    this.btn_MusicOnOff.transform.localPosition = new Vector3(this.btn_MusicOnOff.transform.localPosition.x, 72f, 0f);
                }
                else
                {
                    this.btn_Leave.transform.localPosition = new Vector3(this.btn_Leave.transform.localPosition.x, -60f, 0f);
                    this.btn_MusicOnOff.transform.localPosition = new Vector3(this.btn_MusicOnOff.transform.localPosition.x, 72f, 0f);
                }
            }
            else
            {
                // Other modes get the same Leave and music positions; the invite button's
                // visibility is not touched here.
                this.btn_Leave.transform.localPosition = new Vector3(this.btn_Leave.transform.localPosition.x, -60f, 0f);
                this.btn_MusicOnOff.transform.localPosition = new Vector3(this.btn_MusicOnOff.transform.localPosition.x, 72f, 0f);
            }

            //默认设置一下
            if (MusicManage.GetMusicOnOff() == false)
            {
                // The music icon is synced to the stored setting each time the panel is shown,
                // since the setting can change elsewhere.
                GameTools.SetPicUISprite(spr_MusicOnOff, "by_fight_btn_music_off", false);
            }
            else
            {
                GameTools.SetPicUISprite(spr_MusicOnOff, "by_fight_btn_music_on", false);
            }

            LabReadMoreFormLib();
        }

        private void LabReadMoreFormLib()
        {
            // Nothing changes unless BY_BasePanel.isReadFromLib is set; otherwise the leave label
            // takes the library picture by_fight_pause_btn_off, with the flag passed as true.
            if (BY_BasePanel.isReadFromLib == false)
            {
                return;
            }

            GameTools.SetPicUISprite(spr_font_leave_libpic, "by_fight_pause_btn_off", true);
        }
    }
}
