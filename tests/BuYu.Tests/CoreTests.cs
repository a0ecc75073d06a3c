using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Happy_BuYu.Data;
using Sdk;
using UnityEngine;
using Utilities;
using Xunit;

namespace BuYu.Tests
{
    /// <summary>The rules of the helpers every part leans on: the clock conversions and the config text splits.</summary>
    [Collection("stand-in")]
    public class CoreTests
    {
        // A Wednesday.
        static readonly DateTime wednesday = new DateTime(2024, 5, 15, 14, 30, 20);

        static DateTime ToDate(long unityTime)
        {
            return Tools.getDateTimeByLongTime(unityTime);
        }

        /// <summary>
        /// The game's tables are read as GameDataCof.LoadConfig reads its own: the file under
        /// Application.dataPath (the repo's Assets), one ConfFileReader, "[section]" and "key = value".
        /// </summary>
        [Fact]
        public void ConfigTablesAreReadFromTheAssetsFolder()
        {
            ConfFileReader reader = new ConfFileReader();
            reader.LoadStr(File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/gamedatacof.xml"));
            // The minutes of automatic fire a share gives (GameDataCof keeps them in milliseconds).
            Assert.Equal(30, int.Parse(reader.GetString("gamedata", "autosendfiretime", string.Empty)));
            Assert.Equal(7, reader.GetInt("gamedata", "missing", 7));
            Assert.Equal(string.Empty, reader.GetString("other", "autosendfiretime", string.Empty));
        }

        [Fact]
        public void ServerJavaTimeShowsAsTheSameInstantOnTheLocalClock()
        {
            long java = 1715783420123L;
            long unity = Tools.JavaTimeToUnityTime(java);
            Assert.Equal(DateTimeOffset.FromUnixTimeMilliseconds(java).LocalDateTime, ToDate(unity));
            Assert.Equal(java, Tools.UnityTimeToJavaTime(unity));
            // A birthday kept as seconds since 1970 goes back to the same seconds.
            DateTime birthday = Tools.getDateTimeByStr("1990-3-5");
            Assert.Equal(new DateTime(1990, 3, 5), birthday);
            Assert.Equal(birthday, Tools.ConvertIntDateTime(Tools.ConvertDateTime2Long(birthday)));
        }

        [Fact]
        public void DayTimesCountFromThatDaysMidnight()
        {
            long midnight = Tools.GetTime_TodaySomeTime(wednesday);
            Assert.Equal(new DateTime(2024, 5, 15), ToDate(midnight));
            Assert.Equal(new DateTime(2024, 5, 15, 13, 5, 9), ToDate(Tools.GetTime_TodaySomeTime(wednesday, 13, 5, 9)));
            // The daily windows read "01:00:00" to "24:00:00" as seconds after midnight.
            Assert.Equal(3600L, Tools.getTimeFromString("01:00:00"));
            Assert.Equal(86400L, Tools.getTimeFromString("24:00:00"));
            Assert.Equal(ToDate(midnight).AddDays(1), ToDate(midnight + Tools.getTimeFromString("24:00:00") * 1000));
        }

        [Fact]
        public void WeekDaysAreCountedFromTheComingSunday()
        {
            // The grand prix week shown as "05.13-05.19": Monday before to the coming Sunday.
            Assert.Equal("05.19", Tools.UnityTimeToFormat(Tools.GetTime_DayOfNextWeekZeroPoint(wednesday, 1), "MM.dd"));
            Assert.Equal("05.13", Tools.UnityTimeToFormat(Tools.GetTime_DayOfNextWeekZeroPoint(wednesday, -5), "MM.dd"));
            // The club red packet runs until next Monday's midnight.
            Assert.Equal(new DateTime(2024, 5, 20), ToDate(Tools.GetTime_DayOfNextWeekZeroPoint(wednesday, 2)));
            // On a Sunday the coming Sunday is that day.
            Assert.Equal(new DateTime(2024, 5, 19), ToDate(Tools.GetTime_DayOfNextWeekZeroPoint(new DateTime(2024, 5, 19, 9, 0, 0), 1)));
            // A match on the 24:00 of that Sunday starts at Monday's midnight.
            Assert.Equal(new DateTime(2024, 5, 20), ToDate(Tools.GetTime_DayOfNextWeek24Point(wednesday, 1)));
        }

        [Fact]
        public void CountdownsShowTheirLargestUnitsAndNeverGoNegative()
        {
            long day = 86400000L, hour = 3600000L, minute = 60000L;
            Assert.Equal("1天1时", Tools.getTimeStr3(day + hour + minute + 1000, 2));
            Assert.Equal("5时", Tools.getTimeStr3(5 * hour + 3 * minute, 1));
            Assert.Equal("1天1分", Tools.getTimeStr3(day + minute, 0));
            Assert.Equal("0秒", Tools.getTimeStr3(-5000, 2));
            Assert.Equal("01:02:05", Tools.getTimeStr4(hour + 2 * minute + 5000));
            Assert.Equal("62:05", Tools.getTimeStr6(hour + 2 * minute + 5000));
            Assert.Equal("00:00", Tools.getTimeStr6(-1));
            Assert.Equal("01:00:00", Tools.formatTime(60 * 60));
            Assert.Equal("2小时前", Tools.getTimeStr2(2 * hour + 59 * minute));
        }

        [Fact]
        public void ConfigCellsSplitInPlace()
        {
            // Table rows keep their empty cells, so the columns stay where the readers index them.
            Assert.Equal(new[] { "1", "", "name" }, Tools.SplitToStrArr("1\t\tname", '\t').ToArray());
            Assert.Equal(new[] { 1, 0, 2 }, Tools.splitStrToIntArr("1,,2", ",", false));
            Assert.Equal(new[] { 1, 2 }, Tools.splitStrToIntArr("1,,2", ",", true));
            Assert.Empty(Tools.splitStrToIntArr(string.Empty, ","));
            int[][] award = Tools.splitStrToIntArr2("1,200|1502,720", "|", ",", false);
            Assert.Equal(new[] { 1502, 720 }, award[1]);
            // Fixed-width network strings end at their first zero.
            Assert.Equal(12345L, Tools.str2Long("12345\0\0\0"));
            Assert.Equal(0, Tools.str2int("abc"));
            Assert.Equal("0x1B", 0x1b.IntTo0xStr());
            Assert.Equal("ClubItem_0012", "ClubItem_" + Tools.addPrefix(Tools.str2int("1" + "2"), "0", 4));
        }

        [Fact]
        public void SettingsFilesAreReadByKey()
        {
            string content = "m_iRunType=3\r\nisUseLocalTime=true\nminerSocketIp = 127.0.0.1\nisPrint_Frequent=0\n";
            Assert.Equal((byte)3, Tools.getByteProperty(content, "m_iRunType"));
            Assert.True(Tools.getBooleanProperty(content, "isUseLocalTime"));
            Assert.False(Tools.getBooleanProperty(content, "isPrint_Frequent"));
            Assert.False(Tools.getBooleanProperty(content, "missing"));
            Assert.Equal("127.0.0.1", Tools.getStrProperty(content, "minerSocketIp"));
            Assert.Equal("a.b.com", Tools.GetHost("http://a.b.com:8080/data/handleMsg.do"));
            Assert.Equal("1万", Tools.TranslateValueToStr03(15000));
            Assert.Equal("1.23万", Tools.TranslateValueToStr02(12345));
        }

        /// <summary>
        /// Every text key src/ asks TextLib.GetText for (a literal, an Alert constant, or a prefix the
        /// code adds a number to) has its row in lib_Text.xml, as TextLib.LoadConfig reads the table.
        /// </summary>
        [Fact]
        public void EveryTextKeyTheCodeNamesHasItsRowInTheTextTable()
        {
            BY_ConfGameData data = ScriptableObject.CreateInstance<BY_ConfGameData>();
            TextLib.LoadConfig(new ConfFileReader(), data);
            HashSet<string> rows = new HashSet<string>(data.confDataArr_TextLib.Select(row => row.num));
            List<string> missing = new List<string>();
            foreach (string file in Directory.GetFiles(Path.Combine(Application.dataPath, "..", "src"), "*.cs", SearchOption.AllDirectories))
            {
                foreach (Match m in Regex.Matches(File.ReadAllText(file), "GetText\\s*\\(\\s*(?:\"([^\"]+)\"\\s*([,)+])|Alert\\.(\\w+))"))
                {
                    string key = m.Groups[1].Success ? m.Groups[1].Value : m.Groups[3].Value;
                    bool found = m.Groups[2].Value == "+" ? rows.Any(row => row.StartsWith(key)) : rows.Contains(key);
                    if (!found && !missing.Contains(key))
                        missing.Add(key);
                }
            }
            Assert.Empty(missing);
        }
    }
}
