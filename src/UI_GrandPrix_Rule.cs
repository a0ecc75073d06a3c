/*
 * Shows the Grand Prix rules with four tab buttons that swap the localized rule text and raise the
 * selected tab's sprite. ShowUI opens on the first rule and places the close button.
 */
using Happy_BuYu;
using UnityEngine;
using PokerCommon.Util;
using Sdk;
using DG.Tweening;
using Happy_BuYu.UITool;


public class UI_GrandPrix_Rule : BY_BasePanel
{

	private const string TAG = "UI_GrandPrix_Rule";
	public static UI_GrandPrix_Rule self;
    public UIButton btn_Rule1;
    public UIButton btn_Rule2;
    public UIButton btn_Rule3;
    public UIButton btn_Rule4;

    public UISprite lab_Rule1;
    public UISprite lab_Rule2;
    public UISprite lab_Rule3;
    public UISprite lab_Rule4;

    public UILabel lab_Content_Rule;
    public UIButton btn_Close;
    public override void Awake()
    {
        base.Awake();
    }
    protected override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // Each tab first lowers all four sprites to y -14 and then raises only the clicked one to
        // -4, so exactly one tab appears selected after any click.
        if (go == btn_Rule1.gameObject)
        {
            FindRuleBgFalse();
            lab_Content_Rule.text = TextLib.GetText("GrandPrix01");
            lab_Rule1.transform.localPosition = Tools.GetVector3(lab_Rule1.transform.localPosition.x, -4, 0);
        }
        else if (go == btn_Rule2.gameObject)
        {
            FindRuleBgFalse();
            lab_Content_Rule.text = TextLib.GetText("GrandPrix02");
            lab_Rule2.transform.localPosition = Tools.GetVector3(lab_Rule2.transform.localPosition.x, -4, 0);
        }
        else if (go == btn_Rule3.gameObject)
        {
            FindRuleBgFalse();
            lab_Content_Rule.text = TextLib.GetText("GrandPrix03");
            lab_Rule3.transform.localPosition = Tools.GetVector3(lab_Rule3.transform.localPosition.x, -4, 0);
        }
        else if (go == btn_Rule4.gameObject)
        {
            FindRuleBgFalse();
            lab_Content_Rule.text = TextLib.GetText("GrandPrix04");
            lab_Rule4.transform.localPosition = Tools.GetVector3(lab_Rule4.transform.localPosition.x, -4, 0);
        }
        else if (go == btn_Close.gameObject)
        {
            DestroyUI();
        }
    }
    /// <summary>
    /// Resets every tab sprite to the unselected height of -14 while keeping its x; the tab
    /// handlers rely on this before they raise one tab.
    /// </summary>
    public void FindRuleBgFalse()
    {
        lab_Rule1.transform.localPosition = Tools.GetVector3(lab_Rule1.transform.localPosition.x, -14, 0);
        lab_Rule2.transform.localPosition = Tools.GetVector3(lab_Rule2.transform.localPosition.x, -14, 0);
        lab_Rule3.transform.localPosition = Tools.GetVector3(lab_Rule3.transform.localPosition.x, -14, 0);
        lab_Rule4.transform.localPosition = Tools.GetVector3(lab_Rule4.transform.localPosition.x, -14, 0);
    }
    public override void HideUI()
    {
        base.HideUI();
    }
    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        // The content always restarts at the first rule, although no tab is raised here, so the
        // sprites keep whatever heights they last had.
        lab_Content_Rule.text = TextLib.GetText("GrandPrix01");
        GameTools.SetRightCloseBtnPos(transform, btn_Close, 0);
    }
    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
