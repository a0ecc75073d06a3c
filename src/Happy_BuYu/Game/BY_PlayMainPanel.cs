/*
 * Drives the in-game HUD for a four-seat table: per-seat gold, gem, score and shot widgets, the
 * local player's own bullet bar, the auto-fire button, and idle and network-delay warnings. Start
 * hides everything and caches the nine progress slots. Init then shows the panel and sets up the
 * auto button, and Init_ChangeContainsBySelfPos builds the seat containers that most other methods
 * index by display position (0 to 3). Each update method checks the room-type flags on the global
 * params to decide whether a change is drawn for every seat or only for the local player. The
 * local player node and global params are fetched lazily and cached in fields. Every frame, Update
 * runs either the idle-time check or the shot-response check.
 */
using System.Collections.Generic;
using UnityEngine;

using Happy_BuYu.Game;
using PokerCommon.Util;
using Sdk;
using PokerCommon.Net;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_PlayMainPanel : BY_BasePanel
    {
        /// <summary>
        /// Log prefix made from the class name.
        /// </summary>
        public const string TAG = "BY_PlayMainPanel ";
        [SerializeField]
        public UILabel version_num_lab;

        //拆分序号 0：都显示 1：控制4个
        [SerializeField]
        public UISprite widge1;
        [SerializeField]
        public UISprite widge2;
        [SerializeField]
        public UISprite widge3;
        [SerializeField]
        public UISprite widge4;

        /// <summary>
        /// Seat containers indexed by display position. The field is null until
        /// Init_ChangeContainsBySelfPos runs, and every add, reduce and adjust call indexes into
        /// it, so those calls need that method to have run first.
        /// </summary>
        PlayMainSubContain[] contains;

        //自己的金币渐变数字相关
        [SerializeField]
        public UISprite spr_Bullet;//自己数字预览页

        [SerializeField]
        public UILabel lab_Bullet;//动态文字
        /// <summary>
        /// Nine bar segments found in Start as the children spr_Progress_1 to spr_Progress_9 of
        /// spr_Bullet. Their length (9) is the scale used by every bullet-bar calculation below.
        /// </summary>
        UISprite[] sprArr_BulletProgress;//弹药框

        [SerializeField]
        public UILabel lab_GrandPrixIntegral;//自己奖牌总数

        /// <summary>
        /// Local player node, fetched lazily from GDUtil.myPlay by whichever method needs it first.
        /// Init uses its own local variable, so it does not fill this field.
        /// </summary>
        BY_GamePlayerNode playerNode;
        /// <summary>
        /// Room-type flags, fetched lazily from GDUtil.globalParams by AddMoney and JudgeNetDelay.
        /// Other methods read GDUtil.globalParams directly.
        /// </summary>
        BY_GameGlobalParam globalParams;

        [SerializeField]
        public UIButton btn_auto;
        [SerializeField]
        public UnityEngine.GameObject btn_auto_eff;
        [SerializeField]
        public UnityEngine.GameObject btn_auto_eff_icon;
        [SerializeField]
        public UnityEngine.GameObject btn_auto_eff_eff_baodian;
        [SerializeField]
        public UnityEngine.GameObject btn_auto_eff_eff_baodian_quan;



        //停火X秒控制
        bool isHaveAlertLongTimeNotFire = false;
        /// <summary>
        /// Marks which idle-warning seconds have already shown a tip in the current countdown, so
        /// each tip shows once even though Update runs many times within the same second.
        /// </summary>
        Dictionary<int, bool> m_dicNotFireTips = new Dictionary<int, bool>();
        /// <summary>
        /// Same one-shot guard as the idle tips, but for the 3 and 5 second shot-response warnings.
        /// </summary>
        Dictionary<int, bool> m_dicNetDelayTips = new Dictionary<int, bool>();

        /// <summary>
        /// Runs before Init. It leaves the panel inactive until Init reactivates it.
        /// </summary>
        public override void Start()
        {
            base.Start();
            gameObject.SetActive(false);
            // On iPad, the bullet sprite and every child of the auto button are stretched
            // vertically by ipad_scaleY. X and Z keep their values.
            if (GlobalVO.BY_GlobalData.isIPad)
            {
                spr_Bullet.transform.localScale = new Vector3(spr_Bullet.transform.localScale.x, spr_Bullet.transform.localScale.y * GlobalVO.BY_GlobalData.ipad_scaleY, spr_Bullet.transform.localScale.z);
                for (int i = 0; i < btn_auto.transform.childCount; i++)
                {
                    Transform trans = btn_auto.transform.GetChild(i);
                    trans.localScale = new Vector3(trans.localScale.x, trans.localScale.y * GlobalVO.BY_GlobalData.ipad_scaleY, trans.localScale.z);
                }
            }
            // Clearing contains here lets Init_ChangeContainsBySelfPos build the seat mapping once
            // per panel lifetime.
            contains = null;
            widge1.gameObject.SetActive(false);
            widge2.gameObject.SetActive(false);
            widge3.gameObject.SetActive(false);
            widge4.gameObject.SetActive(false);

            lab_GrandPrixIntegral.gameObject.SetActive(false);

            spr_Bullet.gameObject.SetActive(false);
            // Slot i holds the bone named spr_Progress_(i+1), so slot 0 is spr_Progress_1.
            sprArr_BulletProgress = new UISprite[9];
            for (int i = 0; i < sprArr_BulletProgress.Length; i++)
            {
                sprArr_BulletProgress[i] = PokerUtil.TransforUtil.GetBone("spr_Progress_" + (i + 1), spr_Bullet.transform).GetComponent<UISprite>();
            }
        }

        /// <summary>
        /// Shows the panel and sets up the lobby version label and the auto-fire button for the
        /// current room.
        /// </summary>
        public void Init()
        {

            BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;

            gameObject.SetActive(true);

            version_num_lab.text = BY_CenterServerManage.m_szLobbyVersion;

            // These lookups replace whatever the serialized fields held with children found by
            // path under this transform.
            btn_auto_eff = base.transform.FindChild("btn_auto/eff_zidong").gameObject;
            btn_auto_eff_icon = base.transform.FindChild("btn_auto/eff_zidong/di2").gameObject;
            btn_auto_eff_eff_baodian = base.transform.FindChild("btn_auto/eff_zidong/eff_baodian").gameObject;
            btn_auto_eff_eff_baodian_quan = base.transform.FindChild("btn_auto/eff_zidong/eff_baodian/quan02").gameObject;
            int vipTotalPoint = playerNode.m_iInfullCount;
            int vipLevel = BY_VipProfiles.GetVipLevel(vipTotalPoint);
            
            // The auto-fire effect is shown when the VIP level derived from the recharge total is
            // at least 1, or when the experience level is at least 7. For example, VIP 0 at level
            // 7 shows it, while VIP 0 at level 6 hides it.
            btn_auto_eff.SetActive(vipLevel >= 1 || playerNode.m_iCurExpLevel >= 7);
            btn_auto_eff_eff_baodian_quan.SetActive(false);
            

            BY_GameGlobalParam globalData = GDUtil.globalParams as BY_GameGlobalParam;
            // The auto button itself is visible only in fast-match, daily or grand-prix rooms.
            btn_auto.gameObject.SetActive(globalData.m_bIsFastMatchRoom || globalData.m_bIsDailyRoom || globalData.m_bIsGrandPrixRoom);
        }

        /// <summary>
        /// Maps display positions to the four widgets once; later calls leave the mapping as it is.
        /// When the table extra number is 2 or 3 the order is rotated by two: position 0 uses
        /// widge3, 1 uses widge4, 2 uses widge1 and 3 uses widge2. Any other value keeps widge1
        /// through widge4 in order.
        /// </summary>
        public void Init_ChangeContainsBySelfPos()
        {
            if (contains == null)
            {
                BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
                contains = new PlayMainSubContain[4];
                if (playerNode.m_iTableNumExtra == 2 || playerNode.m_iTableNumExtra == 3)
                {
                    contains[0] = new PlayMainSubContain(widge3);
                    contains[1] = new PlayMainSubContain(widge4);
                    contains[2] = new PlayMainSubContain(widge1);
                    contains[3] = new PlayMainSubContain(widge2);
                }
                else
                {
                    contains[0] = new PlayMainSubContain(widge1);
                    contains[1] = new PlayMainSubContain(widge2);
                    contains[2] = new PlayMainSubContain(widge3);
                    contains[3] = new PlayMainSubContain(widge4);
                }
            }
        }


        #region 显示状态位置微调
        /// <summary>
        /// Only caches the player node; it makes no layout change.
        /// </summary>
        public void AdjustPlayMain()
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
        }

        /// <summary>
        /// Hides the add-gold label on every seat except the local player's.
        /// </summary>
        public void MatchAdjust()
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            int displayPos = playerNode.m_iDisplayPos;
            for (int i = 0; i < 4; i++)
            {
                if (i == displayPos)
                {
                    continue;
                }
                contains[i].UnShowAddGoldLab();

            }
        }
        /// <summary>
        /// Passes true to the local player's seat and false to the other three.
        /// </summary>
        public void FastMatchAdjust()
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            int displayPos = playerNode.m_iDisplayPos;
            for (int i = 0; i < 4; i++)
            {
                if (i == displayPos)
                {
                    contains[i].FastMatchAdjust(true);
                }
                else
                {
                    contains[i].FastMatchAdjust(false);
                }
            }
        }
        #endregion

        #region 按钮相应
        /// <summary>
        /// iPos is the seat index on the table, while iDisplayPos picks the container. RemovePlay
        /// later finds the container again through the stored iPos.
        /// </summary>
        public void AddPlay(int iPos, int iDisplayPos)
        {
            contains[iDisplayPos].widget.gameObject.SetActive(true);
            contains[iDisplayPos].Init(iPos, iDisplayPos);
        }

        /// <summary>
        /// Finds the first container whose stored seat matches iPos and hides it. If no container
        /// matches, nothing changes.
        /// </summary>
        public void RemovePlay(int iPos)
        {
            for (int i = 0; i < contains.Length; i++)
            {
                if (contains[i].m_iPos == iPos)
                {
                    contains[i].widget.gameObject.SetActive(false);
                    break;
                }
            }
        }

        /// <summary>
        /// Shows the no-gold reminder on the local player's seat.
        /// </summary>
        public void RemindNoMoney()
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            BY_GamePlayerNode node = playerNode;

            contains[node.m_iDisplayPos].RemindNoGold();
        }

        /// <summary>
        /// Draws a gold gain and then reacts to who gained it. Fast-match and daily rooms draw no
        /// gold at all. Grand-prix rooms draw it only for the local player, and other rooms draw it
        /// for every seat.
        /// </summary>
        public void AddMoney(int moneyNum, int iDisplayPos)
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }

            // 比赛房不显示其他人金币 特别处理
            if (!globalParams.m_bIsFastMatchRoom && !globalParams.m_bIsDailyRoom)
            {
                if (globalParams.m_bIsGrandPrixRoom)
                {
                    if (iDisplayPos == playerNode.m_iDisplayPos)
                        contains[iDisplayPos].AddGold(moneyNum);
                }
                else
                {
                    contains[iDisplayPos].AddGold(moneyNum);
                }
            }

            //自己
            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                // For the local player, HidePoCan is always called. In the daily-match room, a bet
                // request is also sent whenever the current bet differs from the current maximum
                // bet.
                BY_UIMediator.Instance.m_planeInfoPanel.HidePoCan();
                if (globalParams.m_iRoomType == Happy_BuYu.GlobalVO.BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH
                    && playerNode.m_iCurBetValue != playerNode.m_iCurMaxBetValue)
                {
                    //在我的金额足够时，我的倍率与热点又不匹配时 需自动改为C点
                    playerNode.ChangeBetReq((uint)playerNode.m_iCurMaxBetValue);
                }
            }
            //别人
            else
            {
                // For another seat, its HidePoCan is called only on a positive gain, so a zero or
                // negative change leaves it shown.
                if (moneyNum > 0)
                {
                    BY_UIMediator.Instance.m_planeInfoPanel.HidePoCan(iDisplayPos);
                }
            }
        }

        /// <summary>
        /// Does nothing for the local player's own seat and clears gold only on other seats.
        /// </summary>
        public void ClearMoney(int iDisplayPos)
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            if (iDisplayPos == playerNode.m_iDisplayPos) return;
            contains[iDisplayPos].ClearGold();

        }
        /// <summary>
        /// Follows the same room rules as AddMoney. The player node is fetched only inside the
        /// grand-prix branch, because only that branch compares against the local seat.
        /// </summary>
        public void ReductionMoney(int moneyNum, int iDisplayPos)
        {
            BY_GameGlobalParam globalData = GDUtil.globalParams as BY_GameGlobalParam;

            if (!globalData.m_bIsFastMatchRoom && !globalData.m_bIsDailyRoom)
            {
                if (globalData.m_bIsGrandPrixRoom)
                {
                    if (playerNode == null)
                    {
                        playerNode = GDUtil.myPlay as BY_GamePlayerNode;
                    }
                    if (iDisplayPos == playerNode.m_iDisplayPos)
                        contains[iDisplayPos].ReductionGold(moneyNum);
                }
                else
                {
                    contains[iDisplayPos].ReductionGold(moneyNum);
                }

            }
        }
        /// <summary>
        /// Always targets the local player's seat, whatever the room type.
        /// </summary>
        public void ResetMoney(int iMoney)
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            contains[playerNode.m_iDisplayPos].ResetGold(iMoney);

        }


        public void RemindNoGem()
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            BY_GamePlayerNode node = playerNode;

            contains[node.m_iDisplayPos].RemindNoGem();
        }

        /// <summary>
        /// Makes the first self gem gain after the panel is created skip the red-gem update; later
        /// self gains call UpdateRedGem(true).
        /// </summary>
        private bool m_bFirstAddRedGem = true;
        /// <summary>
        /// In fast-match, daily and grand-prix rooms only the local player's gems are drawn,
        /// through AddSelfGem. Gains for other seats return before the red-gem step. In other rooms
        /// every seat is drawn through AddGem.
        /// </summary>
        public void AddGem(int gemNum, int iDisplayPos)
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            BY_GameGlobalParam globalData = GDUtil.globalParams as BY_GameGlobalParam;
            if (globalData.m_bIsFastMatchRoom)
            {
                if (iDisplayPos == playerNode.m_iDisplayPos)
                {
                    contains[iDisplayPos].AddSelfGem(gemNum);
                }
                else
                {
                    return;
                }
            }
            else if (globalData.m_bIsDailyRoom)
            {
                if (iDisplayPos == playerNode.m_iDisplayPos)
                {
                    contains[iDisplayPos].AddSelfGem(gemNum);
                }
                else
                {
                    return;
                }
            }
            else if (globalData.m_bIsGrandPrixRoom)
            {
                if (iDisplayPos == playerNode.m_iDisplayPos)
                {
                    contains[iDisplayPos].AddSelfGem(gemNum);
                }
                else
                {
                    return;
                }
            }
            else
            {
                contains[iDisplayPos].AddGem(gemNum);
            }

            //若是自己
            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                if (m_bFirstAddRedGem)
                {
                    m_bFirstAddRedGem = false;
                    return;
                }
                BY_UIMediator.Instance.m_lockBetPanel.UpdateRedGem(true);
            }
        }

        /// <summary>
        /// Only the fast-match room limits the drawing to the local player and uses ReduceSelfGem.
        /// Daily and grand-prix rooms fall through to ReductionGem for every seat. For the local
        /// player, the lock-bet panel's red gem is refreshed only while that panel is extended.
        /// </summary>
        public void ReductionGem(int gemNum, int iDisplayPos)
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            BY_GameGlobalParam globalData = GDUtil.globalParams as BY_GameGlobalParam;
            if (globalData.m_bIsFastMatchRoom)
            {
                if (iDisplayPos == playerNode.m_iDisplayPos)
                {
                    contains[iDisplayPos].ReduceSelfGem(gemNum);
                }
                else
                {
                    return;
                }
            }
            else
            {
                contains[iDisplayPos].ReductionGem(gemNum);
            }

            //若是自己
            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                if (BY_UIMediator.Instance.m_lockBetPanel.GetIsExtend())
                {
                    BY_UIMediator.Instance.m_lockBetPanel.UpdateRedGem(false);
                }
            }
        }
        #endregion

        /// <summary>
        /// Each frame, runs the network-delay check while a type-1 shot request is outstanding, and
        /// the idle check otherwise.
        /// </summary>
        void Update()
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            if (playerNode.GetAlreadyShotReq(1))
            {
                JudgeNetDelay();
            }
            else
            {
                JudgeNotFire();
            }
        }
        
        /// <summary>
        /// An active auto-fire icon means auto-fire is on, so the click turns it off; otherwise the
        /// click is handed to the plane info panel to start it.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            if (btn_auto.gameObject == go)
            {
                if (btn_auto_eff_icon.activeSelf)
                {
                    SetStopAutoFire();
                    return;
                }
                BY_PlaneInfoPanel.instance.OnClick_AutoFire();
            }
        }

        /// <summary>
        /// Calls HandleClickGun(true) on the plane info panel, then hides the auto-fire icon and
        /// its burst ring.
        /// </summary>
        public void SetStopAutoFire()
        {
            BY_PlaneInfoPanel.instance.HandleClickGun(true);
            btn_auto_eff_icon.SetActive(false);
            btn_auto_eff_eff_baodian_quan.SetActive(false);
        }
        /// <summary>
        /// Counts whole seconds since the player's active time (UtcNow.Ticks / 10000 gives
        /// milliseconds) against a 1800-second limit. Below 1750 seconds the shown-tip record is
        /// cleared, so a later countdown can warn again. Tips fire at 1785, 1790, 1795, 1797, 1798
        /// and 1799 seconds and show the remaining seconds, for example 15 at 1785. Above 1800
        /// seconds the exit dialog is shown and the flag stops all later checks.
        /// </summary>
        private void JudgeNotFire()
        {
            if (isHaveAlertLongTimeNotFire) return;
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }

            int chuQuMaxTime = 1800;
            long tick1 = (System.DateTime.UtcNow.Ticks / 10000);
            int timeSpan = (int)(tick1 - playerNode.m_activeTime);
            int tipTime = timeSpan / 1000;
            if (tipTime < chuQuMaxTime - 50)
            {
                m_dicNotFireTips.Clear();
            }
            //以下给玩家提示
            for (int i = chuQuMaxTime - 15; i < chuQuMaxTime; i++)
            {
                if (tipTime == (chuQuMaxTime - 15)
                    || tipTime == (chuQuMaxTime - 10)
                    || tipTime == (chuQuMaxTime - 5)
                    || tipTime == (chuQuMaxTime - 3)
                    || tipTime == (chuQuMaxTime - 2)
                    || tipTime == (chuQuMaxTime - 1))
                {
                    if (tipTime == i)
                    {
                        if (!m_dicNotFireTips.ContainsKey(i) || !m_dicNotFireTips[i])
                        {
                            InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_239", (chuQuMaxTime - tipTime)), (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                            m_dicNotFireTips[i] = true;
                            break;
                        }
                    }
                }
            }
            if (tipTime > chuQuMaxTime)
            {
                BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_111"), null, true);
                isHaveAlertLongTimeNotFire = true;
            }
        }

        /// <summary>
        /// Measures whole seconds since the type-1 shot request was sent. At 1 second or less the
        /// tip record is cleared. At exactly 3 and 5 seconds one delay tip is sent per second, and
        /// from 8 seconds on the exit dialog is requested.
        /// </summary>
        private void JudgeNetDelay()
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            if (!playerNode.GetAlreadyShotReq(1)) return;
            if (globalParams == null)
            {
                globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            }

            long tick1 = (System.DateTime.UtcNow.Ticks / 10000);
            int timeSpan = (int)(tick1 - playerNode.GetShotReqTime(1));
            int tipTime = timeSpan / 1000;
            if (tipTime <= 1)
            {
                m_dicNetDelayTips.Clear();
            }
            for (int i = 2; i <= 6; i++)
            {
                if (tipTime == 3 || tipTime == 5)
                {
                    if (tipTime == i)
                    {
                        if (!m_dicNetDelayTips.ContainsKey(i) || !m_dicNetDelayTips[i])
                        {
                            InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_240"), globalParams.m_strFishChildKey);
                            m_dicNetDelayTips[i] = true;
                            break;
                        }
                    }
                }
            }
            if (tipTime >= 8)
            {
                BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_112"), null, true);
            }
        }

        /// <summary>
        /// Restarts each tweener from its first frame and enables it so it plays again.
        /// </summary>
        private void RestTween(List<UITweener> tweeners)
        {
            for (int i = 0; i < tweeners.Count; i++)
            {
                tweeners[i].ResetToBeginning();
                tweeners[i].enabled = true;
            }
        }


        #region 血条矿石方法

        //设置状态栏
        public void SetBloodProgressBar(uint now, uint max)
        {
        }

        //添加状态栏变化状态
        public void AddBloodChangeTips(int iValue)
        {
        }


        #endregion


        #region 比赛房间功能

        /// <summary>
        /// Has no effect outside grand-prix rooms. The local player's score goes to the panel's own
        /// label and other seats' scores go to their containers.
        /// </summary>
        public void SetGrandPrixIntegral(int iPoint, int iDisplayPos)
        {
            if (!(GDUtil.globalParams as BY_GameGlobalParam).m_bIsGrandPrixRoom)
            {
                return;
            }


            if ((GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos == iDisplayPos)
            {
                SetGrandPrixSelfIntegral(iPoint);
            }
            else
            {
                contains[iDisplayPos].SetGrandPrixIntegral(iPoint);
            }


        }


        /// <summary>
        /// Makes the label visible on first use and shows the plain integer.
        /// </summary>
        public void SetGrandPrixSelfIntegral(int integralNum)
        {
            lab_GrandPrixIntegral.gameObject.SetActive(true);
            lab_GrandPrixIntegral.text = integralNum.ToString();
        }

        /// <summary>
        /// For the local player, the bullet sprite is shown at local position (505, -223) with X
        /// scale -1, and the label gets the same -1 X scale. These assignments replace the whole
        /// scale vector. Other seats get the raw shot count on their container.
        /// </summary>
        public void SetGrandPrixShotNum(int iShotNum, int iDisplayPos)
        {
            if (!(GDUtil.globalParams as BY_GameGlobalParam).m_bIsGrandPrixRoom)
            {
                return;
            }

            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                spr_Bullet.gameObject.SetActive(true);
                spr_Bullet.transform.localPosition = Sdk.Tools.GetVector3(505, -223, 0);
                spr_Bullet.transform.localScale = Sdk.Tools.GetVector3(-1, 1, 1);
                lab_Bullet.transform.localScale = Sdk.Tools.GetVector3(-1, 1, 1);

                SetGrandPrixSelfBulletNum(iShotNum);
            }
            else
            {
                contains[iDisplayPos].SetGrandPrixShotNum(iShotNum);
            }
        }

        /// <summary>
        /// Fills the nine-slot bar in proportion to the shots left. For example, 150 of 300 gives
        /// 150*9/300 = 4 slots. Integer division can round a small positive count to 0, so it is
        /// raised to 1 to keep one slot visible. More than 6 lit slots use sprite yxb_1, 4 to 6 use
        /// yxb_2 and 3 or fewer use yxb_3. When the maximum is 0 only the label changes and the
        /// slots keep their previous state.
        /// </summary>
        private void SetGrandPrixSelfBulletNum(int bulletNum)
        {
            lab_Bullet.text = bulletNum.ToString();
            if (Happy_BuYu.GrandPrix.GrandPrixData.max_shotNum == 0)
            {
                return;
            }
            int tempNum = bulletNum * sprArr_BulletProgress.Length / Happy_BuYu.GrandPrix.GrandPrixData.max_shotNum;
            if (tempNum < 1 && bulletNum > 0)
            {
                tempNum = 1;
            }
            for (int i = 0; i < sprArr_BulletProgress.Length; i++)
            {
                bool active = (i + 1 <= tempNum);
                sprArr_BulletProgress[i].gameObject.SetActive(active);
                if (active)
                {
                    if (tempNum > 6)
                    {
                        //低血量
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_1");
                    }
                    else if (tempNum > 3)
                    {
                        //中血量
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_2");
                    }
                    else
                    {
                        //高血量
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_3");
                    }
                }
            }
        }

        /// <summary>
        /// Calls GrandPrixAdjust(false) on every seat except the local player's, whose container is
        /// not touched.
        /// </summary>
        public void GrandPrixAdjust()
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            int displayPos = playerNode.m_iDisplayPos;
            for (int i = 0; i < 4; i++)
            {
                if (i == displayPos)
                {
                    continue;
                }
                contains[i].GrandPrixAdjust(false);

            }
        }



        #endregion

        #region 海选

        /// <summary>
        /// Has no effect outside daily rooms. Unlike grand prix, the local player's score also goes
        /// to its seat container.
        /// </summary>
        public void SetDailyIntegral(int iPoint, int iDisplayPos)
        {
            if (!(GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom)
            {
                return;
            }
            contains[iDisplayPos].SetDailyIntegral(iPoint);
        }

        /// <summary>
        /// The local player's count drives the shared bullet bar, while other seats get the
        /// converted count on their container.
        /// </summary>
        public void SetDailyShotNum(int iShotNum, int iDisplayPos)
        {
            if (!(GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom)
            {
                return;
            }

            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }

            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                spr_Bullet.gameObject.SetActive(true);
                SetDailySelfBulletNum(iShotNum);
            }
            else
            {
                int showNum = DailyBulletNumTo(iShotNum);
                contains[iDisplayPos].SetDailyShotNum(showNum);
            }
        }

        /// <summary>
        /// Uses the same bar rules as the grand-prix version, with dailyShotNum as the maximum. The
        /// label shows DailyBulletNumTo's result, but the bar uses the raw count.
        /// </summary>
        private void SetDailySelfBulletNum(int bulletNum)
        {
            int showNum = DailyBulletNumTo(bulletNum);
            lab_Bullet.text = showNum.ToString();
            if (Happy_BuYu.Daily.DailyData.dailyShotNum == 0)
            {
                return;
            }
            int tempNum = bulletNum * sprArr_BulletProgress.Length / Happy_BuYu.Daily.DailyData.dailyShotNum;
            if (tempNum < 1 && bulletNum > 0)
            {
                tempNum = 1;
            }
            for (int i = 0; i < sprArr_BulletProgress.Length; i++)
            {
                bool active = (i + 1 <= tempNum);
                sprArr_BulletProgress[i].gameObject.SetActive(active);
                if (active)
                {
                    if (tempNum > 6)
                    {
                        //低血量
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_1");
                    }
                    else if (tempNum > 3)
                    {
                        //中血量
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_2");
                    }
                    else
                    {
                        //高血量
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_3");
                    }
                }
            }
        }
        /// <summary>
        /// Returns its input unchanged, so the daily bullet display equals the raw shot count.
        /// </summary>
        public int DailyBulletNumTo(int bulletNum)
        {
            //海选不受倍率影响
            int showNum = bulletNum;

            return showNum;
        }

        /// <summary>
        /// Passes true to the local player's seat and false to the others.
        /// </summary>
        public void DailyAdjust()
        {
            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            int displayPos = playerNode.m_iDisplayPos;
            for (int i = 0; i < 4; i++)
            {
                if (i == displayPos)
                {
                    contains[i].DailyAdjust(true);
                }
                else
                {
                    contains[i].DailyAdjust(false);
                }

            }
        }

        #endregion

        #region 飞禽走兽加速场

        /// <summary>
        /// Has no effect outside fast-match rooms; otherwise it forwards the point value to the
        /// seat's container.
        /// </summary>
        public void SetFastMatchPoint(int iPoint, int iDisplayPos)
        {
            if (!(GDUtil.globalParams as BY_GameGlobalParam).m_bIsFastMatchRoom)
            {
                return;
            }

            contains[iDisplayPos].SetFastMatchPoint(iPoint);
        }

        /// <summary>
        /// The local player's count drives the shared bullet bar. Other seats get the count after
        /// BulletNumTo's conversion.
        /// </summary>
        public void SetFastMatchShotNum(int iShotNum, int iDisplayPos)
        {
            if (!(GDUtil.globalParams as BY_GameGlobalParam).m_bIsFastMatchRoom)
            {
                return;
            }

            if (playerNode == null)
            {
                playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }

            if (iDisplayPos == playerNode.m_iDisplayPos)
            {
                spr_Bullet.gameObject.SetActive(true);
                SetFastMatchSelfBulletNum(iShotNum);
            }
            else
            {
                int showNum = BulletNumTo(iShotNum);
                contains[iDisplayPos].SetFastMatchShotNum(showNum);
            }
        }

        /// <summary>
        /// The label shows the converted value, while the bar uses the raw count over
        /// m_iTurnLeftShotNum[0], with the same minimum-one-slot and three-sprite rules as the
        /// other bars.
        /// </summary>
        private void SetFastMatchSelfBulletNum(int bulletNum)
        {
            int showNum = BulletNumTo(bulletNum);
            lab_Bullet.text = showNum.ToString();
            int tempNum = bulletNum * sprArr_BulletProgress.Length / GlobalVO.BY_SpeedMatchProfile.m_iTurnLeftShotNum[0];
            if (tempNum < 1 && bulletNum > 0)
            {
                tempNum = 1;
            }
            for (int i = 0; i < sprArr_BulletProgress.Length; i++)
            {
                bool active = (i + 1 <= tempNum);
                sprArr_BulletProgress[i].gameObject.SetActive(active);
                if (active)
                {
                    if (tempNum > 6)
                    {
                        //低血量
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_1");
                    }
                    else if (tempNum > 3)
                    {
                        //中血量
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_2");
                    }
                    else
                    {
                        //高血量
                        GameTools.SetPicUISprite(sprArr_BulletProgress[i], "by_kss_fight_yxb_3");
                    }
                }
            }
        }

        /// <summary>
        /// Converts the shots left into a weighted total, treating m_iTurnLeftShotNum[1] and [2] as
        /// descending thresholds. Shots above [1] count at m_iTurnBet[0], shots between [2] and [1]
        /// at m_iTurnBet[1], and the lowest [2] shots at m_iTurnBet[2]. For example, with
        /// thresholds 200 and 100 and bets 3, 2 and 1, 250 shots give 3*50 + 2*100 + 1*100 = 450,
        /// and 150 shots give 2*50 + 1*100 = 200.
        /// </summary>
        public int BulletNumTo(int bulletNum)
        {
            int showNum = 0;
            if (bulletNum >= GlobalVO.BY_SpeedMatchProfile.m_iTurnLeftShotNum[1])
            {
                showNum += GlobalVO.BY_SpeedMatchProfile.m_iTurnBet[0] *
                    (bulletNum - GlobalVO.BY_SpeedMatchProfile.m_iTurnLeftShotNum[1]);

                showNum += GlobalVO.BY_SpeedMatchProfile.m_iTurnBet[1] *
                    (GlobalVO.BY_SpeedMatchProfile.m_iTurnLeftShotNum[1] - GlobalVO.BY_SpeedMatchProfile.m_iTurnLeftShotNum[2]);

                showNum += GlobalVO.BY_SpeedMatchProfile.m_iTurnBet[2] *
                    (GlobalVO.BY_SpeedMatchProfile.m_iTurnLeftShotNum[2]);
            }
            else if (bulletNum >= GlobalVO.BY_SpeedMatchProfile.m_iTurnLeftShotNum[2])
            {
                showNum += GlobalVO.BY_SpeedMatchProfile.m_iTurnBet[1] *
                    (bulletNum - GlobalVO.BY_SpeedMatchProfile.m_iTurnLeftShotNum[2]);

                showNum += GlobalVO.BY_SpeedMatchProfile.m_iTurnBet[2] *
                    (GlobalVO.BY_SpeedMatchProfile.m_iTurnLeftShotNum[2]);
            }
            else
            {
                showNum += GlobalVO.BY_SpeedMatchProfile.m_iTurnBet[2] * bulletNum;
            }

            return showNum;
        }
        #endregion
    }
}
