/*
 * Schedules rest reminders from the time spent in the fishing ground today, and resets daily
 * counters at server midnight. ShowUI creates or reuses the single instance, stamps gameTime and
 * starts timing. GetNextRestTipsTime picks the first configured hour threshold above
 * todayGameOLSeconds, and ShowRestTips is invoked when that threshold is reached. Each span from
 * gameTime to now is added to todayGameOLSeconds when timing stops or a tip is answered. The
 * alert's callback then leaves the fishing ground, exits the game, or restarts timing for the next
 * threshold, while a separate timer set by SetZeroPointMyTime clears the daily data and schedules
 * itself again.
 */
using System;
using Sdk;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Happy_BuYu.GrandPrix;

public class GameRestTips : MonoBehaviour
{

    private const string TAG = "GameRestTips ";

    private static GameRestTips self;    

    /// <summary>
    /// Start of the span being measured; accumulationTime counts server seconds from here to now,
    /// so a new span must reset it first, as ShowUI and CallBack do.
    /// </summary>
    public static DateTime gameTime;
    private static ConfInfo_RestTips restTips;
    /// <summary>
    /// Seconds played today, grown by one span at a time and set back to 0 by the midnight reset.
    /// </summary>
    public static int todayGameOLSeconds;

    public static MyTimeManager.MyTime mytime_ZeroPointRefresh;

    public static GameRestTips GetInstance()
    {
        return self;
    }
	
    void Awake() 
    {
        self = this;
    }

    public static void ShowUI()
    {
        gameTime = BY_GlobalData.GetServerDateTime();

        if (self == null)
        {
            string path = "BY/UIPrefab/RestTips/";
            Vector3 offset = Vector3.zero;
            // The instance's Awake sets self, which the check below reads; deactivating the object
            // makes the activeSelf test fail, so timing starts.
            GameObject go = Sdk.Tools.makeInstance(path + "GameRestTips", null, offset, Quaternion.identity);
            go.name = "GameRestTips";
            go.SetActive(false);
        }

        // An active object means timing is already running, so the call returns without
        // rescheduling.
        if (self.gameObject.activeSelf)
        {
            return;
        }
         
        self.StartRestTipsTiming();
    }

    public void StartRestTipsTiming()
    {
        gameObject.SetActive(true);
        
		CPrint.printError("当前渔场在线时间：" + GameRestTips.todayGameOLSeconds);

        // Cancelling first keeps at most one pending ShowRestTips, so restarting never stacks
        // reminders.
        CancelInvoke("ShowRestTips");

        // -1 means every threshold is already passed; then nothing is scheduled but the object
        // stays active.
        float t = GetNextRestTipsTime();
        if (t > 0)
        {
            CPrint.printError(t + "秒后出现休息提示");
			
            Invoke("ShowRestTips", t);
        }
    }

    public static void OverRestTipsTiming()
    {
        if (self == null)
        {
            return;
        }
        self.StopRestTipsTiming();
    }

    void accumulationTime()
    {
        // Both times become whole seconds since the Unix epoch, each with its own Kind; e.g.
        // gameTime 10:00:00 and now 10:25:00 add 1500.
        DateTime zeroTime = new DateTime(1970, 1, 1, 0, 0, 0, gameTime.Kind);
        long startSeconds = Convert.ToInt64((gameTime - zeroTime).TotalSeconds);

        zeroTime = new DateTime(1970, 1, 1, 0, 0, 0, BY_GlobalData.GetServerDateTime().Kind);
        long nowSeconds = Convert.ToInt64((BY_GlobalData.GetServerDateTime() - zeroTime).TotalSeconds);

        int seconds = (int)(nowSeconds - startSeconds);
        todayGameOLSeconds += seconds;
    }

    public void StopRestTipsTiming()
    {
        accumulationTime();
        CPrint.printError("停止休息提示计时后 当前渔场在线时间：" + todayGameOLSeconds);
        
        CancelInvoke("ShowRestTips");
		
		gameObject.SetActive(false);
    }

    public void ShowRestTips()
    {
        // restTips is the entry chosen by the last GetNextRestTipsTime call, and CallBack is
        // passed as the alert's callback.
        BY_AlertPanel.m_instance.Display(TextLib.GetText(restTips.content), null,  CallBack);
    }

