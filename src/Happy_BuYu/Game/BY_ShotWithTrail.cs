/*
 * Bullet whose child trail renderers are hidden at setup and switched on at the fifth Move call,
 * keeping trails off for the first four moves.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_ShotWithTrail : BY_ShotBase
    {
        //线条
        TrailRenderer[] m_lisTrails = null;
        //已经移动的时间
        uint m_uimoveTime = 0;
        public BY_ShotWithTrail()
        {
        }

        public override void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            base.SetShotInfo(shotGeneral,parentObj);
            m_lisTrails = m_shotObj.transform.GetComponentsInChildren<TrailRenderer>();
            for (int i = 0; i < m_lisTrails.Length; i++)
            {
                m_lisTrails[i].enabled = false;
            }
            m_uimoveTime = 0;
        }

        protected override void Move()
        {
            base.Move();
            m_uimoveTime++;
            // The counter keeps rising past 5, so equality enables the trails once per setup;
            // SetShotInfo resets it to 0.
            if (m_uimoveTime == 5)
            {
                for (int i = 0; i < m_lisTrails.Length; i++)
                {
                    m_lisTrails[i].enabled = true;
                }
            }
        }

    }
}
