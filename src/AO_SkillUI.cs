/*
 * Shows the level mode's four skills and sends their upgrade and reset requests. Skills() fixes
 * the skill order, which is also the row order here (row i is child skill(i+1)) and the order
 * AO_NetSender.ReadInfo reads skill levels. The static reply handlers write into the shared skill
 * objects and AO_Param, and refresh the panel only while self is set.
 */
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

/// <summary>
/// 推进机技能 (UI 166, from the lobby's level-mode bar): the four skills (freeze, lock, rage,
/// triple shot), each row skill1..skill4 its level (lab_lv), how long it lasts (lab_time) and its
/// button (btn_up, one skill point, lobby http 96); btn_reset gives the points back for diamonds
/// (97).
/// </summary>
public class AO_SkillUI : AO_LevelPanel
{
    public const int MSG_SKILL_UP = 96;
    public const int MSG_SKILL_RESET = 97;
    public static AO_SkillUI self;

    public UIButton btn_reset;
    public UILabel lab_point;

    protected override string RowName { get { return "skill"; } }
    protected override int RowCount { get { return 4; } }

    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    internal static AO_Skill[] Skills()
    {
        // A new array is built on each call, but it holds the same AO_Param skill objects, so
        // setting curLv through it changes the shared skills.
        return new AO_Skill[] { AO_Param.skill_frozen, AO_Param.skill_lock, AO_Param.skill_violent, AO_Param.skill_more };
    }

    public override void ShowUI(object objEx)
    {
        // self is set here as well as in Awake and is cleared in DestroyUI. The reply handlers
        // therefore refresh only a live panel.
        self = this;
        // Registered before base.ShowUI, which adds the row and close buttons, refreshes, and asks
        // for reply 90.
        AddClick(btn_reset.gameObject);
        base.ShowUI(objEx);
    }

    public override void Refresh()
    {
        lab_point.text = AO_Param.skillPoint.ToString();
        AO_Skill[] skills = Skills();
        for (int i = 0; i < skills.Length; i++)
        {
            Transform item = Row(i);
            item.FindChild("lab_name").GetComponent<UILabel>().text = skills[i].name;
            item.FindChild("lab_lv").GetComponent<UILabel>().text = "Lv" + skills[i].curLv;
            item.FindChild("lab_time").GetComponent<UILabel>().text = skills[i].GetFloatCurTime() + "s";
        }
    }

    protected override void OnClick(GameObject go)
    {
        // The reset button is checked first. Any other click goes to the base, which handles close
        // and maps a btn_up to its row index.
        if (go == btn_reset.gameObject)
            BY_AlertPanel.m_instance.Display(string.Format("花费{0}钻石重置技能点?", AO_Param.skillWashSpendDiamond), null, SendReset, true, null, -1, null, true);
        else
            base.OnClick(go);
    }

    protected override void OnClickRow(int index)
    {
        AO_Skill skill = Skills()[index];
        // The max level is checked before points, so a maxed skill reports that even with no
        // points left. The level changes only when reply 96 arrives.
        if (skill.curLv >= AO_SkillData.skillMaxLv)
            BY_AlertPanel.m_instance.Display("技能已到最高等级");
        else if (AO_Param.skillPoint <= 0)
            BY_AlertPanel.m_instance.Display("技能点不足");
        else
            BY_LbHttpMsgReq.HttpSendMsg(MSG_SKILL_UP, new ReqSkill { skillNum = skill.num });
    }

    void SendReset()
    {
        BY_LbHttpMsgReq.HttpSendMsg(MSG_SKILL_RESET, new ReqSkill());
    }

    /// <summary>Reply 96: the skill's number, its new level and the skill points left.</summary>
    public static void NetResultDo_Skill(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        int skillNum = dis.ReadInt();
        int lv = dis.ReadInt();
        AO_Param.skillPoint = dis.ReadInt();
        foreach (AO_Skill skill in Skills())
        {
            // Only the skill whose number matches is changed. An unknown number changes none, but
            // the points are still updated.
            if (skill.num == skillNum)
                skill.curLv = lv;
        }
        if (self != null)
            self.Refresh();
    }

    /// <summary>Reply 97: the skill points back and the diamonds left; every skill is at level 1 again.</summary>
    public static void SkillReset(byte[] pMsg)
    {
        DataInputStream dis = new DataInputStream(pMsg, 4);
        AO_Param.skillPoint = dis.ReadInt();
        BY_LbPlayerNode node = GDUtil.myPlay as BY_LbPlayerNode;
        node.m_iIntegral = dis.ReadInt();
        UI_Lb_Top.self.SetMoneyEtc(1, node.m_iIntegral);
        foreach (AO_Skill skill in Skills())
            skill.curLv = 1;
        if (self != null)
            self.Refresh();
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ReqSkill
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int skillNum;
    }
}
