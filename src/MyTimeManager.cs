/*
 * Runs countdown timers from one persistent Unity object. Each AddTime1 to AddTime4 call first
 * makes sure the "Go_MyTimeManager" object exists, then builds and configures a MyTime and puts it
 * in the static list_MyTimes. Every frame, Update walks that list and calls UpdateTime on each
 * timer. UpdateTime compares the clock from Tools.GetTime_Local with the timer's end time and
 * invokes onTimerCallback once the end is reached. Timers leave the list after they time out or
 * are flagged by RemoveTime, so callers keep the returned MyTime only to read the remaining time
 * or to cancel it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Sdk;

/// <summary>
/// 时间管理器。
/// 需要计时的，主动把计时器（MyTime类）交给时间管理器就行可以了！
/// 调用AddTime()方法，把计时器（MyTime类）放入管理器，
///
/// 注意事项：
/// 计时器（MyTime类）的对象，会被时间管理器接管，
/// 计时器倒计时完毕后，会被时间管理器自动销毁，
/// 
/// 不要手动释放计时器（MyTime类）的对象。
/// 计时器（MyTime类）的对象超时后，就不能再重复使用，只能被时间管理器管理器销毁，然后创建新的计时器（MyTime类）的对象。
/// 
/// 实例：
/// WWW类开启异步下载时，下载进度文字也会根据下载进度而改变，
/// 需要实现这种功能，那就57算要用Update方法了，虽然Updata方法不错，但是还需要修改起类的代码，添加Update方法
/// 使用计时器就不需要更改下载资源的类的代码，
/// 我们可以用计时器，添加到时间管理器，
/// 这样每隔1/60秒还是1/30秒（最好1/30秒的检测）使用计时器实现一段一段的检测，
/// 时间管理器每帧会计算计时时间，当达到设定的值之后，就会调用计时器设定好的回调方法，
/// 
/// 里边例如倒计时、半个小时倒计时、一个小时倒计时
///
/// </summary>
public class MyTimeManager : MonoBehaviour
{
    private const string TAG = "MyTimeManager ";

    /// <summary>
    /// Set in Awake to the component instance that CreateMyTimeManagerGo adds.
    /// </summary>
    static MyTimeManager self;
    static GameObject go_MyTimeManager;
    /// <summary>
    /// Created lazily in AddTime and static, so it is shared by all timers and outlives scene loads
    /// together with the manager object; RemoveAllTimes sets it back to null.
    /// </summary>
    static List<MyTime> list_MyTimes;

    /// <summary>
    /// Type codes stored in MyTime.type_MyTime; UpdateTime only advances a timer whose code is one
    /// of these four values.
    /// </summary>
    public static int Type_Common = 1;
    public static int Type_HaveSonTime = 2;
    public static int Type_HalfHour = 3;
    public static int Type_AnHour = 4;
    
    /// <summary>
    /// 创建 MyTimeManager 的游戏物体
    /// 如果 go_MyTimeManager 为空，就创建一个游戏物体，并设置游戏物体的名字为“Go_MyTimeManager”，场景切换时，不会销毁
    /// 并把 MyTimeManager 脚本 挂到游戏物体上
    /// </summary>
    static void CreateMyTimeManagerGo()
    {
        // The null check keeps one manager object: later Add calls reuse it, and DontDestroyOnLoad
        // keeps it, and therefore its Update, alive across scene changes.
        if(null == go_MyTimeManager)
        {
            go_MyTimeManager = new GameObject("Go_MyTimeManager");
            DontDestroyOnLoad(go_MyTimeManager);
            go_MyTimeManager.AddComponent<MyTimeManager>();
        }
    }

    private void Awake()
    {
        self = this;
    }
    
    /// <summary>
    /// 添加各种列型的计时器
    /// </summary>
    // 普通计时器
    public static MyTime AddTime1(float interval, Callback<MyTime, object> onTimerCallback, object objEx = null)
    {
        // interval is in milliseconds, and the end time is fixed here when SetMyTime1 runs, not
        // when the manager first updates.
        CreateMyTimeManagerGo();

        MyTime myTime = new MyTime();
        myTime.SetMyTime1(interval);
        myTime.onTimerCallback = onTimerCallback;
        myTime.objEx = objEx;
        
        AddTime(myTime);

        return myTime;
    }

    // 带子计时器
    public static MyTime AddTime2(float interval, float son_interval, bool sonTimeIsLoop, Callback<MyTime, object> onTimerCallback, object objEx)
    {
        // A son_interval of 0 or less disables the sub-timer, so only the main end fires the
        // callback.
        CreateMyTimeManagerGo();
        
        MyTime myTime = new MyTime();
        myTime.SetMyTime2(interval, son_interval, sonTimeIsLoop);
        myTime.onTimerCallback = onTimerCallback;
        myTime.objEx = objEx;

        AddTime(myTime);

        return myTime;
    }

    // 到半点，倒计时器，
    // 例如：到7点30，距离7点30的倒计时
    public static MyTime AddTime3(Callback<MyTime, object> onTimerCallback, object objEx)
    {
        // No interval argument: SetMyTime3 derives both the end time and interval from the current
        // clock.
        CreateMyTimeManagerGo();

        MyTime myTime = new MyTime();
        myTime.SetMyTime3();
        myTime.onTimerCallback = onTimerCallback;
        myTime.objEx = objEx;

        AddTime(myTime);

        return myTime;
    }

    // 到点，倒计时器
    // 例如：距离下一个小时的倒计时
    public static MyTime AddTime4(Callback<MyTime, object> onTimerCallback, object objEx)
    {
        CreateMyTimeManagerGo();

        MyTime myTime = new MyTime();
        myTime.SetMyTime4();
        myTime.onTimerCallback = onTimerCallback;
        myTime.objEx = objEx;

        AddTime(myTime);

        return myTime;
    }
    
    /// <summary>
    /// 添加计时器的 MyTime 对象
    /// 把添加的计时器加入到 计时器管理器中 MyTimeManager 的 list_MyTimes 列表中，
    /// </summary>
    /// <param name="myTime">计时器的 MyTime 对象</param>
    static void AddTime(MyTime myTime)
    {
        // The list is created on the first add; the Contains check keeps a single entry when the
        // same MyTime is added twice, and null is ignored.
        if(null == list_MyTimes)
        {
            list_MyTimes = new List<MyTime>();
        }
        if(null != myTime && !list_MyTimes.Contains(myTime))
        {
            list_MyTimes.Add(myTime);
        }
    }

    /// <summary>
    /// 移除一个计时器对象
    /// </summary>
    public static void RemoveTime(MyTime myTime)
    {
        if(null != myTime)
        {
            // This only sets a flag. The next Update removes it without firing its callback.
            myTime.IsDelete = true;
        }
    }

    public static void RemoveAllTimes()
    {
        // Dropping the list stops updates for every timer at once without setting their IsDelete
        // flags; the next AddTime starts a new empty list.
        list_MyTimes = null;
    }

    #region 计时器比较
    /// <summary>
    /// 两个计时器是否为同一对象
    /// </summary>
    public static bool IsEqual(MyTime myTime1, MyTime myTime2)
    {
        // MyTime does not overload ==, so this compares reference identity.
        if (myTime1 == myTime2)
        {
            return true;
        }
        return false;
    }
    #endregion
    
    /// <summary>
    /// 每帧都刷新
    /// </summary>
    void Update()
    {
        // Exceptions from the loop are caught here so the component keeps running on later frames;
        // UpdateTime logs its own errors before they reach this point.
        try
        {
            if(list_MyTimes != null && list_MyTimes.Count > 0)
            {
                int len = list_MyTimes.Count;
                // Walking backwards keeps indexes valid while RemoveAt shifts later items; timers
                // added by a callback during the loop land past i and are first updated next
                // frame.
                for(int i = len - 1; i >= 0; i--)
                {
                    MyTime myTime = list_MyTimes[i];
                    if(null == myTime)
                    {
                        list_MyTimes.RemoveAt(i);
                    }
                    else
                    {
                        // UpdateTime runs before the removal check, so a timer that reaches its
                        // end this frame still gets its callback before it is removed.
                        myTime.UpdateTime();

                        // A timer leaves the list when it is null, its IsDelete flag is set, or
                        // it has timed out.
                        if(myTime.IsDelete || myTime.IsTimeOut)
                        {
                            list_MyTimes.RemoveAt(i);
                        }
                    }
                } // end for i
            }
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// 取服务器时间 - 用
    /// </summary>
    static long GetServerTime()
    {
        // Every timer reads its clock through this one method, so all of them follow
        // Tools.GetTime_Local rather than DateTime.Now.
        return Tools.GetTime_Local();
    }

    /// <summary>
    /// 当前服务器时间
    /// </summary>
    static DateTime GetServerDateTime()
    {
        // Turns the millisecond count into DateTime ticks by multiplying by 10,000; for example,
        // 1,500 ms becomes 15,000,000 ticks.
        return new DateTime(GetServerTime() * TimeSpan.TicksPerMillisecond);
    }

    
    /// <summary>
    /// 各列表计时器类
    /// </summary>
    public class MyTime
    {
        public int type_MyTime;            // 计时器类型
        public float interval;             // 计时器计时
        public object objEx;               // 计时器需要保存的数据
        
        /// <summary>
        /// Absolute end time on the same clock as GetServerDateTime; only the SetMyTime methods set
        /// it, and UpdateTime never moves it.
        /// </summary>
        private DateTime dt_End;           // 计时结束的时间
        public Callback<MyTime, object> onTimerCallback;      // 计时器计时结束，回调的委托
        /// <summary>
        /// 是否计时结束
        /// </summary>
        public bool IsTimeOut
        {
            get
            {
                return isTimeOut;
            }

            set
            {
                isTimeOut = value;
            }
        }
        bool isTimeOut;
        /// <summary>
        /// 删除计时器标识，如果为 true ，那么计时器管理器会销毁相应的计时器
        /// </summary>
        public bool IsDelete
        {
            get
            {
                return isDelete;
            }

            set
            {
                isDelete = value;
            }
        }
        bool isDelete;
        /// <summary>
        /// Refreshed by each UpdateTime as the span from now to dt_End; it keeps its default of
        /// zero until the first update, which is what GetTime and GetTimeStr check.
        /// </summary>
        System.TimeSpan ts;                // 计时结束时间 与 当前时间 之间的时间差

        /// <summary>
        /// On a looping sub-timer this is moved forward by son_interval from the current time after
        /// each sub-tick.
        /// </summary>
        System.DateTime sonDt_End;         // 子计时器计时结束的时间
        float son_interval;
        bool isLoop_SonTime;               // 子计时器计时结束后，是否继续计时

        public System.DateTime Dt_End
        {
            get
            {
                return dt_End;
            }
        }

        public System.TimeSpan SurplusTime
        {
            get { return ts; }
        }
        
        public System.DateTime SonDt_End
        {
            get { return sonDt_End; }
        }
        
        /// <summary>
        /// 普通计时器
        /// </summary>
        /// <param name="interval"> 计时器计时数值，单位毫秒ms </param>
        public void SetMyTime1(float interval)
        {
            type_MyTime = Type_Common;

            this.interval = interval;

            // The DateTime.Now value is replaced at once, so only the server clock sets the start;
            // an interval of 3000 puts the end three seconds after this call.
            DateTime dt = DateTime.Now;

            dt = GetServerDateTime();

            dt_End = dt.AddMilliseconds(interval);

            IsTimeOut = false;
            IsDelete = false;
        }

        /// <summary>
        /// 带子计时器
        /// 例如：下载计时 - 主计时器 - 下载进度计时（子计时器）、主计时器计时完毕（下载超时），下载进度计时器自动销毁
        /// </summary>
        /// <param name="interval"> 计时器计时数值，单位毫秒ms </param>
        /// <param name="son_interval"> 子计时器计时数值，单位毫秒ms </param>
        /// <param name="sonTimeIsLoop"> 子计时器计时完毕，是否继续计时 </param>
        public void SetMyTime2(float interval, float son_interval, bool sonTimeIsLoop = true)
        {
            type_MyTime = Type_HaveSonTime;

            this.interval = interval;

            DateTime dt = DateTime.Now;
            dt = GetServerDateTime();
            dt_End = dt.AddMilliseconds(interval);

            // When son_interval is 0 or less, the field keeps its default of 0 and UpdateTime
            // skips the sub-timer; both ends are measured from the same start dt.
            if (son_interval > 0)
            {
                this.son_interval = son_interval;
                sonDt_End = dt.AddMilliseconds(son_interval);

                this.isLoop_SonTime = sonTimeIsLoop;
            }
            
            IsTimeOut = false;
            IsDelete = false;
        }

        /// <summary>
        /// 到半点，倒计时器，
        /// 例如：到7点30，距离7点30的倒计时
        /// </summary>
        public void SetMyTime3()
        {
            type_MyTime = Type_HalfHour;

            DateTime dt = DateTime.Now;

            dt = GetServerDateTime();

            // Minutes 0–29 end at this hour's :30, and 30–59 end at the next hour. For example,
            // 7:12 ends at 7:30, and 7:30:20 and 7:45 end at 8:00.
            if (dt.Minute >= 0 && dt.Minute < 30)
            {
                dt_End = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 30, 0);
            }
            else if (dt.Minute >= 30 && dt.Minute <= 60)
            {
                dt_End = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0).AddHours(1);
            }

            // interval is derived in milliseconds (ticks / 10,000); at 7:12:00 the span is 18
            // minutes, so interval becomes 1,080,000.
            TimeSpan ts_count = Tools.GetTimeSpan(dt, dt_End);
            interval = ts_count.Ticks / 10000;

            IsTimeOut = false;
            IsDelete = false;
        }

        /// <summary>
        /// 到点，倒计时器
        /// 例如：距离下一个小时的倒计时
        /// </summary>
        public void SetMyTime4()
        {
            type_MyTime = Type_AnHour;

            DateTime dt = DateTime.Now;

            dt = GetServerDateTime();

            // The end is one second past the next full hour: at 7:45:00 the end is 8:00:01 and
            // interval becomes 901,000 ms.
            dt_End = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 1).AddHours(1);

            TimeSpan ts_count = Tools.GetTimeSpan(dt, dt_End);
            interval = ts_count.Ticks / 10000;

            IsTimeOut = false;
            IsDelete = false;
        }
        
        /// <summary>
        /// 被调用
        /// 计时器管理器调用的，执行和刷新计时器的计时
        /// </summary>
        public void UpdateTime()
        {
            try
            {
                // Once timed out or removed, no callbacks fire again, sub-ticks included.
                if(IsTimeOut || IsDelete)
                {
                    return;
                }
                
                // Only the four known type codes are checked; a MyTime whose type was never set by
                // a SetMyTime method keeps code 0 and does not time out here.
                if (type_MyTime == Type_Common || type_MyTime == Type_HaveSonTime || type_MyTime == Type_HalfHour || type_MyTime == Type_AnHour)
                {
                    DateTime dt = DateTime.Now;
                    dt = GetServerDateTime();

                    ts = Tools.GetTimeSpan(dt, dt_End);
                    
                    // A zero or negative span marks the end; IsTimeOut is set before the callback,
                    // so a callback that reads IsTimeOut or GetTime sees the finished state, with
                    // GetTime returning 0.
                    if(ts.Ticks <= 0)
                    {
                        IsTimeOut = true;

                        if(null != onTimerCallback)
                        {
                            onTimerCallback(this, objEx);
                        }
                    }
                }

                if (type_MyTime == Type_Common)
                {
                
                }
                else if (type_MyTime == Type_HaveSonTime)
                {
                    // The sub-check runs after the main check in the same call, so when both ends
                    // are reached together the callback is invoked twice; IsTimeOut tells the two
                    // calls apart.
                    if(son_interval > 0)
                    {
                        DateTime s_dt = DateTime.Now;
                        s_dt = GetServerDateTime();

                        TimeSpan s_ts = Tools.GetTimeSpan(s_dt, sonDt_End);
                    
                        if(s_ts.Ticks <= 0)
                        {
                            if(null != onTimerCallback)
                            {
                                onTimerCallback(this, objEx);
                            }

                            // A looping sub-timer restarts from the current time, not from the old
                            // end: with son_interval 500 checked at 520 ms, the next sub-end is at
                            // 1020 ms. A one-shot sub-timer sets son_interval to 0 so this branch
                            // is skipped afterwards.
                            if(isLoop_SonTime)
                            {
                                sonDt_End = s_dt.AddMilliseconds(son_interval);
                            }
                            else
                            {
                                son_interval = 0;
                            }
                        }
                    }
                }
            }
            catch(System.Exception e)
            { 
                CPrint.printException(e);
            }
        }

        /// <summary>
        /// 取倒计时时间，单位毫秒ms
        /// </summary>
        public float GetTime()
        {
            // Returns whole milliseconds while time is left, so 2.5 s of ticks gives 2500; before
            // the first UpdateTime ts is zero and the full interval is returned, and after timeout
            // it returns 0.
            if (ts.Ticks > 0)
            {
                return ts.Ticks / 10000;
            }
            else
            {
                if (!IsTimeOut)
                {
                    return interval;
                }
                else
                {
                    return 0;
                }
            }
        }

        public string GetTimeStr(int showType)
        {
            // Both an ended timer and a timer not yet updated (ts still zero) give an empty
            // string; showType is only passed through to Tools.GetTimeSpanStr.
            if(IsTimeOut)
            {
                return string.Empty;
            }
            string dt_Str_Plus = string.Empty;

            if (ts.Ticks > 0)
            {
                dt_Str_Plus = Tools.GetTimeSpanStr(ts, showType);
            }
            return dt_Str_Plus;
        }
    }
}
