/*
 * Chooses background music and sound effects from the same inside and network events the other
 * mediators handle. It reads state left on the shared table item. It counts giant fish on screen
 * to switch between an attack track and the room's normal track "bgm_<n>", where n is taken from
 * the room type on joining. A fast-match login sets a flag that keeps the attack track from
 * starting after that.
 */
using PokerCommon.MsgIntercept.Interface;
using Happy_BuYu.GlobalVO;

using PokerCommon.Music;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;


using System;
using System.Collections.Generic;

namespace Happy_BuYu.Game
{
    public class BY_MusicMediator : IGameLogicMediator
    {
        private const string TAG = "BY_MusicMediator ";

        /// <summary>
        /// Not changed in this file; while it is nonzero the attack track cannot start.
        /// </summary>
        public int m_iCurGoldFishNum = 0;	 //屏幕上有的8级鱼，9级鱼的数量
        /// <summary>
        /// Goes up on each addGaintFish and down on each removeGaintFish, clamped at zero.
        /// </summary>
        public int m_iCurAttackFishNum = 0;
        /// <summary>
        /// Number appended to "bgm_" to name the normal background track.
        /// </summary>
        public int m_iCurBackMusic = 0;      //当前的背景音乐
        /// <summary>
        /// Once set by a fast-match login it is never cleared in this file, so the attack track
        /// stays off after that.
        /// </summary>
        private bool m_bIsFastMatchEnd=false;       //是否是快速开始结束

        public BY_MusicMediator()
        {

        }

        #region 处理子系统消息
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            BY_GameGlobalParam pGP = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            switch (strMsgType)
            {
                case "goldReachTarget":
                    break;
                case "advanceMyselfShot":
                    HandleShotMusic();
                    break;
                case "addGaintFish":
                    // Every giant fish is counted, even those that do not change the music, so the
                    // matching removal keeps the count balanced.
                    m_iCurAttackFishNum++;

                    // A fish worth under 300 by its tax-free gold value, or any fish after a fast
                    // match, leaves the music unchanged.
                    if (BY_FishProfiles.GetFishGoldNumWithoutTax((int)msgContent) < 300 || m_bIsFastMatchEnd)
                        break;
                    
                    // The attack track starts only for the first giant fish on screen. For
                    // example, a second one arriving while the first is alive does not restart it.
                    if (m_iCurAttackFishNum == 1 && m_iCurGoldFishNum == 0)
                        MusicManage.PlayMusicByNum ("by_bg_attackfish");

                    break;
                case "removeGaintFish":
                    m_iCurAttackFishNum--;
                    // Clamping stops extra removals from going negative. Normal music resumes
                    // whenever the count reaches zero, even if the attack track never started.
                    if (m_iCurAttackFishNum <= 0)
                    {
                        m_iCurAttackFishNum = 0;
                        HandleNormalBgMusic();
                    }
                    break;
            }
        }
        #endregion

