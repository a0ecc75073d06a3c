/*
 * Runs a fish that attacks in melee: it swims to a point just in front of a player's gun, waits a
 * random few ticks, then plays its shot clip and flashes an attack effect at a fixed clip frame.
 * HandleAttack checks the target and plans the route, and AttackUpdate steps through the
 * MeleeAttackStatus states on every tick. On arrival, only the client whose m_iTableNumExtra
 * matches the attacked seat sends a melee attack message, at most once per attack. Static tables
 * shared by all instances hold gun positions, stopping offsets, per-type attack lengths and
 * per-main-ID sent flags.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_MeleeAttackFish :BY_FishBase
    {
        /// <summary>
        /// NOT_ATTACK until HandleAttack succeeds, then ATTACK_MOVE, WAIT and ATTACK in that order.
        /// </summary>
        public enum MeleeAttackStatus 
        {
            NOT_ATTACK,
            ATTACK_MOVE,
            ATTACK,
            WAIT
        }

        protected MeleeAttackStatus m_meleeStatus;

        /// <summary>
        /// Gun positions by display position 0 to 3; the first constructor may replace them for
        /// narrower screens.
        /// </summary>
        public static Vector3[] m_AttackGunPos = new Vector3[] {
                                                            new Vector3(-4.6f,-101f,-4.54f),
                                                            new Vector3(-1.45f,-101f,-4.54f),
                                                            new Vector3(1.45f,-101f,-4.54f),
                                                            new Vector3(4.6f,-101f,-4.54f)
                                                            };
        /// <summary>
        /// Seat index of the attacked player, -1 before any attack.
        /// </summary>
        protected int m_iAttackPos = -1;

        protected Vector3 m_vecStart;
        protected Vector3 m_vecAttack;
        protected Vector3 m_vecMoveAim;

        protected float m_fDistance; 

        protected int m_iAttackTimes;
        protected int m_iAttackInteralTimes;
        protected int m_iWaitTimes;
        /// <summary>
        /// Replaced with a random value each time the fish arrives.
        /// </summary>
        protected int m_iWaitMaxTimes=20;

        /// <summary>
        /// Per fish type, twice the CommonShot clip length in 50 ms ticks, computed once per type.
        /// </summary>
        public static Dictionary<int, int> m_iTotalAttackTimes = new Dictionary<int, int>();
        protected GameObject m_attackEff;
        protected string m_attackEffKey = string.Empty;

        /// <summary>
        /// Offsets added to the gun position so fish with different sub IDs stop at different
        /// points.
        /// </summary>
        public static List<Vector3> m_offsetAttackPos = new List<Vector3>();

        /// <summary>
        /// Per main ID, whether the melee attack message has been sent for the current attack.
        /// </summary>
        public static Dictionary<int, bool> m_attackFish = new Dictionary<int,bool>();

        public BY_MeleeAttackFish()
        {
            // Runs once per process because the filled offset list guards it, so the screen size
            // read here is the one at first construction.
            if (m_offsetAttackPos.Count <= 0)
            {
                m_offsetAttackPos.Add(new Vector3(0.3f,0f,3.3f));
                m_offsetAttackPos.Add(new Vector3(-0.3f,0f,3.3f));
                m_offsetAttackPos.Add(new Vector3(0.6f,0f,3.1f));
                m_offsetAttackPos.Add(new Vector3(-0.6f, 0f, 3.1f));
                m_offsetAttackPos.Add(new Vector3(-0.9f, 0f, 2.8f));
                m_offsetAttackPos.Add(new Vector3(0.9f, 0f, 2.8f));

                //适配处理
                float xishu = (float)BY_GlobalData.w_Screen / BY_GlobalData.h_Screen;

                if (xishu <= 1.35f)
                {
                    m_AttackGunPos[0] = new Vector3(-3.75f, -101f, -4.54f);
                    m_AttackGunPos[1] = new Vector3(-1.1f, -101f, -4.54f);
                    m_AttackGunPos[2] = new Vector3(1.1f, -101f, -4.54f);
                    m_AttackGunPos[3] = new Vector3(3.75f, -101f, -4.54f);
                }
                else if (xishu <= 1.5f)
                {
                    m_AttackGunPos[0] = new Vector3(-4.0f, -101f, -4.54f);
                    m_AttackGunPos[1] = new Vector3(-1.2f, -101f, -4.54f);
                    m_AttackGunPos[2] = new Vector3(1.2f, -101f, -4.54f);
                    m_AttackGunPos[3] = new Vector3(4.0f, -101f, -4.54f);
                }
            }
        }

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (base.SetFishInfo(fishGeneralInfo) == false)
            {
                return false;
            }

            m_iAttackPos = -1;
            m_meleeStatus = MeleeAttackStatus.NOT_ATTACK;

            m_attackFish[m_iMainID] = false;

            BY_GameTableItem item = GDUtil.tableItem as BY_GameTableItem;

            m_iExistFrames = item.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;

            m_attackEffKey = "Game/fishShotNet/prefab/fsn_common";
            // Taken from the game container and handed back under the same key in Destory; it is
            // parented under the body and hidden until AttackUpdate shows it.
            m_attackEff = BY_GameContain.Instance().GetGameObject(m_attackEffKey);
            m_attackEff.transform.parent = m_pFishBodyInfo.transform;
            m_attackEff.transform.localPosition = new Vector3(-0.005f,0.14f,0.54f);
            m_attackEff.transform.localRotation = Quaternion.Euler(Vector3.zero);
            m_attackEff.SetActive(false);

            if (!m_iTotalAttackTimes.ContainsKey(m_iFishType))
            {
                m_iTotalAttackTimes[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.CommonShot]) * 2 * 1000 / 50f);
            }

            // The effect frame is 30% of the attack length: a 0.5 s clip gives 0.5 * 2 * 1000 / 50
            // = 20 ticks and frame 6.
            m_iAttackInteralTimes = (int)(m_iTotalAttackTimes[m_iFishType] * 0.3f);
            m_fDistance = 0;

            return true;
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            // Rejects seats outside 0 to 3 or without a player, leaving the fish's state as it
            // was.
            if (iTarget < 0 || iTarget > 3 || GDUtil.tableItem.m_ArrSPlayers[iTarget] == null)
            {
                Debug.LogError("Melee Attack Error1,iTarget=" + iTarget);
                return;
            }
            m_iAttackPos = iTarget;

            // Seat index mapped to display position, which indexes m_AttackGunPos.
            iTarget = (GDUtil.tableItem.m_ArrSPlayers[m_iAttackPos] as BY_GamePlayerNode).m_iDisplayPos;
            if (iTarget < 0 || iTarget > 3)
            {
                Debug.LogError("Melee Attack Error2,iTarget=" + iTarget);
                return;
            }
            m_vecAttack = m_AttackGunPos[iTarget];

            //调整后目标，调整参数为保证相同轨迹下可以不会相撞
            m_vecAttack.y = m_pFishBodyInfo.transform.position.y;
            // The sub ID picks one of six offsets, e.g. sub ID 7 gives 7 % 6 = 1 and (-0.3, 0,
            // 3.3).
            m_vecMoveAim = m_vecAttack + m_offsetAttackPos[m_iSubID % m_offsetAttackPos.Count];

            m_pFishBodyInfo.transform.LookAt(m_vecMoveAim);

            // The start point and straight-line distance let AttackUpdate tell when the planned
            // path is covered.
            m_vecStart = m_pFishBodyInfo.transform.position;

             m_fDistance = Vector3.Distance(m_vecStart,m_vecMoveAim);

            m_iAttackTimes = 0;
            m_iWaitTimes = 0;
            m_meleeStatus = MeleeAttackStatus.ATTACK_MOVE;

            showSwimAnimation();

            // Cleared so the arrival message can be sent for this attack.
            m_attackFish[m_iMainID] = false;
        }

        // 设置鱼状态 如果已处于攻击状态则不做任何操作
        public override bool ChangeFishStatus(FishStatus changeStatus)
        {
            if (m_fishStatus == FishStatus.ATTACK_FISH_STATUS && changeStatus == FishStatus.ATTACK_FISH_STATUS)
            {
                return true;
            }

            return base.ChangeFishStatus(changeStatus);
        }

        protected override void AttackUpdate()
        {

            BY_GameTableItem item = GDUtil.tableItem as BY_GameTableItem;

            // When every fish must leave, an attacking fish leaves at once, whatever its melee
            // step.
            if (item.m_screenStatus == BY_GameTableItem.ScreenStatus.ALL_FISH_LEAVE)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }

            if (m_meleeStatus == MeleeAttackStatus.ATTACK_MOVE)
            {
                // Progress is the distance from the start, so the fish stops once it has covered
                // m_fDistance even if it overshoots; 4.4 units takes 4.4 / 0.22 = 20 ticks.
                float fMove = Vector3.Distance(m_pFishBodyInfo.transform.position, m_vecStart) ;
                if (fMove >= m_fDistance)
                {
                    m_meleeStatus = MeleeAttackStatus.WAIT;
                    m_iWaitTimes = 0;
                    // Random.Range with ints excludes the upper bound, so the wait is 10 to 19
                    // ticks.
                    m_iWaitMaxTimes = Random.Range(10, 20);

                    // Snaps to the exact aim point, dropping any overshoot from the last step.
                    m_pFishBodyInfo.transform.position = m_vecMoveAim;

                    // 只由被攻击的玩家发送攻击消息
                    if (m_iAttackPos == GDUtil.myPlay.m_iTableNumExtra && m_attackFish.ContainsKey(m_iMainID) && m_attackFish[m_iMainID]==false)
                    {
                        UdpMeleeAttackDef msg = new UdpMeleeAttackDef();
                        msg.cPos = (byte)m_iAttackPos;
                        msg.usFishType = (ushort)m_iFishType;
                        msg.sMainID = (uint)m_iMainID;
                        msg.cMsgType = (byte)BY_LogicEnDef.GameMessage.SUB_C_GAME_FISH_3D_MELEE_ATTACK;
                        DispatcherUtil.SendMsg((byte)BY_LogicEnDef.GameMessage.SUB_C_GAME_FISH_3D_MELEE_ATTACK, msg, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        // Marks the message as sent so later arrival ticks of this attack do not
                        // send it again.
                        m_attackFish[m_iMainID] = true;
                    }
                }
                else
                {
                    // Moves 0.22 units per tick along its own forward axis, which LookAt pointed
                    // at the aim point.
                    m_pFishBodyInfo.transform.Translate(Vector3.forward * 0.22f);
                }
            }
            else if (m_meleeStatus == MeleeAttackStatus.WAIT)
            {
                m_iWaitTimes++;
                // On the first waiting tick the fish turns from its stopping point to face the gun
                // itself.
                if (m_iWaitTimes == 1)
                {
                    m_pFishBodyInfo.transform.LookAt(m_vecAttack);
                }

                if (m_iWaitTimes >= m_iWaitMaxTimes)
                {
                    m_meleeStatus = MeleeAttackStatus.ATTACK;
                    BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.FishAniAct.CommonShot]);
                }
            }
            else if (m_meleeStatus == MeleeAttackStatus.ATTACK)
            {
                // Shows the effect on the clip frame equal to m_iAttackInteralTimes; the off-on
                // toggle restarts it if it is still active.
                if (m_pAnimationInfo.curFrame_CurAct == m_iAttackInteralTimes)
                {
                    m_attackEff.SetActive(false);
                    m_attackEff.SetActive(true);
                }
            }
        }

        public override void Destory(bool isHide)
        {
            // Detached from the body before going back to the container, so it no longer follows
            // the fish.
            m_attackEff.transform.parent = m_pFishBodyInfo.transform.parent;
            BY_GameContain.Instance().ReturnGameObject(m_attackEffKey, m_attackEff, isHide);

            base.Destory(isHide);
        }    

        /// <summary>
        /// Empty overrides: special statuses are neither added nor removed for this fish, and the
        /// base is not called.
        /// </summary>
        public override void AddSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
        {
        }

        public override void RemoveSpeStatus(BY_GameGlobalParam.FishSpeStatus speStatus)
        {
        }
    }
}
