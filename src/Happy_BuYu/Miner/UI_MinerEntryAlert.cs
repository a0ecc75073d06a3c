/*
 * Popup shown before entering a miner level. It displays the current level's number, earned stars,
 * up to three target fish with counts and the completion limit, all read from
 * UI_MinerModeSelect.self.levelManage.curLevel. ShowUI plays the appear clip, switches the map
 * into its entry-alert state and fills the view. The close button plays the disappear clip and
 * after UIManager.closeUITime restores the map state and guide finger; the start button opens the
 * prop-choice panel. Filling the view can also open the teaching panel for the two levels in
 * showTeachNumArr and requests this level's friend rank for non-guest players.
 */
using System;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using PokerCommon.Music;

namespace Happy_BuYu.Miner
{
    public class UI_MinerEntryAlert : BY_BasePanel
    {
        public static UI_MinerEntryAlert self;
        /// <summary>
        /// 关闭按钮
        /// </summary>
        public UIButton btn_close;
        /// <summary>
        /// 开始按钮
        /// </summary>
        public UIButton btn_start;
        /// <summary>
        /// 关卡数标签
        /// </summary>
        public UILabel lab_title_num;
        /// <summary>
        /// 完成时间
        /// </summary>
        public UILabel lb_CompletionTime;
        /// <summary>
        /// 3个星组
        /// </summary>
        GameObject[] go_starArr;
        /// <summary>
        /// 关卡标签
        /// </summary>
        public UILabel lb_LevelText;
        /// <summary>
        /// 开始过关  list的图片
        /// </summary>
        public UISprite spr_StartPassThrough;
        /// <summary>
        /// 目标鱼组
        /// </summary>
        public GameObject[] go_TargetFish;
        /// <summary>
        /// 箭头目标
        /// </summary>
        public UISprite spr_target;
        /// <summary>
        /// 动画内容块
        /// </summary>
        public UIPanel panel_Ani;

        const string TAG = "AO_FailUI ";
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            Animation panelAni = panel_Ani.GetComponent<Animation>();
            if (panelAni)
            {
                panelAni.clip = panelAni.GetClip("BY_UI_chuxian");
                panelAni.Play();
            }
            // Set before ActiveGameObject fills the view; CloseUI returns the map to MAPSTATE_MAP,
            // while EnterChoiceProp leaves this state as it is.
            UI_MinerMap.self.curMapState = UI_MinerMap.MapState.MAPSTATE_ENTRYALERT;
            ActiveGameObject();
            MusicManage.PlayMusicByNum("goldui");
        }

