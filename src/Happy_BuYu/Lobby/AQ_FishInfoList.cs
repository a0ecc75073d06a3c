/*
 * Lists every fish in the aquarium tank as cards in a two-column scroll grid, and lets the player
 * send a fish back from its card. ShowUI copies the tank list into fishList, then updateList lays
 * out pooled card objects. RefreshGridInfo fills each card and registers its send-back button in
 * gridBtnList, in the same order as fishList. A click on one of those buttons stores the fish in
 * confirmFish, then either asks for confirmation or sends at once, based on a per-user skip flag
 * kept in PlayerPrefs.
 */
using System.Collections.Generic;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Sdk;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Happy_BuYu.Lobby
{
	class AQ_FishInfoList : BY_BasePanel
	{
		private const string TAG = "AQ_FishInfoList ";
		public static AQ_FishInfoList self;

		public UIButton close_btn;
		public UIScrollView scrollView;
		public UILabel nofish_label;

		/// <summary>
		/// Template card found under grid_container/grid; it is kept inactive and only cloned.
		/// </summary>
		private GameObject grid_clone;
		private AQ_Fish confirmFish;
		/// <summary>
		/// Pool of created cards. It grows as needed and never shrinks; surplus cards are hidden.
		/// </summary>
		public List<GameObject> gridObjList = new List<GameObject>();
		public List<AQ_Fish> fishList = new List<AQ_Fish>();
		/// <summary>
		/// Rebuilt on every updateList. Index i holds the send-back button of fishList[i], which
		/// OnClick relies on to find the fish.
		/// </summary>
		public List<GameObject> gridBtnList = new List<GameObject>();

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

			self = this;

			Transform grid_container_transform = transform.FindChild ("grid_container/grid");
			grid_clone = grid_container_transform.FindChild ("grid_clone").gameObject;
			grid_clone.SetActive (false);

			scrollView = grid_container_transform.parent.GetComponent<UIScrollView> ();

			// fishList is a separate copy, so removeFish can drop entries without touching the
			// aquarium's tank list.
			fishList.Clear ();
			for(int i=0;i<AQ_Aquarium.aquarium.fishTankList.Count;i++)
			{
				fishList.Add (AQ_Aquarium.aquarium.fishTankList [i]);
			}
			updateList ();


			if(AQ_Aquarium.aquarium.fishTankList.Count>0)
			{
				nofish_label.gameObject.SetActive (false);
			}
			else
			{
				nofish_label.gameObject.SetActive (true);
			}

			gameObject.SetActive (true);

			// The flag is stored per user id; a stored 1 skips the send-back confirmation.
			AQ_Storage.IsNoRebackAlert = PlayerPrefs.GetInt ("rebackNotice_Message" + BY_GlobalData.m_iUserId, 0) == 1;

			// This runs after updateList has created at least fishList.Count cards, so
			// gridObjList[i] exists. Each card starts at zero scale and its scale tween waits 0.2
			// s per index, so the fourth card (i = 3) starts after 0.6 s.
			for(int i=0;i< fishList.Count; i++)
			{
				TweenScale tweenscale = gridObjList [i].GetComponent<TweenScale> ();
				tweenscale.delay = 0.2f * i;
				gridObjList[i].transform.localScale = Vector3.zero ;
			}
			ActiveTransformTweens (transform);
		}

		private void LabReadMoreFormLib()
		{
			if( !isReadFromLib )
				return;
		}


		public void updateList(  )
		{
			// An empty list closes the panel instead of laying out cards. This is also how
			// removing the last fish through removeFish closes it.
			if( fishList.Count == 0 )
			{
				PlayUIOpenVClose( 1 );
				return;
			}
			gridBtnList.Clear();
			if( gridObjList.Count > 0 )
			{
				scrollView.ResetPosition();
			}
			Transform grid_container_transform = transform.FindChild ("grid_container/grid");
			for (int i = 0; i < fishList.Count; i++)
			{
				AQ_Fish fish = fishList [i];
				// Cards sit in two columns 480 apart, with rows 220 lower each time. For i = 3, x
				// = 3 % 2 * 480 = 480 and y = 3 / 2 * -220 = -220, which is the right card of the
				// second row.
				Vector3 pos = new Vector3 (i % 2 * 480, i / 2 * (-220), 0);
				GameObject gridObj = null;
				// Cards beyond the pool size are cloned; existing ones are only moved, so
				// gridObjList order follows the fishList index.
				if( i >= gridObjList.Count )
				{
					gridObj = Tools.Instantiate (grid_clone, grid_container_transform, pos, Vector3.one);
					gridObjList.Add (gridObj);
				}
				else
				{
					gridObj = gridObjList [i];
					gridObj.transform.localPosition = pos;
				}

				RefreshGridInfo (gridObj, fish);
				gridObj.SetActive (true);
			}

			// Cards left over from a longer earlier list are hidden rather than destroyed.
			for( int i = fishList.Count ; i < gridObjList.Count ; i ++  )
			{
				gridObjList [i].SetActive(false);
			}

		}


		private void RefreshGridInfo(GameObject gridObj,AQ_Fish fish)
		{
			Transform grid_transform = gridObj.transform;
			
			Transform grid_child_transform = grid_transform.FindChild ("child");
			grid_child_transform.gameObject.SetActive(true);

			GameObject returnFishClickBtn = grid_transform.FindChild("child/reback_btn").gameObject;
			UISprite fish_icon_srp = grid_transform.FindChild ("child/back_icon/fish_icon").GetComponent<UISprite> ();
			UILabel fish_growLv_label = grid_transform.FindChild ("child/fish_growLv_label").GetComponent<UILabel>();
			UILabel fish_state_label = grid_transform.FindChild ("child/fish_state_label").GetComponent<UILabel>();
			UILabel fish_name_label = grid_transform.FindChild ("child/name_label").GetComponent<UILabel>();
			UISprite fish_fetter_icon_srp = grid_transform.FindChild ("child/fetter_icon").GetComponent<UISprite>();

			Transform feed_bar_back_transform = grid_transform.FindChild ("child/feed_bar_back_srp");
			UISprite feed_bar_srp = feed_bar_back_transform.FindChild ("feed_bar_srp").GetComponent<UISprite> ();
			UILabel feed_time_label = feed_bar_back_transform.FindChild ("feed_time_value").GetComponent<UILabel>();
			Transform grow_bar_back_transform = grid_transform.FindChild ("child/grow_bar_back_srp");
			UISprite grow_bar_srp = grow_bar_back_transform.FindChild ("grow_bar_srp").GetComponent<UISprite> ();
			UILabel grow_count_label = grow_bar_back_transform.FindChild ("grow_time_value").GetComponent<UILabel> ();


			AddClick ( returnFishClickBtn );
			gridBtnList.Add(returnFishClickBtn);

			GameTools.SetPicUISprite( fish_icon_srp , fish.fishCof.GetFishIconName(), true );
			fish_icon_srp.gameObject.SetActive(true);

			fish_name_label.text = fish.GetFishName();
			fish_growLv_label.text = fish.fishCof.GetFishGrowName();

			// State 2 and state 1 each show their own state text; any other state hides the label.
			if( fish.state == 2 )
			{
				fish_state_label.text = "(生病)";
				fish_state_label.gameObject.SetActive(true);
			}
			else if( fish.state == 1 )
			{
				fish_state_label.text = "(饥饿)";
				fish_state_label.gameObject.SetActive(true);
			}
			else
			{
				fish_state_label.gameObject.SetActive(false);
			}

			if( fish.isShowFetter )
			{
				fish_fetter_icon_srp.gameObject.SetActive(true);
			}
			else
			{
				fish_fetter_icon_srp.gameObject.SetActive(false);
			}
			
			feed_bar_srp.fillAmount = fish.getProduceTimeRate();
			feed_time_label.text = Tools.formatTime( fish.getProduceTime() );

			grow_bar_srp.fillAmount = fish.getFeedCountRate();
			// Only grow-need type 4 shows fed and needed counts, such as 3/10. Other types show a
			// dash, while the bar above still uses getFeedCountRate.
			if( fish.fishCof.GetGrowNeedType() == 4 )//投喂类
				grow_count_label.text = string.Format("{0}/{1}" ,  fish.feedCount, fish.fishCof.GetFeedNeedCount() );
			else
				grow_count_label.text = "-";
		}

		override protected void OnClick(GameObject go)
		{
			CPrint.printWarning ("AQ_FishInfoList  _OnClick_go.name="+go.name );
			if( go == close_btn.gameObject )
			{
				PlayUIOpenVClose( 1 );
				return;
			}
			// While a storage request is in flight, every button except close is ignored.
			if(AQ_Storage.isSending)
			{
				return;
			}
			for( int i = 0 ; i < gridBtnList.Count ; i ++ )
			{
				if( go == gridBtnList[i] )
				{
					confirmFish = fishList[i];
					// Both paths end in confirmRebackFish, which sends confirmFish with position
					// 2. setRebackFishAlert, passed as the alert's last callback, saves the flag
					// that skips later prompts.
					if( !AQ_Storage.IsNoRebackAlert )
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_594"),TextLib.GetText("alert_001"),new MessageCallBack (confirmRebackFish),true,null,10,null,true,new MessageCallBack(setRebackFishAlert));
					else
						confirmRebackFish();
					return ;
				}
			}
		}

		public void confirmRebackFish()
		{
			AQ_Storage.SendChangeFishPos ( confirmFish , 2);
		}

		public void setRebackFishAlert()
		{
			AQ_Storage.IsNoRebackAlert = true;
			PlayerPrefs.SetInt ("rebackNotice_Message" + BY_GlobalData.m_iUserId, 1);
			PlayerPrefs.Save ();
		}

		public void removeFish(AQ_Fish fish)
		{
			// Matches by id, removes only the first match and re-lays the grid. An id not in the
			// list changes nothing.
			for (int i = 0; i < fishList.Count; i++)
			{
				if( fish.id == fishList [i].id)
				{
					fishList.RemoveAt (i);
					updateList ();
					return;
				}
			}
		}
	}
}
