/*
 * Builds and refreshes one row of the customize-activity panel for a progress-type activity item.
 * The constructor binds the row's UI, sets the button sprites, registers both buttons with the
 * panel's click handler and then calls SetShow. SetShow links the row and the data item to each
 * other, fills the progress text and bar, lays out the reward icons through SetGoodsAward and
 * SetGoodsShow, and picks which of the claim button, go button and tick is visible. Reward icons
 * are cloned from the panel's template and kept in list_goods, so later SetShow calls reuse them.
 */
using Happy_BuYu.GlobalVO;
using UnityEngine;
using Sdk;
using System.Collections.Generic;

namespace Happy_BuYu.CustomActivity
{
    public class ActivityItem_Ordinary : ActivityItem_Base
    {
        public UIButton btn_Get;
        public UISprite spr_Get;

        public UIButton btn_Go;
        public UISprite spr_GoFinish;

        public UILabel lb_Progress;
        public UILabel lb_ProgressNote;
        public UISprite spr_ProgressBar;

        public UISprite spr_Tick;

        public Transform good_parent;

        /// <summary>
        /// Reward icon objects created so far. The list only grows: when a later item has fewer
        /// awards, the extra entries are hidden, not destroyed.
        /// </summary>
        public List<GameObject> list_goods;

        public ActivityItem_Ordinary(GameObject go, CustomizeActivityItemProgress item)
        {
            // The lines below read spr_Get, btn_Get and the other public UI fields, so they must
            // be set by this point.
            Tools.SetUIFieldValue(go, this);

            // Cloned reward icons are parented under the child named "list_Goods".
            good_parent = go.transform.FindChild("list_Goods");
            list_goods = new List<GameObject>();

            PicLib.SetUISpriteByNum(spr_Get, "by_hd_fnt_rank1_lingqu", true);
            spr_Get.transform.localScale = Vector3.one;

            PicLib.SetUISpriteByNum(spr_GoFinish, "by_lobby_task_btn_go", true);
            // The go sprite is shrunk to 80%, while the claim sprite keeps scale 1.
            spr_GoFinish.transform.localScale = Vector3.one * 0.8f;

            // Both buttons go to the panel singleton, so UI_CustomizeActivity.self must exist
            // before any row is built.
            UI_CustomizeActivity.self.AddClick(btn_Get.gameObject);
            UI_CustomizeActivity.self.AddClick(btn_Go.gameObject);

            SetShow(item);
        }

        /// <summary>
        /// Can be called again on an existing row with a new item; the reward icons and visibility
        /// are then redone from that item.
        /// </summary>
        public void SetShow(CustomizeActivityItemProgress item)
        {
            mActivityItem = item;
            // The two-way link lets code that holds only the data item reach its row.
            mActivityItem.pfb_ActivityItem = this;

            // Example: progress 3 with mCondCount 5 shows "3/5" and fills the bar to 0.6. The
            // float cast avoids integer division, which would give 0.
            lb_Progress.text = item.mProgress + "/" + item.mCondCount;
            spr_ProgressBar.fillAmount = item.mProgress / (float)item.mCondCount;

            // SetGoodsAward reads mActivityItem, so it must come after the assignment above.
            SetGoodsAward();

            //activity state not stastt
            if (mActivityItem.mBelongActivity.mStartTime > BY_GlobalData.GetServerTime())
            {
                // Before the activity's start time on the server clock, all three controls are
                // hidden whatever the item state is.
                btn_Get.gameObject.SetActive(false);
                spr_Tick.gameObject.SetActive(false);
                btn_Go.gameObject.SetActive(false);
            }
            else if (item.mState == CustomizeActivityItemBase.ActivityState.State_ToFinish)
            {
                // Unfinished: no claim button and no tick. The go button shows for every activity
                // type except CA_AccumulativeLogin.
                btn_Get.gameObject.SetActive(false);
                spr_Tick.gameObject.SetActive(false);
                if (item.mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_AccumulativeLogin)
                {
                    btn_Go.gameObject.SetActive(false);
                }
                else
                {
                    btn_Go.gameObject.SetActive(true);
                }
            }
            else if (item.mState == CustomizeActivityItemBase.ActivityState.State_Finish)
            {
                // Finished but not yet claimed: only the claim button shows.
                btn_Get.gameObject.SetActive(true);
                spr_Tick.gameObject.SetActive(false);
                btn_Go.gameObject.SetActive(false);
            }
            else
            {
                // The only remaining state is State_AlreadyReceive, so only the tick shows.
                btn_Get.gameObject.SetActive(false);
                spr_Tick.gameObject.SetActive(true);
                btn_Go.gameObject.SetActive(false);
            }
            // The text key is built from the activity type's integer value, for example type 5
            // gives "ActivityNote_5", and mCondCount is passed as its argument.
            lb_ProgressNote.text = TextLib.GetText("ActivityNote_" + (int)item.mBelongActivity.mType, item.mCondCount);
        }

