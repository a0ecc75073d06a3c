/*
 * Shows up to three reward items, and on confirm flies each item toward the bag button and then
 * destroys the panel. ShowUI fills the slots from pairs of goods id and count, counts the visible
 * ones in showCount and schedules an automatic confirm after five seconds. Confirming starts a
 * staggered move-and-shrink for all three slots and schedules HashCall0 to HashCall2 by name at
 * the matching end times. Each of those pulses the bag button, and the one that matches showCount
 * destroys the panel.
 */
namespace Happy_BuYu.Lobby
{
    using Happy_BuYu.GlobalVO;
    using Happy_BuYu.UITool;
    using Happy_BuYus.Util;
    using System.Collections;
    using UnityEngine;

    public class UI_ShowAwardUI02 : BY_BasePanel
    {
        private const string TAG = "UI_ShowAwardUI02 ";
        public static UI_ShowAwardUI02 self;
        public UIButton confirm_btn;
        public UISprite spr_qhlb_libpic;
        public UISprite spr_ok_libpic;
        public UISprite mask;
        public UISprite goods0_spr;
        public UISprite goods1_spr;
        public UISprite goods2_spr;
        public UILabel goods_num0_lab;
        public UILabel goods_num1_lab;
        public UILabel goods_num2_lab;
        private GameObject singleGoods0;
        private GameObject singleGoods1;
        private GameObject singleGoods2;
        private GameObject popup;
        private GameObject QHLB;
        private int showCount;
        /// <summary>
        /// Fixes the panel at three slots and sizes the slot, icon and label arrays.
        /// </summary>
        private static int m_iAwardTypeNum = 3;
        private GameObject[] arrSingleGoods = new GameObject[m_iAwardTypeNum];
        private UISprite[] goods_sprArr = new UISprite[m_iAwardTypeNum];
        private UILabel[] goods_num_labArr = new UILabel[m_iAwardTypeNum];

        /// <summary>
        /// Invoked by name five seconds after ShowUI, so the panel confirms itself if nobody taps.
        /// </summary>
        private void ClickConfirm()
        {
            this.OnClick(this.confirm_btn.gameObject);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void HideUI()
        {
            base.HideUI();
            base.gameObject.SetActive(false);
        }

        /// <summary>
        /// HashCall0 ends the first flight; it destroys the panel when exactly one item was shown.
        /// </summary>
        private void HashCall0()
        {
            this.arrSingleGoods[0].SetActive(false);
            UI_Lb_Bottom.self.PlayBagBtnScale();
            if (this.showCount == 1)
            {
                GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_Lb_ShowAwardUI02);
            }
        }

        /// <summary>
        /// Ends the second flight, and destroys the panel when two items were shown.
        /// </summary>
        private void HashCall1()
        {
            this.arrSingleGoods[1].SetActive(false);
            UI_Lb_Bottom.self.PlayBagBtnScale();
            if (this.showCount == 2)
            {
                GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_Lb_ShowAwardUI02);
            }
        }

