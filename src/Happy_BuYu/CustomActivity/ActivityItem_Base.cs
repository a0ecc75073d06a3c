/*
 * Base holder that ties a view object to the activity item it shows.
 */
using System;
using UnityEngine;

namespace Happy_BuYu.CustomActivity
{
    public class ActivityItem_Base : System.Object
    {
        private const string TAG = "ActivityItem_Base";
        //活动项
        public CustomizeActivityItemBase mActivityItem;
    }
}
