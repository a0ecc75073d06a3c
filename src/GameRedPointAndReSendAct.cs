/*
 * Holds the lobby red-dot flags and the "request already sent" flags as static state shared across
 * screens. Two counts are cached from local storage: reading either one while it is zero or less
 * reloads the stored value, and setting it above zero stores a marker. RefreshUIPoint_Alert pushes
 * the flags to the lobby bottom and right bars. The two clear methods reset the state when the
 * player returns from fishing or logs out.
 */
using System;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu;

using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;

//红点提示和重连后再发请求标志数据
public class GameRedPointAndReSendAct
{
    private const string TAG = "GameRedPointAlert ";

    //邮件系统红点提示
    private static int mailSysMaxCount_pvt = 0;
    /// <summary>
    /// A stored value outside int range, or not a number, makes Int32.Parse throw here.
    /// </summary>
    public static int mailSysMaxCount
    {
        get
        {
            if (mailSysMaxCount_pvt <= 0)
            {
                string str = LocalData.GetString("ld_IsHaveMailRedPoint");
                if (!String.IsNullOrEmpty(str))
                {
                    mailSysMaxCount_pvt = Int32.Parse(str);
                }
            }
            return mailSysMaxCount_pvt;
        }
        // Only a positive value writes the marker "1". Setting 0 leaves the stored marker in
        // place, so the next read while the count is 0 loads it back as 1.
        set
        {
            mailSysMaxCount_pvt = value;
            if (mailSysMaxCount_pvt > 0)
            {
                LocalData.Save("ld_IsHaveMailRedPoint", "1");
            }
        }
    }

    //任务系统是否有可领奖任务的红点提示，获取可领奖任务的个数 > 0表示红点提示
    private static int taskFinishCount_pvt;
    /// <summary>
    /// Same pattern as mailSysMaxCount, through LoadTaskRedPoint and SaveTaskRedPoint. Setting 0
    /// does not clear storage, so a saved marker comes back on the next read.
    /// </summary>
    public static int taskFinishCount
    {
        get
        {
            if (taskFinishCount_pvt <= 0)
            {
                taskFinishCount_pvt = LocalData.LoadTaskRedPoint();
            }
            return taskFinishCount_pvt;
        }
        set
        {
            taskFinishCount_pvt = value;
            if (taskFinishCount_pvt > 0)
            {
                LocalData.SaveTaskRedPoint(1);
            }
        }
    }

    /// <summary>
    /// Type 0 is the first lobby entry. Any other value is the return from fishing, which also
    /// feeds the player's level and gun bet into Task.AddTaskTimes. Only type 0 sets the right
    /// bar's TuiJiam tag from redPacket.
    /// </summary>
    public static void RefreshUIPoint_Alert(int type)
    {
        if (type == 0)
        {
            UI_Lb_Bottom.UpdateSysMsgCount(false);
            // Goes through the setter, so the stored mail marker is not cleared.
            mailSysMaxCount = 0;
            if (UI_Lb_Bottom.self != null)
            {
                UI_Lb_Right.self.SetActivityRedDotTag(customActi > 0);
                UI_Lb_Bottom.self.SetTaskGanAwardTag(taskFinishCount > 0);
                UI_Lb_Bottom.self.SetFactionRedPocket(clupGetRedPacket == 1);
                UI_Lb_Bottom.self.SetFactionApplyTag(clupApply == 1);
                UI_Lb_Bottom.self.SetApplyFriendTag(applyFriend == 1); //好友申请
            }
            if (UI_Lb_Right.self != null)
            {
                UI_Lb_Right.self.SetTuiJiamTag(redPacket == 1);
            }
        }
        else
        {
            //进入捕鱼又退回大厅的话，不用取数据，直接读本地数据设红点
            UI_Lb_Bottom.UpdateSysMsgCount(false);
            mailSysMaxCount = 0;
            BY_LbPlayerNode player_lb = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            // Requires myPlay to be a lobby player node; the cast result is used without a null
            // check.
            Task.AddTaskTimes(Task.T_NA_Lv, (int)player_lb.m_iBuYuLevel);
            Task.AddTaskTimes(Task.T_NA_ReachGun_Bei, (int)player_lb.m_iGunBetValue);
            if (UI_Lb_Bottom.self != null)
            {
                UI_Lb_Right.self.SetActivityRedDotTag(customActi > 0);
                UI_Lb_Bottom.self.SetTaskGanAwardTag(taskFinishCount > 0);
                UI_Lb_Bottom.self.SetFactionRedPocket(clupGetRedPacket == 1);
                UI_Lb_Bottom.self.SetFactionApplyTag(clupApply == 1);
                UI_Lb_Bottom.self.SetApplyFriendTag(applyFriend == 1); //好友申请
            }
        }
    }


