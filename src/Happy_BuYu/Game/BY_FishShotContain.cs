/*
 * Owns the live fish shots and recycles finished ones in idle lists per shot type. Each Update
 * first advances every live shot and moves any that reports DESTROY into the idle list for its
 * type. It then drains the pending FishShotGeneralInfo requests from BY_GameContain: for each, it
 * reuses or creates a shot of the right class, calls SetShotInfo, and hands the request object
 * back. Every shot is placed under one holder object named "fishShotContain".
 */
using System.Collections.Generic;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// 鱼发射子弹的管理类，按子弹类型回收并复用已销毁的子弹
	/// </summary>
	public class BY_FishShotContain
	{
		public List<BY_FishShotBase> m_fishShots = new List<BY_FishShotBase>();

		/// <summary>
		/// Idle lists are keyed by GetFishShotType, which is the m_type that the subclass's
		/// SetShotInfo set.
		/// </summary>
		Dictionary<BY_GameGlobalParam.FishShotClassType, List<BY_FishShotBase>> m_dicIdleFishShots = new Dictionary<BY_GameGlobalParam.FishShotClassType, List<BY_FishShotBase>>();

		GameObject m_fishShotContain = new GameObject ("fishShotContain");

		public void Update()
		{
			// 更新所有子弹，已销毁的子弹放回空闲列表
			for (int i = 0; i < m_fishShots.Count; i++)
			{
				m_fishShots[i].Update();
				if (m_fishShots[i].GetStatus() == BY_FishShotBase.FishShotStatus.DESTROY)
				{
					if (!m_dicIdleFishShots.ContainsKey (m_fishShots [i].GetFishShotType ())) 
					{
						m_dicIdleFishShots [m_fishShots [i].GetFishShotType ()] = new List<BY_FishShotBase>();
					}
					m_dicIdleFishShots [m_fishShots [i].GetFishShotType ()].Add (m_fishShots [i]);
					// After RemoveAt, stepping i back keeps the element that shifted into slot i
					// from being skipped.
					m_fishShots.RemoveAt(i);
					i--;
				}
			}

			//BY 创建拖尾，动态创建的
			while (true)
			{
				// The loop runs until the queue returns null, so every request pending this frame
				// is spawned in one Update.
				FishShotGeneralInfo fishShot = BY_GameContain.Instance().GetFishShotGeneralInfo();
				if (fishShot == null)
				{
					return;
				}
				AddShot(fishShot);
				BY_GameContain.Instance().ReturnFishShotGeneral(fishShot);
			}
		}

		private void AddShot(FishShotGeneralInfo fishShotGeneral)
		{
            BY_FishShotBase fishShot = null;
			BY_GameGlobalParam.FishShotClassType tmpType = fishShotGeneral.iShotType;
			// For octopus, puffer and seahorse fish, the fish type replaces the requested shot
			// type.
			if (fishShotGeneral.iFishType == (int)FishIDDef.FISH_OCTOPUS)
            { 
                tmpType = BY_GameGlobalParam.FishShotClassType.FISH_OCT_FROZE_SHOT; 
            }
            else if (fishShotGeneral.iFishType == (int)FishIDDef.FISH_PUFFERFISH)
            { 
                tmpType = BY_GameGlobalParam.FishShotClassType.FISH_PUFF_GROUP_ATTACK;
			}
            else if (fishShotGeneral.iFishType == (int)FishIDDef.FISH_SEAHORSE)
            {
                tmpType = BY_GameGlobalParam.FishShotClassType.FISH_SEAHORSE_CON_ATTCK;
            }

			if (m_dicIdleFishShots.ContainsKey (tmpType) && m_dicIdleFishShots[tmpType].Count>0)
			{
				// The first idle shot of this type is reused; SetShotInfo below re-initialises all
				// of its state.
				fishShot = m_dicIdleFishShots [tmpType] [0];
				m_dicIdleFishShots [tmpType].RemoveAt (0);
			}
			else
			{
				// FISH_OCT_BIG_GUN, or any type not listed, leaves fishShot null, and the
				// request is skipped.
				switch (tmpType)
				{
					case BY_GameGlobalParam.FishShotClassType.FISH_SHOT_NORMAL:       
						fishShot = new BY_FishShotBase();
						break;
					case BY_GameGlobalParam.FishShotClassType.FISH_OCT_FROZE_SHOT:
                        fishShot = new BY_OctIceShot();
						break;
                    case BY_GameGlobalParam.FishShotClassType.FISH_PUFF_GROUP_ATTACK:
                        fishShot = new BY_PufferPosionShot();
                        break;
                    case BY_GameGlobalParam.FishShotClassType.FISH_SEAHORSE_CON_ATTCK:
						fishShot = new BY_SeahorseConShot ();
						break;
					case BY_GameGlobalParam.FishShotClassType.FISH_OCT_BIG_GUN:
					break;
				}
			}
			if (fishShot == null)
			{
				return;
			}
			fishShot.SetShotInfo(fishShotGeneral, m_fishShotContain);
			m_fishShots.Add(fishShot);
		}
	}
}
