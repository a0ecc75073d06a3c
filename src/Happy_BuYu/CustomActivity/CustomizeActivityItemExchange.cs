/*
 * Parses one exchange entry from a '#'-separated string of the form
 * "condNum,condCount#id,count|id,count" with an optional third field. A third field marks the
 * entry as a bill item and gives its day limit. A state of 1 means already received; any other
 * value leaves the entry to finish.
 */
using Sdk;

namespace Happy_BuYu.CustomActivity
{
    public class CustomizeActivityItemExchange : CustomizeActivityItemBase
    {
        private const string TAG = "CustomizeActivityItemExchange"; 

        public int mDayLimit;
        public bool mIsBill;
        /// <summary>
        /// exchange type
        /// </summary>
        public int mCondNum;

        public CustomizeActivityItemExchange(string str, int state, int index, CustomizeActivity activity)
        {
            SetData(str, state, index, activity);
        }

        public void SetData(string str, int state,int index, CustomizeActivity activity)
        {
            mBelongActivity = activity;

            string[] data = Tools.splitStr(str, "#");
            int[] condData = Tools.splitStrToIntArr(data[0], ",");

            // Example: "3,10#1001,5" gives mCondNum 3, mCondCount 10, one award of 5 of goods
            // 1001, and no bill flag.
            mCondNum = condData[0];
            mCondCount = condData[1];
            mGainAward = Tools.splitStrToIntArr2(data[1], "|", ",");
            mIndex = index;

            mIsBill = false;

            if (data.Length > 2)
            {
                mIsBill = true;
                mDayLimit = int.Parse(data[2]);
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
