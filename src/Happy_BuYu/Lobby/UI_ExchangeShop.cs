/*
 * Runs the two-offer coupon exchange panel. ShowUI reads the diamond and gold offers from
 * BY_ExchangeProfiles into the static leftExAttri and rightExAttri. A click checks the player's
 * coupons, queues the goods id in sendNums and sends the exchange over the lobby http channel.
 * HandleInfoRes pops that id and credits the award against the same static offer, so ShowUI must
 * have filled the offers before a click or a reply uses them.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Coupon exchange shop ("153"): the left offer gives diamonds, the right one gold, each for
    /// the coupons its exchange row asks; it also leads to the exchange records. Activities fill
    /// the offers with their own exchange too.
    /// </summary>
    public class UI_ExchangeShop : BY_BasePanel
    {
        private const string TAG = "UI_ExchangeShop ";

        /// <summary>
        /// 兑换 (lobby http).
        /// </summary>
        public const short MSG_EXCHANGE = 80;

        public static UI_ExchangeShop self;

        public static SysExchangeAttribute leftExAttri;

        public static SysExchangeAttribute rightExAttri;

        /// <summary>
        /// The goods id each exchange in flight gives (1 diamonds on the left, else the right
        /// offer), oldest first; each reply takes the first.
        /// </summary>
        public static List<int> sendNums = new List<int>();

        public UIButton btn_close;
        public UIButton btn_left;
        public UIButton btn_right;
        public UIButton btn_record;
        public UILabel lab_leftPrice;
        public UILabel lab_leftCount;
        public UILabel lab_rightPrice;
        public UILabel lab_rightCount;

        /// <summary>
        /// self lets static code reach the open panel; DestroyUI sets it back to null.
        /// </summary>
        public override void Awake()
        {
            self = this;
            isUserFieldValueNew = true;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // The offers are read again on every show. An offer that the profiles lack stays null,
            // so its labels show empty text and its button does nothing.
            leftExAttri = BY_ExchangeProfiles.GetSysBuyAttri(BY_PropManage.g_iRedGemID);
            rightExAttri = BY_ExchangeProfiles.GetSysBuyAttri((int)GoodsType.GT_COIN);
            ShowOffer(leftExAttri, lab_leftPrice, lab_leftCount);
            ShowOffer(rightExAttri, lab_rightPrice, lab_rightCount);
            gameObject.SetActive(true);
        }

        private static void ShowOffer(SysExchangeAttribute attri, UILabel lab_price, UILabel lab_count)
        {
            lab_price.text = attri != null ? attri.m_iExPrice.ToString() : string.Empty;
            lab_count.text = attri != null ? attri.m_iExGroupNum.ToString() : string.Empty;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == btn_close.gameObject)
            {
                HideUI();
            }
            else if (go == btn_record.gameObject)
            {
                UIManager.OpenUI(UI_Id.UIId_Lb_ExchangeShopInfo, null, 0f, 0f);
            }
            else if (go == btn_left.gameObject || go == btn_right.gameObject)
            {
                SysExchangeAttribute attri = go == btn_left.gameObject ? leftExAttri : rightExAttri;
                if (attri == null)
                {
                    return;
                }
                // With fewer coupons than the price, the alert offers the coupon purchase through
                // UI_Pay.CallBack_AlertBuyCoupon, and nothing is queued or sent.
                if ((int)GDUtil.myPlay.coupon < attri.m_iExPrice)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, new MessageCallBack(UI_Pay.CallBack_AlertBuyCoupon), false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                // The id is queued before the request goes out, so the reply finds its entry.
                // Replies are matched by order alone: after a left click and then a right click
                // the queue holds the gem id and then the coin id, and the first reply is booked
                // as diamonds.
                sendNums.Add(go == btn_left.gameObject ? BY_PropManage.g_iRedGemID : (int)GoodsType.GT_COIN);
                SendMsg(attri.m_iGoodsID);
            }
        }

        public static void SendMsg(int iGoodsID)
        {
            ExchangeShopReqDef req = new ExchangeShopReqDef();
            req.iGoodsID = iGoodsID;
            BY_LbHttpMsgReq.HttpSendMsg(MSG_EXCHANGE, req, true);
        }

        /// <summary>
        /// On success the offer's goods are credited and the coupons taken, and the gain is shown;
        /// the exchange records are then out of date.
        /// </summary>
        public static void HandleInfoRes(byte[] pMsg)
        {
            ExchangeShopResDef res = XConvert.ToObject<ExchangeShopResDef>(pMsg);
            // A reply that arrives while the queue is empty is ignored.
            if (sendNums.Count == 0)
            {
                return;
            }
            int goodsId = sendNums[0];
            sendNums.RemoveAt(0);
            // The diamond id selects the left offer; any other id selects the right one.
            SysExchangeAttribute attri = goodsId == BY_PropManage.g_iRedGemID ? leftExAttri : rightExAttri;
            // The queued entry has already been removed here, so a refused exchange does not shift
            // the later replies onto the wrong offers.
            if (res.iResult != 0 || attri == null)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, new MessageCallBack(UI_Pay.CallBack_AlertBuyCoupon), false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                return;
            }
            // For example, an offer of 10 for 50 coupons builds {goodsId,10} and {Coupons,-50}, so
            // one AddAward call credits the goods and debits the coupons. Only the first pair is
            // shown as the gain.
            int[][] award = new int[][] { new int[] { goodsId, attri.m_iExGroupNum }, new int[] { (int)GoodsType.Coupons, -attri.m_iExPrice } };
            GoodsNetSender.AddAward(award, 1, true);
            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI_More, new object[] { new int[][] { award[0] }, null }, 0f, 0f);
            UI_ExchangeShopInfo.infoList = null;
        }
    }
}