    /// <summary>
    /// The elapsed span is banked before acting, so the total is current whether the player leaves,
    /// exits or keeps playing.
    /// </summary>
    private void CallBack()
    {
        accumulationTime();
        if (restTips.type == (int)TipsType.TYPE_ExitFishingGround)
        {
            (PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode).CheckNewerLeaveDirct();
            BY_GameMain.self.ReturnLobby();
        }
        else if (restTips.type == (int)TipsType.Type_ExitGame)
        {
            Sdk.Tools.Exit(); 
        }
        else
        {
            // Opening a new span keeps the time just added from being counted again, and the next
            // search skips the threshold that was just shown.
            gameTime = BY_GlobalData.GetServerDateTime();
            StartRestTipsTiming();
        }
    }

    float GetNextRestTipsTime()
    {
        // Entries are scanned in list order and the first whose hour threshold exceeds today's
        // seconds wins; e.g. hours 1 and 2 with 4000 s played skip 3600 and return 7200 − 4000 =
        // 3200, setting restTips to the second entry.
        float range_Second = -1;
        for (int i = 0; i < AntiAdditionCof.confDataArr_RestTips.Count; i++)
        {
            float totalSeconds = AntiAdditionCof.confDataArr_RestTips[i].hour * 3600;
            if (todayGameOLSeconds < totalSeconds)
            {
                range_Second = totalSeconds - todayGameOLSeconds;
                restTips = AntiAdditionCof.confDataArr_RestTips[i];
                break;
            }
        }
        return range_Second;
    }

    public static void SetZeroPointMyTime()
    {
        long toDayZeroTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime()) + 24 * 3600 * 1000;//获取当前的零点时间  
        // Both values are in milliseconds, so t is the delay until the next day's zero point,
        // given to AddTime1 together with the reset handler.
        long t = toDayZeroTime - BY_GlobalData.GetServerTime(); 
               
        mytime_ZeroPointRefresh = MyTimeManager.AddTime1(t, MyTimeCallBack_ResetDataAtZeroPoint); 
    }

    //零点重置
    private static void MyTimeCallBack_ResetDataAtZeroPoint(MyTimeManager.MyTime myTime, object objEx)
    {
        if (CPrint.isPrint)
        {
            Debug.Log(TAG + "0点重置,myTime=" + myTime + ",objEx=" + objEx);
        }

        // Only the timer stored in mytime_ZeroPointRefresh triggers the reset; any other timer
        // passed here does nothing.
        if (myTime == mytime_ZeroPointRefresh)
        {            
            MyTimeManager.RemoveTime(myTime);

            mytime_ZeroPointRefresh = null;    

            //每日领取椅子次数重置
			BY_GlobalData.everyDayRecieveSeatCount = 0;

            //椅子每日出售额度重置
            BY_GlobalData.everyDayHaveSellSeatMoney = 0;

            //充值优惠券每日使用次数重置
            BY_GlobalData.useCoupon_EveryDayExchange = 0;

            //重置战报锁定数
            BY_OperationPanel.ResetByZeroTime();

            //重置每日分享次数
            BY_GlobalData.todayShareTimes = 0;

            //重置打锦标赛次数
            GrandPrixData.challengeTime = 0;      
            //免费次数
            UI_GrandPrix_ConChallenge.shotNum = 0;

            GrandPrixData.firstGiveDiamond = false;


            UIManager.DestroyUI(UI_Id.UIId_GrandPrix_Rule);
            UIManager.DestroyUI(UI_Id.UIId_GrandPrix_ConChallenge);

            GameRestTips.todayGameOLSeconds = 0;

            // Scheduling again after the counters are cleared stores a new handle for the next
            // day's reset.
            SetZeroPointMyTime();     
			
			//刷新救济金
			UI_Lb_Right.JiujijingZeroReset();

            //重置任务
            DayTask.ResetByDayZero();

            // Adds one hour in milliseconds before turning milliseconds into ticks; DayOfWeek 1 is
            // Monday, so weekly tasks reset only on that day.
            var yearMonthDayToUnixTime = new DateTime((BY_GlobalData.GetServerTime() + 3600000) * System.TimeSpan.TicksPerMillisecond);
            int week = (int)yearMonthDayToUnixTime.DayOfWeek;

            //重置周任务
            if (week == 1)
            {
                WeedResetData();
            }
        }
    }

    static void WeedResetData()
    {
        WeekTask.ResetByWeekZero();
    }

    public enum TipsType
    {
        TYPE_Tips = 1,
        TYPE_ExitFishingGround,
        Type_ExitGame
    }

    public void Destroy()
    {
        Destroy(gameObject);
        // Clearing self lets the next ShowUI create a fresh instance from the prefab.
        self = null;
    }
}
