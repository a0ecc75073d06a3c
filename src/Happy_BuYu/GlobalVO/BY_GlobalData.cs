using System;
using System.Collections.Generic;
using System.IO;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    /// <summary>
    /// 全局数据: what outlives a scene. The login fills the account (user id, token, platform), the
    /// lobby the room to enter and the player's totals (LBSetGlobalDate), the fishing room hands its
    /// results back on leaving; server time, screen size and the game state are worked out here.
    /// </summary>
    public class BY_GlobalData
    {
        private const string TAG = "BY_GlobalData ";

        //==============================账号=============================
        public static int m_iUserId;
        public static string m_szUserToken = string.Empty;
        public static string g_openId = string.Empty;
        public static string g_openKey = string.Empty;
        /// <summary>
        /// 登录平台: "1" QQ, "2" 微信, "3" 游客.
        /// </summary>
        public static string g_pid = string.Empty;
        public static int g_guestId;
        public static int g_iGender;                    //0男
        public static int g_iRegisterDays;              //注册天数(注册当天为1)
        public static int memberType;                   //QQ会员: 0无 1会员 2超级会员
        public static string macAddress = string.Empty;
        public static bool g_bAuthenSuccess;
        public static bool g_bLoginSuccess;
        public static bool g_bReturnFromGame;
        public static bool g_bIsNewer;

        //==============================连接=============================
        public static string m_szIp = string.Empty;
        public static uint m_iPort;
        public static string g_szIntranetIp = string.Empty;
        public static int g_iIntranetPort;
        public static int m_iServerID;
        public static int m_iCentServerID;
        public static ROOM_ID m_serverRoomType = ROOM_ID.ROOM_ID_XINSHOU;
        public static int g_iChooseTableNum;            //自选房桌号, 0为不选
        public static bool isConnecting_CenterServer;
        public static bool isHaveGetChooseRoomCenterServerInfo;
        public static List<string> ipArr_Proxp = new List<string>();
        public static List<int> portArr_Proxy = new List<int>();
        public static string buluoURL = string.Empty;  //QQ部落地址

        /// <summary>
        /// Scenes the game loads: login, lobby, fishing room.
        /// </summary>
        public static string[] unitySceneNameArr = new string[] { "login", "lobby", "game" };

        //==============================玩家数值(大厅与渔场之间传递)=============================
        public static int g_iMoney;
        public static int g_iIntegral;
        public static int coupon;
        public static int g_iPokerMoney;
        public static int g_iBankIntegral;
        public static int g_iBuYuLevel;
        public static int g_iBuYuExperience;
        public static int g_iCurMaxBetValue;
        public static int g_iTotalInfullNum;            //累计充值(分)
        public static int g_iInfullCount;
        public static int g_iMonthCardRemainDays;
        public static bool g_bFirstRoomMaxWin;
        public static bool g_bPlayerDead;
        public static bool g_bReceiveRelief;
        public static bool g_bIsGetActivityCoin;
        public static Dictionary<int, PropInfoDef> g_dicUserProp = new Dictionary<int, PropInfoDef>();
        public static List<GameDailyTaskInfo> m_listDailyTaskInfo = new List<GameDailyTaskInfo>();
        public static int currentGunNum;                //当前装备的炮
        public static int lastGunNum;
        public static int rememberEquipFishSceneBgNum;  //装备的渔场背景, 0为按房间
        public static bool isBackLobbyFromFishScene;

        /// <summary>
        /// The gun bets in rising order, up to the highest gun (BY_LBGlobalParam.m_iMaxGunBet).
        /// </summary>
        public static int[] m_allBet = new int[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 20, 30, 40, 50, 60, 70, 80, 90, 100,
            150, 200, 250, 300, 350, 400, 450, 500, 550, 600, 650, 700, 750, 800, 850, 900, 950, 1000,
            1500, 2000, 2500, 3000, 3500, 4000, 4500, 5000, 5500, 6000, 6500, 7000, 7500, 8000, 8500, 9000, 9500, 10000 };

        //==============================比赛=============================
        public static int raceType;                     //每日赛场次
        public static int dailyTicket;
        public static int vigorValue;                   //体力
        public static int lotteryTicketNum;
        public static int g_iFastMatchRank;
        public static int g_iFastMatchRoomID;
        public static int fastMatchLuckCoinAwardCount;
        public static bool g_bIsNeedFastMatchAwardTip;
        public static bool g_bIsShowMatchStart;

        //==============================每日计数(零点重置)=============================
        public static int everyDayHaveSellSeatMoney;
        public static int everyDayRecieveSeatCount;
        public static int useCoupon_EveryDayExchange;
        public static int todayShareTimes;
        public static int newTaskFinishMaxNum;

        //==============================好友与俱乐部=============================
        public static int friendCount;
        public static List<int> friendIDList = new List<int>();
        public static bool isHaveApply;
        public static int clubId_Self;
        public static int clubMoney;
        public static int clubPosition_self;            //0成员 1副会长 2会长
        public static bool isAddClub;
        public static string applyClubIdArrStr = string.Empty;
        public static long joinClubTime;
        public static int todayContribution;

        /// <summary>
        /// The player's own club, kept by Faction under clubId_Self.
        /// </summary>
        public static Faction club_Self
        {
            get { return Faction.CreateClub(clubId_Self); }
        }

        //==============================设置与提醒=============================
        public const string KEY_ISVIBRATE = "BY_isVibrate";
        public static int key_isv = -1;
        public static int isFastNeedPush;
        public static int isDoublePush;
        public static int isAQNeedPush;
        public static long nextfeedTime;                //水族馆下次喂食提醒
        public static long nextillTime;                 //水族馆下次生病提醒
        public static bool isGameCenterOpen;
        public static bool isHaveShow_AQ_ShopPokedexAlert;

        /// <summary>
        /// Giving presents needs this VIP level; at exactly this level the vip1_ caps of the player
        /// node apply.
        /// </summary>
        public static int presentLimitVipLv = 1;
        public static int openFirstKillRedPacketFishUI_paobei;

        //==============================屏幕=============================
        /// <summary>
        /// The UI is laid out on 1200x720.
        /// </summary>
        private const float DESIGN_W = 1200f;
        private const float DESIGN_H = 720f;
        public static int w_Screen;
        public static int h_Screen;
        public static bool isIPad;
        public static float ipad_scaleY = 1f;
        public static float ipadY_half_off;

        /// <summary>
        /// Reads the screen, landscape (the longer side is the width). A screen narrower than the
        /// design (such as 4:3) is an iPad: the UI is shrunk by ipad_scaleY to fit the width, and
        /// ipadY_half_off is the extra height, in UI units, at the top and at the bottom.
        /// </summary>
        public static void GetScreenWH()
        {
            w_Screen = Math.Max(Screen.width, Screen.height);
            h_Screen = Math.Min(Screen.width, Screen.height);
            float aspect = (float)w_Screen / h_Screen;
            isIPad = aspect < DESIGN_W / DESIGN_H;
            ipad_scaleY = isIPad ? aspect / (DESIGN_W / DESIGN_H) : 1f;
            ipadY_half_off = (DESIGN_H / ipad_scaleY - DESIGN_H) / 2f;
        }

        //==============================服务器时间=============================
        private static readonly DateTime JAVA_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Server clock minus this machine's clock, in milliseconds.
        /// </summary>
        private static long serverTimeOffset;

        /// <summary>
        /// Takes the server's time (milliseconds since 1970) from a reply; from then on
        /// GetServerTime runs on from it with this machine's clock.
        /// </summary>
        public static void SetServerTime(long javaTime)
        {
            serverTimeOffset = javaTime - (DateTime.UtcNow - JAVA_EPOCH).Ticks / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// Server time in the game's milliseconds (Tools.JavaTimeToUnityTime); the machine's own
        /// time when GameSet.isUseLocalTime is set.
        /// </summary>
        public static long GetServerTime()
        {
            long now = (DateTime.UtcNow - JAVA_EPOCH).Ticks / TimeSpan.TicksPerMillisecond;
            return Sdk.Tools.JavaTimeToUnityTime(GameSet.isUseLocalTime ? now : now + serverTimeOffset);
        }

        public static DateTime GetServerDateTime()
        {
            return Sdk.Tools.getDateTimeByLongTime(GetServerTime());
        }

        //==============================游戏状态=============================
        public enum State_Game
        {
            State_Null = 0,         //未开始
            State_No,               //不在游戏场景
            State_LoadNetConf,      //登录场景, 加载网络配置
            State_Login,            //登录界面
            State_LoginScene,       //登录中(登录界面锁定)
            State_Lobby,
            State_Game,
        }

        public static string[] stateNameArr = new string[] { "未开始", "未知", "加载配置", "登录", "登录中", "大厅", "渔场" };

        /// <summary>
        /// Names the states the request layer compares against.
        /// </summary>
        public static class EGameState
        {
            public const State_Game GAME_STATE_SPLASH = State_Game.State_LoadNetConf;
        }

        /// <summary>
        /// The state follows the loaded scene; in the login scene, whether the login panel is up
        /// and logging in.
        /// </summary>
        public static State_Game GetGameState()
        {
            string scene = Application.loadedLevelName;
            if (scene == unitySceneNameArr[2])
            {
                return State_Game.State_Game;
            }
            if (scene == unitySceneNameArr[1])
            {
                return State_Game.State_Lobby;
            }
            if (UI_LoginBase.self != null)
            {
                return UI_LoginBase.self.isLoginIng ? State_Game.State_LoginScene : State_Game.State_Login;
            }
            if (scene == unitySceneNameArr[0])
            {
                return State_Game.State_LoadNetConf;
            }
            return string.IsNullOrEmpty(scene) ? State_Game.State_Null : State_Game.State_No;
        }

        //==============================房间=============================
        /// <summary>
        /// 房间类型, as the servers number them. 8 is the Grand Prix.
        /// </summary>
        public enum ROOM_ID
        {
            ROOM_ID_XINSHOU = 1,
            ROOM_ID_CHUJI = 2,
            ROOM_ID_ZHONGJI = 3,
            ROOM_ID_ZHONGJIZIXUAN = 4,
            ROOM_ID_DAYMATCH = 5,
            ROOM_ID_GAOJI = 7,
            ROOM_ID_GRANDPRIX = 8,
            ROOM_ID_CHUJI_QUICKMATCH = 9,
            ROOM_ID_ZHONGJI_QUICKMATCH = 10,
            ROOM_ID_GAOJI_QUICKMATCH = 11,
            ROOM_ID_JINGYING_QUICKMATCH = 12,
        }

        public static bool IsFastMatchRoom(int iRoomType)
        {
            return iRoomType >= (int)ROOM_ID.ROOM_ID_CHUJI_QUICKMATCH && iRoomType <= (int)ROOM_ID.ROOM_ID_JINGYING_QUICKMATCH;
        }

        public static bool IsFastMatchRoom(ROOM_ID roomType)
        {
            return IsFastMatchRoom((int)roomType);
        }

        public static bool IsMatch_Daily(int iRoomType)
        {
            return iRoomType == (int)ROOM_ID.ROOM_ID_DAYMATCH;
        }

        public static bool IsMatch_Daily(ROOM_ID roomType)
        {
            return IsMatch_Daily((int)roomType);
        }

        public static bool IsMatch_GrandPrix(int iRoomType)
        {
            return iRoomType == (int)ROOM_ID.ROOM_ID_GRANDPRIX;
        }

        public static bool IsMatch_GrandPrix(ROOM_ID roomType)
        {
            return IsMatch_GrandPrix((int)roomType);
        }

        /// <summary>
        /// Every match room: daily, Grand Prix and the fast matches.
        /// </summary>
        public static bool IsAllMatchRoom(int iRoomType)
        {
            return IsMatch_Daily(iRoomType) || IsMatch_GrandPrix(iRoomType) || IsFastMatchRoom(iRoomType);
        }

        //==============================平台=============================
        public static bool IsGuest()
        {
            return g_pid == "3";
        }

        public static bool IsIosAuditVer()
        {
            return BY_LBGlobalParam.m_iIosReviewFlag == 1;
        }

        /// <summary>
        /// Logged in through one of the outsourced channels of ChannelIdInfo.xml.
        /// </summary>
        public static bool IsChannel_Out()
        {
            List<ChannelInfo> channels = ChannelIdData.GetAllChannelIdData();
            for (int i = 0; i < channels.Count; i++)
            {
                if (channels[i].channelID == g_pid)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 区服号: the login platform then the device (1 Android, 2 iOS), as shown in front of
        /// every id; empty before login.
        /// </summary>
        public static string GetServerPlatformIdStr()
        {
            if (string.IsNullOrEmpty(g_pid))
            {
                return string.Empty;
            }
            return g_pid + (Application.platform == RuntimePlatform.IPhonePlayer ? "2" : "1");
        }

        public static string GetIdAndServerPlatformNoStr(string strId)
        {
            return GetServerPlatformIdStr() + strId;
        }

        /// <summary>
        /// Whether strId (from index from) starts with this player's 区服号 and has an id after it;
        /// with isShowTip a mismatch is told to the player.
        /// </summary>
        public static bool IsSameServerPlatform(string strId, int from = 0, bool isShowTip = false)
        {
            string prefix = GetServerPlatformIdStr();
            bool same = prefix.Length > 0 && strId != null && strId.Length > from + prefix.Length
                && string.CompareOrdinal(strId, from, prefix, 0, prefix.Length) == 0;
            if (!same && isShowTip)
            {
                InsideMsgUtil.SendInsideMsg("-206", "该ID不是本区玩家");
            }
            return same;
        }

        public static string GetRemoveFirstTwoIdStr(string strId)
        {
            return strId.Length > 2 ? strId.Substring(2) : string.Empty;
        }

        public static bool GetPlatformIsEquals(int iPlatform)
        {
            return iPlatform.ToString() == g_pid;
        }

        //==============================VIP与充值=============================
        public static int GetCurVipLv()
        {
            return BY_VipProfiles.GetVipLevel(g_iTotalInfullNum / 100);
        }

        /// <summary>
        /// The first-pay offer stands until the first top-up.
        /// </summary>
        public static bool IsShowFirstPay()
        {
            return g_iTotalInfullNum <= 0;
        }

        /// <summary>
        /// Adds to today's use of a kind (0 gold spent in the fishing room, 1 yuan topped up); the
        /// total is kept per player and day and starts again on a new server day.
        /// </summary>
        public static void AddValue_TodayUse(int iType, int iValue)
        {
            PlayerPrefs.SetString(TodayUseKey(iType), TodayStr() + "|" + (GetValue_TodayUse(iType) + iValue));
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Whether today's use of a kind has reached its daily limit, the setting "TodayUseLimit_"
        /// + kind; 0 or no setting is no limit.
        /// </summary>
        public static bool IsOver_TodayUse(int iType)
        {
            int limit = PlayerPrefs.GetInt("TodayUseLimit_" + iType, 0);
            bool over = limit > 0 && GetValue_TodayUse(iType) >= limit;
            if (over)
            {
                Debug.Log(TAG + "今日限额已满 type=" + iType + ",limit=" + limit);
            }
            return over;
        }

        private static long GetValue_TodayUse(int iType)
        {
            string[] saved = PlayerPrefs.GetString(TodayUseKey(iType), string.Empty).Split('|');
            long value;
            if (saved.Length == 2 && saved[0] == TodayStr() && long.TryParse(saved[1], out value))
            {
                return value;
            }
            return 0;
        }

        private static string TodayUseKey(int iType)
        {
            return "TodayUse_" + iType + "_" + m_iUserId;
        }

        private static string TodayStr()
        {
            return GetServerDateTime().ToString("yyyyMMdd");
        }

        //==============================救济金=============================
        /// <summary>
        /// When the player's relief countdown started, in seconds (DateTime ticks / 10^7); 0 when
        /// none runs. Kept on the device so the wait goes on across leaving the table.
        /// </summary>
        public static long GetReliefTimestamp(int iUserId)
        {
            long time;
            return long.TryParse(PlayerPrefs.GetString("ReliefTimestamp_" + iUserId, string.Empty), out time) ? time : 0;
        }

        public static void SetReliefTimestamp(int iUserId)
        {
            PlayerPrefs.SetString("ReliefTimestamp_" + iUserId, (DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond).ToString());
            PlayerPrefs.Save();
        }

        public static void ClearReliefTimestamp(int iUserId)
        {
            PlayerPrefs.DeleteKey("ReliefTimestamp_" + iUserId);
            PlayerPrefs.Save();
        }

        //==============================大厅到渔场=============================
        /// <summary>
        /// Copies the lobby player's totals to the global data before a fishing room starts.
        /// </summary>
        public static void LBSetGlobalDate(BY_LbPlayerNode player)
        {
            g_iMoney = player.m_iMoney;
            g_iIntegral = player.m_iIntegral;
            coupon = player.coupon;
            g_iBuYuLevel = player.m_iBuYuLevel;
            g_iBuYuExperience = player.m_iBuYuExperience;
            g_iCurMaxBetValue = player.m_iGunBetValue;
            g_iTotalInfullNum = player.m_iTotalInfullNum;
            g_iMonthCardRemainDays = player.m_iMonthCardRemainDays;
            rememberEquipFishSceneBgNum = player.GetEquipFishSceneBgNum();
            g_dicUserProp = new Dictionary<int, PropInfoDef>(player.m_dicUserProp);
        }

        //==============================屏蔽字=============================
        private static List<string> maskWordList = new List<string>();

        /// <summary>
        /// Loads the base list of blocked words (one a line) that MaskWordNew's added words
        /// extend; no file, no base words.
        /// </summary>
        public static void LoadMaskWord()
        {
            maskWordList.Clear();
            string path = Application.dataPath + "/Games_Resource/BY/Common/config/maskword.txt";
            if (!File.Exists(path))
            {
                return;
            }
            foreach (string line in File.ReadAllLines(path))
            {
                string word = line.Trim();
                if (word.Length > 0)
                {
                    maskWordList.Add(word);
                }
            }
        }

        public static string MaskWork(string szContent)
        {
            if (string.IsNullOrEmpty(szContent))
            {
                return szContent;
            }
            for (int i = 0; i < maskWordList.Count; i++)
            {
                szContent = szContent.Replace(maskWordList[i], "**");
            }
            return MaskWordNew.MaskWork(szContent);
        }

        public static bool isMaskWork(string szContent)
        {
            if (string.IsNullOrEmpty(szContent))
            {
                return false;
            }
            for (int i = 0; i < maskWordList.Count; i++)
            {
                if (szContent.Contains(maskWordList[i]))
                {
                    return true;
                }
            }
            return MaskWordNew.isMaskWork(szContent);
        }

        //==============================管理器=============================
        /// <summary>
        /// The game's global managers under one name: BY_GlobalData.Instance.UIManager.OpenUI(...).
        /// </summary>
        public static class Instance
        {
            public static int m_iUserId
            {
                get { return BY_GlobalData.m_iUserId; }
            }

            public class UIManager : Happy_BuYu.GlobalVO.UIManager
            {
            }

            public class FishProfiles : BY_FishProfiles
            {
            }
        }
    }
}
