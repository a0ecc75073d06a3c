/*
 * Side helper panel for the aquarium. It shows fish capacity and the next tank-expansion level
 * with its price, toggles push notifications, and requests an expansion from the server. Its
 * content slides in from a left tab and slides back out on the close button or automatically once
 * server time passes UI_LAST_TIME since opening; TweenFinished swaps content and tab when a
 * closing slide ends. SendExpandCapacity posts the request and raises IsSending, and
 * HandleInfoResExpand applies the reply, refreshes this panel and storage, and clears IsSending.
 */
using UnityEngine;
using DG.Tweening;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using Happy_BuYu.Game;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
public class AQ_HelperUI : BY_BasePanel
{
	const  string TAG = "AQ_FishInfo ";
	public static AQ_HelperUI self = null;
	public const int UI_LAST_TIME = 2000; //UI显示时间

	public GameObject contentObj;
	public GameObject leftTabObj;
	public UIButton expand_btn;
	public UIButton right_btn;

	public UILabel fish_capacity_lab;
	public UILabel fish_capacity_max_lab;
	public UILabel fun_capacity_lab;
	public UILabel fun_capacity_max_lab;
	public UILabel uplevel_desc_label;
	public UISprite imoney_icon;
	public UILabel imoney_value_lab;
	public UIToggle tog_choose;


	#region,局部变量参数
	TweenPosition m_tweenPos;//位置动画器。
	/// <summary>
	/// Set by closeUI and cleared by ShowHelperUI. TweenFinished and Update both read it to tell a
	/// closing slide from an opening one.
	/// </summary>
	public bool isClose = false;//是否属于关闭状态

	private long openUITime;
	private bool isAutoClose = false;

	#endregion

	public override void Awake ()
    {
        self = this;
        base.Awake ();
    }

	public override void HideUI ()
	{
		base.HideUI ();
		self = null;
		gameObject.SetActive (false);
	}
    
	public override void DestroyUI ()
	{
		base.DestroyUI ();
		self = null;
	}

	#region,TCP
	#endregion

	#region , UI和逻辑

	/// <summary>
	/// The toggle mirrors BY_GlobalData.isAQNeedPush, where 1 means checked and any other value
	/// means unchecked.
	/// </summary>
	public override void ShowUI (object objEx)
	{
		base.ShowUI (objEx);
		self = this;
		PlayUIOpenVClose (0);
		isAutoClose = true;
		if (BY_GlobalData.isAQNeedPush == 1) {
			tog_choose.value = true;
		} else {
			tog_choose.value = false;
		}
		
	
		contentObj = transform.FindChild ("Background").gameObject;
		contentObj.SetActive (false);
		//文件这个控件上有一个弹出收起的动画。
		m_tweenPos = contentObj.GetComponent<TweenPosition>();
		
		leftTabObj = transform.FindChild ("LeftTab").gameObject;
		leftTabObj.SetActive (true);
		AddClick (leftTabObj);
		LabReadMoreFormLib();
		gameObject.SetActive (true);
		openUITime = BY_GlobalData.GetServerTime ();
	}

	//-------
	void Update(){
		// Auto-close fires once server time moves more than UI_LAST_TIME past openUITime. Opening
		// the content through ShowHelperUI restamps openUITime, so the timer restarts from that
		// moment.
		if (!isClose && isAutoClose) {
			long newTime = BY_GlobalData.GetServerTime ();
			if (!isClose && newTime - openUITime > UI_LAST_TIME) {
				closeUI ();
			}
		}
	}
	//-------

	public void ShowHelperUI(){
		// A second open while the content is already visible does nothing, so the slide is not
		// restarted.
		if (contentObj.activeSelf) {
			return;
		}
		contentObj.SetActive (true);
		leftTabObj.SetActive (false);
		isClose = false;
		openUITime = BY_GlobalData.GetServerTime ();
		m_tweenPos.from.x = 360;
		m_tweenPos.to.x = 25;
		m_tweenPos.ResetToBeginning();
		m_tweenPos.enabled = true;
		// The callback is added as one-shot, so it runs once for this slide; TweenFinished then
		// does nothing because isClose was just cleared.
		EventDelegate.Add(m_tweenPos.onFinished,TweenFinished,true);	
		SetFishSpace ();
		SetTankInfo ();
		//打开之后的按钮的放大效果
		ActiveTransformTweens (transform);
	}

	public void SetFishSpace(){
		fish_capacity_lab.text = AQ_Aquarium.aquarium.GetTankHaveCapacity ().ToString ();
		fish_capacity_max_lab.text = AQ_Aquarium.aquarium.GetTankMaxCapacity ().ToString ();
	}
	public void SetFunitureSpace(){
		if (AQ_Aquarium.aquarium != null) {
			fun_capacity_lab.text = AQ_Aquarium.aquarium.funiTankList.Count.ToString ();
			fun_capacity_max_lab.text = "10";
		}
	}

