/*
 * Handles the Escape key. At the login screen it asks whether to exit; in the lobby it asks
 * whether to leave the game, but only when no blocking flag, download, open UI or non-lobby mode
 * is active and the player's node allows closing. Other states do nothing.
 */
using System;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Util;
using Sdk;

public class EscapeKeyOperation
{
    private const string TAG = "EscapeKeyOperation";

    public static void OnClickEscape()
    {
        BY_GlobalData.State_Game curState = BY_GlobalData.GetGameState();
        if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Login)
        {
            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_030"), TextLib.GetText("alert_001"), new MessageCallBack(Tools.Exit), true, null, 0, null, true);
        }
        else if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
        {
            if(LoginGameOpenUI.isForbidClick || BY_LoginMainMediator.isInGameDownloadPackage)    return;       
            if (UIManager.CheckIsHaveUIOpen() || UI_ModeSelect.index_ModeSelected != BY_LobbyData.eNodeType.Lobby)   return;

            BY_LbPlayerNode _my = (GDUtil.myPlay as BY_LbPlayerNode);
            if (_my == null || !_my.m_bCanCloseWindow)  return;
            
            string showTip = _my.GetLeaveGameTip();
            // When the leave tip ends with this fixed phrase, SendDailyGetReq goes into the alert
            // as an extra callback beside exitGameFun; otherwise that slot is null.
            if (showTip.EndsWith("再战三百回合吧！"))
            {
                BY_AlertPanel.m_instance.Display(_my.GetLeaveGameTip(), TextLib.GetText("alert_001"), BY_AlertPanel.m_instance.exitGameFun, true, new MessageCallBack(BY_LbHttpMsgReq.SendDailyGetReq), 0, null, true);
            }
            else
            {
                BY_AlertPanel.m_instance.Display(_my.GetLeaveGameTip(), TextLib.GetText("alert_001"), BY_AlertPanel.m_instance.exitGameFun, true, null, 0, null, true);
            }         

        }
    }

        
}
