/*
 * Static store of activity settings. LoadConfig reads two XML files under Application.dataPath
 * into a BY_ConfGameData. ParseConfig then copies that object's lists and arrays into the static
 * fields, and the lookup methods scan those fields. The lookups need ParseConfig to have run
 * first, because the type arrays stay null until then and looping over a null array throws. Rank
 * awards and special activities come from numbered index entries; the other values are single keys
 * with defaults.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Sdk;
using Happy_BuYu.Data;
using Utilities;

namespace Happy_BuYu.CustomActivity
{
    public class BY_CustomizeActivityData
    {
        public static int[] ActivityTabSortArr;
        public static int[] allTypeActivityArr;       //所有活动类型
        /// <summary>
        /// Milliseconds since year 1, set by ParseConfig; 0 until then.
        /// </summary>
        public static long lTestRebateStartTime = 0;                 //测试返利规则开始时间
        public static long lTestRebateEndTime = 0;                    //测试返利规则截止时间
        public static int iTestRebateGetDay;                       //测试返利第N天
        public static int iNoviceContinuousDays;      //新手任务领取奖励N天

        public static int[] visitorHideActivityTypeArr;   //游客模式下屏蔽的活动类型
        public static int[] visitorHideTaskTypeArr;       //游客模式下屏蔽的任务类型

        public static string qqRedEnvelopelink;

        /// <summary>
        /// The int-based lookups compare raw numbers from the config against these values, so
        /// changing a member's number changes which config entries match it.
        /// </summary>
        public enum ActivityType
        {
            CA_LoginAward = 1,        //登录奖励
            CA_AccumulativeLogin = 2, //累积登陆
            CA_ContinuousLogin = 3,   //连续登陆

            CA_KillBonusFish = 4, //击杀奖鱼
            CA_AdvancePassLevel = 5,


            CA_FastMatchFinish = 6, //参加疯狂赛
            CA_FastMatchChampion = 7, //比赛第一

            CA_ActivityFish = 8, //活动鱼类型
            CA_ActivityPropExchange = 9, //积分兑换
            CA_RechargeRebate = 10,  //充值返利
            CA_ConsumerRebate = 11,  //消耗返利
            CA_LotteryExchange = 12, //福券兑换
            CA_Share = 15,           //活动分享
            CA_BraveReachThreeStarLevelAmount = 16, //勇者之路达到三星关卡数
            CA_ActivityPropExchangeGift = 17,  //包含礼品序号
            CA_ActivityPropExchangeLimitedProp = 18,  //湖底宝藏 包含限量的道具
            CA_PartakePVPMiner = 19, //参与海底争鹰
            CA_WinPVPMiner = 20,     //赢得海底争鹰

            CA_GunRatioRise = 51, //开启超级炮倍率
            CA_CompleteNoviceTask = 52, //任务完成
            CA_LevelReach = 53, //等级达到
            CA_OpenGashaponMachines = 54,//开启扭蛋机
            CA_AquariumRaiseFish = 55,//水族养鱼 
            CA_AquariumHaveOrnament = 55,//水族养鱼 
            CA_AddFriend = 56, //添加好友
            CA_AquariumAssist = 58,//水族养鱼备养送积分 
            CA_PartakeDaliyMatch = 59, //参与每日赛
            CA_WinDaliyMatch = 60,     //赢得每日赛
            CA_FactionGrabRedPacket = 61,  //帮会红包大雨
            CA_KillRedPacketFish = 62,  //击杀红包鱼
            //----------------------------------------------
            CA_FastMatchRaceRank = 101,//疯狂赛排名

            CA_TestRebate = 102,//测试返利
            CA_NoviceActivity = 103,//新手活动
            CA_WeiXinRedPacket = 104,//微信红包
            CA_FreeGetCoins = 105,//免费领金币
            CA_SinglePicActivity = 106,   //单图活动
        }

        /// <summary>
        /// ParseConfig replaces these lists by reference with the ones held in BY_ConfGameData, so
        /// afterwards both point at the same list.
        /// </summary>
        private static List<ActivityFastMatchRankAward> list_ActivityFastMatchRankAwardData = new List<ActivityFastMatchRankAward>();
        private static List<SpecialActivityCof> list_SpecialActivityData = new List<SpecialActivityCof>();

        public static string sActivityKey = string.Empty;  //活动key

        /// <summary>
        /// Only the key is reset; the loaded lists and arrays stay in place.
        /// </summary>
        public static void ClearAllData()
        {
            sActivityKey = string.Empty;
        }

        //根据排名 获得排名奖励结构数据
        public static ActivityFastMatchRankAward GetRankAwardDataByRank(int rank)
        {
            // Ranges are inclusive, and the first matching entry in config order wins. An entry
            // with upper 1 and lower 3 matches ranks 1 to 3; a rank that no entry covers returns
            // null.
            for (int i = 0; i < list_ActivityFastMatchRankAwardData.Count; i++)
            {
                if (list_ActivityFastMatchRankAwardData[i].iUpperLimit <= rank && list_ActivityFastMatchRankAwardData[i].iLowerLimit >= rank)
                {
                    return list_ActivityFastMatchRankAwardData[i];
                }
            }
            return null;
        }
        // 根据activityType判断是不是生效的活动类型
        public static bool GetActivityTypeIsExistByType(int type)
        {
            bool isExist = false;
            // A type listed more than once still just returns true; a null array throws here.
            for (int i = 0; i < allTypeActivityArr.Length; i ++)
            {
               if (type == allTypeActivityArr[i])
                {
                    isExist = true;
                    break;
                }
            }
            return isExist;
        }
        // 根据type判断在游客模式下是否屏蔽活动
        public static bool GetVisitorActivityIsHideByType(int type)
        {
            bool isHide = false;
            for (int i = 0; i < visitorHideActivityTypeArr.Length; i++)
            {
                if (type == visitorHideActivityTypeArr[i])
                {
                    isHide = true;
                    break;
                }
            }
            return isHide;
        }
        // 根据type判断在游客模式下是否屏蔽任务
        public static bool GetVisitorTaskIsHideByType(int type)
        {
            bool isHide = false;
            for (int i = 0; i < visitorHideTaskTypeArr.Length; i++)
            {
                if (type == visitorHideTaskTypeArr[i])
                {
                    isHide = true;
                    break;
                }
            }
            return isHide;
        }

        /// <summary>
        /// Returns the stored list itself, so a caller that changes it changes the shared config.
        /// </summary>
        public static List<SpecialActivityCof> GetSpecialActivity()
        {
            return list_SpecialActivityData;
        }
        /// <summary>
        /// 解析服务器的数据
        /// </summary>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            list_ActivityFastMatchRankAwardData = data.m_ListActivityFastMatchRankAwrd;
            list_SpecialActivityData = data.m_ListSpecialActivity;
             ActivityTabSortArr=data.activityTabSortArr;
             iNoviceContinuousDays = data.iNoviceContinuousDays;
             iTestRebateGetDay = data.iTestRebateGetDay;
             // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds: one second is
             // 10,000,000 ticks, which becomes 1000.
             lTestRebateStartTime = Tools.getDateTimeByStr(data.sTestRebateStartTime).Ticks / 10000;
             lTestRebateEndTime = Tools.getDateTimeByStr(data.sTestRebateEndTime).Ticks / 10000;
             allTypeActivityArr = data.allTypeActivityArr;
             visitorHideActivityTypeArr = data.visitorHideActivityTypeArr;
             visitorHideTaskTypeArr = data.visitorHideTaskTypeArr;
             qqRedEnvelopelink = data.qqRedEnvelopelink;
            // Always reports success.
            return true;
        }
		
		 public static void LoadConfig(ConfFileReader m_pConfReader,BY_ConfGameData m_ConfGameData)
        {
            string str = string.Empty;

            // Reads synchronously; File.ReadAllText throws if the file is absent.
            str = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/CustomActivityCof.xml");
            m_pConfReader.LoadStr(str);
   
            //解析活动配置
            int i = 0;
            // Probes keys index_1 to index_100, because i is raised before the read. Missing keys
            // are skipped, so the numbering may have gaps, and entries past 100 are never read.
            while (i < 100)
            {
                i++;
                string sInfo = m_pConfReader.GetString("info", string.Format("index_{0}", i), string.Empty);
                if (string.IsNullOrEmpty(sInfo))
                {
                    continue;
                }

                var list_Info = Tools.SplitToStrArr(sInfo, new char[] { '\t' });
                if (list_Info == null)
                {
                    continue;
                }
                //活动基本信息初始化
                ActivityFastMatchRankAward _belongInstanceBase = new ActivityFastMatchRankAward();
                // Entries are appended rather than replacing old ones, so calling LoadConfig twice
                // on the same data object duplicates them.
                _belongInstanceBase.Init(list_Info);

                // 加入配置列表
                m_ConfGameData.m_ListActivityFastMatchRankAwrd.Add(_belongInstanceBase);
            }


            m_ConfGameData.sTestRebateStartTime= m_pConfReader.GetString("rebate", "startTime", string.Empty);
            m_ConfGameData.sTestRebateEndTime= m_pConfReader.GetString("rebate", "endTime", string.Empty);
            // Defaults apply when a key is absent: 1 for the rebate day and, below, 7 for the
            // novice days.
            m_ConfGameData.iTestRebateGetDay = m_pConfReader.GetInt("rebate", "GetDay",1);

            m_ConfGameData.iNoviceContinuousDays = m_pConfReader.GetInt("novice", "continuousDays", 7);

            // Comma-separated type numbers, which GetActivityTypeIsExistByType matches later.
            m_ConfGameData.allTypeActivityArr = Tools.splitStrToIntArr(m_pConfReader.GetString("activityStyle", "activityStyle", string.Empty),",",false);
            m_ConfGameData.activityTabSortArr = Tools.splitStrToIntArr(m_pConfReader.GetString("activityTabSort", "activityTabSort", string.Empty), ",", false);

            m_ConfGameData.visitorHideActivityTypeArr = Tools.splitStrToIntArr(m_pConfReader.GetString("visitorHideActivityType", "visitorHideActivityType", string.Empty), ",", false);
            m_ConfGameData.visitorHideTaskTypeArr = Tools.splitStrToIntArr(m_pConfReader.GetString("visitorHideTaskType", "visitorHideTaskType", string.Empty), ",", false);
             // The reader is reloaded here, so every value from the first file has to be read
             // above this line.
             str = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/specialActivity.xml");
            m_pConfReader.LoadStr(str);

            //解析特殊活动 特色玩法
             i = 0;
            // Same 1 to 100 probing as above, this time filling the special activity list.
            while (i < 100)
            {
                i++;
                string sInfo = m_pConfReader.GetString("info", string.Format("index_{0}", i), string.Empty);
                if (string.IsNullOrEmpty(sInfo))
                {
                    continue;
                }
                var list_Info = Tools.SplitToStrArr(sInfo, new char[] { '\t' });
                if (list_Info == null)
                {
                    continue;
                }
                //活动基本信息初始化
                SpecialActivityCof _belongInstanceBase = new SpecialActivityCof();
                _belongInstanceBase.Init(list_Info);
                // 加入配置列表
                m_ConfGameData.m_ListSpecialActivity.Add(_belongInstanceBase);
            }
            m_ConfGameData.qqRedEnvelopelink= m_pConfReader.GetString("qqRedEnvelopelinkdata", "qqRedEnvelopelink", string.Empty);
        }
    }
} // end namespace 
