/*
 * Turns game-table events into calls on the fish-room UI panels held in the public m_ fields.
 * HandleInsideMsg dispatches client-side messages by a string type with a loosely typed payload,
 * while HandleNetMsg dispatches socket messages by a numeric type and splits them on the
 * dispatcher key: messages on any key other than m_strFishChildKey go to payment, lobby, heartbeat
 * and equipment handlers, and fish-key messages pass through two switches in a row. Both handlers
 * read the table, the local player and the global parameters from GDUtil on every call. They
 * decide whether an event belongs to the local player by comparing a seat index with
 * m_iTableNumExtra, and they update other seats through their m_iDisplayPos. A SOCKET_GAME_RES
 * reply sets bLogin, after which each UpdateFiftyMs call retries Init until the player has a gun;
 * Init then registers click handlers, initializes panels and sends one SELECT_SEAT request.
 */
using System;
using UnityEngine;
using PokerCommon.Net.Interface;
using PokerCommon.Model.Msg;
using Sdk;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Util;
using Happy_BuYu.Login;
using Happy_BuYu.GlobalVO;
using System.Net.Sockets;
using PokerUtil;
using Happy_BuYu.Lobby;
using PokerCommon.Net;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Implements IGameLogicMediator with a single shared instance. The panel references below are
    /// public and are filled in from outside; both handlers call them directly, so every panel must
    /// be assigned before the first message arrives.
    /// </summary>
    public class BY_UIMediator : IGameLogicMediator
    {
        private const string TAG = "BY_UIMediator ";

		#region 消息类型注释
        /// <summary>
        /// These constants are string keys compared with strMsgType in HandleInsideMsg, next to
        /// plain string literals used as other case labels. The compiler rejects two case labels
        /// with equal text, so a new key must not repeat any existing constant or literal.
        /// </summary>
        public const string SCREEN_BOMB = "screenBomb";
        public const string TIPS_SHOW = "tipsShow";					            //游戏内提示消息
        public const string SUB_TIPS_SHOW = "subTipsShow";			            //游戏内提示消息，传位置和字符串
        public const string GUN_STATUS_TIPS_SHOW = "gunStatusTipsShow";		    //游戏内提示消息-锁定浓度变化

		#endregion

        /// <summary>
        /// Its case shows PoCan on the plane info panel, stops auto fire and hides the operation
        /// tip.
        /// </summary>
        public const string NOT_MONEY = "notMoney";						//炮弹不够了，出现破产相关逻辑

		/// <summary>
		/// Its case picks one of three outcomes from the plane info panel's state: relief, the
		/// charge dialog, or showing PoCan.
		/// </summary>
		public const string TRY_GET_MONEY = "tryGetMoney";              //点击出现充值的接口
		public const string VIP_LEV_UP = "vipLevUp";				    //vip等级提升
		public const string BAO_JI = "baoJi";                           //暴击
		public const string GO_TO_MATCH = "gotoMatch";					//进入大奖赛
        /// <summary>
        /// Its case only calls ChangeMatchRoomTip on the tips panel.
        /// </summary>
        public const string SHOW_CHANG_ROOM_TIP = "showChangeRoomTip";	//换房更改信息通知

        public const string FAST_MATCH_BET_UP = "fastMatchBetUp"; //快速赛炮弹升级提示

        #region 后端属性和方法
        /// <summary>
        /// The panels are addressed in two ways. By-seat calls take the display position, which
        /// comes from m_iDisplayPos or directly from a payload field, while a few calls such as
        /// AddPlayer, RemovePlay and ShowSkillLab take the table seat index itself.
        /// </summary>
        public BY_OperationPanel m_operationPanel;
        public BY_PlaneInfoPanel m_planeInfoPanel;
        public BY_PlayMainPanel m_playMainPanel;
        public BY_DropPanel m_dropPanel;
        public BY_TipsPanel m_tipsPanel;
        public BY_BullPanel m_bullPanel;
        public BY_SpeakPanel m_speakPanel;
        public BY_LockBetPanel m_lockBetPanel;
        public BY_AwardPoolPanel m_awardPoolPanel;
        public BY_InfullTipsPanel m_infullTipsPanel;

		bool m_bIsFirstShot = true;

        /// <summary>
        /// Backing field for Instance. It stays null until CreateInstance runs and becomes null
        /// again after ReleaseInstance.
        /// </summary>
        private static BY_UIMediator g_sUIMediator = null;
        /// <summary>
        /// Returns the current shared object without creating one, so it yields null before
        /// CreateInstance and after ReleaseInstance.
        /// </summary>
        public static BY_UIMediator Instance
        {
            get { return g_sUIMediator; }
        }

        /// <summary>
        /// Creates the instance lazily. Repeated calls return the same object, so panel fields set
        /// on it and its bLogin and bInit flags persist until ReleaseInstance.
        /// </summary>
        public static BY_UIMediator CreateInstance()
        {
            if (g_sUIMediator == null)
            {
                g_sUIMediator = new BY_UIMediator();
            }

            return g_sUIMediator;
        }

        /// <summary>
        /// Only drops the static reference and does not touch the panels. The next CreateInstance
        /// builds a new object whose panel fields are null and whose flags are false, so panels
        /// must be assigned again and Init will run again.
        /// </summary>
        public static void ReleaseInstance()
        {
            if (g_sUIMediator != null)
            {
                g_sUIMediator = null;
            }
        }
        #endregion
		    
	    #region 处理核心内部的消息
        /// <summary>
        /// Each message type expects its own payload shape. A direct cast such as (int) or (int[])
        /// throws InvalidCastException when the boxed value has another type, and an `as object[]`
        /// that fails yields null, which makes the following index throw. Types with no matching
        /// case fall through with no effect.
        /// </summary>
        public void HandleInsideMsg(string strMsgType, System.Object msgContent)
        {
            // These are read fresh on each call, so they reflect whatever GDUtil holds at the
            // moment of dispatch. An `as` cast to a type they are not yields null.
            BY_GameTableItem objPublicGlobal = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode objPublicinstance = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam objPublicInstallation = GDUtil.globalParams as BY_GameGlobalParam;
            switch (strMsgType)
            {
                // The payload is a boxed table seat index. Setup for the local player runs first,
                // followed by the per-seat display that every joining seat gets, the local seat
                // included.
                case "addAircraft":
                    {
                        int iTablePos = (int)msgContent;

                        BY_GamePlayerNode objSPlayer = objPublicGlobal.m_ArrSPlayers[iTablePos] as BY_GamePlayerNode;

                        // This runs for every arriving seat, before the check for the local
                        // player's own seat.
                        m_playMainPanel.Init_ChangeContainsBySelfPos();

                        // The seat belongs to the local player when its m_iTableNumExtra matches
                        // the local player's. Only that arrival initializes the panels, the
                        // gun-skin panel if it is open, and the heartbeat.
                        if (objSPlayer.m_iTableNumExtra == objPublicinstance.m_iTableNumExtra)
                        {
                            m_playMainPanel.Init();
                            m_operationPanel.Init();
                            m_speakPanel.Init();
                            m_lockBetPanel.Init();
                            m_planeInfoPanel.HidePoCan();
                            if(UI_EquipmentGunSkinPanel.self != null){
                                UI_EquipmentGunSkinPanel.self.Init();
                            }
                            m_awardPoolPanel.Init();
                            // ShowUI runs here for every room kind; the branches below then decide
                            // whether the panel is shown or hidden.
                            m_infullTipsPanel.ShowUI();
                            

                            // Started only on the local player's own arrival. The HeartRes case
                            // that handles heart responses sits in the non-fish branch of
                            // HandleNetMsg.
                            CHeart.StartSendHeart(1);

                            // The room flags are tested in a fixed order: fast match, then daily,
                            // then grand prix. If more than one flag is true, only the first
                            // applies. An ordinary room falls to the else branch and shows the
                            // infull tips panel that the match modes hide.
                            if (objPublicInstallation.m_bIsFastMatchRoom)
                            {
                                UI_FastMatchRanking.self.Show();
                                m_infullTipsPanel.HidePanel();
                                FastMatchAdjust();
                            }else if(objPublicInstallation.m_bIsDailyRoom){
                                DailyMatchAdjust();
                            }else if(objPublicInstallation.m_bIsGrandPrixRoom){
                                Happy_BuYu.GrandPrix.UI_GrandPrixMain.GetInstance().ShowUI();
                                GrandPrixAdjust();
                            }else{
                                m_infullTipsPanel.ShowPanel();
                            }
                        }

                        // AddPlayer takes the seat index while the play main panel calls take the
                        // display position. m_iCurGlodNum is truncated to int for the money
                        // display.
                        m_planeInfoPanel.AddPlayer(iTablePos);
                        m_playMainPanel.AddPlay(objSPlayer.m_iTableNumExtra, objSPlayer.m_iDisplayPos);
                        m_playMainPanel.AddMoney((int)objSPlayer.m_iCurGlodNum, objSPlayer.m_iDisplayPos);
                        m_playMainPanel.AddGem(objSPlayer.m_iIntegral, objSPlayer.m_iDisplayPos);

                        // This uses the same priority order as the setup above and fills only the
                        // counters of the active mode; an ordinary room shows just money and gems.
                        if (objPublicInstallation.m_bIsFastMatchRoom)
                        {
                            m_playMainPanel.SetFastMatchPoint((int)objSPlayer.m_iFastMatchPoint, objSPlayer.m_iDisplayPos);
                            m_playMainPanel.SetFastMatchShotNum((int)objSPlayer.m_iFastMatchLeftShotNum, objSPlayer.m_iDisplayPos);
                        }else if(objPublicInstallation.m_bIsDailyRoom){
                            m_playMainPanel.SetDailyIntegral((int)objSPlayer.m_iDailyIntegral, objSPlayer.m_iDisplayPos);
                            m_playMainPanel.SetDailyShotNum((int)objSPlayer.m_iDailyShotNum, objSPlayer.m_iDisplayPos);
                        }else if(objPublicInstallation.m_bIsGrandPrixRoom){
                            m_playMainPanel.SetGrandPrixIntegral((int)objSPlayer.m_iGrandPrixIntegral, objSPlayer.m_iDisplayPos);
                            m_playMainPanel.SetGrandPrixShotNum((int)objSPlayer.m_iGrandPrixShotNum, objSPlayer.m_iDisplayPos);

                            // NextPhaseValue runs before SetProgressValue, and both receive the
                            // same integral. Nothing happens when the grand prix main UI is not
                            // available.
                            if(Happy_BuYu.GrandPrix.UI_GrandPrixMain.GetInstance() != null){
                                Happy_BuYu.GrandPrix.UI_GrandPrixMain.GetInstance().NextPhaseValue((int)objSPlayer.m_iGrandPrixIntegral);
                                Happy_BuYu.GrandPrix.UI_GrandPrixMain.GetInstance().SetProgressValue((int)objSPlayer.m_iGrandPrixIntegral, objSPlayer.m_iDisplayPos);
                            }
                        }
                    }
                    break;
                // The payload is the boxed seat index. Both panels are cleared by that index
                // directly, with no lookup of the display position.
                case "removeAircraft":
                    {
						// Logging is gated by CPrint.isPrint throughout this class, apart from a
						// few unconditional Debug calls.
						if(CPrint.isPrint){
							UnityEngine.Debug.LogError("BY_UIMediator  有飞机离来了 msgContent="+msgContent);
						}
                        int iTablePos = (int)msgContent;
                        m_planeInfoPanel.RemovePlayer(iTablePos);
                        m_playMainPanel.RemovePlay(iTablePos);
                    }
                    break;

                // The payload is object[] with at least six items. Items 0 to 3 go to AddGoldNum.
                // Item 5 decides whether ShowZhuanPan also runs: for example, item 5 equal to -1
                // shows only the gold number, while 0 or more also shows it, with item 4 as its
                // first argument and -1 as its last.
                case "goldNumAppear":
                    {
                        object[] objArrInfo = msgContent as object[];
                        m_dropPanel.AddGoldNum((int)objArrInfo[0], (int)objArrInfo[1], (Vector3)objArrInfo[2], (int)objArrInfo[3]);
                        if ((int)objArrInfo[5] >= 0)
                        {//控制转盘的出现
                            m_planeInfoPanel.ShowZhuanPan((int)objArrInfo[4], (int)objArrInfo[1], (Vector3)objArrInfo[2], (int)objArrInfo[3], (int)objArrInfo[5], -1);
                        }
                    }
                    break;

                // The payload is [amount, seat, net index, multiplier]. The displayed money rises
                // by amount times multiplier; for example, 50 and 2 add 100. An empty seat is
                // skipped.
                case "goldReachTarget":
                    {
                        object[] objArrInfo = msgContent as object[];
                        int iNetIndex = (int)objArrInfo[2];
                        BY_GamePlayerNode objSPlayer = GDUtil.tableItem.m_ArrSPlayers[(int)objArrInfo[1]] as BY_GamePlayerNode;
                        if (objSPlayer != null)
                        {
                            m_playMainPanel.AddMoney((int)objArrInfo[0] * (int)objArrInfo[3], objSPlayer.m_iDisplayPos);
                            // Only the local player's catch lowers the net explosion gold, and by
                            // the same product that was added to the display.
                            if (objSPlayer.m_iTableNumExtra == objPublicinstance.m_iTableNumExtra)
                            {
                                //只有自己的才能让网减少
                                objPublicGlobal.ReduceNetExplosionGold(iNetIndex, (int)objArrInfo[0] * (int)objArrInfo[3]);
                            }
                        }
                    }
                    break;

                // The payload is int[] {seat, amount, net index}, logged unconditionally. The
                // amount is added at the seat's display position, and for the local seat the same
                // amount is taken off the net given by item 2.
                case "makeUpFishGold":
                    {
                        int[] iArrInfo = msgContent as int[];
                        UnityEngine.Debug.LogWarning("MAKE_UP_FISH_GOLD:" + iArrInfo[1] + " pos:" +iArrInfo[0]);
                        BY_GamePlayerNode objSPlayer = GDUtil.tableItem.m_ArrSPlayers[iArrInfo[0]] as BY_GamePlayerNode;
                        m_playMainPanel.AddMoney(iArrInfo[1], objSPlayer.m_iDisplayPos);
                        if (objSPlayer.m_iTableNumExtra == objPublicinstance.m_iTableNumExtra)
                        {
                            //只有自己的才能让网减少
                            objPublicGlobal.ReduceNetExplosionGold(iArrInfo[2], iArrInfo[1]);
                        }
                    }
                    break;

                // The payload is [position, flag], passed straight to AddMiss.
                case "missReadyAppear":
                    {
                        object[] objArrInfo = msgContent as object[];
                        m_dropPanel.AddMiss((Vector3)objArrInfo[0],(bool)objArrInfo[1]);
                    }
                    break;

                // The payload is turned into text with ToString. The HandleNetMsg cases send
                // TextLib strings through this key with the fish child key.
                case TIPS_SHOW:
                    {
                        m_tipsPanel.DisplayMainTips(msgContent.ToString());
                    }
                    break;
                // The payload is [text, world position], so a tip can be placed at a given point.
                case SUB_TIPS_SHOW:
                    {
                        object[] objArrInfo = msgContent as object[];
                        m_tipsPanel.AddSubTips(objArrInfo[0].ToString(), (Vector3)objArrInfo[1]);
                    }
                    break;
                // The payload is int[] whose item 0 is a seat; only the local seat refreshes the
                // locked fish.
                case "appearGunStatus":
                    {
                        int[] iArrInfo = msgContent as int[];
                        if (iArrInfo[0] == objPublicinstance.m_iTableNumExtra)
                        {
                            m_dropPanel.UpdateLockFish();
                        }
                    }
                    break;

                // The payload is [seat, UInt16[] types, UInt16[] counts], paired by index. For
                // another seat, type 0 adds money, type 1 adds gems, and zero counts or other
                // types are skipped. For example, types {0,1} with counts {200,0} add 200 money
                // and nothing else.
                case "playUpgrade":
                    {//播放升级动画以及加钱吧 			
                        object[] objArrObj = (object[])msgContent;
                        int iTablePos = (int)objArrObj[0];
                        // The direct casts need arrays of exactly UInt16 and throw otherwise.
                        UInt16[] arrType = (UInt16[])objArrObj[1];
                        UInt16[] arrNum = (UInt16[])objArrObj[2];
                        for (int i = 0; i < arrType.Length; i++)
                        {
                            if (iTablePos != objPublicinstance.m_iTableNumExtra)
                            {
                                // The seat check does not change between iterations, so for the
                                // local seat the loop body does nothing.
                                int iPos = (objPublicGlobal.m_ArrSPlayers[iTablePos] as BY_GamePlayerNode).m_iDisplayPos;
                                if (arrType[i]==0 && arrNum[i]>0)//金币
                                {
                                    m_playMainPanel.AddMoney(arrNum[i], iPos);
                                }else if(arrType[i]==1 && arrNum[i]>0)//钻石
                                {
                                    m_playMainPanel.AddGem(arrNum[i], iPos);
                                }
                            }
                        }

                        // For the local seat the arrays go unchanged, with the current experience
                        // level, to a special UI opened by id, and are not added to the counters
                        // here.
                        if (iTablePos == objPublicinstance.m_iTableNumExtra)
                        {
                            FishSceneOpenSpecialUI.OpenUI("5003", new object[] { arrType, arrNum, objPublicinstance.m_iCurExpLevel });
                        }
                    }
                    break;

                case "speakStart":
                    {
                    }
                    break;

                // Forwards the notice fields to the bull panel. cBlueDiamondLevel is converted to
                // char for Display.
                case "bullMessage":
                    {
                        BullNotice objBullNotice = msgContent as BullNotice;
						m_bullPanel.Display(objBullNotice.cType,objBullNotice.cVipType,(char)objBullNotice.cBlueDiamondLevel,objBullNotice.szBullContent);
                    }
                    break;
                // UpdatePropNum runs first for every payload, even when the seat is empty. The
                // payload is [op type, count, seat]. Op type 1 adds gems at that seat. Op type 606
                // on the local seat checks prop 364, and a missing entry or a zero count shows
                // ShowGunBaseTip.
                case "itemReachTarget":
                    {
                        m_operationPanel.UpdatePropNum();
                        object[] objArrInfo = msgContent as object[];
                        int iOpType = (int)objArrInfo[0];
                        int iNum = (int)objArrInfo[1];
                        int iPos = (int)objArrInfo[2];

                        // An empty seat ends the case after the prop count refresh.
                        if (objPublicGlobal.m_ArrSPlayers[iPos] != null)
                        {
                            if (iOpType == 1)
                            {
                                m_playMainPanel.AddGem(iNum, (objPublicGlobal.m_ArrSPlayers[iPos] as BY_GamePlayerNode).m_iDisplayPos);
                            }else if(iPos==objPublicinstance.m_iTableNumExtra && iOpType == 606){
                                PropInfoDef objInfo = objPublicinstance.GetPropIDInfo(364);
                                if (objInfo == null || objInfo.iPropNum == 0)
                                {
                                    m_planeInfoPanel.ShowGunBaseTip();
                                }
                            }
                        }
                    }
                    break;

                // The payload is [seat, unused slot, amount]: item 0 picks the player and the
                // collider, and item 2 is the money taken off at that seat's display position.
                case "changeSeat":
                    {
                        object[] objArrInfo = msgContent as object[];
                        BY_GamePlayerNode objSPlayer = GDUtil.tableItem.m_ArrSPlayers[(int)objArrInfo[0]] as BY_GamePlayerNode;
                        m_planeInfoPanel.JudgeCollider((int)objArrInfo[0], true);
                        m_playMainPanel.ReductionMoney((int)objArrInfo[2], objSPlayer.m_iDisplayPos);
                    }
                    break;

                // The three fish-speak messages use their first two ints as the key of one bubble:
                // they add it with text and a position, move it, and remove it. The removal
                // payload is int[] while the other two are object[].
                case "fishSpeak":
                    {
                        object[] objArrInfos = (object[])msgContent;
                        m_dropPanel.AddFishSpeakInfo((int)objArrInfos[0],(int)objArrInfos[1],(string)objArrInfos[2], (Vector3)objArrInfos[3]);
                    }
                    break;

                case "fishPositionChange":
                    {
                        object[] objArrInfos = (object[])msgContent;
                        m_dropPanel.UpdateFishSpeakInfo((int)objArrInfos[0], (int)objArrInfos[1],(Vector3)objArrInfos[2]);
                    }
                    break;

                case "fishSpeakFinal":
                    {
                        int[] iArrInfo = (int[])msgContent;
                        m_dropPanel.RemoveFishSpeakInfo(iArrInfo[0], iArrInfo[1]);
                    }
                    break;

                // Deducts the local player's last shot. The match modes refresh their shot
                // counters instead, and an ordinary room always deducts.
                case "advanceMyselfShot":
                    {
                        // This is the product of the last recorded shot's level, bet and penetrate
                        // count. For example, 2 × 10 × 1 gives 20, which the default branch takes
                        // off the local display; the (int) casts below drop any fraction.
                        float fShotScore = (objPublicGlobal.m_lastBaseShot.iShotLevel * objPublicGlobal.m_lastBaseShot.iBetValue * objPublicGlobal.m_lastBaseShot.iPenetrateNum);

                        if (objPublicInstallation.m_bIsFastMatchRoom)
                        {
                              m_playMainPanel.SetFastMatchShotNum((int)objPublicinstance.m_iFastMatchLeftShotNum, objPublicinstance.m_iDisplayPos);
                        }else if(objPublicInstallation.m_bIsDailyRoom){
                            m_playMainPanel.SetDailyShotNum((int)objPublicinstance.m_iDailyShotNum, objPublicinstance.m_iDisplayPos);
                        }else if(objPublicInstallation.m_bIsGrandPrixRoom){
                            m_playMainPanel.SetGrandPrixShotNum((int)objPublicinstance.m_iGrandPrixShotNum, objPublicinstance.m_iDisplayPos);

                            // In grand prix, gold is deducted only when the last recorded shot's
                            // iPos equals the local seat index.
                            if(objPublicinstance.m_iTableNumExtra == objPublicGlobal.m_lastBaseShot.iPos){
                                m_playMainPanel.ReductionMoney((int)fShotScore, objPublicinstance.m_iDisplayPos);
                            }
                        }else{
                            m_playMainPanel.ReductionMoney((int)fShotScore, objPublicinstance.m_iDisplayPos);
                        }
                    }
                    break;

                // The payload is a boxed boss type, passed as the argument when the boss-come UI
                // opens.
                case "addBossFish":
                    {
                        int iType = (int)msgContent;
                        GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_FishScene_BossFishCome, iType);
                    }
                    break;

                case NOT_MONEY:
                    {
                        m_planeInfoPanel.ShowPoCan();
                        m_planeInfoPanel.StopAutoFire();
                        m_operationPanel.HideTip();
                    }
                    break;

                // The pool panel extends when the award-fish count has reached the target, for
                // example 5 of 5, or when its container is already fully visible (alpha at 1 or
                // more). Otherwise nothing changes.
                case "awardFish":
                    {
                        if (objPublicinstance.m_iCurAwardFishNum >= objPublicinstance.m_iNeedAwardFishNum || (m_awardPoolPanel.contain!=null && m_awardPoolPanel.contain.alpha>=1))
                        {
                            m_awardPoolPanel.HandleExtend(true);
                        }
                    }
                    break;
                case "myselfNetRepairGold":
                    {

                    }
                    break;
                // While PoCan is showing, a ready relief is claimed directly; otherwise the charge
                // dialog opens. Outside PoCan, the first request only shows PoCan.
                case TRY_GET_MONEY:
                    {
                        if (m_planeInfoPanel.GetIsInPoCan())
                        {
                            if (m_planeInfoPanel.GetIsReadyGetRelief())
                            {
                                m_planeInfoPanel.GetRelief();
                            }
                            else
                            {
                                // The callback passed to the charge dialog is ShowJiujiGlowEff on
                                // the plane info panel.
                                UI_PayWait.ShowMoneyCharge(new MessageCallBack(m_planeInfoPanel.ShowJiujiGlowEff));
                            }
                        }
                        else
                        {
                            m_planeInfoPanel.ShowPoCan();
                        }
                    }
                    break;

                case "changeBetSelf":
                    {
                        m_planeInfoPanel.OnChangeBet();
                    }
                    break;
                case VIP_LEV_UP:
                    {
                        m_operationPanel.OnVipLevUp();
                    }
                    break;
                                                    
                // The payload is [prop id, seat, add value, new gun]. Only gun-base props reach
                // ShowZhuanPan, which receives the negated prop id in the slot that goldNumAppear
                // fills with a value of 0 or more, together with zero gold and position, the add
                // value and the new gun.
                case "gunBaseAdd":
                    {
                        object[] objArrInfo = msgContent as object[];
                        int iPropId = (int)objArrInfo[0];
                        int iPos = (int)objArrInfo[1];
                        int iAddValue = (int)objArrInfo[2];
                        int iNewGun = (int)objArrInfo[3];
                        if (GlobalVO.BY_PropManage.CheckPropIfGunBase(iPropId))
                        {
                            m_planeInfoPanel.ShowZhuanPan(0, 0, Vector3.zero, iAddValue, -iPropId, iNewGun);
                        }
                    }
                    break;

                // The payload is a boxed bool forwarded to the local player.
                case "setPauseFire":
                    {
                        objPublicinstance.SetPauseFire((bool)msgContent);
                    }break;

                case "matchPoint":
                    {
                        int[] arrInfo = (int[])msgContent;
                    }break;
                case BAO_JI:
                    {
                    } break;
                case GO_TO_MATCH:
                    {
                    } break;
                case SHOW_CHANG_ROOM_TIP:
                    {
                        m_tipsPanel.ChangeMatchRoomTip();
                    } break;


                // The error's data bytes are parsed as CommonRes and the server text is shown in
                // the common alert. If the failed request was a coupon exchange and the pay-wait
                // UI is open, the pay-wait UI is also told to quit.
                case "baseErrorInfo":
                {
                        BaseErrorInfo objErrorInfo = msgContent as BaseErrorInfo;
                        CommonRes objServerRes = XConvert.ToObject<CommonRes>(objErrorInfo.data);
                        BY_AlertPanel.m_instance.Display(objServerRes.szMsgText, string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);

                        if (CPrint.isPrint)
                        {
                            UnityEngine.Debug.LogError("BY_UIMediator HandleInsideMsg() HTTP msg error,msg type: " + Tools.IntTo0xStr(objErrorInfo.reqType)+","+ objServerRes.szMsgText);
                        }

                        if (objErrorInfo.reqType == (int)BY_MarketInterface.OperationType.CouponExchange && UI_PayWait.Self != null)
                        {
                            UI_PayWait.Self.OnInfullQuit(string.Empty);
                        }
                    }break;

                // The payload is int[] {points, shots left, display position}. Item 2 is used as
                // the display position directly, with no seat lookup.
                case "fastMatchPoint":
                    {
                        int[] arrInfo = (int[])msgContent;
                        m_playMainPanel.SetFastMatchPoint(arrInfo[0], arrInfo[2]);
                        m_playMainPanel.SetFastMatchShotNum(arrInfo[1], arrInfo[2]);
                    } break;
                // Same layout as fastMatchPoint: {integral, shot count, display position}.
                case "dailyMatchShot":
                    {
                        int[] arrInfo = (int[])msgContent;
                        m_playMainPanel.SetDailyIntegral(arrInfo[0], arrInfo[2]);
                        m_playMainPanel.SetDailyShotNum(arrInfo[1], arrInfo[2]);
                    }break;
                // Same layout as above. Progress uses the integral and display position only when
                // the grand prix main UI exists.
                case "grandPrixMatchShot":
                    {
                        int[] arrInfo = (int[])msgContent;
                        m_playMainPanel.SetGrandPrixIntegral(arrInfo[0], arrInfo[2]);
                        m_playMainPanel.SetGrandPrixShotNum(arrInfo[1], arrInfo[2]);

                        if(Happy_BuYu.GrandPrix.UI_GrandPrixMain.GetInstance() != null){
                            Happy_BuYu.GrandPrix.UI_GrandPrixMain.GetInstance().SetProgressValue(arrInfo[0], arrInfo[2]);
                        }
                    }
                    break;
                case FAST_MATCH_BET_UP:
                    {

                    }break;
            }
        }

        #endregion

        #region 处理核心外部网络的消息
        /// <summary>
        /// pMsg is the raw message body, and iMsgType picks the parser. The dispatcher key decides
        /// which of the two branches runs, so the same numeric type can mean different things on
        /// different sockets.
        /// </summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            BY_GameTableItem objPublicGlobal = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode objPublicinstance = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam objPublicInstallation = GDUtil.globalParams as BY_GameGlobalParam;

            // Any key that differs from the fish child key, including a null one, takes this
            // branch. A warning with the hex type is printed for each such message.
            if (strSocketDispatcherKey != objPublicInstallation.m_strFishChildKey)
            {
                CPrint.printWarning("BY_UIMediator HandleNetMsg()2 收到网络消息iMsgType=" + Tools.IntTo0xStr(iMsgType));
                switch (iMsgType)
                {
                    // Order-number responses from three pay routes share one PayWayBase handler.
                    case (int)BY_MarketDefine.PFEnum.WECHAT_PAY_GET_PARAMETERS_RES:
                    case (int)BY_MarketDefine.PFEnum.KUAIQIAN_PAY_GET_ORDERNO_RES:
                    case (int)BY_MarketDefine.PFEnum.ALIPAY_PAY_GET_ORDERNO_RES:
                        PayWayBase.Self.NetResultDo_GetOrderNo(pMsg);
                        break;
                    // Goes to the same PayWayBase handler as the order-number responses above.
                    case (int)BY_MarketDefine.PFEnum.SUBMIT_RECEIPT_TO_PAY_RES:
                        PayWayBase.Self.NetResultDo_GetOrderNo(pMsg);
                        break;
                    // Handled by the static SubmitReceipt routine of PayWay_Appstore.
                    case (int)BY_MarketDefine.PFEnum.APPSTORE_PAY_GET_ORDERNO_RES:
                        PayWay_Appstore.NetResultDo_SubmitReceipt(pMsg);
                        break;
                    // Two check-to-account responses share the pay-wait handler, reached through
                    // UI_PayWait.Self.
                    case (int)BY_MarketDefine.PFEnum.CHECK_TO_ACCOUNT_RES:
                    case (int)BY_MarketDefine.PFEnum.CHECK_TO_ACCOUNT2_RES:
                        UI_PayWait.Self.NetResultDo_CheckToAccount(pMsg);
                        break;
                    case (int)BY_MarketInterface.OperationType.CouponExchange:
                        UI_Pay.NetResultDo_CouponExchange(pMsg);
                        break;
                    
                    // Heart responses, whose sending starts in the addAircraft case of
                    // HandleInsideMsg.
                    case (int)Happy_BuYu.Login.CommonDef.CommonOperationType.HeartRes:
                        CHeart.NetResultDo_Heart(pMsg);
                        break;
                    case (int)LbMsgType.friend_info:
                        Happy_BuYu.Lobby.UI_GameFriend.HandleInfoRes(iMsgType, pMsg);
                        break;
                    // The same bytes are given to two handlers, role info first and then the give
                    // panel's search.
                    case (int)LbMsgType.gameGuild_joinGuild://猜测用户信息
                        UI_RoleInfo.HandleInfo(pMsg);
                        UI_GiveNew.HandSearchRes(pMsg);
                        break;
                    case (int)LbMsgType.guild_info://猜测战队信息
                        Happy_BuYu.Lobby.UI_Faction.HandleInfoRes(iMsgType, pMsg);
                        break;
					case (int)LbMsgType.gameGuild_notice://厅主信息
						UI_GameShare.HandleInfoRes(pMsg, iMsgType);
						break;

					// The room list response is handed to the lobby command's in-game variant.
					case (int)BY_MarketInterface.OperationType.gameInfoRes: //渔场里面请求全局 获取服务器列表
                            {
                            if (CPrint.isPrint)
                            {
                                UnityEngine.Debug.Log("BY_UIMediator 收到 0x19 获取中心服务器列表");
                            }
                            	BY_LbMainCommand.HandleGetRoomListInfoRes_Game(pMsg);
                            break;
                            }
						// On result 0, the gun number stored in Goods.sendEquipGunNum is loaded
						// and requested, and only then reset to 0, so the reset must stay after
						// both uses. A local chengeGunNew message follows. A non-zero result
						// leaves the stored number untouched.
						case (int) LbMsgType.EQUIP_GUN:
						{
								//进入房间后装备炮台请求 0x4c
							if(CPrint.isPrint){
                            	UnityEngine.Debug.LogError("BY_UIMediator 收到 装备，卸载炮台换成0x4c BY_LbMsgType.EQUIP_GUN="+(int)LbMsgType.EQUIP_GUN);
							}

                            Happy_BuYu.Lobby.EquipGunResDef objResDef = XConvert.ToObject<Happy_BuYu.Lobby.EquipGunResDef>(pMsg);
                            if(objResDef.iResult == 0){
                                Goods.LoadEquipGun(Goods.sendEquipGunNum);
                                objPublicinstance.ChangeGunReq(Goods.sendEquipGunNum);
                                Goods.sendEquipGunNum = 0;
                                InsideMsgUtil.SendInsideMsg("chengeGunNew",true,objPublicInstallation.m_strFishChildKey);
                            }
                            break;
						}
                        // Refreshes the bag with the pending seat number, then sets that number to
                        // -1 once it has been used.
                        case (int)LbMsgType.guild_guildEquipGun:
						{					
						if(CPrint.isPrint){
								UnityEngine.Debug.LogError("BY_UIMediator 渔场里装备炮座");
						}
                            //装备炮座
						Happy_BuYu.Lobby.UI_Bag_InfoUI.Refresh_equipGoods(Happy_BuYu.Lobby.UI_Bag_InfoUI.sending_EquipGunSeatNum);
						Happy_BuYu.Lobby.UI_Bag_InfoUI.sending_EquipGunSeatNum = -1;
						break;
						}
                        // The coupon info response goes to the pay UI.
                        case (int)BY_MarketInterface.OperationType.CouponInfoRes:
                            UI_Pay.HandleInfoRes_GetCouponsInfo(pMsg);
                            break;
                }
            }
            else
            {
                //渔场内的请求返回
                switch (iMsgType)
                {
                    // 登陆回应和鱼的回应
                    case (int)LbMsgType.SOCKET_GAME_RES:
                        // Setting bLogin allows UpdateFiftyMs to run Init on later calls, so the
                        // seat request goes out only after this reply.
                        bLogin = true;
                        //鱼场布告栏
                        m_bullPanel.SetDisplayBull(true);
                        break;

                    // These apply only when the table's last position is the local seat. With no
                    // shots still in flight (zero or fewer), CheckBroke runs. RUN_LASER2 with
                    // m_bSupport also ends the aim on UI_NbombAim.
                    case (int)LbMsgType.REALSE_FISH:
                    case (int)LbMsgType.RUN_LASER:
                    case (int)LbMsgType.RUN_LASER2:
                        if (objPublicGlobal.m_iLastPos == objPublicinstance.m_iTableNumExtra)
                        {
                            if (objPublicinstance.m_iCurExistsShot <= 0)
                            {
                                objPublicinstance.CheckBroke();
                            }
                            if (objPublicinstance.m_bSupport && iMsgType == (int)LbMsgType.RUN_LASER2) {
                                UI_NbombAim.self.OnNBombOver();
                            }
                        }
                        break;
                    // cPosResult packs the result in its low four bits and the seat in the bits
                    // above. For example, 33 gives result 33 & 15 = 1 and seat 33 >> 4 = 2. A
                    // success shows the skill label for any seat.
                    case (int)LbMsgType.USE_PROP:
                        {
                            UsePropReq useprop = XConvert.ToObject<UsePropReq>(pMsg);

                            int iResult = useprop.cPosResult & 15;
                            int iPos = useprop.cPosResult >> 4;

                            if(iResult == 0){
                                m_planeInfoPanel.ShowSkillLab(useprop.iPropID, iPos);
                            }

                            // For another seat this break leaves the whole message switch, so the
                            // result handling below is only for the local seat.
                            if (iPos != objPublicinstance.m_iTableNumExtra)
                            {
                                break;
                            }

                            // Result 0 refreshes cooldown and counts, and results 1 and 3 show
                            // tips. Any other result, for example 2, shows nothing.
                            switch (iResult)
                            {
                                case 0://使用成功
                                    m_operationPanel.UpdatePropCdTime(useprop.iPropID);
                                    m_operationPanel.UpdatePropNum();

                                    // In a daily room no task progress is counted. Elsewhere, prop
                                    // 368 also calls CheckNBomberShow and counts toward
                                    // T_UseBomb_times, and every other prop counts toward
                                    // T_UserItem_times.
                                    if (!objPublicInstallation.m_bIsDailyRoom)//非每日赛增加使用技能卡的任务量
                                    {
                                        if (useprop.iPropID == 368) 
                                        {
                                            m_operationPanel.CheckNBomberShow();
                                            Task.AddTaskTimes(Task.T_UseBomb_times, 1);
                                        }
                                        else 
                                        {
                                            Task.AddTaskTimes(Task.T_UserItem_times, 1);
                                        }
                                    }
                                    break;
                                case 1://过了冷却时间
                                    InsideMsgUtil.SendInsideMsg(TIPS_SHOW, TextLib.GetText("alert_182"), objPublicInstallation.m_strFishChildKey);
                                    break;
                                case 3://不够强化卡
                                    InsideMsgUtil.SendInsideMsg(TIPS_SHOW, TextLib.GetText("alert_183"), objPublicInstallation.m_strFishChildKey); 
                                    break;
                            }
                        }
                        break;
                    // Error types 1, 2 and 3 show a tip only to the buyer's own seat. Type 0
                    // updates props for the local seat and takes usCostMoney gems off the buyer's
                    // display at any seat. Any other error value does nothing.
                    case (int)LbMsgType.PURCHASE_SOURCE:
                        BuyPropReq bposrc = XConvert.ToObject<BuyPropReq>(pMsg);

                        if (bposrc.cErrorType == 1)
                        {//不够钱
                            if (bposrc.cPos == objPublicinstance.m_iTableNumExtra)
                            {
                                InsideMsgUtil.SendInsideMsg(TIPS_SHOW, TextLib.GetText("alert_109", 10), objPublicInstallation.m_strFishChildKey);
                            }
                        }
                        else if (bposrc.cErrorType == 2)
                        {//背包不够
                            if (bposrc.cPos == objPublicinstance.m_iTableNumExtra)
                            {
                                InsideMsgUtil.SendInsideMsg(TIPS_SHOW, TextLib.GetText("alert_185"), objPublicInstallation.m_strFishChildKey);
                            }
                        }
                        else if (bposrc.cErrorType == 3)
                        {//购买失败
                            if (bposrc.cPos == objPublicinstance.m_iTableNumExtra)
                            {
                                InsideMsgUtil.SendInsideMsg(TIPS_SHOW, TextLib.GetText("alert_186"), objPublicInstallation.m_strFishChildKey);
                            }
                        }
                        else
                        {
                            if (bposrc.cErrorType == 0)
                            {
                                if (bposrc.cPos == objPublicinstance.m_iTableNumExtra)
                                {
                                    m_operationPanel.HandleOperationProp(bposrc.usBuyPropID);
                                    m_operationPanel.UpdatePropNum();
                                }
                                // The gem reduction covers the local seat too, after its prop
                                // update.
                                BY_GamePlayerNode objSPlayer = GDUtil.tableItem.m_ArrSPlayers[bposrc.cPos] as BY_GamePlayerNode;
                                m_playMainPanel.ReductionGem(bposrc.usCostMoney, objSPlayer.m_iDisplayPos);
                            }
                        }

                        break;

                    // The response body is parsed as RealseFishReq. Only a local success, with use
                    // type 0 and error 0, refreshes prop 364's cooldown and count, shows its skill
                    // label and adds one item-use task count.
                    case (int)LbMsgType.USE_SPECIAL_EQP:
                        {
                            RealseFishReq realse = XConvert.ToObject<RealseFishReq>(pMsg);
                            if (realse.cUseType == 0 && realse.cErrorType == 0 && realse.cPos == objPublicinstance.m_iTableNumExtra)
                            {
                                m_operationPanel.UpdatePropCdTime(364);
                                m_operationPanel.UpdatePropNum();
                                m_planeInfoPanel.ShowSkillLab(364, realse.cPos);
                                Task.AddTaskTimes(Task.T_UserItem_times, 1);
                            }
                        } break;

                    // The low two bits of cShowEffect hold the field step; for example, 6 gives 6
                    // & 3 = 2. Only InField turns the tollgate on and opens the fish school UI;
                    // any other value turns it off.
                    case (int)LbMsgType.NOTICE_TOLLGATE_KILL:
                        {
							UdpTollGateNoticeDef objInfo = XConvert.ToObject<UdpTollGateNoticeDef>(pMsg);
							byte bFieldStepId = (byte)(objInfo.cShowEffect & 0x03);
							if(bFieldStepId == (byte)PokerCommon.NMTable.Model.Define.FieldStep.InField ){
								m_bullPanel.TollGate(true);
								Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FishScene_FishSchool);
							}else{
								m_bullPanel.TollGate(false);
							}
						 } break;


                    // This applies only to the local seat. Fail type 2 resets money to the
                    // server's real amount. Otherwise the match modes leave money alone, with only
                    // fast match refreshing its shot count, and an ordinary room refunds what the
                    // failed shot cost.
                    case (int)LbMsgType.SHOT_FAIL:
                        {
                            if (CPrint.isPrint)
                            {
                                UnityEngine.Debug.LogError("BY_UIMediator 收到 0x04 服务器发送给客户端出子弹失败通知");
                            }
                            UdpShotFailNoticeDef shotfail = XConvert.ToObject<UdpShotFailNoticeDef>(pMsg);

                            if (shotfail.cPos == objPublicinstance.m_iTableNumExtra)
                            {
                                if (shotfail.cFailType == 2)
                                {
                                    m_playMainPanel.ResetMoney((int)shotfail.iRealMoney);
                                }else if (objPublicInstallation.m_bIsFastMatchRoom){
                                    m_playMainPanel.SetFastMatchShotNum((int)objPublicinstance.m_iFastMatchLeftShotNum, objPublicinstance.m_iDisplayPos);
                                }
                                else if (objPublicInstallation.m_bIsDailyRoom)
                                {

                                }else if (objPublicInstallation.m_bIsGrandPrixRoom)
                                {

                                }
                                else
                                {
                                    // For example, a shot recorded at 30 queues 30 in
                                    // m_queExtraAddMoney and adds 30 to the display. AddMoney runs
                                    // even when the recorded amount is zero or negative, but only
                                    // positive amounts are queued.
                                    if (objPublicinstance.m_dicShotMoneyHistroy[shotfail.cShotID] > 0)
                                    {
                                        objPublicinstance.m_queExtraAddMoney.Enqueue(objPublicinstance.m_dicShotMoneyHistroy[shotfail.cShotID]);
                                    }

                                    m_playMainPanel.AddMoney(objPublicinstance.m_dicShotMoneyHistroy[shotfail.cShotID], objPublicinstance.m_iDisplayPos);
                                }
                                // Both histories for the shot id are cleared in every branch. A
                                // second failure notice for the same shot then refunds 0 in an
                                // ordinary room.
                                objPublicinstance.m_dicShotMoneyHistroy[shotfail.cShotID] = 0;
                                objPublicinstance.m_dicShotLevelHistroy[shotfail.cShotID] = 0;
                            }
                        }
                        break;
                    // This is the same message type that Init sends. When the seat echoed back is
                    // the local one, the plane and play panels re-adjust their layout.
                    case (int)LbMsgType.SELECT_SEAT://控制飞机出现
                        {
                            SelectSeatReq selectSeatReq = XConvert.ToObject<SelectSeatReq>(pMsg);
                            if (selectSeatReq.cPos == objPublicinstance.m_iTableNumExtra)
                            {
                                m_planeInfoPanel.AdjustWeizhi();
                                m_playMainPanel.AdjustPlayMain();
                            }
                        }break;
                    // Deducts shots fired by other seats only; the local player's deduction
                    // happens in the advanceMyselfShot case. Here the bet comes from the shooter's
                    // GetCurBetValue, not from iBetValue: for example, level 1 × bet 5 × penetrate
                    // 2 takes 10 off that seat.
                    case (int)LbMsgType.SHOOT://其他玩家发炮
                        {
                            if (objPublicGlobal.m_lastBaseShot.iPos != objPublicinstance.m_iTableNumExtra)
                            {
                                BY_GamePlayerNode objShotPlayer = objPublicGlobal.m_ArrSPlayers[objPublicGlobal.m_lastBaseShot.iPos] as BY_GamePlayerNode;
                                float fShotScore = objPublicGlobal.m_lastBaseShot.iShotLevel * objShotPlayer.GetCurBetValue() * objPublicGlobal.m_lastBaseShot.iPenetrateNum;
                                m_playMainPanel.ReductionMoney((int)fShotScore, objShotPlayer.m_iDisplayPos);
                            }
                        }break;
                    // A non-zero result ends the case. On success, the shouting seat's display
                    // loses m_iBuyShoutSecondMoney gems, and only the local shouter sends the
                    // typed content.
                    case (int)LbMsgType.SHOUT://喊话
                        {
                            ShoutReq shoutReq = XConvert.ToObject<ShoutReq>(pMsg);
                            if (shoutReq.cResult != 0)
                            {
                                break;
                            }
                            BY_GamePlayerNode objSPlayer = objPublicGlobal.m_ArrSPlayers[shoutReq.cPos] as BY_GamePlayerNode;
                            m_playMainPanel.ReductionGem(objPublicInstallation.m_iBuyShoutSecondMoney, objSPlayer.m_iDisplayPos);
                            if (shoutReq.cPos == objPublicinstance.m_iTableNumExtra)
                            {
                                m_speakPanel.SendSpeakContent();
                            }
                        }break;
                    // A failure (result above 0) for another seat is ignored. Results 1 and 2 show
                    // tips to the local player. Result 0 or less is a success: the seat loses
                    // usCurBetRedGemNum gems and gains uiCurBetAwardGold. The local player gets
                    // that gold through BetSuccess, which also hides PoCan. A local result above 2
                    // matches no branch.
                    case (int)LbMsgType.LOCK_BETSERVER://解锁倍率
                        {
                            NextUnlockBetRes resObj = XConvert.ToObject<NextUnlockBetRes>(pMsg);
                            BY_GamePlayerNode objSPlayer = GDUtil.tableItem.m_ArrSPlayers[resObj.cPos] as BY_GamePlayerNode;

                            if (resObj.cResult > 0 && resObj.cPos != objPublicinstance.m_iTableNumExtra)
                            {
                                break;
                            }

                            if (resObj.cResult == 1)
                            {
                                InsideMsgUtil.SendInsideMsg(TIPS_SHOW, TextLib.GetText("alert_187"), objPublicInstallation.m_strFishChildKey);
                            }
                            else if(resObj.cResult == 2)
                            {
                                InsideMsgUtil.SendInsideMsg(TIPS_SHOW, TextLib.GetText("alert_188"), objPublicInstallation.m_strFishChildKey);
                            }
                            else if (resObj.cResult <= 0)
                            {
                                m_playMainPanel.ReductionGem(resObj.usCurBetRedGemNum, objSPlayer.m_iDisplayPos);

                                if (resObj.cPos == objPublicinstance.m_iTableNumExtra)
                                {
                                    m_lockBetPanel.BetSuccess((int)resObj.uiCurBetAwardGold);
                                    m_planeInfoPanel.HidePoCan();
                                }
                                else
                                {
                                    m_playMainPanel.AddMoney((int)resObj.uiCurBetAwardGold, objSPlayer.m_iDisplayPos);
                                }
                            }
                        }break;
                    // The relief type is logged on every message. Only NormalRelief goes on: the
                    // local seat hides PoCan, gets the relief animation and the broke alert, while
                    // another seat just has the money added.
                    case (int)LbMsgType.GET_RELIEF_RES://请求救济金
                        {
                            ReliefRes resObj = XConvert.ToObject<ReliefRes>(pMsg);
                            UnityEngine.Debug.LogError(resObj.cReliefType);
                            if (resObj.cReliefType != (int)ReliefType.NormalRelief)
                            {
                                break;
                            }
                            
                            BY_GamePlayerNode objSPlayer = GDUtil.tableItem.m_ArrSPlayers[resObj.cPos] as BY_GamePlayerNode;
                            
                            if (resObj.cPos == objPublicinstance.m_iTableNumExtra)
                            {
                                m_planeInfoPanel.HidePoCan();

                                m_planeInfoPanel.OnGetJiuJi((int)resObj.uiAddMoney, objSPlayer.m_iDisplayPos);
                                UI_BrokeAlert.ShowUI_Obj02((int)resObj.uiAddMoney);
                            }
                            else
                            {
                                m_playMainPanel.AddMoney((int)resObj.uiAddMoney, objSPlayer.m_iDisplayPos);
                            }
                            
                        }break;
                    // The high four bits of cMsgInfo hold the skill status; for example, 19 >> 4 =
                    // 1. Status 1 refreshes the cooldown for the local seat and, for any seat,
                    // takes the skill's configured price in gems off the display and shows the
                    // skill label.
                    case (int)LbMsgType.USE_SKILL://使用技能卡
                        {
                            UseSkillNoticeDef resObj = XConvert.ToObject<UseSkillNoticeDef>(pMsg);
                            int iSkillStatus = resObj.cMsgInfo >> 4;
                            
                                if(resObj.cPos == objPublicinstance.m_iTableNumExtra && iSkillStatus == 1){
                                    m_operationPanel.UpdateSkillCdTime(resObj.SkillId);                                            
                                }

                                if (iSkillStatus == 1)
                                {
                                    BY_GamePlayerNode objSPlayer = GDUtil.tableItem.m_ArrSPlayers[resObj.cPos] as BY_GamePlayerNode;
                                    m_playMainPanel.ReductionGem(GlobalVO.BY_SkillProfiles.GetActiveSkillAttri(resObj.SkillId).m_iPrice, objSPlayer.m_iDisplayPos);
                                    m_planeInfoPanel.ShowSkillLab(resObj.SkillId, resObj.cPos);
                                }

                            break;
                        }

                    // Other seats end the case. For the local seat, only the error type is logged.
                    case (int)LbMsgType.SERVER_SET_GUN:
                    {
                            UseEquipmentReq pUseEquipmentReq = XConvert.ToObject<UseEquipmentReq>(pMsg);
                            if (pUseEquipmentReq.cPos != objPublicinstance.m_iTableNumExtra)
                            {
                                break;
                            }
                            if(CPrint.isPrint){
                                UnityEngine.Debug.LogError("BY_UIMediator  pUseEquipmentReq.cErrorType:"+pUseEquipmentReq.cErrorType);
                            }
                        }
                        break;

                    // For another seat, the seat is marked as in lottery. For the local seat, the
                    // lottery choice panel opens with the award id and count.
                    case (int)LbMsgType.LOTTERY_CARD_READY_NOTICE://抽奖准备通知
                        {
                            UnityEngine.Debug.Log("UDP_LOTTERY_CARD_READY_NOTICE");
                            LotteryReadyNotice lotteryReady = XConvert.ToObject<LotteryReadyNotice>(pMsg);
                            if (lotteryReady.cPos != objPublicinstance.m_iTableNumExtra)
                            {
                                m_planeInfoPanel.SetLotteryStatus(lotteryReady.cPos, true);
                                // return, not break, so the second switch below is skipped for
                                // this message.
                                return;
                            }
                            GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_ChooseLotteryPanel, new object[] { lotteryReady.usAwardID, lotteryReady.uiAwardNum });
                        }
                        break;

                    // cPosResult keeps the seat in its top two bits and the result in the low six;
                    // for example, 128 gives seat 2 and result 0. A non-zero result is ignored.
                    case (int)LbMsgType.LOTTERY_CHOOSE_REQ://抽奖选择结果
                        {
                            UnityEngine.Debug.Log("UDP_LOTTERY_CHOOSE_REQ");
                            LotteryChooseReq lotteryChoose = XConvert.ToObject<LotteryChooseReq>(pMsg);
                            int iChoosePos = lotteryChoose.cPosResult >> 6;
                            int iChooseResult = lotteryChoose.cPosResult & 63;
                            if (iChooseResult != 0)
                            {
                                break;
                            }
                            // The local player sees its choice if the panel is open, the pool
                            // panel retracts and one lottery task is counted. For another seat,
                            // the lottery mark is cleared and the award is shown: prop id 0 as
                            // money, 1 as gems, and other ids not at all.
                            if (iChoosePos == objPublicinstance.m_iTableNumExtra)
                            {
                                if (UI_ChooseLotteryPanel.self != null)
                                {
                                    UI_ChooseLotteryPanel.self.ShowChoice(lotteryChoose.cLotteryResult);
                                }
                                m_awardPoolPanel.HandleExtend(false);
                                Task.AddTaskTimes(Task.T_Lottery_times, 1);
                            }
                            else
                            {
                                m_planeInfoPanel.SetLotteryStatus(iChoosePos, false);
                                int iAwardPropId = (int)lotteryChoose.uiPropID;
                                int iAwardPropNum = (int)lotteryChoose.uiPropNum;
                                BY_GamePlayerNode objSPlayer = GDUtil.tableItem.m_ArrSPlayers[iChoosePos] as BY_GamePlayerNode;
                                if (objSPlayer == null)
                                {
                                    // An empty seat returns from the method, which also skips the
                                    // second switch.
                                    return;
                                }
                                if (iAwardPropId == 0)
                                {
                                    m_playMainPanel.AddMoney(iAwardPropNum, objSPlayer.m_iDisplayPos);
                                }
                                else if (iAwardPropId == 1)
                                {
                                    m_playMainPanel.AddGem(iAwardPropNum, objSPlayer.m_iDisplayPos);
                                }
                            }
                        }
                        break;
                }

			
                // This switch runs after the first one for every fish-key message that did not
                // return early. A message type with a case in both switches is handled twice.
                switch (iMsgType)
                {
                        case (int)LbMsgType.CHANGE_BET:
                            m_planeInfoPanel.OnChangeBet();
                            break;

                    // The local player's own broke notice is skipped; another seat has its money
                    // cleared and PoCan shown at its display position. objSPlayer is scoped to the
                    // whole switch block, so no other case in this switch can declare that name.
                    case (int)LbMsgType.BREAK://广播破产消息
                        BrokeReq objBroke = XConvert.ToObject<BrokeReq>(pMsg);
                        BY_GamePlayerNode objSPlayer = GDUtil.tableItem.m_ArrSPlayers[objBroke.cPos] as BY_GamePlayerNode;
                        if (objSPlayer.m_iTableNumExtra == objPublicinstance.m_iTableNumExtra)
                        {
                            break;
                        }
                        m_playMainPanel.ClearMoney(objSPlayer.m_iDisplayPos);
                        m_planeInfoPanel.ShowPoCan(objSPlayer.m_iDisplayPos, true);
                        break;

                    // On result 0 the chat bubble appears, and the text is also added to the chat
                    // window when it is open. On failure a tip is shown and the chat UI is hidden.
                    case (int)LbMsgType.CHAT_MSG_ID://聊天回应
                        ChatReq objChatRes = XConvert.ToObject<ChatReq>(pMsg);
                        if (objChatRes.cResult == 0)
                        {
                            m_planeInfoPanel.ShowChat(objChatRes.cPos, objChatRes.szChatContent);
                            if (UI_Chat.self != null)
                            {
                                UI_Chat.self.AddChat(objChatRes.cPos, objChatRes.szChatContent);
                            }
                        }
                        else
                        {
                            InsideMsgUtil.SendInsideMsg(TIPS_SHOW, TextLib.GetText("alert_192"), objPublicInstallation.m_strFishChildKey);
                            GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_FishScene_Chat);
                        }
                        break;

                    #region 大奖赛

                        #region 大奖赛-登录返回
                    // Messages for a room type that BY_MatchProfiles does not report as open are
                    // dropped before parsing.
                    case (int)BY_MarketInterface.OperationType.matchRankinfoRes://收到大奖赛登录成功的协议
                        if (!Happy_BuYu.GlobalVO.BY_MatchProfiles.GetIsOpenRoom((int)objPublicInstallation.m_iRoomType))
                            break;
                        MatchRankInfo matchinfo = XConvert.ToObject<MatchRankInfo>(pMsg);
                        break;
                        #endregion

                        #region 大奖赛-关闭访问协议
                    // This uses the same open-room check, and the status is only logged.
                    case (int)BY_MarketInterface.OperationType.matchstatus_noticeRes://收到大奖赛服务器退出消息
                        if (!Happy_BuYu.GlobalVO.BY_MatchProfiles.GetIsOpenRoom((int)objPublicInstallation.m_iRoomType))
                            break;
                        MatchStatusNotice mssobj = XConvert.ToObject<MatchStatusNotice>(pMsg);
                        if (CPrint.isPrint)
                        {
                            UnityEngine.Debug.LogWarning("BY_UIMediator 0x3a 大奖赛状态变更通知（0-还未开始，1-已经开始，2-已经结束）"+mssobj.cStatus);
                        }
                        break;
                        #endregion

                        #region 大奖赛-开局费用减免消息
                    // An empty seat or result 1 ends the case; any other result proceeds. Cost
                    // type 0 is deducted from money and type 1 from gems. The local signer also
                    // sets g_bIsShowMatchStart.
                    case (int)BY_MarketInterface.OperationType.matchcheckRes://收到开局费用减免消息
                        MatchSignUp matchsinup = XConvert.ToObject<MatchSignUp>(pMsg);
                        BY_GamePlayerNode MatchsignObj = GDUtil.tableItem.m_ArrSPlayers[matchsinup.cPos] as BY_GamePlayerNode;
                        if (MatchsignObj == null)
                        {
                            break;
                        }
                        if (matchsinup.cResult == 1)
                        {
                            break;
                        }
                        if(matchsinup.cCostType == 0)
                        {
                            m_playMainPanel.ReductionMoney((int)matchsinup.uiCostNum, MatchsignObj.m_iDisplayPos);
                        }
                        else if(matchsinup.cCostType == 1)
                        {
                            m_playMainPanel.ReductionGem((int)matchsinup.uiCostNum, MatchsignObj.m_iDisplayPos);
                        }

                        if(MatchsignObj.m_iTableNumExtra == objPublicinstance.m_iTableNumExtra)
                        {
                            Happy_BuYu.GlobalVO.BY_GlobalData.g_bIsShowMatchStart = true;
                        }

                        break;
                        #endregion

                        #region 大奖赛-结算消息
                    // The local player gets the result UI with the parsed result. Another seat
                    // only gains its gem award when it is above zero.
                    case (int)BY_MarketInterface.OperationType.matchresultRes://收到结算消息
                        MatchResult mrobj = XConvert.ToObject<MatchResult>(pMsg);
                        if (mrobj.cPos == objPublicinstance.m_iTableNumExtra)
                        {
                            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_MatchResult, mrobj);
                        }
                        else
                        {
                            if (mrobj.sGemAwardNum > 0)
                            {
                                m_playMainPanel.AddGem(mrobj.sGemAwardNum, (objPublicGlobal.m_ArrSPlayers[mrobj.cPos] as BY_GamePlayerNode).m_iDisplayPos);
                            }
                        }
                        break;
                        #endregion
