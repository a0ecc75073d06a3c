/*
 * Shows one fish's stats and offers send-back or placement, release and upgrade actions, each
 * ending in a request. ShowUI loads the per-user prompt flag, fills the labels through
 * refreshFish, sets localized titles, and then hides every action button when a friend's aquarium
 * is being viewed. Release sends message 170 with a ReqFreeFish, and HandleInfoRes applies the
 * reply: it updates fish coins, removes the fish and reloads the storage page. HideUI leaves self
 * set and only DestroyUI clears it, while Hide_obj also checks activeSelf, so it hides only a
 * panel still showing.
 */
using System;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Sdk;
using UnityEngine;
using System.Runtime.InteropServices;

namespace Happy_BuYu.Lobby
{
	public class AQ_FishInfo_Storage : BY_BasePanel
	{
		private const string TAG = "AQ_FishInfo_Storage ";
		public static AQ_FishInfo_Storage self;
		/// <summary>
		/// Set when a release request is sent and cleared when HandleInfoRes processes the reply.
		/// </summary>
		private static bool isSending;

		public AQ_Fish fish;

		public UIButton close_btn;
		public UIButton btn_reback;
		public UIButton btn_release;
		public UIButton btn_break;

		public UISprite fish_icon;
		public UILabel lab_name;
		public UILabel lab_hunger_time;
		public UILabel lab_uptime_value;
		public UILabel lab_state_value;
		public UILabel lab_population_value;
		public UILabel lab_produce_value;
		public UILabel lab_exp_value;
		public UILabel lab_uplv_value;

		public UILabel lab_hungerTime_title;
		public UILabel lab_uptime_title;
		public UILabel lab_state_title;
		public UILabel lab_population_title;
		public UILabel lab_produce_title;
		public UILabel lab_exp_title;

		public UISprite btn_reback_spr_font;
		public UISprite btn_release_spr_font;
		public UISprite btn_break_spr_font;



		public override void Awake ()
		{
			self = this;

			base.Awake ();
		}

		public override void HideUI ()
		{
			base.HideUI ();

			gameObject.SetActive (false);
		}

		public static void Hide_obj()
		{
			// Does nothing when no panel was created, when it was destroyed, or when it is already
			// inactive.
			if ( self != null && self.gameObject != null && self.gameObject.activeSelf)
			{
				self.HideUI ();
			}
		}

		public override void DestroyUI ()
		{
			base.DestroyUI ();

			self = null;
		}

		public override void ShowUI (object objEx)
		{
			base.ShowUI (objEx);

			fish = (AQ_Fish)objEx;

			AQ_Storage.IsNoRebackAlert = PlayerPrefs.GetInt ("rebackNotice_Message" + BY_GlobalData.m_iUserId, 0) == 1;

			refreshFish ();
			LabReadMoreFormLib ();
			PlayUIOpenVClose (0,null);
			gameObject.SetActive (true);

			// This must follow refreshFish, which re-activates the send-back and release buttons
			// for real fish.
			if( AQ_Aquarium.aquarium.friend != null )
			{
				btn_reback.gameObject.SetActive( false );
				btn_release.gameObject.SetActive( false );
				btn_break.gameObject.SetActive( false );
			}
		}

