using System.Collections.Generic;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using Sdk;

/// <summary>
/// 俱乐部(联盟)信息: one object per club id (CreateClub), filled by the club replies (UI_Faction's
/// search reply, the member and applicant lists). Also asks the server for the player's own club
/// (0x8b) and opens the club panel ("174") or, with no club, the club list ("175").
/// </summary>
public class Faction
{
    private const string TAG = "Faction ";

    public const int MSG_GET_SELF_CLUB = 139;

    private static Dictionary<int, Faction> clubMap = new Dictionary<int, Faction>();

    /// <summary>
    /// 红包界面已直接打开(不再提示领取红包)
    /// </summary>
    public static bool isOpenPacket;

    private static bool isOpenUI;
    private static bool isNeedPacket;

    public int id;
    public string name_Club = string.Empty;
    public int lv;
    public int num_Flag;
    public int joinType;                //加入方式 1,4 等级限制 2,5 炮倍限制 >=3 直接加入
    public int lvlimit;
    public string inNote = string.Empty;    //公告
    public int memberCount;
    public int maxCount;
    public int id_Admin;
    public string name_Admin = string.Empty;
    public int adminsex;
    public int adminvip;
    public string adminHeadUrl = string.Empty;
    public int todayContribution;
    public int yesContribution;
    public int todayLiveness;
    public int weekLiveness;
    public int extendNum;               //今日推广次数
    public string groupOpenID = string.Empty;
    public string groupOpenKey = string.Empty;

    public List<int> yesPacket = new List<int>();                   //剩余红包金额
    public List<readPacketRecord> readPacketRecordArr = new List<readPacketRecord>();   //已领红包
    public List<int> fireIDArr = new List<int>();                   //昨日开炮(可领红包)的成员
    public List<HomeBoy> homeboys = new List<HomeBoy>();
    public List<Propose> proposers = new List<Propose>();

    /// <summary>
    /// 领取红包记录
    /// </summary>
    public class readPacketRecord
    {
        public int userID;
        public int money;
    }

    /// <summary>
    /// The one club object kept for id (made on first use).
    /// </summary>
    public static Faction CreateClub(int id)
    {
        Faction club;
        if (!clubMap.TryGetValue(id, out club))
        {
            club = new Faction();
            club.id = id;
            clubMap[id] = club;
        }
        return club;
    }

    public HomeBoy GetHomeBoyByID(int userID)
    {
        return homeboys.Find(b => b.userID == userID);
    }

    /// <summary>
    /// Adds the member, or replaces the one with the same id.
    /// </summary>
    public void AddMember(HomeBoy boy)
    {
        int index = homeboys.FindIndex(b => b.userID == boy.userID);
        if (index >= 0)
        {
            homeboys[index] = boy;
        }
        else
        {
            homeboys.Add(boy);
        }
    }

    public void RemoveMember(int userID)
    {
        homeboys.RemoveAll(b => b.userID == userID);
    }

    public void AddApplyBoy(Propose propose)
    {
        proposers.RemoveAll(p => p.userID == propose.userID);
        proposers.Add(propose);
    }

    public void RemoveApplyBoy(int userID)
    {
        proposers.RemoveAll(p => p.userID == userID);
    }

    /// <summary>
    /// 是否昨日开炮(有资格领红包)
    /// </summary>
    public bool isFire()
    {
        return fireIDArr != null && fireIDArr.Contains(BY_GlobalData.m_iUserId);
    }

    /// <summary>
    /// 今天是否已领过红包
    /// </summary>
    public bool isHavePacket()
    {
        return readPacketRecordArr != null && readPacketRecordArr.Exists(r => r.userID == BY_GlobalData.m_iUserId);
    }

    /// <summary>
    /// 昨日红包总额: the packets left plus the ones drawn.
    /// </summary>
    public int GetYesterdayRedPacketTotalMoney()
    {
        int total = 0;
        if (yesPacket != null)
        {
            for (int i = 0; i < yesPacket.Count; i++)
            {
                total += yesPacket[i];
            }
        }
        if (readPacketRecordArr != null)
        {
            for (int i = 0; i < readPacketRecordArr.Count; i++)
            {
                total += readPacketRecordArr[i].money;
            }
        }
        return total;
    }

    [StructLayout(LayoutKind.Sequential)]
    private class sendMsg
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    }

    /// <summary>
    /// 请求自己的俱乐部; isOpen opens the club (or the club list) on the reply, isPacket opens
    /// its red packets too.
    /// </summary>
    public static void SendMsg_GetSelfClub(bool isOpen, bool isPacket = false)
    {
        CPrint.printString(TAG + "SendMsg_GetSelfClub isOpen=" + isOpen + ",isPacket=" + isPacket);
        isOpenUI = isOpen;
        isNeedPacket = isPacket;
        isOpenPacket = isPacket;
        BY_LbHttpMsgReq.HttpSendMsg((short)MSG_GET_SELF_CLUB, new sendMsg(), true);
    }

    /// <summary>
    /// 0x8b: after the result int come club id (0 = none), the player's contribution, position
    /// (0 member, 1 vice, 2 chairman), today's contribution and the join time (java ms).
    /// </summary>
    public static void MsgResultDo(int msgType, byte[] pMsg)
    {
        if (msgType != MSG_GET_SELF_CLUB || pMsg == null || pMsg.Length <= 0)
        {
            return;
        }
        DataInputStream reader = new DataInputStream(pMsg, 4);
        int clubId = reader.ReadInt();
        int contribution = reader.ReadInt();
        int position = reader.ReadInt();
        BY_GlobalData.todayContribution = reader.ReadInt();
        BY_GlobalData.joinClubTime = Tools.JavaTimeToUnityTime(reader.ReadLong());
        BY_GlobalData.isAddClub = clubId > 0;
        BY_GlobalData.clubId_Self = clubId;
        BY_GlobalData.clubMoney = contribution;
        BY_GlobalData.clubPosition_self = position;
        if (!isOpenUI)
        {
            return;
        }
        isOpenUI = false;
        if (clubId > 0)
        {
            UIManager.OpenUI(UI_Id.UIId_Faction, new int[] { clubId, contribution, position, isNeedPacket ? 1 : 0 });
        }
        else
        {
            UIManager.OpenUI(UI_Id.UIId_FactionList);
        }
    }
}
