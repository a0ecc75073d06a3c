/*
 * Tutorial numb fish that, when this player's kill dropped prop 323, lists nearby fish into an
 * area-effect request and then waits stunned before dying. Dead first copies the matching death
 * record via HandDropAdvance, which sets m_bExpolorId; Electric then reads that flag, and the fish
 * joins the player's numb-fish list. SpasticityUpdate counts m_iDeadDelay down and hands off to
 * HandleDead once StopSpasticity has run or a timeout passes. HandleDrop later pays out the
 * remaining drops.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using PokerCommon.Music;

namespace Happy_BuYu.NewComerTeach
{
    // 麻痹鱼
    public class Teach_NumbFish : Teach_FishBase
    {
        /// <summary>
        /// Set by HandDropAdvance when the kill was this player's and dropped prop 323;
        /// NormalUpdate clears it every normal frame, and Electric does nothing without it.
        /// </summary>
        public bool m_bExpolorId;
        private bool m_bIsAlreadyElectric;
        /// <summary>
        /// Radii are in 1200-wide design units and are scaled to the screen in Electric: 1000 on a
        /// 1920-wide screen is 1000 * 1920 / 1200 = 1600 pixels.
        /// </summary>
        public int m_iRadius = 1000;
        public int m_iRadiusNoElectric = 50;
        /// <summary>
        /// Cap on the fish entries written after the request header.
        /// </summary>
        private readonly int m_iMaxElectricNum = 30;
        /// <summary>
        /// Ticks of stun before death once StopSpasticity has run; Dead also passes it on as the
        /// death delay.
        /// </summary>
        private readonly int m_iElectricAniTime = 30;
        /// <summary>
        /// Extra ticks past zero that SpasticityUpdate waits for StopSpasticity before dying
        /// anyway.
        /// </summary>
        private readonly int m_iLeaveTime = 60;
        /// <summary>
        /// Reused copy of this fish's death record; if no record matches, fields from an earlier
        /// death stay in place.
        /// </summary>
        private LogicFishDeadInfo m_deadInfo = new LogicFishDeadInfo();

        protected override void NormalUpdate()
        {
            base.NormalUpdate();
            m_bExpolorId = false;
        }

        public override void DeadUpdate()
        {
            base.DeadUpdate();
            // Electric entries for this fish are cleared from the shot container from the first
            // dead tick onward.
            if (m_iCurDeadTime >= 1)
            {
                Teach_ShotContain.m_instance.ClearElectric(m_iMainID);
            }
        }

        public override void Dead(bool bMan, int iExtraMoney, int iDeadDelay)
        {
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            // Any delay the caller passed is replaced by the electric animation time.
            iDeadDelay = m_iElectricAniTime;
            // Must run before Electric, which checks the m_bExpolorId flag this sets.
            HandDropAdvance();
            base.Dead(bMan, iExtraMoney, iDeadDelay);
            player.m_listNumbFishInfo.Add(this);
            Electric();
            Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[11]);
            Teach_FishContain.m_animManage.ChangeSpeed(this, 1f);
        }

        /// <summary>
        /// Ends the stun wait: 30 more ticks normally, or none when bIsDeadNow is set.
        /// </summary>
        public void StopSpasticity(bool bIsDeadNow = false)
        {
            m_bIsAlreadyElectric = true;
            m_iDeadDelay = m_iElectricAniTime;
            if (bIsDeadNow)
            {
                m_iDeadDelay = 0;
            }
            MusicManage.PlayMusicByNum("hit_lightning", -1);
        }

        public override void SpasticityUpdate()
        {
            m_iDeadDelay--;
            // Dies when the delay runs out after StopSpasticity, or as a timeout once the delay
            // falls below -m_iLeaveTime. Starting from 30 without StopSpasticity, that point is
            // -61, reached 91 ticks in.
            if ((m_iDeadDelay <= 0 && m_bIsAlreadyElectric) || m_iDeadDelay + m_iLeaveTime < 0)
            {
                // If the change to dead status is refused, the check repeats next tick with the
                // delay still falling.
                if (!ChangeFishStatus(FishStatus.DEAD_FISH_STATUS))
                {
                    return;
                }
                HandleDead(m_bMan, m_iExtraMoney);
                Teach_FishContain.m_animManage.ChangeSpeed(this, Teach_FishAnimManage.speed_FishAni);
            }
        }

        private void Electric()
        {
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            if (!m_bExpolorId)
            {
                return;
            }
            List<Teach_FishBase> electricFishes = new List<Teach_FishBase>();
            List<Teach_FishBase> nearFishes = new List<Teach_FishBase>();
            List<Teach_FishBase> allFishes = Teach_FishContain.m_instance.m_lisFishs;
            // Fish are tested in gun-camera screen pixels against this fish's screen point.
            Vector3 screenPos = Teach_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            CollisionPoint center = new CollisionPoint();
            center.x = (int)screenPos.x;
            center.y = (int)screenPos.y;
            int radius = m_iRadius * BY_GlobalData.w_Screen / 1200;
            int radiusNoElectric = m_iRadiusNoElectric * BY_GlobalData.w_Screen / 1200;
            for (int i = 0; i < allFishes.Count; i++)
            {
                // Stops once more than 30 fish are collected, so at most 31 are gathered, which
                // still fits the 5-bit count below.
                if (electricFishes.Count > 30)
                {
                    break;
                }
                Teach_FishBase fish = allFishes[i];
                // Types marked as outside the area effect are never listed.
                if (BY_GameGlobalParam.IsOutAOE(fish.m_iFishType))
                {
                    continue;
                }
                // A fish within the small no-electric radius is left out here, so the count sent
                // is the number of fish listed.
                if (BY_FishCollision.PtInCircle(fish.GetCollision(), center, radius)
                    && !BY_FishCollision.PtInCircle(fish.GetCollision(), center, radiusNoElectric))
                {
                    electricFishes.Add(fish);
                }
                // Fish inside the small radius go to nearFishes instead.
                if (BY_FishCollision.PtInCircle(fish.GetCollision(), center, radiusNoElectric))
                {
                    nearFishes.Add(fish);
                }
            }

            int shotLevel = Teach_ShotContain.m_instance.GetShotLevlByID(m_iShotId);
            BombFishReq req = new BombFishReq();
            req.cMsgType = 41;
            req.cShotId = (byte)player.GetShotMainID();
            req.sPropId = 323;
            // Packs the player's seat above bit 5 and the fish count in the low five bits; seat 2
            // with 7 fish gives 2 << 5 | 7 = 71.
            req.cPosAndcNum = (byte)(player.m_iTableNumExtra << 5 | electricFishes.Count);
            req.iNumbFishMain = (uint)m_iMainID;
            req.cPower = (byte)shotLevel;
            // Sorted by ascending m_iGold with Compare, so when the list is capped below, the
            // lowest-gold fish are the ones kept.
            electricFishes.Sort(Compare);
            List<object> msgList = new List<object>();
            msgList.Add(req);
            int count = electricFishes.Count;
            if (count > m_iMaxElectricNum)
            {
                count = m_iMaxElectricNum;
            }
            for (int i = 0; i < count; i++)
            {
                // Fish within the small radius were left out when gathered, so none matches here.
                for (int j = 0; j < nearFishes.Count; j++)
                {
                    if (electricFishes[i].m_iMainID == nearFishes[j].m_iMainID && electricFishes[i].m_iSubID == nearFishes[j].m_iSubID)
                    {
                        continue;
                    }
                }
                // Each listed fish becomes one dead-fish entry after the header, in sorted order.
                UdpShotDeadFishInfoDef deadFish = new UdpShotDeadFishInfoDef();
                deadFish.sFishType = (ushort)electricFishes[i].m_iFishType;
                deadFish.iFishMainID = (uint)electricFishes[i].m_iMainID;
                deadFish.cFishSubID = (byte)electricFishes[i].m_iSubID;
                deadFish.cExtraInfo = 0;
                msgList.Add(deadFish);
            }
            // With no fish in range, the stun ends after the normal 30 ticks rather than waiting
            // for the timeout.
            if (electricFishes.Count <= 0)
            {
                StopSpasticity(false);
            }
        }

        /// <summary>
        /// Orders by m_iGold ascending: returns 1 when fish1 has more, 0 when equal and -1 when
        /// less.
        /// </summary>
        public int Compare(Teach_FishBase fish1, Teach_FishBase fish2)
        {
            if (fish1.m_iGold > fish2.m_iGold)
            {
                return 1;
            }
            if (fish1.m_iGold == fish2.m_iGold)
            {
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Copies the death record whose main and sub IDs match this fish from the table's last
        /// dead-fish list, stopping at the first match. When either prop slot holds 323 and the
        /// last kill's seat is this player's, it sets m_bExpolorId and fills a pick request with
        /// that slot's click ID, with slot one taking precedence.
        /// </summary>
        private void HandDropAdvance()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            List<LogicFishDeadInfo> deadInfos = tableItem.m_lisLastDeadFishInfo;
            for (int i = 0; i < deadInfos.Count; i++)
            {
                if (deadInfos[i].iMainID == m_iMainID && deadInfos[i].iSubID == m_iSubID)
                {
                    m_deadInfo.iMainID = deadInfos[i].iMainID;
                    m_deadInfo.iSubID = deadInfos[i].iSubID;
                    m_deadInfo.iFishType = deadInfos[i].iFishType;
                    m_deadInfo.iPropOneId = deadInfos[i].iPropOneId;
                    m_deadInfo.iPropOneNum = deadInfos[i].iPropOneNum;
                    m_deadInfo.iPropOneClickId = deadInfos[i].iPropOneClickId;
                    m_deadInfo.iPropTwoId = deadInfos[i].iPropTwoId;
                    m_deadInfo.iPropTwoNum = deadInfos[i].iPropTwoNum;
                    m_deadInfo.iPropTwoClickId = deadInfos[i].iPropTwoClickId;
                    m_deadInfo.iEquipmentID = deadInfos[i].iEquipmentID;
                    m_deadInfo.iEquipClickID = deadInfos[i].iEquipClickID;
                    m_deadInfo.iExtraGoldNum = deadInfos[i].iExtraGoldNum;
                    m_deadInfo.sPropID1Extra = deadInfos[i].sPropID1Extra;
                    m_deadInfo.sPropID2Extra = deadInfos[i].sPropID2Extra;
                    m_deadInfo.bDoubleMatchScore = deadInfos[i].bDoubleMatchScore;
                    break;
                }
            }
            if (m_deadInfo.iPropOneId == 323 || m_deadInfo.iPropTwoId == 323)
            {
                if (tableItem.m_iLastPos == player.m_iTableNumExtra)
                {
                    m_bExpolorId = true;
                    PickPropReq req = new PickPropReq();
                    req.cMsgType = 25;
                    req.cPos = (byte)tableItem.m_iLastPos;
                    if (m_deadInfo.iPropOneId == 323)
                    {
                        req.iClickId = (short)m_deadInfo.iPropOneClickId;
                    }
                    else if (m_deadInfo.iPropTwoId == 323)
                    {
                        req.iClickId = (short)m_deadInfo.iPropTwoClickId;
                    }
                }
            }
        }

        /// <summary>
        /// Works like the group drop but reads m_deadInfo and the table's last seat and shot. Prop
        /// 323 is left out because it is the one that triggers Electric, and equipment always drops
        /// as a count of 1.
        /// </summary>
        protected override void HandleDrop(int iExtraMoney)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            PropGeneralInfo propInfo = null;
            Vector3 pos = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            pos = new Vector3(pos.x * 1200f / BY_GlobalData.w_Screen - 600f, pos.y * 720f / BY_GlobalData.h_Screen - 360f, 0f);
            if (m_deadInfo.iPropOneId != 0 && m_deadInfo.iPropOneId != 323)
            {
                propInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                propInfo.iPos = tableItem.m_iLastPos;
                propInfo.position = pos;
                propInfo.iPropId = m_deadInfo.iPropOneId;
                propInfo.iPropNum = m_deadInfo.iPropOneNum;
                propInfo.iShotId = tableItem.m_iLastShotId;
                propInfo.iClickId = m_deadInfo.iPropOneClickId;
                propInfo.m_bDisplayGoldNum = false;
                propInfo.m_iExtraData = m_deadInfo.sPropID1Extra;
                propInfo.iFishType = m_deadInfo.iFishType;
                Teach_GameContain.Instance().AddPropGeneralInfo(propInfo);
            }
            if (m_deadInfo.iPropTwoId != 0 && m_deadInfo.iPropTwoId != 323)
            {
                propInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                propInfo.iPos = tableItem.m_iLastPos;
                propInfo.position = pos + new Vector3(100f, 0f, 0f);
                propInfo.iPropId = m_deadInfo.iPropTwoId;
                propInfo.iPropNum = m_deadInfo.iPropTwoNum;
                propInfo.iShotId = tableItem.m_iLastShotId;
                propInfo.iClickId = m_deadInfo.iPropTwoClickId;
                propInfo.m_bDisplayGoldNum = false;
                propInfo.m_iExtraData = m_deadInfo.sPropID2Extra;
                propInfo.m_bIsDelayShow = false;
                propInfo.iFishType = m_deadInfo.iFishType;
                Teach_GameContain.Instance().AddPropGeneralInfo(propInfo);
            }
            if (m_deadInfo.iEquipmentID != 0)
            {
                propInfo = Teach_GameContain.Instance().GetIdlePropGeneral();
                propInfo.iPos = tableItem.m_iLastPos;
                propInfo.position = pos + new Vector3(50f, 100f, 0f);
                propInfo.iPropId = m_deadInfo.iEquipmentID;
                propInfo.iPropNum = 1;
                propInfo.iShotId = tableItem.m_iLastShotId;
                propInfo.iClickId = m_deadInfo.iEquipClickID;
                propInfo.m_bDisplayGoldNum = false;
                propInfo.iFishType = m_deadInfo.iFishType;
                Teach_GameContain.Instance().AddPropGeneralInfo(propInfo);
            }
        }
    }
}
