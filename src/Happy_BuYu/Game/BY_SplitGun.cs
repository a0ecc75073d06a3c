/*
 * Implements a side gun of a split cannon, placed left or right of the central gun. SetSplitLeft
 * gives it virtual position 0 or 2 and must run before Init so the container name matches. Each
 * seat placement shifts the gun by a fixed offset and picks its firing position. SetRight and
 * SetCent move the whole container by 0.35 units, guarded so repeated calls do not stack. Hiding
 * clears this gun's lock-fish slot on the local player.
 */
namespace Happy_BuYu.Game
{
    using UnityEngine;

    public class BY_SplitGun : BY_AdvanceGun
    {
        private bool m_bDispersion;
        private bool m_bLeftSplit;
        private Vector3 m_offsetPos = Vector3.zero;
        private Vector3 m_orginPos = Vector3.zero;
        private Vector3 _vOffset = new Vector3(0.83f, 0f, 0f);

        public override void AddStatus(int iStatus)
        {
            BY_GameGlobalParam globalParams = PokerCommon.Util.GDUtil.globalParams as BY_GameGlobalParam;
            // Statuses 2 and 4 are ignored. For other statuses, a lock-fish status resets locking
            // and stops firing. On the local player's gun, auto fire also stops when bShot returns
            // false.
            if ((iStatus != 2) && (iStatus != 4))
            {
                if (globalParams.bLockFishStatus(iStatus))
                {
                    this.m_bLockFishStatus = true;
                    this.m_bAlreadyLockFish = false;
                    this.CancelAutoFire();
                    this.CancelArtificalFire();
                }
                if (this.m_bSelf)
                {
                    BY_GamePlayerNode myPlay = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
                    if (!myPlay.bShot())
                    {
                        this.CancelAutoFire();
                        this.m_bDown = false;
                    }
                }
            }
        }

        protected override void DesplaySeatPos(int iDisplayPos)
        {
            base.DesplaySeatPos(iDisplayPos);
            this.RefushGunPos();
        }

        public override void Hide()
        {
            base.Hide();
            BY_GamePlayerNode myPlay = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
            this.m_fishBase = null;
            if (this.m_bSelf)
            {
                // The player's lock-fish arrays are indexed by virtual position, so only this
                // gun's slot, 0 or 2, is cleared.
                myPlay.m_iLockFishMainId[this.m_iVirtualPos] = 0;
                myPlay.m_iLockFishSubId[this.m_iVirtualPos] = 0;
                myPlay.isWaitClickLockFishArr[this.m_iVirtualPos] = false;
            }
            BY_PlaneInfoPanel.instance.AlertGun_AtLockFish();
        }

        public override void Init(int iBetValue, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            base.Init(iBetValue, bSelf, iPos, iDisplayPos, parentObj);
            this.SetUnreal(true);
            base.m_selfGunContain.name = "Gun_" + iPos + (this.m_bLeftSplit ? "_Left" : "_Right");
        }

        protected override void InitGunExtraRes()
        {
        }

        private void RefushGunPos()
        {
            // Records the body's world position before the shift, then moves base and body 0.83
            // along local x, subtracting for left and adding for right. A local x of 0 becomes
            // -0.83 or 0.83. The shifted world position is recorded afterwards.
            this.m_orginPos = base.m_gunBody.transform.position;
            if (this.m_bLeftSplit)
            {
                base.m_gunBaseBody.transform.localPosition -= this._vOffset;
                base.m_gunBody.transform.localPosition -= this._vOffset;
            }
            else
            {
                base.m_gunBaseBody.transform.localPosition += this._vOffset;
                base.m_gunBody.transform.localPosition += this._vOffset;
            }
            this.m_offsetPos = base.m_gunBody.transform.position;
            // m_bDispersion starts false and only reaches SetDispersion from here, so m_gunPos is
            // set to the pre-shift position.
            this.SetDispersion(this.m_bDispersion);
        }

        public override void RemoveStatus(int iStatus)
        {
        }

        public override void SetCent()
        {
            // m_bRight guards both moves. SetRight called twice moves +0.35 once, and SetCent
            // moves back -0.35 only after a SetRight.
            if (this.m_bRight)
            {
                base.m_selfGunContain.transform.localPosition -= new Vector3(0.35f, 0f, 0f);
                this.m_bRight = false;
            }
        }

        private void SetDispersion(bool bDispersion)
        {
            this.m_bDispersion = bDispersion;
            if (this.m_bDispersion)
            {
                base.m_gunPos = this.m_offsetPos;
            }
            else
            {
                base.m_gunPos = this.m_orginPos;
            }
        }

        public override void SetRight()
        {
            if (!this.m_bRight)
            {
                base.m_selfGunContain.transform.localPosition += new Vector3(0.35f, 0f, 0f);
                this.m_bRight = true;
            }
        }

        public void SetSplitLeft(bool bLeft)
        {
            this.m_bLeftSplit = bLeft;
            if (bLeft)
            {
                this.m_iVirtualPos = 0;
            }
            else
            {
                this.m_iVirtualPos = 2;
            }
        }
    }
}
