using System.Collections.Generic;
using System.Runtime.InteropServices;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

/// <summary>
/// 推送提醒: the player's three reminder switches (fast match, double match, aquarium), kept on
/// this device per user and reported to the lobby server together with the aquarium's next feed
/// and illness times, so the server can remind the player when the game is closed.
/// </summary>
public class NotifyLocal
{
    public const short MSG_PUSH_SET = 0x183;

    [StructLayout(LayoutKind.Sequential)]
    public class PushSetReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int isFastNeedPush;          // 1 提醒快速赛
        public int isDoublePush;            // 1 提醒双人赛
        public int isAQNeedPush;            // 1 提醒水族馆
        public long lNextFeedTime;          // 下次喂食提醒(毫秒, 1970起), 0 无
        public long lNextIllTime;           // 下次生病提醒(毫秒, 1970起), 0 无
    }

    /// <summary>The reminder texts of the config table (定位通知).</summary>
    public static List<ConfInfo_NotifyLocal> list_NotifyLocalCof = new List<ConfInfo_NotifyLocal>();

    const string KEY_FAST = "isFastNeedPush";
    const string KEY_DOUBLE = "isDoublePush";
    const string KEY_AQ = "isAQNeedPush";

    public static bool ParseConf(BY_ConfGameData data)
    {
        list_NotifyLocalCof = data.confDataArr_NotifyLocal;
        return true;
    }

    /// <summary>Reads the switches saved for this user; a switch never saved is on.</summary>
    public static void LoadPrefsData_IsPush()
    {
        BY_GlobalData.isFastNeedPush = PlayerPrefs.GetInt(KEY_FAST + BY_GlobalData.m_iUserId, 1);
        BY_GlobalData.isDoublePush = PlayerPrefs.GetInt(KEY_DOUBLE + BY_GlobalData.m_iUserId, 1);
        BY_GlobalData.isAQNeedPush = PlayerPrefs.GetInt(KEY_AQ + BY_GlobalData.m_iUserId, 1);
    }

    public static void SavePrefsData_IsPush()
    {
        PlayerPrefs.SetInt(KEY_FAST + BY_GlobalData.m_iUserId, BY_GlobalData.isFastNeedPush);
        PlayerPrefs.SetInt(KEY_DOUBLE + BY_GlobalData.m_iUserId, BY_GlobalData.isDoublePush);
        PlayerPrefs.SetInt(KEY_AQ + BY_GlobalData.m_iUserId, BY_GlobalData.isAQNeedPush);
        PlayerPrefs.Save();
    }

    /// <summary>Reports the switches and the aquarium's reminder times to the lobby server.</summary>
    public static void SetPushToServiceByFunction()
    {
        PushSetReqDef req = new PushSetReqDef();
        req.isFastNeedPush = BY_GlobalData.isFastNeedPush;
        req.isDoublePush = BY_GlobalData.isDoublePush;
        req.isAQNeedPush = BY_GlobalData.isAQNeedPush;
        req.lNextFeedTime = BY_GlobalData.nextfeedTime > 0 ? Tools.UnityTimeToJavaTime(BY_GlobalData.nextfeedTime) : 0;
        req.lNextIllTime = BY_GlobalData.nextillTime > 0 ? Tools.UnityTimeToJavaTime(BY_GlobalData.nextillTime) : 0;
        DispatcherUtil.SendMsg(MSG_PUSH_SET, req);
    }
}
