/*
 * Other names under which callers count task progress (Task.AddTaskTimes(type, times)); each value
 * is the task type constant of Task that the caller's event advances.
 */

//水族箱
public enum TaskNumEnum
{
    NUM_SZX_BUY_FISH = Task.T_NA_AQ_Fish_amount,                    //买鱼 = 持有鱼数
    NUM_SZX_BUY_FURNITURE = Task.T_NA_AQ_Decorate_amount,           //买家具 = 持有装饰数
}

//好友
public enum MissionType
{
    MT_UseRanking = Task.T_HaveFriend_Count,                        //加好友+1 删好友-1
}

//抓抓乐(黄金矿工)
public enum Mission_Cons_Type
{
    CT_Mining_Classic_Use_Energy = Task.T_ZhuanZhuanLe_Pass_times,  //经典模式通关一次
    CT_Mining_Classic_Pass = Task.T_NA_ZhuaZhuaLe_FinishLevel_designated, //通关的关卡号
}

//新手任务表的类型 (NTask.taskType / NTask.type)
public static class TaskType
{
    public const int isLimited = 1;                                 //限时新手任务
    public const int fishNum1 = Task.T_ExceedMoney;                 //金币数量类, 进度按万/亿显示
}

//大厅http消息号
public enum lbMsgId_t : short
{
    ID_BY_NewTask_Info_Req = 98,                                    //新手任务领奖
}
