/*
 * Loads daily match schedules from a tab-separated config, turns their time strings into
 * millisecond values and nested award arrays, and answers schedule queries against server time.
 * LoadConfig reads each row into a DailyMatchTimeCof through Init and appends it to the game
 * config data. ParseConfig then makes that list the shared static list and calls Parse on every
 * entry, so it must run before any query method. The query methods walk the shared list and add
 * each match's millisecond offsets to midnight of the server day. From this they pick matches to
 * announce, to offer for application, that are running now, or that start next.
 */
using Happy_BuYu.GlobalVO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Utilities;

namespace Happy_BuYu.Daily
{
    /// <summary>
    /// Keeps all state in static members, so every query sees the list most recently installed by
    /// ParseConfig.
    /// </summary>
    public class DailyMatchTimeData
    {
        private const string TAG = "DailyMatchTimeData ";

        /// <summary>
        /// One schedule row: Init fills the raw string and array fields, Parse derives the
        /// millisecond and nested-array fields from them, and the query methods read both.
        /// </summary>
        [Serializable]
        public class DailyMatchTimeCof
        {
            /// <summary>
            /// Key used by GetMatchDataByNum, ReadyMatchTime, MatchTimeIng and MatchRoomShowIng;
            /// each of these stops at the first entry with a matching num.
            /// </summary>
            public int num;
            public string matchName;
            /// <summary>
            /// Compared with MatchTimeType.OneDayTime and MatchTimeType.AssignTimeWeek; an entry
            /// with any other value is passed over by the list queries and by NextMatchTime.
            /// </summary>
            public byte timeType;
            /// <summary>
            /// Weekdays numbered 1 for Monday through 7 for Sunday, matching the remapped DayOfWeek
            /// value in the query methods.
            /// </summary>
            public int[] assignDateArr;
            public long assignDateLong;
            public string[] startTimeStrArr;
            /// <summary>
            /// Start offsets in milliseconds after midnight. Each is added to the server day's
            /// midnight, and NextMatchTime rolls one forward by 86,400,000 ms to reach the next
            /// day.
            /// </summary>
            public long[] startTimeLongArr;
            public string persistTimeStr;
            /// <summary>
            /// Running window in milliseconds after each start, used by the notice, running and
            /// next-start queries.
            /// </summary>
            public long persistTime;
            public string showTimeStr;
            /// <summary>
            /// Offset from midnight before which the list queries leave the match out entirely.
            /// </summary>
            public long showTimeLong;
            public string lastTimeStr;
            /// <summary>
            /// Window in milliseconds after each start, used instead of persistTime by
            /// GetMatchApplyData and MatchRoomShowIng.
            /// </summary>
            public long lastTime;
            public string awardTimeStr;
            public string strConsume;
            public int[][] consumeItem;
            public string awardStr;
            public int sortIndex;
            public string strPath;
            /// <summary>
            /// "start - end" text, written by GetMatchNoticeData and GetMatchIngData onto the
            /// shared list entry itself.
            /// </summary>
            public string matchTimeStr;
            /// <summary>
            /// Slot index set only on copies built in GetMatchApplyData; -1 there means no slot on
            /// the current day qualified.
            /// </summary>
            public int timeIndex;

            /// <summary>
            /// Indexed as [rank group][entry][item][value], built by Parse from awardStr.
            /// </summary>
            public int[][][][] awardData;
            public byte guestIsOpen;
            public string startDateTime;
            /// <summary>
            /// Milliseconds (DateTime ticks divided by 10,000) bounding the days on which the
            /// notice, apply and running queries list this match.
            /// </summary>
            public long startDateTimeLong;
            public string endDateTime;
            public long endDateTimeLong;
            public byte activityFlag;
            public string awardIcon;
            public string awardText;
            public int joinMinBet;
            public int[] freeTakeItem;
            public int[] freeTakeSkill;
            /// <summary>
            /// Pairs of { element i-4, element i } taken from freeTakeItem, or from freeTakeSkill
            /// when fewer than two pairs came from items.
            /// </summary>
            public int[][] freeTakeData;

            public DailyMatchTimeCof()
            {
            }

