/*
 * A crown puffer king fish that starts its SPAT animation as soon as the base setup succeeds, and
 * shows no appear flash because its DisplayAppearEffect override is empty.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    public class BY_CrownPufferKing:BY_FishBase
    {
        public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
        {
            if(!base.SetFishInfo(fishGeneralInfo))
            {
                return false;
            }
            BY_FishContain.m_animManage.Play(this,BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishBase.FishAniActID.SPAT]);
            
            return true;
        }
        protected override void DisplayAppearEffect()
        {
            //不播放闪光特效
        }
    }
}
