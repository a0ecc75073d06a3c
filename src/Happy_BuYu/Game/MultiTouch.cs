/*
 * Splits the frame's mouse or touch input into separate button and position states for up to three
 * gun slots, so the guns of a split cannon can share one input object. Slots One, Two and Three
 * are read through the Get methods with virtual positions 0, 1 and 2. Update must run once per
 * frame before the guns read it. It chooses a fill routine from the local player's lock-fish
 * state, the platform and the touch count, and each routine overwrites the slots. In lock-fish
 * mode a click goes to one gun chosen by rotation instead of to all of them.
 */
namespace Happy_BuYu.Game
{
    using PokerCommon.Util;
    using System.Collections.Generic;
    using UnityEngine;

    public class MultiTouch : IInputControl
    {
        /// <summary>
        /// Last value of Input.touchCount read on Android or iOS.
        /// </summary>
        private int m_iCurTouchNum;
        private int m_iShowGunNum;
        /// <summary>
        /// Each dictionary maps mouse button index 0 to 2 to a flag; One, Two and Three are the
        /// slots for virtual positions 0, 1 and 2.
        /// </summary>
        private Dictionary<int, bool> m_dicOneMouseDown = new Dictionary<int, bool>();
        private Dictionary<int, bool> m_dicOneMouseUp = new Dictionary<int, bool>();
        private Vector3 m_vecOneMousePosition = Vector3.zero;
        private Dictionary<int, bool> m_dicThreeMouseDown = new Dictionary<int, bool>();
        private Dictionary<int, bool> m_dicThreeMouseUp = new Dictionary<int, bool>();
        private Vector3 m_vecThreeMousePosition = Vector3.zero;
        private Dictionary<int, bool> m_dicTwoMouseDown = new Dictionary<int, bool>();
        private Dictionary<int, bool> m_dicTwoMouseUp = new Dictionary<int, bool>();
        private Vector3 m_vecTwoMousePosition = Vector3.zero;
        private int m_iChangeTouchNum = -2;
        /// <summary>
        /// Taken from GDUtil.myPlay on first use by Update or OneTouch.
        /// </summary>
        private BY_GamePlayerNode playerNode;

        /// <summary>
        /// iShowGunNum only changes how OneTouch moves a click on from gun index 1.
        /// </summary>
        public MultiTouch(int iShowGunNum)
        {
            // Seeds keys 0 to 2 in all six dictionaries so the Get methods can index them before
            // the first Update. Any other button index throws KeyNotFoundException.
            this.m_dicOneMouseDown[0] = false;
            this.m_dicOneMouseDown[1] = false;
            this.m_dicOneMouseDown[2] = false;
            this.m_dicTwoMouseDown[0] = false;
            this.m_dicTwoMouseDown[1] = false;
            this.m_dicTwoMouseDown[2] = false;
            this.m_dicThreeMouseDown[0] = false;
            this.m_dicThreeMouseDown[1] = false;
            this.m_dicThreeMouseDown[2] = false;
            this.m_dicOneMouseUp[0] = false;
            this.m_dicOneMouseUp[1] = false;
            this.m_dicOneMouseUp[2] = false;
            this.m_dicTwoMouseUp[0] = false;
            this.m_dicTwoMouseUp[1] = false;
            this.m_dicTwoMouseUp[2] = false;
            this.m_dicThreeMouseUp[0] = false;
            this.m_dicThreeMouseUp[1] = false;
            this.m_dicThreeMouseUp[2] = false;
            this.m_iShowGunNum = iShowGunNum;
        }