//Begin - 快速赛
					case (int)LbMsgType.FastMatchingQueueQueryRanking://收到快速赛排名通知
						if(CPrint.isPrint){
							UnityEngine.Debug.LogWarning("BY_UIMediator 收到 0x0d 快速赛排名通知");
						}
                            // Any exception raised while refreshing the ranking, including one
                            // from a null ranking panel, is caught, and only its stack trace is
                            // logged.
                            FastMatchRankInfo fastMatch = XConvert.ToObject<FastMatchRankInfo>(pMsg);
                            try
                            {
                                UI_FastMatchRanking.self.RefresRankingInfo(fastMatch);
                            }
                            catch (Exception e) {
								UnityEngine.Debug.LogError("BY_UIMediator  e="+e.StackTrace);
							}
						break;
					// The body is read as single bytes from offset 0. Bytes 0 and 1 are skipped,
					// byte 2 is the shot count needed for the next round, and byte 3 is the
					// elimination detail. A detail above 0 shows the result; 0 opens the
					// not-qualify UI. Both paths count one finished fast match.
					case (int)LbMsgType.FastMatchingMatchCompleteNotice://收到快速赛完成通知
						if(CPrint.isPrint){
							UnityEngine.Debug.LogWarning("BY_UIMediator 收到 0x0e 快速赛淘汰场次结束通知");
						}
                        // This clears the table's fast-match-turn flag before any UI is shown.
                        objPublicGlobal.m_bIsInFastMatchTurn = false;
                        DataInputStream fdataInput = new DataInputStream(pMsg,0);
                        fdataInput.ReadByte();
                        fdataInput.ReadByte();
                        int inextGateExpelledMessage = fdataInput.ReadByte();//下一场次所需炮弹，等于零则快速赛结束
                        int isubsequentRuleValue = fdataInput.ReadByte();//淘汰详情
                            if (isubsequentRuleValue > 0)//淘汰
                            {
                                UI_FastMatchResult.self.ShowResult(inextGateExpelledMessage, isubsequentRuleValue);
                            }
                            else  //下一场
                            {
                                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_FastMatchNotQualify);
                            }
							
							GlobalVO.CustomizeActivityManage.UpdateActivityProgress(Happy_BuYu.CustomActivity.BY_CustomizeActivityData.ActivityType.CA_FastMatchFinish , 1);
                            Task.AddTaskTimes(Task.T_NA_FastMatch_Finish_times,1);
					   break;
					// Byte 0 is skipped, and byte 1 is read as the total rounds. ShowResult gets
					// byte 2, the elimination detail, and byte 3, the total count. A detail of 1
					// also counts a champion activity; the finish activity and task are counted
					// every time.
					case (int)LbMsgType.FastMatchingFinalResultNotice://收到快速赛最终结果通知
						if(CPrint.isPrint){
							UnityEngine.Debug.LogWarning("BY_UIMediator 收到 0x0f 快速赛最终结果通知");
						}
                        objPublicGlobal.m_bIsInFastMatchTurn = false;
                        DataInputStream fdataInputw = new DataInputStream(pMsg, 0);
                        fdataInputw.ReadByte();
                        int iallWaterArmyType = fdataInputw.ReadByte();//总轮数
                        int iarrivedAtThePoint = fdataInputw.ReadByte();//淘汰详情
                        int itotalClearanceComplete = fdataInputw.ReadByte();//总场次
                        UI_FastMatchResult.self.ShowResult(iarrivedAtThePoint, itotalClearanceComplete);
                        if (iarrivedAtThePoint == 1)
                        {
                            GlobalVO.CustomizeActivityManage.UpdateActivityProgress(Happy_BuYu.CustomActivity.BY_CustomizeActivityData.ActivityType.CA_FastMatchChampion , 1);
                        }
						GlobalVO.CustomizeActivityManage.UpdateActivityProgress(Happy_BuYu.CustomActivity.BY_CustomizeActivityData.ActivityType.CA_FastMatchFinish , 1);
                        Task.AddTaskTimes(Task.T_NA_FastMatch_Finish_times,1);
                        break;
