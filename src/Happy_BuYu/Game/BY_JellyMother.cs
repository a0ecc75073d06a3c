/*
 * Makes a stationary jelly mother that fires urchins at players. Setup reads its lifetime from the
 * table by main ID, builds the ejection effect once, and starts it transparent. On each attack it
 * plays the eject animation; at 60% of it, the fish records the shot ID and sends EJECT_URCHIN.
 * Later attack changes re-aim urchins already fired by sending URCHIN_TRACK. All messages go to
 * the fish child key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerCommon.Util;


namespace Happy_BuYu.Game
{
    public class BY_JellyMother : BY_FishBase
    {
        //自定义消息
        public const string EJECT_URCHIN = "EjectUrchin";
        public const string URCHIN_TRACK = "UrchinTrack";
        //效果
        public const string m_strEjectionKey = "Game/effect/fish/prefab/eff_9_attack";
        /// <summary>
        /// Created once per instance and kept across reuse; its particle systems are cached in
        /// m_lisParticles so they can be cleared when an attack starts.
        /// </summary>
        private GameObject m_oEjectionEffect;
        /// <summary>
        /// Update ticks since the current attack began.
        /// </summary>
        private int m_iNowEjectTime;
        private int m_iEjectMaxTime;
        /// <summary>
        /// Tick at which the urchin is fired: 60% of m_iEjectMaxTime, so an eject animation of 50
        /// ticks fires at 30.
        /// </summary>
        private int m_iUrchinTime;

        private int m_iShotID;
        private int m_iTarget;
        /// <summary>
        /// Raised once per urchin and sent modulo 3, so directions cycle 1, 2, 0, starting from 1.
        /// </summary>
        private int m_iEjectDirection;
        protected List<ParticleSystem> m_lisParticles = new List<ParticleSystem>();

        private int m_iMaxExistFrames = -1;

        /// <summary>
        /// Shot IDs whose urchin this fish has already fired; used to tell re-aim requests from new
        /// attacks.
        /// </summary>
        private List<int> m_lisShottedID = new List<int>();
        public BY_JellyMother() 
            : base()
        {
        }


        /// <summary>
        /// Appear spots, indexed by m_iTrackID - 1, so track IDs must be 1 to 4.
        /// </summary>
        public static Vector3[] m_v3AppearPosition = new Vector3[]{
            new Vector3(-5.17f, -98f, 1.42f),new Vector3(-3.06f, -98f, 2.21f),new Vector3(-0.31f, -98f, 1.99f),new Vector3(4.94f, -98f, 1.79f)
        };

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            BY_GameTableItem _itemT = GDUtil.tableItem as BY_GameTableItem;

            BY_FishContain.m_animManage.ChangeSpeed(this, 1f);

            if (m_oEjectionEffect == null)
            {
                m_oEjectionEffect = UnityEngine.Object.Instantiate(AssetUtil.GetAsset(0, m_strEjectionKey, true)) as GameObject;
                m_oEjectionEffect.transform.parent = m_pFishBodyInfo.transform;
                m_oEjectionEffect.transform.localPosition = Vector3.zero;
                m_oEjectionEffect.SetActive(true);

                ParticleSystem[] particleCompents = m_oEjectionEffect.GetComponentsInChildren<ParticleSystem>();
                for (int i = 0; i < particleCompents.Length; ++i)
                {
                    m_lisParticles.Add(particleCompents[i]);
                }
                m_oEjectionEffect.SetActive(false);
            }

            // m_iExistFrames starts equal to the maximum, which lets NormalUpdate recognize its
            // first tick.
            m_iMaxExistFrames = _itemT.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;
            m_iExistFrames = m_iMaxExistFrames;
            m_iEjectMaxTime = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[6]) * 1000 / BY_GameGlobalParam.FRAME_TIME);
            m_iUrchinTime = (int)(m_iEjectMaxTime * 0.6f);
            m_lisShottedID.Clear();

            m_fishRender.material.color = new Color(1f, 1f, 1f, 0f);

            return true;
        }

        public override bool ChangeFishStatus(FishStatus changeStatus)
        {
            // A repeat attack during an attack is absorbed here. For a tracking attack on the same
            // shot, it only changes the target; for a shot this fish already fired, it sends a
            // re-aim message. For other attacks, once the urchin has been fired, the switch is
            // accepted and the effect hidden. In every other case it returns false and the status
            // stays unchanged.
            if (changeStatus == FishStatus.ATTACK_FISH_STATUS && m_fishStatus == FishStatus.ATTACK_FISH_STATUS)
            {
                BY_GameTableItem _itemT = GDUtil.tableItem as BY_GameTableItem;
                if (_itemT.m_lastFishShotInfo.bTrackAttack)
                {
                    //攻击途中状态改变子弹制导攻击
                    int iTarget = _itemT.m_lastFishShotInfo.cAttackPos;
                    int iShotID = _itemT.m_lastFishShotInfo.cShotID;

                    // Same shot: the target changes; an urchin not yet fired will use it, and one
                    // already fired is re-aimed through a message.
                    if (m_iShotID == iShotID)
                    {
                        // m_iTarget holds a display position, not a player index, and is what
                        // EJECT_URCHIN sends.
                        m_iTarget = (_itemT.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;
                        if (m_lisShottedID.Contains(iShotID))
                        {
                            InsideMsgUtil.SendInsideMsg(URCHIN_TRACK, new object[] { iShotID, m_iTarget },
                                (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        }
                    }
                    else if (m_lisShottedID.Contains(iShotID))
                    {                        
                        int iNewPos = (_itemT.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;
                        InsideMsgUtil.SendInsideMsg(URCHIN_TRACK, new object[] { iShotID, iNewPos },
                            (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                    }
                }
                else if (m_iNowEjectTime >= m_iUrchinTime)
                {
                    //同一队警攻击过本子弹并且原攻击发送甲壳已经射出则不变动状态吐完子弹正常结束攻击状态
                    m_oEjectionEffect.SetActive(false);
                    return true;
                }

                return false;
            }

            return base.ChangeFishStatus(changeStatus);
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            BY_GameTableItem _itemT = GDUtil.tableItem as BY_GameTableItem;

            // A tracking attack on a shot this fish never fired is dropped and the fish goes back
            // to normal.
            if (_itemT.m_lastFishShotInfo.bTrackAttack && !m_lisShottedID.Contains(iShotId))
            {
                //该子弹已被其他小队攻击，不反应
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                return;
            }

            m_iTarget = (_itemT.m_ArrSPlayers[iTarget] as BY_GamePlayerNode).m_iDisplayPos;

            if (m_lisShottedID.Contains(iShotId))
            {
                //该子弹已被自己攻击
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                InsideMsgUtil.SendInsideMsg(URCHIN_TRACK, new object[] { iShotId, m_iTarget }, 
                           (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

                return;
            }

            // A new attack resets the tick count, stores the shot, restarts the eject animation
            // and effect, and clears old particles.
            m_iNowEjectTime = 0;
            m_iShotID = iShotId;
            BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[6]);

            m_oEjectionEffect.SetActive(false);
            m_oEjectionEffect.SetActive(true);

            foreach (ParticleSystem item in m_lisParticles)
            {
                item.Clear();
            }
        }

        protected override void AttackUpdate()
        {
            m_iNowEjectTime++;
            
            // The attack message goes out 7 ticks before the urchin, to match the animation frame;
            // with the urchin at tick 30, that is tick 23.
            if (m_iNowEjectTime == m_iUrchinTime - 7)
            {
                //根据动作帧提前发送表情
                InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType,
                    (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            if (m_iNowEjectTime == m_iUrchinTime)
            {
                ++m_iEjectDirection;
                //记录子弹ID
                m_lisShottedID.Add(m_iShotID);
                InsideMsgUtil.SendInsideMsg(EJECT_URCHIN, new object[]{m_iShotID, m_iTarget, m_iTrackID - 1,
                    m_iEjectDirection % 3}, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
            // The attack ends when the full eject animation has run, not when the urchin is fired.
            if (m_iNowEjectTime >= m_iEjectMaxTime)
            {
                m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
                showSwimAnimation();
                m_oEjectionEffect.SetActive(false);
            }
        }

        protected override void NormalUpdate()
        {
            // The count is lowered before the checks, so the first tick after setup equals max - 1
            // and moves the body to its appear spot. At 0, the fish is marked out of the board and
            // the fade-in step is skipped.
            m_iExistFrames--;
            if(m_iExistFrames == m_iMaxExistFrames - 1)
            {
                m_pFishBodyInfo.transform.localPosition = m_v3AppearPosition[m_iTrackID - 1];
            }
            if (m_iExistFrames <= 0)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

            Color oldC = m_fishRender.material.color;
            // Fades in by 0.1 alpha per tick until fully opaque.
            if (m_fishRender.material.color.a < 1f)
                m_fishRender.material.color = new Color(oldC.r, oldC.g, oldC.b, oldC.a + 0.1f);
        }
    }
}
