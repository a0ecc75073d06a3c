/*
 * Drives one tutorial cannon shot from spawn until its object goes back to the pool. SetShotInfo
 * takes a pooled prefab, then places and turns it. It gathers the Collsion child markers and reads
 * any fish lock for the shot's virtual seat. Each UpdateShot projects those markers to gun-camera
 * screen points, or counts down a pending destroy, and then ticks the lifetime counter.
 * CollisionObject bounces the shot off the screen edges. For the player's own shots it then tests
 * either the distance to the locked aim marker or a shape hit; on a hit, Explosion spawns a net
 * and moves the shot to SOON_DESTROY. Destroy returns the object to the pool under the key it was
 * taken with.
 */
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.NewComerTeach
{
    /// <summary>
    /// Serves as both sides of a collision pass. GetCollision hands out the same list the shot
    /// keeps updating, not a new one.
    /// </summary>
    public class Teach_ShotBase : BY_IBump, BY_IBumped
    {
        private const string TAG = "Teach_ShotBase ";

        /// <summary>
        /// Counted in UpdateShot ticks. The counter is decremented before the below-zero test, so
        /// another player's shot ends on its 201st tick and an own shot on its 401st.
        /// </summary>
        public const int INSURANCE_TIME = 200;//炮弹无敌碰撞次数
        public const int MYSELF_INSURANCE_TIME = 400;//炮弹无敌碰撞次数(自己的)
        /// <summary>
        /// Here it is added to the y of the spawned net's position in Explosion.
        /// </summary>
        public const float m_shotAddSpeed = 0.1f;//炮弹增加速度(弹性碰撞增加速度)
        public const float m_shotMaxSpeed = 0.9f;//炮弹弹性碰撞最大的移速

        public enum ShotStatus
        {
            NORMAL, //正常状态
            SOON_DESTROY,//即将销毁
            DESTROY,//不存在状态
        }
        /// <summary>
        /// Ticks between SoonDestroy and Destroy. With 1, the shot is recycled on the first
        /// UpdateShot after SoonDestroy.
        /// </summary>
        protected int m_destroyTime = 1;//销毁剩余时间
        protected float m_fCurSpeed;//炮弹当前移动速度
        protected float m_fSelfAngle;//炮弹自己的角度
        protected int m_iShotID;//炮弹的ID --具有全局唯一性    
        protected bool m_bSelf;//是否是本人发射的
        protected int m_iPos;//发射炮弹人的位置ID(1~6)
        protected uint m_iBetValue;
        protected int m_iShotBodyType;
        protected Vector3 m_initPosition;//初始位置 --声音的坐标
        protected GameObject m_shotObj;//实际的对象
        protected GameObject m_kuangBao;//狂暴对象
        protected GameObject m_shotNoum;//正常炮弹(区分狂暴对象)
        protected ShotStatus m_iShotStatus;//炮弹状态
        protected BY_GameGlobalParam.ShotClassType m_iShotType;//炮弹类型
        protected int m_curDestroyTime;//炮弹准备销毁的时间计时
        protected int m_insuranceTime;//炮弹生存时间
        protected string m_key = string.Empty;

        public bool m_bLockShot = false;//是否追帧
        protected int m_iInitFishMainId = 0;//最开始追踪鱼的鱼ID，如果没有为0
        protected int m_iInitFishSubId = 0;//最开始追踪鱼的鱼ID，如果没有为0
        /// <summary>
        /// Indexes the player node's lock-fish arrays and chooses aimFish0..2 on the lock path, so
        /// it must be a valid index there. The -1 default is replaced from ShotGeneralInfo in
        /// SetShotInfo.
        /// </summary>
        protected int m_iVirtualPos = -1;//大于0生成的那枚炮弹是不响应碰撞的，也就是子弹
        protected int m_iShotLevel = 1;//炮弹等级

        protected Vector3 m_aimPos;
        protected Vector3 m_selfPos;

        /// <summary>
        /// Index i of the screen-point list below mirrors marker i here. Element 0 is the point
        /// that Antimissile and JudgeOutBounds test.
        /// </summary>
        protected List<Transform> m_lisCollsion3dPoint = new List<Transform>(); //炮弹碰撞点可以通过Inspector面板进行拖拽
        protected List<CollisionPoint> m_lisCollisionPoint = new List<CollisionPoint>();//炮弹碰撞点坐标

        /// <summary>
        /// Must run before any update. It sets the status to NORMAL, clears both point lists so
        /// that ComputeCollisionPoint rebuilds them, and takes the object from the pool under
        /// m_key, which Destroy needs in order to return it.
        /// </summary>
        public virtual void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
            Teach_PlayerNode playNode = Teach_PlayerNode.m_instance;

            m_iShotID = shotGeneral.iShotID;
            m_fSelfAngle = shotGeneral.fAngle;
            m_initPosition = shotGeneral.position;
            m_iPos = shotGeneral.iPos;
            // A shot is the player's own when the firing seat equals the local table number. Only
            // own shots get the longer lifetime, go on to hit tests and explode on timeout.
            m_bSelf = (shotGeneral.iPos == GDUtil.myPlay.m_iTableNumExtra ? true : false);
            m_iShotStatus = ShotStatus.NORMAL;
            m_iShotType = shotGeneral.shotType;
            m_iBetValue = shotGeneral.iBetValue;
            m_iVirtualPos = shotGeneral.iVirtualPos;
            m_iShotLevel = shotGeneral.iShotLevel;
            // Speed is reset on every setup, because Antimissile raises it on each wall bounce.
            m_fCurSpeed = globalParams.m_fMoveSpeed;
            m_iShotBodyType = shotGeneral.iShotBodyType;

            m_lisCollisionPoint.Clear();
            m_lisCollsion3dPoint.Clear();

            m_key = GetAssetKey();
            m_shotObj = Teach_GameContain.Instance().GetGameObject(m_key);
            m_shotObj.transform.parent = parentObj.transform;
            m_shotObj.transform.position = m_initPosition;
            m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, m_fSelfAngle, 0f));
            m_shotObj.transform.localScale = new Vector3(1, 1, 1);
            m_shotObj.SetActive(true);

            // The shot_KB child is left visible only when the object's name contains shot_kb;
            // otherwise it is hidden.
            Transform tmp = m_shotObj.transform.FindChild("shot_KB");

            if (tmp != null)
            {
                m_kuangBao = tmp.gameObject;
                if (m_shotObj.name.IndexOf("shot_kb") < 0)
                {
                    m_kuangBao.SetActive(false);
                }
            }
            // A child named shot is required; if FindChild returns null, reading gameObject
            // throws.
            m_shotNoum = m_shotObj.transform.FindChild("shot").gameObject;
            m_shotNoum.SetActive(true);

            // These flags seed Antimissile. Angles below 180 count as not moving left, and angles
            // strictly between 90 and 270 count as not moving up. For example, 45 degrees gives
            // right and up, and 200 degrees gives left and down.
            if (m_fSelfAngle < 180f)
            {
                m_bIsLeftDir = false;
            }
            else
            {
                m_bIsLeftDir = true;
            }

            if (m_fSelfAngle > 90 && m_fSelfAngle < 270)
            {
                m_bIsUpDir = false;
            }
            else
            {
                m_bIsUpDir = true;
            }

            Transform t = null;
            // Collects Collsion0, Collsion1 and so on in order, and stops at the first gap. That
            // allows at most ten markers, and a missing Collsion0 leaves the shot with no
            // collision points.
            for (int i = 0; i < 10; ++i)
            {
                t = m_shotObj.transform.FindChild("Collsion" + i);
                if (t == null)
                {
                    break;
                }
                m_lisCollsion3dPoint.Add(t);
            }

            if (m_bSelf)
            {
                m_insuranceTime = MYSELF_INSURANCE_TIME;
            }
            else
            {
                m_insuranceTime = INSURANCE_TIME;
            }

            // A nonzero lock id for this virtual seat makes the shot home. The ids are copied so
            // that CollisionObject can tell when the player has changed target.
            if (playNode.m_iLockFishMainId[m_iVirtualPos] != 0)
            {
                m_bLockShot = true;
                m_iInitFishMainId = playNode.m_iLockFishMainId[m_iVirtualPos];
                m_iInitFishSubId = playNode.m_iLockFishSubId[m_iVirtualPos];
            }
            else
            {
                m_bLockShot = false;
                m_iInitFishMainId = 0;
                m_iInitFishSubId = 0;
            }
        }

        /// <summary>
        /// Gun status keys 9 or 10 switch the shot to the shot_kb prefab. Otherwise the key comes
        /// from the body type, so type 3 gives Game/shot/prefab/shot_3. With no player node, the
        /// body-type path is used.
        /// </summary>
        protected virtual string GetAssetKey()
        {
            Teach_PlayerNode node = Teach_PlayerNode.m_instance;
            if (node != null)
            {
                if ((node.m_dicLogicGunStatus.ContainsKey(9) || node.m_dicLogicGunStatus.ContainsKey(10)))
                {
                    return "Game/shot/prefab/shot_kb";
                }
            }
            return "Game/shot/prefab/shot_" + m_iShotBodyType;
        }

        /// <summary>
        /// 炮弹销毁（对象池回收）
        /// </summary>
        public virtual void Destroy()
        {
            Teach_GameContain.Instance().ReturnGameObject(m_key, m_shotObj, true);
            m_shotObj = null;
            m_iShotStatus = ShotStatus.DESTROY;
        }

        /// <summary>
        /// 准备销毁炮弹，做一些销毁前的动作
        /// </summary>
        public virtual void SoonDestroy()
        {
            m_lisCollisionPoint.Clear();
            m_lisCollsion3dPoint.Clear();
            m_iShotStatus = ShotStatus.SOON_DESTROY;
            m_curDestroyTime = m_destroyTime;
        }

        /// <summary>
        /// 炸开
        /// </summary>
        public virtual void Explosion(Teach_FishBase fishBase)
        {
            // The net reuses the shot id and seat. The shot type is cast directly to the net type,
            // so the two enums must line up value for value.
            NetGeneralInfo netGeneral = Teach_GameContain.Instance().GetIdleNetGeneral();
            netGeneral.iNetID = m_iShotID;
            netGeneral.iPos = m_iPos;
            netGeneral.netType = (BY_GameGlobalParam.NetClassType)m_iShotType;
            netGeneral.iNetBodyType = m_iShotBodyType;
            // One frame of travel along the heading. Sin feeds x and cos feeds z, so 0 degrees
            // points along +z and 90 along +x. The net therefore lands one step ahead of the shot.
            float tmpH = (float)(m_fCurSpeed * Time.deltaTime * Math.Sin(m_fSelfAngle / 180 * Math.PI));
            float tmpW = (float)(m_fCurSpeed * Time.deltaTime * Math.Cos(m_fSelfAngle / 180 * Math.PI));
            if (fishBase != null)
            {
                // For fish that count as close to the gun, the step is halved so the net sits
                // nearer.
                if ((GDUtil.globalParams as BY_GameGlobalParam).IsloseToGunFish(fishBase.m_iFishType))
                {
                    tmpH /= 2f;
                    tmpW /= 2f;
                }
                netGeneral.lisFishMainId.Add(fishBase.m_iMainID);
                netGeneral.lisFishSubId.Add(fishBase.m_iSubID);
                netGeneral.lisFishType.Add(fishBase.m_iFishType);
            }
            netGeneral.position = new Vector3(m_shotObj.transform.position.x + tmpH, m_shotObj.transform.position.y + m_shotAddSpeed, m_shotObj.transform.transform.position.z + tmpW);
            netGeneral.iBetValue = m_iBetValue;
            netGeneral.iShotLevel = m_iShotLevel;
            Teach_GameContain.Instance().AddNetGeneral(netGeneral);
            // Ends the shot's active life, so later calls see SOON_DESTROY and produce no further
            // hits.
            SoonDestroy();
        }

        private bool m_bIsLeftDir;
        private bool m_bIsUpDir;

        private Teach_PlayerNode playerNode;

        /// <summary>
        /// 每帧调用
        /// </summary>
        public void UpdateShot()
        {
            switch (m_iShotStatus)
            {
                case ShotStatus.NORMAL:
                    ComputeCollisionPoint();
                    break;
                case ShotStatus.SOON_DESTROY:
                    m_curDestroyTime--;
                    if (m_curDestroyTime <= 0)
                    {
                        Destroy();
                    }
                    break;
            }
            HandleInsurance();
        }

        /// <summary>
        /// 快速更新（快进状态下调用）
        /// </summary>
        public void FastUpdateShot()
        {
            switch (m_iShotStatus)
            {
                case ShotStatus.NORMAL:
                    Move();
                    break;
            }
        }

        #region private method

        /// <summary>
        /// 处理炮弹无敌状态
        /// </summary>
        private void HandleInsurance()
        {
            m_insuranceTime--;
            if (m_insuranceTime < 0
                && m_iShotStatus == ShotStatus.NORMAL)
            {
                if (m_bSelf)
                {
                    Explosion(null);
                }
                else
                {
                    Destroy();
                }
                return;
            }
        }

        /// <summary>
        /// With a lock, the heading is recomputed on each call toward the aim marker. Both
        /// positions are taken to screen space, and atan2(dx, dy) gives degrees clockwise from
        /// screen up: an aim 100 px right and 100 px up gives 45. Display positions above 1 add
        /// 180.
        /// </summary>
        protected virtual void Move()
        {
            if (m_bLockShot)
            {
                switch (m_iVirtualPos)
                {
                    case 0:
                        m_aimPos = Teach_UIMediator.Instance.m_dropPanel.aimFish0.transform.position;
                        break;
                    case 1:
                        m_aimPos = Teach_UIMediator.Instance.m_dropPanel.aimFish1.transform.position;
                        break;
                    case 2:
                        m_aimPos = Teach_UIMediator.Instance.m_dropPanel.aimFish2.transform.position;
                        break;
                }

                m_aimPos = Teach_GameContain.Instance().m_uiCamera.WorldToScreenPoint(m_aimPos);
                m_selfPos = m_shotObj.transform.position;
                m_selfPos = Teach_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_selfPos);
                //求出反正切值
                double angle = Math.Atan2(m_aimPos.x - m_selfPos.x, m_aimPos.y - m_selfPos.y) * 180.0d / Math.PI;
                Teach_PlayerNode playerNode = Teach_PlayerNode.m_instance;
                if (playerNode.m_iDisplayPos > 1)
                {
                    angle += 180;
                }
                m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, (float)angle, 0f)); ;
                // Reading the angle back from the rotation normalizes negative atan2 results, so
                // -30 becomes 330.
                m_fSelfAngle = m_shotObj.transform.localRotation.eulerAngles.y;
            }

            float tmpH = (float)(m_fCurSpeed * Time.deltaTime * Math.Sin(m_fSelfAngle / 180 * Math.PI));
            float tmpW = (float)(m_fCurSpeed * Time.deltaTime * Math.Cos(m_fSelfAngle / 180 * Math.PI));

            m_shotObj.transform.localPosition = new Vector3(m_shotObj.transform.position.x + tmpH, m_shotObj.transform.position.y, m_shotObj.transform.transform.position.z + tmpW);
        }

        /// <summary>
        /// 计算碰撞点
        /// </summary>
        protected virtual void ComputeCollisionPoint()
        {
            if (m_iShotStatus != ShotStatus.NORMAL)
            {
                return;
            }
            bool bFirst = m_lisCollisionPoint.Count == 0 ? true : false;
            Vector3 worldPoint;
            for (int i = 0; i < m_lisCollsion3dPoint.Count; ++i)
            {
                worldPoint = Teach_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_lisCollsion3dPoint[i].position);
                if (bFirst)
                {
                    m_lisCollisionPoint.Add(new CollisionPoint((int)worldPoint.x, (int)worldPoint.y));
                }
                else
                {
                    m_lisCollisionPoint[i].x = (int)worldPoint.x;
                    m_lisCollisionPoint[i].y = (int)worldPoint.y;
                }
            }
        }

        /// <summary>
        /// 碰撞发生
        /// </summary>
        /// <param name="bumpedObjs"></param>
        /// <returns></returns>
        public virtual bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            if (playerNode == null)
            {
                playerNode = Teach_PlayerNode.m_instance;
            }
            if (m_iShotStatus == ShotStatus.NORMAL)
            {
                Antimissile();
            }
            if (!m_bSelf || m_iShotStatus != Teach_ShotBase.ShotStatus.NORMAL)
            {
                return false;
            }
            if (m_lisCollisionPoint.Count <= 0)
            {
                return false;
            }

            // The lock is dropped for good once the player's target for this seat no longer
            // matches the one captured at fire time.
            if (m_bLockShot)
            {
                if (playerNode.m_iLockFishMainId[m_iVirtualPos] != m_iInitFishMainId
                    || playerNode.m_iLockFishSubId[m_iVirtualPos] != m_iInitFishSubId)
                {
                    m_bLockShot = false;
                }
            }

            if (m_bLockShot)
            {
                switch (m_iVirtualPos)
                {
                    case 0:
                        m_aimPos = Teach_UIMediator.Instance.m_dropPanel.aimFish0.transform.position;
                        break;
                    case 1:
                        m_aimPos = Teach_UIMediator.Instance.m_dropPanel.aimFish1.transform.position;
                        break;
                    case 2:
                        m_aimPos = Teach_UIMediator.Instance.m_dropPanel.aimFish2.transform.position;
                        break;
                }

                m_aimPos = Teach_GameContain.Instance().m_uiCamera.WorldToScreenPoint(m_aimPos);
                m_selfPos = m_shotObj.transform.position;
                m_selfPos = Teach_GameContain.Instance().m_gunCamera.WorldToScreenPoint(m_selfPos);

                // Homing hit: being within 60 screen pixels of the aim marker counts as a hit. The
                // net spawns even when the locked fish is not among the candidates.
                float dis = Vector3.Distance(m_aimPos, m_selfPos);
                if (dis < 60f)
                {
                    Teach_FishBase bumped = null;
                    for (int i = 0; i < bumpedObjs.Count; ++i)
                    {
                        // Each candidate is cast to Teach_FishBase and then dereferenced, so
                        // bumpedObjs must hold only fish.
                        Teach_FishBase candidate = bumpedObjs[i] as Teach_FishBase;
                        if (candidate.m_iMainID == playerNode.m_iLockFishMainId[m_iVirtualPos]
                            && candidate.m_iSubID == playerNode.m_iLockFishSubId[m_iVirtualPos])
                        {
                            bumped = candidate;
                            break;
                        }
                    }
                    if (bumped != null)
                    {
                        bumped.Hit();
                    }

                    Explosion(bumped);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                Teach_FishBase bumped = null;
                for (int i = 0; i < bumpedObjs.Count; ++i)
                {
                    bumped = bumpedObjs[i] as Teach_FishBase;
                    if (m_bLockShot && (bumped.m_iMainID != playerNode.m_iLockFishMainId[m_iVirtualPos] || bumped.m_iSubID != playerNode.m_iLockFishSubId[m_iVirtualPos]))
                    {
                        continue;
                    }
                    // The first fish for which OccurCollision reports a hit takes the shot, and
                    // the loop stops there.
                    if (BY_FishCollision.OccurCollision(bumpedObjs[i].GetCollision(), m_lisCollisionPoint))
                    {
                        bumped.Hit();
                        Explosion(bumped);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 防碰撞处理
        /// </summary>
        protected virtual void Antimissile()
        {
            if (m_lisCollisionPoint == null || m_lisCollisionPoint.Count <= 0)
            {
                return;
            }
            bool isHitWall = false;//是否打中墙壁

            if ((m_lisCollisionPoint[0].x < 0 && m_bIsLeftDir)
                || (m_lisCollisionPoint[0].x > BY_GlobalData.w_Screen && !m_bIsLeftDir)
                || m_lisCollisionPoint[0].x < -100 || m_lisCollisionPoint[0].x > BY_GlobalData.w_Screen + 100)
            {
                m_fSelfAngle = 360 - m_fSelfAngle;
                isHitWall = true;

                m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, m_fSelfAngle, 0f));
                m_bIsLeftDir = !m_bIsLeftDir;

                if (m_lisCollisionPoint[0].x < -100)
                {
                    m_bIsLeftDir = false;
                }
                else if (m_lisCollisionPoint[0].x > BY_GlobalData.w_Screen + 100)
                {
                    m_bIsLeftDir = true;
                }
            }
            else if ((m_lisCollisionPoint[0].y < 0 && !m_bIsUpDir)
                || (m_lisCollisionPoint[0].y > BY_GlobalData.h_Screen && m_bIsUpDir)
                || m_lisCollisionPoint[0].y < -100 || m_lisCollisionPoint[0].y > BY_GlobalData.h_Screen + 100)
            {
                if (m_fSelfAngle <= 180)
                {
                    m_fSelfAngle = 180 - m_fSelfAngle;
                }
                else if (m_fSelfAngle > 180)
                {
                    m_fSelfAngle = 540 - m_fSelfAngle;
                }

                isHitWall = true;

                m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, m_fSelfAngle, 0f));
                m_bIsUpDir = !m_bIsUpDir;

                if (m_lisCollisionPoint[0].y < -100)
                {
                    m_bIsUpDir = true;
                }
                else if (m_lisCollisionPoint[0].y > BY_GlobalData.h_Screen + 100)
                {
                    m_bIsUpDir = false;
                }
            }

            // Any bounce cancels homing and adds the player's per-hit increment to the speed,
            // capped at the global maximum. Without a player node the speed is unchanged.
            if (isHitWall)
            {
                Teach_PlayerNode player = Teach_PlayerNode.m_instance;
                BY_GameGlobalParam globalParams = GDUtil.globalParams as BY_GameGlobalParam;
                m_bLockShot = false;
                if (player != null)
                {
                    m_fCurSpeed += player.m_fShotHitFrameAddSpeed;
                    if (m_fCurSpeed >= globalParams.m_fShotMoveMaxSpeed)
                    {
                        m_fCurSpeed = globalParams.m_fShotMoveMaxSpeed;
                    }
                }
            }
        }

        /// <summary>
        /// 判定是否到达边界
        /// </summary>
        /// <returns></returns>
        protected virtual bool JudgeOutBounds(List<CollisionPoint> m_lisCollisionPoint)
        {
            if (m_lisCollisionPoint.Count <= 0)
            {
                return false;
            }
            if (m_lisCollisionPoint[0].x < 0 || m_lisCollisionPoint[0].x > BY_GlobalData.w_Screen
                || m_lisCollisionPoint[0].y < 0 || m_lisCollisionPoint[0].y > BY_GlobalData.h_Screen)
            {
                return true;
            }

            return false;
        }

        #endregion


        public virtual List<CollisionPoint> GetCollision()
        {
            return m_lisCollisionPoint;
        }

        public ShotStatus GetShotStatus()
        {
            return m_iShotStatus;
        }

        public BY_GameGlobalParam.ShotClassType GetShotClassType()
        {
            return m_iShotType;
        }

        public int GetShotID()
        {
            return m_iShotID;
        }

        /// <summary>
        /// Throws once Destroy has cleared m_shotObj.
        /// </summary>
        public Vector3 GetCurPosition()
        {
            return m_shotObj.transform.position;
        }

        public int GetPlayPos()
        {
            return m_iPos;
        }
    }
}
