/*
 * Chooses and plays tutorial sound effects and background music from the shared table state, as a
 * lazily created singleton. Its handlers read the last shot or the last dead-fish list from
 * GDUtil.tableItem. They must be called only after that state has been filled for the current
 * event. The message and frame hooks of the mediator interface do nothing here.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.MsgIntercept.Interface;
using Happy_BuYu.Data;
using PokerCommon.Util;
using Happy_BuYu.Game;
using PokerCommon.Music;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_MusicMediator : IGameLogicMediator
    {
        private const string TAG = "BY_MusicMediator ";
        public static Teach_MusicMediator m_Instance;
        public static Teach_MusicMediator Instance { get { return m_Instance; } }

        public int m_iCurGoldFishNum = 0;
        public int m_iCurAttackFishNum = 0;
        public int m_iCurBackMusic = 0;
        private bool m_bIsFastMatchEnd = false;

        public static Teach_MusicMediator CreateInstance()
        {
            if (m_Instance == null)
                m_Instance = new Teach_MusicMediator();
            return m_Instance;
        }

        public static void ReleaseInstance()
        {
            if (m_Instance != null)
            {
                m_Instance = null;
            }
        }

        #region 消息处理
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
        }

        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
        }
        #endregion

        public void HandleNormalBgMusic()
        {
            
            // Music ids are formed as bgm_ plus the current index, so m_iCurBackMusic 2 plays
            // bgm_2.
            MusicManage.PlayMusicByNum("bgm_" + m_iCurBackMusic, -1);
        }

         public void HandleShotMusic()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            // Only a shot whose iVirtual is 1 plays the gun sound, and other shots are silent.
            if (tableItem.m_lastBaseShot.iVirtual == 1)
                MusicManage.PlayMusicByNum("gunShot", -1);

        }

        /// <summary>
        /// Picks the dead fish with the highest gold multiple and plays its death sound. Some types
        /// replace the profile multiple: special_crab_attack counts 150, king_bear and dragon_new
        /// 1000, and bomb, bomb_boss and stuff_treasure 1. The comparison is strict, so on a tie
        /// the earlier fish wins. For example, a 20x fish followed by a king_bear picks the
        /// king_bear at 1000.
        /// </summary>
        public void HandleFishDeadMusic()
        {
            BY_GameTableItem tableItem = (GDUtil.tableItem as BY_GameTableItem);
            BY_GameGlobalParam gameGlobalParam = (GDUtil.globalParams as BY_GameGlobalParam);

            bool iVirtual = false;
            bool bIsBossFish = false;
            List<LogicFishDeadInfo> tempList = tableItem.m_lisLastDeadFishInfo;


            // An empty list returns before any sound is chosen. If no fish has a positive
            // multiple, the chosen type stays 0.
            if (tempList.Count <= 0)
                return;
            int iMaxIndex = 0;
            int iMaxMultiple = 0;
            int fishMultiple = 0;
            int iFishMaxType = 0;
            for (int i = 0; i < tempList.Count; i++)
            {
               if (tempList[i].iFishType == (int)FishTypeDef.magic_wand)
                {
                    iVirtual = true;
                }
               fishMultiple = BY_FishProfiles.GetFishGoldNum(tempList[i].iFishType);
               if (tempList[i].iFishType == (int)FishTypeDef.special_crab_attack)
               {
                   fishMultiple = 150;
               }
               if (tempList[i].iFishType == (int)FishTypeDef.king_bear || tempList[i].iFishType == (int)FishTypeDef.dragon_new)
                   fishMultiple = 1000;
               if (tempList[i].iFishType == (int)FishTypeDef.bomb || tempList[i].iFishType == (int)FishTypeDef.bomb_boss || tempList[i].iFishType == (int)FishTypeDef.stuff_treasure)
               {
                   fishMultiple = 1;
               }
     
                if (fishMultiple > iMaxMultiple)
                {
                    iMaxMultiple = fishMultiple;
                  iMaxIndex = i;
                    iFishMaxType = tempList[i].iFishType;
                }
            }
            if (BY_GameGlobalParam.IsBossFish(iFishMaxType))
                bIsBossFish = true;
            // A boss always plays. Any other fish plays only when the last position equals the
            // local player's m_iTableNumExtra and no magic_wand is among the dead.
            if (!bIsBossFish)
                if (tableItem.m_iLastPos != GDUtil.myPlay.m_iTableNumExtra || iVirtual)
                    return;

            MusicManage.PlayMusicByNum(BY_FishProfiles.GetFishMusicDead(iFishMaxType), -1);

        }

        public void HandlePropAppearMusic()
        {
            BY_GameTableItem tableItem = (GDUtil.tableItem as BY_GameTableItem);
            BY_GameGlobalParam gameGlobalParam = (GDUtil.globalParams as BY_GameGlobalParam);

            List<LogicFishDeadInfo> tempList = tableItem.m_lisLastDeadFishInfo;
            for (int i = 0; i < tempList.Count; ++i)
            {
                if (tempList[i].iPropOneId != 0 || tempList[i].iPropTwoId != 0 || tempList[i].iEquipmentID != 0)
                    return;
            }
        }

        #region 帧更新
        public void UpdateFiftyMs() 
        {
        }
        #endregion
    }
}
