/*
 * Manages a row of up to two cloned entry buttons for two mini-games, each with a per-second
 * countdown on its label. Other code records each game's spawn position through SetGameVec and
 * adds or refreshes a button through the static CloneGameTypeAdd. That method reaches the live
 * panel through the static self, which is set in Awake and cleared in DestroyUI. CreateObj builds
 * a CloneGameTypeObj, which copies a hidden template, tweens it from the spawn position into the
 * row and is kept in list. TimeToDisappear, run every second, counts each button down and removes
 * it at zero, and a click on a button requests that game's start and removes the button through
 * DeleteGameTypeObj.
 */
using System.Collections.Generic;
using Happy_BuYu;
using Happy_BuYu.Game;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

using Fishery;

public class UI_GameTypeChoose : BY_BasePanel
{
    const string TAG = "UI_GameTypeChoose";
    /// <summary>
    /// Live panel instance that static callers and the nested CloneGameTypeObj go through. It is
    /// null when no panel exists, which makes CloneGameTypeAdd do nothing.
    /// </summary>
    public static UI_GameTypeChoose self = null;

    public Transform btn_Group;

    public UIButton btn_Add;

    /// <summary>
    /// One entry button: the clone, its countdown label, its icon sprite, its game type (1 or 2, as
    /// CreateObj chooses) and the seconds left.
    /// </summary>
    public class CloneGameTypeObj
    {
        public UIButton btn_CloneObj;
        public UIButton btn_Obj;
        public UILabel lab_Time;
        public UISprite prop_prop;
        public bool isCounting;
        public int gameType;
        /// <summary>
        /// Seconds remaining; CreateObj overwrites this default with the requested time.
        /// </summary>
        public int TimeCountDown = 120;

        /// <summary>
        /// Builds the visible button from the template child btn_CloneObj. It must run before the
        /// new entry is added to list, because list.Count serves as the new button's slot index for
        /// both its name and its row position.
        /// </summary>
        public void CloneGameTypeBtn(int type)
        {
            self.Parent_Vec_x = self.transform.parent.localPosition.x;
            self.Parent_Vec_y = self.transform.parent.localPosition.y;
            btn_CloneObj = self.transform.Find("btn_CloneObj").GetComponent<UIButton>();
            btn_Obj = Tools.Instantiate(btn_CloneObj.gameObject, self.transform, Vector3.zero, Vector3.zero).GetComponent<UIButton>();
            btn_Obj.name = "btn_Obj_" + self.list.Count;
            UIEventListener.Get(btn_Obj.gameObject).onClick = self.OnClick;
            btn_Obj.transform.localPosition = new Vector3(btn_Obj.transform.localPosition.x + 90 * self.list.Count, btn_Obj.transform.localPosition.y, btn_Obj.transform.localPosition.z);
            TweenPosition tp = btn_Obj.GetComponent<TweenPosition>();
            TweenScale ts = btn_Obj.GetComponent<TweenScale>();
            Vector3 vec;
            // Row target for this slot is x = 140 + 90 × slot, so the first button ends at 140 and
            // the second at 230.
            vec.x = 140 + 90 * self.list.Count;
            vec.y = btn_Obj.transform.localPosition.y;
            vec.z = btn_Obj.transform.localPosition.z;
            // Distances are measured from the stored spawn positions before the parent offset is
            // subtracted below.
            float distMourre = Vector3.Distance(UI_GameTypeChoose.vec_Mourre, vec);
            float distSeekTreasure = Vector3.Distance(UI_GameTypeChoose.vec_SeekTreasure, vec);

            // Tween speed in units per second: a spawn point 600 units away gives 600 / 300 = 2
            // seconds for both the move tween and the scale tween.
            float time = 300f;
            if (type == 1)
            {
                // Shifts the spawn position into the parent's local space by removing the parent's
                // offset, and writes the result back into the static field.
                UI_GameTypeChoose.vec_Mourre.x -= self.Parent_Vec_x;
                UI_GameTypeChoose.vec_Mourre.y -= self.Parent_Vec_y;
                btn_Obj.transform.localPosition = UI_GameTypeChoose.vec_Mourre;
                tp.from = UI_GameTypeChoose.vec_Mourre;
                tp.duration = distMourre / time;
                ts.duration = distMourre / time;
            }
            else if (type == 2)
            {
                UI_GameTypeChoose.vec_SeekTreasure.x -= self.Parent_Vec_x;
                UI_GameTypeChoose.vec_SeekTreasure.y -= self.Parent_Vec_y;
                btn_Obj.transform.localPosition = UI_GameTypeChoose.vec_SeekTreasure;
                tp.from = UI_GameTypeChoose.vec_SeekTreasure;
                tp.duration = distSeekTreasure / time;
                ts.duration = distSeekTreasure / time;
            }

            tp.to.x = 140 + 90 * self.list.Count;
            tp.PlayForward();

            // The scale tween ends at 0.76 on every axis; the scale is also set directly to 0.76
            // after activation below.
            ts.to.x = 0.76f;
            ts.to.y = 0.76f;
            ts.to.z = 0.76f;
            ts.PlayForward();

            btn_Obj.gameObject.SetActive(true);

            btn_Obj.transform.localScale = new Vector3(0.76f, 0.76f, 0.76f);

            // Finds the countdown label and icon sprite inside the clone, which CreateObj and the
            // countdown code then use.
            lab_Time = btn_Obj.transform.FindChild("lab_clone").GetComponent<UILabel>();
            prop_prop = btn_Obj.transform.FindChild("prop_prop").GetComponent<UISprite>();
        }
    }
    List<CloneGameTypeObj> list = new List<CloneGameTypeObj>();
    /// <summary>
    /// Spawn position for type-1 buttons, set by SetGameVec with type 3.
    /// </summary>
    public static Vector3 vec_Mourre;
    /// <summary>
    /// 寻宝的位置
    /// </summary>
    public static Vector3 vec_SeekTreasure;

