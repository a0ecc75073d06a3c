/*
 * Drives the share dialog that appears after events such as matches, boss fights, mini-games, club
 * screens and the aquarium. ShowUI receives an int array whose first entry picks the source.
 * SetInterfaceShow then turns on the matching sub-panel and fills it from the rest of the array.
 * OnClick tilts and scales the layout, captures a screen region and hands it to GameShare, and
 * CallBack_Share puts the layout back. HandleShareResult and CallBack_Share report the outcome
 * through SendGetShareAward. HandleInfoRes parses the award reply and updates the daily counter,
 * which gates later award requests. Static flags tie the dialog to the other screens.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYu;
using PokerCommon.Model.Msg;
using Sdk;
using Happy_BuYu.Game;
using Happy_BuYu.Miner;
using Happy_BuYu.CustomActivity;
using Happy_BuYu.Daily;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
    public class UI_GameShare : BY_BasePanel
    {
        /// <summary>
        /// Prefix constant; the shown log calls write the class name literally instead of using it.
        /// </summary>
        private const string TAG = "UI_GameShare ";
        private BY_GamePlayerNode myGamePlayNode;
        /// <summary>
        /// Singleton reference set in Awake. The static handlers read it to tell whether the dialog
        /// exists. They check whether it is active before using its instance fields.
        /// </summary>
        public static UI_GameShare self = null;

        /// <summary>
        /// Returns the singleton as is; this is null until Awake has run on an instance.
        /// </summary>
        public static UI_GameShare GetInstance()
        {
            return self;
        }

        /// <summary>
        /// Request body for message 202, filled only by SendGetShareAward. Sequential layout keeps
        /// the fields in declared order in memory, so reordering or inserting fields changes that
        /// layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetShareAwardReqDef
        {
            /// <summary>
            /// Header object is created with each request; SendGetShareAward leaves it at its
            /// defaults.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            //是否分享
            public int isShare;
            //分享是否成功
            public int isSucc;
            //分享去哪里
            public int shareTo;
            //屏幕分享打开还是联系客服
            public int shareFrom;
            //是否领取奖励
            public int getAward;
        }

        /// <summary>
        /// Result-code, prop-id and prop-count layout; HandleInfoRes reads the reply directly from
        /// the byte stream instead.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetShareAwardResDef
        {
            public int iResult;
            public int iPropId;
            public int iPropNum;
        }

        //--------------------------------
        /// <summary>
        /// 分享来源
        /// </summary>
        public const int act_FishHunterMillionaire = 1;
        /// <summary>
        /// Each act_ constant is the value callers put in openExParam[0]. The same value is sent to
        /// the server as shareFrom, so these numbers must stay stable.
        /// </summary>
        public const int act_FishBOSS = 2;
        public const int act_FastMatch = 3;
        public const int act_MinerPass = 4;
        public const int act_RankingList = 5;
        public const int act_Aquarium = 6;
        public const int act_MinerFriendRank = 7;
        public const int act_NewGunUnlock = 8;
        public const int act_GunForge = 9;
        public const int act_RedPacket = 10;
        public const int act_Share_tuiguang = 11;
        public const int act_DailyMatch = 12;
        /// <summary>
        /// Used by HandleShareResult as the source when the result arrives while this dialog is not
        /// active, for example a share started from the lobby.
        /// </summary>
        public const int act_OtherShare = 13;
        public const int act_finger = 14;
        public const int act_Chest = 15;
        public const int act_ClubMain = 16;
        public const int act_ClubDice = 17;
        public const int act_MinerDouble = 18;
        /// <summary>
        /// Static, so it survives across dialog instances. It is set to 1 once a share counts as
        /// successful and is read by HandleInfoRes to decide whether to call UpDateShareTask. It is
        /// reset to 0 in ShowUI and after each award reply.
        /// </summary>
        public static int isShareSucc = 0;
        /// <summary>
        /// Tells HandleClose whether the player pressed a share button; if not, closing reports a
        /// not-shared request.
        /// </summary>
        public bool isPressShare = false;
        /// <summary>
        /// Set to 1 by DestroyUI and back to 0 by HandleInfoRes when an award list arrives.
        /// HandleClose, HandleShareResult and SendShareAward read it to pick the award tip state
        /// and the getAward flag.
        /// </summary>
        public static int isGetAward = 0;
        /// <summary>
        /// Cleared in ShowUI and set by HandleShareResult after a successful group share. For the
        /// boss source it greys the group button so that share can't be repeated.
        /// </summary>
        public static bool isShareZone_Boss = false;//boss结算是否分享到空间朋友圈
        /// <summary>
        /// 0 for the conversation button and 1 for the group button, set in OnClick.
        /// HandleShareResult treats only a successful share with value 1 as a group share.
        /// </summary>
        public static int shareToType = 0;//空间还是朋友圈

        public UIButton btn_Close;
        public UIButton collision;
        public UIButton btn_Confirm;
        public UISprite spr_ok_libpic;
        public UIButton btn_Share;
        public UISprite spr_share_libpic;
        public UIPanel panel_Share;
        public UIButton btn_Share_Conversation;
        public UIButton btn_Share_Group;
        public UIPanel panel_PlayerInfo;
        public UITexture tex_ShareScreenshot;
        public UITexture tex_Head;
        public UILabel lab_Name;
        public UILabel lab_ID;
        public UITexture tex_QRCode_QQ;
        public UITexture tex_QRCode_WX;
        public UILabel lab_extInfo;
        public Transform tm_MainInfo;
        public UISprite spr_BlackBg;
        public UIPanel panel_RedPacket;
        public UILabel lb_RedPacketAmount;
        public UISprite spr_Sex;
        public UILabel lb_PlayerLv;
        public Transform tm_ShareBg;
        public UISprite spr_ShareBg2;
        public UITexture Screenshot_bg_Tex;
        public UISprite spr_PhotoFrame;
        public UISprite spr_BieZhen;
        public UISprite spr_Conversation_Icon;
        public UISprite spr_Conversation_Lib;
        public UISprite spr_Group_Gray;
        public UISprite spr_Group_Icon;
        public UISprite spr_Group_Lib;
        public UISprite spr_Group_NoGray;
        public UISprite spr_Group_NoLib;
        public UISprite spr_Group_NoIcon;
        public UIPanel panel_FastMatch;
        public UISprite spr_FastMatchRank;
        public UISprite spr_FastMatchAwardBg;
        public UISprite spr_FastMatchAwardIcon;
        public UILabel lb_FastMatchAwardNum;
        public UIPanel panel_FishBOSS;
        public UISprite spr_FishBossGunIcon;
        public UILabel lb_FastMatchGunNum;
        /// <summary>
        /// Parameters from ShowUI. Index 0 is the act_ source and the meaning of later indices
        /// depends on it. Example for act_FastMatch: [1] rank 1 to 3, [2] goods id, [3] count.
        /// </summary>
        public int[] openExParam;
        /// <summary>
        /// Server-side destination from OnClick: 0 or 1 under platform id "1", 2 or 3 under
        /// platform id "2". It is sent as shareTo in every request the instance makes.
        /// </summary>
        public int shareTo;
        public bool notShare = true;
        public UIPanel panel_AQ;
        public UIPanel panel_DayMatch;
        public Transform tm_JF;
        public UILabel lab_DayScore;
        public Transform tm_DayAward;
        public UISprite spr_DayIcon;
        public UILabel lab_DayCount;
        public UIPanel panel_Gold;
        public UILabel lab_AddGold;
        public UIPanel panel_finger;
        public UILabel lab_AddGold_finger;
        public UILabel lab_FingerTime;
        public UIPanel panel_Chest;
        public UILabel lab_AddGold_Chest;
        public UILabel lab_ChestTime;
        public UIPanel panel_ClubDice;
        public UILabel lab_AddGold_Dice;
        public UIPanel panel_ClubMain;
        public UILabel lab_ClubID;
        public UILabel lab_Admin;
        public UILabel lab_ClubName;
        public UIPanel panel_MinweDouble;
        public UITexture text_Head_Win;
        public UILabel lab_Name_Win;
        public UILabel lab_Fen_Win;
        public UITexture text_Head_Low;
        public UILabel lab_Name_low;
        public UILabel lab_Fen_low;

        //分享界面可以关闭
        public bool isAllowClose = true;
        /// <summary>
        /// Rebuilt in ShowUI with the eleven content panels so SetPosAndScaleAndRota can move them
        /// together for the capture and back afterwards.
        /// </summary>
        List<UIPanel> list_SharePanel = new List<UIPanel>();

        public enum typeToShare
        {
			Type_friend = 1,
			Type_Zone = 2
        }

        /// <summary>
        /// Assigns self before base.Awake so the static accessor already points at this instance
        /// during the base setup.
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
        }

        /// <summary>
        /// Marking isGetAward as 1 here leaves the award flag set for the next share handled by the
        /// static methods, until an award reply clears it.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();

            isGetAward = 1;
        }

        /// <summary>
        /// Builds the dialog for one share source. A null argument returns before base.ShowUI, so
        /// the panel is not shown. Any object other than an int[] throws on the cast below. The
        /// order matters: state is reset, depths and the panel list are set, then user info,
        /// buttons and content are filled, and only then is the base shown.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            if (objEx == null) //可能传入空, 所以检查一下
            {
                return;
            }
            isShareZone_Boss = false;
            // The cast yields null outside a game scene, and several branches of SetInterfaceShow
            // read levels from this node.
            myGamePlayNode = GDUtil.myPlay as BY_GamePlayerNode;

            openExParam = (int[])objEx;
            isPressShare = false;
            isShareSucc = 0;
            // Resetting these per opening keeps a previous share's press or success from leaking
            // into this one.
            isAllowClose = true;

            AddClick(collision.gameObject);

            // The club screen sits above normal panels, so the dialog is placed two depth steps
            // above it. This branch needs UI_Faction.self to exist.
            if (openExParam[0] == UI_GameShare.act_ClubMain)
            {
                //提高一级级别
                this.gameObject.transform.GetComponent<UIPanel>().depth = UI_Faction.self.transform.GetComponent<UIPanel>().depth + 2;
            }

            // Both child panels are drawn one step above the dialog's own panel so they stay on
            // top of its background.
            panel_Share.depth = this.gameObject.transform.GetComponent<UIPanel>().depth + 1;
            panel_PlayerInfo.depth = this.gameObject.transform.GetComponent<UIPanel>().depth + 1;

            list_SharePanel.Clear();
            list_SharePanel.Add(panel_AQ);
            list_SharePanel.Add(panel_DayMatch);
            list_SharePanel.Add(panel_FastMatch);
            list_SharePanel.Add(panel_FishBOSS);
            list_SharePanel.Add(panel_Gold);
            list_SharePanel.Add(panel_RedPacket);
            list_SharePanel.Add(panel_finger);
            list_SharePanel.Add(panel_Chest);
            list_SharePanel.Add(panel_ClubDice);
            list_SharePanel.Add(panel_ClubMain);
            list_SharePanel.Add(panel_MinweDouble);

            // Platform id is compared as a string: "1" shows one QR texture and "2" the other. Any
            // other id leaves both as they were.
            if (BY_GlobalData.g_pid == 1 + "")
            {
                tex_QRCode_QQ.gameObject.SetActive(true);
                tex_QRCode_WX.gameObject.SetActive(false);
            }
            else if (BY_GlobalData.g_pid == 2 + "")
            {
                tex_QRCode_QQ.gameObject.SetActive(false);
                tex_QRCode_WX.gameObject.SetActive(true);
            }

            // Default state of the group button is enabled; SetInterfaceShow may switch it to grey
            // for sources already shared to a group.
            spr_Group_Gray.gameObject.SetActive(false);
            spr_Group_NoGray.gameObject.SetActive(true);

            SetUserInfo();
            SetButtonShow();
            SetInterfaceShow();

            base.ShowUI(objEx);
        }
        /// <summary>
        /// 设置玩家信息
        /// </summary>
        public void SetUserInfo()
        {
            tex_Head.mainTexture = UI_Lb_Top.self.tex_RoleHead.mainTexture;
            lab_Name.text = UI_Lb_Top.self.lab_Name.text;
            GameTools.SetLabText_LimitW(lab_Name, 205, 180);
            lab_ID.text = TextLib.GetText("alert_573") + BY_GlobalData.GetIdAndServerPlatformNoStr(BY_GlobalData.m_iUserId.ToString());
            if (BY_GlobalData.g_iGender == 0)
            {
                PicLib.SetUISpriteByNum(spr_Sex, "by_lobby_rank_male", false);
            }
            else
            {
                PicLib.SetUISpriteByNum(spr_Sex, "by_lobby_rank_female", false);
            }
        }

        /// <summary>
        /// Lays out the capture area for openExParam[0] and fills the selected sub-panel. Each
        /// source reads different array slots, so callers must pass at least as many entries as its
        /// branch indexes. Most branches also grey or enable the group button from that source's
        /// own static isShareZone flag.
        /// </summary>
        public void SetInterfaceShow()
        {
            int shareAct = openExParam[0];
            SelectPanel(shareAct);

            //截图要调整的部分如下
            if (shareAct == UI_GameShare.act_MinerDouble)
            {
                tex_Head.transform.localPosition = new Vector3(-293, 120, 0);
                tm_MainInfo.localPosition = new Vector3(-189, 0, 0);
                lab_extInfo.gameObject.SetActive(false);
                tex_Head.gameObject.SetActive(true);
                spr_BlackBg.gameObject.SetActive(false);
            }
            else
            {
                tex_Head.transform.localPosition = new Vector3(-103, 120, 0);
                tm_MainInfo.localPosition = new Vector3(2, 0, 0);
                tex_QRCode_QQ.transform.localPosition = new Vector3(131, 121, 0);
                tex_QRCode_WX.transform.localPosition = new Vector3(131, 121, 0);

                lab_extInfo.gameObject.SetActive(true);
                tex_Head.gameObject.SetActive(true);
                spr_BlackBg.gameObject.SetActive(true);
            }
            //活动
            if (shareAct == UI_GameShare.act_FishHunterMillionaire)
            {

            }
            else if (shareAct == UI_GameShare.act_FishBOSS)
            {
                if (isShareZone_Boss)
                {
                    spr_Group_Gray.gameObject.SetActive(true);
                    spr_Group_NoGray.gameObject.SetActive(false);
                }
                else
                {
                    spr_Group_Gray.gameObject.SetActive(false);
                    spr_Group_NoGray.gameObject.SetActive(true);
                }
                // Reads the level from the in-game player node, so this source expects to be
                // opened during a game.
                lb_PlayerLv.text = "LV." + myGamePlayNode.m_iCurExpLevel;

                if (openExParam[2] > 0)
                {
                    Screenshot_bg_Tex.mainTexture = AssetUtil.GetAsset(0, "Textures/by_fx_boss3", true) as Texture;
                    string[] gunInfoArr = GameTools.GetGoodsInfoStrArrByNumId(608);
                    PicLib.SetUISpriteByNum(spr_FishBossGunIcon, gunInfoArr[1], false);
                    lb_FastMatchGunNum.text = "*" + openExParam[2];
                }
                else
                {
                    Screenshot_bg_Tex.mainTexture = AssetUtil.GetAsset(0, "Textures/by_fx_boss3", true) as Texture;
                    string[] gunInfoArr = GameTools.GetGoodsInfoStrArrByNumId(607);
                    PicLib.SetUISpriteByNum(spr_FishBossGunIcon, gunInfoArr[1], false);
                    lb_FastMatchGunNum.text = "*" + openExParam[3];
                }
                Screenshot_bg_Tex.color = new Color(1, 1, 1);
            }
            else if (shareAct == UI_GameShare.act_FastMatch)
            {
                if (UI_FastMatchResult.isShareZone)
                {
                    spr_Group_Gray.gameObject.SetActive(true);
                    spr_Group_NoGray.gameObject.SetActive(false);
                }
                else
                {
                    spr_Group_Gray.gameObject.SetActive(false);
                    spr_Group_NoGray.gameObject.SetActive(true);
                }

                lb_PlayerLv.text = "LV." + myGamePlayNode.m_iCurExpLevel;
                Screenshot_bg_Tex.mainTexture = AssetUtil.GetAsset(0, "Textures/share_fastmatch_win", true) as Texture;
                Screenshot_bg_Tex.color = new Color(1f, 1f, 1f);

                // Rank 1, 2 and 3 choose different rank sprites; any other value leaves the
                // previous sprite in place.
                if (openExParam[1] == 1)
                {
                    PicLib.SetUISpriteByNum(spr_FastMatchRank, "by_fx_yx_gj", false);
                }
                else if (openExParam[1] == 2)
                {
                    PicLib.SetUISpriteByNum(spr_FastMatchRank, "by_fx_yx_yj", false);
                }
                else if (openExParam[1] == 3)
                {
                    PicLib.SetUISpriteByNum(spr_FastMatchRank, "by_fx_yx_jj", false);
                }

                // The award icon is the second field of the goods info for the id in
                // openExParam[2], and the count comes from [3].
                string[] gunInfoArr = GameTools.GetGoodsInfoStrArrByNumId(openExParam[2]);
                PicLib.SetUISpriteByNum(spr_FastMatchAwardIcon, gunInfoArr[1], false);
                lb_FastMatchAwardNum.text = "*" + openExParam[3];
            }
            else if (shareAct == UI_GameShare.act_RedPacket)
            {
                // Red packet and several club/miner sources read the lobby player node's level
                // instead of the game node's.
                lb_PlayerLv.text = "LV." + (GDUtil.myPlay as BY_LbPlayerNode).m_iBuYuLevel;
                Screenshot_bg_Tex.mainTexture = AssetUtil.GetAsset(0, "Textures/share_redpackage", true) as Texture;
                Screenshot_bg_Tex.color = new Color(1f, 1f, 1f);
                lb_RedPacketAmount.text = "*" + openExParam[1];
            }
            else if (shareAct == UI_GameShare.act_Aquarium)
            {
                if (AQ_Share.isShareZone)
                {
                    spr_Group_Gray.gameObject.SetActive(true);
                    spr_Group_NoGray.gameObject.SetActive(false);
                }
                else
                {
                    spr_Group_Gray.gameObject.SetActive(false);
                    spr_Group_NoGray.gameObject.SetActive(true);
                }
                

                BY_LbPlayerNode player2 = GDUtil.myPlay as BY_LbPlayerNode;
                lb_PlayerLv.text = "LV." + player2.m_iBuYuLevel;
                // The background is the texture already held by the aquarium share screen, so
                // AQ_Share.self must exist.
                Screenshot_bg_Tex.mainTexture = AQ_Share.self.gameText.mainTexture;
                Screenshot_bg_Tex.color = new Color(1f, 1f, 1f);
            }
            else if (shareAct == UI_GameShare.act_MinerPass)
            {
                if (UI_MinerWin.isShareZone)
                {
                    spr_Group_Gray.gameObject.SetActive(true);
                    spr_Group_NoGray.gameObject.SetActive(false);
                }
                else
                {
                    spr_Group_Gray.gameObject.SetActive(false);
                    spr_Group_NoGray.gameObject.SetActive(true);
                }
                BY_LbPlayerNode player2 = GDUtil.myPlay as BY_LbPlayerNode;
                lb_PlayerLv.text = "LV." + player2.m_iBuYuLevel;
                Screenshot_bg_Tex.mainTexture = UI_MinerWin.self.texture_Game.mainTexture;
                Screenshot_bg_Tex.color = new Color(1f, 1f, 1f);
            }
            else if (shareAct == UI_GameShare.act_DailyMatch)
            {
                // If the daily-match result screen exists, the level comes from the game node and
                // its isShareZone flag decides the group button. Otherwise the lobby level is used
                // and the button keeps the default set in ShowUI.
                if (UI_DailyMatchResult.self != null)
                {
                    if (UI_DailyMatchResult.isShareZone)
                    {
                        spr_Group_Gray.gameObject.SetActive(true);
                        spr_Group_NoGray.gameObject.SetActive(false);
                    }
                    else
                    {
                        spr_Group_Gray.gameObject.SetActive(false);
                        spr_Group_NoGray.gameObject.SetActive(true);
                    }
                    lb_PlayerLv.text = "LV." + myGamePlayNode.m_iCurExpLevel;
                }
                else
                {
                    BY_LbPlayerNode player2 = GDUtil.myPlay as BY_LbPlayerNode;
                    lb_PlayerLv.text = "LV." + player2.m_iBuYuLevel;
                }

                Screenshot_bg_Tex.mainTexture = AssetUtil.GetAsset(0, "Textures/by_fx_mrs", true) as Texture;
                Screenshot_bg_Tex.color = new Color(1, 1, 1);

                // Mode 0 shows a score from [2]. Mode 1 shows goods [2] with count [3] shortened
                // by NumberAbbreviation, for example 30000 shown as "3w".
                if (openExParam[1] == 0)
                {
                    tm_JF.gameObject.SetActive(true);
                    tm_DayAward.gameObject.SetActive(false);
                    lab_DayScore.text = openExParam[2] + "";
                }
                else if (openExParam[1] == 1)
                {
                    tm_JF.gameObject.SetActive(false);
                    tm_DayAward.gameObject.SetActive(true);
                    GameTools.SetGoodsIconUISprite(spr_DayIcon, openExParam[2], false);
                    lab_DayCount.text = NumberAbbreviation(openExParam[3]);
                }
            }
            else if (shareAct == UI_GameShare.act_finger)
            {
                if (UI_ShowAwardUI04.isShareZone)
                {
                    spr_Group_Gray.gameObject.SetActive(true);
                    spr_Group_NoGray.gameObject.SetActive(false);
                }
                else
                {
                    spr_Group_Gray.gameObject.SetActive(false);
                    spr_Group_NoGray.gameObject.SetActive(true);
                }
                lb_PlayerLv.text = "LV." + myGamePlayNode.m_iCurExpLevel;
                Screenshot_bg_Tex.mainTexture = AssetUtil.GetAsset(0, "Textures/by_fx_littlegame2_", true) as Texture;
                Screenshot_bg_Tex.color = new Color(1, 1, 1); ;

                // Finger game: [1] is the gold added and [2]/[3] fill the play count line, for
                // example {14, 500, 2, 5} shows "500" and "2/5".
                lab_AddGold_finger.text = openExParam[1] + "";
                lab_FingerTime.text = "猜拳次数 " + openExParam[2] + "/" + openExParam[3];
            }
            else if (shareAct == UI_GameShare.act_Chest)
            {
                if (UI_ShowAwardUI04.isShareZone)
                {
                    spr_Group_Gray.gameObject.SetActive(true);
                    spr_Group_NoGray.gameObject.SetActive(false);
                }
                else
                {
                    spr_Group_Gray.gameObject.SetActive(false);
                    spr_Group_NoGray.gameObject.SetActive(true);
                }
                lb_PlayerLv.text = "LV." + myGamePlayNode.m_iCurExpLevel;
                Screenshot_bg_Tex.mainTexture = AssetUtil.GetAsset(0, "Textures/by_fx_littlegame3_", true) as Texture;
                Screenshot_bg_Tex.color = new Color(1, 1, 1); ;

                // Chest: [1] and [2] are joined with a plus sign, and [3]/[4] fill the open count.
                lab_AddGold_Chest.text = openExParam[1] + "+" + openExParam[2];
                lab_ChestTime.text = "开箱次数 " + openExParam[3] + "/" + openExParam[4];
            }
            else if (shareAct == UI_GameShare.act_ClubDice)
            {
                if (UI_FactionDice.isShareZone)
                {
                    spr_Group_Gray.gameObject.SetActive(true);
                    spr_Group_NoGray.gameObject.SetActive(false);
                }
                else
                {
                    spr_Group_Gray.gameObject.SetActive(false);
                    spr_Group_NoGray.gameObject.SetActive(true);
                }

                BY_LbPlayerNode player2 = GDUtil.myPlay as BY_LbPlayerNode;
                lb_PlayerLv.text = "LV." + player2.m_iBuYuLevel;
                // Uses the dice screen's own texture dimmed to 70% grey, unlike the other sources
                // that use full white.
                Screenshot_bg_Tex.mainTexture = UI_FactionDice.self.gameText.mainTexture;
                Screenshot_bg_Tex.color = new Color(0.7f, 0.7f, 0.7f);

                lab_AddGold_Dice.text = "*" + openExParam[1];
            }
            else if (shareAct == UI_GameShare.act_ClubMain)
            {
                if (UI_Faction.isShareZone)
                {
                    spr_Group_Gray.gameObject.SetActive(true);
                    spr_Group_NoGray.gameObject.SetActive(false);
                }
                else
                {
                    spr_Group_Gray.gameObject.SetActive(false);
                    spr_Group_NoGray.gameObject.SetActive(true);
                }

                BY_LbPlayerNode player2 = GDUtil.myPlay as BY_LbPlayerNode;
                lb_PlayerLv.text = "LV." + player2.m_iBuYuLevel;
                Screenshot_bg_Tex.mainTexture = AssetUtil.GetAsset(0, "Textures/by_fx_club", true) as Texture;
				Screenshot_bg_Tex.color = new Color(1,1,1); ;

                // Club labels come from global club data. The admin name shown is the one cached
                // on UI_Faction and is cut to width by SetLabText_LimitW.
                lab_ClubID.text = BY_GlobalData.GetIdAndServerPlatformNoStr(BY_GlobalData.club_Self.id.ToString());
                lab_ClubName.text = BY_GlobalData.club_Self.name_Club;
                CPrint.printString("UI_GameShare name_Admin : " + BY_GlobalData.club_Self.name_Admin);
                lab_Admin.text = "会长大人：" + UI_Faction.name_Admin;
                GameTools.SetLabText_LimitW(lab_Admin, 165, 150);
            }
            else if (shareAct == UI_GameShare.act_MinerDouble)
            {
                if (UI_MinerDoubleWin.isShareZone)
                {
                    spr_Group_Gray.gameObject.SetActive(true);
                    spr_Group_NoGray.gameObject.SetActive(false);
                }
                else
                {
                    spr_Group_Gray.gameObject.SetActive(false);
                    spr_Group_NoGray.gameObject.SetActive(true);
                }

                BY_LbPlayerNode player2 = GDUtil.myPlay as BY_LbPlayerNode;
                lb_PlayerLv.text = "LV." + player2.m_iBuYuLevel;
                Screenshot_bg_Tex.mainTexture = AssetUtil.GetAsset(0, "Textures/by_fx_doublematch", true) as Texture;
                Screenshot_bg_Tex.color = new Color(1, 1, 1);

                // selfPosIndex 0 puts head 0 in the winner slot and head 1 in the other. Any other
                // value swaps them. The cast requires the current miner UI to be a UI_MinerDouble.
                if (BY_MinerGame.GetInstance().selfPosIndex == 0)
                {
                    text_Head_Win.mainTexture = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[0].tex_RoleHead.mainTexture;
                    lab_Name_Win.text = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[0].lb_Name.text;
                    lab_Fen_Win.text = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[0].lb_Score.text;
                    text_Head_Low.mainTexture = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[1].tex_RoleHead.mainTexture;
                    lab_Name_low.text = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[1].lb_Name.text;
                    lab_Fen_low.text = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[1].lb_Score.text;
                }
                else
                {
                    text_Head_Win.mainTexture = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[1].tex_RoleHead.mainTexture;
                    lab_Name_Win.text = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[1].lb_Name.text;
                    lab_Fen_Win.text = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[1].lb_Score.text;
                    text_Head_Low.mainTexture = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[0].tex_RoleHead.mainTexture;
                    lab_Name_low.text = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[0].lb_Name.text;
                    lab_Fen_low.text = (UI_MinerBase.GetInstance() as UI_MinerDouble).playerHeadArr[0].lb_Score.text;
                }

            }
        }

        /// <summary>
        /// Turns on the one content panel that matches the source and turns off the other ten.
        /// Sources with no panel, such as act_MinerPass, leave all eleven hidden.
        /// </summary>
        private void SelectPanel(int selectAct)
        {
            panel_RedPacket.gameObject.SetActive(selectAct == UI_GameShare.act_RedPacket);
            panel_FastMatch.gameObject.SetActive(selectAct == UI_GameShare.act_FastMatch);
            panel_AQ.gameObject.SetActive(selectAct == UI_GameShare.act_Aquarium);
            panel_DayMatch.gameObject.SetActive(selectAct == UI_GameShare.act_DailyMatch);
            panel_FishBOSS.gameObject.SetActive(selectAct == UI_GameShare.act_FishBOSS);
            panel_Gold.gameObject.SetActive(selectAct == UI_GameShare.act_FishHunterMillionaire);
            panel_finger.gameObject.SetActive(selectAct == UI_GameShare.act_finger);           
            panel_Chest.gameObject.SetActive(selectAct == UI_GameShare.act_Chest);
            panel_ClubDice.gameObject.SetActive(selectAct == UI_GameShare.act_ClubDice);
            panel_ClubMain.gameObject.SetActive(selectAct == UI_GameShare.act_ClubMain);
            panel_MinweDouble.gameObject.SetActive(selectAct == UI_GameShare.act_MinerDouble);
        }

        /// <summary>
        /// Close and the two share buttons are handled here. A share click works out the
        /// destination, hides the chrome, tilts and enlarges the content, then starts the capture.
        /// CallBack_Share undoes the layout changes.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (go == btn_Close.gameObject)
            {
                HandleClose();
            }
            else if (go == btn_Share_Conversation.gameObject ||
              go == btn_Share_Group.gameObject)
            {
                // A grey group button means this source was already shared to a group, so the
                // click is ignored before any state changes.
                if (go == btn_Share_Group.gameObject && spr_Group_Gray.gameObject.activeSelf == true)
                {
                    CPrint.printString("UI_GameShare 已经分享到空间或朋友圈");
                    return;
                }
            
                isPressShare = true;
                int shareTo_Local = 0;
                // Platform id and button give both codes. Platform "1": conversation is 0/0 and
                // group is 1/1. Platform "2": conversation is 2/0 and group is 3/1. On any other
                // platform both stay 0.
                if (BY_GlobalData.g_pid == 1 + "" && go == btn_Share_Conversation.gameObject)
                {
                    shareTo = 0;
                    shareTo_Local = 0;
                }
                else if (BY_GlobalData.g_pid == 1 + "" && go == btn_Share_Group.gameObject)
                {
                    shareTo = 1;
                    shareTo_Local = 1;
                }
                else if (BY_GlobalData.g_pid == 2 + "" && go == btn_Share_Conversation.gameObject)
                {
                    shareTo = 2;
                    shareTo_Local = 0;
                }
                else if (BY_GlobalData.g_pid == 2 + "" && go == btn_Share_Group.gameObject)
                {
                    shareTo = 3;
                    shareTo_Local = 1;
                }

                shareToType = shareTo_Local;

                //save screenshot start
                float scaleW = BY_GlobalData.w_Screen * 1.0f / 1200;
                float scaleH = BY_GlobalData.h_Screen * 1.0f / 720;
                float scale = Mathf.Min(scaleW, scaleH);
                // Screen.width / 2 is integer division, so an odd width drops half a pixel before
                // the float math.
                float left = (Screen.width / 2) - (1000f * scale) / 2 - 8 * scale;
                float top = (Screen.height / 2) - (562 * scale) / 2 + 12 * scale;
                float w = 1000f * scale;
                float h = 562 * scale;
                //save screenshot end
                //隐藏分享图标 分享背景 分享窗口 分享关闭按钮
                spr_BieZhen.gameObject.SetActive(false);
                tm_ShareBg.gameObject.SetActive(false);
                panel_Share.gameObject.SetActive(false);


                // The frame and every content panel get the same tilt of -1.4 degrees, double
                // scale and x offset of 8, so they stay aligned in the image.
                spr_ShareBg2.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -1.4f));
                spr_ShareBg2.transform.localScale = Vector3.one * 2;
                spr_ShareBg2.transform.localPosition = new Vector3(8, 0, 0);

                btn_Close.gameObject.SetActive(false);
                SetPosAndScaleAndRota(new Vector3(0, 0, -1.4f), new Vector3(8, 0, 0), Vector3.one * 2);
                // The file name joins the source number and a literal "1"; source 5 gives
                // "GameShareAct_51.png".
                string name = ScreenCapture.GetScreenCaptureSavePath() + "GameShareAct_" + openExParam[0] + "1" + ".png";
                Rect rect = new Rect(left, top, w, h);
                // CallBack_Share is passed as the completion callback, so the layout stays in
                // capture mode until it fires.
                GameShare.Share_PhotoMessage(1, shareTo_Local, tex_ShareScreenshot, rect, CallBack_Share, 5, name, false);
            }
        }

        /// <summary>
        /// Applies the same rotation, local position and scale to every panel in list_SharePanel.
        /// ShowUI must have filled the list first, or nothing moves.
        /// </summary>
        private void SetPosAndScaleAndRota(Vector3 rotaValue, Vector3 pos, Vector3 scaleValue)
        {
            for (int i = 0; i < list_SharePanel.Count; i++)
            {
                list_SharePanel[i].transform.localRotation = Quaternion.Euler(rotaValue);
                list_SharePanel[i].transform.localPosition = pos;
                list_SharePanel[i].transform.localScale = scaleValue;
            }
        }

        /// <summary>
        /// Reports a decline if no share button was pressed. For the red packet and fast match
        /// sources it shows or hides the award tip on their result screens by isGetAward. It then
        /// hides this dialog.
        /// </summary>
        public void HandleClose()
        {
            if (isPressShare == false)
            {
                HandleNotShare(openExParam[0]);
            }

            //红包情况特殊，只在分享成功后领取
            if (openExParam[0] == act_RedPacket)
            {
                // These branches need the matching result screen's self to exist, since they write
                // to its tip label directly.
                if (isGetAward == 0)
                {
                    UI_ShowAwardUI03.self.lb_AwardTips.gameObject.SetActive(false);
                }
                else
                {
                    UI_ShowAwardUI03.self.lb_AwardTips.gameObject.SetActive(true);
                }
            }
            else if (openExParam[0] == UI_GameShare.act_FastMatch)
            {
                if (isGetAward == 0)
                {
                    UI_FastMatchResult.self.lb_AwardTips.gameObject.SetActive(false);
                }
                else
                {
                    UI_FastMatchResult.self.lb_AwardTips.gameObject.SetActive(true);
                }
            }
           
            UIManager.HideUI(UI_Id.UIId_GameShare);
        }

        public void CallBack(byte[] data)
        {
        }

        /// <summary>
        /// Runs after the capture finishes. When the share award switch is 1 and today's count is 0
        /// to 4, closing is blocked and SendShareAward runs 4 seconds later. Otherwise success is
        /// reported at once with getAward 0. The layout is restored in every case.
        /// </summary>
        public void CallBack_Share(byte[] data)
        {
            if (GameSet.shareAwardOpen == 1)
            {
                if (BY_GlobalData.todayShareTimes < 5 && BY_GlobalData.todayShareTimes >= 0)
                {
                    isAllowClose = false;
                    // Invoke finds the method by its name string, so renaming SendShareAward stops
                    // this call without a compile error.
                    Invoke("SendShareAward", 4f);
                }
                else
                {
                    isShareSucc = 1;
                    SendGetShareAward(1, isShareSucc, shareTo, openExParam[0], 0);
                }
            }
            //showAward offset start
            spr_ShareBg2.transform.localRotation = Quaternion.identity;
            spr_ShareBg2.transform.localScale = Vector3.one;
            spr_ShareBg2.transform.localPosition = new Vector3(8, 122, 0);
            spr_BieZhen.gameObject.SetActive(true);
            tm_ShareBg.gameObject.SetActive(true);
            panel_Share.gameObject.SetActive(true);
            btn_Close.gameObject.SetActive(true);
            SetPosAndScaleAndRota(Vector3.zero, new Vector3(8, 122, 0), Vector3.one);
			//showAward offset end
        }

        /// <summary>
        /// Sets button icons and labels for platform id "1" or "2". Other ids keep whatever sprites
        /// the prefab had.
        /// </summary>
        public void SetButtonShow()
        {
            if (BY_GlobalData.g_pid == 1 + "")
            {
                PicLib.SetUISpriteByNum(spr_Conversation_Icon, "by_hy_yq_icon_qqhy");
                PicLib.SetUISpriteByNum(spr_Conversation_Lib, "by_kg_cccg_btn_xt_qqhy");
                PicLib.SetUISpriteByNum(spr_Group_Icon, "by_fx_qzone2");
                PicLib.SetUISpriteByNum(spr_Group_Lib, "by_kg_cccg_btn_xt_kj");
                PicLib.SetUISpriteByNum(spr_Group_NoIcon, "by_fx_qzone2");
                PicLib.SetUISpriteByNum(spr_Group_NoLib, "by_kg_cccg_btn_xt_kj");
            }
            else if (BY_GlobalData.g_pid == 2 + "")
            {
                PicLib.SetUISpriteByNum(spr_Conversation_Icon, "by_hy_yq_icon_wxhy");
                PicLib.SetUISpriteByNum(spr_Conversation_Lib, "by_kg_cccg_btn_xt_wxhy");
                PicLib.SetUISpriteByNum(spr_Group_Icon, "by_lobby_hd_fhb-icon");
                PicLib.SetUISpriteByNum(spr_Group_Lib, "by_kg_cccg_btn_xt_pyq");
                PicLib.SetUISpriteByNum(spr_Group_NoIcon, "by_lobby_hd_fhb-icon");
                PicLib.SetUISpriteByNum(spr_Group_NoLib, "by_kg_cccg_btn_xt_pyq");
            }

        }

        /// <summary>
        /// 处理分享结果     ------0  分享成功     1  分享失败
        /// </summary>
        /// <param name="result"></param>
        public static void HandleShareResult(int result)
        {
            // A successful group share greys this dialog's group button and sets every source's
            // isShareZone flag, so each later opening shows the group button greyed. The club
            // flags are set only when the dialog holds that source.
            if (result == 0 &&
                shareToType == 1)
            {
                if (self != null)
                {
                    self.spr_Group_Gray.gameObject.SetActive(true);
                    self.spr_Group_NoGray.gameObject.SetActive(false);

                    if (self.openExParam[0] == UI_GameShare.act_ClubMain)
                    {
                        UI_Faction.isShareZone = true;
                    }
                    else if (self.openExParam[0] == UI_GameShare.act_ClubDice)
                    {
                        UI_FactionDice.isShareZone = true;
                    }
                }
                
                UI_FastMatchResult.isShareZone = true;
                UI_DailyMatchResult.isShareZone = true;
                AQ_Share.isShareZone = true;
                UI_ShowAwardUI04.isShareZone = true;
                UI_MinerWin.isShareZone = true;
                isShareZone_Boss = true;
                UI_MinerDoubleWin.isShareZone = true;
            }

            Debug.Log("UI_GameShare GameSet.shareAwardOpen=" + GameSet.shareAwardOpen + ",GameSet.isSendShareAward=" + GameSet.isSendShareAward + ",GameShare.fromAct=" + GameShare.fromAct);

            // Returns early when the award switch is 1, when sending is off, or when
            // GameShare.fromAct is not 1. With the switch at 1, CallBack_Share does the reporting
            // instead.
            if (GameSet.shareAwardOpen == 1 || GameSet.isSendShareAward == 0 || GameShare.fromAct != 1)    //只有通用分享的才会有分享奖励
            {
                return;
            }

			
            // Failure: if the dialog is active it is reported with the dialog's destination and
            // source. Otherwise it is reported as act_OtherShare with destination 0 or 2 by
            // platform.
            if (result == 1)
            {
                if (self != null && self.gameObject.activeSelf == true)
                {
                    SendGetShareAward(1, 0, GetInstance().shareTo, GetInstance().openExParam[0], 0);
                }
                else//在大厅的时候
                {
                    if (BY_GlobalData.g_pid == 1+"")//QQ
                    {
                        SendGetShareAward(1, 0, 0, act_OtherShare, 0);
                    }
                    else if (BY_GlobalData.g_pid == 2 + "")//微信
                    {
                        SendGetShareAward(1, 0, 2, act_OtherShare, 0);
                    }
                }
            }
            else if (result == 0)
            {
                // Success with no active dialog is counted as act_OtherShare. getAward is 1 only
                // while today's share count is 0 to 4, so the fifth counted share and later ones
                // ask for no award.
                if (self == null || self.gameObject.activeSelf == false)
                {
                    CPrint.printString("UI_GameShare 消息分享成功");
                    isShareSucc = 1;

                    if (BY_GlobalData.g_pid == 1+"")
                    {
                        if (BY_GlobalData.todayShareTimes < 5 && BY_GlobalData.todayShareTimes >= 0)
                        {
                            SendGetShareAward(1, 1, 0, act_OtherShare, 1);
                        }
                        else
                        {
                            SendGetShareAward(1, 1, 0, act_OtherShare, 0);
                        }
                    }
                    else if (BY_GlobalData.g_pid == 2 + "")//微信
                    {
                        if (BY_GlobalData.todayShareTimes < 5 && BY_GlobalData.todayShareTimes >= 0)
                        {
                            SendGetShareAward(1, 1, 2, act_OtherShare, 1);
                        }
                        else
                        {
                            SendGetShareAward(1, 1, 2, act_OtherShare, 0);
                        }
                    }
                    return;
                }

                // With an active dialog an award is asked only when isGetAward is 1. The aquarium
                // source is gated by its own AQShareAward flag being 0, and the other sources by
                // today's count being 0 to 4.
                int getAward_Local = 0;
                if (isGetAward == 1)
                {
                    if (GetInstance().openExParam[0] != act_Aquarium)
                    {
                        if (BY_GlobalData.todayShareTimes < 5 && BY_GlobalData.todayShareTimes >= 0)
                        {
                            getAward_Local = 1;
                        }
                    }
                    else if (GameRedPointAndReSendAct.AQShareAward == 0)
                    {
                        getAward_Local = 1;
                    }
                }
                isShareSucc = 1;
                SendGetShareAward(1, isShareSucc, GetInstance().shareTo, GetInstance().openExParam[0], getAward_Local);
                // The push-share source also triggers the red packet share message after the award
                // request.
                if (self.openExParam[0] == act_Share_tuiguang)
                {
                    ShareNetSender.Send_shareRedPacket();
                }
            }
        }

        /// <summary>
        /// 处理不分享     ------0 大厅分享 
        /// </summary>
        /// <param name="act"></param>
        public static void HandleNotShare(int act)
        {
            SendGetShareAward(0, 0, 0, act, 0);
        }

        /// <summary>
        /// Delayed target of CallBack_Share. It marks success and passes isGetAward as the getAward
        /// flag, so the request asks for an award only while that flag is 1.
        /// </summary>
        public void SendShareAward()
        {
            isShareSucc = 1;
            SendGetShareAward(1, isShareSucc, shareTo, openExParam[0], isGetAward);
        }

        /// <summary>
        /// Integer division by 10000: 25000 gives 2 and returns "2w", 9999 gives 0 and returns
        /// "9999". Negative inputs always return the plain number.
        /// </summary>
        public string NumberAbbreviation(int number)
        {
            var w = number / 10000;
            if (w >= 1)
            {
                return w + "w";
            }
            else
            {
                return number.ToString();
            }
        }

        private void LabReadMoreFormLib() //background change
        {
            // Does nothing unless the base class flag isReadFromLib is true.
            if (isReadFromLib == false)
            {
                return;
            }

            GameTools.SetPicUISprite(spr_FastMatchAwardBg, "by_fx_yx_jl", false);
            GameTools.SetPicUISprite(spr_FastMatchAwardBg, "by_fx_yx_jl", false);

        }

        /// <summary>
        /// 更新成就分享
        /// 分享成功则将分享完成加1
        /// </summary>
        public static void UpDateShareTask()
        {
			Task.AddTaskTimes(Task.T_ShareGame_times, 1, null);
            #region Customize UpDateShareActivity
            CustomizeActivityManage.UpdateActivityProgress(BY_CustomizeActivityData.ActivityType.CA_Share, 1);
            #endregion

            BY_GlobalData.todayShareTimes++;

            if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
            {
                BY_OperationPanel.RefreshAutoSendFireTime();
            }
        }

        /// <summary>
        /// Builds the 202 request and picks the transport by game state: HTTP in the lobby, or the
        /// dispatcher with the fish HTTP key in a game. In any other state nothing is sent.
        /// </summary>
        public static void SendGetShareAward(int isShare, int isSucc, int shareTo, int shareFrom, int getAward)
        {
            CPrint.printString("UI_GameShare SendMsg---SendGetShareAward isShare=" + isShare + ",isSucc=" + isSucc + "shareTo=" + shareTo + ",shareFrom=" + shareFrom + ",getAward=" + getAward);
            MsgGetShareAwardReqDef reqDef = new MsgGetShareAwardReqDef();
            reqDef.isShare = isShare;
            reqDef.isSucc = isSucc;
            reqDef.shareTo = shareTo;
            reqDef.shareFrom = shareFrom;
            reqDef.getAward = getAward;
            if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
            {
                BY_LbHttpMsgReq.HttpSendMsg(202, reqDef, true);
            }
            else if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
            {
                DispatcherUtil.SendMsg(202, reqDef, ((BY_GameGlobalParam)GDUtil.globalParams).m_strFishHttpKey);
            }
        }

        /// <summary>
        /// Parses a 202 reply: an int result, and when it is 0 an int count followed by that many
        /// id/count int pairs. Other types or null data are ignored. Items go to the lobby or game
        /// inventory, and a non-empty list opens the award screen.
        /// </summary>
        public static void HandleInfoRes(byte[] pMsg, int type)
        {
            if (type == 202 &&
                pMsg != null)
            {
                DataInputStream input = new DataInputStream(pMsg, 0);
                int result = input.ReadInt();
                CPrint.printString("UI_GameShare HandleInfoRes---BY_LbMsgType.HANDLE_SHARE_GET_AWARDresult=" + result);
                if (result == 0)
                {
                    int len = input.ReadInt();
                    CPrint.printString("UI_GameShare len = " + len);

                    // The award list starts null and grows one pair per loop. With a count of 0 it
                    // stays null and no award screen is opened.
                    int[][] list_Award = null;
                    for (int i = 0; i < len; i++)
                    {
                        int propId = input.ReadInt();
                        int propNum = input.ReadInt();
                        CPrint.printString("UI_GameShare propId:" + propId + ",propNum:" + propNum);

                        int[] params_Goods = { propId, propNum };
                        list_Award = Tools.addToIntArr2(list_Award, params_Goods);

						// Prop id 6 is also added to the aquarium fishCoin while the aquarium top
						// bar exists, so that bar shows the new total at once.
						if (AQ_Top.self != null &&
							propId == 6)
						{
							AQ_Aquarium.aquarium.fishCoin += propNum;
							AQ_Top.self.SetMoneyEtc(propId,AQ_Aquarium.aquarium.fishCoin);
						}

                    }

                    //奖励界面
                    if (len > 0)
                    {
                        UI_ShowAwardUI04.ExParam tempExParam = new UI_ShowAwardUI04.ExParam();
                        tempExParam.list_Award = list_Award;
                        tempExParam.fromType = UI_ShowAwardUI04.FromType.FromType_GameShareAward;
                        if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
                        {
                            GoodsNetSender.AddAward(list_Award, 1, true);
                        }
                        else if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
                        {
                            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
                            player.AddFishSceneGoods(list_Award);
                        }
                        UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, tempExParam, 0f, 0f);
                        // Clearing isGetAward here keeps the next share on this flag from asking
                        // for a second award until DestroyUI sets it again.
                        isGetAward = 0;
                    }

                    //定制活动领取
                    if (self != null && self.gameObject.activeSelf == true)
                    {
                        if (isShareSucc == 1)
                        {
                            UpDateShareTask();
                        }
                        
                        if (self.openExParam[0] == UI_GameShare.act_Aquarium)
                        {
                            GameRedPointAndReSendAct.AQShareAward = 1;
                        }

                        isShareSucc = 0;
                        self.isAllowClose = true;
                    }
                    else
                    {
                        if (isShareSucc == 1)
                        {
                            UpDateShareTask();
                        }

                        isShareSucc = 0;
                    }

                }
            }
        }


    }
}
