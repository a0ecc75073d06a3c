/*
 * Writes dated local log files and reports network events through MsdkBaseModule.WGReportEvent. It
 * also prunes old logs about once a week. It pings the current server, and the ping result, handed
 * back to WGReportEvent_Ping, updates the network-strength icon and the ping label. StartFlow,
 * Log_Flow and EndFlow share static byte counters: StartFlow must run first, because it allocates
 * the per-source arrays and sets isStartFlow. Until then Log_Flow returns at once. The shared
 * state is the static fields, so every caller sees the same counters and ping text.
 */
using UnityEngine;
using System;

using Sdk;
using PokerCommon.Util;
using PokerCommon.Net;
using PokerCommon.Net.Interface;
using Happy_BuYu;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;

/***
 *  记录日志
 */
public class GameLog
{
    private const string TAG = "GameLog ";

    /// <summary>
    /// PlayerPrefs key holding the time of the last pruning, in the format written at the end of
    /// DelLog.
    /// </summary>
    private const string name_Record_DelLog = "DelLog";

    public const string folderName_Update = "update";
    public const string fileName_Log_LoadingLB = "loading_LB_";
    public const string fileName_Log_LoadingFishScene = "loading_fishScene_";
    public const string fileName_Log_Net = "net_";
    public const string fileName_Log_Pay = "pay_";
    public const string fileName_Log_AQ = "AQ_";
    public const string fileName_Log_LoadNetConf = "LoadNetConf_";
    public const string fileName_Log_IosLogin = "IosLogin_";
    public const string fileName_Log_QGameKit = "QGameKit_";
    public const string fileName_Log_Fps = "Fps_";
    public const string fileName_Log_Flow = "Flow_";
    public const string fileName_Log_EnterFishAnim = "EnterFishAnim_";

    /// <summary>
    /// Last formatted ping text, with a colour tag and a "ms" suffix. WGReportEvent_Ping sets it
    /// and copies it into whichever label is active.
    /// </summary>
    public static string showStr_PingTime = string.Empty;


    /// <summary>
    /// One file per local day: the prefix plus the local date and ".txt". All writes on the same
    /// day append to the same name.
    /// </summary>
    public static string GetLogFileName(string namePrefix)
    {
        return namePrefix + Tools.UnityTimeToFormat(Tools.GetTime_Local(), "yyyy-MM-dd") + ".txt";
    }

    //删除一周之前的本机日志
    public static void DelLog()
    {
        string time_Record = PlayerPrefs.GetString(name_Record_DelLog, "");
        if (CPrint.isPrint)
        {
            Debug.LogWarning("GameLog time_Record=" + time_Record);
        }
        bool isDel = false;
        if (!string.IsNullOrEmpty(time_Record)) //如果记录时间不为空
        {
            DateTime time = Tools.getDateTimeByStr(time_Record);
            long timeTarget = Tools.GetTime_TodaySomeTime(time, 0, 0, 0);
            long timeNow = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
            if (timeNow >= (timeTarget + 604800000L)) //一周
            {
                isDel = true;
            }
        }
        else //为空的话，直接删除
        {
            isDel = true;
        }
        if (isDel)
        {
            if (CPrint.isPrint)
            {
                Debug.LogWarning("GameLog 删本地日志");
            }
            // The second argument false keeps each directory itself and removes only its contents.
            Tools.DeleteDirectory(GameSet.resFullPath + "logs", false); //删logs目录所有文件
            Tools.DeleteDirectory(GameSet.resFullPath + folderName_Update, false); //needDelSelfDir=false;所以一周前生成的update不会删
            Tools.DeleteDirectory(Tools.GetResPath_Parent() + "/logs", false); //删除大厅ini的logs目录所有文件
            Tools.DeleteDirectory(GameSet.resFullPath + "FriendHead", false); //删除头像
            // The new stamp is taken from server time, which is the same clock the next comparison
            // uses.
            string timeStr = Tools.UnityTimeToFormat(BY_GlobalData.GetServerTime(), "yyyy-MM-dd HH:mm:ss");
            PlayerPrefs.SetString(name_Record_DelLog, timeStr);
        }
    }


    //记录网络日志
    public static void Log_Net(string logStr, string ipStr, int port = 0)
    {
        ExecuteGamePing(ipStr, "Log_Net");

        string writeStr = logStr + ",ipStr=" + ipStr + ",port=" + port;
        //添加openId。如果是UnKnown的话，就是没有登录，openId == UnKnown
        writeStr += "\n openId=" + BY_GlobalData.g_openId;
        string[] tagStrs = { "NetErrorInfo" };
        string[] msgStrs = { writeStr };
        MsdkBaseModule.WGReportEvent("Event_Net", tagStrs, msgStrs);
        Tools.writeLog(GameSet.resFullPath, GetLogFileName(fileName_Log_Net), writeStr);
    }

