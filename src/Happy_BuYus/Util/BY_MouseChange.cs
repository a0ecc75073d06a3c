using UnityEngine;

namespace Happy_BuYus.Util
{
    /// <summary>The system mouse pointer, hidden while the game draws its own aim in its place (PC).</summary>
    public static class BY_MouseChange
    {
        public static void ShowMouseIcon()
        {
            Cursor.visible = true;
        }

        public static void HideMouseIcon()
        {
            Cursor.visible = false;
        }
    }
}
