/*
 * Keeps the list of gifts other players sent to this player. SendMsg posts message 67 with only
 * the common head. HandleInfoRes reads the reply's count header, then that many GiveInfoDef
 * records from the same running offset, and rebuilds the static giveList from them. Finally it
 * tells the mail panel to refresh if that panel is open.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;
using PokerUtil;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 赠送记录: the gifts other players gave this player (the mail center's third tab), asked of
    /// the lobby server (67), newest first.
    /// </summary>
    public class GiveMsg
    {
        private const string TAG = "GiveMsg ";
        public const short MSG_GIVE_LIST = 67;

        public static List<GiveMessage> giveList = new List<GiveMessage>();

        public class GiveMessage
        {
            /// <summary>
            /// Keeps the server's millisecond value unchanged; it is not turned into a local time
            /// here.
            /// </summary>
            public long time;               //赠送时间(java毫秒)
            public int itemCount;
            public string itemName;
            public string sendName;
            public string sendHeadUrl;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class GiveListReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        /// <summary>Followed by iGiveNum GiveInfoDef.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public class GiveListResDef
        {
            public int iResult;
            public int iGiveNum;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class GiveInfoDef
        {
            /// <summary>
            /// The time comes first as an 8-byte long, so every field after it is read at an offset
            /// based on that width.
            /// </summary>
            public long lTime;
            public int iPropId;
            public int iCount;
            [MyAttribute(ConstLen.LEN_64)]
            public string szSendName = string.Empty;
            [MyAttribute(ConstLen.LEN_256)]
            public string szSendHeadUrl = string.Empty;
        }

        public static void SendMsg()
        {
            BY_LbHttpMsgReq.HttpSendMsg(MSG_GIVE_LIST, new GiveListReqDef(), true);
        }

        public static void HandleInfoRes(byte[] pMsg)
        {
            // One offset is shared by every read, so each GiveInfoDef is read where the previous
            // record ended.
            int offset = 0;
            GiveListResDef res = XConvert.ToObject<GiveListResDef>(pMsg, ref offset);
            // On failure the old giveList is kept and the flag is not set, so earlier data stays
            // on show.
            if (res.iResult != 0)
            {
                CPrint.printError(TAG + "HandleInfoRes iResult=" + res.iResult);
                return;
            }
            // The flag is set on any successful reply, even one with zero gifts.
            GameRedPointAndReSendAct.isSendGiveMail = true;
            // The list is rebuilt rather than merged; with iGiveNum 0 it ends up empty.
            giveList.Clear();
            for (int i = 0; i < res.iGiveNum; i++)
            {
                GiveInfoDef info = XConvert.ToObject<GiveInfoDef>(pMsg, ref offset);
                GiveMessage msg = new GiveMessage();
                msg.time = info.lTime;
                msg.itemCount = info.iCount;
                // The name is looked up from the prop id now, so the stored name does not change
                // if that lookup changes later.
                msg.itemName = Happy_BuYu.GlobalVO.BY_PropManage.GetPropName(info.iPropId);
                msg.sendName = info.szSendName;
                msg.sendHeadUrl = info.szSendHeadUrl;
                giveList.Add(msg);
            }
            // When the mail panel is closed the list is still updated, so it is ready the next
            // time the panel opens.
            if (UI_MGMessage.self != null)
            {
                UI_MGMessage.self.MsgResult();
            }
        }
    }
}
