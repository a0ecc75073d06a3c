using Happy_BuYu.GlobalVO;
using Happy_BuYu.Login;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Net.Interface;
using UnityEngine;

/// <summary>
/// 登录中介者: the screens' side of the login replies (BY_LoginCommand keeps their data). The
/// version check goes on to the update check or stops on maintenance; a log in goes on to the
/// lobby or unlocks the login panel, counts the failure and says why.
/// </summary>
public class BY_LoginMainMediator : IGameLogicMediator
{
    private const string TAG = "BY_LoginMainMediator ";

    /// <summary>
    /// 是否运行在游戏下载包中 (the small package that downloads the game; this build is the game)
    /// </summary>
    public static bool isInGameDownloadPackage = false;

    /// <summary>
    /// 游戏下载地址 (only the download package has one)
    /// </summary>
    public static string m_strDownloadUrl = string.Empty;

    private static BY_LoginMainMediator g_sLoginMainMediator = null;

    private BY_LoginMainMediator()
    {
    }

    public static BY_LoginMainMediator getInstance()
    {
        if (g_sLoginMainMediator == null)
        {
            g_sLoginMainMediator = new BY_LoginMainMediator();
        }
        return g_sLoginMainMediator;
    }

    public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
    {
        // The screen lock shown while a request waits goes with its reply.
        UIManager.HideUI(UI_Id.UIId_ScreenCollider);
        if (UI_LoginBase.self == null)
        {
            return;
        }
        switch (iMsgType)
        {
            case BY_LoginCommand.MSG_VERSION_CHECK:
                HandleVersionCheckRes(BY_LoginCommand.m_versionCheckRes);
                break;
            case BY_LoginCommand.MSG_USER_LOGIN:
                HandleUserLoginRes(BY_LoginCommand.m_userLoginRes);
                break;
        }
    }

    public void HandleInsideMsg(string strMsgType, object msgContent)
    {
        SocketDetailInfo detail = msgContent as SocketDetailInfo;
        if (UI_LoginBase.self == null || detail == null
            || (strMsgType != SocketStatusInfo.SOCKET_NOT_LINK && strMsgType != SocketStatusInfo.SOCKET_ERROR))
        {
            return;
        }
        Debug.LogError(TAG + "网络失败 reqType=" + detail.reqType + ",error=" + detail.errorContent);
        UIManager.HideUI(UI_Id.UIId_ScreenCollider);
        if (detail.reqType == BY_LoginCommand.MSG_VERSION_CHECK)
        {
            // The check is asked again once the player confirms.
            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_047"), null, UI_LoginBase.self.StartCheckVer);
        }
        else if (detail.reqType == BY_LoginCommand.MSG_USER_LOGIN)
        {
            UI_LoginBase.self.SetState_LoginJalberoUser(false);
            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_047"));
        }
    }

    public void UpdateFiftyMs()
    {
    }

    private void HandleVersionCheckRes(VersionCheckResDef res)
    {
        Debug.LogWarning(TAG + "版本校验结果 iResult=" + res.iResult);
        // Maintenance closes the game unless the debug settings skip it.
        if (res.iResult != 0 && !GameSet.isJumpServer)
        {
            BY_AlertPanel.m_instance.DisplayExceptionExit(res.szNotice, null);
            return;
        }
        if (GameSet.isUseDolphin)
        {
            UI_LoginBase.self.StartCheckVer_Dolphin();
        }
        else
        {
            UI_LoginBase.self.StartCheckResVer();
        }
    }

    private void HandleUserLoginRes(UserLoginResDef res)
    {
        Debug.LogWarning(TAG + "登录结果 iResult=" + res.iResult + ",userId=" + res.iUserID);
        if (res.iResult == 0)
        {
            BY_GlobalData.g_bLoginSuccess = true;
            UI_LoginBase.self.SetLoginJalberoFailCount0();
            UI_LoginBase.EnterLobby();
        }
        else
        {
            UI_LoginBase.self.SetState_LoginJalberoUser(false);
            UI_LoginBase.self.DoLoginFailCount_Jalbero();
            BY_AlertPanel.m_instance.Display("登录失败，请稍后重试。错误码=" + res.iResult);
        }
    }
}
