/*
 * Loads the login-gift tables and applies the login-time gift state the server sends. LoadConfig
 * appends rows from the daily and continue sections of loginGiftCof.xml into a BY_ConfGameData.
 * ParseConfig then points the static lists at that object's lists, so both share the same
 * instances. ReadLoginInfo decodes a LoginTaskInfoDef from a message buffer and spreads it over
 * the player node, BY_GlobalData and GameRedPointAndReSendAct. PriorityReduceAward_TodayFirstLogin
 * uses the player's daily-gift progress and the static daily list to subtract one daily award,
 * while EDLoginData and EDLoginTData each parse one config row and split its award string.
 */
using UnityEngine;
using System;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using Happy_BuYu;
using Happy_BuYu.Data;
using Happy_BuYu.Lobby;
using PokerCommon.Util;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// 每日登陆礼包
    /// </summary>
    public class EverydayLoginGiftData
    {
        public static System.Collections.Generic.List<EDLoginData> m_listEDLoginDataAttri = new System.Collections.Generic.List<EDLoginData>();
        public static System.Collections.Generic.List<EDLoginTData> m_listEDLoginTDataAttri = new System.Collections.Generic.List<EDLoginTData>();

        public static bool ParseConfig(Happy_BuYu.Data.BY_ConfGameData data)
        {
            // Assigns references, not copies: rows added to data's lists later also show up here,
            // and the earlier static lists are dropped.
            m_listEDLoginDataAttri = data.m_listEDLoginDataAttri;
            m_listEDLoginTDataAttri = data.m_listEDLoginTDataAttri;
            return true;
        }

        /// <summary>
        /// 登陆礼包配置 loginGiftCof.xml: [daily] the gift of each login day (7 a page), [continue] the
        /// gifts of the continuous-login bar (3 a phase).
        /// </summary>
        public static void LoadConfig(Utilities.ConfFileReader m_pConfReader, Happy_BuYu.Data.BY_ConfGameData m_ConfGameData)
        {
            // Rows are appended without clearing, so loading twice into the same BY_ConfGameData
            // doubles every entry; daily rows need five columns and continue rows six.
            foreach (System.Collections.Generic.List<string> row in ConfRows.Read(m_pConfReader, "loginGiftCof.xml", "daily"))
            {
                EDLoginData attr = new EDLoginData();
                attr.Init(row);
                m_ConfGameData.m_listEDLoginDataAttri.Add(attr);
            }
            foreach (System.Collections.Generic.List<string> row in ConfRows.Read(m_pConfReader, "loginGiftCof.xml", "continue"))
            {
                EDLoginTData attr = new EDLoginTData();
                attr.Init(row);
                m_ConfGameData.m_listEDLoginTDataAttri.Add(attr);
            }
        }

        /// <summary>
        /// 登录时的礼包与任务状态, sent after the props of the 0x1b reply: the login days and the gifts
        /// taken, the registered days and the newcomer task reached, and what can be collected (the
        /// lobby's red points).
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
        public class LoginTaskInfoDef
        {
            /// <summary>
            /// Declaration order and the fixed array sizes (7 and 12) define the layout ToObject
            /// reads, so fields must not be reordered; cDNumCount and cCNumCount say how many
            /// leading entries of each array are filled.
            /// </summary>
            public int iLoginDay;                       // 累计登录天数
            public int iRegisterDays;                   // 注册天数(注册当天为1)
            public int iContinousLoginDays;             // 连续登录天数
            public int iReceiveContinousLogin;          // 今天的每日礼包编号
            public byte cDNumCount;
            [MyAttribute(7)]
            public byte[] arrDNum = new byte[7];        // 本页已领的每日礼包编号
            public byte cCNumCount;
            [MyAttribute(12)]
            public byte[] arrCNum = new byte[12];       // 已领的连续登录礼包编号
            public int iNewTaskFinishMaxNum;            // 已完成的新手任务编号
            public int iTaskFinishCount;                // 可领奖的任务数
            public byte cCustomActi;                    // 可领奖的活动数
        }

        public static void ReadLoginInfo(byte[] pMsg, ref int offset, BY_LbPlayerNode player)
        {
            // ToObject takes offset by ref and advances it past the struct, so the caller can keep
            // reading the same buffer afterwards.
            LoginTaskInfoDef info = PokerUtil.XConvert.ToObject<LoginTaskInfoDef>(pMsg, ref offset);
            player.loginDay = info.iLoginDay;
            player.m_iContinousLoginDays = info.iContinousLoginDays;
            player.m_iReceiveContinousLogin = info.iReceiveContinousLogin;
            // Only the first cDNumCount bytes are kept; a count above 7 (or above 12 for the C
            // array) makes Array.Copy throw ArgumentException because the source array is shorter.
            player.everydayLoginDNumArr = new byte[info.cDNumCount];
            System.Array.Copy(info.arrDNum, player.everydayLoginDNumArr, info.cDNumCount);
            player.everydayLoginCNumArr = new byte[info.cCNumCount];
            System.Array.Copy(info.arrCNum, player.everydayLoginCNumArr, info.cCNumCount);
            BY_GlobalData.g_iRegisterDays = info.iRegisterDays;
            BY_GlobalData.newTaskFinishMaxNum = info.iNewTaskFinishMaxNum;
            // Takes player.coupon as it stands at this call, so the coupon must already be set on
            // the player.
            BY_GlobalData.lotteryTicketNum = player.coupon;
            GameRedPointAndReSendAct.taskFinishCount = info.iTaskFinishCount;
            GameRedPointAndReSendAct.customActi = info.cCustomActi;
        }

        /// <summary>
        /// 优先减奖励
        /// </summary>
        public static void PriorityReduceAward_TodayFirstLogin()
        {
            BY_LbPlayerNode playerNode = GDUtil.myPlay as BY_LbPlayerNode;

            // Continues only for a player who is not newer and whose m_iTodayFirstLogin is 1;
            // every other case returns at once.
            if (!BY_GlobalData.g_bIsNewer && playerNode.m_iTodayFirstLogin == 1)
            {//刷新减去奖励

            }
            else
            {//登陆扣除
                return;
            }

            int lastloginday = playerNode.m_iReceiveContinousLogin;

            byte[] everydayLoginDNumArr = playerNode.everydayLoginDNumArr;

            int curPageNumber = 0;

            // DayOfWeek gives Sunday as 0 and Monday as 1; Sunday is remapped to 7 so days run 1
            // to 7 within a page.
            int currentday = (int)BY_GlobalData.GetServerDateTime().DayOfWeek;

            if (currentday == 0)
            {//周日的时候，修正为7 
                currentday = 7;
            }

            // Pages hold seven daily gifts. With today's gift number set, the page is lastloginday
            // / 7, e.g. 10 gives page 1. Otherwise the page comes from the first taken gift number
            // (page 0 when none is taken) and the day is rebuilt from the weekday: taken gift 8 on
            // a Wednesday gives page 1 and lastloginday 1*7+3 = 10.
            if (lastloginday > 0)
            {//有连续登陆
                curPageNumber = lastloginday / 7;
            }
            else
            {
                //第一次进来是为0 
                if (everydayLoginDNumArr.Length <= 0)
                {
                    curPageNumber = 0;
                }
                else
                {
                    curPageNumber = everydayLoginDNumArr[0] / 7;
                }

                lastloginday = curPageNumber * 7 + currentday;//重新计算 上一次登陆时间
            }

            int allcout = curPageNumber * 7;

            // Scans only the current page's slice, indices 7*page to 7*page+6, clipped to the list
            // length; page 1 scans indices 7 to 13. The first entry whose num equals lastloginday
            // has its award subtracted, and nothing happens if none matches.
            for (int i = allcout; i < (curPageNumber + 1) * 7 && i < EverydayLoginGiftData.m_listEDLoginDataAttri.Count; i++)
            {
                EDLoginData attri = EverydayLoginGiftData.m_listEDLoginDataAttri[i];

                if (lastloginday == attri.num)
                {//找到了对应显示的数据  -- 奖励扣除
                    int awardids = attri.GetAwardNumId();
                    int awardcount = attri.GetAwardCount();

                    // Passes the negated count, e.g. awardStr "5,100" gives AddMoneyEtc(5, -100).
                    UI_Lb_Top.self.AddMoneyEtc(awardids, -awardcount);

                    break;
                }
            }
        }

    }


    /// <summary>
    /// 每日登陆奖励数据类 
    /// </summary>
    [Serializable]
    public class EDLoginData
    {
        public int num;//对应标识符

        private string name;//名称

        public string iconName;//icon图片

        public string awardStr;//奖励物品及其数量

        public string nameStrNum;//文字库编号


        public EDLoginData()
        { }

        public void Init(System.Collections.Generic.List<string> list_Info)
        {
            // A null or empty row leaves all fields at their defaults; any other row needs at
            // least five entries or indexing throws ArgumentOutOfRangeException, and int.Parse
            // throws on a non-numeric first entry.
            if (list_Info == null || list_Info.Count <= 0)
            { return; }

            num = int.Parse(list_Info[0]);
            name = list_Info[1];
            iconName = list_Info[2];
            awardStr = list_Info[3];
            nameStrNum = list_Info[4];
        }

        public string GetName()
        {
            // Replaces the name read from the row with the text library entry for nameStrNum on
            // each call.
            name = TextLib.GetText(nameStrNum);
            return name;
        }

        public int GetAwardCount()
        {
            // awardStr holds id and count separated by a comma, e.g. "1001,5" gives count 5 and id
            // 1001; fewer than two numbers gives count 0.
            int[] arr = Sdk.Tools.splitStrToIntArr(awardStr, ",", false);
            if (arr != null && arr.Length > 1)
            {
                return arr[1];
            }
            return 0;
        }

        public int GetAwardNumId()
        {
            int[] arr = Sdk.Tools.splitStrToIntArr(awardStr, ",", false);
            if (arr != null && arr.Length > 0)
            {
                return arr[0];
            }
            return 0;
        }

        public string GetAwardIconName()
        {
            int[] arr = Sdk.Tools.splitStrToIntArr(awardStr, ",", false);
            // Needs both id and count: ids 1000 to 2000 inclusive are guns, e.g. "1001,5" gives
            // qp_gunicon_1001, and other ids, e.g. "3,100", give prop_3; a lone id gives an empty
            // string.
            if (arr != null && arr.Length > 1)
            {
                if (arr[0] >= 1000 && arr[0] <= 2000)
                {//枪
                    return "qp_gunicon_" + arr[0];
                }
                else
                {//道具
                    return "prop_" + arr[0];
                }
            }
            return String.Empty;
        }
    }

    /// <summary>
    /// 领取累计豪礼数据类
    /// </summary>
    [Serializable]
    public class EDLoginTData
    {
        public int num;//对应标识符

        private string name;//名称

        public string iconName;//icon图片

        public int day;

        public string awardStr;//奖励物品及其数量

        public string nameStrNum;//文字库编号


        public EDLoginTData()
        { }

        public void Init(System.Collections.Generic.List<string> list_Info)
        {
            // Same rules as EDLoginData.Init, but the row needs six entries and both the first and
            // fourth must parse as ints; the remaining methods split awardStr the same way.
            if (list_Info == null || list_Info.Count <= 0)
            { return; }

            num = int.Parse(list_Info[0]);
            name = list_Info[1];
            iconName = list_Info[2];
            day = int.Parse(list_Info[3]);
            awardStr = list_Info[4];
            nameStrNum = list_Info[5];
        }

        public string GetName()
        {
            name = TextLib.GetText(nameStrNum);
            return name;
        }

        public int GetAwardCount()
        {
            int[] arr = Sdk.Tools.splitStrToIntArr(awardStr, ",", false);
            if (arr != null && arr.Length > 1)
            {
                return arr[1];
            }
            return 0;
        }

        public int GetAwardNumId()
        {
            int[] arr = Sdk.Tools.splitStrToIntArr(awardStr, ",", false);
            if (arr != null && arr.Length > 0)
            {
                return arr[0];
            }
            return 0;
        }

        public string GetAwardIconName()
        {
            int[] arr = Sdk.Tools.splitStrToIntArr(awardStr, ",", false);
            if (arr != null && arr.Length > 1)
            {
                if (arr[0] >= 1000 && arr[0] <= 2000)
                {//枪
                    return "qp_gunicon_" + arr[0];
                }
                else
                {//道具
                    return "prop_" + arr[0];
                }
            }
            return String.Empty;
        }

    }
}
