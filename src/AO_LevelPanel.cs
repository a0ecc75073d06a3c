using Happy_BuYu.UITool;
using UnityEngine;

/// <summary>
/// 推进机的大厅面板 (AO_StrengthenUI, AO_SkillUI): rows ROW1..ROWn each with a button btn_up, and a close
/// button. Showing asks the server for the player's level-mode record (AO_NetSender 90), which
/// refreshes the rows again when it comes.
/// </summary>
public abstract class AO_LevelPanel : BY_BasePanel
{
    public UIButton btn_close;
    protected GameObject[] btn_upArr;

    /// <summary>The rows' name prefix and how many there are.</summary>
    protected abstract string RowName { get; }
    protected abstract int RowCount { get; }

    public abstract void Refresh();

    /// <summary>A row's button (0-based) was pressed.</summary>
    protected abstract void OnClickRow(int index);

    protected Transform Row(int index)
    {
        return transform.FindChild(RowName + (index + 1));
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        btn_upArr = new GameObject[RowCount];
        for (int i = 0; i < btn_upArr.Length; i++)
        {
            btn_upArr[i] = Row(i).FindChild("btn_up").gameObject;
            AddClick(btn_upArr[i]);
        }
        AddClick(btn_close.gameObject);
        gameObject.SetActive(true);
        Refresh();
        AO_NetSender.SendMsgGetInfo();
    }

    protected override void OnClick(GameObject go)
    {
        if (go == btn_close.gameObject)
        {
            HideUI();
            gameObject.SetActive(false);
            return;
        }
        int index = System.Array.IndexOf(btn_upArr, go);
        if (index >= 0)
            OnClickRow(index);
    }
}
