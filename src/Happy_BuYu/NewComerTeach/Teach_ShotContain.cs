/*
 * Runs the tutorial's shots and the effects tied to them, once per frame. Update takes pending
 * shot descriptions from Teach_GameContain, turns each into a shot object (reused from a per-type
 * idle pool when one is free), updates every live shot, moves destroyed shots back into the pool
 * and writes per-seat live counts into the table item. Explosion can arrive before its shot does;
 * it then leaves a mark by ID and seat, and the matching description is dropped when it arrives.
 * OnElectric and OnRelateFishDead draw lightning and link effects between fish, which
 * ClearElectric and the frame counter in Update later remove. Init must run before Update, because
 * Update reads the effect container that Init creates.
 */
using System.Collections.Generic;
using Happy_BuYu.Game;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.NewComerTeach
{
	public class Teach_ShotContain
	{
		/// <summary>
		/// Upper bound on lightning links drawn from one numb fish, counting linked dead fish and
		/// extra live fish together.
		/// </summary>
		public const int ELECTRIC_MAX_NUM = 5;
		/// <summary>
		/// Parent object for every shot and lightning effect; the relate-effect container hangs
		/// under it too.
		/// </summary>
		private GameObject m_shotContain = new GameObject("shotContain");
		public List<Teach_ShotBase> m_lisShots = new List<Teach_ShotBase>();
		/// <summary>
		/// Destroyed shots waiting for reuse, keyed by class type; AddShot takes the oldest entry
		/// first.
		/// </summary>
		public Dictionary<BY_GameGlobalParam.ShotClassType, List<Teach_ShotBase>> m_dicIdleShots = new Dictionary<BY_GameGlobalParam.ShotClassType, List<Teach_ShotBase>>();
		public static Teach_ShotContain m_instance;
		/// <summary>
		/// The ID of the last shot fired (Teach_AllScreenBomb looks its level up by it).
		/// </summary>
		public int m_ShotId;

		/// <summary>
		/// Marks set by Explosion for a shot that was not live yet, keyed by ID concatenated with
		/// seat; Update consumes a mark and drops the matching description instead of spawning it.
		/// </summary>
		private Dictionary<string, bool> m_dicShoutNotGeneralShot = new Dictionary<string, bool>();
		/// <summary>
		/// Lightning effect objects per numb fish main ID, kept so that ClearElectric can return
		/// them to the pool.
		/// </summary>
		private Dictionary<int, List<GameObject>> m_dicElectric = new Dictionary<int, List<GameObject>>();
		/// <summary>
		/// Live shot count per seat 0 to 3, rebuilt each Update; shots with a seat outside that
		/// range are not counted.
		/// </summary>
		private int[] m_playerShotNumArr = new int[4];

		private List<GameObject> m_lisRelateEff = new List<GameObject>();
		private GameObject m_effContainObj;
		/// <summary>
		/// Number of Update calls since OnRelateFishDead showed the link effect.
		/// </summary>
		private int m_iRelateEffShowTime;

		public Teach_ShotContain()
		{
		}

		/// <summary>
		/// Also publishes this object through m_instance. The effect container starts inactive, and
		/// Update counts display frames only while it is active.
		/// </summary>
		public void Init()
		{
			m_instance = this;
			m_effContainObj = new GameObject();
			m_effContainObj.transform.parent = m_shotContain.transform;
			m_effContainObj.name = "effcontain";
			m_effContainObj.SetActive(false);
		}

		/// <summary>
		/// Counts the shots of one seat that are not in DESTROY state. Unlike m_playerShotNumArr,
		/// this is computed live, so it also reflects shots destroyed since the last Update.
		/// </summary>
		public int GetPlayerShotNum(int iPlayerPos)
		{
			int iNum = 0;
			for (int i = 0; i < m_lisShots.Count; ++i)
			{
				if (m_lisShots[i].GetShotStatus() == Teach_ShotBase.ShotStatus.DESTROY)
				{
					continue;
				}

				if (m_lisShots[i].GetPlayPos() == iPlayerPos)
				{
					++iNum;
				}
			}

			return iNum;
		}

		public void FastUpdate()
		{
			for (int i = 0; i < m_lisShots.Count; ++i)
			{
				m_lisShots[i].FastUpdateShot();
			}
		}

		private BY_GameTableItem tableItem;

		public void Update()
		{
			int iShotID = 0;
			int iPos = 0;
			string shotKey = string.Empty;
			// Drains the pending queue completely. Each description goes back through
			// ReturnShotGeneral whether it was spawned or dropped.
			while (true)
			{
				ShotGeneralInfo shotGeneral = Teach_GameContain.Instance().GetShotGeneral();
				if (shotGeneral == null)
				{
					break;
				}

				iShotID = shotGeneral.iShotID;
				iPos = shotGeneral.iPos;
				shotKey = iShotID + string.Empty + iPos;

				if (m_dicShoutNotGeneralShot.ContainsKey(shotKey) && m_dicShoutNotGeneralShot[shotKey])
				{
					m_dicShoutNotGeneralShot[shotKey] = false;
					Teach_GameContain.Instance().ReturnShotGeneral(shotGeneral);
				}
				else
				{
					AddShot(shotGeneral);
					Teach_GameContain.Instance().ReturnShotGeneral(shotGeneral);
				}
			}

			//update shot num array
			for (int i = 0; i < 4; ++i)
			{
				m_playerShotNumArr[i] = 0;
			}

			// The table item is looked up once and cached. Until it exists the counts are still
			// computed, but they are not published.
			if (tableItem == null)
				tableItem = GDUtil.tableItem as BY_GameTableItem;

			// After RemoveAt the index is stepped back, so the element that moved into slot i is
			// not skipped.
			for (int i = 0; i < m_lisShots.Count; ++i)
			{
				m_lisShots[i].UpdateShot();
				if (m_lisShots[i].GetShotStatus() == Teach_ShotBase.ShotStatus.DESTROY)
				{
					if (!m_dicIdleShots.ContainsKey(m_lisShots[i].GetShotClassType()))
					{
						m_dicIdleShots[m_lisShots[i].GetShotClassType()] = new List<Teach_ShotBase>();
					}

					m_dicIdleShots[m_lisShots[i].GetShotClassType()].Add(m_lisShots[i]);
					m_lisShots.RemoveAt(i);
					--i;
				}
				else
				{
					int iShotPos = m_lisShots[i].GetPlayPos();
					if (0 <= iShotPos && iShotPos < 4)
						m_playerShotNumArr[iShotPos]++;
				}
			}

			//update shot info to table item
			if (tableItem != null)
				m_playerShotNumArr.CopyTo(tableItem.m_playerShotNumArr, 0);

			if (m_effContainObj.activeSelf)
			{
				m_iRelateEffShowTime++;
				// The effect stays up for 29 Update calls after being shown (the counter is reset
				// to 0 and cleared once it exceeds 28).
				if (m_iRelateEffShowTime > 28)
				{
					ClearRelateEff();
				}
			}
		}

		/// <summary>
		/// Explodes the first listed shot with this ID and seat, whatever its state. If none is
		/// found, the key is marked so that Update discards the description once it arrives.
		/// </summary>
		public void Explosion(int iShotID, int iPos)
		{
			bool bHaveShot = false;
			for (int i = 0; i < m_lisShots.Count; ++i)
			{
				if (m_lisShots[i].GetShotID() == iShotID && m_lisShots[i].GetPlayPos() == iPos)
				{
					m_lisShots[i].Explosion(null);
					bHaveShot = true;
					break;
				}
			}

			if (!bHaveShot)
			{
				string szKey = iShotID + string.Empty + iPos;
				m_dicShoutNotGeneralShot[szKey] = true;
			}
		}

		/// <summary>
		/// Only flags the shots; they are moved into the idle pool by the next Update.
		/// </summary>
		public void RemoveShot(int iPos)
		{
			for (int i = 0; i < m_lisShots.Count; ++i)
			{
				if (m_lisShots[i].GetPlayPos() != iPos)
				{
					continue;
				}

				if (m_lisShots[i].GetShotStatus() != Teach_ShotBase.ShotStatus.DESTROY)
				{
					m_lisShots[i].Destroy();
				}
			}
		}

		public void AddShot(ShotGeneralInfo shotGeneral)
		{
			Teach_ShotBase shotBase = null;
			// With no pooled shot of the requested type, a new Teach_ShotWithTrail is built,
			// whatever the type is.
			if (!m_dicIdleShots.ContainsKey(shotGeneral.shotType) || m_dicIdleShots[shotGeneral.shotType].Count <= 0)
			{
				shotBase = new Teach_ShotWithTrail(); //default shot
			}
			else
			{
				shotBase = m_dicIdleShots[shotGeneral.shotType][0];
				m_dicIdleShots[shotGeneral.shotType].RemoveAt(0);
			}

			if (shotBase != null)
			{
				shotBase.SetShotInfo(shotGeneral, m_shotContain);
				m_lisShots.Add(shotBase);

				// The ID and level are recorded in the backlog so GetShotLevlByID can answer after
				// the shot is gone; m_ShotId always holds the latest ID.
				ShotInfo shotInfo = new ShotInfo();
				shotInfo.m_iShotID = shotGeneral.iShotID;
				m_ShotId = shotGeneral.iShotID;
				shotInfo.m_iShotLevl = shotGeneral.iShotLevel;
				AddShotInfoBak(shotInfo);
			}
		}

		public void ClearSelfShot()
		{
			Teach_PlayerNode player_node = Teach_PlayerNode.m_instance;
			for (int i = 0; i < m_lisShots.Count; ++i)
			{
				if (m_lisShots[i].GetPlayPos() == player_node.m_iTableNumExtra)
				{
					m_lisShots[i].Explosion(null);
				}
			}
		}

		/// <summary>
		/// Takes the numb fish out of the table's list and draws a head effect at its position. It
		/// then draws links to dead fish, highest gold first, and tops the links up to five with
		/// live fish taken from the end of the fish list that are not among the dead. Example: with
		/// 2 dead entries, iRestNum is 3. With no dead entries, spasticity is stopped with true and
		/// nothing is drawn.
		/// </summary>
		public void OnElectric(int iNumbfishMainID)
		{
			BY_GameTableItem gameTable = GDUtil.tableItem as BY_GameTableItem;
			if (gameTable.m_listNumbFishInfo.Count <= 0)
			{
				return;
			}

			int i = 0;
			int j = 0;
			BY_FishBase numbFish = null;
			for (i = 0; i < gameTable.m_listNumbFishInfo.Count; i++)
			{
				if (gameTable.m_listNumbFishInfo[i].m_iMainID == iNumbfishMainID)
				{
					numbFish = gameTable.m_listNumbFishInfo[i];
					gameTable.m_listNumbFishInfo.RemoveAt(i);
					break;
				}
			}

			if (numbFish == null)
			{
				return;
			}

			List<Teach_FishBase> fishList = Teach_FishContain.m_instance.m_lisFishs;
			if (gameTable.m_lisLastDeadFishInfo.Count <= 0)
			{
				(numbFish as BY_NumbFish).StopSpasticity(true);
				return;
			}

			List<GameObject> lisElectric = new List<GameObject>();
			// Positions are taken from the main camera's world space into the gun camera's world
			// space through screen coordinates, so the effects line up on the gun camera's layer.
			Vector3 vNumbFishViewPos = Camera.main.WorldToScreenPoint(numbFish.m_pRealyAutoFirePos.transform.position);
			vNumbFishViewPos = Teach_GameContain.Instance().m_gunCamera.ScreenToWorldPoint(vNumbFishViewPos);
			GameObject go = Teach_GameContain.Instance().GetGameObject("Game/effect/electric/net_tou");
			go.transform.parent = m_shotContain.transform;
			Happy_BuYus.Util.BY_GameObjectUtil.SetLayer(go.transform, "Shot");
			go.transform.localPosition = vNumbFishViewPos;
			go.name = "net_tou";
			go.SetActive(true);
			lisElectric.Add(go);
			List<LogicFishDeadInfo> lisLastDeadFishInfo = gameTable.m_lisLastDeadFishInfo;

			lisLastDeadFishInfo.Sort(CompareFishDeadInfo);


			for (i = 0; i < lisLastDeadFishInfo.Count && i < ELECTRIC_MAX_NUM; ++i)
			{
				for (j = 0; j < fishList.Count; j++)
				{
					if (lisLastDeadFishInfo[i].iMainID == fishList[j].m_iMainID &&
					    lisLastDeadFishInfo[i].iSubID == fishList[j].m_iSubID)
					{
						AddElectric(vNumbFishViewPos, fishList[j].m_pRealyAutoFirePos.transform.position, ref lisElectric);
					}
				}
			}

			// Counted from all dead entries, not from the links actually drawn, so dead fish that
			// are no longer in the fish list still use up a slot.
			int iRestNum = ELECTRIC_MAX_NUM - lisLastDeadFishInfo.Count;
			if (iRestNum > 0)
			{
				List<Teach_FishBase> lisFish = new List<Teach_FishBase>();
				for (i = fishList.Count - 1; i >= 0; --i)
				{
					bool bHaveFish = false;

					for (j = 0; j < lisLastDeadFishInfo.Count; ++j)
					{
						if (fishList[i].m_iMainID == lisLastDeadFishInfo[j].iMainID &&
						    fishList[i].m_iSubID == lisLastDeadFishInfo[j].iSubID)
						{
							bHaveFish = true;
							break;
						}
					}

					if (!bHaveFish)
					{
						if (lisFish.Count < iRestNum)
						{
							lisFish.Add(fishList[i]);
						}
						else
						{
							break;
						}
					}
				}

				for (i = 0; i < lisFish.Count; ++i)
				{
					AddElectric(vNumbFishViewPos, lisFish[i].m_pRealyAutoFirePos.transform.position, ref lisElectric);
				}
			}

			// Dictionary.Add throws if an entry for this main ID is still present, so
			// ClearElectric must have run for it first.
			m_dicElectric.Add(numbFish.m_iMainID, lisElectric);
			(numbFish as BY_NumbFish).StopSpasticity(false);
		}

		/// <summary>
		/// Sorts in descending order of gold: with gold values of 50 and 20 it returns -1, so the
		/// 50-gold fish comes first.
		/// </summary>
		private int CompareFishDeadInfo(LogicFishDeadInfo a, LogicFishDeadInfo b)
		{
			int goldA = Happy_BuYu.GlobalVO.BY_FishProfiles.GetFishGoldNum(a.iFishType);
			int goldB = Happy_BuYu.GlobalVO.BY_FishProfiles.GetFishGoldNum(b.iFishType);

			if (goldA > goldB)
				return -1;
			else if (goldA < goldB)
				return 1;
			return 0;
		}

		/// <summary>
		/// Builds one link from the numb fish to a fish. The link is turned about Y toward the
		/// fish, using only the X and Z offset, and the angle is negated when the fish lies to the
		/// left. Its Y scale is 0.2 times that offset's length: a length of 4 gives 0.8 and a width
		/// of 0.6, while a length of 10 gives 2 and a width of 1.2.
		/// </summary>
		private void AddElectric(Vector3 vNumbFishViewPos, Vector3 vFishPos, ref List<GameObject> lisElectric)
		{
			Vector3 vFishScreen = Camera.main.WorldToScreenPoint(vFishPos);
			vFishScreen = Teach_GameContain.Instance().m_gunCamera.ScreenToWorldPoint(vFishScreen);
			GameObject link = Teach_GameContain.Instance().GetGameObject("Game/effect/electric/shandianlian");
			link.transform.parent = m_shotContain.transform;
			link.SetActive(true);
			link.name = "shandianlian";
			lisElectric.Add(link);
			link.transform.localPosition = vNumbFishViewPos;
			Vector3 vDis = vFishScreen - vNumbFishViewPos;
			vDis.y = 0;
			float angleOfY = Vector3.Angle(vDis, Vector3.forward);
			if (vFishScreen.x < vNumbFishViewPos.x)
			{
				angleOfY = -(angleOfY);
			}

			link.transform.localRotation = Quaternion.Euler(-90, angleOfY, 0);
			Vector3 scale = link.transform.localScale;
			float fScaleDis = Vector3.Distance(Vector3.zero, vDis);
			scale.y = fScaleDis * 0.2f;
			link.transform.localScale = scale;
			GameObject shandian = link.transform.Find("shandian_scale/shandian").gameObject;
			LineRenderer linerenderer = shandian.GetComponent<LineRenderer>();
			if (scale.y <= 1f)
			{
				linerenderer.SetWidth(0.6f, 0.6f);
			}
			else
			{
				linerenderer.SetWidth(1.2f, 1.2f);
			}

			GameObject shoudFish = link.transform.Find("net_wei_gd").gameObject;
			GameObject go = Teach_GameContain.Instance().GetGameObject("Game/effect/electric/net_wei");
			go.transform.parent = shoudFish.transform;
			go.SetActive(true);
			go.transform.localPosition = Vector3.zero;
			go.name = "net_wei";
			lisElectric.Add(go);
			shandian.GetComponent<Animation>().Play();
		}

		/// <summary>
		/// Each object goes back to the pool chosen by its name, which is why the names set at
		/// creation must not change; objects with any other name are destroyed.
		/// </summary>
		public void ClearElectric(int iMainID)
		{
			List<GameObject> lisElectric = null;
			if (m_dicElectric.TryGetValue(iMainID, out lisElectric))
			{
				for (int i = 0; i < lisElectric.Count; ++i)
				{
					GameObject go = lisElectric[i];
					if (go.name == "net_tou")
					{
						Teach_GameContain.Instance().ReturnGameObject("Game/effect/electric/net_tou", go, true);
					}
					else if (go.name == "shandianlian")
					{
						Teach_GameContain.Instance().ReturnGameObject("Game/effect/electric/shandianlian", go, true);
					}
					else if (go.name == "net_wei")
					{
						Teach_GameContain.Instance().ReturnGameObject("Game/effect/electric/net_wei", go, true);
					}
					else
					{
						Object.Destroy(go);
					}

					lisElectric[i] = null;
				}

				m_dicElectric.Remove(iMainID);
			}
		}

		/// <summary>
		/// Replaces any link effect still shown. It puts a point at each dead fish still in the
		/// fish list and a line between each consecutive pair, so n points give n-1 lines. Each
		/// line starts at one fish and its second vertex is set to the offset to the next fish.
		/// </summary>
		public void OnRelateFishDead()
		{
			BY_GameTableItem gameTable = GDUtil.tableItem as BY_GameTableItem;
			List<LogicFishDeadInfo> lisLastDeadFishInfo = gameTable.m_lisLastDeadFishInfo;
			List<Vector3> lisFishPos = new List<Vector3>();
			List<Teach_FishBase> fishList = Teach_FishContain.m_instance.m_lisFishs;
			if (m_lisRelateEff.Count > 0)
			{
				ClearRelateEff();
			}

			for (int i = 0; i < lisLastDeadFishInfo.Count; ++i)
			{
				for (int j = 0; j < fishList.Count; ++j)
				{
					if (fishList[j].m_iMainID == lisLastDeadFishInfo[i].iMainID &&
					    fishList[j].m_iSubID == lisLastDeadFishInfo[i].iSubID)
					{
						lisFishPos.Add(fishList[j].m_pRealyAutoFirePos.transform.position);
					}
				}
			}

			for (int i = 0; i < lisFishPos.Count; ++i)
			{
				GameObject goPoint = Teach_GameContain.Instance().GetGameObject("Game/effect/yiwangdajin/eff_relate_point");
				goPoint.transform.parent = m_effContainObj.transform;
				goPoint.transform.position = lisFishPos[i];
				goPoint.SetActive(true);
				goPoint.name = "eff_point";
				m_lisRelateEff.Add(goPoint);
			}

			for (int i = 0; i < lisFishPos.Count - 1; ++i)
			{
				GameObject goLine = Teach_GameContain.Instance().GetGameObject("Game/effect/yiwangdajin/eff_relate_line");
				goLine.transform.parent = m_effContainObj.transform;
				goLine.transform.position = lisFishPos[i];
				goLine.SetActive(true);
				goLine.name = "eff_line";
				Vector3 vrela = lisFishPos[i + 1] - lisFishPos[i];
				goLine.transform.Find("relate_line").gameObject.GetComponent<LineRenderer>().SetPosition(1, vrela);
				m_lisRelateEff.Add(goLine);
			}

			m_iRelateEffShowTime = 0;
			m_effContainObj.SetActive(true);
		}

		private void ClearRelateEff()
		{
			for (int i = 0; i < m_lisRelateEff.Count; ++i)
			{
				GameObject go = m_lisRelateEff[i];
				if (go.name == "eff_point")
				{
					Teach_GameContain.Instance().ReturnGameObject("Game/effect/yiwangdajin/net_tou", go, true);
				}
				else if (go.name == "eff_boom")
				{
					Teach_GameContain.Instance().ReturnGameObject("Game/effect/yiwangdajin/shandianlian", go, true);
				}
				else if (go.name == "eff_line")
				{
					Teach_GameContain.Instance().ReturnGameObject("Game/effect/yiwangdajin/net_wei", go, true);
				}
				else
				{
					Object.Destroy(go);
				}

				m_lisRelateEff[i] = null;
			}

			m_lisRelateEff.Clear();
			m_effContainObj.SetActive(false);
		}

		public List<ShotInfo> m_lisShotsBak = new List<ShotInfo>();

		/// <summary>
		/// Keeps the most recent shots. Once the count exceeds 20, each add drops the oldest entry,
		/// so the list stays at 21.
		/// </summary>
		private void AddShotInfoBak(ShotInfo shotInfo)
		{
			if (m_lisShotsBak.Count > 20)
			{
				m_lisShotsBak.RemoveAt(0);
				m_lisShotsBak.Add(shotInfo);
			}
			else
			{
				m_lisShotsBak.Add(shotInfo);
			}
		}

		/// <summary>
		/// Returns the level of the oldest recorded shot with this ID, or 0 when that ID is not in
		/// the backlog.
		/// </summary>
		public int GetShotLevlByID(int iShotID)
		{
			int iShotLevl = 0;

			for (int i = 0; i < m_lisShotsBak.Count; ++i)
			{
				if (m_lisShotsBak[i].m_iShotID == iShotID)
				{
					iShotLevl = m_lisShotsBak[i].m_iShotLevl;
					break;
				}
			}

			return iShotLevl;
		}
	}

	/// <summary>
	/// One entry in the shot-level backlog.
	/// </summary>
	public class ShotInfo
	{
		public int m_iShotID;
		public int m_iShotLevl;
	}
}
