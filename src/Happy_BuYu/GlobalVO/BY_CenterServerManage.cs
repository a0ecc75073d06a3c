/*
 * Holds process-wide client settings as statics and fills them from the bundled centerManager
 * profile. The settings cover run mode, platform and agent ids, lobby version, test account,
 * direct-connect server address, login package type and language. LoadFile reads the profile once
 * and keeps the reader alive, because the URL getters and GetLocalTestIPConfInfo later read
 * per-run-mode sections from it using the m_iRunType that LoadFile settled on. LoadConfig passes
 * confData, which must be assigned beforehand, to the profile parsers once. SetUrl_FreeFlow
 * replaces the login URLs and reconnects the HTTP dispatcher. The file also defines the room entry
 * record and static stores for weapon and munition collection requirements.
 */
using System.Collections.Generic;
using PokerCommon.Net.Interface;
using PokerCommon.Net;


using Happy_BuYu.Lobby;
using Happy_BuYu.BaseLogic;
using Happy_BuYu.Login;
using PokerCommon.Util;
using Sdk;
using UnityEngine;
using Happy_BuYu.Miner;
using Happy_BuYu.Daily;
using Happy_BuYu.GrandPrix;
using Happy_BuYu.Data;
using Happy_BuYu.CustomActivity;
using Happy_BuYu.NewComerTeach;
using Fishery;

namespace Happy_BuYu.GlobalVO
{
    public class BY_CenterServerManage
    {
        public enum INFULL_TYPE
        {
            POKER,      //slide棋牌//no use.
            TENCENT,	//腾讯InFull//no use.
            Line,       //Line登录
        }

        public enum RUN_TIME
        {
            WINDOWS,        //windows运行环境
            /// <summary>
            /// The explicit 4 makes WINDOWS 0, ANDROID 4 and IOS 5, so the values 1 to 3 have no
            /// name.
            /// </summary>
            ANDROID = 4,    //android运行环境
            IOS,            //ios运行环境
        }
        /// <summary>
        /// Filled by LoadFile from the run_type section, with a default of 2 when the key is
        /// absent.
        /// </summary>
        public static int m_iPlatform;
        /// <summary>
        /// Filled by LoadFile from the run_type section, with a default of 247 when the key is
        /// absent.
        /// </summary>
        public static int m_iAgentID;     

        /// <summary>
        /// LoadFile overwrites this with an unchecked cast of infull_type, so an integer outside
        /// 0..2 becomes an unnamed enum value.
        /// </summary>
        public static INFULL_TYPE m_infullType = INFULL_TYPE.POKER;  //登包infull类型
        public static RUN_TIME m_runTime = RUN_TIME.WINDOWS;    //当前运行环境

        /// <summary>
        /// 语言
        /// </summary>
        public enum LanguageType
        {
           Type_Chinese_Simplified,
           Type_Chinese_Traditional,
           Type_English,
           Type_Thai,
        }

        /// <summary>
        /// LoadFile overwrites this with an unchecked cast of languageType from the languageInfo
        /// section; a value of 4 or more has no named member.
        /// </summary>
        public static LanguageType languageType = LanguageType.Type_Chinese_Simplified;
        /// <summary>
        /// LoadFile overwrites this from languageTypeCount, with a default of 4.
        /// </summary>
        public static int languageTypeCount = 4;    //语言总数


        private const string TAG = "BY_CenterServerManage ";

        /// <summary>
        /// The reader outlives LoadFile because every web_url_{n} getter and the local_test_ip
        /// lookup query it afterwards.
        /// </summary>
        private static Utilities.ConfFileReader m_pFileCenterManagerInfo = new Utilities.ConfFileReader();//对应centerManger.txt           
        /// <summary>
        /// LoadFile sets this before the file is read, so if the centerManager buffer is null the
        /// first call returns false and every later call returns true without retrying.
        /// </summary>
        public static bool m_bReadManConfFile = false;                  //是否读过centerManager配置文件, 只应该读一遍

