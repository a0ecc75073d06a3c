using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Sdk
{
    /// <summary>
    /// The game's helper class: text and number parsing, array growth, files and small platform
    /// calls (Tools.Time.cs holds the clock helpers, Tools.Unity.cs the object and UI helpers).
    /// Config text splits keep their field order; an empty or null input splits to an empty array.
    /// </summary>
    public static partial class Tools
    {
        /// <summary>One shared random source for callers that need a quick roll.</summary>
        public static System.Random ran = new System.Random();

        public enum FileExtension
        {
            UNKNOWN,
            JPG,
            PNG,
            GIF,
            BMP
        }

        /// <summary>退出游戏</summary>
        public static void Exit()
        {
            PlayerPrefs.Save();
            Application.Quit();
        }

        //------------------------------------------------------------ 字符串转数值
        // Bad or empty text gives 0, as the table readers expect for missing cells.
        public static int str2int(string str)
        {
            int value;
            return int.TryParse(getStringWithoutZero(str).Trim(), out value) ? value : 0;
        }

        public static long str2Long(string str)
        {
            long value;
            return long.TryParse(getStringWithoutZero(str).Trim(), out value) ? value : 0;
        }

        public static byte str2byte(string str)
        {
            return (byte)str2int(str);
        }

        static float str2float(string str)
        {
            float value;
            return float.TryParse(str.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : 0f;
        }

        /// <summary>Cuts a fixed-width network string at its first '\0'.</summary>
        public static string getStringWithoutZero(string str)
        {
            return Utilities.StringUtils.EraseZeroTail(str);
        }

        public static bool isNull(string str)
        {
            return string.IsNullOrEmpty(str);
        }

        /// <summary>True when the text is made of digits only (and is not empty).</summary>
        public static bool checkAllNumber(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            foreach (char c in str)
            {
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }

        public static bool IsNum(string str)
        {
            return checkAllNumber(str);
        }

        public static float clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>Pads the number on the left with prefix up to len characters: (7, "0", 4) gives "0007".</summary>
        public static string addPrefix(int value, string prefix, int len)
        {
            string str = value.ToString();
            while (str.Length < len && !string.IsNullOrEmpty(prefix))
            {
                str = prefix + str;
            }
            return str;
        }

        /// <summary>The message type as hex for logs: 0x1f gives "0x1F".</summary>
        public static string IntTo0xStr(this int value)
        {
            return "0x" + value.ToString("X");
        }

        public static string FormatStr(string str, params object[] args)
        {
            return string.Format(str, args);
        }

        public static string StrToMD5(string str)
        {
            return Utilities.StringUtils.StrToMD5(str);
        }

        /// <summary>Counts with 万 (ten thousand) and 亿 (hundred million), up to two decimals: 12345 gives "1.23万".</summary>
        public static string TranslateValueToStr02(long value)
        {
            if (Math.Abs(value) >= 100000000L)
            {
                return (Math.Truncate(value / 1000000.0) / 100).ToString("0.##") + "亿";
            }
            if (Math.Abs(value) >= 10000L)
            {
                return (Math.Truncate(value / 100.0) / 100).ToString("0.##") + "万";
            }
            return value.ToString();
        }

        /// <summary>Whole 万 units rounded down from 10000 on: 15000 gives "1万".</summary>
        public static string TranslateValueToStr03(long value)
        {
            return value >= 10000L ? value / 10000L + "万" : value.ToString();
        }

        /// <summary>Whole 亿 from 100000000 on, whole 万 from 10000 on, else the number.</summary>
        public static string TranslateValueToStr05(long value)
        {
            if (value >= 100000000L)
            {
                return value / 100000000L + "亿";
            }
            return TranslateValueToStr03(value);
        }

        //------------------------------------------------------------ 配置属性 key=value
        /// <summary>Reads "key=value" from a text with one pair a line; a missing key gives an empty string.</summary>
        public static string getStrProperty(string content, string key)
        {
            if (string.IsNullOrEmpty(content))
            {
                return string.Empty;
            }
            foreach (string line in content.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && line.Substring(0, eq).Trim() == key)
                {
                    return line.Substring(eq + 1).Trim();
                }
            }
            return string.Empty;
        }

        public static int getIntProperty(string content, string key)
        {
            return str2int(getStrProperty(content, key));
        }

        public static byte getByteProperty(string content, string key)
        {
            return str2byte(getStrProperty(content, key));
        }

        /// <summary>"true" (any case) or "1" is true.</summary>
        public static bool getBooleanProperty(string content, string key)
        {
            string value = getStrProperty(content, key);
            return value == "1" || value.Equals("true", StringComparison.OrdinalIgnoreCase);
        }

        //------------------------------------------------------------ 拆分字符串
        /// <summary>Splits a table row; empty cells are kept so the columns stay in place.</summary>
        public static List<string> SplitToStrArr(this string str, params char[] separator)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new List<string>();
            }
            return new List<string>(str.Split(separator));
        }

        /// <summary>
        /// Splits str at every separator. isRemoveEmpty drops the empty parts ("1||2" gives 2 parts),
        /// otherwise they are kept (3 parts, an empty one). Null or empty str gives an empty array.
        /// </summary>
        public static string[] splitStr(string str, string separator, bool isRemoveEmpty = true)
        {
            if (string.IsNullOrEmpty(str))
            {
                return new string[0];
            }
            return str.Split(new string[] { separator }, isRemoveEmpty ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None);
        }

        static T[] splitTo<T>(string str, string separator, bool isRemoveEmpty, Func<string, T> parse)
        {
            return Array.ConvertAll(splitStr(str, separator, isRemoveEmpty), s => parse(s));
        }

        static T[][] splitTo2<T>(string str, string separator1, string separator2, bool isRemoveEmpty, Func<string, T> parse)
        {
            return Array.ConvertAll(splitStr(str, separator1, isRemoveEmpty), s => splitTo(s, separator2, isRemoveEmpty, parse));
        }

        public static int[] splitStrToIntArr(string str, string separator = ",", bool isRemoveEmpty = true)
        {
            return splitTo(str, separator, isRemoveEmpty, str2int);
        }

        public static long[] splitStrToLongArr(string str, string separator, bool isRemoveEmpty = true)
        {
            return splitTo(str, separator, isRemoveEmpty, str2Long);
        }

        public static byte[] splitStrToByteArr(string str, string separator, bool isRemoveEmpty = true)
        {
            return splitTo(str, separator, isRemoveEmpty, str2byte);
        }

        public static float[] splitStrToFloatArr(string str, string separator, bool isRemoveEmpty = true)
        {
            return splitTo(str, separator, isRemoveEmpty, str2float);
        }

        /// <summary>Two levels: "1,2|3,4" with "|" and "," gives {{1,2},{3,4}}.</summary>
        public static int[][] splitStrToIntArr2(string str, string separator1, string separator2, bool isRemoveEmpty = true)
        {
            return splitTo2(str, separator1, separator2, isRemoveEmpty, str2int);
        }

        public static byte[][] splitStrToByteArr2(string str, string separator1, string separator2, bool isRemoveEmpty = true)
        {
            return splitTo2(str, separator1, separator2, isRemoveEmpty, str2byte);
        }

        public static float[][] splitStrToFloatArr2(string str, string separator1, string separator2, bool isRemoveEmpty = true)
        {
            return splitTo2(str, separator1, separator2, isRemoveEmpty, str2float);
        }

        public static string[][] splitStrToStrArr2(string str, string separator1, string separator2, bool isRemoveEmpty = true)
        {
            return splitTo2(str, separator1, separator2, isRemoveEmpty, s => s);
        }

        //------------------------------------------------------------ 数组
        // Each returns a new array with the item added at the end (a null array gives a one-item array).
        public static int[] addToIntArr(int[] arr, int item) { return ext<int>.AddOrMake(arr, item); }

        public static long[] addToLongArr(long[] arr, long item) { return ext<long>.AddOrMake(arr, item); }

        public static byte[] addToByteArr(byte[] arr, byte item) { return ext<byte>.AddOrMake(arr, item); }

        public static string[] addToStrArr(string[] arr, string item) { return ext<string>.AddOrMake(arr, item); }

        public static T[] addToObjArr<T>(T[] arr, T item) { return ext<T>.AddOrMake(arr, item); }

        public static int[][] addToIntArr2(int[][] arr, int[] item) { return ext<int>.AddOrMake(arr, item); }

        /// <summary>addPosition 1 appends, any other value puts the item first.</summary>
        public static string[][] addToStrArr2(string[][] arr, string[] item, byte addPosition)
        {
            return ext<string>.AddOrMake(arr, item, addPosition);
        }

        /// <summary>Removes the item at index; removing the last remaining item gives null.</summary>
        public static int[] removeOneFromIntArr(int[] arr, int index) { return ext<int>.RemoveFromArrByIndex(arr, index); }

        public static T[] removeOneFromObjArr<T>(T[] arr, int index) { return ext<T>.RemoveFromArrByIndex(arr, index); }

        public static bool intArrContain<T>(T[] arr, T value)
        {
            return arr != null && Array.IndexOf(arr, value) >= 0;
        }

        //------------------------------------------------------------ 文件
        /// <summary>Makes the folder of path: the path itself when it ends with '/', else the folder holding the file.</summary>
        public static void EnsureFolders(string path)
        {
            string dir = path.Replace('\\', '/');
            dir = dir.Substring(0, dir.LastIndexOf('/') + 1);
            if (dir.Length > 0 && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
        }

        /// <summary>Deletes everything inside the folder, and the folder itself when needDelSelfDir.</summary>
        public static void DeleteDirectory(string path, bool needDelSelfDir)
        {
            if (!Directory.Exists(path))
            {
                return;
            }
            if (needDelSelfDir)
            {
                Directory.Delete(path, true);
                return;
            }
            foreach (string file in Directory.GetFiles(path))
            {
                File.Delete(file);
            }
            foreach (string dir in Directory.GetDirectories(path))
            {
                Directory.Delete(dir, true);
            }
        }

        /// <summary>The folder above path ("a/b/c/" or "a/b/c" gives "a/b"), without a trailing '/'.</summary>
        public static string GetParentPath(string path)
        {
            string p = path.Replace('\\', '/').TrimEnd('/');
            int i = p.LastIndexOf('/');
            return i < 0 ? string.Empty : p.Substring(0, i);
        }

        /// <summary>The folder that holds the game's own files (the SD card root on a phone).</summary>
        public static string GetResPath_Parent()
        {
            return Application.persistentDataPath;
        }

        /// <summary>Writes one line to dir/fileName, appended or replacing the file.</summary>
        public static void writeLog(string dir, string fileName, string content, bool isAppend = true)
        {
            EnsureFolders(dir + "/");
            string line = DateTime.Now.ToString("HH:mm:ss.fff ") + content + "\r\n";
            if (isAppend)
            {
                File.AppendAllText(Path.Combine(dir, fileName), line);
            }
            else
            {
                File.WriteAllText(Path.Combine(dir, fileName), line);
            }
        }

        public static void writeFileFromString(string content, string path)
        {
            EnsureFolders(path);
            File.WriteAllText(path, content);
        }

        public static void writeFileFromBytes(byte[] bytes, string path)
        {
            EnsureFolders(path);
            File.WriteAllBytes(path, bytes);
        }

        /// <summary>The file's bytes, or null when it does not exist.</summary>
        public static byte[] readFileToBytes(string path)
        {
            return File.Exists(path) ? File.ReadAllBytes(path) : null;
        }

        /// <summary>The picture type from the file's first bytes.</summary>
        public static FileExtension CheckFileExtension(string path)
        {
            byte[] head = new byte[4];
            using (FileStream fs = File.OpenRead(path))
            {
                fs.Read(head, 0, 4);
            }
            if (head[0] == 0xFF && head[1] == 0xD8) return FileExtension.JPG;
            if (head[0] == 0x89 && head[1] == 'P' && head[2] == 'N' && head[3] == 'G') return FileExtension.PNG;
            if (head[0] == 'G' && head[1] == 'I' && head[2] == 'F') return FileExtension.GIF;
            if (head[0] == 'B' && head[1] == 'M') return FileExtension.BMP;
            return FileExtension.UNKNOWN;
        }

        //------------------------------------------------------------ 网址
        /// <summary>The host name of an address: "http://a.b.com:8080/x" or "a.b.com:8080" gives "a.b.com".</summary>
        public static string GetHost(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return string.Empty;
            }
            string host = url;
            int scheme = host.IndexOf("://", StringComparison.Ordinal);
            if (scheme >= 0)
            {
                host = host.Substring(scheme + 3);
            }
            int end = host.IndexOfAny(new char[] { '/', ':', '?' });
            return end < 0 ? host : host.Substring(0, end);
        }

        /// <summary>iOS only allows secure requests: there "http://" becomes "https://"; elsewhere the address is kept.</summary>
        public static string HttpToHttps(string url)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer && url != null && url.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
            {
                return "https://" + url.Substring(7);
            }
            return url;
        }
    }
}