            /// <summary>
            /// Builds a new object whose array fields point at the same arrays as the source, so
            /// changing an element through the copy changes the source too. strConsume,
            /// startDateTime, endDateTime, freeTakeItem, freeTakeSkill and timeIndex keep their
            /// defaults. A copy therefore carries only already parsed values, and Parse, which
            /// reads freeTakeItem.Length, cannot be run on it.
            /// </summary>
            public static DailyMatchTimeCof CreateMatch(DailyMatchTimeCof matchTime)
            {
                return new DailyMatchTimeCof
                {
                    num = matchTime.num,
                    matchName = matchTime.matchName,
                    timeType = matchTime.timeType,
                    assignDateArr = matchTime.assignDateArr,
                    assignDateLong = matchTime.assignDateLong,
                    startTimeStrArr = matchTime.startTimeStrArr,
                    startTimeLongArr = matchTime.startTimeLongArr,
                    persistTimeStr = matchTime.persistTimeStr,
                    persistTime = matchTime.persistTime,
                    showTimeStr = matchTime.showTimeStr,
                    showTimeLong = matchTime.showTimeLong,
                    lastTimeStr = matchTime.lastTimeStr,
                    lastTime = matchTime.lastTime,
                    awardTimeStr = matchTime.awardTimeStr,
                    consumeItem = matchTime.consumeItem,
                    awardStr = matchTime.awardStr,
                    sortIndex = matchTime.sortIndex,
                    strPath = matchTime.strPath,
                    matchTimeStr = matchTime.matchTimeStr,
                    awardData = matchTime.awardData,
                    guestIsOpen = matchTime.guestIsOpen,
                    startDateTimeLong = matchTime.startDateTimeLong,
                    endDateTimeLong = matchTime.endDateTimeLong,
                    activityFlag = matchTime.activityFlag,
                    awardIcon = matchTime.awardIcon,
                    awardText = matchTime.awardText,
                    joinMinBet = matchTime.joinMinBet,
                    freeTakeData = matchTime.freeTakeData
                };
            }

            /// <summary>
            /// Maps tab-separated columns by fixed position: 0–9, 12, 14, 15, 17–22 and 24–26;
            /// columns 10, 11, 13, 16 and 23 are not read. A non-empty row needs at least 27
            /// entries, or the indexer throws. int.Parse and byte.Parse throw on malformed numbers,
            /// and byte.Parse also throws on values outside 0–255.
            /// </summary>
            public void Init(List<string> list_Info)
            {
                // A null or empty row leaves every field at its default, yet LoadConfig still adds
                // the object to the list.
                if (list_Info == null || list_Info.Count <= 0)
                {
                    return;
                }
                this.num = int.Parse(list_Info[0]);
                this.matchName = list_Info[1];
                this.timeType = byte.Parse(list_Info[2]);
                this.assignDateArr = Sdk.Tools.splitStrToIntArr(list_Info[3], ",", false);
                this.startTimeStrArr = Sdk.Tools.splitStr(list_Info[4], ",", false);
                this.persistTimeStr = list_Info[5];
                this.showTimeStr = list_Info[6];
                this.lastTimeStr = list_Info[7];
                this.awardTimeStr = list_Info[8];
                this.strConsume = list_Info[9];
                this.awardStr = list_Info[12];
                this.sortIndex = int.Parse(list_Info[14]);
                this.strPath = list_Info[15];
                this.guestIsOpen = byte.Parse(list_Info[17]);
                this.startDateTime = list_Info[18];
                this.endDateTime = list_Info[19];
                this.activityFlag = byte.Parse(list_Info[20]);
                this.awardIcon = list_Info[21];
                this.awardText = list_Info[22];
                this.joinMinBet = int.Parse(list_Info[24]);
                this.freeTakeItem = Sdk.Tools.splitStrToIntArr(list_Info[25], ",", false);
                this.freeTakeSkill = Sdk.Tools.splitStrToIntArr(list_Info[26], ",", false);
            }

