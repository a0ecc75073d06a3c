/*
 * Shows an in-game feedback panel: ShowUI clears the text box and can load library texts, and OK
 * sends the entered text through the SDK after a masking check.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYu.UITool;

/// <summary>
/// 功能：游戏内问题反馈
/// 时间：2015/12/24
/// </summary>
public class UI_Feedback : BY_BasePanel
{
    private const string TAG = "UI_Feedback ";

    private const string pfbName = "UI_Feedback";
    public static UI_Feedback self;

    public UIButton btn_Ok;
    public UIButton btn_Close;
    public UIInput input_Con;
    public UILabel lab_title_libtext;//问题反馈


    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    protected override void OnClick(GameObject go)
    {
      CPrint.printString("UI_Feedback OnClick() go=" + go.name);
      if (go == btn_Close.gameObject)
      {
        Happy_BuYu.GlobalVO.UIManager.HideUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_Feedback);
      }
      else if (go == btn_Ok.gameObject)
      {
        string szName = input_Con.value;
        // An empty box makes OK do nothing.
        if (string.IsNullOrEmpty(szName))
        {
          return;
        }
        szName = BY_GlobalData.MaskWork(szName);
        // If masking changed the text, nothing is sent. The alert shows and the masked text
        // replaces the input, so a later press sends it only when masking leaves it unchanged.
        if (!szName.Equals(input_Con.value))
        {
          BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_323"));
          input_Con.value = szName;
          return;
        }
        MsdkBaseModule.WGFeedback(szName);
      }
    }

    public override void HideUI() {
        base.HideUI();
    }
    public override void DestroyUI() {
        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        LabReadMoreFormLib();
        // The box is cleared each time the panel opens, so earlier text never carries over.
        input_Con.value = string.Empty;
    }

    void LabReadMoreFormLib() {
        if (!isReadFromLib) {
            return;
        }
        // The title and the input's placeholder label come from the text library only when
        // isReadFromLib is set.
        lab_title_libtext.text = TextLib.GetText("alert_498");
        input_Con.label.text = TextLib.GetText("alert_499");
    }
}
