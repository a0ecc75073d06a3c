/*
 * Sends the share-reward requests and turns their replies into granted items and screen updates.
 * Message 73 fills UI_ShareAward's list with invitees whose rewards can be claimed. Message 74
 * claims one invitee's reward, and 75 claims the share red packet. Both 74 and 75 answer with the
 * same award reply, which is added to the player's goods and shown in the award window; after 74
 * the claimed invitee is also removed from the list. HandleInfoRes uses its type argument to pick
 * which reply layout to read.
 */
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using PokerUtil;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 分享有礼的大厅消息: the rewards for the players this one invited (73 list, 74 claim, shown
    /// by UI_ShareAward) and the red packet a successful share gives (75).
    /// </summary>
    public class ShareNetSender
    {
        private const string TAG = "ShareNetSender ";
        public const short MSG_INVITE_AWARD_LIST = 73;
        public const short MSG_INVITE_AWARD_GET = 74;
        public const short MSG_SHARE_RED_PACKET = 75;

        /// <summary>
        /// 分享功能关闭(审核版本)
        /// </summary>
        public static bool isForbidShare;

        [StructLayout(LayoutKind.Sequential)]
        public class ShareReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int iUserId;             //74: 领取哪位被邀请玩家的奖励
        }

        /// <summary>75 and 74: the reward given.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ShareAwardResDef
        {
            public int iResult;
            public int iUserId;
            public int iPropId;
            public int iPropNum;
        }

        /// <summary>73: followed by iNum InviteAwardDef.</summary>
        [StructLayout(LayoutKind.Sequential)]
        public class InviteAwardListResDef
        {
            public int iResult;
            public int iNum;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class InviteAwardDef
        {
            public int iUserId;
            [MyAttribute(ConstLen.LEN_64)]
            public string szNickName = string.Empty;
            public int iPropId;
            public int iPropNum;
        }

        public static void Send_GetInviteAwardList()
        {
            // Only the list request and the red packet check this flag; Send_GetInviteAward sends
            // whatever the flag says.
            if (isForbidShare)
            {
                return;
            }
            BY_LbHttpMsgReq.HttpSendMsg(MSG_INVITE_AWARD_LIST, new ShareReqDef(), true);
        }

        public static void Send_GetInviteAward(int userId)
        {
            ShareReqDef req = new ShareReqDef();
            // iUserId is set only here, so requests 73 and 75 always send 0 in it.
            req.iUserId = userId;
            BY_LbHttpMsgReq.HttpSendMsg(MSG_INVITE_AWARD_GET, req, true);
        }

        /// <summary>
        /// 分享成功后领取分享红包
        /// </summary>
        public static void Send_shareRedPacket()
        {
            if (isForbidShare)
            {
                return;
            }
            BY_LbHttpMsgReq.HttpSendMsg(MSG_SHARE_RED_PACKET, new ShareReqDef(), true);
        }

        public static void HandleInfoRes(byte[] pMsg, int type)
        {
            // A null or empty reply is dropped before any read.
            if (pMsg == null || pMsg.Length <= 0)
            {
                return;
            }
            int offset = 0;
            if (type == MSG_INVITE_AWARD_LIST)
            {
                InviteAwardListResDef res = XConvert.ToObject<InviteAwardListResDef>(pMsg, ref offset);
                // When the share panel is not open the list reply is thrown away, because it is
                // stored only in that panel.
                if (res.iResult != 0 || UI_ShareAward.self == null)
                {
                    return;
                }
                UI_ShareAward.self.awardList.Clear();
                for (int i = 0; i < res.iNum; i++)
                {
                    // Each invitee record is read from where the previous one ended, sharing the
                    // same offset.
                    UI_ShareAward.self.awardList.Add(XConvert.ToObject<InviteAwardDef>(pMsg, ref offset));
                }
                UI_ShareAward.self.Refresh();
            }
            else if (type == MSG_INVITE_AWARD_GET || type == MSG_SHARE_RED_PACKET)
            {
                // 74 and 75 share one reply layout, so both are read the same way.
                ShareAwardResDef res = XConvert.ToObject<ShareAwardResDef>(pMsg, ref offset);
                if (res.iResult != 0)
                {
                    CPrint.printError(TAG + "type=" + type + ",iResult=" + res.iResult);
                    return;
                }
                // The single prop becomes a one-row table: iPropId 3 with iPropNum 10 gives
                // {{3,10}}, the same shape the award window expects.
                int[][] award = new int[][] { new int[] { res.iPropId, res.iPropNum } };
                // The goods are added before the award window opens, so balances are already
                // updated when it appears.
                GoodsNetSender.AddAward(award, 1, true);
                UI_ShowAwardUI04.ExParam exParam = new UI_ShowAwardUI04.ExParam();
                exParam.list_Award = award;
                exParam.fromType = UI_ShowAwardUI04.FromType.FromType_GameShareAward;
                UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, exParam);
                // Only a 74 claim changes the list; a 75 red packet leaves it as it was.
                if (type == MSG_INVITE_AWARD_GET && UI_ShareAward.self != null)
                {
                    // The match uses the user id from the reply, and every entry with that id is
                    // removed.
                    UI_ShareAward.self.awardList.RemoveAll(a => a.iUserId == res.iUserId);
                    UI_ShareAward.self.Refresh();
                }
            }
        }
    }
}
