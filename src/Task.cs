/*
 * Defines the task record shared by the daily, weekly, growth and activity task types, plus static
 * helpers that route events, lookups and config loading across the lists owned by DayTask,
 * WeekTask, GrowTask and NewActivity. A game event enters through AddTaskTimes, which passes it to
 * every task whose type matches. Each task's AddProgress then uses AddProgress_sub to work out the
 * new value, clamps it to the target and raises the lobby red-dot flags. The static field sub_type
 * is shared by every instance and selects which list GetTaskListCount, GetTaskByIndex,
 * GetSortTaskList and isHaveFinish read, so it must be set before those are called. LoadTaskData
 * fills the config lists from task.xml before any of this runs.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Utilities;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Data;
using Happy_BuYu.Lobby;

/// <summary>
/// Base record for every task kind; DTask, WTask, GTask and NActivity instances are stored in their
/// own lists but handled here through this type, so the virtual members are the per-kind hooks.
/// </summary>
public class Task
{
    private const string TAG = "Task ";

    //任务类型
    public const int t_dTask = 1;
    public const int t_wTask = 2;
    public const int t_gTask = 3;
    public const int t_NActivity = 4;

    /// <summary>
    /// Values 5 to 7 are used only as sub_type selectors for the three INeedCoin lists in
    /// GetTaskListCount and GetTaskByIndex; taskType is never compared against them.
    /// </summary>
    public const int t_belongT_money = 5;
    public const int t_belongT_fishCoin = 6;
    public const int t_belongT_diamond = 7;

    /// <summary>
    /// Event ids compared with the type field; AddTaskTimes matches them by exact equality, so each
    /// kind of game event needs its own id.
    /// </summary>
    public const int T_FastMatch_Join = 1;                  //F急速开始  参加 1
    public const int T_FastMatch_No = 2;                    //F急速开始  不参加 2
    public const int T_Shoot_times = 3;                     //累积射击10000次
    public const int T_KillFish_Bei_amount = 4;             //当个炮击杀倍数
    public const int T_KillBomb_times = 5;                  //击杀鱼炸弹
    public const int T_MaxGun_GoldProfitBei = 6;            //总收益达到当前炮组的xx倍
    public const int T_UserItem_times = 7;                  //使用道具/保险箱
    public const int T_Lottery_times = 8;                   //转盘抽奖
    public const int T_LoginContinue_Day = 9;               //连续登陆
    public const int T_FastMatch_NoOneTimes = 10;           //第一次参加急速开始 使用 任务
    public const int T_ForgeGun_times = 11;                 //锻造炮台
    public const int T_Share_Friends = 12;                  //分享游戏
    public const int T_UseBomb_times = 13;                  //使用炸弹
    public const int T_JoinAOGame_times = 14;               //参加养成类游戏
    //增加小游戏任务;
    public const int T_Lv = 15;                               //等级 n级
    public const int T_HaveForeveryGun_amount = 16;           //拥有n个不同等级炮台
    public const int T_ReachGun_Bei = 17;                     //炮倍达到 n 倍
    public const int T_BYHaveItem_NumCount = 18;              //背包拥有道具 n 个以上
    public const int T_HaveFriend_Count = 19;                 //拥有 n 个好友
    public const int T_ExceedMoney = 20;                      //单次拥有金币超过 n
    public const int T_GiveItem_times = 21;                   //送出道具 n 次
    public const int T_HaveItem_NumCount = 22;                //拥有道具 n个以上
    public const int T_KillFish_num_amount = 23;              //单次击杀鱼的数量
    //增加小游戏任务;
    public const int T_FastMatch_Finish_times = 24;           //成功完成急速开始 n 次
    public const int T_AQ_Food_times = 25;                    //水族箱喂食鱼 n 次
    public const int T_AQ_Treat_times = 26;                   //水族箱医疗鱼 n 次
    //增加小游戏任务;
    public const int T_ZhuanZhuanLe_Pass_times = 27;          //抓抓乐通关一次
    public const int T_Everyday_login_times = 28;             //成功登陆游戏 n 次
    public const int T_ShareGame_times = 29;                  //成功分享游戏 n 次
    public const int T_HaveMonthCard = 30;                    //月卡
    /// <summary>
    /// AddTaskTimes counts this event only when exObj is between 81 and 99 inclusive, and then
    /// passes it on with exObj cleared.
    /// </summary>
    public const int T_KillRedFish_num_amount = 31;           //单次击杀红包鱼数量
    //增加小游戏任务;
    public const int T_RobRedPacket = 32;                     //参加一次抢红包 
    public const int T_AQ_Help_times = 33;                    //水族箱送鱼食
    public const int T_ZhuanZhuanLe_Both_FinishTimes = 34;    //抓抓乐通关两次

    public const int T_NA_DaliyMatch_Finish_times = 35;       //完成每日赛制 n 次
    public const int T_NA_AQ_Fish_amount = 36;                //持有 n 条鱼
    public const int T_NA_AQ_Decorate_amount = 37;            //持有 n 个装饰
    public const int T_NA_JoinFation = 38;                    //参加一次公会
    public const int T_NA_ZhuaZhuaLe_FinishLevel_designated = 39;//第 n 次抓抓乐通关
    public const int T_NA_Accumulative_Login_times = 40;      //累积登录 n 次
    public const int T_NA_HaveFriend_Count = 41;              //拥有 n 个好友
    public const int T_NA_Lv = 42;                            //玩家等级达到 n 级
    public const int T_NA_ReachGun_Bei = 43;                  //炮倍达到 n 倍
    public const int T_NA_FastMatch_Finish_times = 44;        //完成飞镖赛 n 次
    public const int T_NA_KillPrizeFish_Count = 45;           //击杀点亮扭蛋机的鱼
    public const int T_NA_KillRedPacketFish_Count = 46;       //击杀槽口红包鱼

    //锻造后按炮倍更新的任务类型
    public enum Type
    {
        /// <summary>
        /// Members reuse the int constants, so casting either member to int gives 17 or 43, two of
        /// the ids that AddProgress_sub overwrites instead of summing.
        /// </summary>
        task_forge_celling = T_ReachGun_Bei,
        task_forge_special = T_NA_ReachGun_Bei,
    }

    //每日任务
    public int num;                     //序列号
    /// <summary>
    /// The last element is the target shown by GetInfo and returned by GetMaxProgress; for day and
    /// week tasks with a keyed event, [1] is the key and [2] the target, otherwise [1] is the
    /// target.
    /// </summary>
    public int[] conditionArr;          //完成条件
    /// <summary>
    /// Chooses which screen GoToTask opens; unmatched values do nothing.
    /// </summary>
    public int goType;
    public string info;                 //每日任务通知面板的提示文本
    public int[] awardArr;              //完成任务领取的奖励

    /// <summary>
    /// Stage row into condition2Arr for growth and activity tasks; Clear resets it to 1 by default,
    /// isHaveFinish treats reaching the last row as done, and GetOrderNum folds values above 5.
    /// </summary>
    public int index = 1;               //index玩家特定的从那个位置开始的
    public string infoStrNum;            //文本索引
    public int type;                    //类型
    /// <summary>
    /// Current count, clamped to the target by AddProgress and reset to defaultProgress by Clear.
    /// </summary>
    public int progress;                //进度
    public bool isFinish;               //是否完成
    public bool isGain;                 //是否领取了奖励

    /// <summary>
    /// Decides which branch AddProgress takes and whether GetMaxProgressByTask accepts the task.
    /// </summary>
    public int taskType;                //1,2,3 每日 ，每周 ，成长任务， //4新手任务
    //临时用到
    public int showFishGameNum;             //任务在游戏内选择炮的element index值
    /// <summary>
    /// Starting value that Clear restores to both progress and curMaxProgress.
    /// </summary>
    public int defaultProgress;             //默认的进度

    /// <summary>
    /// SetState shows exactly one of these three objects, so all three must be assigned before the
    /// daily-task panel is displayed.
    /// </summary>
    public GameObject btn_gain;
    public GameObject btn_go;
    public GameObject spr_havegain;

    //三种任务的最大值
    public int curMaxProgress;
    /// <summary>
    /// One row per stage for growth and activity tasks; see the comment inside AddProgress for the
    /// row layout.
    /// </summary>
    public int[][] condition2Arr;

    //返回状态文本
    public virtual string GetInfo()
    {
        // Formats the localized text with the final condition value as its only argument; with
        // conditionArr ending in 20 the text receives 20.
        return TextLib.GetText(infoStrNum, new object[] { conditionArr[conditionArr.Length - 1] });
    }

    //返回奖励数组
    public virtual int[] GetAwardArr()
    {
        return awardArr;
    }

    //设置状态
    public virtual void SetState()
    {
        // The button references are touched only while the daily-task panel exists and is active,
        // so tasks can change state while the panel is closed.
        if ((UI_DayTask.self == null) || (UI_DayTask.self.gameObject == null) || !UI_DayTask.self.gameObject.activeSelf)
        {
            return;
        }
        // All three are hidden first so that exactly one shows, with priority claimed, then
        // finished, then in progress.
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

    //获取最大进度值
    public virtual int GetMaxProgress()
    {
        // The target is the last element whatever the array's length, so keyed and unkeyed layouts
        // both end with it.
        return conditionArr[conditionArr.Length - 1];
    }

    /// <summary>
    /// Static and shared by all tasks: it selects the list used by the static helpers and
    /// isHaveFinish, and it decides whether AddProgress raises the activity red dot.
    /// </summary>
    public static int sub_type = 1;

    //外部扩充进度
    //参数任务类型,数量，和任务其它参数比如鱼的类型或场景的类型
    public void AddProgress(int times, object exObj)
    {
        //任务完成了
        if (isFinish && taskType != t_gTask && taskType != t_NActivity)
        {
            return;
        }
        // The finished guard above stops only day and week tasks, so growth and activity tasks
        // keep taking events after isFinish and are re-clamped to the stage target each time.
        if (taskType == t_gTask || taskType == t_NActivity)
        {
            // stageConditionArr holds the condition2Arr row for the current stage:
            // with two or more entries, [0] is the key exObj must match and [1] is the target;
            // with one entry, [0] is the target.
            int[] stageConditionArr = condition2Arr[index];
            // A keyed row counts only events whose key equals [0]; events with any other key leave
            // progress unchanged.
            if ((stageConditionArr.Length > 1) && (exObj != null))
            {
                // The unboxing cast requires exObj to be a boxed int; any other boxed type throws
                // InvalidCastException.
                if ((int)exObj == stageConditionArr[0])
                {
                    progress = AddProgress_sub(times, progress);
                    //判断任务是否完成
                    if (progress >= stageConditionArr[1])
                    {
                        // Clamp example: target 10, progress 8, times 5 gives 13, which is cut to
                        // 10 and marks the task finished.
                        progress = stageConditionArr[1];
                        isFinish = true;
                    }

                    // curMaxProgress is not clamped, so in the example above it becomes 13.
                    curMaxProgress = AddProgress_sub(times, curMaxProgress);
                }
            }
            else
            {
                progress = AddProgress_sub(times, progress);
                //判断任务是否完成
                if (progress >= stageConditionArr[0])
                {
                    progress = stageConditionArr[0];
                    isFinish = true;
                }

                curMaxProgress = AddProgress_sub(times, curMaxProgress);
            }
        }
        else
        {
            // Day and week tasks count by key only when the config has more than one element and
            // the caller supplied exObj.
            if (conditionArr.Length > 1 && exObj != null) //忽视或不忽视类型
            {
                if (type == T_KillFish_Bei_amount)
                {
                    // For kill-multiplier tasks the key is a minimum: an exObj of 50 counts
                    // against a conditionArr[1] of 30, while 20 does not.
                    if ((int)exObj >= conditionArr[1])
                    {
                        progress = AddProgress_sub(times, progress);
                        //判断任务是否完成
                        if (progress >= conditionArr[2])
                        {
                            progress = conditionArr[2];
                            isFinish = true;
                        }
                    }
                }
                else
                {
                    // Every other keyed type needs an exact key match.
                    if ((int)exObj == conditionArr[1])
                    {
                        progress = AddProgress_sub(times, progress);
                        //判断任务是否完成
                        if (progress >= conditionArr[2])
                        {
                            progress = conditionArr[2];
                            isFinish = true;
                        }
                    }
                }
            }
            else
            {
                // Unkeyed day and week tasks read their target from [1].
                progress = AddProgress_sub(times, progress);
                //判断任务是否完成
                if (progress >= conditionArr[1])
                {
                    progress = conditionArr[1];
                    isFinish = true;
                }
            }
        }

        // Runs whenever the task is finished after this call, including a growth task that was
        // already finished, so the bottom-bar award tag is raised again on each matching event.
        if (isFinish)
        {
            // Whether the activity red dot shows depends on the shared sub_type, not on this
            // task's own taskType.
            if (sub_type == t_NActivity)
            {
                UI_Lb_Right.self.SetActivityRedDotTag(true);
            }

            UI_Lb_Bottom.self.SetTaskGanAwardTag(true);
        }
    }

    /// <summary>
    /// Returns the new value without writing any field; the caller assigns it to progress or
    /// curMaxProgress.
    /// </summary>
    public int AddProgress_sub(int times, int progress)
    {
        //特殊类型直接赋于当前进度

        if (type == T_Lv || type == T_ReachGun_Bei || type == T_NA_ReachGun_Bei || type == T_NA_ZhuaZhuaLe_FinishLevel_designated ||
            type == T_NA_Lv)
        {
            // Level-like types take the reported value as the state itself, so progress 20
            // followed by times 15 gives 15, and the value can go down.
            progress = times;
        }
        //单次上限值 单次赢得金币
        else if (type == T_ExceedMoney)
        {
            // High-water mark: progress 500 with times 300 stays 500, while times 800 raises it to
            // 800.
            if (times > progress)
            {
                progress = times;
            }
        }
        else
        {
            // All other types accumulate: progress 3 with times 2 gives 5.
            progress += times;
        }
        return progress;
    }

    //前往任务
    public void GoToTask()
    {
        // The whole jump is skipped when the jump feature is reported closed.
        if (!FunctionControl.GetJumpIsOpen(true))
        {
            return;
        }
        if (goType == 1)
        {
            //2014年8月7日19:55:03 如果这时在通知里打开的东西 通知系统可能会崩,所以关闭之
            if (Happy_BuYu.Lobby.UI_Faction.self != null && Happy_BuYu.Lobby.UI_Faction.self.gameObject.activeSelf)
            {
                Happy_BuYu.Lobby.UI_Faction.closeUITime = BY_GlobalData.GetServerTime();
                Happy_BuYu.Lobby.UI_Faction.SendMsg_OpenUI((int)(Happy_BuYu.Lobby.UI_Faction.closeUITime - Happy_BuYu.Lobby.UI_Faction.openUITime) / 1000);
            }
            // Goes back to mode select first, so the match-mode click runs against that screen.
            UI_ModeSelect.BackToModeSelect();
            Happy_BuYu.Lobby.UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Match, 1);
        }
        else if (goType == 2)
        {
            //2014年8月7日19:55:03 如果这时在通知里打开的东西 通知系统可能会崩,所以关闭之
            if (Happy_BuYu.Lobby.UI_Faction.self != null && Happy_BuYu.Lobby.UI_Faction.self.gameObject.activeSelf)
            {
                Happy_BuYu.Lobby.UI_Faction.closeUITime = BY_GlobalData.GetServerTime();
                Happy_BuYu.Lobby.UI_Faction.SendMsg_OpenUI((int)(Happy_BuYu.Lobby.UI_Faction.closeUITime - Happy_BuYu.Lobby.UI_Faction.openUITime) / 1000);
            }
            // goType 2 hands off to the scene panel to enter a room directly.
            Happy_BuYu.Lobby.BY_LbChooseScenePanel.self.GotoRoom_GoPlay(true);
        }
        else if (goType == 3)
        {
            // Most branches hide the daily-task panel before opening the target screen.
            UIManager.HideUI(UI_Id.UIId_DayTask);
            UIManager.OpenUI(UI_Id.UIId_Lb_Forge);
        }
        else if (goType == 5)
        {
            UIManager.HideUI(UI_Id.UIId_DayTask);
            // The copy-map UI is opened before the faction panel is exited and closed.
            UIManager.OpenUI(UI_Id.UIId_Lb_CopyMap, 1);
            if (Happy_BuYu.Lobby.UI_Faction.self != null && Happy_BuYu.Lobby.UI_Faction.self.gameObject.activeSelf)
            {
                Happy_BuYu.Lobby.UI_Faction.self.ExitClubUI();
                Happy_BuYu.Lobby.UI_Faction.self.Close();
            }
        }
        else if (goType == 6)
        {
            UIManager.HideUI(UI_Id.UIId_DayTask);
            if (Happy_BuYu.Lobby.UI_Faction.self != null && Happy_BuYu.Lobby.UI_Faction.self.gameObject.activeSelf)
            {
                Happy_BuYu.Lobby.UI_Faction.self.ExitClubUI();
                Happy_BuYu.Lobby.UI_Faction.self.Close();
            }
            UIManager.OpenUI(UI_Id.UIId_Bag);
        }
        else if (goType == 7)
        {
            UIManager.HideUI(UI_Id.UIId_DayTask);
            UIManager.OpenUI(UI_Id.UIId_Lb_Vip);
        }
        else if (goType == 8)
        {
            UIManager.HideUI(UI_Id.UIId_DayTask);
            Happy_BuYu.Lobby.UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_CopyMap, 1);
            if (Happy_BuYu.Lobby.UI_Faction.self != null && Happy_BuYu.Lobby.UI_Faction.self.gameObject.activeSelf)
            {
                Happy_BuYu.Lobby.UI_Faction.self.Close();
            }
        }
        else if (goType == 9)
        {
            UIManager.HideUI(UI_Id.UIId_DayTask);
            Happy_BuYu.Lobby.UI_ModeSelect.self.Logic_ClickModeBtn(UI_ModeSelect.ModeIndex.Index_Aquarium, 1);
            if (Happy_BuYu.Lobby.UI_Faction.self != null && Happy_BuYu.Lobby.UI_Faction.self.gameObject.activeSelf)
            {
                Happy_BuYu.Lobby.UI_Faction.self.Close();
            }
        }
        else if (goType == T_FastMatch_NoOneTimes)
        {
            // goType is compared with the task-type constants 10 to 14 only for their numeric
            // values; goType 10, for example, opens the friend UI.
            UIManager.HideUI(UI_Id.UIId_DayTask);
            if (Happy_BuYu.Lobby.UI_Faction.self != null && Happy_BuYu.Lobby.UI_Faction.self.gameObject.activeSelf)
            {
                Happy_BuYu.Lobby.UI_Faction.self.ExitClubUI();
                Happy_BuYu.Lobby.UI_Faction.self.Close();
            }
            UIManager.OpenUI(UI_Id.UIId_Friend);
        }
        else if (goType == T_ForgeGun_times)
        {
            UIManager.HideUI(UI_Id.UIId_DayTask);
            UIManager.OpenUI(UI_Id.UIId_Lb_MonthCard);
        }
        else if (goType == T_Share_Friends)
        {
            UIManager.HideUI(UI_Id.UIId_DayTask);
            // Guests see an alert instead of the club request.
            if (BY_GlobalData.IsGuest())
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_621"), null, null, false, null, T_FastMatch_NoOneTimes, null, 0, BY_AlertPanel.ShowType.type_Common);
            }
            else
            {
                Faction.SendMsg_GetSelfClub(true, true);
            }
        }
        else if (goType == T_UseBomb_times)
        {
            UIManager.HideUI(UI_Id.UIId_DayTask);
            UIManager.OpenUI(UI_Id.UIId_AthleticsModeSelect);
        }
        else if (goType == T_JoinAOGame_times)
        {
            UIManager.HideUI(UI_Id.UIId_DayTask);
            if (Happy_BuYu.Lobby.UI_Faction.self != null && Happy_BuYu.Lobby.UI_Faction.self.gameObject.activeSelf)
            {
                Happy_BuYu.Lobby.UI_Faction.self.ExitClubUI();
                Happy_BuYu.Lobby.UI_Faction.self.Close();
            }
            UIManager.OpenUI(UI_Id.UIId_Friend);
        }
    }

    //判断是否满进度了，并且领取奖励了
    public bool isHaveFinish()
    {
        // Reads the shared sub_type, not this task's taskType: day and week tasks return isFinish,
        // growth and activity tasks return true once index reaches the last row (index 3 or more
        // with four rows), and any other sub_type gives false.
        if (sub_type == t_dTask)
        {
            return isFinish;
        }
        if (sub_type == t_wTask)
        {
            return isFinish;
        }
        if (sub_type == t_gTask || sub_type == t_NActivity)
        {
            if (index >= condition2Arr.Length - 1)
            {
                return true;
            }
        }
        return false;
    }

    //获取txt唯一值
    public int GetOrderNum()
    {
        // Folds stage indexes above 5 back into 1 to 5: index 7 gives 2, index 5 stays 5.
        if (index > 5)
        {
            return index - 5;
        }
        return index;
    }

    //获取排序值
    public int GetSortValue()
    {
        // Base plus num, adjusted by state; for num 12, a finished unclaimed task gives 9,990,012,
        // an open one 10,000,012 and a claimed one 10,001,012.
        int sortValue = 10000000;
        sortValue += num;
        if (isGain)
        {
            sortValue += 1000;
        }
        else if (isFinish)
        {
            sortValue -= 10000;
        }
        return sortValue;
    }

    //更新数据
    public void Clear(bool isInitIndex = true)
    {
        // Restores progress and flags; passing false keeps the current stage index for growth and
        // activity tasks.
        progress = defaultProgress;
        isFinish = false;
        isGain = false;
        curMaxProgress = defaultProgress;
        if (isInitIndex)
        {
            index = 1;
        }
    }

    //任务列表任务数量;
    public static int GetTaskListCount()
    {
        // Dispatches on sub_type across all seven lists and returns 0 for any other value.
        if (sub_type == t_dTask)
        {
            return DayTask.m_listDayTask.Count;
        }
        if (sub_type == t_wTask)
        {
            return WeekTask.m_listWeekTask.Count;
        }
        if (sub_type == t_gTask)
        {
            return GrowTask.m_listGrowTask.Count;
        }
        if (sub_type == t_NActivity)
        {
            return NewActivity.m_listNewActivity.Count;
        }
        if (sub_type == t_belongT_money)
        {
            return INeedCoin.m_listINeed_money.Count;
        }
        if (sub_type == t_belongT_fishCoin)
        {
            return INeedCoin.m_listINeed_fishCoin.Count;
        }
        if (sub_type == t_belongT_diamond)
        {
            return INeedCoin.m_listINeed_diamond.Count;
        }
        return 0;
    }

    //获取任务数量;
    public static Task GetTaskByIndex(int index)
    {
        // Uses the same dispatch as GetTaskListCount, so index must be below that count or the
        // List indexer throws ArgumentOutOfRangeException; an unknown sub_type returns null.
        if (sub_type == t_dTask)
        {
            return DayTask.m_listDayTask[index];
        }
        if (sub_type == t_wTask)
        {
            return WeekTask.m_listWeekTask[index];
        }
        if (sub_type == t_gTask)
        {
            return GrowTask.m_listGrowTask[index];
        }
        if (sub_type == t_NActivity)
        {
            return NewActivity.m_listNewActivity[index];
        }
        if (sub_type == t_belongT_money)
        {
            return INeedCoin.m_listINeed_money[index];
        }
        if (sub_type == t_belongT_fishCoin)
        {
            return INeedCoin.m_listINeed_fishCoin[index];
        }
        if (sub_type == t_belongT_diamond)
        {
            return INeedCoin.m_listINeed_diamond[index];
        }
        return null;
    }

    //排序任务;
    public static void GetSortTaskList()
    {
        // Only the four task lists are sorted; the INeedCoin selectors fall through without any
        // action.
        if (sub_type == t_dTask)
        {
            DayTask.SortDayTask();
        }
        else if (sub_type == t_wTask)
        {
            WeekTask.SortWeekTask();
        }
        else if (sub_type == t_gTask)
        {
            GrowTask.SortGrowTask();
        }
        else if (sub_type == t_NActivity)
        {
            NewActivity.SortNewActivity();
        }
    }

    //判断是否有可领取的任务菜我领取了
    public static bool CheckIsHaveTaskAwardGain_All()
    {
        //d,g,w
        bool isHave = DayTask.CheckIsHaveDayTaskAwardGain();
        // The week and growth checks are called on every path, but only the first true result sets
        // isHave; later results are discarded, and activity tasks are not checked.
        if (!isHave)
        {
            isHave = WeekTask.CheckIsHaveWeekTaskAwardGain();
            if (!isHave)
            {
                isHave = GrowTask.CheckIsHaveGrowTaskAwardGain();
            }
            else
            {
                GrowTask.CheckIsHaveGrowTaskAwardGain();
            }
        }
        else
        {
            WeekTask.CheckIsHaveWeekTaskAwardGain();
            GrowTask.CheckIsHaveGrowTaskAwardGain();
        }

        // The tag is set to the combined result, so this call can clear it as well as raise it.
        UI_Lb_Bottom.self.SetTaskGanAwardTag(isHave);
        return isHave;
    }

    //更新任务
    public static void AddTaskTimes(int type, int times, object exObj = null)
    {
        //重置数据没有发送成功
        if (!GameRedPointAndReSendAct.isHaveSendGetTaskProgress)
        {
            // Events that arrive before the progress request has been sent are dropped, not
            // queued.
            return;
        }
        if (type == T_KillRedFish_num_amount)
        {
            //特殊处理 只计算81-99
            bool isHave = false;
            if (exObj != null)
            {
                // The local index is the value from exObj; exObj is then cleared so the matching
                // tasks treat the event as unkeyed.
                int index = (int)exObj;
                if (index >= 81 && index <= 99)
                {
                    isHave = true;
                }
                exObj = null;
            }

            // A missing or out-of-range value drops the event.
            if (!isHave)
            {
                return;
            }
        }

        //dTask
        for (int i = 0; i < DayTask.m_listDayTask.Count; i++)
        {
            // Each list is scanned in full and every task with a matching type gets the event, so
            // one event can advance several tasks.
            DTask dT = DayTask.m_listDayTask[i];
            if (dT.type == type)
            {
                dT.AddProgress(times, exObj);
            }
        }

        //wTask
        for (int i = 0; i < WeekTask.m_listWeekTask.Count; i++)
        {
            WTask wT = WeekTask.m_listWeekTask[i];
            if (wT.type == type)
            {
                wT.AddProgress(times, exObj);
            }
        }

        //gTask
        for (int i = 0; i < GrowTask.m_listGrowTask.Count; i++)
        {
            GTask gT = GrowTask.m_listGrowTask[i];
            if (gT.type == type)
            {
                gT.AddProgress(times, exObj);
            }
        }

        //nTask
        for (int i = 0; i < NewActivity.m_listNewActivity.Count; i++)
        {
            NActivity nT = NewActivity.m_listNewActivity[i];
            if (nT.type == type)
            {
                nT.AddProgress(times, exObj);
            }
        }

        // The in-game task display is refreshed once after all four lists are updated.
        UI_ShowGameTask.UpdateInfo();
    }

    //获取可以显示在右上角的当前炮的任务;
    public static Task GetShowFishSceneCurTask()
    {
        // The sentinel starts with showFishGameNum and num at 0, so only tasks with a positive
        // value can win; the strict comparison keeps the earlier task on ties, in day, week,
        // growth, activity order.
        Task curT = new Task();

        //dTask
        for (int i = 0; i < DayTask.m_listDayTask.Count; i++)
        {
            DTask dT = DayTask.m_listDayTask[i];
            if (dT.showFishGameNum > curT.showFishGameNum && !dT.isFinish)
            {
                curT = dT;
            }
        }
        //wTask
        for (int i = 0; i < WeekTask.m_listWeekTask.Count; i++)
        {
            WTask wT = WeekTask.m_listWeekTask[i];
            if (wT.showFishGameNum > curT.showFishGameNum && !wT.isFinish)
            {
                curT = wT;
            }
        }
        //gTask
        for (int i = 0; i < GrowTask.m_listGrowTask.Count; i++)
        {
            GTask gT = GrowTask.m_listGrowTask[i];
            if (gT.showFishGameNum > curT.showFishGameNum && !gT.isFinish)
            {
                curT = gT;
            }
        }
        //nTask
        for (int i = 0; i < NewActivity.m_listNewActivity.Count; i++)
        {
            NActivity nT = NewActivity.m_listNewActivity[i];
            if (nT.showFishGameNum > curT.showFishGameNum && !nT.isFinish)
            {
                curT = nT;
            }
        }

        // null means no unfinished task had a positive showFishGameNum, or the task picked has a
        // num of zero or less.
        if (curT.num <= 0)
        {
            return null;
        }

        return curT;
    }

    //根据task.num获取任务对象;
    public static Task GetTaskByNum(int num)
    {
        // Returns the first match searched in day, week, growth, then activity order, or null if
        // none matches.
        Task foundTask = null;
        //dTask
        for (int i = 0; i < DayTask.m_listDayTask.Count; i++)
        {
            DTask dT = DayTask.m_listDayTask[i];
            if (dT.num == num)
            {
                foundTask = dT;
                break;
            }
        }
        if (foundTask == null)
        {
            //wTask
            for (int i = 0; i < WeekTask.m_listWeekTask.Count; i++)
            {
                WTask wT = WeekTask.m_listWeekTask[i];
                if (wT.num == num)
                {
                    foundTask = wT;
                    break;
                }
            }
            if (foundTask == null)
            {
                //gTask
                for (int i = 0; i < GrowTask.m_listGrowTask.Count; i++)
                {
                    GTask gT = GrowTask.m_listGrowTask[i];
                    if (gT.num == num)
                    {
                        foundTask = gT;
                        break;
                    }
                }
                if (foundTask == null)
                {
                    //nTask
                    for (int i = 0; i < NewActivity.m_listNewActivity.Count; i++)
                    {
                        NActivity nT = NewActivity.m_listNewActivity[i];
                        if (nT.num == num)
                        {
                            foundTask = nT;
                            break;
                        }
                    }
                }
            }
        }
        return foundTask;
    }

    //根据 任务 返回最大进度值;
    public static int GetMaxProgressByTask(Task task)
    {
        // A null task logs an error and returns 0.
        if (task == null)
        {
            Debug.LogError("根据任务获取最大进度值 task == null");
            return 0;
        }

        // All four categories delegate to the virtual GetMaxProgress; any other taskType logs an
        // error and returns 0.
        if (task.taskType == t_dTask)
        {
            return task.GetMaxProgress();
        }
        if (task.taskType == t_wTask)
        {
            return task.GetMaxProgress();
        }
        if (task.taskType == t_gTask)
        {
            return task.GetMaxProgress();
        }
        if (task.taskType == t_NActivity)
        {
            return task.GetMaxProgress();
        }
        Debug.LogError("根据任务获取最大进度值 任务类型有问题[1,2,3]" + task.type);
        return 0;
    }

    //判断有无没完成的任务
    public static bool CheckIsHaveTaskNoFinish()
    {
        //gTask
        for (int i = 0; i < GrowTask.m_listGrowTask.Count; i++)
        {
            // Checks growth, week, then day tasks through isHaveFinish, which reads the shared
            // sub_type, so the result depends on the current selector; activity tasks are not
            // checked.
            if (GrowTask.m_listGrowTask[i].isHaveFinish() == false)
            {
                return true;
            }
        }
        //wTask
        for (int i = 0; i < WeekTask.m_listWeekTask.Count; i++)
        {
            if (WeekTask.m_listWeekTask[i].isHaveFinish() == false)
            {
                return true;
            }
        }
        //dTask
        for (int i = 0; i < DayTask.m_listDayTask.Count; i++)
        {
            if (DayTask.m_listDayTask[i].isHaveFinish() == false)
            {
                return true;
            }
        }
        return false;
    }

    public static void SetDayList()
    {
        // Delegates to the four task lists; NewTask is not included here.
        DayTask.SetDayList();
        WeekTask.SetDayList();
        GrowTask.SetDayList();
        NewActivity.SetDayList();
    }

    //初始化任务
    public static void ClearAll()
    {
        // Also clears NewTask, which SetDayList does not touch.
        DayTask.Clear();
        WeekTask.Clear();
        GrowTask.Clear();
        NewTask.Clear();
        NewActivity.Clear();
    }
    //3.载入数据文件
    public static void LoadTaskData(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
        // Reads the config synchronously from under Application.dataPath; File.ReadAllText throws
        // if the file is missing.
        string fileTempData = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/task.xml");
        m_pConfReader.LoadStr(fileTempData);

        // Keys "1" to "100" are tried in order; empty or missing keys are skipped, so gaps are
        // allowed and keys above 100 are never read.
        for (int i = 0; i < 100; i++)
        {
            string srcText = m_pConfReader.GetString("daytaskdata", (i + 1).ToString(), string.Empty);

            if (string.IsNullOrEmpty(srcText))
            {
                continue;
            }
            // Each row is split on tabs and the fields are passed to the type's Init, which
            // defines the column layout.
            List<string> arrText = Sdk.Tools.SplitToStrArr(srcText, '\t');
            if (null == arrText)
            {
                continue;
            }

            DTask attr = new DTask();
            attr.Init(arrText);
            m_ConfGameData.m_listDayTaskAttri.Add(attr);
        }

        // The daily-activity section uses keys "index_1" to "index_20".
        for (int i = 0; i < 20; i++)
        {
            string srcText = m_pConfReader.GetString("dayactive", "index_" + (i + 1), string.Empty);

            if (string.IsNullOrEmpty(srcText))
            {
                continue;
            }
            List<string> arrText = Sdk.Tools.SplitToStrArr(srcText, '\t');
            if (null == arrText)
            {
                continue;
            }

            DTaskActive attr = new DTaskActive();
            attr.Init(arrText);
            m_ConfGameData.m_listDayTaskActiveAttri.Add(attr);
        }

        // The weekly section uses the same numeric keys as the daily section.
        for (int i = 0; i < 100; i++)
        {
            string srcText = m_pConfReader.GetString("weektaskdata", (i + 1).ToString(), string.Empty);

            if (string.IsNullOrEmpty(srcText))
            {
                continue;
            }
            List<string> arrText = Sdk.Tools.SplitToStrArr(srcText, '\t');
            if (null == arrText)
            {
                continue;
            }

            WTask attr = new WTask();
            attr.Init(arrText);
            m_ConfGameData.m_listWeekTaskAttri.Add(attr);
        }

        // The growth section uses numeric keys "1" to "100" and builds GTask entries.
        for (int i = 0; i < 100; i++)
        {
            string srcText = m_pConfReader.GetString("growtaskdata", (i + 1).ToString(), string.Empty);

            if (string.IsNullOrEmpty(srcText))
            {
                continue;
            }
            List<string> arrText = Sdk.Tools.SplitToStrArr(srcText, '\t');
            if (null == arrText)
            {
                continue;
            }

            GTask attr = new GTask();
            attr.Init(arrText);
            m_ConfGameData.m_listGrowTaskAttri.Add(attr);
        }

        // Newbie rows become NTask entries in their own list.
        for (int i = 0; i < 100; i++)
        {
            string srcText = m_pConfReader.GetString("newbietaskdata", (i + 1).ToString(), string.Empty);

            if (string.IsNullOrEmpty(srcText))
            {
                continue;
            }
            List<string> arrText = Sdk.Tools.SplitToStrArr(srcText, '\t');
            if (null == arrText)
            {
                continue;
            }

            NTask attr = new NTask();
            attr.Init(arrText);
            m_ConfGameData.m_listNewTaskAttri.Add(attr);
        }



        // The coin section uses "index_" keys and builds INeedTask entries.
        for (int i = 0; i < 100; i++)
        {
            string srcText = m_pConfReader.GetString("ineedcoin", "index_" + (i + 1).ToString(), string.Empty);

            if (string.IsNullOrEmpty(srcText))
            {
                continue;
            }
            List<string> arrText = Sdk.Tools.SplitToStrArr(srcText, '\t');
            if (null == arrText)
            {
                continue;
            }

            INeedTask attr = new INeedTask();
            attr.Init(arrText);
            m_ConfGameData.m_listINeedTaskAttri.Add(attr);
        }



        // The activity section uses "index_" keys and builds NActivity entries.
        for (int i = 0; i < 100; i++)
        {
            string srcText = m_pConfReader.GetString("serviceactivity", "index_" + (i + 1).ToString(), string.Empty);

            if (string.IsNullOrEmpty(srcText))
            {
                continue;
            }
            List<string> arrText = Sdk.Tools.SplitToStrArr(srcText, '\t');
            if (null == arrText)
            {
                continue;
            }

            NActivity attr = new NActivity();
            attr.Init(arrText);
            m_ConfGameData.m_listNewActivityAttri.Add(attr);
        }
    }
}
