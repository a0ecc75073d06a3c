/*
 * Runs the tutorial's fish side as a lazily created singleton. InitFishSystem builds the fish,
 * toll-gate, fish-shot, support and background containers and hands them to the Teach_GameContain
 * on the main camera. GameStart seeds the toll gate and the fish on screen at entry. HandleNetMsg
 * turns table updates into fish creation, stage changes, deaths, attacks and frame catch-up, and
 * UpdateFiftyMs counts down the pending influence coefficient switch. The handlers read data
 * already stored on the BY_GameTableItem, except the toll-gate notice, which is deserialized from
 * the message bytes.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using PokerCommon.Util;
using PokerCommon.MsgIntercept.Interface;
using PokerUtil;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_TollGateMediator : IGameLogicMediator
    {
        private const string TAG = "Teach_TollGateMediator ";
        public static Teach_TollGateMediator m_Instance;
        private Teach_FishContain m_fishContain;
        private Teach_FishTollGate m_fishTollGate;
        private Teach_FishShotContain m_fishShotContain;
        private Teach_SupportContain m_supportContain;
        private Teach_BackGroundContain m_bgContain;
        private Teach_GameContain m_gameContain;
        private Happy_BuYu.Game.BY_GameTableItem tableItem;
        public static Teach_TollGateMediator Instance { get { return m_Instance; } }

        public static Teach_TollGateMediator CreateInstance()
        {
            if (m_Instance == null)
                m_Instance = new Teach_TollGateMediator();
            return m_Instance;
        }

        public static void ReleaseInstance()
        {
            if (m_Instance != null)
            {
                m_Instance = null;
            }
        }

        public void InitFishSystem()
        {
            m_fishContain = new Teach_FishContain();
            m_fishTollGate = new Teach_FishTollGate();     
            m_fishShotContain = new Teach_FishShotContain();
            m_supportContain = new Teach_SupportContain(); 
            m_bgContain = new Teach_BackGroundContain();
            if (Camera.main.gameObject.GetComponent<Teach_GameContain>() == null)
            {
                m_gameContain = Camera.main.gameObject.AddComponent<Teach_GameContain>();
                Teach_GameContain.SetInstance(m_gameContain);
            }
            m_gameContain = Camera.main.gameObject.GetComponent<Teach_GameContain>();
            m_gameContain.InitFishSystem(m_fishContain, m_fishTollGate, m_fishShotContain, m_supportContain, m_bgContain);
            // The toll gate is published through the static Teach_FishTollGate.m_instance as well
            // as handed to the game container.
            Teach_FishTollGate.m_instance = m_fishTollGate;
        }

		
        /// <summary>
        /// Uses the tableItem field, which only UpdateFiftyMs assigns, so at least one
        /// UpdateFiftyMs call must come first. The toll gate is set before the entry fish are
        /// added. The game container and first background start only after all of them are queued.
        /// </summary>
        public void GameStart()
        {
            //收到通知游戏开始时执行
            m_fishTollGate.SetNowTollGateInfo(tableItem.m_iTollGateId, tableItem.m_iRandSwatchId, tableItem.m_iLineupId, tableItem.m_iServerFrameIndex,
                                tableItem.m_iEnterMainIDs, tableItem.m_iEnterSubIDs);
            CPrint.printWarning("Teach_TollGateMediator UDP_LOGIN_RES_MSG 0x02 当进入的时屏幕上鱼的数量="+tableItem.m_lisEnterFishCreateInfo.Count);
            for (int i = 0; i < tableItem.m_lisEnterFishCreateInfo.Count; ++i)
            {
                m_fishTollGate.AddSpeFishCreateInfo(tableItem.m_lisEnterFishCreateInfo[i]);
            }
            m_gameContain.GameStart();
            m_bgContain.FirstBG();
        }

        public void HitFish()
        {
           
        }

        #region 消息处理
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // This local tableItem is read fresh from GDUtil on every call and hides the field of
            // the same name.
            BY_GameTableItem tableItem = (GDUtil.tableItem as BY_GameTableItem);
            BY_GamePlayerNode myPlayerNode = (GDUtil.myPlay as BY_GamePlayerNode);
            BY_GameGlobalParam gameGlobalParam = (GDUtil.globalParams as BY_GameGlobalParam);

            switch (iMsgType)
            {
                case (int)UdpMessageDefine.UDP_SPE_FISH_CREATE_NOTICE://(0x15) 特殊鱼/鱼群生成通知(boss等单鱼以及变种鱼群)

                    CPrint.printWarning("Teach_TollGateMediator UDP_SPE_FISH_CREATE_NOTICE 0x15 特殊鱼/鱼群生成通知(boss等单鱼以及变种鱼群)");

                    // Forwards the creation info the table already holds as its last special fish
                    // create.
                    Happy_BuYu.Game.LogicSpeFishCreateInfo speEnterInfo = tableItem.m_lastSpeFishCreate;
                    m_fishTollGate.AddSpeFishCreateInfo(speEnterInfo); 
                    break;
                case (int)UdpMessageDefine.UDP_TOLL_GATE_NOTICE_MSG://(0x08) 闯关或者转龙通知
                    
                    CPrint.printWarning("UDP_TOLL_GATE_NOTICE_MSG 0x08");

                    UdpTollGateNoticeDef tollGateTempInfo = XConvert.ToObject<UdpTollGateNoticeDef>(pMsg); 
                    // Only the low two bits select the effect, so a value of 5 acts as 1. Value 0
                    // starts a stage change with its background transition, and 1 resets the toll
                    // gate from the table and ends the change. Values 2 and 3 do nothing beyond
                    // clearing the fish.
                    byte cShowEffect = (byte)(tollGateTempInfo.cShowEffect & 3);
                    m_gameContain.ClearFishGeneral();
                    if (cShowEffect == 0)
                    {
                        m_fishContain.TollGate();
                        m_bgContain.ReadyChangeTollGate();
                    }
                    else if (cShowEffect == 1)
                    {
                        m_fishTollGate.SetNowTollGateInfo(tableItem.m_iTollGateId, tableItem.m_iRandSwatchId, tableItem.m_iLineupId, tableItem.m_iServerFrameIndex,
                                tableItem.m_iEnterMainIDs, tableItem.m_iEnterSubIDs);
                        m_fishContain.TollGateEnd();
                    }
                    break;
                case (int)UdpMessageDefine.UDP_FISH_DEAD_MSG://(0x06) 鱼死亡信息广播
                    List<LogicFishDeadInfo> deadList = tableItem.m_lisLastDeadFishInfo;
                    // Each death is forwarded in list order with its ids, type, extra gold and
                    // double-score flag.
                    for (int i = 0; i < deadList.Count; ++i)
                    {
                        m_fishContain.FishDead(deadList[i].iMainID,deadList[i].iSubID, deadList[i].iFishType, deadList[i].iExtraGoldNum, deadList[i].bDoubleMatchScore);
                    }
                    break;
                case (int)UdpMessageDefine.UDP_SHOT_REQ_MSG://玩家发射炮弹消息  
                    // No attack is passed on while all fish are leaving the screen. The return
                    // here has the same effect as a break.
                    if (tableItem.m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE)
                        return;
                    m_fishContain.FishAttack(tableItem.m_lastFishShotInfo);
                    break;
                case (int)UdpMessageDefine.UDP_SVR_FRAME_INDEX_NOTICE_MSG://(0x03) 收到后台同步帧
                    // Catches up only when the server is more than 20 frames ahead. Server 150
                    // against local 120 skips 30, while a gap of 15 or a negative gap does
                    // nothing.
                    int iFrameIndexDiff = tableItem.m_iServerFrameIndex - m_fishTollGate.GetNowTollGateFrameIndex();
                    if (iFrameIndexDiff > 20)
                    {
                        m_gameContain.SkipFrame(iFrameIndexDiff);
                    }
                    break;
            }	
        }

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {

        }
        #endregion


        #region 帧更新
        public void UpdateFiftyMs()
        {
            long iCur = DateTime.UtcNow.Ticks / 10000;
            // Caches the table on first use, and GameStart depends on this assignment.
            if (tableItem == null)
                tableItem = GDUtil.tableItem as BY_GameTableItem;
            // m_iDelayInfluenceTime counts calls: a value of 3 switches the current coefficient to
            // the next one on the third call. A value of 0 or less means nothing is pending.
            if (tableItem.m_iDelayInfluenceTime <= 0)
                return;
            tableItem.m_iDelayInfluenceTime--;
            if (tableItem.m_iDelayInfluenceTime == 0)
                tableItem.m_iCurInfluenceCoefficient = tableItem.m_iNextInfluenceCoefficient;
        }
        #endregion
    }
}
