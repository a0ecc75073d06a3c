/*
 * A guard prop that flies from the owner's gun to the aim point and then bursts into an effect.
 * SetSupportInfo takes a pooled body, places it at the gun position for the player's display slot,
 * and queues two 0.5 s tweens. Update keys off the base frame counter m_iCurFrame: at frame 21 it
 * stops the animation, at 23 it swaps the body for the effect, and at 90 it sets DESTROY and
 * returns both objects to the pool.
 */
using UnityEngine;
using PokerUtil;
using System.Collections.Generic;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{	
	public class BY_SupportGuard : BY_SupportBase
	{
		private Animation m_guardAnim;
		private GameObject m_bombEff;
		private ParticleSystem particleSystem;
		
		List<GameObject> m_lisGuards = new List<GameObject>();
		
		public static Vector3[] path;
		
		public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
		{
			base.SetSupportInfo(supportGeneralInfo, parent);
			m_body = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shendeng/prop3D");
			m_body.transform.parent = parent.transform;
			
			path = new Vector3[3];
			
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
			// Start point is the gun position table entry for this player's display slot.
			m_body.transform.localPosition = BY_GunContain.m_arrGunPos[playerNode.m_iDisplayPos];
			m_body.SetActive(true);
			
			Vector3 TempPos = Vector3.zero;
			
			BY_GamePlayerNode node = GDUtil.tableItem.m_ArrSPlayers[supportGeneralInfo.iPos] as BY_GamePlayerNode;
			// Display slots 2 and 3 first move 15 units toward -z. All other slots move toward +z.
			if (node.m_iDisplayPos == 2 || node.m_iDisplayPos == 3)
			{
					TempPos = m_body.transform.localPosition - new Vector3(0,0,15f);
			}else
			{
					TempPos = m_body.transform.localPosition + new Vector3(0,0,15f);	
			}

			
			iTween.MoveTo(m_body,iTween.Hash("position",TempPos
				,"time",0.5f
				,"orienttopath",true,"easeType",iTween.EaseType.linear));
			
			// The 0.5 s delay starts this move when the first one ends, so the whole flight takes
			// 1 s.
			iTween.MoveTo(m_body,iTween.Hash("position",m_aimPos
				,"time",0.5f
				,"orienttopath",true,"delay",0.5f,"easeType",iTween.EaseType.linear));
			m_guardAnim = m_body.transform.FindChild("guard").FindChild("prop").gameObject.GetComponent<Animation>();
			m_guardAnim.Play();	
			// The particle system found under the body is cleared so this flight starts with no
			// particles.
			particleSystem = TransforUtil.GetBone("lizi1",m_body.transform).gameObject.GetComponent<ParticleSystem>();
			particleSystem.Clear();
		}
		
		public override void Update ()
		{
			base.Update();
			// Each step fires only on the exact frame value, so it runs once.
			if (m_iCurFrame == 21)
			{
				m_guardAnim.Stop();
			}
				
			if (m_iCurFrame == 23)
			{
				m_bombEff = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shendeng/eff_prop");
				m_bombEff.transform.parent = m_body.transform.parent;
				m_bombEff.transform.localPosition = m_body.transform.localPosition;
				m_bombEff.SetActive(true);
				m_body.SetActive(false);
				PokerCommon.Music.MusicManage.PlayMusicByNum("fishappear");
			}
			
			if (m_iCurFrame == 90)
			{
				m_status = SUPPORT_STATUS.DESTROY;
				// Objects go back under the same paths they were fetched with. The fields are then
				// nulled so this instance no longer holds them.
				BY_GameContain.Instance().ReturnGameObject("Game/zhiyuan/prefab/shendeng/eff_prop",m_bombEff,true);
				BY_GameContain.Instance().ReturnGameObject("Game/zhiyuan/prefab/shendeng/prop3D",m_body,true);
				m_body = null;
				m_bombEff = null;
			}
		}
	}
}
