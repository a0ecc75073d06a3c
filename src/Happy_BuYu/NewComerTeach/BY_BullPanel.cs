/*
 * Queues broadcast messages and shows them one at a time in a banner. Display queues messages, and
 * a message matched by CheckIsSelfSpeak jumps to the front. CheckBull polls every 0.5 s and, while
 * nothing is shown, ShowBull takes the head of the queue, builds its text, lays out the icons and
 * schedules DelayCancelBull 10 s later. DelayCancelBull hides everything and frees the banner for
 * the next message. Messages are dropped unless SetDisplayBull(true) has been called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerUtil;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using Happy_BuYu.Miner;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using Sdk;

namespace Happy_BuYu.NewComerTeach
{
    public class BY_BullPanel : BY_BasePanel
    {
        public UILabel word_lab;
        public UITexture mask_collider;
        public UITexture bull_bg_spr;
        public UISprite horn_spr;
        public UISprite spr_vip_num;
        public UISprite vip_spr;
        public UILabel notice_lab;

        public UISprite blueDiamondLev_spr;
        public UISprite blueDiamondYear_spr;

        /// <summary>
        /// m_bDisplayBull gates whether Display queues anything. m_bIsOnDisPlay stays true from
        /// ShowBull until DelayCancelBull, blocking the next message.
        /// </summary>
        bool m_bDisplayBull;
        bool m_bIsOnDisPlay;
        BullMessage m_curMsg;
        /// <summary>
        /// Pending messages in order; index 0 is always the next one shown.
        /// </summary>
        List<BullMessage> m_listMsgPool = new List<BullMessage>();

        public override void Start()
        {
            base.Start();
            GameTools.SetPicUISprite(horn_spr, "by_fight_function_speak", false);
            word_lab.gameObject.SetActive(false);
            bull_bg_spr.gameObject.SetActive(false);
            mask_collider.gameObject.SetActive(false);
            horn_spr.gameObject.SetActive(false); vip_spr.gameObject.SetActive(false);
            notice_lab.gameObject.SetActive(false);
            blueDiamondLev_spr.gameObject.SetActive(false);
            blueDiamondYear_spr.gameObject.SetActive(false);

            InvokeRepeating("CheckBull", 0.5f, 0.5f);
        }

        /// <summary>
        /// Shows the click-catching mask; clicking it sends a "tipsShow" message through OnClick.
        /// </summary>
        public void TollGate(bool bTollGate)
        {
            mask_collider.gameObject.SetActive(bTollGate);
        }

        public void Display(int iType, int iVipType,char byBlueDiamondLv, string content)
        {
            // While display is off, messages are discarded rather than stored.
            if (!m_bDisplayBull)
                return;
            // When the new-task panel is visible, the banner moves to its layer with a depth one
            // higher so it draws on top.
            if (UI_NewTask.self != null && UI_NewTask.self.gameObject.activeSelf)
            {
                Tools.setLayerRecursively(gameObject, UI_NewTask.self.gameObject.layer);
                gameObject.GetComponent<UIPanel>().depth = UI_NewTask.self.gameObject.GetComponent<UIPanel>().depth + 1;
            }
            // The byte packs two values: the upper bits are the type and the low five bits the
            // level, e.g. 69 gives type 2, level 5.
            int iBlueDiamondType = byBlueDiamondLv >> 5;
            int iBlueDiamondLv = byBlueDiamondLv & 31;
            BullMessage msg = new BullMessage(iType, iVipType, iBlueDiamondType, iBlueDiamondLv,content);
            // A message matched by CheckIsSelfSpeak goes to the front so it shows next.
            if (Happy_BuYu.Game.BY_UIMediator.Instance.m_speakPanel.CheckIsSelfSpeak(content))
            {
                m_listMsgPool.Insert(0, msg);
                return;
            }
            m_listMsgPool.Add(msg);
        }

        void ShowBull()
        {
            if (m_listMsgPool.Count <= 0)
                return;
            m_bIsOnDisPlay = true;
            m_curMsg = m_listMsgPool[0];
            string content;
            if (m_curMsg.m_iMsgType == 6)
            {
                content = OnPlayerNotice();
            }
            else
            {
                content = OnSystemNotice();
            }

            // The label is sized with a centred pivot and then switched to a left pivot before
            // layout.
            word_lab.pivot = UIWidget.Pivot.Center;
            word_lab.text = content;
            word_lab.MakePixelPerfect();
            word_lab.pivot = UIWidget.Pivot.Left;
            word_lab.gameObject.SetActive(true);
            bull_bg_spr.gameObject.SetActive(true);
            AdjustDisplayContent();
            CancelInvoke("DelayCancelBull");
            Invoke("DelayCancelBull", 10f);
            // The message leaves the queue only after it is shown, so the banner always reads
            // m_curMsg.
            m_listMsgPool.RemoveAt(0);
        }

        void CheckBull()
        {
            if (!m_bIsOnDisPlay)
            {
                ShowBull();
            }
        }

        void DelayCancelBull()
        {
            word_lab.gameObject.SetActive(false);
            bull_bg_spr.gameObject.SetActive(false);
            horn_spr.gameObject.SetActive(false); 
            vip_spr.gameObject.SetActive(false);
            notice_lab.gameObject.SetActive(false);
            blueDiamondLev_spr.gameObject.SetActive(false);
            blueDiamondYear_spr.gameObject.SetActive(false);
            m_bIsOnDisPlay = false;
        }

        public void SetDisplayBull(bool bDisplayBull)
        {
            m_bDisplayBull = bDisplayBull;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == mask_collider.gameObject)
            {
                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_165"), (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }
        }

        void AdjustDisplayContent()
        {
            // Half the label width plus 30 picks the background width: a 500-wide label gives 280,
            // so 645; a 600-wide label gives 330, so 900.
            int iContentWidth = word_lab.width / 2;
            Vector3 pos = word_lab.transform.localPosition;
            iContentWidth += 30;
            if (iContentWidth < 300)
            {
                bull_bg_spr.width = 645;
            }
            else
            {
                bull_bg_spr.width = 900;
            }
            // Every icon is hidden first so none is left over from the previous message.
            horn_spr.gameObject.SetActive(false); 
            notice_lab.gameObject.SetActive(false);
            vip_spr.gameObject.SetActive(false);
            blueDiamondYear_spr.gameObject.SetActive(false);
            blueDiamondLev_spr.gameObject.SetActive(false);
            // Type 6 puts the horn 30 left of the text and starts the player icons 5 right of the
            // text. Other types put the notice label 40 left and start the icons 60 right.
            if (m_curMsg.m_iMsgType == 6)
            {
                pos.x -= 30;
                horn_spr.transform.localPosition = pos;
                horn_spr.gameObject.SetActive(true);
                pos.x += 35;
                AdjustPlayerInfo(pos);
            }
            else//系统喇叭
            {
                pos.x -= 40;
                notice_lab.transform.localPosition = pos;
                notice_lab.gameObject.SetActive(true);
                pos.x += 100;
                AdjustPlayerInfo(pos);
            }
        }

        /// <summary>
        /// Icons are placed left to right from the given x. A VIP badge advances x by 19 and then
        /// 15. Types 2 and 4 show both the level and year icons, while other types show only the
        /// level icon, and only when the level is above 0. Type 2 and types below 3 use the
        /// standard icon; the others use the luxury icon.
        /// </summary>
        void AdjustPlayerInfo(Vector3 vPostion)
        {
            if (m_curMsg.m_iVipLev > 0)
            {
                GameTools.SetPicUISprite(spr_vip_num, "by_mfcj_vip" + m_curMsg.m_iVipLev, true);
                vPostion.x += 19;
                vip_spr.transform.localPosition = vPostion;
                vip_spr.gameObject.SetActive(true);
                vPostion.x += 15;
            }

            if (m_curMsg.m_iBlueDiamondType == 2 || m_curMsg.m_iBlueDiamondType == 4)
            {
                vPostion.x += 9;
                blueDiamondLev_spr.transform.localPosition = vPostion;
                if (m_curMsg.m_iBlueDiamondType == 2)
                {
                    GameTools.SetPicUISprite(blueDiamondLev_spr, "qp_bluediamondicon_" + m_curMsg.m_iBlueDiamondLv, false);
                }
                else
                {
                    GameTools.SetPicUISprite(blueDiamondLev_spr, "qp_bluediamondicon_luxury" + m_curMsg.m_iBlueDiamondLv, false);
                }
                blueDiamondLev_spr.gameObject.SetActive(true);
                vPostion.x += 18;
                blueDiamondYear_spr.transform.localPosition = vPostion;
                blueDiamondYear_spr.gameObject.SetActive(true);
            }
            else if (m_curMsg.m_iBlueDiamondLv > 0)
            {
                vPostion.x += 12;
                blueDiamondLev_spr.transform.localPosition = vPostion;
                if (m_curMsg.m_iBlueDiamondType < 3)
                {
                    GameTools.SetPicUISprite(blueDiamondLev_spr, "qp_bluediamondicon_" + m_curMsg.m_iBlueDiamondLv, false);
                }
                else
                {
                    GameTools.SetPicUISprite(blueDiamondLev_spr, "qp_bluediamondicon_luxury" + m_curMsg.m_iBlueDiamondLv, false);
                }
                blueDiamondLev_spr.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Inserts blank space after the first character so the icons drawn by AdjustPlayerInfo do
        /// not cover text. VIP adds three spaces; blue-diamond types 2 or 4 add three, or any other
        /// type with a level above 0 adds two. Insert(1) requires content at least one character
        /// long.
        /// </summary>
        string OnPlayerNotice()
        {
            string cellString = m_curMsg.m_szContent;
            string containedString = string.Empty;
            if (m_curMsg.m_iVipLev > 0)
            {
                containedString += "   ";
            }
            if (m_curMsg.m_iBlueDiamondType == 2 || m_curMsg.m_iBlueDiamondType == 4)
            {
                containedString += "   ";
            }
            else if (m_curMsg.m_iBlueDiamondLv > 0)
            {
                containedString += "  ";
            }
            cellString = cellString.Insert(1, containedString);
            return cellString;
        }

        /// <summary>
        /// Parentheses become NGUI colour tags: "(" opens yellow (ffff00) and ")" returns to white
        /// (ffffff). For `("Bob") won` with a VIP badge, the spaces are added after `("`, giving
        /// `[ffff00]"   Bob"[ffffff] won`.
        /// </summary>
        string OnSystemNotice()
        {
            string cellString = m_curMsg.m_szContent;
            if (cellString.Contains("("))
            {
                if (cellString.Contains("(\""))
                {
                    string containedString = "(\"";
                    if (m_curMsg.m_iVipLev > 0)
                    {
                        containedString += "   ";
                    }
                    if (m_curMsg.m_iBlueDiamondType == 2 || m_curMsg.m_iBlueDiamondType == 4)
                    {
                        containedString += "   ";
                    }
                    else if (m_curMsg.m_iBlueDiamondLv > 0)
                    {
                        containedString += "  ";
                    }
                    cellString = cellString.Replace("(\"", containedString);
                }
                cellString = cellString.Replace("(", "[ffff00]");
                cellString = cellString.Replace(")", "[ffffff]");
            }
            return cellString;
        }
    }

    /// <summary>
    /// Plain data holder for one queued message; the constructor copies its arguments unchanged.
    /// </summary>
    public class BullMessage
    {
        public int m_iMsgType;
        public int m_iVipLev;
        public int m_iBlueDiamondType;
        public int m_iBlueDiamondLv;
        public string m_szContent;
        public BullMessage(int iType, int iVipType, int iBlueDiamondType, int iBlueDiamondLevel, string content)
        {
            m_iMsgType = iType;
            m_iVipLev = iVipType;
            m_iBlueDiamondType = iBlueDiamondType;
            m_iBlueDiamondLv = iBlueDiamondLevel;
            m_szContent = content;
        }
    }
}
