/*
 * Quantity picker panel. ShowUI fills an item's icon, name, currency icon and unit price from a
 * string array. The arrow buttons step a count between 1 and a maximum, and the total label shows
 * price times count. Confirm closes the panel and passes the chosen count to the confirmMode
 * callback.
 */
using UnityEngine;
using DG.Tweening;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using Happy_BuYu.Game;

public class AQ_NumUI : BY_BasePanel
{
	const  string TAG = "AQ_NumUI";
	public static AQ_NumUI self;
	public UIButton close_btn;
	public UIButton arrow_left;
	public UIButton arrow_right;
	public UIButton confirm_btn;
	public UISprite item_icon;
	public UILabel name_label;
	public UILabel value_label;
	public UISprite money_icon;
	public UILabel money_value_lab;
	public ConfirmNum confirmMode;
	private int price;
	private int count;
	private int maxCount;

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

	public override void DestroyUI ()
	{
		base.DestroyUI ();
		self = null;
	}

	/// <summary>
	/// objEx must be a string array of at least five entries: icon sprite, display name, currency
	/// type code, unit price and maximum count. The last three go through int.Parse, which throws
	/// on non-numeric text. A type code other than 1, 2 or 6 leaves the currency icon as it was.
	/// </summary>
	public override void ShowUI (object objEx)
	{
		base.ShowUI (objEx);
		PlayUIOpenVClose (0);

		count = 1;
		string[] tempStrArr = (string[])objEx;
		GameTools.SetPicUISprite(item_icon, tempStrArr[0], true);
		name_label.text = tempStrArr[1];
		value_label.text = count.ToString ();
		int priceType = int.Parse (tempStrArr[2]);
		price = int.Parse (tempStrArr[3]);
		maxCount = int.Parse (tempStrArr[4]);
		if (priceType == 2) {
			money_icon.spriteName = "by_lobby_dq_icon";
		} else if (priceType == 1) {
			money_icon.spriteName = "by_lobby_icon_diamond";
		} else if (priceType == 6) {
			money_icon.spriteName = "by_szx_fb";
		}
		money_value_lab.text = (price*count).ToString ();
		gameObject.SetActive (true);
	}

	protected override void OnClick (GameObject go)
	{
		if (go == close_btn.gameObject) {
			PlayUIOpenVClose (1, "HideUI");
		}else if (go == arrow_left.gameObject) {
			count --;
			if (count < 1) {
				count = 1;
			}
			value_label.text = count.ToString ();
			money_value_lab.text = (price*count).ToString ();
		}else if (go == arrow_right.gameObject) {
			count ++;
			// Example: with maxCount 3 and count already 3, another right click stays at 3, and
			// with price 50 the total reads 150.
			if (count > maxCount) {
				count = maxCount;
			}
			value_label.text = count.ToString ();
			money_value_lab.text = (price*count).ToString ();
		}else if (go == confirm_btn.gameObject) {
			// The panel starts its closing animation before the callback runs, and the callback
			// receives the count chosen at that moment.
			PlayUIOpenVClose (1, "HideUI");
			if (confirmMode != null) {
				confirmMode (count);
			}
		}
	}

	public delegate void ConfirmNum(int num);
}
