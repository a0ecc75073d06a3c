/*
 * Makes a jellyfish as a remote attacker with a downward attack offset. Type 53 also faces 180
 * degrees around Y after attacking when the local player sits at display position 2 or 3.
 */
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_JellyFish : BY_RemoteAttackFish
    {
        private bool m_bLeft;

        public BY_JellyFish():base()
        {
            m_iAttackOffset = new Vector3(0, -5, 0);
        }

        protected override void NormalUpdate()
        {
            base.NormalUpdate();           
        }

        protected override void HandleAttack(int iTarget, int iShotId, int iShotType)
        {
            base.HandleAttack(iTarget, iShotId, iShotType);

            // Only Y is overwritten; the X and Z angles from the current rotation are kept.
            if (m_iFishType == 53)
            {
                BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
                if (myPlay.m_iDisplayPos == 2 || myPlay.m_iDisplayPos == 3)
                {
                    m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(m_pFishBodyInfo.transform.rotation.eulerAngles.x, 180, m_pFishBodyInfo.transform.rotation.eulerAngles.z));
                }
            }
           
        }
    }
}