        //set goods award
        public void SetGoodsAward()
        {
            // With more awards than pooled objects, the existing objects are reused and the rest
            // are cloned. Otherwise the objects past the award count are hidden. Example: with 2
            // objects and 3 awards, objects 0 and 1 are reused and 2 is cloned; a later item with
            // 1 award shows object 0 and hides 1 and 2.
            if (mActivityItem.mGainAward.Length > list_goods.Count)
            {
                for (int i = 0; i < mActivityItem.mGainAward.Length; i++)
                {
                    if (i < list_goods.Count)
                    {
                        SetGoodsShow(list_goods[i], i);
                    }
                    else
                    {
                        // Adding the clone before showing it keeps each list index equal to its
                        // award index.
                        GameObject gObj = Tools.Instantiate(UI_CustomizeActivity.self.clone_Goods, good_parent, Vector3.zero, Vector3.one);
                        list_goods.Add(gObj);

                        SetGoodsShow(gObj, i);
                    }
                }
            }
            else
            {
                for (int i = 0; i < list_goods.Count; i++)
                {
                    if (i < mActivityItem.mGainAward.Length)
                    {
                        SetGoodsShow(list_goods[i], i);
                    }
                    else
                    {
                        list_goods[i].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Places one reward icon, then fills its count, picture, fragment mark and plus sign from
        /// award number index.
        /// </summary>
        public void SetGoodsShow(GameObject go, int index)
        {
            Vector3 pos = Vector3.zero;
            // Icons sit 90 apart, centred on x 0. With 3 awards, x is -90, 0 and 90; with 2, it is
            // -45 and 45.
            pos.x = (mActivityItem.mGainAward.Length - 1) * -45 + index * 90;

            go.transform.localPosition = pos;

            //get goods component
            UILabel lb_Count = go.transform.FindChild("lb_Count").GetComponent<UILabel>();
            // The children are looked up by name, so the template clone_Goods must contain all
            // four.
            UISprite spr_Icon = go.transform.FindChild("spr_Icon").GetComponent<UISprite>();
            GameObject spr_Plus = go.transform.FindChild("spr_Plus").gameObject;
            GameObject spr_FishFragment = go.transform.FindChild("spr_FishFragment").gameObject;

            //set text
            lb_Count.text = mActivityItem.mGainAward[index][1].ToString();

            // Each award is a pair: [0] is the goods id and [1] is the count. goodsInfo[1] is used
            // below as the icon sprite name.
            string[] goodsInfo = GameTools.GetGoodsInfoStrArrByNumId(mActivityItem.mGainAward[index][0]);

            // The label is re-enabled on every call because a reused object may have had it hidden
            // for an earlier award.
            lb_Count.gameObject.SetActive(true);

            // Goods ids in [1000, 1700) or [2000, 2100) show no count label.
            if ((mActivityItem.mGainAward[index][0] >= 1000 && mActivityItem.mGainAward[index][0] < 1700) || (mActivityItem.mGainAward[index][0] >= 2000 && mActivityItem.mGainAward[index][0] < 2100))
            {
                lb_Count.gameObject.SetActive(false);
            }

            // Props whose type is 5 get the fragment overlay.
            if (BY_PropManage.GetPropType(mActivityItem.mGainAward[index][0]) == 5)
            {
                spr_FishFragment.gameObject.SetActive(true);
            }
            else
            {
                spr_FishFragment.gameObject.SetActive(false);
            }

            //set ui sprite
            PicLib.SetUISpriteByNum(spr_Icon, goodsInfo[1], true, 88, 88);
            // The icon is set at 88×88 and then shown at 70% scale.
            spr_Icon.transform.localScale = Vector3.one * 0.7f;

            //set plus show or not
            if ((index + 1) == mActivityItem.mGainAward.Length)
            {
                // The plus sign joins icons, so the last one hides it. With 3 awards, only icons 0
                // and 1 show a plus.
                spr_Plus.SetActive(false);
            }
            else
            {
                spr_Plus.SetActive(true);
            }

            // Activated last, because a pooled object may have been hidden by SetGoodsAward.
            go.SetActive(true);
        }
    }
}
