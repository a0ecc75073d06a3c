/*
 * Runs the lobby task panel. Six tab buttons set Task.sub_type, and RefreshInfo rebuilds the
 * scrolling list from Task's sorted list. When sub_type is 1, a top bar also shows the activity
 * value against five reward nodes. Claims and progress requests go out through BY_LbHttpMsgReq,
 * and the static HandleInfoRes* handlers apply each reply to the GlobalVO task lists. They then
 * redraw through the static self, which is null while the panel is closed. Static state links each
 * send to its reply: haveGainList queues claimed tasks, gainAcitveIndex marks the pending activity
 * reward, and GameRedPointAndReSendAct.isHaveSendGetTaskProgress records that progress has
 * arrived.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using Sdk;
using DG.Tweening;
using PokerCommon.Music;
using PokerCommon.Util;
using PokerCommon.Model.Msg;
using Happy_BuYu.CustomActivity;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    public class UI_DayTask : BY_BasePanel
    {
        /// <summary>
        /// Prefix for log lines, so this panel's output can be told apart in CPrint logs.
        /// </summary>
        const string TAG = "UI_DayTask ";

        /// <summary>
        /// The live panel instance. It is set in Awake and cleared in DestroyUI, so the static
        /// reply handlers and SetPoint test it for null before touching any UI.
        /// </summary>
        public static UI_DayTask self;
        public UIButton btn_close;
        public UIButton btn_1;
        public UIButton btn_2;
        public UIButton btn_3;
        public UIButton btn_4;
        public UIButton btn_5;
        public UIButton btn_6;
        public UITable table;
        public UITable table02;
        private Transform tm_table;
        private Transform tm_table02;
        public UISprite spr_Clone;
        public UISprite spr_Clone_INeed;
        public UIScrollView listView;
        public UIScrollView listView02;
        public UILabel lab_alert;
        public UISprite spr_font_libpic1;
        public UISprite spr_font_libpic2;
        private BY_LbPlayerNode lobbyPlayerNode;

        /// <summary>
        /// Filled in ShowUI from btn_1..btn_6. Index i stands for tab sub_type i + 1, and SetPoint
        /// uses the same indices.
        /// </summary>
        private UIButton[] topBtnArr = new UIButton[6];
        /// <summary>
        /// The four sprite-name arrays run parallel to topBtnArr. RefreshTopButton picks the Select
        /// entry for the active tab and the NoSelect entry for the rest, so each array needs at
        /// least six entries.
        /// </summary>
        private string[] btnSelectBgArr = new string[] { "by_phb_btn_rank1_sel", "by_phb_btn_rank2_sel", "by_phb_btn_rank1_sel", "by_phb_btn_rank1_sel", "by_lobby_task_yq1_", "by_lobby_task_yq1_" };
        private string[] btnNoSelectBgArr = new string[] { "by_phb_btn_rank1_nor", "by_phb_btn_rank2_nor", "by_phb_btn_rank1_nor", "by_phb_btn_rank1_nor", "by_lobby_task_yq1", "by_lobby_task_yq1" };
        private string[] btnSelectFontArr = new string[] { "by_rw_fnt_mrrw_sel", "by_rw_fnt_bzrw_sel", "by_rw_fnt_czrw_sel", "by_rw_fnt_czrw_sel", "by_lobby_task_yq3_title1", "by_lobby_task_yq4_title1" };
        private string[] btnNoSelectFontArr = new string[] { "by_rw_fnt_mrrw_nor", "by_rw_fnt_bzrw_nor", "by_rw_fnt_czrw_nor", "by_rw_fnt_czrw_nor", "by_lobby_task_yq3_title2", "by_lobby_task_yq4_title2" };
        private List<Task> taskList = new List<Task>();

        /// <summary>
        /// Holds the server time of the last progress request. SendMsg_taskProgress is the only
        /// place that writes it.
        /// </summary>
        private static long rememberLast_SendProgress;
        /// <summary>
        /// Filled in ShowUI by looking up children tf_award_1..tf_award_5. Index i lines up with
        /// GlobalVO.DayTask.m_listDayTaskActive[i] wherever the two are used together.
        /// </summary>
        public Transform[] tm_awardArr = new Transform[5];
        public UITexture collision;
        public BoxCollider sw_collider;
        public UISprite spr_daytask_top;
        public UILabel lab_dayActiveNum;
        public UISprite spr_bar_daytask;
        public UIPanel spr_bar_daytask_panel;
        public UIPanel panel_award;
        public UIPanel plane_dt_top_info;
        public UILabel lab_alert_dttopinfo;
        public UILabel lab_alert_2_dttopinfo;
        public UISprite spr_into_award_1;
        public UISprite spr_into_award_2;
        /// <summary>
        /// Full pixel width of the activity bar's clip region. ShowUI sets it to twice the sprite
        /// width, and UpdateDayTaskTopInfo scales it by the active ratio.
        /// </summary>
        public int barValueMax;

        /// <summary>
        /// While true, OnClick ignores every click. ShowUI resets it to false each time the panel
        /// opens.
        /// </summary>
        public static bool isSending = false;
        /// <summary>
        /// Tasks whose claim has been sent, with the newest at index 0. HandleInfoRes treats index
        /// 0 as the task the reply belongs to.
        /// </summary>
        private static List<Task> haveGainList = new List<Task>();

        /// <summary>
        /// Set true on every ShowUI. The next progress reply then forces one UpdateDayTask and
        /// clears the flag.
        /// </summary>
        private bool isPrioritySend;
        /// <summary>
        /// Index into m_listDayTaskActive of the activity reward whose claim is in flight, or -1
        /// when none is pending. OnClick refuses a second claim while it is 0 or more.
        /// </summary>
        public static int gainAcitveIndex = -1;

        public override void Awake()
        {
            // Assigned before base.Awake so that anything base.Awake triggers can already reach
            // the static instance.
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            // Hiding also destroys the panel, and DestroyUI nulls self. Static handlers that
            // arrive after close therefore skip the UI work.
            DestroyUI();
        }

        public static void HideUI_obj()
        {
            if (self != null)
            {
                self.HideUI();
            }
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // The steps below have to run before any refresh. Layout, award nodes, the tab array
            // and sub_type must all be in place before UpdateDayTask or RefreshInfo reads them.
            collision.alpha = 1;
            Tools.SetUICloseBtnBoxCollider(btn_close);

            int depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
            listView.GetComponent<UIPanel>().depth = depth;
            listView02.GetComponent<UIPanel>().depth = depth;

            gainAcitveIndex = -1;
            lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            sw_collider = transform.FindChild("collider").GetComponent<BoxCollider>();

            spr_bar_daytask_panel = spr_bar_daytask.GetComponent<UIPanel>();

            // Spreads the five award nodes evenly across the bar. For a bar 500 wide, gap is 100,
            // so the nodes sit at startPosX + 100, +200 … +500, and the last node lands at the
            // bar's end.
            float startPosX = spr_bar_daytask.transform.localPosition.x;
            float gap = spr_bar_daytask.width / 5;
            for (int i = 0; i < tm_awardArr.Length; i++)
            {
                tm_awardArr[i] = panel_award.transform.FindChild("tf_award_" + (i + 1));
                tm_awardArr[i].transform.localPosition = new Vector3(startPosX + gap * (i + 1), tm_awardArr[i].transform.localPosition.y, tm_awardArr[i].transform.localPosition.z);
                // Registers the node so that clicks on it reach OnClick, where the sub_type 1
                // branch handles it.
                AddClick(tm_awardArr[i].gameObject);
            }
            // Sets the bar's clip region to its full width at first. UpdateDayTaskTopInfo later
            // narrows it to match the current active value.
            barValueMax = spr_bar_daytask.width * 2;
            spr_bar_daytask_panel.baseClipRegion = new Vector4(0, 0, barValueMax, 50);

            LabReadMoreFormLib();
            topBtnArr[0] = btn_1;
            topBtnArr[1] = btn_2;
            topBtnArr[2] = btn_3;
            topBtnArr[3] = btn_4;
            topBtnArr[4] = btn_5;
            topBtnArr[5] = btn_6;
            isSending = false;
            tm_table = table.transform;
            tm_table02 = table02.transform;
            // Each opening starts on the first tab, whatever tab was selected last time.
            Task.sub_type = 1;
            spr_bar_daytask_panel.depth = listView.GetComponent<UIPanel>().depth + 1;
            panel_award.depth = spr_bar_daytask_panel.depth + 1;
            plane_dt_top_info.depth = panel_award.depth + 1;

            // If progress has not been fetched yet, the request is sent and the panel hidden. The
            // reply's isPrioritySend branch then calls UpdateDayTask, which reactivates the panel.
            // Otherwise the cached data is drawn at once, and the next reply still redraws once
            // because isPrioritySend stays true.
            isPrioritySend = true;
            if (!GameRedPointAndReSendAct.isHaveSendGetTaskProgress)
            {
                SendMsg_taskProgress();
                gameObject.SetActive(false);
            }
            else
            {
                UpdateDayTask();
            }
            Task.CheckIsHaveTaskAwardGain_All();
            // Opening this panel hides the customize-activity panel.
            GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_CustomizeActivity);
        }

        /// <summary>
        /// Reactivates the panel, in case ShowUI hid it while waiting for progress, then redraws
        /// the tabs and the list.
        /// </summary>
        public void UpdateDayTask()
        {
            gameObject.SetActive(true);
            RefreshTopButton();
            RefreshInfo();
            Task.CheckIsHaveTaskAwardGain_All();
        }

        protected override void OnClick(GameObject go)
        {
            // Click routing runs in order: close, tab buttons, per-task go/claim buttons, and
            // finally the award nodes on tab 1. Each match returns, so only one action runs per
            // click.
            CPrint.printString(TAG + "OnClick() go=" + go.name + ",isSending=" + isSending);
            if (isSending)
            {
                return;
            }

            // Any click that gets this far closes the award info popup. The check at 216 stops a
            // click on the popup itself from doing anything else.
            plane_dt_top_info.gameObject.SetActive(false);
            if (go == btn_close.gameObject)
            {
                Close();
                return;
            }
            for (int i = 0; i < topBtnArr.Length; i++)
            {
                if (go == topBtnArr[i].gameObject)
                {
                    // Clicking the tab that is already active does nothing, so the list is not
                    // rebuilt for no reason.
                    if (Task.sub_type == i + 1)
                    {
                        return;
                    }
                    Task.sub_type = i + 1;
                    RefreshTopButton();
                    if (Task.sub_type >= 4)
                    {
                        RefreshInfo();
                    }
                    else
                    {
                        RefreshInfo();
                    }
                    return;
                }
            }

            // Task buttons are matched by reference against the btn_go and btn_gain objects that
            // SetListItemInfo stored on each task in the current list.
            int task_count = Task.GetTaskListCount();
            for (int i = 0; i < task_count; i++)
            {
                Task task = Task.GetTaskByIndex(i);
                if (go == task.btn_go)
                {
                    task.GoToTask();
                    return;
                }
                else if (go == task.btn_gain)
                {
                    MusicManage.PlayMusicByNum("se_str_001", -1);
                    // The claim goes out, and the task waits at the front of haveGainList for
                    // HandleInfoRes.
                    SendMsg_GainTaskAward(task);
                    return;
                }
            }

            if (Task.sub_type == 1)
            {
                if (go == plane_dt_top_info.gameObject)
                {
                    return;
                }
                for (int i = 0; i < tm_awardArr.Length; i++)
                {
                    if (go == tm_awardArr[i].gameObject)
                    {
                        // A node can be claimed only if it is not yet gained and the player's
                        // active value has reached its needActive. If a claim is already pending
                        // (gainAcitveIndex >= 0), the click is dropped. Any other node opens the
                        // info popup instead.
                        if (GlobalVO.DayTask.m_listDayTaskActive[i].isGain == false && lobbyPlayerNode.dayTaskActiveValue >= GlobalVO.DayTask.m_listDayTaskActive[i].needActive)
                        {
                            if (gainAcitveIndex >= 0)
                            {
                                return;
                            }
                            // The request carries the reward's num. gainAcitveIndex keeps the list
                            // index, so HandleInfoRes_activeAward knows which entry to mark.
                            SendMsg_activeAward(GlobalVO.DayTask.m_listDayTaskActive[i].num);
                            gainAcitveIndex = i;

                        }
                        else
                        {
                            UpdateDayTaskTopInfo_secondUI(i);
                        }
                        break;
                    }
                }
            }
        }

        void Close()
        {
            // Runs after HideUI has nulled self, so the red-dot check below works only on task
            // data.
            HideUI();
            Task.CheckIsHaveTaskAwardGain_All();
        }

        /// <summary>
        /// Swaps the bg and font sprites so that only the tab matching sub_type looks selected. It
        /// also sets the layout that depends on the tab.
        /// </summary>
        void RefreshTopButton()
        {
            for (int i = 0; i < topBtnArr.Length; i++)
            {
                UISprite spr_bg = topBtnArr[i].transform.FindChild("spr_bg").GetComponent<UISprite>();
                UISprite spr_font = topBtnArr[i].transform.FindChild("spr_font").GetComponent<UISprite>();
                if (Task.sub_type == i + 1)
                {
                    GameTools.SetPicUISprite(spr_bg, btnSelectBgArr[i], false);
                    GameTools.SetPicUISprite(spr_font, btnSelectFontArr[i], false);
                }
                else
                {
                    GameTools.SetPicUISprite(spr_bg, btnNoSelectBgArr[i], false);
                    GameTools.SetPicUISprite(spr_font, btnNoSelectFontArr[i], false);
                }
                // Font sprites differ in size between states, so each is resized to its sprite's
                // pixel size.
                spr_font.MakePixelPerfect();
            }

            // Tab 1 shows the activity strip, so the drag collider is shorter (316 instead of 480)
            // and moved down 80. The strip's contents are redrawn each time and its popup is
            // closed.
            if (Task.sub_type == 1)
            {
                sw_collider.center = Tools.GetVector3(0, -80, 0);
                sw_collider.size = Tools.GetVector3(836, 316, 0);

                UpdateDayTaskTopInfo();
                plane_dt_top_info.gameObject.SetActive(false);
                spr_daytask_top.gameObject.SetActive(true);
            }
            else
            {
                sw_collider.center = Tools.GetVector3(0, 0, 0);
                sw_collider.size = Tools.GetVector3(836, 480, 0);

                spr_daytask_top.gameObject.SetActive(false);
            }
        }


        /// <summary>
        /// Shows or hides the red dot on tab button index, which is zero-based, so the tab for
        /// sub_type n is index n - 1. Does nothing while the panel is closed.
        /// </summary>
        public static void SetPoint(int index, bool isShow)
        {
            if (self != null)
            {
                self.topBtnArr[index].transform.FindChild("spr_point").gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// Fills one list row from task: text, progress bar, reward icon and count. It then stores
        /// the row's go/claim buttons on the task so that OnClick and HandleInfoRes can find this
        /// row later.
        /// </summary>
        void SetListItemInfo(Transform tm, Task task)
        {
            UILabel lab_info = tm.FindChild("lab_info").GetComponent<UILabel>();
            UISprite spr_bar = tm.FindChild("spr_barBg/spr_bar").GetComponent<UISprite>();
            UILabel lab_progress = tm.FindChild("spr_barBg/lab_progress").GetComponent<UILabel>();
            UISprite spr_award = tm.FindChild("spr_award").GetComponent<UISprite>();
            UISprite spr_award_2 = tm.FindChild("spr_award_2").GetComponent<UISprite>();
            UILabel lab_awardCount = tm.FindChild("spr_award/lab_count").GetComponent<UILabel>();
            UILabel lab_awardCount_2 = tm.FindChild("spr_award_2/lab_count").GetComponent<UILabel>();

            lab_info.text = task.GetInfo();
            // This default ratio is used for non-type-3 tasks and for type 3 tasks of type 20.
            // Other type 3 tasks replace it below.
            float value = (float)task.progress / task.GetMaxProgress();
            if (task.taskType == 3)
            {
                if (task.type == 20)
                {
                    lab_progress.text = Tools.TranslateValueToStr02(task.progress) + "/" + Tools.TranslateValueToStr02(task.GetMaxProgress());
                }
                else
                {
                    // For these tasks the display uses curMaxProgress capped at the goal. With
                    // curMaxProgress 150 and a goal of 100, the row shows 100/100 and the bar is
                    // full.
                    int progress = task.curMaxProgress;
                    if (progress > task.GetMaxProgress())
                    {
                        progress = task.GetMaxProgress();
                    }
                    lab_progress.text = Tools.TranslateValueToStr02(progress) + "/" + Tools.TranslateValueToStr02(task.GetMaxProgress());
                    value = (float)progress / task.GetMaxProgress();
                }
            }
            else
            {
                lab_progress.text = task.progress + "/" + task.GetMaxProgress();
            }
            // Keeps the fill visible and short of full. 0.02 becomes 0.05 so some progress always
            // shows, 0.98 becomes 0.96 so only exactly 1 looks complete, and anything outside 0..1
            // is clamped.
            if (value > 0 && value < 0.05f)
            {
                value = 0.05f;
            }
            if (value > 0.96f && value < 1)
            {
                value = 0.96f;
            }
            if (value < 0)
            {
                value = 0;
            }
            if (value > 1)
            {
                value = 1;
            }
            spr_bar.fillAmount = value;

            int[] awardArr = task.GetAwardArr();
            // GT_ANNHILATION rewards use the second icon slot and pass true to
            // SetGoodsIconUISprite. All other goods use the first slot. Only the slot in use stays
            // active.
            if (awardArr[0] == (int)GoodsType.GT_ANNHILATION)
            {
                spr_award.gameObject.SetActive(false);
                spr_award_2.gameObject.SetActive(true);
                GameTools.SetGoodsIconUISprite(spr_award_2, awardArr[0], true);
                lab_awardCount_2.text = ((int)awardArr[1]).ToString();
            }
            else
            {
                spr_award.gameObject.SetActive(true);
                spr_award_2.gameObject.SetActive(false);
                GameTools.SetGoodsIconUISprite(spr_award, awardArr[0], false);
                lab_awardCount.text = ((int)awardArr[1]).ToString();
            }
            Vector3 pos;
            pos.x = spr_award.transform.localPosition.x;
            pos.z = spr_award.transform.localPosition.z;
            if (awardArr[0] == (int)GoodsType.GT_COIN)
            {
                pos.y = 11;
            }
            else
            {
                pos.y = 11;
            }
            spr_award.transform.localPosition = pos;

            // Buttons are registered with OnClick and then remembered on the task, which is how
            // OnClick maps a clicked button back to its task.
            GameObject btn_gain = tm.FindChild("btn_gain").gameObject;
            GameObject btn_go = tm.FindChild("btn_go").gameObject;
            GameObject spr_havegain = tm.FindChild("spr_havegain").gameObject;
            AddClick(btn_gain);
            AddClick(btn_go);
            task.btn_go = btn_go;
            task.btn_gain = btn_gain;
            task.spr_havegain = spr_havegain;

            task.SetState();
        }

        /// <summary>
        /// Fills a row from the INeed template with name, info and a single go button. The cast
        /// fails with InvalidCastException if task is not an INeedTask.
        /// </summary>
        void SetListItemInfo_INeed(Transform tm, Task task)
        {
            UILabel lab_name = tm.FindChild("lab_name").GetComponent<UILabel>();
            UILabel lab_info = tm.FindChild("lab_info").GetComponent<UILabel>();

            lab_name.text = ((INeedTask)task).GetName();
            lab_info.text = task.GetInfo();

            GameObject btn_go = tm.FindChild("btn_go").gameObject;
            AddClick(btn_go);
            task.btn_go = btn_go;
        }

        /// <summary>
        /// Rebuilds the active tab's list from scratch. It picks the list and table for the tab,
        /// destroys the old rows, asks Task for the sorted list, instantiates one row per task, and
        /// then springs the scroll view to its start.
        /// </summary>
        void RefreshInfo()
        {
            Transform tm_parent = null;
            UIScrollView scrollView = null;
            int pos_y = 0;
            if (Task.sub_type == 1)
            {
                tm_parent = tm_table;
                scrollView = listView;
                // Rows are spaced 100 apart starting from pos_y. On tab 1 the rows sit at y = 30,
                // -70, -170 …, and on other tabs they start at 265.
                pos_y = 30;

                listView.gameObject.SetActive(true);
                listView02.gameObject.SetActive(false);
            }
            else
            {
                tm_parent = tm_table02;
                scrollView = listView02;
                pos_y = 265;

                listView.gameObject.SetActive(false);
                listView02.gameObject.SetActive(true);
            }
            // The shared drag collider is pointed at the list being shown, so drags scroll the
            // right view.
            sw_collider.GetComponent<UIDragScrollView>().scrollView = scrollView;
            Tools.DestroyChild(tm_parent);
            scrollView.ResetPosition();
            Task.GetSortTaskList();
            int task_count = Task.GetTaskListCount();
            for (int i = 0; i < task_count; i++)
            {
                Task task = Task.GetTaskByIndex(i);
                // Tabs up to Task.t_NActivity use the progress-row template. Later tabs use the
                // INeed template, which has no progress bar or claim button.
                if (Task.sub_type <= Task.t_NActivity)
                {
                    GameObject go = Tools.Instantiate(spr_Clone.gameObject, tm_parent, Vector3.zero, Vector3.one);
                    go.SetActive(true);
                    Transform tm = go.transform;
                    tm.localPosition = new Vector3(0, (float)(pos_y - 100 * i), 0);
                    SetListItemInfo(tm, task);
                    go.GetComponent<UIDragScrollView>().scrollView = scrollView;
                }
                else
                {
                    GameObject go = Tools.Instantiate(spr_Clone_INeed.gameObject, tm_parent, Vector3.zero, Vector3.one);
                    go.SetActive(true);
                    Transform tm = go.transform;
                    tm.localPosition = new Vector3(0, (float)(pos_y - 100 * i), 0);
                    SetListItemInfo_INeed(tm, task);
                }
            }

            // The empty-list message shows only when the current tab has no tasks.
            if (task_count <= 0)
            {
                lab_alert.gameObject.SetActive(true);
            }
            else
            {
                lab_alert.gameObject.SetActive(false);
            }

            scrollView.ResetPosition();
            if (Task.sub_type == 1)
            {
                // Each tab springs its view to a fixed start offset, 31 for tab 1 and -103 for the
                // others, at strength 100.
                SpringPanel.Begin(scrollView.gameObject, new Vector3(0, 31, 0), 100);
            }
            else
            {
                SpringPanel.Begin(scrollView.gameObject, new Vector3(0, -103, 0), 100);
            }
            GameTools.SetUIScrollViewScroll(scrollView, tm_parent, 4);
        }

        /// <summary>
        /// Draws the activity strip. The last entry's needActive sets the scale, the bar clip width
        /// is set from the player's active value, and each node's label and state are refreshed.
        /// </summary>
        void UpdateDayTaskTopInfo()
        {
            // Assumes m_listDayTaskActive is not empty and that its last entry needs the most
            // activity.
            int maxActive = GlobalVO.DayTask.m_listDayTaskActive[GlobalVO.DayTask.m_listDayTaskActive.Count - 1].needActive;
            lab_dayActiveNum.text = lobbyPlayerNode.dayTaskActiveValue.ToString();

            float value = (float)lobbyPlayerNode.dayTaskActiveValue / maxActive;
            // Keeps a sliver and a gap at the ends. 0.003 becomes 0.005, 0.998 becomes 0.995, and
            // only exactly 0 or at least 1 reach the ends. Example: active 30 of max 100 with
            // barValueMax 1000 gives a clip width of 300.
            if (value <= 0)
            {
                value = 0;
            }
            else if (value <= 0.005f)
            {
                value = 0.005f;
            }
            else if (value >= 1)
            {
                value = 1;
            }
            else if (value >= 0.995f)
            {
                value = 0.995f;
            }

            float maxVal = barValueMax * value;
            // A zero-width clip region is avoided, so an empty bar uses 0.1.
            if (maxVal <= 0)
            {
                maxVal = 0.1f;
            }

            spr_bar_daytask_panel.baseClipRegion = new Vector4(0, 0, maxVal, 50);

            for (int i = 0; i < tm_awardArr.Length; i++)
            {
                tm_awardArr[i].transform.FindChild("lab_num").GetComponent<UILabel>().text = GlobalVO.DayTask.m_listDayTaskActive[i].needActive.ToString();
                SetDayTaskState(i);
            }
        }

        /// <summary>
        /// Opens the info popup for award node index, placed 182 left of the node and 5 further for
        /// the last node. It fills the popup with the need text and the first one or two rewards
        /// from awardArr.
        /// </summary>
        void UpdateDayTaskTopInfo_secondUI(int index)
        {
            plane_dt_top_info.gameObject.SetActive(true);
            float posX = tm_awardArr[index].transform.localPosition.x - 182;
            if (index == GlobalVO.DayTask.m_listDayTaskActive.Count - 1)
            {
                posX -= 5;
            }
            plane_dt_top_info.transform.localPosition = new Vector3(posX, plane_dt_top_info.transform.localPosition.y,
                 plane_dt_top_info.transform.localPosition.z);

            lab_alert_dttopinfo.text = TextLib.GetText("alert_657", new object[] { GlobalVO.DayTask.m_listDayTaskActive[index].needActive });
            lab_alert_2_dttopinfo.text = GlobalVO.DayTask.m_listDayTaskActive[index].GetInfo();

            int[][] awardArr = GlobalVO.DayTask.m_listDayTaskActive[index].awardArr;
            if (awardArr != null)
            {
                // Exactly one reward shows only the first slot. Any other length fills both slots
                // from awardArr[0] and awardArr[1], so that branch needs at least two entries.
                if (awardArr.Length == 1)
                {
                    spr_into_award_1.gameObject.SetActive(true);
                    spr_into_award_2.gameObject.SetActive(false);
                    PicLib.SetUISpriteByNum(spr_into_award_1, GlobalVO.BY_PropManage.GetPropIconName(awardArr[0][0]), false, 0, 0);
                    spr_into_award_1.transform.FindChild("Label").GetComponent<UILabel>().text = awardArr[0][1].ToString();
                }
                else
                {
                    spr_into_award_1.gameObject.SetActive(true);
                    spr_into_award_2.gameObject.SetActive(true);
                    PicLib.SetUISpriteByNum(spr_into_award_1, GlobalVO.BY_PropManage.GetPropIconName(awardArr[0][0]), false, 0, 0);
                    spr_into_award_1.transform.FindChild("Label").GetComponent<UILabel>().text = awardArr[0][1].ToString();

                    PicLib.SetUISpriteByNum(spr_into_award_2, GlobalVO.BY_PropManage.GetPropIconName(awardArr[1][0]), false, 0, 0);
                    spr_into_award_2.transform.FindChild("Label").GetComponent<UILabel>().text = awardArr[1][1].ToString();
                }
            }
        }

        /// <summary>
        /// Gives award node index one of three looks. Gained shows the mask and stamp with a
        /// one-shot tween. Claimable (active value reached) enables a looping tween. Not reached
        /// hides both with a one-shot tween.
        /// </summary>
        void SetDayTaskState(int index)
        {
            Transform tm = tm_awardArr[index];
            DTaskActive dTask = GlobalVO.DayTask.m_listDayTaskActive[index];
            GameObject spr_icon = tm_awardArr[index].transform.FindChild("spr_icon").gameObject;
            TweenScale ts = spr_icon.GetComponent<TweenScale>();
            GameObject spr_icon_mask = tm_awardArr[index].transform.FindChild("spr_icon/spr_icon_mask").gameObject;
            GameObject spr_havegain = tm_awardArr[index].transform.FindChild("spr_icon/spr_havegain").gameObject;

            if (dTask.isGain)
            {
                spr_icon_mask.SetActive(true);
                spr_havegain.SetActive(true);
                ts.style = UITweener.Style.Once;
            }
            else if (lobbyPlayerNode.dayTaskActiveValue >= dTask.needActive)
            {
                spr_icon_mask.SetActive(false);
                spr_havegain.SetActive(false);
                ts.enabled = true;
                ts.style = UITweener.Style.Loop;
            }
            else
            {
                spr_icon_mask.SetActive(false);
                spr_havegain.SetActive(false);
                ts.style = UITweener.Style.Once;
            }
        }

        /// <summary>
        /// Replaces the alert text and button font sprites with library resources, but only when
        /// BY_BasePanel.isReadFromLib is set.
        /// </summary>
        void LabReadMoreFormLib()
        {
            if (!BY_BasePanel.isReadFromLib)
            {
                return;
            }
            lab_alert.text = TextLib.GetText("alert_161");
            GameTools.SetPicUISprite(spr_font_libpic1, "by_lobby_task_btn_get", true);
            GameTools.SetPicUISprite(spr_font_libpic2, "by_lobby_task_btn_go", true);
        }


        #region 发送协议
        /// <summary>
        /// Sequential layout keeps the fields in declared order, header first, for the message
        /// payload.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendMsg
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int num;
        };
        /// <summary>
        /// Sends a claim for task.num. Because the task goes in at index 0, a reply is always
        /// applied to the most recent claim still listed.
        /// </summary>
        public static void SendMsg_GainTaskAward(Task task)
        {
            CPrint.printString("SendMsg---dTask=" + task.num);
            haveGainList.Insert(0, task);
            sendMsg msg = new sendMsg();
            msg.num = task.num;
            BY_LbHttpMsgReq.HttpSendMsg(87, msg, true);
        }

        /// <summary>
        /// Applies a claim reply without reading pMsg. It takes haveGainList[0], grants that task's
        /// reward locally, and marks the task gained. It then re-sorts or advances the task's own
        /// list by taskType and redraws. An empty list makes it a no-op.
        /// </summary>
        public static void HandleInfoRes(byte[] pMsg)
        {
            if (haveGainList != null && haveGainList.Count > 0)
            {
                Task task = haveGainList[0];

                // For taskType 4, the reward string for the current step (index - 1) is split on
                // '|' and ',' and merged into one award array. The task then advances to its next
                // step. The novice-activity views are refreshed, and the method returns before the
                // shared steps below.
                if (task.taskType == 4)
                {
                    int[][] awardArr = null;
                    int[][] temp = Tools.splitStrToIntArr2((task as NActivity).multipleAwardArr[task.index - 1], "|", ",", false);
                    foreach (int[] arr in temp)
                    {
                        awardArr = Tools.addToIntArr2(awardArr, arr);
                    }
                    GoodsNetSender.AddAward(awardArr, 0, true);
                    task.isGain = true;
                    (task as NActivity).SetNextIndex();

                    // 刷新任务
                    GlobalVO.NewActivity.SortNewActivity();
                    if (GlobalVO.CustomizeActivityManage.self != null && UI_CustomizeActivity.self != null)
                    {
                        CustomizeActivity newbieActivityData = GlobalVO.CustomizeActivityManage.self.GetActivityByType(BY_CustomizeActivityData.ActivityType.CA_NoviceActivity);
                        UI_CustomizeActivity.self.RefreshSingleActivityRedDot(newbieActivityData);
                    }
                    if (UI_NoviceActivity.self != null)
                    {
                        UI_NoviceActivity.self.SetQuota(task.btn_gain.transform.parent.gameObject, task);
                    }
                    return;
                }

                // Every other taskType grants the single reward pair from GetAwardArr, marks the
                // task, and drops it from the front of haveGainList.
                int[] awardArr1 = task.GetAwardArr();
                GoodsNetSender.AddAward(new int[][] { awardArr1 }, 0, true);

                task.isGain = true;
                task.SetState();
                haveGainList.RemoveAt(0);

                // Type 1 re-sorts the day list and redraws the activity strip and faction
                // activity. Type 2 re-sorts the week list. Type 3 advances to the next step, drops
                // hidden tasks, re-sorts, and rebinds the row that holds its claim button.
                if (task.taskType == 1)
                {
                    GlobalVO.DayTask.SortDayTask();
                    if (self != null)
                    {
                        self.UpdateDayTaskTopInfo();
                    }
                    if (UI_Faction.self != null && UI_Faction.self.gameObject.activeSelf)
                    {
                        // 刷新活跃
                        UI_Faction.self.RefreshHuoYue();
                    }
                }
                else if (task.taskType == 2)
                {
                    GlobalVO.WeekTask.SortWeekTask();
                }
                else if (task.taskType == 3)
                {
                    (task as GTask).SetNextIndex();
                    GlobalVO.GrowTask.RemoveAllHideTask();
                    GlobalVO.GrowTask.SortGrowTask();
                    if (self != null)
                    {
                        self.SetListItemInfo(task.btn_gain.transform.parent, task);
                    }
                }

                // Red dots are rechecked and the list is rebuilt last, so the view matches the
                // re-sorted data.
                Task.CheckIsHaveTaskAwardGain_All();
                if (self != null)
                {
                    self.RefreshInfo();
                }
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public class sendMsg_progress
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        };
        /// <summary>
        /// Requests all task progress and records the server time of the send.
        /// </summary>
        public static void SendMsg_taskProgress()
        {
            CPrint.printString(TAG + "SendMsg---SendMsg_taskProgress");
            sendMsg_progress msg = new sendMsg_progress();
            BY_LbHttpMsgReq.HttpSendMsg(88, msg, true);
            rememberLast_SendProgress = GlobalVO.BY_GlobalData.GetServerTime();
        }

        [StructLayout(LayoutKind.Sequential)]
        public class Msg_result
        {
            public int iResult;
            public int mCount;
        };
        /// <summary>
        /// Parses the progress reply, starting 4 bytes in. The sections come in this fixed order:
        /// day progress, day gained, week progress, week gained, grow progress, grow steps,
        /// activity values, new-activity progress, new-activity steps. Each read depends on the one
        /// before it, so the sections must not be reordered. It ends by marking progress as
        /// fetched.
        /// </summary>
        public static void HandleInfoRes_taskProgress(byte[] pMsg)
        {
            if (pMsg == null || pMsg.Length <= 0)
            {
                return;
            }
            BY_LbPlayerNode bylbPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;

            int position_s = 4;
            DataInputStream stream_s = new DataInputStream(pMsg, position_s);
            // Each progress section is an int count followed by (num, progress) int pairs. A num
            // with no matching task is read and skipped.
            int count = stream_s.ReadInt();
            for (int i = 0; i < count; i++)
            {
                int taskNum = stream_s.ReadInt();
                int progress = stream_s.ReadInt();
                for (int j = 0; j < GlobalVO.DayTask.m_listDayTask.Count; j++)
                {
                    if (taskNum == GlobalVO.DayTask.m_listDayTask[j].num)
                    {
                        GlobalVO.DayTask.m_listDayTask[j].SetProgress(progress);
                        break;
                    }
                }
            }

            // These locally known values overwrite whatever the server sent. Type 29 takes today's
            // share count, type 28 is set complete, and type 30 is set complete while month-card
            // days remain.
            for (int i = 0; i < GlobalVO.DayTask.m_listDayTask.Count; i++)
            {
                if (GlobalVO.DayTask.m_listDayTask[i].type == 29)
                {
                    GlobalVO.DayTask.m_listDayTask[i].SetProgress(GlobalVO.BY_GlobalData.todayShareTimes);
                }
            }

            for (int i = 0; i < GlobalVO.DayTask.m_listDayTask.Count; i++)
            {
                if (GlobalVO.DayTask.m_listDayTask[i].type == 28)
                {
                    GlobalVO.DayTask.m_listDayTask[i].SetProgress(GlobalVO.DayTask.m_listDayTask[i].GetMaxProgress());
                }
                else if (GlobalVO.DayTask.m_listDayTask[i].type == 30 && bylbPlayerNode.m_iMonthCardRemainDays > 0)
                {
                    GlobalVO.DayTask.m_listDayTask[i].SetProgress(GlobalVO.DayTask.m_listDayTask[i].GetMaxProgress());
                }
            }

            // The day gained section has a byte count followed by single-byte task nums.
            count = stream_s.ReadByte();
            for (int j = 0; j < count; j++)
            {
                short taskNum = stream_s.ReadByte();
                for (int i = 0; i < GlobalVO.DayTask.m_listDayTask.Count; i++)
                {
                    if (taskNum == GlobalVO.DayTask.m_listDayTask[i].num)
                    {
                        GlobalVO.DayTask.m_listDayTask[i].isGain = true;
                        break;
                    }
                }
            }

            count = stream_s.ReadInt();
            for (int j = 0; j < count; j++)
            {
                int taskNum = stream_s.ReadInt();
                int progress = stream_s.ReadInt();
                for (int i = 0; i < GlobalVO.WeekTask.m_listWeekTask.Count; i++)
                {
                    if (taskNum == GlobalVO.WeekTask.m_listWeekTask[i].num)
                    {
                        GlobalVO.WeekTask.m_listWeekTask[i].SetProgress(progress);
                        break;
                    }
                }
            }

            // The week gained section has a byte count but int task nums.
            count = stream_s.ReadByte();
            for (int j = 0; j < count; j++)
            {
                int taskNum = stream_s.ReadInt();
                for (int i = 0; i < GlobalVO.WeekTask.m_listWeekTask.Count; i++)
                {
                    if (taskNum == GlobalVO.WeekTask.m_listWeekTask[i].num)
                    {
                        GlobalVO.WeekTask.m_listWeekTask[i].isGain = true;
                        break;
                    }
                }
            }

            // 没领取的成长任务
            count = stream_s.ReadInt();
            for (int j = 0; j < count; j++)
            {
                int taskNum = stream_s.ReadInt();
                int progress = stream_s.ReadInt();
                for (int i = 0; i < GlobalVO.GrowTask.m_listGrowTask.Count; i++)
                {
                    if (taskNum == GlobalVO.GrowTask.m_listGrowTask[i].num)
                    {
                        // Grow progress is stored in curMaxProgress. It is copied into progress
                        // only at 825, after the step section has been applied.
                        GlobalVO.GrowTask.m_listGrowTask[i].curMaxProgress = progress;
                        break;
                    }
                }
            }

            count = stream_s.ReadByte();
            for (int j = 0; j < count; j++)
            {
                int taskNum = stream_s.ReadInt();
                int index = stream_s.ReadInt();
                for (int i = 0; i < GlobalVO.GrowTask.m_listGrowTask.Count; i++)
                {
                    if (taskNum == GlobalVO.GrowTask.m_listGrowTask[i].num)
                    {
                        GlobalVO.GrowTask.m_listGrowTask[i].index = index;
                        // A reported step at or past the last condition marks the task fully
                        // gained. For example, with 3 conditions, index 2 is gained and index 1
                        // advances with SetNextIndex.
                        if (index >= GlobalVO.GrowTask.m_listGrowTask[i].condition2Arr.Length - 1)
                        {
                            GlobalVO.GrowTask.m_listGrowTask[i].isGain = true;
                        }
                        else
                        {
                            GlobalVO.GrowTask.m_listGrowTask[i].SetNextIndex();
                        }
                        break;
                    }
                }
            }

            for (int i = 0; i < GlobalVO.GrowTask.m_listGrowTask.Count; i++)
            {
                GlobalVO.GrowTask.m_listGrowTask[i].SetProgress(GlobalVO.GrowTask.m_listGrowTask[i].curMaxProgress);
            }

            GlobalVO.GrowTask.RemoveAllHideTask();
            // Redraws the panel only if it is already visible. A panel hidden by ShowUI waits for
            // the isPrioritySend branch below.
            if (self != null && self.gameObject.activeSelf)
            {
                self.UpdateDayTask();
            }

            #region 每日活跃度，周活跃度
            // Reads the day and week active values and the gained activity rewards. A read error
            // here is logged, and parsing continues with the remaining sections.
            try
            {
                bylbPlayerNode.dayTaskActiveValue = stream_s.ReadInt();
                bylbPlayerNode.weekAcitveValue = stream_s.ReadInt();
                byte activeCount = stream_s.ReadByte();
                for (int i = 0; i < activeCount; i++)
                {
                    int taskNum = stream_s.ReadInt();
                    for (int j = 0; j < GlobalVO.DayTask.m_listDayTaskActive.Count; j++)
                    {
                        if (taskNum == GlobalVO.DayTask.m_listDayTaskActive[j].num)
                        {
                            GlobalVO.DayTask.m_listDayTaskActive[j].isGain = true;
                            break;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CPrint.printError(TAG + "e ==" + e.StackTrace);
            }
            #endregion

            // Shows the panel on the first reply after ShowUI. Because isPrioritySend is cleared
            // here, this runs only once per opening.
            if (self != null && self.isPrioritySend)
            {
                self.isPrioritySend = false;
                self.UpdateDayTask();
            }

            count = stream_s.ReadInt();
            for (int j = 0; j < count; j++)
            {
                int taskNum = stream_s.ReadInt();
                int progress = stream_s.ReadInt();
                for (int i = 0; i < GlobalVO.NewActivity.m_listNewActivity.Count; i++)
                {
                    if (taskNum == GlobalVO.NewActivity.m_listNewActivity[i].num)
                    {
                        GlobalVO.NewActivity.m_listNewActivity[i].curMaxProgress = progress;
                        break;
                    }
                }
            }

            count = stream_s.ReadByte();
            for (int j = 0; j < count; j++)
            {
                int taskNum = stream_s.ReadInt();
                int index = stream_s.ReadInt();
                for (int i = 0; i < GlobalVO.NewActivity.m_listNewActivity.Count; i++)
                {
                    if (taskNum == GlobalVO.NewActivity.m_listNewActivity[i].num)
                    {
                        GlobalVO.NewActivity.m_listNewActivity[i].index = index;
                        if (index >= GlobalVO.NewActivity.m_listNewActivity[i].condition2Arr.Length - 1)
                        {
                            GlobalVO.NewActivity.m_listNewActivity[i].isGain = true;
                        }
                        else
                        {
                            GlobalVO.NewActivity.m_listNewActivity[i].SetNextIndex();
                        }
                        break;
                    }
                }
            }

            // Several new-activity types take curMaxProgress from local player data rather than
            // the server before it is copied into progress. Type 41 uses the friend ID list when
            // it has entries and falls back to friendCount otherwise.
            for (int i = 0; i < GlobalVO.NewActivity.m_listNewActivity.Count; i++)
            {
                if (GlobalVO.NewActivity.m_listNewActivity[i].type == 38)
                {
                    GlobalVO.NewActivity.m_listNewActivity[i].curMaxProgress = GlobalVO.BY_GlobalData.isAddClub ? 1 : 0;
                }
                else if (GlobalVO.NewActivity.m_listNewActivity[i].type == 40)
                {
                    GlobalVO.NewActivity.m_listNewActivity[i].curMaxProgress = bylbPlayerNode.loginDay;
                }
                else if (GlobalVO.NewActivity.m_listNewActivity[i].type == 42)
                {
                    GlobalVO.NewActivity.m_listNewActivity[i].curMaxProgress = (int)bylbPlayerNode.m_iBuYuLevel;
                }
                else if (GlobalVO.NewActivity.m_listNewActivity[i].type == 43)
                {
                    GlobalVO.NewActivity.m_listNewActivity[i].curMaxProgress = (int)bylbPlayerNode.m_iGunBetValue;
                }
                else if (GlobalVO.NewActivity.m_listNewActivity[i].type == 41)
                {
                    if (GlobalVO.BY_GlobalData.friendIDList.Count > 0)
                    {
                        GlobalVO.NewActivity.m_listNewActivity[i].curMaxProgress = GlobalVO.BY_GlobalData.friendIDList.Count;
                    }
                    else
                    {
                        GlobalVO.NewActivity.m_listNewActivity[i].curMaxProgress = GlobalVO.BY_GlobalData.friendCount;
                    }
                }
                GlobalVO.NewActivity.m_listNewActivity[i].SetProgress(GlobalVO.NewActivity.m_listNewActivity[i].curMaxProgress);
            }

            // If a customize-activity request was waiting on this reply, its tab list is rebuilt
            // and the wait flag is cleared.
            if (CustomizeActivityNetSender.isSendTaskIng)
            {
                if (UI_CustomizeActivity.self != null)
                {
                    UI_CustomizeActivity.self.InitTabList();
                }
                CustomActivity.CustomizeActivityNetSender.isSendTaskIng = false;
            }

            Task.CheckIsHaveTaskAwardGain_All();
            // Set last, so that ShowUI only treats progress as loaded after a full parse.
            GameRedPointAndReSendAct.isHaveSendGetTaskProgress = true;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class sendMsg_activeAward
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int num;
        };
        /// <summary>
        /// Claims the activity reward with this num. The reply handler relies on OnClick having set
        /// gainAcitveIndex.
        /// </summary>
        public static void SendMsg_activeAward(int num)
        {
            CPrint.printString(TAG + "SendMsg--获取任务进度-SendMsg_activeAward");
            sendMsg_activeAward msg = new sendMsg_activeAward();
            msg.num = num;
            BY_LbHttpMsgReq.HttpSendMsg(272, msg, true);
        }

        /// <summary>
        /// Reads a 128-length reward string 4 bytes in, splits it on '|' and ',', and grants it. It
        /// then marks entry gainAcitveIndex gained and redraws that node. Resetting the index to -1
        /// allows the next claim.
        /// </summary>
        public static void HandleInfoRes_activeAward(byte[] pMsg)
        {
            if (pMsg == null || pMsg.Length <= 0)
            {
                return;
            }
            int position_s = 4;
            DataInputStream stream_s = new DataInputStream(pMsg, position_s);
            string award = stream_s.ReadString(128);
            int[][] awardArr = Tools.splitStrToIntArr2(award, "|", ",", false);
            GoodsNetSender.AddAward(awardArr, 0, true);
            GlobalVO.DayTask.m_listDayTaskActive[gainAcitveIndex].isGain = true;
            if (self != null)
            {
                self.SetDayTaskState(gainAcitveIndex);
            }

            Task.CheckIsHaveTaskAwardGain_All();
            gainAcitveIndex = -1;
        }

        #endregion
    }
}
