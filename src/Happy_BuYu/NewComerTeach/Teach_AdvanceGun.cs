/*
 * Implements the tutorial player's gun: it shifts and reskins the gun model, keeps a lock-on
 * target for auto fire, and turns a touch or a target into a shot record with its gold cost.
 * JudgeAutoAttack reads and writes the three-slot lock arrays on the shared Teach_PlayerNode
 * singleton. It picks targets through FindNewLockFish and, for a live locked fish, projects it to
 * the screen and calls FireSendMsg. FireSendMsg checks limits, pause and the fire interval, aims
 * by raycasting through the gun camera, then fills tableItem.m_lastBaseShot, deducts gold and logs
 * the cost before the shot is triggered. Tutorial steps two, three and six change the aim or pause
 * firing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PokerUtil;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.NewComerTeach
{
    public class Teach_AdvanceGun : Teach_GunBase
    {
        const string TAG = "Teach_AdvanceGun ";
        /// <summary>
        /// Fish currently locked by this gun; null means JudgeAutoAttack must look for a new
        /// target.
        /// </summary>
        protected Teach_FishBase m_fishBase = null;
        /// <summary>
        /// Last clamped aim yaw in degrees, kept between shots.
        /// </summary>
        private double m_aimAngleValue;
        private float m_distance;
        /// <summary>
        /// True while the gun body and base carry the extra 0.3 x offset applied by SetRight.
        /// </summary>
        public bool m_bRight = false;
    	public bool m_bPauseFire = false;

        private Teach_PlayerNode player = null;
    	private BY_GameGlobalParam globalParam = null;
    	private BY_GameTableItem tableItem = null;

        public Teach_AdvanceGun() { }

    	/// <summary>
    	/// Base setup runs first so the gun body and base exist before they are reskinned and
    	/// re-centred. The shared player, global params and table item are cached here, and firing
    	/// starts unpaused.
    	/// </summary>
    	public override void Init(int iBetValue, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
    	{
    		base.Init(iBetValue, bSelf, iPos, iDisplayPos, parentObj);
    		
            player = Teach_PlayerNode.m_instance;
    		globalParam = GDUtil.globalParams as BY_GameGlobalParam;
    		tableItem = GDUtil.tableItem as BY_GameTableItem;
    		m_bPauseFire = false;
    		SetUnreal(false);
    		SetCent();
    	}

    	/// <summary>
    	/// Shows gunBase_2 and gunInfo_2 when bUnreal is true, otherwise the _1 variants. The info
    	/// plane is looked up only on the first switch to true, so a call with false before that
    	/// leaves the info plane untouched.
    	/// </summary>
    	public virtual void SetUnreal(bool bUnreal)
    	{
    		if (m_gunInfo != null)
    		{
    			m_gunInfo.transform.FindChild("gunInfo_1").gameObject.SetActive(!bUnreal);
    			m_gunInfo.transform.FindChild("gunInfo_2").gameObject.SetActive(bUnreal);
    		}
    		else
    		{
    			if (bUnreal)
    			{
    				m_gunInfo = TransforUtil.GetBone("gunInfo_plane", m_gunBody.transform).gameObject;
    				m_gunInfo.transform.FindChild("gunInfo_1").gameObject.SetActive(!bUnreal);
    				m_gunInfo.transform.FindChild("gunInfo_2").gameObject.SetActive(bUnreal);
    			}
    		}

    		if (m_gunBaseBody != null)
    		{
    			m_gunBaseBody.transform.FindChild("gunBase_1").gameObject.SetActive(!bUnreal);
    			m_gunBaseBody.transform.FindChild("gunBase_2").gameObject.SetActive(bUnreal);
    		}
    	}

    	/// <summary>
    	/// SetRight and SetCent are guarded by m_bRight, so repeated calls never stack the 0.3
    	/// shift; for example, SetRight twice moves the gun by 0.3, not 0.6.
    	/// </summary>
    	public virtual void SetRight()
    	{
    		if (m_bRight)
    			return;
    		m_gunBody.transform.localPosition += new Vector3(0.3f, 0, 0);
    		m_gunBaseBody.transform.localPosition += new Vector3(0.3f, 0, 0);
    		m_bRight = true;
    	}

    	public virtual void SetCent()
    	{
    		if (!m_bRight)
    			return;
    		m_gunBody.transform.localPosition -= new Vector3(0.3f, 0, 0);
    		m_gunBaseBody.transform.localPosition -= new Vector3(0.3f, 0, 0);
    		m_bRight = false;
    	}

    	/// <summary>
    	/// When the gun is shifted right and the status is now present, the shift is removed and
    	/// re-applied by moving the gun back by 0.3 and then forward again.
    	/// </summary>
    	public override void AddStatus(int iStatus)
    	{
    		base.AddStatus(iStatus);
    		if (m_bRight)
    		{
    			if (m_dicStatus.ContainsKey(iStatus))
    			{
    				SetCent();
    				SetRight();
    			}
    		}
    	}

    	/// <summary>
    	/// Resets to the normal skin before the base class tears down the gun resources.
    	/// </summary>
    	protected override void DestroyGunRes()
    	{
    		SetUnreal(false);
    		base.DestroyGunRes();
    	}

        /// <summary>
        /// Drives lock-on auto fire for the local gun only. While the player holds a lock status,
        /// CheckAttack runs first: a result of 5 moves this slot's lock into the last-lock arrays
        /// and clears it, and any nonzero result ends the call before targeting. The branches below
        /// then either pick a target, clear the lock when lock status is gone, drop a dead target,
        /// or fire at the live one.
        /// </summary>
        protected override void JudgeAutoAttack()
        {
            if (!m_bSelf)
                return;
    		if (player == null)
    			player = Teach_PlayerNode.m_instance;

            if (player.bContainLockFishStatus())
            {
                int judgeResult = CheckAttack();
                if (player.m_iCurGlodNum == 0 && CPrint.isPrint)
                    Debug.Log("NO MONEY and get judge result:" + judgeResult);
                if (judgeResult == 5)
                {
                    player.m_iLastLockFishMainId[m_iVirtualPos] = player.m_iLockFishMainId[m_iVirtualPos];
                    player.m_iLastLockFishSunId[m_iVirtualPos] = player.m_iLockFishSubId[m_iVirtualPos];
                    player.m_iLockFishMainId[m_iVirtualPos] = 0;
                    player.m_iLockFishSubId[m_iVirtualPos] = 0;
                    player.m_iLastLockFishGunIndex = -1;
                    player.isWaitClickLockFishArr[m_iVirtualPos] = false;
                    BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();
                }

                if (judgeResult != 0)
                    return;
            }

            // With no target yet, this first looks for a remembered last-locked fish that is still
            // alive in any of the three slots. If several match, the highest gold wins, and ties
            // go to the later slot. Slots with no live match keep a score of -1, so they never
            // beat the starting maximum of 0.
            if (m_fishBase == null && player.bContainLockFishStatus())
            {
                List<Teach_FishBase> m_lisFishs = Teach_FishContain.m_instance.m_lisFishs;
                Teach_FishBase readlyFish = null;

                int iMaxScore = 0;
                int tgI = -1;
                int[]scoreArr = new int[]{ -1, -1, -1};
                int[]realyIndexandTotalNum = new int[]{ -1, -1, -1};
                for (int i = 0; i < 3; i++)
                {
                    if (player.m_iLastLockFishMainId[i] == 0) continue;
                    for (int j = 0; j < m_lisFishs.Count; j++)
                    {
                        if (m_lisFishs[j].m_fishStatus == Teach_FishBase.FishStatus.DEAD_FISH_STATUS
                             || m_lisFishs[j].m_fishStatus == Teach_FishBase.FishStatus.ENTER_SCREEN_STATUS
                             || m_lisFishs[j].m_fishStatus == Teach_FishBase.FishStatus.FISH_DESTROY_STATUS
                             || m_lisFishs[j].m_fishStatus == Teach_FishBase.FishStatus.FISH_OUT_BOARD_STATUS
                             || m_lisFishs[j].m_fishStatus == Teach_FishBase.FishStatus.SPASTICITY_FISH_STATUS)
                            continue;
                        if (m_lisFishs[j].m_iMainID == player.m_iLastLockFishMainId[i] &&
                            m_lisFishs[j].m_iSubID == player.m_iLastLockFishSunId[i])
                        {
                            scoreArr[i] = m_lisFishs[j].m_iGold;
                            realyIndexandTotalNum[i] = j;
                        }
                    }
                }
                // If no remembered fish is alive, a new target comes from FindNewLockFish; in
                // tutorial step six this also happens only when nothing was chosen.
                if (realyIndexandTotalNum[0] != -1 || realyIndexandTotalNum[1] != -1 || realyIndexandTotalNum[2] != -1)
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (scoreArr[i] >= iMaxScore)
                        {
                            iMaxScore = scoreArr[i];
                            readlyFish = m_lisFishs[realyIndexandTotalNum[i]];
                            tgI = i;
                        }
                    }
                }
                else
                {
                    if (UI_NewPlayerTeach.self != null && UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Six)
                    {
                        if (readlyFish == null)
                            readlyFish = FindNewLockFish();
                    }
                    else
                    {
                        readlyFish = FindNewLockFish();
                    }
                }
                if (readlyFish!= null)
                {
                    m_fishBase = readlyFish;
                    player.m_iLastLockFishGunIndex = m_iVirtualPos;
                    player.m_iLockFishMainId[m_iVirtualPos] = m_fishBase.m_iMainID;
                    player.m_iLockFishSubId[m_iVirtualPos] = m_fishBase.m_iSubID;
                    // Under the lock-number status, only the first lock raises the wait-for-click
                    // flag and alert, and isFirstLockFish suppresses repeats. Without that status
                    // the flag is reset, so a later lock alerts again.
                    if (player.m_dicLogicGunStatus.ContainsKey((int)Teach_GameGlobalParam.TeachShotType.SHOT_MARINE_LOCK_NUM))
                    {
                        if(!player.isFirstLockFish)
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
                    // When the chosen target came from a remembered slot above index 0, that
                    // slot's memory is cleared so the same fish is not reused from it.
                    if (tgI > 0)
                    {
                        player.m_iLastLockFishMainId[tgI] = 0;
                        player.m_iLastLockFishSunId[tgI] = 0;
                    }
                }
                return;
            }else if (!player.bContainLockFishStatus())
            {
                // Lock status has ended. The current lock is saved as the last lock only if one
                // existed, so an empty slot does not overwrite a remembered fish. The slot is then
                // cleared and the alert panel is refreshed.
                m_fishBase = null;
                if (player.m_iLockFishMainId[m_iVirtualPos] != 0)
                {
                    player.m_iLastLockFishMainId[m_iVirtualPos] = player.m_iLockFishMainId[m_iVirtualPos];
                    player.m_iLastLockFishSunId[m_iVirtualPos] = player.m_iLockFishSubId[m_iVirtualPos];
                }
                player.m_iLockFishMainId[m_iVirtualPos] = 0;
                player.m_iLockFishSubId[m_iVirtualPos] = 0;
                player.m_iLastLockFishGunIndex = -1;
                player.isWaitClickLockFishArr[m_iVirtualPos] = false;
                BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();
                return;
            }

            else if (m_fishBase.m_fishStatus == Teach_FishBase.FishStatus.DEAD_FISH_STATUS
                || m_fishBase.m_fishStatus == Teach_FishBase.FishStatus.ENTER_SCREEN_STATUS
                || m_fishBase.m_fishStatus == Teach_FishBase.FishStatus.FISH_DESTROY_STATUS
                || m_fishBase.m_fishStatus == Teach_FishBase.FishStatus.FISH_OUT_BOARD_STATUS
                || m_fishBase.m_fishStatus == Teach_FishBase.FishStatus.SPASTICITY_FISH_STATUS)
            {
                // The locked fish is no longer a valid target, so the slot is cleared. Under the
                // lightning or meteor statuses a replacement target is chosen immediately instead
                // of waiting for the next call.
                m_fishBase = null;
                player.m_iLockFishMainId[m_iVirtualPos] = 0;
                player.m_iLockFishSubId[m_iVirtualPos] = 0;
                player.isWaitClickLockFishArr[m_iVirtualPos] = false;
                BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();
                if (player.m_dicLogicGunStatus.ContainsKey((int)Teach_GameGlobalParam.TeachShotType.SHOT_MARINE_LIGHTING) ||
                   player.m_dicLogicGunStatus.ContainsKey((int)Teach_GameGlobalParam.TeachShotType.SHOT_MARINE_METEOR))
                {
                    Teach_FishBase readlyFish = FindNewLockFish();
                    if (readlyFish!= null)
                    {
                        m_fishBase = readlyFish;
                        player.m_iLastLockFishGunIndex = m_iVirtualPos;
                        player.m_iLockFishMainId[m_iVirtualPos] = readlyFish.m_iMainID;
                        player.m_iLockFishSubId[m_iVirtualPos] = readlyFish.m_iSubID;
                    }
                }
                return;
            }else
            {
                // A live target is converted to a screen point with the camera that renders it:
                // the background's four camera if the fish is seen by it, otherwise the main
                // camera. The point is then sent as an auto shot.
                Vector3 fishScreenPos = Vector3.zero;
                if(m_fishBase.IsFourCameraLook())
                {
                	fishScreenPos = Teach_GameContain.m_instance.m_bgContain.fourCamera.WorldToScreenPoint(m_fishBase.m_pRealyAutoFirePos.transform.position);
                }
                else
                {
                	fishScreenPos = Camera.main.WorldToScreenPoint(m_fishBase.m_pRealyAutoFirePos.transform.position);
                }
                FireSendMsg(fishScreenPos, true);
            }
        }

    	/// <summary>
    	/// Scores every alive fish by its gold, or by a fixed value for fish types 27, 28, 29, 32,
    	/// 55 and 57. Fish already locked in any slot lose 10000 points, so they are chosen only
    	/// when nothing else exists. Example: a locked fish with gold 20 scores -9980, so an
    	/// unlocked fish with gold 5 wins. Ties go to the later fish because the comparison is
    	/// &gt;=. The result is null only when no alive fish exists.
    	/// </summary>
    	private Teach_FishBase FindNewLockFish()
    	{
            Teach_FishBase readlyFish = null;
            int iMaxScore = -10000;
    		if (player == null)
    			player = Teach_PlayerNode.m_instance;
    		List<Teach_FishBase> m_lisFishs = Teach_FishContain.m_instance.m_lisFishs;

    		for (int i = 0; i < m_lisFishs.Count; i++)
    		{
    			if (m_lisFishs[i].m_fishStatus == Teach_FishBase.FishStatus.DEAD_FISH_STATUS
    				|| m_lisFishs[i].m_fishStatus == Teach_FishBase.FishStatus.ENTER_SCREEN_STATUS
    				|| m_lisFishs[i].m_fishStatus == Teach_FishBase.FishStatus.FISH_DESTROY_STATUS
    				|| m_lisFishs[i].m_fishStatus == Teach_FishBase.FishStatus.FISH_OUT_BOARD_STATUS
    				|| m_lisFishs[i].m_fishStatus == Teach_FishBase.FishStatus.SPASTICITY_FISH_STATUS)
    				continue;
    			bool isInLastLockFlag = false;
    			for (int j = 0; j < 3; j++)
    			{
    				if (player.m_iLockFishMainId[j] != 0)
    				{
                        if (m_lisFishs[i].m_iMainID == player.m_iLockFishMainId[j] && m_lisFishs[i].m_iSubID == player.m_iLockFishSubId[j])
    					{
    						isInLastLockFlag = true;
    					}
    				}
    			}
                int score = m_lisFishs[i].m_iGold;
                switch (m_lisFishs[i].m_iFishType)
    			{
    				case 28:
    				case 29:
                        score = 600;
    					break;
    				case 27:
                        score = 150;
    					break;
    				case 32:
                    case 55:
                    case 57:
                        score = 1000;
    					break;
    				case 56:
    					break;
    				default:
    					break;
    			}
    			if (isInLastLockFlag == true)
    			{
                    score = score - 10000;
    			}
    			if (score >= iMaxScore)
    			{
    				readlyFish = m_lisFishs[i];
    				iMaxScore = score;
    			}
    		}
            return readlyFish;
    	}

    	/// <summary>
    	/// Handles a manual click while locking. Among the fish whose collision circle PtInCircle
    	/// matches within 50 of the click, the highest score wins, with later fish winning ties.
    	/// Note that type 27 scores 600 here but 150 in FindNewLockFish. If nothing is near the
    	/// click, the existing lock is kept.
    	/// </summary>
    	private void JudgeAutoFireAim(Vector3 cursorScreenPosition, Teach_PlayerNode player)
    	{
            CollisionPoint touchPoint = new CollisionPoint();
    		touchPoint.x = (int)cursorScreenPosition.x;
    		touchPoint.y = (int)cursorScreenPosition.y;
            int iMaxScore = 0;
            int lockFishMainId = 0;
            int lockFishSubId = 0;
            Teach_FishBase firstFishBase = null;
    		Teach_FishContain fContain = Teach_FishContain.m_instance;
            int score = 0;
    		for (int i = 0; i < fContain.m_lisFishs.Count; i++)
    		{
    			bool isOk = BY_FishCollision.PtInCircle(fContain.m_lisFishs[i].GetCollision(), touchPoint, 50);
                if (isOk)
                {
                    Teach_FishBase fishBase = fContain.m_lisFishs[i];
    				score = fishBase.m_iGold;
                    switch (fishBase.m_iFishType)
    				{
    					case 27:
                            score = 600;
                            break;
    					case 28:
    					case 29:
                            score = 600;
    						break;
                        case 55:
                        case 57:
                            score = 800;
                            break;
    					case 56:
    						break;
    					default:
    						break;
    				}
    				if (score >= iMaxScore)
    				{
    					iMaxScore = score;
    					lockFishMainId = fishBase.m_iMainID;
    					lockFishSubId = fishBase.m_iSubID;
    					firstFishBase = fishBase;
    				}

    			}
    		}

    		if (firstFishBase != null)
    		{
    			player.m_iLockFishMainId[m_iVirtualPos] = lockFishMainId;
    			player.m_iLockFishSubId[m_iVirtualPos] = lockFishSubId;
    			m_fishBase = firstFishBase;
    			CPrint.printWarning(TAG + "目标鱼=" + m_fishBase.m_iFishType);
    			player.m_iLastLockFishGunIndex = m_iVirtualPos;
    		}
    	}

    	public override void ReInitGunBody()
    	{
    		base.ReInitGunBody();
    		SetUnreal(false);
    	}

    	/// <summary>
    	/// Only the local gun can be paused; calls for other seats are ignored.
    	/// </summary>
    	public virtual void SetPauseFire(bool bIsPause)
    	{
    		if (!m_bSelf)
    			return;
    		m_bPauseFire = bIsPause;
    	}

    	/// <summary>
    	/// Rotates the gun yaw by iAddRotation and clamps it to the seat's firing arc. For seats
    	/// past SK_RIGHT_UP, the yaw is kept within 100 to 260, so 50 becomes 100 and 350 becomes
    	/// 260. For the other seats, the yaw from 80 to 280 is pushed out to the nearer edge, so
    	/// 120 becomes 80 and 200 becomes 280.
    	/// </summary>
    	public virtual void GunRotation(bool bIsLeft, int iAddRotation)
    	{
    		float rotationAngle = m_gunBody.transform.localRotation.eulerAngles.y;
    		if (bIsLeft)
    			rotationAngle -= iAddRotation;
    		else
    			rotationAngle += iAddRotation;
    		if (player == null)
    			player = Teach_PlayerNode.m_instance;
    		if (player.m_iDisplayPos > (int)Teach_PlayerNode.seatKind.SK_RIGHT_UP)
    		{
    			if (rotationAngle >= 0 && rotationAngle < 100)
    				rotationAngle = 100;
    			else if (rotationAngle > 260)
    				rotationAngle = 260;
    		}
    		else
    		{
    			if (rotationAngle > 80 && rotationAngle <= 180)
    				rotationAngle = 80;
    			else if (rotationAngle > 180 && rotationAngle < 280)
    				rotationAngle = 280;
    		}
    		m_gunBody.transform.localRotation = Quaternion.Euler(new Vector3(0, rotationAngle, 0));
    	}

    	/// <summary>
    	/// The early returns run in order: daily usage limit, the self seat reaching the maximum
    	/// number of live shots, then pause. bDirectly skips both the lock re-aim and the raycast
    	/// aiming, so the gun fires at its current rotation.
    	/// </summary>
    	protected override void FireSendMsg(Vector3 cursorScreenPosition, bool bAuto, bool bDirectly = false)
    	{
            if (BY_GlobalData.IsOver_TodayUse(0))
                return;
            GameExit.isHitFish = true;
    		if (globalParam == null)
    			globalParam = GDUtil.globalParams as BY_GameGlobalParam;
    		if (tableItem == null)
    			tableItem = GDUtil.tableItem as BY_GameTableItem;

    		if (player == null)
    			player = Teach_PlayerNode.m_instance;
            if (tableItem.m_playerShotNumArr[(int)Teach_PlayerNode.seatKind.SK_SELF] >= globalParam.m_iShotMaxNum)
                return;

             if (m_bPauseFire)
                return;

            // A manual click while a target or lock status exists may retarget the lock to a fish
            // near the click.
            if (!bAuto && !bDirectly)
    		{
    			if (m_fishBase != null || player.bContainLockFishStatus())
    				JudgeAutoFireAim(cursorScreenPosition, player);
    		}
    		// In tutorial step three, the aim is forced onto fish 100005/1. If that fish is
    		// absent, a fixed tutorial area is used instead, converted from a centre-origin offset
    		// by adding half the screen size.
    		if (UI_NewPlayerTeach.self != null && UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Three)
    		{
    			Teach_FishBase fb = Teach_FishContain.m_instance.GetFishById(100005, 1);
    			if (fb != null)	cursorScreenPosition =fb.GetAutoFirePosition();
                else
                    cursorScreenPosition = Sdk.Tools.GetVector3(BY_NewComerTeachData.stepThreeArea[0] + BY_GlobalData.w_Screen/2, BY_NewComerTeachData.stepThreeArea[1] + BY_GlobalData.h_Screen/2, 0);
    		}
    		if (!bDirectly)
    		{
    			bool bAttack = true;
    			// If the ray hits nothing, a manual shot is dropped, but an auto shot still fires
    			// at the current rotation. A manual shot during lock status is allowed but does
    			// not turn the gun.
    			Ray ray = Teach_GameContain.Instance().m_gunCamera.ScreenPointToRay(cursorScreenPosition);
    			RaycastHit hit;
                if (!Physics.Raycast(ray, out hit))
    			{
    				if (!bAuto)
    					return;
    				bAttack = false;
    			}
                if (!bAuto && player.bContainLockFishStatus())
    				bAttack = false;

    			if (bAttack)
    			{
                    // Atan2(dx, dz) gives the yaw from +z toward +x in degrees. For example, dx =
                    // 1 and dz = 1 gives 45. Quaternion.Euler then normalizes negative values, so
                    // -90 is read back as 270 before the same seat clamp used by GunRotation is
                    // applied.
                    double aimAngleValue = System.Math.Atan2(hit.point.x - m_gunPos.x, hit.point.z - m_gunPos.z) * 180f / System.Math.PI;
                    Vector3 v3 = Vector3.zero;
                    v3.y = (float)aimAngleValue;
                    m_aimAngleValue = Quaternion.Euler(v3).eulerAngles.y;
    				
    				if (player.m_iDisplayPos > (int)Teach_PlayerNode.seatKind.SK_RIGHT_UP)
    				{
    					if (m_aimAngleValue >= 0 && m_aimAngleValue < 100)
    						m_aimAngleValue = 100;
    					else if (m_aimAngleValue > 260)
    						m_aimAngleValue = 260;
    				}
    				else
    				{
    					if (m_aimAngleValue > 80 && m_aimAngleValue <= 180)
    						m_aimAngleValue = 80;
    					else if (m_aimAngleValue > 180 && m_aimAngleValue < 280)
    						m_aimAngleValue = 280;
    				}
    				v3.y = (float)m_aimAngleValue;
    				m_gunBody.transform.localRotation = Quaternion.Euler(v3);
    				m_distance = Vector3.Distance(hit.point, m_gunPos);
    			}
    		}

            System.DateTime currentTime = System.DateTime.UtcNow; // 使用UTC时间规避顽主调时间产生的误差
            // Milliseconds since DateTime's epoch, compared with the last shot request time for
            // this virtual slot.
            long iCurTime = currentTime.Ticks / TimeSpan.TicksPerMillisecond;
            long iShotTimeInterval = globalParam.m_iFireSpeed;
            long iShotAddTime = player.iChangeFireFreq();
            long iLastShotTime = iCurTime - player.GetShotReqTime(m_iVirtualPos);
            // Shots closer together than the fire speed plus the player's extra delay are dropped.
            // For example, with a speed of 200 and an extra delay of 50, a shot 180 ms after the
            // previous request returns here.
            if (iLastShotTime < iShotTimeInterval + iShotAddTime)
            {
                return;
            }
            // Auto fire waits while the player still has to click to confirm a new lock.
            if (player.isWaitClickLockFishArr[m_iVirtualPos] && bAuto)
                return;
            // In tutorial step two, any shot pauses firing and hides the tutorial UI. Steps three
            // and six do the same only once their bullet counter reports completion; the current
            // shot still goes out.
            if (UI_NewPlayerTeach.self != null)
            {
                if (UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Two)
                {
                    m_bPauseFire = true;
                    UIManager.HideUI(UI_Id.UIId_NewPlayerTeach);
                }

                else if (UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Three)
                {
                    if (UI_NewPlayerTeach.self.AddBullet())
                    {
                        m_bPauseFire = true;
                        UIManager.HideUI(UI_Id.UIId_NewPlayerTeach);
                    }
                }
                else if (UI_NewPlayerTeach.self.teachStep == UI_NewPlayerTeach.Teach_Step.Step_Six)
                {
                    if (UI_NewPlayerTeach.self.AddBullet2())
                    {
                        m_bPauseFire = true;
                        UIManager.HideUI(UI_Id.UIId_NewPlayerTeach);
                    }
                }
            }
            player.isWaitClickLockFishArr[m_iVirtualPos] = false;
            BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();
    		Quaternion r = m_gunBody.transform.localRotation;
            // The yaw is truncated to a whole degree and stored as a short in the shot record.
            int iDegreeValue = (int)r.eulerAngles.y;
    		tableItem.m_lastBaseShot.iShotID = (byte)player.GetShotMainID();
            tableItem.m_lastBaseShot.fAngleValue = (short)iDegreeValue;
    		tableItem.m_lastBaseShot.iShotLevel = (byte)player.CalculateGunLevel();

            tableItem.m_lastBaseShot.iShotType = BY_GameGlobalParam.ShotClassType.SHOT_NORMAL;
            tableItem.m_lastBaseShot.iPenetrateNum = 1;
            tableItem.m_lastBaseShot.iBetValue = (ushort)player.m_iCurBetValue;
    		tableItem.m_lastBaseShot.iShotBodyType = (UInt16)m_iLastGunType;
            tableItem.m_lastBaseShot.iPos = m_iPos;
            tableItem.m_lastBaseShot.iVirtual = (byte)m_iVirtualPos;
    		// The cost is level × bet × penetration. For example, level 3, bet 10 and one
    		// penetration costs 30 gold. It is deducted and recorded per shot ID before the shot
    		// is triggered.
    		float iConsume = tableItem.m_lastBaseShot.iShotLevel * tableItem.m_lastBaseShot.iBetValue * tableItem.m_lastBaseShot.iPenetrateNum;
    		player.ReduceGold((int)iConsume);
    		player.m_iCurExistsShot++;
    		player.m_dicShotMoneyHistroy[tableItem.m_lastBaseShot.iShotID] = (int)iConsume;
    		player.m_dicShotLevelHistroy[tableItem.m_lastBaseShot.iShotID] = tableItem.m_lastBaseShot.iShotLevel;
            // The nested log counts shots per bet value and then per level; missing keys are
            // created before the increment.
            if (!player.m_reduceMoneyLog.ContainsKey(tableItem.m_lastBaseShot.iBetValue))
    		{
                player.m_reduceMoneyLog[tableItem.m_lastBaseShot.iBetValue] = new Dictionary<int, int>();
    		}
            if (!player.m_reduceMoneyLog[tableItem.m_lastBaseShot.iBetValue].ContainsKey(tableItem.m_lastBaseShot.iShotLevel))
    		{
                player.m_reduceMoneyLog[tableItem.m_lastBaseShot.iBetValue][tableItem.m_lastBaseShot.iShotLevel] = 0;
    		}
            player.m_reduceMoneyLog[tableItem.m_lastBaseShot.iBetValue][tableItem.m_lastBaseShot.iShotLevel]++;
    		player.m_iReduceMoneyTotal += (int)iConsume;
    		// Marks this virtual slot as having a pending shot request, then updates the money
    		// display and triggers the shot through the gun mediator.
    		player.SetAlreadyShotReq(true, tableItem.m_lastBaseShot.iVirtual);
            Teach_UIMediator.CreateInstance().m_playMainPanel.ReductionMoney((int)iConsume, player.m_iDisplayPos);
            Teach_GunMediator.m_Instance.GunShot(tableItem.m_lastBaseShot.iPos, false, tableItem.m_lastBaseShot.iVirtual);
            player.m_iRequestShotNum ++;
            // A successful shot resets the base class's no-money tracking.
            m_bFirstNoMoney = true;
            m_iWaitShotTime = 0;
    		Teach_MusicMediator.CreateInstance().HandleShotMusic();
    	}
    }
}
