using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon.Model.Msg;

///<summary>
///登录公告 (UI 148): the game notices shown once after log in, first of the lobby's opening
///panels (LoginGameOpenUI); closing it, or having nothing to show, goes on to the next one.
///The notices come with the lobby reply 0x0e, asked for at the login scene's start (SendInfoReq).
///</summary>
public class UI_LoginNotice : BY_BasePanel
{
    const string TAG = "UI_LoginNotice ";

    [StructLayout(LayoutKind.Sequential)]
    public class LoginNoticeReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();   // 通用消息头
    }

    [StructLayout(LayoutKind.Sequential)]
    public class LoginNoticeResDef
    {
        public int iResult;
        public int iNoticeNum;                      // 后面的公告条数
    }

    [StructLayout(LayoutKind.Sequential)]
    public class GameNoticeDef
    {
        public int iNoticeId;
        [MyAttribute(ConstLen.LEN_64)]
        public string szTitle = string.Empty;
        [MyAttribute(ConstLen.LEN_512)]
        public string szContent = string.Empty;
    }

    public static UI_LoginNotice self;

    /// <summary>
    /// 游戏公告
    /// </summary>
    public static List<GameNoticeDef> gameNoticeList = new List<GameNoticeDef>();

    private const string key_ReadNotice = "BY_readNotice";

    public UILabel lab_Title;
    public UILabel lab_Content;
    public UIButton btn_close;

    /// <summary>
    /// 是否由登录后的依次打开界面打开
    /// </summary>
    private bool isFromLoginSort;

    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void ShowUI(object objEx)
    {
        isFromLoginSort = objEx is int && (int)objEx == 1;
        if (gameNoticeList.Count <= 0)
        {
            Close();
            return;
        }
        base.ShowUI(objEx);
        GameNoticeDef notice = gameNoticeList[0];
        lab_Title.text = notice.szTitle;
        lab_Content.text = notice.szContent;
        PlayerPrefs.SetInt(key_ReadNotice + BY_GlobalData.m_iUserId, notice.iNoticeId);
        PlayerPrefs.Save();
        // Read: the right bar's red point is asked again, from the activities' progress once fetched, else the lobby's count.
        UI_Lb_Right.self.SetActivityRedDotTag(GameRedPointAndReSendAct.isHaveSendGetActivityProgress ? Happy_BuYu.CustomActivity.UI_CustomizeActivity.CheckRedDot() : GameRedPointAndReSendAct.customActi > 0);
    }

    /// <summary>
    /// Closed (its button, or nothing to show): the lobby's opening panels go on when they opened it.
    /// Hidden with the lobby's panels (entering a fishing room, logging out), they do not.
    /// </summary>
    void Close()
    {
        HideUI();
        if (isFromLoginSort)
        {
            isFromLoginSort = false;
            LoginGameOpenUI.OpenSortUI();
        }
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    protected override void OnClick(GameObject go)
    {
        if (go == btn_close.gameObject)
        {
            Close();
        }
    }

    /// <summary>
    /// 0x0e 公告请求
    /// </summary>
    public static void SendInfoReq()
    {
        BY_LbHttpMsgReq.HttpSendMsg(0x0e, new LoginNoticeReqDef(), false);
    }

    /// <summary>
    /// 0x0e 公告回应
    /// </summary>
    public static void HandleInfoRes(byte[] pMsg)
    {
        int offset = 0;
        LoginNoticeResDef res = XConvert.ToObject<LoginNoticeResDef>(pMsg, ref offset);
        if (CPrint.isPrint) Debug.Log(TAG + "公告 iResult=" + res.iResult + ",num=" + res.iNoticeNum);
        if (res.iResult != 0)
        {
            return;
        }
        gameNoticeList.Clear();
        for (int i = 0; i < res.iNoticeNum; i++)
        {
            gameNoticeList.Add(XConvert.ToObject<GameNoticeDef>(pMsg, ref offset));
        }
    }

    /// <summary>
    /// 有没读过的公告时显示红点
    /// </summary>
    public static bool CheckIsShowRedPoint_all()
    {
        return gameNoticeList.Count > 0
            && PlayerPrefs.GetInt(key_ReadNotice + BY_GlobalData.m_iUserId, 0) != gameNoticeList[0].iNoticeId;
    }
}
