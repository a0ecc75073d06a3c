/*
 * Shows floating tips on an NGUI panel: cloned labels that pop in, rise and fade, gun-status
 * badges above a seat, and a countdown before moving to a match room. Each floating tip is cloned
 * from a hidden template set up in Start and given tweens whose finish callback names a method on
 * this object. The clone is then pushed onto a queue, and the matching Final method dequeues and
 * destroys the oldest clone. This works because clones of one kind share the same delay and
 * duration, so they finish in the order they were added. Main tips are forwarded to the lobby tips
 * panel only while the local player is seated.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Game
{
	public class BY_TipsPanel : BY_BasePanel
	{
		public UILabel tipsContent ;
		public UILabel tipsContent2 ;
		public UITexture mask_spr ;
		
		private TweenAlpha m_mainAlphaTween ;
		private UISprite m_tipsBg ;
		/// <summary>
		/// -1 means no countdown is running; ChangeMatchRoomTip sets it and ShowChangRoomTip counts
		/// it down.
		/// </summary>
		private int m_iChangRoomTimeCount = -1 ;

		public static Vector3 m_spTips = new Vector3(-200,243,0);
		/// <summary>
		/// Gun-status tip positions, indexed by a player's on-screen display position 0 to 3.
		/// </summary>
		public static Vector3[] m_arrGunTips = new Vector3[4]{new Vector3(-345,-311,0), new Vector3(-147,-311,0), new Vector3(110,-311,0), new Vector3(330,-311,0)} ;

		private GameObject tipsContent3;
		private Queue<GameObject> m_queSubTips = new Queue<GameObject>();
		private Queue<GameObject> m_queGrandsonTips = new Queue<GameObject>();
		private Queue<GameObject> m_queStatusTips = new Queue<GameObject>();
		
		public override void Start()
		{
			base.Start();

			tipsContent.gameObject.SetActive(false);
			tipsContent2.gameObject.SetActive(false);
			mask_spr.gameObject.SetActive(false);
			// The child must exist under this name, or reading .gameObject throws.
			tipsContent3 = transform.FindChild("tipsContent3").gameObject;
			tipsContent3.SetActive(false);

			// The main label's fade reports to this object and calls MainTipsFinal by name; it is
			// reset and disabled so it does not play on start.
			m_mainAlphaTween = tipsContent.GetComponent<TweenAlpha>();
			m_mainAlphaTween.eventReceiver = this.gameObject;
			m_mainAlphaTween.ResetToBeginning();
			m_mainAlphaTween.enabled = false ;
			m_mainAlphaTween.callWhenFinished = "MainTipsFinal";
			m_tipsBg = tipsContent.transform.FindChild("bg").GetComponent<UISprite>();
		}
		
		
		
		public void DisplayMainTips(string content)
		{
			BY_GamePlayerNode mainPlayer = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
			// Main tips are dropped until the local player has sat down.
			if(!mainPlayer.m_bAlreadySitedown)
			{
				return;
			}

			if(Happy_BuYu.Lobby.BY_LbTipsPanel.self!=null)
				Happy_BuYu.Lobby.BY_LbTipsPanel.self.DisplayMainTips(content);
		}
		
		public void AddSubTips(string content, Vector3 position)
		{
			// A new sub tip is skipped when its first two characters match the oldest queued tip;
			// both texts need at least two characters for Substring(0, 2).
			if(m_queSubTips.Count>0 && m_queSubTips.Peek().GetComponent<UILabel>().text.Substring(0, 2).Equals(content.Substring(0,2))) return ;
			
			GameObject tipsObj = GameObject.Instantiate(tipsContent2.gameObject);
			tipsObj.SetActive(true);
			tipsObj.transform.parent = tipsContent2.gameObject.transform.parent;
			tipsObj.transform.localPosition = position;
			tipsObj.transform.localScale = tipsContent2.transform.localScale;
			
			UILabel label = tipsObj.GetComponent<UILabel>();
			label.text = content ;
			
			TweenAlpha alpha = tipsObj.AddComponent<TweenAlpha>();
			alpha.from = 1f;
			alpha.to = 0f;
			alpha.duration = 1f ;
			alpha.eventReceiver = gameObject ;
			alpha.callWhenFinished = "SubTipsFinal";
			// Timing: scales in over 0.2 s, starts rising at 0.5 s for 2 s, and fades from 1 s to
			// 2 s, when SubTipsFinal destroys it.
			alpha.delay = 1f ;
			
			TweenPosition tweenPos = tipsObj.AddComponent<TweenPosition>();
			tweenPos.from = position ;
			tweenPos.to = position + new Vector3(0,50,0);
			tweenPos.delay = 0.5f ;
			tweenPos.duration = 2f ;
			
			TweenScale scale = tipsObj.AddComponent<TweenScale>();
			scale.from = new Vector3(0.1f, 0.1f, 0.1f);
			scale.to = Vector3.one ;
			scale.duration = 0.2f ;
			scale.method = UITweener.Method.Linear ;
			
			UISprite bkg = tipsObj.transform.FindChild("bg").GetComponent<UISprite>() ;
			// Background widens 40 per character beyond five, e.g. 8 characters gives 226 + 3 * 40
			// = 346.
			bkg.width = 226 + Mathf.Max(0, (content.Length-5) * 40) ;
			
			m_queSubTips.Enqueue(tipsObj) ;
		}
		
		public void AddGunStatusTips(BY_GameGlobalParam.GunStatus gunStatus, int iPos)
		{
			BY_GameTableItem sTableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
			BY_GamePlayerNode sPlayer = (BY_GamePlayerNode)sTableItem.m_ArrSPlayers[iPos];
			// iPos selects the seat entry, while the position comes from that player's display
			// slot.
			Vector3 tipsPositon = m_arrGunTips[sPlayer.m_iDisplayPos];
			// Only speed and multi-shot statuses show a tip; any other returns before cloning.
			if( gunStatus != BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS && 
				gunStatus != BY_GameGlobalParam.GunStatus.GUNBASE_TOPSPEED_STATUS && 
				gunStatus != BY_GameGlobalParam.GunStatus.GUNBASE_DOUBLESHOT_STATUS &&
				gunStatus != BY_GameGlobalParam.GunStatus.GUNBASE_TRIBLESHOT_STATUS) 
			{
				return ;
			}
			GameObject tipsObj = GameObject.Instantiate(tipsContent3);
			tipsObj.SetActive(true);
			tipsObj.transform.parent = tipsContent3.transform.parent;
			tipsObj.transform.localPosition = tipsPositon;
			tipsObj.transform.localScale = tipsContent3.transform.localScale;
			
			UISprite statusNoteFront = tipsObj.transform.FindChild("hlby_main_zi").GetComponent<UISprite>();
			UISprite statusMax = tipsObj.transform.FindChild("hlby_main_max").GetComponent<UISprite>();
			switch(gunStatus)
			{
			case BY_GameGlobalParam.GunStatus.GUNBASE_SPEED_STATUS:
			case BY_GameGlobalParam.GunStatus.GUNBASE_TOPSPEED_STATUS:
				GameTools.SetPicUISprite(statusNoteFront, "hlby_main_fh5", false);
				GameTools.SetPicUISprite(statusMax, "hlby_main_fh2", false);
				break;
			case BY_GameGlobalParam.GunStatus.GUNBASE_DOUBLESHOT_STATUS:
			case BY_GameGlobalParam.GunStatus.GUNBASE_TRIBLESHOT_STATUS:
				GameTools.SetPicUISprite(statusNoteFront, "hlby_main_fh4", false);
				GameTools.SetPicUISprite(statusMax, "hlby_main_fh2", false);
				break;
			}
			// Resizes both sprites to their new images' native size.
			statusNoteFront.MakePixelPerfect();
			statusMax.MakePixelPerfect();

			TweenAlpha alpha = tipsObj.AddComponent<TweenAlpha>();
			alpha.from = 1f;
			alpha.to = 0f;
			alpha.duration = 1f ;
			alpha.eventReceiver = gameObject ;
			alpha.callWhenFinished = "GunStatusTipsFinal";
			alpha.delay = 1f ;
			
			TweenPosition tweenPos = tipsObj.AddComponent<TweenPosition>();
			tweenPos.from = tipsPositon ;
			tweenPos.to = tipsPositon + new Vector3(0,50,0);
			tweenPos.duration = 2f ;
			
			m_queStatusTips.Enqueue(tipsObj) ;
		}
		
		
		public void ChangeMatchRoomTip()
		{
			mask_spr.gameObject.SetActive(true);
			tipsContent.gameObject.SetActive(true);
			tipsContent.alpha = 1;
			m_tipsBg.width = 850 ;
			// With 3, ShowChangRoomTip shows 3, 2, 1, 0 one second apart and sends gotoMatch in
			// the same call that shows 0.
			m_iChangRoomTimeCount = 3 ;
			ShowChangRoomTip();
		}
		
		void ShowChangRoomTip()
		{
			// Cancelling a pending call keeps a repeated ChangeMatchRoomTip from running two
			// countdowns at once.
			this.CancelInvoke("ShowChangRoomTip");
			string strContent = TextLib.GetText("alert_153", m_iChangRoomTimeCount);
			tipsContent.text = strContent;
			m_iChangRoomTimeCount-- ;
			if( m_iChangRoomTimeCount<0)
			{
				PokerCommon.Util.InsideMsgUtil.SendInsideMsg("gotoMatch", null, (PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
				return ;
			}
			this.Invoke("ShowChangRoomTip", 1);
		}
		
		/// <summary>
		/// Called by name when the main label's fade finishes.
		/// </summary>
		void MainTipsFinal()
		{
			tipsContent.gameObject.SetActive(false);
		}
		
		
		void SubTipsFinal()
		{
			// The head of the queue is the clone whose fade just ended, since all sub tips share
			// one timing.
			GameObject tipsObj = m_queSubTips.Dequeue();
			Destroy(tipsObj);
		}

		void GrandsonTipsFinal()
		{
			GameObject tipsObj = m_queGrandsonTips.Dequeue();
			Destroy(tipsObj);
		}

		void GunStatusTipsFinal()
		{
			GameObject tipsObj = m_queStatusTips.Dequeue();
			Destroy(tipsObj);
		}
	}
}
