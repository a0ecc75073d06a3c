using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// One prop the player owns, as the lobby and room servers send it (the player's m_dicUserProp
    /// keeps these by iPropID).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class PropInfoDef
    {
        public int iPropID;                 // 道具ID
        public int iPropNum;                // 数量
        public int iPropUsed;               // 已使用数量
        public int iLastTime;               // 剩余时间(秒), 0 不限时
    }
}
