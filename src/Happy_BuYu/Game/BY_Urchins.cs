/*
 * A fish that is shot out from a spawn point, arcs along a fixed curve, then charges toward one of
 * four gun seats and explodes. SetFishInfo prepares a hidden body and a pooled explosion effect,
 * and HandleEjection shows the body and starts the arc. AttackUpdate runs each frame and steps
 * through EJECTION, ATTACK_MOVE and EXPLOR, while HandleAttack can retarget the fish in flight.
 * Explosion plays the effect, sends a hit message when the target is the local player's seat, and
 * kills the fish; Destory returns the effect to the pool.
 */
using UnityEngine;
using PokerUtil;
using PokerCommon.Util;
using PokerCommon.Music;

namespace Happy_BuYu.Game
{
    public class BY_Urchins : BY_FishBase
    {
        public const string URCHINS_EXPLOR = "UrchinsExplor";
        public const string m_strExplorKey = "Game/fishShotNet/prefab/fsn_11_1";
        private const int m_iEjectionMaxTime = 17;

        public enum UrchinsStatus
        {
            EJECTION,
            ATTACK_MOVE,
            EXPLOR,
        };

        /// <summary>
        /// Aim points for the four gun seats, indexed 0 to 3. Aiming compares them with world
        /// positions, while Explosion assigns them as a local position.
        /// </summary>
        public static Vector3[] m_AttackGunPos = { new Vector3(-4.25f, -98, -4.85f), new Vector3(-1.41f, -98, -4.85f), new Vector3(1.41f, -98, -4.85f), new Vector3(4.25f, -98, -4.85f) };

        public int m_iShotID = -1;
        public int m_uEjectionFrom = -1;
        public int m_iAttackTarget = -1;
        public int m_iEjectDirection;
        public int m_iEjectDirectionPos;

        /// <summary>
        /// Heights above the spawn point for the first four ejection frames.
        /// </summary>
        public static float[] m_fMoveCurveParamter1 = { 2.15899f, 2.56937f, 3.01544f, 3.4972f };
        /// <summary>
        /// Downward steps for the next 14 frames, so the arc lasts 18 frames before the charge
        /// begins.
        /// </summary>
        public static float[] m_fMoveCurveParamter2 = { 0.0178429f, 0.0535286f, 0.0892143f, 0.1249f, 0.160586f, 0.196271f, 0.231957f, 0.267643f, 0.303329f, 0.339014f, 0.3747f, 0.410386f, 0.446072f, 0.481757f };

        private GameObject m_oExplorEffect;
        private UrchinsStatus m_eNowStatus;

        /// <summary>
        /// Frames since the explosion; after 25 the fish is marked out of the board.
        /// </summary>
        private int m_iExplorTime = -1;
        private int m_iExplorMaxTime = 25;

        private int m_iEjectionTime = -1;

        private Vector3 m_vecAttackStart = new Vector3();

        private float m_fTargetDis;

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            base.SetFishInfo(fishGeneralInfo);
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;

            BY_FishContain.m_animManage.ChangeSpeed(this, 1.0f);

            this.m_iExplorTime = -1;

            // The effect is taken from the pool under m_strExplorKey, placed beside the body and
            // hidden until Explosion or HandleDead shows it.
            m_oExplorEffect = BY_GameContain.Instance().GetGameObject(m_strExplorKey);
            m_oExplorEffect.transform.parent = m_pFishBodyInfo.transform.parent;
            m_oExplorEffect.transform.rotation = Quaternion.Euler(Vector3.zero);
            m_oExplorEffect.SetActive(false);

            m_pFishBodyInfo.SetActive(false);
            // Lifetime in frames, looked up in the table by main ID; NormalUpdate counts it down,
            // and a missing ID makes the dictionary indexer throw.
            m_iExistFrames = tableItem.m_dicLogicSpeLife[(uint)m_iMainID].iFishLeftTime;

            m_eNowStatus = UrchinsStatus.EJECTION;

            m_iShotID = -1;
            m_iAttackTarget = -1;
            return true;
        }

