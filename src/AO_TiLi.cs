/*
 * Displays the stamina value from AO_Param and, once a second, refreshes a countdown to the next
 * restore, asking the server to restore stamina when the countdown runs out. Start looks up the
 * two labels, hides the countdown panel and starts the repeating UpdateTiLiTime; OnEnable and
 * StartTiLiTime restart it unless stamina is already at its limit. The static self points at the
 * most recently awakened instance.
 */
using UnityEngine;
using Sdk;

public class AO_TiLi : MonoBehaviour {
	private const string TAG = "AO_TiLi ";

	public static AO_TiLi self;

	private Happy_BuYu.Lobby.BY_LbPlayerNode lobbyPlayerNode = null;

	private UILabel lab_TiLi;

	private UILabel lab_waitTime;//倒计时时间

	void Awake (){
		self = this;  
	}

	void Start () {
		lobbyPlayerNode = PokerCommon.Util.GDUtil.myPlay as Happy_BuYu.Lobby.BY_LbPlayerNode;
		this.gameObject.SetActive (true);
		lab_TiLi = this.transform.FindChild ("lab_TiLi").GetComponent<UILabel> ();
		lab_waitTime = this.transform.FindChild ("spr_TiLiInfo/lab_waitTime").GetComponent<UILabel> ();
		lab_waitTime.transform.parent.gameObject.SetActive(false);
		//开始倒计时
		CancelInvoke("UpdateTiLiTime");
		InvokeRepeating("UpdateTiLiTime", 0, 1);
		SetTiLiUILabel();
	}
	
	public static void AddAO_TiLiClassToTiliObj(GameObject tiliObj){
		AO_TiLi aotili = tiliObj.GetComponent<AO_TiLi>();
		if(aotili == null){
			aotili = tiliObj.AddComponent<AO_TiLi>();
		}
		tiliObj.gameObject.SetActive (true);
	}

	public void StartTiLiTime(){//开始体力时间
		// OnEnable runs before Start, so on first activation the labels are still unset and Start
		// starts the timer instead.
		if(lab_TiLi == null){
			return;
		}
		if (AO_Param.tiliValueCur >= AO_Param.tiliLimitMax) {
			return;
		}
		SetTiLiUILabel ();
		if(lobbyPlayerNode == null){
			lobbyPlayerNode = PokerCommon.Util.GDUtil.myPlay as Happy_BuYu.Lobby.BY_LbPlayerNode;	
		}
		CancelInvoke ("UpdateTiLiTime");
		InvokeRepeating ("UpdateTiLiTime", 0, 1);
		
	}
	
	public void StopTiLiTime(){
		CancelInvoke("UpdateTiLiTime");
	}
	
	void OnEnable(){
		StartTiLiTime ();
	}
	
	public void SetTiLiUILabel(){
		if(lab_TiLi != null)
		{			
			lab_TiLi.text = AO_Param.tiliValueCur.ToString() ;
		}
	}


	public void HideTiLi(){
		this.gameObject.SetActive (false);
	}
	
	//更新体力回复时间
	public void UpdateTiLiTime() {
		// Example: tiliTime 1000 and tiliRestoreTime 300 give an end of 1300; at server time 1250
		// the label shows 50 remaining, and from 1300 on the restore request is sent on every tick
		// until AO_Param changes.
		long tiliEndTime = AO_Param.tiliTime + AO_Param.tiliRestoreTime;
		long nowServerTime = Happy_BuYu.GlobalVO.BY_GlobalData.GetServerTime ();
		//时间差 = 体力结束倒计时(启动时间+倒计时时间)- 当前服务器时间
		long within = tiliEndTime - nowServerTime;//回复体力剩余倒计时
		if (AO_Param.tiliValueCur >= AO_Param.tiliLimitMax) {
			lab_waitTime.text = TextLib.GetText("alert_135");
			//当前体力大于 体力上限，表示体力溢出，不回复体力
		}else if(within <= 0){
			AO_NetSender.SendMsgRestoreEnergy();
			lab_waitTime.text = TextLib.GetText("alert_136");
		}else{
			lab_waitTime.text = TextLib.GetText("alert_137", Tools.getTimeStr6(within));
		}
	}
	
	public void ShowTiLiCountDownAlert(){
		//show lable
		lab_waitTime.transform.parent.gameObject.SetActive (true);
	}
	public void HideTiLiCountDownAlert(){
		lab_waitTime.transform.parent.gameObject.SetActive (false);
	}
}
