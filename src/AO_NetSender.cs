using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using Sdk;

/// <summary>
/// 推进机模式的消息 (lobby http 90..94, replies through BY_LbMainMediator): the player's level-mode
/// record (90), starting a level (91, which opens it), a won level (92), leaving or losing one (93)
/// and the stamina that comes back with time (94). Times from the server are whole seconds.
/// </summary>
public class AO_NetSender
{
    public const int MSG_GET_INFO = 90;
    public const int MSG_START_CUSTOM = 91;
    public const int MSG_WIN_CUSTOM = 92;
    public const int MSG_EXIT_CUSTOM = 93;
    public const int MSG_RESTORE_ENERGY = 94;

    /// <summary>Levels won and lost since the level mode was last opened.</summary>
    public static int winCount;
    public static int failCount;
    /// <summary>A win or leave is on its way (the level's end is sent once).</summary>
    public static bool isSending;

    public static void SendMsgGetInfo()
    {
        BY_LbHttpMsgReq.HttpSendMsg(MSG_GET_INFO, new ReqCustom());
    }

    /// <summary>Starts the level of row index (its stamina is taken); the reply opens it.</summary>
    public static void SendMsgStartCustom(int index)
    {
        BY_LbHttpMsgReq.HttpSendMsg(MSG_START_CUSTOM, new ReqCustom { customNum = AO_Data.GetCustomNumByIndex(index) });
    }

    public static void SendMsgWinCustom(int star, int score)
    {
        if (isSending)
            return;
        isSending = true;
        ReqWinCustom msg = new ReqWinCustom();
        msg.customNum = AO_Data.GetCustomNumByIndex(AO_Custom.customIndex);
        msg.star = star;
        msg.score = score;
        BY_LbHttpMsgReq.HttpSendMsg(MSG_WIN_CUSTOM, msg, false);
    }

    /// <summary>Leaves the level; with the gun's health gone or the bullets spent it is lost.</summary>
    public static void SendMsgExitCustom()
    {
        if (isSending)
            return;
        isSending = true;
        BY_LbHttpMsgReq.HttpSendMsg(MSG_EXIT_CUSTOM, new ReqCustom { customNum = AO_Data.GetCustomNumByIndex(AO_Custom.customIndex) }, false);
    }

    public static void SendMsgRestoreEnergy()
    {
        BY_LbHttpMsgReq.HttpSendMsg(MSG_RESTORE_ENERGY, new ReqCustom(), false);
    }

    public static void HandleInfoRes(byte[] pMsg, int iMsgType)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        switch (iMsgType)
        {
            case MSG_GET_INFO:
                ReadInfo(dis);
                break;
            case MSG_START_CUSTOM:
                AO_Custom.customIndex = AO_Data.GetCustomIndexByNum(dis.ReadInt());
                ReadEnergy(dis);
                isSending = false;
                AO_GameMain.OpenAO_Game();
                break;
            case MSG_WIN_CUSTOM:
                HandleWin(dis);
                break;
            case MSG_EXIT_CUSTOM:
                isSending = false;
                if (AO_GameMain.self != null && AO_FailUI.self != null && !AO_FailUI.self.gameObject.activeSelf)
                {
                    failCount++;
                    AO_FailUI.self.Show();
                }
                break;
            case MSG_RESTORE_ENERGY:
                ReadEnergy(dis);
                break;
        }
    }

    /// <summary>
    /// Reply 90: the highest level passed, stamina and its last time, beans, skill points, the six
    /// strengthen levels, the four skill levels, then a count and each passed level's stars.
    /// </summary>
    static void ReadInfo(DataInputStream dis)
    {
        AO_Param.passMaxCustomNum = dis.ReadInt();
        ReadEnergy(dis);
        SetBean(dis.ReadInt());
        AO_Param.skillPoint = dis.ReadInt();
        for (int i = 0; i < AO_Param.lvArr_Strengthen.Length; i++)
            AO_Param.lvArr_Strengthen[i] = dis.ReadInt();
        AO_Skill[] skills = AO_SkillUI.Skills();
        for (int i = 0; i < skills.Length; i++)
            skills[i].curLv = dis.ReadInt();
        AO_Param.customStarList.Clear();
        int count = dis.ReadInt();
        for (int i = 0; i < count; i++)
            AO_Param.customStarList.Add(dis.ReadInt());
        if (AO_StrengthenUI.self != null)
            AO_StrengthenUI.self.Refresh();
        if (AO_SkillUI.self != null)
            AO_SkillUI.self.Refresh();
    }

    static void ReadEnergy(DataInputStream dis)
    {
        AO_Param.tiliValueCur = dis.ReadInt();
        AO_Param.tiliTime = Tools.JavaTimeToUnityTime(dis.ReadInt() * 1000L);
        if (AO_TiLi.self != null)
            AO_TiLi.self.SetTiLiUILabel();
    }

    public static void SetBean(int bean)
    {
        AO_Param.bean_Cur = bean;
        if (UI_Lb_Top.self != null)
            UI_Lb_Top.self.SetMoneyEtc(53, bean);
    }

    /// <summary>Reply 92: the stars and score kept, the highest level passed, beans, then a count and each award {goods id, count}.</summary>
    static void HandleWin(DataInputStream dis)
    {
        isSending = false;
        int star = dis.ReadInt();
        int score = dis.ReadInt();
        AO_Param.passMaxCustomNum = dis.ReadInt();
        SetBean(dis.ReadInt());
        int count = dis.ReadInt();
        int[][] awards = new int[count][];
        for (int i = 0; i < count; i++)
            awards[i] = new int[] { dis.ReadInt(), dis.ReadInt() };
        GoodsNetSender.AddAward(awards, 0, true);
        int index = AO_Custom.customIndex;
        while (AO_Param.customStarList.Count <= index)
            AO_Param.customStarList.Add(0);
        if (star > AO_Param.customStarList[index])
            AO_Param.customStarList[index] = star;
        winCount++;
        if (AO_WinUI.self != null)
            AO_WinUI.self.Show(star, score, awards);
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ReqCustom
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int customNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ReqWinCustom
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int customNum;
        public int star;
        public int score;
    }
}
