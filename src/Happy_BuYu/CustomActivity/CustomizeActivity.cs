/*
 * Holds the shared data of one activity: its name, type, title picture, note and three server-time
 * stamps. It is shown from mShowTime and active from mStartTime to mEndTime. mShowType tells the
 * manager whether it is an ordinary activity with items.
 */
using Happy_BuYu.GlobalVO;
using Sdk;

namespace Happy_BuYu.CustomActivity
{
    public class CustomizeActivity
    {
        private const string TAG = "CustomizeActivity ";

        public const int showType_Ordinary = 1;
        public const int showType_Other = 2;

        public string mName;
        public BY_CustomizeActivityData.ActivityType mType;
        public string mTitlePic;

        public long mShowTime;
        public long mStartTime;
        public long mEndTime;

        /// <summary>
        /// Only activities with showType_Ordinary are cast by the manager to
        /// CustomizeActivity_Ordinary.
        /// </summary>
        public int mShowType = showType_Ordinary;// show type ,1 ordinary,2 other

        public string mNote;
    }
}
