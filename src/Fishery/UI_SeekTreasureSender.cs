/*
 * Static client side of the mini-game's message exchange: it sends type-130 requests and decodes
 * replies in HandleInfoRes. status moves to WAIT_GAME_START on act 1 and to IN_THE_GAME on a
 * successful act 3, which opens the panel. It moves to GAME_OVER on act 7 or a bomb result. Choice
 * and give-up messages go out only in IN_THE_GAME. Act 7's award is credited by AddAward, either
 * at once when the player has already given up or later from the panel's DestroyUI.
 */
using PokerCommon.Util;
using System;
using System.Runtime.InteropServices;
using Sdk;
using Happy_BuYu.Game;
using UnityEngine;
using Happy_BuYu;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Music;
using DG.Tweening;

/* 寻宝小游戏 */
namespace Fishery
{
    public class UI_SeekTreasureSender
    {
        const string TAG = "UI_SeekTreasureSender";
        //游戏状态
        public static int ORIGINAL_STATE = 0;         //原始状态
        public static int WAIT_GAME_START_STATE = 1;  //等待开始游戏
        public static int IN_THE_GAME_STATE = 2;      //游戏中状态
        public static int GAME_OVER_STATE = 3;  //游戏结束

        /// <summary>
        /// Shared with the panel, which reads it to refuse clicks and sets it to GAME_OVER on a
        /// bomb.
        /// </summary>
        public static int status = ORIGINAL_STATE;


        /// <summary>
        /// Award from the act 7 message. AddAward sets it back to 0 after crediting it.
        /// </summary>
        public static int TotalMoney;

        public static int leftSecond = 0;

        /// <summary>
        /// Set when a give-up is sent or confirmed, and cleared on act 1. It decides whether the
        /// award is credited here on act 7 or from the panel's DestroyUI.
        /// </summary>
        public static bool isGiveUp = false;

