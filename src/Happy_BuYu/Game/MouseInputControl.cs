/*
 * IInputControl backed directly by Unity's Input mouse API; the virtual-position arguments are
 * ignored, so every gun slot reads the same mouse.
 */
using UnityEngine;

namespace Happy_BuYu.Game
{
    public class MouseInputControl : IInputControl
    {
        public virtual bool GetMouseButtonUp(int iMouseIndex, int m_iVirtualPos)
        {
            return Input.GetMouseButtonUp(iMouseIndex);
        }

        public virtual bool GetMouseButtonDown(int iMouseIndex, int m_iVirtualPos)
        {
            return Input.GetMouseButtonDown(iMouseIndex);
        }

        public virtual Vector3 GetMousePosition(int m_iVirtualPos)
        {
            return Input.mousePosition;
        }
    }
}