        public void HandleEjection(int iShotID, int iTarget, int iEjectPos, int iDrection)
        {
            m_fishStatus = FishStatus.ATTACK_FISH_STATUS;
            m_eNowStatus = UrchinsStatus.EJECTION;

            m_iEjectionTime = 0;

            m_iShotID = iShotID;
            m_iAttackTarget = iTarget;
            // The body starts 1.8 units above the chosen appear position; AttackUpdate then
            // overwrites that position from the curve.
            m_pFishBodyInfo.transform.localPosition = BY_JellyMother.m_v3AppearPosition[iEjectPos] + new Vector3(0, 1.8f, 0);
            m_pFishBodyInfo.SetActive(true);

            // Directions 0 and 1 arc along x and any other value arcs along z. Direction 0 drifts
            // +0.06 per frame; the others drift −0.06.
            m_iEjectDirection = iDrection;
            m_iEjectDirectionPos = iEjectPos;
        }

        public void HanleTrackTarget(int iTarget)
        {
            HandleAttack(iTarget, m_iShotID, 0);
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            m_iAttackTarget = iTarget;
            m_iShotID = iShotId;
            Debug.Log("HanleTrackTarget:" + iTarget + " shotID:" + m_iShotID);

            // Retargeting re-aims only while charging. During ejection the new target is stored
            // and used when the charge begins.
            if (m_eNowStatus == UrchinsStatus.ATTACK_MOVE)
            {
                m_vecAttackStart = m_pFishBodyInfo.transform.position;
                Vector3 AimPos = m_AttackGunPos[m_iAttackTarget];
                AimPos.y = m_vecAttackStart.y;
                m_fTargetDis = Vector3.Distance(m_vecAttackStart, AimPos);

                m_pFishBodyInfo.transform.LookAt(AimPos);
            }
        }

        protected override void AttackUpdate()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;

            if (m_eNowStatus == UrchinsStatus.EXPLOR)
            {
                m_iExplorTime++;
                if (m_iExplorTime >= m_iExplorMaxTime)
                {
                    m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                }
            }
            else if ((int)m_eNowStatus == (int)UrchinsStatus.EJECTION)
            {
                m_iEjectionTime++;
                float x1 = -0.06f;
                if (m_iEjectDirection == 0)
                {
                    x1 = 0.06f;
                }

                // Frames 1 to 4 set the height absolutely from the first table and drift sideways;
                // frames 5 to 18 subtract the second table's steps from the current position. At
                // frame 3 in direction 0 the offset is (0.18, 3.01544, 0).
                if (m_iEjectionTime <= m_fMoveCurveParamter1.Length)
                {
                    if (m_iEjectDirection == 0 || m_iEjectDirection == 1)
                    {
                        m_pFishBodyInfo.transform.localPosition = BY_JellyMother.m_v3AppearPosition[m_iEjectDirectionPos] + new Vector3(x1 * m_iEjectionTime, m_fMoveCurveParamter1[m_iEjectionTime - 1], 0);
                    }
                    else
                    {
                        m_pFishBodyInfo.transform.localPosition = BY_JellyMother.m_v3AppearPosition[m_iEjectDirectionPos] + new Vector3(0, m_fMoveCurveParamter1[m_iEjectionTime - 1], x1 * m_iEjectionTime);
                    }
                }
                else if (m_iEjectionTime <= m_fMoveCurveParamter1.Length + m_fMoveCurveParamter2.Length)
                {
                    if (m_iEjectDirection == 0 || m_iEjectDirection == 1)
                    {
                        m_pFishBodyInfo.transform.localPosition = m_pFishBodyInfo.transform.localPosition + new Vector3(x1, -m_fMoveCurveParamter2[m_iEjectionTime - m_fMoveCurveParamter1.Length - 1], 0);
                    }
                    else
                    {
                        m_pFishBodyInfo.transform.localPosition = m_pFishBodyInfo.transform.localPosition + new Vector3(0, -m_fMoveCurveParamter2[m_iEjectionTime - m_fMoveCurveParamter1.Length - 1], x1);
                    }
                }
                else
                {
                    //进入攻击状态
                    m_eNowStatus = UrchinsStatus.ATTACK_MOVE;

                    // From frame 19 the fish faces the target seat at its own height and steps
                    // 0.15 forward, so the charge starts at once.
                    m_vecAttackStart = m_pFishBodyInfo.transform.position;

                    Vector3 AimPos = m_AttackGunPos[m_iAttackTarget];
                    AimPos.y = m_vecAttackStart.y;
                    m_fTargetDis = Vector3.Distance(m_vecAttackStart, AimPos);

                    m_pFishBodyInfo.transform.LookAt(AimPos);
                    m_pFishBodyInfo.transform.Translate(Vector3.forward * 0.15f);
                }
            }
            else if (m_eNowStatus == UrchinsStatus.ATTACK_MOVE)
            {

                // Speed grows with the distance covered: each frame moves 0.17 plus a third of the
                // fraction already travelled. Halfway to the target that is 0.17 + 0.5/3 ≈ 0.337.
                float fMoveLegnth = Vector3.Distance(m_pFishBodyInfo.transform.position, m_vecAttackStart);

                float iSpeed = fMoveLegnth / m_fTargetDis / 3;

                m_pFishBodyInfo.transform.Translate(Vector3.forward * (0.17f + iSpeed));
                
                // The fish explodes within 1.5 units of the target distance, but only if that
                // seat's server index is not −1. Otherwise it keeps moving until it leaves the
                // −10..10 x range or the −10..8 z range.
                if (fMoveLegnth >= m_fTargetDis-1.5f && tableItem.m_arrPlayerSIndex[m_iAttackTarget] != -1)
                {
                    Explosion(m_iAttackTarget, tableItem.m_arrPlayerSIndex[m_iAttackTarget]);
                    m_eNowStatus = UrchinsStatus.EXPLOR;
                    m_iExplorTime = 0;
                }
                if (m_pFishBodyInfo.transform.position.x < -10 || m_pFishBodyInfo.transform.position.x > 10
                || m_pFishBodyInfo.transform.position.z < -10 || m_pFishBodyInfo.transform.position.z > 8)
                {
                    m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                }
            }

