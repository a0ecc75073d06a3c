using System;
using System.Collections.Generic;
using PokerCommon.Model;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// Lobby-wide settings and codes. Most fields are static and shared; only the IOS key and the
	/// per-table arrays belong to each instance.
	/// </summary>
	public class BY_LBGlobalParam : PokerCommon.Model.GlobalData.FactoryGlobalParams
	{
		//==============================保存游戏变量=============================
		/// <summary>
		/// 签到数据
		/// </summary>
		public static List<FriendInfoDetail> m_listFriendInfo = new List<FriendInfoDetail>();
		/// <summary>
		/// 刷新好友的时间,测试用
		/// </summary>
		public static DateTime m_dtFirendPercent = new DateTime();
		public static int m_iRecoverSpeed = 999;							/*弹头回复剩余时间,单位秒. 0表示满,*/
		public static DateTime m_dtCollectEnd = new DateTime();				//收集月光石的结束时间，默认为00:00:00
		public static int m_iInitShowType = 4;			/*进入游戏时显示的界面,-1=无, 0=转盘，1=海底漂流瓶 2=首日充值 3=刷新红包,请求好友*/
		public static int m_iFriendNum;									/*好友数*/
		public static int m_iRecoverCost;								/*回复弹头消耗*/
		public static bool m_bCallAuthenRes = false;					/*是否已经调用过0xab了*/
		public static int m_iCollectOrResearch;							/*1-可以收集，2-可以研究*/
		public static List<NoticeContent> m_listNoticeContent = new List<NoticeContent>();	/*滚动公告所有信息*/
		/// <summary>
		/// 炮台满倍
		/// </summary>
		public static int m_iMaxGunBet = 10000;
		/// <summary>
		/// 0:support call, 1:disable call
		/// </summary>
		public static int m_iCallChargeFlag = 0;
		public static int m_iIosReviewFlag = 0;		//0:正常RMB支付方式, 1:走怕字payment
		public static int m_iInfullNumRate = 100;	//人数比例
		/// <summary>
		/// Sizes both per-table arrays and the number of nibbles parsed per reply; it must be even,
		/// because each reply byte carries two tables.
		/// </summary>
		public static int m_iRoomDetailTables = 100;	//自选房得获得zhuozi 数=100

		/// <summary>
		/// Dispatcher key for the room-list socket; sends, keep-alives and lobby failover all use
		/// this same key.
		/// </summary>
		public static string m_strRoomListKey = "roomListKey";//roomList对象名+address+","+port用来适配3个大厅

		public string m_strIOSInfullKey = string.Empty;//IOS登录错误
		/// <summary>
		/// These arrays are sized from m_iRoomDetailTables when the instance is created, so
		/// changing that value later does not resize them.
		/// </summary>
		public sbyte[] m_cRoomNums = new sbyte[m_iRoomDetailTables];	//自选房每桌人数
		public sbyte[] m_cRoomStatus = new sbyte[m_iRoomDetailTables];	//自选房每桌状态
		/// <summary>
		/// Values 93 to 101 are error codes; the numbers must match what the server sends.
		/// </summary>
		public enum BaseErrorCode
		{

			BATTERY_EXPIRED	= 93,	//token次数超过上限
			MAINTANCE 		= 94,	/** 维护 */
			VERSION_OLD 	= 95,	/** 不兼容老版本 */
			VERSION_EXPIRED = 96,	/** 版本过期 */
			TOKEN_EXPIRY	= 97,	//token过期
			COMMON_ERROR	= 98,	/** 业务异常 */
			SYSTEM_ERROR 	= 99,	/** 游戏服务器异常 */
			IosPay_Error	= 100,	//IOS内购支付支付数据处理异常
			WX_BanFun		= 101,		/*微信功能禁用*/
		}
		/// <summary>
		/// 奖励类型  0 金币 1 道具 2 装备 3 钻石 4 积分 5 话费 6 话费点券
		/// </summary>
		public enum AwardType
		{
			MONEY = 0,
			PROP = 1,
			EQUIPMENT = 2,
			DIAMOND = 3,
			INTEGRAL = 4,
			CALL_CHARGE = 5,
			TICKET = 6
		}

		/// <summary>
		/// 零点重置类型 1,年卡; 2，月卡; 3天使日卡; 4主题礼包; 5普通礼包; 6至尊礼包; 811年卡至尊礼包
		/// </summary>
		public enum BlueDiamondAwardType
		{
			/** 空 */
			NONE = 0,
			/** 新手大礼包，每天零点重置 */
			NOVICE_PACK = 1,
			/** 至尊礼包双开，每天零点重置 */
			LUXURY_PACK = 2,
			/** 年卡 */
			YEAR_PACK = 3,
			/** 天使日卡，每天零点重置 */
			DAILY_PACK = 4,
			GROW_PACK = 5
		}

		/// <summary>
		/// 圆钻礼包购入情况,  1, 普通; 2, 年卡; 3, 至尊; 4, 年卡至尊
		/// </summary>
		public enum LbBlueDiamondType
		{
			/** 空 */
			NONE = 0,
			/** 普通 */
			COMMON = 1,
			/** 年卡 */
			YEAR = 2,
			/** 至尊 */
			LUXURY = 3,
			/** 年卡至尊 */
			YEAR_LUXURY = 4
		}
		
		/// <summary>
		/// 大厅赛事入口状态:  -1=默认加载;0=休赛期(已报名显示时间入口地铁广告);1= (比赛开始前一天)报名赛事开关打开;2= (比赛开始前一天-未报名)报名赛事开启但未报名入截图广告真图;3= ( (时间开关已打开，截止报名时间-开赛时间) 对应的具体时间段则为3正在比赛中) 
		/// </summary>
		public enum LbMatchState
		{
			/// <summary>
			/// Only NONE and OFF_SEASON have explicit values; the later members follow on as 1, 2
			/// and 3, matching the summary above.
			/// </summary>
			NONE		= -1,
			OFF_SEASON	= 0,
			MATCH_NOTICE_TODAY,
			MATCH_NOTICE,
			IN_MATCH
		}
	}
}
