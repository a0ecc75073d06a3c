/*
 * Lets the player pick one of four double-mode match tiers and sign up for it. Awake binds each
 * tier button with its animation, effect object and tweens by index, then greys out and disables
 * tiers whose level data has openType 0. ShowUI selects the first tier. A tier click goes through
 * Logic_ClickMatchBtn, which stores roomType_Selected, moves the arrow, runs MatchBtnSelectedEff
 * and fills the cost and reward labels. EnterGame reads roomType_Selected to check the ticket
 * price before opening the match UI. The running-pack light is hidden while this panel shows and
 * restored when it is hidden or destroyed.
 */
using System;
using UnityEngine;
using PokerUtil;
using PokerCommon.Util;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Miner {
	public class UI_MinerMatchSignUp : BY_BasePanel {
		private const string TAG = "UI_MinerMatchSignUp ";
		
		public static UI_MinerMatchSignUp self;
		
		/*=============exposed attribute start===================*/ 
		// 比赛按钮数组
		private UIButton[] btnArr_Match;
		/// <summary>
		/// These three arrays are parallel to btnArr_Match: index i holds the Boss_(i+1) animation,
		/// the eff_boss(i+1) object and all tweens under button i.
		/// </summary>
		private Animation[] aniArr_MatchBtnEff;
		private GameObject[] goArr_MatchBtnEff;
		private UITweener[][] tweensArr_MatchBtnEff;

		public UISprite spr_Arrow;
		public UIButton btn_SignUp;
		public UIButton btn_Return;
		// 报名费
		public UILabel lab_Cost;
		// 胜利奖励 
		public UILabel lab_WinAward;
		public UISprite spr_WinAward;

		/// <summary> 显示方倒计时秒数</summary>
		public UILabel lab_Time;
		public UISprite spr_Rule;

		public UISprite spr_TimeBg;

		/*=============exposed attribute end===================*/
		
		/*=============attribute start=====================*/
		
		/// <summary> 选择的房间号 </summary>
		int roomType_Selected;
		/// <summary>
		/// Grey tint applied to every sprite and texture of a tier that is not open.
		/// </summary>
		Color blackColor = new Color(0.5019608f,0.5019608f,0.5019608f, 1);
		public enum MatchType {
			TYPE_Junior = 1,
			TYPE_Intermediate = 2,
			TYPE_Senior = 3,
			TYPE_Master = 4
		}

        // 关卡类型所在的数组
        public static MatchType[] matchRoomTypeArr = new MatchType[] {
            MatchType.TYPE_Junior, MatchType.TYPE_Intermediate, MatchType.TYPE_Senior, MatchType.TYPE_Master
        };
		
		
		/*====================Unity callback func start=====================================*/
		
		public override void Awake() {
			self = this;
			base.Awake();
            // On iPad the countdown background is raised by 30 units.
            if (BY_GlobalData.isIPad) {
                spr_TimeBg.transform.localPosition = new Vector3(spr_TimeBg.transform.localPosition.x,
                    spr_TimeBg.transform.localPosition.y+30, spr_TimeBg.transform.localPosition.z);

            }
			Transform bgAward = transform.Find("tm_MatchInfo/tm_MatchInfo/spr_AwardBg/spr");

            // Array sizes all come from matchRoomTypeArr, so the prefab must contain a btn_Match,
            // Boss_ and eff_boss child for each tier.
            btnArr_Match = new UIButton[matchRoomTypeArr.Length];
			aniArr_MatchBtnEff = new Animation[btnArr_Match.Length];
			goArr_MatchBtnEff = new GameObject[btnArr_Match.Length];
			tweensArr_MatchBtnEff = new UITweener[btnArr_Match.Length][];
			for (int i = 0; i < btnArr_Match.Length; i ++){
				btnArr_Match[i] = PokerUtil.TransforUtil.GetBone("btn_Match" + (i + 1), transform).GetComponent<UIButton>();
				AddClick(btnArr_Match[i].gameObject);
				
				aniArr_MatchBtnEff[i] = PokerUtil.TransforUtil.GetBone("Boss_" + (i + 1), btnArr_Match[i].transform).GetComponent<Animation>();
				goArr_MatchBtnEff[i] = PokerUtil.TransforUtil.GetBone("eff_boss" + (i + 1), btnArr_Match[i].transform).gameObject;
				tweensArr_MatchBtnEff[i] = btnArr_Match[i].GetComponentsInChildren<UITweener>();
			}
            // 背景变灰，并不能点击
		    for (int i = 0; i < matchRoomTypeArr.Length; i ++) {
                int type = (int)matchRoomTypeArr[i];
                MinerDoubleMatchLevelData itemData = BY_MinerDoubleData.GetMatchLevelDataByNum(type);
                // A closed tier keeps its button but is tinted grey and has its UIButton disabled;
                // clicks on it still reach Logic_ClickMatchBtn, which rejects them.
                if (itemData.openType == 0) {
                    UISprite[] sprs = btnArr_Match[i].GetComponentsInChildren<UISprite>();
                    if (sprs != null) {
                        for(int j = 0; j < sprs.Length; j ++){
                            sprs[j].color = blackColor;
                        }
                    }
                    
                    UITexture[] txs = btnArr_Match[i].GetComponentsInChildren<UITexture>();
                    if (txs != null) {
                        for(int j = 0; j < txs.Length; j ++){
                            txs[j].color = blackColor;
                        }
                    }
                    
                    
                    btnArr_Match[i].enabled = false;
                    // Index 2 additionally hides its star1 child and index 3 its yan child; the
                    // other closed tiers only get the tint.
                    if (i == 2) {
                        PokerUtil.TransforUtil.GetBone("star1", btnArr_Match[i].transform).gameObject.SetActive(false);
                    } else if (i == 3) {
                        PokerUtil.TransforUtil.GetBone("yan", btnArr_Match[i].transform).gameObject.SetActive(false);
                    }
                }
            }
		}
		
		protected override void OnClick(GameObject go) {
			Debug.Log("UI_MinerMatchSignUp OnClick() go = " + go.name);

			// After the return branch, execution continues to Logic_ClickMatchBtn, which finds no
			// matching tier button and does nothing.
			if (go == btn_Return.gameObject) {
				GlobalVO.UIManager.DestroyUI(Num);
				UI_ModeSelect.BackToModeSelect();
			}
			
			if (go == btn_SignUp.gameObject) {
				EnterGame();
				return;
			} else if (go == spr_Rule.gameObject) {
				return;
			}
			
			Logic_ClickMatchBtn(go);
		}
		
		public override void HideUI() {
			base.HideUI();
			// Restores the running-pack light that ShowUI hid.
			UI_RunningPackLlight.self.gameObject.SetActive(true);
		}
		
		public override void DestroyUI() {
			base.DestroyUI();
			self = null;
			UI_RunningPackLlight.self.gameObject.SetActive(true);
		}
		
		public override void ShowUI(object objEx) {
			base.ShowUI(objEx);
			// Passing isFirst true makes MatchBtnSelectedEff stop the other tiers' animations
			// outright instead of letting them finish.
			Logic_ClickMatchBtn(btnArr_Match[0].gameObject, true);
			
			UI_DayTask.HideUI_obj();
			UIManager.HideUI(UINum.g113);
			UI_RunningPackLlight.self.gameObject.SetActive(false);
			// The buttons' UIButtonScale components are switched on one second after showing.
			Invoke ("InvokeActiveUIButtonScale", 1f);
		}
		
		void InvokeActiveUIButtonScale () {
			for (int i = 0; i < btnArr_Match.Length; i++) {
				btnArr_Match[i].GetComponent<UIButtonScale>().enabled = true;
			}
		}
		
		/*====================Unity callback func end=====================================*/

        /// <summary>
        /// 进入游戏
        /// </summary>
		public void EnterGame() {
			// Uses the last tier accepted by Logic_ClickMatchBtn.
			MinerDoubleMatchLevelData itemData = BY_MinerDoubleData.GetMatchLevelDataByNum(roomType_Selected);
			// 考虑当前的入场条件情况,如果不满足入场条件,则提示弹框,否则切换到比赛界面
            BY_LbPlayerNode userNode = GDUtil.myPlay as BY_LbPlayerNode;
			// Example: a ticketPrice of 1000 with 800 money shows alert_085 with the price and
			// keeps this panel open; 1000 or more opens UI g220 and hides this one.
			if (userNode.m_iMoney < itemData.ticketPrice) {
				string alertstr = TextLib.GetText("alert_085", itemData.ticketPrice);
				BY_AlertPanel.m_instance.Display(alertstr, string.Empty, null, 
				                                  false, null, 10, null, (byte)0, BY_AlertPanel.ShowType.type_Common);
				return;
			}
			UIManager.OpenUI(UINum.g220);
			UIManager.HideUI(Num);
		}
		
        /// <summary>
        /// 通过点击的按钮来选择比赛房间类型
        /// </summary>
        /// <param name="go">Go.</param>
        /// <param name="isFirst">If set to <c>true</c> is first.</param>
		void Logic_ClickMatchBtn(GameObject go, bool isFirst = false) {
			for (int i = 0; i < btnArr_Match.Length; i ++) {
				if (go == btnArr_Match[i].gameObject) {

                    int roomType = (int) matchRoomTypeArr[i];
                    MinerDoubleMatchLevelData itemData = BY_MinerDoubleData.GetMatchLevelDataByNum(roomType);
					// A closed tier posts alert_161 and leaves roomType_Selected and the labels at
					// the previous choice.
					if (itemData.openType == 0) {
						InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
						break;
					}
					roomType_Selected = roomType;
					// Only the arrow's x follows the chosen button; its y stays where it is.
					spr_Arrow.transform.localPosition = new Vector3(btnArr_Match[i].transform.localPosition.x, spr_Arrow.transform.localPosition.y, 0);
					MatchBtnSelectedEff(i, isFirst);
					
					lab_Cost.text = itemData.ticketPrice + string.Empty;
					// Switching the object off and on again runs its disable and enable callbacks
					// after the text changes.
					lab_Cost.gameObject.SetActive(false);
					lab_Cost.gameObject.SetActive(true);
					
					// The reward icon is set for goods id 0 whatever tier is chosen; only the
					// amount comes from the level data.
					GameTools.SetGoodsIconUISprite(spr_WinAward, 0, false);
					lab_WinAward.text = itemData.reward.ToString();
					spr_WinAward.transform.parent.gameObject.SetActive(false);
					spr_WinAward.transform.parent.gameObject.SetActive(true);
					break;
				}
			}
		}
		
        /// <summary>
        /// 比赛按钮的特效
        /// </summary>
        /// <param name="indexSelected">Index selected.</param>
        /// <param name="isFirst">If set to <c>true</c> is first.</param>
		void MatchBtnSelectedEff(int indexSelected, bool isFirst = false) {
			for (int i = 0; i < btnArr_Match.Length; i ++) {
				bool isSelected = (i == indexSelected);
				if (isSelected) {
					if (aniArr_MatchBtnEff[i] != null) {
						aniArr_MatchBtnEff[i].enabled = true;
						// Clip names follow the pattern eff_FastMatch_boss(i+1) and must match the
						// animation on each button.
						AnimationState ani = aniArr_MatchBtnEff[i]["eff_FastMatch_boss" + (i + 1)];
						if (ani != null) {
							ani.wrapMode = WrapMode.Loop;
						}
						aniArr_MatchBtnEff[i].Play();
					}
				}
				else if (aniArr_MatchBtnEff[i] != null) {
					if (!isFirst) {
						AnimationState ani = aniArr_MatchBtnEff[i]["eff_FastMatch_boss" + (i + 1)];
						if (ani != null) {
							ani.wrapMode = WrapMode.Once;
						}
					}
					else {
						aniArr_MatchBtnEff[i].Stop();
						aniArr_MatchBtnEff[i].enabled = false;
					}
				}
				
				goArr_MatchBtnEff[i].SetActive(isSelected);
				if (tweensArr_MatchBtnEff[i] != null) {
					for (int j = 0; j < tweensArr_MatchBtnEff[i].Length; j ++) {
						// Every tween is reset first, so the selected one restarts from the
						// beginning and the others stay at their start state.
						tweensArr_MatchBtnEff[i][j].ResetToBeginning();
						tweensArr_MatchBtnEff[i][j].enabled = isSelected;
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the tier value 1 to 4 of the current selection, or 0 if no open tier has been
		/// chosen yet.
		/// </summary>
		public int GetSelectType() {
			return roomType_Selected;
		}
	}
}
