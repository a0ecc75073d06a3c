/*
 * Converts a dictionary of lineups keyed by an int into six flat int lists, and back again.
 * Compression writes keys and lineup counts into two lists, one start frame, end frame and fish
 * count per lineup into three more, and three ints per fish into the content list. Decompression
 * walks these lists with running cursors in the same order to rebuild the dictionary. Both
 * directions depend on the lists staying aligned.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;

namespace Happy_BuYu.Data
{
    public class BY_FishLineUpData : ScriptableObject
    {
        /// <summary>
        /// One entry per dictionary key, with the matching lineup count at the same index in
        /// m_lisLineupNum.
        /// </summary>
        public List<int> m_lisIndex = new List<int>();
        public List<int> m_lisLineupNum = new List<int>();
        public List<int> m_lisStarFrame = new List<int>();
        public List<int> m_lisEndFrame = new List<int>();
        public List<int> m_lisFishInLineupNum = new List<int>();
        /// <summary>
        /// Three consecutive ints per fish: script ID, act frame, main ID.
        /// </summary>
        public List<int> m_lisFishInLineupContent = new List<int>();



        /// <summary>
        /// The lists are appended to without being cleared, so they must start empty for a later
        /// Decompression to rebuild only this dictionary. Always returns true.
        /// </summary>
        public bool Compression(ref Dictionary<int, List<LineupInfoDef>> lineUpData)
        {
            foreach (KeyValuePair<int, List<LineupInfoDef>> keyVal in lineUpData)
            {
                m_lisIndex.Add(keyVal.Key);
                List<LineupInfoDef> myLineUpInfo = keyVal.Value;
                m_lisLineupNum.Add(myLineUpInfo.Count);
                for (int lineUpForEach = 0; lineUpForEach != myLineUpInfo.Count; ++lineUpForEach)
                {
                    m_lisStarFrame.Add(myLineUpInfo[lineUpForEach].iStartFrame);
                    m_lisEndFrame.Add(myLineUpInfo[lineUpForEach].iEndFrame);
                    List<FishInLineupDef> fishInLineup = myLineUpInfo[lineUpForEach].vcFishLineup;
                    m_lisFishInLineupNum.Add(fishInLineup.Count);
                    for (int mm = 0; mm != fishInLineup.Count; ++mm)
                    {
                        m_lisFishInLineupContent.Add(fishInLineup[mm].iScriptID);
                        m_lisFishInLineupContent.Add(fishInLineup[mm].iActFrame);
                        m_lisFishInLineupContent.Add(fishInLineup[mm].iMainID);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Reads the lists in order without modifying them, so the asset's data stays intact for
        /// later calls; a key already in lineUpData throws.
        /// </summary>
        public bool Decompression(ref Dictionary<int, List<LineupInfoDef>> lineUpData)
        {
            // lineUpPos advances once per lineup across all keys, and fishPos advances by three
            // per fish. For m_lisLineupNum {2} and m_lisFishInLineupNum {1, 2}, the second
            // lineup's fish therefore start at fishPos 3.
            int lineUpPos = 0;
            int fishPos = 0;
            for (int ii = 0; ii < m_lisIndex.Count; ++ii)
            {
                List<LineupInfoDef> myLineUpInfo = new List<LineupInfoDef>();
                lineUpData.Add(m_lisIndex[ii], myLineUpInfo);
                int lineUpNum = m_lisLineupNum[ii];
                for (int jj = 0; jj != lineUpNum; ++jj)
                {
                    LineupInfoDef mineLineUp = new LineupInfoDef();
                    mineLineUp.iStartFrame = m_lisStarFrame[lineUpPos];
                    mineLineUp.iEndFrame = m_lisEndFrame[lineUpPos];
                    mineLineUp.vcFishLineup = new List<FishInLineupDef>();
                    int lineUpFishNum = m_lisFishInLineupNum[lineUpPos];
                    lineUpPos++;
                    myLineUpInfo.Add(mineLineUp);
                    for (int kk = 0; kk != lineUpFishNum; ++kk)
                    {
                        FishInLineupDef fishLineInfo = new FishInLineupDef();
                        fishLineInfo.iScriptID = m_lisFishInLineupContent[fishPos];
                        fishLineInfo.iActFrame = m_lisFishInLineupContent[fishPos + 1];
                        fishLineInfo.iMainID = m_lisFishInLineupContent[fishPos + 2];
                        fishPos += 3;
                        mineLineUp.vcFishLineup.Add(fishLineInfo);
                    }
                }
            }
            return true;
        }
    }
}
