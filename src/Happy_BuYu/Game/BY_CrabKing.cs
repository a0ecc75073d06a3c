/*
 * A crab king fish that moves like the base fish but, after each normal update, resets its
 * rotation to a fixed -10° tilt, with yaw 180 for display seats 0 and 1 and yaw 0 for the others.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 螃蟹王
    /// </summary>
    public class BY_CrabKing : BY_FishBase
    {
        protected override void NormalUpdate()
        {
            base.NormalUpdate();
            BY_GamePlayerNode my = (PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode);
            if (my.m_iDisplayPos == 0 || my.m_iDisplayPos == 1)
            {
                m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(-10, 180, 0));
            }
            else
            {
                m_pFishBodyInfo.transform.rotation = Quaternion.Euler(new Vector3(-10, 0, 0));
            }
        }
    }
}
