/*
 * A fish that attacks a player's gun. HandleAttack spares a target seat that joined within about 4
 * seconds. Otherwise it turns the fish toward the left gun (seat 0) or the right gun, plays the
 * ATTACK clip, queues a pooled projectile record and plays the type's skill sound. AttackUpdate
 * counts frames until twice the ATTACK clip length has passed, then returns to swimming.
 * AggressiveFishDef holds the attack parameters, which are cleared each time the fish is set up.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;
using PokerCommon.Music;

using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    /**
     * 远程攻击鱼
     * 
     **/
    public class BY_RemoteAttackFish : BY_FishBase
    {
        //攻击目标点
        public Vector3 m_iAttackTarget;
        //攻击位置
        public int m_iAttackPos = -1;
        //鱼的总攻击次数
        protected int m_iAttackTimes;

        /// <summary>
        /// Attack length in frames per fish type, computed once on a type's first attack and shared
        /// by every instance.
        /// </summary>
        public static Dictionary<int, int> m_iTotalAttackTimes = new Dictionary<int, int>();
        //攻击偏移量
        protected Vector3 m_iAttackOffset = new Vector3(0, -4, 0);
        //攻击信息
        public AggressiveFishDef m_pAggressiveInfo = new AggressiveFishDef();
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }
            m_iAttackPos = -1;
            // Clears the attack data left over when a pooled instance is reused.
            m_pAggressiveInfo.Rest();

            return true;
        }
        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            base.HandleAttack(iTarget, iShotId, iShotType);

            //如果攻击玩家座位上的鱼
            BY_GamePlayerNode my = GDUtil.myPlay as BY_GamePlayerNode;

            if (iTarget == my.m_iTableNumExtra)
            {
                // 4秒内进的玩家不受恶意鱼的伤害
                long curTick = System.DateTime.UtcNow.Ticks / 1000 / 10000;
                if (curTick - my.m_iEnterTime <= 4)
                {
                    // A spared target cancels the attack: the fish goes back to normal, and no
                    // animation or projectile is produced.
                    m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                    return;
                }
            }
            m_iAttackPos = iTarget;
            m_iAttackTimes = 0;

            // Seat 0 aims at the left gun; any other seat aims at the right gun.
            if (m_iAttackPos == 0)
            {
                m_iAttackTarget = BY_GunContain.m_leftGunAttackedPos;
            }
            else
            {
                m_iAttackTarget = BY_GunContain.m_rightGunAttackedPos;
            }

            m_pFishBodyInfo.transform.LookAt(m_iAttackTarget);

            if (!m_iTotalAttackTimes.ContainsKey(m_iFishType))
            {
                // Twice the ATTACK clip, in frames. A 1.5 s clip with FRAME_TIME 30 gives
                // 1.5*2*1000/30 = 100 frames.
                m_iTotalAttackTimes[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishBase.FishAniActID.ATTACK]) * 2 * 1000 / BY_GameGlobalParam.FRAME_TIME);
            }

            //播放攻击动画
            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishBase.FishAniActID.ATTACK]);

            //生成一个攻击信息
            FishShotGeneralInfo generalInfo = BY_GameContain.Instance().GetIdleFishShotGeneral();
            generalInfo.iShotID = iShotId;
            generalInfo.iShotType = (BY_GameGlobalParam.FishShotClassType)iShotType;
            generalInfo.position = m_pFishBodyInfo.transform.localPosition;
            generalInfo.targetPosition = m_iAttackTarget;
            generalInfo.iFishType = m_iFishType;
            generalInfo.iMainID = m_iMainID;
            generalInfo.iSubID = m_iSubID;
            generalInfo.iTarget = iTarget;
            BY_GameContain.Instance().AddFishShotGeneralInfo(generalInfo);

            //播放 合体技声音 捕获到服务器传递的FishType  
            BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
            List<int> listFishSkillMusicNum = BY_FishProfiles.GetFishMusicSkill(m_iFishType);
            if (listFishSkillMusicNum.Count > 0)
            {
                // Only the first skill sound number listed for the type is played.
                MusicManage.PlayMusicByNum("by_fishskill_" + BY_FishProfiles.GetFishMusicSkill(m_iFishType)[0]);
            }
        }

        protected override void AttackUpdate()
        {
            m_iAttackTimes++;
            //攻击总次数到达
            if (m_iAttackTimes >= m_iTotalAttackTimes[m_iFishType])
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                showSwimAnimation();
            }
        }
        protected override void NormalUpdate()
        {
            base.NormalUpdate();
        }
    }
    public class AggressiveFishDef
    {
        //攻击位置
        public byte cAttackPos;

        //进入攻击状态的帧数
        public int iEnterAttckFrame;

        //范围技能ID
        public byte cShotID;

        //旋转角速度（每帧）
        public double dRotAngleSpeed;

        //旋转的开始角度
        public double dStartAngle;

        //旋转的终止角度
        public double dEndAngle;
    
        public int iAttackShotType;

        /// <summary>
        /// Zeroes every field.
        /// </summary>
        public void Rest()
        {
            cAttackPos = 0;
            iEnterAttckFrame = 0;
            cShotID = 0;
            dRotAngleSpeed = 0;
            dStartAngle = 0;
            dEndAngle = 0;
            iAttackShotType = 0;
        }
    }
}
