/*
 * Lists the player's exchange records in a grid. The first ShowUI, while the static infoList is
 * still null, sends request 84 over lobby http. The reply reaches the static HandleInfoRes, which
 * parses it into infoList and draws the rows through self when the panel is open. Every later
 * ShowUI draws the kept list straight away.
 */
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// The player's exchange records ("154"), asked of the lobby server once and kept until an
    /// exchange or a log out clears infoList.
    /// </summary>
    public class UI_ExchangeShopInfo : BY_BasePanel
    {
        private const string TAG = "UI_ExchangeShopInfo ";

        /// <summary>
        /// 兑换记录 (lobby http).
        /// </summary>
        public const short MSG_EXCHANGE_RECORD = 84;

        public static UI_ExchangeShopInfo self;

        /// <summary>
        /// Null means the records are not loaded yet, which makes ShowUI send the request; an empty
        /// list counts as loaded and draws no rows.
        /// </summary>
        public static List<ExchangeRecordDef> infoList;

        public UIButton btn_close;
        public Transform tm_grid;
        public GameObject singleRecord;

        public override void Awake()
        {
            self = this;
            isUserFieldValueNew = true;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            // This only deactivates the panel, so self stays set while it is hidden; HandleInfoRes
            // then fills infoList but skips drawing because activeSelf is false.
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
            // The template row is hidden so it never shows among its clones.
            singleRecord.SetActive(false);
            gameObject.SetActive(true);
            if (infoList == null)
            {
                BY_LbHttpMsgReq.HttpSendMsg(MSG_EXCHANGE_RECORD, new ExchangeRecordReqDef(), true);
            }
            else
            {
                ShowRecords();
            }
        }

        private void ShowRecords()
        {
            // The old rows are removed first, so a redraw never stacks duplicates.
            Sdk.Tools.DestroyChild(tm_grid);
            for (int i = 0; i < infoList.Count; i++)
            {
                // Rows sit 40 units apart going down: the third record (i = 2) is placed at y =
                // -80.
                GameObject go = Sdk.Tools.Instantiate(singleRecord, tm_grid, new Vector3(0f, -40f * i, 0f), Vector3.one);
                go.SetActive(true);
                go.GetComponent<UILabel>().text = Sdk.Tools.getTimeStr7(Sdk.Tools.JavaTimeToUnityTime(infoList[i].lTime)) + "  " + BY_PropManage.GetPropName(infoList[i].iGoodsID) + "×" + infoList[i].iNum;
            }
        }

        protected override void OnClick(GameObject go)
        {
            if (go == btn_close.gameObject)
            {
                HideUI();
            }
        }

        public static void HandleInfoRes(byte[] pMsg)
        {
            int offset = 0;
            // The reply is an int count followed by that many ExchangeRecordDef, each read at the
            // advancing offset; a count of 0 leaves an empty list.
            int count = XConvert.ToObject<int>(pMsg, ref offset);
            infoList = new List<ExchangeRecordDef>();
            for (int i = 0; i < count; i++)
            {
                infoList.Add(XConvert.ToObject<ExchangeRecordDef>(pMsg, ref offset));
            }
            if (self != null && self.gameObject.activeSelf)
            {
                self.ShowRecords();
            }
        }
    }
}
