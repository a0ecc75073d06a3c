/*
 * Declares the wire layouts for the lobby http version check, lobby login and account lookup.
 * Sequential layout keeps every field in declaration order. Each request begins with the shared
 * LBMsgHeadDef and each reply begins with its int iResult, so adding or moving a field changes the
 * bytes on both sides.
 */
using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

/*
 * 登录消息 (lobby http): 0x02 版本校验, 0x03 用户登录大厅, 0x1c 找回账号
 */
namespace Happy_BuYu.Login
{
    [StructLayout(LayoutKind.Sequential)]
    public class VersionCheckReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();   // 通用消息头
    }

    /// <summary>
    /// A reply carries no message head; iResult is its first field.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class VersionCheckResDef
    {
        public int iResult;                                 // 0 正常, 1 维护中
        public long lServerTime;                            // 服务器时间(毫秒)
        [MyAttribute(ConstLen.LEN_256)]
        public string szNotice = string.Empty;              // 维护公告
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UserLoginReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();   // 通用消息头
        [MyAttribute(MsgLen.openId)]
        public string szQQOpenId = string.Empty;            // openId (游客为空)
        [MyAttribute(MsgLen.openKey)]
        public string szQQOpenKey = string.Empty;           // openKey
        public int iPid;                                    // 登录平台 (3 游客)
        public int guestUserId;                             // 游客id, 0 为新游客
        public int isGameCenter;                            // 是否从游戏中心启动
    }

    [StructLayout(LayoutKind.Sequential)]
    public class UserLoginResDef
    {
        public int iResult;                                 // 0 成功, 1 账号不存在, 2 验证错误, 3 封号
        public int iUserID;                                 // 用户ID
        [MyAttribute(MsgLen.szUserToken)]
        public string szUserToken = string.Empty;           // 用户Token
        /// <summary>
        /// This matches the guestUserId field of UserLoginReqDef, where 0 stands for a new guest.
        /// </summary>
        public int guestUserId;                             // 游客id (游客登录时)
        [MyAttribute(ConstLen.LEN_64)]
        public string szNickName = string.Empty;            // 昵称
        public byte cIsNewer;                               // 1 新用户
        public long lServerTime;                            // 服务器时间(毫秒)
    }

    /// <summary>
    /// The phone number and password follow the head as fixed-size strings.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class FindAccountReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();   // 通用消息头
        [MyAttribute(ConstLen.LEN_64)]
        public string szPhoneNum = string.Empty;            // 手机号
        [MyAttribute(ConstLen.LEN_64)]
        public string szPassword = string.Empty;            // 密码
    }
}
