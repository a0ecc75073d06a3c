/*
 * Wraps Unity's legacy mouse input behind IInputControl; the virtual position argument is accepted
 * but not used, so every caller reads the same mouse.
 */
using UnityEngine;

namespace Happy_BuYu.NewComerTeach
{
    public class MouseInputControl : IInputControl
    {
        public MouseInputControl() { }
        /// <summary>
        /// Both button queries forward the button index straight to Input; a subclass can override
        /// them to route by virtual position.
        /// </summary>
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
