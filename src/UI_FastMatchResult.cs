/*
 * Shows the end-of-match result for the fast match: the player's rank, the prizes earned and
 * buttons to share or continue. ShowResult is the entry point; it stops auto fire, works out the
 * prize list from the rank and the lucky-coin count, lays out one or two prize slots, places the
 * buttons and records the result in BY_GlobalData. The OK button hands the prize list to the award
 * display with exit and, when allowed, retry callbacks. InvokeExit clears the stored award flags,
 * returns to the lobby and destroys this panel; TryAgain does the same and then raises the static
 * isTryAgain flag, which ShowUI resets.
 */
using UnityEngine;
using Sdk;
using System;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Happy_BuYu.Lobby;
using PokerCommon;

public class UI_FastMatchResult : BY_BasePanel
{

    private const string TAG = "UI_FastMatchResult ";

    private const string pfbName = "UI_FastMatchResult";

    public static UI_FastMatchResult self = null;

    /// <summary>
    /// Button positions: index 0 for the share button, index 1 for OK beside it, index 2 for OK on
    /// its own when sharing is hidden.
    /// </summary>
    public Vector3[] vecArr = new Vector3[] { new Vector3(106, -100, 0), new Vector3(310, -100, 0), new Vector3(205, -100, 0) };
    /// <summary>
    /// Assigned only in the ShowUI override, so OnClick and InvokeExit need that override to have
    /// run before they call it.
    /// </summary>
    private MessageCallBack fun_ReturnLobby;

    public UIButton ok_btn;
    public UIButton share_btn;
    public UILabel lab_di_alert_top;
    public UILabel lab_self_ranknum;

    public UISprite spr_award_1;
    public UILabel lab_award_1;
    public UISprite spr_award_2;
    public UILabel lab_award_2;

    private int m_iSelfRank;//自己的排去
    /// <summary>
    /// Prize entries as {prop id, count} pairs, built by ShowResult and passed to the award
    /// display.
    /// </summary>
    private int[][] awardShowArr;//自己的奖励

    /// <summary>
    /// Static so it survives the panel being destroyed by TryAgain; reset each time ShowUI runs.
    /// </summary>
    public static bool isTryAgain = false;

    public UISprite spr_share_pic;
    public UILabel lab_ok_lib;
    public UISprite UI_top_zi;

