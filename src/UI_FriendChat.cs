/*
 * Builds the chat bubbles of a friend chat panel. FText splits a message into segments with
 * GetDStr, then lays them out inside a bubble as text labels and face sprites, wrapping lines at
 * rowW. Bubble objects and their labels and sprites are pooled by name: idle ones are called
 * chat_L or chat_R, label or sprite, they are renamed when taken, and RemoveFText and the panel's
 * Clear rename them back so FindChild finds them again. UI_FriendChat keeps the friend buttons on
 * the left, hands out bubble objects through GetClone and scrolls to the newest message.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using Sdk;
using UnityEngine;

public class FText
{
    private const string TAG = "FText ";
    public int type;


    public FContent fContent;


    public GameObject clone;


    public UITexture headTex;
    public UILabel lab_Name;
    public UILabel lab_vip;
    public GameObject lab_clone;
    public GameObject spr_clone;
    public Transform tm_parent;
    public UISprite spr_bg;

    public string[][] chatArr;

    /// <summary>
    /// x is the left edge of every line, 33 for left bubbles and -33 for right ones; y drops by h
    /// (22) for each wrapped line, and w is the width used so far on the current line.
    /// </summary>
    public float x = 33.0f;
    public float y = 0;
    public int w = 0;
    public int h = 22;
    /// <summary>
    /// Static and shared by all bubbles: rowH spaces bubbles vertically, and rowW is the wrap
    /// width, set back to 400 in ShowUI.
    /// </summary>
    public static int rowH = 90;
    public static int rowW = 400;

    /// <summary>
    /// Scratch vector reused for every position set; only x and y change after the constructor
    /// zeroes z.
    /// </summary>
    public Vector3 v;

    public FText(FContent fContent)
    {
        this.fContent = fContent;

        this.chatArr = GetDStr(fContent.content);
        if (this.chatArr == null)
        {
            this.chatArr = new string[0][];
        }

        v.z = 0;
    }


    /// <summary>
    /// Runs after construction. fromType 0 takes a bubble from UI_FriendChat using the current
    /// type; fromType 1 takes one from UI_FactionChat and sets type to 1, the right side, for the
    /// local player's own messages.
    /// </summary>
    public void Init(int index, int fromType)
    {
        GameObject clone = null;
        if (fromType == 0)
        {
            clone = UI_FriendChat.self.GetClone(this.type);
        }
        else if (fromType == 1)
        {
            this.type = (this.fContent.id == UI_FactionChat.selfId)? 1 : 0;
            clone = UI_FactionChat.self.GetClone(this.type);
        }

        if (this.type == 0)
        {
            // The trailing L or R is what Clear reads to return the object to the chat_L or chat_R
            // pool.
            clone.name = "chat_" + index + "_L";
        }
        else
        {
            clone.name = "chat_" + index + "_R";
        }
        this.clone = clone;

        Vector3 pos = new Vector3();
        pos.x = 0;
        // Bubbles stack downward by rowH; index 3 sits at y = -270.
        pos.y = -rowH * index;
        pos.z = 0;
        this.clone.transform.localPosition = pos;

        if (this.type == 1)
        {
            x = -33;
        }
        else
        {
            x = 33;
        }

        y = 0;

        Transform tm_cloneTrasform = this.clone.transform;
        // These child paths must exist in the bubble prefab, since GetComponent is called on the
        // FindChild result directly.
        this.headTex = tm_cloneTrasform.FindChild("tm/head_sprBg/head_tex").GetComponent<UITexture>();

        this.lab_clone = tm_cloneTrasform.FindChild("tm/spr_contentBg/lab_clone").gameObject;
        this.spr_clone = tm_cloneTrasform.FindChild("tm/spr_contentBg/spr_clone").gameObject;
        this.tm_parent = tm_cloneTrasform.FindChild("tm/spr_contentBg");

        this.lab_Name = tm_cloneTrasform.FindChild("tm/lab_Name").GetComponent<UILabel>();
        this.lab_vip = tm_cloneTrasform.FindChild("tm/head_sprBg/spr_vip/lab_vip").GetComponent<UILabel>();
        this.spr_bg = this.tm_parent.GetComponent<UISprite>();

        // Own messages reuse the head texture already shown in the top bar instead of downloading
        // it.
        if (UI_FactionChat.selfId == this.fContent.id)
        {
            if (UI_Lb_Top.self != null && UI_Lb_Top.self.tex_RoleHead != null)
            {
                this.headTex.mainTexture = UI_Lb_Top.self.tex_RoleHead.mainTexture;
            }
        }
        else
        {
            FriendManage.DownloadFriendHead(this.fContent.url, null, this.headTex, null);
        }
        this.lab_Name.text = fContent.name + " " + fContent.id;
        this.lab_vip.text = fContent.vipLv.ToString();
        this.lab_vip.transform.parent.gameObject.SetActive(fContent.vipLv > 0);

        this.SetChatDictionary();
        // y below zero means at least one line wrapped: every content child moves up 10, and the
        // background takes the full width, 400 + 50 = 450. A single line uses its own width plus
        // 50.
        if (y < 0)
        {
            for (int i = 0; i < tm_parent.childCount; i++)
            {
                Transform child = tm_parent.GetChild(i);

                v.x = child.localPosition.x;
                v.y = child.localPosition.y + 10;
                child.localPosition = v;
            }
            this.spr_bg.width = rowW + 50;
        }
        else
        {
            this.spr_bg.width = w + 50;
        }

        this.clone.SetActive(true);
    }


    /// <summary>
    /// Lays out the segments in order from the start of the first line. Text segments ("1") go
    /// through AddTextToDic; face segments ("2") take a pooled sprite and show the sprite named
    /// zs_ite plus the three-character code.
    /// </summary>
    public void SetChatDictionary()
    {
        w = 0;
        y = 0;
        for (int index = 0; index < this.chatArr.Length; index++)
        {
            string[] arr = this.chatArr[index];
            if (arr[0].Equals("1"))
            {
                // An idle pooled label is named label; AddTextToDic renames the one taken, so the
                // next lookup finds another one or makes a new copy of lab_clone.
                Transform lab_con = tm_parent.FindChild("label");
                if (lab_con == null)
                {
                    lab_con = Tools.Instantiate(lab_clone, tm_parent, Vector3.zero, Vector3.one).transform;
                }
                UILabel lab = lab_con.GetComponent<UILabel>();

                AddTextToDic(lab, arr[1], index);                
            }
            else if (arr[0].Equals("2"))
            {
                Transform spr_con = tm_parent.FindChild("sprite");
                if (spr_con == null)
                {
                    spr_con = Tools.Instantiate(spr_clone, tm_parent, Vector3.zero, Vector3.one).transform;
                }
                UISprite faceSprite = spr_con.GetComponent<UISprite>();
                faceSprite.spriteName = "zs_ite" + arr[1];
                faceSprite.name = "spr_" + index;

                w += faceSprite.width;
                // A face that pushes the line past rowW starts a new line: w restarts at the face
                // width and y drops by h.
                if (w > rowW)
                {
                    w = faceSprite.width;
                    y -= h;
                }

                // Sprites are centred, so x is shifted back by half a width; with x = 33 and a
                // 30-wide face on an empty line, w becomes 30 and v.x = 33 + 30 - 15 = 48.
                v.x = x + w - faceSprite.width / 2;
                v.y = y;
                faceSprite.transform.localPosition = v;

                faceSprite.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Places one text segment at the current write position. If it fits, the label goes at x + w
    /// and w advances by its width. Otherwise the text is shortened one character at a time until
    /// the prefix fits, and the remainder goes into a second label at the start of the next line,
    /// with w set to that label's width; the remainder is not split again. With w = 350 and rowW =
    /// 400, for example, the prefix may be at most 50 wide.
    /// </summary>
    public void AddTextToDic(UILabel lab, string srcStr, int index)
    {
        int w = this.w;
        lab.text = srcStr;
        int labW = Tools.GetUILabelW(lab);
        if (w + labW > rowW)
        {
            String str = srcStr;
            int i = 0;
            while (str.Length > 0)
            {
                i++;
                // When even a single character won't fit, this shortens to an empty string and the
                // whole run goes on the next line.
                str = str.Substring(0, str.Length - 1);
                lab.text = str;
                labW = Tools.GetUILabelW(lab);
                if (w + labW <= rowW)
                {
                    break;
                }
            }
            lab.text = str;
            // Renaming the first label before the next FindChild("label") keeps that lookup from
            // returning the same object.
            lab.name = "lab_" + index;

            v.x = x + w;
            v.y = y;
            lab.transform.localPosition = v;
            lab.gameObject.SetActive(true);

            Transform lab_con = tm_parent.FindChild("label");
            if (lab_con == null)
            {
                lab_con = Tools.Instantiate(lab_clone, tm_parent, Vector3.zero, Vector3.one).transform;
            }
            lab = lab_con.GetComponent<UILabel>();
            lab.text = srcStr.Substring(str.Length, srcStr.Length - str.Length);
            // Any name starting with lab_ is what RemoveFText sends back to the label pool.
            lab.name = "lab_" + 2;

            y -= h;

            v.x = x;
            v.y = y;
            lab.transform.localPosition = v;
            lab.gameObject.SetActive(true);

            this.w = Tools.GetUILabelW(lab);
        }
        else
        {
            lab.name = "lab_" + index;
            v.x = x + this.w;
            v.y = y;
            lab.transform.localPosition = v;
            lab.gameObject.SetActive(true);

            this.w += labW;
        }
    }


    /// <summary>
    /// Splits a message into segments: ["1", text, colour] for text and ["2", code] for a face
    /// written as a slash plus three characters. Each pass finds the earliest of "&lt;color=",
    /// "&lt;/color&gt;" and "/", emits any text before it and then consumes the marker. Returns
    /// null for null or empty input, and stops after 20 passes, leaving whatever remains unparsed.
    /// For example, "hi/001" gives ["1","hi",""] and then ["2","001"].
    /// </summary>
    public static string[][] GetDStr(string str)
    {
        if (string.IsNullOrEmpty(str))
        {
            return null;
        }

        string[][] arrArr = null;
        string subStr = str;
        string subColor = string.Empty, color = string.Empty;

        int i = 0;
        while (true)
        {
            if (subStr.Length <= 0)
            {
                break;
            }

            i++;
            if (i > 20)
            {
                break;
            }

            int subsColorNew = subStr.IndexOf("<color=");
            int subsColor = subStr.IndexOf("</color>");
            int subsIndex = subStr.IndexOf("/");

			int type = 0;
            int minIndex = subsIndex;

            // A closing tag holds its own slash one character after its start, so when that slash
            // is the first one, the closing tag is chosen.
            if (subsColorNew >= 0 && (subsIndex < 0 || subsColorNew < subsIndex) && (subsColor < 0 || subsColorNew < subsColor))
			{
				minIndex = subsColorNew;
				type = 1;
			}
			else if(subsColor >= 0 && (subsIndex < 0 || subsColor < subsIndex))
			{
				minIndex = subsColor;
				type = 2;
			}

			if (minIndex < 0)
            {
				arrArr = AddStrToArr2(arrArr, new string[]{"1", subStr.Substring(0, subStr.Length), subColor});
                break;
            }
            else if (minIndex == 0)
            {
				if(type == 0)
				{
					// Fewer than four characters cannot hold a slash and a three-character code,
					// so the rest is kept as plain text.
					if(subStr.Length < 4)
					{
						arrArr = AddStrToArr2(arrArr, new string[]{"1", subStr, subColor});
						break;
					}
					arrArr = AddStrToArr2(arrArr, new string[]{"2", subStr.Substring(minIndex+1, 3)});


					int leng = 4;
					subStr = subStr.Substring(leng, subStr.Length - leng);
				}
				else if(type == 1)
				{
					// The opening tag is taken as 15 characters: seven for "<color=", one skipped,
					// six of colour and the closing bracket. The first colour seen is kept in
					// color and restored after later tags.
					subColor = subStr.Substring(minIndex+8, 6);
					if(!subColor.Equals(string.Empty) && color.Equals(string.Empty))
					{
						color = subColor;
					}

					int newIndex = minIndex+15;

					subsColorNew = subStr.IndexOf("<color=", minIndex+8);
					subsColor = subStr.IndexOf("</color>");
					subsIndex = subStr.IndexOf("/");
					if(subsColorNew >= 0 && (subsIndex < 0 || subsColorNew < subsIndex) && (subsColor < 0 || subsColorNew < subsColor))
					{
						arrArr = AddStrToArr2(arrArr, new string[]{"1", subStr.Substring (newIndex, subsColorNew - newIndex), subColor});
						subStr = subStr.Substring(subsColorNew, subStr.Length - subsColorNew);
						subColor = color;
					}
					else if (subsColor >= 0 && (subsIndex < 0 || subsColor < subsIndex))
					{
						arrArr = AddStrToArr2(arrArr, new string[]{"1", subStr.Substring(newIndex, subsColor - newIndex), subColor});
						subStr = subStr.Substring(subsColor+8, subStr.Length - (subsColor + 8));
						subColor = color;
					}
					else if(subsIndex >= 0)
					{
						arrArr = AddStrToArr2(arrArr, new string[]{"1", subStr.Substring(newIndex, subsIndex - newIndex), subColor});
						subStr = subStr.Substring(subsIndex, subStr.Length - subsIndex);
					}
					else
					{
						arrArr = AddStrToArr2(arrArr, new string[]{"1", subStr.Substring(newIndex, subStr.Length - newIndex), subColor});	
						subStr = color;
					}
				}
				else if(type == 2)
				{
					int newIndex = minIndex+8;
					// A closing tag is dropped, and the colour falls back to the first one seen.
					subStr = subStr.Substring(subsColor+8, subStr.Length - (subsColor + 8));

					subColor = color;
				}
            }
            else
            {
				// Text before the next marker becomes a segment in the current colour; the marker
				// itself is handled on the next pass.
				arrArr = AddStrToArr2(arrArr, new string[]{"1", subStr.Substring(0, minIndex), subColor});
                int newIndex = minIndex;
                subStr = subStr.Substring(newIndex, subStr.Length - newIndex);
            }
        }

        return arrArr;
    }

    /// <summary>
    /// Returns a new array one longer with arr appended; the input array is not changed, so callers
    /// must keep the result.
    /// </summary>
    public static string[][] AddStrToArr2(string[][] strArr, string[] arr)
    {
        if(strArr == null)
        {
            strArr = new string[1][];

            strArr[0] = arr;

            return strArr;
        }

        string[][] newArr = new string[strArr.Length + 1][];
        System.Array.Copy(strArr, 0, newArr, 0, strArr.Length);
        newArr[newArr.Length-1] = arr;

        return newArr;
    }



    /// <summary>
    /// Returns this bubble's content children to their pools. Template children, whose names end in
    /// clone, are skipped; lab_ children are renamed label, the rest sprite, and all are hidden.
    /// The bubble object is then hidden and released, its name still ending in L or R for the
    /// panel's Clear.
    /// </summary>
    public void RemoveFText()
    {
        if(this.tm_parent != null)
        {
            for (int j = 0; j < this.tm_parent.childCount; j++)
            {
                Transform child = this.tm_parent.GetChild(j);
                if (child.name.EndsWith("clone"))
                {
                    continue;
                }

                if (child.name.StartsWith("lab_"))
                {
                    child.name = "label";
                }
                else
                {
                    child.name = "sprite";
                }
                child.gameObject.SetActive(false);
            }

            if(this.clone != null)
            {
                this.clone.SetActive(false);
                this.clone = null;
            }
        }
    }

    /// <summary>
    /// Drops the cached references; the clone branch only runs when tm_parent was null, because
    /// otherwise RemoveFText has already set clone to null.
    /// </summary>
    public void Clear()
    {
        this.RemoveFText();

        this.headTex = null;
        this.lab_clone = null;
        this.spr_clone = null;
        this.tm_parent = null;
        this.spr_bg = null;

        if(this.clone != null)
        {
            if(this.clone.name.EndsWith("L"))
            {
                this.clone.name = "chat_L";
            }else{
                this.clone.name = "chat_R";
            }
            this.clone.SetActive(false);
            this.clone.name = string.Empty;
        }
    }

    public class FContent
    {
        public int id;
        public string name;
        public string content;
        public string url;
        public int vipLv;

        public FContent(int userId, string name, int vipLv, string url, string content)
        {
            this.id = userId;
            this.name = name;
            this.vipLv = vipLv;
            this.url = url;

            this.content = content;
        }
    }
}

public class UI_FriendChat : BY_BasePanel
{
    private const string TAG = "UI_FriendChat ";

    public List<CFriend> cfList = new List<CFriend>();

    /// <summary>
    /// Set in Awake and cleared in DestroyUI; FText.Init reaches the panel through it.
    /// </summary>
    public static UI_FriendChat self;

    public UIButton close_btn;
    public UIButton send_btn;
    public UIInput chat_Input;

    public GameObject tm_Chat_L_clone;
    public GameObject tm_Chat_R_clone;
    public UIScrollView chat_sw;
    public UIGrid chat_grid;
    public Transform tm_grid;


    public UIScrollView friend_sw;
    public UIGrid friend_grid;
    public UIButton btn_friend_clone;

    public CFriend curCFriend;
    private int count;

    public override void Awake()
    {
        self = this;
        base.Awake();

        tm_Chat_L_clone = transform.FindChild("tm_Chat_L_clone").gameObject;
        tm_Chat_R_clone = transform.FindChild("tm_Chat_R_clone").gameObject;
    }

    public override void HideUI()
    {
        base.HideUI();
        this.Clear();
        this.gameObject.SetActive(false);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        this.Clear();
        self = null;
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        // rowW is static and shared by every FText, so it is set back to this panel's wrap width
        // on each show.
        FText.rowW = 400;

        this.tm_grid = this.chat_grid.transform;

        int depth = base.gameObject.GetComponent<UIPanel>().depth + 1;
        this.chat_sw.GetComponent<UIPanel>().depth = depth;
        this.friend_sw.GetComponent<UIPanel>().depth = depth;

        this.chat_Input.value = string.Empty;
        this.chat_Input.label.text = TextLib.GetText("alert_128");

        // Ten placeholder friends are added on the first show and kept for later shows.
        for (int fi = 0; fi < 10 && this.cfList.Count < 10; fi++)
        {
            CFriend cFriend = new CFriend();
            cFriend.friend = new BYGameFriend();
            cFriend.friend.nickName = "我" + fi;
            cFriend.friend.lv_vip = fi;
            this.cfList.Add(cFriend);
        }
        this.curCFriend = this.cfList[0];


        this.UpdateLeftList();
        this.curCFriend.AddAllChatToPanel();
    }


    /// <summary>
    /// Reuses an idle chat_L or chat_R child, otherwise copies the template into the grid. The
    /// child is renamed at once so a second call does not return the same object, and FText.Init
    /// then gives it its index.
    /// </summary>
    public GameObject GetClone(int type)
    {
        if (type == 0)
        {
            Transform child = this.tm_grid.FindChild("chat_L");
            if (child == null)
            {
                child = Tools.Instantiate(this.tm_Chat_L_clone, this.tm_grid, Vector3.zero, Vector3.one).transform;
            }
            child.name = "chat_0_L";
            
            return child.gameObject;
        }
        else
        {
            Transform child = this.tm_grid.FindChild("chat_R");
            if (child == null)
            {
                child = Tools.Instantiate(this.tm_Chat_R_clone, this.tm_grid, Vector3.zero, Vector3.one).transform;
            }
            child.name = "chat_0_R";
            
            return child.gameObject;
        }
    }

    protected override void OnClick(GameObject go)
    {
        if (go == this.close_btn.gameObject)
        {
            Happy_BuYu.GlobalVO.UIManager.HideUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FriendChat);
        }
        else if (go == this.send_btn.gameObject)
        {
            // Empty input is ignored; otherwise the input box is cleared after the chat view
            // scrolls.
            if (this.chat_Input.value == string.Empty)
            {
                return;
            }

            string content = this.chat_Input.value;

            this.count++;
            this.UpdateRightList();

            this.chat_Input.value = string.Empty;
        }
        else
        { 
            for (int fi = 0; fi < this.cfList.Count; fi++)
            {
                if(this.cfList[fi].btn == go)
                {
                    // Clicking the friend already selected does nothing; switching deselects the
                    // old friend and clears its bubbles before showing the new friend's chat.
                    if(this.curCFriend == this.cfList[fi])
                    {
                        return;
                    }

                    if (this.curCFriend != null)
                    {
                        this.curCFriend.SetSelect_showHide(false);
                        this.curCFriend.Clear_TextList();
                    }

                    this.curCFriend = this.cfList[fi];
                    this.curCFriend.SetSelect_showHide(true);
                    this.curCFriend.AddAllChatToPanel();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Scrolls the chat view so the newest bubble shows. Up to 4 bubbles fit; e.g. 6 bubbles give y
    /// = 90*2-25 = 155.
    /// </summary>
    public void UpdateRightList()
    {
        int y = 25;
        int bubbleCount = this.curCFriend.fTextList.Count;
        if(bubbleCount > 4)
        {
            y = FText.rowH * (bubbleCount - 4) - 25;
        }

        Vector3 v;
        v.x = 100;
        v.y = y;
        v.z = 0;
        SpringPanel.Begin(this.chat_sw.gameObject, v, 100f);
    }


    /// <summary>
    /// Gives each friend a button, taking an idle child named button or copying the template. The
    /// child taken is renamed btn_i in the same pass, so the next FindChild sees another one. Rows
    /// are 80 apart, so friend 2 sits at y = -160, and only curCFriend is shown as selected.
    /// </summary>
    private void UpdateLeftList()
    {
        for (int i = 0; i < this.cfList.Count; i++)
        {
            if (this.cfList[i].btn == null)
            {
                Transform child = this.friend_grid.transform.FindChild("button");
                if (child == null)
                {
                    child = Tools.Instantiate(this.btn_friend_clone.gameObject, this.friend_grid.transform, Vector3.zero, Vector3.one).transform;
                }
                this.cfList[i].btn = child.gameObject;
            }

            this.AddClick(this.cfList[i].btn);

            Vector3 v = new Vector3();
            v.x = 0;
            v.y = -80 * i;
            v.z = 0;
            Transform cloneTm = this.cfList[i].btn.transform;
            cloneTm.localPosition = v;
            this.cfList[i].btn.SetActive(true);
            this.cfList[i].btn.name = "btn_" + i;
            UILabel lab = cloneTm.FindChild("lab_name").GetComponent<UILabel>();
            UISprite spr = cloneTm.FindChild("spr_state").GetComponent<UISprite>();
            lab.text = this.cfList[i].friend.nickName;
            this.cfList[i].SetSelect_showHide(this.cfList[i] == this.curCFriend);
        }
    }


    /// <summary>
    /// Puts every grid child back in its pool according to its L or R suffix, hides it and its
    /// content children, then clears each friend's data. Every grid child must have a
    /// tm/spr_contentBg child.
    /// </summary>
    private void Clear()
    {
        for (int i = 0; i < this.tm_grid.childCount; i++)
        {
            Transform child = this.tm_grid.GetChild(i);
            if(child.name.EndsWith("L"))
            {
                child.name = "chat_L";
            }else if(child.name.EndsWith("R"))
            {
                child.name = "chat_R";
            }
            child.gameObject.SetActive(false);
            
            Transform tm_con = child.FindChild("tm/spr_contentBg");
            for (int j = 0; j < tm_con.childCount; j++)
            {
                tm_con.GetChild(j).gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < this.cfList.Count; i++)
        {
            this.cfList[i].Clear();
        }
    }
}
