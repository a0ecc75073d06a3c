/*
 * Drives a boss fish through an entry sequence on top of the base fish logic. SetFishInfo resets
 * the per-spawn counters and reads the story id from the table item's last boss creation info. It
 * also starts the fish in ENTER_SCREEN status at the ENTER phase and caches per-type phase lengths
 * from animation clip times. In ENTER the fish counts up to that length, then swims at once when
 * the story id is 0, or otherwise moves to SPEAK and broadcasts SPEAK_START. SPEAK ends only when
 * HandleBossSpeakFinal is called.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Util;

namespace Happy_BuYu.Game{
	public class BY_BossFish : BY_FishBase {
		
		//获取Boss台词表情的事件
		public const string SPEAK_START="speakStart";
		
		public enum EnterScreenStatus
		{
			ENTER,
			SPEAK,
			CHANGE
		}
		
		protected int m_iEnterTime = 0;
		protected int m_iAttackTime = 0;
		protected int m_iSpeakTime = 0;
		protected int m_iCallTime = 0;
		protected int m_iStoryId = 0;

		protected Vector3 m_fishRotation = new Vector3(0, 180, 0);
		
		/// <summary>
		/// Phase lengths in update ticks, keyed by fish type and shared by all bosses; all four
		/// dictionaries are filled together on the first spawn of a type.
		/// </summary>
		public static Dictionary<int, int> m_iEnterScreenTimeMax = new Dictionary<int, int>();
		public static Dictionary<int, int> m_iSpeakTimeMax = new Dictionary<int, int>();
		public static Dictionary<int, int> m_iCallTimeMax = new Dictionary<int, int>();
		public static Dictionary<int, int> m_iAttackTimeMax = new Dictionary<int, int>();
		protected BY_BossFish.EnterScreenStatus m_enterScreenStatus = BY_BossFish.EnterScreenStatus.ENTER;
		public override bool SetFishInfo(FishGeneralInfo fishGeneralInfo)
		{
			// 这里只是将可以服用的数据进行了修改，比如速度，路径等，其余的都还是旧的信息
			if (!base.SetFishInfo(fishGeneralInfo))
			{
				return false;
			}
			m_iEnterTime = 0;
			m_iAttackTime = 0;
			m_iSpeakTime = 0;
			m_iCallTime = 0;
			m_iStoryId = (GDUtil.tableItem as BY_GameTableItem).m_lastBossCreateInfo.cStoryId;

			m_fishStatus = FishStatus.ENTER_SCREEN_STATUS;
			m_enterScreenStatus = EnterScreenStatus.ENTER;

			m_pFishBodyInfo.transform.localRotation = Quaternion.Euler(m_fishRotation);
			BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[9]);
			if (!m_iEnterScreenTimeMax.ContainsKey(m_iFishType))
			{
				// Example: a clip time of 1.5 gives (int)(1.5*2*1000/50f) = 60, so the phase ends
				// on the 60th counted update.
				m_iEnterScreenTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[9]) * 2 * 1000 / 50f);
				m_iSpeakTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[13]) * 2 * 1000 / 50f);
				m_iAttackTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[6]) * 2 * 1000 / 50f);
				m_iCallTimeMax[m_iFishType] = (int)(BY_FishContain.m_animManage.GetAnimTime(this, BY_FishAnimManage.actNameArr_FishAniAct[14]) * 2 * 1000 / 50f);
            }

			return true;
		}
		
		// 获取鱼的主体
		protected override GameObject GetFishBody()
		{
            return GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0, m_key, true)) as GameObject;
		}
		protected override void DisplayAppearEffect(){

		}

		protected override void NormalUpdate()
        {
			base.NormalUpdate();

			// Re-applied after the base update so the body always ends the tick facing
			// m_fishRotation.
			m_pFishBodyInfo.transform.localRotation = Quaternion.Euler(m_fishRotation);
        }

		protected override void HandleCall(){
			BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[14]);
			m_iCallTime = 0;
        }

		public virtual void HandleBossSpeakFinal(){
			m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
			showSwimAnimation();
		}


		protected override void CallFishUpdate(){
			
			m_iCallTime ++;
			if (m_iCallTime >= m_iCallTimeMax[m_iFishType])
			{
				showSwimAnimation();
				m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
			}
		}

		protected override void EnterScreenUpdate()
		{
			// SPEAK has no case, so the boss waits in it until HandleBossSpeakFinal switches it to
			// normal status.
			switch (m_enterScreenStatus)
			{
				case EnterScreenStatus.ENTER:
					UpdateEnter();
					break;
				case EnterScreenStatus.CHANGE:
					UpdateChange();
					break;
			}
		}

		protected virtual void UpdateEnter()
		{
			m_iEnterTime ++;
			if (m_iEnterTime >= m_iEnterScreenTimeMax[m_iFishType])
			{
				if (m_iStoryId == 0)
				{
					HandleBossNoStroy();
				}
				else {
					HandleBossStory();
				}
				PokerCommon.Util.InsideMsgUtil.SendInsideMsg(BY_BossFish.SPEAK_START,null,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}

		protected virtual void UpdateChange()
		{
		}

		protected virtual void HandleBossStory()
		{
			m_enterScreenStatus = EnterScreenStatus.SPEAK;
			BY_FishContain.m_animManage.Play(this, BY_FishAnimManage.actNameArr_FishAniAct[13]);
		}
		
		protected virtual void HandleBossNoStroy()
		{
			m_fishStatus = FishStatus.NORMAL_FISH_STATUS;
			showSwimAnimation();
		}
		
		/// <summary>
		/// Does not call the base; it destroys the body, drops the reference and clears this fish's
		/// entries in the shared animation manager.
		/// </summary>
		public override void Destory(bool isHide)
		{
			GameObject.Destroy(m_pFishBodyInfo);
			m_pFishBodyInfo = null;
			BY_FishContain.m_animManage.Clear(this);
		}
	}
}
