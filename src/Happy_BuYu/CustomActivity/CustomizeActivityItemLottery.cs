/*
 * Parses one lottery exchange entry from "condCount#exchangeId#awards" with optional extra fields.
 * More than three fields sets isBill and reads both the personal and the day limit, so a bill
 * entry needs all five fields. A state of 1 means already received; anything else means to finish.
 */
using Sdk;

namespace Happy_BuYu.CustomActivity
{
    public class CustomizeActivityItemLottery : CustomizeActivityItemBase
    {
        private const string TAG = "CustomizeActivityItemLottery";

        public int mExChangeId;

        public int mPersonalLimit;

        public int mDayLimit;

        public bool isBill;

        public ActivityItem_Exchange pfb_ItemExchange;

        public CustomizeActivityItemLottery(string str, int state, int index, CustomizeActivity activity)
        {
            SetData(str, state, index, activity);
        }

        public void SetData(string str, int state, int index, CustomizeActivity activity)
        {
            mBelongActivity = activity;

            string[] data = Tools.splitStr(str, "#");

            // Example: "20#7#1001,1" gives mCondCount 20, mExChangeId 7, a single award of 1 of
            // goods 1001, and isBill false.
            mCondCount = int.Parse(data[0]);
            mExChangeId = int.Parse(data[1]);
            mGainAward = Tools.splitStrToIntArr2(data[2], "|", ",");
            mIndex = index;

            isBill = false;

            if (data.Length > 3)
            {
                isBill = true;
                mPersonalLimit = int.Parse(data[3]);
                mDayLimit = int.Parse(data[4]);
            }

            if (state == 1)
            {
                mState = ActivityState.State_AlreadyReceive;
            }
            else
            {
                mState = ActivityState.State_ToFinish;
            }
        }
    }
}
