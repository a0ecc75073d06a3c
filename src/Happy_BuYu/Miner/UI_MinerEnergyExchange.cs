/*
 * Store panel for buying miner energy. Awake builds one cloned row per energy-type store entry
 * under grid_Energy, links each row to a BY_MinerStoreItem through a UILink and registers its
 * clicks. Clicking a row's btn_Price checks the player's balance in the price currency and the
 * energy purchase cap. If both pass, it records the item in UI_MinerMap.sendStoreData and sends
 * the buy request. A balance shortfall opens an alert whose callback opens the pay UI.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using PokerCommon.Music;
using Sdk;
namespace Happy_BuYu.Miner
{
    public class UI_MinerEnergyExchange : BY_BasePanel
    {
        const string TAG = "UI_MinerEnergyExchange";

        /// <summary>
        /// UI_MinerEnergyExchange
        /// </summary>
        public static UI_MinerEnergyExchange self;
        /// <summary>
        ///  克隆个体
        /// </summary>
        public GameObject clone_Item;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        public UIButton btn_Close;
        /// <summary>
        /// 滚轴列表
        /// </summary>
        public UIPanel scroll_List_Energy;
        /// <summary>
        /// 奖励列表
        /// </summary>
        public UIGrid grid_Energy;
        /// <summary>
        /// 标题
        /// </summary>
        public UISprite spr_Title;

        /// <summary>
        /// Current lobby player, cast once in Awake; OnClick reads the diamond and coupon balances
        /// from it.
        /// </summary>
        BY_LbPlayerNode lobbyPlayerNode;

        public override void Awake()
        {
            self = this;
            base.Awake();
            clone_Item = transform.FindChild("Clone/CloneItem").gameObject;
            lobbyPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            // Rows are built once here, so ShowUI only reactivates the panel and never rebuilds or
            // refreshes the list.
            List<MinerStoreData> dataList = BY_GoldenMinerData.GetStoreDataByType(BY_MinerStoreItem.StoreType.Type_Energy);
            for (int i = 0; i < dataList.Count; i++)
            {
                MinerStoreData tempData = dataList[i];
                GameObject go = Tools.Instantiate(clone_Item, grid_Energy.transform, Vector3.zero, Vector3.one);
                BY_MinerStoreItem tempItem = new BY_MinerStoreItem(go, tempData);
                go.SetActive(true);
                AddClick(go);
                // The UILink carries the store item so a click can find its data; OnClick reaches
                // it from btn_Price two parents up.
                go.AddComponent<UILink>().BY_MinerStoreItem = tempItem;
            }
            // Asks the grid to lay out the newly added rows.
            grid_Energy.repositionNow = true;

            PicLib.SetUISpriteByNum(spr_Title, "by_kg_tldh_title", true);
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            gameObject.SetActive(true);
        }
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_MinerEnergyExchange click" + go.name);
            if (go == btn_Close.gameObject)
            {
                UIManager.HideUI(UI_Id.UIId_EnergyExchange);
            }
            if (go.name == "btn_Price")
            {
                // btn_Price must sit as a grandchild of the row holding the UILink; otherwise the
                // click is ignored.
                UILink link = go.transform.parent.parent.GetComponent<UILink>();
                if (link == null) { return; }
                //确认是否是能够兑换
                if (link.BY_MinerStoreItem.storeData.price[0] == 1)//砖石兑换验证
                {
                    // price[0] selects the currency and price[1] the cost: 1 checks _m_iIntegral
                    // and 2 checks coupon, e.g. price {1, 50} with a balance of 30 shows the alert
                    // and stops. Any other code skips the balance check.
                    if (lobbyPlayerNode._m_iIntegral < link.BY_MinerStoreItem.storeData.price[1])
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_101"), null, CallBack_AlertBuyDiamond, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                }
                else if (link.BY_MinerStoreItem.storeData.price[0] == 2)//兑换券兑换验证
                {
                    if (lobbyPlayerNode.coupon < link.BY_MinerStoreItem.storeData.price[1])
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, CallBack_AlertBuyCoupon, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                }
                // This cap is m_MinerMaxBuyEnergyLimit, separate from the recovery cap
                // m_MinerMaxEnergyLimit used by the energy label.
                if (BY_GoldenMinerData.m_MinerEnergy >= BY_GoldenMinerData.m_MinerMaxBuyEnergyLimit)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_478"), null, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                // The full item is kept on UI_MinerMap before sending, because the request itself
                // carries only storeData.num.
                UI_MinerMap.sendStoreData = link.BY_MinerStoreItem.storeData;
                BY_MinerNetSender.SendMinerBuyItem(link.BY_MinerStoreItem.storeData.num);
            }
        }

        private static void CloseUI()
        {
        }
        private static void CallBack_AlertBuyCoupon()
        {
            // Opens the pay UI with the id "103" after the coupon shortfall alert.
            UI_Pay.OpenUI("103");
        }
        private static void CallBack_AlertBuyDiamond()
        {
            // Opens the pay UI with the id "102" after the diamond shortfall alert.
            UI_Pay.OpenUI("102");
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }
        public override void DestroyUI()
        {
            base.DestroyUI();
            // Clears the static handle so nothing keeps reaching the destroyed panel.
            self = null;
        }

    }
}
