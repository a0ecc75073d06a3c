/*
 * Presents a split cannon as one BY_AdvanceGun: a central noumenon gun plus left and right
 * BY_SplitGun components, at virtual positions 1, 0 and 2. Most overrides forward the same call to
 * all three guns, while Fire routes a shot to the gun matching its virtual position. Init needs
 * the noumenon set through SetNoumenon and reads the gun count from SetGunNum, default 3. It
 * builds the side guns on parentObj and one MultiTouch, shared as input by all three guns and
 * advanced by this component's Update each frame. PlaySpareEff enters the SPLIT status with firing
 * paused, and Unity's Invoke restores NORMAL after m_fDelayTime seconds.
 */
namespace Happy_BuYu.Game
{
    using UnityEngine;

    public class BY_SplitControl : BY_AdvanceGun
    {
        /// <summary>
        /// Number of guns shown, 2 or 3; with 2 the right gun is hidden and disabled. Init reads it
        /// into the MultiTouch, so SetGunNum must come before Init to take effect there.
        /// </summary>
        private int m_iShowGunNum = 3;
        public BY_AdvanceGun m_noumenon;
        private MultiTouch m_multiTouch;
        /// <summary>
        /// Seconds PlaySpareEff waits before PlayChangeEffOver ends the SPLIT status.
        /// </summary>
        private float m_fDelayTime = 1.5f;
        private BY_SplitGun m_leftGun;
        private BY_SplitGun m_rightGun;

        public override void AddStatus(int iStatus)
        {
            this.m_noumenon.AddStatus(iStatus);
            this.m_leftGun.AddStatus(iStatus);
            this.m_rightGun.AddStatus(iStatus);
        }

        public override void ChangeBet(int iBetValue)
        {
            this.m_noumenon.ChangeBet(iBetValue);
            this.m_leftGun.ChangeBet(iBetValue);
            this.m_rightGun.ChangeBet(iBetValue);
        }

        public override void ChangeSeat(int iDisplayPos)
        {
            this.m_noumenon.ChangeSeat(iDisplayPos);
            this.m_leftGun.ChangeSeat(iDisplayPos);
            // If the noumenon's SetRight guards on m_bRight the way BY_SplitGun.SetRight does,
            // clearing the flag first makes it apply the shift again after the seat change.
            if (this.m_iShowGunNum == 2)
            {
                this.m_rightGun.Hide();
                this.m_rightGun.enabled = false;
                this.m_noumenon.m_bRight = false;
                this.m_noumenon.SetRight();
            }
            if (this.m_iShowGunNum == 3)
            {
                this.m_rightGun.ChangeSeat(iDisplayPos);
            }
        }

        public override void Destroy()
        {
            this.m_noumenon.Destroy();
            this.m_leftGun.Destroy();
            this.m_rightGun.Destroy();
        }

        public override void Fire(bool bSpe, int iVirtualPos)
        {
            // Virtual positions 0, 1 and 2 map to the left gun, the noumenon and the right gun;
            // any other value fires nothing.
            switch (iVirtualPos)
            {
                case 0:
                    this.m_leftGun.Fire(bSpe, iVirtualPos);
                    break;

                case 1:
                    this.m_noumenon.Fire(bSpe, iVirtualPos);
                    break;

                case 2:
                    this.m_rightGun.Fire(bSpe, iVirtualPos);
                    break;
            }
        }

        public override void Hide()
        {
            // Cancels a pending PlayChangeEffOver and applies it at once, so the guns do not stay
            // paused in the split status after being hidden.
            base.CancelInvoke();
            if (this.m_status == GunStatus.SPLIT)
            {
                this.PlayChangeEffOver();
            }
            this.m_leftGun.Hide();
            this.m_rightGun.Hide();
            this.m_noumenon.SetUnreal(false);
            this.m_leftGun.SetCent();
            this.m_noumenon.SetCent();
        }