            /// <summary>
            /// Each call appends to startTimeLongArr and freeTakeData, so running it twice on the
            /// same object duplicates their entries.
            /// </summary>
            public void Parse()
            {
                for (int i = 0; startTimeStrArr != null && i < startTimeStrArr.Length; i++)
                {
                    // getTimeFromString's result is multiplied by 1000 so that the offsets end up
                    // in milliseconds.
                    long longTime = Sdk.Tools.getTimeFromString(startTimeStrArr[i]) * 1000L;
                    startTimeLongArr = Sdk.Tools.addToLongArr(startTimeLongArr, longTime);
                }
                showTimeLong = Sdk.Tools.getTimeFromString(showTimeStr) * 1000L;
                // Minutes to milliseconds in int arithmetic: "30" gives 1,800,000. The product
                // overflows for values above 35,791 before it is widened to long.
                persistTime = int.Parse(persistTimeStr) * 60 * 1000;
                // Hours to milliseconds, parsed with the invariant culture so "1.5" reads the same
                // on any locale: 1.5 × 3,600,000 = 5,400,000.
                lastTime = (long)(float.Parse(lastTimeStr, System.Globalization.CultureInfo.InvariantCulture) * 60 * 60 * 1000);
                // DateTime ticks are 100 ns each, so dividing by 10,000 yields milliseconds.
                startDateTimeLong = Sdk.Tools.getDateTimeByStr(startDateTime).Ticks / 10000;
                endDateTimeLong = Sdk.Tools.getDateTimeByStr(endDateTime).Ticks / 10000;

                consumeItem = Sdk.Tools.splitStrToIntArr2(strConsume, "-", ",", false);
                // Pairs each element from index 4 on with the element four places earlier,
                // skipping pairs whose later value is zero or less. For [a,b,c,d,0,5,0,0], only
                // i=5 qualifies and yields {b,5}. freeTakeItem must not be null here.
                for (int i = 4; i < freeTakeItem.Length; i++)
                {
                    if (freeTakeItem[i] > 0)
                    {
                        freeTakeData = Sdk.Tools.addToIntArr2(freeTakeData, new[] { freeTakeItem[i - 4], freeTakeItem[i] });
                    }
                }
                // The skill array is consulted only when items produced no pairs or just one;
                // otherwise its pairs are never added.
                if (freeTakeData == null || freeTakeData.Length < 2)
                {
                    for (int i = 4; i < freeTakeSkill.Length; i++)
                    {
                        if (freeTakeSkill[i] > 0)
                        {
                            freeTakeData = Sdk.Tools.addToIntArr2(freeTakeData, new[] { freeTakeSkill[i - 4], freeTakeSkill[i] });
                        }
                    }
                }

                // Splitting on "--" comes first; splitting on "-" first would also break every
                // "--" into pieces and lose the rank-group boundaries.
                string[] byRank = Sdk.Tools.splitStr(awardStr, "--", false);
                string[][] byRanks = new string[byRank.Length][];
                for (int i = 0; i < byRank.Length; i++)
                {
                    byRanks[i] = Sdk.Tools.splitStr(byRank[i], "-", false);
                }
                // Example: awardStr "1,2|3,4-5,6--7,8" gives groups "1,2|3,4-5,6" and "7,8". The
                // first group's entries then become [[1,2],[3,4]] and [[5,6]], and the second
                // group's single entry becomes [[7,8]].
                awardData = new int[byRanks.Length][][][];
                for (int i = 0; i < byRanks.Length; i++)
                {
                    string[] byNum = byRanks[i];
                    awardData[i] = new int[byNum.Length][][];
                    for (int j = 0; j < byNum.Length; j++)
                    {
                        awardData[i][j] = Sdk.Tools.splitStrToIntArr2(byNum[j], "|", ",", false);
                    }
                }
            }
        }

        /// <summary>
        /// Replaced wholesale by ParseConfig; every query method reads this list and none of them
        /// adds to or removes from it.
        /// </summary>
        static List<DailyMatchTimeCof> list_DailyMatchTime = new List<DailyMatchTimeCof>();

        public static Dictionary<int, int> dic_ChallengeTime = new Dictionary<int, int>();

        public static Dictionary<int, int> dic_needItem = new Dictionary<int, int>();

        public static Dictionary<int, int> dic_freeSkill = new Dictionary<int, int>();

        public static int freeViolentIndex = 0;
        public static int freeAvatarIndex = 0;

        /// <summary>
        /// Ids 104/105 share one sprite name and 106/107 share another; any id not listed returns
        /// an empty string.
        /// </summary>
        public static string GetIconByItemId(int itemId)
        {
            if (itemId == 309)
            {
                return "prop_309";
            }
            else if (itemId == 310)
            {
                return "prop_310";
            }
            else if (itemId == 364)
            {
                return "prop_364";
            }
            else if (itemId == 368)
            {
                return "prop_368";
            }
            else if (itemId == 104 || itemId == 105)
            {
                return "by_fight_freedom_daojufenshen";
            }
            else if (itemId == 106 || itemId == 107)
            {
                return "by_fight_freedom_daojukuangbao";
            }
            return string.Empty;
        }

        #region Server

