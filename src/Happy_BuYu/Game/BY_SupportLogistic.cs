/*
 * A supply-box prop, ids 300 and 301, that drops near a target and then turns into an effect card.
 * SetSupportInfo builds the box, which also sets the shared frame threshold from its drop clip,
 * and places it offset from the target, mirrored for seat 0. When m_iCurFrame reaches that
 * threshold, Update swaps the box for the card. For the local player it also sends a request
 * holding the seat and the side of the board. It then counts 40 frames and calls Destroy, which
 * frees the card.
 */
using UnityEngine;
using PokerUtil;
using PokerCommon.Util;
using PokerCommon.Net;

namespace Happy_BuYu.Game
{	
	public class BY_SupportLogistic : BY_SupportBase
	{
		/// <summary>
		/// Taken away from the target position. Seat 0 also flips its x. For example, a target at x
		/// 0 gives 0 - (-0.7) = 0.7, and seat 0 then adds -1.4 to end at -0.7.
		/// </summary>
		private static Vector3 m_logisticOffset = new Vector3(-0.7f, -9.28f, 2.12f);
		/// <summary>
		/// Static, so all boxes share it. GetBox rewrites it on each setup, and it starts at 0.
		/// </summary>
		private static int m_iTotalDeadTimes = 0;
		
		private GameObject m_lisLogisticEff;
		private LogisticStatus m_logisticStatus;
		
		private static int m_iDestroyFrame = 40;
		private int m_iCurDestroyFrame;		
		
		public override void SetSupportInfo(SupportGeneralInfo supportGeneralInfo, GameObject parent)
		{
			base.SetSupportInfo(supportGeneralInfo, parent);
			this.m_lisLogisticEff = null;
			this.m_logisticStatus = LogisticStatus.DROPED;
			this.m_iCurDestroyFrame = BY_SupportLogistic.m_iDestroyFrame;
			
			this.m_type = BY_GameGlobalParam.SupportClassType.SUPPORT_LOGISTIC;
			this.m_body = GetBox();
			this.m_body.SetActive(true);
			m_body.transform.parent = parent.transform;
			
			// Box position is the target minus the offset.
			this.m_body.transform.localPosition = supportGeneralInfo.position - m_logisticOffset;
			if (m_iPos == 0)
			{
				m_body.transform.localScale = new Vector3(-1,1,1);
				// Mirrored on x with the scale, and x is moved by twice the offset so the box sits
				// on the other side of the target.
				m_body.transform.localPosition += new Vector3(m_logisticOffset.x * 2,0,0);
			}
			
			if (m_bSelf){
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_down");
			}
		}
		
		public override void Update ()
		{
			base.Update();
			// The switch happens on the first frame whose count reaches the threshold.
			if (this.m_iCurFrame >= BY_SupportLogistic.m_iTotalDeadTimes && this.m_logisticStatus == LogisticStatus.DROPED)
			{
				this.m_logisticStatus = LogisticStatus.MEETED;
				// GetLogisticEff returns a card only for ids 300 and 301.
				this.m_lisLogisticEff = GetLogisticEff();
				this.m_lisLogisticEff.SetActive(true);
				this.m_lisLogisticEff.transform.parent = m_parent.transform;
				// The card takes the world position of the box's first child before the box is
				// destroyed.
				this.m_lisLogisticEff.transform.position = this.m_body.transform.GetChild(0).position;
				GameObject.Destroy(this.m_body);
				this.m_body = null;
				
				if (m_bSelf == true)
				{
					SupportReq shot = new SupportReq();
					shot.cMsgType = (byte)MessageDefine.UdpMsgC2S_LogisticReq;
					int iDirPos = 0;
					// Side is 1 when the card is right of x 0, and 0 otherwise.
					if (m_lisLogisticEff.transform.position.x > 0)
					{
						iDirPos = 1;
					}
					// Seat in the high bits, side in bit 0. For example, seat 3 on the right gives
					// (3 << 4) + 1 = 49.
					shot.cPosAndAimPos = (byte)((m_iPos << 4) + iDirPos);
					shot.sPropId = (ushort)this.m_iPropId;
					DispatcherUtil.SendMsg((int)MessageDefine.UdpMsgC2S_LogisticReq, shot, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
					switch(this.m_iPropId)
					{
					case 300:
						PokerCommon.Music.MusicManage.PlayMusicByNum("by_bloodreturn");
						break;
					case 301:
						PokerCommon.Music.MusicManage.PlayMusicByNum("by_needle");
						break;
					}
				}
			} else if (this.m_logisticStatus == LogisticStatus.MEETED)
			{
				this.m_iCurDestroyFrame--;
				if (this.m_iCurDestroyFrame <= 0)
				{	
					this.Destroy();
				}
			}
		}

        protected override void Destroy()
        {
            base.Destroy();
            GameObject.Destroy(m_lisLogisticEff);
            m_lisLogisticEff = null;
        }
		
		private GameObject GetBox()
		{
			GameObject returnObj = null;
			Animation anim = null;
			switch(m_iPropId)
			{
			case 300:
				returnObj = GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0,"Game/zhiyuan/prefab/box/jijiuxiang",true)) as GameObject;
				anim = TransforUtil.GetBone("jijiuxiang_anim",returnObj.transform).gameObject.GetComponent<Animation>();
				anim["jijuxiang_drop"].speed = 1.5f;
				// Threshold from clip length in seconds. For example, 1.5 s gives 1500 / 50 = 30,
				// times 0.67 = 20.1, truncated to frame 20.
				m_iTotalDeadTimes = (int)((anim["jijuxiang_drop"].clip.length * 1000 / 50f) * 0.67f);
				return returnObj;
			case 301:
				returnObj = GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0,"Game/zhiyuan/prefab/box/zhentong",true)) as GameObject;
				anim = TransforUtil.GetBone("zhentong_anim",returnObj.transform).gameObject.GetComponent<Animation>();
				// Clip names inside the box prefab must match these strings.
				anim["jijuxiang_drop"].speed = 1.5f;
				m_iTotalDeadTimes = (int)((anim["jijuxiang_drop"].clip.length * 1000 / 50f) * 0.67f);
				return returnObj;
			}
			return null;
		}
		
		/// <summary>
		/// Returns the card for prop id 300 or 301. Any other id gets null.
		/// </summary>
		private GameObject GetLogisticEff()
		{
			switch(m_iPropId)
			{
			case 300:
				return GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0,"Game/zhiyuan/prefab/box/skillcard_yiliaoka",true)) as GameObject;
			case 301:
				return GameObject.Instantiate(PokerCommon.Util.AssetUtil.GetAsset(0,"Game/zhiyuan/prefab/box/skillcard_jieyaoji",true)) as GameObject;
			}
			return null;
		}
		
		private enum LogisticStatus
		{
			DROPED,
			MEETED
		}
		
	}
}
