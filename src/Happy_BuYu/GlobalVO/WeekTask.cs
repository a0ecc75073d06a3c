/*
 * Static week-task state. ParseConfig takes the configured WTask list and keeps a copy of it in
 * m_listWeekTask_init. SetDayList rebuilds the shown list from that copy, leaving out tasks hidden
 * for guests, and the other static methods check, sort or reset the shown list. Both lists hold
 * the same WTask objects, so progress and flags set through one list are seen through the other.
 * WTask parses a config row, caps progress at its last condition value and computes a sort key.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Model;
using Happy_BuYu.CustomActivity;
using Happy_BuYu.Game;
using System.Linq;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.GlobalVO
{
    public class WeekTask
    {
        public static int curDayPaoBeiLv = 0;
        public static List<WTask> m_listWeekTask = new List<WTask>();
        public static List<WTask> m_listWeekTask_init = new List<WTask>();
        public WeekTask()
        {

        }

        public static  bool ParseConfig(Happy_BuYu.Data.BY_ConfGameData data)
        {
            // m_listWeekTask is the config's own list object, so SetDayList's Clear also empties
            // data.m_listWeekTaskAttri.
            m_listWeekTask = data.m_listWeekTaskAttri;
            m_listWeekTask_init.Clear();
            for (int i = 0; i < m_listWeekTask.Count; i++)
            {
                m_listWeekTask_init.Add(m_listWeekTask[i]);
            }
            for (int i = 0; i < m_listWeekTask.Count; i++)
            {
                m_listWeekTask[i].Clear();
            }
            return true;
        }

        public static void SetDayList()
        {
            m_listWeekTask.Clear();
            if (BY_GlobalData.IsGuest())
            {

                for (int i = 0; i < m_listWeekTask_init.Count; i++)
                {
                    if (!BY_CustomizeActivityData.GetVisitorTaskIsHideByType(m_listWeekTask_init[i].type))
                        m_listWeekTask.Add(m_listWeekTask_init[i]);
                }
            }
            else
            {
                for (int i = 0; i < m_listWeekTask_init.Count; i++)
                {
                    m_listWeekTask.Add(m_listWeekTask_init[i]);
                }
            }
        }

        public static bool CheckIsHaveWeekTaskAwardGain()
        {
            for (int i = 0; i < m_listWeekTask.Count; i++)
            {
                WTask curTask = m_listWeekTask[i];
                // The dot at index 1 is lit when any task is finished but not yet claimed.
                if (curTask.isFinish)
                {
                    if (!curTask.isGain)
                    {
                        UI_DayTask.SetPoint(1, true);
                        return true;
                    }
                }
            }
            UI_DayTask.SetPoint(1, false);
            return false;
        }
        /// <summary>
        /// Sorts by ascending GetSortValue; equal values return 1.
        /// </summary>
        public static int CompareWeekTask(WTask x, WTask y)
        {
            if(x.GetSortValue() < y.GetSortValue())
            {
                return -1;
            }
            return 1;
        }

        public static void SortWeekTask()
        {
          
            m_listWeekTask.Sort(WeekTask.CompareWeekTask);
        }
        /// <summary>
        /// SetProgress(0) falls back to defaultProgress. A task whose default already meets its
        /// target is therefore marked finished again. isFinish and isGain are cleared first.
        /// </summary>
        public static void ResetByWeekZero()
        {
            for (int i = 0; i < m_listWeekTask.Count; i++)
            {
                m_listWeekTask[i].Clear();
                m_listWeekTask[i].SetProgress(0);
            }
        }
        public static void Clear()
        {
            for (int i = 0; i < m_listWeekTask.Count; i++)
            {
                m_listWeekTask[i].Clear();
            }
        }

    }
    [System.Serializable]
    public class WTask : Task
    {
        public WTask()
        {

        }

        /// <summary>
        /// Row layout: [0] num, [1] comma-separated conditions, [2] goType, [3] info, [4] awards,
        /// [5] taskType, [6] text key, [7] defaultProgress, and an optional [8]. type is the first
        /// condition value. A null or empty row leaves all fields unset, and a non-empty row
        /// shorter than 8 entries throws.
        /// </summary>
        public void Init(List<string> list_Info)
        {
            if(list_Info == null || list_Info.Count <= 0)
            {
                return;
            }
            num = int.Parse(list_Info[0]);
            conditionArr = Sdk.Tools.splitStrToIntArr(list_Info[1], ",");
            goType = int.Parse(list_Info[2]);
            info = list_Info[3];
            awardArr = Sdk.Tools.splitStrToIntArr(list_Info[4], ",");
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
        /// Progress is capped at the final condition value. For example, with conditions 5,10,20,
        /// SetProgress(25) stores 20 and sets isFinish, while 12 stores 12. isFinish is never
        /// cleared here.
        /// </summary>
        public void SetProgress(int times)
        {
            progress = times;
            if (progress <= 0) { progress = defaultProgress; }
            if (progress <= 0) { progress = defaultProgress; }
            if (progress >= conditionArr[conditionArr.Length - 1])
            {
                progress = conditionArr[conditionArr.Length - 1];
                isFinish = true;
            }
        }
        public int GetMaxProgress()
        {
            return conditionArr[conditionArr.Length - 1];
        }
        public string GetInfo()
        {
            info = TextLib.GetText(infoStrNum);
            // Every {0} in the localised text is replaced by the final target, such as 20.
            return info.Replace("{0}",conditionArr[conditionArr.Length - 1].ToString());
        }
        public void GoToTask()
        {
            if(!FunctionControl.GetJumpIsOpen(true))
            {
                return;
            }
            // goType 1 opens match mode, and any other value goes to a room.
            if (goType == 1)
            {
                #region       跳切到对战
                UI_ModeSelect.BackToModeSelect();
                UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Match);

                #endregion
            }
            else
            {
                #region       跳切到场景
                BY_LbChooseScenePanel.self.GotoRoom_GoPlay(true);
                #endregion
            }
        }

        public int GetSortValue()
        {

            // Smaller values sort first. With num 3, the key is 10000003 while in progress,
            // 9990003 when finished but unclaimed, and 10001003 when claimed.
            int result = 10000000;
            //--1 根据num配置表排序
            result += num;
            //--2，已领取+1000，已完成未领取-10000
            if (isGain)
            {
                result += 1000;
            }
           else  if (isFinish)
            {
                result -=10000;
            }


            return result;
        }

        public void Clear()
        {
            progress = defaultProgress;
            isFinish = false;
            isGain = false;
        }
    }

}