        /// <summary>
        /// Lists matches to announce. A match qualifies if it is inside its date range, is past
        /// today's show time and, for weekly matches, falls on an assigned weekday. It also needs a
        /// slot that is running within persistTime or has not started yet. Each match is added at
        /// most once, using its first qualifying slot, and a match whose slots have all ended is
        /// left out.
        /// </summary>
        public static List<DailyMatchTimeCof> GetMatchNoticeData()
        {
            long serverTime = BY_GlobalData.GetServerTime();
            DateTime serverDateTime = BY_GlobalData.GetServerDateTime();
            List<DailyMatchTimeCof> matchList = new List<DailyMatchTimeCof>();
            for (int i = 0; i < list_DailyMatchTime.Count; i++)
            {
                DailyMatchTimeCof matchTimeCof = list_DailyMatchTime[i];
                // Midnight of the current server day; every slot's absolute start is this plus an
                // offset.
                long dayTime = Sdk.Tools.GetTime_TodaySomeTime(serverDateTime, 0, 0, 0);
                // Compares today's midnight, not the current time, so a match stays eligible for
                // the whole of its last day.
                if (matchTimeCof.startDateTimeLong > dayTime || dayTime > matchTimeCof.endDateTimeLong)
                {
                    continue;
                }
                if (matchTimeCof.timeType == (byte)Happy_BuYu.MatchTimeType.OneDayTime)
                {
                    if (serverTime < dayTime + matchTimeCof.showTimeLong)
                    {
                        continue;
                    }
                    for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                    {
                        long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                        // With a slot at 36,000,000 (10:00) and persistTime 1,800,000, 10:20
                        // passes as running and 09:00 as upcoming, while 10:40 fails both and the
                        // loop moves to the next slot.
                        if ((serverTime >= startTime && serverTime <= startTime + matchTimeCof.persistTime) || serverTime < startTime)
                        {
                            // Writes to the entry in the shared list, so the text persists and
                            // GetMatchIngData may overwrite it.
                            matchTimeCof.matchTimeStr = Sdk.Tools.getTimeStr7(startTime) + " - " + Sdk.Tools.getTimeStr7(startTime + matchTimeCof.persistTime);
                            matchList.Add(matchTimeCof);
                            break;
                        }
                    }

                }
                else if (matchTimeCof.timeType == (int)Happy_BuYu.MatchTimeType.AssignTimeWeek)//定时赛
                {
                    // DayOfWeek gives Sunday as 0, so it becomes 7 to match the 1–7 numbering in
                    // assignDateArr.
                    int nWeek = (int)serverDateTime.DayOfWeek;
                    if (nWeek == 0)
                    {
                        nWeek = 7;
                    }
                    if (!(Sdk.Tools.intArrContain(matchTimeCof.assignDateArr, nWeek)))
                    {
                        continue;
                    }
                    if (serverTime < dayTime + matchTimeCof.showTimeLong)
                    {
                        continue;
                    }
                    for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                    {
                        long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                        if ((serverTime >= startTime && serverTime <= startTime + matchTimeCof.persistTime) || serverTime < startTime)
                        {
                            matchTimeCof.matchTimeStr = Sdk.Tools.getTimeStr7(startTime) + " - " + Sdk.Tools.getTimeStr7(startTime + matchTimeCof.persistTime);
                            matchList.Add(matchTimeCof);
                            break;
                        }
                    }
                }
            }
            return matchList;
        }

