/*
 * Edit toolbar for the decoration currently selected in the tank, held in AQ_Tank.funitureOption.
 * It scales the decoration up or down by 0.1, turns it round, and asks before recycling it. It
 * closes with confirmFunitures(true) to keep the edits or false to leave them. Showing it hides
 * the fish info panel if one is open.
 */
using UnityEngine;
using DG.Tweening;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using Happy_BuYu.Game;

namespace Happy_BuYu.Lobby
{
public class AQ_Funiture_Option : BY_BasePanel
{
	const  string TAG = "AQ_Funiture_Option ";
	public UIButton btn_bigger;
	public UIButton btn_smaller;
	public UIButton btn_turnRound;
	public UIButton btn_reback;
	public UIButton btn_confirm;
	public UIButton btn_exit;

	#region,局部变量参数
	#endregion


	public static AQ_Funiture_Option self = null;

	public override void Awake ()
	{
		self = this;
		base.Awake ();
	}


	#region,TCP
	#endregion

	#region , UI和逻辑

	public override void ShowUI (object objEx)
	{
		base.ShowUI (objEx);
		if (AQ_FishInfo.self != null) {
			AQ_FishInfo.self.HideUI ();
		}
	}

	#endregion


	protected override void OnClick (GameObject go)
	{
		if (go == btn_bigger.gameObject) {
			// Every edit button is ignored when no decoration is selected or the selected one has
			// already been recycled.
			if (AQ_Tank.funitureOption != null && !AQ_Tank.funitureOption.isReback) {
				AQ_Tank.funitureOption.ChangeScale (0.1f);
			}
		} else if (go == btn_smaller.gameObject) {
			if (AQ_Tank.funitureOption != null && !AQ_Tank.funitureOption.isReback) {
				AQ_Tank.funitureOption.ChangeScale (-0.1f);
			}
		} else if (go == btn_turnRound.gameObject) {
			if (AQ_Tank.funitureOption != null && !AQ_Tank.funitureOption.isReback) {
				AQ_Tank.funitureOption.TurnRound ();
			}
		} else if (go == btn_reback.gameObject) {
			if (AQ_Tank.funitureOption != null && !AQ_Tank.funitureOption.isReback) {
				// The alert calls confirmReback only if the player accepts it, and the
				// decoration's name is appended to the question.
				BY_AlertPanel.m_instance.Display ("是否回收装饰" + AQ_Tank.funitureOption.funitureCof.name, null, confirmReback);
			}
		} else if (go == btn_confirm.gameObject) {
			PlayUIOpenVClose (1, "HideUI");
			AQ_Tank.self.confirmFunitures (true);
		} else if (go == btn_exit.gameObject) {
			PlayUIOpenVClose (1, "HideUI");
			AQ_Tank.self.confirmFunitures (false);
		}
	}


	/// <summary>
	/// Marks the selected decoration as recycled and hides its object; after that, the edit buttons
	/// above do nothing for it.
	/// </summary>
	public void confirmReback ()
	{
		AQ_Tank.funitureOption.isReback = true;
		AQ_Tank.funitureOption.funitureObj.SetActive (false);
	}




}
}
