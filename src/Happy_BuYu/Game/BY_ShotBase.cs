/*
 * Drives projectiles fired at fish: the base shot takes a pooled object, moves it on each fast
 * tick, projects its collision children to screen space and bounces it off the screen edges. For
 * the local player's own shots it also tests hits against fish and turns a hit into a net record
 * handed to BY_GameContain. A shot passes through NORMAL, SOON_DESTROY and DESTROY. SetShotInfo
 * must run first; FastUpdateShot moves only NORMAL shots; UpdateShot refreshes collision points,
 * counts down the destroy delay and runs the insurance timer; CollisionObject works only once
 * UpdateShot has filled the points. Explosion and the insurance timeout lead to SoonDestroy, and
 * after m_destroyTime UpdateShot calls Destroy returns the object to the pool. Subclasses swap the
 * prefab, add a super shot that explodes at a stored distance or off screen, and add a freeze shot
 * that plays timed effects and reports every fish inside their circles in one message.
 */
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;
using PokerCommon.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class BY_ShotBase : BY_IBump, BY_IBumped
    {
        private const string TAG = "BY_ShotBase ";

        /// <summary>
        /// Insurance countdown for other players' shots, in UpdateShot calls; SetShotInfo assigns
        /// the same value 200 as a literal.
        /// </summary>
        public const int INSURANCE_TIME = 200;

        /// <summary>
        /// Insurance countdown for the local player's own shots; SetShotInfo assigns the same value
        /// 400 as a literal.
        /// </summary>
        public const int MYSELF_INSURANCE_TIME = 400;

        public const float m_shotAddSpeed = 0.1f;

        public const float m_shotMaxSpeed = 0.9f;

        public enum ShotStatus
        {
            NORMAL,
            SOON_DESTROY,
            DESTROY
        }

        protected float m_fCurSpeed;

        protected float m_fSelfAngle;

        protected int m_iShotID;

        /// <summary>
        /// True when the shot's seat equals the local player's m_iTableNumExtra; only such shots
        /// test hits and explode on timeout.
        /// </summary>
        protected bool m_bSelf;

        protected int m_iPos;

        protected uint m_iBetValue;

        protected int m_iShotBodyType;

        protected Vector3 m_initPosition;

        protected GameObject m_shotObj;

        protected GameObject m_kuangBao;

        protected GameObject m_shotNoum;

        protected BY_ShotBase.ShotStatus m_iShotStatus;

        protected BY_GameGlobalParam.ShotClassType m_iShotType;

        /// <summary>
        /// Number of UpdateShot calls between SoonDestroy and Destroy: 1 here, so the object is
        /// returned on the next update; the super and freeze shots raise it to 40.
        /// </summary>
        protected int m_destroyTime = 1;

        /// <summary>
        /// Remaining SOON_DESTROY updates, loaded from m_destroyTime by SoonDestroy and decremented
        /// by UpdateShot.
        /// </summary>
        protected int m_curDestroyTime;

        /// <summary>
        /// Decremented on every UpdateShot; once it drops below zero while the shot is still
        /// NORMAL, HandleInsurance ends the shot.
        /// </summary>
        protected int m_insuranceTime;

        /// <summary>
        /// Set when the owner had a lock target in this shot's virtual slot at firing time; cleared
        /// for good by a bounce or by a change of the player's target.
        /// </summary>
        public bool m_bLockShot;

        /// <summary>
        /// Main and sub IDs of the lock target at firing; CollisionObject compares them with the
        /// player's current target to detect a retarget.
        /// </summary>
        protected int m_iInitFishMainId;

        protected int m_iInitFishSubId;

        protected string m_key = string.Empty;

        /// <summary>
        /// Child transforms named Collsion0, Collsion1, … found in SetShotInfo; index i here
        /// matches index i in m_lisCollisionPoint.
        /// </summary>
        protected List<Transform> m_lisCollsion3dPoint = new List<Transform>();

        /// <summary>
        /// Screen-space copies of the collision transforms, refreshed each NORMAL UpdateShot;
        /// element 0 drives edge bouncing and the out-of-bounds test.
        /// </summary>
        protected List<CollisionPoint> m_lisCollisionPoint = new List<CollisionPoint>();

        /// <summary>
        /// Selects one of the owner's three lock slots (0, 1, 2) and the matching aimFish marker.
        /// </summary>
        protected int m_iVirtualPos = -1;

        protected Vector3 m_aimPos;

        protected Vector3 m_selfPos;

        /// <summary>
        /// Direction flags in screen terms, set in SetShotInfo from the angle and seat side and
        /// flipped on each bounce, so a shot already turning back is not bounced again while still
        /// past the edge.
        /// </summary>
        private bool m_bIsLeftDir;

        private bool m_bIsUpDir;

        protected int m_iShotLevel = 1;

        /// <summary>
        /// Set for body types 1204 and 1203; makes Destroy clear the trail systems under the
        /// "tuowei" child before pooling.
        /// </summary>
        private bool isDisposeTuowei;

        private BY_GamePlayerNode playerNode;

        /// <summary>
        /// Resets every per-shot field, because shot instances and their pooled objects are reused.
        /// The object is placed at the initial position with yaw m_fSelfAngle, and the rest of the
        /// state is derived from the owner's seat and lock slots.
        /// </summary>
        public virtual void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
            this.m_iShotID = shotGeneral.iShotID;
            this.m_fSelfAngle = shotGeneral.fAngle;
            this.m_initPosition = shotGeneral.position;
            this.m_iPos = shotGeneral.iPos;
            this.m_bSelf = (shotGeneral.iPos == GDUtil.myPlay.m_iTableNumExtra);
            this.m_iShotStatus = BY_ShotBase.ShotStatus.NORMAL;
            this.m_iShotType = shotGeneral.shotType;
            this.m_iBetValue = shotGeneral.iBetValue;
            this.m_iVirtualPos = shotGeneral.iVirtualPos;
            this.m_iShotLevel = shotGeneral.iShotLevel;
            // Every shot starts at the global move speed; Antimissile raises it on each bounce.
            this.m_fCurSpeed = globalParam.m_fMoveSpeed;
            this.m_iShotBodyType = shotGeneral.iShotBodyType;
            if (this.m_iShotBodyType == 1204 || this.m_iShotBodyType == 1203)
            {
                this.isDisposeTuowei = true;
            }
            this.m_lisCollisionPoint.Clear();
            this.m_lisCollsion3dPoint.Clear();
            // The key is stored so that Destroy returns the object under the same key it was taken
            // with.
            this.m_key = this.GetAssetKey();
            this.m_shotObj = BY_GameContain.Instance().GetGameObject(this.m_key);
            this.m_shotObj.transform.parent = parentObj.transform;
            this.m_shotObj.transform.position = this.m_initPosition;
            this.m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, this.m_fSelfAngle, 0f));
            this.m_shotObj.transform.localScale = new Vector3(1f, 1f, 1f);
            this.m_shotObj.SetActive(true);
            // The "shot_KB" child stays visible only when the object came from the shot_kb prefab,
            // judged by a case-sensitive "shot_kb" in its name; for other prefabs it is hidden.
            Transform kuangBaoNode = this.m_shotObj.transform.FindChild("shot_KB");
            if (kuangBaoNode != null)
            {
                this.m_kuangBao = kuangBaoNode.gameObject;
                if (this.m_shotObj.name.IndexOf("shot_kb") < 0)
                {
                    this.m_kuangBao.SetActive(false);
                }
            }
            this.m_shotNoum = this.m_shotObj.transform.FindChild("shot").gameObject;
            this.m_shotNoum.SetActive(true);
            // If the seat holds no BY_GamePlayerNode, the method stops here: no collision points
            // are collected, so the shot never collides or bounces, and the direction flags,
            // insurance time and lock keep their earlier values.
            BY_GamePlayerNode owner = GDUtil.tableItem.m_ArrSPlayers[shotGeneral.iPos] as BY_GamePlayerNode;
            if (owner == null)
            {
                return;
            }
            // Seats with display position 0 or 1 see the table unflipped. For example, angle 45
            // gives left false and up true, and angle 200 gives left true and up false.
            if (owner.m_iDisplayPos < 2)
            {
                if (this.m_fSelfAngle < 180f)
                {
                    this.m_bIsLeftDir = false;
                }
                else
                {
                    this.m_bIsLeftDir = true;
                }
                if (this.m_fSelfAngle > 90f && this.m_fSelfAngle < 270f)
                {
                    this.m_bIsUpDir = false;
                }
                else
                {
                    this.m_bIsUpDir = true;
                }
            }
            else
            {
                // Seats at display position 2 or more view the table rotated, so both flags are
                // inverted for the same angle.
                if (this.m_fSelfAngle < 180f)
                {
                    this.m_bIsLeftDir = true;
                }
                else
                {
                    this.m_bIsLeftDir = false;
                }
                if (this.m_fSelfAngle > 90f && this.m_fSelfAngle < 270f)
                {
                    this.m_bIsUpDir = true;
                }
                else
                {
                    this.m_bIsUpDir = false;
                }
            }
            Transform collisionNode = null;
            // Collects at most ten points and stops at the first missing index, so a prefab with
            // Collsion0 and Collsion2 but no Collsion1 yields only one point.
            for (int i = 0; i < 10; i++)
            {
                collisionNode = this.m_shotObj.transform.FindChild("Collsion" + i);
                if (collisionNode == null)
                {
                    break;
                }
                this.m_lisCollsion3dPoint.Add(collisionNode);
            }
            if (this.m_bSelf)
            {
                this.m_insuranceTime = 400;
            }
            else
            {
                this.m_insuranceTime = 200;
            }
            // A nonzero main ID in the owner's slot means a target is locked; its IDs are saved so
            // a later retarget can be noticed.
            if (owner.m_iLockFishMainId[this.m_iVirtualPos] != 0)
            {
                this.m_bLockShot = true;
                this.m_iInitFishMainId = owner.m_iLockFishMainId[this.m_iVirtualPos];
                this.m_iInitFishSubId = owner.m_iLockFishSubId[this.m_iVirtualPos];
            }
            else
            {
                this.m_bLockShot = false;
                this.m_iInitFishMainId = 0;
                this.m_iInitFishSubId = 0;
            }
        }

        /// <summary>
        /// Picks the pooled prefab key: the owner holding gun status 9 or 10 forces the shared
        /// shot_kb prefab, and otherwise the body type is appended, e.g. body type 1203 gives
        /// "Game/shot/prefab/shot_1203".
        /// </summary>
        protected virtual string GetAssetKey()
        {
            BY_GamePlayerNode owner = GDUtil.tableItem.m_ArrSPlayers[this.m_iPos] as BY_GamePlayerNode;
            if (owner != null && (owner.m_dicLogicGunStatus.ContainsKey(9) || owner.m_dicLogicGunStatus.ContainsKey(10)))
            {
                return "Game/shot/prefab/shot_kb";
            }
            return "Game/shot/prefab/shot_" + this.m_iShotBodyType;
        }

        /// <summary>
        /// Returns the object to the pool and marks the shot DESTROY so its container can drop it.
        /// After this call m_shotObj is null, so nothing may touch the object again.
        /// </summary>
        public virtual void Destroy()
        {
            // Calls ClearSystem(true) on each SmokeTrail under "tuowei" before the object goes
            // back to the pool and is reused.
            if (this.isDisposeTuowei)
            {
                Transform trailRoot = this.m_shotObj.transform.FindChild("tuowei");
                if (trailRoot != null)
                {
                    for (int i = 0; i < trailRoot.childCount; i++)
                    {
                        Transform child = trailRoot.GetChild(i);
                        SmokeTrail smokeTrail = child.GetComponent<SmokeTrail>();
                        if (smokeTrail != null)
                        {
                            smokeTrail.ClearSystem(true);
                        }
                    }
                }
            }
            BY_GameContain.Instance().ReturnGameObject(this.m_key, this.m_shotObj, true);
            this.m_shotObj = null;
            this.m_iShotStatus = BY_ShotBase.ShotStatus.DESTROY;
        }

        /// <summary>
        /// Stops collision and bouncing by emptying both point lists and starts the destroy
        /// countdown; UpdateShot then calls Destroy after m_destroyTime updates.
        /// </summary>
        public virtual void SoonDestroy()
        {
            this.m_lisCollisionPoint.Clear();
            this.m_lisCollsion3dPoint.Clear();
            this.m_iShotStatus = BY_ShotBase.ShotStatus.SOON_DESTROY;
            this.m_curDestroyTime = this.m_destroyTime;
        }

        /// <summary>
        /// Builds a net record at the shot's position nudged one frame further along its heading,
        /// passes it to BY_GameContain and then starts the shot's removal. A null fish still
        /// produces a net, with empty fish lists.
        /// </summary>
        public virtual void Explosion(BY_FishBase fishBase)
        {
            NetGeneralInfo idleNetGeneral = BY_GameContain.Instance().GetIdleNetGeneral();
            idleNetGeneral.iNetID = this.m_iShotID;
            idleNetGeneral.iPos = this.m_iPos;
            // The shot type is cast numerically to the net type, so the two enums must keep
            // matching values.
            idleNetGeneral.netType = (BY_GameGlobalParam.NetClassType)this.m_iShotType;
            idleNetGeneral.iNetBodyType = this.m_iShotBodyType;
            // Same step formula as Move: for angle 90, speed 0.5 and deltaTime 0.02, offsetX is
            // 0.01 and offsetZ is about 0.
            float offsetX = (float)((double)this.m_fCurSpeed * (double)Time.deltaTime * Math.Sin((double)this.m_fSelfAngle / 180.0 * Math.PI));
            float offsetZ = (float)((double)this.m_fCurSpeed * (double)Time.deltaTime * Math.Cos((double)this.m_fSelfAngle / 180.0 * Math.PI));
            if (fishBase != null)
            {
                // For fish types where IsloseToGunFish holds, the net lands half a frame's step
                // ahead instead of a full one.
                if ((GDUtil.globalParams as BY_GameGlobalParam).IsloseToGunFish(fishBase.m_iFishType))
                {
                    offsetX /= 2f;
                    offsetZ /= 2f;
                }
                idleNetGeneral.lisFishMainId.Add(fishBase.m_iMainID);
                idleNetGeneral.lisFishSubId.Add(fishBase.m_iSubID);
                idleNetGeneral.lisFishType.Add(fishBase.m_iFishType);
            }
            // The net is raised 0.1 above the shot on the y axis.
            idleNetGeneral.position = new Vector3(this.m_shotObj.transform.position.x + offsetX, this.m_shotObj.transform.position.y + 0.1f, this.m_shotObj.transform.transform.position.z + offsetZ);
            idleNetGeneral.iBetValue = this.m_iBetValue;
            idleNetGeneral.iShotLevel = this.m_iShotLevel;
            BY_GameContain.Instance().AddNetGeneral(idleNetGeneral);
            this.SoonDestroy();
        }

        /// <summary>
        /// Slow-tick update. Collision points are refreshed only while NORMAL, and the destroy
        /// countdown only while SOON_DESTROY; with m_destroyTime 1, the first update after
        /// SoonDestroy already calls Destroy.
        /// </summary>
        public void UpdateShot()
        {
            switch (this.m_iShotStatus)
            {
                case BY_ShotBase.ShotStatus.NORMAL:
                    this.ComputeCollisionPoint();
                    break;
                case BY_ShotBase.ShotStatus.SOON_DESTROY:
                    this.m_curDestroyTime--;
                    if (this.m_curDestroyTime <= 0)
                    {
                        this.Destroy();
                    }
                    break;
            }
            // Runs in every state, but its NORMAL check keeps it from acting after SoonDestroy or
            // Destroy.
            this.HandleInsurance();
        }

        /// <summary>
        /// Fast-tick update that only moves the shot, and only while NORMAL, so a shot that hit
        /// something stops at once.
        /// </summary>
        public void FastUpdateShot()
        {
            if (this.m_iShotStatus == BY_ShotBase.ShotStatus.NORMAL)
            {
                this.Move();
            }
        }

        /// <summary>
        /// Ends shots that are still flying after the countdown: after 401 updates for an own shot,
        /// which explodes into an empty net, or after 201 updates for another player's shot, which
        /// is removed without a net.
        /// </summary>
        private void HandleInsurance()
        {
            this.m_insuranceTime--;
            if (this.m_insuranceTime < 0 && this.m_iShotStatus == BY_ShotBase.ShotStatus.NORMAL)
            {
                if (this.m_bSelf)
                {
                    this.Explosion(null);
                }
                else
                {
                    this.Destroy();
                }
            }
        }

        /// <summary>
        /// Advances the shot one frame along m_fSelfAngle; a locked shot first turns toward its
        /// drop-panel aim marker.
        /// </summary>
        protected virtual void Move()
        {
            if (this.m_bLockShot)
            {
                int iVirtualPos = this.m_iVirtualPos;
                if (iVirtualPos != 0)
                {
                    if (iVirtualPos != 1)
                    {
                        if (iVirtualPos == 2)
                        {
                            this.m_aimPos = BY_UIMediator.Instance.m_dropPanel.aimFish2.transform.position;
                        }
                    }
                    else
                    {
                        this.m_aimPos = BY_UIMediator.Instance.m_dropPanel.aimFish1.transform.position;
                    }
                }
                else
                {
                    this.m_aimPos = BY_UIMediator.Instance.m_dropPanel.aimFish0.transform.position;
                }
                // The marker is projected with the UI camera and the shot with the gun camera, so
                // both positions are compared in the same screen pixels.
                this.m_aimPos = BY_GameContain.Instance().m_uiCamera.WorldToScreenPoint(this.m_aimPos);
                this.m_selfPos = this.m_shotObj.transform.position;
                this.m_selfPos = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(this.m_selfPos);
                // Atan2(dx, dy) measures the angle clockwise from screen up. For example, a marker
                // straight to the right of the shot gives 90 degrees and one straight above gives
                // 0.
                double angle = Math.Atan2((double)(this.m_aimPos.x - this.m_selfPos.x), (double)(this.m_aimPos.y - this.m_selfPos.y)) * (180.0 / Math.PI);
                BY_GamePlayerNode owner = GDUtil.tableItem.m_ArrSPlayers[this.m_iPos] as BY_GamePlayerNode;
                // Seats at display position 2 or more see a rotated view, so the screen heading is
                // turned by 180 degrees.
                if (owner.m_iDisplayPos > 1)
                {
                    angle += 180.0;
                }
                this.m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, (float)angle, 0f));
                // Reading the angle back from the rotation brings values such as -90 or 450 into
                // the 0–360 range that Antimissile's reflections expect.
                this.m_fSelfAngle = this.m_shotObj.transform.localRotation.eulerAngles.y;
            }
            // Heading 0 moves along +z and heading 90 along +x; the step is speed × deltaTime.
            float offsetX = (float)((double)this.m_fCurSpeed * (double)Time.deltaTime * Math.Sin((double)this.m_fSelfAngle / 180.0 * Math.PI));
            float offsetZ = (float)((double)this.m_fCurSpeed * (double)Time.deltaTime * Math.Cos((double)this.m_fSelfAngle / 180.0 * Math.PI));
            this.m_shotObj.transform.localPosition = new Vector3(this.m_shotObj.transform.position.x + offsetX, this.m_shotObj.transform.position.y, this.m_shotObj.transform.transform.position.z + offsetZ);
        }

        /// <summary>
        /// Projects each collision transform to integer screen pixels. The first call after
        /// SetShotInfo appends points; later calls overwrite them in place, so the points keep the
        /// same order as the transforms.
        /// </summary>
        protected virtual void ComputeCollisionPoint()
        {
            if (this.m_iShotStatus != BY_ShotBase.ShotStatus.NORMAL)
            {
                return;
            }
            bool isFirst = this.m_lisCollisionPoint.Count == 0;
            for (int i = 0; i < this.m_lisCollsion3dPoint.Count; i++)
            {
                Vector3 screenPos = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(this.m_lisCollsion3dPoint[i].position);
                if (isFirst)
                {
                    this.m_lisCollisionPoint.Add(new CollisionPoint((int)screenPos.x, (int)screenPos.y));
                }
                else
                {
                    this.m_lisCollisionPoint[i].x = (int)screenPos.x;
                    this.m_lisCollisionPoint[i].y = (int)screenPos.y;
                }
            }
        }

        /// <summary>
        /// Runs the edge bounce for any NORMAL shot, but tests hits only for the local player's
        /// NORMAL shots. Returns true when the shot exploded on a fish or, when locked, near its
        /// marker.
        /// </summary>
        public virtual bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            // Cached from GDUtil.myPlay, the local player; since only own shots go past the
            // m_bSelf check, it is also this shot's owner.
            if (this.playerNode == null)
            {
                this.playerNode = (GDUtil.myPlay as BY_GamePlayerNode);
            }
            if (this.m_iShotStatus == BY_ShotBase.ShotStatus.NORMAL)
            {
                this.Antimissile();
            }
            if (!this.m_bSelf || this.m_iShotStatus != BY_ShotBase.ShotStatus.NORMAL)
            {
                return false;
            }
            if (this.m_lisCollisionPoint.Count <= 0)
            {
                return false;
            }
            // If the player has locked a different fish in this slot since firing, the shot stops
            // homing for the rest of its flight.
            if (this.m_bLockShot && (this.playerNode.m_iLockFishMainId[this.m_iVirtualPos] != this.m_iInitFishMainId || this.playerNode.m_iLockFishSubId[this.m_iVirtualPos] != this.m_iInitFishSubId))
            {
                this.m_bLockShot = false;
            }
            if (this.m_bLockShot)
            {
                int iVirtualPos = this.m_iVirtualPos;
                if (iVirtualPos != 0)
                {
                    if (iVirtualPos != 1)
                    {
                        if (iVirtualPos == 2)
                        {
                            this.m_aimPos = BY_UIMediator.Instance.m_dropPanel.aimFish2.transform.position;
                        }
                    }
                    else
                    {
                        this.m_aimPos = BY_UIMediator.Instance.m_dropPanel.aimFish1.transform.position;
                    }
                }
                else
                {
                    this.m_aimPos = BY_UIMediator.Instance.m_dropPanel.aimFish0.transform.position;
                }
                // Locked shots ignore shape overlap and explode once they are within 60 screen
                // pixels of the marker.
                this.m_aimPos = BY_GameContain.Instance().m_uiCamera.WorldToScreenPoint(this.m_aimPos);
                this.m_selfPos = this.m_shotObj.transform.position;
                this.m_selfPos = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(this.m_selfPos);
                float distance = Vector3.Distance(this.m_aimPos, this.m_selfPos);
                if (distance < 60f)
                {
                    BY_FishBase lockedFish = null;
                    for (int i = 0; i < bumpedObjs.Count; i++)
                    {
                        BY_FishBase candidate = (bumpedObjs[i] as BY_FishBase);
                        if (candidate.m_iMainID == this.playerNode.m_iLockFishMainId[this.m_iVirtualPos] && candidate.m_iSubID == this.playerNode.m_iLockFishSubId[this.m_iVirtualPos])
                        {
                            lockedFish = candidate;
                            break;
                        }
                    }
                    if (lockedFish != null)
                    {
                        lockedFish.Hit();
                    }
                    // The explosion happens even if the locked fish is not in bumpedObjs; the net
                    // then carries no fish.
                    this.Explosion(lockedFish);
                    return true;
                }
                return false;
            }
            else
            {
                // The first fish in list order whose shape overlaps the collision points is hit,
                // and the loop ends there, so one shot hits at most one fish.
                for (int j = 0; j < bumpedObjs.Count; j++)
                {
                    BY_FishBase fish = bumpedObjs[j] as BY_FishBase;
                    if (!this.m_bLockShot || (fish.m_iMainID == this.playerNode.m_iLockFishMainId[this.m_iVirtualPos] && fish.m_iSubID == this.playerNode.m_iLockFishSubId[this.m_iVirtualPos]))
                    {
                        if (BY_FishCollision.OccurCollision(bumpedObjs[j].GetCollision(), this.m_lisCollisionPoint))
                        {
                            fish.Hit();
                            this.Explosion(fish);
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Bounces the shot off the screen edges, using collision point 0 as its screen position. A
        /// side is crossed only while the flag shows the shot moving toward it, unless the point is
        /// more than 100 pixels past the edge, which always forces a bounce.
        /// </summary>
        protected virtual void Antimissile()
        {
            if (this.m_lisCollisionPoint == null || this.m_lisCollisionPoint.Count <= 0)
            {
                return;
            }
            bool bounced = false;
            if ((this.m_lisCollisionPoint[0].x < 0 && this.m_bIsLeftDir) || (this.m_lisCollisionPoint[0].x > BY_GlobalData.w_Screen && !this.m_bIsLeftDir) || this.m_lisCollisionPoint[0].x < -100 || this.m_lisCollisionPoint[0].x > BY_GlobalData.w_Screen + 100)
            {
                // Mirrors the heading across the z axis, which reverses the x movement: 60 becomes
                // 300 and 300 becomes 60.
                this.m_fSelfAngle = 360f - this.m_fSelfAngle;
                bounced = true;
                this.m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, this.m_fSelfAngle, 0f));
                this.m_bIsLeftDir = !this.m_bIsLeftDir;
                // Far past an edge, the flag is forced to point back inward instead of toggled, so
                // the next frames cannot bounce the shot out again.
                if (this.m_lisCollisionPoint[0].x < -100)
                {
                    this.m_bIsLeftDir = false;
                }
                else if (this.m_lisCollisionPoint[0].x > BY_GlobalData.w_Screen + 100)
                {
                    this.m_bIsLeftDir = true;
                }
            }
            else if ((this.m_lisCollisionPoint[0].y < 0 && !this.m_bIsUpDir) || (this.m_lisCollisionPoint[0].y > BY_GlobalData.h_Screen && this.m_bIsUpDir) || this.m_lisCollisionPoint[0].y < -100 || this.m_lisCollisionPoint[0].y > BY_GlobalData.h_Screen + 100)
            {
                // Reverses the z movement: 30 becomes 150, and 200 becomes 540 − 200 = 340, which
                // keeps the result in 0–360.
                if (this.m_fSelfAngle <= 180f)
                {
                    this.m_fSelfAngle = 180f - this.m_fSelfAngle;
                }
                else if (this.m_fSelfAngle > 180f)
                {
                    this.m_fSelfAngle = 540f - this.m_fSelfAngle;
                }
                bounced = true;
                this.m_shotObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, this.m_fSelfAngle, 0f));
                // The same rule as for the sides: toggle the flag, but force it inward when the
                // point is more than 100 pixels out.
                this.m_bIsUpDir = !this.m_bIsUpDir;
                if (this.m_lisCollisionPoint[0].y < -100)
                {
                    this.m_bIsUpDir = true;
                }
                else if (this.m_lisCollisionPoint[0].y > BY_GlobalData.h_Screen + 100)
                {
                    this.m_bIsUpDir = false;
                }
            }
            // Every bounce ends homing and adds the owner's m_fShotHitFrameAddSpeed, capped at
            // m_fShotMoveMaxSpeed.
            if (bounced)
            {
                BY_GamePlayerNode owner = GDUtil.tableItem.m_ArrSPlayers[this.m_iPos] as BY_GamePlayerNode;
                BY_GameGlobalParam globalParam = GDUtil.globalParams as BY_GameGlobalParam;
                this.m_bLockShot = false;
                if (owner != null)
                {
                    this.m_fCurSpeed += owner.m_fShotHitFrameAddSpeed;
                    if (this.m_fCurSpeed >= globalParam.m_fShotMoveMaxSpeed)
                    {
                        this.m_fCurSpeed = globalParam.m_fShotMoveMaxSpeed;
                    }
                }
            }
        }

        /// <summary>
        /// True when the first collision point lies outside 0..w_Screen or 0..h_Screen; false for
        /// an empty list.
        /// </summary>
        protected virtual bool JudgeOutBounds(List<CollisionPoint> m_lisCollisionPoint)
        {
            return m_lisCollisionPoint.Count > 0 && (m_lisCollisionPoint[0].x < 0 || m_lisCollisionPoint[0].x > BY_GlobalData.w_Screen || m_lisCollisionPoint[0].y < 0 || m_lisCollisionPoint[0].y > BY_GlobalData.h_Screen);
        }

        public virtual List<CollisionPoint> GetCollision()
        {
            return this.m_lisCollisionPoint;
        }

        public BY_ShotBase.ShotStatus GetShotStatus()
        {
            return this.m_iShotStatus;
        }

        public BY_GameGlobalParam.ShotClassType GetShotClassType()
        {
            return this.m_iShotType;
        }

        public int GetShotID()
        {
            return this.m_iShotID;
        }

        public Vector3 GetCurPosition()
        {
            return this.m_shotObj.transform.position;
        }

        public int GetPlayPos()
        {
            return this.m_iPos;
        }
    }
    /// <summary>
    /// Ignores gun status and body type and always takes the same prefab.
    /// </summary>
    public class BY_SpeShotBase : BY_ShotBase
    {
        protected override string GetAssetKey()
        {
            return "Game/shot/prefab/plan1/shot_1_1_1";
        }
    }
    /// <summary>
    /// A super shot never hits fish directly: it explodes once it has flown its stored range or
    /// left the screen, and its particles fade out during a 40-update destroy delay.
    /// </summary>
    public class BY_SuperShotBase : BY_ShotBase
    {
        protected GameObject m_entity;

        protected List<ParticleSystem> m_lisParticles = new List<ParticleSystem>();

        protected List<GameObject> m_lisParticlesExtra = new List<GameObject>();

        /// <summary>
        /// Runs the base setup first, then overrides the type and delay and collects the effects
        /// that SoonDestroy and Destroy toggle.
        /// </summary>
        public override void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            base.SetShotInfo(shotGeneral, parentObj);
            this.m_iShotType = BY_GameGlobalParam.ShotClassType.SHOT_SUPER;
            this.m_destroyTime = 40;
            this.m_lisParticles.Clear();
            Transform effRoot = this.m_shotObj.transform.FindChild("eff");
            if (effRoot != null)
            {
                // Particles are cleared so a reused object does not show leftovers, and set to
                // loop while the shot flies.
                ParticleSystem[] particles = effRoot.gameObject.GetComponentsInChildren<ParticleSystem>();
                for (int i = 0; i < particles.Length; i++)
                {
                    this.m_lisParticles.Add(particles[i]);
                    particles[i].Clear();
                    particles[i].loop = true;
                }
                this.m_lisParticlesExtra.Clear();
                // Looks for banqiu_wdtm1 to banqiu_wdtm4 and keeps those present.
                for (int j = 1; j < 5; j++)
                {
                    Transform extraNode = effRoot.FindChild("banqiu_wdtm" + j);
                    if (extraNode != null)
                    {
                        this.m_lisParticlesExtra.Add(extraNode.gameObject);
                    }
                }
            }
            this.m_entity = this.m_shotObj.transform.FindChild("shot").gameObject;
        }

        /// <summary>
        /// Replaces the base method without calling it, so super shots neither bounce nor home and
        /// hit no fish.
        /// </summary>
        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            if (!this.m_bSelf || this.m_iShotStatus != BY_ShotBase.ShotStatus.NORMAL)
            {
                return false;
            }
            if (this.m_lisCollisionPoint.Count <= 0)
            {
                return false;
            }
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            // Distance is measured in world units from the firing position.
            float distance = Vector3.Distance(this.m_initPosition, this.m_shotObj.transform.position);
            // The explosion range comes from the local player's m_dicSuperGunPos by shot ID, less
            // 2.5; for a stored 20 the shot explodes after 17.5 units.
            if (distance > myPlayer.m_dicSuperGunPos[this.m_iShotID] - 2.5f)
            {
                this.Explosion(null);
                return true;
            }
            if (this.JudgeOutBounds(this.m_lisCollisionPoint))
            {
                this.Explosion(null);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-enables the body and the extra effects hidden by SoonDestroy after the base returns
        /// the object, so the next use starts with them shown.
        /// </summary>
        public override void Destroy()
        {
            base.Destroy();
            this.m_entity.SetActive(true);
            foreach (GameObject extra in this.m_lisParticlesExtra)
            {
                extra.SetActive(true);
            }
        }

        /// <summary>
        /// Looping is turned off so the running particles wind down during the 40-update delay,
        /// while the body and extras vanish at once.
        /// </summary>
        public override void SoonDestroy()
        {
            base.SoonDestroy();
            for (int i = 0; i < this.m_lisParticles.Count; i++)
            {
                this.m_lisParticles[i].loop = false;
            }
            this.m_entity.SetActive(false);
            foreach (GameObject extra in this.m_lisParticlesExtra)
            {
                extra.SetActive(false);
            }
        }
    }
    /// <summary>
    /// A freeze shot has no moving object: it activates up to three effects one after another at
    /// preset table positions, then reports once, in a single message, every fish inside their
    /// circles.
    /// </summary>
    public class BY_FreezeShotBase : BY_ShotBase
    {
        public const string m_assetPath = "Game/effect/playerSkill/prefab/skill_eff_dingping";

        public const int m_iInteralExplosionTime = 150;

        /// <summary>
        /// Shared by all instances and filled by the first SetShotInfo call; a position field value
        /// n selects entry n − 1.
        /// </summary>
        public static Vector3[] m_explosioinPos;

        private int m_iCurTime;

        private int m_iExplosionIndex;

        private bool m_bCollision;

        /// <summary>
        /// All decoded positions, one to eight of them, used for hit detection; m_explosion holds
        /// effects for at most the first three.
        /// </summary>
        private List<int> m_explosionPos = new List<int>();

        private List<GameObject> m_explosion = new List<GameObject>();

        /// <summary>
        /// Does not call the base setup, so no shot object, asset key or collision points exist;
        /// only the fields the freeze flow needs are reset.
        /// </summary>
        public override void SetShotInfo(ShotGeneralInfo shotGeneral, GameObject parentObj)
        {
            if (BY_FreezeShotBase.m_explosioinPos == null)
            {
                BY_FreezeShotBase.m_explosioinPos = new Vector3[12];
                BY_FreezeShotBase.m_explosioinPos[0] = new Vector3(-7.5f, -97.5f, 2.2f);
                BY_FreezeShotBase.m_explosioinPos[1] = new Vector3(-3.5f, -97.5f, 2.5f);
                BY_FreezeShotBase.m_explosioinPos[2] = new Vector3(0f, -97.5f, 1.5f);
                BY_FreezeShotBase.m_explosioinPos[3] = new Vector3(4f, -97.5f, 2.2f);
                BY_FreezeShotBase.m_explosioinPos[4] = new Vector3(-5f, -97.5f, -3.6f);
                BY_FreezeShotBase.m_explosioinPos[5] = new Vector3(-0.8f, -97.5f, -3.7f);
                BY_FreezeShotBase.m_explosioinPos[6] = new Vector3(3.2f, -97.5f, -2.1f);
                BY_FreezeShotBase.m_explosioinPos[7] = new Vector3(7.4f, -97.5f, -3.7f);
                BY_FreezeShotBase.m_explosioinPos[8] = new Vector3(7.4f, -97.5f, -3.7f);
                BY_FreezeShotBase.m_explosioinPos[9] = new Vector3(2.6f, -97.5f, -0.6f);
                BY_FreezeShotBase.m_explosioinPos[10] = new Vector3(6f, -97.5f, -0.3f);
                BY_FreezeShotBase.m_explosioinPos[11] = new Vector3(-6.7f, -97.5f, -1f);
            }
            this.m_explosion.Clear();
            this.m_iShotID = shotGeneral.iShotID;
            this.m_iPos = shotGeneral.iPos;
            this.m_bSelf = (shotGeneral.iPos == GDUtil.myPlay.m_iTableNumExtra);
            this.m_iShotStatus = BY_ShotBase.ShotStatus.NORMAL;
            this.m_iShotType = shotGeneral.shotType;
            this.m_destroyTime = 40;
            this.m_bCollision = false;
            this.m_iExplosionIndex = 0;
            this.m_insuranceTime = 200;
            // uiExtraData holds eight 4-bit fields, read from the lowest bits up, and zero fields
            // are skipped. For example, 0x312 decodes to positions 2, 1, 3.
            List<int> positions = new List<int>();
            for (int i = 0; i < 8; i++)
            {
                uint index = shotGeneral.uiExtraData >> i * 4 & 15u;
                if (index != 0u)
                {
                    positions.Add((int)index);
                }
            }
            // When GameSet.isUseBingDongBg is set, a null entry stands in for each effect, so the
            // count that drives Move's timing and the detection threshold stays the same.
            for (int j = 0; j < positions.Count && j < 3; j++)
            {
                if (!GameSet.isUseBingDongBg)
                {
                    GameObject explosion = BY_GameContain.Instance().GetGameObject("Game/effect/playerSkill/prefab/skill_eff_dingping");
                    explosion.transform.localPosition = BY_FreezeShotBase.m_explosioinPos[positions[j] - 1];
                    explosion.transform.parent = parentObj.transform;
                    this.m_explosion.Add(explosion);
                }
                else
                {
                    this.m_explosion.Add(null);
                }
            }
            // MusicManage plays the "lock" sound each time a freeze shot is set up.
            this.m_explosionPos = positions;
            MusicManage.PlayMusicByNum("lock", -1);
        }

        /// <summary>
        /// Called on each fast tick while NORMAL; m_iCurTime grows by 25 per call and an effect is
        /// shown at each multiple of 150, so effects appear on calls 1, 7 and 13. Once all have
        /// appeared, the next call starts the 40-update removal.
        /// </summary>
        protected override void Move()
        {
            if (this.m_iExplosionIndex > this.m_explosion.Count - 1)
            {
                this.SoonDestroy();
                return;
            }
            if (this.m_iCurTime % 150 == 0)
            {
                GameObject explosion = this.m_explosion[this.m_iExplosionIndex];
                if (explosion != null)
                {
                    explosion.SetActive(true);
                }
                this.m_iExplosionIndex++;
            }
            this.m_iCurTime += 25;
        }

        /// <summary>
        /// Runs detection only for the local player and only once, as soon as more than half of the
        /// effects have appeared: with 3 effects that is after the second. It always returns false.
        /// With no effects, Move ends the shot at once and detection never runs.
        /// </summary>
        public override bool CollisionObject(List<BY_IBumped> bumpedObjs)
        {
            if (!this.m_bSelf)
            {
                return false;
            }
            if (this.m_bCollision)
            {
                return false;
            }
            if (this.m_iExplosionIndex > this.m_explosion.Count / 2)
            {
                this.DetectCollision(bumpedObjs);
                this.m_bCollision = true;
            }
            return false;
        }

        /// <summary>
        /// Collects the fish caught by the effects and sends them in one request, then lowers the
        /// player's count of existing shots.
        /// </summary>
        private void DetectCollision(List<BY_IBumped> bumpedObjs)
        {
            List<BY_FishBase> hitFishes = new List<BY_FishBase>();
            if (!GameSet.isUseBingDongBg)
            {
                // The circle radius scales with screen width: for w_Screen 1920 it is 120 × 1920 /
                // 1200 = 192 pixels.
                int radius = 120 * BY_GlobalData.w_Screen / 1200;
                for (int i = 0; i < this.m_explosionPos.Count; i++)
                {
                    Vector3 screenPos = BY_GameContain.Instance().m_gunCamera.WorldToScreenPoint(BY_FreezeShotBase.m_explosioinPos[this.m_explosionPos[i] - 1]);
                    CollisionPoint collisionPoint = new CollisionPoint();
                    collisionPoint.x = (int)screenPos.x;
                    collisionPoint.y = (int)screenPos.y;
                    for (int j = 0; j < bumpedObjs.Count; j++)
                    {
                        BY_FishBase fish = bumpedObjs[j] as BY_FishBase;
                        if (BY_FishCollision.PtInCircle(fish.GetCollision(), collisionPoint, radius))
                        {
                            bool exists = false;
                            for (int k = 0; k < hitFishes.Count; k++)
                            {
                                if (hitFishes[k].m_iMainID == fish.m_iMainID && hitFishes[k].m_iSubID == fish.m_iSubID)
                                {
                                    exists = true;
                                    break;
                                }
                            }
                            if (!exists)
                            {
                                // For fish types where IsGunBaseFish holds, a roll from 0 to 99
                                // skips the fish when even, so half the time. The roll is repeated
                                // at each position whose circle covers the fish.
                                if (BY_GameGlobalParam.IsGunBaseFish(fish.m_iFishType))
                                {
                                    int roll = UnityEngine.Random.Range(0, 100);
                                    if (roll % 2 == 0)
                                    {
                                        continue;
                                    }
                                }
                                hitFishes.Add(fish);
                            }
                        }
                    }
                }
            }
            else
            {
                // With GameSet.isUseBingDongBg set, every fish in bumpedObjs counts as caught and
                // the circles are not checked.
                for (int l = 0; l < bumpedObjs.Count; l++)
                {
                    BY_FishBase fish = bumpedObjs[l] as BY_FishBase;
                    hitFishes.Add(fish);
                }
            }
            UdpFreezeNetReqDef request = new UdpFreezeNetReqDef();
            request.cMsgType = 85;
            // The shot ID, seat and fish count are sent as bytes, so values above 255 wrap.
            // cFishNum counts only caught fish that get a fish record, so type 6 is left out.
            request.cShotID = (byte)this.m_iShotID;
            request.cPos = (byte)GDUtil.myPlay.m_iTableNumExtra;
            request.cFishNum = (byte)hitFishes.FindAll(f => f.m_iFishType != 6).Count;
            List<object> messages = new List<object>();
            messages.Add(request);
            for (int m = 0; m < hitFishes.Count; m++)
            {
                UdpShotDeadFishInfoDef fishInfo = new UdpShotDeadFishInfoDef();
                BY_FishBase fish = hitFishes[m];
                if (fish.m_iFishType != 6)
                {
                    fishInfo.sFishType = (ushort)fish.m_iFishType;
                    fishInfo.iFishMainID = (uint)fish.m_iMainID;
                    fishInfo.cFishSubID = (byte)fish.m_iSubID;
                    fishInfo.cExtraInfo = 0;
                    messages.Add(fishInfo);
                }
            }
            DispatcherUtil.SendMsg(85, messages, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
            BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
            myPlayer.m_iCurExistsShot--;
        }

        /// <summary>
        /// Returns each effect to the pool under the effect key and marks the shot DESTROY; it does
        /// not call the base, because no shot object was taken.
        /// </summary>
        public override void Destroy()
        {
            for (int i = 0; i < this.m_explosion.Count; i++)
            {
                BY_GameContain.Instance().ReturnGameObject("Game/effect/playerSkill/prefab/skill_eff_dingping", this.m_explosion[i], true);
            }
            this.m_explosion.Clear();
            this.m_shotObj = null;
            this.m_iShotStatus = BY_ShotBase.ShotStatus.DESTROY;
        }

        /// <summary>
        /// Left empty so that UpdateShot builds no collision points for a freeze shot.
        /// </summary>
        protected override void ComputeCollisionPoint()
        {
        }

        /// <summary>
        /// Left empty, so HandleInsurance's timeout makes no net and does not end an own freeze
        /// shot.
        /// </summary>
        public override void Explosion(BY_FishBase fishBase)
        {
        }
    }
}
