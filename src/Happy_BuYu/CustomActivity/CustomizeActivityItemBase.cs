/*
 * Shared data for one entry inside an activity: its state, required count, award list and index,
 * linked to its owning activity and its UI row. The progress item moves from State_ToFinish to
 * State_Finish; State_AlreadyReceive marks a claimed reward.
 */
using Sdk;

namespace Happy_BuYu.CustomActivity
{
    public class CustomizeActivityItemBase
    {
        private const string TAG = "CustomizeActivityItemBase";

        public ActivityState mState;

        public int mCondCount;

        /// <summary>
        /// One row per award, each row holding [goods id, count].
        /// </summary>
        public int[][] mGainAward;

        public int mIndex;
        //activity base data
        public CustomizeActivity mBelongActivity;

        //activity item pfb
        public ActivityItem_Base pfb_ActivityItem;

        public enum ActivityState
        {
            State_ToFinish,
            State_Finish,
            State_AlreadyReceive,
        }
    }
}
