/*
 * Owns the four seat guns of the tutorial table under one root GameObject, which also holds a gun
 * pool and a flat click-area collider. The constructor computes seat and silo positions, using an
 * inward x offset on iPad, and writes them to both its own statics and those of BY_GunContain.
 * Update must run each frame: it returns special guns to normal after 1500 ms and updates every
 * gun. Most per-seat methods index m_arrGun directly, so the seat must have been filled by AddGun
 * first.
 */
using System;
using UnityEngine;
using Happy_BuYu.GlobalVO;


namespace Happy_BuYu.NewComerTeach
{
    public class Teach_GunContain
    {
        /// <summary>
        /// The right-side seats sit at 3.33 and the left at -3.12, which places them 0.21
        /// off-centre from each other.
        /// </summary>
        public const float x1_Abs = 3.12f;
    	public const float x1_Abs_right = 3.33f;
    	public const float x1_Abs_dis = 0.21f;
        private const float y1_Abs = 97.5f;
        private const float z1_Abs = 5.3f;
        private const float z2_Abs = 5.8f;
        /// <summary>
        /// Field initializers create these objects when the container is constructed, so every
        /// instance adds three new scene objects.
        /// </summary>
        private GameObject m_gunContain = new GameObject("gunContain");
        private GameObject m_gunPool = new GameObject("gunPool");
        private GameObject m_gunShotClickArea = new GameObject("gunShotClickArea");
        public Teach_GunBase[] m_arrGun = new Teach_GunBase[4];
    	public Teach_GunBase[] m_arrOldBackGun = new Teach_GunBase[4];
        public Teach_GunBase[] m_arrSplitGun = new Teach_GunBase[4];
        public Teach_GunBase[] m_arrSpeGun = new Teach_GunBase[4];
        /// <summary>
        /// Per-seat flags and timestamps for a temporary special gun that replaces the normal one.
        /// </summary>
        public bool[] m_arrBSpeGun = new bool[4];
        private long[] m_speGunTime = new long[4];

        public Teach_GunContain()
        {
            m_gunPool.transform.parent = m_gunContain.transform;
            m_gunShotClickArea.transform.parent = m_gunContain.transform;
            // Places the click area at the gun plane height. Its box collider is 13 by 10 with no
            // thickness, doubled by the scale to 26 by 20, so raycasts have a surface to hit.
            m_gunShotClickArea.transform.localPosition = new Vector3(0.0f, -y1_Abs, 0.0f);
            m_gunShotClickArea.transform.localScale = new Vector3(2, 2, 2);
            BoxCollider bc = m_gunShotClickArea.AddComponent<BoxCollider>();
            bc.size = new Vector3(13.0f, 0, 10f);
            for (int i = 0; i < m_arrBSpeGun.Length; i++)
            {
                m_arrBSpeGun[i] = false;
            }

            // The static field defaults to 0.69, but construction resets it to 0 unless the device
            // is an iPad. On an iPad the left x becomes -3.12 + 0.69 = -2.43 and the right x
            // becomes 3.33 - 0.69 = 2.64.
            ipad_gunOffX = 0;
    		if(BY_GlobalData.isIPad)
    			ipad_gunOffX = 0.69f;
    		
            m_arrGunPos = new Vector3[4]{
                            new Vector3(-x1_Abs + ipad_gunOffX, -y1_Abs, -z1_Abs),
    						new Vector3(x1_Abs_right - ipad_gunOffX, -y1_Abs, -z1_Abs),
    						new Vector3(x1_Abs_right - ipad_gunOffX, -y1_Abs, z1_Abs), 
                            new Vector3(-x1_Abs + ipad_gunOffX, -y1_Abs, z1_Abs)};

            // All four silo positions use z = -5.8, including those of the two far-side seats.
            m_arrSiloPos = new Vector3[4]{
                            new Vector3(-x1_Abs + ipad_gunOffX, -y1_Abs, -z2_Abs),
    						new Vector3(x1_Abs_right - ipad_gunOffX, -y1_Abs, -z2_Abs),
    						new Vector3(x1_Abs_right - ipad_gunOffX, -y1_Abs, -z2_Abs),
                            new Vector3(-x1_Abs + ipad_gunOffX, -y1_Abs, -z2_Abs)};

            m_leftGunAttackedPos = new Vector3(-2.9f + ipad_gunOffX, -98, -4.2f);
            m_rightGunAttackedPos = new Vector3(2.9f - ipad_gunOffX, -98, -4.2f);

            // The shared BY_GunContain tables are overwritten with the same layout, but their
            // right-side x uses 3.12 instead of 3.33.
            Happy_BuYu.Game.BY_GunContain.m_arrGunPos = new Vector3[4]{
                            new Vector3(-x1_Abs + ipad_gunOffX, -y1_Abs, -z1_Abs),
    						new Vector3(x1_Abs - ipad_gunOffX, -y1_Abs, -z1_Abs),
    						new Vector3(x1_Abs - ipad_gunOffX, -y1_Abs, z1_Abs), 
                            new Vector3(-x1_Abs + ipad_gunOffX, -y1_Abs, z1_Abs)};

            Happy_BuYu.Game.BY_GunContain.m_arrSiloPos = new Vector3[4]{
                            new Vector3(-x1_Abs + ipad_gunOffX, -y1_Abs, -z2_Abs),
    						new Vector3(x1_Abs - ipad_gunOffX, -y1_Abs, -z2_Abs),
    						new Vector3(x1_Abs - ipad_gunOffX, -y1_Abs, -z2_Abs),
                            new Vector3(-x1_Abs + ipad_gunOffX, -y1_Abs, -z2_Abs)};
        }


