/*
 * Builds a composite fish from a body whose integer-named children mark where member fish go, then
 * forwards hit, pause, freeze, death and cleanup calls to those members. SetFishInfo must run
 * first: it fills m_lisFish and picks m_iLeaderFish, which HandleDead uses to decide which
 * member's drop shows the group's gold. On death each member is moved up to the group body's
 * parent, so it keeps animating after Destory hands the group body back. DeadUpdate ticks the
 * members until all of them report destroyed, then retires the group.
 */
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_GroupFish : Teach_FishBase
    {
        private const string TAG = "Teach_GroupFish ";

        /// <summary>
        /// Member fish in placeholder order; the leader index and the sub ID numbering both index
        /// into this list.
        /// </summary>
        public List<Teach_FishBase> m_lisFish = new List<Teach_FishBase>();
        /// <summary>
        /// Integer-named child placeholders found under the body; only these drive member creation,
        /// and the list is cleared on each setup and in Destory.
        /// </summary>
        private List<GameObject> m_lisReadyDeleteGo = new List<GameObject>();
        /// <summary>
        /// Index into m_lisFish of the member whose drop carries the group's gold; -1 until
        /// SetFishInfo picks one.
        /// </summary>
        private int m_iLeaderFish = -1;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            m_lisReadyDeleteGo.Clear();
            m_lisFish.Clear();
            // Base setup is expected to fill m_pFishBodyInfo; without a body there are no
            // placeholders to read, so setup reports failure.
            if (m_pFishBodyInfo == null)
            {
                Debug.LogError(TAG + "获得鱼身体模型为null，鱼类型编号=" + m_iFishType + "，模型路径=" + m_key);
                return false;
            }

            for (int childCount = m_pFishBodyInfo.transform.childCount, i = 0; i < childCount; i++)
            {
                int fishType = -1;
                GameObject child = m_pFishBodyInfo.transform.GetChild(i).gameObject;
                // Children whose names do not parse as integers are ordinary parts of the model
                // and are skipped; the parsed value becomes the member's fish type.
                if (!int.TryParse(child.name, out fishType))
                {
                    continue;
                }
                m_lisReadyDeleteGo.Add(child);
            }

            for (int i = 0; i < m_lisReadyDeleteGo.Count; i++)
            {
                GameObject placeholder = m_lisReadyDeleteGo[i];
                // Index i counts only integer-named children, not every child of the body.
                Teach_FishBase subFish = Teach_FishContain.m_instance.GetFishClass(int.Parse(placeholder.name));
                FishGeneralInfo subInfo = new FishGeneralInfo();
                subInfo.iFishType = int.Parse(placeholder.name);
                subInfo.bBigFish = true;
                subInfo.iMainID = fishGeneralInfo.iMainID;
                // Member sub IDs nest under the group's: group sub ID 3 gives 301 for the first
                // placeholder and 302 for the second.
                subInfo.iSubID = fishGeneralInfo.iSubID * 100 + i + 1;
                subInfo.iTrackID = 0;
                subInfo.iXMov = 0f;
                subInfo.iYMov = 0f;
                subInfo.iZMov = 0f;
                subInfo.iNowFrameIndex = 0;
                subInfo.bCycle = fishGeneralInfo.bCycle;
                subInfo.bGroupSubFish = true;
                m_lisFish.Add(subFish);
                subFish.SetFishInfo(subInfo);
                // The member body takes the placeholder's parent and local position at unit scale,
                // so it sits where the placeholder was drawn.
                subFish.m_pFishBodyInfo.transform.parent = placeholder.transform.parent;
                subFish.m_pFishBodyInfo.transform.localScale = Vector3.one;
                subFish.m_pFishBodyInfo.transform.localPosition = placeholder.transform.localPosition;
                // Members start 100 frames past the group's m_iExistFrames, with their
                // normal-update counter reset.
                subFish.m_iExistFrames = m_iExistFrames + 100;
                subFish.m_fNormalUpdateCountNum = 0f;
            }

            // 领头鱼为金币最多的鱼
            m_iLeaderFish = -1;
            int richest = 0;
            // Compares each member with the richest so far by untaxed gold. The leader stays -1
            // only if every member equals the first; for example, golds 5, 3, 8 give leader 0 at
            // i=1, then 2 at i=2.
            for (int i = 0; i < m_lisFish.Count; i++)
            {
                int richestGold = BY_FishProfiles.GetFishGoldNumWithoutTax(m_lisFish[richest].m_iFishType);
                int curGold = BY_FishProfiles.GetFishGoldNumWithoutTax(m_lisFish[i].m_iFishType);
                if (richestGold == curGold)
                {
                    continue;
                }
                if (richestGold > curGold)
                {
                    m_iLeaderFish = richest;
                }
                else if (richestGold < curGold)
                {
                    richest = i;
                    m_iLeaderFish = i;
                }
            }

            // 金币相同时取离中心最近的鱼
            if (m_iLeaderFish == -1)
            {
                m_iLeaderFish = 0;
                // Distance is measured to the origin of the members' shared parent; because the
                // comparison is a strict >, a tie keeps the earlier member.
                for (int i = 0; i < m_lisFish.Count; i++)
                {
                    Vector3 leaderPos = m_lisFish[m_iLeaderFish].m_pFishBodyInfo.transform.localPosition;
                    Vector3 curPos = m_lisFish[i].m_pFishBodyInfo.transform.localPosition;
                    if (Vector3.Distance(leaderPos, Vector3.zero) > Vector3.Distance(curPos, Vector3.zero))
                    {
                        m_iLeaderFish = i;
                    }
                }
            }
            return true;
        }

        protected override void InitShader()
        {
        }

        protected override void InitAnim()
        {
        }

        public override void HandleHit()
        {
            // Hits are throttled: nothing happens until m_iLastHitTime has reached m_iHitEffTime,
            // and then the counter restarts at 0.
            if (m_iLastHitTime < m_iHitEffTime)
            {
                return;
            }
            m_iLastHitTime = 0;
            for (int i = 0; i < m_lisFish.Count; i++)
            {
                // A member that refuses the hit status is not sent HandleHit.
                if (!m_lisFish[i].ChangeFishStatus(FishStatus.HIT_FISH_STATUS))
                {
                    continue;
                }
                m_lisFish[i].HandleHit();
            }
        }

        public override void HandleSpeak(FishSpeakType fishSpeakType)
        {
        }

        public override void HitUpdate()
        {
            for (int i = 0; i < m_lisFish.Count; i++)
            {
                m_lisFish[i].m_iLastHitTime = m_iHitEffTime;
                m_lisFish[i].HitUpdate();
            }
            // The group takes its status from member 0, so it leaves the hit state once that
            // member is back to normal; reading m_lisFish[0] means at least one member is expected
            // here.
            if (m_lisFish[0].m_fishStatus == FishStatus.NORMAL_FISH_STATUS)
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            }
        }

        public override void HandlePauseUpdate()
        {
            for (int i = 0; i < m_lisFish.Count; i++)
            {
                m_lisFish[i].HandlePauseUpdate();
            }
        }

        public override void HandleAddFreezeStatus()
        {
            for (int i = 0; i < m_lisFish.Count; i++)
            {
                m_lisFish[i].HandleAddFreezeStatus();
            }
        }

        public override void HandleRemoveFreezeStatus()
        {
            for (int i = 0; i < m_lisFish.Count; i++)
            {
                m_lisFish[i].HandleRemoveFreezeStatus();
            }
        }

        public override void HandleDead(bool bMan, int iExtraMoney)
        {
            // Members die with no man flag and no extra money, because the gold is paid out once,
            // through the leader's prop entry below.
            for (int i = 0; i < m_lisFish.Count; i++)
            {
                m_lisFish[i].HandleDead(false, 0);
                // Moving the member up to the group body's parent keeps it in the scene after
                // Destory hands the group body back.
                m_lisFish[i].m_pFishBodyInfo.transform.parent = m_pFishBodyInfo.transform.parent;
                Vector3 pos = Camera.main.WorldToScreenPoint(m_lisFish[i].m_pFishBodyInfo.transform.position);
                // Maps screen pixels to a 1200 by 720 space centred on zero; on a 1920-wide
                // screen, x = 960 becomes 960 * 1200 / 1920 - 600 = 0.
                pos = new Vector3(pos.x * 1200f / BY_GlobalData.w_Screen - 600f, pos.y * 720f / BY_GlobalData.h_Screen - 360f, 0f);
                PropGeneralInfo propInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                propInfo.iPos = m_iLastPos;
                propInfo.position = pos;
                // Non-leader members still spawn a prop entry, but with id 0, count 0 and no gold
                // shown.
                propInfo.iPropId = 0;
                propInfo.iPropNum = 0;
                propInfo.iBetValue = m_iLastBetValue;
                propInfo.iShotId = m_iShotId;
                propInfo.m_bDisplayGoldNum = false;
                propInfo.m_iExtraData = 0;
                propInfo.iFishType = m_iFishType;
                if (i == m_iLeaderFish)
                {
                    propInfo.iPropNum = m_iGold;
                    // The leader's entry carries the group's m_iGold, plus the untaxed gold of the
                    // group type with iExtraMoney added.
                    propInfo.m_iGlodNumWithoutTax = BY_FishProfiles.GetFishGoldNumWithoutTax(m_iFishType) + iExtraMoney;
                    propInfo.m_bDisplayGoldNum = true;
                }
                BY_GameContain.Instance().AddPropGeneralInfo(propInfo);
            }

            // Dead time is cached once per fish type from member 0's animation at index 1; a
            // 1.5-second clip gives 1.5 * 2 * 1000 / 50 = 60.
            if (!m_iTotalDeadTimes.ContainsKey(m_iFishType))
            {
                m_iTotalDeadTimes[m_iFishType] = (int)(Teach_FishContain.m_animManage.GetAnimTime(m_lisFish[0], Teach_FishAnimManage.actNameArr_FishAniAct[1]) * 2f * 1000f / 50f);
            }
            m_iCurDeadTime = 0;
            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();
            // Item drops come after the gold entries and are read from m_lastDeadInfo.
            HandleDrop(iExtraMoney);
        }

        /// <summary>
        /// Queues up to three pickups at the group body's mapped screen point: the first prop at
        /// that point, the second 100 units to the right, and equipment 50 right and 100 up. A zero
        /// id skips its entry.
        /// </summary>
        protected override void HandleDrop(int iExtraMoney)
        {
            PropGeneralInfo propInfo = null;
            Vector3 pos = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            pos = new Vector3(pos.x * 1200f / BY_GlobalData.w_Screen - 600f, pos.y * 720f / BY_GlobalData.h_Screen - 360f, 0f);
            if (m_lastDeadInfo.iPropOneId != 0)
            {
                propInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                propInfo.iPos = m_iLastPos;
                propInfo.position = pos;
                propInfo.iPropId = m_lastDeadInfo.iPropOneId;
                propInfo.iPropNum = m_lastDeadInfo.iPropOneNum;
                propInfo.iShotId = m_iShotId;
                propInfo.iClickId = m_lastDeadInfo.iPropOneClickId;
                propInfo.m_bDisplayGoldNum = false;
                propInfo.m_iExtraData = m_lastDeadInfo.sPropID1Extra;
                propInfo.iFishType = m_lastDeadInfo.iFishType;
                BY_GameContain.Instance().AddPropGeneralInfo(propInfo);
            }
            if (m_lastDeadInfo.iPropTwoId != 0)
            {
                propInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                propInfo.iPos = m_iLastPos;
                propInfo.position = pos + new Vector3(100f, 0f, 0f);
                propInfo.iPropId = m_lastDeadInfo.iPropTwoId;
                propInfo.iPropNum = m_lastDeadInfo.iPropTwoNum;
                propInfo.iShotId = m_iShotId;
                propInfo.iClickId = m_lastDeadInfo.iPropTwoClickId;
                propInfo.m_bDisplayGoldNum = false;
                propInfo.m_iExtraData = m_lastDeadInfo.sPropID2Extra;
                propInfo.m_bIsDelayShow = false;
                propInfo.iFishType = m_lastDeadInfo.iFishType;
                BY_GameContain.Instance().AddPropGeneralInfo(propInfo);
            }
            if (m_lastDeadInfo.iEquipmentID != 0)
            {
                propInfo = BY_GameContain.Instance().GetIdlePropGeneral();
                propInfo.iPos = m_iLastPos;
                propInfo.position = pos + new Vector3(50f, 100f, 0f);
                propInfo.iPropId = m_lastDeadInfo.iEquipmentID;
                propInfo.iPropNum = 1;
                propInfo.iShotId = m_iShotId;
                propInfo.iClickId = m_lastDeadInfo.iEquipClickID;
                propInfo.m_bDisplayGoldNum = false;
                propInfo.iFishType = m_lastDeadInfo.iFishType;
                BY_GameContain.Instance().AddPropGeneralInfo(propInfo);
            }
        }

        public override void DeadUpdate()
        {
            m_iCurDeadTime++;
            int destroyedCount = 0;
            for (int i = 0; i < m_lisFish.Count; i++)
            {
                FishStatus status = m_lisFish[i].m_fishStatus;
                if (status != FishStatus.FISH_DESTROY_STATUS)
                {
                    m_lisFish[i].DeadUpdate();
                }
                else
                {
                    destroyedCount++;
                }
            }
            // The group retires only when every member reports destroyed; an empty list matches at
            // once, since 0 equals 0.
            if (destroyedCount == m_lisFish.Count)
            {
                m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
                Destory(false);
            }
        }

        /// <summary>
        /// Hands the group body back through ReturnGameObject under m_key after zeroing its local
        /// position, then drops references. Members are only removed from the list here; HandleDead
        /// and FishOutBoardUpdate have already moved them out from under the group body.
        /// </summary>
        public override void Destory(bool isHide)
        {
            m_pFishBodyInfo.transform.localPosition = Vector3.zero;
            Teach_GameContain.Instance().ReturnGameObject(m_key, m_pFishBodyInfo, isHide);
            m_pFishBodyInfo = null;
            m_pAutoFirePos = null;
            m_lisReadyDeleteGo.Clear();
            m_lisFish.Clear();
        }

        protected override void FishOutBoardUpdate()
        {
            // Members are reparented out of the group body and destroyed hidden before the base
            // out-of-board handling runs.
            for (int i = 0; i < m_lisFish.Count; i++)
            {
                m_lisFish[i].m_pFishBodyInfo.transform.parent = m_pFishBodyInfo.transform.parent;
                m_lisFish[i].m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
                m_lisFish[i].Destory(true);
            }
            base.FishOutBoardUpdate();
        }
    }
}
