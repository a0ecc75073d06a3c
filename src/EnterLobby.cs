/*
 * Runs the lobby's setup on each entry, steered by a static open-type code. Callers store a code
 * with SetOpenType before EnterLobbyDoThing runs. That method refreshes the top bar, music and
 * notices, takes either the return-from-fish-scene path or the first-login path, and then resets
 * the code. MyRoot.EnterFishSenceHideUI calls Clear on the way into a fish scene.
 */
using UnityEngine;

using PokerUtil;


using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Music;
using Happy_BuYu.Daily;



using Happy_BuYu.GrandPrix;

public class EnterLobby
{
    private const string TAG = "EnterLobbyDo ";

    /// <summary>
    /// Open-type codes: 0 means no target, 1 to 5 pick a lobby tab or panel to open on return, and
    /// 51 to 53 mark where the player came back from. Only BackEnterLobbyDo and the ranking-panel
    /// check read them.
    /// </summary>
    public const int t_do_None = 0;
    public const int t_showMainLobby = 1;
    public const int t_openAquarium = 2;
    public const int t_openFaction = 3;
    public const int t_openFactionRedPacket = 4;
    public const int t_openMatchMainUI = 5;

    public const int t_from_dailyMatch = 51; //从日赛返回

    public const int t_from_gameLeftDownBtn = 52;//newUser 停游戏左下角功能按钮来的 

	public const int t_from_grandPrix = 53; //从斗巫返回

    public static void SetOpenType(int type)
    {
        doType = type;
        if (CPrint.isPrint)
        {
            Debug.LogError("EnterLobbyDo  doType=" + doType);
        }
    }

    public static bool IsSameDoType(int type)
    {
        if (doType == type)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Shared by all callers and stays set until EnterLobbyDoThing finishes or Clear runs.
    /// </summary>
    private static int doType = 0;

    public static void EnterLobbyDoThing()
    {

        OpenUI_Priority();

        MusicManage.SetMusicOnOff(MusicManage.GetMusicOnOff());

        UI_Lb_Top.self.RefreshPlayerInfo();
        UI_Lb_Top.self.RefreshGoldEtc();
        UI_Lb_Top.self.RefreshFirstPayBtn();
        UI_ModeSelect.SetAQ_FishState((int)AquariumState.NO_PUSH);

        AQ_Aquarium.aquarium = null;        



        UI_ShowQingTongPaoZuo.LoadEquipSeat();
        NotifyLocal.LoadPrefsData_IsPush();
        BY_AlertPanel.AlertNetType3G();

		UI_Lb_Top.self.IsAlertQuestion(2,0);

        CHeart.StartSendHeart(0);

		UI_Lb_Bottom.self.SetNiudanHaveLuckCoinTag();//捕鱼有免费次数的红点
        // The global flag picks the branch. When it is true, the code goes through the doType
        // switch and reports the in-lobby heartbeat. When it is false, the first-login setup and
        // the login red-point refresh run instead.
        if (BY_GlobalData.isBackLobbyFromFishScene)
        {
            BackEnterLobbyDo();
            CHeart.Send_HeartNew(tagHeartStatus.HeartStatus_InLobby);
        }
        else
        {
            LoginEnterLobbyDo();//第一次打开游戏
            GameRedPointAndReSendAct.RefreshUIPoint_Alert((int)RedPoint_Alert_Kind.ON_LOGIN);
        }

        // Returning through the in-game left-down button skips the ranking panel. Any other code
        // opens it unless the iOS audit build is active.
        if (doType == t_from_gameLeftDownBtn)
        {
        }
        else if(!BY_GlobalData.IsIosAuditVer())
        {
            UIManager.OpenUI(UI_Id.UIId_Lb_RankingPanel, null);//设置昵称
        }
        
        // Reset last, after both branches and the panel check have read the code, so the next
        // entry starts with no target.
        doType = t_do_None;
    }


    private static void LoginEnterLobbyDo()
    {
        Task.SetDayList();
        BY_LbMainMediator.Instance.FirstEnterGame();
    }

    private static void BackEnterLobbyDo()
    {
        UI_NewTask.SendGetAward();
        UIManager.DestroyUI(UI_Id.UIId_RunningPackLlight_Game);
        UIManager.HideUI(UI_Id.UIId_ShowEnterAquariumUI);


        // Each code maps to one tab or request. For example, t_from_grandPrix (53) requests prize
        // and weekly rank data and then selects the Match tab. Codes not listed, including
        // t_do_None, fall to the last branch.
        if(doType == t_showMainLobby)
        {
            UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_No);
            UI_Lb_Bottom.SetForgeTeachShowAndHide(true);
        }
        else if(doType == t_openAquarium)
        {
            if(FunctionControl.GetFunctionIsOpen("238",false))
				UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Aquarium);
        }
        else if(doType == t_openFaction)
        {
            Faction.SendMsg_GetSelfClub(true, false);
            UI_Friend.SendMsg_GetFriendId();
        }
        else if(doType == t_openFactionRedPacket)
        {
            Faction.SendMsg_GetSelfClub(true, true);
            UI_Friend.SendMsg_GetFriendId();
        } 
        else if (doType == t_openMatchMainUI)
        {
            UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Match);
        }
        else if (doType == t_from_dailyMatch)
        {
            DailyNetSender.SendGetBigPrizeData();
            UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Match);
        }
		else if (doType == t_from_grandPrix)
		{
			GrandPrixNetSender.SendGetBigPrizeData();
			GrandPrixNetSender.SendWeekRankData();
			UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Match);
		}
        else if (doType == t_from_gameLeftDownBtn)
        {
            // During speed-match time the Match tab opens; otherwise the CopyMap tab opens.
            if (BY_SpeedMatchProfile.IsSpeedMatchTime())
                UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Match);
            else
                UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_CopyMap);
        }
        else
        {
            UI_Lb_Bottom.SetForgeTeachShowAndHide(true);
        }
    }

    public static void EnterLobbyDo_ShowSpecialAlert()
    {
    }

    private static void OpenUI_Priority()
    {
        UIManager.OpenUI(UI_Id.UIId_RunningPackLlight);
    }

    public static void Clear()
    {
        doType = t_do_None;
    }
}
