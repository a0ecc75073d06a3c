/*
 * Keeps the player's mails in three static lists that the lobby server's replies fill and trim.
 * Requests leave through BY_LbHttpMsgReq.HttpSendMsg under message numbers 64, 68 and 199.
 * HandleInfoRes reads one header and then iMailNum mail records from the same buffer, and files
 * each record by its kind. Both claim replies go through HandleAwardRes, which matches the
 * returned mail ids against the lists, credits the combined rewards and removes those mails. After
 * a list reply, and after any claim reply that does not fail, the open mail center is asked to
 * redraw.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using PokerUtil;
using Sdk;

/// <summary>
/// 邮件: the player's mails as the lobby server keeps them: system mails (some carry a reward),
/// club invitations, and friends' mails (大喇叭, each with a reward). The mail center
/// (UI_MGMessage) asks for them, shows them and claims their rewards through here.
/// </summary>
public class SystemMsg
{
    private const string TAG = "SystemMsg ";
    public const short MSG_MAIL_LIST = 64;          // 邮件列表
    public const short MSG_MAIL_GET_AWARD = 68;     // 领取一封邮件的奖励
    public const short MSG_MAIL_GET_AWARD_MORE = 199; // 一键领取

    public const int MAIL_TYPE_SYSTEM = 1;          // 系统邮件与公会邀请
    public const int MAIL_TYPE_FRIEND = 2;          // 好友邮件(大喇叭)
    public const int KIND_SYSTEM = 0;
    public const int KIND_CLUB = 1;
    public const int KIND_FRIEND = 2;

    [StructLayout(LayoutKind.Sequential)]
    public class MailListReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iMailType;                       // MAIL_TYPE_*
        public int iSubType;                        // 1 系统, 2 公会, 3 两者
    }

    /// <summary>Followed by iMailNum MailInfoDef.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MailListResDef
    {
        public int iResult;
        public int iMailType;
        public int iMailNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MailInfoDef
    {
        public int iMailId;
        /// <summary>
        /// Picks the list a mail lands in: KIND_CLUB goes to sysList_club and KIND_FRIEND to
        /// sysList_friend. Any other value, KIND_SYSTEM included, goes to sysList.
        /// </summary>
        public int iKind;                           // KIND_*
        [MyAttribute(ConstLen.LEN_64)]
        public string szName = string.Empty;        // 发件人/标题
        [MyAttribute(ConstLen.LEN_512)]
        public string szInfo = string.Empty;        // 内容; 公会邀请为 "会社名,会社ID"
        public long lTime;                          // 发送时间(毫秒, 1970起)
        [MyAttribute(ConstLen.LEN_64)]
        public string szAwardId = string.Empty;     // 奖励物品ID, 逗号分隔
        [MyAttribute(ConstLen.LEN_64)]
        public string szAwardNum = string.Empty;    // 奖励数量, 与ID一一对应
        [MyAttribute(ConstLen.LEN_256)]
        public string szHeadUrl = string.Empty;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MailGetAwardReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iMailId;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MailGetAwardMoreReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        [MyAttribute(ConstLen.LEN_512)]
        public string szMailIds = string.Empty;     // 逗号分隔
    }

    /// <summary>The reply to both claims: the mails whose rewards were given, comma separated.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class MailGetAwardResDef
    {
        public int iResult;                         // 0 成功
        [MyAttribute(ConstLen.LEN_512)]
        public string szMailIds = string.Empty;
    }

    public class SystemMessage
    {
        public int id;
        public string name;
        public string info;
        public long time;                           // java毫秒
        public string awardId;
        public string awardNum;
        public string headUrl;

        /// <summary>A club invitation's club name (the first field of info).</summary>
        public string GetClupName()
        {
            // Empty fields are kept, so the club name stays at index 0. A null or empty info
            // splits to an empty array and gives an empty string.
            string[] arr = Tools.splitStr(info, ",", false);
            return arr.Length > 0 ? arr[0] : string.Empty;
        }

        /// <summary>The reward as {goods id, count} rows.</summary>
        public int[][] GetAward()
        {
            // Empty cells are kept and parse to 0, so each id stays at the same index as its
            // count.
            int[] ids = Tools.splitStrToIntArr(awardId, ",", false);
            int[] nums = Tools.splitStrToIntArr(awardNum, ",", false);
            // Only as many rows as the shorter list are made. For example, ids "1,2,3" with counts
            // "5,6" give {{1,5},{2,6}}, and id 3 is left out.
            int[][] award = new int[System.Math.Min(ids.Length, nums.Length)][];
            for (int i = 0; i < award.Length; i++)
            {
                award[i] = new int[] { ids[i], nums[i] };
            }
            return award;
        }
    }

    public static List<SystemMessage> sysList = new List<SystemMessage>();
    public static List<SystemMessage> sysList_club = new List<SystemMessage>();
    public static List<SystemMessage> sysList_friend = new List<SystemMessage>();

    /// <summary>True while the reward panel shows rewards claimed from the mails.</summary>
    public static bool isDailyAward;

    public static void SendMsg(int iMailType, int iSubType)
    {
        MailListReqDef req = new MailListReqDef();
        req.iMailType = iMailType;
        req.iSubType = iSubType;
        BY_LbHttpMsgReq.HttpSendMsg(MSG_MAIL_LIST, req, true);
    }

    public static void SendGetAward(SystemMessage msg)
    {
        BY_LbHttpMsgReq.HttpSendMsg(MSG_MAIL_GET_AWARD, new MailGetAwardReqDef { iMailId = msg.id }, true);
    }

    public static void SendGetAward_more(string ids)
    {
        BY_LbHttpMsgReq.HttpSendMsg(MSG_MAIL_GET_AWARD_MORE, new MailGetAwardMoreReqDef { szMailIds = ids }, true);
    }

    /// <summary>The mail list: replaces the lists of that mail type and redraws the mail center.</summary>
    public static void HandleInfoRes(byte[] pMsg)
    {
        // The same offset moves from the header into each MailInfoDef. The records must therefore
        // be read one after another, in order, right after the header.
        int offset = 0;
        MailListResDef res = XConvert.ToObject<MailListResDef>(pMsg, ref offset);
        if (res.iResult != 0)
        {
            CPrint.printError(TAG + "HandleInfoRes iResult=" + res.iResult);
            return;
        }
        // A friend reply clears only the friend list. Any other type clears the system and club
        // lists together, because one reply fills both of them. The flag set here is the one for
        // the type that was received.
        if (res.iMailType == MAIL_TYPE_FRIEND)
        {
            sysList_friend.Clear();
            GameRedPointAndReSendAct.isSendFriendMail = true;
        }
        else
        {
            sysList.Clear();
            sysList_club.Clear();
            GameRedPointAndReSendAct.isSendSysMail = true;
        }
        // With iMailNum at 0, the loop adds nothing, so the cleared lists stay empty.
        for (int i = 0; i < res.iMailNum; i++)
        {
            MailInfoDef info = XConvert.ToObject<MailInfoDef>(pMsg, ref offset);
            SystemMessage msg = new SystemMessage
            {
                id = info.iMailId,
                name = info.szName,
                info = info.szInfo,
                time = info.lTime,
                awardId = info.szAwardId,
                awardNum = info.szAwardNum,
                headUrl = info.szHeadUrl,
            };
            (info.iKind == KIND_CLUB ? sysList_club : info.iKind == KIND_FRIEND ? sysList_friend : sysList).Add(msg);
        }
        if (UI_MGMessage.self != null)
        {
            UI_MGMessage.self.MsgResult();
        }
    }

    public static void HandleInfoRes_GetAward(byte[] pMsg)
    {
        HandleAwardRes(pMsg);
    }

    public static void HandleInfoRes_GetAward_more(byte[] pMsg)
    {
        // The one-key claim state is reset before the result is checked, so a failed reply resets
        // it as well.
        UI_MGMessage.sendMoreMailType = -1;
        HandleAwardRes(pMsg);
    }

    /// <summary>Credits the rewards of the claimed mails, drops those mails and shows what was won.</summary>
    private static void HandleAwardRes(byte[] pMsg)
    {
        // The reply is read from the start of the buffer. It has no following records, so no
        // offset is kept.
        MailGetAwardResDef res = XConvert.ToObject<MailGetAwardResDef>(pMsg);
        if (res.iResult != 0)
        {
            CPrint.printError(TAG + "领取邮件奖励失败 iResult=" + res.iResult);
            return;
        }
        List<int[]> awards = new List<int[]>();
        // Empty parts are dropped here, so "3,,5" yields ids 3 and 5. An id not found in the lists
        // adds no reward.
        foreach (int id in Tools.splitStrToIntArr(res.szMailIds, ","))
        {
            // Only sysList and sysList_friend are searched. If an id is found in both, both mails
            // are credited and removed.
            foreach (List<SystemMessage> list in new[] { sysList, sysList_friend })
            {
                SystemMessage msg = list.Find(m => m.id == id);
                if (msg != null)
                {
                    awards.AddRange(msg.GetAward());
                    list.Remove(msg);
                }
            }
        }
        // When no returned id matched a listed mail, nothing is credited and no panel opens, but
        // the mail center is still redrawn below.
        if (awards.Count > 0)
        {
            GoodsNetSender.AddAward(awards.ToArray(), 0, true);
            // The flag is set before the reward panel opens.
            isDailyAward = true;
            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI_More, new object[] { awards.ToArray(), null }, 0f, 0f);
        }
        if (UI_MGMessage.self != null)
        {
            UI_MGMessage.self.MsgResult();
        }
    }
}