        #region 处理网络消息
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            BY_GameGlobalParam pGP = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            switch (iMsgType)
            {
                case MsgTypeDef.UDP_GETJOINROOM:     //登录子端口回应
                    // Reapplies the stored music on/off setting when the room is joined.
                    MusicManage.SetMusicOnOff(MusicManage.GetMusicOnOff());
                    // The room type picks the track suffix, and types 6 and 8 both use 3. For
                    // example, room type 6 plays "bgm_3" and room type 2 plays "bgm_2".
                    m_iCurBackMusic = (int)pGP.m_iRoomType;
                    if (m_iCurBackMusic == 6 || m_iCurBackMusic == 8)
                    { m_iCurBackMusic = 3; }
                    else if (m_iCurBackMusic == 8)
                        m_iCurBackMusic = 5;
                    HandleNormalBgMusic();
                    break;
                case MsgTypeDef.UDP_TOLLGATENOTICE:     //关卡通知
                    // The rest music plays only when the screen status shows all fish leaving.
                    if (tableItem.m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE)
                        MusicManage.PlayMusicByNum("by_rest");
                    break;
                case MsgTypeDef.UDP_FISHDEAD:        //鱼死亡通知
                case MsgTypeDef.UDP_PROPFISHDEAD:        //鱼死亡通知
                case MsgTypeDef.UDP_SHOTNETBROADCAST:   //炸弹炸鱼整数通知（手机奖金期）
                    HandleFishDeadMusic();
                    break;
                case MsgTypeDef.UDP_CHRMAGNIFICATION_RES:		//修改倍率通知
                    MusicManage.PlayMusicByNum("gunchange");
                    break;

                case MsgTypeDef.UDP_USEPROP_RES:        //冰冻道具的播放
                    UsePropReq reqP = XConvert.ToObject<UsePropReq>(pMsg);
                    // Same nibble split as the prop reply: the high nibble is the seat and the low
                    // nibble the result code. It plays only for a successful local use.
                    if ((reqP.cPosResult >> 4) == myPlay.m_iTableNumExtra && (reqP.cPosResult & 0x0F) == 0)
                    {
                        MusicManage.PlayMusicByNum("ice_ready");
                    }
                    break;
                case MsgTypeDef.UDP_GUNSTATUSNOTICE:
                    GunStatusAppearNoticeDef gunStatus = XConvert.ToObject<GunStatusAppearNoticeDef>(pMsg);
                    // Seven bits starting at bit 23 give the status type. For example, iExtraData
                    // = 5 << 23 gives 5 and plays "gun_status_5". Pairs 1/3, 2/4 and 9/10 share
                    // fixed clips.
                    int iType = (int)((gunStatus.iExtraData >> 23) & 0x7F);
                    switch (iType)
                    {
                        case 1:
                        case 3:
                            MusicManage.PlayMusicByNum("gun_status_3");
                            break;
                        case 2:
                        case 4:
                            MusicManage.PlayMusicByNum("gun_status_0_bak");
                            break;
                        case 9:
                        case 10:
                            MusicManage.PlayMusicByNum("gun_status_2_bak");
                            break;
                        default:
                            MusicManage.PlayMusicByNum("gun_status_" + iType);
                            break;
                    }
                    break;
                case MsgTypeDef.UDP_FISHCREATE:
                    // The type is read from the last special fish creation stored on the table
                    // item.
                    switch (tableItem.m_lastSpeFishCreate.iFishType)
                    {
                        case 1000:
                        case 1001:
                        case 1002:
                            MusicManage.PlayMusicByNum("by_fishappear_spe");
                            break;
                    }
                    break;
                case MsgTypeDef.UDP_FASTLOGINSUC:		//快速匹配登录成功
                    MusicManage.PlayMusicByNum("by_com_fastmatch");
                    m_bIsFastMatchEnd=true;
                    break;
            }
        }
        #endregion

        #region 处理每50ms的刷新
        public void UpdateFiftyMs()
        {
        }
        #endregion

        #region 处理背景歌曲
        private void HandleNormalBgMusic()
        {
            MusicManage.PlayMusicByNum("bgm_" + m_iCurBackMusic);
        }

        private void HandleShotMusic()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            // Only a shot whose virtual flag is 1 plays the sound.
            if (tableItem.m_lastBaseShot.iVirtual == 1) //自己角色
                MusicManage.PlayMusicByNum("gunShot");
        }

        #region 

        /// <summary>
        /// Plays the death sound of the highest-priced fish in the last dead list. Price comes from
        /// the fish profile with fixed overrides. For example, a list of types 27 and 55 gives
        /// prices 150 and 1000, so type 55 is chosen. The strict comparison keeps the earliest fish
        /// on ties. If no price is above 0, the chosen type stays 0.
        /// </summary>
        private void HandleFishDeadMusic()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GameGlobalParam pGP = GDUtil.globalParams as BY_GameGlobalParam;
            bool isDouble = false;
            bool isBoss = false;
            List<LogicFishDeadInfo> deadIn = tableItem.m_lisLastDeadFishInfo;
            if (deadIn.Count <= 0)
                return;

            int tempIndex = 0;
            int firstGold = 0;
            int first = 0;
            int iPrice = 0;
            for (int n = 0; n < deadIn.Count; n++)
            {
                // Type 29 anywhere in the list marks the batch, and that stops non-boss sounds
                // below.
                if (deadIn[n].iFishType == 29)
                    isDouble = true;
                iPrice = BY_FishProfiles.GetFishGoldNum(deadIn[n].iFishType);
                if (deadIn[n].iFishType == 27)  //狂暴虎鲸
                    iPrice = 150;
                
                if ((deadIn[n].iFishType == 55) || deadIn[n].iFishType == 32)   //舰队  狂鲨
                {
                    iPrice = 1000;
                }

                if (deadIn[n].iFishType == 1000 || deadIn [n].iFishType == 1001 || deadIn [n].iFishType == 57)
                {
                    iPrice = 1;
                }
                
                if (iPrice > firstGold)
                {
                    firstGold = iPrice;
                    tempIndex = n;
                    first = deadIn[n].iFishType;
                }
            }

            if (BY_GameGlobalParam.IsBossFish(first))
            {
                isBoss = true;
            }
     
            // A boss always plays. Otherwise the sound plays only if the last kill was by the
            // local seat and no type 29 was in the batch.
            if (!isBoss)
            {
                if (tableItem.m_iLastPos != GDUtil.myPlay.m_iTableNumExtra || isDouble)
                    return;
            }
            MusicManage.PlayMusicByNum(BY_FishProfiles.GetFishMusicDead(first));
        }
        #endregion   

        #region 道具爆炸音效

        private void HandlePropAppearMusic()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GameGlobalParam pGP = GDUtil.globalParams as BY_GameGlobalParam;
            List<LogicFishDeadInfo> deadIn = tableItem.m_lisLastDeadFishInfo;

            for (int n = 0; n < deadIn.Count; n++)
            {
                if ((deadIn[n].iPropOneId == 0 && deadIn[n].iPropTwoId == 0 && deadIn[n].iEquipmentID == 0)==false)
                {
                    return;
                }
            }

        }
        #endregion
        #endregion

    }
}
