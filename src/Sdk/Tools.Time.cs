using System;
using System.Text;

namespace Sdk
{
    /// <summary>
    /// Clock helpers. Two kinds of time meet here:
    /// - "Unity time": milliseconds since 0001-01-01 on the local clock (DateTime.Ticks / 10000), as the
    ///   client keeps its server time (BY_GlobalData.GetServerTime);
    /// - "Java time": milliseconds since 1970-01-01 UTC, as the servers send them.
    /// </summary>
    public static partial class Tools
    {
        static readonly DateTime javaEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        const long MS_DAY = 86400000L;

        public static long JavaTimeToUnityTime(long javaTime)
        {
            return javaEpoch.AddMilliseconds(javaTime).ToLocalTime().Ticks / TimeSpan.TicksPerMillisecond;
        }

        public static long UnityTimeToJavaTime(long unityTime)
        {
            DateTime local = new DateTime(unityTime * TimeSpan.TicksPerMillisecond, DateTimeKind.Local);
            return (local.ToUniversalTime().Ticks - javaEpoch.Ticks) / TimeSpan.TicksPerMillisecond;
        }

        public static DateTime getDateTimeByLongTime(long unityTime)
        {
            return new DateTime(unityTime * TimeSpan.TicksPerMillisecond);
        }

        public static string UnityTimeToFormat(long unityTime, string format)
        {
            return getDateTimeByLongTime(unityTime).ToString(format);
        }

        public static string JaveTimeToFormat(long javaTime, string format)
        {
            return UnityTimeToFormat(JavaTimeToUnityTime(javaTime), format);
        }

        /// <summary>The device clock, in Unity time.</summary>
        public static long GetTime_Local()
        {
            return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
        }

        public static string getCurrentDateTimeStr()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
        }

        /// <summary>The given time of day on dt's date, in Unity time: (dt) is that day's midnight.</summary>
        public static long GetTime_TodaySomeTime(DateTime dt, int hour = 0, int minute = 0, int second = 0)
        {
            return dt.Date.Ticks / TimeSpan.TicksPerMillisecond + ((hour * 60L + minute) * 60L + second) * 1000L;
        }

