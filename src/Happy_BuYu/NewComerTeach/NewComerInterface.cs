/*
 * Repeats the shapes of the Game namespace's ICollision and IInputControl under NewComerTeach.
 * Because these are distinct types, implementing one does not implement the other.
 */
using System.Collections.Generic;
using UnityEngine;
using Happy_BuYu.Game;


namespace Happy_BuYu.NewComerTeach
{
    public interface ICollision
    {
        List<CollisionPoint> GetCollision();
    }

    public interface IInputControl
    {
        bool GetMouseButtonUp(int iMouseIndex, int m_iVirtualPos);

        bool GetMouseButtonDown(int iMouseIndex, int m_iVirtualPos);

        Vector3 GetMousePosition(int m_iVirtualPos);
    }
}
