/*
 * Turns a group prefab into a cluster of independent sub-fish that act as one target. Setup reads
 * the body's children whose names are integers as fish type numbers, spawns a sub-fish of that
 * type in each child's place, and picks one leader. Hit, freeze and pause calls are passed on to
 * each sub-fish. On death, every sub-fish dies and emits a prop entry, but only the leader's entry
 * carries the group's gold. The group destroys itself once every sub-fish has reached the destroy
 * status.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
namespace Happy_BuYu.Game
{
    public class BY_GroupFish : BY_FishBase
    {
        private const string TAG = "BY_GroupFish ";

        // 捕获鱼集合
        public List<BY_FishBase> m_lisFish = new List<BY_FishBase>();
        // 需要移除的节点
        private List<GameObject> m_lisReadyDeleteGo = new List<GameObject>();
        /// <summary>
        /// Index into m_lisFish of the sub-fish whose prop entry shows the group's gold; -1 only
        /// while setup is choosing it.
        /// </summary>
        private int m_iLeaderFish = -1;

        public BY_GroupFish()
            : base()
        {
        }



        /// <summary>
        /// Both lists are cleared before the body check, so a failed setup leaves the group with no
        /// sub-fish.
        /// </summary>
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);

            m_lisReadyDeleteGo.Clear();
            m_lisFish.Clear();

            if (m_pFishBodyInfo == null)
            {
                Debug.LogError(TAG + "获得鱼身体模型为null，鱼类型编号=" + m_iFishType + "，模型路径=" + m_key);
                return false;
            }

            int iChildCnt = m_pFishBodyInfo.transform.childCount;
            for (int i = 0; i < iChildCnt; ++i)
            {
                int iComponentID = -1;
                GameObject oComponentSprite = m_pFishBodyInfo.transform.GetChild(i).gameObject;
                // Children whose names are not whole numbers (effects, colliders and the like) are
                // skipped, so the later int.Parse calls only see numeric names.
                if (false == int.TryParse(oComponentSprite.name, out iComponentID))
                    continue;

                m_lisReadyDeleteGo.Add(oComponentSprite);
            }

            for (int i = 0; i < m_lisReadyDeleteGo.Count; ++i)
            {
                GameObject oTargetGo = m_lisReadyDeleteGo[i];
                // A new fish object of the child's type is fetched from the shared fish container;
                // it is not the placeholder child itself.
                BY_FishBase oNewFish = BY_FishContain.m_instance.GetFishClass(int.Parse(oTargetGo.name));

                FishGeneralInfo fishInfo = new FishGeneralInfo();
                fishInfo.iFishType = int.Parse(oTargetGo.name);
                fishInfo.bBigFish = true;
                fishInfo.iMainID = fishGeneralInfo.iMainID;
                // Sub IDs stay unique within the group: parent sub ID 7 with the third placeholder
                // (i = 2) gives 7 * 100 + 3 = 703.
                fishInfo.iSubID = fishGeneralInfo.iSubID * 100 + i + 1;
                fishInfo.iTrackID = 0;
                fishInfo.iXMov = 0;
                fishInfo.iYMov = 0;
                fishInfo.iZMov = 0;
                fishInfo.iNowFrameIndex = 0; //集群鱼固定从第0帧开始
                fishInfo.bCycle = fishGeneralInfo.bCycle;
                fishInfo.bGroupSubFish = true;

                // The fish is added before SetFishInfo, so the list keeps one entry per
                // placeholder even if that setup fails.
                m_lisFish.Add(oNewFish);
                oNewFish.SetFishInfo(fishInfo);

                // The new body takes the placeholder's parent and local position at unit scale, so
                // it sits where the prefab designer put it and moves with the group body.
                oNewFish.m_pFishBodyInfo.transform.parent = oTargetGo.transform.parent;
                oNewFish.m_pFishBodyInfo.transform.localScale = Vector3.one;
                oNewFish.m_pFishBodyInfo.transform.localPosition = oTargetGo.transform.localPosition;
                // Gives each sub-fish 100 frames more lifetime than the group, so it does not run
                // out on its own before the group does.
                oNewFish.m_iExistFrames = m_iExistFrames + 100;
                oNewFish.m_fNormalUpdateCountNum = 0;

            }

            // 选出主动态物
            m_iLeaderFish = -1;
            int iBeginFish = 0;
            // Keeps the running best in iBeginFish and moves it only on a strictly higher gold
            // value. For golds [10, 10, 30, 20], indexes 0 and 1 tie and are skipped, index 2 wins
            // with 30, and index 3 keeps 2. If every gold is equal, the leader stays -1.
            for (int i = 0; i < m_lisFish.Count; ++i)
            {
                int iBeginGold = BY_FishProfiles.GetFishGoldNumWithoutTax(m_lisFish[iBeginFish].m_iFishType);
                int iCompareGold = BY_FishProfiles.GetFishGoldNumWithoutTax(m_lisFish[i].m_iFishType);
                if (iBeginGold == iCompareGold)
                    continue;
                if (iBeginGold > iCompareGold) 
                    m_iLeaderFish = iBeginFish;
                else if (iBeginGold < iCompareGold)
                {
                    iBeginFish = i;
                    m_iLeaderFish = i;
                }
            }

            // 如果鱼的钱数都一样则找个距离最近的坐标为主动态物
            if (m_iLeaderFish == -1)
            {
                m_iLeaderFish = 0;
                for (int i = 0; i < m_lisFish.Count; ++i)
                {
                    // 计算当前的主动太物和其他鱼的距离看谁跟座标为零的点最近
                    Vector3 v1 = m_lisFish[m_iLeaderFish].m_pFishBodyInfo.transform.localPosition;
                    Vector3 v2 = m_lisFish[i].m_pFishBodyInfo.transform.localPosition;

                    float fdis1 = Vector3.Distance(v1, Vector3.zero);
                    float fdis2 = Vector3.Distance(v2, Vector3.zero);
                    
                    if (fdis1 > fdis2)
                        m_iLeaderFish = i;
                }
            }
            return true;
        }

        /// <summary>
        /// The group body gets no shader or animation setup of its own.
        /// </summary>
        protected override void InitShader() { }

        protected override void InitAnim() { }

        /// <summary>
        /// Throttled: until m_iLastHitTime reaches m_iHitEffTime, repeat hits are ignored. Only
        /// sub-fish that accept the HIT status play the hit reaction.
        /// </summary>
        public override void HandleHit()
        {
            if (m_iLastHitTime < m_iHitEffTime)
                return;

            m_iLastHitTime = 0;
            for (int i = 0; i < m_lisFish.Count; ++i)
            {
                if (false == m_lisFish[i].ChangeFishStatus(FishStatus.HIT_FISH_STATUS))
                    continue;

                m_lisFish[i].HandleHit();
            }
        }

        public override void HandleSpeak(FishSpeakType fishSpeakType)
        {
            // 不处理
        }

        /// <summary>
        /// Each sub-fish's hit timer is set to the group's effect time before it updates. The
        /// group's own status goes back to normal when the first sub-fish does, so m_lisFish must
        /// not be empty here.
        /// </summary>
        public override void HitUpdate()
        {
            for (int i = 0; i < m_lisFish.Count; ++i)
            {
                m_lisFish[i].m_iLastHitTime = m_iHitEffTime;
                m_lisFish[i].HitUpdate();
            }

            if (m_lisFish[0].m_fishStatus == FishStatus.NORMAL_FISH_STATUS)
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
            }
        }

        public override void HandlePauseUpdate()
        {
            for (int i = 0; i < m_lisFish.Count; ++i)
            {
                m_lisFish[i].HandlePauseUpdate();
            }
        }


        public override void HandleAddFreezeStatus()
        {
            for (int i = 0; i < m_lisFish.Count; ++i)
            {
                m_lisFish[i].HandleAddFreezeStatus();
            }
        }

        public override void HandleRemoveFreezeStatus()
        {
            for (int i = 0; i < m_lisFish.Count; ++i)
            {
                m_lisFish[i].HandleRemoveFreezeStatus();
            }
        }

        public override void HandleDead(bool bMan, int iExtraMoney)
        {
            // myPlay and the IsFishGroup test do not affect the result of this method.
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            if ((GDUtil.globalParams as BY_GameGlobalParam).IsFishGroup(m_iFishType))
            {
            }

            for (int i = 0; i < m_lisFish.Count; ++i)
            {
                // Sub-fish die with no man flag and no extra money; the payout is carried only by
                // the prop entries built below.
                m_lisFish[i].HandleDead(false, 0);
                // Moves the sub-fish body up to the group body's parent, so it is no longer under
                // the group body when that body is returned in Destory.
                m_lisFish[i].m_pFishBodyInfo.transform.parent = this.m_pFishBodyInfo.transform.parent;

                Vector3 fromPos = Camera.main.WorldToScreenPoint(m_lisFish[i].m_pFishBodyInfo.transform.position);
                // Maps screen pixels onto a 1200 x 720 layout centered on zero. On a
                // 1920-pixel-wide screen, x = 960 becomes 0 and x = 1920 becomes 600.
                fromPos = new Vector3(fromPos.x * 1200 / BY_GlobalData.w_Screen - 600, fromPos.y * 720 / BY_GlobalData.h_Screen - 360, 0);

                PropGeneralInfo propGeneralInfo = null;
                propGeneralInfo = (BY_GameContain.Instance()).GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;
                propGeneralInfo.position = fromPos;
                propGeneralInfo.iPropId = 0;
                propGeneralInfo.iPropNum = 0;
                propGeneralInfo.iBetValue = m_iLastBetValue;
                // fp and fq are base members holding this kill's shot and drop data; they are used
                // here without being interpreted.
                propGeneralInfo.iShotId = fp;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.m_iExtraData = 0;
                propGeneralInfo.iFishType = m_iFishType;

                // Every sub-fish emits an entry with zero props. Only the leader's entry gets the
                // group's gold, the untaxed gold plus iExtraMoney, and the visible gold number.
                if (i == m_iLeaderFish)
                {
                    propGeneralInfo.iPropNum = m_iGold;
                    propGeneralInfo.m_iGlodNumWithoutTax = BY_FishProfiles.GetFishGoldNumWithoutTax(m_iFishType) + iExtraMoney;
                    propGeneralInfo.m_bDisplayGoldNum = true;
                }
  
                BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
            }

            // Computed once per fish type, from the first sub-fish's death animation: twice its
            // length, times 1000, divided by FRAME_TIME. A length of 1.5 with a FRAME_TIME of 50
            // gives 60.
            if (false == BY_FishBase.m_iTotalDeadTimes.ContainsKey(m_iFishType))
                BY_FishBase.m_iTotalDeadTimes[m_iFishType] = (int)((BY_FishContain.m_animManage.GetAnimTime(m_lisFish[0], BY_FishAnimManage.actNameArr_FishAniAct[1])) * 2 * 1000 / BY_GameGlobalParam.FRAME_TIME);

            //去掉体间和中心点显示
            m_iCurDeadTime = 0;
            // Clearing the collision points leaves the dead group with no hit area.
            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();
            HandleDrop(iExtraMoney);
        }


        /// <summary>
        /// Creates up to three drop entries from fq, each only when its ID is nonzero. Prop one
        /// spawns at the body's screen position, prop two 100 units to the right, and the equipment
        /// at (+50, +100).
        /// </summary>
        protected override void HandleDrop(int iExtraMoney)
        {
            PropGeneralInfo propGeneralInfo = null;

            Vector3 fromPos = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
            fromPos = new Vector3(fromPos.x * 1200 / BY_GlobalData.w_Screen - 600, fromPos.y * 720 / BY_GlobalData.h_Screen - 360, 0);

            if (fq.iPropOneId != 0)
            {
                propGeneralInfo = (BY_GameContain.Instance()).GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;
                propGeneralInfo.position = fromPos;
                propGeneralInfo.iPropId = fq.iPropOneId;
                propGeneralInfo.iPropNum = fq.iPropOneNum;
                propGeneralInfo.iShotId = fp;
                propGeneralInfo.iClickId = fq.iPropOneClickId;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.m_iExtraData = fq.sPropID1Extra;
                propGeneralInfo.iFishType = fq.iFishType;
                BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);

                
            }

            if (fq.iPropTwoId != 0)
            {
                propGeneralInfo = (BY_GameContain.Instance()).GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;
                propGeneralInfo.position = fromPos + new Vector3(100, 0, 0);
                propGeneralInfo.iPropId = fq.iPropTwoId;
                propGeneralInfo.iPropNum = fq.iPropTwoNum;
                propGeneralInfo.iShotId = fp;
                propGeneralInfo.iClickId = fq.iPropTwoClickId;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.m_iExtraData = fq.sPropID2Extra;
                propGeneralInfo.m_bIsDelayShow = false;
                propGeneralInfo.iFishType = fq.iFishType;
                
                BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
            }
            
            if (fq.iEquipmentID != 0)
            {
                propGeneralInfo = (BY_GameContain.Instance()).GetIdlePropGeneral();
                propGeneralInfo.iPos = m_iLastPos;
                propGeneralInfo.position = fromPos + new Vector3(50, 100, 0);
                propGeneralInfo.iPropId = fq.iEquipmentID;
                //道具特殊处理
                propGeneralInfo.iPropNum = 1;
                propGeneralInfo.iShotId = fp;
                propGeneralInfo.iClickId = fq.iEquipClickID;
                propGeneralInfo.m_bDisplayGoldNum = false;
                propGeneralInfo.iFishType = fq.iFishType;
                BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
            }
        }

        public override void DeadUpdate()
        {

            m_iCurDeadTime++;

            // Despite its name, iLeftFish counts sub-fish already in the destroy status; sub-fish
            // still in any other status keep getting DeadUpdate.
            int iLeftFish = 0;          
            for (int i = 0; i < m_lisFish.Count; ++i)
            {
                FishStatus nowStatus = m_lisFish[i].m_fishStatus;
                if (nowStatus != FishStatus.FISH_DESTROY_STATUS)
                    m_lisFish[i].DeadUpdate();
                else
                    ++iLeftFish;
            }

            // The group is destroyed only once every sub-fish has finished; with an empty list
            // this is true on the first call.
            if (iLeftFish == m_lisFish.Count)
            {
                m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
                Destory(false);
            }
               
        }

        /// <summary>
        /// Resets the body's local position and returns it to the pool under m_key, then drops
        /// every reference. No sub-fish is destroyed here; they were moved out from under the body
        /// earlier.
        /// </summary>
        public override void Destory(bool isHide)
        {
            m_pFishBodyInfo.transform.localPosition = Vector3.zero;
            BY_GameContain.Instance().ReturnGameObject(m_key, m_pFishBodyInfo, isHide);
            m_pFishBodyInfo = null;
            m_pAutoFirePos = null;
            m_lisReadyDeleteGo.Clear();
            m_lisFish.Clear();
        }


        /// <summary>
        /// Each sub-fish is moved out from under the group body, marked destroyed and hidden before
        /// the base class handles the group leaving the board.
        /// </summary>
        protected override void FishOutBoardUpdate()
        {
            for (int i = 0; i < m_lisFish.Count; ++i)
            {
                m_lisFish[i].m_pFishBodyInfo.transform.parent = m_pFishBodyInfo.transform.parent;
                m_lisFish[i].m_fishStatus = FishStatus.FISH_DESTROY_STATUS;
                m_lisFish[i].Destory(true);
            }

            base.FishOutBoardUpdate();
        }
    }
}