        /// <summary>
        /// Builds the application list from copies rather than the shared entries. Matches closed
        /// to guests are omitted for guest players. The window is lastTime rather than persistTime.
        /// The result is ordered by GetSortValue, highest first.
        /// </summary>
        public static List<DailyMatchTimeCof> GetMatchApplyData()
        {
            long serverTime = BY_GlobalData.GetServerTime();
            DateTime serverDateTime = BY_GlobalData.GetServerDateTime();
            List<DailyMatchTimeCof> matchList = new List<DailyMatchTimeCof>();
            for (int i = 0; i < list_DailyMatchTime.Count; i++)
            {
                DailyMatchTimeCof matchTimeCof = list_DailyMatchTime[i];
				long dayTime = Sdk.Tools.GetTime_TodaySomeTime(serverDateTime, 0, 0, 0);
                // Skips the match only when both conditions hold: guests are switched off for it
                // and the current player is a guest.
                if (matchTimeCof.guestIsOpen == (byte)Happy_BuYu.EGestType.Off &&
                    BY_GlobalData.IsGuest())
                {
                    continue;
                }
                if (matchTimeCof.startDateTimeLong > dayTime || dayTime > matchTimeCof.endDateTimeLong)
                {
                    continue;
                }
                if (matchTimeCof.timeType == (byte)Happy_BuYu.MatchTimeType.OneDayTime)
                {
                    if (serverTime < dayTime + matchTimeCof.showTimeLong)
                    {
                        continue;
                    }
                    for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                    {
                        long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                        // Daily matches get one copy per qualifying slot, since there is no break:
                        // three upcoming slots yield three entries with timeIndex 0, 1 and 2.
                        if ((serverTime >= startTime && serverTime <= startTime + matchTimeCof.lastTime) || serverTime < startTime)
                        {
                            DailyMatchTimeCof matchInfo = DailyMatchTimeCof.CreateMatch(matchTimeCof);
                            matchInfo.timeIndex = j;
                            matchList.Add(matchInfo);
                        }
                    }
                }
                else if (matchTimeCof.timeType == (int)Happy_BuYu.MatchTimeType.AssignTimeWeek)//定时赛
                {
                    if (serverTime < dayTime + matchTimeCof.showTimeLong)
                    {
                        continue;
                    }
                    // Weekly matches past show time always yield exactly one copy, even on days
                    // not in assignDateArr, where timeIndex stays -1.
                    DailyMatchTimeCof matchInfo = DailyMatchTimeCof.CreateMatch(matchTimeCof);
                    matchInfo.timeIndex = -1;
                    int nWeek = (int)serverDateTime.DayOfWeek;
                    if (nWeek == 0)
                    {
                        nWeek = 7;
                    }
                    if (Sdk.Tools.intArrContain(matchTimeCof.assignDateArr, nWeek))
                    {
                        // Without a break, the highest qualifying slot index is the one left in
                        // timeIndex.
                        for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                        {
                            long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                            if ((serverTime >= startTime && serverTime <= startTime + matchTimeCof.lastTime) || serverTime < startTime)
                            {
                                matchInfo.timeIndex = j;
                            }
                        }
                    }
                    matchList.Add(matchInfo);
                }
            }
            // Copies of the same match share one sort value, because GetSortValue looks the match
            // up by num. OrderByDescending is stable, so such copies keep their slot order.
            matchList = matchList.OrderByDescending((DailyMatchTimeCof a) => { return GetSortValue(a, serverTime); }).ToList();
            return matchList;
        }

        /// <summary>
        /// Like GetMatchNoticeData, but only slots running right now within persistTime count;
        /// upcoming slots are ignored.
        /// </summary>
        public static List<DailyMatchTimeCof> GetMatchIngData()
        {
            long serverTime = BY_GlobalData.GetServerTime();
            DateTime serverDateTime = BY_GlobalData.GetServerDateTime();
            List<DailyMatchTimeCof> matchList = new List<DailyMatchTimeCof>();
            for (int i = 0; i < list_DailyMatchTime.Count; i++)
            {
                DailyMatchTimeCof matchTimeCof = list_DailyMatchTime[i];
                long dayTime = Sdk.Tools.GetTime_TodaySomeTime(serverDateTime, 0, 0, 0);
                if (matchTimeCof.startDateTimeLong > dayTime || dayTime > matchTimeCof.endDateTimeLong)
                {
                    continue;
                }
                if (matchTimeCof.timeType == (byte)Happy_BuYu.MatchTimeType.OneDayTime)
                {
                    if (serverTime < dayTime + matchTimeCof.showTimeLong)
                    {
                        continue;
                    }
                    for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                    {
                        long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                        if (serverTime >= startTime && serverTime <= startTime + matchTimeCof.persistTime)
                        {
                            matchTimeCof.matchTimeStr = Sdk.Tools.getTimeStr7(startTime) + " - " + Sdk.Tools.getTimeStr7(startTime + matchTimeCof.persistTime);
                            matchList.Add(matchTimeCof);
                            break;
                        }
                    }

                }
                else if (matchTimeCof.timeType == (int)Happy_BuYu.MatchTimeType.AssignTimeWeek)//定时赛
                {
                    int nWeek = (int)serverDateTime.DayOfWeek;
                    //此处取出来的是1、2、3、4、5、6、0 ，要换回1、2、3、4、5、6、7，然后拿出来的数据去比较assignDateArr 看日期是否相同 
                    if (nWeek == 0)
                    {
                        nWeek = 7;
                    }

                    if (!(Sdk.Tools.intArrContain(matchTimeCof.assignDateArr, nWeek)))
                    {
                        continue;
                    }
                    if (serverTime < dayTime + matchTimeCof.showTimeLong)
                    {
                        continue;
                    }
                    for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                    {
                        long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                        if (serverTime >= startTime && serverTime <= startTime + matchTimeCof.persistTime)
                        {
                            matchTimeCof.matchTimeStr = Sdk.Tools.getTimeStr7(startTime) + " - " + Sdk.Tools.getTimeStr7(startTime + matchTimeCof.persistTime);
                            matchList.Add(matchTimeCof);
                            break;
                        }
                    }
                }
            }
            return matchList;
        }