        public override void Awake()
        {
            self = this;
            base.Awake();
            // Both arrays are rebuilt with exactly three entries from fixed child paths
            // spr_star01..03/spr and spr_target/spr_TargetFish1..3, replacing whatever
            // go_TargetFish held before Awake.
            go_starArr = new GameObject[3];
            go_TargetFish = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                go_starArr[i] = panel_Ani.transform.FindChild("spr_star0" + (i + 1) + "/spr").gameObject;
                go_TargetFish[i] = panel_Ani.transform.FindChild("spr_target/spr_TargetFish" + (i + 1)).gameObject;
            }
            lb_LevelText.text = TextLib.GetText("alert_392");
            PicLib.SetUISpriteByNum(spr_StartPassThrough, "by_kg_xzdj_btn_kscg", true);
        }
        public override void HideUI()
        {
            base.HideUI();
            // The friend rank panel opened for this level is hidden together with this popup.
            UIManager.HideUI(UI_Id.UIId_MinerFriendRank);
        }
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public void CloseUI()
        {
            // Called by name through Invoke from OnClick, so renaming it breaks the delayed close.
            UI_MinerMap.self.isCanShowFinger = true;
            UI_MinerMap.self.ShowFinger();
            UIManager.HideUI(UI_Id.UIId_MinerEntryAlert);
            UI_MinerMap.self.curMapState = UI_MinerMap.MapState.MAPSTATE_MAP;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == btn_close.gameObject)
            {
                Animation panelAni = panel_Ani.GetComponent<Animation>();
                if (panelAni)
                {
                    panelAni.clip = panelAni.GetClip("BY_UI_xiaoshi");
                    panelAni.Play();
                    // The close waits closeUITime so the disappear clip can play; this branch is
                    // the only place the close is scheduled.
                    Invoke("CloseUI", UIManager.closeUITime);
                }
            }
            else if (go == btn_start.gameObject)
            {
                EnterChoiceProp();
                return;
            }
        }

        /// <summary>
        /// 选择道具
        /// </summary>
        public void EnterChoiceProp()
        {
            UIManager.OpenUI(UI_Id.UIId_MinerChoiceProp);
            // Opens the prop-choice panel before hiding this one, and does not reset the map
            // state.
            UIManager.HideUI(UI_Id.UIId_MinerEntryAlert);
        }

        void ActiveGameObject()
        {
            lab_title_num.text = UI_MinerModeSelect.self.levelManage.curLevel.levelNum.ToString();

            for (int i = 0; i < go_starArr.Length; i++)
            {
                // Star i shows only when the level is passed and i is below mLevelPassStar, e.g.
                // two stars light stars 0 and 1 and hide star 2; an unpassed level hides all
                // three.
                if (UI_MinerModeSelect.self.levelManage.curLevel.mIsPass > 0 && i < UI_MinerModeSelect.self.levelManage.curLevel.mLevelPassStar)
                {
                    go_starArr[i].SetActive(true);
                }
                else
                {
                    go_starArr[i].SetActive(false);
                }
            }
            for (int i = 0; i < go_TargetFish.Length; i++)
            {
                if (i < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length)
                {
                    Vector3 pos = go_TargetFish[i].transform.localPosition;
                    // Centres n icons 110 apart: x = -55(n-1) + 110i, so n=3 gives -110, 0, 110,
                    // n=2 gives -55, 55, and n=1 gives 0.
                    pos.x = -55 * (UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length - 1) + i * 110;
                    go_TargetFish[i].transform.localPosition = pos;
                    UILabel lab_Count = go_TargetFish[i].transform.FindChild("lb_Count").GetComponent<UILabel>();
                    UISprite spr_Icon = go_TargetFish[i].transform.FindChild("spr_Icon").GetComponent<UISprite>();
                    // Each targetFishArr entry is read as [fish type, count].
                    lab_Count.text = UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[i][1].ToString();
                    string strFileName = BY_FishProfiles.GetFishHeadCodeByFishType(UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[i][0]);
                    pos = Vector3.one;
                    // With an empty head code the icon falls back to AQ_FishProfiles' headName at
                    // scale 1; a found code is drawn at half size on x and y.
                    if (strFileName.Equals(string.Empty))
                    {
                        strFileName = AQ_FishProfiles.GetFishAttri(UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[i][0]).headName;
                    }
                    else
                    {
                        pos.x = pos.y = 0.5f;
                    }
                    PicLib.SetUISpriteByNum(spr_Icon, strFileName, true);
                    spr_Icon.transform.localScale = pos;
                    go_TargetFish[i].SetActive(true);
                }
                else
                {
                    go_TargetFish[i].gameObject.SetActive(false);
                }
            }
            // passLimitTypeArr[0] picks the text key (1 or 2) with passLimitTypeArr[1] as its
            // argument; any other value leaves the label as the last show set it.
            if (UI_MinerModeSelect.self.levelManage.curLevel.passLimitTypeArr[0] == 1)
            {
                lb_CompletionTime.text = TextLib.GetText("alert_334", UI_MinerModeSelect.self.levelManage.curLevel.passLimitTypeArr[1]);
            }
            else if (UI_MinerModeSelect.self.levelManage.curLevel.passLimitTypeArr[0] == 2)
            {
                lb_CompletionTime.text = TextLib.GetText("alert_335", UI_MinerModeSelect.self.levelManage.curLevel.passLimitTypeArr[1]);
            }
            gameObject.SetActive(true);

            //教学
            int targetNum = BY_GoldenMinerData.showTeachNumArr[0];
            // The first teaching level opens the teaching panel without an argument and the second
            // passes 5. Each opens only while m_MinerMaxEnterLevelNum is still below that level
            // and no teaching is already running.
            if (UI_MinerModeSelect.self.levelManage.curLevel.levelNum == targetNum && BY_GoldenMinerData.m_MinerMaxEnterLevelNum < targetNum)//没通关过
            {
                if (!UI_ClassicMinerTeach.DoTeaching)
                {
                    UIManager.OpenUI(UI_Id.UIId_ClassicMinerTeach);
                }
            }
            else
            {
                targetNum = BY_GoldenMinerData.showTeachNumArr[1];
                Debug.LogError("BY_GoldenMinerData.m_MinerMaxEnterLevelNum =" + BY_GoldenMinerData.m_MinerMaxEnterLevelNum);
                Debug.LogError("teachNum =" + targetNum);
                if (UI_MinerModeSelect.self.levelManage.curLevel.levelNum == targetNum)
                {
                    if (BY_GoldenMinerData.m_MinerMaxEnterLevelNum < targetNum)//没通关过
                    {
                        if (!UI_ClassicMinerTeach.DoTeaching)
                        {
                            UIManager.OpenUI(UI_Id.UIId_ClassicMinerTeach, 5);
                        }
                    }
                }
            }

            // Marks that a friend rank panel is expected; UI_MinerFriendsRank.ShowUI sets it back
            // to false.
            UI_MinerModeSelect.self.isOpenFriendUI = true;
            if (!BY_GlobalData.IsGuest())
            {
                BY_MinerNetSender.SendGetMinerRoundFriendRank(UI_MinerModeSelect.self.levelManage.curLevel.levelNum);
            }
        }

        void LabReadMoreFormLib()
        {
            if (!isReadFromLib) { return; }
        }
    }
}
