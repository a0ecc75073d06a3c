/*
 * Shows the fish scene task in a corner panel as a text block with number, info and progress, and
 * moves on to the next task when the current one is complete. The static task field is shared by
 * Open_ShowGameTaskUI, UpdateInfo and OnClick, so Init always shows whichever task was assigned
 * last. OnClick can switch to any task number typed into the input field.
 */
using System;
using PokerCommon.BaseBusiness;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Game;
using PokerCommon.Model.Msg;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    /*
     * 放在鱼池最右上角
     */
    public class UI_ShowGameTask : BY_BasePanel
    {
        private const string TAG = "UI_ShowGameTask ";

        public static UI_ShowGameTask self;

        public UIButton btn_ok;
        public UIInput Input_num;
        public UILabel lab_showInfo;
        
        /// <summary>
        /// Must be non-null before ShowUI runs, because Init reads it without a check.
        /// </summary>
        public static Task task;

        /**
         * 打开界面
         * */
        public static void Open_ShowGameTaskUI()
        {
            task = Task.GetShowFishSceneCurTask();

            if (task == null)
            {
                return;
            }
        }

        /**
         * 继承方法
         */
        public override void Awake()
        {
            self = this;
            base.Awake();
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

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            this.LabReadMoreFormLib();
           
            //对齐新新房间右上角
            if (BY_GlobalData.isIPad)
            {
                const int OFFSET = 360;//横屏手机0(鱼池外0) 竖屏手机150 iPad 360
                this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y + OFFSET / this.transform.parent.localScale.y - OFFSET, this.transform.localPosition.z);
            }

            this.Init();
        }
        /**
         * 将包含该鱼的任务显示出来
         * */
        private void Init()
        {
            this.lab_showInfo.text = "编号：" + task.num + "\n" + "信息：" + task.info + "\n" + "进度：" + task.progress + "/" + Task.GetMaxProgressByTask(task);
        }
        public static void UpdateInfo()
        {
            // Only redraws when a panel instance exists and is active.
            if (self != null && self.gameObject.activeSelf)
            {
                self.Init();

                // Once progress meets the goal, it fetches the next scene task and shows it, or
                // hides the panel when there is none.
                if (task.progress >= Task.GetMaxProgressByTask(task))
                {
                    task = Task.GetShowFishSceneCurTask();

                    if (task == null)
                    {
                        self.HideUI();
                        return;
                    }
                    self.Init();
                }

            }
        }

        /**
         * 点击
         */
        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name);

            if (this.btn_ok.gameObject == go)
            {
                try
                {
                    // int.Parse throws on empty or non-numeric input; the catch below logs it and
                    // the shown task stays unchanged.
                    task = Task.GetTaskByNum(int.Parse(Input_num.value));
                    this.Init();
                }
                catch (Exception e)
                {
                    UnityEngine.Debug.LogError("e =" + e.StackTrace + ",Input_num.value=" + Input_num.value);
                }
            }

        }

   

        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }
            
        }
    }

}