	public void SetTankInfo(){
		// Looks up the level after the current expansion count. A null result means no further
		// expansion, shown as dashes with the currency icon hidden.
		AQ_Upgrade tempUpgrade = AQ_UpgradeData.GetExpandLevel (AQ_Aquarium.aquarium.dilatationTimes + 1);
		if (tempUpgrade == null) {
			uplevel_desc_label.text = "-";
			imoney_value_lab.text = "-";
			imoney_icon.gameObject.SetActive (false);
		} else {
			imoney_icon.gameObject.SetActive (true);
			uplevel_desc_label.text = string.Format("{0}级", tempUpgrade.lv);
			// prices[0] is the currency type code and prices[1] the amount. Amounts of 10000 or
			// more are shown in units of 10000 with the 万 suffix: 30000 gives 3万 and 25000 gives
			// 2.5万.
			if (tempUpgrade.prices[1] >=  10000) {
				if (tempUpgrade.prices[1] % 10000 == 0) {
					imoney_value_lab.text = string.Format ("{0}万", tempUpgrade.prices [1]/10000);
				} else {
					imoney_value_lab.text = string.Format ("{0}万", tempUpgrade.prices [1]*1.0f/10000);
				}

			} else {
				imoney_value_lab.text = tempUpgrade.prices [1].ToString();
			}
			if (tempUpgrade.prices[0] == 2) {
				imoney_icon.spriteName = "by_lobby_dq_icon";
			} else if (tempUpgrade.prices[0] == 1) {
				imoney_icon.spriteName = "by_lobby_icon_diamond";
			} else if (tempUpgrade.prices [0] == 6) {
				imoney_icon.spriteName = "by_szx_fb";
			}
		}
	}
		
	private  void LabReadMoreFormLib ()
	{
		if (!(BY_BasePanel.isReadFromLib))
		{
			return;
		}
	}

	protected override void OnClick (GameObject go)
	{
		if (go == expand_btn.gameObject) {
			BY_LbPlayerNode selfNode = GDUtil.myPlay as BY_LbPlayerNode;
			// When a next level exists, the expansion UI opens; otherwise an alert is shown and
			// nothing is sent.
			AQ_Upgrade tempUpgrade = AQ_UpgradeData.GetExpandLevel (AQ_Aquarium.aquarium.dilatationTimes + 1);
			if (tempUpgrade == null) {
				BY_AlertPanel.m_instance.Display("扩容已达上限", null);
				return;
			}
			UIManager.OpenUI ("227");
		}else if (go == leftTabObj) {
			ShowHelperUI ();
		}else if (go == right_btn.gameObject) {
			closeUI ();
		} else if (go == tog_choose.gameObject) {
			if (tog_choose.value) {
				BY_GlobalData.isAQNeedPush = 1;
			} else {
				BY_GlobalData.isAQNeedPush = 0;
			}
			// The choice is stored locally first and then reported to the server.
			NotifyLocal.SavePrefsData_IsPush ();
			NotifyLocal.SetPushToServiceByFunction ();
		}
	}

	//弹出充值界面
	public void ShowChargeGemPanel ()
	{
		UI_PayWait.ShowRedGemCharge(null);
	}


	public void confirmExpand(){
		SendExpandCapacity (1);
	}
		
	//右边的拉伸动画结束之后，整个UI再收到左边消失，显示外面的那个Bar
	public void TweenFinished()
	{
		if (isClose) {
			//左边的面板收起来，
			contentObj.SetActive (false);
			leftTabObj.SetActive (true);
		}
	}

	//左边的面板拉伸到右边。 整个UI消失。 只有外面的Bar显示出来。
	public void closeUI(){
		// Slides the content from x 25 back to 360. Because isClose is true, the one-shot
		// TweenFinished then hides the content and shows the tab.
		isClose = true;
		TweenPosition myTween = m_tweenPos;
		myTween.from.x = 25; 
		myTween.to.x = 360;
		myTween.ResetToBeginning(); 
		myTween.enabled = true;
		EventDelegate.Add(myTween.onFinished,TweenFinished,true);
	}

	#endregion

	public static  bool IsSending = false;

	#region , TCP
	public static void SendExpandCapacity (int way)
	{
		IsSending = true;
		sendExpandCapacity myMsg = new sendExpandCapacity();
		myMsg.way = way;
		BY_LbHttpMsgReq.HttpSendMsg ((short)NetCmdSet.AQNormalCmdSet.expand_aquarium_req, myMsg);
	}
	/// <summary>
	/// Handles the info res expand.
	/// </summary>
	/// <param name="pMsg">P message.</param>
	public static void HandleInfoResExpand (byte[] pMsg)
	{
		// The reply is read from a 4-byte offset as three ints, in this order: fish coin, new
		// expansion count and the player's integral.
		Sdk.DataInputStream pIn = new Sdk.DataInputStream (pMsg,4);
		AQ_Aquarium.aquarium.fishCoin = pIn.ReadInt ();
		int times = pIn.ReadInt ();
		BY_LbPlayerNode selfNode = GDUtil.myPlay as BY_LbPlayerNode;
		selfNode.m_iIntegral = pIn.ReadInt ();

		//更改 主界面的 货币。
		UI_Lb_Top.self.SetMoneyEtc (1,selfNode.m_iIntegral);
		//更改鱼的 货币。
		AQ_Top.self.SetMoneyEtc (1,selfNode.m_iIntegral);
		AQ_Top.self.SetMoneyEtc (6,AQ_Aquarium.aquarium.fishCoin);

		AQ_Aquarium.aquarium.SetDilatationTimes (times);
		self.SetTankInfo ();
		if (AQ_Storage.self != null) {
			AQ_Storage.self.RefreshStoreInfo ();
		}
		IsSending = false;
		UIManager.OpenUI ("235");
	}

	[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential)]
	public class sendExpandCapacity{
		public LBMsgHeadDef msgHead = new LBMsgHeadDef();
		public int way;
	}

	#endregion


}
}
