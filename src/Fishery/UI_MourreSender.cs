using System;

namespace Fishery
{
public class UI_MourreSender
{
    private const string TAG = "UI_MourreSender";
    public static int TotalMoney;
    public static bool isGiveUp;

    public static Sender_STATE status = Sender_STATE.STATE_INIT;


    public static void SendApplyforStartGame()
    {
        MourreGameMsg msg = new MourreGameMsg();
        msg.cMsgType = 129;
        msg.act = 2;

        PokerCommon.Util.DispatcherUtil.SendMsg(129, msg, (PokerCommon.Util.GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam).m_strFishChildKey);
    }

    public static void SendFist(byte clientGameChoose)
    {
        // Choice and give-up are sent only while a round is running; at any other state the call
        // does nothing.
        if (status == Sender_STATE.STATE_IN_GAME)
        {
            MourreGameMsg msg = new MourreGameMsg();
            msg.cMsgType = 129;
            msg.act = 4;
            msg.clientGameChoose = clientGameChoose;

            PokerCommon.Util.DispatcherUtil.SendMsg(129, msg, (PokerCommon.Util.GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam).m_strFishChildKey);
        }
    }

    public static void SendApplyGiveUp()
    {
        if (status == Sender_STATE.STATE_IN_GAME)
        {
            // Marked before sending so that the final result (act 7) pays out even if the act 6
            // echo never arrives.
            isGiveUp = true;

            MourreGameMsg msg = new MourreGameMsg();
            msg.cMsgType = 129;
            msg.act = 6;

            PokerCommon.Util.DispatcherUtil.SendMsg(129, msg, (PokerCommon.Util.GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam).m_strFishChildKey);
        }
    }

    private static MourreGameMsg ReadServerData(byte[] pMsg)
    {
        MourreGameMsg msg = new MourreGameMsg();

        // Fields are read in exactly this order and width (four bytes, six ints, two bytes); the
        // order must match what the server writes.
        Sdk.DataInputStream rbuf = new Sdk.DataInputStream(pMsg, 0);
        {
            msg.cMsgType = rbuf.ReadByte();
            msg.act = rbuf.ReadByte();
            msg.startResult = rbuf.ReadByte();
            msg.clientGameChoose = rbuf.ReadByte();
            msg.leftSecond = rbuf.ReadInt();
            msg.baseMoney = rbuf.ReadInt();
            msg.poolMoney = rbuf.ReadInt();
            msg.leftTimes = rbuf.ReadInt();
            msg.addPoolMoney = rbuf.ReadInt();
            msg.awardMoney = rbuf.ReadInt();
            msg.serverGameChoose = rbuf.ReadByte();
            msg.gameResult = rbuf.ReadByte();
        }
        return msg;
    }

    public static void AddAward()
    {
        Happy_BuYu.Game.BY_GamePlayerNode mynode = PokerCommon.Util.GDUtil.myPlay as Happy_BuYu.Game.BY_GamePlayerNode;
        Happy_BuYu.Game.PropGeneralInfo propInfo = null;
        mynode.AddGold(TotalMoney);
        mynode.m_iAddMoneyLottery += TotalMoney;
        // Ticks are 100 ns units, so dividing by 10000 gives milliseconds.
        mynode.m_activeTime = DateTime.UtcNow.Ticks / 10000;

        //剪彩金额
        if (TotalMoney > 0)
        {
            mynode.m_queExtraAddMoney.Enqueue(TotalMoney);
        }

        propInfo = Happy_BuYu.Game.BY_GameContain.Instance().GetIdlePropGeneral();
        propInfo.iPos = mynode.m_iTableNumExtra;
        propInfo.position = UnityEngine.Vector3.zero;
        propInfo.iPropId = 0;
        propInfo.iPropNum = TotalMoney;
        propInfo.iBetValue = 1;
        propInfo.iShotId = 600;
        propInfo.m_bDisplayGoldNum = true;
        // Both branches turn the fountain on; only m_iExtraData differs, 0 above 30000 and 3 at or
        // below it.
        if (TotalMoney > 30000)//喷泉条件大于30000
        {
            propInfo.m_bFountain = true;
            propInfo.m_iExtraData = 0;
        }
        else
        {
            propInfo.m_bFountain = true;
            propInfo.m_iExtraData = 3;
        }
        propInfo.iFishType = -1;
        Happy_BuYu.Game.BY_GameContain.Instance().AddPropGeneralInfo(propInfo);

        //显示得分清空
        TotalMoney = 0;
    }

