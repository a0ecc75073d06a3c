using System.Runtime.InteropServices;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// 大厅(http)消息通用消息头: every lobby request starts with it; HttpLogicDataPackDefault fills it
    /// with the message type, the user id and the token just before sending. Replies carry no head.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class LBMsgHeadDef
    {
        public int iMsgType;                        // 消息类型
        public int iUserID;                         // 用户ID
        [MyAttribute(MsgLen.szUserToken)]
        public string szUserToken = string.Empty;   // 用户Token
    }
}