        /// <summary>
        /// The static defaults match the non-iPad layout and stay in effect until an instance is
        /// constructed.
        /// </summary>
        public static Vector3[] m_arrGunPos = new Vector3[4]{
                            new Vector3(-3.12f, -97.5f, -5.3f),
    						new Vector3(3.33f, -97.5f, -5.3f),
    						new Vector3(3.33f, -97.5f, 5.3f), 
                            new Vector3(-3.12f, -97.5f, 5.3f)};

        public static Vector3[] m_arrSiloPos = new Vector3[4]{
                            new Vector3(-3.12f, -97.5f, -5.8f),
    						new Vector3(3.33f, -97.5f, -5.8f),
    						new Vector3(3.33f, -97.5f, -5.8f),
                            new Vector3(-3.12f, -97.5f, -5.8f)};

        public static Vector3 m_leftGunAttackedPos = new Vector3(-2.9f, -98, -4.2f);

        public static Vector3 m_rightGunAttackedPos = new Vector3(2.9f, -98, -4.2f);

        public static float ipad_gunOffX = 0.69f;
        public void Update()
        {
            long iTime = System.DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
            for (int i = 0; i < 4; i++)
            {
                // A special gun is reverted once more than 1500 ms have passed since its recorded
                // time in m_speGunTime.
                if (m_arrSpeGun[i] != null && iTime - m_speGunTime[i] > 1500)
                {
                    ChangeToNormalGun(i);
                }

                if (m_arrGun[i] != null)
                {
                    m_arrGun[i].UpdateGun();
                }
            }
        }

        /// <summary>
        /// Adding to an occupied seat first destroys the old gun. Each gun is a Teach_AdvanceGun
        /// component on the shared root object; it is initialized before it receives the pool.
        /// </summary>
        public void AddGun(int iBetValue, bool bSelf, int iPos, int iDisplayPos)
        {
            if (m_arrGun[iPos] != null)
            {
                RemoveGun(iPos);
            }
            Teach_GunBase teach_gun = m_gunContain.AddComponent<Teach_AdvanceGun>();
            teach_gun.Init(iBetValue, bSelf, iPos, iDisplayPos, m_gunContain);
            teach_gun.SetAssetGunPool(m_gunPool);
            m_arrGun[iPos] = teach_gun;
        }

        public void AddGunStatus(int iPos, int iStatus)
        {
            m_arrGun[iPos].AddStatus(iStatus);
        }

        public void RemoveGunStatus(int iPos, int iStatus)
        {
            m_arrGun[iPos].RemoveStatus(iStatus);
        }

        /// <summary>
        /// Removal is null-safe, unlike the other per-seat calls.
        /// </summary>
        public void RemoveGun(int iPos)
        {
            if (m_arrGun[iPos] == null)
            {
                return;
            }
            m_arrGun[iPos].Destroy();
            m_arrGun[iPos] = null;
        }

        public void GunShot(int iPos, bool bSpe, int iVirtualPos)
        {
            m_arrGun[iPos].Fire(bSpe, iVirtualPos);
        }

        public void ChangeGun(int iPos)
        {
            m_arrGun[iPos].ReInitGunBody();
        }

        public void ChangeBet(int iPos)
        {
            m_arrGun[iPos].ChangeBet((int)Teach_PlayerNode.m_instance.m_iCurBetValue);
        }

        public void ReRotation(int iPos)
        {
            m_arrGun[iPos].ReRotation();
        }

        public void ChangeSeat(int iPos, int iDisplayPos)
        {
            m_arrGun[iPos].ChangeSeat(iDisplayPos);
        }

        /// <summary>
        /// Destroys both the special gun's resources and its component, then shows the normal gun
        /// again; the normal gun is assumed to exist.
        /// </summary>
        private void ChangeToNormalGun(int iPos)
        {
            if (m_arrSpeGun[iPos] != null)
            {
                m_arrSpeGun[iPos].Destroy();
                GameObject.Destroy(m_arrSpeGun[iPos]);
                m_arrSpeGun[iPos] = null;
            }
            m_arrGun[iPos].Show();
            m_arrBSpeGun[iPos] = false;
        }

        /// <summary>
        /// The cast is valid because AddGun only creates Teach_AdvanceGun components.
        /// </summary>
        public void SetPauseFire(bool bIsPause)
        {
            for (int i = 0; i < 4; ++i)
            {
                if (m_arrGun[i] == null)
                {
                    continue;
                }
                (m_arrGun[i] as Teach_AdvanceGun).SetPauseFire(bIsPause);
            }
        }

        /// <summary>
        /// Direct attacks and target launches work only for the self seat and are skipped while the
        /// player holds a lock status.
        /// </summary>
        public void AttackDirectly()
        {
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            if (m_arrGun[(int)Teach_PlayerNode.seatKind.SK_SELF] == null || player.bContainLockFishStatus())
                return;
            m_arrGun[(int)Teach_PlayerNode.seatKind.SK_SELF].AttackWitoutClick();
        }

        public void AtiveLaunch(Vector3 v3Pos)
        {
            Teach_PlayerNode player = Teach_PlayerNode.m_instance;
            if (m_arrGun[(int)Teach_PlayerNode.seatKind.SK_SELF] == null || player.bContainLockFishStatus())
                return;
            m_arrGun[(int)Teach_PlayerNode.seatKind.SK_SELF].AtiveWitoutClick(v3Pos);
        }

        public void ChangeSelfGunSeat()
        {
            m_arrGun[(int)Teach_PlayerNode.seatKind.SK_SELF].RefreshSeat();
        }
    }
}
