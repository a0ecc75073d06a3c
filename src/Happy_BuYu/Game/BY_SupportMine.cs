/*
 * A sea-mine prop that is thrown, drifts to a resting point, counts down and explodes, then
 * reports the fish in its blast. Timing runs on wall-clock milliseconds, not frames. 1500 ms after
 * the throw, Update starts a 4 s drift and stores the blast point in screen pixels. From 2000 ms
 * into the drift a countdown animation plays faster in steps. When the drift tween ends,
 * DoTweenCallBack spawns the explosion and sets EXPLOSION, so the next CollisionObject call sends
 * the hits or, for another seat, only marks COLLISIONED. Update destroys the effect 2000 ms after
 * the explosion.
 */
using UnityEngine;
using System.Collections;
using PokerUtil;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Net;
using PokerCommon.Util;
using System;

namespace Happy_BuYu.Game
{	
	public class BY_SupportMine : BY_SupportBase,IMyTweenCallBack
	{
		/// <summary>
		/// Indexed by GetLevel. Entry 0 is zero scale.
		/// </summary>
		public static Vector3[] m_scale = {Vector3.zero, new Vector3(6.5f,6.5f,6.5f), new Vector3(7f,7f,7f), new Vector3(8f,8f,8f), new Vector3(9f,9f,9f)};
		
		public const int g_iCollisionRadius = 150;
		private MineStatus mineStatus;
		
		/// <summary>
		/// Static and shared by all mines. Each SetSupportInfo recomputes it as 150 * w_Screen /
		/// 1200.
		/// </summary>
		public static int m_iCollisionRadius = 0;
		private CollisionPoint m_CollisionPoint = new CollisionPoint();
		
		private long m_throwTime;
		private long m_explosionTime;
		private int m_throwLastTime = 1500;
		private int m_explosionLastTime = 2000;
		private GameObject m_mineEffect;
		private Animation m_mineAni;
		
		public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
		{
			// Status is set before the base setup runs.
			this.mineStatus = MineStatus.THROW;
			base.SetSupportInfo(supportGeneralInfo, parent);
			m_iCollisionRadius = BY_SupportMine.g_iCollisionRadius * BY_GlobalData.w_Screen / 1200;
			
			this.m_body = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shuilei/prop3D_365");
			this.m_body.SetActive(true);
			m_body.transform.parent = parent.transform;
			
			m_body.layer = (int)G_LAYER.GODRAY;
			m_body.transform.localScale = new Vector3(5f,5f,5f);
			NGUITools.SetChildLayer(m_body.transform,(int)G_LAYER.GODRAY);
			
			BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode playerNode = tableItem.m_ArrSPlayers[m_iPos] as BY_GamePlayerNode;
			
			// Ticks are 100 ns units, so dividing by 10000 gives milliseconds.
			m_throwTime = DateTime.UtcNow.Ticks / 10000;
			Vector3 runPos = m_body.transform.localPosition + new Vector3(0,5,8);
			
			iTween.MoveTo(m_body,iTween.Hash("position",runPos
				,"time",0.5f
				,"orienttopath",true,"easeType",iTween.EaseType.linear));
			iTween.MoveTo(m_body,iTween.Hash("position",m_aimPos
				,"time",0.5f
				,"orienttopath",true,"delay",0.5f,"easeType",iTween.EaseType.linear));
			
			// GetLevel always returns 3, so the mine scales to 8 and uses effect "net_shuilei_03"
			// and sound "by_mine_explosion_3".
			iTween.ScaleTo(m_body,iTween.Hash("scale",m_scale[GetLevel(m_iPower)],
				"time",0.5f,
				"delay",0.2f,
				"easeType",iTween.EaseType.linear));
			
			m_mineAni = m_body.transform.FindChild("prop").FindChild("prop").FindChild("prop3D_365").GetComponent<Animation>();
			m_mineAni.Stop();
			m_mineAni["prop_365_daojishi"].speed = 1.0f;
			
			PokerCommon.Music.MusicManage.PlayMusicByNum("by_mine_throw");
			if (m_bSelf)
			{
				(GDUtil.myPlay as BY_GamePlayerNode).m_bSupport = false;
			}
		}
		
