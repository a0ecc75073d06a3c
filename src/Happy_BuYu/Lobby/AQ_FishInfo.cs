/*
 * Shows a detail panel for one aquarium fish passed to ShowUI, filling its icon, name, growth
 * stage, a production countdown and a multi-line production summary. The static self is set on
 * Awake and ShowUI and cleared on hide and destroy, so other code can check whether the panel is
 * open. Update keeps the countdown ticking while the panel is active, and the look-all button
 * hands off to the fish list panel.
 */
using System.Text;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class AQ_FishInfo : BY_BasePanel
	{
		private const string TAG = "AQ_FishInfo";
		public static AQ_FishInfo self;

		public AQ_Fish fish;

		public GameObject close_btn;
		public UIButton btn_LookAll;

		public UISprite fish_icon;
		public UILabel name_label;
		public UILabel state_value_label;
		public UILabel hunger_time_label;
		public UILabel grow_time_label;
		public UILabel produce_desc_label;

		public UILabel state_title_label;

		public UILabel hunger_title_label;

		public UILabel grow_title_label;

		public UILabel produce_title_label;

		public override void Awake ()
		{
			self = this;
			base.Awake ();
		}
			
		public override void HideUI ()
		{
			base.HideUI ();

			gameObject.SetActive (false);

			self = null;
		}

		public override void DestroyUI ()
		{
			base.DestroyUI ();

			self = null;
		}

		public override void ShowUI (object objEx)
		{
			base.ShowUI (objEx);
			// objEx must be an AQ_Fish; any other type makes the cast throw before anything is
			// shown.
			fish = (AQ_Fish)objEx;
			PlayUIOpenVClose (0, null);
			self = this; 

			close_btn = transform.FindChild ("close_btn" ).gameObject;
			AddClick (close_btn);

			refreshFish ();
			LabReadMoreFormLib ();

			gameObject.SetActive (true);
			ActiveTransformTweens (transform);
		}

		public void refreshFish()
		{
			GameTools.SetPicUISprite( fish_icon , fish.fishCof.GetFishIconName() , true );
			fish_icon.transform.localScale = Vector3.one * 0.9f;
			name_label.text = fish.GetFishName();
			state_value_label.text = fish.fishCof.GetFishGrowName();
			hunger_time_label.text = Tools.formatTime( fish.getProduceTime() );
			// Each resource is listed only when its configured amount is above zero. Gold and
			// experience lines end with a newline, and the fish-coin line comes last without one,
			// so gold and fish coin with no experience give two lines.
			StringBuilder produceDescStr = new StringBuilder();
			if( fish.fishCof.getProduceGold() > 0 )
			{
				produceDescStr.Append(AQ_Data.getGoldLvDesc(fish.fishCof.getProduceGold())+"金币" );
				produceDescStr.Append("\n");
			}
			if( fish.fishCof.productionExp > 0 )
			{
				produceDescStr.Append(AQ_Data.getExpLvDesc(fish.fishCof.productionExp)+"经验" );
				produceDescStr.Append("\n");
			}
			if( fish.fishCof.productionFishCoin > 0 )
				produceDescStr.Append(AQ_Data.getFishMoneyLvDesc(fish.fishCof.productionFishCoin)+"鱼币" );
			
			produce_desc_label.text=produceDescStr.ToString();
		}

		private void LabReadMoreFormLib()
		{
			if( !isReadFromLib )
				return;
		}

		private void Update()
		{
			// In state 2 the countdown stays at the last value written. Any other state re-reads
			// getProduceTime on every frame.
			if( fish.state != 2 )
			{
				hunger_time_label.text =  Tools.formatTime( fish.getProduceTime() );
			}
		}

		/// <summary>
		/// Returns true only when the hovered transform is a direct child or grandchild of this
		/// panel. A transform with no parent gives false.
		/// </summary>
		public bool isHoveredObject( Transform hoveredTrans )
		{
			if( hoveredTrans.parent == null )
			{
				return false;
			}
			if( hoveredTrans.parent == transform )
			{
				return true;
			}
			if( hoveredTrans.parent.parent == transform )
			{
				return true;
			}
			return false;
		}

		override protected void OnClick(GameObject go)
		{
			if( go == close_btn.gameObject )
			{
				PlayUIOpenVClose( 1 );
				return;
			}
			if( go == btn_LookAll.gameObject )
			{
				if( AQ_Aquarium.aquarium.fishTankList.Count == 0 )
				{
					BY_AlertPanel.m_instance.Display("当前没有培养的鱼",null);
				}
				else
				{
					GlobalVO.UIManager.OpenUI( GlobalVO.UI_Id.UIId_AQ_FishInfoList , null );
				}
				// Both branches reach this close, so the panel goes away even when the empty-tank
				// alert is shown.
				PlayUIOpenVClose(1);
				return ;
			}
		}
	}
}
