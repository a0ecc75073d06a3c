/*
 * Keeps the group description strings from the loaded game data. ParseConfig stores a reference to
 * the data's own list rather than a copy.
 */
using System.Collections.Generic;
using Happy_BuYu.Data;

namespace Happy_BuYu.GlobalVO
{
    public class BY_QQGroupProfiles
    {
        public static List<string> m_lisQQGroupDes = new List<string>();

        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_lisQQGroupDes = data.m_lisQQGroupDes;
            return true;
        }
    }
}
