/*
 * Adds trail effects to a tutorial shot. The trails are switched off when the shot is set up and
 * turned back on at the fifth Move call, so the first steps leave no streak.
 */
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_ShotWithTrail : Teach_ShotBase
    {
        private TrailRenderer[] m_lisTrails; //带特效射线数组
        private uint m_uimoveTime;//炮弹移动时间

        public override void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            base.SetShotInfo(shotGeneral, parentObj);
            m_lisTrails = m_shotObj.transform.GetComponentsInChildren<TrailRenderer>();
            for (int i = 0; i < m_lisTrails.Length; ++i)
            {
                m_lisTrails[i].enabled = false;
            }
            // Reset so that a pooled object reused for a new shot waits five moves again.
            m_uimoveTime = 0;
        }

        protected override void Move()
        {
            base.Move();
            m_uimoveTime++;
            if (m_uimoveTime == 5)
            {
                for (int i = 0; i < m_lisTrails.Length; ++i)
                {
                    m_lisTrails[i].enabled = true;
                }
            }
        }
    }
}
