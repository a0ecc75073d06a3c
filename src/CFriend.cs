/*
 * Holds one chat partner's entry: an optional friend record, its list button with two cached child
 * sprites, and the chat lines (FText) exchanged with it. Every new line is stored in fTextList,
 * but it is only drawn through Init while the faction chat UI is open. AddAllChatToPanel draws the
 * whole list again later.
 */
using System.Collections.Generic;
using Happy_BuYu.UITool;
using UnityEngine;
using Sdk;

public class CFriend
{
    private const string TAG = "CFriend ";
    public static CFriend self;
    public static int maxCount = 50;

    public BYGameFriend friend;
    public GameObject btn;
    public GameObject spr_select;
    public GameObject spr_state;

    public List<FText> fTextList = new List<FText>();

    public void AddChatToListPanel(FText.FContent fContent)
    {
        FText ftext = new FText(fContent);
        fTextList.Add(ftext);

        if (UI_FactionChat.CheckIsAtFactionChatUI())
        {
            // The new line's index is its position at the end of the list. The second argument is
            // 1 when no friend is attached and 0 otherwise.
            ftext.Init(fTextList.Count - 1, friend == null ? 1 : 0);
        }
    }

    public void AddAllChatToPanel()
    {
        if (UI_FactionChat.CheckIsAtFactionChatUI())
        {
            for (int i = 0; i < fTextList.Count; i++)
            {
                fTextList[i].Init(i, friend == null ? 1 : 0);
            }
        }
    }

    public void AddChatToListPanel_Front(FText.FContent fContent, int index)
    {
        FText ftext = new FText(fContent);
        // The line is inserted at the head of the list but drawn with the caller's index, so the
        // caller decides where it appears.
        fTextList.Insert(0, ftext);
        if (UI_FactionChat.CheckIsAtFactionChatUI())
        {
            ftext.Init(index, friend == null ? 1 : 0);
        }
    }

    public void SetSelect_showHide(bool isShow)
    {
        if (spr_select == null)
        {
            // The sprite is found once among the button's children and cached. Later calls reuse
            // it until Clear resets it.
            spr_select = btn.transform.FindChild("spr_select").gameObject;
        }
        spr_select.SetActive(isShow);
    }

    public void SetState_showHide(bool isShow)
    {
        if (spr_state == null)
        {
            spr_state = btn.transform.FindChild("spr_state").gameObject;
        }
        spr_state.SetActive(isShow);
    }

    public void Clear_TextList()
    {
        for (int i = 0; i < fTextList.Count; i++)
        {
            fTextList[i].Clear();
        }
    }

    public void Clear()
    {
        Clear_TextList();
        if (btn != null)
        {
            // The button gets a generic name before it is released, so it no longer carries this
            // entry's name.
            btn.name = "button";
            btn = null;
        }
        spr_select = null;
        spr_state = null;
    }

}
