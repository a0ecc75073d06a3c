using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 公告条目: one notice of the notice file, after its NoticeInfo header; its body, iContentLen
    /// bytes of UTF-8, follows the record.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class NoticeContent
    {
        [MyAttribute(ConstLen.LEN_64)]
        public string szTitle = string.Empty;           // 标题
        [MyAttribute(ConstLen.LEN_64)]
        public string szContentDate = string.Empty;     // 日期
        public int iContentLen;                         // 正文长度
    }

    /// <summary>
    /// 兑换码奖励: one of the four award slots after ExchangeCodeResDef.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ExchangeCodeAward
    {
        public int iAwardId;                            // 奖励道具id
        public int iAwardNum;                           // 数量, 0 为空
    }
}
