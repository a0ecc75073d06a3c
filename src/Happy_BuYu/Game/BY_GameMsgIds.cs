/*
 * Number tables for the fishing room's messages: the child port's message types, login and
 * toll-gate numbers, the client's request numbers, the main port's 0x4f sub messages, and the
 * numbering the mediators dispatch on. LbMsgType and MsgTypeDef build most values by casting the
 * child-port tables, so renumbering BY_GameUdpMsgType moves them at compile time. LbMsgType also
 * holds lobby http reply numbers in the same enum, and several of its names therefore share a
 * value.
 */
namespace Happy_BuYu.Game
{
    /// <summary>
    /// 渔场子端口(m_strFishChildKey)消息号. Every child-port message starts with its byte cMsgType;
    /// the client's requests and the server's notices are numbered apart, so one number may be used
    /// in both directions (0x05: shot request / shot broadcast).
    /// </summary>
    public enum BY_GameUdpMsgType
    {
        /// <summary>
        /// The same 0x03 is written three times, here and as BY_UDPConst.UDP_HEART_BEAT_NOTICE_MSG
        /// and MessageDefine.UDP_SVR_FRAME_INDEX_NOTICE_MSG, so a change has to be made in each.
        /// </summary>
        UDP_HEART_NOTICE = 0x03,                        // 心跳通知(服务器帧)
        UDP_SHOT_FAIL = 0x04,                           // 出子弹失败
        /// <summary>
        /// The client's shot request uses the same number (MessageIdTable.eID_FISH_CLIENT_SHOOT,
        /// MessageDefine.UDP_SHOT_REQ_MSG); only the direction tells request from broadcast.
        /// </summary>
        UDP_SHOT_RESPONSE = 0x05,                       // 发射子弹广播
        UDP_SHOT_NET_RESPONSE = 0x06,                   // 网子打中鱼(鱼死亡广播)
        UDP_APPEAR_GUNSTATUS_NOTICE = 0x0e,             // 炮台状态出现
        UDP_DISAPPEAR_GUNSTATUS_NOTICE = 0x0f,          // 炮台状态消失
        UDP_PEOPLE_EXTRA_INFO_NOTICE = 0x13,            // 桌上玩家信息
        UDP_SHOT_EXTRA_PARAM = 0x14,                    // 自己的炮台参数
        UDP_MATCH_SIGNUP_RESPONSE = 0x16,               // 比赛报名回应
        UDP_QUICK_MATCH_INFO_NOTICE = 0x17,             // 快速赛信息
        UDP_USE_SKILL_NOTICE = 0x25,                    // 使用技能卡
        UDP_FILTER_INTERNET_RESPONSE = 0x28,            // 炸弹/支援炸鱼结果
        UDP_BIGCOIN_INTERNET_RESPONSE = 0x2b,           // 电鳗等连锁炸鱼结果
        UDP_BET_UNLOCK_RESPONSE = 0x2d,                 // 解锁炮倍回应
        UDP_PHONE_AWARD_CHOOSE_FISHES_RESPONSE = 0x33,  // 抽奖选择结果
        UDP_VIRTUAL_NET_RESPONSE = 0x34,                // 穿透子弹的虚拟网
        /// <summary>
        /// MsgTypeDef.UDP_COMPACTSHOTREQ_RES and UDP_FREEZEREQ_RES are both built from this value,
        /// so they cannot be told apart by number.
        /// </summary>
        UDP_FREEZE_REQUEST_REDIRECT = 0x35,             // 冰冻子弹
        UDP_RELIEF_RESPONSE = 0x45,                     // 救济金回应
        UDP_CHANGE_BET_NOTICE = 0x60,                   // 倍值改变
        UDP_USE_EQUIPMENT_RESPONSE = 0x61,              // 换炮回应
        /// <summary>
        /// 0x62 serves seat selection here and also MsgTypeDef.UDP_USESUPPORTPROPREQ_REQ.
        /// </summary>
        UDP_SELECT_SEAT_REQ = 0x62,                     // 入座、换座
        UDP_USE_PROP_RESPONSE = 0x63,                   // 使用特殊炮台回应
        UDP_BUY_PROP_RESPONSE = 0x64,                   // 购买道具回应
        UDP_USE_EQUIPMENT_NOTICE = 0x6a,                // 玩家使用的装备
        UDP_CHAT_CLEAR_MSG = 0x6b,                      // 清除某人的聊天
    }

