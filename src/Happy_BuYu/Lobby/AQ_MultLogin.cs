/*
 * Login-streak panel. With three or more accumulated login days it shows a claim button; otherwise
 * it shows the day count. Claiming sends SendGetAward(2) and closes the panel. Closing through the
 * button or the background collision object asks the guide to check for the next aquarium popup,
 * and hiding advances the guide when it is on step 3.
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
public class AQ_MultLogin : BY_BasePanel
{
	const  string TAG = "AQ_MultLogin";
	public static AQ_MultLogin self = null;
	GameObject collision;
	public UIButton close_btn;
	public UIButton getAward_btn;
	public UILabel day_label;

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
		//渔场联盟引导
		if (AQ_FishGuideUI.self.IsCurGuide (3)) {
			AQ_FishGuideUI.self.nextGuide ();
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
		PlayUIOpenVClose (0);
		// The collision child is looked up and registered for clicks on every ShowUI, so a
		// background tap closes the panel like the close button.
		collision = transform.FindChild ("collision").gameObject;
		AddClick (collision);
		GameObject mult_content = transform.FindChild ("mult_content").gameObject;
		BY_LbPlayerNode selfNode = GDUtil.myPlay as BY_LbPlayerNode;
		if (selfNode.loginDay >= 3) {
			mult_content.SetActive (false);
			getAward_btn.gameObject.SetActive (true);
		} else {
			mult_content.SetActive (true);
			day_label.text = string.Format ("您已累积登录 {0} 天", selfNode.loginDay.ToString());
			getAward_btn.gameObject.SetActive (false);
		}
		gameObject.SetActive (true);

		self = this;
	}

	protected override void OnClick (GameObject go)
	{
		if (go == close_btn.gameObject || go == collision) {
			PlayUIOpenVClose (1, "HideUI");
			AQ_FishGuideUI.self.checkAquariumPopUI ();
		} else if (go == getAward_btn.gameObject) {
			AQ_FishGuideUI.self.check_collision.SetActive (true);
			AQ_Aquarium.SendGetAward (2);
			PlayUIOpenVClose (1, "HideUI");
		}
	}




}
}