    public static void HandleInfoRes(byte[] pMsg, int type)
    {
        // Null input is dropped silently; any other message type than 129 or 131 is ignored too.
        if (pMsg == null) return;

        if (type == 129)
        {
            MourreGameMsg msg = ReadServerData(pMsg);
            if (msg.act == 1)
            {
                // A fresh apply notice clears the give-up flag left over from an earlier round.
                status = Sender_STATE.STATE_WAIT_START;
                isGiveUp = false;
                // The server has taken the stake: the room's gold loses it, as on a match sign-up.
                Happy_BuYu.Game.BY_GamePlayerNode mynode = PokerCommon.Util.GDUtil.myPlay as Happy_BuYu.Game.BY_GamePlayerNode;
                mynode.ReduceGold(msg.baseMoney);
                Happy_BuYu.Game.BY_UIMediator.Instance.m_playMainPanel.ReductionMoney(msg.baseMoney, mynode.m_iDisplayPos);
                UI_GameTypeChoose.CloneGameTypeAdd(1, msg.leftSecond);
            }
            else if (msg.act == 3)
            {
                // A start reply only counts after an apply notice (act 1) put the state into
                // waiting, and only with startResult 0; a late or repeated reply cannot reopen the
                // round UI.
                if (status == Sender_STATE.STATE_WAIT_START && msg.startResult == 0)
                {
                    status = Sender_STATE.STATE_IN_GAME;
                    Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Fishery_Mourre, msg);
                }
            }
            else if (msg.act == 5)
            {
                // If the round UI is not open, act 5 is dropped and the state is left as it was.
                if (UI_Mourre.self != null)
                {
                    // Results up to 2 keep the round going and are handed to the open UI; any
                    // larger result ends the round by resetting the state, without touching the
                    // UI.
                    if (msg.gameResult <= 2)
                    {
                        UI_Mourre.self.ChooseBtn(msg);
                    }
                    else
                    {
                        status = Sender_STATE.STATE_INIT;
                    }
                }
            }
            else if (msg.act == 6)
            {
                isGiveUp = true;
            }
            else if (msg.act == 7)
            {
                status = Sender_STATE.STATE_INIT;

                // The award is stored even when it is not paid here; AddAward uses and then clears
                // TotalMoney, so it must be set before any call.
                TotalMoney = msg.awardMoney;

                // Payout happens here only after a give-up; otherwise the stored TotalMoney waits
                // for an outside call to AddAward.
                if (isGiveUp)
                {
                    AddAward();
                }
            }
        }
        else if(type == 131)
        {
            Happy_BuYu.Game.BY_GamePlayerNode mynode = PokerCommon.Util.GDUtil.myPlay as Happy_BuYu.Game.BY_GamePlayerNode;
            SmallGameNotice msg = new SmallGameNotice();

            // Layout is four bytes followed by one int.
            Sdk.DataInputStream rbuf = new Sdk.DataInputStream(pMsg, 0);
            {
                msg.cMsgType = rbuf.ReadByte();
                msg.cGameType = rbuf.ReadByte();
                msg.cPos = rbuf.ReadByte();
                msg.cStatus = rbuf.ReadByte();
                msg.awardMoney = rbuf.ReadInt();
            }
            // Notices about this player's own seat are ignored; only other seats get status and
            // winnings shown.
            if (msg.cPos != mynode.m_iTableNumExtra)
            {
                if (msg.cStatus == 1)//显示状态
                {
                    Happy_BuYu.Game.BY_UIMediator.Instance.m_planeInfoPanel.SetLotteryStatus(msg.cPos, true, msg.cGameType);
                }
                else //隐藏状态
                {
                    Happy_BuYu.Game.BY_UIMediator.Instance.m_planeInfoPanel.SetLotteryStatus(msg.cPos, false, msg.cGameType);

                    // cPos is used directly as the seat index, so it must be within the table's
                    // player array.
                    Happy_BuYu.Game.BY_GamePlayerNode myPlayer = PokerCommon.Util.GDUtil.tableItem.m_ArrSPlayers[msg.cPos] as Happy_BuYu.Game.BY_GamePlayerNode;
                    if (myPlayer == null) return;

                    Happy_BuYu.Game.BY_UIMediator.Instance.m_playMainPanel.AddMoney(msg.awardMoney, myPlayer.m_iDisplayPos);
                }
            }
        }
    }

    public enum Sender_STATE
    {
        STATE_INIT,
        STATE_WAIT_START,
        STATE_IN_GAME,
        STATE_GAME_OVER,
    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
    public class MourreGameMsg
    {

        public byte cMsgType;
        public byte act;
        public byte startResult;
        public byte clientGameChoose;
        public int leftSecond;
        public int baseMoney;
        public int poolMoney;
        public int leftTimes;
        public int addPoolMoney;
        public int awardMoney;
        public byte serverGameChoose;
        public byte gameResult;

    }

    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
    public class SmallGameNotice
    {

        public byte cMsgType;
        public byte cGameType;
        public byte cPos;
        public byte cStatus;
        public int awardMoney;

    }
}
}
