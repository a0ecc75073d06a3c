/*
 * Handles a fish that, when killed, loads its drop record from the table. If the numbing potion is
 * in that record and the last shooter is the local seat, it reports the pickup, spends the potion,
 * and sends the server one bomb request listing the fish in a ring around its screen position.
 * Dead must call HandDropAdvance before Electric, because that step sets the m_bExpolorId flag
 * that Electric checks, and NormalUpdate clears the flag each frame. After dying the fish stays
 * stunned until SpasticityUpdate ends it, either 30 frames after StopSpasticity or after a longer
 * timeout. HandleDrop shows the non-potion drops from the stored record.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
public class BY_NumbFish : BY_FishBase {
	/// <summary>
	/// Set by HandDropAdvance when the local seat used the potion; Electric sends nothing unless it
	/// is true.
	/// </summary>
	public bool m_bExpolorId = false;
	private bool m_bIsAlreadyElectric = false;

	/// <summary>
	/// Outer and inner radii in a 1200-wide design space; Electric scales them to screen pixels.
	/// </summary>
	public int m_iRadius = 1000;
	public int m_iRadiusNoElectric = 50;

	private readonly int m_iMaxElectricNum = 30; // 麻痹鱼使用药水的一次最大作用鱼数量
	/// <summary>
	/// Frames of the stun animation before death once StopSpasticity has run.
	/// </summary>
	private readonly int m_iElectricAniTime = 30;
	/// <summary>
	/// Extra frames past zero before SpasticityUpdate forces death.
	/// </summary>
	private readonly int m_iLeaveTime = 60;

	// 鱼死亡时的掉落信息
	private LogicFishDeadInfo m_deadInfo = new LogicFishDeadInfo();

	public BY_NumbFish()
		: base()
	{
		
	}

	protected override void NormalUpdate() {
		base.NormalUpdate();
		// Cleared on every normal frame, so only the potion check made inside Dead can make
		// Electric act.
		m_bExpolorId = false;
	}

	public override void DeadUpdate() {
		base.DeadUpdate();
		// On every dead frame from the first one on, asks the shot container to clear the electric
		// state for this main ID.
		if (m_iCurDeadTime >= 1) {
			BY_ShotContain.m_instance.ClearElectric(m_iMainID);
		}
	}

	public override void Dead(bool bMan, int iExtraMoney, int iDeadDelay) {
		BY_GameTableItem tableItem = (BY_GameTableItem) PokerCommon.Util.GDUtil.tableItem;
		// The caller's delay is ignored; the stun length is always m_iElectricAniTime.
		iDeadDelay = m_iElectricAniTime;

		// Must come before Electric so that m_bExpolorId and m_deadInfo are filled in when the
		// scan and HandleDrop read them.
		HandDropAdvance();
		base.Dead(bMan, iExtraMoney, iDeadDelay);

		// Adds this fish to the table's list of numbing fish.
		tableItem.m_listNumbFishInfo.Add(this);

		Electric();

		BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[(int)BY_FishAnimManage.m_CutFishAniActIndex.Dizzy]);
		// Speed 1 is used for the stun; SpasticityUpdate sets the normal fish speed again at
		// death.
		BY_FishContain.m_animManage.ChangeSpeed(this, 1);
	}

	//电死了的鱼改变状态
	public void StopSpasticity(bool bIsDeadNow = false) {
		m_bIsAlreadyElectric = true;
		// Restarts the countdown from 30; with bIsDeadNow set, the next SpasticityUpdate ends it
		// at once.
		m_iDeadDelay = m_iElectricAniTime;
		if (bIsDeadNow) {
			m_iDeadDelay = 0;
		}

		MusicManage.PlayMusicByNum("hit_lightning", -1);
	}

	public override void SpasticityUpdate() {
		// Example: from 30 after StopSpasticity, death comes on the 30th call; from 30 without it,
		// the timeout rule fires on the 91st call, when the value reaches -61.
		m_iDeadDelay--;
		if ((m_iDeadDelay <= 0 && m_bIsAlreadyElectric) // 规则1：如果电死别人则会在30帧后死亡
			|| m_iDeadDelay + m_iLeaveTime < 0) { // 规则2：超时后强制死亡
			// If the status change is refused, the fish stays stunned and the check runs again
			// next frame.
			if (!ChangeFishStatus(BY_FishBase.FishStatus.DEAD_FISH_STATUS))
				return;

			HandleDead(m_bMan, m_iExtraMoney);
			BY_FishContain.m_animManage.ChangeSpeed(this, BY_FishAnimManage.speed_FishAni);
		}
	}
	
	//麻痹鱼的放电
	private void Electric() {
		BY_GamePlayerNode playNode = (BY_GamePlayerNode) PokerCommon.Util.GDUtil.myPlay;
		
		// Without the local potion flag, no scan or request is made and StopSpasticity is not
		// called from here.
		if (!m_bExpolorId) {
			return;
		}

		List<BY_FishBase> listSkillFishs = new List<BY_FishBase>();
		List<BY_FishBase> listNoElectric = new List<BY_FishBase>();
		List<BY_FishBase> listFish = BY_FishContain.m_instance.m_lisFishs;
		
		// 麻痹鱼的作用范围与源点，源点是麻痹鱼本身
		Vector3 position = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
		CollisionPoint pointCenter = new CollisionPoint();
		pointCenter.x = (int)position.x;
		pointCenter.y = (int)position.y;
		
		// Integer scaling from a 1200-wide design: at a screen width of 1920, 1000 becomes 1600
		// pixels and 50 becomes 80.
		int diffPixel = m_iRadius * BY_GlobalData.w_Screen / 1200;
		int diffPixelNoElectric = m_iRadiusNoElectric * BY_GlobalData.w_Screen / 1200;
		for (int i = 0; i < listFish.Count; i++) { // 遍历鱼池可查到的所有鱼
			// Stops once 30 hits are collected; the send loop below also caps the list at 30.
			if (listSkillFishs.Count >= m_iMaxElectricNum) {
				break;
			}
			BY_FishBase fish = listFish[i];
			
			// Types marked as outside the area effect are never listed.
			if (BY_GameGlobalParam.IsOutAOE(fish.m_iFishType))
				continue;
			
			// A fish within the small no-electric radius is left out here, so the count sent is
			// the number of fish listed.
			if (BY_FishCollision.PtInCircle(fish.GetCollision(), pointCenter, diffPixel)
			    && !BY_FishCollision.PtInCircle(fish.GetCollision(), pointCenter, diffPixelNoElectric)) { // 进入麻痹范围的话
				listSkillFishs.Add(fish);
			}
			
			if (BY_FishCollision.PtInCircle(fish.GetCollision(), pointCenter, diffPixelNoElectric)) {
				listNoElectric.Add(fish);
			}
		}
		
		// Level of the local seat's gun, sent in the request.
		int rolePower = BY_ShotContain.m_instance.GetShotLevlByID(playNode.m_iTableNumExtra);

		// 创建函数所需的原子包（每次发包需要的消息都是一个独立的原子包）
		BombFishReq record = new BombFishReq();
		record.cMsgType = 41;
		record.cShotId = (byte)playNode.GetShotMainID();
		record.sPropId = 323;
		// The seat goes into the top three bits and the count into the low five, which hold up to
		// 31: seat 2 with 12 fish gives 64 | 12 = 76.
		record.cPosAndcNum = (byte)((playNode.m_iTableNumExtra << 5) | (listSkillFishs.Count)); // Step1：得到角色座位ID及所放技能作用的鱼数
		record.iNumbFishMain = (uint)m_iMainID; // Step2：得到鱼的主ID
		record.cPower = (byte)rolePower;

		// Orders targets by ascending m_iGold through Compare; this runs after the count is
		// packed, which sorting does not change.
		listSkillFishs.Sort(this.Compare);

		// 数据包所需数据进行构建
		List<object> list = new List<object>();
		list.Add(record);

		int length = listSkillFishs.Count;

		if (length > m_iMaxElectricNum) { // 由于服务端协议的规范，受麻痹鱼的条数必须得限制
			length = m_iMaxElectricNum; // 麻痹鱼最多作用30条鱼
		}
		
		for (int i = 0; i < length; i++) {
			// Fish within the small radius were left out when gathered, so none matches here.
			for (int j = 0; j < listNoElectric.Count; j++) { // 遍历
				if ((listSkillFishs[i].m_iMainID == listNoElectric[j].m_iMainID)
				    && (listSkillFishs[i].m_iSubID == listNoElectric[j].m_iSubID)) {
					continue;
				}
			}

			// One entry per target follows the header record in the message list.
			UdpShotDeadFishInfoDef dead = new UdpShotDeadFishInfoDef();
			dead.sFishType = (ushort)listSkillFishs[i].m_iFishType;
			dead.iFishMainID = (uint)listSkillFishs[i].m_iMainID;
			dead.cFishSubID = (byte)listSkillFishs[i].m_iSubID;
			dead.cExtraInfo = 0;

			list.Add(dead);
		}
		
		// Sent even when no fish were found, in which case the list holds only the header.
		PokerCommon.Util.DispatcherUtil.SendMsg(41, list, ((BY_GameGlobalParam)PokerCommon.Util.GDUtil.globalParams).m_strFishChildKey);

		if (listSkillFishs.Count <= 0) {
			// With no targets, the stun countdown is started here so the fish still dies.
			StopSpasticity(false);
		}
	}

	/// <summary>
	/// Returns 1, 0 or -1 by gold, so a sort puts fish with less gold first.
	/// </summary>
	public int Compare(BY_FishBase fish1, BY_FishBase fish2) {
		if (fish1.m_iGold > fish2.m_iGold) {
			return 1;
		} else if (fish1.m_iGold == fish2.m_iGold) {
			return 0;
		} else {
			return -1;
		}
	}

	//提前取出掉落的经验值和道具信息并存储
	private void HandDropAdvance() {
		BY_GameTableItem tableItem = (BY_GameTableItem) PokerCommon.Util.GDUtil.tableItem;
		BY_GamePlayerNode playNode = (BY_GamePlayerNode) PokerCommon.Util.GDUtil.myPlay;
		
		List<LogicFishDeadInfo> lisDeads = tableItem.m_lisLastDeadFishInfo;
		// Finds this fish's record by main and sub ID; if none matches, m_deadInfo keeps whatever
		// it held before.
		for (int i = 0; i < lisDeads.Count; i++) {
			if (lisDeads[i].iMainID == m_iMainID
			    && lisDeads[i].iSubID == m_iSubID) {
				m_deadInfo.iMainID = lisDeads[i].iMainID;
				m_deadInfo.iSubID = lisDeads[i].iSubID;
				m_deadInfo.iFishType = lisDeads[i].iFishType;

				m_deadInfo.iPropOneId = lisDeads[i].iPropOneId;
				m_deadInfo.iPropOneNum = lisDeads[i].iPropOneNum;
				m_deadInfo.iPropOneClickId = lisDeads[i].iPropOneClickId;
	
				m_deadInfo.iPropTwoId = lisDeads[i].iPropTwoId;
				m_deadInfo.iPropTwoNum = lisDeads[i].iPropTwoNum;
				m_deadInfo.iPropTwoClickId = lisDeads[i].iPropTwoClickId;

				m_deadInfo.iEquipmentID = lisDeads[i].iEquipmentID;
				m_deadInfo.iEquipClickID = lisDeads[i].iEquipClickID;

				m_deadInfo.iExtraGoldNum = lisDeads[i].iExtraGoldNum;

				m_deadInfo.sPropID1Extra = lisDeads[i].sPropID1Extra;
				m_deadInfo.sPropID2Extra = lisDeads[i].sPropID2Extra;
				
				m_deadInfo.bDoubleMatchScore = lisDeads[i].bDoubleMatchScore;
				break;
			}
		}
		
		//麻痹药水
		if (m_deadInfo.iPropOneId == 323 || m_deadInfo.iPropTwoId == 323) {
			// Only a potion used by the local seat sets the flag and reports the pickup.
			if (tableItem.m_iLastPos == playNode.m_iTableNumExtra) { // 如果是自己放麻痹药水
				m_bExpolorId = true;
				
				PickPropReq pack = new PickPropReq();
				pack.cMsgType = 25;
				pack.cPos = (byte)tableItem.m_iLastPos;
				
				// 从自己本人放麻痹药水还是从麻痹鱼身上取得药水，双方的属性ID可能不同
				if (m_deadInfo.iPropOneId == 323) {
					pack.iClickId = (short)m_deadInfo.iPropOneClickId;
				} else if (m_deadInfo.iPropTwoId == 323) {
					pack.iClickId = (short)m_deadInfo.iPropTwoClickId;
				}
				
				PokerCommon.Util.DispatcherUtil.SendMsg(25,
				                      pack, ((BY_GameGlobalParam)PokerCommon.Util.GDUtil.globalParams).m_strFishChildKey);
				
				// The potion is added to and spent by the local player at once.
				playNode.AddProp(323, 1, 0, 0);
				playNode.UseProp(323);
			}
		}
	}

	//鱼死亡后掉落电击的“奖品”
	override protected void HandleDrop(int iExtraMoney) {
		BY_GameTableItem tableItem = (BY_GameTableItem) PokerCommon.Util.GDUtil.tableItem;
		BY_GamePlayerNode playNode = (BY_GamePlayerNode) PokerCommon.Util.GDUtil.myPlay;
		
		PropGeneralInfo propGeneralInfo = null;
		
		Vector3 position = Camera.main.WorldToScreenPoint(m_pFishBodyInfo.transform.position);
		// Maps screen pixels to a 1200x720 space centred on 0: on a 1920-wide screen, x 960 gives
		// 960*1200/1920 - 600 = 0.
		position = new Vector3(position.x * 1200f / BY_GlobalData.w_Screen - 600, position.y * 720f / BY_GlobalData.h_Screen - 360, 0);
		
		//道具1
		if (m_deadInfo.iPropOneId != 0 && m_deadInfo.iPropOneId != 323) {
			// An ID of zero means no drop, and the potion ID is never shown as a drop here.
			propGeneralInfo = BY_GameContain.Instance().GetIdlePropGeneral();
			propGeneralInfo.iPos = tableItem.m_iLastPos;
			propGeneralInfo.position = position;
			propGeneralInfo.iPropId = m_deadInfo.iPropOneId;
			propGeneralInfo.iPropNum = m_deadInfo.iPropOneNum;		
			propGeneralInfo.iShotId = tableItem.m_iLastShotId;
			propGeneralInfo.iClickId = m_deadInfo.iPropOneClickId;
			propGeneralInfo.m_bDisplayGoldNum = false;
			propGeneralInfo.m_iExtraData = m_deadInfo.sPropID1Extra;
			propGeneralInfo.iFishType = m_deadInfo.iFishType;
			BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
		}
		
		//道具2
		if (m_deadInfo.iPropTwoId != 0 && m_deadInfo.iPropTwoId != 323) {
			propGeneralInfo = BY_GameContain.Instance().GetIdlePropGeneral();
			propGeneralInfo.iPos = tableItem.m_iLastPos;
			// Placed 100 units to the right of the first drop.
			propGeneralInfo.position = position + new Vector3(100f, 0f, 0f);
			propGeneralInfo.iPropId = m_deadInfo.iPropTwoId;
			propGeneralInfo.iPropNum = m_deadInfo.iPropTwoNum;
			propGeneralInfo.iShotId = tableItem.m_iLastShotId;
			propGeneralInfo.iClickId = m_deadInfo.iPropTwoClickId;
			propGeneralInfo.m_bDisplayGoldNum = false;
			propGeneralInfo.m_iExtraData = m_deadInfo.sPropID2Extra;
			propGeneralInfo.m_bIsDelayShow = false;
			propGeneralInfo.iFishType = m_deadInfo.iFishType;
			BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
		}
		
		//装备
		if (m_deadInfo.iEquipmentID != 0) {
			propGeneralInfo = BY_GameContain.Instance().GetIdlePropGeneral();
			propGeneralInfo.iPos = tableItem.m_iLastPos;
			// Equipment always counts as one item, placed 50 right and 100 up.
			propGeneralInfo.position = position + new Vector3(50f, 100f, 0f);
			propGeneralInfo.iPropId = m_deadInfo.iEquipmentID;
			propGeneralInfo.iPropNum = 1;
			propGeneralInfo.iShotId = tableItem.m_iLastShotId;
			propGeneralInfo.iClickId = m_deadInfo.iEquipClickID;
			propGeneralInfo.m_bDisplayGoldNum = false;
			propGeneralInfo.iFishType = m_deadInfo.iFishType;
			BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
		}
	}
}
}
