/*
 * Runs the newcomer task chain, a fixed sequence of tasks in table order. ParseConfig splits each
 * task's conditions and gives each task a 1-based index by its position. The current task is the
 * one after the task whose number equals BY_GlobalData.newTaskFinishMaxNum. AddProgress moves the
 * current task forward and writes its number and progress to PlayerPrefs under keys that include
 * the user id. Unlike the other task lists, this one has no guest filtering and resets its tasks
 * with Clear(false).
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Data;
using Happy_BuYu.Lobby;
using PokerCommon;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    public class NewTask
    {
        public static List<NTask> m_listNewTask = new List<NTask>();                            //任务列表
        /// <summary>
        /// PlayerPrefs key prefixes; the user id is appended so that each account keeps its own
        /// saved task and count.
        /// </summary>
        public static string save_NewTask_num = "NewTask_num";
        public static string save_NewTask_count = "NewTask_count";
        /// <summary>
        /// 初始化表数据
        /// </summary>
        /// <returns></returns>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            // The list is shared by reference with the game data.
            m_listNewTask = data.m_listNewTaskAttri;
            for (int i = 0; i < m_listNewTask.Count; i++)
            {
                m_listNewTask[i].condition2Arr = Tools.splitStrToIntArr2(m_listNewTask[i].conditionStr, "|", ",", false);
                // The third row gets index 3. NTask's own target and text methods read the last
                // condition row, not the row at index.
                m_listNewTask[i].index = i + 1;
            }
            for (int i = 0; i < m_listNewTask.Count; i++)
            {
                m_listNewTask[i].Clear(false);
            }
            return true;
        }

        /// <summary>
        /// Returns the number of the last task in table order, or 0 when the list is empty.
        /// </summary>
        public static int GetTaskMaxNum()
        {
            if (m_listNewTask.Count <= 0)
            {
                return 0;
            }
            return m_listNewTask[m_listNewTask.Count - 1].num;
        }

        /// <summary>
        /// Returns the number of the task before the given one. With numbers 101, 102, 103 and an
        /// input of 103 it returns 102; it returns 0 for the first task or for an unknown number.
        /// </summary>
        public static int GetNewTaskFinishMaxNumByReadLocalNum(int num)
        {
            for (int i = 0; i < m_listNewTask.Count; i++)
            {
                if (m_listNewTask[i].num == num)
                {
                    if (i > 0)
                    { 
                        return m_listNewTask[i-1].num;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// When nothing is finished it returns the first task, which needs a non-empty list. With
        /// numbers 101, 102, 103, a finished maximum of 102 gives 103, while 103 or a number not in
        /// the list gives null.
        /// </summary>
        public static NTask GetCurNTask()
        {
            if (BY_GlobalData.newTaskFinishMaxNum <= 0)
            {
                return m_listNewTask[0];
            }
            for (int i = 0; i < m_listNewTask.Count; i++)
            {
                if (m_listNewTask[i].num == BY_GlobalData.newTaskFinishMaxNum)
                {
                    if (i < m_listNewTask.Count - 1)
                    { 
                        return m_listNewTask[i + 1];
                    }
                }
            }
            return null;
        }

        public static void AddProgress(int fishNum, int type)
        {
            // Progress counts only while the newcomer-task feature is open.
            if (!Happy_BuYu.Lobby.UI_NewTask.isOpen_newTask())
            {
                return;
            }
            NTask task = GetCurNTask();

            // Type 0 is a fish catch. It adds 1 when the fish number is listed for the current
            // task and the task's condition type is 23. On reaching the target it caps progress,
            // marks the task finished and opens the award popup with the goods name and the amount
            // in arr[1].
            if (task.CheckIsHaveFishNum(fishNum) && !task.isFinish&&type == 0)
            {
                task.progress ++;
                if (UI_NewTask.self != null) { UI_NewTask.self.UpdateInfo(true); }
                if (task.progress >= task.GetMaxProgress())
                {
                    task.progress = task.GetMaxProgress();
                    task.isFinish = true;
                    int[] arr = task.awardArr;
                    UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI, new object[] { GameTools.GetGoodsInfoStrArrByNumId(arr[0])[1],  arr[1].ToString(),null}, 0f, 0f);
                }
                // Progress is saved after every change, so a restart can restore the current task
                // and its count.
                PlayerPrefs.SetInt(save_NewTask_num + BY_GlobalData.m_iUserId, task.num);
                PlayerPrefs.SetInt(save_NewTask_count + BY_GlobalData.m_iUserId, task.progress);
                PlayerPrefs.Save();
            }
            else if (task.GetConditionType() == 17 && !task.isFinish && type == 1)
            {
                task.progress = fishNum;
                if (UI_NewTask.self != null) { UI_NewTask.self.UpdateInfo(true); }
                if (task.progress >= task.GetMaxProgress())
                {
                    task.progress = task.GetMaxProgress();
                    task.isFinish = true;
                    if (UI_NewTask.self != null) { UI_NewTask.self.InvokeAddProgress(); }
                }
                PlayerPrefs.SetInt(save_NewTask_num + BY_GlobalData.m_iUserId, task.num);
                PlayerPrefs.SetInt(save_NewTask_count + BY_GlobalData.m_iUserId, task.progress);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// 任务完成
        /// </summary>
        public static bool CheckNewTaskIsFinishByNum(int num)
        { 
            // A task counts as done when it is finished or already claimed; an unknown number logs
            // an error and returns false.
            for (int i = 0; i < m_listNewTask.Count; i++)
            {
                NTask task = m_listNewTask[i];
                if (task.num == num)
                {
                    return task.isFinish || task.isGain;
                }
            }
            CPrint.printError("无此编号的新手任务---num:" + num);
            return false;
        }
        /// <summary>
        /// 获取NTask
        /// </summary>
        public static NTask GetNTaskByNum(int num)
        {
            for (int i = 0; i < m_listNewTask.Count; i++)
            {
                if (m_listNewTask[i].num == num)
                {
                    return m_listNewTask[i];
                }
            }
            return null;
        }

        /// <summary>
        /// 获取NTask前一个任务
        /// </summary>
        /// <returns></returns>
        public static NTask GetLastNTaskByNum(int num)
        {
            // The loop starts at 1, so the first task has no previous task and the method returns
            // null for it.
            for (int i = 1; i < m_listNewTask.Count; i++)
            {
                if (m_listNewTask[i].num == num)
                {
                    return m_listNewTask[i-1];
                }
            }
            return null;
        }

        public static void Clear()
        {
            for (int i = 0; i < m_listNewTask.Count; i++)
            {
                m_listNewTask[i].Clear(false);
            }
        }
    }

    [Serializable]
    public class NTask : Task
    {
        public string conditionStr;         //新手任务条件字符串
        /// <summary>
        /// 初始化表数据
        /// </summary>
        /// <returns></returns>
        public void Init(List<string> list_Info)
        {
            if (list_Info == null || list_Info.Count <= 0)
            {
                return;
            }
            num = int.Parse(list_Info[0]);
            conditionStr = list_Info[1];
            condition2Arr = Tools.splitStrToIntArr2(list_Info[1], "|", ",", false);
            goType = int.Parse(list_Info[2]);
            info = list_Info[3];
            awardArr = Tools.splitStrToIntArr(list_Info[4], ",", false);
            type = condition2Arr[0][0];
            taskType = int.Parse(list_Info[5]);
            infoStrNum = list_Info[6];
            defaultProgress = int.Parse(list_Info[7]);
        }

        public override int GetMaxProgress()
        {
            // Uses the last value of the last row. For "23|5,8|3" the target is 3.
            return condition2Arr[condition2Arr.Length - 1][condition2Arr[condition2Arr.Length - 1].Length - 1];
        }

        public int GetFirstFishNum()
        {
            // Row 1 holds the fish numbers; this returns the first of them, which is 5 for
            // "23|5,8|3".
            return condition2Arr[1][0];
        }

        public bool CheckIsHaveFishNum(int fishNum)
        {
            // A fish matches only when the condition type in row 0 is 23 and row 1 lists that
            // fish's number.
            int[] arr = condition2Arr[1];
            if (arr != null && condition2Arr[0][0] == 23)
            {
                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i] == fishNum)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public int GetConditionType()
        {
            return condition2Arr[0][0];
        }
        public override string GetInfo()
        {
            // Shows the same target as GetMaxProgress: the last value of the last row.
            int[] condition = condition2Arr[condition2Arr.Length - 1];
            return info = TextLib.GetText(infoStrNum, condition[condition.Length-1]);
        }
    }

}
