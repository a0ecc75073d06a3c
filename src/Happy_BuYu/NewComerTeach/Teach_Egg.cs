/*
 * Drives an egg fish whose animation alternates between swimming and a random standby clip, timed
 * by a frame counter rather than by movement speed. SetFishInfo derives the swim interval from the
 * swim clip's length and collects consecutive "standbyN" clips together with their durations.
 * NormalUpdate also mirrors the Z tilt according to horizontal direction. A switch happens when
 * the current clip has stopped or the counter reaches a multiple of the active interval.
 */
using UnityEngine;
using Happy_BuYu.Game;
using System.Collections.Generic;
namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// 彩蛋
    /// </summary>
    public class Teach_Egg : Teach_FishBase
    {
        /// <summary>
        /// Frames of swimming before a standby clip; set in SetFishInfo to three swim-clip lengths.
        /// </summary>
        int m_iChangeTime;                                  //转换呆萌动画的时间
        int m_iChangeNormalTime = 0;                              //转换游动时间
        int m_iCurAnimTime = 0;                                   //当前动画播放时间
        /// <summary>
        /// Local position from the previous frame, used to tell leftward from rightward movement.
        /// </summary>
        Vector3 lastMove = Vector3.zero;
        bool m_bSwim = true;                                //游动动画
        List<string> m_lisStandByAniName = new List<string>();//怠机动画
        /// <summary>
        /// Standby lengths in frames, at the same index as the matching name in
        /// m_lisStandByAniName.
        /// </summary>
        List<int> m_lisStandByAniTime = new List<int>();            //怠机动画寻休息时间 也就是第二次播放的时间
       
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            bool result = base.SetFishInfo(fishGeneralInfo);
            m_fishStatus = FishStatus.ENTER_SCREEN_STATUS;
            // Seconds times 1000 / 20 gives 20 ms frames, then multiplied by 3. A 2-second swim
            // clip gives 300.
            m_iChangeTime = (int)(Teach_FishContain.m_animManage.GetAnimTime(this, Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.SWIM1]) * 1000 / 20 * 3);
            string strTemp = string.Empty;
            // Returns false with the status already set to ENTER_SCREEN_STATUS and no standby
            // clips collected.
            if (Teach_FishAnimManage.m_dicFishAnimData.ContainsKey(m_iFishType) == false)
            {
                Debug.LogError("鱼" + m_iFishType + "在本地库中不存在");
                return false;
            }
            // length is the name count minus 2, and the loop runs while i < length - 2. With 8
            // names, i runs 0 to 3; the loop stops early at the first missing standby index.
            for (int i = 0, length = Teach_FishAnimManage.m_dicFishAnimData[m_iFishType].animNames.Count - 2;i < length - 2; i++)
            {
                strTemp = "standby" + i;

                if (m_pAnimation.GetClip(strTemp) != null)
                {
                    m_lisStandByAniName.Add(strTemp);
                    // Converts to 20 ms frames and trims 12. A 1.5-second clip gives 75 - 12 = 63.
                    int timeTemp = (int)(Teach_FishContain.m_animManage.GetAnimTime(this, strTemp) * 1000 / 20);  //时间为2
                    timeTemp -= 12;
                    m_lisStandByAniTime.Add(timeTemp);
                }
                else
                {
                    break;
                }
            }

            // Every setup starts in the swim phase with a fresh counter.
            m_iCurAnimTime = 0;
            m_bSwim = true;
            return result;
        }

        /// <summary>
        /// 正常逻辑游动下的逻辑 可相应服务器的攻击
        /// </summary>
        protected override void NormalUpdate()
        {
            base.NormalUpdate();
            float temp = m_dAngleZ;
            // If x went down since the last frame, the fish is moving left and the Z tilt is
            // negated to mirror it.
            if (lastMove.x > m_pFishBodyInfo.transform.localPosition.x)
            {
                m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(m_dAngleX, m_dAngleY, -temp));
            }
            else
            {
                m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(m_dAngleX, m_dAngleY, temp));
            }
            lastMove = m_pFishBodyInfo.transform.localPosition;
            //鱼胖胖的不必像其他鱼一样会根据速度的滚动 而是依靠于动画的播放时间
            m_iCurAnimTime++;
            // Stays false when neither animation source exists, so only the counter can trigger a
            // switch.
            bool bIsEnd = false;
            if (m_pAnimation != null)
            {
                bIsEnd = !m_pAnimation.isPlaying;
            }
            else if (m_pAnimationInfo != null)
            {
                bIsEnd = m_pAnimationInfo.isStop;
            }
            else
            {
                Debug.Log("no animation!fish type: " + m_iFishType);
            }
            if (m_bSwim)
            {
                if (bIsEnd || m_iCurAnimTime % m_iChangeTime == 0)
                {
                    // Random.Range with ints excludes the upper bound, so iRandom is always below
                    // Count when there is at least one standby clip. With none, Range(0, 0)
                    // returns 0 and the dead-clip branch runs.
                    int iRandom = Random.Range(0, m_lisStandByAniTime.Count);
                    if (iRandom < m_lisStandByAniTime.Count)
                    {
                        Teach_FishContain.m_animManage.Play(this, m_lisStandByAniName[iRandom]);

                        m_iChangeNormalTime = m_lisStandByAniTime[iRandom];
                    }
                    else
                    {
                        Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.DEAD]);
                        // Dead clip length in 20 ms frames, trimmed by 10 frames on the next line.
                        m_iChangeNormalTime = (int)(Teach_FishContain.m_animManage.GetAnimTime(this, Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.DEAD]) * 1000 / 20);//30帧
                        m_iChangeNormalTime -= 10;//10帧
                         
                    }
                    // Restarts the counter so the next phase's interval is measured from this
                    // switch.
                    m_iCurAnimTime = 0;
                    m_bSwim = false;
                }
            }
            else
            {
                // Returns to swimming when the standby or dead clip ends or its frame count is
                // reached.
                if (bIsEnd || m_iCurAnimTime % m_iChangeNormalTime == 0)
                {
                    Teach_FishContain.m_animManage.Play(this, Teach_FishAnimManage.actNameArr_FishAniAct[(int)Teach_FishAnimManage.EN_ACINAME.SWIM1]);
                    m_iCurAnimTime = 0;
                    m_bSwim = true;
                }
            }
        }

        public override bool ChangeFishStatus(FishStatus changeStatus)
        {
            // Adds nothing to the base behaviour.
            return base.ChangeFishStatus(changeStatus);
        }

        //调整一下说话的位置 不会挡住脑袋 否则就盖住了
        protected override Vector3 GetSpeakPos()
        {
            // Lifts the speech position 40 units above the base point.
            return base.GetSpeakPos() + new Vector3(0, 40, 0);
        }
    }
}