        #region 发送相关
        public static void SendApplyforStartGame()
        {
            // The start request is sent whatever status is.
            SeekTreasureGameMsg treasureGameMsg = new SeekTreasureGameMsg();
            treasureGameMsg.cMsgType = 130;
            treasureGameMsg.act = 2;
            DispatcherUtil.SendMsg(130, treasureGameMsg, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
        }
        //游戏中发送
        public static void SendSeekTreasure(byte clientGameChoose)
        {
            if (status == IN_THE_GAME_STATE)
            {
                SeekTreasureGameMsg treasureGameMsg = new SeekTreasureGameMsg();
                treasureGameMsg.cMsgType = 130;
                treasureGameMsg.act = 4;
                treasureGameMsg.clientGameChoose = clientGameChoose;
                DispatcherUtil.SendMsg(130, treasureGameMsg, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
        }
        //放弃游戏
        public static void SendGiveUpGame()
        {
            if (status == IN_THE_GAME_STATE)
            {
                // Set before the send, so the panel's DestroyUI skips crediting even before act 6
                // confirms.
                isGiveUp = true;
                SeekTreasureGameMsg treasureGameMsg = new SeekTreasureGameMsg();
                treasureGameMsg.cMsgType = 130;
                treasureGameMsg.act = 6;
                DispatcherUtil.SendMsg(130, treasureGameMsg, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
            }
        }
        #endregion

        #region 与服务器交互
        /// <summary>
        /// 收到服务器信息
        /// </summary>
        /// <param name="pMsg"></param>
        static SeekTreasureGameMsg ReadServerData(byte[] pMsg)
        {
            SeekTreasureGameMsg treasureGameMsg = new SeekTreasureGameMsg();
            DataInputStream dis = new DataInputStream(pMsg);
            treasureGameMsg.cMsgType = dis.ReadByte();
            treasureGameMsg.act = dis.ReadByte();
            treasureGameMsg.startResult = dis.ReadByte();
            treasureGameMsg.clientGameChoose = dis.ReadByte();
            treasureGameMsg.leftSecond = dis.ReadInt();
            treasureGameMsg.baseMoney = dis.ReadInt();
            treasureGameMsg.poolMoney = dis.ReadInt();
            treasureGameMsg.leftTimes = dis.ReadInt();
            treasureGameMsg.addPoolMoney = dis.ReadInt();
            treasureGameMsg.chooseResultRate = dis.ReadInt();
            treasureGameMsg.awardMoney = dis.ReadInt();
            treasureGameMsg.chooseResultType = dis.ReadByte();
            return treasureGameMsg;
        }
        #endregion

        #region 结算加钱动画
        /// <summary>
        /// Adds the award to the player's gold and to the lottery counter, and queues it when it is
        /// positive. It then spawns a coin prop at the player's extra table position to show the
        /// gain. Amounts above 30000 use m_iExtraData 0 and others use 3. Both cases use a
        /// fountain.
        /// </summary>
        public static void AddAward()
        {
            var myPlay =PokerCommon.Util.GDUtil.myPlay as  BY_GamePlayerNode;
            PropGeneralInfo propGene = null;
            //加金币
            myPlay.AddGold(TotalMoney);
            //添加 抽奖 加奖励
            myPlay.m_iAddMoneyLottery += TotalMoney;
            // DateTime ticks are 100 ns, so dividing by 10000 gives milliseconds.
            myPlay.m_activeTime = System.DateTime.UtcNow.Ticks / 10000;
            if (TotalMoney > 0)
            {
                myPlay.m_queExtraAddMoney.Enqueue(TotalMoney);
            }

            propGene = BY_GameContain.Instance().GetIdlePropGeneral();
            propGene.iPos = myPlay.m_iTableNumExtra;
            propGene.position = Vector3.zero;
            propGene.iPropId = 0;
            propGene.iPropNum = TotalMoney;
            propGene.iBetValue = 1;
            propGene.iShotId = 600;
            propGene.m_bDisplayGoldNum = true;
            if (TotalMoney > 30000)
            {
                propGene.m_bFountain = true;
                propGene.m_iExtraData = 0;
            }
            else
            {
                propGene.m_bFountain = true;
                propGene.m_iExtraData = 3;
            }
            propGene.iFishType = -1;     // 表示不隐藏鱼
            BY_GameContain.Instance().AddPropGeneralInfo(propGene);
            TotalMoney = 0;
        }
        #endregion

        #region 服务器数据
        /// <summary>
        /// 本地时间为挖宝时间，开启成功时间变短
        /// </summary>
        /// <param name="pMsg"></param>
        /// <param name="type"></param>
        public static void HandleInfoRes(byte[] pMsg, int type)
        {
            // Only type-130 messages belong to this game, and all others are ignored.
            if (pMsg == null || type != 130)
            {
                return;
            }
            SeekTreasureGameMsg _msg = ReadServerData(pMsg);
            if (_msg.act == 1)   //扣钱成功
            {
                isGiveUp = false;
                leftSecond = _msg.leftSecond;
                // The server has taken the stake: the room's gold loses it, as on a match sign-up.
                var myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                myPlay.ReduceGold(_msg.baseMoney);
                BY_UIMediator.Instance.m_playMainPanel.ReductionMoney(_msg.baseMoney, myPlay.m_iDisplayPos);
                status = WAIT_GAME_START_STATE;
                UI_GameTypeChoose.CloneGameTypeAdd(2, _msg.leftSecond);     // 2: the seek-treasure entry
            }
            else if (_msg.act == 3)  //加入游戏
            {
                // A join reply is acted on only while a start is pending. In any other state it is
                // dropped.
                if (status == WAIT_GAME_START_STATE)
                {
                    if (_msg.startResult == 0)       //成功
                    {
                        status = IN_THE_GAME_STATE;
                        // The message becomes the panel's ShowUI argument.
                        UIManager.OpenUI(UI_Id.UIId_Fishery_Treasure, _msg);
                    }
                    else
                    {
                        Debug.LogError("treasureGameMsg.startResult=" + _msg.startResult);
                    }
                }
            }
            else if (_msg.act == 5)  //收到服务器返回开宝箱的结果
            {
                // Results that arrive after the panel is destroyed are dropped.
                if (UI_SeekTreasure.self != null)
                {
                    UI_SeekTreasure.self.ReturnServerResult(_msg);
                }
            }
            else if (_msg.act == 6)  //放弃游戏发送成功
            {
                isGiveUp = true;
            }
            else if (_msg.act == 7)  //收到游戏结束
            {
                status = GAME_OVER_STATE;
                TotalMoney = _msg.awardMoney;
                // The panel has already destroyed itself without crediting, so the award is
                // credited here.
                if (isGiveUp)
                {
                    AddAward();
                }
            }
        }
        #endregion

        [StructLayout(LayoutKind.Sequential)]
        public class SeekTreasureGameMsg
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
            public int chooseResultRate;
            public int awardMoney;
            public byte chooseResultType;
        }
    }
}
