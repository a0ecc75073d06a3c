/*
 * Holds the launch and login data read from the startup command line in static fields, one store
 * per platform. ParseCmdline picks a format from Application.platform: desktop expects
 * space-separated tokens, Android a hex-encoded login struct, and iOS a name and password joined
 * by a colon. The PC and Android setters copy the user ID and token into each other's struct and
 * push them to AppInfo, so either getter sees the same identity whichever path ran. Until
 * ParseCmdline or a setter runs, the getters return default-constructed objects.
 */
using UnityEngine;
using NetComm;
using NetComm.GameLogic;
namespace Utilities
{
    public class BootInfoUtils
    {
        protected static CHttpBaseMsg.UserLoginDataDef g_sLoginData = new CHttpBaseMsg.UserLoginDataDef();
        protected static PCCmdline g_sPCCmdline = new PCCmdline();
        protected static IosCmdline g_sIosCmdline = new IosCmdline();
        public static PCCmdline GetPCBootInfo()
        {
            return g_sPCCmdline;
        }
        public static void SetPCBootInfo(PCCmdline cmdline)
        {
            g_sPCCmdline = cmdline;
            // Mirrors the ID and token into the Android-side struct so GetAndroidBootInfo agrees
            // with the PC data.
            g_sLoginData.iUserID = g_sPCCmdline.iUserID;
            g_sLoginData.szUserToken = g_sPCCmdline.strUserToken;
            AppInfo.SetUserID(g_sPCCmdline.iUserID);
            AppInfo.SetToken(g_sPCCmdline.strUserToken);
        }
        public static IosCmdline GetIosCmdline()
        {
            return g_sIosCmdline;
        }
        public static CHttpBaseMsg.UserLoginDataDef GetAndroidBootInfo()
        {
            return g_sLoginData;
        }
        public static void SetAndroidBootInfo(CHttpBaseMsg.UserLoginDataDef cmdline)
        {
            g_sLoginData = cmdline;

            // Mirrors the ID and token back into the PC struct, the reverse of SetPCBootInfo,
            // before publishing them to AppInfo.
            g_sPCCmdline.iUserID = g_sLoginData.iUserID;
            g_sPCCmdline.strUserToken = g_sLoginData.szUserToken;
            AppInfo.SetUserID(g_sPCCmdline.iUserID);
            AppInfo.SetToken(g_sPCCmdline.strUserToken);
        }
        public static void ParseCmdline(string strCmdline)
        {
            if (Application.platform == RuntimePlatform.OSXEditor ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.WindowsPlayer)
            {
                string[] args = strCmdline.Split(new char[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                // Exactly nine tokens are required, and any other count leaves the earlier values
                // unchanged. Token 0 is never read.
                if (args.Length != 9)
                {
                    return;
                }
                g_sPCCmdline.strIP = args[1];
                // int.Parse throws FormatException on a non-numeric token, leaving the fields
                // assigned before it already changed.
                g_sPCCmdline.iPort = int.Parse(args[2]);
                g_sPCCmdline.iCentServerID = int.Parse(args[3]);
                g_sPCCmdline.iSubServerID = int.Parse(args[4]);
                g_sPCCmdline.iNetType = int.Parse(args[5]);
                g_sPCCmdline.iUserID = int.Parse(args[6]);
                g_sPCCmdline.strUserToken = args[7];
                g_sPCCmdline.iLobbyHWnd = int.Parse(args[8]);
                SetPCBootInfo(g_sPCCmdline);
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                // The whole command line is a hex string decoded into the struct. Its string
                // fields are then trimmed with EraseZeroTail before being published.
                g_sLoginData = StringUtils.HexString2Struct<CHttpBaseMsg.UserLoginDataDef>(strCmdline);
                g_sLoginData.szUserToken = StringUtils.EraseZeroTail(g_sLoginData.szUserToken);
                g_sLoginData.szUserName = StringUtils.EraseZeroTail(g_sLoginData.szUserName);
                g_sLoginData.szNickName = StringUtils.EraseZeroTail(g_sLoginData.szNickName);
                g_sLoginData.szPasswd = StringUtils.EraseZeroTail(g_sLoginData.szPasswd);
                SetAndroidBootInfo(g_sLoginData);
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (!string.IsNullOrEmpty(strCmdline))
                {
                    // Only the first two colon-separated parts are used, so "name:pass" gives
                    // szUserName "name" and szPasswd "pass". Unlike the other branches, this one
                    // does not update AppInfo.
                    string[] args = strCmdline.Split(':');
                    g_sIosCmdline.szUserName = args[0];
                    g_sIosCmdline.szPasswd = args[1];
                }
            }
        }
    }
    public class IosCmdline
    {
        public string szUserName;
        public string szPasswd;
    }
    public class PCCmdline
    {
        public string strIP;
        public int iPort;
        public int iCentServerID;
        public int iSubServerID;
        public int iNetType;
        public int iUserID;
        public string strUserToken;
        public int iLobbyHWnd;
    }
}