        //公共配置
        public static bool m_bLoadAllConf = false;                   //是否读过公共配置，只应该读一遍, 否则每次加载界面时会读一次
        public static List<OnlineNumDef> onlineNums = null;          //各个房间的在线人数

        //centerManager文件
        public static int run_type_amount = 3;                //用来标记配置文件中的不同账号 
        /// <summary>
        /// Chooses the test_user_info{n} and web_url_{n} sections; the URL getters only use it when
        /// it lies in 1..run_type_amount.
        /// </summary>
        public static int m_iRunType = 0;                                       //运行模式，对应配置文件的种类
        /// <summary>
        /// Captures m_iRunType after the GameSet overrides in LoadFile, not the raw file value.
        /// </summary>
        public static int runType_Init = 0;       //记录第一次登包设置的

        //文件读到用户信息
        public static string m_szUserName = System.String.Empty;
        public static string m_szPassword = System.String.Empty;
        public static int m_iUserId = 0;
        public static string m_szUserToken = System.String.Empty;     //用户Token

        //文件读到直连ip
        public static string m_s_strServerIP = System.String.Empty;     //网关给定的游戏服务器IP
        public static int m_s_iPort = 0;                                //网关给定的游戏服务器Port

        //文件读到大厅版本，这里H5现在暂时是H5Code=0用来区分PC和手机，1手机，3PC
        public static string m_szLobbyVersion = System.String.Empty;

        //读到版本提示
        public static string verTips = System.String.Empty;

        //免流量配置地址
        public static string url_FreeFlow;
        public static bool isUseFreeFlow;

        //捕鱼配置信息==============================================
        public static Dictionary<int, List<FishLobbyInfoDef>> m_mapFishLobbyInfo = new Dictionary<int, List<FishLobbyInfoDef>>();// 该map的键值代表 [ gametype ] ,   通过gametype 可以找到该gametype 下可供选择的一个或多个区域（比如 体验场 对应1个房间 [银客场1,银客场2,...金客场1,...] 对应4个房间） 

        /// <summary>
        /// Must be assigned before LoadConfig; if it is null, LoadConfig logs an error but still
        /// passes null to every parser.
        /// </summary>
        public static BY_ConfGameData confData = null;

