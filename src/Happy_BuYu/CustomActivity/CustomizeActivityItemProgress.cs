/*
 * Tracks the progress of one item in a progress-type activity. SetData parses "condCount#awards".
 * Unless the item is already received, SetData replaces the given progress with live player values
 * for level, gun and share activities and then calls CheckFinish. UpdateProgress applies a game
 * event to items of the matching activity type, using a rule that depends on the type. CheckFinish
 * clamps the progress, turns State_ToFinish into State_Finish, and refreshes the panel's red dot
 * while the panel exists.
 */
using Happy_BuYu.CustomActivity;
using Happy_BuYu.GlobalVO;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.CustomActivity
{
    public class CustomizeActivityItemProgress : CustomizeActivityItemBase
    {
        private const string TAG = "CustomizeActivityItemProgress";

        /// <summary>
        /// Shown by the row as mProgress/mCondCount.
        /// </summary>
        public int mProgress;

        public CustomizeActivityItemProgress(string str, int progress, int state, int index, CustomizeActivity activity)
        {
            SetData(str, progress, state,index, activity);
        }

        public void SetData(string str, int progress, int state, int index, CustomizeActivity activity)
        {
            mBelongActivity = activity;

            string[] data = Tools.splitStr(str, "#");

            mIndex = index;
            mCondCount = int.Parse(data[0]);
            mGainAward = Tools.splitStrToIntArr2(data[1], "|", ",");

            if (state == 1)
            {
                // A received item shows a full bar.
                mProgress = mCondCount;
                mState = ActivityState.State_AlreadyReceive;
            }
            else
            {
                // For these three types the passed-in progress is replaced by the current player
                // or global value; other types keep the server's value.
                Happy_BuYu.Lobby.BY_LbPlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as Happy_BuYu.Lobby.BY_LbPlayerNode;

                if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_LevelReach)
                {
                    progress = (int)myPlayer.m_iBuYuLevel;
                }
                else if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_GunRatioRise)
                {
                    progress = (int)myPlayer.m_iGunBetValue; // cur gun
                }
                else if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_Share)
                {
                    progress = BY_GlobalData.todayShareTimes;
                }

                mProgress = progress;
                mState = ActivityState.State_ToFinish;

                // The item can finish at once. Example: level 30 against mCondCount 20 clamps
                // progress to 20 and sets State_Finish.
                CheckFinish();
            }
        }

        /// <summary>
        /// attack up to date
        /// </summary>
        public bool UpdateProgress(BY_CustomizeActivityData.ActivityType condNum, int addValue)
        {
            CPrint.printString("CustomizeActivityItemProgressUpdateProgress  condNum=" + condNum + ",addValue=" + addValue);

            // Only unfinished items of the event's own activity type react.
            if (mState != ActivityState.State_ToFinish || condNum != mBelongActivity.mType)
                return false;

            CPrint.printString("CustomizeActivityItemProgressUpdateProgress Enter");

            bool isUpdate = false;

            // For share and novice-task activities, only an event whose value equals mCondCount
            // counts, and it sets progress to 1.
            if (mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_Share
                || mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_CompleteNoviceTask)
            {// share activity is only 1
                if (addValue == mCondCount)
                {
                    mProgress = 1;
                    isUpdate = true;
                }
            }
            else if (mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_GunRatioRise
                || mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_AdvancePassLevel
                || mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_AccumulativeLogin)
            {
                // For these types the value is an absolute level, so it replaces the progress only
                // when higher. Example: progress 100, event 300, cond 500 gives progress 300.
                if (mProgress < mCondCount)
                {
                    if (mProgress < addValue)
                    {
                        mProgress = addValue;
                        isUpdate = true;
                    }
                }
            }
            else
            {
                // Any other type adds the value. Example: progress 4 plus 3 gives 7, which
                // CheckFinish then clamps to a cond of 5.
                if (mProgress < mCondCount)
                {
                    mProgress += addValue;
                    isUpdate = true;
                }
            }

            if (isUpdate)
            {
                // Returns true only when this event moved the item to State_Finish.
                return CheckFinish();
            }
            return false;
        }

        /// <summary>
        /// Returns false for items that are not State_ToFinish, so calling it again on a finished
        /// item changes nothing.
        /// </summary>
        public bool CheckFinish()
        {
            if (mState != ActivityState.State_ToFinish)
            {
                return false;
            }

            bool isFinish = false;

            // Share finishes at any progress of 1 or more and is then set to mCondCount, so the
            // bar reads full.
            if (mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_Share)
            {
                if (mProgress >= 1)
                {
                    mProgress = mCondCount;
                    isFinish = true;
                }
            }
            else if (mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_CompleteNoviceTask)
            {
                // The novice task stays at 1 instead of mCondCount.
                if (mProgress >= 1)
                {
                    mProgress = 1;
                    isFinish = true;
                }
            }
            else
            {
                // Other types finish when progress reaches the target, and any excess is clamped
                // away.
                if (mProgress >= mCondCount)
                {
                    mProgress = mCondCount;
                    isFinish = true;
                }
            }

            if (isFinish)
            {
                mState = ActivityState.State_Finish;
                //clear ui red dot
                if (UI_CustomizeActivity.self != null)
                {
                    // Assumes the owning activity is a CustomizeActivity_Ordinary.
                    UI_CustomizeActivity.self.RefreshSingleActivityRedDot((CustomizeActivity_Ordinary)mBelongActivity);
                }

                return true;
            }
            return false;
        }
    }
}
