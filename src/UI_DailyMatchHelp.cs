/*
 * Shows the match rules panel: ShowUI fills lab_Help_Rule from text key alert_756, and the close
 * button destroys the panel rather than hiding it. Awake stores the instance in static self.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu;

/// <summary>
/// 比赛帮助界面
/// </summary>
public class UI_DailyMatchHelp : BY_BasePanel
{
	private const string TAG = "UI_DailyMatchHelp";

	public static UI_DailyMatchHelp self;

	public UIButton btn_HelpClose;

	//比赛规则文本
	public UILabel lab_Help_Rule;

	public UI_DailyMatchHelp ()
	{
	}

	public override void Awake ()
	{
		self = this;
		base.Awake ();
	}

	protected override void OnClick (GameObject go)
	{
		base.OnClick (go);
		if (go == btn_HelpClose.gameObject) {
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
		lab_Help_Rule.text = TextLib.GetText ("alert_756");
	}

	public override void HideUI ()
	{
		base.HideUI ();
	}

	public override void DestroyUI ()
	{
		base.DestroyUI ();
	}
}