    //执行Ping命令
    public static void ExecuteGamePing(string ipStr, string from)
    {
        if (string.IsNullOrEmpty(ipStr))
        {
            return;
        }
        string[] ipParts = Sdk.Tools.splitStr(ipStr, "|");
        string oldIp = string.Empty;
        string newIp = string.Empty;
        if (ipParts != null)
        {
            oldIp = ipParts[0];
            if (ipParts.Length > 1)
            {
                newIp = ipParts[1];
            }
        }
        string dstIp = oldIp;
        if (!string.IsNullOrEmpty(newIp))
        {
            dstIp = newIp;
        }
        dstIp = Sdk.Tools.GetHost(dstIp);

        //执行Ping操作
        if (!string.IsNullOrEmpty(dstIp) && IsSafeHost(dstIp))
        {
            int ping_count = 1;
            // One packet (-c 1) with a one-second deadline (-w 1). The host is concatenated into
            // this command text, which is why IsSafeHost must pass first.
            string[] cmds_ping = new string[] { "ping -c " + ping_count + " -w 1 " + dstIp };//默认一个包
            PlatformAPI.executeCommand(cmds_ping, from);
        }
    }

    //主机名只允许字母、数字、点、横线和冒号
    private static bool IsSafeHost(string host)
    {
        foreach (char ch in host)
        {
            bool ok = (ch >= 'a' && ch <= 'z') || (ch >= 'A' && ch <= 'Z') || (ch >= '0' && ch <= '9')
                || ch == '.' || ch == '-' || ch == ':';
            if (!ok)
            {
                return false;
            }
        }
        return true;
    }


