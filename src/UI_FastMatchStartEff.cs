/*
 * Plays the quick-match start effect as a panel. ShowUI schedules the "321" sound after 0.3 s, and
 * that sound schedules "go" 3 s later. In a fast-match room ShowUI also schedules the sit-down 5 s
 * after showing, so the sounds land at 0.3 s and 3.3 s and the seat request at 5 s.
 * InvokeOnSitDown marks the table as in a fast-match turn, sends the sit-down request for the
 * chosen table, starts the ranking countdown and hides this panel.
 */
using Happy_BuYu;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.BaseBusiness;
using PokerCommon.Music;
using PokerCommon.Util;
using UnityEngine;


public class UI_FastMatchStartEff : BY_BasePanel
{
    private const string TAG = "UI_FastMatchStartEff ";
    private const string pfbName = "UI_FastMatchStartEff";
    public static UI_FastMatchStartEff self;

    public UISprite start;

    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void Start()
    {
        base.Start();
    }
    protected override void OnClick(GameObject go)
    {
        CPrint.printString("UI_FastMatchStartEff OnClick() go=" + go.name);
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

    public override void ShowUI(System.Object objEx)
    {
        base.ShowUI(objEx);
        // Cancelling first keeps a repeated ShowUI from queuing the countdown sound twice; the
        // other scheduled calls do the same.
        CancelInvoke("PlayMusic321");
        this.Invoke("PlayMusic321", 0.3f);
        EffEndDo();
    }

    private void PlayMusic321()
    {
        MusicManage.PlayMusicByNum("readygo_321");
        CancelInvoke("PlayMusicGo");
        this.Invoke("PlayMusicGo", 3);
    }

    private void PlayMusicGo()
    {
        MusicManage.PlayMusicByNum("readygo_go");
    }

    private void EffEndDo()
    {
        BY_GameGlobalParam gameGlobalParam = GDUtil.globalParams as BY_GameGlobalParam;
        if (gameGlobalParam.m_bIsFastMatchRoom)
        {
            CancelInvoke("InvokeOnSitDown");
            this.Invoke("InvokeOnSitDown", 5);
        }
    }

    private void InvokeOnSitDown()
    {
        CancelInvoke("InvokeOnSitDown");
        BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem; ;
        // The table is flagged before the sit-down request is sent.
        tableItem.m_bIsInFastMatchTurn = true;
        BaseSendMsg.SendSitDownReq(GDUtil.globalParams.m_strKey, BY_GlobalData.g_iChooseTableNum);
        UI_FastMatchRanking.self.StartCountdown();
        Debug.Log("UI_FastMatchStartEff SendSitDownReq tableNum=" + BY_GlobalData.g_iChooseTableNum);

        // Hides this panel by its own UI id once the sit-down is sent.
        UIManager.HideUI(Num);
    }

    private void LabReadMoreFormLib()
    {
        if (!isReadFromLib)
        {
            return;
        }

        PicLib.SetUISpriteByName(start, "by_kss_bsks");
    }

}
