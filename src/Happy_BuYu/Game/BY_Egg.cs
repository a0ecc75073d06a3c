/*
 * A fish that switches between swimming and a standby clip picked at random. SetFishInfo measures
 * the CHANGE clip and collects the contiguous standby0, standby1… clips together with their
 * lengths in frames. NormalUpdate then tilts the body by travel direction and seat, and counts
 * frames. When the current clip stops, or the counter reaches the period, it switches to a standby
 * clip (or UNCHANGE if there is none) or back to swimming.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_Egg : BY_FishBase
    {
        //换老虎皮帽动画
        int m_iChangeTime;
        //换回普通游动的时间
        int m_iChangeNormalTime;
        //动画当前累积时间
        int m_iCurAnimTime = 0;

        //待机动画集合
        List<string> m_lisStandByAniName = new List<string>();
        //待机动画时间集合
        List<int> m_lisStandByAniTime = new List<int>();

        bool m_bSwim = true;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            // The base result is returned at the end, but the status is forced to ENTER_SCREEN
            // either way.
            bool bIsSuccess = base.SetFishInfo(fishGeneralInfo);
            m_fishStatus = FishStatus.ENTER_SCREEN_STATUS;

            // Clip seconds times 1000/20 gives frames at 20 ms each, then times 3. A 1-second clip
            // gives 150 frames.
            m_iChangeTime = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishBase.FishAniActID.CHANGE]) * 1000 / 20 * 3);

            string strStandByName = string.Empty;
            // An unknown type returns false before any standby clip is collected.
            if (!BY_FishAnimManage.m_dicFishAnimData.ContainsKey(m_iFishType))
            {
                Debug.LogError("鱼" + m_iFishType + "在本地库中不存在");
                return false;
            }

            //减去二个游动的动画
            int iCout = BY_FishAnimManage.m_dicFishAnimData[m_iFishType].animNames.Count - 2;
            //减去变形和站立的动画
            iCout -= 2;
            // For example, 7 clip names leave 3 candidates, standby0 to standby2.
            for (int i = 0; i < iCout; i++)
            {
                strStandByName = "standby" + i;
                // Collection stops at the first missing index, so the standby clips must be
                // numbered without gaps.
                if (m_pAnimation.GetClip(strStandByName) != null)
                {
                    m_lisStandByAniName.Add(strStandByName);
                    // A 2-second standby clip gives 100 frames, less 12, so 88.
                    int iTime = (int)(BY_FishContain.m_animManage.GetAnimTime(this, strStandByName) * 1000 / 20);
                    //减去待机出来的时间
                    iTime -= 12;
                    m_lisStandByAniTime.Add(iTime);
                }
                else
                {
                    //如果下一个不存在了那就不用查找了
                    break;
                }
            }
            m_iCurAnimTime = 0;
            m_bSwim = true;

            return bIsSuccess;
        }

        /// <summary>
        /// The previous local position. On the first frame it is compared with the origin.
        /// </summary>
        Vector3 lastMove = Vector3.zero;

        protected override void NormalUpdate()
        {
            base.NormalUpdate();
            float angle = m_dAngleZ;
            BY_GamePlayerNode my = (PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode);
            if (my.m_iDisplayPos == 2 || my.m_iDisplayPos == 3)
            {
                // Seats 2 and 3 see the board mirrored, so the tilt sign is flipped.
                angle = -angle;
            }

            // Moving toward smaller x flips the tilt once more, so the body leans into its
            // direction of travel.
            if (lastMove.x > m_pFishBodyInfo.transform.localPosition.x)
            {
                m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(m_dAngleX, m_dAngleY, -angle));
            }
            else
            {
                m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(m_dAngleX, m_dAngleY, angle));
            }
            lastMove = m_pFishBodyInfo.transform.localPosition;

            m_iCurAnimTime++;

            bool isAnimationIdle = false;

            // Idle detection uses whichever animation source the fish has; with neither, it stays
            // false and only the frame counter can trigger a switch.
            if (m_pAnimation != null)
            {
                isAnimationIdle = !m_pAnimation.isPlaying;
            }
            else if (m_pAnimationInfo != null)
            {
                isAnimationIdle = m_pAnimationInfo.isStop;
            }
            else
            {
                Debug.Log("no animation!fish type: " + m_iFishType);
            }
            if (m_bSwim)
            {
                //切换成带帽子的游动
                if (isAnimationIdle || m_iCurAnimTime % m_iChangeTime == 0)
                {
                    // The int overload of Random.Range never returns the upper bound, except that
                    // it returns 0 when the list is empty. So the UNCHANGE branch runs only when
                    // no standby clip was found.
                    int iIndex = Random.Range(0, m_lisStandByAniTime.Count);
                    if (iIndex < m_lisStandByAniTime.Count)
                    {
                        BY_FishContain.m_animManage.Play(this, m_lisStandByAniName[iIndex]);
                        m_iChangeNormalTime = m_lisStandByAniTime[iIndex];
                    }
                    else
                    {
                        BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishBase.FishAniActID.UNCHANGE]);
                        // The UNCHANGE length in frames, less 10.
                        m_iChangeNormalTime = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishBase.FishAniActID.UNCHANGE]) * 1000 / 20);
                        //去除反转时间
                        m_iChangeNormalTime -= 10;
                    }
                    m_iCurAnimTime = 0;
                    m_bSwim = false;
                }
            }
            else if (isAnimationIdle || m_iCurAnimTime % m_iChangeNormalTime == 0)
            {
                showSwimAnimation();
                m_iCurAnimTime = 0;
                m_bSwim = true;
            }
        }

        public override bool ChangeFishStatus(FishStatus changeStatus)
        {
            return base.ChangeFishStatus(changeStatus);
        }

        protected override Vector3 GetSpeakPos()
        {
            // The speech bubble sits 40 units higher than the base position.
            return base.GetSpeakPos() + new Vector3(0, 40, 0);
        }
    }
}
