/*
 * A plain panel that stores itself in the static self field on Awake and clears it on DestroyUI.
 * Its other overrides only call the base panel, and clicks are only logged when printing is on.
 */
using Happy_BuYu.UITool;
using UnityEngine;

public class UI_QGameKitWait : BY_BasePanel
{
	public static UI_QGameKitWait self;

	private const string TAG = "UI_QGameKitWait ";

	private const string pfbName = "UI_QGameKitWait";

	public override void Awake()
	{
		UI_QGameKitWait.self = this;
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
	}

	protected override void OnClick(GameObject go)
	{
		if (CPrint.isPrint)
		{
			Debug.Log("UI_QGameKitWait OnClick() go=" + go.name);
		}
	}

	public override void HideUI()
	{
		base.HideUI();
	}

	public override void DestroyUI()
	{
		base.DestroyUI();
		UI_QGameKitWait.self = null;
	}

	public override void ShowUI(object objEx)
	{
		base.ShowUI(objEx);
	}
}
