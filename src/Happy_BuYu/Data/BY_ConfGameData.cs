/*
 * Holds game configuration as a Unity ScriptableObject asset: a flat run of public scalar, string
 * and array settings, then many typed lists of configuration records and a few single record
 * objects. Nothing here reads, parses or validates any value; other code fills and reads these
 * public fields directly, so the instance works as shared state for every reader. Each list and
 * record field starts as a new empty instance from its initializer. Clear empties a subset of
 * those lists in place and leaves scalars, arrays, single records and the remaining lists as they
 * were.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Data
{
/// <summary>
/// Deriving from ScriptableObject lets Unity serialize these public fields into an asset. Values
/// saved in that asset replace the initializer defaults below when it loads, so editing an
/// initializer alone does not change an existing asset.
/// </summary>
public class BY_ConfGameData : ScriptableObject
{
/// <summary>
/// The scalar settings from here on have no initializers, so each is zero, false or null until code
/// or serialization assigns it. Many switch-like settings are plain ints rather than bools, and
/// this class gives no meaning to any particular value.
/// </summary>
public int m_iFirstChargeLimitDays;
public int m_iBlueDiamondRenewalCost;
public int m_iExchangeQQCoinNum;
public int m_iExchangeChargeNum;
public int m_isTest;
/// <summary>
/// Values such as these are kept as raw strings with no format enforced here. Any code that reads
/// them must parse them itself and cope with an empty or null string.
/// </summary>
public string m_szWorkdayStart;
public string m_szWorkdayEnd;
public int ranking_Last;
public int ranking_Promotion;
public string callOneTimesAwardStr;
public int dayCallTimes;
public string novicePromoterAward;
/// <summary>
/// The int arrays are exposed as public references. A caller that writes into one changes the data
/// for every other reader of the same instance.
/// </summary>
public int[] activityTabSortArr;
public string sTestRebateStartTime;
public string sTestRebateEndTime;
public int iTestRebateGetDay;
public int iNoviceContinuousDays;
public int[] allTypeActivityArr;
public int[] visitorHideActivityTypeArr;
public int[] visitorHideTaskTypeArr;
public string qqRedEnvelopelink;
/// <summary>
/// Fields prefixed AO_ form one group of settings. AO_pointXArrStr and AO_pointYArrStr hold X and Y
/// point data as text rather than arrays, so splitting them and matching X entries to Y entries is
/// left to the reader.
/// </summary>
public int AO_gunInitAtk;
public int AO_gunHp;
public string AO_passCustomStar;
public float AO_gunSendTime;
public float AO_violentAddGunAtkPer;
public string AO_exchangerate;
public int AO_angerValueMax;
public int AO_energyLimitMax;
public int AO_energyRestoreTime;
public int AO_energyResstorePoint;
public string AO_pointXArrStr;
public string AO_pointYArrStr;
/// <summary>
/// The Miner_ tuning values are floats with no range check. Negative or zero values are stored as
/// given.
/// </summary>
public float Miner_angleSpeed;
public float Miner_angleValue;
public float Miner_dragSpeed;
public float Miner_graspSpeed;
public float Miner_obstacleDistance;
public float Miner_borderDistance;
public float Miner_timeParam;
public int Miner_extrPoint;
public int Miner_secondToScore;
public int Miner_stepToScore;
public float Miner_stepParam;
/// <summary>
/// The point strings come in X/Y pairs, one pair for normal points and one for small points. All of
/// them are unparsed text.
/// </summary>
public string Miner_pointXArrStr;
public string Miner_pointYArrStr;
public string Miner_smallPointXArrStr;
public string Miner_smallPointYArrStr;
public int Miner_EnergyMaxLimit;
public int Miner_EnergyRecoverTime;
public int Miner_BuyEnergyLimit;
/// <summary>
/// Miner_ScoreLevel and the Miner_Teach_ step arrays have no length enforced. Each step is its own
/// field, so adding a step means adding a field, not an entry.
/// </summary>
public int[] Miner_ScoreLevel;
public int Miner_ShowFingerNum;
public int[] Miner_ShowTeachNumArr;
public int[] Miner_Teach_StopOneArea;
public int[] Miner_Teach_StepTwoArea;
public int[] Miner_Teach_StepThreeArea;
public int[] Miner_Teach_StepFourArea;
public int[] Miner_Teach_StepFiveArea;
public int[] Miner_Teach_StepSixArea;
public int[] Miner_Teach_StepSevenArea;
public int[] Miner_Teach_StepEightArea;
public int[] Miner_Teach_StepNineArea;
public int[] Miner_Teach_StepTenArea;
/// <summary>
/// MinerDouble_ settings repeat several Miner_ names as separate fields. Changing one set has no
/// effect on the other.
/// </summary>
public float MinerDouble_angleSpeed;
public float MinerDouble_angleValue;
public float MinerDouble_dragSpeed;
public float MinerDouble_graspSpeed;
public float MinerDouble_obstacleDistance;
public float MinerDouble_borderDistance;
public string MinerDouble_startMatchTime;
public string MinerDouble_endMatchTime;
public float MinerDouble_specialBorderDistance;
public float MinerDouble_buffDisappearTime;
public int statementOdds;
public string []inkPosArr;
public int[] MinerDouble_GoldCycleArr;
public int[] MinerDouble_FishCycleArr;
public int MinerDouble_MaxMatch;
public int bigPrize_maxVigorValue;
public int bigPrize_recoverVigorTime;
public int bigPrize_recoverMaxVigorValue;
public int daily_buyNeedTicketNum ;
public int daily_buyGetVigourValue ;
public int daily_dailyGunTime ;
/// <summary>
/// updateGradeRate is a byte, so it can hold only 0 to 255. By contrast, max_upgradeRate next to it
/// is a full int.
/// </summary>
public byte updateGradeRate;
public int max_upgradeRate;
public int rank_get_ticket;
public int get_ticket_max;
public string grandPrix_str_award;
public int min_bet;
public int max_ChallengeTime;
public int max_shotNum;
public string grandPrix_str_Cost;
public string open_time;
public int first_NeedIntegral;
public int first_diamondAward;
public int startAdditionBet;
public int addPhaseBet;
public int additionRatio;
public int maxAddition;
public int max_challengeRate;
/// <summary>
/// isOpenBigPrizeMatch is a real bool, unlike most switch-like fields here, which are ints.
/// </summary>
public bool isOpenBigPrizeMatch;
public int min_JoinBet;
public int min_switchBet;
public int min_moneyNum;
public int establishCost;
public int everydayContribution;
public int isOpenExpansion;
public int extendMaxNum;
public int[] extendPrices;
public string restTimeStr;
public int restRollCount;
public int freeChangeTime;
/// <summary>
/// Open and end times are kept as separate string pairs, one pair per platform prefix. Nothing here
/// checks that an end comes after its start.
/// </summary>
public string niudanActiveQQOpenTime;
public string niudanActiveQQEndTime;
public string niudanActiveWXOpenTime;
public string niudanActiveWXEndTime;
public int aq_initialCapacity;
public int aq_assistCeiling;
public int aq_assistedCeiling;
public float aq_illSpeedRate;
/// <summary>
/// The three aq_ level arrays are separate fields with no shared length check. Indexing one by the
/// length of another can run past its end.
/// </summary>
public int[] aq_gold_Levels;
public int[] aq_exp_Levels;
public int[] aq_fishMoney_Levels;
public int aq_maxStolenNumber;
public string aq_initAward;
public string aq_friendAward;
public string confData_QuestionUrl;
public int questionOpen;
public string questionStartTime;
public string questionEndTime;
public int shareAwardOpen;
public int isSendShareAward;
public int forumOpen;
public string forumUrl;
public string serviceUrl;
public string wxPubUrl;
public int regulatoryGiveNew;
public int abilityOpen;
public string firstChargeAwardItem;
public int isopenTuijian;
public string qqJumpUrl;
public string wxJumpUrl;
public int isJumpURL;
public int shareOpen;
public string confData_lineCustomerServiceURL;
/// <summary>
/// The init values are plain ints.
/// </summary>
public int initGlodNum;
public int initIntegral;
public int initVipLev;
public int initInfullCount;
public int initDisplayPos;
public int initGunBasePropId;
public int initCoupon;
/// <summary>
/// initPropIdArr and initPropNumArr are two independent arrays. Nothing here keeps their lengths
/// equal, so any index pairing between them is up to the reader.
/// </summary>
public int[] initPropIdArr;
public int[] initPropNumArr;
public int iCertainlyHitGold;
public int initGunValue;
public int initMaxValue;
public int iFireSpeed;
public float fMoveSpeed;
public float fShotMoveMaxSpeed;
public int iShotMaxNum;
public int iNeedAwardFishNum;
public bool bIsNeedTax;
public int iIsOpenNewPlayerTeach;
public int iTollGateId;
public int iRandSwatchId;
public int iLineupId;
public int lotteryWinningIndex;
public int triggerFrame;
/// <summary>
/// This step series begins at stepTwoArea. Like the Miner_Teach_ arrays, each step is a separate
/// int array field.
/// </summary>
public int[] stepTwoArea;
public int[] stepThreeArea;
public int[] stepFourArea;
public int[] stepFiveArea;
public int[] stepSixArea;
public int[] stepSevenArea;
public int[] stepEightArea;
public string fishery_guessMaxNum;
public int Random_Text_Time;
public int Random_Text_Rate;
public string Random_Text_Interval;
public int Show_Time;
public int bundleResVer;
public string maskWord_numStr;
public int autoSendFireTime;
public int[] shareGoldQuotaArr;
public int isOpenDianJing;
/// <summary>
/// From here on, collection fields are created empty by their initializers, so Add and Count work
/// on a new instance without a null check. Assigning a list through code or serialization replaces
/// the list object rather than adding to it.
/// </summary>
public List<GlobalVO.FishAttribute> m_lisFishConfData = new List<GlobalVO.FishAttribute>();  						                    //鱼的基础数据
public List<GlobalVO.TaxRedFishPercentData> m_listTaxRedFishPercentConData = new List<GlobalVO.TaxRedFishPercentData>();            //扣税与红鱼系数
public List<GlobalVO.PropDescription> m_lisPropConfData = new List<GlobalVO.PropDescription>(); 						                //道具详细信息
public List<GlobalVO.RoomAttribute> m_lisRoomConfData = new List<GlobalVO.RoomAttribute>();				                            //房间配置
public List<GlobalVO.SysBuyAttribute> m_listSysBuyAttri = new List<GlobalVO.SysBuyAttribute>();                                        //商城列表
public List<int> m_lisPlayerLevelConf = new List<int>();       //玩家所需经验
public List<string> m_lisMilitaryRankConf = new List<string>();	//炮倍所匹配的军衔
public List<GlobalVO.ActiveSkillAttribute> m_listActiveSkillAttri = new List<GlobalVO.ActiveSkillAttribute>();	//主动技能
public List<GlobalVO.PassiveSkillAttribute> m_listPassiveSkillAttri = new List<GlobalVO.PassiveSkillAttribute>();	//被动技能
public List<GlobalVO.SpecialGunAttribute> m_listSpecialGunAttri = new List<GlobalVO.SpecialGunAttribute>();	//特殊炮台/特权
public List<GlobalVO.VipAttribute> m_listVipAttri = new List<GlobalVO.VipAttribute>();							//vip信息配置
#region 20161010
public List<GlobalVO.PackageAttribute> m_lisFirstPackageAttri = new List<GlobalVO.PackageAttribute>();		    //首次加金礼包配置           
public List<int> m_lisContinousLoginAward = new List<int>();													//连续每日登陆奖励配置
public List<GlobalVO.PackageAttribute> m_lisFirstChargeAttri = new List<GlobalVO.PackageAttribute>();		    //首冲配置
public List<GlobalVO.PackageAttribute> m_lisMonthCardAttri = new List<GlobalVO.PackageAttribute>();		        //月卡配置 
public List<GlobalVO.PackageAttribute> m_lisBlueDiamondNoviceAttri = new List<GlobalVO.PackageAttribute>();	        //新手礼包配置  
public List<GlobalVO.PackageAttribute> m_lisBlueDiamondYearAttri = new List<GlobalVO.PackageAttribute>();		    //年卡配置
public List<GlobalVO.PackageAttribute> m_lisBlueDiamondLuxuryAttri = new List<GlobalVO.PackageAttribute>();	    //豪华礼包配置   
public List<GlobalVO.LevelPackAttribute> m_lisBlueDiamondDailyAttri = new List<GlobalVO.LevelPackAttribute>();	    //蓝钻每日礼包配置
public List<GlobalVO.LevelPackAttribute> m_lisBlueDiamondGrowAttri = new List<GlobalVO.LevelPackAttribute>();      //蓝钻成长礼包配置
public List<GlobalVO.PackageAttribute> m_lisBlueDiamondRenewalAttri = new List<GlobalVO.PackageAttribute>(); 		//蓝钻年费续费 
public List<GlobalVO.LotteryAttribute> m_lisLotteryAttri = new List<GlobalVO.LotteryAttribute>();     //幸运转盘配置
/// <summary>
/// m_tLotteryLevelAttri and the other single record fields below are created once here. Clear never
/// touches them, so their contents survive a Clear call.
/// </summary>
public GlobalVO.LotteryLevelAttribute m_tLotteryLevelAttri = new GlobalVO.LotteryLevelAttribute();//幸运转盘配置(等级)
public List<string> m_lisQQGroupDes = new List<string>();			                                  //QQ群描述
public List<ConfInfo_Money> confDataArr_Money = new List<ConfInfo_Money>();    //充值金额配置
public List<int> m_lisReliefTimes = new List<int>();                            //救济次数
public List<GlobalVO.MatchAttribute> m_lisMatchAttribute = new List<GlobalVO.MatchAttribute>();//比赛场信息
public GlobalVO.MatchConfAttribute m_matchConfAttribute = new GlobalVO.MatchConfAttribute();
public GlobalVO.MatchRule m_matchRule = new GlobalVO.MatchRule();
public GlobalVO.MatchPrivilege m_matchPrivilege = new GlobalVO.MatchPrivilege();
public List<int> m_WhiteList = new List<int>();	//比赛场白名单ID
#endregion
public List<string> m_listHoliday = new List<string>();	//节假日配置

#region 极速赛场2017_6_7
public List<GlobalVO.speedMatchAttri> m_lisSpeedMatch = new List<GlobalVO.speedMatchAttri>();//极速赛场信息
public GlobalVO.MatchRule m_speedMatchRule = new GlobalVO.MatchRule();
public List<GlobalVO.TimeIntervalAttri> m_lisSpeedMatchTime = new List<GlobalVO.TimeIntervalAttri>();
/// <summary>
/// The default of 300 applies only where nothing overrides it. An asset with a saved value keeps
/// its own number.
/// </summary>
public int time_FastMatch = 300;
#endregion

public List<string> m_listTips = new List<string>();						            //小贴士
public List<GlobalVO.UIInfo> m_UIConfData = new List<GlobalVO.UIInfo>();	            //跳转配置数据

public List<GlobalVO.SysExchangeAttribute> m_listSysExchangeAttri = new List<GlobalVO.SysExchangeAttribute>();	//兑换礼品

public List<GlobalVO.EDLoginData> m_listEDLoginDataAttri = new List<GlobalVO.EDLoginData>();	//登录参数
public List<GlobalVO.EDLoginTData> m_listEDLoginTDataAttri = new List<GlobalVO.EDLoginTData>();	//登录参数
public List<GlobalVO.SpecialGroundAttribute> m_listSpecialGroundAttri = new List<GlobalVO.SpecialGroundAttribute>();	//特殊地图参数        

public List<GlobalVO.DTask> m_listDayTaskAttri = new List<GlobalVO.DTask>();	//每日任务
public List<GlobalVO.DTaskActive> m_listDayTaskActiveAttri = new List<GlobalVO.DTaskActive>();	//每日任务活跃度配置
public List<GlobalVO.WTask> m_listWeekTaskAttri = new List<GlobalVO.WTask>();	//每周任务
public List<GlobalVO.GTask> m_listGrowTaskAttri = new List<GlobalVO.GTask>();	//成长任务
public List<GlobalVO.NTask> m_listNewTaskAttri = new List<GlobalVO.NTask>();	//新手任务
public List<GlobalVO.INeedTask> m_listINeedTaskAttri = new List<GlobalVO.INeedTask>();	//我要任务

public List<GlobalVO.NActivity> m_listNewActivityAttri = new List<GlobalVO.NActivity>();	//新手活动		
public List<int> m_listGainRedPacketAwardAttri = new List<int>();	//每日领取红包奖励数额	
public List<GlobalVO.ShareData.AwardInfo> m_listGainRedPacketListAwardAttri = new List<GlobalVO.ShareData.AwardInfo>();			//领取红包列表奖励
public List<GlobalVO.ShareData.CallAward> m_listCallAwardListAttri = new List<GlobalVO.ShareData.CallAward>();				//领取低保奖励
/// <summary>
/// The default of 3 applies only to instances without a saved value, the same as the other
/// initialized scalars.
/// </summary>
public int callCDTime = 3;					//领取低保带CD时间



/// <summary>
/// Defaults to 50 for a fresh instance; a serialized asset value replaces it.
/// </summary>
public int oldPlayer_paoBei = 50;
public List<Miner.MinerFishData> m_listMinerFish = new List<Miner.MinerFishData>();			//小精灵 游戏鱼
public List<Miner.MinerPropData> m_listMinerProp = new List<Miner.MinerPropData>();			//小精灵 游戏道具
public List<Miner.MinerFishLocus> m_listMinerFishLocus = new List<Miner.MinerFishLocus>();	//小精灵 轨迹
public List<Miner.MinerObstacleData> m_listMinerObstacleData = new List<Miner.MinerObstacleData>();	//小精灵 障碍物
public List<Miner.MinerLevelData> m_listMinerLevel = new List<Miner.MinerLevelData>();	        //小精灵
public List<Miner.MinerStoreData> m_listMinerPropStore = new List<Miner.MinerStoreData>();	    //小精灵
public List<Miner.MinerEndAddtime> m_listMinerEndAddTime = new List<Miner.MinerEndAddtime>();	//小精灵

public List<GlobalVO.AdvanceOnSGameData> m_listAdvanceOnSGameAttri = new List<GlobalVO.AdvanceOnSGameData>();    //塔防游戏配置列表
public List<GlobalVO.AdvanceOnCustoms> m_listAdvanceOnCustomsAttri = new List<GlobalVO.AdvanceOnCustoms>();  //不同关卡的路径配置列表

//小精灵成3队
public List<Miner.MinerDoubleFishData> m_listMinerDoubleFish = new List<Miner.MinerDoubleFishData>();			//小精灵 游戏鱼
public List<Miner.MinerDoubleFishPointData> m_listMinerDoubleFishPoint = new List<Miner.MinerDoubleFishPointData>();			//小精灵 鱼的路线
public List<Miner.MinerDoubleObstacleData> m_listMinerDoubleObstacle = new List<Miner.MinerDoubleObstacleData>();	//小精灵 障碍物
public List<Miner.MinerDoubleMatchLevelData> m_ListMinerDoubleMatchLevel = new List<Miner.MinerDoubleMatchLevelData>(); //各关擒住鱼数量目标列表
public List<Miner.MinerDoubleSpecialObstaclesData> m_ListMinerDoubleSpecialObstacles = new List<Miner.MinerDoubleSpecialObstaclesData>(); //特殊障碍物配置-磁力墨水瓶
public List<Miner.MinerDoublePopUpStatementData> m_ListMinerDoublePopUpStatement = new List<Miner.MinerDoublePopUpStatementData>(); //提示弹幕样本池
public List<Miner.MinerDoubleWinningStreakIntegralData> m_ListMinerDoubleStreakIntegral = new List<Miner.MinerDoubleWinningStreakIntegralData>(); //连胜/加时，额外时间奖励对应的玩家奖励
public List<Miner.MinerDoubleRewardPaymentData> m_ListMinerDoubleRewardPayment = new List<Miner.MinerDoubleRewardPaymentData>(); //特殊奖励发放策略

//五一活动配置
public List<CustomActivity.ActivityFastMatchRankAward> m_ListActivityFastMatchRankAwrd = new List<CustomActivity.ActivityFastMatchRankAward>();
public List<CustomActivity.SpecialActivityCof> m_ListSpecialActivity = new List<CustomActivity.SpecialActivityCof>();//特殊运营活动

//土豪计划弹窗列表
public List<VIPSupplementGold> m_ListVIPSupplementGoldTips = new List<VIPSupplementGold>();     //订场弹窗列表

public List<Daily.DailyMatchTimeData.DailyMatchTimeCof> list_DailyMatchTime = new List<Daily.DailyMatchTimeData.DailyMatchTimeCof>();	//每日竞赛活动时间配置

//新土豪金
public List<GlobalVO.AO_StrengthenType> confDataArr_AO_StrengthenType = new List<GlobalVO.AO_StrengthenType>();                        //炮台升级类别
public List<GlobalVO.AO_StrengthenData> confDataArr_AO_Strengthen = new List<GlobalVO.AO_StrengthenData>();                            //炮台升级
public List<GlobalVO.AO_Skill> m_listAO_SkillAttri = new List<GlobalVO.AO_Skill>();	    //AO技能基本配置
public List<GlobalVO.AO_SkillInfo> confDataArr_AO_SkillInfo = new List<GlobalVO.AO_SkillInfo>();      //AO技能数值配置


public List<Bag_BagGiftData.Bag_BagGift> m_listBagGift = new List<Bag_BagGiftData.Bag_BagGift>();       //背包礼物
//文本库
public List<ConfInfo_TextLib> confDataArr_TextLib = new List<ConfInfo_TextLib>();
//图片库
public List<ConfInfo_PicLib> confDataArr_PicLib = new List<ConfInfo_PicLib>();
//音乐库
public List<ConfInfo_MusicLib> confDataArr_MusicLib = new List<ConfInfo_MusicLib>();
public List<ConfInfo_DownloadResMd5> confDataArr_DownloadResMd5 = new List<ConfInfo_DownloadResMd5>();

//新公会
public List<GlobalVO.FactionLvData> m_listFactionLv = new List<GlobalVO.FactionLvData>();//公会等级
public List<GlobalVO.FactionFlagData> m_listFactionFlag = new List<GlobalVO.FactionFlagData>();//公会旗帜
public List<GlobalVO.ClubRedPacketData> m_listClubRed = new List<GlobalVO.ClubRedPacketData>();//公会红包

//亲友团
public List<GlobalVO.ClubUpLvInfo>m_listClubUpLvInfo = new List<GlobalVO.ClubUpLvInfo>();//军团升级信息
public List<GlobalVO.ClubDiceInfo> m_listClubDiceInfo = new List<GlobalVO.ClubDiceInfo>();//骰子信息
public List<GlobalVO.ClubDiceCostInfo> m_listClubDiceCostInfo = new List<GlobalVO.ClubDiceCostInfo>();//骰子费用信息
public List<GlobalVO.NiudanInfoData> m_ActivelistNiudan = new List<GlobalVO.NiudanInfoData>();              //拓展·扭蛋活动配置
public List<GlobalVO.AQ_FishCof> AQ_listFishCofAttri = new List<GlobalVO.AQ_FishCof>();//亲友鱼的配置
public List <GlobalVO.AQ_FishTalkData> AQ_listFishSentences = new List<GlobalVO.AQ_FishTalkData>();//亲友鱼随机说话任务
public List<GlobalVO.AQ_ShopCof> AQ_listShopCofAttri = new List<GlobalVO.AQ_ShopCof>();//亲友商店
public List<GlobalVO.AQ_Upgrade> AQ_listUpgradeAttri = new List<GlobalVO.AQ_Upgrade>();//亲友升级
public List<GlobalVO.AQ_FunitureCof> AQ_listFunitureCofAttri = new List<GlobalVO.AQ_FunitureCof>();//亲友家具配置
public List<GlobalVO.AQ_FishAttribute> AQ_lisFishConfData = new List<GlobalVO.AQ_FishAttribute>();	//亲友鱼基础表
public List<GlobalVO.AQ_ItemCof> AQ_listItemCofAttri = new List<GlobalVO.AQ_ItemCof>();//亲友炮兵技能配置
public List<GlobalVO.AQ_FetterCof> AQ_listFetterCofAttri = new List<GlobalVO.AQ_FetterCof>();//亲情羁绊
public GlobalVO.AQ_NpcCof AQ_npcCofAttri = new GlobalVO.AQ_NpcCof();//亲情NPC表
public List<NewComerTeach.NewComerGun> m_listNewComerGun = new List<NewComerTeach.NewComerGun>();//新手打炮数据
public List<NewComerTeach.NewComerShotHitRate> m_ListNewComerShotHitRate = new List<NewComerTeach.NewComerShotHitRate>();//新手打炮数据

public List<FunctionControlCof> confDataArr_FunctionControl = new List<FunctionControlCof>();   // 屏蔽功能控制
public List<string> bundleResList = new List<string>();                   //需要统计的资源
public List<ConfInfo_NotifyLocal> confDataArr_NotifyLocal = new List<ConfInfo_NotifyLocal>();     //定位通知

public List<ConfInfo_RestTips> confDataArr_RestTips = new List<ConfInfo_RestTips>();            //休息提示列表

// 防沉迷
public List<AntiAddtion_VipLimit> antiAddtion_VipLimitList = new List<AntiAddtion_VipLimit>();//防沉迷,不同VIP等级的充值限制
public List<string> addMaskWordList = new List<string>();//额外添加屏蔽词

public List<GlobalVO.ChannelInfo> m_listChannelID = new List<GlobalVO.ChannelInfo>();	//市场包ID
    public void TestCount()
    {
    }

    /// <summary>
    /// Empties lists in place with List.Clear and keeps the same list objects, so any code still
    /// holding one of these lists sees it become empty too. Only the lists named in the body are
    /// emptied. For example, m_listTaxRedFishPercentConData, m_listVipAttri, m_listNewTaskAttri,
    /// m_listDayTaskActiveAttri and every AQ_ list keep their entries, and no scalar, array or
    /// single record field is reset.
    /// </summary>
    public void Clear()
    {
        // The calls are independent of one another, so their order does not matter. Calling Clear
        // on lists that are already empty changes nothing. If code had set one of these fields to
        // null, the call on that field would throw a NullReferenceException.
        m_lisFishConfData.Clear();
        m_lisPropConfData.Clear();
        m_lisRoomConfData.Clear();
        m_listSysBuyAttri.Clear();
        m_lisPlayerLevelConf.Clear();//玩家所需经验
        #region 20161010
        // confDataArr_Money is emptied here. The other confDataArr_ lists, such as the text,
        // picture, music and download lists, are left as they are.
        confDataArr_Money.Clear();//充值金额配置

        #endregion
        m_listTips.Clear();						        //小贴士
        m_lisLotteryAttri.Clear();   //幸运转盘
        m_listSysExchangeAttri.Clear();	//兑换礼品
        m_listEDLoginDataAttri.Clear();	//登录参数
        m_listEDLoginTDataAttri.Clear();	//登录参数
        m_listSpecialGroundAttri.Clear();//特殊地图参数        
        // The daily, weekly and grow task lists are emptied, but the new-player task list, the
        // other task list and the daily activity list are not.
        m_listDayTaskAttri.Clear();	//每日任务
        m_listWeekTaskAttri.Clear();	//每周任务
        m_listGrowTaskAttri.Clear();	//成长任务
        m_listGainRedPacketAwardAttri.Clear();	//每日领取红包奖励数额
        m_listAdvanceOnSGameAttri.Clear();    //塔防游戏配置列表
        m_listAdvanceOnCustomsAttri.Clear();  //不同关卡的路径配置列表
        // Only the basic AO skill list is emptied. confDataArr_AO_StrengthenType,
        // confDataArr_AO_Strengthen and confDataArr_AO_SkillInfo keep their entries.
        m_listAO_SkillAttri.Clear();//塔防的游戏技能表

        //小精灵
        m_listMinerFish.Clear();			//小精灵 游戏鱼
        m_listMinerProp.Clear();			//小精灵 游戏道具
        m_listMinerFishLocus.Clear();	//小精灵 轨迹
        m_listMinerObstacleData.Clear();	//小精灵 障碍物
        m_listMinerLevel.Clear();	        //小精灵
        m_listMinerPropStore.Clear();	    //小精灵
        // All seven Miner_ record lists are emptied, so entries added afterwards do not mix with
        // earlier ones.
        m_listMinerEndAddTime.Clear();	//小精灵

        //小精灵成3队
        m_ListMinerDoubleMatchLevel.Clear();  //各关擒住鱼数量目标列表
        // Together with the fish, point and obstacle lists cleared in the region below, this
        // covers all eight MinerDouble record lists.
        m_ListMinerDoubleSpecialObstacles.Clear();//特殊障碍物配置-磁力墨水瓶
        m_ListMinerDoublePopUpStatement.Clear();//提示弹幕样本池
        m_ListMinerDoubleStreakIntegral.Clear();//连胜/加时，额外时间奖励对应的玩家奖励
        m_ListMinerDoubleRewardPayment.Clear();//特殊奖励发放策略

        // Both new-comer lists are emptied, keeping the two in step.
        m_listNewComerGun.Clear();//新手打炮数据
        m_ListNewComerShotHitRate.Clear();//新手打炮数据

        #region 小精灵2.0需求：
        m_listMinerDoubleFish.Clear();			//小精灵 游戏鱼
        m_listMinerDoubleFishPoint.Clear();		//小精灵 鱼的路线
        m_listMinerDoubleObstacle.Clear();	    //小精灵 障碍物
        #endregion

        // The rest-tip list is emptied, while confDataArr_NotifyLocal and
        // confDataArr_FunctionControl keep their entries.
        confDataArr_RestTips.Clear();//休息提示列表

        //5.1活动配置数据
        m_ListVIPSupplementGoldTips.Clear();//特权弹窗列表
        // These three activity lists are emptied, but list_DailyMatchTime and the faction, club
        // and niudan lists are not.
        m_ListActivityFastMatchRankAwrd.Clear();//快速赛 排行榜奖励
        m_ListSpecialActivity.Clear();//特殊活动

    }
}
}

namespace Happy_BuYu.Data
{
    /// <summary>
    /// 定位通知配置: one reminder text of the config table (NotifyLocal keeps the list).
    /// </summary>
    [System.Serializable]
    public class ConfInfo_NotifyLocal
    {
    }
}
