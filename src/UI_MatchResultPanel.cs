/*
 * Shows the end-of-match result panel for a MatchResult passed to ShowUI. ShowPanel fills the
 * labels and computes the final score from two bonus coefficients stored in tenths of a percent.
 * It also updates the local player's highest score and gems, hides the staged rows, activates the
 * panel and starts PlayAni. PlayAni is a step counter re-armed through Invoke: it reveals the rows
 * one by one, and at step 2 it starts AddShowPoint, which counts the final score up. The chain
 * stops at step 5 until a button click jumps to step 6, which plays the closing clip and hides the
 * panel 0.3 s later.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYu.Game;

public class UI_MatchResultPanel : BY_BasePanel
{
    private const string TAG = "UI_MatchResultPanel ";
    public static UI_MatchResultPanel self;
    public UILabel match_point_lab;
    public UILabel bet_add_coeff_lab;
    public UILabel vip_add_coeff_lab;
    public UILabel final_match_point_lab;
    public UILabel first_award_tip_lab;
    public UILabel get_award_tip_lab;
    public UISprite resign_up_spr;
    public UILabel resign_cost_lab;
    public UISprite matchNoChance_spr;
    public UIButton close_btn;
    public UIButton sign_up_btn;
    public UILabel cur_rank_lab;
    public UILabel rank_lab;
    public UILabel no_rank_lab;
    public UILabel award_describe_lab;
    public UISprite card_award;
    public UISprite card_money_spr;
    public UISprite gun_award;
    public UILabel no_award_lab;

    private Animation m_aniPanel;

    public UILabel match_point_Label;
    public UILabel bet_add_coeff_Label;
    public UILabel vip_add_coeff_Label;
    public GameObject cur_rank;
    public GameObject rank_award;

    public override void Awake()
    {
        self = this;
        base.Awake();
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
        // These lookups run on every ShowUI, before ShowPanel, because PlayAni and ShowPanel rely
        // on the animation and the two row roots.
        m_aniPanel = transform.Find("BG_all").gameObject.GetComponent<Animation>();
        cur_rank = cur_rank_lab.transform.parent.gameObject;
        rank_award = award_describe_lab.transform.parent.parent.gameObject;
        if (objEx != null)
        {
            this.ShowPanel((MatchResult)objEx);
        }
    }

    private int m_iLeaveReason;
    private void ShowPanel(MatchResult matchResult)
    {
        // Returns early while the panel is already visible, so a second result cannot restart the
        // sequence midway.
        if (this.gameObject.activeSelf)
        {
            return;
        }
        BY_GamePlayerNode mySelf = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
        this.match_point_lab.text = matchResult.iMatchPoint.ToString();
        // The coefficient is in tenths of a percent. For example, 125 leaves remainder 5 and
        // prints "12.5%", while 120 prints "12%" with no decimal.
        if ((matchResult.sGunBetAdditionCoeff % 10) > 0)
        {
            this.bet_add_coeff_lab.text = string.Format("{0:F1}%", (float)matchResult.sGunBetAdditionCoeff / 10.0f);
        }
        else
        {
            this.bet_add_coeff_lab.text = (matchResult.sGunBetAdditionCoeff / 10).ToString() + "%";
        }
        if ((matchResult.sVipAdditionCoeff % 10) > 0)
        {
            this.vip_add_coeff_lab.text = string.Format("{0:F1}%", (float)matchResult.sVipAdditionCoeff / 10.0f);
        }
        else
        {
            this.vip_add_coeff_lab.text = (matchResult.sVipAdditionCoeff / 10).ToString() + "%";
        }

        // The long cast keeps the product from overflowing int. For example, gun 125 plus vip 50
        // with 2000 points gives 175*2000/1000 = 350 bonus points, so the final score is 2350.
        int iAddPoint = (int)((matchResult.sVipAdditionCoeff + matchResult.sGunBetAdditionCoeff) * (long)matchResult.iMatchPoint / 1000);
        this.m_iFinalPoint = iAddPoint + (int)matchResult.iMatchPoint;
        this.m_iFinalShowPoint = 0;
        // Sets the count-up step so it finishes in about 200 ticks: 2350/200 gives 11 per tick. A
        // final score below 200 would give a step of 0, which would never reach the target, so the
        // step is raised to 1.
        this.m_iAddShowPointOnce = this.m_iFinalPoint / 200;
        if (this.m_iAddShowPointOnce <= 0)
       		this.m_iAddShowPointOnce = 1;

        this.final_match_point_lab.text = "0";
        if (matchResult.sGemAwardNum > 0)
        {
            this.get_award_tip_lab.gameObject.SetActive(true);
            this.first_award_tip_lab.gameObject.SetActive(false);
        }
        else
        {
            // The highest score read here is the value before this match, because it is only
            // raised further down.
            if (mySelf.m_iMatchHighestPoint >= 3000)
            {
                this.get_award_tip_lab.gameObject.SetActive(false);
                this.first_award_tip_lab.gameObject.SetActive(false);
            }
            else
            {
                this.get_award_tip_lab.gameObject.SetActive(false);
                this.first_award_tip_lab.gameObject.SetActive(true);
            }
        }
        if (matchResult.iCurRank > 0)
        {
            this.cur_rank_lab.gameObject.SetActive(true);
            this.rank_lab.gameObject.SetActive(true);
            this.no_rank_lab.gameObject.SetActive(false);
            this.cur_rank_lab.text = matchResult.iCurRank.ToString();
            //排名靠右
            if (matchResult.iCurRank < 10)
            {
                // The x offset grows with the digit count of the rank. For example, rank 7 uses
                // 70, rank 42 uses 100 and rank 150 uses 130.
                this.rank_lab.transform.localPosition = new Vector3(70, 0, 0);
            }
            else if (matchResult.iCurRank < 100)
            {
                this.rank_lab.transform.localPosition = new Vector3(100, 0, 0);
            }
            else
            {
                this.rank_lab.transform.localPosition = new Vector3(130, 0, 0);
            }
            int iAwardLevel = 0;
            this.no_award_lab.gameObject.SetActive(false);
            this.award_describe_lab.gameObject.SetActive(true);
            if (iAwardLevel < 0)
            {
                this.card_award.gameObject.SetActive(false);
                this.gun_award.gameObject.SetActive(false);
                UnityEngine.Debug.Log("get wrong award level");
            }
            else
            {
                // Looks up the match attribute by award order and shows its description. The award
                // type then picks the gun icon, the card icon or neither.
                MatchAttribute matchAttr = BY_MatchProfiles.GetMatchAttrByOrder(iAwardLevel);
                this.award_describe_lab.text = matchAttr.m_szAwardDescribe;
                //判断是否是倍镜牌
                if (BY_PropManage.CheckPropIfGunBase(matchAttr.m_iAwardType))
                {
                    this.card_award.gameObject.SetActive(false);
                    this.gun_award.gameObject.SetActive(true);
                }
                else if (BY_PropManage.IsJdCard(matchAttr.m_iAwardType))
                {
                    this.card_award.gameObject.SetActive(true);
                    this.gun_award.gameObject.SetActive(false);
                }
                else
                {
                    this.card_award.gameObject.SetActive(false);
                    this.gun_award.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            this.cur_rank_lab.gameObject.SetActive(false);
            this.rank_lab.gameObject.SetActive(false);
            this.no_rank_lab.gameObject.SetActive(true);
            this.card_award.gameObject.SetActive(false);
            this.gun_award.gameObject.SetActive(false);
            this.award_describe_lab.gameObject.SetActive(false);
            this.no_award_lab.gameObject.SetActive(true);
        }
        // Once the player's sign-up count reaches the configured maximum, the sign-up button is
        // swapped for the no-chance sprite. The cost label is filled only while signing up is
        // still possible.
        if (mySelf.m_iMatchSignUpCount >= BY_MatchProfiles.GetMatchConf().m_iMaxSignUpCount)
        {
            this.sign_up_btn.gameObject.SetActive(false);
            this.matchNoChance_spr.gameObject.SetActive(true);
        }
        else
        {
            this.sign_up_btn.gameObject.SetActive(true);
            this.matchNoChance_spr.gameObject.SetActive(false);
            int iPlayerSignUpCost = mySelf.GetMatchSignUpCost();
            this.resign_cost_lab.text = iPlayerSignUpCost.ToString();
        }
        // Raised after the tip choice above, so the first-award tip reflects the player's best
        // score before this result.
        if (this.m_iFinalPoint > mySelf.m_iMatchHighestPoint)
        {
            mySelf.m_iMatchHighestPoint = this.m_iFinalPoint;
        }

        if (matchResult.sGemAwardNum > 0)
        {
            mySelf.AddGem(matchResult.sGemAwardNum);
            BY_UIMediator.Instance.m_playMainPanel.AddGem(matchResult.sGemAwardNum, mySelf.m_iDisplayPos);
        }

        // These rows start hidden so that PlayAni can reveal them one by one after the panel
        // becomes active.
        match_point_Label.gameObject.SetActive(false);
        bet_add_coeff_Label.gameObject.SetActive(false);
        vip_add_coeff_Label.gameObject.SetActive(false);
        cur_rank.gameObject.SetActive(false);
        rank_award.gameObject.SetActive(false);
        final_match_point_lab.gameObject.SetActive(false);

        this.gameObject.SetActive(true);

        // Set to -1 because PlayAni increments first, so the first call runs step 0.
        m_iCurAniIndex = -1;
        this.PlayAni();

        UIManager.DestroyUI(UI_Id.UIId_MatchRule);
    }
    
    int m_iCurAniIndex = -1;
    private void PlayAni()
    {
        // Cancels any pending step so that a direct call from OnClick does not also let an already
        // scheduled call advance the counter a second time.
        CancelInvoke("PlayAni");
        m_iCurAniIndex++;
        if (m_iCurAniIndex == 0)
        {
            m_aniPanel.clip = m_aniPanel.GetClip("BY_BSCJ_2");
            m_aniPanel.Play();
            // From step 0 at 0 s, the rows appear at 0.5, 0.8, 1.1, 2.7 and 3.1 s. The count-up
            // starts at 1.2 s.
            Invoke("PlayAni", 0.5f);
        }
        else if (m_iCurAniIndex == 1)
        {
            match_point_Label.gameObject.SetActive(true);
            PokerCommon.Music.MusicManage.PlayMusicByNum("matchresult");
            Invoke("PlayAni", 0.3f);
        }
        else if (m_iCurAniIndex == 2)
        {
            bet_add_coeff_Label.gameObject.SetActive(true);
            PokerCommon.Music.MusicManage.PlayMusicByNum("matchresult");
            Invoke("PlayAni", 0.3f);
            InvokeRepeating("AddShowPoint", 0.4f, 0.001f);
        }
        else if (m_iCurAniIndex == 3)
        {
            vip_add_coeff_Label.gameObject.SetActive(true);
            PokerCommon.Music.MusicManage.PlayMusicByNum("matchresult");
            Invoke("PlayAni", 1.6f);
        }
        else if (m_iCurAniIndex == 4)
        {
            cur_rank.SetActive(true);
            PokerCommon.Music.MusicManage.PlayMusicByNum("matchresult");
            Invoke("PlayAni", 0.4f);
        }
        else if (m_iCurAniIndex == 5)
        {
            // Step 5 schedules no further call, so the panel stays on screen until a button click
            // moves it to step 6.
            rank_award.SetActive(true);
        }
        else if (m_iCurAniIndex == 6)
        {
            m_aniPanel.clip = m_aniPanel.GetClip("BY_UI_xiaoshi");
            m_aniPanel.Play();
            Invoke("Hide", 0.3f);
        }
    }

    private int m_iFinalPoint;
    private int m_iFinalShowPoint;
    private int m_iAddShowPointOnce;
    /// <summary>
    /// Activates the score label and its sound on the first tick. Each tick then adds the step and
    /// clamps it at the final score. Once the shown value reaches the final score, the repeat and
    /// the match sound are stopped.
    /// </summary>
    private void AddShowPoint()
    {
        if (!this.final_match_point_lab.gameObject.activeSelf)
        {
            this.final_match_point_lab.gameObject.SetActive(true);
            PokerCommon.Music.MusicManage.PlayMusicByNum("matchpoint");
        }
        if (this.m_iFinalShowPoint < this.m_iFinalPoint)
        {
            this.m_iFinalShowPoint += this.m_iAddShowPointOnce;
            if (this.m_iFinalShowPoint > this.m_iFinalPoint)
            {
                this.m_iFinalShowPoint = this.m_iFinalPoint;
            }
        }
        else
        {
            this.m_iFinalShowPoint = this.m_iFinalPoint;
            CancelInvoke("AddShowPoint");
            PokerCommon.Music.MusicManage.StopMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Match);
        }
        this.final_match_point_lab.text = m_iFinalShowPoint.ToString();
    }

    private void Hide()
    {
        // Only deactivates the object; unlike HideUI, it does not call base.HideUI.
        this.gameObject.SetActive(false);
    }

    protected override void OnClick(GameObject go)
    {
        if (go == this.close_btn.gameObject)
        {
            // Both buttons set the counter to 5 so that PlayAni moves straight to step 6 and skips
            // any reveal steps still pending. m_iLeaveReason records which button was pressed.
            m_iCurAniIndex = 5;
            this.PlayAni();
            m_iLeaveReason = 0;
        }
        else if (go == this.sign_up_btn.gameObject)
        {
            m_iCurAniIndex = 5;
            this.PlayAni();
            m_iLeaveReason = 2;
        }
    }
}