    public UILabel lb_AwardTips;

    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
        this.gameObject.SetActive(false);
    }

    public bool isPressShare =false;

    protected override void OnClick(GameObject go)
    {
        CPrint.printString("UI_FastMatchResult OnClick() go=" + go.name);
        if (go == ok_btn.gameObject)
        {
            // A rank of 0 or less is logged as an error and sends the player back to the lobby.
            if (m_iSelfRank <= 0)
            {
                CPrint.printError("UI_FastMatchResult get error self rank: " + m_iSelfRank);
                fun_ReturnLobby();
            }

            // The retry callback is only passed when the sign-up panel says another attempt is
            // allowed; otherwise the second slot is null.
            if (UI_FastMatchSignUp.self.CheckIsTryAgainFastGame())
                Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_ShowAwardUI_More, new object[] { awardShowArr, new System.Action<object>[] { InvokeExit, TryAgain } });
            else
                Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_ShowAwardUI_More, new object[] { awardShowArr, new System.Action<object>[] { InvokeExit, null } });

            // Clears the pending award tip and lucky-coin count that ShowResult set.
            BY_GlobalData.g_bIsNeedFastMatchAwardTip = false;
            BY_GlobalData.fastMatchLuckCoinAwardCount = 0;
        }
        else if (go == share_btn.gameObject)
        {
            // With sharing switched off the player gets an alert and nothing else happens.
            if (GameSet.shareOpen == 0)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"), null, null, false, null, 10, null);
                return;
            }
            // Only pid "1" or "2" may share; the share panel gets 3, the rank, and the prize id
            // and count stored by ShowResult.
            if (BY_GlobalData.g_pid == "" + 1 || BY_GlobalData.g_pid == "" + 2)
            {
                Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_GameShare, new int[] { 3,this.m_iSelfRank,this.myAwardID,this.myAwardNum});
            }
            else 
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("游客无法进行分享"), "", null, false, null, 5, null);
            }
        }
    }

    /*** 隐藏UI
     * */
    public override void HideUI()
    {
        base.HideUI();
    }

    /*** 销毁UI*/
    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        isTryAgain = false;
        isPressShare = false;
        isShareZone = false;
        // Registers both buttons, refreshes the share visibility and loads library texts before
        // the return callback is created.
        AddClick(ok_btn.gameObject);
        AddClick(share_btn.gameObject);
        RefreshMyInfo();
        LabReadMoreFormLib();
        fun_ReturnLobby = new MessageCallBack(RetureLobby);
        // Puts the award panel one depth above this one so it draws on top.
        if (UI_ShowAwardUI.self != null && UI_ShowAwardUI.self.gameObject != null)
        {
            UI_ShowAwardUI.self.gameObject.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;// 把领取奖励UI弄到结束界面上面
        }
        // Once five shares are used today the award tip is hidden; otherwise the share panel's
        // award flag is set to 1 and the tip is shown.
        if (BY_GlobalData.todayShareTimes >= 5)
        {
            lb_AwardTips.gameObject.SetActive(false);
        }
        else
        {
            UI_GameShare.isGetAward = 1;
            lb_AwardTips.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the lobby open type to 5 before handing control back to the lobby.
    /// </summary>
    private void RetureLobby()
    {
        EnterLobby.SetOpenType(5);
        BY_GameMain.self.ReturnLobby();
    }

    private void SetBoxEnable()
    {
    }

    /** 打开领取幸运币的UI
     * */

    public void OpenGainLuckCoinUI()
    {
        // Only in the ZHONGJI quick-match room: shows one unit of prop 54 and marks the new lucky
        // coin on the bottom bar.
        if ((PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJI_QUICKMATCH)
        {
            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_ShowAwardUI, new object[] { BY_PropManage.GetPropIconName(54), "1", null });
            UI_Lb_Bottom.self.SetNiudanNewLuckCoinTag(true);
            if (UI_ShowAwardUI.self != null && UI_ShowAwardUI.self.gameObject != null)
            {
                UI_ShowAwardUI.self.gameObject.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;// 把领取奖励UI弄到结束界面上面
            }
        }
    }

    public void RefreshMyInfo()
    {
        // Accounts with pid "4" and guests never see the share button or the award tip.
        if (BY_GlobalData.g_pid == "" + 4 
            || BY_GlobalData.IsGuest())
        {
            share_btn.gameObject.SetActive(false);
            lb_AwardTips.gameObject.SetActive(false);
        }
    }

    /** 设置玩家的快速赛模式的排名情况
     * */
    public void ShowResult(int selfRank, int luckCoin)
    {
        //打死了一个鱼，自动炮没有停下来
        if (BY_UIMediator.CreateInstance() != null && BY_UIMediator.CreateInstance().m_playMainPanel != null)
        {
            // Stops auto fire so it does not keep running behind the result panel.
            BY_UIMediator.CreateInstance().m_playMainPanel.SetStopAutoFire();
        }
        
        if (BY_PlaneInfoPanel.instance != null)
            BY_PlaneInfoPanel.instance.IsPausePropCdTime(0);//暂停主炮CD，不计时

        // The header text depends only on whether any lucky coins were won.
        if (luckCoin > 0)
        {
            lab_di_alert_top.text = TextLib.GetText("alert_668");
        }
        else
        {
            lab_di_alert_top.text = TextLib.GetText("alert_688");
        }

        m_iSelfRank =selfRank ;
        lab_self_ranknum.text = m_iSelfRank.ToString();
        // Prize ids and counts per rank come from the settings of the current room type.
        speedMatchAttri speedMatchAttri = BY_SpeedMatchProfile.GetSpeedMatchAttrByRoomType((int)(PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType);
        // Rank 1 maps to award slot 0; a rank of 0 or less, or past the configured list, has no
        // prize: id 0, count 0, as the table's unpaid ranks.
        int awardIndex = m_iSelfRank - 1;
        bool isListedRank = awardIndex >= 0 && awardIndex < speedMatchAttri.lisAwardNums.Count;
        int awardID = isListedRank ? speedMatchAttri.lisAwardIDs[awardIndex] : 0;
        int awardNum = isListedRank ? speedMatchAttri.lisAwardNums[awardIndex] : 0;

        // Lucky coins (prop 54) come first when present, e.g. rank 2 with 3 coins and a configured
        // count of 500 gives {{54, 3}, {id, 500}}; with no coins the single entry may be {0, 0}.
        if (luckCoin > 0 && awardNum > 0)
        {
            awardShowArr =new int[][] { new int[] { 54, luckCoin },new int[]{ awardID, awardNum } };
        }
        else if (luckCoin > 0)
        {
            awardShowArr = new int[][] { new int[] { 54, luckCoin }  };
        }
        else
        {
            awardShowArr = new int[][] { new int[] { awardID, awardNum } };
        }

        // The first slot always shows entry 0.
        GameTools.SetPicUISprite(spr_award_1, BY_PropManage.GetPropIconName(awardShowArr[0][0]), false);
        lab_award_1.text = awardShowArr[0][1].ToString();

        // With one entry, the first slot is centred at x = 200 and the second hidden; with two,
        // they sit at x = 125 and x = 287.
        if (awardShowArr.Length == 1)
        {
            Transform tlab_luckcoin = lab_award_1.transform.parent;
            tlab_luckcoin.localPosition = Tools.GetVector3(200, tlab_luckcoin.localPosition.y, tlab_luckcoin.localPosition.z);
            spr_award_2.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            Transform tlab_luckcoin = lab_award_1.transform.parent;
            tlab_luckcoin.localPosition = Tools.GetVector3(125, tlab_luckcoin.localPosition.y, tlab_luckcoin.localPosition.z);

            Transform tspr_award_2 = lab_award_2.transform.parent;
            tspr_award_2.localPosition = Tools.GetVector3(287, tspr_award_2.localPosition.y, tspr_award_2.localPosition.z);
            spr_award_2.transform.parent.gameObject.SetActive(true);
            GameTools.SetPicUISprite(spr_award_2, BY_PropManage.GetPropIconName(awardShowArr[1][0]), false);
            lab_award_2.text = awardShowArr[1][1].ToString();
        }

        // Sharing is offered only to non-pid-"4", non-guest players who earned a ranked prize,
        // which also decides where OK goes.
        if (BY_GlobalData.g_pid != ""+4 
            && !BY_GlobalData.IsGuest()
            && awardNum > 0)
        {
            share_btn.gameObject.SetActive(true);
            share_btn.transform.localPosition = vecArr[0];
            ok_btn.transform.localPosition = vecArr[1];
            lb_AwardTips.gameObject.SetActive(true);
        }
        else
        {
            share_btn.gameObject.SetActive(false);
            ok_btn.transform.localPosition = vecArr[2];
            lb_AwardTips.gameObject.SetActive(false);
        }
        // The award tip sits 80 units below the share button's position, whether that button is
        // visible or not.
        Vector3 tlb_AwardTipsPos = share_btn.transform.localPosition;
        tlb_AwardTipsPos.y -= 80f;
        lb_AwardTips.transform.localPosition = tlb_AwardTipsPos;

        // Room type, rank, the award tip flag and the coin count are stored globally; OnClick and
        // InvokeExit clear the flag and count.
        BY_GlobalData.g_iFastMatchRoomID = (int)(PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType;
        CPrint.printError("快速赛房间ID:" + BY_GlobalData.g_iFastMatchRoomID);
        BY_GlobalData.g_iFastMatchRank = m_iSelfRank;

        BY_GlobalData.g_bIsNeedFastMatchAwardTip = true;
        BY_GlobalData.fastMatchLuckCoinAwardCount = luckCoin;
        // Kept for the share request sent from OnClick.
        myAwardID = awardID;
        myAwardNum = awardNum;
        // Calls the base ShowUI directly, so the override's button and callback setup is not run
        // by this call.
        base.ShowUI(null);
    }

    /// <summary>
    /// UI_FastMatchExitTip exit
    /// </summary>
    private void InvokeExit(object go)
    {
        // Clears the pending award state before returning to the lobby, then destroys this panel.
        BY_GlobalData.g_bIsNeedFastMatchAwardTip = false;
        BY_GlobalData.fastMatchLuckCoinAwardCount = 0;
        fun_ReturnLobby();
        Happy_BuYu.GlobalVO.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FastMatchResult);
    }

    /// <summary>
    /// UI_FastMatchExitTip TryAgain
    /// </summary>
    private void TryAgain(object go)
    {
        InvokeExit(go);
        // Set after InvokeExit so the flag is raised once the panel is gone.
        isTryAgain = true;
    }

    private void LabReadMoreFormLib()
    {
        if (!isReadFromLib) return;

        GameTools.SetPicUISprite(spr_share_pic, "by_kg_cccg_btn_xt_", true);
        lab_ok_lib.text = TextLib.GetText("alert_667");
        lb_AwardTips.text = TextLib.GetText("alert_789");
        GameTools.SetPicUISprite(UI_top_zi, "by_kss_js_gxhddm", true);
    }

    private int myAwardID;
    private int myAwardNum;

    /// <summary>
    /// Only reset to false in ShowUI within this class.
    /// </summary>
    public static bool isShareZone;
}
