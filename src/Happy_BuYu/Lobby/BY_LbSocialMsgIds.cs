/*
 * Numbers the lobby HTTP messages used by friend search, club lists, club membership and the
 * platform check, and names one platform id. Handlers compare incoming message numbers, or the
 * stored platform id, against these values.
 */
namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 好友推荐/查找的大厅http消息号 (UI_Friend_SceondInfoUI)
    /// </summary>
    public enum EnumLBMsgType
    {
        MSGID_Invite = 112,     //推荐好友
        MSGID_Search = 115,     //查找玩家
    }

    /// <summary>
    /// 俱乐部列表/申请的大厅http消息号 (UI_FactionList)
    /// </summary>
    public enum MsgHttpType
    {
        ClubApply_134 = 134,            //申请加入
        ClubSearch_140 = 140,           //按名字搜索
        ClubList_147 = 147,             //俱乐部列表
        DirectApplySuccess_151 = 151,   //直接加入
    }

    /// <summary>
    /// 俱乐部成员的大厅http消息号 (UI_FactionMember)
    /// </summary>
    public class MessageDefineLB
    {
        public enum ProtocolClient
        {
            /// <summary>
            /// 132 returns full member information, while 154 returns only contribution data and
            /// 155 the extended fields, so a screen can ask for just the part it needs.
            /// </summary>
            LB_C_CIP_GET_MEMBER_LIST = 132,         //成员列表(全部信息)
            LB_C_CIP_ADJUST_MEMBER = 137,           //任免副会长
            LB_C_CIP_EXIT = 138,                    //退出俱乐部
            LB_C_CIP_REMOVE_MEMBER_REQUEST = 141,   //移除成员
            LB_C_CIP_CHANGE = 142,                  //修改公告
            LB_C_CIP_INVITE = 148,                  //邀请玩家(同 UI_Faction 0x94)
            LB_C_CIP_GET_MEMBER_BASIC_LIST = 154,   //成员列表(贡献)
            LB_C_CIP_GET_MEMBER_EXTEND_LIST = 155,  //成员的扩展信息
        }
    }

    /// <summary>
    /// 运行平台 (BY_GlobalData.g_pid: 1 QQ, 2 微信, 3 游客)
    /// </summary>
    public enum RunPlatform
    {
        /// <summary>
        /// Only the value 5 is named; other platform ids cast to this enum remain plain unnamed
        /// values.
        /// </summary>
        platform360 = 5,
    }
}
