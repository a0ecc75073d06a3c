/*
 * Runs the prop picker shown before a classic miner level: the player fills up to three slots with
 * owned props, can open a buy dialog for props they lack, and then sends the enter-round request.
 * Awake caches child objects and routes every button to OnClick, and ShowUI builds the tile grid
 * through InitChoicePropShow and lays out the slots. Picking a tile either flies its icon into the
 * first empty slot or fades an already-slotted copy out. These animations finish in
 * PlayIntoPropFlyOver and PlayFadeOutOver, which Invoke schedules for the tween's duration, and
 * while they run OnClick ignores input. The panel reads shared state through the static self
 * fields of UI_MinerMap and UI_MinerModeSelect, and writes its own static self.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Sdk;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
namespace Happy_BuYu.Miner
{
    public class UI_MinerChoiceProp : BY_BasePanel
    {
        const string TAG = "UI_MinerChoiceProp";

        /// <summary>
        /// Set in Awake and cleared in DestroyUI; the static alert callbacks reach the panel
        /// through it.
        /// </summary>
        public static UI_MinerChoiceProp self;

        public GameObject btn_MainClose;
        public GameObject btn_start;
        public GameObject eff_tili;
        public Transform trans_choicePropParent;
        public GameObject choiceProp_clone;

        public UIPanel panel_buyConfirm;
        public GameObject btn_buy;
        public GameObject btn_close;
        public UISprite spr_MoneyIcon;
        public UISprite spr_propIcon;
        public UISprite spr_note;
        public UILabel lb_prop_note;
        public UILabel lb_MoneyCount;
        public UILabel lb_propCount;
        public UILabel lb_ConfirmPropNote;
        public UILabel lb_ConsumeEnergy;

        /// <summary>
        /// 背包已选中道具到进入游戏的说明文字
        /// </summary>
        public UILabel lb_IntoPropTips;

        /// <summary>
        /// The three spr_IntoProp slots found in Awake. A slot counts as filled when its
        /// UILink.BY_MinerGoodsBase is non-null. Sorting replaces this list with a new one, so the
        /// slot order changes over time.
        /// </summary>
        private List<GameObject> list_IntoProp = new List<GameObject>();
        /// <summary>
        /// Tiles for owned props, cloned on demand and reused by index on every showing; tiles are
        /// hidden, never removed.
        /// </summary>
        public List<GameObject> list_choiceProp = new List<GameObject>();
        /// <summary>
        /// Tiles offering store items for props the player does not own; they share the grid with
        /// list_choiceProp.
        /// </summary>
        public List<GameObject> list_storeProp = new List<GameObject>();

        public UILabel lb_Title;
        /// <summary>
        /// The tile most recently passed to ChoiceProp; PlayIntoPropFlyAni animates this tile's fly
        /// icon.
        /// </summary>
        public GameObject curClickProp;
        /// <summary>
        /// Set when a store tile is clicked; the buy button reads its store data, so it depends on
        /// the confirm panel having been opened from a store tile.
        /// </summary>
        public GameObject curStoreProp;

        /// <summary>
        /// While either flag is true, OnClick returns at once, so no new selection can start during
        /// a fly or fade.
        /// </summary>
        private bool isPlayFlyAni;
        private bool isPlayFadeOutAni;//是否播放飞行道具退出背包动画

        /// <summary>
        /// Assigned in ActiveGameObject and read by the buy check in OnClick.
        /// </summary>
        private BY_LbPlayerNode lobbyPlayerNode;

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // Both flags are reset on every showing so that a panel hidden in the middle of an
            // animation does not reopen locked.
            isPlayFadeOutAni = false;
            isPlayFlyAni = false;
            // Tells the map which state it is in; HideUI switches it back to MAPSTATE_MAP.
            UI_MinerMap.self.curMapState = UI_MinerMap.MapState.MAPSTATE_CHOICEPROP;
            ActiveGameObject();
        }

        public override void Awake()
        {
            // self is assigned before any other setup in Awake.
            self = this;
            base.Awake();
            // These child paths must match the prefab; if one is missing, FindChild returns null
            // and the following GetComponent or .gameObject access throws.
            lb_Title = transform.FindChild("spr_title/lb_Title").GetComponent<UILabel>();
            btn_MainClose = transform.FindChild("btn_MainClose").gameObject;
            btn_start = transform.FindChild("btn_start").gameObject;
            lb_ConsumeEnergy = btn_start.transform.FindChild("lab_consumeTiLi").GetComponent<UILabel>();
            eff_tili = transform.FindChild("eff_tili").gameObject;
            trans_choicePropParent = transform.FindChild("trans_propList");
            choiceProp_clone = transform.FindChild("prop_clone").gameObject;

            panel_buyConfirm = transform.FindChild("panel_buyConfirm").GetComponent<UIPanel>();
            btn_buy = panel_buyConfirm.transform.FindChild("btn_Buy").gameObject;
            btn_close = panel_buyConfirm.transform.FindChild("btn_close").gameObject;
            lb_ConfirmPropNote = panel_buyConfirm.transform.FindChild("lb_propNote").GetComponent<UILabel>();


            GameObject go = null;
            // There are exactly three slots, named spr_IntoProp1 to spr_IntoProp3. Each gets a
            // UILink to hold its goods and is listed in list_IntoProp in name order.
            for (int i = 0; i < 3; i++)
            {
                go = transform.FindChild("spr_IntoProp" + (i + 1)).gameObject;
                go.gameObject.AddComponent<UILink>();
                BY_MinerTools.AddClick(go, OnClick);
                list_IntoProp.Add(go);
            }
            // Choice and store tiles get their click handlers later, when they are cloned in
            // InitChoicePropShow.
            BY_MinerTools.AddClick(btn_start, OnClick);
            BY_MinerTools.AddClick(btn_MainClose, OnClick);
            BY_MinerTools.AddClick(btn_buy, OnClick);
            BY_MinerTools.AddClick(btn_close, OnClick);
            LabReadMoreFormLib();
        }

        public override void HideUI()
        {
            base.HideUI();
            // The confirm panel is also hidden, so it is closed again on the next showing.
            gameObject.SetActive(false);
            panel_buyConfirm.gameObject.SetActive(false);
            UI_MinerMap.self.curMapState = UI_MinerMap.MapState.MAPSTATE_MAP;
            // Tiles are deactivated rather than destroyed; InitChoicePropShow reactivates and
            // refills them by index.
            for (int i = 0; list_choiceProp != null && i < list_choiceProp.Count; i++)
            {
                list_choiceProp[i].SetActive(false);
            }
            for (int i = 0; list_storeProp != null && i < list_storeProp.Count; i++)
            {
                list_storeProp[i].SetActive(false);
            }
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        protected override void OnClick(GameObject go)
        {
            // All clicks are swallowed while the eff_tili entry effect is active or while a fly or
            // fade animation is running.
            if (eff_tili.gameObject.activeSelf || isPlayFadeOutAni || isPlayFlyAni)
            {
                return;
            }
            if (go == btn_MainClose)
            {
                CloseUI();
            }
            else if (go == btn_start)
            {
                EnterClassicMinerGame();
            }
            else if (go == btn_buy)
            {
                // price[0] selects the currency and price[1] the amount. For 1 the check uses
                // _m_iIntegral, for 2 it uses coupon, and any other value skips the check.
                // Example: price {1, 50} with _m_iIntegral 30 shows alert_101 and sends nothing.
                MinerStoreData storeProp = curStoreProp.GetComponent<UILink>().BY_MinerStoreProp;
                //如果是钻石购买
                if (storeProp.price[0] == 1)
                {
                    //判断钻石是否不足
                    if (lobbyPlayerNode._m_iIntegral < storeProp.price[1])
                    {
                        // The alert callbacks open a pay UI and close this confirm panel.
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_101"), null, CallBack_AlertBuyDiamond, true);
                        return;
                    }
                }
                //如果是用抵用券购买
                else if (storeProp.price[0] == 2)
                {
                    if (lobbyPlayerNode.coupon < storeProp.price[1])
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, CallBack_AlertBuyCoupon, false, CallBack_AlertCancel);
                        return;
                    }
                }
                // The store entry is kept on UI_MinerMap.sendStoreData before the buy request,
                // which carries only storeProp.num, is sent.
                UI_MinerMap.sendStoreData = storeProp;
                BY_MinerNetSender.SendMinerBuyItem(storeProp.num);
            }
            else if (go == btn_close)
            {
                panel_buyConfirm.gameObject.SetActive(false);
            }
            // This second chain runs after the button chain and matches tiles by name prefix:
            // "choiceProp_" and "storeProp_" are given to clones in InitChoicePropShow, and
            // spr_IntoProp comes from the slot names.
            if (go.name.StartsWith("choiceProp_"))
            {
                ChoiceProp(go);
            }
            else if (go.name.StartsWith("storeProp_"))
            {
                UILink link = go.transform.GetComponent<UILink>();
                // Only Type_Prop entries refill the confirm panel; any other type opens it still
                // showing the previous contents.
                if (link.BY_MinerStoreProp.type == BY_MinerStoreItem.StoreType.Type_Prop)
                {
                    PicLib.SetUISpriteByNum(spr_MoneyIcon, BY_PropManage.GetPropIconName(link.BY_MinerStoreProp.price[0]), true);
                    PicLib.SetUISpriteByNum(spr_propIcon, link.BY_MinerStoreProp.icon, true);
                    // The prop icon in the confirm panel is drawn at half scale.
                    Vector3 size = Vector3.one;
                    size.x = size.y = 0.5f;
                    spr_propIcon.transform.localScale = size;
                    lb_MoneyCount.text = link.BY_MinerStoreProp.price[1].ToString();
                    lb_ConfirmPropNote.text = TextLib.GetText(link.BY_MinerStoreProp.note);
                    lb_prop_note.text = TextLib.GetText(link.BY_MinerStoreProp.note);
                    // includeItemsArr[0] holds the item num, as matched in InitChoicePropShow, and
                    // element 1 is shown as the quantity, e.g. "x3".
                    lb_propCount.text = "x" + link.BY_MinerStoreProp.includeItemsArr[1];
                }
                curStoreProp = go;
                panel_buyConfirm.gameObject.SetActive(true);
            }
            else if (go.name.StartsWith("spr_IntoProp"))//点击已出扣动作
            {
                bool isClear = false;
                UILink link = go.transform.GetComponent<UILink>();
                if (link.BY_MinerGoodsBase != null)
                {
                    UILink tempLink = null;
                    //查到对应的物品
                    for (int i = 0; i < list_choiceProp.Count; i++)
                    {
                        tempLink = list_choiceProp[i].GetComponent<UILink>();
                        if (tempLink.BY_MinerGoodsBase != null && link.BY_MinerGoodsBase.m_GoodsNum == tempLink.BY_MinerGoodsBase.m_GoodsNum)
                        {
                            //设置已选中和数量
                            list_choiceProp[i].transform.FindChild("spr_tick").gameObject.SetActive(false);
                            UILabel lb = list_choiceProp[i].transform.FindChild("lb_count").GetComponent<UILabel>();
                            lb.text = tempLink.BY_MinerGoodsBase.m_GoodsCount.ToString();

                            //清除列表并播放透明度动画
                            ((BY_MinerPropGoods)(link.BY_MinerGoodsBase)).isPlayFadeOutAni = true;
                            TweenAlpha ta = go.transform.GetComponent<TweenAlpha>();
                            ta.PlayForward();
                            // The slot's goods stay set until PlayFadeOutOver runs, after the
                            // alpha tween's duration.
                            Invoke("PlayFadeOutOver", ta.duration);
                            isPlayFadeOutAni = true;
                        }
                    }
                    // isClear becomes true whenever the slot was filled, even if no choice tile
                    // matched its m_GoodsNum.
                    isClear = true;
                }
                if (isClear)
                {
                    // The goods are still set at this point, so the fading slot keeps its place
                    // among the filled ones; it is removed and re-sorted in PlayFadeOutOver.
                    list_IntoProp = list_IntoProp.OrderByDescending(a => GetSortValue(a)).ToList();
                    SetIntoPropShow();
                }
            }
        }

        /// <summary>
        /// 关闭道具界面，并弹出地图界面
        /// </summary>
        public void CloseUI()
        {
            if (UI_MinerMap.self != null)
            {
                UI_MinerMap.self.isCanShowFinger = true;
                UI_MinerMap.self.ShowFinger();
            }
            // Emptying the slots on close means the next showing starts with no props selected.
            self.ClearIntoPropList();
            UIManager.HideUI(UI_Id.UIId_MinerChoiceProp);//关闭右侧选择道具UI
        }

        /// <summary>
        /// 初始化并显示界面
        /// </summary>
        private void ActiveGameObject()
        {
            // The entry effect is turned off first, because while it is active OnClick ignores
            // every click.
            eff_tili.gameObject.SetActive(false);
            //初始化道具列表
            InitChoicePropShow();
            SetIntoPropShow();
            //lb_IntoPropTips的文本赋值
            List<string> list_text = TextLib.GetText("alert_333").SplitToStrArr('|');
            string str_Tip = string.Empty;
            if (list_text != null && list_text.Count > 0)
            {
                str_Tip = list_text[0];
                for (int i = 1; i < list_text.Count; i++)
                {
                    str_Tip += "\n" + list_text[i];
                }
            }
            // The note label defaults to the first owned-prop tile, or else to the first store
            // tile.
            if (list_choiceProp.Count > 0 && list_choiceProp[0] != null)
            {
                UILink link = list_choiceProp[0].transform.GetComponent<UILink>();
                if (link.BY_MinerGoodsBase != null)
                {
                    lb_prop_note.text = TextLib.GetText(link.BY_MinerGoodsBase.m_GoodsNote);
                }
            }
            else if (list_storeProp.Count > 0 && list_storeProp[0] != null)
            {
                UILink link = list_storeProp[0].transform.GetComponent<UILink>();
                if (link.BY_MinerStoreProp != null)
                {
                    lb_prop_note.text = TextLib.GetText(link.BY_MinerStoreProp.note);
                }
            }
            lb_IntoPropTips.text = str_Tip;
            // Shows the current level's consumeEnergy, the same value EnterClassicMinerGame checks
            // and Invoke_EnterScene deducts.
            lb_ConsumeEnergy.text = UI_MinerModeSelect.self.levelManage.curLevel.consumeEnergy.ToString();
            // The `as` cast gives null when GDUtil.myPlay is not a BY_LbPlayerNode.
            lobbyPlayerNode = (object)GDUtil.myPlay as BY_LbPlayerNode;
            gameObject.SetActive(true);
        }

        /// <summary>
        /// 神奖教学 选择道具
        /// </summary>
        public void TeachChoiceProp()
        {
            // Needs at least one choice tile; with an empty list this indexer throws.
            ChoiceProp(list_choiceProp[0]);
        }

        /// <summary>
        /// 选择道具
        /// </summary>
        private void ChoiceProp(GameObject go)
        {
            curClickProp = go;
            BY_MinerGoodsBase baseGoods = go.GetComponent<UILink>().BY_MinerGoodsBase;
            if (baseGoods != null)
            {
                lb_prop_note.text = TextLib.GetText(baseGoods.m_GoodsNote);
            }

            //判断是否添加重复道具
            bool isExist = false;
            // A tile works as a toggle: if a slot already holds the same m_GoodsNum, this click
            // removes it from the slot instead of adding it again.
            for (int i = 0; i < list_IntoProp.Count; i++)
            {
                UILink intoLink = list_IntoProp[i].GetComponent<UILink>();
                if (intoLink.BY_MinerGoodsBase != null && intoLink.BY_MinerGoodsBase.m_GoodsNum == baseGoods.m_GoodsNum)
                {
                    //取消选中并恢复数量
                    go.transform.FindChild("spr_tick").gameObject.SetActive(false);
                    UILink link = go.GetComponent<UILink>();
                    UILabel lb = go.transform.FindChild("lb_count").GetComponent<UILabel>();
                    // The label goes back to the full m_GoodsCount. Example: a count of 3 shows 2
                    // while the prop is slotted and 3 once it is removed.
                    lb.text = link.BY_MinerGoodsBase.m_GoodsCount.ToString();
                    //清除列表并播放透明度动画
                    ((BY_MinerPropGoods)(intoLink.BY_MinerGoodsBase)).isPlayFadeOutAni = true;
                    TweenAlpha ta = list_IntoProp[i].transform.GetComponent<TweenAlpha>();
                    ta.PlayForward();
                    Invoke("PlayFadeOutOver", ta.duration);
                    isPlayFadeOutAni = true;
                    isExist = true;
                    break;
                }
            }

            //list_IntoProp列表中不是道具则添加到list_IntoProp中
            if (!isExist)
            {
                // The first empty slot in list order takes the prop; if all three are filled, the
                // click only updates the note text.
                for (int i = 0; i < list_IntoProp.Count; i++)
                {
                    UILink link = list_IntoProp[i].GetComponent<UILink>();
                    if (link.BY_MinerGoodsBase == null)
                    {
                        //设置已选中数量减1
                        go.transform.FindChild("spr_tick").gameObject.SetActive(true);
                        UILink clickLink = go.GetComponent<UILink>();
                        Transform trans = go.transform.FindChild("spr_icon").transform;
                        UILabel lb = go.transform.FindChild("lb_count").GetComponent<UILabel>();
                        // Only the displayed number drops by one; m_GoodsCount itself is not
                        // changed here.
                        lb.text = (clickLink.BY_MinerGoodsBase.m_GoodsCount - 1).ToString();
                        PlayIntoPropFlyAni(trans, list_IntoProp[i].transform);

                        // The slot gets a new BY_MinerPropGoods built from the num, not the tile's
                        // own goods object. The slot is not activated here; it stays inactive
                        // until PlayIntoPropFlyOver calls SetIntoPropShow.
                        BY_MinerPropGoods newPropGoods = new BY_MinerPropGoods(baseGoods.m_GoodsNum);
                        link.BY_MinerGoodsBase = newPropGoods;
                        isExist = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Static so it can be passed as an alert callback; it reaches the confirm panel through
        /// self.
        /// </summary>
        static void CallBack_AlertBuyCoupon()
        {
            UI_Pay.OpenUI("103", null);
            self.panel_buyConfirm.gameObject.SetActive(false);
        }

        static void CallBack_AlertBuyDiamond()
        {
            UI_Pay.OpenUI("102", null);
            self.panel_buyConfirm.gameObject.SetActive(false);
        }

        static void CallBack_AlertBuyEnergy()
        {
            UIManager.OpenUI(UI_Id.UIId_EnergyExchange, null);
            self.panel_buyConfirm.gameObject.SetActive(false);
        }

        static void CallBack_AlertCancel()
        {

        }

        #region Enter Game
        /// <summary>
        /// 播放进入闯关特效并延时加载
        /// </summary>
        public void EffPlay_EnterScene()
        {
            // Once the entry effect is active, clicks are blocked until SendEnterToSceneFail turns
            // it off or the scene changes.
            eff_tili.gameObject.SetActive(true);
            PokerCommon.Music.MusicManage.PlayMusicByNum("goldheart");
            if (UI_MinerEnergy.self != null)
            {
                UI_MinerEnergy.self.SetBeforehandEnergy();
            }
            // The loading screen opens 1.4 seconds later, so the effect has time to show.
            Invoke("LoadIng", 1.4f);
        }

        void LoadIng()
        {

            // Invoke_EnterScene runs as the loading screen's callback.
            UI_Loading.Init(Invoke_EnterScene, null, true);
        }

        /// <summary>
        /// 进入闯关
        /// </summary>
        public void EnterClassicMinerGame()
        {
            //判断对应关卡体力电池是否足够
            if (UI_MinerModeSelect.self.levelManage.curLevel.consumeEnergy > BY_GoldenMinerData.m_MinerEnergy)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_581"), null, CallBack_AlertBuyEnergy, true);
                return;
            }
            UI_MinerMap.self.curMapState = UI_MinerMap.MapState.MAPSTATE_ENTERGAMEING;
            string strUserItemsIn = string.Empty;
            int isUseScope = 0;
            int isUseTime = 0;
            // Each flag becomes 1 if any slot holds goods with the matching effectType, and only
            // goods with a non-null m_GoodsEffect are checked.
            for (int i = 0; i < list_IntoProp.Count; i++)
            {
                UILink link = list_IntoProp[i].GetComponent<UILink>();
                if (link.BY_MinerGoodsBase != null)
                {
                    BY_MinerPropGoods propGoods = (BY_MinerPropGoods)(link.BY_MinerGoodsBase);
                    if (propGoods.m_GoodsEffect != null)
                    {
                        if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_SIGHTGLASS)
                        {
                            isUseScope = 1;
                        }
                        else if (propGoods.effectType == BY_MinerPropGoods.PropEffectType.EFFECTTYPE_ADDTIME)
                        {
                            isUseTime = 1;
                        }
                    }
                }
            }
            // This produces a string such as {"1":1,"2":0,"3":860}, with the slot flags under keys
            // 1 and 2 and a fixed value under key 3.
            strUserItemsIn += "{\"1\":" + isUseScope;
            strUserItemsIn += ",\"2\":" + isUseTime;
            strUserItemsIn += ",\"3\":" + 860 + "}";
            int teachNum = 0;
            // DoTeaching is set only when the current level is the one in showTeachNumArr[2] and
            // m_MinerMaxEnterLevelNum is still below it.
            teachNum = BY_GoldenMinerData.showTeachNumArr[2];
            if (UI_MinerModeSelect.self.levelManage.curLevel.levelNum == teachNum && BY_GoldenMinerData.m_MinerMaxEnterLevelNum < teachNum)
            {
                UI_ClassicMinerTeach.DoTeaching = true;
            }
            // No energy is deducted here; the local deduction happens in Invoke_EnterScene once
            // loading is under way.
            BY_MinerNetSender.SendMinerEnterRound(UI_MinerModeSelect.self.levelManage.curLevel.levelNum, strUserItemsIn);
        }

        private void Invoke_EnterScene(object value)
        {
            UI_MinerEnergy.self.StopTiLiTime();
            // This subtracts the level cost from the locally held energy after the timer stops.
            BY_GoldenMinerData.m_MinerEnergy -= UI_MinerModeSelect.self.levelManage.curLevel.consumeEnergy;
            // Levels 1 and 6 with mIsPass of 0 pass their level number to EnterGame and also open
            // the miner teach UI; every other level passes null.
            if ((UI_MinerModeSelect.self.levelManage.curLevel.levelNum == 1 || UI_MinerModeSelect.self.levelManage.curLevel.levelNum == 6)
                && UI_MinerModeSelect.self.levelManage.curLevel.mIsPass == 0)
            {
                BY_MinerGame.EnterGame(BY_MinerGame.MinerGameModel.MODEL_Classic_TYPE, UI_MinerModeSelect.self.levelManage.curLevel.levelNum);
                UIManager.OpenUI(UI_Id.UIId_MinerTeach, UI_MinerModeSelect.self.levelManage.curLevel.levelNum);
            }
            else
            {
                BY_MinerGame.EnterGame(BY_MinerGame.MinerGameModel.MODEL_Classic_TYPE, null);
            }
            UI_Loading.HideLoading();
        }

        public void SendEnterToSceneFail()
        {
            // Turning the effect off lets OnClick accept clicks again, and the timer stopped at
            // entry is restarted.
            eff_tili.gameObject.SetActive(false);
            UI_MinerEnergy.self.StartTiLiTime();
        }
        #endregion
        /// <summary>
        /// 或者出扣窗口中道具的列表
        /// </summary>
        /// <returns></returns>
        public List<GameObject> GetIntoPropList()
        {
            // Returns the live list, not a copy. Sorting replaces the field with a new list, so a
            // reference kept by the caller can fall out of date.
            return list_IntoProp;
        }

        /// <summary>
        /// 清除出扣list
        /// </summary>
        public void ClearIntoPropList()
        {
            // Hides every slot and clears its goods, then hides the plus and tick on each
            // owned-prop tile and shows its count.
            for (int i = 0; i < list_IntoProp.Count; i++)
            {
                list_IntoProp[i].gameObject.SetActive(false);
                UILink link = list_IntoProp[i].GetComponent<UILink>();
                if (link.BY_MinerGoodsBase != null)
                {
                    link.BY_MinerGoodsBase = null;
                }
            }

            //重置候选道具的选中按钮
            for (int i = 0; i < list_choiceProp.Count; i++)
            {
                list_choiceProp[i].transform.FindChild("spr_plus").gameObject.SetActive(false);
                list_choiceProp[i].transform.FindChild("lb_count").gameObject.SetActive(true);
                list_choiceProp[i].transform.FindChild("spr_tick").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 根据num清除出扣list
        /// </summary>
        public void RemoveIntoPropByNum(int num)
        {
            // Clears only the data of matching slots; the slots are neither hidden nor laid out
            // again here.
            for (int i = 0; i < list_IntoProp.Count; i++)
            {
                UILink link = list_IntoProp[i].GetComponent<UILink>();
                if (link.BY_MinerGoodsBase != null && link.BY_MinerGoodsBase.m_GoodsNum == num)
                {
                    link.BY_MinerGoodsBase = null;
                }
            }
        }

        /// <summary>
        /// 出扣排序用的排序值
        /// </summary>
        public static int GetSortValue(GameObject go)
        {
            // A filled slot scores 5000 and an empty one 0. Because OrderByDescending is stable,
            // filled slots move to the front and keep their order: [empty, A, B] becomes [A, B,
            // empty].
            int value = 0;
            if (go.gameObject.GetComponent<UILink>().BY_MinerGoodsBase != null)
            {
                value += 5000;
            }
            return value;
        }

        /// <summary>
        /// 初始化候选道具界面
        /// </summary>
        public void InitChoicePropShow()
        {
            // Only props with m_GoodsCount above 0 get a tile, so maxCount ends as the number of
            // owned tiles and is also the next free grid position.
            List<BY_MinerGoodsBase> list_Goods = UI_MinerMap.self.goodsManage.GetSingeTypeGoodsListByType(BY_MinerGoodsBase.MinerGoodsType.MINER_GOODSTYPE_PROP);
            GameObject go = null;
            int maxCount = 0;
            if (list_Goods != null)
            {
                for (int i = 0; i < list_Goods.Count; i++)
                {
                    if (list_Goods[i].m_GoodsCount > 0)
                    {
                        if (maxCount < list_choiceProp.Count)
                        {
                            SetSingleActiveProp(maxCount, list_Goods[i]);
                            maxCount++;
                        }
                        else
                        {
                            // The clone's name suffix is the index in list_Goods, not the tile
                            // index; only the "choiceProp_" prefix matters to OnClick.
                            go = choiceProp_clone.Instantiate(trans_choicePropParent, Vector3.zero, Vector3.one);
                            go.name = "choiceProp_" + i;
                            UILink link = go.AddComponent<UILink>();
                            BY_MinerTools.AddClick(go, OnClick);
                            list_choiceProp.Add(go);
                            SetSingleActiveProp(maxCount, list_Goods[i]);
                            maxCount++;
                        }

                    }
                }
            }
            // A store entry gets a tile only when no owned prop with a positive count matches its
            // includeItemsArr[0].
            List<MinerStoreData> list_Store = BY_GoldenMinerData.GetStoreDataByType(BY_MinerStoreItem.StoreType.Type_Prop);
            int maxStoreCount = 0;
            for (int i = 0; i < list_Store.Count; i++)
            {
                if (list_Store[i].type == BY_MinerStoreItem.StoreType.Type_Prop)
                {
                    int storeItemNum = list_Store[i].includeItemsArr[0];
                    bool isExit = false;
                    if (list_Goods != null)
                    {
                        for (int j = 0; j < list_Goods.Count; j++)
                        {
                            if (storeItemNum == list_Goods[j].m_GoodsNum && list_Goods[j].m_GoodsCount > 0)
                            {
                                isExit = true;
                            }
                        }
                    }
                    if (!isExit)
                    {
                        // && binds tighter than ||: showType[0] of 1 always shows the tile, and 2
                        // shows it only when the current levelNum is above showType[1]. Example:
                        // with {2, 3}, level 4 shows the tile and level 3 does not.
                        if (list_Store[i].showType[0] == 1 || list_Store[i].showType[0] == 2 && UI_MinerModeSelect.self.levelManage.curLevel.levelNum > list_Store[i].showType[1])
                        {
                            // maxStoreCount picks which store tile to reuse, while maxCount,
                            // shared with owned tiles, picks the grid position after the last
                            // owned tile.
                            if (maxStoreCount < list_storeProp.Count)
                            {
                                SetSingleStoreProp(maxStoreCount, maxCount, list_Store[i]);
                                maxCount++;
                            }
                            else
                            {
                                go = choiceProp_clone.Instantiate(trans_choicePropParent, Vector3.zero, Vector3.one);
                                go.name = "storeProp_" + i;
                                UILink link = go.AddComponent<UILink>();
                                BY_MinerTools.AddClick(go, OnClick);
                                list_storeProp.Add(go);
                                SetSingleStoreProp(maxStoreCount, maxCount, list_Store[i]);
                                maxCount++;
                            }
                            maxStoreCount++;
                        }
                        else if (i < list_storeProp.Count)
                        {
                            list_storeProp[i].SetActive(false);
                        }
                    }
                    else if (i < list_storeProp.Count)
                    {
                        list_storeProp[i].SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// 设置单个候选道具
        /// </summary>
        private void SetSingleActiveProp(int index, BY_MinerGoodsBase goods)
        {
            Vector3 pos = Vector3.zero;
            // The grid has 4 columns 140 apart starting at x -217, and rows 130 apart going down
            // from y 90. Index 5 gives x = -217 + 1*140 = -77 and y = 90 - 1*130 = -40.
            pos.x = -217 + (index % 4) * 140;
            pos.y = 90 + (index / 4) * -130;
            list_choiceProp[index].transform.localPosition = pos;
            list_choiceProp[index].GetComponent<UILink>().BY_MinerGoodsBase = goods;
            UISprite sp_icon = list_choiceProp[index].transform.FindChild("spr_icon").GetComponent<UISprite>();
            UISprite sp_flyIcon = list_choiceProp[index].transform.FindChild("spr_flyIcon").GetComponent<UISprite>();
            PicLib.SetUISpriteByNum(sp_icon, goods.m_GoodsIcon, true);
            PicLib.SetUISpriteByNum(sp_flyIcon, goods.m_GoodsIcon, true);
            UILabel lb_count = list_choiceProp[index].transform.FindChild("lb_count").GetComponent<UILabel>();
            list_choiceProp[index].transform.FindChild("spr_tick").gameObject.SetActive(false);
            list_choiceProp[index].transform.FindChild("spr_plus").gameObject.SetActive(false);
            lb_count.gameObject.SetActive(true);
            lb_count.text = goods.m_GoodsCount.ToString();
            list_choiceProp[index].SetActive(true);
        }

        /// <summary>
        /// index selects the store tile and sortIndex its grid cell, using the same formula as
        /// SetSingleActiveProp.
        /// </summary>
        private void SetSingleStoreProp(int index, int sortIndex, MinerStoreData data)
        {
            Vector3 pos = Vector3.zero;
            pos.x = -217 + (sortIndex % 4) * 140;
            pos.y = 90 + (sortIndex / 4) * -130;
            list_storeProp[index].transform.localPosition = pos;
            list_storeProp[index].GetComponent<UILink>().BY_MinerStoreProp = data;
            list_storeProp[index].transform.FindChild("spr_tick").gameObject.SetActive(false);
            // Store tiles show a plus and hide the count, which marks them as buyable rather than
            // owned.
            list_storeProp[index].transform.FindChild("spr_plus").gameObject.SetActive(true);
            list_storeProp[index].transform.FindChild("lb_count").gameObject.SetActive(false);
            UISprite sp = list_storeProp[index].transform.FindChild("spr_icon").GetComponent<UISprite>();
            PicLib.SetUISpriteByNum(sp, data.icon, true);
            list_storeProp[index].SetActive(true);
        }

        /// <summary>
        /// 根据已出扣排序，并重设位置
        /// </summary>
        private void SortAndSetIntoPropShow()
        {
            list_IntoProp = list_IntoProp.OrderByDescending(a => GetSortValue(a)).ToList();
            SetIntoPropShow();
        }

        /// <summary>
        /// 设置已出扣界面
        /// </summary>
        private void SetIntoPropShow()
        {
            // Slots sit at y -230 with x = -140 + i*90, so -140, -50 and 40. Empty slots are
            // hidden; filled ones get the goods icon at 0.7 scale and are shown unless their goods
            // are flagged as still flying.
            for (int i = 0; i < list_IntoProp.Count; i++)
            {
                Vector3 vector3 = Vector3.zero;
                vector3.x = -140 + i * 90;
                vector3.y = -230;
                list_IntoProp[i].transform.localPosition = vector3;
                UILink link = list_IntoProp[i].GetComponent<UILink>();
                if (link.BY_MinerGoodsBase == null)
                {
                    list_IntoProp[i].gameObject.SetActive(false);
                }
                else
                {
                    UISprite spr_bg = list_IntoProp[i].transform.GetComponent<UISprite>();
                    PicLib.SetUISpriteByNum(spr_bg, link.BY_MinerGoodsBase.m_GoodsIcon, true);
                    vector3 = Vector3.one;
                    vector3.x = vector3.y = 0.7f;
                    spr_bg.transform.localScale = vector3;
                    if (!((BY_MinerPropGoods)(link.BY_MinerGoodsBase)).isPlayFlyAni)
                    {
                        list_IntoProp[i].gameObject.SetActive(true);
                    }
                }
            }
        }

        /// <summary>
        /// 播放道具进入背包飞行动画
        /// </summary>
        private void PlayIntoPropFlyAni(Transform trans_start, Transform trans_target)
        {
            // The flag is set on the tile's goods, which is what PlayIntoPropFlyOver checks when
            // it looks for finished flights.
            UILink link = curClickProp.GetComponent<UILink>();
            ((BY_MinerPropGoods)link.BY_MinerGoodsBase).isPlayFlyAni = true;
            Transform trans = curClickProp.transform.FindChild("spr_flyIcon");
            TweenPosition tp = trans.GetComponent<TweenPosition>();
            TweenScale ts = trans.GetComponent<TweenScale>();
            trans.gameObject.SetActive(true);
            tp.from = trans_start.localPosition;
            // The fly icon lives under the tile, so the target is the slot's local position minus
            // the tile's local position.
            tp.to = trans_target.localPosition - curClickProp.transform.localPosition;
            ts.from = trans_start.localScale;
            ts.to = trans_target.localScale;
            tp.PlayForward();
            ts.PlayForward();
            isPlayFlyAni = true;
            // The finish handler runs after the position tween's duration; the scale tween is
            // assumed to end within that time as well.
            Invoke("PlayIntoPropFlyOver", tp.duration);
            PokerCommon.Music.MusicManage.PlayMusicByNum("goldui");
        }

        /// <summary>
        /// 播放道具进入背包飞行动画结束
        /// </summary>
        private void PlayIntoPropFlyOver()
        {
            // A tile's flight counts as finished when its TweenPosition is disabled and its goods
            // are still flagged. Its fly icon is then hidden, the slots are redrawn and both
            // tweens are reset for the next flight.
            for (int i = 0; i < list_choiceProp.Count; i++)
            {
                UILink link = list_choiceProp[i].GetComponent<UILink>();
                if (link != null && link.BY_MinerGoodsBase != null)
                {
                    Transform trans = list_choiceProp[i].transform.FindChild("spr_flyIcon");
                    TweenPosition tp = trans.GetComponent<TweenPosition>();
                    if (!tp.enabled && ((BY_MinerPropGoods)link.BY_MinerGoodsBase).isPlayFlyAni)
                    {
                        TweenScale ts = trans.GetComponent<TweenScale>();
                        trans.gameObject.SetActive(false);
                        SetIntoPropShow();
                        ((BY_MinerPropGoods)link.BY_MinerGoodsBase).isPlayFlyAni = false;
                        tp.ResetToBeginning();
                        ts.ResetToBeginning();
                    }
                }
            }
            // The panel-wide flag is cleared even if no tile matched, so clicks are unblocked
            // after each scheduled call.
            isPlayFlyAni = false;
        }

        /// <summary>
        /// 播放道具退出背包动画结束
        /// </summary>
        private void PlayFadeOutOver()
        {
            // A slot is cleared once its alpha tween has stopped and its goods are flagged: the
            // slot is hidden, its alpha and tween are reset, its goods are removed and the slots
            // are re-sorted and redrawn.
            for (int i = 0; i < list_IntoProp.Count; i++)
            {
                UILink link = list_IntoProp[i].GetComponent<UILink>();
                if (link != null && link.BY_MinerGoodsBase != null)
                {
                    TweenAlpha ta = list_IntoProp[i].GetComponent<TweenAlpha>();
                    if (!ta.enabled && ((BY_MinerPropGoods)link.BY_MinerGoodsBase).isPlayFadeOutAni)
                    {
                        ((BY_MinerPropGoods)link.BY_MinerGoodsBase).isPlayFadeOutAni = false;
                        list_IntoProp[i].gameObject.SetActive(false);
                        list_IntoProp[i].GetComponent<UISprite>().alpha = 255;
                        ta.ResetToBeginning();
                        link.BY_MinerGoodsBase = null;
                        SortAndSetIntoPropShow();
                    }
                }
            }
            // As with the fly handler, clicks are unblocked after every scheduled call, whether or
            // not a slot was cleared.
            isPlayFadeOutAni = false;
        }

        /// <summary>
        /// 从语言表中读更读表
        /// </summary>
        private void LabReadMoreFormLib()
        {
            // The title is taken from the text library only when isReadFromLib is set; otherwise
            // the label keeps its current text.
            if (!isReadFromLib)
            {
                return;
            }
            lb_Title.text = TextLib.GetText("alert_332");
        }
    }
}