    public override void Awake()
    {
        self = this;
        base.Awake();
        btn_Group = transform.Find("btn_Group");
        // Starts the countdown tick after 0.1 s and repeats it every second for as long as the
        // panel lives.
        InvokeRepeating("TimeToDisappear", 0.1f, 1);
    }
    /// <summary>
    /// 设置小游戏入口位置
    /// </summary>
    /// <param name="type">3：猜拳 4：寻宝</param>
    public static void SetGameVec(int type, Vector3 vec)
    {
        // Type codes here are 3 and 4, while the buttons use 1 and 2; any other value is ignored.
        if (type == 3)
        {
            vec_Mourre = vec;
        }
        else if (type == 4)
        {
            vec_SeekTreasure = vec;
        }
    }
    /// <summary>
    /// Parent's local position, captured on each button creation and used to shift the spawn
    /// positions into local space.
    /// </summary>
    public float Parent_Vec_x;
    public float Parent_Vec_y;
    protected override void OnClick(GameObject go)
    {
        base.OnClick(go);
        // Remembered so that MourreInto and SeekTreasureInto can remove the button that was
        // actually clicked.
        clickedObj = go;
        if (go == btn_Add.gameObject)
        {
            // The add button creates a type-1 button with 120 seconds only while fewer than two
            // buttons exist; if a type-1 button already exists, its countdown is reset instead.
            if (list.Count < 2)
            {
                CloneGameTypeAdd(1, 120);
            }
        }
        else
        {
            for (int i = 0; i < list.Count; i++)
            {
                // Clicks on entry buttons do nothing unless the operation panel exists and reports
                // mini-games as open.
                if (BY_OperationPanel.instance != null && BY_OperationPanel.instance.CheckIsOpenSmallGame())
                {
                    if (list[i].btn_Obj.gameObject == go && list[i].gameType == 1)
                    {
                        MourreInto();
                    }
                    else if (list[i].btn_Obj.gameObject == go && list[i].gameType == 2)
                    {
                        SeekTreasureInto();
                    }
                }
            }
        }
    }
    public void MourreInto()
    {
        // Sends the start request only if some type-1 entry exists; otherwise it shows the
        // alert_773 tip, using the fish child key from the global params.
        bool isFound = false;
        for (int i = 0; i < self.list.Count; i++)
        {
            if (self.list[i].gameType == 1)
            {
                Fishery.UI_MourreSender.SendApplyforStartGame();
                // Removes the button that was clicked (clickedObj), not necessarily the entry that was
                // matched.
                DeleteGameTypeObj(clickedObj);
                isFound = true;
                return;
            }
        }
        if (!isFound)
        {
            BY_GameGlobalParam param = GDUtil.globalParams as BY_GameGlobalParam;
            InsideMsgUtil.SendInsideMsg("tipsShow",
            TextLib.GetText("alert_773"),
            param.m_strFishChildKey);
        }
    }
    public void SeekTreasureInto()
    {
        bool isFound = false;
        for (int i = 0; i < self.list.Count; i++)
        {
            if (self.list[i].gameType == 2)
            {
                Fishery.UI_SeekTreasureSender.SendApplyforStartGame();
                // As in MourreInto, the button removed is clickedObj rather than the matched
                // entry.
                DeleteGameTypeObj(clickedObj);
                isFound = true;
                return;
            }
        }
        if (!isFound)
        {
            BY_GameGlobalParam param = GDUtil.globalParams as BY_GameGlobalParam;
            InsideMsgUtil.SendInsideMsg("tipsShow",
                TextLib.GetText("alert_773"),
                param.m_strFishChildKey);
        }
    }
    /// <summary>
    /// 创造游戏按钮
    /// </summary>
    /// <param name="type"></param>
    public static void CloneGameTypeAdd(byte type, int time)
    {
        // Does nothing when no panel is alive. The limit of two buttons is checked only in
        // OnClick, not here.
        if (self == null)
        {
            return;
        }
        if (self.list.Count == 0)
        {
            self.CreateObj(type, time);
        }
        else
        {
            bool exist = false;
            for (int i = 0; i < self.list.Count; i++)
            {
                if (self.list[i].gameType == type)
                {
                    // A repeated type restarts that button's countdown; the seconds are multiplied
                    // by 1000 before they are formatted for the label.
                    self.list[i].TimeCountDown = time;
                    self.list[i].lab_Time.text = Tools.getTimeStr6(self.list[i].TimeCountDown * 1000);
                    exist = true;
                    break;
                }
            }
            if (!exist)
            {
                self.CreateObj(type, time);
            }
        }
    }

