/*
 * Shows the award fish of the current room as a paged grid of twelve per page, sorted from highest
 * to lowest gold value. ShowUI resets to page 1, copies and sorts the room's award fish IDs, works
 * out the page count and calls UpdatePage. The left and right buttons then move pageCur and call
 * UpdatePage again. Slot objects are cloned from the tf_clone template and kept in list, so later
 * pages reuse the same slots and hide the ones they do not need. Closing the panel plays the close
 * animation and opens the lottery panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYu.Game;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    internal class UI_AwardFishPanel : BY_BasePanel
    {
        private const string TAG = "UI_AwardFishPanel ";
        /// <summary>
        /// Set in Awake and cleared in DestroyUI so other code can reach the open instance.
        /// </summary>
        public static UI_AwardFishPanel self;
        public Transform tm_awardFish;
        public UIButton cancel_btn;

        public UIButton btn_left;
        public UIButton btn_right;
        public GameObject tf_clone;
        /// <summary>
        /// 配置进来的数据
        /// </summary>
        List<int> listAwardFishID;
        int totalCount;
        int pageMax;
        public UILabel lab_more_alert01;

        /// <summary>
        /// Origins of the left and right halves of the grid. Each half has two columns w apart and
        /// three rows h apart.
        /// </summary>
        int ls_x = -377;
        int ls_y = 291;

        int rs_x = 66;
        int rs_y = 291;

        int w = 182;
        int h = 160;

        /// <summary>
        /// Pool of slot objects indexed by position on the page. It grows to at most count entries
        /// and is reused across pages.
        /// </summary>
        List<GameObject> list = new List<GameObject>();
        /// <summary>
        /// Items per page. UpdatePage places six slots per half, so changing this also means
        /// changing that placement.
        /// </summary>
        int count = 12;

        int pageCur = 1;

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        /** 隐藏UI界面 */
        public override void HideUI()
        {
            base.HideUI();
            this.gameObject.SetActive(false);
        }

        /** 销毁UI */
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        /** 显示UI */
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            Sdk.Tools.SetUICloseBtnBoxCollider(cancel_btn);

            //界面打开有动画效果
            PlayUIOpenVClose(0, null);
            pageCur = 1;
            tm_awardFish = transform.FindChild("awardFishScrollPanel/tm_awardFish");
            tf_clone = tm_awardFish.FindChild("tf_clone").gameObject;
            RoomAttribute tempAttibute = BY_RoomProfiles.GetRoomAttri((int)((GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType));
            // A copy is sorted so the room configuration's own list keeps its order.
            listAwardFishID = new List<int>(tempAttibute.m_listAwardFishID);
            listAwardFishID.Sort(CompareFish);
            totalCount = listAwardFishID.Count;
            // Ceiling division: 25 fish give 25 / 12 = 2 with a remainder, so three pages, while
            // 24 give exactly two. With no fish, pageMax is 0 and both buttons stay hidden.
            pageMax = totalCount % count == 0 ? totalCount / count : (totalCount / count + 1);
            UpdatePage();
            // The template is hidden only after UpdatePage, and clones are activated explicitly.
            // Hiding it keeps the template itself out of the grid.
            tf_clone.SetActive(false);
            LabReadMoreFormLib();
            this.gameObject.SetActive(true);
        }
        /// <summary>
        /// 更新页面显示
        /// </summary>
        void UpdatePage()
        {
            Vector3 pos = new Vector3();
            pos.z = 0;

            //item开始
            int itemStart = (pageCur - 1) * count;
            Vector3 scale = Vector3.one * 0.8f;
            for (int i = itemStart; i < itemStart + count; i++)
            {
                GameObject obj = null;
                int index = i - itemStart;
                if (index < list.Count)
                {
                    obj = list[index];
                    // A pooled slot past the end of the fish list is hidden, which happens on a
                    // short last page.
                    if (i >= totalCount)
                    {
                        obj.SetActive(false);
                        continue;
                    }
                    else
                    {
                        obj.SetActive(true);
                    }
                }
                else
                {
                    if (i >= totalCount)
                    {
                        // With no pooled slot and no fish left, no later slot can be needed
                        // either, so the loop stops.
                        break;
                    }
                    obj = UnityEngine.Object.Instantiate(tf_clone) as GameObject;
                    obj.SetActive(true);
                    list.Add(obj);
                }
                int fishType = listAwardFishID[i];
                int fishGold = BY_FishProfiles.GetFishGoldNumWithoutTax(fishType);
                Transform trans = obj.transform;
                trans.parent = tm_awardFish.transform;
                int startX = 63;
                if (index < 6)
                {//左侧
                    int lastIndex = index;
                    // Left slot 3 gives lastIndex 3, which is odd, so x = -377 + 182 + 63 = -132
                    // and y = 291 - 1*160 - 63 = 68. Right slot 8 gives lastIndex 2, so x = 66 +
                    // 63 = 129 with the same y.
                    pos.x = ls_x + ((lastIndex % 2 == 0) ? 0 : w) + startX;
                    pos.y = ls_y - (lastIndex / 2) * h - startX;
                }
                else
                {//右侧
                    int lastIndex = index - 6;
                    pos.x = rs_x + ((lastIndex % 2 == 0) ? 0 : w) + startX;
                    pos.y = rs_y - (lastIndex / 2) * h - startX;
                }
                
                trans.localPosition = pos;
                trans.localScale = new Vector3(1, 1, 1);

                UISprite mFishSprite = trans.FindChild("awardFish_spr").GetComponent<UISprite>();
                UILabel fishName = trans.FindChild("spr_bottom/lab_name").GetComponent<UILabel>();
                UILabel fishGoldNum = trans.FindChild("spr_bottom/lab_bei").GetComponent<UILabel>();
                GameTools.SetPicUISprite(mFishSprite, BY_FishProfiles.GetFishHeadCodeByFishType(fishType), true);
                mFishSprite.transform.localScale = scale;

                Vector3 xmpos = new Vector3();
                xmpos.x = mFishSprite.transform.localPosition.x;
                xmpos.z = mFishSprite.transform.localPosition.z;

                // Fish types 16, 86 and 54 have their head sprite placed 30 units lower than the
                // rest. x and z keep the sprite's own values.
                if (fishType == 16 || fishType == 86 || fishType == 54)
                {
                    xmpos.y = -72;
                }
                else
                {
                    xmpos.y = -42;
                }
                mFishSprite.transform.localPosition = xmpos;
                fishName.text = BY_FishProfiles.GetFishName(fishType);
                fishGoldNum.text = TextLib.GetText("alert_246", fishGold);
            }
            // Left is hidden on the first page, and right shows only while more pages follow. A
            // single page shows neither button.
            if (pageCur <= 1)
            {
                btn_left.gameObject.SetActive(false);
                btn_right.gameObject.SetActive(pageMax > 1);
            }
            else if (pageCur >= pageMax)
            {
                btn_left.gameObject.SetActive(true);
                btn_right.gameObject.SetActive(false);
            }
            else
            {
                btn_left.gameObject.SetActive(true);
                btn_right.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 按金币数从大到小排序
        /// </summary>
        int CompareFish(int a, int b)
        {
            // Sorts by tax-free gold from high to low, so 300 comes before 100. Equal values
            // return 0.
            int scoreA = BY_FishProfiles.GetFishGoldNumWithoutTax(a);
            int scoreB = BY_FishProfiles.GetFishGoldNumWithoutTax(b);
            if (scoreA == scoreB)
            {
                return 0;
            }
            if (scoreA <= scoreB)
            {
                return 1;
            }
            return -1;
        }

        /** 按钮点击函数 */
        protected override void OnClick(GameObject go)
        {
            if (go == cancel_btn.gameObject)
            {
                //关闭界面
                PlayUIOpenVClose(1, "HideUI");
                //界面关闭直接打开抽奖界面
                object ex = null;
                if (UI_Lottery.self != null)
                {
                    // Passes on where the existing lottery panel was opened from, or null when
                    // there is none.
                    ex = UI_Lottery.self.fromType;
                }
                UIManager.OpenUI(UI_Id.UIId_Lb_Lottery, ex, 0f, 0f);
            }
            else if (go == btn_left.gameObject)
            {
                // Keeps pageCur at 1 or above.
                if (pageCur <= 1)
                    return;
                pageCur--;
                UpdatePage();
            }
            else if (go == btn_right.gameObject)
            {
                // Keeps pageCur at pageMax or below.
                if (pageCur >= pageMax)
                    return;
                pageCur++;
                UpdatePage();
            }

        }


        void LabReadMoreFormLib()
        {
            // The label text is replaced from the text library only when isReadFromLib is set.
            // Otherwise the label keeps its prefab text.
            if (!isReadFromLib)
            {
                return;
            }
            lab_more_alert01.text = TextLib.GetText("alert_278");
        }

    }
}
