/*
 * Keeps the list of activities for the activity panel and routes game events to their items. Init
 * merges server activity messages into list_CustomizeActivity. It skips unknown types, types
 * hidden for guests and messages that SetData rejects. It then adds config-defined special
 * activities while the static flag allows it and sorts the list with GetSortValue.
 * NetUpdateProgress refreshes matching ordinary activities by id, and UpdateProgress and
 * UpdateBillExChangeState act only on ordinary activities inside their start/end window.
 * GetCanShowCustomizeActivity filters the sorted list by server time for display.
 */
using Happy_BuYu.CustomActivity;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Sdk;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Happy_BuYu.GlobalVO
{
    public class CustomizeActivityManage
    {
        private const string TAG = "CustomizeActivityManage ";

        /// <summary>
        /// Read by GetInstance and by the static UpdateActivityProgress, which does nothing while
        /// it is null.
        /// </summary>
        public static CustomizeActivityManage self = null;
        public List<CustomizeActivity> list_CustomizeActivity = new List<CustomizeActivity>();

        public CustomizeActivity curActivity; // current activity
        public long rememberLast_SendActivityInfo; // remember send time

        public bool isSendBill;

        /// <summary>
        /// It is static and CleanAllData does not reset it, so after AddSpecialActivity has run,
        /// later Init calls skip it while the flag stays true.
        /// </summary>
        public static bool notAddSpecialActivity = false;

        public static CustomizeActivityManage GetInstance()
        {
            return self;
        }

        /// <summary>
        /// Drops every activity and the singleton; curActivity and notAddSpecialActivity are left
        /// as they are.
        /// </summary>
        public void CleanAllData()
        {
            list_CustomizeActivity.Clear();
            self = null;
        }

        //init activity
        public void Init(List<CustomizeActivityNetSender.MsgActivityInfoResDef> list_ActivityMsg)
        {
            // An empty message list still goes on to the special-activity step and the sort.
            if (list_ActivityMsg.Count > 0)
            {
                for (int i = 0; i < list_ActivityMsg.Count; i++)
                {
                    // Types unknown to BY_CustomizeActivityData are skipped, and are logged when
                    // printing is on.
                    if (!BY_CustomizeActivityData.GetActivityTypeIsExistByType(list_ActivityMsg[i].iType))
                    {
                        if (CPrint.isPrint)
                            Debug.LogError(list_ActivityMsg[i].sName + "  活动不显示");
                        continue;
                    }

                    // Guests skip types that are flagged as hidden for visitors.
                    if (BY_GlobalData.IsGuest() && BY_CustomizeActivityData.GetVisitorActivityIsHideByType(list_ActivityMsg[i].iType))
                    {
                        if (CPrint.isPrint)
                            Debug.LogError(list_ActivityMsg[i].sName + "  活动游客不显示");
                        continue;
                    }

                    bool isExist = false;
                    bool isContinue = false;
                    // Only ordinary activities are matched by id; a match is updated in place
                    // through SetData.
                    for (int j = 0; j < list_CustomizeActivity.Count; j++)
                    {
                        if (list_CustomizeActivity[j].mShowType == CustomizeActivity.showType_Ordinary)
                        {
                            CustomizeActivity_Ordinary ca = (CustomizeActivity_Ordinary)list_CustomizeActivity[j];
                            if (list_ActivityMsg[i].iId == ca.mId)
                            {
                                if (!ca.SetData(list_ActivityMsg[i]))
                                {
                                    isContinue = true;
                                    break;
                                }
                                isExist = true;
                            }
                        }
                    }

                    // A new activity is created only when no id matched, and it is dropped if its
                    // SetData returns false.
                    if (!isExist)
                    {
                        CustomizeActivity_Ordinary ca = new CustomizeActivity_Ordinary();
                        if (!ca.SetData(list_ActivityMsg[i]))
                        {
                            isContinue = true;
                        }

                        if (isContinue)
                            continue;

                        list_CustomizeActivity.Add(ca);
                    }
                }
            }

            if (!notAddSpecialActivity)
            {
                AddSpecialActivity();
            }

            // Sorted ascending by GetSortValue into a new list, so earlier references to the old
            // list no longer follow it.
            list_CustomizeActivity = list_CustomizeActivity.OrderBy<CustomizeActivity, int>(a => GetSortValue(a)).ToList<CustomizeActivity>();
        }

        /// <summary>
        /// A config entry is added only if one of its platformArr values matches the current
        /// platform; an empty platformArr means it is skipped.
        /// </summary>
        private void AddSpecialActivity()
        {
            List<SpecialActivityCof> cofList = BY_CustomizeActivityData.GetSpecialActivity();

            for (int i = 0; i < cofList.Count; i++)
            {
                bool canAdd = false;

                //check platform
                for (int j = 0; j < cofList[i].platformArr.Length; j++)
                {
                    canAdd = BY_GlobalData.GetPlatformIsEquals(cofList[i].platformArr[j]);

                    if (canAdd)
                    {
                        break;
                    }
                }

                // The config dates are strings, converted to milliseconds by dividing DateTime
                // ticks.
                if (canAdd)//this platform can see this activity
                {
                    //reslove time
                    long iShowTime = Tools.getDateTimeByStr(cofList[i].sShowTime).Ticks / TimeSpan.TicksPerMillisecond;
                    long iStartTime = Tools.getDateTimeByStr(cofList[i].sStartTime).Ticks / TimeSpan.TicksPerMillisecond;
                    long iEndTime = Tools.getDateTimeByStr(cofList[i].sEndTime).Ticks / TimeSpan.TicksPerMillisecond;

                    // Type 103 ignores the config times. Its window starts at midnight of the
                    // registration day (today minus g_iRegisterDays - 1) and ends at 23:59:59 on
                    // day iNoviceContinuousDays - g_iRegisterDays from today. Example: 2
                    // registered days and 7 continuous days start it yesterday at 00:00 and end it
                    // 5 days ahead.
                    if (cofList[i].iType == 103)
                    {
                        iShowTime = GetRegisterZero(BY_GlobalData.GetServerDateTime(), -(BY_GlobalData.g_iRegisterDays - 1));
                        iStartTime = iShowTime;
                        iEndTime = GetEnd24(BY_GlobalData.GetServerDateTime(), BY_CustomizeActivityData.iNoviceContinuousDays - BY_GlobalData.g_iRegisterDays);
                    }
                    
                    //Assembling in one customizeActivity_other
                    CustomizeActivity_Other coa = new CustomizeActivity_Other(cofList[i].iType, iShowTime, iStartTime, iEndTime, cofList[i].sName, cofList[i].sIconCode, TextLib.GetText(cofList[i].sNote));
                    list_CustomizeActivity.Add(coa);
                }
            }
            // Set even when no entry matched the platform.
            notAddSpecialActivity = true;
        }

        /// <summary>
        /// Counts from curDT, the server time passed in; the result is in milliseconds
        /// from DateTime ticks.
        /// </summary>
        private long GetRegisterZero(DateTime curDT, int day)
        {
            // Shifts by day days, then truncates to 00:00:00 of that date. Example: day -1 from
            // mid-morning gives midnight of the previous day.
            DateTime dt = curDT.AddDays(day);

            return new DateTime(dt.Year, dt.Month, dt.Day, 0, 0, 0).Ticks / TimeSpan.TicksPerMillisecond;
        }

        /// <summary>
        /// Returns the last second, 23:59:59, of the shifted day, in the same millisecond units as
        /// GetRegisterZero.
        /// </summary>
        private long GetEnd24(DateTime curDT, int day)
        {
            DateTime dt = curDT.AddDays(day);

            return new DateTime(dt.Year, dt.Month, dt.Day, 23, 59, 59).Ticks / TimeSpan.TicksPerMillisecond;
        }

        //update activity data Netgate
        public void NetUpdateProgress(List<CustomizeActivityNetSender.MsgActivityInitInfoResDef> list_ActivityMsg)
        {
            // Every ordinary activity whose id matches gets SetData; messages with no match are
            // ignored, and SetData's result is not checked.
            if (list_ActivityMsg.Count > 0)
            {
                for (int i = 0; i < list_ActivityMsg.Count; i++)
                {
                    for (int j = 0; j < list_CustomizeActivity.Count; j++)
                    {
                        CustomizeActivity activityBase = list_CustomizeActivity[j];
                        if (activityBase.mShowType == CustomizeActivity.showType_Ordinary)
                        {
                            CustomizeActivity_Ordinary ca = (CustomizeActivity_Ordinary)list_CustomizeActivity[j];
                            if (list_ActivityMsg[i].iId == ca.mId)
                            {
                                ca.SetData(list_ActivityMsg[i]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Weight is the type's position in ActivityTabSortArr times 500, plus the type value;
        /// unlisted types get 90000 plus the type. Example: with the array [7, 3], type 3 gives 503
        /// and an unlisted type 9 gives 90009. A null array sorts purely by type.
        /// </summary>
        public static int GetSortValue(CustomizeActivity activity)
        {
            int w = 0;
            bool notAdd = false;

            if (BY_CustomizeActivityData.ActivityTabSortArr != null)
            {
                for (int i = 0; i < BY_CustomizeActivityData.ActivityTabSortArr.Length; i++)
                {
                    if (BY_CustomizeActivityData.ActivityTabSortArr[i] == (int)activity.mType)
                    {
                        w = i * 500;
                        notAdd = true;
                        break;
                    }
                }
            }

            if (!notAdd)
            {
                w = 90000;
            }

            w += (int)activity.mType;
            return w;
        }

        /// <summary>
        /// Returns the first match in the sorted list, or null.
        /// </summary>
        public CustomizeActivity GetActivityByType(BY_CustomizeActivityData.ActivityType type)
        {
            CustomizeActivity ca = null;
            for (int i = 0; i < list_CustomizeActivity.Count; i++)
            {
                if (list_CustomizeActivity[i].mType == type)
                {
                    ca = list_CustomizeActivity[i];
                    break;
                }
            }
            return ca;
        }

        public void SetCurActivity(CustomizeActivity activity)
        {
            this.curActivity = activity;
        }

        /// <summary>
        /// get can show customize activity
        /// </summary>
        /// <returns></returns>
        public List<CustomizeActivity> GetCanShowCustomizeActivity()
        {
            // Builds a new list on every call, keeping the sorted order.
            List<CustomizeActivity> list_CustomizeActivity_show = new List<CustomizeActivity>();

            CPrint.printWarning("GetCanShowCustomizeActivity list_CustomizeActivity.Count =" + list_CustomizeActivity.Count);
            for (int i = 0; i < list_CustomizeActivity.Count; i++)
            {
                CustomizeActivity curItem = list_CustomizeActivity[i];

                // Nothing is shown before mShowTime. Past that, ordinary activities stay listed
                // even after mEndTime, while the other kind needs the current time to be before
                // mEndTime.
                if (BY_GlobalData.GetServerTime() > curItem.mShowTime)
                {
                    if (curItem.mShowType == CustomizeActivity.showType_Other)
                    {
                        if (BY_GlobalData.GetServerTime() < curItem.mEndTime)
                        {
                            if (curItem.mType == BY_CustomizeActivityData.ActivityType.CA_TestRebate)
                            {
                                // A test-rebate activity is also hidden when this user's
                                // PlayerPrefs key is 1.
                                if (PlayerPrefs.GetInt("testRebate_NoReward_"+BY_GlobalData.m_iUserId) != 1)
                                {
                                    list_CustomizeActivity_show.Add(curItem);
                                }
                            }
                            else
                            {
                                list_CustomizeActivity_show.Add(curItem);
                            }
                        }
                    }
                    else
                    {
                        list_CustomizeActivity_show.Add(curItem);
                    }
                }
            }
            return list_CustomizeActivity_show;
        }

        /// <summary>
        /// Static entry point for game events; it is a no-op until an instance is set in self.
        /// </summary>
        public static void UpdateActivityProgress(BY_CustomizeActivityData.ActivityType activityType, int addValue)
        {
            if (self == null)
                return;

            self.UpdateProgress(activityType,addValue);
        }

        /// <summary>
        /// attack up to date
        /// </summary>
        public void UpdateProgress(BY_CustomizeActivityData.ActivityType activityType,int addValue)
        {
            // Every item of an ordinary activity of this type is treated as a progress item, but
            // only within the inclusive window [mStartTime, mEndTime]. The finish results are not
            // returned.
            for (int i = 0; i < list_CustomizeActivity.Count; i++)
            {
                CustomizeActivity curItem = list_CustomizeActivity[i];

                if (curItem.mShowType == CustomizeActivity.showType_Ordinary)
                {
                    CustomizeActivity_Ordinary ca = (CustomizeActivity_Ordinary)list_CustomizeActivity[i];

                    if (curItem.mType == activityType && BY_GlobalData.GetServerTime() >= curItem.mStartTime && curItem.mEndTime >= BY_GlobalData.GetServerTime())
                    {
                        for (int j = 0; j < ca.list_ActivityItem.Count; j++)
                        {
                            CustomizeActivityItemProgress item = (CustomizeActivityItemProgress)ca.list_ActivityItem[j];
                            item.UpdateProgress(activityType, addValue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the first bill item of the matching active activity as received and returns at
        /// once, so at most one item changes per call. Types other than these two exchange types
        /// never set isBill, so they change nothing.
        /// </summary>
        public void UpdateBillExChangeState(BY_CustomizeActivityData.ActivityType activityType)
        {
            for (int i = 0; i < list_CustomizeActivity.Count; i++)
            {
                CustomizeActivity curItem = list_CustomizeActivity[i];

                if (curItem.mShowType == CustomizeActivity.showType_Ordinary)
                {
                    CustomizeActivity_Ordinary ca = (CustomizeActivity_Ordinary)list_CustomizeActivity[i];

                    if (curItem.mType == activityType && curItem.mStartTime <= BY_GlobalData.GetServerTime() && curItem.mEndTime >= BY_GlobalData.GetServerTime())
                    {
                        for (int j = 0; j < ca.list_ActivityItem.Count; j++)
                        {
                            CustomizeActivityItemBase item = ca.list_ActivityItem[j];

                            bool isBill = false;
                            if (activityType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp)
                            {
                                if (((CustomizeActivityItemExchange)item).mIsBill)
                                {
                                    isBill = true;
                                }
                            }
                            else if (activityType == BY_CustomizeActivityData.ActivityType.CA_LotteryExchange)
                            {
                                if (((CustomizeActivityItemLottery)item).isBill)
                                {
                                    isBill = true;
                                }
                            }

                            if (isBill)
                            {
                                item.mState = CustomizeActivityItemBase.ActivityState.State_AlreadyReceive;
                                return;
                            }
                        }
                    }
                }
            }
        }

        //get promotion activity
        public CustomizeActivity GetCallExchangeActivity()
        {
            // Returns the first activity of this type regardless of its time window, or null when
            // there is none.
            for (int i = 0; i < list_CustomizeActivity.Count; i++)
            {
                CustomizeActivity curItem = list_CustomizeActivity[i];

                if (curItem.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp)
                {
                    return curItem;
                }
            }
            return null;
        }
    }
}
