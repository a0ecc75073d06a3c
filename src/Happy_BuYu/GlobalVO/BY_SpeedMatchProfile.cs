/*
 * Holds the speed-match configuration as static state. LoadConfig parses speedMatch.xml into a
 * BY_ConfGameData. ParseConfig then takes that object's lists and values by reference and prepares
 * each time window. The lookups answer room-type, per-turn bet and opening-time questions.
 * ParseConfig must run before IsSpeedMatchTime or GetSpeedMatchOpenTime, because only
 * TimeIntervalAttri.Init builds the millisecond arrays they read. speedMatchAttri holds one room
 * row, and TimeIntervalAttri turns comma-separated start and end strings into offsets from
 * midnight.
 */
using Happy_BuYu.Data;
using System;
using System.Collections.Generic;
using Utilities;

namespace Happy_BuYu.GlobalVO
{
    public class BY_SpeedMatchProfile
    {
        //快速赛最小人数
        public static int ranking_Last;   
        //快速赛竞速烟花,达到指定名次，自动晋级奖励烟花
        public static int ranking_Promotion;
        //快速赛比赛规则
        public static    MatchRule m_speedMatchRule;
        
        //快速赛每轮次能进入的房间数
        public static int fastMatchRoomCount = 4;
        //多长时间进行一次匹配
        public static int time_FastMatch = 300;
        //每个房间最大人数
        public static int[] m_iMatchMaxSignNum  = new int[] { 40, 28, 16, 8 };
         //每回合的炮台倍率
        public static int[] m_iTurnBet = new int[]{10, 15, 20};
        //每回合的可射击数量
        public static int[] m_iTurnLeftShotNum = new int[] { 1000, 600, 300 };
       

        /// <summary>
        /// Filled only by ParseConfig; GetSpeedMatchAttrByRoomType searches it.
        /// </summary>
        private static List<speedMatchAttri> m_lisSpeedMatchAttri = new List<speedMatchAttri>();
         //快速赛比赛时间
        public static List<TimeIntervalAttri> m_lisSpeedMatchTime = new List<TimeIntervalAttri>();

        public static bool ParseConfig(BY_ConfGameData data)
        {
            // These assignments share the list instances held by data rather than copying them, so
            // later changes to data's lists show up here.
            m_lisSpeedMatchAttri = data.m_lisSpeedMatch;
            m_speedMatchRule = data.m_speedMatchRule;

            m_lisSpeedMatchTime = data.m_lisSpeedMatchTime;
            ranking_Last = data.ranking_Last;
            ranking_Promotion = data.ranking_Promotion;
            time_FastMatch = data.time_FastMatch;
            // Each interval must be initialised here, because IsSpeedMatchTime returns false while
            // szStartTimeArr is still null.
            for (int i = 0; i < m_lisSpeedMatchTime.Count;i++ )
            {
                m_lisSpeedMatchTime[i].Init();
            }

            return true;
        }

