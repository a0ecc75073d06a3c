/*
 * Holds the recall rewards read from shareCallAward.xml and the invite and recall state the server
 * reports for this player. LoadConfig turns each table row into a CallAward and appends it to the
 * config object's list. ParseConfig then points the static reward list at that same list. The
 * other static fields start at their defaults and carry no reset here, so they keep their values
 * until something assigns them.
 */
using System.Collections.Generic;
using Happy_BuYu.Data;
using Sdk;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// 分享/召回好友数据: the recall rewards (shareCallAward.xml: num, role count, awards
    /// "id,count|id,count") and what the server told about this player's invites and recalls.
    /// </summary>
    public class ShareData
    {
        private const string TAG = "ShareData ";

        /// <summary>
        /// 召回奖励, in rising role count
        /// </summary>
        public static List<CallAward> m_listCallAwardByMeAttri = new List<CallAward>();

        /// <summary>
        /// Counts recalls sent today, while haveCallBackRoleCount counts recalls that succeeded;
        /// the two are kept apart.
        /// </summary>
        public static int haveCallRoleCount;            //今日已召回人数(发出召回)
        public static int haveCallBackRoleCount;        //已召回成功人数
        /// <summary>
        /// Holds the num of each claimed reward, so a reward is matched by its num and not by its
        /// position in the list.
        /// </summary>
        public static List<int> haveGainCallBackAwardList = new List<int>();   //已领取的召回奖励(num)

        public static bool isSendGetUserRedPackeyInfo;
        public static bool isHaveBeInvite;              //是否被别人邀请过
        public static int myInviteUserCount;            //我邀请了多少人安装游戏
        public static bool isHaveShare;                 //是否召回玩家
        public static string inviteMeUserIdStr = string.Empty;  //邀请我的玩家id

        /// <summary>
        /// 领取红包列表奖励 (BY_ConfGameData.m_listGainRedPacketListAwardAttri, which no table fills)
        /// </summary>
        public class AwardInfo
        {
        }

        public class CallAward
        {
            public int num;
            public int roleCount;
            public int[][] awardArr;
            public bool isGain;
        }

        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            foreach (List<string> row in ConfRows.Read(m_pConfReader, "shareCallAward.xml"))
            {
                CallAward info = new CallAward();
                // The row's columns are num, role count and awards; int.Parse throws on a blank or
                // non-numeric cell, and that exception leaves LoadConfig.
                info.num = int.Parse(row[0]);
                info.roleCount = int.Parse(row[1]);
                // The award cell is split on "|" into entries and on "," into numbers, following
                // the table's id,count|id,count form.
                info.awardArr = Tools.splitStrToIntArr2(row[2], "|", ",");
                // Rows are appended and never cleared here, so loading the table twice lists every
                // reward twice.
                m_ConfGameData.m_listCallAwardListAttri.Add(info);
            }
        }

        public static bool ParseConfig(BY_ConfGameData data)
        {
            // The static field takes the same List object rather than a copy, so rows added to the
            // config list later appear here too; the method always returns true.
            m_listCallAwardByMeAttri = data.m_listCallAwardListAttri;
            return true;
        }
    }
}
