using UnityEngine;

/// <summary>
/// 推进机关卡的结果 (AO_WinUI, AO_FailUI in AO_MyRoot): hidden during the level; shown when it is
/// won or lost, and its button leaves for the lobby.
/// </summary>
public abstract class AO_ResultUI : MonoBehaviour
{
    protected UILabel lab_info;

    protected virtual void Awake()
    {
        lab_info = transform.FindChild("lab_info").GetComponent<UILabel>();
        AO_Tools.AddClick(transform.FindChild("btn_ok").gameObject, go => AO_GameMain.ExitAO_Game());
        gameObject.SetActive(false);
    }

    protected void Show(string info)
    {
        lab_info.text = info;
        gameObject.SetActive(true);
        AO_CreateFish.self.StopCreateFish();
        AO_BottomUI.self.OverStopSkill();
    }
}

public class AO_WinUI : AO_ResultUI
{
    public static AO_WinUI self;

    protected override void Awake()
    {
        self = this;
        base.Awake();
    }

    /// <summary>Won with star stars and that score; awards {goods id, count} as the server gave them.</summary>
    public void Show(int star, int score, int[][] awards)
    {
        string info = string.Format("过关! {0}星 得分{1}", star, score);
        foreach (int[] award in awards)
            info += "\n" + award[0] + " x" + award[1];
        Show(info);
    }
}

public class AO_FailUI : AO_ResultUI
{
    public static AO_FailUI self;

    protected override void Awake()
    {
        self = this;
        base.Awake();
    }

    public void Show()
    {
        Show(string.Format("闯关失败 得分{0}", AO_GameMain.self.customScore));
    }
}
