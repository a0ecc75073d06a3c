/*
 * Shows a panel for collecting the weekly Grand Prix reward, and its close button destroys the
 * panel rather than only hiding it.
 */
using Happy_BuYu;
using UnityEngine;
using PokerCommon.Util;
using Sdk;
using DG.Tweening;
using Happy_BuYu.UITool;

//领取大奖赛奖励
public class UI_GrandPrix_ReceiveAward : BY_BasePanel
{
    private const string TAG = "UI_GrandPrix_ReceiveAward";
	public static UI_GrandPrix_ReceiveAward self;
    public UIButton btn_Close;

    public override void Awake()
    {
        base.Awake();
    }
    protected override void OnClick(GameObject go)
    {
        base.OnClick(go);
        if (go == btn_Close.gameObject)
        {
            DestroyUI();
        }
    }
    public override void HideUI()
    {
        base.HideUI();
    }
    public override void DestroyUI()
    {
        base.DestroyUI();
    }
    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
    }
}