    /// <summary>
    /// 过关相关的子端口消息号
    /// </summary>
    public static class BY_UDPConst
    {
        /// <summary>
        /// Plain ints rather than enum members, so other tables use them in constant expressions
        /// without casts.
        /// </summary>
        public const int UDP_LOGIN_REQUEST_MSG = 0x01;
        public const int UDP_LOGIN_RESPONSE_MSG = 0x02;
        public const int UDP_HEART_BEAT_NOTICE_MSG = 0x03;
        public const int UDP_TOLL_GATE_NOTICE_MSG = 0x08;
        public const int SPE_FISH_CREATE_NOTICE_MSG = 0x15;
        public const int UDP_FISH_ATTACK_NOTICE_MSG = 0x21;
        public const int CURRENT_PLAYER_LEVEL_MSG = 0x2a;
        public const int UDP_CANCEL_FORBIDE_RAND_SWATCH_CREATE_FISH_MSG = 0x67;
    }

    /// <summary>
    /// 客户端发往子端口的请求号
    /// </summary>
    public enum MessageIdTable
    {
        eID_FISH_CLIENT_SHOOT = 0x05,
    }

    public enum MessageDefine
    {
        UDP_SVR_FRAME_INDEX_NOTICE_MSG = 0x03,
        UDP_SHOT_REQ_MSG = 0x05,
        UDP_FISH_DEAD_MSG = 0x06,
        UDP_TOLL_GATE_NOTICE_MSG = 0x08,
        UDP_SPE_FISH_CREATE_NOTICE = 0x15,
        UdpMsgC2S_BombFishReq = 0x27,
        UdpMsgC2S_LogisticReq = 0x2e,
    }

    public enum DispatchFishChildLayerDef
    {
        FISH_SHOT_HIT_GUN = 0x20,
    }

    public class BY_LogicEnDef
    {
        public enum GameMessage
        {
            SUB_C_GAME_FISH_3D_MELEE_ATTACK = 0x24,
        }
    }

    /// <summary>
    /// 技能卡消息(cMsgInfo高4位)
    /// </summary>
    public enum DeclarationSkillRecordFlag
    {
        /// <summary>
        /// Read from the high 4 bits of NextUnlockBetRes.cMsgInfo: 0x12 &gt;&gt; 4 = 1 gives
        /// RECORD_DECLARE, and 0x05 &gt;&gt; 4 = 0 gives RECORD_USE.
        /// </summary>
        RECORD_USE = 0,
        RECORD_DECLARE = 1,
    }

    public enum ReliefType
    {
        NormalRelief = 2,
    }

    /// <summary>
    /// 主端口0x4f的子消息号
    /// </summary>
    public static class BuYuMsgTypeDef
    {
        /// <summary>
        /// Bytes, to compare directly with FishMainInfoResDef.cChildTypeMsg; 0x0c is the sub
        /// message that UserWeaponRes follows.
        /// </summary>
        public const byte ASK_ACCOUNT_INFO_RESPONSE_CLI = 0x08;
        public const byte USER_RECEIVE_WEAPON_RESP_CLI = 0x0c;
        public const byte USER_OPTION_RES_CLI = 0x0f;
    }