        /// <summary>
        /// Ends the third flight and always destroys the panel.
        /// </summary>
        private void HashCall2()
        {
            UI_Lb_Bottom.self.PlayBagBtnScale();
            GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_Lb_ShowAwardUI02);
        }

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        private void LabReadMoreFormLib()
        {
            if (BY_BasePanel.isReadFromLib)
            {
                GameTools.SetPicUISprite(this.spr_qhlb_libpic, "by_gxnhd", true);
                GameTools.SetPicUISprite(this.spr_ok_libpic, "zs_ui_21", true);
            }
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_ShowAwardUI02 OnClick() go=" + go.name);
            if (go == this.confirm_btn.gameObject)
            {
                // Cancels the pending auto-confirm so a manual tap does not run the animation
                // twice.
                base.CancelInvoke("ClickConfirm");
                BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 60);
                this.popup.SetActive(false);
                this.QHLB.SetActive(false);
                // Dividing by the parent's scale keeps the landing point fixed in parent-scaled
                // units. For example, a parent scale of 0.5 gives a local y of -640.
                float targetY = -320f / ((float) base.transform.parent.localScale.y);
                for (int i = 0; i < m_iAwardTypeNum; i++)
                {
                    Hashtable args = new Hashtable();
                    Vector3 targetPos = new Vector3(74f / ((float) base.transform.parent.localScale.x), targetY, 0f);
                    args.Add("position", targetPos);
                    args.Add("time", 0.6f);
                    args.Add("islocal", true);
                    // Staggered delays of 0.5, 0.7 and 0.9 seconds plus 0.6-second moves end at
                    // 1.1, 1.3 and 1.5 seconds.
                    args.Add("delay", 0.5f + (0.2f * i));
                    args.Add("easetype", iTween.EaseType.linear);
                    iTween.MoveTo(this.arrSingleGoods[i], args);
                    args = new Hashtable();
                    args.Add("scale", Vector3.one / 4f);
                    args.Add("time", 0.6f);
                    args.Add("delay", 0.5f + (0.2f * i));
                    args.Add("easetype", iTween.EaseType.linear);
                    args.Add("myoncomplete", this);
                    iTween.ScaleTo(this.arrSingleGoods[i], args);
                    // Invoke times of 1.1 + 0.2i match each slot's end time, so each HashCall runs
                    // as its slot lands.
                    base.Invoke("HashCall" + i, 1.1f + (0.2f * i));
                }
            }
        }

        /// <summary>
        /// Rebinds the slots on every show, hides all three, then shows one per valid entry.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            this.LabReadMoreFormLib();
            base.gameObject.SetActive(true);
            BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 40);
            this.singleGoods0 = base.transform.FindChild("LbFirstPackage/singleGoods0").gameObject;
            this.singleGoods1 = base.transform.FindChild("LbFirstPackage/singleGoods1").gameObject;
            this.singleGoods2 = base.transform.FindChild("LbFirstPackage/singleGoods2").gameObject;
            this.singleGoods0.SetActive(false);
            this.singleGoods1.SetActive(false);
            this.singleGoods2.SetActive(false);
            this.arrSingleGoods[0] = this.singleGoods0;
            this.arrSingleGoods[1] = this.singleGoods1;
            this.arrSingleGoods[2] = this.singleGoods2;
            this.popup = base.transform.FindChild("LbFirstPackage/popup").gameObject;
            this.QHLB = base.transform.FindChild("LbFirstPackage/QHLB").gameObject;
            this.goods_sprArr[0] = this.goods0_spr;
            this.goods_sprArr[1] = this.goods1_spr;
            this.goods_sprArr[2] = this.goods2_spr;
            this.goods_num_labArr[0] = this.goods_num0_lab;
            this.goods_num_labArr[1] = this.goods_num1_lab;
            this.goods_num_labArr[2] = this.goods_num2_lab;
            this.showCount = 0;
            // Each entry is a pair of goods id and count; an entry with a negative id is skipped
            // and does not count toward showCount.
            if (objEx != null)
            {
                int[][] numArray = (int[][]) objEx;
                if (numArray != null)
                {
                    for (int i = 0; i < numArray.Length; i++)
                    {
                        if (numArray[i][0] >= 0)
                        {
                            this.arrSingleGoods[i].SetActive(true);
                            GameTools.SetGoodsIconUISprite(this.goods_sprArr[i], numArray[i][0], false);
                            this.goods_num_labArr[i].text = numArray[i][1].ToString();
                            this.showCount++;
                        }
                    }
                }
            }
            // One item is centred at (0, 24) and two are placed at x = -90 and 90; with three, the
            // slots keep their prefab positions.
            if (this.showCount == 1)
            {
                this.arrSingleGoods[0].transform.localPosition = new Vector3(0f, 24f, 0f);
            }
            else if (this.showCount == 2)
            {
                this.arrSingleGoods[0].transform.localPosition = new Vector3(-90f, 24f, 0f);
                this.arrSingleGoods[1].transform.localPosition = new Vector3(90f, 24f, 0f);
            }
            base.Invoke("ClickConfirm", 5f);
            // Closes the exchange-code UI once this panel is shown.
            GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_ExchangeCode);
        }
    }
}