    void CreateObj(int type, int time)
    {
        string mourreIcon = "by_fight_freedom_icon02";
        string seekTreasureIcon = "by_fight_freedom_icon01";
        CloneGameTypeObj clone = new CloneGameTypeObj();
        clone.CloneGameTypeBtn(type);
        clone.gameType = type;
        clone.TimeCountDown = time;
        clone.isCounting = true;
        // Type 1 gets the first icon name, and every other type gets the second.
        if (type == 1)
        {
            clone.prop_prop.spriteName = mourreIcon;
        }
        else
        {
            clone.prop_prop.spriteName = seekTreasureIcon;
        }
        // Added after CloneGameTypeBtn, so the slot index that method used equals the count before
        // this entry.
        self.list.Add(clone);
    }


    /// <summary>
    /// 倒计时消失
    /// </summary>
    public void TimeToDisappear()
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].isCounting)
            {
                // Decrements, then refreshes the label; at zero the counting flag is cleared and
                // the button is destroyed and removed from list.
                list[i].TimeCountDown--;
                list[i].lab_Time.text = Tools.getTimeStr6(list[i].TimeCountDown * 1000);
                if (list[i].TimeCountDown == 0)
                {
                    list[i].isCounting = false;
                    DeleteGameTypeObj(list[i].btn_Obj.gameObject);
                }
            }
        }
    }

    public void DeleteGameTypeObj(GameObject obj)
    {
        // Only the first entry whose clone is obj is destroyed and removed; if none matches, only
        // the re-layout below runs.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].btn_Obj.gameObject == obj)
            {
                DestroyImmediate(obj);
                list.RemoveAt(i);
                break;
            }
        }
        for (int i = 0; i < list.Count; i++)
        {
            // Renumbers the remaining buttons and places each at the template x minus 90 × index;
            // for example, index 1 sits 90 units left of the template. Each button's tween target
            // is reset to (140, -192, 0).
            list[i].btn_Obj.name = "btn_Obj_" + i;
            list[i].btn_Obj.transform.localPosition = new Vector3(list[i].btn_CloneObj.transform.localPosition.x - 90 * i,
                list[i].btn_Obj.transform.localPosition.y, list[i].btn_Obj.transform.localPosition.z);
            list[i].btn_Obj.GetComponent<TweenPosition>().to = Tools.GetVector3(140, -192, 0);
        }
    }
    GameObject clickedObj;
    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        // Clearing self makes later static CloneGameTypeAdd calls return early.
        self = null;
    }
}
