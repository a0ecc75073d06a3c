/*
 * Helpers for reading delimited text. getStrLineArrEx2 cuts a block out with getSubString, splits
 * it into lines, and then splits each line into columns with splitStr. splitStr drops empty
 * pieces, so blank lines and repeated separators vanish, and it returns null when nothing remains.
 * Null is the no-data signal throughout.
 */
using System;
using UnityEngine;

namespace PokerUtil
{
	public class ReadConfUtil
	{
		
	    /// <summary>
	    /// 二次分割临近的开始和结束字符串之间的内容。
	    /// </summary>
	    /// <param name="str">目标字符串</param>
	    /// <param name="startStr">开始字符串</param>
	    /// <param name="endStr">结束字符串</param>
	    /// <param name="lineSplit">行分割字符串</param>
	    /// <param name="colSplit">列分割字符串</param>
	    public static string[][] getStrLineArrEx2(
	        string str,
	        string startStr,
	        string endStr,
	        string lineSplit,
	        string colSplit)
	    {
	        string[] sArr = null;
	        string[][] ss2D = null;
	        // Null or empty separators fall back to CRLF lines and tab columns, so splitStr never
	        // receives an empty separator from here.
	        if (lineSplit == null || lineSplit.Length <= 0)
	        {
	            lineSplit = "\r\n";
	        }
	        if (colSplit == null || colSplit.Length <= 0)
	        {
	            colSplit = "\t";
	        }
	        string subStr = getSubString(str, startStr, endStr);
	        if (subStr == null)
	        {
	            return null;
	        }
	        // If the block lacks the line separator, whether the default CRLF or a caller's own,
	        // lines are split on LF instead.
	        if (!subStr.Contains(lineSplit))
	        {
	            lineSplit = "\n";
	        }
	        sArr = splitStr(subStr, lineSplit, false);
	        if (sArr != null)
	        {
	            ss2D = new string[sArr.Length][];
	            for (int i = 0; sArr != null && i < sArr.Length; ++i)
	            {
	                // A row made only of column separators comes back null, so ss2D can hold null
	                // rows. For example, "a\tb\r\n\r\nc" gives [["a","b"],["c"]], because the
	                // blank line is dropped.
	                ss2D[i] = splitStr(sArr[i], colSplit, false);
	            }
	        }
	        return ss2D;
	    }   
		
	    /// <summary>
	    /// 获得字符串子串。
	    /// 在原始字符串中找到开始串和结束串，获得子串。
	    /// 
	    /// "123456" startStr="1" endStr="6" subsrtirg="2345"
	    /// </summary>
	    public static string getSubString(string source, string startStr, string endStr)
	    {
	        // A null or empty source yields null.
	        if (source == null || source.Length <= 0)
	        {
	            return null;
	        } 
	        string retStr = null;
	        int startPoint = -1;
	        int startStrLen = 0;  // 开始串的长度

	        // A null startStr means starting at index 0 with no marker to skip.
	        if (startStr != null)
	        {
	            startPoint = source.IndexOf(startStr);
	            startStrLen = startStr.Length;
	        }
	        else // 指定null就不截头
	        {
	            startPoint = 0;
	        }
	        if (startPoint > -1)
	        {
	            if (endStr != null)
	            {
	                // The end marker is searched only after the start marker, so the first endStr
	                // that follows is used. For example, "[a]b]" with "[" and "]" gives "a".
	                int endPoint = source.IndexOf(endStr, startPoint + startStrLen);
	                if (endPoint > -1)
	                {
	                    if (startStr != null)
	                    {
	                        retStr = source.Substring(startPoint + startStrLen, endPoint - (startPoint + startStrLen));
	                    }
	                    else // StartStr == null 则从子串开头往后截至endStr
	                    {
	                        retStr = source.Substring(0, endPoint);
	                    }
	                    return retStr;
	                }
	            }
	            else // endStr == null
	            {
	                if (startStr != null)
	                {
	                    retStr = source.Substring(startPoint + startStrLen);
	                }
	                else
	                {
	                    retStr = source;
	                }
	                return retStr;
	            }
	        }
	        // Null when startStr is absent, or when endStr is given but not found after it.
	        // Adjacent markers give an empty string instead.
	        return null;
	    }
	    /// <summary>
	    /// 将目标字符串以特定串分割开，返回分开的字符串数组。
		/// 
		/// 当源串为"0"时，返回null。
	    /// </summary>
	    public static string[] splitStr(string source, string splitStr, bool zeroToNull)
	    {
			if (source == null || source.Length <= 0)
	        {
	            return null;
	        }
	        // Only with zeroToNull does the exact source "0" yield null.
	        if (zeroToNull)
		    {
		        if (source.Equals("0"))
		        {
		            return null;
		        }
		    }
	        int start = 0;
	        string[] retStrArr = null;
	        while (true)
	        {
				if (start < source.Length)
				{
		            int end = source.IndexOf(splitStr, start);
		            if (end != -1)
		            {
		                // Empty pieces between adjacent separators are skipped, and the array
		                // grows by one copy per kept piece. For example, ",a,,b," split on ","
		                // yields ["a","b"]: the pieces at 0 and 3 are empty, and the loop stops
		                // when start reaches 6, the length.
		                if (source.Substring(start, end - start).Length > 0)
		                {
		                    if (retStrArr == null)
		                    {
		                        retStrArr = new string[1];
		                    }
		                    else
		                    {
		                        string[] tempArr = new string[retStrArr.Length + 1];
		                        Array.Copy(retStrArr, 0, tempArr, 0, retStrArr.Length);
		                        retStrArr = tempArr;
		                    }
		                    retStrArr[retStrArr.Length - 1] = source.Substring(start, end - start);
		                }
		                start = end + splitStr.Length;
		            }
		            else
		            {
		                if (source.Substring(start).Length > 0)
		                {
		                    if (retStrArr == null)
		                    {
		                        retStrArr = new string[1];
		                    }
		                    else
		                    {
		                        string[] tempArr = new string[retStrArr.Length + 1];
		                        Array.Copy(retStrArr, 0, tempArr, 0, retStrArr.Length);
		                        retStrArr = tempArr;
		                    }
		                    retStrArr[retStrArr.Length - 1] = source.Substring(start);
		                }
		                break;
		            }
	        	}
				else
				{
					break;
				}
	        }
	        // Null when no non-empty piece was found, for example when the source is made only of
	        // separators.
	        return retStrArr;
	    }		
	}
}