		public override void Update ()
		{
			base.Update();
			long curTime = DateTime.UtcNow.Ticks / 10000;
			// The status check makes the drift start only once.
			if (curTime - m_throwTime > m_throwLastTime && mineStatus == MineStatus.THROW)
			{
				mineStatus = MineStatus.DROPED;
				Hashtable parama = new Hashtable();
				Vector3 runPos;
				if (m_aimPos.x < 0)
				{
					runPos = m_aimPos + new Vector3(3.5f,0,0);
				}else
				{
					runPos = m_aimPos + new Vector3(-3.5f,0,0);
				}
				// The blast centre is stored in screen pixels, the space CollisionObject checks
				// fish against.
				Vector3 tempPos = Camera.main.WorldToScreenPoint(runPos);
				m_CollisionPoint.x = (int)tempPos.x;
				m_CollisionPoint.y = (int)tempPos.y;
				parama.Add("position", runPos);
				parama.Add("time", 4.0f);
				parama.Add("easetype","linear");
				parama.Add("myoncomplete", this);
				iTween.MoveTo(m_body, parama);
			}
			
			// Milliseconds since the drift began. Thresholds are tested from highest to lowest, so
			// after the switch at 2000 the speed steps to 2, 4 and 6. For example, deltaTime 3200
			// gives speed 4.
			long deltaTime = curTime - m_throwTime - m_throwLastTime;
			if (deltaTime > 3500 && mineStatus == MineStatus.BEFORE_EXPLOSION)
			{
				m_mineAni["prop_365_daojishi"].speed = 6;
			}else if (deltaTime > 3000 && mineStatus == MineStatus.BEFORE_EXPLOSION)
			{
				m_mineAni["prop_365_daojishi"].speed = 4;
			}else if (deltaTime > 2500 && mineStatus == MineStatus.BEFORE_EXPLOSION)
			{
				m_mineAni["prop_365_daojishi"].speed = 2.0f;
			}else if (deltaTime > 2000 && mineStatus == MineStatus.DROPED)
			{
				mineStatus = MineStatus.BEFORE_EXPLOSION;
				m_mineAni.Play("prop_365_daojishi");
			}
			
			// The effect is freed 2000 ms after the explosion, once the mine is COLLISIONED.
			if (curTime - m_explosionTime > m_explosionLastTime && mineStatus == MineStatus.COLLISIONED)
			{
				GameObject.Destroy(m_mineEffect);
			}
		}
		
		public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
		{
			// Only a mine in EXPLOSION reports hits. Another seat's mine is only marked done.
			if (this.mineStatus != MineStatus.EXPLOSION)
			{
				return false;
			}
			if (m_iPos != GDUtil.myPlay.m_iTableNumExtra)
			{
				mineStatus = MineStatus.COLLISIONED;
				return false;
			}
			List<BY_IBumped> bepPromiscuouss = new List<BY_IBumped>();
			foreach(BY_IBumped it in bumpedObjs)
			{
				if (BY_FishCollision.PtInCircle(it.GetCollision(), this.m_CollisionPoint, BY_SupportMine.m_iCollisionRadius))
				{
					bepPromiscuouss.Add(it);
				}
			}
			int iCount = bepPromiscuouss.Count;
			// The cap of 30 fits the count into the low 5 bits of cPosAndcNum. For example, seat 1
			// with 30 fish gives 32 | 30 = 62.
			if (iCount > 30)
			{
				iCount = 30;
			}
			
			BombFishReq shot = new BombFishReq();
			shot.cMsgType = (byte)MessageDefine.UdpMsgC2S_BombFishReq;
			shot.cPosAndcNum = (byte)((GDUtil.myPlay.m_iTableNumExtra << 5) | iCount);
			shot.sPropId = (ushort)this.m_iPropId;
			shot.cShotId = (byte)(GDUtil.myPlay as BY_GamePlayerNode).GetShotMainID();
			List<object> msgList = new List<object>();
			
			msgList.Add(shot);
			for (int i = 0; i < iCount; i++)
			{
				UdpShotDeadFishInfoDef deadFishInfo = new UdpShotDeadFishInfoDef();
				BY_FishBase fish = bepPromiscuouss[i] as BY_FishBase;
				deadFishInfo.sFishType = (ushort)(fish).m_iFishType;
				deadFishInfo.iFishMainID = (uint)(fish).m_iMainID;
				deadFishInfo.cFishSubID = (byte)(fish).m_iSubID;
				deadFishInfo.cExtraInfo = 0;
				msgList.Add(deadFishInfo);
			}
            (GDUtil.myPlay as BY_GamePlayerNode).m_iCurExistsShot++;
            DispatcherUtil.SendMsg((int)MessageDefine.UdpMsgC2S_BombFishReq,
                msgList,(GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			// COLLISIONED stops repeat sends and starts the effect timer in Update.
			mineStatus = MineStatus.COLLISIONED;
			return true;
		}
		
		/// <summary>
		/// Runs when the 4 s drift ends. The effect is placed at the body's last position before
		/// the body goes.
		/// </summary>
		public void DoTweenCallBack(Hashtable hashParam)
		{
			this.mineStatus = MineStatus.EXPLOSION;
			m_mineEffect = BY_GameContain.Instance().GetGameObject("Game/zhiyuan/prefab/shuilei/net_shuilei_0" + GetLevel(m_iPower));
			m_mineEffect.SetActive(true);
			m_mineEffect.transform.parent = m_parent.transform;
			m_mineEffect.transform.localPosition = m_body.transform.localPosition; 
			
			GameObject.Destroy(m_body);//生成爆炸特效，并移除自己
			m_body = null;
			// Start of the 2000 ms effect lifetime checked in Update.
			m_explosionTime = DateTime.UtcNow.Ticks / 10000;
			PokerCommon.Music.MusicManage.PlayMusicByNum("by_mine_explosion_" + GetLevel(m_iPower));
		}
		
		private int GetLevel(int iPower)
		{
			return 3;
		}
		
		/// <summary>
		/// Normal order is THROW, DROPED, BEFORE_EXPLOSION, EXPLOSION, then COLLISIONED.
		/// </summary>
		private enum MineStatus
		{
			READY_THROW,
			THROW,
			DROPED,
			BEFORE_EXPLOSION,
			EXPLOSION,
			COLLISIONED
		}
		
	}
}
