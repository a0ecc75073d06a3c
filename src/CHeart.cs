using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

/// <summary>Where the player is, as the heartbeat reports it.</summary>
public enum tagHeartStatus
{
    HeartStatus_InLobby = 0,        // 大厅(水族馆、抓抓乐地图)
    HeartStatus_InGame = 1,         // 渔场、抓抓乐关卡中
}

/// <summary>
/// 心跳: while started, tells the lobby server every HEART_INTERVAL seconds that the player is
/// still here and where (tagHeartStatus); the reply brings the server's clock. It goes straight
/// to the lobby dispatcher, so it neither waits in BY_LbHttpMsgReq's queue nor counts as the
/// player's activity.
/// </summary>
public class CHeart : MonoBehaviour
{
    public const short MSG_HEART = 0x182;
    const float HEART_INTERVAL = 60f;

    [StructLayout(LayoutKind.Sequential)]
    public class HeartReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iStatus;                 // tagHeartStatus
    }

    [StructLayout(LayoutKind.Sequential)]
    public class HeartResDef
    {
        public int iResult;                 // 0 成功
        public long lServerTime;            // 服务器时间(毫秒, 1970起)
    }

    static CHeart self;
    static tagHeartStatus status = tagHeartStatus.HeartStatus_InLobby;

    /// <summary>Starts (or restarts) the heartbeat with status (a tagHeartStatus value): one now, then one every interval.</summary>
    public static void StartSendHeart(int iStatus = 0)
    {
        status = (tagHeartStatus)iStatus;
        if (self == null)
        {
            GameObject go = new GameObject("CHeart");
            DontDestroyOnLoad(go);
            self = go.AddComponent<CHeart>();
        }
        self.CancelInvoke("SendHeart");
        self.InvokeRepeating("SendHeart", 0f, HEART_INTERVAL);
    }

    public static void StopSendHeart()
    {
        if (self != null)
        {
            self.CancelInvoke("SendHeart");
        }
    }

    /// <summary>Sends one heartbeat at once with the new status, which later beats keep.</summary>
    public static void Send_HeartNew(tagHeartStatus newStatus)
    {
        status = newStatus;
        Send();
    }

    public static void NetResultDo_Heart(byte[] pMsg)
    {
        HeartResDef res = XConvert.ToObject<HeartResDef>(pMsg);
        if (res.iResult == 0 && res.lServerTime > 0)
        {
            BY_GlobalData.SetServerTime(res.lServerTime);
        }
    }

    static void Send()
    {
        DispatcherUtil.SendMsg(MSG_HEART, new HeartReqDef { iStatus = (int)status });
    }

    void SendHeart()
    {
        Send();
    }
}
