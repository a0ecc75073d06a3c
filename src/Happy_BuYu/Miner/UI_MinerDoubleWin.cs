/*
 * Shows the double-mode win panel as a lazily created singleton that ShowUI instantiates on demand
 * and Awake registers in self. Awake also wires the OK and share buttons, caches the two button
 * texts and sets the title sprites. ShowUI stores the award count, type and score, and
 * ActiveGameObject uses them to place the title sprites, pick the OK label and set the award icon
 * and number. The OK button credits the player and opens the award screen or leaves the mode. The
 * share button is gated by GameSet.shareOpen. Destroy clears self so a later ShowUI creates a new
 * instance.
 */
using UnityEngine;
using System;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerUtil;

namespace Happy_BuYu.Miner{
	
	public class UI_MinerDoubleWin : MonoBehaviour {
		private const string TAG = "UI_MinerDoubleWin ";
		
		public UILabel lab_self_ranknum;

		public UISprite spr_award_1;
		public UILabel lab_award_1;
		public UILabel lab_ok_lib;

		public GameObject btn_Ok;
		public GameObject share_btn;
		public UISprite spr_Win;
		public UISprite spr_Congratulations;

		/// <summary> 奖励个数 </summary>
		public int awardCount;
		/// <summary> 奖励类型 (心,膏,卷) </summary>
		public int awardType;
		/// <summary> 积分 </summary>
		public int addScore;
		public UISprite JL_1;
		public string getAawrdStr;
		public string confirmStr;
		public static bool isShareZone = false;
		public static UI_MinerDoubleWin self = null;
		/// <summary> 外部调用函数, 输必须生成的一个内部调用函数, ShowUI() </summary>
		public static void ShowUI(Transform parent, int award,int type, int score)
		{
			// isShareZone is reset on every call, whether or not a panel already exists.
			isShareZone = false;
			// When a new prefab is made, its Awake assigns self before the field writes below run.
			if (self == null) {
				string url = "BY/UIPrefab/GoldenMiner/DoubleMode/" + "UI_MinerDoubleWin";
				GameObject go = Sdk.Tools.makeInstance(url, parent,  Vector3.zero, Quaternion.identity, Vector3.one);
                go.name = "UI_MinerDoubleWin";
                go.SetActive(false);
			}
			self.awardCount = award;
			self.awardType = type;
			self.addScore = score;
			// If the panel is already showing, only the stored values change; its layout and
			// labels are not refreshed.
			if (self.gameObject.activeSelf) return;
			self.Invoke ("ActiveGameObject", 0);
		}
		void Awake () {
			self = this;

			btn_Ok = transform.FindChild("btn_Ok").gameObject;
			BY_MinerTools.AddClick(btn_Ok, OnClick);
			// The OK label starts with the get-award text; ActiveGameObject later switches it to
			// confirmStr when there is no award.
			btn_Ok.transform.FindChild("tf_btn_anim/get_spr/lab_ok_lib").GetComponent<UILabel>().text =
				TextLib.GetText("alert_667");

			share_btn = transform.FindChild("share_btn").gameObject;
			BY_MinerTools.AddClick(share_btn, OnClick);

			Transform dnTrans = transform.FindChild("UI/UI_top_zi");
			spr_Win = dnTrans.FindChild("spr_WinText").GetComponent<UISprite>();
			spr_Congratulations = dnTrans.FindChild("spr_Congratulations").GetComponent<UISprite>();

			// Both texts are cached here so ActiveGameObject can swap the OK label without
			// fetching them again.
			getAawrdStr = TextLib.GetText("alert_667");
			confirmStr = TextLib.GetText("alert_001");
			PicLib.SetUISpriteByName(spr_Win, "by_kss_mc_sl", true, 0, 0, null);
			PicLib.SetUISpriteByName(spr_Congratulations, "by_kss_mc_gxyd", true, 0, 0, null);

		}

		
		public void Destroy () {

			Destroy(gameObject);
			self = null;
		}
		
		void OnClick (GameObject go){
			CPrint.printError("UI_MinerDoubleWin  , " + go.name);
			if ( go == btn_Ok ){ // 确定按钮

				// A positive score alone is enough to credit the player and open award screen
				// g190; otherwise the mode is left with code 2 and UI g219 opens.
				if (awardCount > 0 || addScore > 0) {

                    BY_LbPlayerNode userNode = GDUtil.myPlay as BY_LbPlayerNode;
					userNode.AddMoneyOrPropEtc(awardType, awardCount,true);
					
					// The award screen takes a table of {type, count} rows; a win yields a single
					// row.
					int[][] awardInfo_obj = new int[][]{
						new int[]{awardType, awardCount}
					};
					
					UI_ShowAwardUI04.ExParam exParam = new UI_ShowAwardUI04.ExParam();
					exParam.list_Award = awardInfo_obj;
					exParam.fromType = UI_ShowAwardUI04.FromType.FromType_DoubleMiner;
					exParam.addScore = addScore;
					
					UIManager.OpenUI(UINum.g190, exParam);
				} else {
					BY_MinerGame.ModeExitShowUI(2);
					UIManager.OpenUI(UINum.g219);
				}
				gameObject.SetActive(false);

			} else if (go == share_btn) {
				// 分享, 没有开启分享功能
				if (GameSet.shareOpen == 0) {
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
				} else {
					UIManager.OpenUI(UINum.g256, new int[]{18});
				}

			}
		}
		
		public void ActiveGameObject () {
			// 设置所有节点值
			Sdk.Tools.SetUIFieldValue(gameObject, this);
			{ // 设置UI位置
				Vector3 lp_1 = spr_Congratulations.transform.localPosition;
				Vector3 lp_2 = spr_Win.transform.localPosition;
				// No award hides JL_1, lowers the congratulations sprite to y -160 and the win
				// sprite to y -150, and labels the button with confirmStr. With an award they sit
				// at y 0 and 23 and the label asks to collect.
				if (awardCount <= 0) {
					JL_1.gameObject.SetActive(false);
					lp_1.y = -160;
					lp_2.y = -150;
					lab_ok_lib.text = confirmStr;
				} else {
					lp_1.y = 0;
					lp_2.y = 23;
					JL_1.gameObject.SetActive(true);
					lab_ok_lib.text = getAawrdStr;
				}
				
				spr_Congratulations.transform.localPosition = lp_1;
				spr_Win.transform.localPosition = lp_2;
				
			}

			// 设置奖励图标, 设置奖励数量
			{
				// Element 1 of the goods info array for awardType is used as the sprite name for
				// the award icon.
				String[] goodsInfoArr = GameTools.GetGoodsInfoStrArrByNumId(awardType);
                PicLib.SetUISpriteByNum(spr_award_1, goodsInfoArr[1]);
				lab_award_1.text = awardCount.ToString();
			}

			((UI_MinerDouble)UI_MinerBase.GetInstance()).panel_Second.gameObject.SetActive(true);
			gameObject.SetActive(true);
            
        }
	}
}