        /// <summary>
        /// 读取centerManager配置文件
        /// </summary>
        /// <returns></returns>
        public static bool LoadFile()
        {
            // Only the first call reads anything, and it returns false only when the profile bytes
            // are missing; every other path returns true.
            string szKey = string.Empty;

            Debug.LogWarning("BY_CenterServerManage m_bReadManConfFile=" + m_bReadManConfFile);

            if (!m_bReadManConfFile)
            {
                m_bReadManConfFile = true;              

                byte[] buffer = BY_GlobalMethod.GetFileContent("BY/Common/Profiles/centerManager");

                if (buffer == null)
                {
                    Utilities.Logger.LogError(TAG + string.Format("读取文件 centerManager 失败")); 
                    return false;
                }
                m_pFileCenterManagerInfo.Load(buffer);

                szKey = @"run_type";
                // Sets the run mode by priority: the file value first, then a positive
                // GameSet.m_iRunType_Debug, then a positive GameSet.m_iRunType. For example, file
                // 2 with debug 3 and GameSet 0 gives 3, while GameSet 1 would override that to 1.
                m_iRunType = m_pFileCenterManagerInfo.GetInt(szKey, "mb_run_type", 0);
                if (GameSet.m_iRunType_Debug > 0)
                {
                    m_iRunType = GameSet.m_iRunType_Debug;
                }
                if (GameSet.m_iRunType > 0)
                {
                    m_iRunType = GameSet.m_iRunType;
                }
                runType_Init = m_iRunType;//记录第一次获取的运行模式
                m_iPlatform = m_pFileCenterManagerInfo.GetInt(szKey, "platform_id", 2);
                m_iAgentID = m_pFileCenterManagerInfo.GetInt(szKey, "agent_id", 247);
                m_szLobbyVersion = m_pFileCenterManagerInfo.GetString(szKey, "lobby_version", "V2.0");
                // A non-empty GameSet lobby version overrides both the file value and the "V2.0"
                // default.
                if (!string.IsNullOrEmpty(GameSet.m_szLobbyVersion))
                {
                    m_szLobbyVersion = GameSet.m_szLobbyVersion;
                }
                verTips = m_pFileCenterManagerInfo.GetString(szKey, "version_tips", string.Empty);
                // Sets the upper bound the URL getters accept for m_iRunType; the default is 3.
                run_type_amount = m_pFileCenterManagerInfo.GetInt(szKey, "run_type_amount", 3);

                // Builds the section name from the final run mode, so run mode 2 reads user and
                // server data from test_user_info2.
                szKey = @"test_user_info" + m_iRunType;
                m_szUserName = m_pFileCenterManagerInfo.GetString(szKey, "user_name", string.Empty);
                m_szPassword = m_pFileCenterManagerInfo.GetString(szKey, "password", string.Empty);
                m_iUserId = m_pFileCenterManagerInfo.GetInt(szKey, "user_id", 0);
                m_szUserToken = m_pFileCenterManagerInfo.GetString(szKey, "user_token", string.Empty);

                // The direct-connect address comes from the same per-run-mode section as the test
                // account; missing keys leave an empty IP and port 0.
                m_s_strServerIP = m_pFileCenterManagerInfo.GetString(szKey, "direct_connect_gs_ip", string.Empty);
                m_s_iPort = m_pFileCenterManagerInfo.GetInt(szKey, "direct_connect_gs_port", 0);
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "直连IP=" + m_s_strServerIP + ":" + m_s_iPort + ",m_iRunType=" + m_iRunType + ",m_szLobbyVersion=" + m_szLobbyVersion);
                }
                

                //读到的登包类型
                int infullType = m_pFileCenterManagerInfo.GetInt("infull_info", "infull_type", 0);
                // The cast does no range check on the value read from infull_info.
                m_infullType = (INFULL_TYPE)infullType;