        /// <summary>
        /// For weekly matches, returns the smallest value GetTime_DayOfNextWeek24Point gives across
        /// the assigned days. It returns 0 for null, for other types, or for an empty
        /// assignDateArr.
        /// </summary>
        public static long GetNextMatchTime(DailyMatchTimeCof matchTimeCof)
        {
            if (matchTimeCof != null && matchTimeCof.timeType == (int)Happy_BuYu.MatchTimeType.AssignTimeWeek)
            {
                long minTime = 0;
                DateTime serverDateTime = BY_GlobalData.GetServerDateTime();
                for (int i = 0; i < matchTimeCof.assignDateArr.Length; i++)
                {
                    long dayTime = 0;
                    // Days 1–6 are passed as 2–7 and day 7 as 1: for assignDateArr [3,7], the
                    // calls receive 4 and 1.
                    if (matchTimeCof.assignDateArr[i] != 7)
                    {
                        dayTime = Sdk.Tools.GetTime_DayOfNextWeek24Point(serverDateTime, matchTimeCof.assignDateArr[i] + 1);
                    }
                    else
                    {
                        dayTime = Sdk.Tools.GetTime_DayOfNextWeek24Point(serverDateTime, matchTimeCof.assignDateArr[i] - 6);
                    }
                    if (minTime == 0 || dayTime < minTime)
                    {
                        minTime = dayTime;
                    }
                }
                return minTime;
            }
            return 0;
        }

        /// <summary>
        /// 下一个赛事开始时间，ms
        /// </summary>
        /// <returns></returns>
        public static long NextMatchTime()
        {
            // Returns 0 at once if any qualifying slot is running. Otherwise it returns the
            // earliest upcoming start found, and also 0 when none is found. Unlike the list
            // queries, it does not check the start and end dates.
            long serverTime = BY_GlobalData.GetServerTime();
            DateTime serverDateTime = BY_GlobalData.GetServerDateTime();
            long nextTime = 0;
            for (int i = 0; i < list_DailyMatchTime.Count; i++)
            {
                DailyMatchTimeCof matchTimeCof = list_DailyMatchTime[i];
                long dayTime = Sdk.Tools.GetTime_TodaySomeTime(serverDateTime, 0, 0, 0);
                if (matchTimeCof.timeType == (byte)Happy_BuYu.MatchTimeType.OneDayTime)
                {
                    if (serverTime < dayTime + matchTimeCof.showTimeLong)
                    {
                        continue;
                    }
                    for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                    {
                        long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                        if (serverTime >= startTime && serverTime <= startTime + matchTimeCof.persistTime)
                        {
                            return 0;
                        }
                        else if (serverTime < startTime)
                        {
                            if (nextTime == 0 || startTime < nextTime)
                            {
                                nextTime = startTime;
                            }
                        }
                        else if (serverTime >= startTime + matchTimeCof.persistTime)
                        {
                            // A daily slot that has finished today counts again tomorrow: 10:00
                            // today becomes 10:00 plus 86,400,000 ms.
                            long nextStartTime = startTime + 86400000L;
                            if (nextTime == 0 || nextStartTime < nextTime)
                            {
                                nextTime = nextStartTime;
                            }

                        }
                    }
                }
                else if (matchTimeCof.timeType == (int)Happy_BuYu.MatchTimeType.AssignTimeWeek)//定时赛
                {
                    int nWeek = (int)serverDateTime.DayOfWeek;
                    //此处取出来的是1、2、3、4、5、6、0 ，要换回1、2、3、4、5、6、7，然后拿出来的数据去比较assignDateArr 看日期是否相同 
                    if (nWeek == 0)
                    {
                        nWeek = 7;
                    }

                    if (!(Sdk.Tools.intArrContain(matchTimeCof.assignDateArr, nWeek)))
                    {
                        continue;
                    }
                    if (serverTime < dayTime + matchTimeCof.showTimeLong)
                    {
                        continue;
                    }
                    // Weekly slots only count on an assigned day and have no roll-over, so a
                    // finished weekly slot contributes nothing.
                    for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                    {
                        long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                        if (serverTime >= startTime && serverTime <= startTime + matchTimeCof.persistTime)
                        {
                            return 0;
                        }
                        else if (serverTime < startTime)
                        {
                            if (nextTime == 0 || startTime < nextTime)
                            {
                                nextTime = startTime;
                            }
                        }
                    }
                }
            }
            return nextTime;
        }

