/*
 * Giant attack fish that runs its own attack timeline in place of the base one. A frame counter
 * shows the fire effect on frame 1, raises the fish-attack message on frame 8 and fires on frame
 * 9. At the type's maximum it hides the effect and goes back to normal swimming.
 */
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
public class BY_SeaHorse : BY_GaintAttackFish {
	private GameObject m_goFireEffect = null;
	private const int m_iEffAppearTime = 5;
	
	public static Vector3[] m_arrFirePosOffset = new Vector3[] { 
		new Vector3(0.5f, 0, 0), 
		new Vector3(0, 0, 0),
		new Vector3(-0.5f, 0, 0)
	};
	
	public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo) {
		if (!base.SetFishInfo(fishGeneralInfo)){
			return false;
		}
		
		m_iShotAppearTime = 9;
		return true;
	}
	
	protected override void ShotBullet() {
		FishShotGeneralInfo fishShotGeneral = BY_GameContain.Instance().GetIdleFishShotGeneral();
		fishShotGeneral.targetPosition = m_v3AttackTarget;
		fishShotGeneral.iShotID = m_iShotID;
		fishShotGeneral.iShotType = (BY_GameGlobalParam.FishShotClassType)m_iShotType;
		// Sets each component in turn, which gives the same position as copying the whole world
		// position.
		fishShotGeneral.position.x = m_goFirePos.transform.position.x;
		fishShotGeneral.position.y = m_goFirePos.transform.position.y;
		fishShotGeneral.position.z = m_goFirePos.transform.position.z;
		fishShotGeneral.iFishType = m_iFishType;
		fishShotGeneral.iMainID = m_iMainID;
		fishShotGeneral.iSubID = m_iSubID;
		fishShotGeneral.iTarget = m_iAttackTarget;
		BY_GameContain.Instance().AddFishShotGeneralInfo(fishShotGeneral);
	}
	
	protected override void AttackUpdate() {
		// base.AttackUpdate is not called, so this counter alone drives the attack timeline.
		m_iAttackTimes++;
		if (m_iAttackTimes == 1 && m_goFireEffect != null) {
			m_goFireEffect.SetActive(true); // 显示整个特效
		}
		
		if (m_iAttackTimes == 8) {
			InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey); // 通知鱼的攻击状态
		}
		// SetFishInfo sets m_iShotAppearTime to 9, so the shot leaves one frame after the message.
		if (m_iAttackTimes == m_iShotAppearTime) {
			ShotBullet();
		}
		if (m_iAttackTimes >= BY_GaintAttackFish.m_iAttackTimeMax[m_iFishType]) {
			if (m_goFireEffect != null) {
				m_goFireEffect.SetActive(false);
			}
			m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
			showSwimAnimation();
		}
	}
	
	public override Vector3 GetShotStartPos(bool violent) { // 获取一般子弹从哪发
		return new Vector3(0.014f, 1.52f, 1.868f);
	}
}
}