        public override void Init(int iBetValue, bool bSelf, int iPos, int iDisplayPos, GameObject parentObj)
        {
            // Without a noumenon from SetNoumenon, Init only logs an error and leaves the side
            // guns and MultiTouch unbuilt.
            if (this.m_noumenon == null)
            {
                Debug.LogError("noumenon is not exists");
            }
            else
            {
                // Side guns are added to parentObj only on the first Init. SetSplitLeft runs
                // before their Init, so each gets virtual position 0 or 2 and the matching _Left
                // or _Right container name.
                if (this.m_leftGun == null)
                {
                    this.m_leftGun = parentObj.AddComponent<BY_SplitGun>();
                    this.m_leftGun.SetSplitLeft(true);
                }
                if (this.m_rightGun == null)
                {
                    this.m_rightGun = parentObj.AddComponent<BY_SplitGun>();
                    this.m_rightGun.SetSplitLeft(false);
                }
                this.m_noumenon.Init(iBetValue, bSelf, iPos, iDisplayPos, parentObj);
                this.m_noumenon.CurGunStatus = GunStatus.NORMAL;
                this.m_noumenon.m_selfGunContain.name = "Gun_" + iPos + "_Main";
                this.m_noumenon.SetUnreal(true);
                this.m_leftGun.Init(iBetValue, bSelf, iPos, iDisplayPos, parentObj);
                this.m_leftGun.CurGunStatus = GunStatus.NORMAL;
                this.m_rightGun.Init(iBetValue, bSelf, iPos, iDisplayPos, parentObj);
                this.m_rightGun.CurGunStatus = GunStatus.NORMAL;
                this.m_noumenon.SetUnreal(true);
                this.m_leftGun.SetUnreal(true);
                this.m_rightGun.SetUnreal(true);
                // One MultiTouch serves all three guns, each reading its own slot by virtual
                // position; it takes m_iShowGunNum as it stands at this moment.
                this.m_multiTouch = new MultiTouch(this.m_iShowGunNum);
                this.m_noumenon.m_inputControl = this.m_multiTouch;
                this.m_leftGun.m_inputControl = this.m_multiTouch;
                this.m_rightGun.m_inputControl = this.m_multiTouch;
                if (this.m_iShowGunNum == 2)
                {
                    this.m_rightGun.Hide();
                    this.m_rightGun.enabled = false;
                    this.m_leftGun.SetRight();
                    this.m_noumenon.SetRight();
                }
                // Auto and manual fire are cancelled on all three guns, so the split starts
                // without firing.
                this.m_noumenon.CancelAutoFire();
                this.m_noumenon.CancelArtificalFire();
                this.m_leftGun.CancelAutoFire();
                this.m_leftGun.CancelArtificalFire();
                this.m_rightGun.CancelAutoFire();
                this.m_rightGun.CancelArtificalFire();
            }
        }

        public override void PlaySpareEff(int iSpareNum)
        {
            this.m_noumenon.PlaySpareEff(iSpareNum);
            // SPLIT status and paused firing are set on the control and every gun.
            // PlayChangeEffOver, called by name through Invoke, clears both after m_fDelayTime.
            this.m_status = GunStatus.SPLIT;
            this.m_noumenon.CurGunStatus = GunStatus.SPLIT;
            this.m_leftGun.CurGunStatus = GunStatus.SPLIT;
            this.m_rightGun.CurGunStatus = GunStatus.SPLIT;
            this.m_leftGun.m_bPauseFire = true;
            this.m_rightGun.m_bPauseFire = true;
            this.m_noumenon.m_bPauseFire = true;
            base.Invoke("PlayChangeEffOver", this.m_fDelayTime);
        }

        /// <summary>
        /// Reached through Invoke by its string name or directly from Hide, so renaming it breaks
        /// the delayed call without a compile error.
        /// </summary>
        private void PlayChangeEffOver()
        {
            this.m_status = GunStatus.NORMAL;
            this.m_leftGun.CurGunStatus = GunStatus.NORMAL;
            this.m_rightGun.CurGunStatus = GunStatus.NORMAL;
            this.m_noumenon.CurGunStatus = GunStatus.NORMAL;
            this.m_leftGun.m_bPauseFire = false;
            this.m_rightGun.m_bPauseFire = false;
            this.m_noumenon.m_bPauseFire = false;
        }

        public override void RemoveStatus(int iStatus)
        {
            this.m_noumenon.RemoveStatus(iStatus);
            this.m_leftGun.RemoveStatus(iStatus);
            this.m_rightGun.RemoveStatus(iStatus);
        }

        public virtual void SetPauseFire(bool bIsPause)
        {
            this.m_noumenon.SetPauseFire(bIsPause);
            this.m_leftGun.SetPauseFire(bIsPause);
            this.m_rightGun.SetPauseFire(bIsPause);
        }

        public override void SetAssetGunPool(GameObject objPool)
        {
            this.m_noumenon.SetAssetGunPool(objPool);
            this.m_leftGun.SetAssetGunPool(objPool);
            this.m_rightGun.SetAssetGunPool(objPool);
        }

        public void SetGunNum(int iGunNum)
        {
            this.m_iShowGunNum = iGunNum;
        }

        public void SetNoumenon(BY_AdvanceGun advanceGun)
        {
            this.m_noumenon = advanceGun;
        }

        public override void Show()
        {
            this.m_noumenon.Show();
            this.ShowChildGun();
        }

        /// <summary>
        /// With three guns both side guns get Show; otherwise only the left gun gets ShowGun, and
        /// the right gun stays hidden.
        /// </summary>
        private void ShowChildGun()
        {
            if (this.m_iShowGunNum == 3)
            {
                this.m_leftGun.Show();
                this.m_rightGun.Show();
            }
            else
            {
                this.m_leftGun.ShowGun();
            }
        }

        /// <summary>
        /// Unity calls this once per frame, so the shared MultiTouch is advanced once and all three
        /// guns read the same frame's input. Init must have created m_multiTouch first.
        /// </summary>
        private void Update()
        {
            this.m_multiTouch.Update();
        }

        public override void UpdateGun()
        {
            this.m_noumenon.UpdateGun();
            this.m_leftGun.UpdateGun();
            this.m_rightGun.UpdateGun();
        }
    }
}
