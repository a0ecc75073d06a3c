using System.Runtime.InteropServices;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 好友信息: one record of the friend-info reply (GetFriendInfoResDef).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class FriendInfo
    {
        public int iUserId;
        [MyAttribute(32)]
        public string szNickName;
        public int iLevel;
        public int iVipLevel;
    }

    /// <summary>
    /// 好友详细信息 (BY_LBGlobalParam.m_listFriendInfo)
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class FriendInfoDetail : FriendInfo
    {
        public int iGender;
        [MyAttribute(256)]
        public string szHeadUrl;
        public long lMoney;
    }

    /// <summary>
    /// 排行信息: one record of the rank reply (GetRankInfoResDef).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class RankInfo
    {
        public int iRank;
        public int iUserId;
        [MyAttribute(32)]
        public string szNickName;
        public long lValue;
    }
}
