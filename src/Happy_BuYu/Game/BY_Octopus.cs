/*
 * Giant attack fish whose shots land on one of 15 fixed points spread along x at a constant height
 * and depth, with the target index 0 to 14 choosing the point. Its attack raises the fish-attack
 * message on attack frame 13, and ShotBullet fills a pooled shot record from the fire point's
 * world position.
 */
using UnityEngine;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
public class BY_Octopus : BY_GaintAttackFish {
	private const string TAG = "BY_Octopus ";
	/// <summary>
	/// x increases with the index, so index 0 is the leftmost point and 14 the rightmost.
	/// </summary>
	public static Vector3[] m_staAttckPoint = new Vector3[] { 
		new Vector3(-5.51f, -102f, -3), new Vector3(-4.67f, -102f, -3), 
		new Vector3(-3.76f, -102f, -3), new Vector3(-3.11f, -102f, -3), 
		new Vector3(-2.41f, -102f, -3), new Vector3(-1.59f, -102f, -3), 
		new Vector3(-0.68f, -102f, -3), new Vector3(-0.06f, -102f, -3), 
		new Vector3(0.73f, -102f, -3), new Vector3(1.49f, -102f, -3), 
		new Vector3(2.38f, -102f, -3), new Vector3(3.01f, -102f, -3), 
		new Vector3(3.72f, -102f, -3), new Vector3(4.61f, -102f, -3), new Vector3(5.41f, -102f, -3)
	};
	
	public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo) {
		if (!base.SetFishInfo(fishGeneralInfo)){
			return false;
		}
		
		m_iShotAppearTime = 15;
		return true;
	}
	
	/// <summary>
	/// Accepts exactly the indices of the 15-entry point table, so GetAttackTarget can index it
	/// without going out of range.
	/// </summary>
	public override bool AttackTargetCheck(int iTarget) {
		if (iTarget < 0 || iTarget > 14) {
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Hands the target back unchanged through index and returns its point.
	/// </summary>
	public override Vector3 GetAttackTarget(int target, ref int index) {
		index = target;
		return m_staAttckPoint[index];
	}
	
	public override Vector3 GetShotStartPos(bool violent)
	{
		return new Vector3(0.43f, 0.54f, 2.12f);
	}
	
	protected override void NormalUpdate() {
		base.NormalUpdate();
		
	}
	
	protected override void AttackUpdate() {
		base.AttackUpdate();
		
		if (m_iAttackTimes == 13) {
			InsideMsgUtil.SendInsideMsg(FISH_ATTACK, m_iFishType, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
		}
	}
	
	/// <summary>
	/// Copies target, IDs, shot type and fire position into an idle shot record from the pool and
	/// queues it.
	/// </summary>
	protected override void ShotBullet() {
		FishShotGeneralInfo fishShotGeneral = BY_GameContain.Instance().GetIdleFishShotGeneral();
		fishShotGeneral.targetPosition = m_v3AttackTarget;
		fishShotGeneral.iShotID = m_iShotID;
		fishShotGeneral.iShotType = (BY_GameGlobalParam.FishShotClassType)m_iShotType;
		fishShotGeneral.position = m_goFirePos.transform.position;
		fishShotGeneral.iFishType = m_iFishType;
		fishShotGeneral.iMainID = m_iMainID;
		fishShotGeneral.iSubID = m_iSubID;
		fishShotGeneral.iTarget = m_iAttackTarget;
		BY_GameContain.Instance().AddFishShotGeneralInfo(fishShotGeneral);
	}
}
}
