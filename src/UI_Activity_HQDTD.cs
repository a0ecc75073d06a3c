/*
 * Shows an activity panel whose only behavior of its own is a close button that destroys it.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using UnityEngine;

public class UI_Activity_HQDTD : BY_BasePanel
{
    private const string TAG = "UI_Activity_HQDTD";
    public static UI_Activity_HQDTD self;

    #region  UI组件
    public UIButton btn_HQClose;

    #endregion

    #region 系统函数
    public override void Awake()
    {
        base.Awake();
    }
    #endregion
    #region 自定义函数

    /// <summary>
    /// The base handler runs first, then a click on the close button destroys the panel at once,
    /// with no close animation.
    /// </summary>
    protected override void OnClick(GameObject go)
    {
        base.OnClick(go);
        if (go == btn_HQClose.gameObject)
        {
            DestroyUI();
            return;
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
    #endregion
}