        /// <summary>
        /// Ranks a match into bands, from highest to lowest: weekly running (100000), weekly ready
        /// (60000), daily running (10000), daily ready (6000), weekly other (3000) and daily other
        /// (1000). sortIndex orders matches within a band. The bands stay apart only while
        /// sortIndex is below 2000. For example, a daily running match with sortIndex 5 scores
        /// 10005 and sorts below a weekly ready one with sortIndex 2, which scores 60002.
        /// </summary>
        public static int GetSortValue(DailyMatchTimeCof x, long serverTime)
        {
            int iSort = 0;
            if (x.timeType == (int)Happy_BuYu.MatchTimeType.AssignTimeWeek)
            {
                if (MatchTimeIng(x.num, serverTime) >= 0)
                {
                    // Here MatchTimeIng receives serverTime as its time, so its second check
                    // always passes and only the running test decides.
                    iSort += 100000 + x.sortIndex;
                }
                else if (ReadyMatchTime(x.num) >= 0)
                {
                    iSort += 60000 + x.sortIndex;
                }
                else
                {
                    iSort += 3000 + x.sortIndex;
                }
            }
            else
            {
                if (MatchTimeIng(x.num, serverTime) >= 0)
                {
                    iSort += 10000 + x.sortIndex;
                }
                else if (ReadyMatchTime(x.num) >= 0)
                {
                    iSort += 6000 + x.sortIndex;
                }
                else
                {
                    iSort += 1000 + x.sortIndex;
                }
            }
            return iSort;
        }

