/*
 * Drives the in-match ranking strip for the fast match: a five-row leaderboard, the player's own
 * rank and a countdown clock. Show builds or resets the rows through InitUI and opens the panel
 * one second later. RefresRankingInfo is fed each ranking update and writes the top four rows plus
 * a fifth row for the player. It keeps the previous own rank and per-row scores so it can play
 * change effects. StartCountdown starts a once-a-second timer that updates the clock and opens the
 * result panel once time runs out.
 */
using UnityEngine;
using Sdk;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Happy_BuYu.Lobby;
using PokerUtil;

public class UI_FastMatchRanking : BY_BasePanel
{

    private const string TAG = "UI_FastMatchRanking ";

    private const string pfbName = "UI_FastMatchRanking";
    public static UI_FastMatchRanking self;

    /// <summary>
    /// Sizes every per-row array in InitUI; RefresRankingInfo writes indices 0 to 4 directly, so it
    /// must stay at least 5.
    /// </summary>
    private int rankingItemCount = 5;//排行榜显示的选手数量

    //排行榜
    private GameObject tm_CurRanking;

    private Animation ani_CurRanking;

    private GameObject go_CurRankingParticleEff;

    private UILabel lab_CurRanking;
    private UILabel lab_CurRanking_AddBefore;
    public UILabel lab_LastRanking;//当前玩家最后一次排名

    /// <summary>
    /// Own rank from the previous RefresRankingInfo call, compared against the new one to decide
    /// whether to animate; starts at 0.
    /// </summary>
    private int lastRanking_Self;

    private GameObject Clone_RankingItem;
    private Transform tm_RankingItem;

    private GameObject[] goArr_RankingItem;
    private UILabel[] labArr_Ranking;
    private UILabel[] labArr_Integral;
    private GameObject[] sprArr_NoBullet;
    private GameObject[] goArr_RankingTopThree;
    private GameObject[] goArr_IntegralUpEff;


    /// <summary>
    /// Score last written to each row, so SetRankingItemInfo can tell when a score has grown.
    /// </summary>
    private int[] lastIntegralArr;

    public UISprite spr_CountdownBg;
    public UILabel lab_Countdown;
    private int time_Surplus;

    public UITexture time_tex_eff;

    public UISprite spr_Title_libpic;
    public UILabel lab_countdown_libtext;

    public override void Awake()
    {
        self = this;
        base.Awake();

        // On iPad the whole panel is shifted down by the offset and the countdown background is
        // shifted back up by the same amount, so the clock keeps its normal position within the
        // parent.
        if (BY_GlobalData.isIPad)
        {
            transform.localPosition = new Vector3(0, -BY_GlobalData.ipadY_half_off, 0);
            spr_CountdownBg.transform.localPosition = new Vector3(spr_CountdownBg.transform.localPosition.x, spr_CountdownBg.transform.localPosition.y + BY_GlobalData.ipadY_half_off, spr_CountdownBg.transform.localPosition.z);
        }

        Transform cloneRoot = TransforUtil.GetBone("Clone", transform);
        // The template row lives under an inactive root, so it stays hidden while its clones are
        // made visible under tm_RankingItem.
        cloneRoot.gameObject.SetActive(false);
        Clone_RankingItem = cloneRoot.Find("Clone_RankingItem").gameObject;
        tm_RankingItem = TransforUtil.GetBone("tm_RankingItem", transform);

        tm_CurRanking = TransforUtil.GetBone("tm_CurRanking", transform).gameObject;
        ani_CurRanking = tm_CurRanking.GetComponent<Animation>();
        lab_CurRanking_AddBefore = tm_CurRanking.transform.Find("1").GetComponent<UILabel>();
        lab_CurRanking = tm_CurRanking.transform.Find("2").GetComponent<UILabel>();
        go_CurRankingParticleEff = tm_CurRanking.transform.Find("lizi_1").gameObject;
    }

    public override void Start()
    {
        base.Start();
        // The panel starts hidden; it only appears once Show or ShowUI runs.
        this.gameObject.SetActive(false);
    }

