/*
 * Routes gun, shot, net and prop events for the fishing table to four sub-containers that it owns.
 * It registers them with one BY_GameContain component on the main camera. String-keyed inside
 * messages and numeric network messages are each dispatched by a switch. Most cases act on state
 * the message layer has already stored on the shared table item, such as m_lastBaseShot,
 * m_lisLastDeadFishInfo and m_lastChangeBetPos, rather than decoding pMsg. Thrown-prop effects
 * from a prop-use reply are queued with a tick countdown and released by UpdateFiftyMs, which also
 * fires the local gun each tick while auto-fire is on.
 */
using PokerCommon.MsgIntercept.Interface;
using Happy_BuYu.GlobalVO;

using PokerCommon.Util;
using PokerUtil;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
    public class BY_GunMediator : IGameLogicMediator
    {
        private const string TAG = "BY_GunMediator ";
        /// <summary>
        /// Number of 50 ms UpdateFiftyMs ticks a queued support waits before it is handed to the
        /// game container; with the value 1 it is released on the first tick after it is queued.
        /// </summary>
        public const int DELAY_GENERAL_SUPPORT_TIME = 1;
        /// <summary>
        /// These keys are public so other senders can use them; HandleInsideMsg matches the string
        /// values, not the constant names.
        /// </summary>
        public const string ATUO_FIRE = "autoFire";
        public const string NEWER_FIRE = "newerFire";
        public const string CHANGE_GUN_NEW = "chengeGunNew";

        /// <summary>
        /// While true, UpdateFiftyMs calls AttackDirectly on every tick. The autoFire inside
        /// message sets it here, but it is public, so other code can set it too.
        /// </summary>
        public bool m_bAutoFire = false;

        /// <summary>
        /// Shared component on the main camera; the constructor either creates it or reuses the one
        /// another mediator already added.
        /// </summary>
        private BY_GameContain m_gameContain = null;

        private BY_GunContain m_gunContain = new BY_GunContain();
        private BY_ShotContain m_shotContain = new BY_ShotContain();
        private BY_NetContain m_netContain = new BY_NetContain();
        private BY_PropContain m_propContain = new BY_PropContain();

        /// <summary>
        /// Parallel to m_delaySupportTime: entry n here is released when entry n there counts down
        /// to zero. Both lists are added to and removed from together, so their lengths must stay
        /// equal.
        /// </summary>
        private List<SupportGeneralInfo> m_delaySupport = new List<SupportGeneralInfo>();
        private List<int> m_delaySupportTime = new List<int>();

        /// <summary>
        /// Five fixed world positions picked by the 1-based cThrowPoint of a support-prop reply:
        /// throw point 1 gives element 0 and throw point 5 gives element 4.
        /// </summary>
        private readonly Vector3[] m_throwPoints = new Vector3[]{new Vector3(0f, -100f, -1.8f), new Vector3(-3.5f, -101, 0f), new Vector3(4f, -100f, -0.5f), new Vector3(3f, -102f, 0), new Vector3(-2f, -100.5f, 1)};

        public BY_GunMediator()
        {
            // Create-or-reuse: whichever mediator is built first adds and registers the component,
            // and later ones find it. Camera.main must exist when this runs.
            if (Camera.main.gameObject.GetComponent<BY_GameContain>() == null)
            {
                m_gameContain = Camera.main.gameObject.AddComponent<BY_GameContain>();
                BY_GameContain.SetInstance(m_gameContain);
            }
            // Reading the component again covers both branches, so m_gameContain is set whether it
            // was just added or already present.
            m_gameContain = Camera.main.gameObject.GetComponent<BY_GameContain>();
            m_gameContain.InitGunSystem(m_gunContain, m_shotContain, m_netContain, m_propContain);
        }

        #region 处理子系统消息
        /// <summary>
        /// msgContent has a different type per key and is cast directly, so a sender must pass
        /// exactly the type its case expects. Unknown keys are ignored.
        /// </summary>
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam pGP = GDUtil.globalParams as BY_GameGlobalParam;

            switch (strMsgType)
            {
                case "addAircraft":
                    // msgContent is the boxed server seat index; the gun is placed at that
                    // player's display position, and the self flag is set only when the seat
                    // equals the local player's seat.
                    int iMsgSerPos = (int)msgContent;
                    BY_GamePlayerNode player = tableItem.m_ArrSPlayers[iMsgSerPos] as BY_GamePlayerNode;
                    int iMsgDisPos = player.m_iDisplayPos;
                    m_gunContain.AddGun((int)player.m_iCurBetValue, iMsgSerPos == GDUtil.myPlay.m_iTableNumExtra, iMsgSerPos, iMsgDisPos);
                    break;
                case "removeAircraft":
                    if (CPrint.isPrint)
                        Debug.LogError("BY_GunMediator  有飞机离来了 msgContent=" + msgContent);
                    // Parsing through ToString accepts either a boxed int or a string. Both the
                    // gun and that seat's in-flight shots are removed.
                    int removePos = int.Parse(msgContent.ToString());//自己离开了，不代表别人会离开啊
                    m_gunContain.RemoveGun(removePos);
                    m_shotContain.RemoveShot(removePos);
                    break;
                case "appearGunStatus":
                    int[] statusVal = msgContent as int[];
                    // Expects an int array with at least two elements, which are passed in order
                    // to AddGunStatus.
                    m_gunContain.AddGunStatus(statusVal[0], statusVal[1]);
                    break;
                case "removeGunStatus":
                    int[] removeVal = msgContent as int[];
                    m_gunContain.RemoveGunStatus(removeVal[0], removeVal[1]);
                    break;
                case "changeSeat":
                    object[] changeSeat = msgContent as object[];
                    // Expects an object array whose first element is a boxed int server seat; the
                    // gun moves to that player's current display position.
                    int pos = (int)changeSeat[0];
                    BY_GamePlayerNode changePlayer = tableItem.m_ArrSPlayers[pos] as BY_GamePlayerNode;
                    int iPos = changePlayer.m_iDisplayPos;
                    m_gunContain.ChangeSeat(pos, iPos);
                    break;
                case "advanceMyselfShot":
                    // Fires from the seat and virtual flag recorded in m_lastBaseShot; msgContent
                    // is not used.
                    m_gunContain.GunShot(tableItem.m_lastBaseShot.iPos, false, tableItem.m_lastBaseShot.iVirtual);
                    break;
                case "setPauseFire":
                    m_gunContain.SetPauseFire((bool)msgContent);
                    break;
                case "changeBetSelf":
                    // The bet is changed before the rotation is reapplied for the local seat.
                    m_gunContain.ChangeBet(myPlay.m_iTableNumExtra);
                    m_gunContain.ReRotation(myPlay.m_iTableNumExtra);
                    break;
                case "clearSelfShot":
                    m_shotContain.ClearSelfShot();
                    break;
                case ATUO_FIRE:
                    // Only sets the flag; the actual firing happens in UpdateFiftyMs.
                    m_bAutoFire = (bool)msgContent;
                    break;
                case NEWER_FIRE:
                    m_gunContain.AttackDirectly();
                    break;
                case "ChangeSelfGunSeat":
                    m_gunContain.ChangeSelfGunSeat();
                    break;
                case CHANGE_GUN_NEW:
                    m_gunContain.ChangeGun(myPlay.m_iTableNumExtra);
                    break;
            }
        }
        #endregion

        #region 处理网络消息
        /// <summary>
        /// Only pMsg is decoded here; iLen and the dispatcher key are not used.
        /// </summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam pGP = GDUtil.globalParams as BY_GameGlobalParam;

            switch (iMsgType)
            {
                case MsgTypeDef.UDP_BASESHOTNOTIFY:     //炮弹发射广播
                    int iPos = 0;
                    UdpShotResSmall shotRes = new UdpShotResSmall();
                    // Six single bytes are read in wire order, so this order must match the
                    // sender's layout.
                    Sdk.DataInputStream ms = new Sdk.DataInputStream(pMsg, 0);
                    shotRes.cMsgType = ms.ReadByte();
                    shotRes.cShotID =  ms.ReadByte();
                    shotRes.sAngleValue =  ms.ReadByte();
                    shotRes.usShotBodyType =  ms.ReadByte();
                    shotRes.extraData =  ms.ReadByte();
                    shotRes.usBetValue =  ms.ReadByte();
                    // The seat sits in the top two bits of extraData; for example 0xC5 >> 6 = 3
                    // and 3 & 0x3 = 3 gives seat 3.
                    iPos = (shotRes.extraData >> 6) & 0x3;
                    // The local seat is skipped because the local gun fires through the
                    // advanceMyselfShot inside message. The shot drawn for other seats comes from
                    // m_lastBaseShot; the decoded struct is used only to read the seat.
                    if (iPos != player.m_iTableNumExtra)
                    {
                        m_gunContain.GunShot(tableItem.m_lastBaseShot.iPos, false, tableItem.m_lastBaseShot.iVirtual);
                    }
                    break;
                case MsgTypeDef.UDP_COMPACTSHOTREQ_RES:  //极限子弹广播
                    // A compact shot always fires with the second argument true and virtual flag
                    // 1, at the seat stored in m_lastBaseShot.
                    m_gunContain.GunShot(tableItem.m_lastBaseShot.iPos, true, 1);
                    break;
                case MsgTypeDef.UDP_FISHDEAD:        //鱼死亡通知
                    // Only the first dead-fish entry is checked for a related fish type.
                    if (tableItem.m_lisLastDeadFishInfo.Count > 0 && BY_GameGlobalParam.IsRelatedFish(tableItem.m_lisLastDeadFishInfo[0].iFishType))
                        m_shotContain.OnRelateFishDead();
                    // The net explosion is drawn here only for other players' shots.
                    if (tableItem.m_iLastPos != GDUtil.myPlay.m_iTableNumExtra)
                        m_shotContain.Explosion(tableItem.m_iLastShotId, tableItem.m_iLastPos);
                    break;
                case MsgTypeDef.UDP_USEPROP_RES:      //道具使用回应
                    UsePropReq res = XConvert.ToObject<UsePropReq>(pMsg);
                    // Low nibble is the result code and high nibble the seat; for example 0x21
                    // gives code 1 and seat 2. Any nonzero code stops all handling below.
                    int code=res.cPosResult&0x0F;
                    int isPos=res.cPosResult>>4;

                    if (code>0)     //使用失败
                        break;
                    

                    if (isPos==player.m_iTableNumExtra && res.iPropID==309)     //使用冰冻道具
                    {
                        // Only the local seat sends this follow-up freeze request, tagged with its
                        // current main shot ID, on the fish child dispatcher key.
                        UdpFreezeReqDef freezeReq=new UdpFreezeReqDef();
                        freezeReq.cShotID=(byte)player.GetShotMainID();
                        freezeReq.cPos=(byte)player.m_iTableNumExtra;
                        freezeReq.cMsgType=MsgTypeDef.UDP_FREEZEREQ_RES;
                        DispatcherUtil.SendMsg(MsgTypeDef.UDP_FREEZEREQ_RES,freezeReq,pGP.m_strFishChildKey);
                    }

                    // There is no seat check, so a throw by any seat is queued and is released
                    // later by UpdateFiftyMs.
                    if (res.iPropID == 368)     //投掷道具
                    {
                        SupportGeneralInfo spInfo = new SupportGeneralInfo();
                        spInfo.iPropId = res.iPropID;
                        spInfo.iPos = isPos;
                        // The extra data is in hundredths. For example, sExtraDataA 250 and
                        // sExtraDataB -120 give x 2.5 and z -1.2, with height fixed at -97.5.
                        spInfo.position = new Vector3(res.sExtraDataA / 100f, -97.5f, res.sExtraDataB / 100F);
                        spInfo.iPower = res.iExtraDataC;
                        spInfo.supportType = BY_GameGlobalParam.SupportClassType.SUPPORT_NUCLEAR;
                        m_delaySupport.Add(spInfo);
                        m_delaySupportTime.Add(DELAY_GENERAL_SUPPORT_TIME);
                    }

                    //使用了炸弹。。播放炸弹音效
                    if (isPos==player.m_iTableNumExtra && res.iPropID==310)
                    {
                        // Only the local seat using prop 310 plays the sound.
                        PokerCommon.Music.MusicManage.PlayMusicByNum("login_6", PokerCommon.Music.MusicManage.AudioSourceType.Type_Sound);
                    }

                    break;
                case MsgTypeDef.UDP_KICKOUT:        //踢除
                    if (CPrint.isPrint)
                        Debug.LogWarning("BY_GunMediator 收到 0x1a 踢除玩家消息");
                    KickOutFishServerDef kickInfo = XConvert.ToObject<KickOutFishServerDef>(pMsg);
                    // Kick notices for other seats are ignored.
                    if (kickInfo.cPos == GDUtil.myPlay.m_iTableNumExtra)
                    {
                        // If the local player is already flagged dead, the whole kick is skipped,
                        // including the prop cleanup below.
                        if (Happy_BuYu.GlobalVO.BY_GlobalData.g_bPlayerDead)
                        {
                            return;
                        }
                        else
                        {
                            // Each known type shows its own exit alert. Type 2 also saves
                            // BY_playerKicked = 1 to PlayerPrefs. An unlisted type shows nothing,
                            // but props are still destroyed below.
                            switch (kickInfo.cType)
                            {
                                case 1:     //超出最大有效倍率
                                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_041"), null, true);
                                    break;
                                case 2:      //由于长时间未操作
                                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_042") + ",0x1a type=2", null, true);
                                    PlayerPrefs.SetInt("BY_playerKicked", 1);
                                    PlayerPrefs.Save();

                                    break;
                                case 3:     //播放配置文件中设置的动画的时候鱼线被绞住，踢除
                                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_043"), null, true);
                                    break;
                                case 4:   // 禁止用户进入游戏
                                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_044"), null, true);
                                    break;
                                case 5:   // TCP断线
                                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_045"), null, true);
                                    break;
                                case 6:		//转桌清除黑名单
                                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_046"), null, true);
                                    break;
                            }

                            m_propContain.AllDestroy();
                        }
                    }
                    break;

                case MsgTypeDef.UDP_CHRMAGNIFICATION_RES:		//改变炮台倍率
                    // The seat whose bet changed is taken from the table item, not from pMsg.
                    m_gunContain.ChangeBet(tableItem.m_lastChangeBetPos);
                    break;

                case MsgTypeDef.UDP_USESUPPORTPROPREQ_RES:       //使用特殊炮台回应
                    RealseFishReq res99 = XConvert.ToObject<RealseFishReq>(pMsg);
                    // Failures for other seats are dropped. Successes for any seat, and the local
                    // seat's failures, go on.
                    if (res99.cPos != player.m_iTableNumExtra && res99.cErrorType != 0)
                    {
                        break;
                    }
                    if (res99.cErrorType != 0)       //道具使用失败了
                    {
                        switch (res99.cErrorType)
                        {
                            case 1:     //余额不足
                                // Each error code shows its own tip through an inside message on
                                // the fish child key; unlisted codes show nothing.
                                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_178"), pGP.m_strFishChildKey);
                                break;
                            case 2:      //背包无此道具（此错误码暂时未使用）
                                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_179"), pGP.m_strFishChildKey);
                                break;
                            case 3:      //炮台状态错误
                                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_180"), pGP.m_strFishChildKey);
                                break;
                            case 4:      //玩家金供5赔之下
                                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_181"), pGP.m_strFishChildKey);
                                // Ticks are 100 ns, so dividing by 10000 gives milliseconds; this
                                // records when the lock was set.
                                player.m_iLastUseGourdTime=DateTime.UtcNow.Ticks / 10000;
                                player.m_bLockUseGourd=true;
                                break;
                        }
                    }
                    else//炮台有效
                    {
                        SupportGeneralInfo spInfo = new SupportGeneralInfo();
                        spInfo.iPropId = res99.usUseID;
                        spInfo.iPos = res99.cPos;
                        // cThrowPoint must be 1 to 5, or the array index is out of range.
                        spInfo.position =m_throwPoints[res99.cThrowPoint-1];
                        // Only 364 sets a support type; other IDs keep the struct's default.
                        // Unlike thrown props, this support is added at once with no tick delay.
                        switch (res99.usUseID)      //*此道具的ID值,参见gameServer/Props.xml
                        {
                            case 364:
                                spInfo.supportType = BY_GameGlobalParam.SupportClassType.SUPPORT_GUARD;
                                break;
                        }
                        m_gameContain.AddSupportGeneralInfo(spInfo);
                    }
                    break;

                case MsgTypeDef.UDP_TOLLGATENOTICE:     //关卡通知
                    UdpTollGateNoticeDef tollNotice = XConvert.ToObject<UdpTollGateNoticeDef>(pMsg);
                    // The low two bits of cShowEffect are the end flag; only 0, a cleared level,
                    // picks up every item.
                    byte endFlag = (byte)(tollNotice.cShowEffect & 0x0003);     //结束标志
                    if (endFlag == 0)       //过关
                        m_propContain.AutoPickUpAllItem();       //把执行了的全捡了
                    break;
                case MsgTypeDef.UDP_USEEQUIPMENTREQ_RES:    //0x61装备使用回应
                    UseEquipmentReq resChange = XConvert.ToObject<UseEquipmentReq>(pMsg);
                    if (resChange.cErrorType == 0)
                    {
                        // On success the gun changes at the seat in the reply, which can be any
                        // player.
                        m_gunContain.ChangeGun(resChange.cPos);
                    }
                    break;
            }
        }
        #endregion

        #region 处理每50ms的刷新
        /// <summary>
        /// Runs every 50 ms: it counts down queued supports, releases them, then handles auto-fire.
        /// </summary>
        public void UpdateFiftyMs()
        {
            for (int n = 0; n < m_delaySupportTime.Count; n++)
            {
                // Each entry loses one tick per call; at zero or below it is handed to the game
                // container.
                m_delaySupportTime[n]--;
                if (m_delaySupportTime[n] <= 0)
                {
                    m_gameContain.AddSupportGeneralInfo(m_delaySupport[n]);
                    // Nuclear supports need nothing more here; mine supports also make the owning
                    // seat's gun throw a mine.
                    switch (m_delaySupport[n].supportType)
                    {
                        case BY_GameGlobalParam.SupportClassType.SUPPORT_NUCLEAR:
                            break;
                        case BY_GameGlobalParam.SupportClassType.SUPPORT_MINE:
                            m_gunContain.ThrowMine(m_delaySupport[n].iPos);
                            break;
                    }
                    // The pair is removed together and n steps back, so the entry that shifts into
                    // slot n is not skipped. For example, two entries that both reach zero are
                    // both released in the same tick.
                    m_delaySupport.RemoveAt(n);
                    m_delaySupportTime.RemoveAt(n);
                    n--;
                }
            }

            if (m_bAutoFire)
                m_gunContain.AttackDirectly();

            if (BY_UIMediator.Instance.m_speakPanel.GetIsInPut() || (UI_Chat.self != null && UI_Chat.self.GetIsInPut()))
                return;
        }
        #endregion
    }
}
