/*
 * Runs a queue of broadcast messages shown one at a time in a scrolling bar. Display decodes each
 * message's packed badge byte, stores a BullMessage and queues it, but only while
 * SetDisplayBull(true) is in effect. Start begins a 0.5-second poll (CheckBull) that calls
 * ShowBull whenever nothing is on screen. ShowBull formats the text, sizes the bar and places the
 * icons over the label. It then schedules DelayCancelBull ten seconds later, which hides
 * everything and frees the bar for the next message. The m_bIsOnDisPlay flag is the state these
 * methods share.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PokerCommon;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
	public class BY_BullPanel : Happy_BuYu.UITool.BY_BasePanel
	{
		public UILabel						word_lab;
		public UITexture					mask_collider;
		
		public UITexture					bull_bg_spr;
		public UISprite						horn_spr;
		
		public UISprite						spr_vip_num;
		public UISprite						vip_spr;
		
		public UILabel						notice_lab;
		
		public UISprite						blueDiamondLev_spr;
		public UISprite						blueDiamondYear_spr;
		
															
		/// <summary>
		/// Display discards every message while this is false. It starts false, so nothing is
		/// queued until SetDisplayBull(true) is called.
		/// </summary>
		private bool						m_bDisplayBull;
		/// <summary>
		/// Set by ShowBull and cleared by DelayCancelBull ten seconds later. CheckBull dequeues
		/// only while it is false, which keeps one message on screen at a time.
		/// </summary>
		private bool						m_bIsOnDisPlay;
		private BullMessage					m_curMsg;
		
		/// <summary>
		/// FIFO queue where index 0 is shown next. Ordinary messages stop being added once it holds
		/// 2000 entries.
		/// </summary>
		List<BullMessage> 					m_listMsgPool = new List<BullMessage>();
		
		public override void Start ()
		{
			base.Start();
			
			// IPAD
			if (BY_GlobalData.isIPad)
			    transform.localPosition = new Vector3(0.0f, transform.localPosition.y + BY_GlobalData.ipadY_half_off * 2, 0.0f);
			
			
			GameTools.SetPicUISprite(horn_spr, "by_fight_function_speak", false);
			
			
			word_lab.gameObject.SetActive(false);
			
			bull_bg_spr.gameObject.SetActive(false);
			mask_collider.gameObject.SetActive(false);
			
			horn_spr.gameObject.SetActive(false);
			
			
			vip_spr.gameObject.SetActive(false);
			
			notice_lab.gameObject.SetActive(false);
			
			blueDiamondLev_spr.gameObject.SetActive(false);
			blueDiamondYear_spr.gameObject.SetActive(false);
			
			
			// The polling starts 0.5 s after Start and repeats every 0.5 s, so a queued message
			// waits at most about half a second after the bar frees up.
			InvokeRepeating("CheckBull",0.5f,0.5f);
		}
		
		public void TollGate(bool bTollGate)
		{
			mask_collider.gameObject.SetActive(bTollGate);
		}
		
		public void Display(int iType,int iVipType,char byBlueDiamondLv, string content)
		{
			if(!m_bDisplayBull)
				return;
			
            // The bar takes the layer of an active task window and a depth one above it. If both
            // task windows are active, the second check runs last and its window decides the layer
            // and depth.
            if (Lobby.UI_NewTask.self != null && Lobby.UI_NewTask.self.gameObject.activeSelf) {
                Sdk.Tools.setLayerRecursively(this.gameObject, Lobby.UI_NewTask.self.gameObject.layer);
                this.gameObject.GetComponent<UIPanel>().depth = Lobby.UI_NewTask.self.gameObject.GetComponent<UIPanel>().depth + 1;
            }
            if (Lobby.UI_ShowGameTask.self != null && Lobby.UI_ShowGameTask.self.gameObject.activeSelf) {
                Sdk.Tools.setLayerRecursively(this.gameObject, Lobby.UI_ShowGameTask.self.gameObject.layer);
                this.gameObject.GetComponent<UIPanel>().depth = Lobby.UI_ShowGameTask.self.gameObject.GetComponent<UIPanel>().depth + 1;
            }

			// The high bits of the byte give the type and the low five bits give the level. For
			// example, 69 gives type 69 >> 5 = 2 and level 69 & 31 = 5.
			int iBlueDiamondType	= byBlueDiamondLv >> 5;
			int iBlueDiamondLevel	= byBlueDiamondLv & 31;
			
			BullMessage message = new BullMessage(iType,iVipType,iBlueDiamondType,iBlueDiamondLevel,content);

			// A message that CheckIsSelfSpeak matches goes to the front of the queue, so it is
			// shown next. It also skips the 2000-entry cap.
			if (BY_UIMediator.Instance.m_speakPanel.CheckIsSelfSpeak(content))
			{
				m_listMsgPool.Insert(0,message);
				return;
			}

			
			if(m_listMsgPool.Count >= 2000)
				return;
			

			m_listMsgPool.Add(message);
			

		}
		
		private void ShowBull()
		{
			if(m_listMsgPool.Count <= 0)
				return;
			
			m_bIsOnDisPlay = true;
			
			// The head is only read here. It is removed at the end of the method, after the
			// formatting and layout that read m_curMsg.
			m_curMsg = m_listMsgPool[0];
			
			string content ;
			
			if (m_curMsg.m_iMsgType == 6)
				content = OnPlayerNotice();
			else
				content = OnSystemNotice();
			
			// The label is sized to its text by MakePixelPerfect with a centre pivot. It is then
			// switched to a left pivot before AdjustDisplayContent positions icons relative to it.
			word_lab.pivot = UIWidget.Pivot.Center;
			
			word_lab.text = content;
			
			word_lab.MakePixelPerfect();
			
			word_lab.pivot = UIWidget.Pivot.Left;
			
			word_lab.gameObject.SetActive(true);
			bull_bg_spr.gameObject.SetActive(true);
			
			AdjustDisplayContent();
			
			// Cancelling first restarts the ten-second timer, so an older pending DelayCancelBull
			// cannot hide this message early.
			CancelInvoke("DelayCancelBull");
			
			Invoke("DelayCancelBull",10.0f);
			
			m_listMsgPool.RemoveAt(0);
			
		}
		
		void CheckBull()
		{
			if(!m_bIsOnDisPlay)
			{
				ShowBull();
			}
		}
		
		void DelayCancelBull()
		{
			word_lab.gameObject.SetActive(false);
			bull_bg_spr.gameObject.SetActive(false);
			
			horn_spr.gameObject.SetActive(false);
			
			vip_spr.gameObject.SetActive(false);
			
			notice_lab.gameObject.SetActive(false);
			
			blueDiamondLev_spr.gameObject.SetActive(false);
			blueDiamondYear_spr.gameObject.SetActive(false);
			
			m_bIsOnDisPlay = false;
		}

		
		
		public void SetDisplayBull(bool bDisplayBull)
		{
			m_bDisplayBull = bDisplayBull;
		}
		
		protected override void OnClick(GameObject go)
		{
			if(go == mask_collider.gameObject)
			{
				
				PokerCommon.Util.InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_165"),
						(PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}
		}
		
		
		void AdjustDisplayContent()
		{
			// Half the label width plus 30 decides the background width. A 500-wide label gives
			// 250 + 30 = 280, so 645; a 560-wide label gives 310, so 900.
			int content_width = word_lab.width/2;
			
			Vector3 vPostion = word_lab.transform.localPosition;
			
			content_width += 30;
			
			if(content_width < 300)
			{
				bull_bg_spr.width = 645;
			}
			else
			{
				bull_bg_spr.width = 900;
			}
			
			
			// All badge icons are hidden first, so icons from the previous message do not remain
			// when this message lacks them.
			horn_spr.gameObject.SetActive(false);
			notice_lab.gameObject.SetActive(false);
			vip_spr.gameObject.SetActive(false);
			blueDiamondYear_spr.gameObject.SetActive(false);
			blueDiamondLev_spr.gameObject.SetActive(false);
			
			
			// For type 6 the horn sits 30 units left of the label, and badges start 5 units right
			// of it (−30 + 35). For other types the notice sprite sits at −40 and badges start at
			// +60.
			if (m_curMsg.m_iMsgType == 6)
			{
				vPostion.x -= 30;
				horn_spr.transform.localPosition = vPostion;
				horn_spr.gameObject.SetActive(true);
				vPostion.x += 35;
				AdjustPlayerInfo(vPostion);
			}
			else 
			{
				vPostion.x -= 40;
				notice_lab.transform.localPosition = vPostion;
				notice_lab.gameObject.SetActive(true);
				vPostion.x += 100;
				AdjustPlayerInfo(vPostion);
			}

		}
		
		
		/// <summary>
		/// Places badges left to right from vPostion and advances x after each one. A VIP badge is
		/// placed at +19, then x moves 15 more. Blue-diamond types 2 and 4 get a level icon at +9
		/// and a year icon 18 further. Any other type with a level above 0 gets only the level
		/// icon, at +12; the plain image is used below type 3 and the luxury image from type 3 up.
		/// </summary>
		void AdjustPlayerInfo(Vector3 vPostion)
		{
			if (m_curMsg.m_iVipLev > 0)
			{
				GameTools.SetPicUISprite(spr_vip_num, "by_mfcj_vip" + m_curMsg.m_iVipLev, true);
				vPostion.x += 19;
				vip_spr.transform.localPosition = vPostion;
				vip_spr.gameObject.SetActive(true);
				
				vPostion.x += 15;
			}
			
			if(m_curMsg.m_iBlueDiamondType == 2 || m_curMsg.m_iBlueDiamondType == 4)
			{
				vPostion.x += 9;
				blueDiamondLev_spr.transform.localPosition = vPostion;
				if(m_curMsg.m_iBlueDiamondType == 2)
					GameTools.SetPicUISprite(blueDiamondLev_spr,"qp_bluediamondicon_" + m_curMsg.m_iBlueDiamondLv, false);
				else
					GameTools.SetPicUISprite(blueDiamondLev_spr,"qp_bluediamondicon_luxury" + m_curMsg.m_iBlueDiamondLv, false);
				blueDiamondLev_spr.gameObject.SetActive(true);
				
				vPostion.x += 18;
				blueDiamondYear_spr.transform.localPosition = vPostion;
				blueDiamondYear_spr.gameObject.SetActive(true);
			}
			else if(m_curMsg.m_iBlueDiamondLv > 0)
			{
				vPostion.x += 12;
				blueDiamondLev_spr.transform.localPosition = vPostion;
				if (m_curMsg.m_iBlueDiamondType < 3)
					GameTools.SetPicUISprite(blueDiamondLev_spr,"qp_bluediamondicon_" + m_curMsg.m_iBlueDiamondLv, false);
				else
					GameTools.SetPicUISprite(blueDiamondLev_spr,"qp_bluediamondicon_luxury" + m_curMsg.m_iBlueDiamondLv, false);
				
				blueDiamondLev_spr.gameObject.SetActive(true);
			}
		}
		
		/// <summary>
		/// Inserts blank spaces after the first character so the text leaves room for the badge
		/// icons drawn over it. Three spaces are added for VIP, and three or two for the
		/// blue-diamond icons, following the same branches as AdjustPlayerInfo.
		/// </summary>
		string OnPlayerNotice()
		{
			string content;
			
			content = m_curMsg.m_szContent;

			string str = "";
			
			if (m_curMsg.m_iVipLev > 0)
			{
				 str += "   ";
			} 
			
			
			if(m_curMsg.m_iBlueDiamondType == 2 || m_curMsg.m_iBlueDiamondType == 4)
			{
				str += "   ";
			}
			else if(m_curMsg.m_iBlueDiamondLv > 0)
			{
				str += "  ";
			}
			
			content = content.Insert(1,str);
			
			return content;
		}
		
		/// <summary>
		/// Pads the text after the opening (" with badge spaces, then turns parentheses into NGUI
		/// colour tags. For example, with VIP, `X ("Bob") won` becomes `X [ffff00]"   Bob"[ffffff]
		/// won`. Text without "(" is returned unchanged.
		/// </summary>
		string OnSystemNotice()
		{
			string content ;
			
			content = m_curMsg.m_szContent;
				
			if (content.Contains("("))
			{
				if (content.Contains("(\""))
				{
					string str = "(\"";
					
					if (m_curMsg.m_iVipLev > 0)
					{
						str += "   ";
					} 
						
					
					if(m_curMsg.m_iBlueDiamondType == 2 || m_curMsg.m_iBlueDiamondType == 4)
						str += "   ";
					else if(m_curMsg.m_iBlueDiamondLv > 0)
						str += "  ";
						
					content = content.Replace("(\"",str);
				}
				
				// "[ffff00]" switches the label colour to yellow and "[ffffff]" switches it back
				// to white.
				content = content.Replace("(","[ffff00]");
				content = content.Replace(")","[ffffff]");
			}
			
			return content;
		}
		
		

	}
	
	/// <summary>
	/// Holds one queued broadcast: its type (6 takes the horn layout), VIP level, decoded
	/// blue-diamond type and level, and raw text.
	/// </summary>
	public class BullMessage
	{
		public int 				m_iMsgType;
		public int 				m_iVipLev;
		public int				m_iBlueDiamondType;
		public int				m_iBlueDiamondLv;
		public string 			m_szContent;
		
		public BullMessage(int iType,int iVipType,int iBlueDiamondType,int iBlueDiamondLevel, string content)
		{
			m_iMsgType = iType;
			m_iVipLev = iVipType;
			m_iBlueDiamondType = iBlueDiamondType;
			m_iBlueDiamondLv = iBlueDiamondLevel;
			m_szContent = content;
		}
	}
}
