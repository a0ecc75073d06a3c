/*
 * A fighter-plane prop that drops three bombs on a target point and then reports the fish caught
 * in the blast. SetSupportInfo builds the plane at a left or right start point by seat, tweens it
 * across the board, and places the bombs with their start point and travel distance recorded.
 * Update moves the bombs each frame until one has covered that distance, swaps them all for blast
 * effects and moves to EXPLOSION. The next CollisionObject call then sends the hit fish, or for
 * another seat's fighter only marks COLLISIONED, and Update counts 40 frames before Destroy frees
 * the bombs and effects.
 */
using UnityEngine;
using System.Collections;
using PokerUtil;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Net;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{	
	public class BY_SupportFighter : BY_SupportBase, IMyTweenCallBack
	{
		/// <summary>
		/// z value of the line that the plane's flight path is cut against to find where its tween
		/// ends.
		/// </summary>
		private static int m_iBoardZ = 7;
		private static Vector3 m_leftPos = new Vector3(-7.2f,-93f,-8f);
		private static Vector3 m_rightPos = new Vector3(7.2f,-93f,-8f);
		
		/// <summary>
		/// Base blast radius. It is scaled by screen width in SetSupportInfo.
		/// </summary>
		public const int g_iCollisionRadius = 150;
		private FighterStatus fighterStatus;
		
		List<GameObject> m_lisBombs = new List<GameObject>();
		List<GameObject> m_lisBombEff = new List<GameObject>();
		
		/// <summary>
		/// Frames to wait after COLLISIONED before Destroy runs.
		/// </summary>
		private static int m_iDestroyFrame = 40;
		private int m_iCurDestroyFrame = BY_SupportFighter.m_iDestroyFrame;
		
		/// <summary>
		/// Static, so every fighter shares it, and each SetSupportInfo overwrites it.
		/// </summary>
		public static int m_iCollisionRadius = 0;
		/// <summary>
		/// Target in screen pixels, used as the blast centre by CollisionObject.
		/// </summary>
		private CollisionPoint m_CollisionPoint = new CollisionPoint();
		private float m_fDistance;
		private Vector3 m_initStartPos;
		
		/// <summary>
		/// Per-frame forward step of the first bomb. Each later bomb steps 0.05 less.
		/// </summary>
		protected float m_fSpeed = 0.6f;
		
		public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
		{
			base.SetSupportInfo(supportGeneralInfo, parent);
			// Starts this drop with an empty bomb list.
			this.m_lisBombs.Clear();
			this.fighterStatus = FighterStatus.DROPED;
			this.m_iCurDestroyFrame = BY_SupportFighter.m_iDestroyFrame;
			// Integer maths. For example, w_Screen 1920 gives 150 * 1920 / 1200 = 240 pixels.
			m_iCollisionRadius = BY_SupportFighter.g_iCollisionRadius * BY_GlobalData.w_Screen / 1200;
			
			Vector3 tempPos = Camera.main.WorldToScreenPoint(supportGeneralInfo.position);
			this.m_CollisionPoint.x = (int)tempPos.x;
			this.m_CollisionPoint.y = (int)tempPos.y;
			
			this.m_type = BY_GameGlobalParam.SupportClassType.SUPPORT_FIGHTER;
			// GetPlane only builds a body for prop id 302.
			this.m_body = GetPlane();
			this.m_body.transform.parent = parent.transform;
			// Seat 0 starts on the left. Any other seat starts on the right.
			if (m_iPos == 0)
			{
				m_body.transform.localPosition = m_leftPos;
			}else
			{
				m_body.transform.localPosition = m_rightPos;
			}
			this.m_body.transform.LookAt(supportGeneralInfo.position);
			this.m_body.transform.localScale = new Vector3(3,3,3);
			bool isCross = false;
			// The second pair of points both have z = m_iBoardZ, so this cuts the line from the
			// plane to the aim point, in the xz plane, against z = 7. When isCross is false, the
			// default end point below is kept.
			Vector2 crossPos =PokerUtil.CrossUtil.GetCrossPoint(new Vector2(m_body.transform.localPosition.x,m_body.transform.localPosition.z),
				new Vector2(m_aimPos.x,m_aimPos.z),
				new Vector2(1,m_iBoardZ),
				new Vector2(0,m_iBoardZ),
				ref isCross);
			Vector3 runPos = new Vector3(5.3f,-93,6);
			if (isCross){
				runPos = new Vector3(crossPos.x,-93,crossPos.y);
			}
			Hashtable parama = new Hashtable();
			parama.Add("speed",21);
			parama.Add("position", runPos);
			// This instance is the tween's completion receiver, so DoTweenCallBack removes the
			// plane when the move ends.
			parama.Add("myoncomplete", this);
			parama.Add("easetype",iTween.EaseType.linear);
			iTween.MoveTo(m_body, parama);
			
			// Each bomb is first parented to the plane to take an offset in its space, then moved
			// to the plane's parent so it no longer follows the plane. It copies the plane's
			// rotation, so forward points at the target.
			GameObject bombObj = GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0,"Game/zhiyuan/prefab/zhandouji/bomb1",true)) as GameObject;
			bombObj.transform.parent = m_body.transform;
			bombObj.transform.localPosition = new Vector3(-0.1f,0f,-0.2f);
			bombObj.transform.parent = m_body.transform.parent;
			bombObj.transform.localRotation = m_body.transform.localRotation;
			bombObj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			bombObj.SetActive(true);
			m_lisBombs.Add(bombObj);
			
			bombObj = GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0,"Game/zhiyuan/prefab/zhandouji/bomb1",true)) as GameObject;
			bombObj.transform.parent = m_body.transform;
			bombObj.transform.localPosition = new Vector3(0,0f,0f);
			bombObj.transform.parent = m_body.transform.parent;
			bombObj.transform.localRotation = m_body.transform.localRotation;
			bombObj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			bombObj.SetActive(true);
			m_lisBombs.Add(bombObj);
			
			bombObj = GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0,"Game/zhiyuan/prefab/zhandouji/bomb1",true)) as GameObject;
			bombObj.transform.parent = m_body.transform;
			bombObj.transform.localPosition = new Vector3(0.1f,0f,0.2f);
			bombObj.transform.parent = m_body.transform.parent;
			bombObj.transform.localRotation = m_body.transform.localRotation;
			bombObj.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
			bombObj.SetActive(true);
			m_lisBombs.Add(bombObj);
			// Distance and start point come from the third bomb only, and Update checks every bomb
			// against them.
			this.m_fDistance = Vector3.Distance(supportGeneralInfo.position,bombObj.transform.position);
			m_initStartPos = bombObj.transform.position;
			if (m_bSelf){
				PokerCommon.Music.MusicManage.PlayMusicByNum("by_bomb_0_0");
			}
		}
		
		public override void Update ()
		{
			base.Update();
			if (this.fighterStatus == FighterStatus.DROPED)
			{
				bool isRelease = false;
				for(int i = 0; i < this.m_lisBombs.Count; i++)
				{
					// Translate moves in the bomb's own space, along its facing. Steps are 0.6,
					// 0.55 and 0.5 for bombs 0, 1 and 2.
					this.m_lisBombs[i].transform.Translate(Vector3.forward * (this.m_fSpeed - i * 0.05f));
					// The first bomb past the distance ends the loop, so all bombs burst together.
					if(	Vector3.Distance(this.m_initStartPos,this.m_lisBombs[i].transform.position) >= this.m_fDistance)
					{
						isRelease = true;
						break;
					}
				}
				if (isRelease == true)
				{
					// Each bomb is replaced by an effect at its position. The effects are kept so
					// Destroy can free them.
					for (int i = 0; i < this.m_lisBombs.Count; i++)
					{
						GameObject tempObj = this.GetBombEff();
						m_lisBombEff.Add(tempObj);
						tempObj.SetActive(true);
						tempObj.transform.parent = m_parent.transform;
						tempObj.transform.position = m_lisBombs[i].transform.position;
						GameObject.Destroy(m_lisBombs[i]);
					}
					m_lisBombs.Clear();
					this.fighterStatus = FighterStatus.EXPLOSION;
					// m_body is null once the tween callback has run.
					if (m_body != null)
					{
						m_body.SetActive(true);
					}
					if (m_bSelf){
						PokerCommon.Music.MusicManage.PlayMusicByNum("by_flight");
					}
				}
			}
			if (this.fighterStatus == FighterStatus.COLLISIONED)
			{
				// With one Update per frame, Destroy runs on the 40th frame after COLLISIONED.
				this.m_iCurDestroyFrame--;
				if (this.m_iCurDestroyFrame <= 0)
				{	
					Destroy();
				}
			}
		}
		
		public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
		{
			// Only a fighter in EXPLOSION reports hits.
			if (this.fighterStatus != FighterStatus.EXPLOSION)
			{
				return false;
			}
			// A fighter from another seat is only marked done, so only the client whose seat
			// matches m_iPos sends the request.
			if (m_iPos != GDUtil.myPlay.m_iTableNumExtra)
			{
				fighterStatus = FighterStatus.COLLISIONED;
				return false;
			}
			List<BY_IBumped> bepPromiscuouss = new List<BY_IBumped>();
			foreach(BY_IBumped it in bumpedObjs)
			{
				if (BY_FishCollision.PtInCircle(it.GetCollision(), this.m_CollisionPoint, BY_SupportFighter.m_iCollisionRadius))
				{
					bepPromiscuouss.Add(it);
				}
			}
			int iCount = bepPromiscuouss.Count;
			// The count is capped at 30 so it fits the 5 low bits below. Only the first iCount
			// fish are sent.
			if (iCount > 30)
			{
				iCount = 30;
			}
			
			BombFishReq shot = new BombFishReq();
			shot.cMsgType = (byte)MessageDefine.UdpMsgC2S_BombFishReq;
			// Seat in the high bits, count in the low 5. For example, seat 2 with 12 fish gives (2
			// << 5) | 12 = 76.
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
            DispatcherUtil.SendMsg((int)MessageDefine.UdpMsgC2S_BombFishReq, msgList,
                (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			// Setting COLLISIONED stops later calls from sending again and starts the destroy
			// countdown.
			fighterStatus = FighterStatus.COLLISIONED;
			if (m_bSelf){
				PokerCommon.Music.MusicManage.PlayMusicByNum("by_bomb_0");
			}
			return true;
		}

        protected override void Destroy()
        {
            base.Destroy();
            // Entries that Unity already reports as destroyed are skipped.
            for (int i = 0; i < m_lisBombs.Count; i++)
            {
                if (m_lisBombs[i] == null)
                {
                    continue;
                }
                GameObject.Destroy(m_lisBombs[i]);
            }
            m_lisBombs.Clear();
            for (int i = 0; i < m_lisBombEff.Count; i++)
            {
                if (m_lisBombEff[i] == null)
                {
                    continue;
                }
                GameObject.Destroy(m_lisBombEff[i]);
            }
            m_lisBombEff.Clear();
        }
		
		public void DoTweenCallBack(Hashtable hashParam)
		{
			GameObject.Destroy(m_body);
			m_body = null;
		}
		
		private GameObject GetPlane()
		{
			switch(m_iPropId)
			{
			case 302:
				return GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0,"Game/zhiyuan/prefab/zhandouji/zhandouji",true)) as GameObject;
			}
			return null;
		}
		
		private GameObject GetBombEff()
		{
			switch(m_iPropId)
			{
			case 302:
				return GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0,"Game/zhiyuan/prefab/zhandouji/net_zhandouji",true)) as GameObject;
			}
			return null;
		}
		
		/// <summary>
		/// States move in order: DROPED, then EXPLOSION, then COLLISIONED.
		/// </summary>
		private enum FighterStatus
		{
			DROPED,
			EXPLOSION,
			COLLISIONED
		}
	}
}
