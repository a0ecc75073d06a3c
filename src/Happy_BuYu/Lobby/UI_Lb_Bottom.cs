/*
 * Builds and drives the lobby's bottom navigation bar. Awake picks which buttons take part for the
 * current build, lays them out left to right and publishes the instance through the static self,
 * which LoadUI, UpdateSysMsgCount and SetForgeTeachShowAndHide check before acting and which
 * DestroyUI clears. OnClick passes every press through two global gates and then sends it to one
 * panel through UIManager, after per-button function, guest, gun-level or time-of-day checks. The
 * Set...Tag methods switch badge sprites, some of which suppress each other, and ShowUI sets the
 * panel depth and can swap in library sprites.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using System;
using PokerCommon.Util;
using Sdk;
using Happy_BuYu.UITool;
using Happy_BuYus.Util;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 大厅背景页面下方功能导航
    /// </summary>
    public class UI_Lb_Bottom : BY_BasePanel {

        private const string TAG = "UI_Lb_Bottom ";
        private const string pfbName = "UI_Lb_Bottom";
        /// <summary>
        /// Assigned in Awake and reset to null in DestroyUI, so static callers can use a null check
        /// to tell whether the bar currently exists.
        /// </summary>
        public static UI_Lb_Bottom self;

        public UISprite root_LB;
        public UISprite root_AO;

        public UIButton btn_Activity;//活动 (1)
        public UISprite spr_Activity_finishTag;
        
        /// <summary>
        /// Buttons in left-to-right order for the layout pass in Awake. The first entry is the
        /// anchor and keeps its prefab x. Buttons never added here, such as activity, mail or
        /// go-play, keep their prefab positions.
        /// </summary>
        public List<UIButton> btnList = new List<UIButton>();
        public UIButton btn_Rank;//排行榜(2396)
        
        public UIButton btn_Faction;//工会 (1307)

        public UIButton btn_Bag;//背包 (1167)

        public UIButton btn_Forge;//强化(1231)
        
        public UIButton btn_GoPlay;//免费(1548)

        public UIButton btn_Friend;//邮箱（133）
        

        public UIButton btn_Up;//展开按钮(1)
        public UISprite spr_Up;

        public UIButton btn_Task;//任务 (1143)(1322)
        public UISprite spr_Task_finishTag;//任务有奖励可领取提示

        public UISprite spr_Bag_new;//蒙版任务

        public UIButton btn_Niudan;//牛蛋 (1334)
        public UISprite spr_niudan_finishTag;
        public UISprite spr_niudan_new;

        public UIButton btn_Mail;//邮件 (104)(1015)
        public UISprite spr_Mail_new;
        

        /// <summary>
        /// Taken from the bag button in Awake; PlayBagBtnScale depends on that button having an
        /// Animation component.
        /// </summary>
        Animation btn_Bag_Anim;//背包按键提示动画，用按扭自带的动画实现。


        public UIButton btn_Strengthen;//老虎机(1438)

        public UIButton btn_Skill;//技能 (1390)
        public UISprite spr_forge_teach_alert;//武器界面的蒙版，炮台不足时，得显示。

        //lib text belows
        public UISprite spr_activity_libpic;
        public UISprite spr_rank_libpic;
        public UISprite spr_faction_libpic;
        public UISprite spr_bag_libpic;
        public UISprite spr_forge_libpic;
        public UISprite spr_goplay_libpic;
        public UISprite spr_friend_libpic;
        public UISprite spr_task_libpic;
        public UISprite spr_niudan_libpic;
        #region new method

        public UISprite spr_haveApplyFriend_Tag;//申请好友出现的红点
        public UISprite spr_factionRedPocket_Tag;//工会红包提示红点
        public UISprite spr_faction_applyTag;//工会加入申请红点
        public override void Awake()
        {
            self = this;
            base.Awake();
            btn_Bag_Anim = btn_Bag.GetComponent<Animation>();
            // In the iOS audit build the faction and friend buttons are hidden and also left out
            // of btnList, so the layout below closes the gaps they would leave. In other builds
            // both are shown and take their slots between the others.
            if (BY_GlobalData.IsIosAuditVer())
            {
                btnList.Add(btn_Up);
                btnList.Add(btn_Rank);
                btnList.Add(btn_Forge);
                btnList.Add(btn_Bag);
                btnList.Add(btn_Task);
                btnList.Add(btn_Niudan);

                btn_Faction.gameObject.SetActive(false);
                btn_Friend.gameObject.SetActive(false);
            }
            else
            {
                btnList.Add(btn_Up);
                btnList.Add(btn_Rank);
                btnList.Add(btn_Forge);
                btnList.Add(btn_Friend);
                btnList.Add(btn_Bag);
                btnList.Add(btn_Faction);
                btnList.Add(btn_Task);
                btnList.Add(btn_Niudan);

                btn_Faction.gameObject.SetActive(true);
                btn_Friend.gameObject.SetActive(true);
            }
            // Each button is centred at the previous centre plus half of each sprite width plus a
            // gap. Widths are ints, so the halves round down. Example: anchor at x=0 with width
            // 100, next sprite width 80, gives 0+50+40+16=106.
            float posx = btnList[0].transform.localPosition.x;
            for (int i = 1; i < btnList.Count; i++)
            {
                Transform btn = btnList[i].transform;
                // Every button in btnList needs a child named "Sprite". Its width, not the button
                // collider, decides the spacing, and if the child is missing the GetComponent call
                // fails.
                UISprite btnSpr = btn.FindChild("Sprite").GetComponent<UISprite>();
                UISprite prevBtnSpr = btnList[i - 1].transform.FindChild("Sprite").GetComponent<UISprite>();
                posx += btnSpr.width / 2 + prevBtnSpr.width / 2;
                // Only the gap after the anchor button is 16; every later gap is 20.
                if (i == 1) { posx += 16; }
                else { posx += 20; }
                btn.localPosition = new Vector3(posx, btn.localPosition.y, btn.localPosition.z);
            }
            // The bar starts with the root_LB group visible and the root_AO group hidden.
            root_LB.gameObject.SetActive(true);
            root_AO.gameObject.SetActive(false);
        }

        #region 点击事件
        protected override void OnClick(GameObject go)
        {
            if (CPrint.isPrint)
            {
                Debug.Log("UI_Lb_Bottom OnClick() go=" + go.name + ",isOpenIng=" + GlobalVO.UIManager.isOpenIng + "," + BY_LbIslandPanel.isAllowOnClick() + "," + GlobalVO.UIManager.isAllowClickOpenUI);
            }
            // Clicks are ignored unless the island panel allows them, and also while UIManager
            // reports an opening in progress or the isAllowClickOpenUI flag is set.
            if (!BY_LbIslandPanel.isAllowOnClick()) {
                return;
            }
            if (GlobalVO.UIManager.isOpenIng || GlobalVO.UIManager.isAllowClickOpenUI) {
                return;
            }
            if (go == btn_Faction.gameObject)
            {
                // The function check runs before the guest check, so a guest only sees the guest
                // alert when the function is open.
                if (!FunctionControl.GetFunctionIsOpen("174", true)) return;
                if (BY_GlobalData.IsGuest())
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_621"));
                    return;
                }
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                Faction.SendMsg_GetSelfClub(true, false);
            }
            else if (go == btn_Bag.gameObject)
            {
                // The bag button toggles. If the bag panel exists and is active, the press hides
                // it without playing the click sound.
                if (UI_Bag.self != null && UI_Bag.self.gameObject != null && UI_Bag.self.gameObject.activeSelf) {
                    UI_Bag.self.HideUI();
                } else {
                    PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Bag, null);
                }                
            }
            else if (go == btn_Forge.gameObject)
            {
                BY_LbPlayerNode playerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;

                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                // The click sound plays before the check, so a refused press is still audible.
                // Players with a gun value below 1000 get an alert instead of the forge panel.
                if (playerNode.m_iGunBetValue < 1000)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_015"), string.Empty, null);
                    return;
                }
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_Forge, null);
            }
            else if (go == btn_GoPlay.gameObject) {
                if (!FunctionControl.GetFunctionIsOpen("203", true)) return;
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                // A game record is sent for the user before switching rooms, with the tag prefix
                // and a library text as its description.
                Happy_BuYus.Util.BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 132, TAG + TextLib.GetText("alert_242"));
                BY_LbChooseScenePanel.self.GotoRoom_GoPlay(true);
            }
            else if (go == btn_Friend.gameObject)
            {
                // Guests get an alert and never reach the friend panel.
                if (BY_GlobalData.IsGuest()) {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_318"));
                    return;
                }
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Friend, null);
            }
            else if (go == btn_Up.gameObject)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_BottomSettings, null);
            }
            else if (go == btn_Task.gameObject)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_DayTask, null);
            }
            else if (go == btn_Strengthen.gameObject)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_AO_Strengthen, null);
            }
            else if (go == btn_Skill.gameObject)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_AO_Skill, null);
            }

            else if (go == btn_Activity.gameObject)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_CustomizeActivity, 2);
            }
            else if (go == btn_Rank.gameObject) {
                if (!FunctionControl.GetFunctionIsOpen("172", true)) return;
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Rank, null);
            }
            else if (go == btn_Niudan.gameObject) {
                // The window is built from today's midnight on the server clock. The parsed
                // offsets are multiplied by 1000 before being added, giving a start at 01:00 and
                // an end at the next midnight.
                long curTime_Zone_20 = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);//今天的0点，用于推算。
                long curTime_beginMs_Zone_20 = curTime_Zone_20 + Tools.getTimeFromString("01:00:00") * 1000;//开始领取时间1点
                long curTime_endMs_Zone_20 = curTime_Zone_20 + Tools.getTimeFromString("24:00:00") * 1000;//领取具体领取时间段，24点结束
                long curTime_main = BY_GlobalData.GetServerTime();
                // Both ends are inclusive. A press at 00:30 server time is earlier than the 01:00
                // start, so the alert shows and nothing opens. A press at 13:00 passes.
                if (curTime_main < curTime_beginMs_Zone_20 || curTime_main > curTime_endMs_Zone_20)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_649"));
                    return;
                }
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_NiudanRank, null);
            }else if (go == btn_Mail.gameObject)
            {
                if (!FunctionControl.GetFunctionIsOpen("133", true)) return;
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_MGMessage, null);
            }
        }
        /// <summary>
        /// 截图后的处理
        /// </summary>
        /// <param name="data"></param>
        private void CallBack_ScreenCapture(byte[] data)
        {
            // Only the length of the captured data is logged, and only when printing is on.
            if (CPrint.isPrint) {
                Debug.Log("UI_Lb_Bottom data=" + data.Length);
            }
        }
        #endregion
        

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            // Clearing self lets LoadUI create the bar again later.
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // Lifts this panel one step above the mode-select frame sprite when it is not already
            // above it.
            if (UI_ModeSelect.self != null && UI_ModeSelect.self.spr_kuang != null && self.GetComponent<UIPanel>().depth<=UI_ModeSelect.self.spr_kuang.depth) {
                self.GetComponent<UIPanel>().depth = UI_ModeSelect.self.spr_kuang.depth + 1;
            }
            #region 以下纠正了侧边栏出现时，在王者排行榜上的深度。
            if (UI_RankingPanel.self != null) {
                gameObject.GetComponent<UIPanel>().depth = UI_RankingPanel.self.gameObject.GetComponent<UIPanel>().depth+1;
            }
            #endregion

            LabReadMoreFormLib();
            int depth = 28;//保证菜单在排行榜上。

            // This is the last depth assignment in ShowUI, so the panel always ends at depth 28
            // whatever the two checks above set.
            gameObject.GetComponent<UIPanel>().depth = depth;
        }
        public void OpenOrCloseLb_Bottom2UI() {
            // Opens the second bottom bar with an extra -20 argument when it is absent or
            // inactive, otherwise hides it. The spr_Up image is swapped so it matches the bar's
            // new state.
            if (UI_Lb_Bottom2.self == null || !UI_Lb_Bottom2.self.gameObject.activeSelf) {
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Lb_Bottom2, null, -20);
                GameTools.SetPicUISprite(spr_Up, "by_lobby_baseui_btn_zk2");
            } else {
                GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_Lb_Bottom2);
                GameTools.SetPicUISprite(spr_Up,"by_lobby_baseui_btn_zk1");
            }
        }
        /// <summary>
        /// 加載UI
        /// </summary>
        public static void LoadUI()
        {
            // Loading is skipped while an instance exists, which prevents a second bar from being
            // opened under the bottom anchor.
            if (self != null)
            {
                return;
            }

            GlobalVO.UIManager.OpenUI("-203", "UIPrefab/Lb_Bottom/" + pfbName, "Happy_BuYu.Lobby." + pfbName, "UI_Root/Camera_UI_Bg/BottomAnchor", "UI_Bg", null, 0, 0, 1);
        }
        /// <summary>
        /// 底部左侧老虎机标签主界面显示动画
        /// </summary>
        public void PlayMoveAnim()
        { 
        }

        public void PlayBagBtnScale()
        {
            btn_Bag_Anim.enabled = true;
            // Animation.Play does not rewind a clip that is already playing, so Stop comes first
            // to make each call restart the effect from the beginning.
            btn_Bag_Anim.Stop();
            btn_Bag_Anim.Play();
        }

        /// <summary>
        /// 任务是否領取
        /// </summary>
        /// <param name="isShow"></param>
        public void SetTaskGanAwardTag(bool isShow) {
            //存储本地数据 所有领取红点都将遵循该标准，只有有领取红点，就置1，没有领取，置0
            LocalData.SaveTaskRedPoint(isShow?1:0);
            // The saved flag and the visible dot change together, so the stored value always
            // matches what the bar shows.
            spr_Task_finishTag.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// 包內是否有新物品
        /// </summary>
        /// <param name="isShow">true:表示有,false:表示无</param>
        public void SetBagNewTag(bool isShow) {
            spr_Bag_new.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// 活动是否領取
        /// </summary>
        /// <param name="isShow"></param>
        public void SetActivityGanAwardTag(bool isShow)
        {
            spr_Activity_finishTag.gameObject.SetActive(isShow);
        }

        /// <summary>
        /// 牛蛋红包是否領取
        /// </summary>
        public void SetNiudanHaveLuckCoinTag()
        {
            BY_LbPlayerNode playerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;

            // The finish tag mirrors the player node's lucky-coin flag. When the flag is set, the
            // new tag is hidden so the two badges never show together.
            spr_niudan_finishTag.gameObject.SetActive(playerNode.isHaveLuckCoin);
            if (playerNode.isHaveLuckCoin == true) {
                spr_niudan_new.gameObject.SetActive(false);
            }
        }

        public void SetNiudanNewLuckCoinTag(bool isShow) {
            // The finish tag takes precedence. While it is visible, the new tag stays hidden
            // whatever isShow is, so SetNiudanHaveLuckCoinTag should run first to settle the
            // finish tag.
            if (spr_niudan_finishTag.gameObject.activeSelf)
            {
                spr_niudan_new.gameObject.SetActive(false);
            }
            else
            {
                spr_niudan_new.gameObject.SetActive(isShow);
            }
        }

        /// <summary>
        /// 设置好友申请
        /// </summary>
        /// <param name="isHave"></param>
        public void SetApplyFriendTag(bool isHave)
        {
            // The global flag is kept in step with the dot so other code can read the
            // pending-application state without this panel.
            BY_GlobalData.isHaveApply = isHave;
            spr_haveApplyFriend_Tag.gameObject.SetActive(isHave);
        }

        /// <summary>
        /// 设置工会红包
        /// </summary>
        /// <param name="isHave"></param>
        public void SetFactionRedPocket(bool isHave) {
            spr_factionRedPocket_Tag.gameObject.SetActive(isHave);
        }
        /// <summary>
        /// 设置工会申请
        /// </summary>
        /// <param name="isHave"></param>
        public void SetFactionApplyTag(bool isHave) {
            // The red-packet dot takes precedence. While it is active, the apply dot is forced
            // hidden whatever isHave is.
            if (spr_factionRedPocket_Tag.gameObject.activeSelf)
            {
                spr_faction_applyTag.gameObject.SetActive(false);
            }
            else
            {
                spr_faction_applyTag.gameObject.SetActive(isHave);
            }
        }

        /// <summary>
        /// 邮箱提示图标---根据本地数据来设置
        /// </summary>
        /// <param name="isHave"></param>
        public void SetMailTag(bool isHave) {
            spr_Mail_new.gameObject.SetActive(isHave);
            // The mail badge is mirrored onto the right-side bar when that panel exists.
            if (UI_Lb_Right.self != null)
            {
                UI_Lb_Right.self.spr_RedPoint_Mail.gameObject.SetActive(isHave);
            }
        }

        /// <summary>
        /// 更新邮箱
        /// </summary>
        /// <param name="isClose"></param>
        public static void UpdateSysMsgCount(bool isClose = false) {
            if (self != null)
            {
                int msgCount = UI_MGMessage.GetSysMsgCount();
                // The badge shows when system messages exist, or when a previous count is still
                // pending and the panel is not closing. Example: msgCount 0 and mailSysMaxCount 1
                // keeps the badge with isClose false, but clears it with isClose true.
                if (msgCount > 0 || (!isClose && GameRedPointAndReSendAct.mailSysMaxCount > 0))
                {
                    if (self != null)
                        self.SetMailTag(true);
                    GameRedPointAndReSendAct.mailSysMaxCount = 1;
                }
                else
                {
                    if (self != null)
                        self.SetMailTag(false);                
                    // Only the hide path writes the local mail flag, saving it as "0" and
                    // resetting the shared count.
                    LocalData.Save("ld_IsHaveMailRedPoint", "0");
                    GameRedPointAndReSendAct.mailSysMaxCount = 0;
                }
            }
        }

        public static void OpenElemeAwardUrl() {
            string url = BY_CenterServerManage.GetWebUrl();
            // The server URL must contain this path marker. Everything before it is kept as the
            // base, and if it is absent IndexOf returns -1 and Substring throws.
            int hex = url.IndexOf("/data/handleMsg.do?hex=");
            // The user id and token are appended as query parameters before the URL is handed to
            // the SDK to open.
            string elemeUrl = url.Substring(0, hex) + "/elm.html?userId=" + BY_GlobalData.m_iUserId + "&userToken=" + BY_GlobalData.m_szUserToken;
            MsdkBaseModule.WGOpenUrl(elemeUrl,0);
        }

        public void SetFactionRedPoint() {
            
        }

        public static void SetForgeTeachShowAndHide(bool isShow) {
            if (self != null) {
                if (isShow) {
                    BY_LbPlayerNode playerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
                    // The tutorial is offered only at a gun value of exactly 1000, the lowest
                    // value the forge button accepts.
                    if (playerNode.m_iGunBetValue == 1000) {
                        string teachIsOvered = PlayerPrefs.GetString(UI_Forge.teach_forge_taget + BY_GlobalData.m_iUserId, string.Empty);
                        // A per-user PlayerPrefs value of "1" means the tutorial is finished. An
                        // empty or any other value opens it again.
                        if (string.IsNullOrEmpty(teachIsOvered) || teachIsOvered.Equals("1") == false) {
                            GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_ForgeLobbyTeach, null);
                        }
                    }
                } else {
                    // Hiding destroys the tutorial panel rather than just hiding it.
                    GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_ForgeLobbyTeach);
                }
            }
        }

        private void LabReadMoreFormLib() {
            // Library sprites replace the prefab ones only when the base panel's isReadFromLib
            // flag is set.
            if (!isReadFromLib) {
                return;
            }
            GameTools.SetPicUISprite(spr_activity_libpic,"by_lobby_btn_hd",true);
            GameTools.SetPicUISprite(spr_rank_libpic, "by_lobby_btn_ph", true);
            GameTools.SetPicUISprite(spr_faction_libpic, "by_lobby_btn_jlb", true);
            GameTools.SetPicUISprite(spr_bag_libpic, "by_lobby_btn_bb", true);
            GameTools.SetPicUISprite(spr_forge_libpic, "by_lobby_btn_dz", true);
            GameTools.SetPicUISprite(spr_friend_libpic, "by_lobby_btn_level", true);
            GameTools.SetPicUISprite(spr_task_libpic, "by_lobby_btn_quest", true);
            GameTools.SetPicUISprite(spr_goplay_libpic, "by_lobby_btn_msw", true);
            GameTools.SetPicUISprite(spr_Task_finishTag, "by_lobby_finish", true);
            GameTools.SetPicUISprite(spr_niudan_libpic, "by_lobby_btn_nd", true);
            GameTools.SetPicUISprite(spr_niudan_finishTag, "by_lobby_cw", true);
        }

        #endregion
    }
}
