/*
 * Keeps one gun per table seat (indexes 0 to 3) under a shared container GameObject. Every
 * per-seat action goes through OperationGunArr, which checks the seat and calls the matching
 * method on whatever gun m_arrGun holds for it. During a split status the seat's slot holds a
 * split control, and the normal gun waits in m_arrOldBackGun until the status is removed. Special
 * prop guns live in m_arrSpeGun beside a hidden normal gun, and Update expires them by timestamp.
 * Update must be called every frame for expiry and gun updates to happen.
 */
using System;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    public class BY_GunContain
    {
        private const string TAG = "BY_GunContain ";
        /// <summary>
        /// Root object that every gun component is added to and that each Init receives; the pool
        /// and the click area are parented under it in the constructor.
        /// </summary>
        GameObject m_gunContain = new GameObject("gunContain");
        GameObject m_gunPool = new GameObject("gunPool");
        GameObject m_gunShotClickArea = new GameObject("gunShotClickArea");
        /// <summary>
        /// Active gun per seat, indexed by table seat number; it holds a BY_AdvanceGun, or the
        /// seat's BY_SplitControl while a split status is on.
        /// </summary>
        public BY_GunBase[] m_arrGun = new BY_GunBase[4];
        /// <summary>
        /// Normal gun set aside while a seat is split; ChangeSplitGunToNormalGun puts it back into
        /// m_arrGun.
        /// </summary>
        public BY_GunBase[] m_arrOldBackGun = new BY_GunBase[4];
        /// <summary>
        /// The backing array is BY_SplitControl[], so although the field is typed BY_GunBase[],
        /// storing any other gun type here throws ArrayTypeMismatchException at run time.
        /// </summary>
        public BY_GunBase[] m_arrSplitGun = new BY_SplitControl[4];
        /// <summary>
        /// Special prop guns per seat; while one exists the seat's normal gun is hidden, and
        /// m_arrBSpeGun records whether a special gun is set.
        /// </summary>
        public BY_GunBase[] m_arrSpeGun = new BY_GunBase[4];
        public bool[] m_arrBSpeGun = new bool[4];
        /// <summary>
        /// Static defaults: seats 0 and 3 are on the left (negative x) and seats 1 and 2 on the
        /// right. The constructor overwrites these arrays and the attacked positions, so all
        /// instances share the last computed values.
        /// </summary>
        public static Vector3[] m_arrGunPos = new Vector3[] { new Vector3(-3.12f, -97.5f, -5.3f), new Vector3(3.33f, -97.5f, -5.3f), new Vector3(3.33f, -97.5f, 5.3f), new Vector3(-3.12f, -97.5f, 5.3f) };
        public static Vector3[] m_arrSiloPos = new Vector3[] { new Vector3(-3.12f, -97.5f, -5.8f), new Vector3(3.33f, -97.5f, -5.8f), new Vector3(3.33f, -97.5f, -5.8f), new Vector3(-3.12f, -97.5f, -5.8f) };
        public static Vector3 m_leftGunAttackedPos = new Vector3(-2.9f, -98f, -4.2f);
        public static Vector3 m_rightGunAttackedPos = new Vector3(2.9f, -98f, -4.2f);

        public const float x1_Abs = 3.12f;
        public const float x1_Abs_right = 3.33f;
        /// <summary>
        /// Equals x1_Abs_right minus x1_Abs (3.33 - 3.12), the extra distance from the centre of
        /// the right-hand seats.
        /// </summary>
        public const float x1_Abs_dis = 0.21f;
        const float y1_Abs = 97.5f;		//Y轴坐标
        const float z1_Abs = 5.3f;		//Z轴坐标
        const float z2_Abs = 5.8f;		//发射口Z坐标

        /// <summary>
        /// Inward x shift applied to all seat positions; the constructor sets it to 0, or to 0.69
        /// when BY_GlobalData.isIPad is true.
        /// </summary>
        public static float ipad_gunOffX = 0.69f;

        //炮口数组的
        public const int gunArr_show = 1;
        /// <summary>
        /// These codes, together with gunArr_show, are the type argument of OperationGunArr; each
        /// selects one BY_GunBase method in its switch.
        /// </summary>
        public const int gunArr_hide = 2;
        public const int gunArr_refreshSeat = 3;
        public const int gunArr_attackWitoutClick = 4;
        public const int gunArr_addStatus = 5;
        public const int gunArr_removeStatus = 6;
        public const int gunArr_destroy = 7;
        public const int gunArr_reInitGunBody = 8;
        public const int gunArr_changeBet = 9;
        public const int gunArr_reRotation = 10;
        public const int gunArr_changeSeat = 11;
        public const int gunArr_initEnterEffect = 12;
        public const int gunArr_fire = 13;

        public BY_GunContain()
        {
            m_gunPool.transform.parent = m_gunContain.transform;
            m_gunShotClickArea.transform.parent = m_gunContain.transform;
            // The click area sits at the guns' height (y -97.5), centred on the table.
            m_gunShotClickArea.transform.localPosition = new Vector3(0, -97.5f, 0);
            m_gunShotClickArea.transform.localScale = new Vector3(2, 2, 2);
            BoxCollider box = m_gunShotClickArea.AddComponent<BoxCollider>();
            // Integer division gives 20 / 2 + 3 = 13, so the collider is 13 by 0 by 10 locally, 26
            // by 0 by 20 after the 2x scale, and flat in y.
            box.size = new Vector3(20 / 2 + 3, 0, 20 / 2);

            for (int i = 0; i < m_arrBSpeGun.Length; ++i)
            {
                m_arrBSpeGun[i] = false;
            }

            // The offset is reset first because the field is static and may still hold 0.69 from
            // its initializer or an earlier instance.
            ipad_gunOffX = 0.0f;
            if (BY_GlobalData.isIPad)
            {
                ipad_gunOffX = 0.69f;
            }
            // Example on iPad: seat 0 x = -3.12 + 0.69 = -2.43 and seat 1 x = 3.33 - 0.69 = 2.64;
            // without iPad the base values stay.
            m_arrGunPos = new Vector3[] { new Vector3(-x1_Abs+ipad_gunOffX, -y1_Abs, -z1_Abs),
                                          new Vector3(x1_Abs_right-ipad_gunOffX, -y1_Abs, -z1_Abs),
                                          new Vector3(x1_Abs_right-ipad_gunOffX, -y1_Abs, z1_Abs ),
                                          new Vector3(-x1_Abs+ipad_gunOffX, -y1_Abs, z1_Abs)
            };

            m_arrSiloPos = new Vector3[] { new Vector3(-x1_Abs + ipad_gunOffX, -y1_Abs, -z2_Abs),
                                           new Vector3(x1_Abs_right-ipad_gunOffX, -y1_Abs, -z2_Abs),
                                           new Vector3(x1_Abs_right-ipad_gunOffX, -y1_Abs, -z2_Abs),
                                           new Vector3(-x1_Abs+ipad_gunOffX, -y1_Abs, -z2_Abs)
            };

            m_leftGunAttackedPos = new Vector3(-2.9f+ipad_gunOffX, -98f, -4.2f);
            m_rightGunAttackedPos = new Vector3(2.9f-ipad_gunOffX, -98f, -4.2f);
        }

        public void Update()
        {
            // Ticks are 100 ns each, so dividing by 10000 gives milliseconds, the unit stored in
            // m_speGunTime.
            Int64 iCurTime = System.DateTime.UtcNow.Ticks / 10000;
            for (int i = 0; i < 4; ++i)
            {
                // A special gun expires 1500 ms after its stored time. ChangeToSpeGun stores now +
                // 20000, giving 21.5 s if the gun is not used, while ThrowMine and ThrowNuclear
                // store now, which ends it 1.5 s after the throw.
                if (m_arrSpeGun[i] != null && iCurTime - m_speGunTime[i] > 1500)
                { 
                    ChangeToNormalGun(i);
                }
                if (m_arrGun[i] != null)
                {
                    // Only the gun in m_arrGun is updated; special guns in m_arrSpeGun get no
                    // UpdateGun call here.
                    m_arrGun[i].UpdateGun();
                }
            }
        }

        /// <summary>
        /// Per-seat special gun timestamps in milliseconds, read by Update.
        /// </summary>
        long[] m_speGunTime = new long[4];

        public void AddGun(int iBetValue,bool bSelf, int iPos,int iDisplayPos)
        {
            // An occupied seat is torn down first, so its gun's Destroy runs before the new
            // component replaces it.
            if (m_arrGun[iPos] != null)
            {
                RemoveGun(iPos);
            }
            // Guns are components on the shared container rather than separate GameObjects, so the
            // array slot is the only link from a seat to its gun.
            BY_GunBase gun = m_gunContain.AddComponent<BY_AdvanceGun>();
            gun.Init(iBetValue, bSelf, iPos, iDisplayPos, m_gunContain);
            gun.SetAssetGunPool(m_gunPool);
            m_arrGun[iPos] = gun;

            // This runs after the slot is filled because OperationGunArr ignores empty seats.
            OperationGunArr(iPos, gunArr_initEnterEffect);
        }
        public void AddGunStatus(int iPos, int iStatus)
        {
            bool bSelf = false;
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode player = tableItem.m_ArrSPlayers[iPos] as BY_GamePlayerNode;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            // bSelf is true only for the local player's seat.
            if (myPlay.m_iTableNumExtra == iPos)
            {
                bSelf = true;
            }
            // Status 2 splits the gun into two barrels and status 4 into three; any other status
            // only reaches the gun through AddStatus below.
            if (iStatus == 2)
            {
                ChangeNormalToSplitGun((int)player.m_iCurBetValue, bSelf, iPos, player.m_iDisplayPos, 2);
            }
            else if (iStatus == 4)
            {
                ChangeNormalToSplitGun((int)player.m_iCurBetValue, bSelf, iPos, player.m_iDisplayPos, 3);
            }
            // This is sent after any split, so the status is applied to the split control that now
            // fills the slot.
            OperationGunArr(iPos, gunArr_addStatus, iStatus);
        }
        public void RemoveGunStatus(int iPos, int iStatus)
        {

            // Both split statuses restore the normal gun before RemoveStatus, so the removal
            // reaches the restored gun rather than the split control.
            if (iStatus == 2)
            {
                ChangeSplitGunToNormalGun(iPos);
            }
            else if (iStatus == 4)
            {
                ChangeSplitGunToNormalGun(iPos);
            }
            OperationGunArr(iPos, gunArr_removeStatus, iStatus);
        }

        /// <summary>
        /// 移除一个炮台
        /// </summary>
        /// <param name="iPos"></param>
        public void RemoveGun(int iPos)
        {
            if (CPrint.isPrint)
            {
                Debug.LogError(TAG + " 有飞机离来了 iPos=" + iPos + ",m_arrGun[iPos]=" + m_arrGun[iPos]);
            }
            if (m_arrGun[iPos] == null)
            {
                return;
            }
            // The gun's own Destroy runs first. DestroyImmediate then removes the component within
            // this call, so it is gone before AddGun adds a replacement.
            OperationGunArr(iPos, gunArr_destroy);
            UnityEngine.Object.DestroyImmediate(m_arrGun[iPos]);
            m_arrGun[iPos] = null;
        }

        public void GunShot(int iPos, bool bSpe, int iVirtualPos)
        {
            // para carries the virtual position and isPara the special-shot flag.
            OperationGunArr(iPos, gunArr_fire, iVirtualPos, bSpe);
        }
        public void ChangeGun(int iPos)
        {
            OperationGunArr(iPos, gunArr_reInitGunBody);
        }
        public void ChangeBet(int iPos)
        {
            OperationGunArr(iPos, gunArr_changeBet);
        }
        public void ReRotation(int iPos)
        {
            OperationGunArr(iPos, gunArr_reRotation);
        }
        public void ChangeSeat(int iPos, int iDisplayPos)
        {
            OperationGunArr(iPos, gunArr_changeSeat, iDisplayPos);
        }

        public void ChangeToSpeGun(int iBetValue,bool bSelf, int iPos, int iDisplayPos, int iPropId)
        {

            // The timer is refreshed before the duplicate check, so a repeated call on a seat that
            // already has a special gun only extends its lifetime.
            m_speGunTime[iPos] = (DateTime.UtcNow.Ticks / 10000) + 20000;
            if (m_arrSpeGun[iPos] != null)
            {
                if (CPrint.isPrint)
                {
                    Debug.Log("BY_GunContain m_arrSpeGun[iPos] != null");
                }
                return;
            }
            BY_GunBase bb = null;
            switch (iPropId)
            {
                // Prop 365 creates a mine gun and prop 368 a nuclear gun.
                case 365:
                    bb = m_gunContain.AddComponent<BY_Mine>();
                    break;
                case 368:
                    bb = m_gunContain.AddComponent<BY_Nuclear>();
                    break;
                default:
                    break;
            }
            bb.Init(iBetValue,bSelf, iPos, iDisplayPos, m_gunContain);
            bb.SetAssetGunPool(m_gunPool);
            m_arrSpeGun[iPos] = bb;
            m_arrBSpeGun[iPos] = true;
            // The normal gun stays in m_arrGun but hidden; ChangeToNormalGun shows it again.
            OperationGunArr(iPos, gunArr_hide);
        }
        private void ChangeToNormalGun(int iPos)
        {
            if (m_arrSpeGun[iPos] != null)
            {
                // The gun first releases its own objects; Object.Destroy then removes the
                // component at the end of the frame.
                m_arrSpeGun[iPos].Destroy();
                UnityEngine.Object.Destroy(m_arrSpeGun[iPos]);
                m_arrSpeGun[iPos] = null;
            }

            OperationGunArr(iPos, gunArr_show);
            m_arrBSpeGun[iPos] = false;
        }

        public void ThrowMine(int iPos)
        {
            // Setting the time to now makes Update revert the seat to its normal gun 1500 ms
            // later.
            this.m_speGunTime[iPos] = DateTime.UtcNow.Ticks / 10000;
            if (this.m_arrSpeGun[iPos] != null)
            {
                (this.m_arrSpeGun[iPos] as BY_Mine).DestroyGunBody();
                (this.m_arrSpeGun[iPos] as BY_Mine).PlayAni();
            }
        }

        public void ThrowNuclear(int iPos)
        {
            // As with ThrowMine, the seat reverts to its normal gun 1500 ms after the throw.
            this.m_speGunTime[iPos] = DateTime.UtcNow.Ticks / 10000;
            if (this.m_arrSpeGun[iPos] != null)
            {
                (this.m_arrSpeGun[iPos] as BY_Nuclear).DestroyGunBody();
            }
        }

        private void ChangeNormalToSplitGun(int iBetValue, bool bSelf, int iPos, int iDisplayPos, int iGunNum)
        {
            BY_SplitControl splitControl = null;
            // Each seat's split control is created once and then reused; it stays disabled between
            // splits.
            if (m_arrSplitGun[iPos] != null)
            {
                splitControl = m_arrSplitGun[iPos] as BY_SplitControl;
            }
            else
            {
                splitControl = m_gunContain.AddComponent<BY_SplitControl>();
                m_arrSplitGun[iPos] = splitControl;
            }
            splitControl.enabled = true;

            // When a split status arrives while the seat is already split (for example status 4
            // after status 2), the slot holds the split control, so the real gun is taken from the
            // backup instead.
            BY_GunBase normalGun = (m_arrGun[iPos] == splitControl) ? m_arrOldBackGun[iPos] : m_arrGun[iPos];
            splitControl.SetNoumenon(normalGun as BY_AdvanceGun);
            // iGunNum is 2 or 3, as chosen by AddGunStatus.
            splitControl.SetGunNum(iGunNum);
            splitControl.Init(iBetValue, bSelf, iPos, iDisplayPos, m_gunContain);
            splitControl.SetAssetGunPool(m_gunPool);
            // If the seat is already split, the earlier normal gun backup is kept, so restoring
            // brings back the normal gun.
            m_arrOldBackGun[iPos] = normalGun;
            m_arrGun[iPos] = splitControl;

            OperationGunArr(iPos, gunArr_show);
        }
        private void ChangeSplitGunToNormalGun(int iPos)
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode player = tableItem.m_ArrSPlayers[iPos] as BY_GamePlayerNode;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            BY_SplitControl splitControl = m_arrSplitGun[iPos] as BY_SplitControl;
            if (splitControl == null && CPrint.isPrint)
            {
                Debug.LogError("BY_GunContain Split gun is null");
            }
            if (splitControl != null)
            {
                // The split control is hidden and disabled but kept in m_arrSplitGun for the next
                // split.
                splitControl.Hide();
                splitControl.enabled = false;
            }

            // The backup is not cleared; it stays until the next split overwrites it.
            m_arrGun[iPos] = m_arrOldBackGun[iPos];
            bool self = false;
            if (myPlay.m_iTableNumExtra == iPos)
            {
                self = true;
            }
            if (iPos >= 0 && iPos < m_arrGun.Length && m_arrGun[iPos] != null)
            {
                // The restored gun is re-initialised with the current bet and display position
                // read from this seat's player node.
                m_arrGun[iPos].Init((int)player.m_iCurBetValue, self, iPos, player.m_iDisplayPos, m_gunContain);
            }
            OperationGunArr(iPos, gunArr_show);
        }

        public void SetPauseFire(bool bIsPause)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (m_arrGun[i] == null)
                {
                    continue;
                }
                // Pause is forwarded to the concrete type; any gun that is not a split control is
                // treated as BY_AdvanceGun.
                if (m_arrGun[i] is BY_SplitControl)
                {
                    (m_arrGun[i] as BY_SplitControl).SetPauseFire(bIsPause);
                }
                else
                {
                    (m_arrGun[i] as BY_AdvanceGun).SetPauseFire(bIsPause);
                }
            }
        }

        //调整炮管朝向
        public void GunRotation(bool bIsLeft, int iAddRotation)
        {
            BY_GamePlayerNode my_self = GDUtil.myPlay as BY_GamePlayerNode;
            // Only the local player's gun is rotated, and not while the seat is empty or a
            // lock-fish status is on.
            if (m_arrGun[my_self.m_iTableNumExtra] == null || my_self.bContainLockFishStatus())
            {
                return;
            }
            (m_arrGun[my_self.m_iTableNumExtra] as BY_AdvanceGun).GunRotation(bIsLeft, iAddRotation);
        }
        //开火
        public void AttackDirectly()
        {
            BY_GamePlayerNode my_self = GDUtil.myPlay as BY_GamePlayerNode;
            // Same guard as GunRotation: firing without a click needs the local seat to have a gun
            // and no lock-fish status.
            if (m_arrGun[my_self.m_iTableNumExtra] == null || my_self.bContainLockFishStatus())
            {
                return;
            }
            //发射消息
            OperationGunArr(my_self.m_iTableNumExtra, gunArr_attackWitoutClick);
        }

        public void ChangeSelfGunSeat()
        {
            BY_GamePlayerNode my_self = GDUtil.myPlay as BY_GamePlayerNode;
            // The index passed here is the seat number, as with other callers.
            OperationGunArr(my_self.m_iTableNumExtra, gunArr_refreshSeat);
        }


        /// <summary>
        /// 对炮台数组进行操作
        /// </summary>
        /// <param name="pos">位置</param>
        /// <param name="type">0 无意义; 1 显示炮台; 2 隐藏炮台;3 刷新坐标;  
        /// </param>
        /// <param name="para">普通</param>
        /// <param name="isPara">特殊</param>
        public void OperationGunArr(int pos, int type, int para = 0, bool isPara = false)
        {
            // Out-of-range or empty seats are ignored; with CPrint.isPrint on, the whole array and
            // the arguments are logged first.
            if (pos < 0 || pos >= m_arrGun.Length || m_arrGun[pos] == null)
            {
                if (CPrint.isPrint)
                {
                    for (int i = 0; i < m_arrGun.Length; i++)
                    {
                        Debug.LogError(TAG + " OperationGunArr炮台数组出错了 m_arrGun["+i+"]=" + m_arrGun[i] );
                    }
                    Debug.LogError(TAG + " OperationGunArr炮台数组出错了 pos:"+pos+",type:"+type+",para:"+para+",isPara"+isPara );
                    if (m_arrGun != null)
                    {
                        Debug.LogError(TAG + " OperationGunArr炮台数组出错了 数组长度-m_arrGun.Length:" + m_arrGun.Length);
                        if (pos >= 0 && pos < m_arrGun.Length)
                        {
                            Debug.LogError(TAG + " OperationGunArr炮台数组出错了 炮台是否为空-m_arrGun[pos]:" + m_arrGun[pos]);
                        }
                    }
                }
                return;
            }
            BY_GunBase[] gunArr = m_arrGun;

            // Each type code calls one BY_GunBase method on the seat's current gun; unknown codes
            // do nothing.
            switch (type)
            {
                case gunArr_show:
                    gunArr[pos].Show();
                    break;
                case gunArr_hide:
                    gunArr[pos].Hide();
                    break;
                case gunArr_refreshSeat:
                    gunArr[pos].RefreshSeat();
                    break;
                case gunArr_attackWitoutClick:
                    gunArr[pos].AttackWitoutClick();
                    break;
                case gunArr_addStatus:
                    gunArr[pos].AddStatus(para);
                    break;
                case gunArr_removeStatus:
                    gunArr[pos].RemoveStatus(para);
                    break;
                case gunArr_destroy:
                    gunArr[pos].Destroy();
                    break;
                case gunArr_reInitGunBody:
                    gunArr[pos].ReInitGunBody();
                    break;
                case gunArr_changeBet:
                    // The bet is not passed by the caller; it is read from the player node at the
                    // same seat index.
                    gunArr[pos].ChangeBet((int)(GDUtil.tableItem.m_ArrSPlayers[pos] as BY_GamePlayerNode).m_iCurBetValue);
                    break;
                case gunArr_reRotation:
                    gunArr[pos].ReRotation();
                    break;
                case gunArr_changeSeat:
                    gunArr[pos].ChangeSeat(para);
                    break;
                case gunArr_initEnterEffect:
                    gunArr[pos].InitEnterEffect();
                    break;
                case gunArr_fire:
                    // isPara is the special flag and para the virtual position passed by GunShot.
                    gunArr[pos].Fire(isPara, para);
                    break;
                default:
                    break;
            }


        }

    }
}
