/*
 * Runs the chat panel. The send button or the Enter key masks the typed text and sends it through
 * the local player's node, and AddChat later shows each message as a label in a grid. Labels are
 * capped at 30 in a queue, with the oldest reused when it is full. Each label's text ends with a
 * marker plus the sender's user ID, so Clear_ChatByRoleId can find and destroy one player's lines.
 * m_bAlreadyChat blocks a second send until AddChat receives a line for the local player's seat.
 * Refresh repositions the grid and springs the scroll panel toward the newest lines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Happy_BuYu.UITool;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

public class UI_Chat : BY_BasePanel
{
    const string TAG = "UI_Chat ";
    /// <summary>
    /// Set in Awake and cleared in DestroyUI, so LoadUI opens the panel only when no instance
    /// exists.
    /// </summary>
    public static UI_Chat self;
    private bool g_bIsInput = false;


    public UIButton send_btn; //聊天发送按钮
    public UIButton exit_btn; //退出聊天界面按钮

    public UIInput chat_Input; //输入框
    public UILabel user_name_lab; //用户名
    public UIGrid log_grid; //记录列表
    public UIPanel chat_log_Panel;


    public UISprite spr_send_font;
    public UILabel lab_title;

    private int m_iLogNum = 0;//记录数
    /// <summary>
    /// Set when a message is sent and cleared when AddChat gets a line for the local seat or the
    /// panel reopens; while set, further sends are ignored.
    /// </summary>
    private bool m_bAlreadyChat = false;
    private readonly int m_iLogItemMaxCount = 30;
    private Queue<GameObject> m_queChatContent = new Queue<GameObject>();

    /// <summary>
    /// Goes between the message text and the sender ID at the end of each label; because the ID is
    /// appended last, a message that itself contains the marker still leaves the ID as the final
    /// piece after a split.
    /// </summary>
    private string splitStr = "#split#";
    private string splitColor = "[115458]";

    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void HideUI()
    {
        base.HideUI();
        gameObject.SetActive(false);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);

        g_bIsInput = false;
        user_name_lab.gameObject.SetActive(false);

        if (objEx != null)
        {
            // When given, objEx must be a boxed bool: true opens the panel and false hides it.
            bool bIsShowPanel = (bool)objEx;
            ShowPanel(bIsShowPanel);
        }

        LabReadMoreFormLib();
    }

    public static void LoadUI()
    {
        if (null == self)
        {
            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FishScene_Chat, false);
        }
    }


    /// 显示And隐藏widget
    private void ShowPanel(bool bIsShow)
    {
        if (bIsShow)
        {
            chat_log_Panel.gameObject.SetActive(true);
            g_bIsInput = true;
            m_bAlreadyChat = false;
            gameObject.SetActive(true);
            PlayUIOpenVClose(0);
            Refresh();

            chat_Input.value = string.Empty;
            chat_Input.label.text = TextLib.GetText("alert_128");
        }
        else
        {
            chat_log_Panel.gameObject.SetActive(false);
            g_bIsInput = false;
            PlayUIOpenVClose(1, "HideUI");
        }
    }





    /// 按钮点击事件
    protected override void OnClick(GameObject go)
    {
        if (go == send_btn.gameObject)
        {
            if (IsBanMsgTime())
            {
                return;
            }

            // Empty input is dropped, as is any send while an earlier one has not yet come back
            // through AddChat.
            if (chat_Input.value == string.Empty || m_bAlreadyChat)
            {
                return;
            }

            m_bAlreadyChat = true;

            string sendChatContext = chat_Input.value;

            //聊天屏蔽字处理

            sendChatContext = Happy_BuYu.GlobalVO.BY_GlobalData.MaskWork(sendChatContext);

            ((BY_GamePlayerNode)GDUtil.myPlay).SendChatReq(sendChatContext);

            chat_Input.value = string.Empty;
            chat_Input.label.text = TextLib.GetText("alert_128");
            return;
        }
        else if (go == exit_btn.gameObject)
        {
            ShowPanel(false);
            return;
        }
    }

    public bool GetIsInPut()
    {
        return g_bIsInput;
    }


    /// 添加聊天
    public void AddChat(int cPos, string szChatContent)
    {
        BY_GamePlayerNode node = GDUtil.tableItem.m_ArrSPlayers[cPos] as BY_GamePlayerNode;

        if (node == null || szChatContent == null)
        {
            return;
        }

        GameObject objChatContent = null;
        // At 30 labels the oldest one is taken off the front and reused, then enqueued again at
        // the back, so the count never grows past the cap.
        if (m_queChatContent.Count >= m_iLogItemMaxCount)
        {
            objChatContent = m_queChatContent.Dequeue();
        }
        else
        {
            // user_name_lab is kept hidden and serves only as the template that each new line is
            // cloned from.
            objChatContent = Instantiate(user_name_lab.gameObject) as GameObject;
        }

        string sTempName = string.Empty;

        // A second nickname wins if it is non-empty; otherwise the local player sees their own
        // name in full, and everyone else's is shortened.
        if (node.m_strNickName2.Length > 0)
        {
            sTempName = Happy_BuYu.GlobalVO.MaskWordNew.MaskWork(node.m_strNickName2);
        }
        else if (((BY_GamePlayerNode)GDUtil.myPlay).m_iDisplayPos == node.m_iDisplayPos)
        {
            sTempName = Happy_BuYu.GlobalVO.MaskWordNew.MaskWork(node.m_strNickName);
        }
        else
        {
            // Spaces and NUL characters are removed, and then the first two and last two
            // characters are kept, e.g. "Ann Lee" becomes "AnnLee" and shows as "An**ee", while
            // "A" shows as "A**". The cleaned name is written back to the node.
            char[] temChars = node.m_strNickName.ToCharArray();
            List<char> chs = new List<char>();
            for (int i = 0; i < temChars.Length; i++)
            {
                if (temChars[i] == ' ' || temChars[i] == '\0')
                {
                    continue;
                }
                chs.Add(temChars[i]);
            }
            node.m_strNickName = new string(chs.ToArray());
            int len = node.m_strNickName.Length;
            sTempName = len < 2 ? node.m_strNickName + "**" : node.m_strNickName.Substring(0, 2) + "**" + node.m_strNickName.Substring(len - 2, 2);

        }

        // The resulting text is "[ffff5a]name : [-]text" + splitColor + splitStr + userID;
        // escaping stops names and messages from being read as NGUI markup.
        objChatContent.GetComponent<UILabel>().text = "[ffff5a]" + NGUIText.EscapeSymbols(sTempName) + " : [-]" + NGUIText.EscapeSymbols(szChatContent) + splitColor + splitStr + node.m_iUserID;

        if (cPos == ((BY_GamePlayerNode)GDUtil.myPlay).m_iTableNumExtra)
        {
            m_bAlreadyChat = false;
        }

        // Names follow the running count, which keeps increasing even when labels are reused.
        objChatContent.name = m_iLogNum.ToString();
        objChatContent.transform.parent = log_grid.transform;
        objChatContent.transform.localScale = new Vector3(1, 1, 1);
        objChatContent.SetActive(true);
        m_queChatContent.Enqueue(objChatContent);
        m_iLogNum++;
        if (this.gameObject.activeSelf)
        {
            Refresh();
        }
    }

    void Refresh()
    {
        log_grid.Reposition();
        int y = 0;
        // With more than 7 lines the offset grows 31 per extra line, e.g. 10 lines give (10-7)*31
        // = 93. Past 30 lines it stays at 711, and with 7 or fewer lines the panel does not move.
        if (m_iLogNum > m_iLogItemMaxCount)
        {
            y = 711;
        }
        else if (m_iLogNum > 7)
        {
            y = (m_iLogNum - 7) * 31;
        }

        if (y > 0)
        {
            SpringPanel.Begin(chat_log_Panel.gameObject, new Vector3(0, y, 0), 100);
        }
    }

    void Update()
    {
        // Enter works like clicking send, so the same ban, empty-input and pending-send checks
        // apply.
        if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            this.OnClick(send_btn.gameObject);
        }
    }

    private void LabReadMoreFormLib()
    {

        // Title, prompt and send sprite are replaced only when isReadFromLib is set.
        if (!isReadFromLib) return;

        lab_title.text = TextLib.GetText("alert_486");
        chat_Input.label.text = TextLib.GetText("alert_128");
        GameTools.SetPicUISprite(spr_send_font, "by_hy_chat_btn_send");
    }

    /// <summary>
    /// 若已经禁言, 则弹出提示框,并返回true
    /// </summary>
    public static bool IsBanMsgTime()
    {
        var mainRole = PokerCommon.Util.GDUtil.myPlay;
        if (mainRole.banMsgTime > BY_GlobalData.GetServerTime())
        {
            var str禁言时间 = Sdk.Tools.UnityTimeToFormat(mainRole.banMsgTime, "yyyy-MM-dd hh:mm:ss");
            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_574", str禁言时间), TextLib.GetText("alert_001"), null, false, null);
            return true;
        }
        else
            return false;

    }

    public void Clear_ChatByRoleId(int id)
    {
        if (id <= 0 || log_grid == null)
            return;
        List<GameObject> goss = new List<GameObject>();

        Transform ct = log_grid.transform;
        // Matches are collected first and destroyed after the loop, because destroying children
        // inside it would shift the indices being walked.
        for (int i = 0; i < ct.childCount; i++)
        {

            UILabel mlabel = ct.GetChild(i).GetComponent<UILabel>();
            string[] strArr = Sdk.Tools.splitStr(mlabel.text, splitStr);
            if (strArr != null && strArr.Length > 1)
            {
                int roleId;
                if (!int.TryParse(strArr[strArr.Length - 1], out roleId))
                {
                    continue;
                }
                if (id == roleId)
                {
                    goss.Add(mlabel.gameObject);
                }

            }
        }

        // The queue is rebuilt without the removed labels so AddChat never reuses a destroyed
        // object.
        Queue<GameObject> kept = new Queue<GameObject>();
        foreach (GameObject q in m_queChatContent)
        {
            if (!goss.Contains(q))
            {
                kept.Enqueue(q);
            }
        }
        m_queChatContent = kept;
        for (int i = 0; i < goss.Count; i++)
        {
            DestroyImmediate(goss[i]);
        }
        goss.Clear();

        if (gameObject.activeSelf)
        {
            Refresh();
        }
    }
}