        /// <summary>
        /// Copies Unity's mouse button and position state unchanged into all three slots, so every
        /// gun sees the same click.
        /// </summary>
        private void AllTouch()
        {
            this.m_dicOneMouseDown[0] = Input.GetMouseButtonDown(0);
            this.m_dicOneMouseUp[0] = Input.GetMouseButtonUp(0);
            this.m_dicOneMouseDown[1] = Input.GetMouseButtonDown(1);
            this.m_dicOneMouseUp[1] = Input.GetMouseButtonUp(1);
            this.m_dicOneMouseDown[2] = Input.GetMouseButtonDown(2);
            this.m_dicOneMouseUp[2] = Input.GetMouseButtonUp(2);
            this.m_dicTwoMouseDown[0] = Input.GetMouseButtonDown(0);
            this.m_dicTwoMouseUp[0] = Input.GetMouseButtonUp(0);
            this.m_dicTwoMouseDown[1] = Input.GetMouseButtonDown(1);
            this.m_dicTwoMouseUp[1] = Input.GetMouseButtonUp(1);
            this.m_dicTwoMouseDown[2] = Input.GetMouseButtonDown(2);
            this.m_dicTwoMouseUp[2] = Input.GetMouseButtonUp(2);
            this.m_dicThreeMouseDown[0] = Input.GetMouseButtonDown(0);
            this.m_dicThreeMouseUp[0] = Input.GetMouseButtonUp(0);
            this.m_dicThreeMouseDown[1] = Input.GetMouseButtonDown(1);
            this.m_dicThreeMouseUp[1] = Input.GetMouseButtonUp(1);
            this.m_dicThreeMouseDown[2] = Input.GetMouseButtonDown(2);
            this.m_dicThreeMouseUp[2] = Input.GetMouseButtonUp(2);
            this.m_vecOneMousePosition = Input.mousePosition;
            this.m_vecTwoMousePosition = Input.mousePosition;
            this.m_vecThreeMousePosition = Input.mousePosition;
        }

        /// <summary>
        /// Returns the down flag of the slot for this virtual position, and positions other than 0
        /// to 2 give false. GetMouseButtonUp and GetMousePosition pick slots the same way,
        /// defaulting to false and Vector3.zero.
        /// </summary>
        public bool GetMouseButtonDown(int iMouseIndex, int m_iVirtualPos)
        {
            switch (m_iVirtualPos)
            {
                case 0:
                    return this.m_dicOneMouseDown[iMouseIndex];

                case 1:
                    return this.m_dicTwoMouseDown[iMouseIndex];

                case 2:
                    return this.m_dicThreeMouseDown[iMouseIndex];
            }
            return false;
        }

        public bool GetMouseButtonUp(int iMouseIndex, int m_iVirtualPos)
        {
            switch (m_iVirtualPos)
            {
                case 0:
                    return this.m_dicOneMouseUp[iMouseIndex];

                case 1:
                    return this.m_dicTwoMouseUp[iMouseIndex];

                case 2:
                    return this.m_dicThreeMouseUp[iMouseIndex];
            }
            return false;
        }

        public Vector3 GetMousePosition(int m_iVirtualPos)
        {
            switch (m_iVirtualPos)
            {
                case 0:
                    return this.m_vecOneMousePosition;

                case 1:
                    return this.m_vecTwoMousePosition;

                case 2:
                    return this.m_vecThreeMousePosition;
            }
            return Vector3.zero;
        }

