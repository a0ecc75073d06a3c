/*
 * Holds the game's shared constants and per-session settings: numeric fish-type IDs with the
 * predicates that group them, enums for fish, gun, shot, net and support states, and the address
 * of the fish child server. SetFishChildInfo stores that address and builds m_strFishChildKey, the
 * key BY_GameFishData sends its status messages under. Each predicate is a switch or comparison
 * over the fish-type constants; the groups overlap, so one type can answer true to several.
 * FishSpeStatus is also the enum that BY_GameFishData fills from the status bits of server
 * notices.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Model.GlobalData;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Infull;
using UnityEngine;

namespace Happy_BuYu.Game
{
	//全局参数
    public class BY_GameGlobalParam : FactoryGlobalParams
	{
        /******************************鱼类型******************************/
        public const int g_iCuttlefish = 1;
        public const int g_iRelatedCuttlefish = 2;
        public const int g_iRelatedBatfish = 3;
        public const int g_iGaintSeaHorse = 4;
        public const int g_iPufferKing = 5;
        public const int g_iPiranha = 6;
        public const int g_iGardenEels = 7;
        public const int g_iClownfish = 8;
        public const int g_iJellyFishMother = 9;
        public const int g_iYellowBackDishFish = 10;
        public const int g_iSeaUrchin = 11;
        public const int g_iRelatedButterfly = 12;
        public const int g_iRelatedLegfish = 13;
        public const int g_iBigBatfish = 14;
        public const int g_iRelatedSpottedfish = 15;
        public const int g_iBigOctopus = 16;
        public const int g_iRelatedSeaHorse = 17;
        public const int g_iRelatedSeaTurtle = 18;
        public const int g_iBigMegalodonShark = 19;
        public const int g_iBigShark = 20;
        public const int g_iRainbowFish = 21;
        public const int g_iSmallFugu = 22;
        public const int g_iButterflyFish = 23;
        public const int g_iSwordFish = 24;
        public const int g_iLegFish = 25;
        public const int g_iSilverShark = 26;
        public const int g_iNumbFish = 27;
        public const int g_iSmallScreenBomb = 28;
        public const int g_iBigScreenBomb = 29;
        public const int g_iGoldDragon = 30;
        public const int g_iMonkeyKing = 31;
        public const int g_iMagicCattle = 32;
        public const int g_iIronMan = 34;
        public const int g_iZhuGeLian = 35;
        public const int g_iLuZhiShen = 36;
        public const int g_iLiKui = 37;
        public const int g_iSwordFishGroup = 38;
        public const int g_iSpottedFishGroup = 39;
        public const int g_iButterflyFishGroup = 40;
        public const int g_iLegFishGroup = 41;
        public const int g_iSmallHelmet = 42;
        public const int g_iSeaHorseGroup = 43;
        public const int g_iSmallHelemtGroup = 44;
        public const int g_iJellyFish = 45;
        public const int g_iSlaveMegalodonSharkGroup = 46;
        public const int g_iMegalodonGroup = 47;
        public const int g_iSpottedFish = 48;
        public const int g_iBatfishGroup = 49;
        public const int g_iGoldSlaveSharkGroup = 50;
        public const int g_iGoldNormalSharkGroup = 51;
        public const int g_iSliverDragon = 52;
        public const int g_iGoldJellyFish = 53;
        public const int g_iGoldOctopus = 54;
        public const int g_iRedDrgon = 55;
        public const int g_iGoldStick = 56;
        public const int g_iGuanYu = 57;
        public const int g_iSword = 58;
        public const int g_iGhostShip = 59;
        public const int g_iMermaid = 60;  //美人鱼
        public const int g_iCrocodile = 61;  //鳄鱼王
        public const int g_iSeaHorse = 63;
        public const int g_iJapanese = 65;
        public const int g_iSeaTurtle = 68;
        public const int g_iGoldDragonFish = 69;
        public const int g_iGoldChanchu = 70;
        public const int g_iGoldBeetle = 71;
        public const int g_iLittleGoldenShark = 72;
        public const int g_iBigSpottedFish = 73;
        public const int g_iSmallBatfish = 74;
        public const int g_iSmallLanternFish = 75;
        public const int g_iBigLanternFish = 76;
        public const int g_iBigSeaTurtle = 77;
        public const int g_iCrabKing = 78;
        public const int g_iChest = 79;
        public const int g_iRedSword = 81;
        public const int g_iRedCrocodile = 82;
        public const int g_iRedTuna = 83;
        public const int g_iRedTurtle = 84;
        public const int g_iRedPuffer = 85;
        public const int g_iRedBigOctopus = 86;
        public const int g_iRedGoldOctopus = 87;
        public const int g_iRedNationalTeasureFish = 88;
        public const int g_iBoxFish = 91;
        /// <summary>
        /// The last three types start at 1000. Below them the list skips 33, 62, 64, 66, 67, 80, 89
        /// and 90, and 90 is named only as FISH_YIN.
        /// </summary>
        public const int g_iBucket = 1000;
        public const int g_iDrumF = 1001;
        public const int g_iMejillon = 1002;

        /// <summary>
        /// These aliases give role names to existing IDs, so FISH_POSION is 16, FISH_ALL_BOMB is 29
        /// and FISH_HELMET is 42; FISH_YIN alone uses a literal.
        /// </summary>
        public const int FISH_POSION = g_iBigOctopus;           //毒感鱼
        public const int FISH_ALL_BOMB = g_iBigScreenBomb;      //全屏炸弹鱼
        public const int FISH_HELMET = g_iSmallHelmet;          //铠甲
        public const int FISH_YIN = 90;                         //小金币

        /// <summary>
        /// Degrees per radian (180/π), used to convert radians to degrees.
        /// </summary>
        public const double RAD_TO_DEG = 57.29577951308238;
        /// <summary>
        /// Plain integers with no unit attached here; FAST_FRAME_TIME is exactly half of
        /// FRAME_TIME.
        /// </summary>
        public const int FRAME_TIME = 50;
        public const int FAST_FRAME_TIME = 25;
        public const int m_iNeedTaxFishGold = 50;
        public const int m_iTaxFishPercent = 10;
        public const int m_iAwardPoolMaxValue = 2000000;
        public const int m_iMatchGemAwardPoint = 3000;
        public const int m_iMatchGemAwardTipPoint = 1500;
        public const int g_iBaofuMinGoldNum = 60000;
        public const int g_iBaofuMinFishPointNum = 60;
        public const int g_iMatchNeedMinBet = 100;
        public const int g_iNBombMaxBetValue = 300;
        public const int g_iNBombNeedVipLev = 2;

        public ServerUdpInfoRes serverUdpInfo = new ServerUdpInfoRes();

		public String m_strIOSInfullKey = String.Empty;
        
        public UInt32 m_iFishChildPort;

        public String m_strFishChildIp = String.Empty;

        /// <summary>
        /// Built by SetFishChildInfo in the form ip:port and empty before that; BY_GameFishData
        /// sends under whatever value it holds at the time.
        /// </summary>
        public String m_strFishChildKey = String.Empty;

        public Int32 m_iMaxTableForOnePort;

        public Int32 m_iUdpMainPort;

        public BY_GlobalData.ROOM_ID m_iRoomType = BY_GlobalData.ROOM_ID.ROOM_ID_XINSHOU;

        public bool m_bIsFastMatchRoom;

        public bool m_bIsDailyRoom;

        public bool m_bIsGrandPrixRoom;

        public UInt32 m_iFishChildIntranetPort;

        public String m_strFishChildIntranetIp = String.Empty;
        public string m_strFishHttpKey = "GameHttpKey";
        public BY_InfullBase infullBase;
        /******************************鱼参数******************************/
        public Dictionary<Int32,Boolean> m_dicSmalllFish = new Dictionary<Int32,bool>();

        public Dictionary<Int32, Int32> m_dicSkillMapStatus = new Dictionary<Int32, Int32>();

        public Dictionary<Int32, Int32> m_dicStatusMapSkill = new Dictionary<Int32, Int32>();

        public Dictionary<Int32, Boolean> m_dicMeleeAttackFishs = new Dictionary<Int32, Boolean>();

		//子弹射击数
		public Int32 m_iFireSpeed;

		//子弹移动速度
		public float m_fMoveSpeed;

		public Int32 m_iShotMaxNum;

		public float m_fShotMoveMaxSpeed;

        public Int32 m_iPowerMaxNum;

        public Int32 m_iBuyFrenzySecondMoney;
        
        public Int32 m_iBuyShoutSecondMoney;

		/// <summary>
		/// Puts 10 and 8 (g_iYellowBackDishFish and g_iClownfish, the same pair IsFishShoal
		/// accepts) into m_dicSmalllFish and g_iPiranha into m_dicMeleeAttackFishs, then sets the
		/// inherited m_strVersionNum.
		/// </summary>
		public BY_GameGlobalParam()
		{
			m_dicSmalllFish.Add(10, true);
			m_dicSmalllFish.Add(8, true);
			// The indexer overwrites an existing key, whereas the Add calls above would throw if
			// their keys were already present.
			m_dicMeleeAttackFishs[g_iPiranha] = true;
			m_strVersionNum = "V2.0";
		}

        /// <summary>
        /// Only the public IP and port make up m_strFishChildKey: "host" with port 8000 gives
        /// "host:8000"; the intranet pair is stored but not part of the key.
        /// </summary>
        public void SetFishChildInfo(string strIp, uint iPort, string strIntranetIp, uint iIntranetPort)
        {
            m_strFishChildKey = strIp + ":" + iPort;
            m_strFishChildIp = strIp;
            m_iFishChildPort = iPort;
            m_strFishChildIntranetIp = strIntranetIp;
            m_iFishChildIntranetPort = iIntranetPort;
        }

        /// <summary>
        /// 鱼的特殊状态
        /// </summary>
        public enum FishSpeStatus
        {
            /// <summary>
            /// 游动
            /// </summary>
            FISH_STATUS_NORMAL = 0,

            /// <summary>
            /// 冰冻
            /// </summary>
            ICE_FISH_STATUS = 1,

            /// <summary>
            /// 电击
            /// </summary>
            ELECTRIC_FISH_STATUS = 2,

            /// <summary>
            /// 防御
            /// </summary>
            DEFENSE_FISH_STATUS = 3,

            /// <summary>
            /// 狂暴
            /// </summary>
            VIOLENT_FISH_STATUS = 4,

            /// <summary>
            /// 冻结
            /// </summary>
            FREEZE_FISH_STATUS = 5,

            /// <summary>
            /// 展示
            /// </summary>
            Show_Fish_STATUS = 6,

            /// <summary>
            /// 空间(传送中)
            /// </summary>
            SPATIAL_STATUS = 7,

            /// <summary>
            /// 空间破碎
            /// </summary>
            SPATIAL_BROKEN_STATUS = 8
        }

        /// <summary>
        /// 金色鱼
        /// </summary>
        public static bool IsGoldenFish(int iFishType)
        {
            // Only 69, 70 and 71 count as golden; g_iLittleGoldenShark and the other gold-named
            // types give false.
            switch (iFishType)
            {
                case g_iGoldDragonFish:
                case g_iGoldChanchu:
                case g_iGoldBeetle:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 是否为boos
        /// </summary>
        /// <param name="iFishType"></param>
        /// <returns></returns>
        public bool IsFishBoss(int iFishType)
        {
            // This instance method accepts only g_iBigOctopus, while the static IsBossFish below
            // is a separate, wider list of 19 types that also contains it.
            switch (iFishType)
            {
                case g_iBigOctopus:
                    return true;
                default:
                    return false;

            }
        }

        /// <summary>
        /// 是否为鱼群
        /// </summary>
        /// <param name="iFishType"></param>
        /// <returns></returns>
        public bool IsFishShoal(int iFishType) 
        {
            // Accepts the same two types that the constructor puts into m_dicSmalllFish.
            switch (iFishType)
            {
                case g_iClownfish:
                case g_iYellowBackDishFish:
                    return true;
                default:
                    return false;

            }
        }

        /// <summary>
        /// Types 4, 5 and 16; IsAttackFish is this same set plus g_iPiranha.
        /// </summary>
        public static bool IsGaintFish(int iFishType)
        {
            switch (iFishType)
            {
                case g_iGaintSeaHorse:
                case g_iPufferKing:
                case g_iBigOctopus:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// 攻击性的鱼，比如大章鱼、海马、河豚
        /// </summary>
        public static Boolean IsAttackFish(int iFishType)
        {
            switch (iFishType)
            {
                case g_iGaintSeaHorse:
                case g_iPufferKing:
                case g_iPiranha:
                case g_iBigOctopus:
                    return true;
            }

            return false;
        }


        /// <summary>
        /// 播放死亡帧动画不用的鱼
        /// </summary>
        public bool NoNeedAniManageFish(int iFishType)
        {
            // Only g_iBucket and g_iDrumF; g_iMejillon, also in the 1000 range, gives false.
            switch (iFishType)
            {
                case g_iBucket:
                case g_iDrumF:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// True for 19 types, among them the red variants 86 and 87, which IsRedPacketFish also
        /// accepts, and g_iGoldChanchu, which IsGoldenFish also accepts.
        /// </summary>
        public static bool IsBossFish(int iFishType)
        {
            switch (iFishType)
            {
                case g_iSliverDragon:
                case g_iGoldOctopus:
                case g_iGoldStick:
                case g_iSword:
                case g_iMermaid:
                case g_iGoldDragon:
                case g_iMonkeyKing:
                case g_iMagicCattle:
                case g_iZhuGeLian:
                case g_iLuZhiShen:
                case g_iLiKui:
                case g_iGaintSeaHorse:
                case g_iPufferKing:
                case g_iRedBigOctopus:
                case g_iRedGoldOctopus:
                case g_iBigOctopus:
                case g_iJapanese:
                case g_iGoldChanchu:
                case g_iCrabKing:
                    return true;
            }

            return false;
        }

        /**
		 * 特殊鱼死后额外的音效
		 * */
        public int ProcessFishDeadMusic(int iFishType)
        {
            // Maps a fish type to the type whose death sound is used: g_iBigMegalodonShark (19)
            // shares g_iGaintSeaHorse (4). Every other listed case returns its own value, so the
            // result equals the input for every type except 19.
            switch (iFishType)
            {
                case g_iBigMegalodonShark:
                case g_iGaintSeaHorse:
                    return g_iGaintSeaHorse;
                case g_iBigShark:
                    return g_iBigShark;
                case g_iBigOctopus:
                    return g_iBigOctopus;
                case g_iSmallHelmet:
                    return g_iSmallHelmet;
            }

            return iFishType;
        }

        /**
		 * 特殊鱼攻击的额外音效
		 * */
        public int ProcessFishAttackMusic(int iFishType)
        {
            // Each listed case returns its own input, so the result is iFishType for any type.
            switch (iFishType)
            {
                case g_iBigOctopus:
                    return g_iBigOctopus;
                case g_iSmallHelmet:
                    return g_iSmallHelmet;
                case g_iPufferKing:
                    return g_iPufferKing;
            }

            return iFishType;
        }

		/// <summary>
		/// Returns false for any status.
		/// </summary>
		public bool StatusOverGun(Int32 iStatus)
		{
			return false;
		}

		/// <summary>
		/// 转速, -1表示不改变
		/// </summary>
		/// <returns>The gun status turn speed.</returns>
		public int GetGunStatusTurnSpeed(GunStatus status)
		{
			// Gives the same -1 for every status, whatever is passed in.
			return -1;
		}

		/// <summary>
		/// 小鱼被一网打住
		/// </summary>
		/// <returns><c>true</c>, if fish shot net was commoned, <c>false</c> otherwise.</returns>
		/// <param name="iFishTYpe">I fish t ype.</param>
		/// <param name="iShotType">I shot type.</param>
		public bool IsCommonFishShotNet(int iFishTYpe, int iShotType)
		{
			// The result depends only on the fish type, since iShotType is not read; g_iPiranha
			// and g_iGardenEels give true.
			switch (iFishTYpe)
			{
				case g_iPiranha:
				case g_iGardenEels:	

					return true;
			}

			return false;
		}

		/// <summary>
		/// 该类鱼会吸炮台人民币
		/// </summary>
		/// <param name="iFishType">I fish type.</param>
		public bool IsloseToGunFish(int iFishType)
		{
			// g_iPiranha is also in IsAttackFish, IsCommonFishShotNet and the constructor's melee
			// table; g_iSeaUrchin appears only here.
			switch (iFishType)
			{
				case g_iPiranha:
				case g_iSeaUrchin:
					return true;
			}

			return false;
		}

		/// <summary>
		/// 如果要了解鱼的资源是公用资源的话，就直接写到这个情况下就可以了
		/// </summary>
		/// <returns><c>true</c>, if group fish was allowed, <c>false</c> otherwise.</returns>
		/// <param name="iFishType">I fish type.</param>
		public bool IsFishGroup(int iFishType)
		{
			// Covers all 11 *Group constants between 38 and 51; 42, 45 and 48 in that range are
			// single fish and give false.
			switch (iFishType)
			{
				case g_iSwordFishGroup:
				case g_iSpottedFishGroup:
				case g_iButterflyFishGroup:
				case g_iLegFishGroup:
				case g_iSeaHorseGroup:
				case g_iSmallHelemtGroup:
				case g_iSlaveMegalodonSharkGroup:
				case g_iMegalodonGroup:
				case g_iBatfishGroup:
				case g_iGoldSlaveSharkGroup:
				case g_iGoldNormalSharkGroup:
					return true;
			}

			return false;
		}

		/// <summary>
		/// 是否打死了这类鱼才能拿到 
		/// </summary>
		/// <returns><c>true</c>, if fish egg was isd, <c>false</c> otherwise.</returns>
		/// <param name="iFishType">I fish type.</param>
		public bool IsFishEgg(int iFishType)
		{
			// Seven types: 31, 32, 34, 35, 36, 37 and 65; g_iGoldDragon (30) is not included.
			switch (iFishType)
			{
				case g_iMonkeyKing:
				case g_iMagicCattle:
				case g_iIronMan:
				case g_iZhuGeLian:
				case g_iLuZhiShen:
				case g_iLiKui:
				case g_iJapanese:
					return true;
			}

			return false;

		}

		public bool bLockFishStatus(Int32 iStatus)
		{
			// GunStatus has no member with value 7, so only 6 and 8 count as lock states.
			switch (iStatus)
			{
				case (int)GunStatus.GUNBASE_LOCKFISH_STATUS:	//6 锁定鱼
				case (int)GunStatus.GUNBASE_HIGHT_LOCKFISH_STATUS: //8
					return true;
			}

			return false;
		}

		public bool IsGunState_Violent(int gunState)
		{
			switch (gunState)
			{
				case (int)GunStatus.GUNBASE_VIOLENT_ONE_STATUS:
				case (int)GunStatus.GUNBASE_VIOLENT_TWO_STATUS:
					return true;
			}

			return false;
		}

		public bool IsGunState_MultipleGun(int gunState)
		{
			// Double (2) and triple (4) shot; the values 1 and 3 between them are speed states and
			// give false.
			switch (gunState)
			{
				case (int)GunStatus.GUNBASE_DOUBLESHOT_STATUS:
				case (int)GunStatus.GUNBASE_TRIBLESHOT_STATUS:
					return true;
			}

			return false;
		}

		/* 炮台所攻击的特殊状态鱼的类型 */
		public enum FishShotClassType
		{
			FISH_SHOT_NORMAL = 0,
			FISH_OCT_THREE_SHOT = 1,		//大王乌龟 三连发
			FISH_BREAK_OUT_SHOT = 2,//红龙 爆发
			FISH_OCT_FROZE_SHOT = 3,	//大章鱼 冰冻
			FISH_SHOT_ELECTRIC = 4,	// 章鱼 闪电
			FISH_SHOT_SPRAY_SMOKE = 5,	//河豚 喷烟
            FISH_SHOT_TELEPORT = 6, //海龙 闪烁
			FISH_PUFF_GROUP_ATTACK = 7, //河豚王 群体攻击
			FISH_OCT_BIG_GUN = 8,	//大章鱼 大炮
			FISH_SEAHORSE_CON_ATTCK = 9 //海马 连续攻击
		}

		/// <summary>
		/// 出子弹失败的原因(UdpShotFailNoticeDef.cFailType)
		/// </summary>
		public enum ShotFailType
		{
			/// <summary>
			/// Numbering starts at 1, so a zero fail type has no name.
			/// </summary>
			SHOT_FAIL_NOMONEY = 1,			//钱不够
			SHOT_FAIL_REALIGN = 2,			//重新调整倍数和金额
		}

		/// <summary>
		/// 死鱼附带的额外信息(UdpShotDeadFishInfoDef.cExtraInfo)
		/// </summary>
		public enum ReturnPlayExtraDataType
		{
			EXTRA_PROP_GOLD = 1,			//掉道具、额外金币
			EXTRA_PROP_GOLD_EQUIP = 2,		//再加装备
		}

		/// <summary>
		/// 炮弹类型
		/// </summary>
		public enum ShotClassType
		{
			SHOT_NORMAL = 0,
			SHOT_ICE = 1,					//冰锥 降速
			SHOT_FREEZE = 2,				//冰柱  冰冻
			SHOT_ELECTRIC = 3,				//电球 电击
			SHOT_VAMPIRE = 4,				//幻紫弹
			SHOT_SUPER = 5,					//超速弹 快速
			SHOT_POISON = 6,				//千毒药水
            SHOT_DIZZY = 7, //头晕弹
            SHOT_PENETRATE = 8  //穿透弹
		}

		public enum NetClassType
		{
			NET_NORMAL = 0,
			/// <summary>
			/// NET shares the value 0 with NET_NORMAL, so the two compare equal and Enum.ToString
			/// of 0 may return either name.
			/// </summary>
			NET = NET_NORMAL,
			NET_ICE = 1,				//冰霜蛛网
			NET_ELECTRIC = 2,			//电磁蛛网
			NET_VAMPIRE = 3,			//血光蛛网
			NET_SUPER = 4,				//超光蛛网
			NET_POISON = 5,				//剧毒蛛网
			NET_DIZZY = 6,				//眩晕蛛网
			NET_VIRTUAL = 7				//虚拟网     对海马 海龙无效
		}

		/// <summary>
		/// 炮台状态效果类型
		/// </summary>
		public enum GunClassType
		{
			GUN_NORMAL = 0,
		}

		public enum GunStatus
		{
			GUNBASE_NORMAL_STATUS = 0,		// 普通
			GUNBASE_SPEED_STATUS = 1,		// 慢速
			GUNBASE_DOUBLESHOT_STATUS = 2,	// 双倍
			GUNBASE_TOPSPEED_STATUS = 3,	// 高速
			GUNBASE_TRIBLESHOT_STATUS = 4,	// 三连发
			GUNBASE_PENETRATE_STATUS = 5,	//穿透
			GUNBASE_LOCKFISH_STATUS = 6,	// 锁定鱼			
			GUNBASE_HIGHT_LOCKFISH_STATUS = 8,	// 锁定鱼			
			GUNBASE_VIOLENT_ONE_STATUS = 9,		//冰雪炮
			GUNBASE_VIOLENT_TWO_STATUS = 10,	//火焰炮
		}

		/// <summary>
		/// 辅助类型
		/// </summary>
		public enum SupportClassType
		{
			SUPPORT_BASE = 0,
			SUPPORT_BOMBER = 1,				//轰炸机

			SUPPORT_LOGISTIC = 2,			//后勤机
		
			SUPPORT_FIGHTER = 3,			//战斗机
			SUPPORT_GUARD = 4,				//近卫机

			SUPPORT_MINE = 5,				//挑战金币
			SUPPORT_NUCLEAR = 6,			//核弹
		}

		/* 增益类型 */
		public enum PropFlayClassType
		{
			PROP_FLAY_NORMAL = 0,			//增益类型
			GLOD_FLAY = 1,					//金币增益
			RED_GEM_FLAY = 2,				//红宝石增益
			MEDAL_FLAY = 3,					//奖牌增益
			GLOD_FOUNTAIN = 4,				//金币喷泉
			CARD_FLAY = 5,					//卡片增益
			SPE_FLAY_NORAML = 6,				//特殊道具增益(普通)
			GUN_BASE_FLAY = 7,				// 炮台获得增益动画
			MULTI_ITEM_FLAY = 8,				//多种道具动画
		}

		//奖励类型
		public enum AwardType
		{
			AWARD_TYPE_POKER_MONEY = 1,
			AWARD_TYPE_HAPPY_POINT = 2,
			AWARD_TYPE_TICKET = 3,
		}

        public static bool IsRedPacketFish(int fishNum)
        {
            // Checks the eight red types one by one; since every value from 81 to 88 has a red
            // constant, this gives the same result as the range test 81 <= fishNum <= 88.
            if (fishNum == g_iRedSword ||
                fishNum == g_iRedCrocodile ||
                fishNum == g_iRedTuna ||
                fishNum == g_iRedTurtle ||
                fishNum == g_iRedPuffer ||
                fishNum == g_iRedBigOctopus ||
                fishNum == g_iRedGoldOctopus ||
                fishNum == g_iRedNationalTeasureFish)
            {
                return true;
            }
            return false;
        }

        public static bool IsRelatedFish(int iFishType)
        {
            // Six of the seven Related constants; g_iRelatedCuttlefish (2) is not listed, so it
            // gives false.
            switch (iFishType)
            {
                case g_iRelatedButterfly:
                case g_iRelatedLegfish:
                case g_iRelatedSpottedfish:
                case g_iRelatedSeaHorse:
                case g_iRelatedSeaTurtle:
                case g_iRelatedBatfish:
                    return true;
            }

            return false;
        }

        //是否是炮台上的，不受AOE影响
        public static bool IsGunBaseFish(int iFishType)
        {
            // Types 55, 57 and 32, all of which IsOutAOE also accepts.
            switch (iFishType)
            {
                case g_iRedDrgon:
                case g_iGuanYu:
                case g_iMagicCattle:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// AOE显示不出
        /// </summary>
        /// <param name="iFishType"></param>
        /// <returns></returns>
        public static bool IsOutAOE(int iFishType)
        {
            // Related fish are accepted first, then six more types: 27 gives true through the
            // switch, 12 gives true through IsRelatedFish, and 2 gives false because IsRelatedFish
            // leaves out g_iRelatedCuttlefish.
            if (IsRelatedFish(iFishType))
            {
                return true;
            }
            switch (iFishType)
            {
                case g_iNumbFish:
                case g_iSmallScreenBomb:
                case g_iBigScreenBomb:
                case g_iMagicCattle:
                case g_iRedDrgon:
                case g_iGuanYu:
                    return true;
                default:
                    return false;
            }
        }
	}
}