    protected override void OnClick(GameObject go)
    {
        if (CPrint.isPrint)
            Debug.Log("UI_FastMatchRanking OnClick() go=" + go.name);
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
        // Re-anchors the countdown background to the right edge of the parent each time the panel
        // is shown.
        GameTools.PosAdjust_RightAnchor(transform.parent, spr_CountdownBg.gameObject);
    }

    /// <summary>
    /// 延时显示界面。
    /// </summary>
    public void Show()
    {
        // Rows are reset right away, but the panel is only shown after a 1 second delay; the
        // Invoke string must match the InvokeShow method name.
        InitUI();
        Invoke("InvokeShow",1f);
    }

    private void InvokeShow()
    {
        ShowUI(null);
    }

    /// <summary>
    /// Creates the row arrays once, clones any missing rows from the template, and resets all rank
    /// labels, scores, the own-rank display and the clock; a second call reuses the rows already
    /// built.
    /// </summary>
    private void InitUI()
    {
        if (CPrint.isPrint)
            Debug.Log("UI_FastMatchRanking InitUI()");

        if (goArr_RankingItem == null)
        {
            goArr_RankingItem = new GameObject[rankingItemCount];
            labArr_Ranking = new UILabel[rankingItemCount];
            labArr_Integral = new UILabel[rankingItemCount];
            sprArr_NoBullet = new GameObject[rankingItemCount];
            goArr_RankingTopThree = new GameObject[rankingItemCount];
            goArr_IntegralUpEff = new GameObject[rankingItemCount];
            lastIntegralArr = new int[rankingItemCount];
        }
        for (int i = 0; i < goArr_RankingItem.Length; i++)
        {
            GameObject go = null;
            if (goArr_RankingItem[i] == null)
            {
                // Rows are stacked 48 units apart below the template, e.g. a template at y = 100
                // puts rows at 100, 52, 4, -44 and -92.
                float locaY = Clone_RankingItem.transform.localPosition.y - 48 * i;
                Vector3 goPos = Tools.GetVector3(Clone_RankingItem.transform.localPosition.x, locaY, Clone_RankingItem.transform.localPosition.z);
                go = Tools.Instantiate(Clone_RankingItem, tm_RankingItem, goPos, Vector3.one);
                go.name = "RankingItem_" + (i + 1);
                goArr_RankingItem[i] = go;

                UISprite spr_RankingIcon = TransforUtil.GetBone("spr_RankingIcon", go.transform).GetComponent<UISprite>();
                // Row 0 keeps the template's icon, rows 1 and 2 get the silver and copper icons,
                // and every later row hides its icon.
                if (i == 0) { }
                else if (i == 1)
                    GameTools.SetPicUISprite(spr_RankingIcon, "by_icon_silver", false);
                else if (i == 2)
                    GameTools.SetPicUISprite(spr_RankingIcon, "by_icon_cooper", false);
                else
                    spr_RankingIcon.gameObject.SetActive(false);

                UISprite spr_ItemBg2 = TransforUtil.GetBone("spr_ItemBg2", go.transform).GetComponent<UISprite>();
                // The second background is only kept on the last row, which RefresRankingInfo uses
                // for the player's own entry.
                if (i != goArr_RankingItem.Length - 1)
                    spr_ItemBg2.gameObject.SetActive(false);

                UISprite spr_RankingBg = TransforUtil.GetBone("spr_RankingBg", go.transform).GetComponent<UISprite>();
                // Rows 0 to 2 share one background, row 3 and row 4 each get their own; rows past
                // index 4 keep the template background.
                if (i < 3)
                    GameTools.SetPicUISprite(spr_RankingBg, "by_rank_2", false);
                else if (i == 3)
                    GameTools.SetPicUISprite(spr_RankingBg, "by_rank_1", false);
                else if (i == 4)
                    GameTools.SetPicUISprite(spr_RankingBg, "by_rank_3", true);

                sprArr_NoBullet[i] = TransforUtil.GetBone("spr_NoBullet", go.transform).gameObject;
                sprArr_NoBullet[i].SetActive(false);
                goArr_RankingTopThree[i] = TransforUtil.GetBone("eff_btn_xz", go.transform).gameObject;
                goArr_RankingTopThree[i].SetActive(false);
                goArr_IntegralUpEff[i] = TransforUtil.GetBone("eff_btn_up", go.transform).gameObject;
                goArr_IntegralUpEff[i].SetActive(false);
            }
            // Label references are fetched again on every call, even for reused rows, and each
            // rank label is reset to its 1-based position.
            labArr_Ranking[i] = TransforUtil.GetBone("lab_Ranking", goArr_RankingItem[i].transform).GetComponent<UILabel>();
            labArr_Ranking[i].text = "" + (i + 1);
            labArr_Integral[i] = TransforUtil.GetBone("lab_Integral", goArr_RankingItem[i].transform).GetComponent<UILabel>();
            labArr_Integral[i].text = "0";
        }

        // Stops and disables the rank-change animation and hides its particles so a fresh panel
        // shows a static "0".
        ani_CurRanking.Stop();
        ani_CurRanking.enabled=false;
        go_CurRankingParticleEff.SetActive(false);
        lab_CurRanking.text = "0";
        lab_CurRanking_AddBefore.text = "0";

        // Shows the stored last ranking after a slash beside the own-rank label.
        lab_LastRanking.text = "/" + BY_SpeedMatchProfile.ranking_Last;
        lab_Countdown.text = CountdownTimeToString();

        time_tex_eff.gameObject.SetActive(false);
    }

