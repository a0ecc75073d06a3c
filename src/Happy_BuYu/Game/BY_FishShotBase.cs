/*
 * Fish-fired projectiles that fly from a fish toward a player's gun and turn into a net when they
 * arrive. SetShotInfo must run before Update: it takes the shot body and the net object from the
 * BY_GameContain pool and places them under the given parent. Each Update then moves the body
 * forward until it has covered the start-to-end distance, and Explosion hides the body and shows
 * the net. Only the client whose display position matches the target sends FISH_SHOT_HIT_GUN.
 * After the net has shown for m_iExplosionFrame frames, Destroy returns both objects to the pool
 * and sets DESTROY, which the owning container checks. The octopus subclass maps its target to up
 * to two guns and places its net at a fixed attack point, while the puffer subclass splits into a
 * ring of nine projectiles.
 */
using System;
using System.Collections.Generic;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
	/// <summary>
	/// 鱼发射子弹的基类：子弹飞向目标炮台，到达后展开网
	/// </summary>
	public class BY_FishShotBase
	{
		/// <summary>
		/// Lifecycle runs NORMAL, then EXPLOSION, then DESTROY; BY_FishShotContain moves a shot to
		/// its idle pool once it reads DESTROY.
		/// </summary>
		public enum FishShotStatus
		{
			NORMAL,
			EXPLOSION,
			DESTROY
		};

        /// <summary>
        /// Inside-message name that the subclasses send, with the fish type as its parameter, each
        /// time one of their shots explodes.
        /// </summary>
        public const string FISH_SHOT_EXPLOR = "FishShotExplor";
		
		protected FishShotStatus m_status;
		protected Vector3 m_lisStartPos = new Vector3();
		protected Vector3 m_lisEndPos = new Vector3();
		/// <summary>
		/// Distance moved along the body's forward axis on every NORMAL Update, so speed depends on
		/// frame rate.
		/// </summary>
		protected float m_fSpeed = 0.6f;
		/// <summary>
		/// Number of Update calls the net stays up before Destroy runs; with 60, Destroy runs on
		/// the 60th Update after Explosion.
		/// </summary>
		protected int m_iExplosionFrame = 60;
		protected GameObject m_parent;
		protected int m_iShotId;
		protected int m_iFishType;
		protected int m_iMainID;
		protected int m_iSubID;
		protected bool m_bSelf;
		/// <summary>
		/// When true, the shot explodes on reaching its distance even if the target seat is empty.
		/// </summary>
		protected bool m_bSelfExplosion = false;
		/// <summary>
		/// Straight-line start-to-end length; Update compares the distance the body has travelled
		/// against it.
		/// </summary>
		protected float m_fDistance;
		protected int m_iCurExplosionFrame;

		protected string m_shotKey = string.Empty;
		protected GameObject m_body = null;
		protected string m_netKey = string.Empty;
		protected GameObject m_explosionBody = null;

		protected int m_iTarget;
		protected bool bViolent = false;
		protected BY_GameGlobalParam.FishShotClassType m_type = BY_GameGlobalParam.FishShotClassType.FISH_SHOT_NORMAL;

		public virtual void SetShotInfo(FishShotGeneralInfo fishShotGeneral, GameObject parent) 
		{
			m_parent = parent;
			m_type = BY_GameGlobalParam.FishShotClassType.FISH_SHOT_NORMAL;
			m_status = FishShotStatus.NORMAL;
			m_iFishType = fishShotGeneral.iFishType;
			m_iShotId = fishShotGeneral.iShotID;
			m_lisStartPos = fishShotGeneral.position;
			// The end point is pushed 0.5 along z from the reported target position.
			m_lisEndPos = fishShotGeneral.targetPosition + new Vector3(0f, 0f, 0.5f);
			m_iMainID = fishShotGeneral.iMainID;
			m_iSubID = fishShotGeneral.iSubID;
			m_iTarget = fishShotGeneral.iTarget;
            m_bSelf = GDUtil.myPlay.m_iTableNumExtra == fishShotGeneral.iTarget;
            m_fDistance = Vector3.Distance(m_lisStartPos, m_lisEndPos);
			m_iCurExplosionFrame = 0;

			// A body or net still held from an earlier use is destroyed outright here, not
			// returned to the pool.
			if (m_body != null)
			{
				UnityEngine.Object.Destroy(m_body);
			}
			if (m_explosionBody != null)
			{
				UnityEngine.Object.Destroy(m_explosionBody);
			}

			// The key is built from the fish type, e.g. type 5 gives ".../fs_5_1"; Destroy returns
			// the body under this same key.
			m_shotKey = "Game/fishShot/prefab/fs_" + m_iFishType + "_1";  
			m_body = BY_GameContain.Instance().GetGameObject(m_shotKey);
			m_body.transform.parent = parent.transform;
			m_body.transform.position = m_lisStartPos;
			// Facing the end point lets Update reach it with a plain forward Translate.
			m_body.transform.LookAt(m_lisEndPos);
			m_body.SetActive(true);

            // 是否具有通用的猎网
            if ((GDUtil.globalParams as BY_GameGlobalParam).IsCommonFishShotNet(m_iFishType, (int)m_type))
            {
				m_netKey = "Game/fishShotNet/prefab/fsn_common";
			}
			else
			{
				m_netKey = "Game/fishShotNet/prefab/fsn_" + m_iFishType + "_1";  // 资源中并未区分纹理
			}

            // The net is fetched now, but it is only positioned and activated in Explosion.
            m_explosionBody = BY_GameContain.Instance().GetGameObject(m_netKey);
            m_explosionBody.transform.parent = parent.transform;
			m_bSelfExplosion = false;
		}

		public virtual void Destroy() 
		{
			if (m_body != null)
			{
				// Objects go back under the keys they were fetched with, and the fields are nulled
				// so a second Destroy does nothing.
				BY_GameContain.Instance().ReturnGameObject(m_shotKey, m_body, true);  
				m_body = null;
			}

			if (m_explosionBody != null)
			{
				BY_GameContain.Instance().ReturnGameObject(m_netKey, m_explosionBody, true);
				m_explosionBody = null;
			}

			m_status = FishShotStatus.DESTROY;
		}

		public virtual void Update()
		{
			if (m_status == FishShotStatus.NORMAL)
			{
				// Travel is measured from the start point; once it reaches m_fDistance the shot
				// may explode.
				float dis = Vector3.Distance(m_body.transform.localPosition, m_lisStartPos);
				if (dis >= m_fDistance)
				{
					if (m_bSelfExplosion)
					{
						Explosion();
						return;
					}
                    // An empty target seat (-1) keeps the shot moving past the end point instead
                    // of exploding.
                    if ((GDUtil.tableItem as BY_GameTableItem).m_arrPlayerSIndex[m_iTarget] != -1)
                    {
						Explosion();
						return;
					}
				}
				m_body.transform.Translate(Vector3.forward*m_fSpeed);
			}
			else if (m_status == FishShotStatus.EXPLOSION)
			{
				// The counter was reset to 0 in SetShotInfo, so every reuse waits the full
				// m_iExplosionFrame frames.
				m_iCurExplosionFrame++;
				if (m_iCurExplosionFrame >= m_iExplosionFrame)
                {                
					Destroy();
				}
			}
		}

		public virtual void Explosion()
		{            
			m_body.SetActive(false);
			m_explosionBody.SetActive(true);
			m_explosionBody.transform.position = m_lisEndPos;           

			m_status = FishShotStatus.EXPLOSION;

            // The hit is reported only by the client whose display position equals the target
            // index.
            int myLocalUIIndex = (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos;
			if (m_iTarget == myLocalUIIndex)
			{
				FishShotHitGunDef pShotHit = new FishShotHitGunDef();
                pShotHit.cMsgType = (byte)DispatchFishChildLayerDef.FISH_SHOT_HIT_GUN;
				// The cast to byte keeps only the low 8 bits of the shot id.
				pShotHit.cShotID = (byte)m_iShotId;
				pShotHit.cIndex = 0;
                DispatcherUtil.SendMsg((int)DispatchFishChildLayerDef.FISH_SHOT_HIT_GUN, pShotHit, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            }        
		}

		public FishShotStatus GetStatus()
		{
			return m_status;
		}

		public BY_GameGlobalParam.FishShotClassType GetFishShotType()
		{
			return m_type;
		}
	}

    /// <summary>
    /// Octopus ice shot: it ignores seat occupancy, explodes at a fixed attack point for its
    /// target, and can report a hit to two guns.
    /// </summary>
    public class BY_OctIceShot : BY_FishShotBase
    {
		private int m_bAttackGun1 = -1;
        private int m_bAttackGun2 = -1;


		public override void SetShotInfo(FishShotGeneralInfo fishShotGeneral, GameObject parent)
        {
            base.SetShotInfo(fishShotGeneral, parent);

            m_bAttackGun1 = -1;
            m_bAttackGun2 = -1;

            // Maps the target index to guns: 0–2 give gun 0, 3 gives guns 0 and 1, 4–6 give gun 1,
            // 7 gives 1 and 2, 8–10 give 2, 11 gives 2 and 3, and 12 or more gives 3. Negative
            // values also fall into the first branch.
            if (m_iTarget < 3)
            { m_bAttackGun1 = 0; }
            else if (m_iTarget == 3)
            { m_bAttackGun1 = 0; m_bAttackGun2 = 1; }
            else if (m_iTarget >= 4 && m_iTarget < 7)
            { m_bAttackGun1 = 1; }
            else if (m_iTarget == 7)
            { m_bAttackGun1 = 1; m_bAttackGun2 = 2; }
            else if (m_iTarget >= 8 && m_iTarget < 11)
			{ m_bAttackGun1 = 2; }
			else if (m_iTarget == 11)
            { m_bAttackGun1 = 2; m_bAttackGun2 = 3; }
			else if (m_iTarget >= 12)
			{ m_bAttackGun1 = 3; }

			// Shortening the distance by 0.4 makes the shot explode slightly before it reaches the
			// end point.
			m_fDistance -= 0.4f;
            m_fSpeed = 0.6f;
            // Set after base.SetShotInfo, which clears it, so the shot explodes on arrival whether
            // or not the seat is occupied.
            m_bSelfExplosion = true;
            m_type = BY_GameGlobalParam.FishShotClassType.FISH_OCT_FROZE_SHOT; 
            Debug.Log("Target:" + m_iTarget);
        }

        public override void Explosion()
        {
			m_body.SetActive(false);
            m_explosionBody.SetActive(true);
            // The net goes to the attack point indexed by target, not to m_lisEndPos, so the
            // target must be a valid index into m_staAttckPoint.
            m_explosionBody.transform.position = BY_Octopus.m_staAttckPoint[m_iTarget];
            
            m_status = FishShotStatus.EXPLOSION;

            int myLocalUIIndex = (GDUtil.myPlay as BY_GamePlayerNode).m_iDisplayPos;
			if (m_bAttackGun1 == myLocalUIIndex || m_bAttackGun2 == myLocalUIIndex)
			{
				FishShotHitGunDef pShotHit = new FishShotHitGunDef();
				pShotHit.cMsgType = (byte)DispatchFishChildLayerDef.FISH_SHOT_HIT_GUN;
                pShotHit.cShotID = (byte)m_iShotId;
                pShotHit.cIndex = 0;
                DispatcherUtil.SendMsg((int)DispatchFishChildLayerDef.FISH_SHOT_HIT_GUN, pShotHit, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}

			// Every explosion of this shot sends the fish type under FISH_SHOT_EXPLOR.
			PokerCommon.Util.InsideMsgUtil.SendInsideMsg(BY_FishShotBase.FISH_SHOT_EXPLOR, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey); // 将鱼的类型作为爆炸参数发送到特效管理器中
        }
    }

    /// <summary>
    /// Puffer poison shot: it fans nine projectiles out evenly around the circle, and each one
    /// explodes near any occupied gun it comes close to.
    /// </summary>
    public class BY_PufferPosionShot : BY_FishShotBase
    {
        /// <summary>
        /// Any projectile closer than this to an occupied gun's attack position explodes there.
        /// </summary>
        const float m_iDisToGunExplo = 4.65f;

        private float m_fAngleInteral;
        private int m_iFinishNum;
        private bool m_bDefalutNetUsed;
        private int m_iShotCount;

        /// <summary>
        /// Index 0 is the base m_body, and indices 1–8 are extra bodies fetched from the pool under
        /// the same key.
        /// </summary>
        List<GameObject> m_allShots = new List<GameObject>();
        /// <summary>
        /// Maps a projectile index to the net shown for it.
        /// </summary>
        Dictionary<int, GameObject> m_dicAllNets = new Dictionary<int, GameObject>();
        /// <summary>
        /// For each projectile, -1 means it is still flying, 0 up to m_iExplosionFrame-1 counts net
        /// frames, and m_iExplosionFrame means it is finished.
        /// </summary>
        List<int> m_lisCurExplosionFrame = new List<int>();
        int m_iShotsNum = 9;

		public override void SetShotInfo(FishShotGeneralInfo fishShotGeneral, GameObject parent)
        {
            base.SetShotInfo(fishShotGeneral, parent);
            // 360 / 9 is integer division, giving 40 degrees between projectiles.
            m_fAngleInteral = 360 / m_iShotsNum;
            // The int overload of Random.Range excludes its upper bound, so the start is 0–39; a
            // start of 10 gives headings 10, 50, …, 330.
            int iStartAngle = UnityEngine.Random.Range(0, (int)m_fAngleInteral);
            m_allShots.Add(m_body);
            m_allShots[0].transform.rotation = Quaternion.Euler(new Vector3(0, iStartAngle, 0));
            // All projectiles start hidden; Update reveals them once m_iShotCount enters its
            // window.
            m_body.SetActive(false);
			m_lisCurExplosionFrame.Add(-1);

            for (int i = 1; i < m_iShotsNum; ++i)
            {
                GameObject posionBody = BY_GameContain.Instance().GetGameObject(m_shotKey);
                posionBody.SetActive(false);
                posionBody.transform.position = fishShotGeneral.position;
                posionBody.transform.parent = parent.transform;
                posionBody.transform.rotation = Quaternion.Euler(new Vector3(0, iStartAngle + m_fAngleInteral * i, 0));
                m_allShots.Add(posionBody);
				m_lisCurExplosionFrame.Add(-1);
			}

            m_type = BY_GameGlobalParam.FishShotClassType.FISH_PUFF_GROUP_ATTACK;
            m_iFinishNum = 0;
            m_iExplosionFrame = 30;
            m_fSpeed = 0.55f;
            m_bDefalutNetUsed = false;
            m_iShotCount = 0;
		}

        public override void Update()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            for (int i = 0; i < m_iShotsNum; ++i)
            {
                if (m_lisCurExplosionFrame[i] == -1)
                {
                    ++m_iShotCount;
                    // The count rises once for each flying projectile on each Update. With all
                    // nine flying, projectile 8 reaches 18 on the second Update and projectiles
                    // 0–7 reach 19–26 on the third, so that is when each is shown.
                    if (m_iShotCount >= m_iShotsNum * 2 && m_iShotCount < m_iShotsNum * 3)
                    {
                        m_allShots[i].SetActive(true);
                    }

					bool bTarget = false;
					// Only the four seat indices 0–3 are checked, and only seats whose
					// m_arrPlayerSIndex is not -1.
					for (int j = 0; j < 4; j++)
					{
						if (tableItem.m_arrPlayerSIndex[j] != -1)
						{
							// The gun position is offset by -1 in z and compared with the
							// projectile's local position.
							float dis = Vector3.Distance(m_allShots[i].transform.localPosition, BY_GaintAttackFish.m_AttackGunPos[j] + new Vector3(0f, 0f, -1f));
							if (dis < m_iDisToGunExplo)
							{
								Explosion(i, j);
								bTarget = true;
							}
						}
					}

					if (!bTarget)
					{
						m_allShots[i].transform.Translate(Vector3.forward * m_fSpeed);
						// A projectile that leaves x in [-10,10] or z in [-10,8] finishes without
						// a net. Setting its counter to m_iExplosionFrame keeps both branches from
						// running for it again.
						if (m_allShots[i].transform.position.x < -10f || m_allShots[i].transform.position.x > 10f || m_allShots[i].transform.position.z < -10f || m_allShots[i].transform.position.z > 8f)
						{
							++m_iFinishNum;
							m_lisCurExplosionFrame[i] = m_iExplosionFrame;
						}
					}
				}
                else if (m_lisCurExplosionFrame[i] < m_iExplosionFrame)
                {
                    // When the counter reaches m_iExplosionFrame (30 here) the net is hidden and
                    // the projectile counts as finished.
                    ++m_lisCurExplosionFrame[i];
                    if (m_lisCurExplosionFrame[i] >= m_iExplosionFrame)
                    {
                        m_dicAllNets[i].SetActive(false);
                        ++m_iFinishNum;
                    }
                }
            }

			// The shot is destroyed once all nine projectiles have finished, by leaving the bounds
			// or by their net expiring.
			if (m_iFinishNum >= (m_iShotsNum))
            {
                Destroy();
            }
        }

        private void Explosion(int index, int target)
        {
            GameObject posionNet = null;
            // The first explosion reuses the net the base fetched, and later ones take new nets
            // under the same key so that Destroy can return them all under m_netKey.
            if (!m_bDefalutNetUsed)
            {
                m_bDefalutNetUsed = true;  
                posionNet = m_explosionBody;
            }
            else
            {
                posionNet = BY_GameContain.Instance().GetGameObject(m_netKey);
            }
            // Extra nets share the base net's parent.
            posionNet.transform.parent = m_explosionBody.transform.parent;
            m_dicAllNets[index] = posionNet;
            m_allShots[index].SetActive(false);
            m_lisCurExplosionFrame[index] = 0;
            posionNet.SetActive(true);

            // The net sits exactly at the gun position, without the -1 z offset used for the
            // distance test.
            posionNet.transform.position = BY_GaintAttackFish.m_AttackGunPos[target];
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
			if (target == myPlayer.m_iDisplayPos)
			{
				FishShotHitGunDef pShotHit = new FishShotHitGunDef();
				pShotHit.cMsgType = (byte)DispatchFishChildLayerDef.FISH_SHOT_HIT_GUN;
				pShotHit.cShotID = (byte)m_iShotId;
				pShotHit.cIndex = 0;
				DispatcherUtil.SendMsg((int)DispatchFishChildLayerDef.FISH_SHOT_HIT_GUN, pShotHit, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
			}

            PokerCommon.Util.InsideMsgUtil.SendInsideMsg(BY_FishShotBase.FISH_SHOT_EXPLOR, m_iFishType, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey); // 将鱼的类型作为爆炸参数发送到特效管理器中
		}

        /// <summary>
        /// Every projectile, including m_body at index 0, and every net used goes back to the pool.
        /// The lists are cleared because SetShotInfo appends to them when the instance is reused.
        /// </summary>
        public override void Destroy()
        {
            foreach (GameObject posion in m_allShots)
            {
                BY_GameContain.Instance().ReturnGameObject(m_shotKey, posion, true);
            }
            m_allShots.Clear();
            m_body = null;
            foreach (KeyValuePair<int, GameObject> kvp in m_dicAllNets)
            {
                BY_GameContain.Instance().ReturnGameObject(m_netKey, kvp.Value, true);
            }
            m_dicAllNets.Clear();
            m_lisCurExplosionFrame.Clear();
            m_explosionBody = null;
            m_status = FishShotStatus.DESTROY;
        }
    }

}
