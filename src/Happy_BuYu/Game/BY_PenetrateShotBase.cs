/*
 * Drives a bullet that can pass through several fish. Each collision check takes at most one fish
 * not yet hit. Every hit before the last one dispatches a predicted net as message 52. The hit
 * that reaches the limit builds a real net covering all fish hit so far and retires the bullet.
 * SetShotInfo must run before any collision check, since it loads the limit and empties the hit
 * list. A locked bullet ignores fish until it is near the on-screen aim marker for its seat.
 */
using System.Collections.Generic;
using PokerCommon.Util;
using UnityEngine;

//穿透子弹，有最大命中次数的子弹，达到命中次数后，产生范围伤害
namespace Happy_BuYu.Game
{
    public class BY_PenetrateShotBase : BY_ShotBase
    {
        //子弹的穿透次数
        int hitCount = 3;
        /// <summary>
        /// Fish already struck by this bullet. Each fish is counted once, and the list's size is
        /// compared with hitCount to choose between a predicted net and the final explosion.
        /// </summary>
        List<BY_FishBase> m_lisHitFish = new List<BY_FishBase>();
        public BY_PenetrateShotBase()
        {
        }

        public override void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            base.SetShotInfo(shotGeneral, parentObj);
            m_iShotType = BY_GameGlobalParam.ShotClassType.SHOT_PENETRATE;
            //子弹的穿透次数
            hitCount = shotGeneral.iPenetrateNum;
            // Emptied here so that a second SetShotInfo on the same object starts with no hits
            // counted toward the new limit.
            m_lisHitFish.Clear();
        }

        /// <summary>
        /// Returns true only when the hit that reaches the limit has exploded the bullet. Every
        /// other path returns false, including hits that only produced a predicted net.
        /// </summary>
        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            if (m_iShotStatus != ShotStatus.NORMAL)
            {
                return false;
            }
            if (m_iShotStatus == ShotStatus.NORMAL)
            {
                Antimissile();
            }

            // With no collision points from the base class there is nothing to test against fish
            // outlines.
            if (m_lisCollisionPoint.Count <= 0)
            {
                return false;
            }

            // Only the local player's bullets run hit detection here; other players' bullets
            // return before touching any fish.
            if (!m_bSelf)
            {
                return false;
            }