//End - 快速赛
                        #endregion
					case (int)LbMsgType.FactionMatchPractice_rank:
						// Both faction practice messages go to the same sender with their type, so
						// that sender tells them apart. The lottery result goes to the
						// seek-treasure sender.
						case (int)LbMsgType.FactionMatchPractice_result:
                                Fishery.UI_MourreSender.HandleInfoRes(pMsg, iMsgType);
                            break;
                        case (int)LbMsgType.FactionMatchPractice_lotteryResult:
                            //客户端提前领取奖品
                                Fishery.UI_SeekTreasureSender.HandleInfoRes(pMsg, iMsgType);
                            break;
                }
            }
        }

        #endregion

        #region 一般的属性和方法

        /// <summary>
        /// bLogin is set by SOCKET_GAME_RES and bInit by a successful Init. Nothing in this class
        /// clears either flag, so the setup runs at most once per instance.
        /// </summary>
        private bool bLogin = false;		//登录查看回应
        private bool bInit = false;		//初始查看按钮
        #endregion

        /// <summary>
        /// Each call retries Init until it succeeds, once the login reply has arrived.
        /// </summary>
        public void UpdateFiftyMs()
        {
            if (bLogin && !bInit)
            {
                Init();
            }
        }

        /// <summary>
        /// Needs bLogin and a gun count above 0. Without them it returns with bInit still false,
        /// and the next poll tries again. Once both hold, it registers clicks, initializes the aim
        /// and plane panels, and asks to sit in the player's own seat.
        /// </summary>
        private void Init()
        {
            BY_GamePlayerNode objPublicinstance = GDUtil.myPlay as BY_GamePlayerNode;


            BY_GameGlobalParam objPublicInstallation = GDUtil.globalParams as BY_GameGlobalParam;
            if (bLogin && objPublicinstance.currentGameGunNum > 0)
            {
                bInit = true;
                m_operationPanel.registerMouseClick(UIMediatorClick);
                m_planeInfoPanel.registerMouseClick(UIMediatorClick);
                m_playMainPanel.registerMouseClick(UIMediatorClick);

                UI_NbombAim.self.Init();
                m_planeInfoPanel.Init();

                SelectSeatReq selectSeatReq = new SelectSeatReq();
                // The request uses the player's seat both as the selected seat and as its own
                // position, cast to sbyte and byte, with a cost of 0.
                selectSeatReq.cSelectSeat = (sbyte)objPublicinstance.m_iTableNumExtra;
                selectSeatReq.cCostMoney = 0;
                selectSeatReq.cPos = (byte)objPublicinstance.m_iTableNumExtra;
                if (CPrint.isPrint)
                {
                    UnityEngine.Debug.Log("BY_UIMediator 发送 0x62 发送入座、换座请求");
                }
                DispatcherUtil.SendMsg((int)LbMsgType.SELECT_SEAT, selectSeatReq, objPublicInstallation.m_strFishChildKey);
            }
        }

        private void UIMediatorClick(GameObject go)
        {
        }


        /// <summary>
        /// Called from the local addAircraft case of a fast-match room. It requests the gun bet
        /// that the speed-match profile gives for turn 1, then switches the lock-bet, award-pool
        /// and play panels to match layouts.
        /// </summary>
        private void FastMatchAdjust()
        {
            BY_GamePlayerNode objPublicinstance = GDUtil.myPlay as BY_GamePlayerNode;

            uint uiBet = (uint)Happy_BuYu.GlobalVO.BY_SpeedMatchProfile.GetGunBetByTurn(1);
            objPublicinstance.ChangeBetReq(uiBet);

            m_lockBetPanel.MatchAdjust();
            m_awardPoolPanel.FastMatchAdjust();
            m_playMainPanel.FastMatchAdjust();
        }

        /// <summary>
        /// Daily rooms hide the infull tips and reuse the lock-bet and award-pool match
        /// adjustments, including the award pool's FastMatchAdjust, before the daily layout of the
        /// play panel.
        /// </summary>
        private void DailyMatchAdjust(){
            m_infullTipsPanel.HidePanel();

            m_lockBetPanel.MatchAdjust();
            m_awardPoolPanel.FastMatchAdjust();

            m_playMainPanel.DailyAdjust();
        }

        /// <summary>
        /// Follows the same pattern as the daily adjustment, ending with the grand-prix layout of
        /// the play panel.
        /// </summary>
        private void GrandPrixAdjust(){
            m_infullTipsPanel.HidePanel();

            m_lockBetPanel.MatchAdjust();
            m_awardPoolPanel.FastMatchAdjust();

            m_playMainPanel.GrandPrixAdjust();

        }
    }
}
