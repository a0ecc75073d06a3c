/*
 * Converts a dictionary of script frame lists into parallel lists, and back again. Compression
 * packs each key with its list length, the big-fish flag with the act frame index, and the track
 * ID with the fish type into ints, and stores the three coordinates as floats. Decompression walks
 * the lists with one shared counter to restore the entries in the same order. The lists are
 * cleared first, so each Compression replaces earlier data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;


namespace Happy_BuYu.Data
{
    public class BY_FishScriptData:ScriptableObject
    {
        public List<int> m_lisIndex = new List<int>();
        /// <summary>
        /// Bit 16 marks a big fish; the low 16 bits hold the act frame index.
        /// </summary>
        public List<int> m_lisBigFishActFrameIndex = new List<int>();
        /// <summary>
        /// Track ID in the upper 16 bits, fish type in the lower 16.
        /// </summary>
        public List<int> m_iTrackIDFishType = new List<int>();
        public List<float> m_iX = new List<float>();
        public List<float> m_iY = new List<float>();
        public List<float> m_iZ = new List<float>();



        public bool Compression(ref Dictionary<int, List<ScriptFrameDef>> script)
        {
            m_lisIndex.Clear();
            m_lisBigFishActFrameIndex.Clear();
            m_iTrackIDFishType.Clear();
            m_iX.Clear();
            m_iY.Clear();
            m_iZ.Clear();

            //用于计算总数是否有误
            Int64 sum1 = 0;

            foreach (KeyValuePair<int, List<ScriptFrameDef>> keyVal in script)
            {
                // Only the key and list length are range-checked; a false return leaves the lists
                // partly filled.
                if (keyVal.Key > UInt16.MaxValue || keyVal.Value.Count > UInt16.MaxValue)
                {
                    Debug.LogError("4Number Too Big key:" + keyVal.Key + " count:" + keyVal.Value.Count);
                    return false;
                }
                int iTemp2 = keyVal.Key;
                iTemp2 <<= 16;
                iTemp2 |= keyVal.Value.Count;
                m_lisIndex.Add(iTemp2);
                foreach (ScriptFrameDef each in keyVal.Value)
                {
                    if (each.bBigFish)
                    {
                        // For example, a big fish at frame index 42 stores 0x10000 | 42 = 65578,
                        // which Decompression reads back as flag 1 and index 42.
                        iTemp2 = 0x10000 | each.iActFrameIndex;
                    }
                    else iTemp2 = each.iActFrameIndex;
                    m_lisBigFishActFrameIndex.Add(iTemp2);
                    // No range check here, so the fish type must fit in 16 bits or it overlaps the
                    // track ID.
                    iTemp2 = each.iTrackID;
                    iTemp2 <<= 16;
                    iTemp2 |= each.iFishType;
                    m_iTrackIDFishType.Add(iTemp2);
                    m_iX.Add(each.iX);
                    m_iY.Add(each.iY);
                    m_iZ.Add(each.iZ);
                    sum1 += each.iActFrameIndex;
                    sum1 += each.iFishType;
                    sum1 += each.iTrackID;
                    // Coordinates are truncated to whole numbers only for the logged total; the
                    // stored floats keep full precision.
                    sum1 += (long)each.iX;
                    sum1 += (long)each.iY;
                    sum1 += (long)each.iZ;
                }
                
            }
            Debug.Log("Data Check4 size:" + script.Count + " sum1:" + sum1);
            return true;
        }

        public bool Decompression(ref Dictionary<int, List<ScriptFrameDef>> script)
        {
            int iTemp = 0;
            int iTemp2 = 0;
            int iNumCount = 0;
            for (int ii = 0; ii < m_lisIndex.Count; ++ii)
            {
                iTemp = m_lisIndex[ii] >> 16;
                iTemp2 = m_lisIndex[ii] & 0xffff;
                List<ScriptFrameDef> mylisSFD = new List<ScriptFrameDef>();
                for (int iSF = 0; iSF != iTemp2; ++iSF)
                {
                    ScriptFrameDef sfd = new ScriptFrameDef();
                    // Looks at bit 16 and above; the flag is set only when that value is exactly
                    // 1, which holds when the act frame index fits in 16 bits.
                    if ((m_lisBigFishActFrameIndex[iNumCount] >> 16) == 1)
                    {
                        sfd.bBigFish = true;
                    }
                    else sfd.bBigFish = false;
                    sfd.iActFrameIndex = (ushort)(m_lisBigFishActFrameIndex[iNumCount] & 0xffff);
                    sfd.iTrackID = (ushort)(m_iTrackIDFishType[iNumCount] >> 16);
                    sfd.iFishType = (ushort)(m_iTrackIDFishType[iNumCount] & 0xffff);
                    sfd.iX = m_iX[iNumCount];
                    sfd.iY = m_iY[iNumCount];
                    sfd.iZ = m_iZ[iNumCount];
                    ++iNumCount;
                    mylisSFD.Add(sfd);
                }

                // Throws if script already contains this key.
                script.Add(iTemp, mylisSFD);
            }
            return true;
        }
    }
}
