/*
 * Layout of the equip-gun reply: a single int result, read from the start.
 */
using System.Runtime.InteropServices;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 装备炮台回应
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class EquipGunResDef
    {
        public int iResult;                         // 0 成功
    }
}
