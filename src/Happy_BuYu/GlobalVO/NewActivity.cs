/*
 * Keeps the novice-activity tasks, which have stages like growth tasks and use the same copy,
 * filter, sort and reset flow. For type 43, ParseConfig also converts each stage target through
 * BY_NewComerTeachData.GetGunValuexByIndex. An NActivity takes each stage's reward from a
 * "-"-separated string. Its SetState override draws the buttons of UI_NoviceActivity while that
 * panel is active, and falls back to the base behaviour otherwise.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.CustomActivity;
using Happy_BuYu.Data;
using Sdk;
using Happy_BuYu.NewComerTeach;


namespace Happy_BuYu.GlobalVO
{
public class NewActivity
    {
        /// <summary>
        /// After ParseConfig this is the game data's own list object, so clearing it in SetDayList
        /// also clears m_listNewActivityAttri.
        /// </summary>
        public static List<NActivity> m_listNewActivity = new List<NActivity>();                //新活动列表
        /// <summary>
        /// The unfiltered snapshot of new activities that SetDayList filters from.
        /// </summary>
        public static List<NActivity> m_listNewActivity_init = new List<NActivity>();                //新活动列表
        /// <summary>
        /// 初始化表数据
        /// </summary>
        /// <returns></returns>
        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_listNewActivity = data.m_listNewActivityAttri;
            m_listNewActivity_init.Clear();
            for (int i = 0; i < m_listNewActivity.Count; i++)
            {
                m_listNewActivity_init.Add(m_listNewActivity[i]);
            }
            for (int i = 0; i < m_listNewActivity.Count; i++)
            {
                // The arrays are split again from conditionStr here, so the type-43 conversion
                // below always starts from raw table values, even when ParseConfig runs more than
                // once.
                m_listNewActivity[i].condition2Arr = Tools.splitStrToIntArr2(m_listNewActivity[i].conditionStr, "|", ",", false);
                //处理任务条件为炮火的情况
                if (m_listNewActivity[i].type == 43)
                {
                    // Row 0 holds the type and is skipped. Each later row has its last value, the
                    // target, replaced in place by the value GetGunValuexByIndex returns for it.
                    for (int j = 1; j < m_listNewActivity[i].condition2Arr.Length; j++)
                    {
                        int[] arr = m_listNewActivity[i].condition2Arr[j];
                        arr[arr.Length-1] = BY_NewComerTeachData.GetGunValuexByIndex(arr[arr.Length - 1]);
                    }
                }
            }
            for (int i = 0; i < m_listNewActivity.Count; i++)
            {
                m_listNewActivity[i].Clear(true);
            }
            return true;
        }
        
        public static void SetDayList()
        {
            m_listNewActivity.Clear();
            if (BY_GlobalData.IsGuest())
            {
                for (int i = 0; i < m_listNewActivity_init.Count; i++)
                {
                    if (!BY_CustomizeActivityData.GetVisitorTaskIsHideByType(m_listNewActivity_init[i].type))
                    {
                        m_listNewActivity.Add(m_listNewActivity_init[i]);
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_listNewActivity_init.Count; i++)
                {
                    m_listNewActivity.Add(m_listNewActivity_init[i]);
                }
            }
        }

        /// <summary>
        /// Returns true for the first finished, unclaimed activity; unlike the daily and growth
        /// checks, it sets no red point.
        /// </summary>
        public static bool CheckIsHaveNewActivityAwardGain()
        {
            for (int i = 0; i < m_listNewActivity.Count; i++)
            {
                NActivity dayTask = m_listNewActivity[i];
                if (dayTask.isFinish && !dayTask.isGain)
                { 
                    return true;
                }
            }
            return false;
        }

        public static int CompareNewActivity(NActivity x, NActivity y)
        {
            // Orders activities by ascending GetSortValue; equal values return 1.
            if (x.GetSortValue() < y.GetSortValue())
            {
                return -1;
            }
            return 1;
        }
        public static void SortNewActivity()
        {
            m_listNewActivity.Sort(CompareNewActivity);
        }


        public static void Clear()
        {
            for (int i = 0; i < m_listNewActivity.Count; i++)
            {
                m_listNewActivity[i].Clear(true);
            }
        }
    }


    [Serializable]
    public class NActivity : Task
    {
        public string conditionStr;         //成长任务条件字符串
        /// <summary>
        /// One reward string per stage, taken from column 4 split on "-".
        /// </summary>
        public string[] multipleAwardArr;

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
            // A column such as "1,100-1,200" gives {"1,100", "1,200"}.
            multipleAwardArr = Tools.splitStr(list_Info[4], "-", false);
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
            // The target is the last value of the current stage's row; the task is marked finished
            // when the target is reached and is not unmarked here.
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
        /// Stage rows in condition2Arr begin at index 1 while reward strings begin at 0, hence
        /// index - 1. Only the first "|" group is returned: at index 2 with {"1,100", "1,200|5,1"}
        /// the result is {1, 200}.
        /// </summary>
        public override int[] GetAwardArr()
        {
            return Tools.splitStrToIntArr2(multipleAwardArr[index - 1], "|", ",", false)[0];
        }
        public override string GetInfo()
        {
            // This uses TranslateValueToStr02, where GTask uses TranslateValueToStr05; the result
            // is also stored in info.
            if (taskType == 3 && type == 20)
            {
                return info = TextLib.GetText(infoStrNum, Tools.TranslateValueToStr02(condition2Arr[index][condition2Arr[index].Length - 1]));
            }
            return info = TextLib.GetText(infoStrNum, condition2Arr[index][condition2Arr[index].Length - 1]);
        }
        public void SetNextIndex()
        {
            // Does nothing on the last stage. Otherwise it opens the next stage with
            // curMaxProgress reapplied, then calls the overridden SetState.
            if (index >= condition2Arr.Length - 1)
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
       public  override  void SetState()
       {
           // When the novice activity panel is not shown, the buttons are the task panel's fourth
           // tab's, which the base class sets while that tab (its rows built) is the one shown.
           if (Happy_BuYu.CustomActivity.UI_NoviceActivity.self == null || Happy_BuYu.CustomActivity.UI_NoviceActivity.self.gameObject == null || !Happy_BuYu.CustomActivity.UI_NoviceActivity.self.gameObject.activeSelf)
           {
               if (sub_type == t_NActivity)
               {
                   base.SetState();
               }
               return;
           }
            // While the novice panel is active, all three widgets are hidden and then exactly one
            // is shown: the claimed mark, the claim button or the go button.
            btn_gain.SetActive(false);
            btn_go.SetActive(false);
            spr_havegain.SetActive(false);
            if (isGain)
            {
                spr_havegain.SetActive(true);
            }
            else if (isFinish)
            {
                btn_gain.SetActive(true);
            }
            else
            {
                btn_go.SetActive(true);
            }
        }
    }
}
