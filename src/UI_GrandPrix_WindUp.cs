using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Util;

//大奖赛结算
public class UI_GrandPrix_WindUp : BY_BasePanel
{
    private const string TAG = "UI_GrandPrix_WindUp ";

    public UILabel lab_Rank;
    public UISprite spr_NoRank;
    public UILabel lab_Score;
    public UILabel lab_OriginScore;
    public UILabel lab_Times;
    public UILabel lab_VipAdd;
    public UILabel lab_ChallengeAdd;
    public UIButton btn_exit;
    public UIButton btn_again;

    /// <summary>
    /// Set when the player leaves the room to challenge again from the lobby: the lobby then
    /// shares the loading bar and calls UI_GrandPrix_ConChallenge.EnterGame (BY_LobbyMain).
    /// </summary>
    public static bool isTryAgain = false;

    /// <summary>
    /// objEx is BaseGameLogic's array: isInRank, rank, currScore, times, originScore, vipRate,
    /// addRate.
    /// </summary>
    public override void ShowUI(object objEx)
    {
        isTryAgain = false;
        base.ShowUI(objEx);
        int[] objArr = (int[])objEx;
        lab_Rank.gameObject.SetActive(objArr[0] == 1);
        spr_NoRank.gameObject.SetActive(objArr[0] != 1);
        lab_Rank.text = objArr[1] + "";
        lab_Score.text = objArr[2] + "";
        lab_Times.text = objArr[3] + "";
        lab_OriginScore.text = objArr[4] + "";
        lab_VipAdd.text = objArr[5] + "%";
        lab_ChallengeAdd.text = objArr[6] + "%";
    }

    protected override void OnClick(GameObject go)
    {
        Debug.Log(TAG + "OnClick() go = " + go.name);
        if (go == btn_exit.gameObject)
        {
            EnterLobby.SetOpenType(EnterLobby.t_from_grandPrix);
            BY_GameMain.self.ReturnLobby();
            UIManager.DestroyUI(Num);
        }
        else if (go == btn_again.gameObject)
        {
            // The same entry rules as the lobby's challenge button; the lobby enters again once it
            // is back (isTryAgain).
            string msg = UI_GrandPrix_ConChallenge.AllowEnter(true);
            if (Sdk.Tools.isNull(msg))
            {
                BY_GameMain.self.ReturnLobby();
                UIManager.DestroyUI(Num);
                isTryAgain = true;
            }
            else
            {
                BY_GameGlobalParam dataParam = GDUtil.globalParams as BY_GameGlobalParam;
                InsideMsgUtil.SendInsideMsg("tipsShow", msg, dataParam.m_strFishChildKey);
            }
        }
    }
}
