/*
 * Fills one exchange entry of the custom activity panel from a CustomizeActivityItemBase. The
 * constructor binds the prefab's UI fields, registers the exchange button with the panel and calls
 * SetShow. SetShow links the view and the data both ways, then sets the cost count, the currency
 * icon, and the award name and icon. For award id 401 it also asks the server for today's exchange
 * status.
 */
using UnityEngine;
using Sdk;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.CustomActivity
{
    public class ActivityItem_Exchange : ActivityItem_Base
    {
        public UIButton btn_Exchange;     //兑换按钮
        public UILabel lb_NeedCount;      //兑换数量
        public UISprite spr_AwardIcon;//兑换物品图片
        public UITexture tex_AwardIcon;//兑换物品图片
        public UISprite spr_MoneyIcon;    //兑换物品类型
        public UILabel lb_ExchangeValue;  //兑换的金币值
        public UILabel lb_Tips;           //兑换剩余次数
      
        public ActivityItem_Exchange(GameObject go, CustomizeActivityItemBase activityItem)
        {
            // Must run first, because the button registered on the next line is one of the fields
            // this call fills.
            Tools.SetUIFieldValue(go, this);   //初始化预制体 字段
            UI_CustomizeActivity.self.AddClick(btn_Exchange.gameObject);
            SetShow(activityItem);             //初始化数据
        }
        /// <summary>
        /// 展示 
        /// </summary>
        public void SetShow(CustomizeActivityItemBase activityItem)
        {       
            mActivityItem = activityItem;                  //关联配置数据
            mActivityItem.pfb_ActivityItem = this;            //预制体关联配置数据 

            lb_NeedCount.text = activityItem.mCondCount.ToString();  //刷新需求的数量
               
            // Lottery exchanges always show goods id 51 as the currency at 0.7 scale. Other types
            // take the id from mCondNum, so their items must be CustomizeActivityItemExchange or
            // the cast throws.
            if (mActivityItem.mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_LotteryExchange)
            {
                spr_MoneyIcon.transform.localScale = Vector3.one * 0.7f;
                string[] arr = GameTools.GetGoodsInfoStrArrByNumId(51);
                PicLib.SetUISpriteByNum(spr_MoneyIcon, arr[1], false, 54, 54);
            }
            else
            {
                spr_MoneyIcon.transform.localScale = Vector3.one;
                string[] arr = GameTools.GetGoodsInfoStrArrByNumId(((CustomizeActivityItemExchange)mActivityItem).mCondNum);
                PicLib.SetUISpriteByNum(spr_MoneyIcon, arr[1], false, 54, 54);
            }
            // Only the first award entry is shown; element 0 of the goods info becomes the label
            // text and element 1 the sprite code.
            string[] _arrStr = GameTools.GetGoodsInfoStrArrByNumId(activityItem.mGainAward[0][0]);
            lb_Tips.gameObject.SetActive(false);
            if (activityItem.mGainAward[0][0] == 401)   //积分
            {
                Vector3 _tipPos = spr_AwardIcon.transform.localPosition;
                _tipPos.y = 35;
                spr_AwardIcon.transform.localPosition = _tipPos;
                // Both statics are set before the request is sent, naming the item that the status
                // query is for.
                UI_CustomizeActivity.sendActivityItem = mActivityItem;
                UI_CustomizeActivity.self.isGetTodayExchangeAmount = true;
                //请求今日已领取购买这档奖品的数量
                CustomizeActivityNetSender.SendGetActivityAwardStatus(((CustomizeActivity_Ordinary)activityItem.mBelongActivity).mId, activityItem.mIndex);
                lb_ExchangeValue.text = _arrStr[0];
            }
            else
            {
                // For example, a count of 5 shows as the award name followed by ×5.
                lb_ExchangeValue.text = _arrStr[0] + "×" + activityItem.mGainAward[0][1];
            }
            PicLib.SetUISpriteByNum(spr_AwardIcon, _arrStr[1], true, 0, 0);
            spr_AwardIcon.transform.localScale=Vector3.one*0.7f;
          
        }
    }
}
