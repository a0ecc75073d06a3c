/*
 * Keeps the daily-task configuration in static lists and filters, checks, sorts and resets those
 * tasks. ParseConfig takes the task list and the activeness-reward list from the loaded game data.
 * It keeps a full copy of the tasks in m_listDayTask_init and resets every entry. SetDayList then
 * rebuilds the visible m_listDayTask from that copy, so ParseConfig must run first.
 * CheckIsHaveDayTaskAwardGain, SortDayTask, ResetByDayZero and Clear all act on the visible list.
 * DTask and DTaskActive are filled from table rows by their Init methods, and DTaskActive then
 * needs InitData to parse its strings.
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
    public class DayTask
    {
        /// <summary>
        /// After ParseConfig this is the same list object as the game data's m_listDayTaskAttri, so
        /// the Clear in SetDayList empties that list too.
        /// </summary>
        public static List<DTask> m_listDayTask = new List<DTask>();                //每日任务列表
        /// <summary>
        /// Holds references to every configured daily task, so SetDayList can filter again after it
        /// clears the visible list.
        /// </summary>
        public static List<DTask> m_listDayTask_init = new List<DTask>();                //每日任务列表
        public static List<DTaskActive> m_listDayTaskActive = new List<DTaskActive>();        //每日活跃度规则

        /// <summary>
        /// 初始化表数据
        /// </summary>
        /// <returns></returns>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            // The list is assigned by reference, not copied. That is why the entries are copied
            // into m_listDayTask_init before anything can clear the shared list.
            m_listDayTask = data.m_listDayTaskAttri;
            m_listDayTask_init.Clear();
            // Only references are copied, so both lists hold the same DTask objects, and a reset
            // made through one list shows in the other.
            for (int i = 0; i < m_listDayTask.Count; i++)
            {
                m_listDayTask_init.Add(m_listDayTask[i]);
            }
            for (int i = 0; i < m_listDayTask.Count; i++)
            {
                // Runs the base Task reset on every task, so no runtime state carries over from an
                // earlier parse.
                m_listDayTask[i].Clear(true);
            }
            m_listDayTaskActive = data.m_listDayTaskActiveAttri;
            // InitData reads awardStr and oddsAwardStr, so each tier's Init must already have
            // filled them from its table row.
            for (int i = 0; i < m_listDayTaskActive.Count; i++)
            {
                m_listDayTaskActive[i].InitData();
            }
            return true;
        }

        /// <summary>
        /// Guests see only the tasks whose type the customize-activity data does not hide for
        /// visitors; other players see every task in table order. Sorting is a separate step done
        /// by SortDayTask.
        /// </summary>
        public static void SetDayList()
        {
            m_listDayTask.Clear();
            if (BY_GlobalData.IsGuest())
            {
                for (int i = 0; i < m_listDayTask_init.Count; i++)
                {
                    if (!BY_CustomizeActivityData.GetVisitorTaskIsHideByType(m_listDayTask_init[i].type))
                    {
                        m_listDayTask.Add(m_listDayTask_init[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_listDayTask_init.Count; i++)
                {
                    m_listDayTask.Add(m_listDayTask_init[i]);
                }
            }
        }

        /// <summary>
        /// Stops at the first finished, unclaimed task after lighting red point 0. Otherwise it
        /// looks at the activeness tiers: with an activeness of 60 and unclaimed tiers needing 30
        /// and 90, the tier at 30 makes it return true, and that path returns without calling
        /// SetPoint.
        /// </summary>
        public static bool CheckIsHaveDayTaskAwardGain()
        {
            for (int i = 0; i < m_listDayTask.Count; i++)
            {
                DTask dayTask = m_listDayTask[i];
                if (dayTask.isFinish && !dayTask.isGain)
                {
                    Happy_BuYu.Lobby.UI_DayTask.SetPoint(0,true);
                    return true;
                }
            }
            // The activeness value is read from the current player, cast to the lobby player node
            // type.
            BY_LbPlayerNode myPlayer = GDUtil.myPlay as BY_LbPlayerNode;

            for (int i = 0; i < m_listDayTaskActive.Count; i++)
            {
                DTaskActive dTaskActive = m_listDayTaskActive[i];
                if (dTaskActive.isGain)
                {
                    continue;
                }
                //满足领取活跃度奖励
                if (myPlayer.dayTaskActiveValue >= dTaskActive.needActive)
                {
                    return true;
                }
            }
            Happy_BuYu.Lobby.UI_DayTask.SetPoint(0, false);
            return false;
        }
        /// <summary>
        /// Orders tasks by ascending GetSortValue, and returns 1 whenever the two values are equal.
        /// </summary>
        public static int CompareDayTask(DTask x, DTask y)
        {
            if (x.GetSortValue() < y.GetSortValue())
            {
                return -1;
            }
            return 1;
        }
        public static void SortDayTask()
        {
            m_listDayTask.Sort(CompareDayTask);
        }

        /// <summary>
        /// Daily reset. SetProgress(0) falls back to each task's defaultProgress, then Clear resets
        /// the tasks and reopens every activeness tier, and finally the lobby bottom bar's task tag
        /// is set.
        /// </summary>
        public static void ResetByDayZero()
        {
            for (int i = 0; i < m_listDayTask.Count; i++)
            {
                m_listDayTask[i].SetProgress(0);
            }
            Clear();
            Happy_BuYu.Lobby.UI_Lb_Bottom.self.SetTaskGanAwardTag(true);
        }

        public static void Clear()
        {
            for (int i = 0; i < m_listDayTask.Count; i++)
            {
                m_listDayTask[i].Clear(true);
            }
            for (int i = 0; i < m_listDayTaskActive.Count; i++)
            {
                m_listDayTaskActive[i].isGain = false;
            }
        }

        public static int curDayPaoBeiLv = 0;
    }


    /// <summary>
    /// One daily task built from a table row, whose condition array ends with the target count.
    /// </summary>
    [Serializable]
    public class DTask : Task
    {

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

            // Column order: 0 number, 1 comma-separated condition whose first value is the type
            // and last the target, 2 go type, 3 info, 4 award values, 5 task type, 6 text key, 7
            // default progress, 8 optional.
            num = int.Parse(list_Info[0]);
            conditionArr = Tools.splitStrToIntArr(list_Info[1], ",", false);
            goType = int.Parse(list_Info[2]);
            info = list_Info[3];
            // A 7 is put in front of the table's award values, so a column of "500" gives awardArr
            // {7, 500}.
            awardArr = Tools.splitStrToIntArr((7) + "," + list_Info[4], ",", false);
            type = conditionArr[0];
            taskType = int.Parse(list_Info[5]);
            infoStrNum = list_Info[6];

            defaultProgress = int.Parse(list_Info[7]);
            if (list_Info.Count > 8)
            {
                showFishGameNum = int.Parse(list_Info[8]);
            }
        }

        /// <summary>
        /// The text key is filled with the target, which is the last condition value.
        /// </summary>
        public string GetInfo()
        {
            return TextLib.GetText(infoStrNum, conditionArr[conditionArr.Length - 1]);
        }
        /// <summary>
        /// 设置进度值
        /// </summary>
        public void SetProgress(int times)
        {
            // With condition "5,1,30": times 0 gives defaultProgress; times 45 is capped at 30 and
            // marks the task finished; times 12 leaves it unfinished. This method sets isFinish
            // both ways.
            progress = times;
            if (progress <= 0)
            {
                progress = defaultProgress;
            }
            if (progress >= conditionArr[conditionArr.Length - 1])
            {
                progress = conditionArr[conditionArr.Length - 1];
                isFinish = true;
            }
            else
            {
                isFinish = false;
            }
        }
    }


        /// <summary>
        /// One activeness reward tier, which can be claimed once the player's daily activeness
        /// reaches needActive.
        /// </summary>
        [Serializable]
    public class DTaskActive
    {
        public int num;
        public int needActive;          //条件活跃度
        public string awardStr;         //奖励字符串
        public string oddsAwardStr;             //(玩家等级对应的倍率)
        public string infoNum;          //提示信息编号

        public int[][] awardArr;            //奖励数组
        public int[] oddsAwardArr;              //奖励修正参数
        public bool isGain;    //奖励是否已领取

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
            // Only the raw strings are stored here; InitData turns them into arrays later.
            num = int.Parse(list_Info[0]);

            needActive = int.Parse(list_Info[1]);
            awardStr = list_Info[2];
            oddsAwardStr = list_Info[3];
            infoNum = list_Info[4];
        }

        /// <summary>
        /// 数据初始化
        /// </summary>
        public void InitData()
        {
            // Splits first on "|" and then on ",", so awardArr has one int array per "|"-separated
            // group.
            awardArr = Tools.splitStrToIntArr2(awardStr, "|", ",", false);
            oddsAwardArr = Tools.splitStrToIntArr(oddsAwardStr, ",", false);
            isGain = false;
        }

        public string GetInfo()
        {
            // Appends the alert_661 text filled with oddsAwardArr[1], so the odds string needs at
            // least two values.
            return TextLib.GetText(infoNum) + TextLib.GetText("alert_661", oddsAwardArr[1]);
        }
    }
}
