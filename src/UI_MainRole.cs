/*
 * Lobby panel that shows the main character model. LoadUI instantiates a model root under MyRoot
 * together with the panel prefab, and adds this script by reflection when the prefab lacks it.
 * Start then loads the role prefab into that root through the panel's UIRole. Start therefore
 * depends on LoadUI having set the static root first.
 */
using UnityEngine;

using PokerCommon.Util;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYus.Util;


public class UI_MainRole : BY_BasePanel
{
    const string TAG = "UI_MainRole ";
    const string pfbName = "UI_MainRole";
    public static UI_MainRole self;


	private UIRole uiRole;
    private static Transform root_MainRole;


    public override void Awake()
    {
        self = this;
        base.Awake();

        // Requires a UIRole on a child named UIRole_MainRole.
        uiRole = PokerUtil.TransforUtil.GetBone("UIRole_MainRole", this.transform).GetComponent<UIRole>();
    }

    public override void Start()
    {
        string pfbPath = AssetUtil.resRelativeDir + "Game/Roles/Role01/Role01Pfb";

        // Placed at (-20, -15, 0) under the static root and turned -180 degrees about Y, with no
        // clip played.
        uiRole.LoadModel(
            pfbPath, 
            root_MainRole.transform, 
            new Vector3(-20f, -15f, 0f), 

            new Vector3(0, -180f, 0),
            Vector3.one,
            "Default", 
            null
            );

        // Sets a drag area of 400 by 400 centred 150 units to the left of the UIRole's origin.
        uiRole.SetTouchArea(-150f, 0f, 400, 400);
    }

    protected override void OnClick(GameObject go)
    {
        CPrint.printString(TAG + "OnClick() go=" + go.name);
    }

    public override void HideUI()
    {
        base.HideUI();
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
    }

    public static void LoadUI(Transform parent)
    {

        // Runs only while no panel exists. Both prefabs are created together, so root_MainRole is
        // set before Start.
        if (self ==null)
        {
			root_MainRole = Sdk.Tools.makeInstance(AssetUtil.resRelativeDir + "UIPrefab/Lobby/Root_MainRole", MyRoot.self.transform, Vector3.zero, true, true).transform;
            root_MainRole.name = "Root_MainRole";

			GameObject go = Sdk.Tools.makeInstance(AssetUtil.resRelativeDir + "UIPrefab/Lobby/UI_MainRole", parent, Vector3.zero, true, true);
            go.name = pfbName;

            BY_GameObjectUtil.SetLayer(go.transform, "UI_Bg");

            //脚本挂载
            if (go.GetComponent<UI_MainRole>() ==null)
            {
                BY_UIReflection.UIViewAddScript(go.GetComponent<UIPanel>(), pfbName);
            }
        }
    }
}
