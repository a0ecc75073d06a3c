/*
 * Shows the double-mode loss panel as a lazily created singleton. ShowUI instantiates the prefab
 * when no instance exists, and Awake registers it in self and wires both buttons. ActiveGameObject
 * lays out the buttons, then shows the panel and the second panel of UI_MinerDouble. The award
 * count, type and score passed to ShowUI stay on the instance for OnClick, which either credits
 * the player or leaves the mode, or starts another match while gameCount is below maxMatch.
 * Destroy clears self so the next ShowUI builds a fresh instance.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using PokerUtil;

namespace Happy_BuYu.Miner{
	public class UI_MinerDoubleFail : MonoBehaviour {
		private const string TAG = "UI_MinerDoubleFail ";
		
		public static UI_MinerDoubleFail self;
		
		GameObject btn_Exit;
		GameObject btn_TryAgain;

		
		public UISprite spr_font_exit;
		UISprite spr_font_tryagain;
		/// <summary> 奖励个数 </summary>
		public int awardCount;
		/// <summary> 奖励类型 (心,膏,卷) </summary>
		public int awardType;
		/// <summary> 积分 </summary>
		public int addScore;

		/// <summary> 外部调用函数, 输必须生成的一个内部调用函数, ShowUI() </summary>
		/// <param name="count">奖励个数  </param>
		/// <param name="type">奖励类型 (心,膏,卷) </param>
		/// <param name="score">分数</param>
		public static void ShowUI(Transform parent, int count, int type, int score)
		{
			if (self == null) {
				string url = "BY/UIPrefab/GoldenMiner/DoubleMode/" + "UI_MinerDoubleFail";
				// The lines after this block rely on Awake having assigned self during this
				// instantiation, since nothing in ShowUI assigns it directly.
				GameObject go = Sdk.Tools.makeInstance(url, parent, Vector3.zero, Quaternion.identity, Vector3.one);
				go.name = "UI_MinerDoubleFail";
				go.SetActive(false);
			}
			
			self.awardCount = count;
			self.awardType = type;
			self.addScore = score;
			// A panel that is already visible only gets its fields refreshed; its button layout is
			// not redone.
			if (self.gameObject.activeSelf) return;
			// Activation goes through Invoke with zero delay instead of a direct call, so the
			// layout step runs after the fields above are set.
			self.Invoke ("ActiveGameObject", 0);
		}
		void Awake () {
			self = this;
			btn_Exit = transform.FindChild("btn_Exit").gameObject;
			btn_TryAgain = transform.FindChild("btn_TryAgain").gameObject;
			BY_MinerTools.AddClick(btn_Exit, OnClick);
			BY_MinerTools.AddClick(btn_TryAgain, OnClick);

		}

		
		/// <summary>
		/// Clearing self matters because ShowUI only instantiates a new prefab when self is null.
		/// </summary>
		public void Destroy () {
			Destroy(gameObject);
			self = null;
		}
		
		void OnClick (GameObject go){
			if ( go == btn_Exit ){ // 确定按钮
				// The reward path runs when either an award count or a score exists, so a
				// score-only result still opens the award screen with a zero count.
				if (awardCount > 0 || addScore > 0) {
                    BY_LbPlayerNode userNode = GDUtil.myPlay as BY_LbPlayerNode;
                    CPrint.printString("awardType = " + awardType + " , awardCount = " + awardCount);
                    userNode.AddMoneyOrPropEtc(awardType, awardCount,true);

                    // One row of {type, count} is the table shape handed to UI_ShowAwardUI04
                    // through list_Award.
                    int[][] awardInfo_obj = new int[][]{new int[]{awardType, awardCount}
					};
					
					UI_ShowAwardUI04.ExParam exParam = new UI_ShowAwardUI04.ExParam();
					exParam.list_Award = awardInfo_obj;
					exParam.fromType = UI_ShowAwardUI04.FromType.FromType_DoubleMiner;
					exParam.addScore = addScore;
					
					UIManager.OpenUI(UINum.g190, exParam);
				} else {
					// With nothing to collect, the mode is left with code 2 and UI g219 is opened
					// directly.
					BY_MinerGame.ModeExitShowUI(2);
					UIManager.OpenUI(UINum.g219);
				}
				gameObject.SetActive(false);

			} else if (go == btn_TryAgain) { // 再来一盘
				// Example: with maxMatch 3, gameCount 2 allows another round through UI g220,
				// while gameCount 3 removes g220, opens g219 and posts the alert_712 message
				// instead.
				if (BY_MinerDoubleData.gameCount < BY_MinerDoubleData.maxMatch) {
					BY_MinerGame.ModeExitShowUI(0);
					UIManager.OpenUI(UINum.g220);
				} else {
					BY_MinerGame.ModeExitShowUI(2);
					
					UIManager.DestroyUI(UINum.g220);
					UIManager.OpenUI(UINum.g219);
					
					string tipText = TextLib.GetText("alert_712");
					InsideMsgUtil.SendInsideMsg("-206", tipText);
				}

				gameObject.SetActive(false);
			}
		}
		
		void ActiveGameObject () {
			Sdk.Tools.SetUIFieldValue(gameObject, this);
			{ // 设置按钮显示位置
				Vector3 lp = btn_Exit.transform.localPosition;
				// Layout depends only on awardCount: with an award the exit button is centred at x
				// 0 with the confirm sprite and try-again is hidden; otherwise exit moves to x
				// -130 beside a visible try-again button.
				if (awardCount > 0 ){
					lp.x = 0;
					PicLib.SetUISpriteByNum(spr_font_exit, "by_szx_bb_icon_yx_qmz_btn_sure");
					btn_TryAgain.gameObject.SetActive(false);
				} else {
					lp.x = -130;
					PicLib.SetUISpriteByNum(spr_font_exit, "by_kss_fail_btn_pass");
					btn_TryAgain.gameObject.SetActive(true);
				}
				btn_Exit.transform.localPosition = lp;
			}
			
			gameObject.SetActive(true);
			((UI_MinerDouble)UI_MinerBase.GetInstance()).panel_Second.gameObject.SetActive(true);
		}
		
	}
}
