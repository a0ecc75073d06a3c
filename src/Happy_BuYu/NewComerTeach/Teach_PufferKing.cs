/*
 * Tutorial puffer king attacker that keeps the base attack behaviour, sets m_iShotAppearTime to 3
 * after a successful base setup, and starts its shots at the zero vector.
 */
using UnityEngine;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_PufferKing : Teach_GaintAttackFish
    {
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if (!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }
            m_iShotAppearTime = 3;
            return true;
        }

        protected override void AttackUpdate()
        {
            base.AttackUpdate();
        }

        public override Vector3 GetShotStartPos(bool violent)
        {
            return new Vector3(0f, 0f, 0f);
        }
    }
}
