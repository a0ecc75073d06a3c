/*
 * Shows a reward pop-up for a list of goods. Each reward is an int array: element 0 is the goods
 * id and element 1 its count. ShowUI clones a hidden template item once per reward, up to four,
 * places them using a fixed table of x offsets and staggers their animation delays. Rewards past
 * the fourth stay in awardList. Clicking confirm or try-again while awardList is not empty reopens
 * the same panel with only those leftovers, so the caller's button callbacks run only on the last
 * page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sdk;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 奖励提示
    /// </summary>
    public class UI_ShowAwardUI_More : BY_BasePanel
    {
        private new const string TAG = "UI_ShowAwardUI_More ";

        /// <summary>
        /// Indices into btnArr and actionBtnArr: slot 0 pairs the confirm button with the first
        /// callback, slot 1 pairs the try-again button with the second.
        /// </summary>
        private const int t_btn_confirm = 0;
        private const int t_btn_tryagain = 1;

        /// <summary>
        /// Set by Awake and cleared in DestroyUI, so other code can reach the live instance.
        /// </summary>
        public static UI_ShowAwardUI_More self;

        public UIButton confirm_btn;
        public UIButton tryagain_btn;
        public UIButton share_btn;
        public Transform tf_anim;
        public GameObject singleGoods;
        public UISprite spr_qhlb_libpic;
        public UISprite spr_ok_libpic;
        public UISprite spr_font_tryagain;

        /// <summary>
        /// Both arrays are sized from btnCount. Because btnCount is static, it already holds 2 when
        /// these instance initializers run, even though it is declared further down.
        /// </summary>
        private UIButton[] btnArr = new UIButton[btnCount];
        private Action<object>[] actionBtnArr = new Action<object>[btnCount];

        /// <summary>
        /// Id and count of the first reward on the current page, handed to the share panel.
        /// </summary>
        private int id_shareAward = 0, count_shareAward = 0;

        #region UI基本函数方法
        private static int btnCount = 2;



        /// <summary>
        /// awardObjList holds the clones on screen so they can be destroyed before a redraw or
        /// reopen; awardList holds the rewards not yet drawn.
        /// </summary>
        List<GameObject> awardObjList = new List<GameObject>();
        List<Int32[]> awardList = new List<int[]>();

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();

            base.gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();

            self = null;
        }

        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);

            LabReadMoreFormLib();

            // Buttons are bound to their slots on every show, so OnClick can match a clicked
            // object by index.
            btnArr[0] = confirm_btn;
            btnArr[1] = tryagain_btn;

            // With a null argument no items are built, and the buttons keep any callbacks left
            // from an earlier show.
            if (objEx != null)
            {
                this.tf_anim = this.transform.FindChild("tf_anim");
                singleGoods = this.transform.FindChild("tf_anim/singleGoods").gameObject;

                // objEx must be an object[]: element 0 is the int[][] of rewards, and the optional
                // element 1 is an Action<object>[] of button callbacks.
                object[] objExArr = (object[])objEx;
                if (objExArr != null)
                {
                    int[][] goodsInfo = (int[][])objExArr[0];

                    if (goodsInfo != null)
                    {
                        // Removes clones left over from an earlier show of this instance.
                        for (int i = 0; i < awardObjList.Count; i++)
                        {
                            UnityEngine.GameObject.DestroyImmediate(awardObjList[i]);
                        }
                        // Starts as a copy of every reward. Each reward drawn below is removed, so
                        // only rewards beyond the fourth remain.
                        awardList = new List<int[]>();
                        for (int i = 0; i < goodsInfo.Length; i++) {
                            awardList.Add(goodsInfo[i]);
                        }


                        // X positions are centred on zero; for example, three rewards sit at -170,
                        // 0 and 170. More than four rewards reuse the four-slot table, because the
                        // loop stops at four.
                        float[] offsetX = null;
                        if (goodsInfo.Length == 1)
                        {
                            offsetX = new float[1] { 0 };
                        }
                        else if (goodsInfo.Length == 2)
                        {
                            offsetX = new float[2] { -90, 90 };
                        }
                        else if (goodsInfo.Length == 3)
                        {
                            offsetX = new float[3] { -170, 0, 170 };
                        }
                        else if (goodsInfo.Length == 4)
                        {
                            offsetX = new float[4] { -240, -80, 80, 240 };
                        }
                        else if (goodsInfo.Length > 4)
                        {
                            offsetX = new float[4] { -240, -80, 80, 240 };
                        }
                        else
                        {
                            // An empty reward array returns before the buttons are laid out and
                            // before the panel is activated.
                            return;
                        }

                        for (int i = 0; i < goodsInfo.Length && i<4; i++)
                        {
                            //显示单个物品
                            GameObject fragment = Sdk.Tools.Instantiate(singleGoods, tf_anim, new Vector3(offsetX[i], singleGoods.transform.localPosition.y, singleGoods.transform.localPosition.z), Vector3.one);
                            fragment.SetActive(true);
                            Delay delay = fragment.GetComponent<Delay>();

                            // Staggers the pop-in: items 0 to 3 wait 0.2, 0.4, 0.6 and 0.8
                            // seconds.
                            delay.delayTime = 0.2f + 0.2f * i;

                            SetData(fragment, goodsInfo[i]);
                            if (i == 0)
                            {
                                // Only the first reward of a page feeds the share button.
                                id_shareAward = goodsInfo[i][0];
                                count_shareAward = goodsInfo[i][1];
                            }
                            // Remove matches by reference, so it drops this exact array. With six
                            // rewards, entries 4 and 5 are left for the next page.
                            awardList.Remove(goodsInfo[i]);
                            awardObjList.Add(fragment);
                        }

                        //隐藏母物品
                        singleGoods.SetActive(false);
                    }

                    if (objExArr.Length > 1)
                    {
                        // The callbacks are copied into the fixed two-slot array: index 0 for
                        // confirm, index 1 for try-again.
                        Action<object>[] acList = (Action<object>[])objExArr[1];
                        if (acList != null)
                        {
                            for (int i = 0; i < acList.Length; i++)
                            {
                                actionBtnArr[i] = acList[i];
                            }
                        }
                    }
                }                
            }

            // A try-again callback gives a two-button layout at x -120 and 120. Otherwise confirm
            // is centred and may move aside for the share button.
            if (actionBtnArr[1] != null)
            {
                btnArr[t_btn_confirm].transform.localPosition = new Vector3(-120, -156, 0);
                btnArr[t_btn_tryagain].transform.localPosition = new Vector3(120, -156, 0);

                btnArr[t_btn_tryagain].gameObject.SetActive(true);
            }
            else
            {
                btnArr[t_btn_confirm].transform.localPosition = new Vector3(0, -156, 0);
                btnArr[t_btn_tryagain].gameObject.SetActive(false);

                // Share appears only when the message panel is active and SystemMsg.isDailyAward
                // is set; confirm then shifts right to x 120.
                if (UI_MGMessage.self != null && UI_MGMessage.self.gameObject.activeSelf && SystemMsg.isDailyAward) //是从每日签到送特权界面点击领取按钮过来
                {
                    share_btn.transform.localPosition = new Vector3(-120, -156, 0);
                    confirm_btn.transform.localPosition = new Vector3(120, -156, 0);
                    share_btn.gameObject.SetActive(true);
                }
                else
                {
                    share_btn.gameObject.SetActive(false);
                }
            }

            base.gameObject.SetActive(true);
        }

        /// <summary>
        /// Fills one cloned item. It finds the child widgets by name, sets the icon from the goods
        /// id and passes count and time display to GameTools.ShowGoodsCountAndTime.
        /// </summary>
        private void SetData(GameObject go, int[] oneArr)
        {
            UISprite goods_spr = go.transform.FindChild("goods_spr").GetComponent<UISprite>();
            UILabel goods_num_lab = go.transform.FindChild("goods_num_lab").GetComponent<UILabel>();
            UISprite spr_timeUnit = go.transform.FindChild("spr_timeUnit").GetComponent<UISprite>();
            UILabel lab_time = go.transform.FindChild("lab_time").GetComponent<UILabel>();
            UISprite spr_fragment = go.transform.FindChild("spr_fishFragment").GetComponent<UISprite>();

            GameTools.SetGoodsIconUISprite(goods_spr, oneArr[0], true);
            goods_spr.MakePixelPerfect();
            // Goods ids 2 and 355 keep full scale after MakePixelPerfect; every other icon is
            // shrunk to 65 percent.
            if (oneArr[0] == 2 || oneArr[0] == 355)
            {
                goods_spr.transform.localScale = Vector3.one;
            }
            else
            {
                goods_spr.transform.localScale = Vector3.one * 0.65f;
            }

            GameTools.ShowGoodsCountAndTime(oneArr[0], oneArr[1], goods_num_lab, spr_timeUnit, lab_time, spr_fragment);
        }
        #endregion

        /// <summary>
        /// 关闭界面处理
        /// </summary>
        private void CloseUI()
        {
            UIManager.DestroyUI(UI_Id.UIId_Lb_ShowAwardUI_More);
        }

        /// <summary>
        /// 点击处理
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name);

            // Confirm and try-again share one path; the index i picks which callback runs.
            for (int i = 0; i < btnArr.Length; ++i)
            {
                if (go == btnArr[i].gameObject)
                {
                    //另外一种飞出方式
                    if (awardList.Count > 0)
                    {
                        // Gathers the remaining rewards into a fresh int[][] via
                        // Sdk.Tools.addToIntArr2, starting from null.
                        int[][] goodsInfo = null;
                        for (int j = 0; j < this.awardList.Count; j++)
                        {
                            goodsInfo = Sdk.Tools.addToIntArr2(goodsInfo, awardList[j]);
                        }
                        for (int j = 0; j < this.awardObjList.Count; j++)
                        {
                            UnityEngine.GameObject.DestroyImmediate(awardObjList[j]);
                        }

                        // Hides and then reopens the same UI id with the leftovers and the same
                        // callbacks, so ShowUI builds the next page. Callbacks and CloseUI are
                        // skipped on this click.
                        UIManager.HideUI(UI_Id.UIId_Lb_ShowAwardUI_More);
                        UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI_More, new object[2] { goodsInfo, this.actionBtnArr }, 0.0f, 0);
                        return;
                    }

                    if (actionBtnArr[i] != null)
                    {
                        actionBtnArr[i](go);
                    }

                    // If the daily login gift panel is open, its top award is refreshed and its
                    // award animation played before this panel closes.
                    if (UI_EverydayLoginGift.self != null && UI_EverydayLoginGift.self.gameObject.activeSelf)
                    {
                        UI_EverydayLoginGift.self.ShowTopAward();
                        UI_EverydayLoginGift.self.PlayLoginAwardAnim();
                    }

                    CloseUI();
                    return;
                }
            }
            if (go == this.share_btn.gameObject)
            {
                // With sharing switched off (shareOpen 0), an alert is shown and this panel stays
                // open.
                if (GameSet.shareOpen == 0)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"), null, null, false, null, 10, null);
                    return;
                }
                // The first reward's id and count fill the last two entries of the share request.
                UIManager.OpenUI(UI_Id.UIId_GameShare, new int[4] { 12, 1, id_shareAward, count_shareAward });
                CloseUI();
                return;
            }
        }

        private void LabReadMoreFormLib()
        {
            // Sprites are swapped for named pictures only when isReadFromLib is set; otherwise the
            // prefab's own sprites stay.
            if (!isReadFromLib)
            {
                return;
            }

			GameTools.SetPicUISprite(spr_qhlb_libpic, "by_gxnhd", true);
			GameTools.SetPicUISprite(spr_ok_libpic, "zs_ui_21", true);
			GameTools.SetPicUISprite(spr_font_tryagain, "by_fight_pause_btn_again", true);
        }
    }
}
