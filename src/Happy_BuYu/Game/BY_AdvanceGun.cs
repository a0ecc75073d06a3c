/*
 * Drives the local player's cannon: it positions and reskins the gun, keeps a locked target fish,
 * aims the gun body and sends shot requests. JudgeAutoAttack holds the lock logic: it restores,
 * keeps or picks a target (through FindNewLockFish), and when the target is live it turns the
 * fish's auto-fire point into a screen point and calls FireSendMsg with bAuto true. FireSendMsg
 * passes a chain of gates (daily limit, shot cap, pause, pending requests, fire rate), rotates the
 * gun from a raycast with per-side angle clamps, then packs and dispatches a UdpShotReqSmall. Lock
 * state is shared with the player node through arrays of main and sub IDs indexed by m_iVirtualPos
 * over three slots. The cached player, globalParam and tableItem are fetched again from GDUtil
 * wherever they are found null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// Happy_BuYu游戏的炮台，自己1个玩家共用1个
    /// </summary>
    public class BY_AdvanceGun : BY_GunBase
    {
        /// <summary>
        /// Prefix for warnings, which are logged only when CPrint.isPrint is set.
        /// </summary>
        private const string TAG = "BY_AdvanceGun ";

        /// <summary>
        /// Fish this gun is locked on; null means no lock, and JudgeAutoAttack then tries to
        /// reacquire one.
        /// </summary>
        protected BY_FishBase m_fishBase;

        /// <summary>
        /// Last clamped aim yaw in degrees, normalised to 0..360 by Quaternion.Euler in
        /// FireSendMsg.
        /// </summary>
        private double m_aimAngleValue = 0;

        /// <summary>
        /// Distance from m_gunPos to the last raycast hit; written only when FireSendMsg aims from
        /// a hit.
        /// </summary>
        private float m_distance = 0;

        /// <summary>
        /// 是否在右边
        /// </summary>
        public bool m_bRight = false;

        /// <summary>
        /// 为暂时性的暂停发射（比如审核系统数据中）
        /// </summary>
        public bool m_bPauseFire = false;

        /// <summary>
        /// Filled by casts in Init; a failed cast leaves null, which is why later methods fetch
        /// them again before use.
        /// </summary>
        BY_GamePlayerNode player;
        BY_GameGlobalParam globalParam;
        BY_GameTableItem tableItem;

        public override void Init(int iBetValue, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            // Base Init runs first; the skin and position resets below then work on the gun
            // objects it leaves in place.
            base.Init(iBetValue, bSelf, iPos, iDisplayPos, parentObj);
            player = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            globalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            m_bPauseFire = false;
            // Returns a reused gun to the normal skin and the centred position, so no plane look
            // or right shift is carried over.
            SetUnreal(false);   //（true表示装成飞机）
            SetCent();
        }

        /// <summary>
        /// Switches each holder between its "_1" child (normal) and its "_2" child (unreal). With
        /// no cached m_gunInfo, a false call leaves the info alone, while a true call first finds
        /// "gunInfo_plane" under the gun body and caches it.
        /// </summary>
        public virtual void SetUnreal(bool bUnreal)
        {
            if (m_gunInfo != null)
            {
                m_gunInfo.transform.FindChild("gunInfo_1").gameObject.SetActive(!bUnreal);
                m_gunInfo.transform.FindChild("gunInfo_2").gameObject.SetActive(bUnreal);
            }
            else if (bUnreal)
            {
                m_gunInfo = PokerUtil.TransforUtil.GetBone("gunInfo_plane", m_gunBody.transform).gameObject;
                m_gunInfo.transform.FindChild("gunInfo_1").gameObject.SetActive(!bUnreal);
                m_gunInfo.transform.FindChild("gunInfo_2").gameObject.SetActive(bUnreal);
            }

            // The gun base variants are switched on their own, whether or not an info holder
            // exists.
            if (m_gunBaseBody != null)
            {
                m_gunBaseBody.transform.FindChild("gunBase_1").gameObject.SetActive(!bUnreal);
                m_gunBaseBody.transform.FindChild("gunBase_2").gameObject.SetActive(bUnreal);
            }
        }

        /// <summary>
        /// Shifts body and base 0.3 along local x once; m_bRight makes repeat calls no-ops (x 1.0
        /// becomes 1.3, a second call leaves 1.3), and SetCent removes exactly the same offset.
        /// </summary>
        public virtual void SetRight()
        {
            if (m_bRight)
            {
                return;
            }
            m_gunBody.transform.localPosition += new Vector3(0.3f, 0, 0);
            m_gunBaseBody.transform.localPosition += new Vector3(0.3f, 0, 0);
            m_bRight = true;
        }

        public virtual void SetCent()
        {
            if (!m_bRight)
            {
                return;
            }
            m_gunBody.transform.localPosition -= new Vector3(0.3f, 0, 0);
            m_gunBaseBody.transform.localPosition -= new Vector3(0.3f, 0, 0);
            m_bRight = false;
        }

        /// <summary>
        /// When the gun is on the right and the status is present after the base call, SetCent and
        /// then SetRight subtract and re-add 0.3 on the current transforms, so positions end as the
        /// base call left them and m_bRight stays true.
        /// </summary>
        public override void AddStatus(int iStatus)
        {
            base.AddStatus(iStatus);
            if (m_bRight && m_dicStatus.ContainsKey(iStatus))
            {
                SetCent();
                SetRight();
            }
        }

        /// <summary>
        /// 摧毁枪的相关资源，以便能重新InitGun
        /// </summary>
        protected override void DestroyGunRes()
        {
            // The skin is reset while the base resources still exist, before the base class tears
            // them down.
            SetUnreal(false);
            base.DestroyGunRes();
        }

        #region 鱼雷判断发射标志位
        //鱼雷判断发射标志位；m_fishBase须不为空，若为空须再找鱼雷目标才行(已找)
        protected override void JudgeAutoAttack()
        {
            // Only the player's own gun runs the lock logic.
            if (!m_bSelf) return;
            if (player == null)
            {
                player = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            }
            // In lock mode CheckAttack gates this call: result 5 cancels the lock, and any nonzero
            // result returns without firing, so only 0 goes on.
            if (player.bContainLockFishStatus())
            {
                int iResult = CheckAttack();
                // Logged only when gold is zero, to record what CheckAttack returned at that
                // point.
                if (player.m_iCurGlodNum == 0)
                {
                    if (CPrint.isPrint)
                        Debug.LogWarning(TAG + "NO MONEY and get judge result:" + iResult);
                }

                // 停止攻击
                if (iResult == 5)
                {
                    // 取消锁定鱼
                    player.m_iLastLockFishMainId[m_iVirtualPos] = player.m_iLockFishMainId[m_iVirtualPos];
                    // The current IDs are copied into the last-lock arrays before being cleared,
                    // so the reacquire branch below can find this fish again.
                    player.m_iLastLockFishSunId[m_iVirtualPos] = player.m_iLockFishSubId[m_iVirtualPos];
                    player.m_iLockFishMainId[m_iVirtualPos] = 0;
                    player.m_iLockFishSubId[m_iVirtualPos] = 0;
                    // -1 marks that no gun slot holds the latest lock.
                    player.m_iLastLockFishGunIndex = -1;
                    player.isWaitClickLockFishArr[m_iVirtualPos] = false;

                    //告诉看不到鱼显示的界面要显示“锁定鱼”三个字了
                    BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();
                }
                if (iResult != 0)
                {
                    return;
                }
            }

            // Lock mode with no target: first look for previously locked fish that are still
            // alive, and only if none is found pick a new one.
            if (m_fishBase == null && player.bContainLockFishStatus())
            {
                #region 准备重新寻找鱼对象
                List<BY_FishBase> lisFish = BY_FishContain.m_instance.m_lisFishs;
                BY_FishBase fish = null;
                int maxValue = 0;
                int mostPreciousIndex = -1;
                // Per slot: gold and list index of the matching live fish, or -1 when that slot
                // has no match.
                int[] fishGoldArr = new int[] { -1, -1, -1 };
                int[] fishIndexArr = new int[] { -1, -1, -1 };

                // Each of the three last-lock slots with a nonzero main ID is matched against
                // every live fish by main and sub ID; if several fish match, the last one in the
                // list wins.
                for (int lastlockIndex = 0; lastlockIndex < 3; lastlockIndex++)
                {
                    if (player.m_iLastLockFishMainId[lastlockIndex] == 0) continue;

                    for (int i = 0; i < lisFish.Count; i++)
                    {
                        // Fish that are dead, entering the screen, destroyed, out of the board or
                        // spastic are skipped; FindNewLockFish and the locked-target check below
                        // use the same filter.
                        if (lisFish[i].m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS ||
                            lisFish[i].m_fishStatus == BY_FishBase.FishStatus.ENTER_SCREEN_STATUS ||
                            lisFish[i].m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS ||
                            lisFish[i].m_fishStatus == BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS ||
                            lisFish[i].m_fishStatus == BY_FishBase.FishStatus.SPASTICITY_FISH_STATUS)
                            continue;
                        if (lisFish[i].m_iMainID == player.m_iLastLockFishMainId[lastlockIndex] && lisFish[i].m_iSubID == player.m_iLastLockFishSunId[lastlockIndex])
                        {
                            fishGoldArr[lastlockIndex] = lisFish[i].m_iGold;
                            fishIndexArr[lastlockIndex] = i;
                        }
                    }
                }
                // At least one previous target is still alive.
                if (fishIndexArr[0] != -1 || fishIndexArr[1] != -1 || fishIndexArr[2] != -1)
                {
                    // 取得 “锁定”鱼组（之前锁定鱼处还存活）中（之前锁定的鱼的）最值钱的鱼
                    for (int lastlockIndex = 0; lastlockIndex < 3; lastlockIndex++)
                    {
                        // maxValue starts at 0 and the test is >=, so slots without a match (gold
                        // -1) are skipped and ties go to the higher slot; with golds {-1, 40, 40},
                        // slot 2 is chosen and mostPreciousIndex becomes 2.
                        if (fishGoldArr[lastlockIndex] >= maxValue)
                        {
                            maxValue = fishGoldArr[lastlockIndex];
                            fish = lisFish[fishIndexArr[lastlockIndex]];
                            mostPreciousIndex = lastlockIndex;
                        }
                    }
                }
                else
                {
                    // 查找之前锁定的鱼组都已死亡，那么（根据特定规则：比如最接近炮口的大鱼,默认规则：最值钱鱼）寻找新的一个最佳锁定目标
                    fish = FindNewLockFish();
                }

                // The chosen fish becomes this gun's lock and is written to the player's arrays
                // for this slot.
                if (fish != null)
                {
                    m_fishBase = fish;
                    player.m_iLastLockFishGunIndex = m_iVirtualPos;
                    player.m_iLockFishMainId[m_iVirtualPos] = m_fishBase.m_iMainID;
                    player.m_iLockFishSubId[m_iVirtualPos] = m_fishBase.m_iSubID;
                    // With status 6, the first lock marks this slot as waiting for a click and
                    // alerts the panel, and isFirstLockFish is then set so later locks skip the
                    // prompt; without status 6 the flag is cleared, so the prompt shows again next
                    // time.
                    if (player.m_dicLogicGunStatus.ContainsKey(6))
                    {
                        if (!player.isFirstLockFish)  //还没有锁鱼经历
                        {
                            player.isWaitClickLockFishArr[m_iVirtualPos] = true;
                            BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();
                            player.isFirstLockFish = true;
                        }
                    }
                    else
                    {
                        player.isFirstLockFish = false;
                    }

                    // Slot 1 or 2 winning clears that slot's last-lock IDs; a slot-0 winner or a
                    // newly found fish (index -1) leaves the last-lock arrays as they are.
                    if (mostPreciousIndex > 0)  //最值钱的锁定鱼不是之前最值钱的锁定鱼（所以将新鱼的信息记下，将老鱼信息丢弃）
                    {
                        player.m_iLastLockFishMainId[mostPreciousIndex] = 0;
                        player.m_iLastLockFishSunId[mostPreciousIndex] = 0;
                    }
                }
                #endregion

                // Each path ends here without firing; firing waits for a later call with a target
                // in place.
                return;
            }
            else if (!player.bContainLockFishStatus())
            {
                // 取消锁定目标
                m_fishBase = null;
                // Lock mode is off: the current lock, when nonzero, is kept in the last-lock
                // arrays so it can be restored once lock mode returns.
                if (player.m_iLockFishMainId[m_iVirtualPos] != 0)
                {
                    player.m_iLastLockFishMainId[m_iVirtualPos] = player.m_iLockFishMainId[m_iVirtualPos];
                    player.m_iLastLockFishSunId[m_iVirtualPos] = player.m_iLockFishSubId[m_iVirtualPos];
                }
                player.m_iLockFishMainId[m_iVirtualPos] = 0;
                player.m_iLockFishSubId[m_iVirtualPos] = 0;
                player.m_iLastLockFishGunIndex = -1;
                player.isWaitClickLockFishArr[m_iVirtualPos] = false;

                //告诉看不到鱼显示的界面要显示“锁定鱼”三个字了
                BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();
                return;
            }
            else
            {
                // 已锁
                if (m_fishBase.m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS ||
                    m_fishBase.m_fishStatus == BY_FishBase.FishStatus.ENTER_SCREEN_STATUS ||
                    m_fishBase.m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS ||
                    m_fishBase.m_fishStatus == BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS ||
                    m_fishBase.m_fishStatus == BY_FishBase.FishStatus.SPASTICITY_FISH_STATUS)
                {
                    // Reached with a target and lock mode on: the target is no longer valid, so
                    // the lock is cleared; with status 2 or 4 a replacement is picked at once, but
                    // nothing is fired on this call.
                    m_fishBase = null;
                    player.m_iLockFishMainId[m_iVirtualPos] = 0;
                    player.m_iLockFishSubId[m_iVirtualPos] = 0;
                    player.isWaitClickLockFishArr[m_iVirtualPos] = false;

                    //告诉看不到鱼显示的界面要显示“锁定鱼”三个字了
                    BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();

                    if (player.m_dicLogicGunStatus.ContainsKey(2) ||
                        player.m_dicLogicGunStatus.ContainsKey(4))
                    {
                        BY_FishBase fish = FindNewLockFish();
                        if (fish != null)
                        {
                            m_fishBase = fish;
                            player.m_iLastLockFishGunIndex = m_iVirtualPos;
                            player.m_iLockFishMainId[m_iVirtualPos] = fish.m_iMainID;
                            player.m_iLockFishSubId[m_iVirtualPos] = fish.m_iSubID;
                        }
                    }
                    return;
                }
                else
                {
                    // The target's auto-fire point is projected through the camera that renders
                    // it: fourCamera when IsFourCameraLook is true, otherwise the main camera.
                    Vector3 screenpoint = Vector3.zero;
                    if (m_fishBase.IsFourCameraLook())
                    {
                        screenpoint = BY_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_fishBase.m_pRealyAutoFirePos.transform.position);
                    }
                    else
                    {
                        screenpoint = Camera.main.WorldToScreenPoint(m_fishBase.m_pRealyAutoFirePos.transform.position);
                    }
                    // bAuto true skips the click-based retargeting, keeps a raycast miss from
                    // aborting, and lets a pending click flag block the shot.
                    FireSendMsg(screenpoint, true);
                }
            }
        }

        /// <summary>
        /// 寻找新的锁定目标，这是一种比较通用的方式
        /// </summary>
        private BY_FishBase FindNewLockFish()
        {
            // Scores every live fish and returns the highest; fish already locked by any slot,
            // including this one, lose 10000 points.
            BY_FishBase fish = null;
            // Starting at -10000 lets a fish that is already locked still win when it is the only
            // candidate: a sole fish of gold 50 scores -9950, which is >= -10000.
            int maxValue = -10000;
            if (player == null)
            {
                player = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            }
            List<BY_FishBase> lisFish = BY_FishContain.m_instance.m_lisFishs;

            for (int i = 0; i < lisFish.Count; i++)
            {
                if (lisFish[i].m_fishStatus == BY_FishBase.FishStatus.DEAD_FISH_STATUS ||
                        lisFish[i].m_fishStatus == BY_FishBase.FishStatus.ENTER_SCREEN_STATUS ||
                        lisFish[i].m_fishStatus == BY_FishBase.FishStatus.FISH_DESTROY_STATUS ||
                        lisFish[i].m_fishStatus == BY_FishBase.FishStatus.FISH_OUT_BOARD_STATUS ||
                        lisFish[i].m_fishStatus == BY_FishBase.FishStatus.SPASTICITY_FISH_STATUS)
                    continue;

                //已经被别人锁定
                bool isUsed = false;
                // A fish counts as used when any of the three slots currently locks it by main and
                // sub ID.
                for (int lockIndex = 0; lockIndex < 3; lockIndex++)
                {
                    if (player.m_iLockFishMainId[lockIndex] != 0)
                    {
                        if (lisFish[i].m_iMainID == player.m_iLockFishMainId[lockIndex] && lisFish[i].m_iSubID == player.m_iLockFishSubId[lockIndex])
                            isUsed = true;
                    }
                }

                int iGold = lisFish[i].m_iGold;
                // 调整鱼中子弹的金额
                switch (lisFish[i].m_iFishType)
                {
                    // For these types a fixed score replaces m_iGold, for ranking only: 600 for
                    // types 28 and 29, 150 for 27, 1000 for 32, 55 and 57.
                    case 28:
                    case 29:
                        iGold = 600;
                        break;
                    case 27:
                        iGold = 150;
                        break;
                    case 32:
                    case 55:
                    case 57:
                        iGold = 1000;
                        break;
                    default:
                        break;
                }
                if (isUsed)
                {
                    iGold -= 10000;
                }
                // With >=, ties go to the later fish in the list; the result is null when no live
                // fish scores at least -10000.
                if (iGold >= maxValue)
                {
                    fish = lisFish[i];
                    maxValue = iGold;
                }
            }
            return fish;
        }
        #endregion

        protected override void FireSendMsg(Vector3 cursorScreenPosition, bool bAuto, bool bDirectly = false)
        {
            // Once the daily limit for this key is reached, no shot of any kind is sent.
            if (BY_GlobalData.IsOver_TodayUse((int)ERRECHARGE_TYPE.CHIP_FREQUENTLY_KEY))
            {
                return;
            }

            // Set as soon as the daily check passes, even if a later gate rejects the shot.
            GameExit.isHitFish = true;
            //减少老使用else if反复调用默认函数初始化造成性能损害
            if (globalParam == null)
            {
                globalParam = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            }

            if (tableItem == null)
            {
                tableItem = PokerCommon.Util.GDUtil.tableItem as BY_GameTableItem;
            }

            if (player == null)
            {
                player = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            }

            // 通用炸弹上限
            if (tableItem.m_playerShotNumArr[m_iPos] >= globalParam.m_iShotMaxNum)
            {
                return;
            }

            // 限制发射
            if (m_bPauseFire)
            {
                return;
            }

            // 判断锁定
            if (!bAuto && !bDirectly)
            {
                // A manual click in lock mode, or while a target exists, re-picks the target near
                // the click before firing.
                if (m_fishBase != null || player.bContainLockFishStatus())
                {
                    JudgeAutoFireAim(cursorScreenPosition, player);
                }
            }

            // 开始射击
            if (player.m_bAlreadyChangeGunReq)
            {
                //正在切换炮台，那么不准确射击
                return;
            }

            // Only one shot request per slot can be pending; SetAlreadyShotReq(true) after sending
            // makes this check return early while it stays set.
            if (player.GetAlreadyShotReq(m_iVirtualPos))
            {
                return;
            }


            if (player.m_bAlreadyChangeBetReq)
            {
                return;
            }


            // With bDirectly, the gun fires at its current rotation and no raycast aiming is done.
            if (!bDirectly)
            {
                bool bHit = true;
                RaycastHit hit;
                //枪的观察者gunCamera位于正前方
                Ray ray = BY_GameContain.Instance().m_gunCamera.ScreenPointToRay(cursorScreenPosition);
                // A miss cancels a manual shot, while an automatic shot goes on without turning
                // the gun.
                if (!Physics.Raycast(ray, out hit))
                {
                    if (!bAuto)
                    {
                        return;
                    }
                    bHit = false;
                }

                //当检测到目标鱼，那么只能发射自动
                if (!bAuto && player.bContainLockFishStatus())
                {
                    // In lock mode a manual click does not turn the gun toward the click; the shot
                    // uses the current rotation.
                    bHit = false;
                }

                if (bHit)
                {
                    // Atan2(dx, dz) gives the yaw from +z toward +x; Euler's eulerAngles.y brings
                    // it into 0..360, so a hit straight along -x gives -90 and then 270.
                    double dAngle = Math.Atan2(hit.point.x - m_gunPos.x, hit.point.z - m_gunPos.z) * 180.0f / Math.PI;
                    Vector3 angle = Vector3.zero;
                    angle.y = (float)dAngle;
                    m_aimAngleValue = Quaternion.Euler(angle).eulerAngles.y;

                    // Guns with display position above 1 may aim only within 100..260 (50 becomes
                    // 100, 300 becomes 260); the others only within 0..80 or 280..360 (120 becomes
                    // 80, 200 becomes 280).
                    if (player.m_iDisplayPos > 1)
                    {
                        if (m_aimAngleValue >= 0 && m_aimAngleValue < 100)
                        {
                            m_aimAngleValue = 100;
                        }
                        else if (m_aimAngleValue > 260)
                        {
                            m_aimAngleValue = 260;
                        }
                    }
                    else
                    {
                        if (m_aimAngleValue > 80 && m_aimAngleValue <= 180)
                        {
                            m_aimAngleValue = 80;
                        }
                        else if (m_aimAngleValue > 180 && m_aimAngleValue < 280)
                        {
                            m_aimAngleValue = 280;
                        }
                    }
                    angle.y = (float)m_aimAngleValue;
                    m_gunBody.transform.localRotation = Quaternion.Euler(angle);
                    m_distance = Vector3.Distance(hit.point, m_gunPos);
                }
            }

            // Ticks are 100 ns, so dividing by 10000 gives milliseconds.
            long curTime = DateTime.UtcNow.Ticks / 10000L;

            long fireSpeed = globalParam.m_iFireSpeed;

            long changeFireSpeed = player.iChangeFireFreq();
            long realShotSpeed = curTime - player.GetShotReqTime(m_iVirtualPos);
            // The time since this slot's last request must reach m_iFireSpeed plus
            // iChangeFireFreq(); with 200 and 50, shots within 250 ms are dropped.
            if (realShotSpeed < (fireSpeed + changeFireSpeed))
            {
                return;
            }

            // Automatic fire holds while this slot waits for the user's click; a manual shot
            // clears the flag and refreshes the panel.
            if (player.isWaitClickLockFishArr[m_iVirtualPos] && bAuto)
            {
                return;
            }
            player.isWaitClickLockFishArr[m_iVirtualPos] = false;
            BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();

            int curGunLevel = player.CalculateGunLevel();
            UdpShotReqSmall shotReq = new UdpShotReqSmall();
            int iAngle = (int)m_gunBody.transform.localRotation.eulerAngles.y;
            shotReq.cShotID = (byte)player.GetShotMainID();

            int iRealAngle = iAngle;

            #region 转化炮角度为玩家的角度（竟然要自己手动转换）
            // The yaw is turned into the seat's angle. For seats 0 and 1, yaws above 90 lose 180
            // (300 becomes 120, 100 becomes -80). For seats 2 and 3, 90 is subtracted (180 becomes
            // 90). A negative result drops the shot unsent.
            if (m_iPos == 0 || m_iPos == 1)
            {
                if (iAngle > 90)
                {
                    iRealAngle = iAngle - 180;
                    if (iRealAngle < 0)
                    {
                        return;
                    }
                }
            }
            else if (m_iPos == 2 || m_iPos == 3)
            {
                iRealAngle = iAngle - 90;
                if (iRealAngle < 0)
                {
                    return;
                }
            }
            #endregion
            shotReq.sAngleValue = (byte)iRealAngle;
            shotReq.usShotBodyType = BY_SpecialGunProfiles.GetEquipmentBaseAtt(m_iLastGunType).shotBodyType;
            // Packs m_iPos into bits 6–7, m_iVirtualPos into bits 4–5 and the gun level into bits
            // 2–3; seat 2, slot 1 and level 3 give 128|16|12 = 156.
            shotReq.extraData = (byte)(m_iPos << 6 | m_iVirtualPos << 4 | curGunLevel << 2);
            // The raw gun yaw, not the converted angle, is remembered under this shot's ID.
            m_dicShotAngle[shotReq.cShotID] = m_gunBody.transform.localRotation.eulerAngles.y;

            PokerCommon.Util.DispatcherUtil.SendMsg((int)MessageIdTable.eID_FISH_CLIENT_SHOOT, shotReq, globalParam.m_strFishChildKey);
            // Marks this slot's request as pending, which the GetAlreadyShotReq check above uses
            // to block further shots.
            player.SetAlreadyShotReq(true, m_iVirtualPos);

            //信息的显示部分
            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("advanceMyselfShot", shotReq, globalParam.m_strFishChildKey);
            player.m_iRequestShotNum++;
            // A successful send resets the base class's no-money and wait-time fields.
            m_bFirstNoMoney = true;
            m_iWaitShotTime = 0;
        }

        //计算锁定鱼
        private void JudgeAutoFireAim(Vector3 cursorScreenPosition, BY_GamePlayerNode player)
        {
            // Looks for fish whose collision shape lies within radius 50 of the click point, in
            // integer screen coordinates. It does no status filtering.
            CollisionPoint collision = new CollisionPoint();
            collision.x = (int)cursorScreenPosition.x;
            collision.y = (int)cursorScreenPosition.y;

            // With a start of 0 and a >= test, a fish of gold 0 can be chosen but a negative score
            // never can; ties go to the later fish.
            int iMaxValue = 0;
            int iMainID = 0;
            int iSubID = 0;
            BY_FishBase fish = null;
            BY_FishContain fishContain = BY_FishContain.m_instance;

            int iGold = 0;
            for (int i = 0; i < fishContain.m_lisFishs.Count; i++)
            {
                bool bInCircle = BY_FishCollision.PtInCircle(fishContain.m_lisFishs[i].GetCollision(), collision, 50);
                if (bInCircle)
                {
                    BY_FishBase pFish = fishContain.m_lisFishs[i];
                    iGold = pFish.m_iGold;
                    // 调整鱼中子弹的金额
                    switch (pFish.m_iFishType)
                    {
                        // This table differs from FindNewLockFish's: 600 for types 27–29 and 800
                        // for types 55 and 57.
                        case 27:
                        case 28:
                        case 29:
                            iGold = 600;
                            break;
                        case 55:
                        case 57:
                            iGold = 800;
                            break;
                        default:
                            break;
                    }
                    if (iGold >= iMaxValue)
                    {
                        iMaxValue = iGold;
                        iMainID = pFish.m_iMainID;
                        iSubID = pFish.m_iSubID;
                        fish = pFish;
                    }
                }
            }
            // When no fish is near the click, the existing lock and m_fishBase are left unchanged.
            if (fish != null)
            {
                player.m_iLockFishMainId[m_iVirtualPos] = iMainID;
                player.m_iLockFishSubId[m_iVirtualPos] = iSubID;
                m_fishBase = fish;
                if (CPrint.isPrint)
                    Debug.LogWarning(TAG + "点击的目标鱼=" + m_fishBase.m_iFishType);
                player.m_iLastLockFishGunIndex = m_iVirtualPos;
            }
        }

        public override void ReInitGunBody()
        {
            // The body is rebuilt by the base class first, then its skin is reset to normal.
            base.ReInitGunBody();
            SetUnreal(false);
        }

        #region 自动发射管制

        /// <summary>
        /// 设置发射暂停/继续
        /// </summary>
        /// <param name="bIsPause">true暂停发射，false直接发射</param>
        public virtual void SetPauseFire(bool bIsPause)
        {
            // Only the player's own gun can be paused; for other guns the call does nothing.
            if (!m_bSelf) return;
            m_bPauseFire = bIsPause;
        }
        #endregion


        public virtual void GunRotation(bool bIsLeft, int iAddRotation)
        {
            // Steps the current yaw by iAddRotation (left subtracts) and clamps it to the same
            // arcs as FireSendMsg; on the near side 75 + 10 = 85 becomes 80, and on the far side
            // 105 − 10 = 95 becomes 100.
            float iAngle = m_gunBody.transform.localRotation.eulerAngles.y;
            if (bIsLeft)
            {
                iAngle -= iAddRotation;
            }
            else
            {
                iAngle += iAddRotation;
            }

            if (player == null)
            {
                player = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            }
            if (player.m_iDisplayPos > 1)
            {
                if (iAngle >= 0 && iAngle < 100)
                {
                    iAngle = 100;
                }
                else if (iAngle > 260)
                {
                    iAngle = 260;
                }
            }
            else
            {
                if (iAngle > 80 && iAngle <= 180)
                {
                    iAngle = 80;
                }
                else if (iAngle > 180 && iAngle < 280)
                {
                    iAngle = 280;
                }
            }

            m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0, iAngle, 0));
        }
    }
}
