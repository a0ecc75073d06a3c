/*
 * Abstracts mouse-button up and down checks and the pointer position, each also taking an
 * m_iVirtualPos int.
 */
using System;
using UnityEngine;

namespace Happy_BuYu.Game
{
    public interface IInputControl
    {
        Boolean GetMouseButtonUp(int iMouseIndex, int m_iVirtualPos);

        Boolean GetMouseButtonDown(int iMouseIndex, int m_iVirtualPos);

        Vector3 GetMousePosition(int m_iVirtualPos);
    }
}
