/*
 * Runs the lobby bag panel: it lists the player's props, guns, fish backgrounds and bag gifts in a
 * four-column grid, shows details for the selected cell in a right-hand panel, and drives a sell
 * sub-panel whose count is kept under a daily sell cap. ShowUI resets state and reads an optional
 * string array. It then either builds the grid at once through ShowGoodsUI or requests goods data
 * and marks openStep 1. RefrushPropInfo rebuilds the ordered entry list over reusable grid cells,
 * and InitSelectGoods or IsSelectLastDecomposeItem then picks the selection. Other panels reach
 * the live instance through the static self, which Awake sets and DestroyUI clears.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DG.Tweening;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.Lobbyo;
using Happy_BuYu.UITool;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Acts as a single live instance: the static helpers below do nothing or skip work when self
    /// is null, so they are safe to call while the panel is closed.
    /// </summary>
    public class UI_Bag : BY_BasePanel
    {
        private const string TAG = "UI_Bag ";

        public const string LB_EQUIP_MEDAL = "lbEquipMedal";

        public const string LB_REPLACE_MEDAL = "lbReplaceMedal";

        public static Color m_sc_lightBlue = new Color(0.5372549f, 0.8156863f, 0.95686275f);

        /// <summary>
        /// Holds the sprite name of the selected normal entry, refreshed on every non -1 selection;
        /// being static, it can be read without the instance.
        /// </summary>
        public static string selectIconName = string.Empty;

        private const int m_iPropNormalCol = 3;

        private const int m_iPropNormalRow = 5;

        public static UI_Bag self;

        public Transform tm_sw_child;

        public GameObject singleGoods;

        public UIPanel goodsShowPanel;

        public ObjPropInfo selectObjPropInfo;

        public int m_iSelectPropID;

        public uint m_iSelectUUID;

        /// <summary>
        /// Last string array passed to ShowUI; element 0 is the friend flag, 1 the friend ID and 2
        /// the friend name.
        /// </summary>
        public static string[] objExArr = new string[0];

        /// <summary>
        /// Reset to 0 on every ShowUI; when it is 1, CloseUI reactivates the friend panel.
        /// </summary>
        public static int isFromFriend = 0;

        public static int friendIDGive = 0;

        public static string friendName;

        private BY_LbPlayerNode pLBPlayerNode;

        /// <summary>
        /// Either 0 or 1; when 1, RefrushPropInfo puts an entry with goods ID -1 in the first cell.
        /// </summary>
        public int specialGoodsCount = 0;

        public UISprite spr_rightBg;

        public UISprite spr_rightBg_red;

        public UISprite spr_rightBg_empty;

        public UIPanel panel_sell;

        public UISprite spr_icon_sell_ui;

        public UILabel lab_name_sell_ui;

        public UIButton btn_add;

        public UIButton btn_reduce;

        public UILabel lab_count_sell_ui;

        public UIButton btn_close_sell_ui;

        public UIButton btn_sell_ui;

        public UIInput input_count;

        public UISprite spr_btn_sell_ui_pic;

        /// <summary>
        /// One entry per filled cell, where entry i is bound to gridList[i]; list order is the
        /// display order.
        /// </summary>
        private List<ObjPropInfo> m_listObjPropInfo = new List<ObjPropInfo>();

        /// <summary>
        /// Prop IDs with a positive count that pass CheckPropIfInPack, sorted ascending.
        /// </summary>
        private List<int> m_listPropID = new List<int>();

        /// <summary>
        /// Guns from Goods.gunList after filtering, sorted with CompareEquipment; GetEquipById
        /// searches this list as of the last refresh.
        /// </summary>
        private List<EquipmentInfoDef> m_listEquipment = new List<EquipmentInfoDef>();

        public int countType;

        /// <summary>
        /// 1 while the grid waits for the goods request sent in ShowUI, 2 once ShowGoodsUI has run.
        /// </summary>
        public int openStep;

        private Vector3[] m_vecBtnPos = new Vector3[3]
        {
            new Vector3(-230f, -250f, 0f),
            new Vector3(0f, -250f, 0f),
            new Vector3(230f, -250f, 0f)
        };

        /// <summary>
        /// Cell objects cloned from singleGoods; the shown code only ever appends to this list, so
        /// cells from earlier opens are reused.
        /// </summary>
        private List<GameObject> gridList = new List<GameObject>();

        /// <summary>
        /// Starts at 32 cells (8 rows of 4) and is raised, always to a multiple of 4, when there
        /// are more entries.
        /// </summary>
        private int maxGridCount = 32;

        /// <summary>
        /// Layout origin and step for cells: cell j sits at column j % 4 and row j / 4.
        /// </summary>
        private float sw_child_x = -197f;

        private float sw_child_y = 223f;

        private int sw_child_w = 140;

        private int sw_child_h = 140;

        /// <summary>
        /// Bounds and current value of the sell count; the add and reduce buttons and the typed
        /// input clamp to these.
        /// </summary>
        public int maxCount = 100000;

        public int minCount = 1;

        public int sellCount = 1;

        /// <summary>
        /// self is set before base.Awake so that static callers reached during base setup already
        /// see the instance.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        /// <summary>
        /// The background panel is hidden and full-screen mode exited only when UI_Bag_Bg exists.
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            base.gameObject.SetActive(false);
            if (UI_Bag_Bg.self != null)
            {
                UI_Bag_Bg.self.gameObject.SetActive(false);
                MyRoot.Exit_FullScreenUI_Show();
            }
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
            if (UI_Bag_Bg.self != null)
            {
                UI_Bag_Bg.self.gameObject.SetActive(false);
                MyRoot.Exit_FullScreenUI_Show();
            }
        }

        /// <summary>
        /// Passing false skips only the direct full-screen exit; HideUI still exits full-screen
        /// mode when UI_Bag_Bg.self exists.
        /// </summary>
        public void CloseUI(bool isShowFullScreen = true)
        {
            if (isShowFullScreen)
            {
                MyRoot.Exit_FullScreenUI_Show();
            }
            HideUI();
            if (isFromFriend == 1 && UI_Friend.self != null)
            {
                UI_Friend.self.gameObject.SetActive(true);
            }
            if (UI_Bag_Bg.self != null)
            {
                UI_Bag_Bg.self.gameObject.SetActive(false);
            }
            if (BY_AlertPanel.m_instance != null)
            {
                BY_AlertPanel.m_instance.Close();
            }
            // Tears the panel down through UIManager under the key "250".
            GlobalVO.UIManager.DestroyUI(250.ToString());
        }

        /// <summary>
        /// objEx is expected to be a string array of at least three elements. Any parse or cast
        /// failure is logged, and fields assigned before the failure keep their new values.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            isFromFriend = 0;
            if (objEx != null)
            {
                try
                {
                    objExArr = (string[])objEx;
                    isFromFriend = int.Parse(objExArr[0]);
                    friendIDGive = int.Parse(objExArr[1]);
                    friendName = objExArr[2];
                }
                catch (Exception e)
                {
                    Debug.LogError("UI_Bag  e:" + e);
                }
            }
            spr_rightBg.gameObject.SetActive(false);
            spr_rightBg_red.gameObject.SetActive(false);
            goodsShowPanel.gameObject.SetActive(false);
            // Clears UI_Bag_InfoUI's pending-send markers so a new open does not inherit an
            // earlier request.
            UI_Bag_InfoUI.sending_GetGift_id = 0;
            UI_Bag_InfoUI.sending_EquipGunSeatNum = -1;
            // The cell template is looked up under the scroll child on each open and hidden,
            // because only its clones are shown.
            tm_sw_child = goodsShowPanel.transform.FindChild("tm_sw_child").transform;
            singleGoods = tm_sw_child.Find("singleGoods").gameObject;
            singleGoods.SetActive(false);
            pLBPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            pLBPlayerNode.m_bNewPack = false;
            input_count.onSubmit.Add(new EventDelegate(OnInputComplete));
            panel_sell.gameObject.SetActive(false);
            // Places the sell panel one depth above the grid panel so it draws over the cells.
            panel_sell.depth = goodsShowPanel.depth + 1;
            if (isReadFromLib)
            {
                GameTools.SetPicUISprite(spr_btn_sell_ui_pic, "by_bb_cs", true);
            }
            UI_Lb_Bottom.self.SetBagNewTag(false);
            // Existing entries finish their animations before the list is reused for the new open.
            for (int i = 0; i < m_listObjPropInfo.Count; i++)
            {
                m_listObjPropInfo[i].SetAnimFinish();
            }
            UI_Bag_Bg.LoadUI();
            UI_Lb_Top.self.AddMoneyEtc(0, 0);
            UI_Lb_Top.self.AddMoneyEtc(1, 0);

            base.gameObject.SetActive(true);
            MyRoot.Enter_FullScreenUI_Hide();

            // If the goods request for -1 was already sent, the grid is built now; otherwise
            // openStep 1 marks that the grid has not been built yet and the request is sent.
            if (GoodsNetSender.IsHaveSendGoodsSender(-1))
            {
                ShowGoodsUI();
            }
            else
            {
                openStep = 1;
                GoodsNetSender.SendGetGoodsDataAll();
            }
            Goods.sendEquipGunNum = 0;
        }

        /// <summary>
        /// When the guide preference for this user is not 1 and the user owns prop 606, that ID is
        /// pinned. RefrushPropInfo then shows it right after the special entry, saves the
        /// preference so this happens once per user, and clears the pin.
        /// </summary>
        public void ShowGoodsUI()
        {
            if (PlayerPrefs.GetInt("BY_GUN_SEAT_GUIDE" + BY_GlobalData.m_iUserId) != 1)
            {
                foreach (KeyValuePair<int, PropInfoDef> keyValuePair in pLBPlayerNode.m_dicUserProp)
                {
                    if (keyValuePair.Key == 606)
                    {
                        pLBPlayerNode.m_iGunSeatGuideId = keyValuePair.Key;
                    }
                }
            }
            openStep = 2;
            goodsShowPanel.gameObject.SetActive(true);
            RefrushPropInfo();
            InitSelectGoods();
        }

        /// <summary>
        /// Selects the first entry and clears the previous selection flag. ID -1 uses the
        /// UI_Bag_RedPacketInfoUI view and any other ID uses UI_Bag_InfoUI. The unused right panel
        /// is moved off-screen to 10000 instead of being deactivated. An empty list shows only the
        /// empty background.
        /// </summary>
        private void InitSelectGoods()
        {
            if (m_listObjPropInfo.Count > 0)
            {
                if (selectObjPropInfo != null)
                {
                    selectObjPropInfo.select_state = 0;
                }
                selectObjPropInfo = m_listObjPropInfo[0];
                selectObjPropInfo.select_state = 1;
                m_iSelectPropID = selectObjPropInfo.m_iShowGoodsID;
                m_iSelectUUID = selectObjPropInfo.m_iShowUUID;
                if (m_iSelectPropID == -1)
                {
                    spr_rightBg.transform.localPosition = Vector3.one * 10000f;
                    spr_rightBg_red.transform.localPosition = new Vector3(286f, -33f, 0f);
                    UI_Bag_RedPacketInfoUI.self.ShowInfoUI();
                }
                else
                {
                    spr_rightBg_red.transform.localPosition = Vector3.one * 10000f;
                    spr_rightBg.transform.localPosition = new Vector3(286f, -33f, 0f);
                    selectIconName = selectObjPropInfo.goods_spr.spriteName;
                    UI_Bag_InfoUI.self.ShowInfoUI(selectObjPropInfo);
                }
                spr_rightBg_empty.gameObject.SetActive(value: false);
            }
            else
            {
                spr_rightBg.gameObject.SetActive(value: false);
                spr_rightBg_red.gameObject.SetActive(value: false);
                spr_rightBg_empty.gameObject.SetActive(value: true);
            }
        }

        /// <summary>
        /// After a refresh, finds the first entry whose goods ID equals the previous selection and
        /// reselects it, updating only the amount label (hidden when the string is empty). It
        /// returns false when the item is gone, so RefrushItemInfo falls back to the first entry.
        /// </summary>
        private bool IsSelectLastDecomposeItem()
        {
            for (int i = 0; i < m_listObjPropInfo.Count; i++)
            {
                if (m_listObjPropInfo[i].m_iShowGoodsID != m_iSelectPropID)
                {
                    continue;
                }
                if (selectObjPropInfo != null)
                {
                    selectObjPropInfo.select_state = 0;
                }
                selectObjPropInfo = m_listObjPropInfo[i];
                selectObjPropInfo.select_state = 1;
                m_iSelectPropID = selectObjPropInfo.m_iShowGoodsID;
                m_iSelectUUID = selectObjPropInfo.m_iShowUUID;
                if (UI_Bag_InfoUI.self != null)
                {
                    string goodsAmountStr = selectObjPropInfo.GetGoodsAmountStr();
                    UI_Bag_InfoUI.self.lab_amount_r.gameObject.SetActive(!string.IsNullOrEmpty(goodsAmountStr));
                    UI_Bag_InfoUI.self.lab_amountNumber_r.text = goodsAmountStr;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Page size; the shrink loop in RefrushPropInfo does not drop below this many entries,
        /// though the trailing trim there removes any entry left unfilled.
        /// </summary>
        private int GetOnePagePropNum()
        {
            return 15;
        }

        /// <summary>
        /// Binds a new entry to the next free cell, whose index equals the current entry count. If
        /// cells have run out, it returns without adding anything, leaving the list shorter than
        /// requested.
        /// </summary>
        private void CreateOneObjGoodsInfo()
        {
            ObjPropInfo objPropInfo = new ObjPropInfo(this);
            if (gridList.Count <= m_listObjPropInfo.Count)
            {
                return;
            }
            GameObject gameObject = gridList[m_listObjPropInfo.Count];
            if (!(objPropInfo == null) && !(gameObject == null))
            {
                objPropInfo.InitPropInfo(gameObject, m_listObjPropInfo.Count);
                AddClick(objPropInfo.singleObjGoods);
                m_listObjPropInfo.Add(objPropInfo);
            }
        }

        /// <summary>
        /// Releases entries from the front until the list is empty.
        /// </summary>
        private void DestroyAllObjPropInfo()
        {
            while (m_listObjPropInfo.Count > 0)
            {
                m_listObjPropInfo[0].RealeaseAllObjInfo();
                m_listObjPropInfo.RemoveAt(0);
            }
        }

        /// <summary>
        /// Releases and removes the last entry; the list must not be empty.
        /// </summary>
        private void DestoryOneObjGoodsInfo()
        {
            int index = m_listObjPropInfo.Count - 1;
            m_listObjPropInfo[index].RealeaseAllObjInfo();
            m_listObjPropInfo.RemoveAt(index);
        }

        /// <summary>
        /// Static entry point for other panels; it does nothing while the bag is closed. With
        /// isDecompose true, it keeps the previous selection when that item still exists.
        /// </summary>
        public static void RefrushItemInfo(bool isDecompose = false)
        {
            if (!(self == null))
            {
                self.RefrushPropInfo();
                if (!isDecompose || !self.IsSelectLastDecomposeItem())
                {
                    self.InitSelectGoods();
                }
            }
        }

        private void RefrushPropInfo()
        {
            specialGoodsCount = 0;
            // The special -1 entry appears only when the player has not joined a club and this is
            // not the iOS audit build.
            if (!BY_GlobalData.isAddClub && !BY_GlobalData.IsIosAuditVer())
            {
                specialGoodsCount = 1;
            }
            m_listPropID.Clear();
            foreach (PropInfoDef prop in pLBPlayerNode.m_dicUserProp.Values)
            {
                if (prop.iPropNum > 0 && BY_PropManage.CheckPropIfInPack(prop.iPropID))
                {
                    m_listPropID.Add(prop.iPropID);
                }
            }
            m_listPropID.Sort();
            m_listEquipment.Clear();
            // Skips gun 1000 and guns that have expired and are not equipped. An expired gun that
            // is still equipped stays listed. A timestamp of 0 or less means no expiry, and the
            // stored seconds are multiplied by 1000 for JavaTimeToUnityTime.
            for (int i = 0; i < Goods.gunList.Count; i++)
            {
                EquipmentInfoDef equipmentInfoDef = Goods.gunList[i];
                if (equipmentInfoDef.iPropID == 1000 || (equipmentInfoDef.iEndTimeStamp > 0 && Tools.JavaTimeToUnityTime(equipmentInfoDef.iEndTimeStamp * 1000L) <= BY_GlobalData.GetServerTime() && equipmentInfoDef.iIsEquiped == 0))
                {
                    continue;
                }
                m_listEquipment.Add(equipmentInfoDef);
            }
            m_listEquipment.Sort(CompareEquipment);
            // Upper bound on filled cells: all fish backgrounds are counted even though expired
            // ones are skipped below, and the guide prop is counted once in m_listPropID but
            // placed only once.
            int entryCount = specialGoodsCount + m_listPropID.Count + m_listEquipment.Count + pLBPlayerNode.fishBgTexList.Count + pLBPlayerNode.bagGiftList.Count;
            // Rounds up past the next multiple of 4. For example, 37 gives remainder 1 and becomes
            // 40, while an exact 40 gives remainder 0 and becomes 44.
            if (entryCount > maxGridCount)
            {
                maxGridCount = entryCount;
                int remainder = maxGridCount % 4;
                maxGridCount += 4 - remainder;
            }
            // Grid cells are built on first open and extended when the entry count later grows
            // past the cells already made.
            if (gridList.Count < maxGridCount)
            {
                Vector3 localPosition = Vector3.zero;
                for (int j = gridList.Count; j < maxGridCount; j++)
                {
                    // For example, cell j = 5 lands at x = -197 + 1 * 140 = -57 and y = 223 - 1 *
                    // 140 = 83.
                    localPosition.x = sw_child_x + j % 4 * sw_child_w;
                    localPosition.y = sw_child_y - j / 4 * sw_child_h;
                    GameObject gameObject = Tools.Instantiate(singleGoods, tm_sw_child, localPosition, Vector3.one);
                    gameObject.SetActive(true);
                    // New cells start in their empty look until an entry fills them.
                    gameObject.transform.FindChild("tm").gameObject.SetActive(false);
                    gameObject.transform.FindChild("spr_empty").gameObject.SetActive(true);
                    gridList.Add(gameObject);
                }
                // Only the clones stay visible; the template is hidden again after cloning.
                singleGoods.SetActive(false);
            }
            // Grows entries up to entryCount; cell count already covers entryCount because of the
            // resizing above.
            if (entryCount > m_listObjPropInfo.Count)
            {
                for (int k = m_listObjPropInfo.Count; k < entryCount; k++)
                {
                    CreateOneObjGoodsInfo();
                }
            }
            else
            {
                // Shrinks from the end while there are more entries than needed, but not below one
                // page of 15.
                for (int l = m_listObjPropInfo.Count; l > entryCount && l > GetOnePagePropNum(); l--)
                {
                    DestoryOneObjGoodsInfo();
                }
            }
            // m is the write cursor. Fill order is the special entry, the pinned guide prop, bag
            // gifts, equipment, fish backgrounds, then the remaining props.
            int m = 0;
            if (specialGoodsCount == 1)
            {
                m_listObjPropInfo[m].SetShowPropInfo(-1, 0u, 0);
                m++;
            }
            if (pLBPlayerNode.m_iGunSeatGuideId > 0)
            {
                // Persisting the flag stops ShowGoodsUI from pinning prop 606 again for this user.
                PlayerPrefs.SetInt("BY_GUN_SEAT_GUIDE" + BY_GlobalData.m_iUserId, 1);
                PlayerPrefs.Save();
                m_listObjPropInfo[m].SetShowPropInfo(pLBPlayerNode.m_iGunSeatGuideId, 0u, 0);
                m++;
            }
            // Sorts bagGiftList in place on the player node, then passes each gift's num and id
            // into the entry.
            pLBPlayerNode.bagGiftList.Sort(Bag_BagGiftData.CompareBagGift);
            for (int n = 0; n < pLBPlayerNode.bagGiftList.Count; n++)
            {
                m_listObjPropInfo[m].SetShowPropInfo(pLBPlayerNode.bagGiftList[n].num, (uint)pLBPlayerNode.bagGiftList[n].id, 0);
                m++;
            }
            for (int equipIndex = 0; equipIndex < m_listEquipment.Count; equipIndex++)
            {
                int iPropID = m_listEquipment[equipIndex].iPropID;
                m_listObjPropInfo[m].SetShowPropInfo(iPropID, 0u, m_listEquipment[equipIndex].iEndTimeStamp);
                m++;
            }
            for (int bgIndex = 0; bgIndex < pLBPlayerNode.fishBgTexList.Count; bgIndex++)
            {
                EquipmentInfoDef fishBg = pLBPlayerNode.fishBgTexList[bgIndex];
                // A fish background is shown when it has no expiry, has not expired yet, or is the
                // one currently equipped; the same rule is used in IsShowNewInBottomBtn.
                if (fishBg.iEndTimeStamp <= 0 || !(Tools.JavaTimeToUnityTime(fishBg.iEndTimeStamp * 1000L) <= BY_GlobalData.GetServerTime()) || fishBg.iPropID == pLBPlayerNode.GetEquipFishSceneBgNum())
                {
                    m_listObjPropInfo[m].SetShowPropInfo(fishBg.iPropID, 0u, fishBg.iEndTimeStamp);
                    m++;
                }
            }
            for (int propIndex = 0; propIndex < m_listPropID.Count; propIndex++)
            {
                // The pinned guide prop was already placed near the front, so it is skipped here
                // to avoid a duplicate cell.
                if (pLBPlayerNode.m_iGunSeatGuideId != m_listPropID[propIndex])
                {
                    m_listObjPropInfo[m].SetShowPropInfo(m_listPropID[propIndex], 0u, 0);
                    m++;
                }
            }
            // The pin lasts for a single refresh.
            pLBPlayerNode.m_iGunSeatGuideId = 0;
            // Drops entries past the last filled index, releasing their visuals so stale items do
            // not remain after the list shrinks.
            while (m < m_listObjPropInfo.Count)
            {
                m_listObjPropInfo[m].RealeaseAllObjInfo();
                m_listObjPropInfo.Remove(m_listObjPropInfo[m]);
            }
            foreach (ObjPropInfo item in m_listObjPropInfo)
            {
                item.Update();
            }
        }

        /// <summary>
        /// Runs each frame: it ticks every entry and clears the selection when the selected plain
        /// prop (positive ID, UUID 0) has dropped below one unit.
        /// </summary>
        private void Update()
        {
            foreach (ObjPropInfo item in m_listObjPropInfo)
            {
                item.Update();
            }
            if (m_iSelectPropID > 0 && m_iSelectUUID == 0)
            {
                int propNum = pLBPlayerNode.GetPropNum(m_iSelectPropID);
                if (propNum < 1)
                {
                    m_iSelectPropID = 0;
                    m_iSelectUUID = 0u;
                }
            }
        }

        /// <summary>
        /// Clicks are ignored while BY_LbIslandPanel disallows them. Clicking the already selected
        /// cell does nothing. Clicking another cell switches the selection flag and shows the
        /// matching right-hand view: the red variant for ID -1, otherwise the info panel with the
        /// new UUID.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name);
            if (!BY_LbIslandPanel.isAllowOnClick())
            {
                return;
            }
            for (int i = 0; i < m_listObjPropInfo.Count; i++)
            {
                if (m_listObjPropInfo[i].singleObjGoods == go)
                {
                    if (selectObjPropInfo == m_listObjPropInfo[i])
                    {
                        return;
                    }
                    selectObjPropInfo.select_state = 0;
                    selectObjPropInfo = m_listObjPropInfo[i];
                    selectObjPropInfo.select_state = 1;
                    m_iSelectPropID = selectObjPropInfo.m_iShowGoodsID;
                    if (m_iSelectPropID == -1)
                    {
                        spr_rightBg_red.transform.localPosition = new Vector3(286f, -33f, 0f);
                        UI_Bag_RedPacketInfoUI.self.ShowInfoUI();
                        spr_rightBg.gameObject.SetActive(false);
                        break;
                    }
                    m_iSelectUUID = m_listObjPropInfo[i].m_iShowUUID;
                    spr_rightBg.transform.localPosition = new Vector3(286f, -33f, 0f);
                    selectIconName = selectObjPropInfo.goods_spr.spriteName;
                    UI_Bag_InfoUI.self.ShowInfoUI(selectObjPropInfo);
                    spr_rightBg_red.gameObject.SetActive(false);
                    break;
                }
            }
            // Prop 606 cannot be sold while m_iGunBetValue is under 300. Otherwise, if no type 24
            // request is pending, a positive result from CheckIsAllowSellSeat means the cap alert
            // is already shown, so the click ends. If not, a confirm dialog is shown whose confirm
            // runs UI_Bag_InfoUI.ConfirmSell.
            if (go == btn_sell_ui.gameObject)
            {
                if (pLBPlayerNode.m_iGunBetValue < 300 && m_iSelectPropID == 606)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_010"), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
                }
                else if (!BY_LbHttpMsgReq.MsgTypeWhetherSendReq(24) && go == btn_sell_ui.gameObject)
                {
                    if (CheckIsAllowSellSeat(m_iSelectPropID, sellCount) > 0)
                    {
                        return;
                    }
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_011", (BY_PropManage.GetPropDes(m_iSelectPropID).GetPropName() + "×" + lab_count_sell_ui.text)), string.Empty, UI_Bag_InfoUI.self.ConfirmSell, true, null, 0, null, false, BY_AlertPanel.ShowType.type_Common);
                }
            }
            else if (go == btn_close_sell_ui.gameObject)
            {
                self.panel_sell.gameObject.SetActive(value: false);
            }
            else if (go == btn_add.gameObject)
            {
                // Past maxCount the count is held at the maximum and the message is chosen by
                // countType. For props 606 to 608, a step that would break the daily cap is
                // undone, and the cap alert is shown.
                sellCount++;
                if (sellCount > maxCount)
                {
                    sellCount = maxCount;
                    if (countType == 0)
                    {
                        InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_653"));
                    }
                    else if (countType == 1)
                    {
                        InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_651"));
                    }
                    else if (countType == 2)
                    {
                        InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_650"));
                    }
                }
                else if (m_iSelectPropID == 606 || m_iSelectPropID == 607 || m_iSelectPropID == 608)
                {
                    int allowedCount = CheckIsAllowSellSeat(m_iSelectPropID, sellCount);
                    if (allowedCount > 0)
                    {
                        sellCount--;
                    }
                }
                lab_count_sell_ui.text = sellCount.ToString();
                input_count.value = sellCount.ToString();
            }
            else if (go == btn_reduce.gameObject)
            {
                // Never goes below minCount; the label and the input field are kept equal to
                // sellCount.
                sellCount--;
                if (sellCount < minCount)
                {
                    sellCount = minCount;
                }
                lab_count_sell_ui.text = sellCount.ToString();
                input_count.value = sellCount.ToString();
            }
        }

        /// <summary>
        /// Empty input is ignored. The value is clamped to 1..maxCount and then replaced by the
        /// allowed count when the daily cap would be exceeded; unlike the add button, this check
        /// runs for any prop. Non-numeric or overflowing text is logged and the count is left
        /// unchanged.
        /// </summary>
        public void OnInputComplete()
        {
            if (string.IsNullOrEmpty(input_count.value))
            {
                return;
            }
            try
            {
                int inputCount = int.Parse(input_count.value);
                if (inputCount > maxCount)
                {
                    inputCount = maxCount;
                }
                if (inputCount < 1)
                {
                    inputCount = 1;
                }
                int allowedCount = CheckIsAllowSellSeat(m_iSelectPropID, inputCount);
                if (allowedCount > 0)
                {
                    inputCount = allowedCount;
                }
                sellCount = inputCount;
                lab_count_sell_ui.text = sellCount.ToString();
                input_count.value = sellCount.ToString();
            }
            catch (Exception e)
            {
                Debug.LogError("UI_Bag  " + e.StackTrace);
            }
        }

        public int GetSelectPropID()
        {
            return m_iSelectPropID;
        }

        public uint GetSelectUUID()
        {
            return m_iSelectUUID;
        }

        /// <summary>
        /// Sorts descending by equipped flag, then prop ID, then level, so equipped guns come
        /// first. Full ties return 1 rather than 0.
        /// </summary>
        public static int CompareEquipment(EquipmentInfoDef x, EquipmentInfoDef y)
        {
            if (x.iIsEquiped > y.iIsEquiped)
            {
                return -1;
            }
            if (x.iIsEquiped < y.iIsEquiped)
            {
                return 1;
            }
            if (x.iPropID > y.iPropID)
            {
                return -1;
            }
            if (x.iPropID < y.iPropID)
            {
                return 1;
            }
            if (x.iLevel > y.iLevel)
            {
                return -1;
            }
            if (x.iLevel < y.iLevel)
            {
                return 1;
            }
            return 1;
        }

        /// <summary>
        /// Returns the first gun with that ID from the last refresh, or null when none is listed.
        /// </summary>
        public EquipmentInfoDef GetEquipById(int iPropID)
        {
            for (int i = 0; i < m_listEquipment.Count; i++)
            {
                if (m_listEquipment[i].iPropID == iPropID)
                {
                    return m_listEquipment[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns -1 when the sale fits under the daily cap. Otherwise it shows the cap alert and
        /// returns how many units still fit. Example: price 100, count 5, already sold 800, cap
        /// 1000 gives 800 + 500 &gt; 1000, so it returns (1000 - 800) / 100 = 2. If nothing fits,
        /// it returns 1.
        /// </summary>
        public static int CheckIsAllowSellSeat(int seatNum, int count)
        {
            int propSellPrice = BY_PropManage.GetPropSellPrice(seatNum);
            int sellMoney = BY_PropManage.GetPropSellPrice(seatNum) * count;
            int curSellGunSeatMoneyMax = AntiAdditionCof.GetCurSellGunSeatMoneyMax();
            if (BY_GlobalData.everyDayHaveSellSeatMoney + sellMoney > curSellGunSeatMoneyMax)
            {
                int allowedCount = (curSellGunSeatMoneyMax - BY_GlobalData.everyDayHaveSellSeatMoney) / propSellPrice;
                if (allowedCount <= 0)
                {
                    allowedCount = 1;
                }
                BY_AlertPanel.m_instance.Display(TextLib.GetText("policy_sale", BY_GlobalData.GetCurVipLv(), curSellGunSeatMoneyMax), string.Empty, null, false, null, 0, null, false, BY_AlertPanel.ShowType.type_Common);
                return allowedCount;
            }
            return -1;
        }

        /// <summary>
        /// Returns true when any gun or fish background passing the same filters as
        /// RefrushPropInfo, or any owned gun-type prop regardless of count, lacks its per-user
        /// "new" preference value of 2.
        /// </summary>
        public static bool IsShowNewInBottomBtn()
        {
            BY_LbPlayerNode bY_LbPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            for (int i = 0; i < Goods.gunList.Count; i++)
            {
                EquipmentInfoDef equipmentInfoDef = Goods.gunList[i];
                if (equipmentInfoDef.iPropID == 1000 || (equipmentInfoDef.iEndTimeStamp > 0 && Tools.JavaTimeToUnityTime(equipmentInfoDef.iEndTimeStamp * 1000L) <= BY_GlobalData.GetServerTime() && equipmentInfoDef.iIsEquiped == 0))
                {
                    continue;
                }
                if (PlayerPrefs.GetInt("BY_newGun_" + equipmentInfoDef.iPropID + "_" + BY_GlobalData.m_iUserId) != 2)
                {
                    return true;
                }
            }
            for (int j = 0; j < bY_LbPlayerNode.fishBgTexList.Count; j++)
            {
                EquipmentInfoDef fishBg = bY_LbPlayerNode.fishBgTexList[j];
                if (fishBg.iEndTimeStamp <= 0 || !(Tools.JavaTimeToUnityTime(fishBg.iEndTimeStamp * 1000L) <= BY_GlobalData.GetServerTime()) || fishBg.iPropID == bY_LbPlayerNode.GetEquipFishSceneBgNum())
                {
                    if (PlayerPrefs.GetInt("BY_newFishBg_" + fishBg.iPropID + "_" + BY_GlobalData.m_iUserId) != 2)
                    {
                        return true;
                    }
                }
            }
            foreach (PropInfoDef value in bY_LbPlayerNode.m_dicUserProp.Values)
            {
                GlobalVO.PropDescription propDes = BY_PropManage.GetPropDes(value.iPropID);
                if (propDes != null && propDes.iPropType == GlobalVO.PropDescription.PropType.Type_Gun && PlayerPrefs.GetInt("BY_newGunSeat_" + value.iPropID + "_" + BY_GlobalData.m_iUserId) != 2)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes to the background panel's money label only when that panel and label exist.
        /// </summary>
        public static void UpdateMoneyNumber(int money)
        {
            if (UI_Bag_Bg.self != null && UI_Bag_Bg.self.lab_moneyNumber != null)
            {
                UI_Bag_Bg.self.lab_moneyNumber.text = money.ToString();
            }
        }

        /// <summary>
        /// Guarded by this panel's instance and the diamond label before writing.
        /// </summary>
        public static void UpdateDiamondNumber(int diamond)
        {
            if (self != null && UI_Bag_Bg.self.lab_diamondNumber != null)
            {
                UI_Bag_Bg.self.lab_diamondNumber.text = diamond.ToString();
            }
        }

        /// <summary>
        /// Hides both right-hand views while the bag is open.
        /// </summary>
        public static void HideRight()
        {
            if (self != null)
            {
                self.spr_rightBg.gameObject.SetActive(false);
                self.spr_rightBg_red.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Reactivates only the view matching the current selection: the red one for ID -1, the
        /// regular one otherwise.
        /// </summary>
        public static void ShowRight()
        {
            if (self != null)
            {
                if (self.m_iSelectPropID == -1)
                {
                    self.spr_rightBg_red.gameObject.SetActive(true);
                }
                else
                {
                    self.spr_rightBg.gameObject.SetActive(true);
                }
            }
        }
    }
}
