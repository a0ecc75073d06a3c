/*
 * Tutorial octopus attacker that aims shots at fixed points: targets 0 to 14 index straight into
 * m_staAttckPoint, and ShotBullet queues a fish shot from the fire point toward the chosen point.
 * Setup succeeds only if the base setup does, and it then sets m_iShotAppearTime to 15.
 */
using UnityEngine;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_Octopus : Teach_GaintAttackFish
    {
        private const string TAG = "Teach_Octopus ";

        /// <summary>
        /// Fifteen points on one line at y = -102 and z = -3, with x rising from -5.51 to 5.41;
        /// target n maps to entry n.
        /// </summary>
        public static Vector3[] m_staAttckPoint = new Vector3[]
        {
            new Vector3(-5.51f, -102f, -3f),
            new Vector3(-4.67f, -102f, -3f),
            new Vector3(-3.76f, -102f, -3f),
            new Vector3(-3.11f, -102f, -3f),
            new Vector3(-2.41f, -102f, -3f),
            new Vector3(-1.59f, -102f, -3f),
            new Vector3(-0.68f, -102f, -3f),
            new Vector3(-0.06f, -102f, -3f),
            new Vector3(0.73f, -102f, -3f),
            new Vector3(1.49f, -102f, -3f),
            new Vector3(2.38f, -102f, -3f),
            new Vector3(3.01f, -102f, -3f),
            new Vector3(3.72f, -102f, -3f),
            new Vector3(4.61f, -102f, -3f),
            new Vector3(5.41f, -102f, -3f)
        };

        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }
            m_iShotAppearTime = 15;
            return true;
        }

        public override bool AttackTargetCheck(int iTarget)
        {
            // Only 0 to 14 pass, matching the fifteen entries of m_staAttckPoint, so
            // GetAttackTarget stays inside the array for any checked target.
            if (iTarget < 0 || iTarget > 14)
            {
                return false;
            }
            return true;
        }

        public override Vector3 GetAttackTarget(int target, ref int index)
        {
            index = target;
            return m_staAttckPoint[index];
        }

        public override Vector3 GetShotStartPos(bool violent)
        {
            // The same start offset is returned whether or not the shot is violent.
            return new Vector3(0.43f, 0.54f, 2.12f);
        }

        protected override void NormalUpdate()
        {
            base.NormalUpdate();
        }

        protected override void AttackUpdate()
        {
            base.AttackUpdate();
        }

        /// <summary>
        /// Fills a shot record from the container with the current attack target, shot ID and type,
        /// the fire point's world position and this fish's IDs, then hands it back to the container
        /// to fire.
        /// </summary>
        protected override void ShotBullet()
        {
            FishShotGeneralInfo shotInfo = Teach_GameContain.Instance().GetIdleFishShotGeneral();
            shotInfo.targetPosition = m_v3AttackTarget;
            shotInfo.iShotID = m_iShotID;
            shotInfo.iShotType = (BY_GameGlobalParam.FishShotClassType)m_iShotType;
            shotInfo.position = m_goFirePos.transform.position;
            shotInfo.iFishType = m_iFishType;
            shotInfo.iMainID = m_iMainID;
            shotInfo.iSubID = m_iSubID;
            shotInfo.iTarget = m_iAttackTarget;
            Teach_GameContain.Instance().AddFishShotGeneralInfo(shotInfo);
        }
    }
}