        private void OneTouch()
        {
            if (this.playerNode == null)
            {
                this.playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            // Same lock-fish test as in Update: a lock-fish status with logic gun status 2 or 4
            // present.
            if (this.playerNode.bContainLockFishStatus() && (this.playerNode.m_dicLogicGunStatus.ContainsKey(2) || this.playerNode.m_dicLogicGunStatus.ContainsKey(4)))
            {
                // An m_iLastLockFishGunIndex of -1 means no gun owns the last click, so every slot
                // gets the raw mouse state.
                if (this.playerNode.m_iLastLockFishGunIndex != -1)
                {
                    // When no gun has a locked fish in m_iLockFishMainId, the index goes back to
                    // -1 and input reaches all guns again.
                    if ((this.playerNode.m_iLockFishMainId[0] == 0) && ((this.playerNode.m_iLockFishMainId[1] == 0) && (this.playerNode.m_iLockFishMainId[2] == 0)))
                    {
                        this.playerNode.m_iLastLockFishGunIndex = -1;
                        this.AllTouch();
                    }
                    else
                    {
                        // All slots start released from ZeroTouch. This frame's down state then
                        // goes to the next gun, and the up state goes to the gun at the last
                        // index. Index 0 passes down to slot Two; index 1 passes it to slot Three
                        // with three guns or slot One with two; index 2 passes it to slot One.
                        // Positions stay at the mouse position ZeroTouch set.
                        this.ZeroTouch();
                        switch (this.playerNode.m_iLastLockFishGunIndex)
                        {
                            case 0:
                                this.m_dicTwoMouseDown[0] = Input.GetMouseButtonDown(0);
                                this.m_dicOneMouseUp[0] = Input.GetMouseButtonUp(0);
                                this.m_dicTwoMouseDown[1] = Input.GetMouseButtonDown(1);
                                this.m_dicOneMouseUp[1] = Input.GetMouseButtonUp(1);
                                this.m_dicTwoMouseDown[2] = Input.GetMouseButtonDown(2);
                                this.m_dicOneMouseUp[2] = Input.GetMouseButtonUp(2);
                                break;

                            case 1:
                                if (this.m_iShowGunNum != 2)
                                {
                                    // A gun count other than 2 or 3 leaves every slot released
                                    // from ZeroTouch.
                                    if (this.m_iShowGunNum != 3)
                                    {
                                        break;
                                    }
                                    this.m_dicThreeMouseDown[0] = Input.GetMouseButtonDown(0);
                                    this.m_dicTwoMouseUp[0] = Input.GetMouseButtonUp(0);
                                    this.m_dicThreeMouseDown[1] = Input.GetMouseButtonDown(1);
                                    this.m_dicTwoMouseUp[1] = Input.GetMouseButtonUp(1);
                                    this.m_dicThreeMouseDown[2] = Input.GetMouseButtonDown(2);
                                    this.m_dicTwoMouseUp[2] = Input.GetMouseButtonUp(2);
                                    break;
                                }
                                this.m_dicOneMouseDown[0] = Input.GetMouseButtonDown(0);
                                this.m_dicTwoMouseUp[0] = Input.GetMouseButtonUp(0);
                                this.m_dicOneMouseDown[1] = Input.GetMouseButtonDown(1);
                                this.m_dicTwoMouseUp[1] = Input.GetMouseButtonUp(1);
                                this.m_dicOneMouseDown[2] = Input.GetMouseButtonDown(2);
                                this.m_dicTwoMouseUp[2] = Input.GetMouseButtonUp(2);
                                break;

                            case 2:
                                this.m_dicOneMouseDown[0] = Input.GetMouseButtonDown(0);
                                this.m_dicThreeMouseUp[0] = Input.GetMouseButtonUp(0);
                                this.m_dicOneMouseDown[1] = Input.GetMouseButtonDown(1);
                                this.m_dicThreeMouseUp[1] = Input.GetMouseButtonUp(1);
                                this.m_dicOneMouseDown[2] = Input.GetMouseButtonDown(2);
                                this.m_dicThreeMouseUp[2] = Input.GetMouseButtonUp(2);
                                break;
                        }
                    }
                }
                else
                {
                    this.AllTouch();
                }
            }
            else
            {
                this.AllTouch();
            }
        }

        /// <summary>
        /// Marks every slot down and none up in each frame that two or more touches remain, not
        /// only in the frame they start.
        /// </summary>
        private void TouchCommon()
        {
            this.m_dicOneMouseDown[0] = true;
            this.m_dicOneMouseDown[1] = true;
            this.m_dicOneMouseDown[2] = true;
            this.m_dicTwoMouseDown[0] = true;
            this.m_dicTwoMouseDown[1] = true;
            this.m_dicTwoMouseDown[2] = true;
            this.m_dicThreeMouseDown[0] = true;
            this.m_dicThreeMouseDown[1] = true;
            this.m_dicThreeMouseDown[2] = true;
            this.m_dicOneMouseUp[0] = false;
            this.m_dicOneMouseUp[1] = false;
            this.m_dicOneMouseUp[2] = false;
            this.m_dicTwoMouseUp[0] = false;
            this.m_dicTwoMouseUp[1] = false;
            this.m_dicTwoMouseUp[2] = false;
            this.m_dicThreeMouseUp[0] = false;
            this.m_dicThreeMouseUp[1] = false;
            this.m_dicThreeMouseUp[2] = false;
        }

        private void ThreeTouch()
        {
            this.TouchCommon();
            Vector2 touch0Pos = Input.GetTouch(0).position;
            Vector2 touch1Pos = Input.GetTouch(1).position;
            Vector2 touch2Pos = Input.GetTouch(2).position;
            // With three touches, slot One follows touch 1, slot Two follows touch 0 and slot
            // Three follows touch 2. Only x and y are copied, and z keeps its previous value.
            this.m_vecOneMousePosition.x = touch1Pos.x;
            this.m_vecOneMousePosition.y = touch1Pos.y;
            this.m_vecTwoMousePosition.x = touch0Pos.x;
            this.m_vecTwoMousePosition.y = touch0Pos.y;
            this.m_vecThreeMousePosition.x = touch2Pos.x;
            this.m_vecThreeMousePosition.y = touch2Pos.y;
        }

        private void TwoTouch()
        {
            this.TouchCommon();
            Vector2 touch0Pos = Input.GetTouch(0).position;
            Vector2 touch1Pos = Input.GetTouch(1).position;
            // With two touches, slot One follows touch 0, and slots Two and Three both follow
            // touch 1.
            this.m_vecOneMousePosition.x = touch0Pos.x;
            this.m_vecOneMousePosition.y = touch0Pos.y;
            this.m_vecTwoMousePosition.x = touch1Pos.x;
            this.m_vecTwoMousePosition.y = touch1Pos.y;
            this.m_vecThreeMousePosition.x = touch1Pos.x;
            this.m_vecThreeMousePosition.y = touch1Pos.y;
        }

        public void Update()
        {
            if (this.playerNode == null)
            {
                this.playerNode = GDUtil.myPlay as BY_GamePlayerNode;
            }
            // In lock-fish mode with status 2 or 4 the touch count is not used. A frame without a
            // button-down releases all slots, and one with a button-down goes through OneTouch.
            if (this.playerNode.bContainLockFishStatus() && (this.playerNode.m_dicLogicGunStatus.ContainsKey(2) || this.playerNode.m_dicLogicGunStatus.ContainsKey(4)))
            {
                if (!Input.GetMouseButtonDown(0) && (!Input.GetMouseButtonDown(1) && !Input.GetMouseButtonDown(2)))
                {
                    this.ZeroTouch();
                }
                else
                {
                    this.OneTouch();
                }
            }
            else
            {
                if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
                {
                    // On Android and iOS the touch count picks the routine: 0 releases all, 1 uses
                    // mouse state through OneTouch, and 2 or 3+ use the per-touch routines. Other
                    // platforms always use OneTouch.
                    this.m_iCurTouchNum = Input.touchCount;
                    if (this.m_iCurTouchNum <= 0)
                    {
                        this.ZeroTouch();
                    }
                    else if (this.m_iCurTouchNum == 1)
                    {
                        this.OneTouch();
                    }
                    else if (this.m_iCurTouchNum == 2)
                    {
                        this.TwoTouch();
                    }
                    else
                    {
                        this.ThreeTouch();
                    }
                }
                else
                {
                    this.OneTouch();
                }
            }
        }

        /// <summary>
        /// Reports every slot as released, with down false and up true for all three buttons, and
        /// sets each position to the current mouse position.
        /// </summary>
        private void ZeroTouch()
        {
            this.m_dicOneMouseDown[0] = false;
            this.m_dicOneMouseUp[0] = true;
            this.m_dicOneMouseDown[1] = false;
            this.m_dicOneMouseUp[1] = true;
            this.m_dicOneMouseDown[2] = false;
            this.m_dicOneMouseUp[2] = true;
            this.m_dicTwoMouseDown[0] = false;
            this.m_dicTwoMouseUp[0] = true;
            this.m_dicTwoMouseDown[1] = false;
            this.m_dicTwoMouseUp[1] = true;
            this.m_dicTwoMouseDown[2] = false;
            this.m_dicTwoMouseUp[2] = true;
            this.m_dicThreeMouseDown[0] = false;
            this.m_dicThreeMouseUp[0] = true;
            this.m_dicThreeMouseDown[1] = false;
            this.m_dicThreeMouseUp[1] = true;
            this.m_dicThreeMouseDown[2] = false;
            this.m_dicThreeMouseUp[2] = true;
            this.m_vecOneMousePosition = Input.mousePosition;
            this.m_vecTwoMousePosition = Input.mousePosition;
            this.m_vecThreeMousePosition = Input.mousePosition;
        }
    }
}