        /// <summary>
        /// Reads speedMatch.xml: [speedMatchCof] the counts, the day's windows and the rule text keys;
        /// [speedMatchRoom] index_N = room type, ticket prop, price, award ids, award counts, least bet.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
        {
            // Reads the file from disk under Application.dataPath with File.ReadAllText, not
            // through Resources; a missing file throws.
            m_pConfReader.LoadStr(System.IO.File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/speedMatch.xml"));
            m_ConfGameData.ranking_Last = m_pConfReader.GetInt("speedMatchCof", "ranking_Last", 0);
            m_ConfGameData.ranking_Promotion = m_pConfReader.GetInt("speedMatchCof", "ranking_Promotion", 0);
            m_ConfGameData.time_FastMatch = m_pConfReader.GetInt("speedMatchCof", "time_FastMatch", 300);
            // Only one interval object is added; several daily windows live in its comma-separated
            // startTime and endTime strings.
            TimeIntervalAttri time = new TimeIntervalAttri();
            time.szStartTime = m_pConfReader.GetString("speedMatchCof", "startTime", string.Empty);
            time.szEndTime = m_pConfReader.GetString("speedMatchCof", "endTime", string.Empty);
            m_ConfGameData.m_lisSpeedMatchTime.Add(time);
            m_ConfGameData.m_speedMatchRule.m_szSignRule = m_pConfReader.GetString("speedMatchCof", "signRule", string.Empty);
            m_ConfGameData.m_speedMatchRule.m_szMatchRule = m_pConfReader.GetString("speedMatchCof", "matchRule", string.Empty);
            // Keys index_1 to index_100 are all tried; gaps are allowed, because a missing or
            // short row is skipped rather than ending the loop.
            for (int index = 1; index <= 100; index++)
            {
                string tmpStr = m_pConfReader.GetString("speedMatchRoom", string.Format("index_{0}", index), string.Empty);
                // Fields are tab-separated. A row with fewer than six fields is skipped, while a
                // non-numeric field makes int.Parse throw.
                List<string> list = string.IsNullOrEmpty(tmpStr) ? null : Sdk.Tools.SplitToStrArr(tmpStr, '\t');
                if (list == null || list.Count < 6)
                {
                    continue;
                }
                speedMatchAttri attri = new speedMatchAttri();
                attri.iRoomType = int.Parse(list[0]);
                attri.iTicketPropId = int.Parse(list[1]);
                attri.iTicketPrice = int.Parse(list[2]);
                // The award ids and award counts are parallel lists, which GetAwardDes pairs by
                // index.
                attri.lisAwardIDs.AddRange(Sdk.Tools.splitStrToIntArr(list[3]));
                attri.lisAwardNums.AddRange(Sdk.Tools.splitStrToIntArr(list[4]));
                attri.iGunMinBet = int.Parse(list[5]);
                m_ConfGameData.m_lisSpeedMatch.Add(attri);
            }
        }

        /// <summary>
        /// The first row with a matching room type wins; null is returned when none matches, so
        /// callers must check for it.
        /// </summary>
        public static speedMatchAttri GetSpeedMatchAttrByRoomType(int iRoomType)
        {
            for (int i = 0; i < m_lisSpeedMatchAttri.Count; i++)
            {
                if (m_lisSpeedMatchAttri[i].iRoomType == iRoomType)
                {
                    return m_lisSpeedMatchAttri[i];
                }
            }
            return null;
        }

        public static int GetGunBetByTurn(int iCurTurn)
        {
            // For example, turn 1 gives 10, turn 3 gives 20, and turn 0 or turn 4 gives 0.
            if (iCurTurn > 0 && iCurTurn < fastMatchRoomCount)
            {
                return m_iTurnBet[iCurTurn - 1];
            }

            return 0;
        }

        /// <summary>
        /// reduceTime pulls each window's end earlier. A window counts as open only while start
        /// &lt; now &lt; end - reduceTime, with both bounds exclusive, in the same units as the
        /// stored offsets.
        /// </summary>
        public static bool IsSpeedMatchTime(int reduceTime = 0)
        {
            long zeroTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
            DateTime currTime = BY_GlobalData.GetServerDateTime();
            long currTimeTick = BY_GlobalData.GetServerTime();

            // Only the first interval is consulted, and it must exist: an empty list throws here,
            // while GetSpeedMatchOpenTime returns an empty string.
            TimeIntervalAttri timeAttri = m_lisSpeedMatchTime[0];
            // Null when Init found no start strings or was never called.
            if (timeAttri.szStartTimeArr == null)
            {
                return false;
            }

            for (int i = 0; i < timeAttri.szStartTimeArr.Length; ++i)
            {
                // Start and end arrays are paired by index, so the i-th start and the i-th end
                // form one window.
                long startTme = zeroTime + timeAttri.szStartTimeArr[i];
                long endTime  = zeroTime + timeAttri.szEndTimeArr[i];

                if (currTimeTick > startTme && currTimeTick < (endTime - reduceTime))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Formats at most the first two windows. For example, start strings "10:00,20:00" and end
        /// strings "12:00,22:00" give "10:00-12:00" and "20:00-22:00" on separate lines.
        /// </summary>
        public static string GetSpeedMatchOpenTime()
        {
            string szTime = string.Empty;

            if (m_lisSpeedMatchTime.Count <= 0)
            {
                return szTime;
            }

            string[] starTimeArr = m_lisSpeedMatchTime[0].startTimeStrArr;
            string[] endTimeArr = m_lisSpeedMatchTime[0].endTimeStrArr;

            if (starTimeArr != null && starTimeArr.Length > 0)
            {
                szTime = starTimeArr[0] + "-" + endTimeArr[0];
                if (starTimeArr.Length > 1)
                {
                    szTime = szTime + "\n" + starTimeArr[1] + "-" + endTimeArr[1];
                }
            }

            return szTime;
        }
    }

    [Serializable]
    public class speedMatchAttri
    {
        public int iRoomType;
        public int iTicketPropId;
        public int iTicketPrice;

        /// <summary>
        /// Parallel to lisAwardNums: entry i of each describes one award.
        /// </summary>
        public List<int> lisAwardIDs = new List<int>();
        public List<int> lisAwardNums = new List<int>();
        public int iGunMinBet;

        public speedMatchAttri()
        {
        }

        /// <summary>
        /// index must be valid in both lists. The result is the prop name, "X" and the count, for
        /// example prop name "Gold" with count 500 gives "GoldX500".
        /// </summary>
        public string GetAwardDes(int index)
        {
            int DropID = lisAwardIDs[index];
            int dropNum = lisAwardNums[index];
            return BY_PropManage.GetPropName(DropID) + "X" + dropNum;
        }
    }

    [Serializable]
    public class TimeIntervalAttri
    {
        public string szStartTime;
        public string szEndTime;

        public string[] startTimeStrArr;
        public string[] endTimeStrArr;

        public long[] szStartTimeArr;
        public long[] szEndTimeArr;

        public TimeIntervalAttri()
        {
        }

        /// <summary>
        /// Splits szStartTime and szEndTime on commas and resets the numeric arrays before
        /// rebuilding them from those strings.
        /// </summary>
        public void Init()
        {
            startTimeStrArr = Sdk.Tools.splitStr(szStartTime, ",",false);
            endTimeStrArr = Sdk.Tools.splitStr(szEndTime, ",", false);
            szStartTimeArr = null;
            szEndTimeArr = null;
            //得到开启时间点的毫秒
            if (startTimeStrArr != null)
            {
                for (int i = 0; i < startTimeStrArr.Length; i++)
                {
                    // ":00" is appended before conversion. endTimeStrArr is read with the same
                    // index, so every start entry needs a matching end entry.
                    long starTime = Sdk.Tools.getTimeFromString(startTimeStrArr[i] + ":00") * 1000L;
                    long endTime = Sdk.Tools.getTimeFromString(endTimeStrArr[i] + ":00") * 1000L;

                    szStartTimeArr = Sdk.Tools.addToLongArr(szStartTimeArr, starTime);
                    szEndTimeArr = Sdk.Tools.addToLongArr(szEndTimeArr, endTime);
                }
            }
        }
    }
}