    //记录自己体力值的时间，用于离线回来后，执行午活动免费领取
    public static long tiliTime = 0;

    //后台返回的正在进行的活动
    //静态表的活动key字段
    public static string activityKey;

    //非静态表的活动
    public static byte customActi = 0;

    //水族馆3号仓位上次操作时间，如果大于24小时，则关闭红点提示，小于24小时，下次拉取水族馆经纬度时在做判断，如果距离达到50米，则显示红点提示，否则关闭红点提示
    public static long aquariumOperateTime = 0;

    //家族红包领取，团队申请邀請
    public static long clupGetRedPacket = 0;
    public static byte clupApply = 0;

    //收保护费红点
    public static byte redPacket;

    //分享领取鱼苗
    public static byte AQShareAward = 0; 

    //申请领取救济
    public static byte getReliefCount = 0;


    //好友申请
    public static byte applyFriend = 0;


    //是否有发送过获取系统邮件数的消息
    public static bool isSendSysMail = false;
    //是否有发送过获取Friend邮件数的消息
    public static bool isSendFriendMail = false;
    //是否有发送过获取Give邮件数的消息
    public static bool isSendGiveMail = false;

    //是否发送过任务进度
    public static bool isHaveSendGetTaskProgress = false;

    //是否发送过活动进度
    public static bool isHaveSendGetActivityProgress = false;

    //是否有发送过获取优惠券的消息
    public static bool isSendGetCouponsInfo = false;

    /// <summary>
    /// Zeroes the counts and flags, but the two counts go through setters that persist only
    /// positive values. Their stored markers survive, and the next read restores them.
    /// AQShareAward, getReliefCount and isSendGetCouponsInfo are left unchanged here.
    /// </summary>
    public static void EnterFishSceneBackLobbyClear()
    {
        mailSysMaxCount = 0;

        //任务系统是否有可领奖任务的红点提示，获取可领奖任务的个数 > 0表示红点提示
        taskFinishCount = 0;

        //记录自己体力值的时间，用于离线回来后，执行午活动免费领取
        tiliTime = 0;

        //后台返回的正在进行的活动
        //静态表的活动key字段
        activityKey = string.Empty;

        //非静态表的活动
        customActi = 0;

        //水族馆3号仓位上次操作时间，如果大于24小时，则关闭红点提示，小于24小时，下次拉取水族馆经纬度时在做判断，如果距离达到50米，则显示红点提示，否则关闭红点提示
        aquariumOperateTime = 0;

        clupGetRedPacket = 0;
        clupApply = 0;
        redPacket = 0;
        applyFriend = 0;

        //是否有发送过获取系统邮件数的消息
        isSendSysMail = false;
        //是否有发送过获取Friend邮件数的消息
        isSendFriendMail = false;
        //是否有发送过获取Give邮件数的消息
        isSendGiveMail = false;

        //是否发送过任务进度
        isHaveSendGetTaskProgress = false;

        //是否发送过活动进度
        isHaveSendGetActivityProgress = false;
    }

    //退出到登陆界面后，要置的烙引值
    public static void LogoutClear()
    {
        // Logout reuses the lobby-return reset and also clears the coupon request flag, so coupon
        // info is requested again after the next login.
        EnterFishSceneBackLobbyClear();

        //是否有发送过获取优惠券的消息
        isSendGetCouponsInfo = false;
    }

}

//RefreshUIPoint_Alert的类型: 0 第一次进入大厅 其它 从渔场退回大厅
public enum RedPoint_Alert_Kind
{
    ON_LOGIN = 0,
}