    /// <summary>
    /// pingInfoStr carries a "from=" marker naming the caller of ExecuteGamePing. Only pings
    /// started from Log_Net are also written to the net log, so writeStr stays empty for the
    /// others.
    /// </summary>
    public static void WGReportEvent_Ping(string pingInfoStr)
    {
        string writeStr = string.Empty;
        if (pingInfoStr.IndexOf("from=Log_Net") >= 0)
        {
            writeStr = pingInfoStr;
            //添加openId。如果是UnKnown的话，就是没有登录，openId == UnKnown
            writeStr += "\n openId=" + BY_GlobalData.g_openId;
            Tools.writeLog(GameSet.resFullPath, GetLogFileName(fileName_Log_Net), writeStr);
        }
        // A null result hides both ping labels and ends the method, without reporting anything.
        string[] strArr = PlatformAPI.DoCommand_Ping(pingInfoStr);

        //处理网络强度
        if (strArr == null)
        {
            if (UI_Lb_Top.self != null)
            {
                UI_Lb_Top.self.lab_PingTime.gameObject.SetActive(false);
            }
            if (BY_OperationPanel.instance != null)
            {
                BY_OperationPanel.instance.lab_PingTime.gameObject.SetActive(false);
            }
            return;
        }
        else
        {
            // Slots 0 to 6 hold domain, ip, received, loss, min, avg and max, in the order the
            // report tags below use them.
            string avg = strArr[5];
            if (!string.IsNullOrEmpty(avg))
            {
                // 1 when the net mode is "WIFI", otherwise 2. The value goes to RefreshWifi with
                // the strength level.
                SdkHelper.netType_NetStrength = 1;
                string netMode = PlatformAPI.GetNetMode();
                if (!netMode.Equals("WIFI"))
                    SdkHelper.netType_NetStrength = 2;
                float avgFloat = float.Parse(avg);
                SdkHelper.showType_NetStrength = 3;
                string avgColor = "[00ff00]";
                // An average of 100 or less stays level 3 and green. Above 100 up to 150 gives
                // level 2 and yellow. Anything above 150 fails the first test and lands in the red
                // level 1 branch.
                if (avgFloat > 100 && avgFloat <= 150)
                {
                    SdkHelper.showType_NetStrength = 2;
                    avgColor = "[ffff00]";
                }
                else if (avgFloat > 120)
                {
                    SdkHelper.showType_NetStrength = 1;
                    avgColor = "[ff0000]";
                }

                showStr_PingTime = string.Format(avgColor + "{0:#.}", avgFloat) + "ms";
                BY_GlobalData.State_Game gameState = BY_GlobalData.GetGameState();
                // Only the panel for the current state is updated. In any other state the text is
                // stored in showStr_PingTime but shown nowhere.
                if (gameState == BY_GlobalData.State_Game.State_Lobby)
                {
                    if (UI_Lb_Top.self != null)
                    {
                        UI_Lb_Top.RefreshWifi(SdkHelper.netType_NetStrength, SdkHelper.showType_NetStrength, UI_Lb_Top.self.spr_Wifi);
                        UI_Lb_Top.self.lab_PingTime.text = showStr_PingTime;
                        UI_Lb_Top.self.lab_PingTime.gameObject.SetActive(true);
                    }
                }
                else if (gameState == BY_GlobalData.State_Game.State_Game)
                {
                    if (BY_OperationPanel.instance != null)
                    {
                        UI_Lb_Top.RefreshWifi(SdkHelper.netType_NetStrength, SdkHelper.showType_NetStrength, BY_OperationPanel.instance.spr_Wifi);
                        BY_OperationPanel.instance.lab_PingTime.text = showStr_PingTime;
                        BY_OperationPanel.instance.lab_PingTime.gameObject.SetActive(true);
                    }
                }
            }
        }

        //产生Ping值的时间Log，不用统计
        if (pingInfoStr.IndexOf("from=GetGamePingTime") >= 0)
        {
            return;
        }

        string[] tagStrs = null;
        string[] msgStrs = null;
        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "PingInfo");
        msgStrs = Sdk.Tools.addToStrArr(msgStrs, writeStr);

        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "Ping_domian"); msgStrs = Sdk.Tools.addToStrArr(msgStrs, strArr[0]);
        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "Ping_ip"); msgStrs = Sdk.Tools.addToStrArr(msgStrs, strArr[1]);
        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "Ping_received"); msgStrs = Sdk.Tools.addToStrArr(msgStrs, strArr[2]);
        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "Ping_loss"); msgStrs = Sdk.Tools.addToStrArr(msgStrs, strArr[3]);
        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "Ping_min"); msgStrs = Sdk.Tools.addToStrArr(msgStrs, strArr[4]);
        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "Ping_avg"); msgStrs = Sdk.Tools.addToStrArr(msgStrs, strArr[5]);
        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "Ping_max"); msgStrs = Sdk.Tools.addToStrArr(msgStrs, strArr[6]);

        MsdkBaseModule.WGReportEvent("Event_Net", tagStrs, msgStrs);
    }

    //取得当前游戏使用的网络IP
    public static string GetGameNetIpStr()
    {
        //过渡期不做Ping操作
        if (UI_Loading.IsLoading())
        {
            return string.Empty;
        }

        string ipStr = string.Empty;
        BY_GlobalData.State_Game gameState = BY_GlobalData.GetGameState();
        if (gameState == BY_GlobalData.State_Game.State_LoadNetConf || gameState == BY_GlobalData.State_Game.State_Lobby)
        {
            IDispatcher dispatcher = DispatcherUtil.GetDispatcher(GDUtil.globalParams.m_strKey);
            if (dispatcher != null)
            {
                HttpDispatcher dispatcher_Http = (HttpDispatcher)dispatcher;
                if (dispatcher_Http != null)
                {
                    ipStr = dispatcher_Http.m_strURL + "|" + dispatcher_Http.ip_TencentHttpDns;
                }
            }
        }
        else if (gameState == BY_GlobalData.State_Game.State_Game)
        {
            SocketDispatcher dispatcher_Tcp = SocketDispatcher.GetSocketDispatcherByNetKey(GDUtil.globalParams.m_strKey);
            if (dispatcher_Tcp != null)
            {
                ipStr = dispatcher_Tcp.m_strIp + "|" + dispatcher_Tcp.ip_TencentHttpDns;
            }
        }
        return ipStr;
    }

    //取得当前KeyName的网络IP,执行Ping执行
    public static void GetGamePingTime()
    {
        string ipStr = GetGameNetIpStr();
        ExecuteGamePing(ipStr, "GetGamePingTime");
    }

    /// <summary>
    /// The text is split at each "traceroute:" marker, and field 1 of each comma-separated piece is
    /// taken as a hop address. With three pieces, HostCount is "3" and tracerouteIp is "h1,h2,h3",
    /// with no trailing comma.
    /// </summary>
    public static void WGReportEvent_Traceroute(string logStr)
    {
        string writeStr = logStr;
        Tools.writeLog(GameSet.resFullPath, GetLogFileName(fileName_Log_Net), writeStr);

        string[] strArray = Tools.splitStr(writeStr, "traceroute:");
        string[] tagStrs = null;
        string[] msgStrs = null;

        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "HostCount");
        msgStrs = Sdk.Tools.addToStrArr(msgStrs, strArray.Length.ToString());

        string tracerouteIp = string.Empty;
        for (int i = 0; i < strArray.Length; i++)
        {
            string[] str2s = Tools.splitStr(strArray[i], ",");
            if (i < strArray.Length - 1)
            {
                tracerouteIp += str2s[1] + ",";
            }
            else
            {
                tracerouteIp += str2s[1];
            }
        }
        tagStrs = Sdk.Tools.addToStrArr(tagStrs, "tracerouteIp");
        msgStrs = Sdk.Tools.addToStrArr(msgStrs, tracerouteIp);
        MsdkBaseModule.WGReportEvent("Event_Net", tagStrs, msgStrs);
    }


    //开始计算流量
    public static bool isStartFlow = false;
    /// <summary>
    /// Resets every counter and allocates two slots per direction: index 0 for the security sdk and
    /// index 1 for record points, matching Log_Flow's -netAct - 1 mapping.
    /// </summary>
    public static void StartFlow()
    {
        time_StartFlow = Tools.GetTime_Local();
        len_NetOut = len_NetIn = len_NetOut_Http = len_NetIn_Http = 0;
        len_NetOut_Other = new int[2];
        len_NetIn_Other = new int[2];
        isStartFlow = true;

        string writeStr = "GameLog 开始计算流量----------------------" + Fps.ExInfo();
        Tools.writeLog(GameSet.resFullPath, GetLogFileName(fileName_Log_Flow), writeStr);
    }
    //结束计算流量
    public static void EndFlow()
    {
        isStartFlow = false;
        string writeStr = "GameLog 结束计算流量,";

        // Local time is in milliseconds, and the integer division truncates, so 2500 ms reports as
        // 2 seconds.
        long timeUse = (Tools.GetTime_Local() - time_StartFlow) / 1000;
        writeStr += "用时: " + timeUse + " 秒,";
        writeStr += "输出(Tcp): " + len_NetOut + " ,输入(Tcp): " + len_NetIn + " ,";
        writeStr += "输出(Http): " + len_NetOut_Http + " ,输入(Http): " + len_NetIn_Http + " ,";

        // The total adds the TCP, HTTP and both extra slots, in and out.
        int len = len_NetOut + len_NetIn + len_NetOut_Http + len_NetIn_Http;
        for (int i = 0; i < len_NetOut_Other.Length; i++)
        {
            if (i == 0)
                writeStr += "输出(安全sdk): " + len_NetOut_Other[i] + " ,输入(安全sdk): " + len_NetIn_Other[i] + " ,";
            else if (i == 1)
                writeStr += "输出(记录点): " + len_NetOut_Other[i] + " ,输入(记录点): " + len_NetIn_Other[i] + " ,";
            len += (len_NetOut_Other[i] + len_NetIn_Other[i]);
        }
        writeStr += "总计: " + len + " ,";
        writeStr += Fps.ExInfo() + "\n";
        Tools.writeLog(GameSet.resFullPath, GetLogFileName(fileName_Log_Flow), writeStr);
    }
    //记录流量
    static long time_StartFlow;
    static int len_NetOut, len_NetIn;
    static int len_NetOut_Http, len_NetIn_Http;
    static int[] len_NetOut_Other, len_NetIn_Other;
    /// <summary>
    /// netType 1 counts as outgoing and 2 as incoming; any other value is logged but counted
    /// nowhere. A negative netAct maps to a slot: -1 goes to index 0 and -2 to index 1. Otherwise
    /// the logStr prefix "SocketDispatcher" decides TCP versus HTTP. Positive netAct values are
    /// written in hex.
    /// </summary>
    public static void Log_Flow(string logStr, int netAct, int netType, int dataLen)
    {
        if (!isStartFlow)
        {
            return;
        }

        string writeStr = logStr + (netAct > 0 ? Tools.IntTo0xStr(netAct) : ("" + netAct));
        if (netAct == -1) //安全sdk
        {
            if (netType == 1)
            {
                writeStr += ",输出(安全sdk)";
                len_NetOut_Other[-netAct - 1] += dataLen;
            }
            else if (netType == 2)
            {
                writeStr += ",输入(安全sdk)";
                len_NetIn_Other[-netAct - 1] += dataLen;
            }
        }
        else if (netAct == -2) //记录点
        {
            if (netType == 1)
            {
                writeStr += ",输出(记录点)";
                len_NetOut_Other[-netAct - 1] += dataLen;
            }
            else if (netType == 2)
            {
                writeStr += ",输入(记录点)";
                len_NetIn_Other[-netAct - 1] += dataLen;
            }
        }
        else if (logStr.StartsWith("SocketDispatcher"))
        {
            if (netType == 1)
            {
                writeStr += ",输出(Tcp)";
                len_NetOut += dataLen;
            }
            else if (netType == 2)
            {
                writeStr += ",输入(Tcp)";
                len_NetIn += dataLen;
            }
        }
        else
        {
            if (netType == 1)
            {
                writeStr += ",输出(Http)";
                len_NetOut_Http += dataLen;
            }
            else if (netType == 2)
            {
                writeStr += ",输入(Http)";
                len_NetIn_Http += dataLen;
            }
        }
        writeStr += ",dataLen=" + dataLen;
        Tools.writeLog(GameSet.resFullPath, GetLogFileName(fileName_Log_Flow), writeStr);
    }


}