            // The lifetime countdown runs every frame, whatever the state.
            NormalUpdate();
        }

        private void Explosion(int iExplorPos, int iServerPos)
        {
            m_oExplorEffect.SetActive(true);
            m_oExplorEffect.transform.localPosition = m_AttackGunPos[iExplorPos];

            m_pFishBodyInfo.SetActive(false);

            // The gun-hit message is sent only when the hit seat is the local player's display
            // seat; the explosion notice is sent in every case.
            if (iExplorPos == (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos)
            {
                FishShotHitGunDef hitGun = new FishShotHitGunDef();
                hitGun.cMsgType = 32;
                hitGun.cShotID = (byte)m_iShotID;
                hitGun.cIndex = 0;
                DispatcherUtil.SendMsg(32, hitGun, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }

            InsideMsgUtil.SendInsideMsg(URCHINS_EXPLOR, null, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);

            Dead(false, 0, 0);
        }

        public override void Destory(bool isHide)
        {
            Debug.Log("Urchins Destory ");
            BY_GameContain.Instance().ReturnGameObject(m_strExplorKey, m_oExplorEffect, isHide);
            base.Destory(isHide);
        }

        protected override void NormalUpdate()
        {
            m_iExistFrames--;
            if (m_iExistFrames <= 0)
            {
                m_fishStatus = FishStatus.FISH_OUT_BOARD_STATUS;
                return;
            }
        }

        /// <summary>
        /// Death shows the effect at the body and hides the body. If no death duration is stored
        /// for this fish type, it records 15, then clears both collision point lists. Drops are
        /// handled only when bMan is true.
        /// </summary>
        public override void HandleDead(bool bMan, int iExtraMoney)
        {
            m_oExplorEffect.SetActive(true);
            m_oExplorEffect.transform.position = m_pFishBodyInfo.transform.position;
            m_pFishBodyInfo.SetActive(false);
            if (!BY_FishBase.m_iTotalDeadTimes.ContainsKey(m_iFishType))
            {
                BY_FishBase.m_iTotalDeadTimes[m_iFishType] = 15;
            }

            m_iCurDeadTime = 0;
            m_lisCollsion3dPoint.Clear();
            m_lisCollisionPoint.Clear();
            if (!bMan)
            {
                return;
            }
            HandleDrop(iExtraMoney);
        }
    }
}
