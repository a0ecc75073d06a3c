/*
 * Holds the callbacks waiting on one resource path and runs them against the loaded content. A
 * callback that returns true is treated as done and dropped, so the item is finished once its list
 * is empty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssetComm
{
    public class AssetCallBackItem
    {
        public string resource;
        public List<LoadCallBack> events;
        public AssetCallBackItem()
        {
            resource = string.Empty;
            events = new List<LoadCallBack>();
        }

        public void AddCall(LoadCallBack pCallBack, bool bDistinct)
        {
            if (bDistinct == false)
            {
                events.Add(pCallBack);
            }
            else
            {//unique check
                // Delegate equality compares target and method, so the same method on the same
                // object is stored once.
                for (int i = 0; i < events.Count; ++i)
                {
                    if (events[i] == pCallBack)
                        return;
                }
                events.Add(pCallBack);
            }
        }

        public void RemoveCall(LoadCallBack pCallBack, bool bRemoveAll)
        {
            for (int i = events.Count - 1; i >= 0; --i)
            {
                if (events[i] == pCallBack)
                {
                    events.RemoveAt(i);

                    if (bRemoveAll == false)
                        break;
                }
            }
        }

        public void DoCall(AssetContent content)
        {
            // Runs from last to first, so RemoveAt does not skip the next entry; the most recently
            // added callback runs first.
            for (int i = events.Count - 1; i >= 0; --i)
            {
                if (events[i] == null)
                {
                    events.RemoveAt(i);
                    continue;
                }


                if (events[i](resource, content))
                {
                    events.RemoveAt(i);
                }

            }
        }

        public bool IsCallOver()
        {
            return (events.Count == 0);
        }
    }
}
