/*
 * Holds the trial-account flag and a whitelist of user ids, copied from BY_ConfGameData by
 * ParseConfig. isInWhiteList scans that list linearly.
 */
using UnityEngine;
using Happy_BuYu.Data;
using System.Collections.Generic;

namespace Happy_BuYu.GlobalVO
{
    public class BY_TestProfiles
    {
        public static int m_isTest = 0;                                               //是否为体验账号
        public static List<int> m_WhiteList = new List<int>();                        //体验渔币限制  白名单
        public BY_TestProfiles()
        {
        }

        public static bool ParseConfig(BY_ConfGameData data)
        {
            m_isTest = data.m_isTest;
            // Shares the config object's list rather than copying it.
            m_WhiteList = data.m_WhiteList;
            return true;
        }

        /// <summary>
        /// Returns false for an empty list or an id that is not present.
        /// </summary>
        public static bool isInWhiteList(int iUserId)
        {
            for (int i = 0; i < m_WhiteList.Count; i++)
            {
                if (iUserId == m_WhiteList[i])
                {
                    return true;
                }
            }
            return false;
        }

    }
}