        /// <summary>
        /// Midnight of a day of the coming week, in Unity time. Weeks run Sunday to Saturday and
        /// dayOfWeek counts from 1 = Sunday of the coming week (2 = the Monday after it, 0 = the
        /// Saturday before it, -5 = the Monday before it): on Wednesday 2024-05-15, 1 gives Sunday
        /// 05-19 and 2 gives Monday 05-20. On a Sunday, the coming Sunday is that day.
        /// </summary>
        public static long GetTime_DayOfNextWeekZeroPoint(DateTime dt, int dayOfWeek)
        {
            DateTime nextSunday = dt.Date.AddDays((7 - (int)dt.DayOfWeek) % 7);
            return nextSunday.AddDays(dayOfWeek - 1).Ticks / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>The end (24:00) of that day, which is the next day's midnight.</summary>
        public static long GetTime_DayOfNextWeek24Point(DateTime dt, int dayOfWeek)
        {
            return GetTime_DayOfNextWeekZeroPoint(dt, dayOfWeek) + MS_DAY;
        }

        /// <summary>"HH:mm:ss" as seconds from midnight: "01:00:00" gives 3600, "24:00:00" gives 86400.</summary>
        public static long getTimeFromString(string str)
        {
            long seconds = 0;
            foreach (string part in str.Split(':'))
            {
                seconds = seconds * 60 + str2int(part);
            }
            return seconds;
        }

        /// <summary>
        /// Parses a date as the tables and saved settings write it ("2017-3-5", "2017-03-05 10:00:00",
        /// "2017/03/05"); text that is no date gives DateTime.MinValue.
        /// </summary>
        public static DateTime getDateTimeByStr(string str)
        {
            DateTime dt;
            if (DateTime.TryParse(str, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out dt))
            {
                return dt;
            }
            return DateTime.MinValue;
        }

        /// <summary>Seconds since 1970 (as the server keeps birthdays) to a local date.</summary>
        public static DateTime ConvertIntDateTime(long seconds)
        {
            return javaEpoch.AddSeconds(seconds).ToLocalTime();
        }

        /// <summary>A local date to seconds since 1970.</summary>
        public static long ConvertDateTime2Long(DateTime dt)
        {
            return (long)(dt.ToUniversalTime() - javaEpoch).TotalSeconds;
        }

        public static TimeSpan GetTimeSpan(DateTime start, DateTime end)
        {
            return end - start;
        }

        //------------------------------------------------------------ 时间文本 (durations in ms)
        static string twoDigits(long ms, bool withHours)
        {
            if (ms < 0)
            {
                ms = 0;
            }
            long s = ms / 1000;
            long minutes = withHours ? s / 60 % 60 : s / 60;
            string mmss = minutes.ToString("00") + ":" + (s % 60).ToString("00");
            return withHours ? (s / 3600).ToString("00") + ":" + mmss : mmss;
        }

        /// <summary>A countdown "HH:mm:ss": 3725000 gives "01:02:05".</summary>
        public static string getTimeStr4(long ms)
        {
            return twoDigits(ms, true);
        }

        /// <summary>A countdown "mm:ss" (minutes run past 60): 125000 gives "02:05".</summary>
        public static string getTimeStr6(long ms)
        {
            return twoDigits(ms, false);
        }

        /// <summary>A countdown given in seconds, "HH:mm:ss".</summary>
        public static string formatTime(long seconds)
        {
            return twoDigits(seconds * 1000, true);
        }

        /// <summary>The clock time "HH:mm" of a Unity time.</summary>
        public static string getTimeStr7(long unityTime)
        {
            return UnityTimeToFormat(unityTime, "HH:mm");
        }

        /// <summary>The clock time "HH:mm:ss" of a Unity time (a duration under a day reads the same way).</summary>
        public static string getTimeStr8(long unityTime)
        {
            return UnityTimeToFormat(unityTime, "HH:mm:ss");
        }

        /// <summary>
        /// A duration in 天/时/分/秒, from its largest non-zero unit, showing count units (0 = down to
        /// seconds) and leaving out zero units: (90061000, 2) gives "1天1时", (3600000, 0) gives "1时",
        /// under a second gives "0秒".
        /// </summary>
        public static string getTimeStr3(long ms, int count)
        {
            long s = Math.Max(0, ms) / 1000;
            long[] values = { s / 86400, s / 3600 % 24, s / 60 % 60, s % 60 };
            string[] units = { "天", "时", "分", "秒" };
            StringBuilder sb = new StringBuilder();
            int shown = 0;
            for (int i = 0; i < 4 && (count <= 0 || shown < count); i++)
            {
                if (shown > 0 || values[i] > 0)
                {
                    shown++;
                    if (values[i] > 0)
                    {
                        sb.Append(values[i]).Append(units[i]);
                    }
                }
            }
            return sb.Length > 0 ? sb.ToString() : "0" + units[3];
        }

        /// <summary>How long ago, for "last online": "3天前", "2小时前", "5分钟前", under a minute "刚刚".</summary>
        public static string getTimeStr2(long ms)
        {
            long minutes = Math.Max(0, ms) / 60000;
            if (minutes >= 1440)
            {
                return minutes / 1440 + "天前";
            }
            if (minutes >= 60)
            {
                return minutes / 60 + "小时前";
            }
            return minutes > 0 ? minutes + "分钟前" : "刚刚";
        }

        /// <summary>showType 1: "X时X分X秒" from the largest non-zero unit; any other: "HH:mm:ss".</summary>
        public static string GetTimeSpanStr(TimeSpan ts, int showType)
        {
            long ms = (long)ts.TotalMilliseconds;
            return showType == 1 ? getTimeStr3(ms, 0) : twoDigits(ms, true);
        }
    }
}