                szKey = "languageInfo";
                //读到语言类型
                languageType = (LanguageType)m_pFileCenterManagerInfo.GetInt(szKey, "languageType", 0);
                languageTypeCount = m_pFileCenterManagerInfo.GetInt(szKey, "languageTypeCount", 4);
                if (CPrint.isPrint)
                {
                    Debug.LogWarning(TAG + "语言类型=" + languageType + ",languageTypeCount=" + languageTypeCount);
                }
            }
            return true;
        }

        /// <summary>
        /// 加载路劲
        /// </summary>
        public static bool m_bInit = false;
        public static bool LoadConfig()
        {
            // Guard that makes the parse run only once per process until something resets
            // m_bLoadAllConf.
            if (m_bLoadAllConf)
            {
                return true;
            }

            if(confData==null)
            {
                Debug.LogError(TAG + "LoadConfig() confData == null");
            }

            // The flag is set before any parser runs, so if a parser throws, later calls return
            // true without parsing again.
            m_bLoadAllConf = true;

            //读取所有流程必须的profiles
            BY_FishProfiles.ParseConf(confData);                   //鱼配置
            BY_GameLevelProfiles.ParseConfig(confData);
            BY_LoadTipsProfiles.ParseConfig(confData);
            BY_PropManage.ParseConfig(confData);
            BY_RoomProfiles.ParseConfig(confData);
            BY_ShopProfiles.ParseConfig(confData);
            BY_SkillProfiles.ParseConfig(confData);
            BY_SpecialGunProfiles.ParseConfig(confData);
            BY_VipProfiles.ParseConfig(confData);        
            BY_OperationProfiles.ParseConfig(confData);
            BY_LotteryProfiles.ParseConf(confData);
            BY_QQGroupProfiles.ParseConfig(confData);
            BY_MatchProfiles.ParseConf(confData);
            BY_TestProfiles.ParseConfig(confData);
            BY_CustomServiceProfiles.ParseConfig(confData);
            BY_NewComerTeachData.ParseConfig(confData);
            UIManager.ParseConfig(confData);
            BY_ExchangeProfiles.ParseConfig(confData);
            //task
            EverydayLoginGiftData.ParseConfig(confData);
            DayTask.ParseConfig(confData);
            WeekTask.ParseConfig(confData);
            GrowTask.ParseConfig(confData);
            NewTask.ParseConfig(confData);
            NewActivity.ParseConfig(confData);
            INeedCoin.ParseConfig(confData);

            BY_SpecialGroundProfiles.ParseConfig(confData);
            ShareData.ParseConfig(confData);
            AO_Data.ParseConfig(confData);
            // BY_GoldenMinerData is filled by five separate parse calls over the same confData.
            BY_GoldenMinerData.ParseConfig(confData);
            BY_GoldenMinerData.ParseConfig2(confData);
            BY_GoldenMinerData.ParseConfig3(confData);
            BY_GoldenMinerData.ParseConfig4(confData);
            BY_GoldenMinerData.ParseConfig5(confData);

            // BY_MinerDoubleData is filled by six separate parse calls over the same confData.
            BY_MinerDoubleData.ParseConfig(confData);
            BY_MinerDoubleData.ParseConfig1(confData);
            BY_MinerDoubleData.ParseConfig2(confData);
            BY_MinerDoubleData.ParseConfig3(confData);
            BY_MinerDoubleData.ParseConfig4(confData);
            BY_MinerDoubleData.ParseConfig5(confData);

            DailyData.ParseConfig(confData);
        
            DailyMatchTimeData.ParseConfig(confData);
            GrandPrixData.ParseConfig(confData);
            VIPSupplementGoldData.ParseConfig(confData);

            BY_CustomizeActivityData.ParseConfig(confData);
           
            BY_SpeedMatchProfile.ParseConfig(confData);
            Conf_Money.ParseConf(confData);
            TextLib.ParseConf(confData);
            PicLib.ParseConf(confData);
            MusicLib.ParseConf(confData);
            BundleResManage.ParseConf(confData);
            GameSet.ParseConf(confData);
            AQ_FishProfiles.ParseConfig(confData);
            AQ_Data.ParseConfig(confData);
            // This step takes no confData, unlike the parsers around it.
            BY_GlobalData.LoadMaskWord();  
            FactionData.ParseConfig(confData);
            FactionData.ParseConfig2(confData);
            NiudanData.ParseConfig(confData);
            NotifyLocal.ParseConf(confData);
            MaskWordNew.ParseConfig(confData);  //屏蔽字
            FunctionControl.ParseConf(confData);
            AntiAdditionCof.ParseConf(confData);
            GameDataCof.ParseConf(confData);
            Bag_BagGiftData.ParseConfig(confData);
            UI_SeekTreasure.ParseConfig(confData);
            ShareDataCof.ParseConf(confData);
            ChannelIdData.ParseConfig(confData);
            return true;   
        }

        /// <summary>
        /// 读取本地配置的IP与端口
        /// </summary>
        public static FishLobbyInfoDef GetLocalTestIPConfInfo(int iIPConfIndex)
        {
            // Local test addresses exist only in run mode 1; in any other mode the caller gets
            // null and must check for it.
            if (m_iRunType != 1)
            {
                return null;
            }
            FishLobbyInfoDef tempLobbyInfo = new FishLobbyInfoDef();
            // An index of 0 reads section local_test_ip0; missing keys give an empty IP and a port
            // and server id of 0. Only these three fields of the record are filled.
            string tempKey = string.Format("local_test_ip{0}", iIPConfIndex);

            tempLobbyInfo.szServerIp = m_pFileCenterManagerInfo.GetString(tempKey, "test_ip", string.Empty);
            tempLobbyInfo.iServerPort = m_pFileCenterManagerInfo.GetInt(tempKey, "test_port", 0);
            tempLobbyInfo.iServerId = m_pFileCenterManagerInfo.GetInt(tempKey, "test_serverID", 0);

            return tempLobbyInfo;
        }

        /// <summary>
        /// 获取加密登录连接地址URL
        /// </summary>
        public static string GetWebUrl()
        {
            // Once SetUrl_FreeFlow has accepted a host, the free-flow URL takes precedence over
            // the profile for both the main and backup login URLs.
            if (isUseFreeFlow)
            {
                return url_FreeFlow;
            }

            string url = string.Empty;

            // With run_type_amount 3, run mode 2 reads url_1 from web_url_2, while run mode 0 or 4
            // gives an empty string.
            if (m_iRunType >= 1 && m_iRunType <= run_type_amount)
            {
                url = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_1", string.Empty);
            }

            return url;
        }

        public static string GetGameRecordUrl()
        {
            string url = string.Empty;

            // Unlike GetWebUrl, this has no free-flow override and always reads gameRecordUrl from
            // the profile.
            if (m_iRunType >= 1 && m_iRunType <= run_type_amount)
            {
                url = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "gameRecordUrl", string.Empty);
            }

            return url;
        }

        public static string GetWebUrl_Tss()
        {
            string webUrl = GetWebUrl();
            int n = webUrl.IndexOf("/data/");
            return webUrl.Substring(0, n) + "/data/ut.do";
        }

        public static string GetWebMainUrl()
        {
            string webUrl = GetWebUrl().Substring(7);
            int n = webUrl.IndexOf('/');
            return "http://" + webUrl.Substring(0, n);
        }


        public static string GetWebBackUrl()
        {
            if (isUseFreeFlow)
            {
                return url_FreeFlow;
            }

            string url = string.Empty;

            if (m_iRunType >= 1 && m_iRunType <= run_type_amount)
            {
                // The backup URL comes from url_back_1 in the same web_url_{n} section as url_1.
                url = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_back_1", string.Empty);
            }
            return url;
        }

        public static string GetConfUrl()
        {
            string url = string.Empty;

            if (m_iRunType >= 1 && m_iRunType <= run_type_amount)
            {
                // Reads url_conf under the same 1..run_type_amount rule as the other getters, with
                // no free-flow override.
                url = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "url_conf", string.Empty);
            }
            return url;
        }

        public static string GetDownLoadImageUrl()
        {
            string url = string.Empty;

            // Reads everydayloginDownLoadImageUrl under the same run-mode range rule; out of range
            // it gives an empty string.
            if (m_iRunType >= 1 && m_iRunType <= run_type_amount)
            {
                url = m_pFileCenterManagerInfo.GetString(string.Format("web_url_{0}", m_iRunType), "everydayloginDownLoadImageUrl", string.Empty);
            }

            return url;
        }

        /// <summary>
        /// 得到用户登录信息
        /// </summary>
        public static void GetUserInfo(ref int iUserId, ref string strUserToken)
        {
            // Hands back the id and token that LoadFile read from test_user_info{n}; both stay at
            // 0 and empty until LoadFile has run.
            iUserId = m_iUserId;
            strUserToken = m_szUserToken;
        }

        /// <summary>
        /// 获取运行类型
        /// </summary>
        /// <returns></returns>
        public static int GetRunType()
        {
            return m_iRunType;
        }

        public static void SetUrl_FreeFlow(string url)
        {
            // Null or empty input is ignored, which leaves any earlier free-flow setting and
            // connection as they were.
            if (string.IsNullOrEmpty(url)) return;

            url_FreeFlow = "http://" + url + "/data/handleMsg.do?hex=";
            isUseFreeFlow = true;
            string netLogStr = "BY_CenterServerManage 设置使用免流量url=" + url_FreeFlow;

            IDispatcher httpDispatcher = DispatcherUtil.GetDispatcher(GDUtil.globalParams.m_strKey);
            // Sets the primary and backup URLs to the same free-flow address in the global params,
            // then copies both into the login scene's dispatcher init info.
            GDUtil.globalParams.SetOnlyUrlInfo(url_FreeFlow, url_FreeFlow);

            DispatcherInitInfo dispatcherInitInfo = BY_LoginMain.self.m_sceneMainInitInfo.dispatcherInitInfo;
            dispatcherInitInfo.m_strURL = GDUtil.globalParams.m_strUrl;
            dispatcherInitInfo.m_strBakURL = GDUtil.globalParams.m_strBakUrl;
                    
            // When a dispatcher exists, its link-success flag is reset and its m_lisDplusIPS list
            // is cleared before it connects to the new URLs; otherwise the missing dispatcher is
            // only logged.
            if (httpDispatcher!=null)
            {
                ((HttpDispatcher)httpDispatcher).isCallback_LinkSuccess = false;
                ((HttpDispatcher)httpDispatcher).m_lisDplusIPS.Clear();

                httpDispatcher.Connect(dispatcherInitInfo.m_strURL, dispatcherInitInfo.m_strBakURL);
            }
            else
            {
                netLogStr += ",HttpDispatcher = null";

                if (CPrint.isPrint)
                {
                    Debug.LogError(netLogStr);
                }
            }


            // The net log line is written in both branches, so a missing dispatcher is recorded on
            // disk as well.
            Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), netLogStr, true);
            if (CPrint.isPrint)
            {
                Debug.LogWarning(netLogStr);
            }
           
        }
         

    }

	/// <summary>
	/// 该结构存储一个房间的入口信息，比如银客场体验房1,银客场体验房2，... 一共个4个房间，那么对应4个结构
	/// </summary>
	public class FishLobbyInfoDef
	{
        /// <summary>
        /// GetLocalTestIPConfInfo fills only this IP, iServerPort and iServerId; the other fields
        /// keep their defaults.
        /// </summary>
        public string szServerIp = string.Empty;	    // 本服务器的IP
        public int iServerId;                           // 本服务器的ID
        public int iServerPort;                         // 本服务器绑定的端口
        public int iIntranetPort;                       // 本服务器绑定的内网端口，用于直连模式

        public string szIntranetIp = string.Empty;      //本服务器绑定的内网ip，用于免货币服务。直连模式下，外网ip可能是127.0.0.1,但内网ip依然正确

        public int iRoomId;                             // 房间ID信息
        /// <summary>
        /// 玩家货币控制下限
        /// </summary>
        public int iMinMoneyLimit;
        /// <summary>
        /// 玩家货币控制上限
        /// </summary>
        public int iMaxMoneyLimit;                      
        /// <summary>
        /// 是否开放.[开放时间内 TimeManager.IsChecked = 1 否则    = 0]
        /// </summary>
        public short sChecked;                      	    
        /// <summary>
        /// 房间积分倍数(界面上显示这个值)
        /// </summary>
        public int iBasePoint;                               
        /// <summary>
        /// 开放时间开始时间(0-23)
        /// </summary>
        public int iBegineTime;                          
        /// <summary>
        /// 开放时间结束时间(0-23)，如果是0，则当天结束表示结束时间
        /// </summary>
        public int iEndTime;	

        /// <summary>
        /// 房间的在线玩家数
        /// </summary>
        public short sRoomOnLineNum;

        /// <summary>
        /// 房间的在线玩家数New 客户端自己统计的
        /// </summary>
        public short sRoomOnLineNum_new;


        /// <summary>
        /// 是否不能连接当前
        /// </summary>
        public bool isUnableToConnect;
        

        /// <summary>
        /// Builds a one-line log string of address, intranet address, ids, open state and hours;
        /// the money limits, base point and online counts are left out.
        /// </summary>
        public string GetPrintInfo()
        {
            return "ip=" + szServerIp + ":" + iServerPort + ",内网ip(作为免流量ip)=" + szIntranetIp + ":" + iIntranetPort + ",服务器id=" + iServerId + ",房间id=" + iRoomId 
                        + ",sChecked=" + sChecked + ",iBegineTime=" + iBegineTime + ",iEndTime=" + iEndTime + ",isUnableToConnect=" + isUnableToConnect;
        }

        public FishLobbyInfoDef()
        {

        }
	};




	/// <summary>
	/// Static stores of collection requirements filled through AddCollectAttri and
	/// AddMunitionAttri. Weapon groups are keyed by group id, while munition entries are addressed
	/// by their position in the list.
	/// </summary>
	public class BY_CollectProfiles
	{
		private static Utilities.ConfFileReader m_pFileCollectInfo = new Utilities.ConfFileReader();	//对应collectInfo.txt
		
		//武器搜集需求
		private static Dictionary<int,CollectAttribute> m_dicCollectAttri = new Dictionary<int,CollectAttribute>();		//武器组搜集信息
		public static List<MunitionAttribute> m_listMunitionAttri = new List<MunitionAttribute>();						//弹药搜集信息
		
		//文件读到搜集信息的刷新时间
		public static int m_iNextRefreshTime = 0;		//搜集信息刷新时间（秒）

        /// <summary>
        /// Returns null for an unknown group id, unlike the list getters below, which return an
        /// empty list.
        /// </summary>
        public static CollectAttribute GetCollectAttri(int iCollectGroupID)
        {
            if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
            {
                return m_dicCollectAttri[iCollectGroupID];
            }
            return null;
        }

		public static int GetCollectGroupNum()
		{
			return m_dicCollectAttri.Count;
		}
		/// <summary>
		/// 获取武器搜集道具ID列表
		/// </summary>
		public static List<int> GetPropID(int iCollectGroupID)
		{
			// A known id returns the stored list itself, so a caller that changes it changes the
			// stored data; an unknown id gets a fresh empty list.
			if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
			{
				return m_dicCollectAttri[iCollectGroupID].m_listPropID;
			}
			return new List<int>();
		}
		
		/// <summary>
		/// 获取武器搜集数量列表
		/// </summary>
		public static List<int> GetPropNum(int iCollectGroupID)
		{
			if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
			{
				return m_dicCollectAttri[iCollectGroupID].m_listPropNum;
			}
			return new List<int>();
		}

		/// <summary>
		/// 获取武器搜集奖励类型
		/// </summary>
		public static int GetRewardType(int iCollectGroupID)
		{
			// -1 marks an unknown group id; the reward value getter below uses the same marker.
			if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
			{
				return m_dicCollectAttri[iCollectGroupID].m_iRewardType;
			}
			return -1;
		}
		
		/// <summary>
		/// 获取武器搜集奖励值
		/// </summary>
		public static int GetRewardValue(int iCollectGroupID)
		{
			if (m_dicCollectAttri.ContainsKey(iCollectGroupID))
			{
				return m_dicCollectAttri[iCollectGroupID].m_iRewardValue;
			}
			return -1;
		}

		/// <summary>
		/// 获得弹药搜集的信息
		/// </summary>
		/// <param name="iCollectGroupID">奖励ID</param>
		/// <returns>弹药搜集信息，格式为MunitionAttribute</returns>
		public static MunitionAttribute GetMunitionAttri(int iCollectGroupID)
		{
			// The argument is used as a list position, not matched against m_iTaskID; a negative
			// value passes this check and makes the indexer throw.
			if (iCollectGroupID < m_listMunitionAttri.Count)
			{
				return m_listMunitionAttri[iCollectGroupID];
			}
			return null;
		}
		
		public static int GetMunitionGroupNum()
		{
			return m_listMunitionAttri.Count;
		}
		
		/// <summary>
		/// 获取弹药搜集道具ID列表
		/// </summary>
		public static List<int> GetMunitionPropID(int iCollectGroupID)
		{
			// Same position rule as GetMunitionAttri; the stored list is returned, not a copy.
			if (iCollectGroupID < m_listMunitionAttri.Count)
			{
				return m_listMunitionAttri[iCollectGroupID].m_listPropID;
			}
			return new List<int>();
		}

		/// <summary>
		/// 获取弹药搜集数量列表
		/// </summary>
		public static List<int> GetMunitionPropNum(int iCollectGroupID)
		{
			if (iCollectGroupID < m_listMunitionAttri.Count)
			{
				return m_listMunitionAttri[iCollectGroupID].m_listPropNum;
			}
			return new List<int>();
		}
		
		/// <summary>
		/// 获取弹药搜集奖励类型
		/// </summary>
		public static int GetMunitionRewardType(int iCollectGroupID)
		{
			if (iCollectGroupID < m_listMunitionAttri.Count)
			{
				return m_listMunitionAttri[iCollectGroupID].m_iRewardType;
			}
			return -1;
		}
		
		/// <summary>
		/// 获取弹药搜集奖励值
		/// </summary>
		public static int GetMunitionRewardValue(int iCollectGroupID)
		{
			if (iCollectGroupID < m_listMunitionAttri.Count)
			{
				return m_listMunitionAttri[iCollectGroupID].m_iRewardValue;
			}
			return -1;
		}
		
		/// <summary>
		/// 添加搜集需求集合
		/// </summary>
		public static void AddCollectAttri(CollectAttribute collectAttri)
		{
			// Dictionary.Add throws ArgumentException when the group id is already present.
			m_dicCollectAttri.Add(collectAttri.m_iCollectGroupID, collectAttri);
		}
		
		/// <summary>
		/// 添加弹药搜集信息
		/// </summary>
		public static void AddMunitionAttri(MunitionAttribute munitionAttri)
		{
			m_listMunitionAttri.Add(munitionAttri);
		}
		
		public static void ClearMunitionAttri()
		{
			// Clears only the munition list; the weapon dictionary is not emptied here.
			m_listMunitionAttri.Clear();
		}
		
		/// <summary>
		/// Shaped as a Comparison&lt;MunitionAttribute&gt; that orders entries by how many prop ids
		/// they have, with fewer first. It never returns 0, so equal counts, even x compared with
		/// itself, give 1.
		/// </summary>
		public static int CompareMunition(MunitionAttribute x, MunitionAttribute y)
		{
			if (x.m_listPropID.Count < y.m_listPropID.Count)
			{
				return -1;
			}
			return 1;
		}
	}

	/// <summary>
	/// 搜集需求
	/// </summary>
	public class CollectAttribute
	{
		public int m_iCollectGroupID;						//武器搜集奖励ID
		public List<int> m_listPropID = new List<int>();		//武器ID
		public List<int> m_listPropNum = new List<int>();		//武器数量
		public int m_iRewardType;							//武器奖励类型
		public int m_iRewardValue;							//武器奖励值
	}

	/// <summary>
	/// 弹药搜集
	/// </summary>
	public class MunitionAttribute
	{
		public int m_iTaskID;
		public int m_iPropID;
		public List<int> m_listPropID = new List<int>();	//道具ID
		public List<int> m_listPropNum = new List<int>();	//道具数量
		public int m_iRewardType;						//奖励类型。 0= 货币， 1= 道具
		public int m_iRewardValue;						//奖励值，如果道具ID不是间隔的，则这里的奖励值是300，301，302，303
		public int m_iIfReceived;						//是否领取，0=未领取，1=已领取
	}
}