    //刷新快速赛排行信息
    public void RefresRankingInfo(FastMatchRankInfo rankingItemInfo)
    {
        // Builds the rows if an update arrives before Show has run.
        if (goArr_RankingItem == null)
            InitUI();

        if (CPrint.isPrint)
        {
        }
        lab_CurRanking.text = rankingItemInfo.uiSelfRank.ToString();
        // The animation plays only when the new rank number is larger than the stored one;
        // otherwise the second label is set to the new rank at once.
        if (lastRanking_Self < rankingItemInfo.uiSelfRank)  //当自己排名上升时，实现上升的动画
        {
            ani_CurRanking.enabled = true;
            ani_CurRanking.Stop();
            ani_CurRanking.Play("eff_game_zi_qiehuan");
            go_CurRankingParticleEff.SetActive(true);
            // Cancelling first means several updates inside 0.3 seconds lead to a single delayed
            // label update.
            CancelInvoke("InvokeDelaySetCurRanking_AddBefore");
            Invoke("InvokeDelaySetCurRanking_AddBefore", 0.3f);
        }
        else
        {
            lab_CurRanking_AddBefore.text = rankingItemInfo.uiSelfRank.ToString();
        }
        // Stored after the comparison so the next update compares against this one.
        lastRanking_Self = rankingItemInfo.uiSelfRank;


        //生成玩家信息
        int index = 0;//第一排出现的玩家排名
       
            // Rows 0 to 2 carry the first three places; a row's score-up effect and highlight only
            // apply when the player holds that place.
            SetRankingItemInfo(index, rankingItemInfo.uiFirstRankPoint, rankingItemInfo.uiFirstLeftShotNum, rankingItemInfo.uiSelfRank == 1)  ;       
            Debug.Log("UI_FastMatchRanking goArr_RankingTopThree=" + goArr_RankingTopThree + ",rankingItemInfo=" + rankingItemInfo);
            Debug.Log("UI_FastMatchRanking index=" + index + ",goArr_RankingTopThree[index]=" + goArr_RankingTopThree[index]);
            goArr_RankingTopThree[index].SetActive(rankingItemInfo.uiSelfRank == 1);
            // Turning the component off and back on makes Unity run its OnDisable and OnEnable
            // again on the first-place highlight.
            BY_LbPanelRenderQueue lb = goArr_RankingTopThree[index].GetComponentInChildren<BY_LbPanelRenderQueue>();
            if (lb != null)
            {
                lb.enabled = false;
                lb.enabled = true;
            }

        index = 1;
        SetRankingItemInfo(index, rankingItemInfo.uiSecondRankPoint, rankingItemInfo.uiSecondLeftShotNum, rankingItemInfo.uiSelfRank == 2);
        goArr_RankingTopThree[index].SetActive(rankingItemInfo.uiSelfRank == 2);
        
        index = 2;       
        SetRankingItemInfo(index, rankingItemInfo.uiThirdRankPoint, rankingItemInfo.uiThirdLeftShotNum, rankingItemInfo.uiSelfRank == 3);
        goArr_RankingTopThree[index].SetActive(rankingItemInfo.uiSelfRank == 3);

        index = 3;
        // Row 3 always shows fourth place and is never treated as the player's row.
        labArr_Ranking[index].text = 4.ToString();
        SetRankingItemInfo(index, rankingItemInfo.uiFourthRankPoint, rankingItemInfo.uiFourthLeftShotNum, false);

        // Row 4 is the player's own entry, labelled with their actual rank, so a player in the top
        // three appears twice.
        index = 4;
        labArr_Ranking[index].text = rankingItemInfo.uiSelfRank.ToString();
        SetRankingItemInfo(index, rankingItemInfo.uiSelfRankPoint, rankingItemInfo.uiSelfLeftShotNum, true);
        // The own row is highlighted when the player is in first, second or third place.
        goArr_RankingTopThree[index].SetActive(rankingItemInfo.uiSelfRank == 1 || rankingItemInfo.uiSelfRank == 2 || rankingItemInfo.uiSelfRank == 3);
    }