		public void refreshFish()
		{
			GameTools.SetPicUISprite( fish_icon , fish.fishCof.GetFishIconName() , true );
			lab_name.text = fish.fishCof.GetFishName();
			lab_state_value.text = fish.fishCof.GetFishGrowName();
			lab_produce_value.text = Convert.ToString( fish.fishCof.productionFishCoin );
			lab_exp_value.text = Convert.ToString( fish.fishCof.productionExp );
			lab_population_value.text = Convert.ToString( fish.fishCof.population );

			// Id -1 marks a fish built only from config. It gets no action buttons and no upgrade
			// price row, and both times come from config values multiplied by 60 rather than from
			// the fish's own countdown.
			if( fish.id == -1 )
			{
				//虚构的
				lab_uplv_value.transform.parent.gameObject.SetActive(false);
				btn_reback.gameObject.SetActive( false );
				btn_release.gameObject.SetActive( false );
				btn_break.gameObject.SetActive( false );
				lab_uptime_value.text = getGrowTimeDesc( fish.fishCof.GetGrowNeedTime() * 60 );
				lab_hunger_time.text = getProduceTimeDesc( fish.fishCof.productionTime * 60 );
			}
			else
			{
				btn_reback.gameObject.SetActive( true );
				btn_release.gameObject.SetActive( true );
				lab_hunger_time.text = getProduceTimeDesc( fish.getProduceTime() );
				lab_uptime_value.text = getGrowTimeDesc( fish.fishCof.GetGrowNeedTime() * 60 );
				int breakPrice = fish.fishCof.getGrowPrice();
				// A grow price of -1 means no upgrade: the break button and price row hide, and
				// the two remaining buttons centre at x = -100 and 100. Otherwise those two move
				// left to -200 and 0.
				if( breakPrice == -1 )
				{
					lab_uplv_value.transform.parent.gameObject.SetActive(false);
					btn_break.gameObject.SetActive( false );
					btn_reback.transform.localPosition = new Vector3(-100, -260, 0 );
					btn_release.transform.localPosition = new Vector3(100, -260, 0 );
				}
				else
				{
					lab_uplv_value.transform.parent.gameObject.SetActive(true);
					lab_uplv_value.text = Convert.ToString(breakPrice);
					btn_break.gameObject.SetActive( true );
					btn_reback.transform.localPosition = new Vector3(-200, -260, 0 );
					btn_release.transform.localPosition = new Vector3(0, -260, 0 );
				}

				// Position type 1 gets one caption sprite and any other type gets another; OnClick
				// branches on the same value.
				if (fish.fishPos_Type == 1)
				{
					GameTools.SetPicUISprite(btn_reback_spr_font, "by_szx_sh", true);
				} 
				else 
				{
					GameTools.SetPicUISprite(btn_reback_spr_font, "by_szx_py", true);
				}

			}
		}

		private void LabReadMoreFormLib()
		{
			if( !isReadFromLib )
				return;


			GameTools.SetPicUISprite(btn_release_spr_font, "by_szx_fs", true);
			GameTools.SetPicUISprite(btn_break_spr_font, "by_szx_tp", true);
			lab_hungerTime_title.text = TextLib.GetText( "alert_583" ) + "：";
			lab_uptime_title.text = TextLib.GetText( "alert_563" ) + "：";
			lab_state_title.text = TextLib.GetText( "alert_562" ) + "：";
			lab_population_title.text = TextLib.GetText( "alert_613" ) + "：";
			lab_produce_title.text = TextLib.GetText( "alert_564" ) + "：";
			lab_exp_title.text = TextLib.GetText( "alert_561" ) + "：";

		}

		/// <summary>
		/// Splits seconds into hours, minutes and seconds. For 3725: 3725 % 60 = 5 s, 62 % 60 = 2
		/// min, 1 h, shown as 01:02:05. Hours do not wrap, so 100000 shows as 27:46:40. Zero or
		/// negative input shows -:-.
		/// </summary>
		public String getGrowTimeDesc(int time)
		{
			if( time <= 0 )
				return "-:-";
			int miao = time % 60;
			int fen = time/60 % 60;
			int shi = time/60/60;
			return  String.Format("{0:D2}:{1:D2}:{2:D2}",shi,fen,miao);
		}

		/// <summary>
		/// Uses the same split as getGrowTimeDesc; only zero or negative input differs, showing
		/// 00:00:00 instead.
		/// </summary>
		public String getProduceTimeDesc(int time)
		{
			if( time <= 0 )
				return "00:00:00";
			int miao = time % 60;
			int fen = time/60 % 60;
			int shi = time/60/60;
			return String.Format("{0:D2}:{1:D2}:{2:D2}",shi,fen,miao);
		}


