/*
 * Shows a scrolling list of notices. The first time the panel is shown, SetVisible clears the
 * player's new-notice flag and either reuses the notice text cached in PlayerPrefs, when its
 * stored time matches the player's m_szNoticeTime, or downloads notice.html from the web server in
 * the StartWWW coroutine and caches it with that time. SetContent turns the text into bytes, reads
 * a NoticeInfo header with the count, grows or shrinks the pool of ShowNoticeInfo rows to that
 * count, then reads each NoticeContent record and its UTF-8 body into the matching row. Later
 * shows keep the rows built the first time.
 */
using UnityEngine;
using System.Collections;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using System.Collections.Generic;
using ProtoBuf;
using System;
using PokerCommon.Util;
using PokerUtil;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Lobby
{
    public class BY_LbNoticePanel : BY_BasePanel
    {
        public const string TAG = "BY_LbNoticePanel ";
        private const string pfbName = "BY_LbNoticePanel";

        public static BY_LbNoticePanel self;

        private List<ShowNoticeInfo> m_listShowNoticeInfo = new List<ShowNoticeInfo>();

        public UITable noticeTable;
        public GameObject noticeInfo;

        public UIPanel noticeShowPanel;
        public UIButton close_btn;

        /// <summary>
        /// Set on the first show, so content is loaded or fetched only once per panel instance.
        /// </summary>
        bool bInit = false;

        public override void Awake()
        {
            self = this;
            base.Awake();
            // The template row is hidden; CreateObjNoticeInfo clones it once for each notice.
            noticeInfo = noticeTable.transform.Find("noticeInfo").gameObject;
            noticeInfo.SetActive(false);
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name);

            if (go == close_btn.gameObject)
            {
                GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_Lb_Notice);
            }
        }

        public override void HideUI()
        {
            base.HideUI();
        }
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }
        public override void ShowUI(object objEx)
        {
            SetVisible();
            base.ShowUI(objEx);
        }
        private void SetVisible()
        {
            BY_LbPlayerNode pLBPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            pLBPlayerNode.m_bNewNotice = false;
            gameObject.SetActive(true);

            if (!bInit)
            {
                bInit = true;

                // The cached text is used only when the stored time equals the player's current
                // notice time; any other stored time triggers a download.
                if (PlayerPrefs.GetString("BY_noticeTime3") == pLBPlayerNode.m_szNoticeTime)
                {
                    SetContent(PlayerPrefs.GetString("BY_notice3"));
                }
                else
                {
                    StartCoroutine(StartWWW());
                }
            }
        }

        IEnumerator StartWWW()
        {
            WWW www = new WWW(BY_CenterServerManage.GetWebMainUrl() + "/notice/notice.html");
            // Yields once per frame until the request completes.
            while (!www.isDone)
            {
                yield return 0;
            }
            // On error nothing is cached or shown, and because bInit is already true the panel
            // does not try again while this instance lives.
            if (string.IsNullOrEmpty(www.error))
            {
                CPrint.printString(TAG + "www.text" + www.text);

                BY_LbPlayerNode pLBPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;

                PlayerPrefs.SetString("BY_noticeTime3", pLBPlayerNode.m_szNoticeTime);
                PlayerPrefs.SetString("BY_notice3", www.text);
                PlayerPrefs.Save();
                SetContent(www.text);
            }
        }

        void SetContent(string szNotice)
        {
            int iReadLen = 0;
            byte[] buffer = BY_LbCommMethod.GetBytes(szNotice, out iReadLen);
            int startIndex = 0;

            // Fixed byte sizes of the header and of each per-notice record, used to step through
            // the buffer.
            int iSizeOfNoticeInfo = XConvert.GetObjectSize<NoticeInfo>();
            int iSizeOfNoticeContent = XConvert.GetObjectSize<NoticeContent>();

            NoticeInfo psNoticeInfo = XConvert.ToObject<NoticeInfo>(buffer);
            int iNotice = psNoticeInfo.iNoticeNum;
            CPrint.printString(TAG + "iNoticeNum" + iNotice);

            // Rows are added or removed at the end so the pool holds iNotice rows: with 2 rows and
            // 5 notices, rows 2, 3 and 4 are created; with 5 rows and 2 notices, the last three
            // are destroyed.
            if (iNotice > m_listShowNoticeInfo.Count)
            {
                for (int i = m_listShowNoticeInfo.Count; i < iNotice; i++)
                {
                    CreateObjNoticeInfo(i);
                }
            }
            else
            {
                for (int i = m_listShowNoticeInfo.Count; i > iNotice; i--)
                {
                    DestoryObjNoticeInfo();
                }
            }

            // Layout is the header, then for each notice a fixed-size NoticeContent record
            // followed by iContentLen body bytes. With a 4-byte header, a 100-byte record and a
            // 30-byte body, notice 0's record starts at 4, its body at 104, and notice 1's record
            // at 134.
            int iCurStartNum = iSizeOfNoticeInfo;
            //初始化信息
            for (int i = 0; i < iNotice; i++)
            {
                // startIndex is passed by ref, so it is reloaded from the running offset
                // iCurStartNum before each read.
                startIndex = iCurStartNum;
                NoticeContent psNoticeContent = XConvert.ToObject<NoticeContent>(buffer, ref startIndex);
                iCurStartNum += iSizeOfNoticeContent;

                startIndex = iCurStartNum;
                string szContentTitle = psNoticeContent.szTitle;
                string szContentTime = psNoticeContent.szContentDate;
                string szContent = System.Text.Encoding.UTF8.GetString(buffer, startIndex, psNoticeContent.iContentLen);
                iCurStartNum += psNoticeContent.iContentLen;

                m_listShowNoticeInfo[i].SetNoticeInfo(szContentTitle, szContent, szContentTime);
            }

            // Re-lays out the table, hides the first row's separator, and springs the scroll panel
            // to local position (0, -3, 0) with strength 100.
            noticeTable.repositionNow = true;
            if (m_listShowNoticeInfo.Count > 0)
            {
                m_listShowNoticeInfo[0].HideSplit();
            }

            SpringPanel.Begin(noticeShowPanel.gameObject, new Vector3(0, -3.0f, 0.0f), 100);
        }

        void CreateObjNoticeInfo(int iIndex)
        {
            ShowNoticeInfo showRaceInfo = new ShowNoticeInfo();
            GameObject ObjRaceInfo = Instantiate(noticeInfo) as GameObject;
            if (showRaceInfo == null || ObjRaceInfo == null)
            {
                return;
            }
            ObjRaceInfo.SetActive(true);
            showRaceInfo.Init(ObjRaceInfo, iIndex);
            // Parented under the table at unit scale, so UITable lays it out with the other rows.
            ObjRaceInfo.transform.parent = noticeTable.transform;
            ObjRaceInfo.transform.localScale = new Vector3(1, 1, 1);
            m_listShowNoticeInfo.Add(showRaceInfo);
        }

        private void DestoryObjNoticeInfo()
        {
            // Removes the last row; the caller's loop runs only while the list holds more rows
            // than notices, so the list is never empty here.
            int idx = m_listShowNoticeInfo.Count - 1;
            m_listShowNoticeInfo[idx].RealeaseAllObjInfo();
            m_listShowNoticeInfo.RemoveAt(idx);
        }
    }
}
