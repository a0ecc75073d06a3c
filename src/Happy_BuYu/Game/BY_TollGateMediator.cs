/*
 * Drives the fish, level, fish-shot, support and background containers from server notices. It
 * registers them with the shared BY_GameContain on the main camera and publishes its
 * BY_FishTollGate as the static instance. On room join it loads the level state and the fish
 * already on screen, then starts the game. Later create, dead and attack notices are forwarded
 * using data the message layer stored on the table item. It skips the local level frame ahead when
 * the server is more than 20 frames in front. It also schedules fish-density changes, which
 * UpdateFiftyMs applies after a countdown.
 */
using PokerCommon.MsgIntercept.Interface;

using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

using System;
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
    public class BY_TollGateMediator : IGameLogicMediator
    {
        private const string TAG = "BY_TollGateMediator ";

        private BY_FishContain m_fishContain = new BY_FishContain();
        private BY_FishTollGate m_fishTollGate = new BY_FishTollGate();
        private BY_FishShotContain m_fishShotContain = new BY_FishShotContain();
        private BY_SupportContain m_supportContain = new BY_SupportContain();
        private BY_BackGroundContain m_bgContain = new BY_BackGroundContain();
        private BY_GameContain m_gameContain = null;

        /// <summary>
        /// Cached on first use by UpdateFiftyMs; the message handlers read their own local copy
        /// instead.
        /// </summary>
        private BY_GameTableItem tableItem;

        public BY_TollGateMediator()
        {
            // Same create-or-reuse as the gun mediator, so the construction order of the two
            // mediators does not matter.
            if (Camera.main.gameObject.GetComponent<BY_GameContain>() == null)
            {
                m_gameContain = Camera.main.gameObject.AddComponent<BY_GameContain>();
                BY_GameContain.SetInstance(m_gameContain);
            }

            m_gameContain = Camera.main.gameObject.GetComponent<BY_GameContain>();
            m_gameContain.InitFishSystem(m_fishContain, m_fishTollGate, m_fishShotContain, m_supportContain, m_bgContain);
            // Makes this mediator's level object the one other code reaches through
            // BY_FishTollGate.m_instance.
            BY_FishTollGate.m_instance = m_fishTollGate;
        }

        #region 处理网络消息
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam pGP = GDUtil.globalParams as BY_GameGlobalParam;

            switch (iMsgType)
            {
                case MsgTypeDef.UDP_GETJOINROOM:     //登录子端口回应
                    if (CPrint.isPrint)
                        Debug.LogWarning("BY_TollGateMediator 收到 0x02 登录子端口回应");
                    // Level state comes first; then every fish already on screen at join time is
                    // queued, and only after that do the game and the first background start.
                    m_fishTollGate.SetNowTollGateInfo(tableItem.m_iTollGateId, tableItem.m_iRandSwatchId, tableItem.m_iLineupId, tableItem.m_iServerFrameIndex, tableItem.m_iEnterMainIDs, tableItem.m_iEnterSubIDs);
                    if (CPrint.isPrint)
                        Debug.LogWarning("BY_TollGateMediator 收到 0x02 登录子端口回应,当进入的时屏幕上鱼的数量=" + tableItem.m_lisEnterFishCreateInfo.Count);

                    for (int n = 0; n < tableItem.m_lisEnterFishCreateInfo.Count; n++)
                    {
                        m_fishTollGate.AddSpeFishCreateInfo(tableItem.m_lisEnterFishCreateInfo[n]);
                    }
                    m_gameContain.GameStart();
                    m_bgContain.FirstBG();
                    break;

                case MsgTypeDef.UDP_FISHCREATE:     //鱼创建通知
                    // The new fish comes from the table item's last creation record; pMsg is not
                    // decoded.
                    LogicSpeFishCreateInfo pTempFishCreateInfo = tableItem.m_lastSpeFishCreate;

                    m_fishTollGate.AddSpeFishCreateInfo(pTempFishCreateInfo);
                    break;

                case MsgTypeDef.UDP_TOLLGATENOTICE:     //关卡通知
                    if (CPrint.isPrint)
                        Debug.Log("BY_TollGateMediator 收到 0x08 关卡通知");
                    UdpTollGateNoticeDef tollNotice = XConvert.ToObject<UdpTollGateNoticeDef>(pMsg);
                    byte endFlag = (byte)(tollNotice.cShowEffect & 0x0003);     //结束标志
                    // General fish state is cleared on every level notice, whatever the flag.
                    m_gameContain.ClearFishGeneral();
                    // Flag 0 starts the level change and background change. Flag 1 reloads level
                    // info and ends the level. Other values do nothing more.
                    if (endFlag == 0)       //过关
                    {
                        m_fishContain.TollGate();
                        m_bgContain.ReadyChangeTollGate();

                    }
                    else if (endFlag == 1)      //检查关卡
                    {
                        m_fishTollGate.SetNowTollGateInfo(tableItem.m_iTollGateId, tableItem.m_iRandSwatchId, tableItem.m_iLineupId, tableItem.m_iServerFrameIndex, tableItem.m_iEnterMainIDs, tableItem.m_iEnterSubIDs);
                        m_fishContain.TollGateEnd();
                    }
                    break;

                case MsgTypeDef.UDP_FISHDEAD:        //鱼死亡通知
                    List<LogicFishDeadInfo> fish = tableItem.m_lisLastDeadFishInfo;
                    for (int n = 0; n < fish.Count; n++)
                    {
                        // Each dead fish is removed with 0 as the last argument, as in the
                        // prop-kill case below.
                        m_fishContain.FishDead(fish[n].iMainID, fish[n].iSubID, fish[n].iFishType, fish[n].iExtraGoldNum, fish[n].bDoubleMatchScore, 0);
                    }
                    break;
                case MsgTypeDef.UDP_PROPFISHDEAD:        //鱼死亡通知
                    List<LogicFishDeadInfo> propfish = tableItem.m_lisLastDeadFishInfo;
                    for (int n = 0; n < propfish.Count; n++)
                    {
                        m_fishContain.FishDead(propfish[n].iMainID, propfish[n].iSubID, propfish[n].iFishType, propfish[n].iExtraGoldNum, propfish[n].bDoubleMatchScore, 0);
                    }
                    break;
                case MsgTypeDef.UDP_SHOTNETBROADCAST:   //炸弹炸鱼整数通知（手机奖金期）
                    // Decoding happens only when the table item holds numb-fish entries. The reads
                    // must follow the wire order: six bytes, three ints, a short and an int.
                    if (tableItem.m_listNumbFishInfo.Count > 0)
                    {
                        UdpShotNetResSmall shotNetSmall = new UdpShotNetResSmall();
                        Sdk.DataInputStream ms = new Sdk.DataInputStream(pMsg, 0);
                        shotNetSmall.cMsgType = ms.ReadByte();
                        shotNetSmall.cShotID = ms.ReadByte();
                        shotNetSmall.usBetIndex = ms.ReadByte();
                        shotNetSmall.cFishNum = ms.ReadByte();
                        shotNetSmall.extraData = ms.ReadByte();
                        shotNetSmall.cPhoneAwardFishNumAdd = ms.ReadByte();
                        shotNetSmall.iGoldNum = (uint)ms.ReadInt();
                        shotNetSmall.uiPhoneAwardPoolAdd = (uint)ms.ReadInt();
                        shotNetSmall.uiNumbFishMainID = (uint)ms.ReadInt();
                        shotNetSmall.usCurMatchShotNum = (ushort)ms.ReadShort();
                        shotNetSmall.usCurMatchPoint = (uint)ms.ReadInt();

                        List<LogicFishDeadInfo> deadIn = tableItem.m_lisLastDeadFishInfo;
                        for (int n = 0; n < deadIn.Count; n++)
                        {
                            // Same removal as a normal death, but 25 is passed as the last
                            // argument.
                            m_fishContain.FishDead(deadIn[n].iMainID, deadIn[n].iSubID, deadIn[n].iFishType, deadIn[n].iExtraGoldNum, deadIn[n].bDoubleMatchScore, 25);
                        }

                        if(deadIn.Count>=0)
                        BY_ShotContain.m_instance.OnElectric((int)shotNetSmall.uiNumbFishMainID);
                    }

                    break;
                case MsgTypeDef.UDP_FISHATTACK:     //鱼攻击通知
                    // Attacks are ignored while all fish are leaving the screen.
                    if (tableItem.m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE)
                        break;
                    m_fishContain.FishAttack(tableItem.m_lastFishShotInfo);
                    break;
                case MsgTypeDef.UDP_FISHTRACE_NTF:      //鱼位置通知
                    // For example, server frame 130 and local frame 100 give a gap of 30, which
                    // skips 30 frames. A gap of 20 or less, including a negative one, does
                    // nothing.
                    int frameGap = tableItem.m_iServerFrameIndex - m_fishTollGate.GetNowTollGateFrameIndex();
                    if (frameGap > 20)
                    {
                        m_gameContain.SkipFrame(frameGap);
                    }
                    break;
                case MsgTypeDef.UDP_DENSITYCOEFFICIENTNOTICE://	0x69	//适应鱼密度系数通知
                    PlayerNumInfluenceCoefficient playerNuminfluence = XConvert.ToObject<PlayerNumInfluenceCoefficient>(pMsg);

            if(CPrint.isPrint)
                Debug.Log("=============playerNuminfluence.cCoefficient:" + playerNuminfluence.cCoefficient);

                    // A start frame of 0 applies the coefficient at once.
                    if (playerNuminfluence.usStartFrameIndex == 0)
                    {
                        tableItem.m_iDelayInfluenceTime = 0;
                        tableItem.m_iCurInfluenceCoefficient = playerNuminfluence.cCoefficient;
                    }
                    else
                    {
                        // For example, start frame 150 at local frame 140 gives a 10-tick delay,
                        // and the value is stored as the next coefficient. Start frame 130 gives
                        // -10, which is clamped to 0 and applied at once.
                        tableItem.m_iDelayInfluenceTime = playerNuminfluence.usStartFrameIndex - m_fishTollGate.GetNowTollGateFrameIndex();  //计算出延时几个鱼帧 后生效
                        if (tableItem.m_iDelayInfluenceTime < 0)
                        {
                            tableItem.m_iDelayInfluenceTime = 0;
                            tableItem.m_iCurInfluenceCoefficient = playerNuminfluence.cCoefficient;
                        }
                        else
                            tableItem.m_iNextInfluenceCoefficient = playerNuminfluence.cCoefficient;
                    }
                    break;
                case MsgTypeDef.UDP_USESUPPORTPROPREQ_REQ:      //使用座位选择请求
                    SelectSeatReq reqSeat = XConvert.ToObject<SelectSeatReq>(pMsg);
                    // Only the local player's seat change moves the fish and the camera
                    // background.
                    if (reqSeat.cPos == myPlay.m_iTableNumExtra)
                    {
                        m_fishContain.AdjustPosition();
                        m_bgContain.AdjustCameraBg();
                    }
                    break;
            }
        }
        #endregion

        #region 处理子系统消息
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam pGP = GDUtil.globalParams as BY_GameGlobalParam;

            switch (strMsgType)
            {
                case "addFishSpeStatus":
                    // Expects an object array of three boxed ints: two IDs and a status that is
                    // cast to FishSpeStatus.
                    object[] statusVal = (object[])msgContent;
                    m_fishContain.AddSpeStatus((int)statusVal[0], (int)statusVal[1], (BY_GameGlobalParam.FishSpeStatus)(int)statusVal[2]);
                    break;
                case "removeFishSpeStatus":
                    object[] removeVal = (object[])msgContent;
                    m_fishContain.RemoveSpeStatus((int)removeVal[0], (int)removeVal[1], (BY_GameGlobalParam.FishSpeStatus)(int)removeVal[2]);
                    break;
                case "addGaintFish":
                    m_bgContain.FishBossAppear();
                    break;
                case "removeGaintFish":
                    m_bgContain.FishBossDisAppear();
                    break;
                case "EjectUrchin":
                    object[] ejectDataList = (object[])msgContent;
                    int id = (int)ejectDataList[0];
                    int type = (int)ejectDataList[1];
                    int tolleGateFrame = (int)ejectDataList[2];
                    int creatorShotID = (int)ejectDataList[3];

                    // Type 11 fish are cast to BY_Urchins. The first one whose shot ID is -1 takes
                    // the ejection and the search stops; if none matches, nothing happens.
                    for(int i = 0; i < m_fishContain.m_lisFishs.Count; i++)
                    {
                        if (m_fishContain.m_lisFishs[i].m_iFishType == 11)
                        {
                            BY_Urchins urchin = m_fishContain.m_lisFishs[i] as BY_Urchins;
                            if(urchin.m_iShotID == -1)
                            {
                                urchin.HandleEjection(id, type, tolleGateFrame, creatorShotID);
                                break;
                            }
                        }
                    }
                            
                    break;

                case "UrchinTrack":
                    object[] trackDataList = (object[])msgContent;
                    int urchinId = (int)trackDataList[0];
                    int fishMainId = (int)trackDataList[1];
                    // Stops at the first urchin whose shot ID matches and returns, so the log line
                    // is reached only when none matches.
                    foreach(BY_FishBase fish in m_fishContain.m_lisFishs)
                    {
                        if (fish.m_iFishType == 11)
                        {
                            BY_Urchins urchin = fish as BY_Urchins;
                            if(urchin.m_iShotID == urchinId)
                            {
                                urchin.HanleTrackTarget(fishMainId);
                                return;
                            }
                        }
                    }
                    if (CPrint.isPrint)
                        Debug.Log("Can not find urchin to Track!!");
                    break;
            }
        }
        #endregion

        #region 处理每50ms的刷新
        /// <summary>
        /// Counts down the density delay once per tick. For example, delay 3 becomes 2, 1, then 0,
        /// and on that third tick the next coefficient becomes current. A delay of 0 or less
        /// returns at once.
        /// </summary>
        public void UpdateFiftyMs()
        {
            if (tableItem == null)
                tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (tableItem.m_iDelayInfluenceTime <= 0)
                return;
            tableItem.m_iDelayInfluenceTime--;
            if (tableItem.m_iDelayInfluenceTime == 0)
            {
                tableItem.m_iCurInfluenceCoefficient = tableItem.m_iNextInfluenceCoefficient;
            }
        }
        #endregion

        /// <summary>
        /// Shows the first background again, as on room join, without the rest of the join setup.
        /// </summary>
        public void FastMatchInit()
        {
            m_bgContain.FirstBG();
        }
    }
}