    /// <summary>
    /// Runs 0.3 seconds after the animation starts and writes the newest stored rank into the first
    /// label.
    /// </summary>
    private void InvokeDelaySetCurRanking_AddBefore()
    {
        lab_CurRanking_AddBefore.text = lastRanking_Self.ToString();
    }

    private void SetRankingItemInfo(int index, int integral, int bulletCount, bool isSelf)
    {
        // Does nothing until InitUI has created the arrays.
        if (lastIntegralArr == null) return;
        // The score-up effect plays only on rows marked as the player's and only when the score
        // exceeds the one stored for that row; toggling it off first restarts it.
        if (integral > lastIntegralArr[index] && isSelf)
        {
            goArr_IntegralUpEff[index].SetActive(false);
            goArr_IntegralUpEff[index].SetActive(true);
        }
        labArr_Integral[index].text = integral.ToString();
        lastIntegralArr[index] = integral;

        // The out-of-bullets marker is only switched on here, when a row has no bullets left but
        // has scored; InitUI hides it when rows are first built.
        if (bulletCount <= 0 && integral > 0)
            sprArr_NoBullet[index].SetActive(true);

    }

    /// <summary>
    /// Resets the remaining time from the match profile and opens the result panel through
    /// UIManager as well.
    /// </summary>
    public void StartCountdown()
    {
        time_Surplus = BY_SpeedMatchProfile.time_FastMatch;
        CancelInvoke("InvokeCountdown");
        // First tick after 1.5 seconds, then once a second; cancelling first stops a second timer
        // from running in parallel.
        InvokeRepeating("InvokeCountdown", 1.5f, 1);
        Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FastMatchResult, null);
    }

    private void InvokeCountdown()
    {
        // Counts down before checking, so with 3 seconds the clock shows 00:02, 00:01 and 00:00,
        // and the next tick (-1) ends the timer and opens the result panel.
        time_Surplus--;
        if (time_Surplus < 0)
        {
            CancelInvoke("InvokeCountdown");
            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FastMatchResult, null);
            return;
        }

        // Under 60 seconds left the clock effect texture is switched on; InitUI turns it off
        // again.
        if (time_Surplus < 60)
        {
            time_tex_eff.gameObject.SetActive(true);
        }
        lab_Countdown.text = CountdownTimeToString();
    }

    private string CountdownTimeToString()
    {
        int minute = time_Surplus / 60;
        int second = time_Surplus % 60;
        // Formats the remaining seconds as minutes and two-digit seconds, e.g. 125 gives minute 2
        // and second 5, so "02:05".
        string str = "0" + minute + ":";
        if (second < 10)
            str += ("0" + second);
        else
            str += second;

        return str;
    }

    private void LabReadMoreFormLib()
    {
        if (!isReadFromLib) return;
        GameTools.SetPicUISprite(spr_Title_libpic, "by_rank_title", true);
        lab_countdown_libtext.text = TextLib.GetText("alert_427");
    }
}