            if (m_bLockShot)
            {
                // The lock is dropped once the player's lock target for this seat differs from the
                // fish the bullet was fired at, so the bullet then acts as a free bullet.
                if (player.m_iLockFishMainId[m_iVirtualPos] != m_iInitFishMainId || player.m_iLockFishSubId[m_iVirtualPos] != m_iInitFishSubId)
                {
                    m_bLockShot = false;
                }
            }
            // While locked and before any hit, the aim marker and the bullet are projected to
            // screen space by their own cameras. If they are more than 60 pixels apart, every fish
            // is ignored. Example: marker (500,300) and bullet (540,330) are 50 apart, so fish are
            // tested.
            if (m_bLockShot && m_lisHitFish.Count <= 0)
            {
                switch (m_iVirtualPos)
                {
                    case 0:
                        {
                            m_aimPos = BY_UIMediator.Instance.m_dropPanel.aimFish0.transform.position;
                            break;
                        }
                    case 1:
                        {
                            m_aimPos = BY_UIMediator.Instance.m_dropPanel.aimFish1.transform.position;
                            break;
                        }
                    case 2:
                        {
                            m_aimPos = BY_UIMediator.Instance.m_dropPanel.aimFish2.transform.position;
                            break;
                        }
                }
                m_aimPos = BY_GameContain.Instance().m_uiCamera.WorldToScreenPoint(m_aimPos);
                m_selfPos = m_shotObj.transform.position;
                m_selfPos = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_selfPos);
                float distance = Vector3.Distance(m_aimPos, m_selfPos);
                if (distance > 60)
                {
                    return false;
                }
            }
            for (int i = 0; i < bumpedObjs.Count; i++)
            {
                BY_FishBase fish = bumpedObjs[i] as BY_FishBase;
                // Skipping listed fish keeps one fish from using up the count twice.
                if (m_lisHitFish.Contains(fish))
                {
                    continue;
                }
                if (!BY_FishCollision.OccurCollision(bumpedObjs[i].GetCollision(), m_lisCollisionPoint))
                {
                    continue;
                }
                // The fish is recorded before the count check, so the hit that reaches the limit
                // is included in the explosion's fish list.
                fish.Hit();
                m_lisHitFish.Add(fish);
                if (m_bSelf)
                {
                    // With hitCount 3, the first and second hits send predicted nets and clear the
                    // lock, and the third calls Explosion and returns true. A limit of 1 or less
                    // explodes on the first hit.
                    if (m_lisHitFish.Count < hitCount)
                    {
                        VirtualExplosion(bumpedObjs[i] as BY_FishBase);
                        m_bLockShot = false;
                    }
                    else
                    {
                        Explosion(bumpedObjs[i] as BY_FishBase);
                        return true;
                    }
                }
                // Returning here means at most one new fish is handled per call, even if several
                // overlap the bullet.
                return false;
            }
            return false;
        }

        //提前为自己虚拟产生一个网，为了让时间差更加抵消
        private void VirtualExplosion(BY_FishBase fishBase)
        {
            // The net is placed one frame ahead along the heading. m_fSelfAngle is in degrees with
            // 0 along +z, so at 90 degrees the whole step m_fCurSpeed * deltaTime goes to x and
            // none to z.
            float xMove = (float)((m_fCurSpeed) * Time.deltaTime * System.Math.Sin(((m_fSelfAngle / 180) * System.Math.PI)));
            float zMove = (float)((m_fCurSpeed) * Time.deltaTime * System.Math.Cos(((m_fSelfAngle / 180) * System.Math.PI)));
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            VirtualNet virtualNet = new VirtualNet();
            virtualNet.cMsgType = 52;
            virtualNet.cPos = (byte)(player.m_iTableNumExtra);
            // Coordinates travel as hundredths in 16-bit fields, so an x of 1.234 becomes 123. The
            // y value is not advanced.
            virtualNet.usNetX = (short)((m_shotObj.transform.position.x + xMove) * 100);
            virtualNet.usNetY = (short)((m_shotObj.transform.position.y) * 100);
            virtualNet.usNetZ = (short)((m_shotObj.transform.position.z + zMove) * 100);
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            // The same net goes out through the dispatcher as type 52 and as the inside message
            // advanceMyselfVirtualNet, both under the fish child key.
            DispatcherUtil.SendMsg(52, virtualNet, globalParams.m_strFishChildKey);
            InsideMsgUtil.SendInsideMsg("advanceMyselfVirtualNet", virtualNet, globalParams.m_strFishChildKey);
        }

        /// <summary>
        /// Fills a pooled NetGeneralInfo with every fish this bullet has hit and queues it in the
        /// game container before retiring the bullet.
        /// </summary>
        public override void Explosion(BY_FishBase fishBase)
        {
            NetGeneralInfo netGeneral = BY_GameContain.Instance().GetIdleNetGeneral();
            netGeneral.iNetID = m_iShotID;
            netGeneral.iPos = m_iPos;
            netGeneral.netType = BY_GameGlobalParam.NetClassType.NET_NORMAL;
            for (int i = 0; i < m_lisHitFish.Count; i++)
            {
                netGeneral.lisFishMainId.Add(m_lisHitFish[i].m_iMainID);
                netGeneral.lisFishSubId.Add(m_lisHitFish[i].m_iSubID);
                netGeneral.lisFishType.Add(m_lisHitFish[i].m_iFishType);
            }
            //需要负责子弹产生时产生的坐标与实际可能不符合的问题,所以这里重新计算
            float xMove = (float)((m_fCurSpeed) * Time.deltaTime * System.Math.Sin(((m_fSelfAngle / 180) * System.Math.PI)));
            float zMove = (float)((m_fCurSpeed) * Time.deltaTime * System.Math.Cos(((m_fSelfAngle / 180) * System.Math.PI)));
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            //判断枪是不是被压着
            if (fishBase != null && globalParams.IsloseToGunFish(fishBase.m_iFishType))
            {
                xMove /= 2;
                zMove /= 2;
            }
            netGeneral.position = new Vector3(m_shotObj.transform.position.x + xMove, m_shotObj.transform.position.y, m_shotObj.transform.position.z + zMove);
            netGeneral.iBetValue = m_iBetValue;
            BY_GameContain.Instance().AddNetGeneral(netGeneral);
            SoonDestroy();
        }
    }
}
