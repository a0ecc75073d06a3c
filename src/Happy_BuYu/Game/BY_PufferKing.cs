/*
 * Giant attack fish with a shot-appear time of 3 that raises the fish-attack message on the first
 * attack frame and gives the origin as its special bomb start position.
 */
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
public class BY_PufferKing : BY_GaintAttackFish {
	public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo) {
		if (!base.SetFishInfo(fishGeneralInfo)){
			return false;
		}
		
		m_iShotAppearTime = 3;
		return true;
	}
	
	protected override void AttackUpdate() {
		base.AttackUpdate();
		
		if (m_iAttackTimes == 1) {
			InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
		}
	}
	
	public override Vector3 GetShotStartPos(bool violent) { // 发射特殊炸弹起始位置
		return new Vector3(0, 0, 0);
	}
}
}
