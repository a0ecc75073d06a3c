/*
 * Remote attack fish that tilts to 352 degrees on x when set up, then after each base normal
 * update resets its rotation to 180 degrees about y with no tilt.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
public class BY_SmallOctopus : BY_RemoteAttackFish {
	private bool m_bLeft;
	
	public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo) {
		if (!base.SetFishInfo(fishGeneralInfo)) {
			return false;
		}
		
		m_pFishBodyInfo.transform.localRotation = Quaternion.Euler(new Vector3(352f, 180f, 0f));
		return true;
	}
	
	// 每帧调用
	protected override void NormalUpdate() {
		Vector3 lastMove = m_pFishBodyInfo.transform.position;
		base.NormalUpdate(); // 调用基类的NormalUpdate
		
		// Overwrites any rotation the base update applied, so the setup tilt lasts only until the
		// first normal frame.
		m_pFishBodyInfo.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
	}
}
}
