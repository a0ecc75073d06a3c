/*
 * Shows the six gun strengths, with levels from AO_Param.lvArr_Strengthen and values, caps and
 * costs from AO_StrengthenDataConf. A row click checks the cap and the bean count locally, then
 * sends request 95. NetResultDo_Strengthen writes the reply into the level array and the bean
 * count and calls Refresh again. The static self is set in Awake and ShowUI and cleared in
 * DestroyUI.
 */
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon.Model.Msg;
using Sdk;
using UnityEngine;

/// <summary>
/// 推进机强化 (UI 165, from the lobby's level-mode bar): the gun's six strengths (power, fire
/// rate, crit...), each row item1..item6 its level (lab_lv), what that level adds (lab_value), the
/// beans the next level needs (lab_need) and its button (btn_up).
/// Strengthening spends beans (lobby http 95).
/// </summary>
public class AO_StrengthenUI : AO_LevelPanel
{
    public const int MSG_STRENGTHEN = 95;
    public static AO_StrengthenUI self;

    public UILabel lab_bean;

    protected override string RowName { get { return "item"; } }
    protected override int RowCount { get { return 6; } }

    public override void Awake()
    {
        // Assigned before base.Awake runs, so code reached from it already finds self; ShowUI
        // reassigns it because DestroyUI leaves it null.
        self = this;
        base.Awake();
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        self = this;
        base.ShowUI(objEx);
    }

    public override void Refresh()
    {
        lab_bean.text = AO_Param.bean_Cur.ToString();
        for (int i = 0; i < btn_upArr.Length; i++)
        {
            // Row i maps to strength type i+1 and to lvArr_Strengthen[i]: row 0 is type 1, row 5
            // is type 6. The loop length comes from btn_upArr, so that array must not be longer
            // than lvArr_Strengthen.
            AO_StrengthenData.Type_AO_Strengthen type = (AO_StrengthenData.Type_AO_Strengthen)(i + 1);
            int lv = AO_Param.lvArr_Strengthen[i];
            Transform item = Row(i);
            item.FindChild("lab_name").GetComponent<UILabel>().text = AO_StrengthenDataConf.GetName_AO_StrengthenType(type);
            item.FindChild("lab_lv").GetComponent<UILabel>().text = "Lv" + lv;
            item.FindChild("lab_value").GetComponent<UILabel>().text = AO_StrengthenDataConf.GetAddValue_AO_Strengthen(type, lv).ToString();
            // At the cap the cost label reads MAX. Below it, the label shows the cost of the next
            // level, so at Lv3 it asks GetNeed_AO_StrengthenLvUp for level 4.
            bool isMax = lv >= AO_StrengthenDataConf.GetMaxLv_AO_Strengthen(type);
            item.FindChild("lab_need").GetComponent<UILabel>().text = isMax ? "MAX" : AO_StrengthenDataConf.GetNeed_AO_StrengthenLvUp(type, lv + 1).ToString();
        }
    }

    protected override void OnClickRow(int index)
    {
        AO_StrengthenData.Type_AO_Strengthen type = (AO_StrengthenData.Type_AO_Strengthen)(index + 1);
        int lv = AO_Param.lvArr_Strengthen[index];
        // These checks match what Refresh shows, so a request goes out only when the row shows a
        // cost that the current beans cover.
        if (lv >= AO_StrengthenDataConf.GetMaxLv_AO_Strengthen(type))
        {
            BY_AlertPanel.m_instance.Display("已强化到最高等级");
            return;
        }
        if (AO_Param.bean_Cur < AO_StrengthenDataConf.GetNeed_AO_StrengthenLvUp(type, lv + 1))
        {
            BY_AlertPanel.m_instance.Display("豆子不足，无法强化");
            return;
        }
        BY_LbHttpMsgReq.HttpSendMsg(MSG_STRENGTHEN, new ReqStrengthen { type = index + 1 });
    }

    /// <summary>Reply 95: the strength's type, its new level and the beans left.</summary>
    public void NetResultDo_Strengthen(byte[] pMsg)
    {
        // Reading starts at offset 4 of the packet. The type comes back 1-based, as it was sent,
        // hence type - 1 as the array index.
        DataInputStream dis = new DataInputStream(pMsg, 4);
        int type = dis.ReadInt();
        AO_Param.lvArr_Strengthen[type - 1] = dis.ReadInt();
        AO_NetSender.SetBean(dis.ReadInt());
        // Refresh runs after both the level and the beans are updated, so the row and lab_bean
        // show the new values before the success alert.
        Refresh();
        BY_AlertPanel.m_instance.Display(AO_StrengthenDataConf.GetName_AO_StrengthenType((AO_StrengthenData.Type_AO_Strengthen)type) + "强化成功!");
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ReqStrengthen
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int type;
    }
}