    /// <summary>
    /// BY_UIMediator's numbering: child-port notices (the same numbers as above) and the lobby http
    /// replies the room handles (the request numbers their senders use).
    /// </summary>
    public enum LbMsgType
    {
        /// <summary>
        /// Most members alias a child-port number through a cast, so the mediator sees the same
        /// value the packet's cMsgType carries.
        /// </summary>
        SOCKET_GAME_RES = BY_UDPConst.UDP_LOGIN_RESPONSE_MSG,
        SHOT_FAIL = (int)BY_GameUdpMsgType.UDP_SHOT_FAIL,
        SHOOT = (int)BY_GameUdpMsgType.UDP_SHOT_RESPONSE,
        REALSE_FISH = (int)BY_GameUdpMsgType.UDP_SHOT_NET_RESPONSE,
        NOTICE_TOLLGATE_KILL = BY_UDPConst.UDP_TOLL_GATE_NOTICE_MSG,
        SHOUT = 0x09,
        GET_RELIEF_RES = (int)BY_GameUdpMsgType.UDP_RELIEF_RESPONSE,
        BREAK = 0x11,
        CHAT_MSG_ID = 0x12,
        /// <summary>
        /// 0x18 equals MsgTypeDef.UDP_USEPROP_RES and BY_KeyNodeName.Send_Use_Prop_Req.
        /// </summary>
        USE_PROP = 0x18,
        USE_SKILL = (int)BY_GameUdpMsgType.UDP_USE_SKILL_NOTICE,
        RUN_LASER = (int)BY_GameUdpMsgType.UDP_FILTER_INTERNET_RESPONSE,
        RUN_LASER2 = (int)BY_GameUdpMsgType.UDP_BIGCOIN_INTERNET_RESPONSE,
        LOCK_BETSERVER = (int)BY_GameUdpMsgType.UDP_BET_UNLOCK_RESPONSE,
        LOTTERY_CARD_READY_NOTICE = 0x31,
        LOTTERY_CHOOSE_REQ = (int)BY_GameUdpMsgType.UDP_PHONE_AWARD_CHOOSE_FISHES_RESPONSE,
        CHANGE_BET = (int)BY_GameUdpMsgType.UDP_CHANGE_BET_NOTICE,
        SERVER_SET_GUN = (int)BY_GameUdpMsgType.UDP_USE_EQUIPMENT_RESPONSE,
        SELECT_SEAT = (int)BY_GameUdpMsgType.UDP_SELECT_SEAT_REQ,
        USE_SPECIAL_EQP = (int)BY_GameUdpMsgType.UDP_USE_PROP_RESPONSE,
        PURCHASE_SOURCE = (int)BY_GameUdpMsgType.UDP_BUY_PROP_RESPONSE,
        FastMatchingQueueNotice = 0x6f,                 // 快速赛排队(主端口, BY_GameLogicMediator)
        FastMatchingQueueQueryRanking = 0x70,
        FastMatchingMatchCompleteNotice = 0x71,
        FastMatchingFinalResultNotice = 0x72,
        /// <summary>
        /// These and the http replies below share one enum with the child-port numbers, so values
        /// collide: FactionMatchPractice_lotteryResult and guild_info are both 130.
        /// </summary>
        FactionMatchPractice_rank = 129,                // 猜拳(Fishery.UI_MourreSender)
        FactionMatchPractice_lotteryResult = 130,       // 寻宝(UI_SeekTreasureSender)
        FactionMatchPractice_result = 131,

        // lobby http replies
        EQUIP_GUN = 0xc4,                               // 装备炮台 (BY_LbHttpMsgReq.SendEquipGunReq)
        /// <summary>
        /// C# accepts the duplicate value, but one switch cannot list both names as cases, and
        /// ToString on 130 may give either name.
        /// </summary>
        guild_info = 130,
        gameGuild_notice = 202,
        gameGuild_joinGuild = 225,
        friend_info = 226,
        guild_guildEquipGun = 337,
    }

    /// <summary>
    /// 支付的大厅http回应号, as the lobby's (BY_LbMainMediator)
    /// </summary>
    public class BY_MarketDefine
    {
        public enum PFEnum
        {
            WECHAT_PAY_GET_PARAMETERS_RES = 56,
            SUBMIT_RECEIPT_TO_PAY_RES = 57,
            APPSTORE_PAY_GET_ORDERNO_RES = 58,
            KUAIQIAN_PAY_GET_ORDERNO_RES = 59,
            CHECK_TO_ACCOUNT_RES = 60,
            CHECK_TO_ACCOUNT2_RES = 61,
            ALIPAY_PAY_GET_ORDERNO_RES = 71,
        }
    }

    /// <summary>
    /// 渔场里处理的其它大厅http回应号
    /// </summary>
    public class BY_MarketInterface
    {
        public enum OperationType
        {
            /// <summary>
            /// Hex and decimal are mixed: 0x19 is 25, and the match replies 0x90 to 0x93 are 144 to
            /// 147.
            /// </summary>
            gameInfoRes = 0x19,                         // 中心服务器列表
            CouponExchange = 76,
            CouponInfoRes = 77,
            matchRankinfoRes = 0x90,                    // 大奖赛(渔场子端口)
            matchstatus_noticeRes = 0x91,
            matchcheckRes = 0x92,
            matchresultRes = 0x93,
        }
    }

