/*
 * Keeps the growth-task configuration the same way the daily tasks are kept. ParseConfig copies
 * the game data's list into m_listGrowTask_init, splits each conditionStr into condition2Arr and
 * resets every task. SetDayList refilters the visible list for guests. A GTask has several stages:
 * row 0 of condition2Arr starts with the type, and the row at index holds the current stage's
 * target. SetNextIndex moves to the next stage after a claim, and CheckIsHaveGrowTaskAwardGain
 * drives red point 2.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.CustomActivity;
using Happy_BuYu.Data;
using Happy_BuYu.Lobby;
using PokerCommon;
using Sdk;
using PokerCommon.Util;
using UnityEngine;


namespace Happy_BuYu.GlobalVO
{
public class GrowTask
    {
        public static List<GTask> m_listGrowTask = new List<GTask>();                //成长任务列表
        public static List<GTask> m_listGrowTask_init = new List<GTask>();                //成长任务列表
        /// <summary>
        /// 初始化表数据
        /// </summary>
        /// <returns></returns>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            // Shared by reference with the game data, so SetDayList's Clear also empties
            // data.m_listGrowTaskAttri.
            m_listGrowTask = data.m_listGrowTaskAttri;
            m_listGrowTask_init.Clear();
            for (int i = 0; i < m_listGrowTask.Count; i++)
            {
                m_listGrowTask_init.Add(m_listGrowTask[i]);
            }
            for (int i = 0; i < m_listGrowTask.Count; i++)
            {
                // condition2Arr is split again from the stored string, which replaces whatever
                // arrays Init produced.
                m_listGrowTask[i].condition2Arr = Tools.splitStrToIntArr2(m_listGrowTask[i].conditionStr, "|", ",", false);
            }
            for (int i = 0; i < m_listGrowTask.Count; i++)
            {
                m_listGrowTask[i].Clear(true);
            }
            return true;
        }
        
        public static void SetDayList()
        {
            m_listGrowTask.Clear();
            if (BY_GlobalData.IsGuest())
            {
                for (int i = 0; i < m_listGrowTask_init.Count; i++)
                {
                    if (!BY_CustomizeActivityData.GetVisitorTaskIsHideByType(m_listGrowTask_init[i].type))
                    {
                        m_listGrowTask.Add(m_listGrowTask_init[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_listGrowTask_init.Count; i++)
                {
                    m_listGrowTask.Add(m_listGrowTask_init[i]);
                }
            }
        }

        /// <summary>
        /// Only finished, unclaimed tasks count. Red point 2 is switched on at the first one found,
        /// and off when none is found.
        /// </summary>
        public static bool CheckIsHaveGrowTaskAwardGain()
        {
            for (int i = 0; i < m_listGrowTask.Count; i++)
            {
                GTask dayTask = m_listGrowTask[i];
                if (dayTask.isFinish && !dayTask.isGain)
                {
                    Happy_BuYu.Lobby.UI_DayTask.SetPoint(2, true);
                    return true;
                }
            }
            Happy_BuYu.Lobby.UI_DayTask.SetPoint(2, false);
            return false;
        }

        /// <summary>
        /// Orders tasks by ascending GetSortValue; equal values return 1.
        /// </summary>
        public static int CompareGrowTask(GTask x, GTask y)
        {
            if (x.GetSortValue() < y.GetSortValue())
            {
                return -1;
            }
            return 1;
        }
        public static void SortGrowTask()
        {
            m_listGrowTask.Sort(CompareGrowTask);
        }


        public static void RemoveAllHideTask()
        {

        }

        public static void Clear()
        {
            for (int i = 0; i < m_listGrowTask.Count; i++)
            {
                m_listGrowTask[i].Clear(true);
            }
        }

        public static int curDayPaoBeiLv = 0;
    }


    [Serializable]
    public class GTask : Task
    {
        /// <summary>
        /// Kept so ParseConfig can rebuild condition2Arr from the raw table text.
        /// </summary>
        public string conditionStr;         //成长任务条件字符串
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
            // For "20|1,100|1,500", the type is 20, the stage at index 1 has a target of 100, and
            // the stage at index 2 has a target of 500.
            condition2Arr = Tools.splitStrToIntArr2(list_Info[1], "|", ",", false);
            goType = int.Parse(list_Info[2]);
            info = list_Info[3];
            awardArr = Tools.splitStrToIntArr(list_Info[4], ",", false);
            type = condition2Arr[0][0];
            taskType = int.Parse(list_Info[5]);
            infoStrNum = list_Info[6];
            defaultProgress = int.Parse(list_Info[7]);         
            if (list_Info.Count > 8)
            {
                showFishGameNum = int.Parse(list_Info[8]);
            }
        }

   
        /// <summary>
        /// 设置进度值
        /// </summary>
        public void SetProgress(int times)
        {
            // Unlike DTask, this never sets isFinish back to false; a finished stage stays
            // finished until SetNextIndex clears it. The target is the last value in the current
            // stage's row.
            progress = times;
            if (progress <= 0)
            {
                progress = defaultProgress;
            }
            if (progress >= condition2Arr[index][condition2Arr[index].Length - 1])
            {
                progress = condition2Arr[index][condition2Arr[index].Length - 1];
                isFinish = true;
            }                  
        }

        public override int GetMaxProgress()
        {
            return condition2Arr[index][condition2Arr[index].Length - 1];
        }
        /// <summary>
        /// Pairs the first award value with the value for the current stage. For awardArr {3, 100,
        /// 200} at index 2 it returns {3, 200}.
        /// </summary>
        public override int[] GetAwardArr()
        {
            return new int[2] { awardArr[0], awardArr[index] };  //道具数值
        }

        public override string GetInfo()
        {
            int[] condition = condition2Arr[index];
            // Task type 3 with condition type 20 formats the target through TranslateValueToStr05;
            // all other tasks show the raw number. The result is also stored in info.
            if (taskType == 3 && type == 20)
            {
                return info = TextLib.GetText(infoStrNum, Tools.TranslateValueToStr05(condition[condition.Length - 1]));
            }
            return info = TextLib.GetText(infoStrNum, condition[condition.Length-1]);
        }
        /// <summary>
        /// Does nothing on the last stage. Otherwise it advances index, clears the claim and finish
        /// flags, and reapplies curMaxProgress. With curMaxProgress 300 and a next target of 500
        /// the stage stays open; with 600 it is capped at 500 and finishes at once. The buttons are
        /// then refreshed.
        /// </summary>
        public void SetNextIndex()
        {
            if (index >= condition2Arr.Length-1)
            {
                return;
            }
            index++;
            isGain = false;
            //恢复进度
            isFinish = false;
            SetProgress(curMaxProgress);
            SetState();
        }
    }
}
