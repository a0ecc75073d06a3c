/*
 * Lists upcoming daily matches. ShowUI clones DailyMatch_Clone once per entry from
 * DailyMatchTimeData.GetMatchNoticeData, sets the name and time text, and marks matches running at
 * the current server time. With no entries, lab_NoMatch is shown instead. The static self is set
 * in Awake and cleared in DestroyUI.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.UITool;
using Happy_BuYu;
using Happy_BuYu.Daily;
using Happy_BuYu.GlobalVO;

/// <summary>
/// 比赛预告
/// </summary>
public class UI_DailyMatchNotice : BY_BasePanel
{
	private const string TAG = "UI_DailyMatchNotice";

	public static UI_DailyMatchNotice self;

	public UIButton btn_NoticeClose;

	public Transform DailyMatch_Clone;
	
	public UILabel lab_NoMatch;

	public UI_DailyMatchNotice ()
	{
	}


	public override void Awake ()
	{
		self = this;
		base.Awake ();
		DailyMatch_Clone = transform.Find ("DailyMatchNoticeGroup/DailyMatch_Clone");
	}

	protected override void OnClick (GameObject go)
	{
		base.OnClick (go);
		if (go == btn_NoticeClose.gameObject) {
			DestroyUI ();
		}
	}

	/// <summary>
	/// 显示时调用
	/// </summary>
	/// <param name="objEx">传参</param>
	public override void ShowUI (object objEx)
	{
		base.ShowUI (objEx);
		List<DailyMatchTimeData.DailyMatchTimeCof> noticeData = DailyMatchTimeData.GetMatchNoticeData ();
		long serverTime = BY_GlobalData.GetServerTime ();
		if (noticeData.Count > 0) {
			lab_NoMatch.gameObject.SetActive (false);
			for (int i = 0; i < noticeData.Count; i++) {
				// Clones through static self, so Awake must have run first.
				Transform pos = Sdk.Tools.Instantiate (self.DailyMatch_Clone.gameObject, self.DailyMatch_Clone.parent, Vector3.zero, Vector3.zero).transform;
				pos.parent = self.DailyMatch_Clone.parent;
				UILabel matchName = pos.Find ("MatchNoticeLab/lab_MatchName").GetComponent <UILabel> ();
				UILabel matchTime = pos.Find ("MatchNoticeLab/lab_Notice_Time").GetComponent <UILabel> ();
				matchName.text = noticeData [i].matchName;
				matchTime.text = noticeData [i].matchTimeStr;
				// A result of 0 or more from MatchTimeIng turns on the spr_Matching marker;
				// otherwise the marker keeps the template's state.
				if (DailyMatchTimeData.MatchTimeIng (noticeData [i].num, serverTime) >= 0) {
					pos.transform.FindChild ("spr_Matching").gameObject.SetActive (true);
				}
				// Rows stack 80 apart below the template; for example, the third entry sits 160
				// lower.
				pos.localPosition = Sdk.Tools.GetVector3 (DailyMatch_Clone.localPosition.x, DailyMatch_Clone.localPosition.y - 80 * i, DailyMatch_Clone.localPosition.z);
				pos.localScale = Vector3.one;
				pos.gameObject.SetActive (true);
			}
		} else {
			lab_NoMatch.gameObject.SetActive (true);
		}
	}


	public override void DestroyUI ()
	{
		base.DestroyUI ();
		self = null;
	}

	public override void HideUI ()
	{
		base.HideUI ();
		// Also deactivates the panel's own GameObject after the base hide.
		gameObject.SetActive (false);
	}
}
