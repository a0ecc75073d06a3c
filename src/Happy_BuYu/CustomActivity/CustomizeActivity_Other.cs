/*
 * Holds an activity built from plain arguments rather than a server message, marked with display
 * type 2. The constructor forwards to SetData, which stores the three times as passed, without the
 * Java-time conversion the ordinary activity applies.
 */
namespace Happy_BuYu.CustomActivity
{

    public class CustomizeActivity_Other : CustomizeActivity
    {

        public CustomizeActivity_Other(int type, long showTime, long startTime, long endTime, string activityName
            , string titlePic, string note)
        {
            mShowType = 2;
            SetData(type, showTime, startTime, endTime, activityName, titlePic, note);
        }

        public void SetData(int type, long showTime, long startTime, long endTime, string activityName, string titlePic, string note)
        {
            mType = (BY_CustomizeActivityData.ActivityType)type;
            mName = activityName;
            mTitlePic = titlePic;
            mShowTime = showTime;
            mStartTime = startTime;
            mEndTime = endTime;
            mNote = note;
        }
    }

}