        /// <summary>
        /// Linear search over the shared list; returns the shared entry itself, or null when no num
        /// matches.
        /// </summary>
        public static DailyMatchTimeCof GetMatchDataByNum(int matchNum)
        {
            for (int i = 0; i < list_DailyMatchTime.Count; i++)
            {
                if (matchNum == list_DailyMatchTime[i].num)
                {
                    return list_DailyMatchTime[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the index of the first of today's slots that has not started, or -1 if none
        /// remain or num is not found. It ignores show time and the date range.
        /// </summary>
        public static int ReadyMatchTime(int matchNum)
        {
            for (int i = 0; i < list_DailyMatchTime.Count; i++)
            {
                if (matchNum == list_DailyMatchTime[i].num)
                {
                    DailyMatchTimeCof matchTimeCof = list_DailyMatchTime[i];
					long dayTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
                    long serverTime = BY_GlobalData.GetServerTime();
                    if (matchTimeCof.timeType == (int)Happy_BuYu.MatchTimeType.AssignTimeWeek)//定时赛
                    {
                        int nWeek = (int)BY_GlobalData.GetServerDateTime().DayOfWeek;
                        //此处取出来的是1、2、3、4、5、6、0 ，要换回1、2、3、4、5、6、7，然后拿出来的数据去比较assignDateArr 看日期是否相同 
                        if (nWeek == 0)
                        {
                            nWeek = 7;
                        }
                        if (!(Sdk.Tools.intArrContain(matchTimeCof.assignDateArr, nWeek)))
                        {
                            // Returns 1 for a weekly match on a non-assigned day. Being
                            // non-negative, this places such a match in the ready band of
                            // GetSortValue.
                            return 1;
                        }
                        for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                        {
                            long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                            if (serverTime < startTime)
                            {
                                return j;
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                        {
                            long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                            if (serverTime < startTime)
                            {
                                return j;
                            }
                        }
                    }

                    // Stops after the first entry with this num, even if later entries share it.
                    break;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds the first of today's slots that is running. It returns that slot's index only if
        /// time is at or after the slot start and the current time is within persistTime of time;
        /// otherwise it returns -1. Later slots are not examined once a running slot is found.
        /// </summary>
        public static int MatchTimeIng(int matchNum, long time)
        {
            for (int i = 0; i < list_DailyMatchTime.Count; i++)
            {
                if (matchNum == list_DailyMatchTime[i].num)
                {
                    DailyMatchTimeCof matchTimeCof = list_DailyMatchTime[i];
					long dayTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
                    long serverTime = BY_GlobalData.GetServerTime();
                    if (matchTimeCof.timeType == (int)Happy_BuYu.MatchTimeType.AssignTimeWeek)//定时赛
                    {
                        int nWeek = (int)BY_GlobalData.GetServerDateTime().DayOfWeek;
                        //此处取出来的是1、2、3、4、5、6、0 ，要换回1、2、3、4、5、6、7，然后拿出来的数据去比较assignDateArr 看日期是否相同 
                        if (nWeek == 0)
                        {
                            nWeek = 7;
                        }
                        if (!(Sdk.Tools.intArrContain(matchTimeCof.assignDateArr, nWeek)))
                        {
                            break;
                        }
                        for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                        {
                            long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                            if (serverTime >= startTime && serverTime <= startTime + matchTimeCof.persistTime)
                            {
                                // If time is earlier than the running slot's start, the loop
                                // breaks and the method returns -1.
                                if (time >= startTime && serverTime <= time + matchTimeCof.persistTime)
                                {
                                    return j;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                        {
                            long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                            if (serverTime >= startTime && serverTime <= startTime + matchTimeCof.persistTime)
                            {
                                if (time >= startTime && serverTime <= time + matchTimeCof.persistTime)
                                {
                                    return j;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                    break;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the first slot for which time is past today's show time and not later than the
        /// slot start plus lastTime. It does not check the weekday or the date range.
        /// </summary>
        public static int MatchRoomShowIng(int matchNum, long time)
        {
            for (int i = 0; i < list_DailyMatchTime.Count; i++)
            {
                if (matchNum == list_DailyMatchTime[i].num)
                {
                    DailyMatchTimeCof matchTimeCof = list_DailyMatchTime[i];
					long dayTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
                    for (int j = 0; j < matchTimeCof.startTimeLongArr.Length; j++)
                    {
                        long startTime = dayTime + matchTimeCof.startTimeLongArr[j];
                        if (time >= dayTime + matchTimeCof.showTimeLong && time <= startTime + matchTimeCof.lastTime)
                        {
                            return j;
                        }
                    }
                    break;
                }
            }
            return -1;
        }

        #endregion


        /// <summary>
        /// Must follow LoadConfig. It always returns true, and any parse failure propagates as an
        /// exception.
        /// </summary>
        public static bool ParseConfig(Happy_BuYu.Data.BY_ConfGameData data)
        {
            // Takes the same list object rather than a copy, so later changes to
            // data.list_DailyMatchTime also show up in the queries.
            list_DailyMatchTime = data.list_DailyMatchTime;
            for (int i = 0; i < list_DailyMatchTime.Count; i++)
            {
                list_DailyMatchTime[i].Parse();
            }
            return true;
        }

        /// <summary>
        /// Reads the whole file synchronously from under Application.dataPath; File.ReadAllText
        /// throws if the file is absent. Rows are appended to m_ConfGameData.list_DailyMatchTime
        /// without clearing it first.
        /// </summary>
        public static void LoadConfig(ConfFileReader m_pConfReader, Happy_BuYu.Data.BY_ConfGameData m_ConfGameData)
        {
            string strConf = string.Empty;
            strConf = File.ReadAllText(UnityEngine.Application.dataPath + "/Games_Resource/BY/Common/config/dailyMatchTime.xml");
            m_pConfReader.LoadStr(strConf);
            // Probes keys index_1 through index_2000 in order. Missing or empty keys are skipped,
            // so gaps are allowed, but rows numbered above 2000 are never read.
            for (int i = 0; i < 2000; i++)
            {
                string strInfo = m_pConfReader.GetString("dailyMatchCof", string.Format("index_{0}", i + 1), string.Empty);
                if (string.IsNullOrEmpty(strInfo))
                {
                    continue;
                }
                List<string> list_Info;
                // Fields are split on tabs only, so commas and dashes inside a column stay for
                // Init and Parse to handle.
                list_Info = Sdk.Tools.SplitToStrArr(strInfo, new char[1] { '\t' });
                if (list_Info != null)
                {
                    DailyMatchTimeCof dailyMatchTimeCof = new DailyMatchTimeCof();
                    dailyMatchTimeCof.Init(list_Info);
                    // Objects hold raw strings only at this point; ParseConfig must run before the
                    // derived fields can be read.
                    m_ConfGameData.list_DailyMatchTime.Add(dailyMatchTimeCof);
                }
            }
        }
    }
}
