/*
 * Shows the match rule text. On each ShowUI it copies the signing, match, ranking and award rule
 * strings from BY_MatchProfiles.GetMatchRule into four labels and then activates the panel. The
 * close button destroys the panel through UIManager instead of hiding it, and DestroyUI clears the
 * static handle.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
/// <summary>
/// 鲁班排位赛规则说明
/// </summary>
public class UI_MatchRulePanel : BY_BasePanel
{
    private const string TAG = "UI_MatchRulePanel ";
    public static UI_MatchRulePanel self;
	public UIButton close_btn;
    //报名规则介绍
    public UILabel sign_rule_lab;
    //比赛规则介绍
    public UILabel match_rule_lab;
    //排名奖励规则
    public UILabel rank_rule_lab;
    //排名奖励领取介绍
    public UILabel award_rule_lab;

    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }

    public override void HideUI()
    {
        base.HideUI();
        this.gameObject.SetActive(false);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        // Fills the labels before activation, so the panel never shows stale or empty rule text.
        Init();
        this.gameObject.SetActive(true);
    }

    private void Init()
    {
        MatchRule matchRule = BY_MatchProfiles.GetMatchRule();
        this.sign_rule_lab.text = matchRule.m_szSignRule;
        this.match_rule_lab.text = matchRule.m_szMatchRule;
        this.rank_rule_lab.text = matchRule.m_szRankRule;
        this.award_rule_lab.text = matchRule.m_szAwardRule;
    }

    protected override void OnClick(GameObject go)
    {
        if (go == this.close_btn.gameObject)
        {
            UIManager.DestroyUI( UI_Id.UIId_MatchRule);
        }
    }
}