		protected override void OnClick(GameObject go)
		{
			CPrint.printString ("click" + go.name);
			if( go == close_btn.gameObject )
			{
				PlayUIOpenVClose( 1 );
				return;
			}
			if( go == btn_reback.gameObject )
			{
				// Type 1 goes through the optional confirmation and sends position 2, while other
				// types send position 1 at once. The panel closes in both cases, even while the
				// alert is still open.
				if (fish.fishPos_Type == 1)
				{
					if (!AQ_Storage.IsNoRebackAlert)
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_594"), TextLib.GetText("alert_001"), new MessageCallBack(confirmRebackFish), true, null, 10, null, true, new MessageCallBack(setRebackFishAlert));
					else
						confirmRebackFish();
				}
				else
				{
					AQ_Storage.SendChangeFishPos(fish, 1);
				}
				PlayUIOpenVClose( 1 );
				return;
			}
			if( go == btn_release.gameObject )
			{
				// The confirmation quotes the second entry of sellPriceArr. The request itself is
				// sent only from confirmReleaseFish.
				int price = fish.fishCof.sellPriceArr [ 1 ];
				BY_AlertPanel.m_instance.Display( string.Format( TextLib.GetText("alert_597") , price ) , TextLib.GetText("alert_001") , new MessageCallBack(confirmReleaseFish) , true , null , -1 , null , true , BY_AlertPanel.ShowType.type_Common );
				return ;
			}
			if( go == btn_break.gameObject )
			{
				BY_LbPlayerNode selfNode = GDUtil.myPlay as BY_LbPlayerNode;
				int growPrice = fish.fishCof.getGrowPrice ();
				// When m_iIntegral is below the grow price, a shortage alert is shown whose
				// callback opens the recharge panel, and no upgrade request is made.
				if (selfNode.m_iIntegral < growPrice)
				{
					BY_AlertPanel.m_instance.Display( TextLib.GetText( "alert_101" ) , null ,  new MessageCallBack(ShowChargeGemPanel) , true );
					return;
				}

				BY_AlertPanel.m_instance.Display( string.Format( TextLib.GetText("alert_626") , growPrice, TextLib.GetText("item_name_1") , fish.fishCof.GetFishName()) , TextLib.GetText("alert_001") , new MessageCallBack(confirmUpLevelFish) , true , null , -1 , null , true , BY_AlertPanel.ShowType.type_Common );
				return ;
			}
		}

		public void setRebackFishAlert()
		{
			AQ_Storage.IsNoRebackAlert = true;
			PlayerPrefs.SetInt ("rebackNotice_Message" + BY_GlobalData.m_iUserId, 1);
			PlayerPrefs.Save ();
		}

		public void ShowChargeGemPanel()
		{
			UI_PayWait.ShowRedGemCharge();
		}

		public void confirmUpLevelFish()
		{
			// Sends the fish with 2, its current position type and the user id, then closes the
			// panel.
			AQ_Storage.SendFishUpLevel ( fish , 2, fish.fishPos_Type, BY_GlobalData.m_iUserId );
			PlayUIOpenVClose ( 1 );
		}

		public void confirmRebackFish()
		{
			AQ_Storage.SendChangeFishPos ( fish , 2);
		}

		public void confirmReleaseFish()
		{
			// Closes first, then sends; HandleInfoRes handles the reply later.
			PlayUIOpenVClose ( 1 );
			SendFreeFish ( fish );
		}

		public static void SendFreeFish( AQ_Fish fish )
		{
			CPrint.printString ("AQ_FishInfo_StorageSendFreeFish --- 水族箱-鱼放生-id:" + fish.id);
			isSending = true;

			ReqFreeFish freeFish = new ReqFreeFish();
			freeFish.fishId = fish.id;
			BY_LbHttpMsgReq.HttpSendMsg(170, freeFish, true);
		}

		public static void HandleInfoRes(byte[] pMsg)
		{
			// Reads the freed fish id and then the new fish-coin total, in that order, so the
			// reply must use the same layout.
			DataInputStream disKey = new DataInputStream(pMsg, 4);
			int fishId = disKey.ReadInt();
			AQ_Aquarium.aquarium.fishCoin = disKey.ReadInt();

			// Writes the new total to top-bar slot 6, removes the fish, refreshes the space label
			// and, if the storage panel exists, reloads its page.
			AQ_Top.self.SetMoneyEtc (6, AQ_Aquarium.aquarium.fishCoin);
			AQ_Aquarium.aquarium.RemoveFishById (fishId);
			AQ_Aquarium.aquarium.SetSpaceLabel();

            if (AQ_Storage.self!= null)
            {
                AQ_Storage.self.UpdatePage(1, false);
            }

			isSending = false;
		}

		/// <summary>
		/// Sequential layout keeps msgHead before fishId in memory, matching their declaration
		/// order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class ReqFreeFish
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int fishId;
		}
	}
}
