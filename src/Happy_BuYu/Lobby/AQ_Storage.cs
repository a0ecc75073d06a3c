/*
 * Drives the aquarium storage panel, a three-tab grid (fish, items and furniture, pokedex) with a
 * detail pane on the right that shows a 3D model, stats and action buttons for the selected slot.
 * ShowUI builds the slot grid once, and UpdatePage fills it from AQ_Aquarium and AQ_ShopData for
 * the active tab. Each slot carries a Link component whose LinkObject tells OnClick and the
 * confirm callbacks what the slot holds. Actions go to the server through static Send methods that
 * set the shared isSending flag. The matching static HandleInfoRes handlers parse the reply,
 * update the aquarium model, clear the flag and repaint through the static self reference when the
 * panel is open.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using UnityEngine;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Sdk;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// Panel component; the static half (Send and HandleInfoRes methods plus the nested request
	/// classes) also runs while the panel is hidden, so every handler checks or relies on self
	/// separately.
	/// </summary>
	class AQ_Storage : BY_BasePanel {

		private const string TAG = "AQ_Storage ";

        /// <summary>
        /// These constants match the literal tab values 1, 2 and 3 that ShowUI, UpdatePage,
        /// RefreshStoreInfo and OnClick compare tabType against.
        /// </summary>
        public const int TYPE_FISH = 1;
        public const int TYPE_ITEM = 2;
        public const int TYPE_POKEDEX = 3;

		/// <summary>
		/// Set in Awake and ShowUI and cleared in HideUI and DestroyUI; static handlers use a
		/// non-null self to decide whether to repaint the panel.
		/// </summary>
		public static AQ_Storage self;

        /// <summary>
        /// Used both as the denominator shown in the capacity label and as the number of grid slots
        /// created on first show; slots at or beyond this index are deactivated when unused.
        /// </summary>
        public static int StoreMaxCount = 50;
        /// <summary>
        /// Mirrors a per-user PlayerPrefs flag; when true, taking a fish out of the tank skips the
        /// confirmation alert.
        /// </summary>
        public static bool IsNoRebackAlert = false;

        /// <summary>
        /// Have/need label colours for pokedex slots: opaque black when enough pieces are owned,
        /// opaque red otherwise.
        /// </summary>
        public static Color EnoughColor = new Color(0f, 0f, 0f, 1f);
        public static Color NoEnoughColor = new Color(1f, 0f, 0f, 1f);

        /// <summary>
        /// While false, ShowUI asks AQ_Aquarium for fish and furniture data each time the panel
        /// opens; this file never sets it.
        /// </summary>
        public static bool isSendGetStorageFish = false;

        /// <summary>
        /// Pending red-point hints for the item and pokedex tabs; ShowUI reads them once to light
        /// the tab dots and then resets both to false.
        /// </summary>
        public static bool isTabItemRedPoint = false;
        public static bool isTabPokedexRedPoint = false;

        public UIButton close_btn;

        public UIButton btn_PayCoupon;
        public UIButton btn_PayDiamond;

        public const string REBACK_NOTICE_MESSAGE = "rebackNotice_Message";

        public UIButton tab_btn_fish;
        public UIButton tab_btn_item;
        public UIButton tab_btn_pokedex;

        public UIScrollView scrollView;

        public Transform tabFocusSprTrans;

        public Transform modelPosTrans;
        GameObject right_container;

        private Transform funitureModelPosTrans;
        private GameObject funitureTableObj;

        public UILabel lab_Coupon;
        public UILabel lab_Diamond;
        public UILabel lab_Fishcoin;

        public UILabel stage_notice;
        public UILabel name_label;
        public UILabel fish_state_label;
        public UILabel content_label;
        public UILabel feed_time_lab;
        public UILabel people_value_lab;
        public UILabel exp_lab;
        public UILabel fish_money_lab;
        public UILabel money_lab;

        public UIButton btn_isShowAll;
        public UISprite spr_isShowAll_tick;

		public UIButton btn_reback_fish;

		public UIButton btn_release;

        public UIButton btn_uplevel;

        public UIButton btn_reback_funi;

        public UIButton btn_sell;
        //兑换
        public UIButton btn_exchange;
        public UIButton btn_rename;

        public UIButton btn_show_fetter;
        public UIButton btn_use;

        public UISprite btn_reback_fish_font_spr;
        public UISprite btn_release_font_spr;
        public UISprite btn_uplevel_font_spr;
        public UISprite btn_reback_funi_font_spr;

        public UISprite btn_sell_font_spr;
        public UISprite btn_exchange_font_spr;

        public UISprite btn_use_spr;

        public UILabel store_value_lab;

        GameObject grid_clone;

        public UISprite tab_item_red_point;
        public UISprite tab_pokedex_red_point;

	    /// <summary>
	    /// Holds 1, 2 or 3; UpdatePage ignores any call whose type differs from this value.
	    /// </summary>
	    private int tabType;//鱼，物品，图鉴
		private bool isShowAllItem = false;//是否显示所有得(展示栏)
	    private bool isShowAllPokedex = false;//是否显示所有得(图鉴)
		/// <summary>
		/// Persists across shows, so slots are created only on the first ShowUI and grown on demand
		/// by UpdatePage; each entry is a clone of grid_clone.
		/// </summary>
		public List<GameObject>	gridTransforms = new List<GameObject>();//格子列表
		/// <summary>
		/// Static busy flag shared by all requests; OnClick drops every action except close and
		/// payment while it is true, and each response handler or error() clears it.
		/// </summary>
		public static bool isSending = false;

		/// <summary>
		/// The grid slot currently acting as the plus button, or null when there is none; OnClick
		/// compares the clicked object with it before falling back to the slot search.
		/// </summary>
		private GameObject addGridBtnObj;//添加格子按钮
		/// <summary>
		/// Selected slot; confirm callbacks and async model callbacks read its Link to find the
		/// fish, item, furniture or shop entry to act on.
		/// </summary>
		public GameObject curGridObj = null;
		/// <summary>
		/// The model in the detail pane; every refresh returns it to PoolManager before assigning a
		/// new one, so at most one is shown at a time.
		/// </summary>
		private GameObject curModelObj = null;

        BY_LbPlayerNode playNode;

        /// <summary>
        /// Show-all toggle for the fish tab: when false, fish with fishPos_Type 1 are skipped while
        /// filling the grid.
        /// </summary>
        bool isShowTankFish = true;

        /// <summary>
        /// Copied from isTabPokedexRedPoint in ShowUI; pokedex slots show their red dot only while
        /// this is true.
        /// </summary>
        bool isHintPokedex = false;
        
		// Use this for initialization
		public override void Awake(){
			// self is assigned before base.Awake so anything the base class triggers during Awake
			// can already reach this panel through the static reference.
			self = this;
			base.Awake();
		}

		/// <summary>
		/// Besides hiding, returns the tab focus sprite to left_tabs, because UpdatePage reparents
		/// it under whichever tab button is active.
		/// </summary>
		public override void HideUI() {
			base.HideUI();
			transform.gameObject.SetActive(false);			
			self = null;
            tabFocusSprTrans.parent = transform.FindChild("left_tabs");
        }

        /// <summary>
        /// Clears self so static handlers stop repainting a destroyed panel.
        /// </summary>
        public override void DestroyUI() {
            base.DestroyUI();
            self = null;
        }

	    /// <summary>
	    /// Opening sequence: the tab comes from objEx (cast to int, default 1), filters are reset
	    /// to show everything, and child widgets are looked up by path. Slots are built once, then
	    /// money labels and the page are refreshed. The panel is positioned and activated, storage
	    /// data is requested if needed, and red dots are applied. The order matters, because
	    /// UpdatePage needs grid_clone, scrollView, right_container and both model anchors resolved
	    /// before it runs.
	    /// </summary>
	    public override void ShowUI(object objEx) {
	        base.ShowUI(objEx);

			self = this; 

			// Passing a boxed int such as 3 opens straight on the pokedex tab; a null objEx leaves
			// the fish tab.
			tabType = 1;
            if (objEx != null) {
				tabType = (int)objEx;
			}

            playNode = GDUtil.myPlay as BY_LbPlayerNode;

            isSending = false;

            // The key is the constant plus the user id, so the skip-confirmation choice is stored
            // separately for each account.
            IsNoRebackAlert = PlayerPrefs.GetInt(REBACK_NOTICE_MESSAGE + BY_GlobalData.m_iUserId, 0) == 1;

            isShowTankFish = true;

            isShowAllItem = true;
            isShowAllPokedex = true;

            if (tabFocusSprTrans == null) {
                tabFocusSprTrans = transform.FindChild("left_tabs/tab_focus_spr");
            }

            // grid_clone is the hidden template inside the grid container; its parent is also used
            // later as the parent for extra slots.
            Transform gridContainerTrans = transform.FindChild("left_container/grid_container/grid");
            grid_clone = gridContainerTrans.FindChild("grid_clone").gameObject;
            grid_clone.SetActive(false);

            scrollView = gridContainerTrans.parent.GetComponent<UIScrollView>();

            right_container = transform.FindChild("right_container").gameObject;
            modelPosTrans = transform.FindChild("right_container/model_pos");
            AddClick(modelPosTrans.gameObject);

            funitureModelPosTrans = transform.FindChild("right_container/funiture_model_pos");
            funitureTableObj = funitureModelPosTrans.FindChild("by_szx_funiture_di").gameObject;

            spr_isShowAll_tick.gameObject.SetActive(isShowTankFish);

            // Guard so re-opening the panel reuses the existing slots instead of stacking another
            // StoreMaxCount clones.
            if (gridTransforms.Count == 0) {
				for(int i = 0; i < StoreMaxCount; i++) {
					// Three columns, 130 units apart, filled row by row downwards. For i = 4: x =
					// 4%3*130 = 130, y = -4/3*130 = -1*130 = -130. Integer division truncates
					// toward zero, so -i/3 equals -(i/3).
					float x = i%3 * 130;
					float y = -i/3 * 130;
                    GameObject gridObj = Sdk.Tools.Instantiate(grid_clone, gridContainerTrans, new Vector3(x, y, 0), Vector3.one);
                    //------修改出现效果
                    TweenPosition item_tp = gridObj.GetComponent<TweenPosition>();
                    if (item_tp != null) {
                        item_tp.from = new Vector3(x, y - 200, 0);
                        item_tp.to = new Vector3(x, y, 0);
                        // Each row enters 0.1 s after the previous one, starting at 0.5 s. For i =
                        // 4 (row 1) the delay is 0.1*(1+1)+0.4 = 0.6 s; the position tween rises
                        // 200 units to its slot over that stagger.
                        item_tp.delay = (0.1f * (i/3 + 1)) + 0.4f ;
                    }
                    TweenAlpha item_ta = gridObj.GetComponent<TweenAlpha>();
                    if (item_ta != null) {
                        item_ta.delay = (0.1f * (i / 3 + 1)) + 0.4f;
                    }
                    //------

					AddClick(gridObj);
					gridObj.SetActive(true);

					gridTransforms.Add(gridObj);
				}
            }

            refreshMoney();

            // isResetView is true so the scroll view snaps back to the top on every opening.
            UpdatePage(tabType,true);

            transform.localPosition = new Vector3(0f, 0f, 800f);
            transform.gameObject.SetActive(true);

            // The argument 2 is passed unchanged to both AQ_Aquarium requests; their replies
            // arrive asynchronously, so the page drawn here may still be refreshed later by other
            // code.
            if (!isSendGetStorageFish) {
                AQ_Aquarium.SendGetFish(2);
                AQ_Aquarium.SendGetFuniture(2);
            }

            PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);

            // Opening the storage clears the storage red dot on the bottom bar.
            AQ_Bottom.self.SetStoreRedPoint(0);

            // The static hint is consumed here: the tab dot is lit once and the flag is reset, so
            // the next opening shows no dot unless something sets it again.
            if (isTabItemRedPoint) {
                tab_item_red_point.gameObject.SetActive(true);
            } else {
                tab_item_red_point.gameObject.SetActive(false);
            }
            isTabItemRedPoint = false;

            // Besides lighting the tab dot, this decides isHintPokedex, which gates the per-slot
            // red dots drawn by RefreshOne_pokidex during this opening.
            if (isTabPokedexRedPoint) {
                isHintPokedex = true;
                tab_pokedex_red_point.gameObject.SetActive(true);
            } else {
                isHintPokedex = false;
                tab_pokedex_red_point.gameObject.SetActive(false);
            }
            isTabPokedexRedPoint = false;

            // Starts the tween components under the panel, including the staggered slot tweens
            // configured above.
            ActiveTransformTweens(transform);
        }

        /// <summary>
        /// Copies coupon, m_iIntegral and the aquarium fishCoin into the three top labels; it reads
        /// the current player node, not the cached playNode.
        /// </summary>
        public void refreshMoney() {
            BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;

            lab_Coupon.text = play.coupon + "";

            lab_Diamond.text = play.m_iIntegral + "";

            lab_Fishcoin.text = AQ_Aquarium.aquarium.fishCoin + "";
        }

        private void LabReadMoreFormLib() {
            if (isReadFromLib == false) {
                return;
            }
        }
        

		//图鉴排序
		public int SortPokedexList(AQ_ShopCof p1,AQ_ShopCof p2) {
			//---p1
			int p1ItemNum = p1.cardList[0];
			// Comparator for the pokedex list. cardList[0] is the prop id of the needed piece and
			// cardList[1] the required count; owned counts come from m_dicUserProp, and a missing
			// entry counts as 0. Entries whose requirement is met sort first, then ascending num.
			int p1ItemCount = p1.cardList[1];
			int p1ItemHadCount = 0;
			if (playNode.m_dicUserProp.ContainsKey(p1ItemNum) == true) {
				PropInfoDef propInfo = playNode.m_dicUserProp[p1ItemNum] as PropInfoDef;
				if (propInfo != null) {
                    p1ItemHadCount = propInfo.iPropNum; 
				}
			}
			//---p2
			int p2ItemNum = p2.cardList[0];
			int p2ItemCount = p2.cardList[1];
			int p2ItemHadCount = 0;
			if(playNode.m_dicUserProp.ContainsKey(p2ItemNum) == true) {
				PropInfoDef propInfo = playNode.m_dicUserProp[p2ItemNum] as PropInfoDef;
				if (propInfo != null) {
                    p2ItemHadCount = propInfo.iPropNum;
                }
			}

			// Side effect of sorting: p1's isRedPoint records whether its requirement is met, and
			// RefreshOne_pokidex later uses it for the slot dot. Only p1 is written, so an entry's
			// flag depends on it having been the first argument at some point during the sort.
			if(p1ItemHadCount >= p1ItemCount) {
				p1.isRedPoint = true;
			} else {
				p1.isRedPoint = false;
			}

			// Example: p1 needs 10 and owns 4, p2 needs 5 and owns 5, so p2 is complete and p1 is
			// not; returns 1 and p2 sorts ahead. When both or neither are complete, num decides.
			if (p1ItemHadCount < p1ItemCount && p2ItemHadCount >= p2ItemCount) {
				return 1;
			}
			if (p1ItemHadCount >= p1ItemCount && p2ItemHadCount < p2ItemCount) {
				return -1;
			}

			if(p1.num < p2.num) {
				return -1;
			}
			if (p1.num > p2.num) {
				return 1;
			}

			return 0;
		}

		/// <summary>
		/// Clicking the tab that is already active does nothing; otherwise the page is rebuilt with
		/// the scroll reset and the grid entry animation is replayed, three per row with a 0.1
		/// step.
		/// </summary>
		private void changeTab(int type) {
			if (tabType == type) {
				return;
			}

			tabType = type;
            UpdatePage(type, true);
            ActiveGridAnimation(scrollView.transform, 3, 0.1f);
		}

        /// <summary>
        /// Rebuilds the whole visible page for the given tab. It sets the header and buttons, shows
        /// either the fish or furniture model anchor, and makes sure enough slots exist. It then
        /// fills slots in order, places the plus slot, focuses the first slot and blanks or hides
        /// the rest. Static handlers call it with a fixed tab, and the early return makes that a
        /// no-op unless that tab is showing.
        /// </summary>
        public void UpdatePage(int type,bool isResetView = false) {
            if (tabType != type) {
                return;
            }
            if (isResetView) {
                scrollView.ResetPosition();
            }

            RefreshStoreInfo();

            if(type == 1) {
                stage_notice.text = "显示培养的鱼";
                spr_isShowAll_tick.gameObject.SetActive(isShowTankFish);
                btn_reback_fish.transform.parent.gameObject.SetActive(true);
                btn_rename.gameObject.SetActive(true);
                btn_reback_funi.transform.parent.gameObject.SetActive(false);
                btn_exchange.gameObject.SetActive(false);
            } else if(type == 2) {
                stage_notice.text = "显示展示的家具";
                spr_isShowAll_tick.gameObject.SetActive(isShowAllItem);
                btn_reback_funi.transform.parent.gameObject.SetActive(true);
                btn_sell.gameObject.SetActive(true);
                btn_reback_fish.transform.parent.gameObject.SetActive(false);
                btn_exchange.gameObject.SetActive(false);
                btn_rename.gameObject.SetActive(false);
            }else if(type == 3) {
                stage_notice.text = "显示所有的鱼";
                spr_isShowAll_tick.gameObject.SetActive(isShowAllPokedex);
                btn_exchange.gameObject.SetActive(true);
                btn_reback_fish.transform.parent.gameObject.SetActive(false);
                btn_reback_funi.transform.parent.gameObject.SetActive(false);
                btn_rename.gameObject.SetActive(false);

                // The pokedex list is shared static data and is re-sorted in place on every
                // pokedex refresh, which also refreshes each entry's isRedPoint through
                // SortPokedexList.
                AQ_ShopData.shopPokedexList.Sort(SortPokedexList);
            }

            // The furniture tab hides the five fish stat rows (two parents up from each label) and
            // swaps the fish model anchor for the furniture anchor; the fish and pokedex tabs
            // restore them.
            if (type == 2) {
                feed_time_lab.transform.parent.parent.gameObject.SetActive(false);
                people_value_lab.transform.parent.parent.gameObject.SetActive(false);
                exp_lab.transform.parent.parent.gameObject.SetActive(false);
                fish_money_lab.transform.parent.parent.gameObject.SetActive(false);
                money_lab.transform.parent.parent.gameObject.SetActive(false);
                modelPosTrans.gameObject.SetActive(false);
                funitureModelPosTrans.gameObject.SetActive(true);
            } else {
                feed_time_lab.transform.parent.parent.gameObject.SetActive(true);
                people_value_lab.transform.parent.parent.gameObject.SetActive(true);
                exp_lab.transform.parent.parent.gameObject.SetActive(true);
                fish_money_lab.transform.parent.parent.gameObject.SetActive(true);
                money_lab.transform.parent.parent.gameObject.SetActive(true);
                modelPosTrans.gameObject.SetActive(true);
                funitureModelPosTrans.gameObject.SetActive(false);
            }

            // Slot demand for the tab: fish counts tank plus storage fish even when the show-all
            // toggle hides some; the item tab counts items plus both furniture lists; the pokedex
            // counts every shop entry.
            int width = 0;
			if(type == 1) {
                width = AQ_Aquarium.aquarium.fishTankList.Count + AQ_Aquarium.aquarium.fishStorageList.Count;
            } else if(type == 2) {
                width = AQ_Aquarium.aquarium.itemList.Count + AQ_Aquarium.aquarium.funiTankList.Count + AQ_Aquarium.aquarium.funiStorageList.Count;
			} else if (type == 3) {
                width = AQ_ShopData.shopPokedexList.Count;
			}
			// Slots are only ever added, never removed. New ones continue the same three-column
			// layout from the current count, so with 50 slots the next slot (index 50) lands at x
			// 260, y -2080.
			if(width > gridTransforms.Count) {//新增的格子
				int addNum = width - gridTransforms.Count;
				int curGridNum = gridTransforms.Count;
				for(var i = 0; i < addNum; i++) {
					int absIdx = i + curGridNum;
					// The same placement and tween delay formula as in ShowUI, using the absolute
					// index so the new slots continue the existing rows.
					float x = absIdx%3 * 130;
					float y = -absIdx/3 * 130;
					GameObject gridObj = Sdk.Tools.Instantiate(grid_clone, grid_clone.transform.parent, new Vector3(x, y, 0), Vector3.one);
					//------修改出现效果
					TweenPosition item_tp = gridObj.GetComponent<TweenPosition>();
					if (item_tp != null) {
						item_tp.from = new Vector3(x, y - 200, 0);
						item_tp.to = new Vector3(x, y, 0);
						item_tp.delay = (0.1f * (absIdx/3 + 1)) + 0.4f ;
					}
					TweenAlpha item_ta = gridObj.GetComponent<TweenAlpha>();
					if (item_ta != null) {
						item_ta.delay = (0.1f * (absIdx/3 + 1)) + 0.4f;
					}
					//------
					AddClick(gridObj);
					gridObj.SetActive(true);

					gridTransforms.Add(gridObj);
				}
			}

			// Running count of slots filled so far; slots from this index onward become the plus
			// slot or get blanked at the end.
			int gridCount = 0;
			if(type == 1) {
                // Parking the focus sprite under the active tab button makes its localPosition,
                // reset further down, relative to that button.
                tabFocusSprTrans.parent = tab_btn_fish.transform;

                AQ_Fish firstFish = null;//显示焦点格子的鱼
                int tankFishCount = 0;//测试当前水族箱中鱼的个数（水族箱外的鱼）
                for (int i = 0; i < AQ_Aquarium.aquarium.fishTankList.Count; i++) {
                    AQ_Fish fish = AQ_Aquarium.aquarium.fishTankList[i];
                    if (isShowTankFish == false && fish.fishPos_Type == 1) {
                        continue;
                    }

                    if (firstFish == null) {
                        firstFish = fish;
                    }

                    tankFishCount ++;

                    RefreshOne_fishbox(gridTransforms[i].transform, fish, false);                    
				}
				// Storage fish are laid out after the counted tank fish; the first fish found in
				// either list becomes the one shown in the detail pane.
				gridCount += tankFishCount;
				for(int i = 0; i < AQ_Aquarium.aquarium.fishStorageList.Count; i++) {
					AQ_Fish fish = AQ_Aquarium.aquarium.fishStorageList[i];
                    if (firstFish == null) {
                        firstFish = fish;
                    }
                    RefreshOne_fishbox(gridTransforms[i + gridCount].transform, fish, false);
				}
				gridCount += AQ_Aquarium.aquarium.fishStorageList.Count;
                //加号格子
                if (gridTransforms.Count - gridCount > 0) {
                    RefreshOne_fishbox(gridTransforms[gridCount].transform, null, true);
                    addGridBtnObj = gridTransforms[gridCount];
                    gridCount++;
                } else {
                    addGridBtnObj = null;
                }

                // Focus goes to slot 0 whenever any fish exists; with none, focus is cleared and
                // RefreshFishInfo gets a null config, which hides the detail pane and the level-up
                // button.
                if (firstFish != null) {
                    setFocusGridObj(gridTransforms[0]);
                    RefreshFishInfo(gridTransforms[0].transform, firstFish, firstFish.fishCof);
                } else {
                    setFocusGridObj(null);
                    RefreshFishInfo(gridTransforms[0].transform, null, null);
                }
				
			}else if(type == 2) {
                // Item tab order is items first, then tank furniture (skipped by the show-all
                // filter when posType is 1), then storage furniture.
                tabFocusSprTrans.parent = tab_btn_item.transform;

                AQ_Funiture firstFuni = null;//显示焦点格子的家具
                AQ_Item firstItem = null;//显示焦点格子的物品
                // firstItem wins over firstFuni: furniture is only chosen as the detail subject
                // when the item list is empty.
                for (int i = 0; i < AQ_Aquarium.aquarium.itemList.Count; i++ ) {
					AQ_Item item = AQ_Aquarium.aquarium.itemList[i];
                    if (firstItem == null) {
                        firstItem = item;
                    }
                    RefreshOne_item(gridTransforms[i + gridCount].transform, null, item, false);
				}
				gridCount += AQ_Aquarium.aquarium.itemList.Count;

                // Number of tank furniture actually drawn, so storage furniture starts right after
                // the visible ones.
                int tankFuniCount = 0;//当前水族箱中家具的个数
                for (int i = 0; i < AQ_Aquarium.aquarium.funiTankList.Count; i++ ) {
					AQ_Funiture funiture = AQ_Aquarium.aquarium.funiTankList[i];
                    if (isShowAllItem == false && funiture.posType == 1) {
                        continue;
                    }
                    if (firstItem == null && firstFuni == null) {
                        firstFuni = funiture;
                    }
                    tankFuniCount ++;
                    RefreshOne_item(gridTransforms[i + gridCount].transform, funiture, null,false);
				}
				gridCount += tankFuniCount;

				for(int i = 0; i < AQ_Aquarium.aquarium.funiStorageList.Count; i++) {
					AQ_Funiture funiture = AQ_Aquarium.aquarium.funiStorageList[i];
                    if (firstItem == null && firstFuni == null) {
                        firstFuni = funiture;
                    }
					RefreshOne_item(gridTransforms[i + gridCount].transform, funiture, null, false);
				}
				gridCount += AQ_Aquarium.aquarium.funiStorageList.Count;


				//加号格子
				if(gridTransforms.Count - gridCount > 0) {
					RefreshOne_item(gridTransforms[gridCount].transform, null, null, true);
					addGridBtnObj = gridTransforms[gridCount];
					gridCount ++;
				} else {
					addGridBtnObj = null;
				}

                // RefreshItemInfo runs even when nothing exists; with both arguments null it only
                // hides the detail pane.
                if (firstFuni != null || firstItem != null) {
                    setFocusGridObj(gridTransforms[0]);
                } else {
                    setFocusGridObj(null);
                }
                // At most one of the two subjects is non-null here, since firstFuni is only set
                // while firstItem is still null.
                RefreshItemInfo(gridTransforms[0].transform, firstFuni, firstItem);

            }else if (type == 3) {
                // Pokedex entries come from shop data rather than the aquarium, and this tab gets
                // no plus slot.
                tabFocusSprTrans.parent = tab_btn_pokedex.transform;


                int tankFishCount = 0;//测试当前水族箱中鱼的个数
                BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
                // With show-all off, entries whose owned piece count is below cardList[1] are
                // skipped; GetPropCount supplies the owned count here.
                for (int i = 0; i < AQ_ShopData.shopPokedexList.Count; i++) {
                    AQ_ShopCof shopProp = AQ_ShopData.shopPokedexList[i];
					if (isShowAllPokedex == false) {
						int ownedCount = play.GetPropCount(shopProp.cardList[0]);
						if (ownedCount < shopProp.cardList[1]) {
							continue;
						}
					}
                    tankFishCount ++;
                    RefreshOne_pokidex(gridTransforms[i].transform, shopProp);
					
                }
				gridCount += tankFishCount;

                // Focus and detail always use slot 0 and the first list entry; the detail pane
                // shows the fish config for that entry's itemNum with no owned fish, so the stats
                // come from the config.
                setFocusGridObj(gridTransforms[0]);
                AQ_FishCof fishCof = AQ_FishData.GetAQ_FishCofByNum(AQ_ShopData.shopPokedexList[0].itemNum);
                RefreshFishInfo(gridTransforms[0].transform, null, fishCof);

                addGridBtnObj = null;
            }

            // Resets the focus sprite against its new parent tab button, 7 units to the right.
            tabFocusSprTrans.localPosition = new Vector3(7, 0, 0);
            tabFocusSprTrans.localScale = Vector3.one;

            //隐藏多余格子
            int leftGridCount = gridTransforms.Count - gridCount;
            if (leftGridCount > 0) {
                for (int i = 0; i < leftGridCount; i++) {
                    if ((i + gridCount) < StoreMaxCount) {
                        RefreshOne_fishbox(gridTransforms[i + gridCount].transform, null, false);
                        gridTransforms[i + gridCount].SetActive(true);
                    } else {
                        gridTransforms[i + gridCount].SetActive(false);
                    }
                }
            }
		}

        /// <summary>
        /// Called after use and reset-background replies; it only repaints the use button's sprite,
        /// choosing by whether the selected item's scene is the aquarium's current scene.
        /// </summary>
        public void updateCurItem() {
            if (curGridObj == null) {
                return;
            }

            Link link = curGridObj.GetComponent<Link>();
            if (link != null && link.LinkObject != null && link.LinkObject is AQ_Item) {
                AQ_Item item = (AQ_Item)link.LinkObject;

                if (AQ_Aquarium.aquarium.sceneNum == item.itemCof.getSceneNum()) {
                    GameTools.SetPicUISprite(btn_use_spr, "by_szx_qx",true);
                } else {
                    GameTools.SetPicUISprite(btn_use_spr, "by_szx_bb_icon_dj_z", true);
                }
            }
        }

		//widget中焦点定位到当前选择grid
		public void alignFocusGridObj() {
			// Slots sit at zero or negative y, so moving by -y scrolls the content up by the
			// slot's depth. A slot at y -260 moves the view by +260.
			if(curGridObj != null) {
				scrollView.MoveRelative(new Vector3(0, -curGridObj.transform.localPosition.y, 0));
			}
		}
        /// <summary>
        /// Moves the highlight: the old slot gets the normal background and the new one the
        /// selected background. It then lays out the item-tab action buttons from the type of the
        /// slot's LinkObject and shows the fetter button only for fish and furniture. Passing null
        /// clears the selection and hides the fetter button.
        /// </summary>
        public void setFocusGridObj(GameObject gridObj) {
            // The previous slot is restored before curGridObj is overwritten; otherwise the old
            // highlight would remain.
            if (curGridObj != null) {
                UISprite bg_sprite = curGridObj.GetComponent<UISprite>();
                bg_sprite.spriteName = "by_szx_bb_gzbg";
            }

            bool isChuanHuaShow = false;
            curGridObj = gridObj;
            if (curGridObj != null) {
                UISprite bg_sprite = curGridObj.GetComponent<UISprite>();
                bg_sprite.spriteName = "by_szx_bb_gzbg2";
                Link link = curGridObj.GetComponent<Link>();
                if (link != null && link.LinkObject != null) {
                    if (link.LinkObject is AQ_Fish || link.LinkObject is AQ_Funiture) {
                        isChuanHuaShow = true;
                    }

                    // Only the x of btn_sell changes. Usable items of type 2 and furniture share
                    // the row with another button, so sell moves to x 100; other items leave sell
                    // alone at x 0.
                    Vector3 n_pos = btn_sell.transform.localPosition;
                    if (link.LinkObject is AQ_Item) {
                        AQ_Item item = (AQ_Item)link.LinkObject;
                        btn_reback_funi.gameObject.SetActive(false);
                        // Type 2 items get a use button whose sprite depends on whether their
                        // scene is the current one; OnClick uses the same test to choose between
                        // reset and use.
                        if (item.itemCof.type == 2) {
                            n_pos.x = 100;
                            btn_use.gameObject.SetActive(true);

                            if (AQ_Aquarium.aquarium.sceneNum == item.itemCof.getSceneNum()) {
                                GameTools.SetPicUISprite(btn_use_spr, "by_szx_qx",true);
                            } else {
                                GameTools.SetPicUISprite(btn_use_spr, "by_szx_bb_icon_dj_z", true);
                            }
                        } else {
                            n_pos.x = 0;
                            btn_use.gameObject.SetActive(false);
                        }

                        btn_sell.transform.localPosition = n_pos;
                    } else if (link.LinkObject is AQ_Funiture) {
                        btn_reback_funi.gameObject.SetActive(true);
                        n_pos.x = 100;
                        btn_sell.transform.localPosition = n_pos;
                        btn_use.gameObject.SetActive(false);
                    }

                }
            }

            // Fish and furniture have a fetter view; items, pokedex entries and empty slots hide
            // the button.
            if (isChuanHuaShow) {
                btn_show_fetter.gameObject.SetActive(true);
            } else {
                btn_show_fetter.gameObject.SetActive(false);
            }
        }
        //刷新container格子
        private void RefreshOne_fishbox(Transform tm, AQ_Fish fish, bool isBtn) {
            // Paints one slot for the fish tab or as a blank or plus cell. Children are found by
            // fixed paths under child/, so renaming them in the prefab breaks every slot painter.
            // A non-null fish shows its icon, a marker when fishPos_Type is 1 and its red dot;
            // null shows the background (plus sprite when isBtn). The Link is created lazily and
            // always rewritten, so a blank cell ends with a null LinkObject.
            UISprite back_spr = tm.FindChild("child/back_icon").GetComponent<UISprite>();
            UISprite fish_spr = tm.FindChild("child/fish_icon").GetComponent<UISprite>();
            UISprite piece_spr = tm.FindChild("child/piece_icon").GetComponent<UISprite>();
            UILabel desc_lab = tm.FindChild("child/desc_back_icon/desc_label").GetComponent<UILabel>();

            UISprite showIcon_spr = tm.FindChild("child/fish_show_icon").GetComponent<UISprite>();
            UISprite funiture_spr = tm.FindChild("child/funiture_icon").GetComponent<UISprite>();

            UILabel spr_num_lab = tm.FindChild("child/spr_num").GetComponent<UILabel>();

            GameObject redPointObj = tm.FindChild("child/red_piont_icon").gameObject;

            // Piece, description, furniture and count widgets belong to other tabs and are hidden
            // first, so a slot reused from another tab does not keep stale content.
            piece_spr.gameObject.SetActive(false);
            desc_lab.transform.parent.gameObject.SetActive(false);
            funiture_spr.gameObject.SetActive(false);
            spr_num_lab.gameObject.SetActive(false);
			if (fish != null) {
				GameTools.SetPicUISprite(fish_spr, fish.fishCof.GetFishIconName(),true);
				fish_spr.gameObject.SetActive(true);
				back_spr.gameObject.SetActive(false);

                if (fish.fishPos_Type == 1) {
                    showIcon_spr.gameObject.SetActive(true);
                    GameTools.SetPicUISprite(showIcon_spr, "by_szx_bb_icon_yx_pyz",true);
                } else {
                    showIcon_spr.gameObject.SetActive(false);
                }

                if (fish.isRedPoint) {
                    redPointObj.SetActive(true);
                } else {
                    redPointObj.SetActive(false);
                }
			}else{
                redPointObj.SetActive(false);
                showIcon_spr.gameObject.SetActive(false);
				fish_spr.gameObject.SetActive(false);
				back_spr.gameObject.SetActive(true);
				// isBtn only matters for empty slots; it switches the background to the sprite
				// used by the plus slot.
				if(isBtn) {
					back_spr.spriteName = "by_szx_bb_gz_buy";
				} else {
					back_spr.spriteName = "by_szx_bb_gz_xy";
				}
			}

            // OnClick, the confirm callbacks and the async model callbacks all discover the slot's
            // content only through this Link, so it must be reset even for empty cells.
            Link link = tm.gameObject.GetComponent<Link>();
            if (link == null) {
                link = tm.gameObject.AddComponent<Link>();
            }
            link.LinkObject = fish;
        }
        //刷新家具或者物品
        private void RefreshOne_item(Transform tm, AQ_Funiture funiture, AQ_Item item, bool isBtn) {
            // Paints one slot on the item tab. Furniture takes priority over an item if both are
            // passed. Items show their count, and type 2 items show a marker when their scene is
            // the aquarium's current one. The slot is explicitly activated, since it may have been
            // hidden by an earlier refresh.
            UISprite back_spr = tm.FindChild("child/back_icon").GetComponent<UISprite>();
            UISprite fish_spr = tm.FindChild("child/fish_icon").GetComponent<UISprite>();
            UISprite piece_spr = tm.FindChild("child/piece_icon").GetComponent<UISprite>();
            UILabel desc_lab = tm.FindChild("child/desc_back_icon/desc_label").GetComponent<UILabel>();

            UISprite showIcon_spr = tm.FindChild("child/fish_show_icon").GetComponent<UISprite>();
            UISprite funiture_spr = tm.FindChild("child/funiture_icon").GetComponent<UISprite>();

            UILabel spr_num_lab = tm.FindChild("child/spr_num").GetComponent<UILabel>();

            GameObject redPointObj = tm.FindChild("child/red_piont_icon").gameObject;

            piece_spr.gameObject.SetActive(false);
            desc_lab.transform.parent.gameObject.SetActive(false);
            fish_spr.gameObject.SetActive(false);
            // Furniture with posType 1 gets the same marker sprite that a current-scene item gets.
            if (funiture != null) {
                GameTools.SetPicUISprite(funiture_spr, funiture.funitureCof.icon,true);

                spr_num_lab.gameObject.SetActive(false);

                back_spr.gameObject.SetActive(false);
                funiture_spr.gameObject.SetActive(true);

                if (funiture.posType == 1) {
                    showIcon_spr.gameObject.SetActive(true);
                    GameTools.SetPicUISprite(showIcon_spr, "by_szx_bb_icon_dj_zsz",true);
                } else {
                    showIcon_spr.gameObject.SetActive(false);
                }

                if (funiture.isRedPoint) {
                    redPointObj.SetActive(true);
                } else {
                    redPointObj.SetActive(false);
                }
            } else if (item != null) {
                redPointObj.SetActive(false);
                GameTools.SetPicUISprite(funiture_spr, item.itemCof.icon,true);
                spr_num_lab.text = item.count + "";
                spr_num_lab.gameObject.SetActive(true);
                back_spr.gameObject.SetActive(false);
                // The marker for scene items tracks AQ_Aquarium.sceneNum, so after a use or reset
                // reply only the repainted slots reflect the change.
                if (item.itemCof.type == 2) {
                    if (AQ_Aquarium.aquarium.sceneNum == item.itemCof.getSceneNum()) {
                        showIcon_spr.gameObject.SetActive(true);
                        GameTools.SetPicUISprite(showIcon_spr, "by_szx_bb_icon_dj_zsz",true);
                    } else {
                        showIcon_spr.gameObject.SetActive(false);
                    }
                } else {
                    showIcon_spr.gameObject.SetActive(false);
                }

                funiture_spr.gameObject.SetActive(true);
            } else {
                redPointObj.SetActive(false);
                back_spr.gameObject.SetActive(true);
                showIcon_spr.gameObject.SetActive(false);
                funiture_spr.gameObject.SetActive(false);
                spr_num_lab.gameObject.SetActive(false);
                if (isBtn) {
                    back_spr.spriteName = "by_szx_bb_gz_buy";
                } else {
                    back_spr.spriteName = "by_szx_bb_gz_xy";
                }
            }

            Link link = tm.gameObject.GetComponent<Link>();
            if (link == null) {
                link = tm.gameObject.AddComponent<Link>();
            }
            // LinkObject receives whichever object was drawn, or null for an empty or plus cell.
            if (funiture != null) {
                link.LinkObject = funiture;
            } else if (item != null) {
                link.LinkObject = item;
            } else {
                link.LinkObject = null;
            }

            tm.gameObject.SetActive(true);
        }
        //刷新container格子图鉴
        private void RefreshOne_pokidex(Transform tm, AQ_ShopCof shopCof) {
            // Paints a pokedex slot from a shop entry: the fish icon and piece badge come from the
            // fish config looked up by itemNum, and an owned/needed label is added. An unknown
            // fish number falls back to the blank background, but the count label and the Link are
            // still set.
            AQ_FishCof fishCof = AQ_FishData.GetAQ_FishCofByNum(shopCof.itemNum);

            UISprite back_spr = tm.FindChild("child/back_icon").GetComponent<UISprite>();
            UISprite fish_spr = tm.FindChild("child/fish_icon").GetComponent<UISprite>();
            UISprite piece_spr = tm.FindChild("child/piece_icon").GetComponent<UISprite>();
            UILabel desc_lab = tm.FindChild("child/desc_back_icon/desc_label").GetComponent<UILabel>();

            UISprite showIcon_spr = tm.FindChild("child/fish_show_icon").GetComponent<UISprite>();
            UISprite funiture_spr = tm.FindChild("child/funiture_icon").GetComponent<UISprite>();

            UILabel spr_num_lab = tm.FindChild("child/spr_num").GetComponent<UILabel>();
            GameObject redPointObj = tm.FindChild("child/red_piont_icon").gameObject;

            showIcon_spr.gameObject.SetActive(false);
            funiture_spr.gameObject.SetActive(false);
            spr_num_lab.gameObject.SetActive(false);
            if (fishCof != null) {
                GameTools.SetPicUISprite(fish_spr, fishCof.GetFishIconName(),true);
                fish_spr.gameObject.SetActive(true);
                piece_spr.gameObject.SetActive(true);
                back_spr.gameObject.SetActive(false);

                // The dot needs both the sort-computed completion flag and the hint enabled for
                // this opening, so a complete entry shows no dot once the tab hint was consumed.
                if(shopCof.isRedPoint && isHintPokedex) {
                    redPointObj.SetActive(true);
                } else {
                    redPointObj.SetActive(false);
                }
            } else {
                redPointObj.SetActive(false);
                fish_spr.gameObject.SetActive(false);
                piece_spr.gameObject.SetActive(false);
                back_spr.gameObject.SetActive(true);
                back_spr.spriteName = "by_szx_bb_gz_xy";
            }

            // Example: cardList {id, 10} with 4 owned renders "4/10" in NoEnoughColor; 10 or more
            // owned renders in EnoughColor.
            int propId = shopCof.cardList[0];//对应protop
            int needCount = shopCof.cardList[1];
            BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
            int haveCount = play.GetPropCount(propId);
            desc_lab.transform.parent.gameObject.SetActive(true);
            desc_lab.text = haveCount + "/" + needCount;

            if (haveCount >= needCount) {
                desc_lab.color = EnoughColor;
            } else {
                desc_lab.color = NoEnoughColor;
            }

            Link link = tm.gameObject.GetComponent<Link>();
            if (link == null) {
                link = tm.gameObject.AddComponent<Link>();
            }
            link.LinkObject = shopCof;
        }


        //刷新右侧鱼详情
		private void RefreshFishInfo(Transform tm, AQ_Fish fish, AQ_FishCof cof) {
			// Fills the fish detail pane. The old model goes back to the pool, then the fish
			// manager is asked for the model, which is either returned at once or delivered later
			// to prefabFishFinish. Stats come from the config, and name, production time and
			// population from the owned fish when there is one. A null cof hides the pane. Finally
			// the action buttons are spaced according to whether level-up is visible.
			if(curModelObj != null) {
                PoolManager.DestroyAddPool(curModelObj, 1 , true);
                curModelObj = null;
			}

            
			if(cof != null) {
                right_container.SetActive(true);

                // A null result means the model is still loading; prefabFishFinish will place it
                // once the manager calls back.
                GameObject prefab = AQ_FishManager.self.GetFishByFishNum(cof.fishNum, modelPosTrans, prefabFishFinish);
                if (prefab != null) {
                    curModelObj = prefab;
                    curModelObj.transform.localRotation = Quaternion.Euler(0, cof.showAngle, 0);
                    // Config scale is multiplied by 100 for the UI, so showScale 0.5 gives a local
                    // scale of 50.
                    curModelObj.transform.localScale = Vector3.one * cof.showScale * 100;

                    //---直接修改层级，防止布景得Bug
                    Sdk.Tools.setLayerRecursively(curModelObj, modelPosTrans.gameObject.layer);
                }

				fish_state_label.text = cof.GetFishGrowName();

                fish_state_label.gameObject.SetActive(true);
                money_lab.text = AQ_Data.getGoldLvDesc(cof.getProduceGold()) ;
                exp_lab.text = AQ_Data.getExpLvDesc(cof.productionExp);
                fish_money_lab.text = AQ_Data.getFishMoneyLvDesc(cof.productionFishCoin);

				content_label.text = cof.GetFishDesc();

                if (fish != null) {
                    name_label.text = fish.GetFishName();
                    feed_time_lab.text = Sdk.Tools.formatTime(fish.getProduceTime());
                    people_value_lab.text = fish.fishCof.population+ "";

                    if (fish.fishPos_Type == 1) {
                        GameTools.SetPicUISprite(btn_reback_fish_font_spr, "by_szx_bb_icon_dj_btn_sh",true);
                    } else {
                        GameTools.SetPicUISprite(btn_reback_fish_font_spr, "by_szx_bb_icon_dj_btn_py",true);
                    }

                    // A grow price of -1 marks a fish with no further stage, so the level-up
                    // button is hidden.
                    int growPrice = fish.fishCof.getGrowPrice();
                    if (growPrice == -1) {
                        btn_uplevel.gameObject.SetActive(false);
                    } else {
                        btn_uplevel.gameObject.SetActive(true);
                    }

                } else {
                    // Without an owned fish (pokedex entries), values come from the config:
                    // productionTime is multiplied by 60 before formatting, so 5 becomes 300.
                    name_label.text = cof.GetFishName();
                    feed_time_lab.text = Sdk.Tools.formatTime(cof.productionTime * 60);
                    people_value_lab.text = cof.population + "";
                    
                }
				
			} else {
				right_container.SetActive(false);
                btn_uplevel.gameObject.SetActive(false);
            }

            //---调整按钮位置
            if (btn_uplevel.gameObject.activeSelf) {
                btn_reback_fish.transform.localPosition = new Vector3(-150f, 0, 0);
                btn_release.transform.localPosition = new Vector3(0, 0, 0);
            } else {
                btn_reback_fish.transform.localPosition = new Vector3(-90f, 0, 0);
                btn_release.transform.localPosition = new Vector3(100f, 0, 0);
            }
		}

        /// <summary>
        /// Callback for an asynchronously loaded fish model. It works out which fish config the
        /// selected slot wants, from an owned fish or from a pokedex entry. If the loaded object's
        /// name is not that fish number, the load is for a slot the user already left and is
        /// ignored; otherwise the current model is replaced with a clone of it.
        /// </summary>
        public void prefabFishFinish(GameObject cacheObj) {
            Link link = curGridObj.GetComponent<Link>();

            AQ_FishCof fishCof = null;
            if (link.LinkObject is AQ_Fish) {
                fishCof = ((AQ_Fish)link.LinkObject).fishCof;
            } else if (link.LinkObject is AQ_ShopCof) {
                fishCof = AQ_FishData.GetAQ_FishCofByNum(((AQ_ShopCof)link.LinkObject).itemNum);
            }
            if (fishCof != null) {

                // The name check discards stale callbacks: selecting fish A then fish B before A
                // finishes loading would otherwise put A's model under B's details.
                if (fishCof.fishNum.ToString().Equals(cacheObj.name) == false) {
                    return;
                }

                if (curModelObj != null) {
                    PoolManager.DestroyAddPool(curModelObj, 1, true);
                    curModelObj = null;
                }
                curModelObj = Sdk.Tools.Instantiate(cacheObj, modelPosTrans, Vector3.zero, Vector3.one);
                // Unity appends "(Clone)" to instantiated objects; stripping it keeps the name
                // equal to the fish number, the form the name check above compares against.
                curModelObj.name = curModelObj.name.Replace("(Clone)", string.Empty);
                curModelObj.transform.localRotation = Quaternion.Euler(0, fishCof.showAngle, 0);
                curModelObj.transform.localScale = Vector3.one * fishCof.showScale * 100;

                //---直接修改层级，防止布景得Bug
                Sdk.Tools.setLayerRecursively(curModelObj, modelPosTrans.gameObject.layer);
            }
        }

        //刷新右侧物品详情
        private void RefreshItemInfo(Transform tm, AQ_Funiture funiture, AQ_Item item) {
            // Fills the detail pane for the item tab. Furniture loads its model synchronously from
            // the furniture resource path, falling back to an async pool load with
            // prefabFunitureFinish. Items build their own object through createObj. The furniture
            // display table is shown only for furniture, and the fish-growth label is always
            // hidden here.
            if (curModelObj != null) {
                PoolManager.DestroyAddPool(curModelObj, 1, true);
                curModelObj = null;
            }
            fish_state_label.gameObject.SetActive(false);
            if (funiture != null) {
                right_container.SetActive(true);
                // The resource name is the furniture number as a string, the same string
                // prefabFunitureFinish later compares the loaded object's name against.
                curModelObj = ResourceManager.LoadGameObject(funiture.funitureCof.num + "", "BY/SGamePrefab/Aquarium/funiture");
                if (curModelObj != null) {
                    curModelObj.transform.parent = funitureModelPosTrans;
                    curModelObj.transform.localPosition = Vector3.zero;
                    curModelObj.transform.localScale = Vector3.one * funiture.funitureCof.showScale * 100;
                    // The -10 degree tilt (350) on x tips the model toward the camera; y uses the
                    // configured display angle.
                    curModelObj.transform.localRotation = Quaternion.Euler(350, funiture.funitureCof.showAngle, 0);

                    //---直接修改层级，防止布景得Bug
                    Sdk.Tools.setLayerRecursively(curModelObj, modelPosTrans.gameObject.layer);
                } else {
                    //异步载入
                    ResourceManager.CreatePrefabPoolAsync("funiture", funiture.funitureCof.num.ToString(), prefabFunitureFinish);
                }
                name_label.text = funiture.funitureCof.getFunitureName();
                content_label.text = funiture.funitureCof.getFunitureDesc();
                if (funiture.posType == 1) {
                    GameTools.SetPicUISprite(btn_reback_funi_font_spr, "by_szx_bb_icon_dj_btn_sh",true);
                } else {
                    GameTools.SetPicUISprite(btn_reback_funi_font_spr, "by_szx_bb_icon_dj_btn_zs",true);
                }
                funitureTableObj.SetActive(true);
            } else if (item != null) {
                right_container.SetActive(true);
                // Type 2 items are raised 80 units above the anchor; all other items sit at its
                // origin.
                curModelObj = item.itemCof.createObj(funitureModelPosTrans);
                if (item.itemCof.type  == 2) {
                    curModelObj.transform.localPosition = new Vector3(0f, 80f, 0f);
                } else {
                    curModelObj.transform.localPosition = new Vector3(0f, 0f, 0f);
                }
                //---直接修改层级，防止布景得Bug
                Sdk.Tools.setLayerRecursively(curModelObj, modelPosTrans.gameObject.layer);

                name_label.text = item.itemCof.getItemName();
                content_label.text = item.itemCof.getItemDesc();
                funitureTableObj.SetActive(false);
            } else {
                right_container.SetActive(false);
            }
        }
        /// <summary>
        /// Callback for an async furniture load; like prefabFishFinish it discards loads whose
        /// object name does not match the selected furniture's number, then swaps in a clone scaled
        /// by showScale*100 and tilted by 350 degrees on x.
        /// </summary>
        public void prefabFunitureFinish(GameObject cacheObj) {
            Link link = curGridObj.GetComponent<Link>();

            if (link.LinkObject is AQ_Funiture) {

                AQ_Funiture funiture = (AQ_Funiture)link.LinkObject;

                // A slot that now holds an item, a fish or nothing fails the type test above and
                // also ignores the callback.
                if (funiture.funitureCof.num.ToString().Equals(cacheObj.name) == false) {
                    return;
                }

                if (curModelObj != null) {
                    PoolManager.DestroyAddPool(curModelObj, 1, true);
                    curModelObj = null;
                }
                
                curModelObj = Sdk.Tools.Instantiate(cacheObj, funitureModelPosTrans, Vector3.zero, Vector3.one);
                curModelObj.name = curModelObj.name.Replace("(Clone)", string.Empty);
                curModelObj.transform.localPosition = Vector3.zero;
                curModelObj.transform.localScale = Vector3.one * funiture.funitureCof.showScale * 100;
                curModelObj.transform.localRotation = Quaternion.Euler(350, funiture.funitureCof.showAngle, 0);

                //---直接修改层级，防止布景得Bug
                Sdk.Tools.setLayerRecursively(curModelObj, funitureModelPosTrans.gameObject.layer);
            }
        }

        //刷新储藏信息
        public void RefreshStoreInfo() {
			// Shows the used count against StoreMaxCount in NGUI colour markup. With 12 tank fish
			// and 3 in storage the label reads "[00ffff]15[-]/50". The pokedex tab hides the
			// label; items are not counted on the item tab.
			if(tabType == 1) {
				store_value_lab.text = "[00ffff]" + (AQ_Aquarium.aquarium.fishStorageList.Count + AQ_Aquarium.aquarium.fishTankList.Count) + "[-]/" + StoreMaxCount;
                store_value_lab.transform.parent.gameObject.SetActive(true);
            }else if(tabType == 2) {
				int count = AQ_Aquarium.aquarium.funiTankList.Count + AQ_Aquarium.aquarium.funiStorageList.Count;
				store_value_lab.text = "[00ffff]" + count + "[-]/" + StoreMaxCount;
                store_value_lab.transform.parent.gameObject.SetActive(true);
            } else if(tabType == 3) {
                store_value_lab.transform.parent.gameObject.SetActive(false);
            }
        }
		/// <summary>
		/// Single click dispatcher for buttons and slots. Close and the two payment buttons are
		/// handled before the isSending gate so they keep working during a request. Every other
		/// branch acts on the object linked to curGridObj, and a click on anything unmatched is
		/// searched for among the grid slots.
		/// </summary>
		protected override void OnClick(GameObject go) {
            CPrint.printWarning("AQ_Storage  _OnClick_go.name=" + go.name + ",isSending=" + isSending);

            // PlayUIOpenVClose runs the close animation and then invokes HideUI by name.
            if (go == close_btn.gameObject) {
                PlayUIOpenVClose(1, "HideUI");
				return;
			}

            if (go == btn_PayCoupon.gameObject) {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                UI_Pay.OpenUI("103", null);

                return;
            }
            if (go == btn_PayDiamond.gameObject) {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                if (BY_GlobalData.IsShowFirstPay()) {
                    UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(ChargeGem));
                } else {
                    UI_Pay.OpenUI("102", null);
                }
                

                return;
            }
            
            // Everything below changes server state or the page, so it is ignored while a request
            // is outstanding.
            if(isSending) {
				return;
			}
			
            if(go == tab_btn_fish.gameObject) {
                changeTab(1);
            } else if(go == tab_btn_item.gameObject) {
                changeTab(2);
                tab_item_red_point.gameObject.SetActive(false);
            } else if(go == tab_btn_pokedex.gameObject) {
                changeTab(3);
                tab_pokedex_red_point.gameObject.SetActive(false);

            } else if(go == btn_reback_fish.gameObject) {//安置
                if (curGridObj != null) {
                    Link link = curGridObj.GetComponent<Link>();
                    if (link != null && link.LinkObject != null && link.LinkObject is AQ_Fish) {
                        AQ_Fish fish = (AQ_Fish)link.LinkObject;

                        // fishPos_Type 1 is the tank state, so this branch moves the fish out and
                        // confirms first unless the user opted out; the last alert argument
                        // persists that opt-out through setRebackFishAlert.
                        if (fish.fishPos_Type == 1) {
                            if (!IsNoRebackAlert) {//---安置嘎字
                                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_594"), TextLib.GetText("alert_001"), confirmRebackFish, true, null, 10, null, true, setRebackFishAlert);
                            } else {
                                confirmRebackFish();
                            }
                        } else {
                            bool spaceNoEnough = false;

                            // Moving a fish into the tank first checks free tank capacity against
                            // the fish's population value.
                            bool tankEnough = AQ_Aquarium.aquarium.CheckTankEnoughSpace(fish.fishCof.population);
                            if (!tankEnough) {
                                //格子不够了
                                BY_LbPlayerNode  play = GDUtil.myPlay as BY_LbPlayerNode;
                                // Looks up the next expansion level, one past the current
                                // dilatationTimes. prices[0] selects which balance is compared (2
                                // coupon, 1 m_iIntegral, 6 fishCoin) and prices[1] is the amount.
                                // Example: {2, 100} with 150 coupons sets spaceNoEnough.
                                AQ_Upgrade upgrade = AQ_UpgradeData.GetExpandLevel(AQ_Aquarium.aquarium.dilatationTimes + 1);                             
                                if (upgrade != null) {
                                    if (upgrade.prices[0] == 2) {
                                        if (play.coupon > upgrade.prices[1]) {
                                            spaceNoEnough = true;
                                        }
                                    } else if (upgrade.prices[0] == 1) {
                                        if (play.m_iIntegral > upgrade.prices[1]) {
                                            spaceNoEnough = true;
                                        }
                                    } else if (upgrade.prices[0] == 6) {
                                        if (AQ_Aquarium.aquarium.fishCoin > upgrade.prices[1]) {
                                            spaceNoEnough = true;
                                        }
                                    }
                                }
                            }

                            
                            // The expand-tank panel opens only when the tank is full and the
                            // balance exceeds the expansion price; in every other case the move
                            // request is sent.
                            if (!tankEnough && spaceNoEnough) {//---空间不足嘎字
                                UIManager.OpenUI(UI_Id.UIId_AQ_ExpandTank);
                            } else {
                                SendChangeFishPos(fish, 1);
                            }
                        }
                    }
                }
			} else if(go == btn_reback_funi.gameObject) {//安置家具，物品
				if(curGridObj != null) {
					Link link = curGridObj.GetComponent<Link>();
					if(link != null && link.LinkObject != null && link.LinkObject is AQ_Funiture) {
                        AQ_Funiture funiture = (AQ_Funiture)link.LinkObject;
                        // Toggles placement: furniture in the tank (posType 1) is sent to position
                        // 2, anything else to position 1.
                        if (funiture.posType == 1) {
                            SendChangeFuniturePos(funiture, 2);
                        } else {
                            SendChangeFuniturePos(funiture, 1);
                        }

					}
				}
			} else if(go == btn_release.gameObject) {//放生
				if(curGridObj != null) {
					Link link = curGridObj.GetComponent<Link>();
					if(link != null && link.LinkObject != null) {
						AQ_Fish fish = (AQ_Fish)link.LinkObject;
                        // The release alert quotes sellPriceArr[1] of the fish config; the actual
                        // release is sent from confirmReleaseFish.
                        int price = fish.fishCof.sellPriceArr[1];
						BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_597"), price), TextLib.GetText("alert_001"), confirmReleaseFish, true, null, -1, null, true);
					}
				}
            } else if (go == btn_uplevel.gameObject) {//升级
                if (curGridObj != null) {
                    Link link = curGridObj.GetComponent<Link>();
                    if (link != null && link.LinkObject != null) {
                        AQ_Fish fish = (AQ_Fish)link.LinkObject;
                        BY_LbPlayerNode  play = GDUtil.myPlay as BY_LbPlayerNode;                   
                        int growPrice = fish.fishCof.getGrowPrice();

                        // Grow need type 2 is checked against m_iIntegral and type 3 against
                        // fishCoin; lacking funds opens a charge prompt or the copy-map redirect,
                        // otherwise a confirmation leads to confirmUpLevelFish. Other need types
                        // do nothing here.
                        if (fish.fishCof.GetGrowNeedType() == 2) {
                            if (play.m_iIntegral < growPrice) {
                                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_101"), null, ShowChargeGemPanel , true, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                            }else {
                                BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_626"), growPrice,TextLib.GetText("item_name_1") ,fish.GetFishName()), TextLib.GetText("alert_001"), confirmUpLevelFish, true, null, -1, null, true);
                            }
                        } else if (fish.fishCof.GetGrowNeedType() == 3) {
                            if (AQ_Aquarium.aquarium.fishCoin < growPrice) {
                                BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_598"), TextLib.GetText("item_name_3")), null, ReturnToCopyMap, true, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);                                
                            } else {
                                BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_626"), growPrice, TextLib.GetText("item_name_3"), fish.GetFishName()), TextLib.GetText("alert_001"), confirmUpLevelFish, true, null, -1, null, true);
                            }
                        }


                        
                    }
                }
            } else if(go == btn_sell.gameObject) {//出售
				if(curGridObj != null) {
					Link link = curGridObj.GetComponent<Link>();
					if(link != null && link.LinkObject != null) {
						if (link.LinkObject is AQ_Funiture) {
                            AQ_Funiture funiture = (AQ_Funiture)link.LinkObject;
                            // Furniture sells at sellPrices[1], quoted in the alert before
                            // confirmSellFuniture sends the request.
                            int price = funiture.funitureCof.sellPrices[1];
							BY_AlertPanel.m_instance.Display(string.Format("是否卖出,可获得{0}[fff000]鱼币[-]", price), TextLib.GetText("alert_001"), confirmSellFuniture, true, null, -1, null, true);
						} else if (link.LinkObject is AQ_Item) {
                            AQ_Item item = (AQ_Item)link.LinkObject;
							int[] price = item.itemCof.sellPrices;
                            // Items go through the number picker instead, receiving icon, name,
                            // both sellPrices entries and the owned count as strings.
                            UIManager.OpenUI(UI_Id.UIId_AQ_NumUI, new string[] { item.itemCof.icon, item.itemCof.name, price[0] + "", price[1] + "", item.count + "" });
                            // Set after OpenUI so that AQ_NumUI.self exists; the picker then calls
                            // confirmSellItem with the chosen count.
                            AQ_NumUI.self.confirmMode = confirmSellItem;
						}
					}
				}
			} else if(go == btn_exchange.gameObject) {
				if(curGridObj != null) {
					Link link = curGridObj.GetComponent<Link>();
					if(link != null && link.LinkObject != null) {
                        AQ_ShopCof shopCof = (AQ_ShopCof)link.LinkObject;
						// On the pokedex tab every linked object is an AQ_ShopCof, which
						// exchangeShopItem checks against owned pieces.
						exchangeShopItem(shopCof);
					}
				}
            } else if (go == btn_rename.gameObject) {
                if (curGridObj != null) {
                    Link link = curGridObj.GetComponent<Link>();
                    if (link != null && link.LinkObject != null) {
                        AQ_Fish fish = (AQ_Fish)link.LinkObject;
                        UIManager.OpenUI(UI_Id.UIId_AQ_FishRename, fish);
                    }
                }
            } else if(go == modelPosTrans.gameObject) {
				if(curGridObj != null) {
					Link link = curGridObj.GetComponent<Link>();
					if(link != null && link.LinkObject != null) {
						// Tapping the model spins it for 2 seconds, for fish and pokedex entries
						// only; furniture and items do not react.
						if(link.LinkObject is AQ_Fish || link.LinkObject is AQ_ShopCof) {
							StartCoroutine(AQ_Shop.OnEnumeratorChangeSpeed(curModelObj, 2f));
						}
					}
				}
            } else if (go == btn_isShowAll.gameObject) {
                // Each tab has its own show-all flag, and the shared tick sprite mirrors whichever
                // belongs to the active tab.
                if(tabType == 1) {
                    isShowTankFish = !isShowTankFish;
                    spr_isShowAll_tick.gameObject.SetActive(isShowTankFish);
                } else if(tabType == 2) {
                    isShowAllItem = !isShowAllItem;
                    spr_isShowAll_tick.gameObject.SetActive(isShowAllItem);
                } else if(tabType == 3) {
                    isShowAllPokedex = !isShowAllPokedex;
                    spr_isShowAll_tick.gameObject.SetActive(isShowAllPokedex);
                }
                // Refresh without resetting the scroll so the list does not jump when the filter
                // changes.
                UpdatePage(tabType, false);
            } else if(go == btn_show_fetter.gameObject) {
	            if (curGridObj != null) {
	                Link link = curGridObj.GetComponent<Link>();
	                if (link != null && link.LinkObject != null) {
	                    if (link.LinkObject is AQ_Fish) {
	                        UIManager.OpenUI(UI_Id.UIId_AQ_Fetter, ((AQ_Fish)link.LinkObject).fishCof);
	                    } else if (link.LinkObject is AQ_Funiture) {
	                        UIManager.OpenUI(UI_Id.UIId_AQ_Fetter, ((AQ_Funiture)link.LinkObject).funitureCof);
	                    }
	                }
	            }
	        } else if(go == btn_use.gameObject) {
                if (curGridObj != null) {
                    Link link = curGridObj.GetComponent<Link>();
                    if (link != null && link.LinkObject != null && link.LinkObject is AQ_Item) {
                        AQ_Item item = (AQ_Item)link.LinkObject;
                        // A type 2 item whose scene is already current resets the background
                        // instead of applying it again, matching the sprite choice in
                        // setFocusGridObj.
                        if (item.itemCof.type == 2) {
                            if (AQ_Aquarium.aquarium.sceneNum == item.itemCof.getSceneNum()) {
                                SendResetBg(); 
                            } else {
                                SendUseItem(item, 1);
                            }
                        } else {
                            SendUseItem(item, 1);
                        }
                    }
                }
            } else if (go == addGridBtnObj) {
                // The plus slot opens the shop on page 0 from the fish tab and page 1 from the
                // item tab; the pokedex never has a plus slot.
                if (tabType == 1) {
                    UIManager.OpenUI(UI_Id.UIId_AQ_Shop, 0);
                } else if (tabType == 2) {
                    UIManager.OpenUI(UI_Id.UIId_AQ_Shop, 1);
                }
            } else {
				// Fallback slot search; clicks on empty cells (null LinkObject) are swallowed
				// without changing the selection.
				for(int i = 0; i < gridTransforms.Count; i ++) {
					if(go == gridTransforms[i]) {
						Link link = gridTransforms[i].GetComponent<Link>();
						if(link != null && link.LinkObject != null) {
							setFocusGridObj(go);

                            // Selecting a fish or pokedex entry clears its red-dot flag and hides
                            // the dot right away, so the next repaint keeps it off.
                            if (tabType == 1) {
                                AQ_Fish fish = (AQ_Fish)link.LinkObject;
                                RefreshFishInfo(go.transform, fish, fish.fishCof);                                
                                if(fish.isRedPoint) {//红点更新
                                    fish.isRedPoint = false;
                                    go.transform.FindChild("child/red_piont_icon").gameObject.SetActive(false);
                                }
                            }else if(tabType == 2) {
                                if (link.LinkObject is AQ_Funiture) {
                                    RefreshItemInfo(go.transform, (AQ_Funiture)link.LinkObject, null);
                                } else if (link.LinkObject is AQ_Item) {
                                    RefreshItemInfo(go.transform, null, (AQ_Item)link.LinkObject);
                                }
							} else if(tabType == 3) {
								AQ_ShopCof pokedexShopCof = (AQ_ShopCof)link.LinkObject;
                                AQ_FishCof fishCof = AQ_FishData.GetAQ_FishCofByNum(pokedexShopCof.itemNum);
                                RefreshFishInfo(go.transform, null, fishCof);
                                if(pokedexShopCof.isRedPoint) {//红点更新
                                    pokedexShopCof.isRedPoint = false;
                                    go.transform.FindChild("child/red_piont_icon").gameObject.SetActive(false);
                                }
							}
						}
						return;
					}
				}
			}
		}

        /// <summary>
        /// Callback for the first-recharge panel; it opens the same payment page as the diamond
        /// button's regular path.
        /// </summary>
        void ChargeGem() {
            UI_Pay.OpenUI("102", null);
        }

        //出售的确认菜单
        public void confirmSellItem(int count) {
            // Called by the number picker; the item is re-read from the selected slot's Link at
            // confirm time, not captured when the picker opened.
            Link link = curGridObj.GetComponent<Link>();
            AQ_Item item = (AQ_Item)link.LinkObject;
            SendSellItem(item, count);
        }
		//安置鱼的消息
		public void confirmRebackFish() {
			// Confirmation target for taking a tank fish out; sends position 2 (storage).
			Link link = curGridObj.GetComponent<Link>();
			AQ_Fish fish = (AQ_Fish)link.LinkObject;
			SendChangeFishPos(fish, 2);//状态1为水族箱中显示鱼；状态2为放到仓库中
        }

        public void setRebackFishAlert() {
            // Sets the in-memory flag and the per-user PlayerPrefs key read in ShowUI, then saves
            // so the choice survives restarts.
            IsNoRebackAlert = true;
            PlayerPrefs.SetInt(REBACK_NOTICE_MESSAGE + BY_GlobalData.m_iUserId, 1);
            PlayerPrefs.Save();
        }

		//放生鱼的消息
		public void confirmReleaseFish() {
			// Release request goes through AQ_FishInfo_Storage, whose reply is not parsed in this
			// file.
			Link link = curGridObj.GetComponent<Link>();
			AQ_Fish fish = (AQ_Fish)link.LinkObject;

            AQ_FishInfo_Storage.SendFreeFish(fish);
		}

		//出售家具，物品栏的确认菜单
		public void confirmSellFuniture() {
			// Reads the furniture from the selected slot when the alert is confirmed, then sends
			// the sell request.
			Link link = curGridObj.GetComponent<Link>();
			AQ_Funiture funiture = (AQ_Funiture)link.LinkObject;
            SendSellFuniture(funiture);
		}
		

		//兑换道具
		public void exchangeShopItem(AQ_ShopCof shopCof) {
			// Counts owned pieces directly from m_dicUserProp, with a missing entry counting as 0,
			// and picks one of two alerts. Too few pieces offers the redirect to the copy map;
			// enough pieces offers the merge confirmation with the needed count and the prop name.
			BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
			int propId = shopCof.cardList[0];
			int needCount = shopCof.cardList[1];
			int haveCount = 0;
			if (play.m_dicUserProp.ContainsKey(propId)) {
				PropInfoDef propInfo = play.m_dicUserProp[propId] as PropInfoDef;
				if (propInfo != null) {
					haveCount = propInfo.iPropNum; 
				}
            }
            PropDescription prop = BY_PropManage.GetPropDes(propId);
            if (haveCount < needCount) {//---碎片不足嘎字
                BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_598"), prop.GetPropName()), TextLib.GetText("alert_001"), ReturnToCopyMap, true, null, 0, null, true);
            } else { //---碎片足够嘎字
                BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_599"), needCount, prop.GetPropName()), TextLib.GetText("alert_001"), confirmMergeShopItem, true, null, -1, null, true);
            }
			
        }


        /// <summary>
        /// Closes this panel, backs out of the aquarium scene and opens the copy-map mode, so the
        /// user is taken where more pieces can be earned.
        /// </summary>
        void ReturnToCopyMap() {
            PlayUIOpenVClose(1, "HideUI");

            UIManager.BackSelectUISceneHideUI();
            AQ_GameMain.closeAQ_Game();
            UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_CopyMap, 1);
        }


        public void confirmMergeShopItem() {
            // Stores the entry on AQ_Shop before sending, so the merge reply handled there can
            // tell which entry was spent.
            Link link = curGridObj.GetComponent<Link>();
            AQ_ShopCof costShopCof = (AQ_ShopCof)link.LinkObject;
            AQ_Shop.costShopCof = costShopCof;
            // Only shop entries of type 1 send a merge; other types end here without a request.
            if (costShopCof.type == 1) {
                AQ_Shop.SendMerge(costShopCof.num);
            }
        }

		public void confirmUpLevelFish() {
			// Sends the level-up with the fish's grow need type and current position plus the
			// local user id.
			Link link = curGridObj.GetComponent<Link>();
			AQ_Fish fish = (AQ_Fish)link.LinkObject;

            SendFishUpLevel(fish, fish.fishCof.GetGrowNeedType(), fish.fishPos_Type, BY_GlobalData.m_iUserId);
		}

        public void ShowChargeGemPanel() {
            // Charge prompt used when the diamond balance is below the grow price.
            UI_PayWait.ShowRedGemCharge(null);
        }
		public static void error () {
			// Lets request-failure code release the busy flag so OnClick accepts actions again.
			isSending = false;
		}
		//刷新当前鱼的信息
        public void updateCurFish(AQ_Fish fish) {
            // Repaints the selected slot and the detail pane, but only when the selected slot
            // still links to this exact fish object (reference equality).
            if (curGridObj != null) {
                Link link = curGridObj.GetComponent<Link>();
                if (link != null && link.LinkObject == fish) {
					RefreshOne_fishbox(curGridObj.transform, fish, false);
                    RefreshFishInfo(curGridObj.transform, fish, fish.fishCof);
                }
            }
        }

        //进化鱼
        public static void SendFishUpLevel(AQ_Fish fish, int type,int pos, int userId) {
            // Sets isSending before sending; HandleInfoRes_Uplv clears it once the reply is
            // parsed.
            CPrint.printString("AQ_FishInfoFishBreak --- 水族箱-鱼突破-id:" + fish.id);
            isSending = true;

            FishUpLevel msg = new FishUpLevel();
            msg.userId = userId;
            msg.id = fish.id;
            msg.type = type;
            msg.pos = pos;
            BY_LbHttpMsgReq.HttpSendMsg(168, msg, true);
        }
        //鱼成长解锁请求数据
        public static void HandleInfoRes_Uplv(byte[] pMsg) {

            // Reading starts at byte offset 4 of the reply. Fields must be read in the order the
            // reply lays them out: user id, diamonds, fish id, break time, feed count, entry time,
            // next sick time, and finally the fish coin balance at the end.
            DataInputStream objStream = new DataInputStream(pMsg, 4);


            int userId = objStream.ReadInt();

            BY_LbPlayerNode play = GDUtil.myPlay as BY_LbPlayerNode;
            play.m_iIntegral = objStream.ReadInt();
            UI_Lb_Top.self.SetMoneyEtc(UI_Lb_Top.MoneyType.Type_Diamond, play.m_iIntegral);
            AQ_Top.self.SetMoneyEtc(UI_Lb_Top.MoneyType.Type_Diamond, play.m_iIntegral);

            int fishId = objStream.ReadInt();
            int fishBreakTime = objStream.ReadInt();
            AQ_Fish fish = null;
            // A reply for the local user resolves the fish from the aquarium model; any other user
            // id resolves it from the fish shown in AQ_Tank.
            if (userId == BY_GlobalData.m_iUserId) {
                fish = AQ_Aquarium.aquarium.GetFishById(fishId);
            } else {
                fish = AQ_Tank.self.GetTrankFishById(fishId);
            }

            fish.feedCount = objStream.ReadInt();
            // Times arrive as seconds in an int; multiplying by 1000L widens to long milliseconds
            // before the conversion, so large values do not overflow int.
            fish.enterTime = Tools.JavaTimeToUnityTime(objStream.ReadInt() * 1000L);

            fish.nextSickTime = Tools.JavaTimeToUnityTime(objStream.ReadInt() * 1000L);

            if (fish.fishPos_Type == 1) {
                fish.CheckFishState();
            }


            // With the panel open, the tank animation runs at once and the panel repaints. The
            // success alert is skipped for grow need type 1. With the panel closed, tank fish in
            // growPhase 2 level up immediately, and other tank fish play an effect with the
            // level-up delayed 0.6 s.
            if (self != null) {

                if (fish.fishCof.GetGrowNeedType() != 1) {
                    BY_AlertPanel.m_instance.Display(string.Format("{0}突破成功!", fish.GetFishName()), null, null ,false, null, 10);
                }

                AQ_Tank.self.fishUpLevel(new object[] { fish, fishBreakTime });

                self.updateCurFish(fish);
            } else {
                if (fish.fishPos_Type == 1) {
                    if (fish.fishCof.growPhase == 2) {
                        AQ_Tank.self.fishUpLevel(new object[] { fish, fishBreakTime });
                    } else {
                        AQ_Tank.self.createFishUpLevelEffect(fish);
                        AQ_FishTopUI.self.OnStartCoroutine(new object[] { fish, fishBreakTime }, 0.6f, AQ_Tank.self.fishUpLevel);
                    }
                    
                }
            }

            // The fish coin balance is the last field, so it is read only after the branches above
            // have run.
            AQ_Aquarium.aquarium.fishCoin = objStream.ReadInt();
            AQ_Top.self.SetMoneyEtc(UI_Lb_Top.MoneyType.Type_Fish, AQ_Aquarium.aquarium.fishCoin);

			isSending = false;
		}

        //改变鱼池中的存放位置（鱼）
        public static void SendChangeFishPos (AQ_Fish fish, int pos) {
            // Position 1 puts the fish in the tank and 2 in storage, per the note in
            // confirmRebackFish; the reply is handled by HandleInfoRes.
            CPrint.printString("AQ_ShopDataSendBuy---水族箱 - 切换鱼的存放位置-fishId=" + fish.id + ",pos=" + pos);

            isSending = true;

            sendChangeFishPos msg = new sendChangeFishPos();
            msg.fishId = fish.id;
            msg.pos = pos;
            BY_LbHttpMsgReq.HttpSendMsg(162, msg, true);
        }

        public static void HandleInfoRes (byte[] pMsg) {

            // Layout after the offset: fish id, one byte with the new position, then entry, next
            // produce and next sick times in seconds.
            DataInputStream objStream = new DataInputStream(pMsg, 4);

            int fishId = objStream.ReadInt();
            int type = objStream.ReadByte();

            AQ_Fish fish = AQ_Aquarium.aquarium.GetFishById(fishId);
            fish.enterTime = Tools.JavaTimeToUnityTime(objStream.ReadInt() * 1000L);
            fish.nextProduceTime = Tools.JavaTimeToUnityTime(objStream.ReadInt() * 1000L);
            fish.nextSickTime = Tools.JavaTimeToUnityTime(objStream.ReadInt() * 1000L);
 
            // The model moves the fish between its lists; the grid is not rebuilt here, only the
            // selected slot and detail pane are repainted.
            AQ_Aquarium.aquarium.ChangeFishPosType(fish, type);

            if (self != null && self.curGridObj != null) {
                self.RefreshOne_fishbox(self.curGridObj.transform, fish, false);
            }


            // The flag is cleared before updateCurFish, so a failure in the UI updates below does
            // not leave the panel blocked.
            isSending = false;
            if (self != null) {
                self.updateCurFish(fish);

            }

            // Drops the moved fish from the fish info list when that panel is open, then
            // re-evaluates tank fetters.
            if (AQ_FishInfoList.self != null) {
                AQ_FishInfoList.self.removeFish(fish);
            }

            AQ_Tank.self.checkTankFetter(false);

		}

        //修改鱼的名字
        public static void SendUpdateFishName(int fishId, string fishName) {
            // Sends id and name; the name field is bounded to 32 by the attribute on
            // UpdateFishNameHandle. This request does not touch isSending.
            CPrint.printString("AQ_Storage SendGetInfo --- 获取水族箱-获取信息");
            UpdateFishNameHandle msg = new UpdateFishNameHandle();
            msg.fishId = fishId;
            msg.fishName = fishName;
            BY_LbHttpMsgReq.HttpSendMsg(173, msg, true);
        }

        public static void HandleInfoRes_UpdateFishName(byte[] pMsg) {

            DataInputStream objStream = new DataInputStream(pMsg, 4);

            int fishId = objStream.ReadInt();

            // Reads the name with the same 32 bound used on the request, then updates the model
            // and the selected slot.
            string fishName = objStream.ReadString(32);

            AQ_Fish fish = AQ_Aquarium.aquarium.GetFishById(fishId);
            fish.fishName = fishName;

            self.updateCurFish(fish);
            BY_AlertPanel.m_instance.Display("新的名字修改成功!", null, null, false, null, 10);
        }

        //改变水族箱中物品（家具）的存放位置
        public static void SendChangeFuniturePos(AQ_Funiture funiture, int pos) {
            // The extra true passed to HttpSendMsg here is not passed by the other requests in
            // this file.
            isSending = true;

            sendChangeFuniturePos msg = new sendChangeFuniturePos();
            msg.funitureId = funiture.id;
            msg.pos = pos;
            BY_LbHttpMsgReq.HttpSendMsg(256, msg, true, true);
        }

        public static void HandleInfoRes_funiPos (byte[] pMsg) {

            // Layout: furniture id and a position byte. Only when the byte is 1 (placed in the
            // tank) do vertical and horizontal position, scale rate and a flip byte follow, so the
            // reads must stay inside that branch.
            DataInputStream objStream = new DataInputStream(pMsg, 4);

            int funitureId = objStream.ReadInt();
            AQ_Funiture funiture = AQ_Aquarium.aquarium.GetFunitureById(funitureId);
            funiture.posType = objStream.ReadByte();
			// Placing rebuilds the furniture at the decoded position and moves it from the storage
			// list to the tank list; removing hides it and moves it back. Fetters are rechecked
			// either way.
			if(funiture.posType == 1) {
                float position_v = objStream.ReadFloat();
                float position_h = objStream.ReadFloat();
                funiture.scaleRate = objStream.ReadFloat();
                funiture.isHorizontalTurn = objStream.ReadByte() == 1;
                Vector3 n_pos = funiture.GetPosition(position_v, position_h);
                funiture.Init(n_pos);

                AQ_Aquarium.aquarium.funiTankList.Add(funiture);
                AQ_Aquarium.aquarium.funiStorageList.Remove(funiture);
                AQ_Tank.self.checkTankFetter(true);

                if (AQ_HelperUI.self != null) {
                    AQ_HelperUI.self.ShowHelperUI();
                }
            } else {
                funiture.HideFuniture();
				AQ_Aquarium.aquarium.funiTankList.Remove(funiture);
				AQ_Aquarium.aquarium.funiStorageList.Add(funiture);
                AQ_Tank.self.checkTankFetter(false);
            }
			// Before repainting, the free-space display is updated; AQ_HelperUI.self is
			// dereferenced here without the null check used above.
			isSending = false;
            AQ_HelperUI.self.SetFunitureSpace();
            if (self != null && self.curGridObj != null) {
				self.RefreshOne_item(self.curGridObj.transform, funiture, null, false);
                self.RefreshItemInfo(self.curGridObj.transform, funiture, null);
			}

		}

        //卖掉家具消息
        public static void SendSellFuniture(AQ_Funiture funiture) {
            // The reply is HandleInfoRes_SellFuni, which removes the furniture and repaints the
            // item tab.
            isSending = true;

            ReqSellFuniture msg = new ReqSellFuniture();
            msg.funitureId = funiture.id;
            BY_LbHttpMsgReq.HttpSendMsg(262, msg, true);
        }

        public static void HandleInfoRes_SellFuni (byte[] pMsg) {

            // Layout: furniture id, then the new fish coin balance. The top bar is updated before
            // the model removes the furniture.
            DataInputStream objStream = new DataInputStream(pMsg, 4);

            int funitureId = objStream.ReadInt();
            AQ_Aquarium.aquarium.fishCoin = objStream.ReadInt();
            AQ_Top.self.SetMoneyEtc(UI_Lb_Top.MoneyType.Type_Fish, AQ_Aquarium.aquarium.fishCoin);

            AQ_Aquarium.aquarium.RemoveFunitureById(funitureId);

			self.UpdatePage(2,false);
            AQ_HelperUI.self.SetFunitureSpace();

			isSending = false;
		}

        //卖掉物品消息
        public static void SendSellItem(AQ_Item item, int count) {
            // Sends the item number and the count chosen in the number picker.
            isSending = true;
            ReqSellItem msg = new ReqSellItem();
            msg.itemNum = item.itemCof.num;
            msg.itemCount = count;
            BY_LbHttpMsgReq.HttpSendMsg(264, msg, true);
        }

        public static void HandleInfoRes_SellItem(byte[] pMsg) {

            // Layout: item number, the resulting count for that item, and the new fish coin
            // balance; SetAqItem applies the returned count.
            DataInputStream objStream = new DataInputStream(pMsg, 4);

            int itemNum = objStream.ReadInt();
            int itemCount = objStream.ReadInt();
            AQ_Aquarium.aquarium.fishCoin = objStream.ReadInt();
            AQ_Top.self.SetMoneyEtc(UI_Lb_Top.MoneyType.Type_Fish, AQ_Aquarium.aquarium.fishCoin);

            AQ_Aquarium.aquarium.SetAqItem(itemNum, itemCount);

			self.UpdatePage(2,false);

            // For these two item numbers the bottom bar's own counters are refreshed as well.
            if (itemNum == 2211) {
                AQ_Bottom.self.SetDrugNum();
            } else if (itemNum == 2201) {
                AQ_Bottom.self.SetFoodNum();
            }



            isSending = false;

		}
        //使用物品消息
        public static void SendUseItem(AQ_Item item, int count) {
            // Only the item number goes into the request; the reply carries the scene number that
            // becomes current.
            isSending = true;

            ReqUseItem msg = new ReqUseItem();
            msg.itemNum = item.itemCof.num;
            BY_LbHttpMsgReq.HttpSendMsg(306, msg, true);
        }

        public static void HandleInfoRes_UseItem(byte[] pMsg) {

            // The new scene is stored on the aquarium model and rendered by the tank;
            // updateCurItem then flips the use button's sprite.
            DataInputStream objStream = new DataInputStream(pMsg, 4);

            int sceneNum = objStream.ReadInt();
            AQ_Aquarium.aquarium.sceneNum = sceneNum;
            if (AQ_Tank.self != null) {
                AQ_Tank.self.setBgRender(sceneNum);
            }
            if (self != null) {
                self.updateCurItem();
            }

            isSending = false;

        }

        //重置布景
        public static void SendResetBg() {
            // The reset request carries only the message header.
            isSending = true;

            ReqResetBg msg = new ReqResetBg();
            BY_LbHttpMsgReq.HttpSendMsg(307, msg, true);
        }

        public static void HandleInfoRes_ResetBg(byte[] pMsg) {
            // The reply has no parsed body; scene 0 is applied locally and the use button is
            // repainted.
            isSending = false;
            AQ_Aquarium.aquarium.sceneNum = 0;
            if (AQ_Tank.self != null) {
                AQ_Tank.self.setBgRender(0);
            }
            if (self != null) {
                self.updateCurItem();
            }
        }
        //---------------------------------以下为请求消息----------------------------------
        [StructLayout(LayoutKind.Sequential)]
        public class FishUpLevel
        {
            /// <summary>
            /// Each request class starts with the header object, followed by its payload fields in
            /// declared order.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int userId;
            public int id;
            public int type;
            public int pos;
        }
        /// <summary>
        /// Sequential layout keeps fields in declaration order, so reordering them changes the
        /// layout the request is sent with.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendChangeFishPos
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int fishId;
            public int pos;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class UpdateFishNameHandle
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int fishId;
            /// <summary>
            /// Bounds the name to 32, the same length HandleInfoRes_UpdateFishName reads back.
            /// </summary>
            [My(32)]
            public string fishName;

        }
        /// <summary>
        /// Payload for SendChangeFuniturePos: furniture id and target position, 1 for the tank and
        /// anything else for storage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendChangeFuniturePos
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int funitureId;
            public int pos;
        }

        /// <summary>
        /// Payload for SendSellFuniture: just the furniture id.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ReqSellFuniture
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int funitureId;
        }
        /// <summary>
        /// Payload for SendSellItem: item number and how many to sell.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ReqSellItem
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int itemNum;
            public int itemCount;
        }
        /// <summary>
        /// Payload for SendUseItem: the item number only.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ReqUseItem
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int itemNum;
        }
        /// <summary>
        /// Header-only payload for SendResetBg.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class ReqResetBg
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }
    }
}
