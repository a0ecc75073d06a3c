/*
 * Keeps the club chat in static state that outlives the panel: curCFriend holds the lines,
 * lastIndex and firstIndex bound the line numbers already held. ShowUI creates that state on first
 * use, draws what is held, then polls 153 at once and every LOOP_TIME seconds for lines past
 * lastIndex. Every answer goes through ReadLines. Answers to 152 and 153 go through AddNewLines,
 * which appends only lines past lastIndex and scrolls when the panel shows, or raises the red
 * point when it does not. Answers to 156 rebuild the list with older lines put in front.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon.Model.Msg;
using PokerUtil;
using Sdk;
using UnityEngine;

/// <summary>
/// 俱乐部留言板 ("195"): the club's chat lines, kept by the lobby server in order. Opening asks
/// for the newest lines (153), the panel asks again every few seconds while open, "more" asks
/// for older ones (156), send posts a line (152). Lines are drawn as FText bubbles (own lines
/// on the right) through curCFriend, whose friend is null for the club.
/// </summary>
public class UI_FactionChat : BY_BasePanel
{
    private const string TAG = "UI_FactionChat ";
    public const short MSG_CHAT_SEND = 152;
    public const short MSG_CHAT_LOOP = 153;
    public const short MSG_CHAT_FRONT = 156;
    /// <summary>
    /// Seconds, as InvokeRepeating takes them. It is both the delay before the first repeated poll
    /// and the gap between polls.
    /// </summary>
    private const float LOOP_TIME = 5f;

    /// <summary>
    /// Set in Awake and cleared in DestroyUI. Through CheckIsAtFactionChatUI, the static answer
    /// handlers use it to choose between scrolling the open panel and raising the red point.
    /// </summary>
    public static UI_FactionChat self;
    /// <summary>
    /// 自己的id: lines from it are drawn on the right
    /// </summary>
    public static int selfId;
    /// <summary>
    /// 有未读留言(俱乐部界面的红点)
    /// </summary>
    public static bool isShowRedPoint;
    /// <summary>
    /// 当前俱乐部的留言, null after leaving the club
    /// </summary>
    public static CFriend curCFriend;

    /// <summary>
    /// Both stay 0 until a line arrives, and ShowUI resets them only together with a new
    /// curCFriend. Being static, they survive HideUI and DestroyUI, so a reopened panel polls on
    /// from the last line it held.
    /// </summary>
    private static int lastIndex;       //已收到的最新留言序号
    private static int firstIndex;      //已收到的最早留言序号

    public UIButton close_btn;
    public UIButton send_btn;
    public UIButton more_btn;
    public UIInput chat_Input;
    public UIScrollView chat_sw;
    public UIGrid chat_grid;

    private GameObject tm_Chat_L_clone;
    private GameObject tm_Chat_R_clone;

    [StructLayout(LayoutKind.Sequential)]
    public class ChatSendReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        [MyAttribute(ConstLen.LEN_256)]
        public string szContent = string.Empty;
    }

    /// <summary>
    /// 153 asks for the lines after iIndex, 156 for the lines before it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ChatListReqDef
    {
        public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        public int iIndex;
    }

    /// <summary>Followed by iNum ChatLineDef, oldest first.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public class ChatListResDef
    {
        public int iResult;
        public int iNum;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class ChatLineDef
    {
        public int iIndex;
        public int iUserId;
        [MyAttribute(ConstLen.LEN_64)]
        public string szName = string.Empty;
        public int iVipLv;
        [MyAttribute(ConstLen.LEN_256)]
        public string szHeadUrl = string.Empty;
        [MyAttribute(ConstLen.LEN_256)]
        public string szContent = string.Empty;
    }

    public override void Awake()
    {
        self = this;
        base.Awake();
        // A missing template child makes .gameObject throw here. The templates are hidden so that
        // only their copies show in the grid.
        tm_Chat_L_clone = transform.FindChild("tm_Chat_L_clone").gameObject;
        tm_Chat_R_clone = transform.FindChild("tm_Chat_R_clone").gameObject;
        tm_Chat_L_clone.SetActive(false);
        tm_Chat_R_clone.SetActive(false);
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        selfId = BY_GlobalData.m_iUserId;
        // Opening counts as reading, so the red point is cleared and the club panel's badge is
        // refreshed at once.
        isShowRedPoint = false;
        if (UI_Faction.self != null)
        {
            UI_Faction.self.SetFactionChatRedPoint();
        }
        // A static width, so it holds for every FText laid out after this call.
        FText.rowW = 400;
        chat_Input.value = string.Empty;
        // On first open, or once curCFriend has been set to null, the indices restart at 0, so the
        // first poll asks from the very start.
        if (curCFriend == null)
        {
            curCFriend = new CFriend();
            lastIndex = 0;
            firstIndex = 0;
        }
        curCFriend.AddAllChatToPanel();
        UpdateList();
        // One poll now and one every LOOP_TIME seconds after. HideUI and DestroyUI cancel the
        // repeat by the same method name string, so the name must stay in step with the method.
        SendMsg_GetChatLoop();
        InvokeRepeating("SendMsg_GetChatLoop", LOOP_TIME, LOOP_TIME);
        PlayUIOpenVClose(0);
    }

    public override void HideUI()
    {
        CancelInvoke("SendMsg_GetChatLoop");
        if (curCFriend != null)
        {
            curCFriend.Clear_TextList();
        }
        base.HideUI();
        // Deactivating makes CheckIsAtFactionChatUI false, so lines that arrive later set the red
        // point instead of scrolling.
        gameObject.SetActive(false);
    }

    public override void DestroyUI()
    {
        CancelInvoke("SendMsg_GetChatLoop");
        if (curCFriend != null)
        {
            curCFriend.Clear_TextList();
        }
        base.DestroyUI();
        // Clearing self keeps the static handlers from reaching a destroyed panel.
        self = null;
    }

    public static bool CheckIsAtFactionChatUI()
    {
        return self != null && self.gameObject.activeSelf;
    }

    /// <summary>
    /// A pooled bubble (chat_L / chat_R) or a new one from the template.
    /// </summary>
    public GameObject GetClone(int type)
    {
        // Type 0 gives a left bubble; any other value gives a right one.
        string poolName = type == 0 ? "chat_L" : "chat_R";
        Transform child = chat_grid.transform.FindChild(poolName);
        // An inactive child under the pool name is reused. A missing or active one means a fresh
        // copy of the template under the grid.
        if (child == null || child.gameObject.activeSelf)
        {
            child = Tools.Instantiate(type == 0 ? tm_Chat_L_clone : tm_Chat_R_clone, chat_grid.transform, Vector3.zero, Vector3.one).transform;
        }
        // The rename means the same object is not found under the pool name on the next call.
        child.name = type == 0 ? "chat_0_L" : "chat_0_R";
        return child.gameObject;
    }

    protected override void OnClick(GameObject go)
    {
        if (go == close_btn.gameObject)
        {
            PlayUIOpenVClose(1, "HideUI");
        }
        else if (go == send_btn.gameObject)
        {
            if (UI_Chat.IsBanMsgTime())
            {
                return;
            }
            string content = chat_Input.value;
            // An empty input sends nothing. Text made only of spaces still goes out.
            if (string.IsNullOrEmpty(content))
            {
                return;
            }
            // The line is not drawn here. It shows only when the 152 answer comes back through
            // HandleInfoRes.
            chat_Input.value = string.Empty;
            SendMsg_Chat(BY_GlobalData.MaskWork(content));
        }
        else if (go == more_btn.gameObject)
        {
            if (firstIndex > 1)
            {
                ChatListReqDef req = new ChatListReqDef();
                req.iIndex = firstIndex;
                BY_LbHttpMsgReq.HttpSendMsg(MSG_CHAT_FRONT, req, false);
            }
        }
    }

    /// <summary>
    /// Scrolls so the newest bubble shows (four fit).
    /// </summary>
    private void UpdateList()
    {
        int bubbleCount = curCFriend.fTextList.Count;
        // Four bubbles fit, so the view moves up one row per bubble past four. With 7 bubbles, y =
        // 3 × FText.rowH; with 4 or fewer, y is 0.
        float y = bubbleCount > 4 ? FText.rowH * (bubbleCount - 4) : 0;
        SpringPanel.Begin(chat_sw.gameObject, new Vector3(0, y, 0), 100f);
    }

    public static void SendMsg_Chat(string content)
    {
        ChatSendReqDef req = new ChatSendReqDef();
        req.szContent = content;
        BY_LbHttpMsgReq.HttpSendMsg(MSG_CHAT_SEND, req, true);
    }

    public void SendMsg_GetChatLoop()
    {
        ChatListReqDef req = new ChatListReqDef();
        // Asks only for lines after the newest one held. The answer goes to
        // HandleInfoRes_GetChatLoop.
        req.iIndex = lastIndex;
        BY_LbHttpMsgReq.HttpSendMsg(MSG_CHAT_LOOP, req, false);
    }

    private static List<ChatLineDef> ReadLines(byte[] pMsg)
    {
        List<ChatLineDef> lines = new List<ChatLineDef>();
        // A null or empty body and a nonzero iResult both give an empty list, so callers add
        // nothing.
        if (pMsg == null || pMsg.Length <= 0)
        {
            return lines;
        }
        int offset = 0;
        ChatListResDef res = XConvert.ToObject<ChatListResDef>(pMsg, ref offset);
        if (res.iResult != 0)
        {
            CPrint.printError(TAG + "iResult=" + res.iResult);
            return lines;
        }
        // Each ToObject moves offset past the record it reads, so the lines are read one after
        // another right behind the head.
        for (int i = 0; i < res.iNum; i++)
        {
            lines.Add(XConvert.ToObject<ChatLineDef>(pMsg, ref offset));
        }
        return lines;
    }

    private static FText.FContent ToContent(ChatLineDef line)
    {
        // Names and text from every sender are masked as they come in, including lines this client
        // already masked on sending.
        return new FText.FContent(line.iUserId, MaskWordNew.MaskWork(line.szName), line.iVipLv, line.szHeadUrl, MaskWordNew.MaskWork(line.szContent));
    }

    /// <summary>
    /// Appends the lines newer than the last one held.
    /// </summary>
    private static void AddNewLines(List<ChatLineDef> lines)
    {
        if (curCFriend == null)
        {
            // An answer can come before the panel was ever opened. The lines are then kept for the
            // next open.
            curCFriend = new CFriend();
        }
        bool isNew = false;
        for (int i = 0; i < lines.Count; i++)
        {
            if (lines[i].iIndex <= lastIndex)
            {
                continue;
            }
            // The first line ever received also sets the oldest bound, which the "more" button
            // later asks before.
            if (firstIndex == 0)
            {
                firstIndex = lines[i].iIndex;
            }
            lastIndex = lines[i].iIndex;
            curCFriend.AddChatToListPanel(ToContent(lines[i]));
            isNew = true;
        }
        if (!isNew)
        {
            return;
        }
        if (CheckIsAtFactionChatUI())
        {
            self.UpdateList();
        }
        else
        {
            isShowRedPoint = true;
            if (UI_Faction.self != null)
            {
                UI_Faction.self.SetFactionChatRedPoint();
            }
        }
    }

    /// <summary>
    /// 152: the line just posted (and any posted since the last loop).
    /// </summary>
    public static void HandleInfoRes(byte[] pMsg)
    {
        AddNewLines(ReadLines(pMsg));
    }

    /// <summary>
    /// 153: the lines after lastIndex.
    /// </summary>
    public static void HandleInfoRes_GetChatLoop(byte[] pMsg)
    {
        AddNewLines(ReadLines(pMsg));
    }

    /// <summary>
    /// 156: older lines, put before the ones held; every bubble is laid out again.
    /// </summary>
    public static void HandleInfoRes_Front(byte[] pMsg)
    {
        List<ChatLineDef> lines = ReadLines(pMsg);
        // With nothing to add, the list and its layout stay untouched.
        if (curCFriend == null || lines.Count <= 0)
        {
            return;
        }
        curCFriend.Clear_TextList();
        for (int i = lines.Count - 1; i >= 0; i--)
        {
            if (lines[i].iIndex >= firstIndex)
            {
                continue;
            }
            firstIndex = lines[i].iIndex;
            curCFriend.fTextList.Insert(0, new FText(ToContent(lines[i])));
        }
        // Lays all bubbles out again. UpdateList is not called here, so this code does not move
        // the view.
        curCFriend.AddAllChatToPanel();
    }
}
