/*
 * Shows the fast match rule text: Awake fills both rule labels from the speed match profile's rule
 * object and their headers from the text library, and the close button hides the panel through
 * UIManager using its own Num.
 */
using UnityEngine;
using Sdk;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;

public class UI_FastMatchRule : BY_BasePanel
{

    private const string TAG = "UI_FastMatchRule ";

    private const string pfbName = "UI_FastMatchRule";
    public static UI_FastMatchRule self;

    public UIButton btn_Close;

    public UILabel lab_Rule1;
    public UILabel lab_Rule2;
    public UILabel lab_1_libtext;
    public UILabel lab_2_libtext;

    public override void Awake()
    {
        self = this;
        base.Awake();

        // The rule texts are read once in Awake, so changes to the profile later on are not shown
        // until the panel is created again.
        MatchRule speedMatchRule = BY_SpeedMatchProfile.m_speedMatchRule;
        lab_Rule1.text = speedMatchRule.GetSignRule();
        lab_Rule2.text = speedMatchRule.GetMatchRule();
        lab_1_libtext.text = TextLib.GetText("alert_157");
        lab_2_libtext.text = TextLib.GetText("alert_158");
    }

    public override void Start()
    {
        base.Start();
        
    }

    protected override void OnClick(GameObject go)
    {
        CPrint.printString("UI_FastMatchRule OnClick() go=" + go.name);
        if (go == btn_Close.gameObject)
        {
            // Closing only hides the panel, so it keeps its Awake text when shown again.
            Happy_BuYu.GlobalVO.UIManager.HideUI(this.Num);
        }
    }

    /*** 隐藏UI
     * */
    public override void HideUI()
    {
        base.HideUI();
    }

    /*** 销毁UI*/
    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
     
    }

    
}