    public class BY_GameReconnect
    {
        /// <summary>
        /// BY_GameRecord record numbers
        /// </summary>
        public enum DataType
        {
            /// <summary>
            /// The start and end records are the adjacent numbers 190 and 191.
            /// </summary>
            DataType_SkipNew_Hand_Start = 190,
            DataType_SkipNew_Hand_End = 191,
        }
    }
}

namespace Happy_BuYu
{
    /// <summary>
    /// The mediators' numbering of the same child-port notices.
    /// </summary>
    public static class MsgTypeDef
    {
        /// <summary>
        /// Every member is a const built from the Game tables, so it is fixed at compile time and
        /// follows them. The only literals are UDP_USEPROP_RES, UDP_KICKOUT,
        /// UDP_DENSITYCOEFFICIENTNOTICE and UDP_FASTLOGINSUC.
        /// </summary>
        public const int UDP_GETJOINROOM = Game.BY_UDPConst.UDP_LOGIN_RESPONSE_MSG;
        public const int UDP_FISHTRACE_NTF = Game.BY_UDPConst.UDP_HEART_BEAT_NOTICE_MSG;
        public const int UDP_BASESHOTNOTIFY = (int)Game.BY_GameUdpMsgType.UDP_SHOT_RESPONSE;
        public const int UDP_FISHDEAD = (int)Game.BY_GameUdpMsgType.UDP_SHOT_NET_RESPONSE;
        public const int UDP_TOLLGATENOTICE = Game.BY_UDPConst.UDP_TOLL_GATE_NOTICE_MSG;
        public const int UDP_COMPACTSHOTREQ_RES = (int)Game.BY_GameUdpMsgType.UDP_FREEZE_REQUEST_REDIRECT;
        public const int UDP_GUNSTATUSNOTICE = (int)Game.BY_GameUdpMsgType.UDP_APPEAR_GUNSTATUS_NOTICE;
        public const int UDP_FISHCREATE = Game.BY_UDPConst.SPE_FISH_CREATE_NOTICE_MSG;
        public const int UDP_USEPROP_RES = 0x18;
        public const int UDP_KICKOUT = 0x1a;
        public const int UDP_FISHATTACK = Game.BY_UDPConst.UDP_FISH_ATTACK_NOTICE_MSG;
        public const int UDP_PROPFISHDEAD = (int)Game.BY_GameUdpMsgType.UDP_FILTER_INTERNET_RESPONSE;
        public const int UDP_SHOTNETBROADCAST = (int)Game.BY_GameUdpMsgType.UDP_BIGCOIN_INTERNET_RESPONSE;
        public const int UDP_FREEZEREQ_RES = (int)Game.BY_GameUdpMsgType.UDP_FREEZE_REQUEST_REDIRECT;
        public const int UDP_CHRMAGNIFICATION_RES = (int)Game.BY_GameUdpMsgType.UDP_CHANGE_BET_NOTICE;
        public const int UDP_USEEQUIPMENTREQ_RES = (int)Game.BY_GameUdpMsgType.UDP_USE_EQUIPMENT_RESPONSE;
        public const int UDP_USESUPPORTPROPREQ_REQ = (int)Game.BY_GameUdpMsgType.UDP_SELECT_SEAT_REQ;
        public const int UDP_USESUPPORTPROPREQ_RES = (int)Game.BY_GameUdpMsgType.UDP_USE_PROP_RESPONSE;
        public const int UDP_DENSITYCOEFFICIENTNOTICE = 0x69;
        public const int UDP_FASTLOGINSUC = 0x6c;

        /// <summary>
        /// 水族馆的大厅http请求号
        /// </summary>
        public enum MSGTYPE_AQ
        {
            AQ_HTTP_FEED = 260,
            AQ_HTTP_CURE_FISH = 261,
            AQ_HTTP_STEAL_FISH = 308,
        }
    }
}
