/*
 * Persists small client values in four ways. Per-server strings go to PlayerPrefs under the tag
 * plus the server platform id, and server-independent strings go under the bare tag. The login
 * notice is written as a two-element JSON array to a file under the resource path. The task
 * red-point count is stamped with server time so that an old count reads back as zero.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

using Sdk;
using Happy_BuYu.GlobalVO;

/// <summary>
/// 本地数据存储
/// </summary>
public class LocalData
{
    const string TAG = "LocalData ";

    public const string ld_noticeKeyContent = "Login_noticeKeyContent";
    public const string ld_IsHaveFriend_useRanking = "IsHaveFriend_useRanking";
    public const string ld_IsHaveMailRedPoint = "ld_IsHaveMailRedPoint";
    public const string ld_IsHaveTaskRedPoint = "ld_IsHaveTaskRedPoint";

    const string savefolder = "data/";

    public static void Save(string ld_tag, string content)
    {
        // Values are scoped per server: with id "7", tag ld_IsHaveMailRedPoint is stored under
        // "ld_IsHaveMailRedPoint7". Without an id nothing is written.
        string serverId = BY_GlobalData.GetServerPlatformIdStr();

        if (string.IsNullOrEmpty(serverId))
        {
            return;
        }

        PlayerPrefs.SetString(ld_tag + serverId, content);
        PlayerPrefs.Save();
    }

    public static string GetString(string ld_tag)
    {
        string serverId = BY_GlobalData.GetServerPlatformIdStr();

        if (string.IsNullOrEmpty(serverId))
        {
            // Uses the same scoping as Save, so with no server id any stored value is unreachable
            // and empty is returned.
            return string.Empty;
        }

		string retStr = PlayerPrefs.GetString(ld_tag + serverId, string.Empty);

		return retStr;
    }


    /// <summary>
    /// 无Id
    /// </summary>
    /// <param name="ld_tag"></param>
    /// <param name="content"></param>
    public static void SaveNoId(string ld_tag, string content)
    {
		// The key is shared by all servers, unlike Save.
		PlayerPrefs.SetString(ld_tag, content);
		PlayerPrefs.Save();
	}
	
	public static string GetStringNoId(string ld_tag)
    {
		return PlayerPrefs.GetString(ld_tag, string.Empty);
	}



    /// <summary>
    /// 保存登陆界面公告信息
    /// </summary>
    public static void SaveLoginNoticeInfo(string key, string content)
    {
        // Stored as [key, content] so that LoadLoginNoticeInfo can read them back by index.
        List<object> list = JSON.MakeArray();
        list.Add(key);
        list.Add(content);

        string jsStr = JSON.ToJson(list);

        if (CPrint.isPrint)
            CPrint.printString(TAG + "存储公告信息=" + jsStr);

        string path = GameSet.resFullPath + savefolder + ld_noticeKeyContent;

        Sdk.Tools.writeFileFromString(jsStr, path);
    }

    public static string[] LoadLoginNoticeInfo()
    {
        string path = GameSet.resFullPath + savefolder + ld_noticeKeyContent;

        if (!File.Exists(path))
        {
            if (CPrint.isPrint)
                CPrint.printWarning(TAG + "1读取公告文本失败,没有此文件");

            return null;
        }

        // Returns {key, content}. Returns null when the file is missing or empty, when it cannot
        // be parsed, or when its first two entries cannot be cast to string.
        try
        {
            string str = File.ReadAllText(path);

            if (!string.IsNullOrEmpty(str))
            {   
                JSONObject js = JSON.Load(str);

                return new string[]{(string)js[0], (string)js[1]};
            }
            else
            {
                if (CPrint.isPrint)
                    CPrint.printWarning(TAG + "2读取公告信息失败,数据为空");
            }

        }
        catch (Exception e)
        {
            if (CPrint.isPrint)
                CPrint.printException(e);

            return null;
        }

        return null;
    }
	
    public static void SaveTaskRedPoint(int taskFinishTaskCount)
    {
        // Stored as "count|serverTime" so that the load side can compare the stamp against the
        // current server date.
        LocalData.Save(ld_IsHaveTaskRedPoint, taskFinishTaskCount + "|" + BY_GlobalData.GetServerTime());
    }

    public static int LoadTaskRedPoint()
    {
        string str = LocalData.GetString(ld_IsHaveTaskRedPoint);
        if (!string.IsNullOrEmpty(str))
        {
            string[] arr = Sdk.Tools.splitStr(str, "|", false);

            if (arr != null && arr.Length > 1)
            {
                try
                {
                    long dt = Int64.Parse(arr[1]);
                    // Reference time derived from the current server date. The count is returned
                    // only if its stamp is later than this; for example "3|t" yields 3 when t is
                    // later and 0 otherwise.
                    long today = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);

                    if (dt > today)
                        return Int32.Parse(arr[0]);
                }
                catch (Exception)
                {
                }
            }
        }
        // Missing, malformed or stale entries all yield 0.
        return 0;
    }
}
