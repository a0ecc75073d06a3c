/*
 * Packs a dictionary of fish swatch lists into three int lists and unpacks it again. Compression
 * stores each key and its list length together in one int. For each fish it packs main ID with act
 * frame into one int, and fish type, track-or-script ID and exist-frames-or-track into another.
 * Decompression reads them back with shifts and masks. One counter indexes both per-fish lists, so
 * they must stay the same length and order.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;

namespace Happy_BuYu.Data
{
    public class BY_FishRandSwatchData : ScriptableObject
    {
        /// <summary>
        /// Key in the upper 16 bits, number of fish in the lower 16.
        /// </summary>
        public List<int> m_lisIndexAndSize = new List<int>();
        public List<int> m_lisMainIDActFrame = new List<int>();
        /// <summary>
        /// Bits 24 and up hold the fish type, bits 14 to 23 the track-or-script ID, and bits 0 to
        /// 13 the exist-frames-or-track value.
        /// </summary>
        public List<int> m_lisFishTypeTrackOrScriptIDExistFramesOrTrack = new List<int>();

        public bool Compression(ref Dictionary<int, List<FishInSwatchDef>> randSwatch)
        {
            m_lisIndexAndSize.Clear();
            m_lisMainIDActFrame.Clear();
            m_lisFishTypeTrackOrScriptIDExistFramesOrTrack.Clear();
            //用于计算总数是否有误
            Int64 sum1 = 0;
            Int64 aa = 0;
            Int64 bb = 0;
            Int64 cc = 0;
            int iTemp2 = 0;
            foreach (KeyValuePair<int, List<FishInSwatchDef>> keyVal in randSwatch)
            {
                // Keys and counts above 65535 do not fit in 16 bits; the call stops with false,
                // leaving the lists partly filled.
                if (keyVal.Key > UInt16.MaxValue || keyVal.Value.Count > UInt16.MaxValue)
                {
                    Debug.LogError("5Number Too Big key:" + keyVal.Key + " count:" + keyVal.Value.Count);
                    return false;
                }
                iTemp2 = keyVal.Key;
                iTemp2 <<= 16;
                iTemp2 |= keyVal.Value.Count;
                m_lisIndexAndSize.Add(iTemp2);
                foreach (FishInSwatchDef each in keyVal.Value)
                {
                    int iTemp = each.iMainID;
                    iTemp2 = iTemp;
                    iTemp2 <<= 16;
                    // Only key and count are range-checked; an act frame above 65535 would spill
                    // into the main ID bits.
                    iTemp2 |= each.iActFrame;
                    m_lisMainIDActFrame.Add(iTemp2);
                    iTemp = each.iFishType;
                    // Fits only if the track-or-script ID is below 1024 and the exist value below
                    // 16384. For example, fish type 3, ID 7 and value 100 pack to 3<<24 | 7<<14 |
                    // 100 = 50446436.
                    iTemp <<= 10;
                    iTemp |= each.iTrackOrScriptID;
                    iTemp <<= 14;
                    iTemp |= each.iExistFramesOrTrack;
                    m_lisFishTypeTrackOrScriptIDExistFramesOrTrack.Add(iTemp);
                    // These totals are only written to the log, not checked here.
                    sum1 += each.iActFrame;
                    sum1 += each.iExistFramesOrTrack;
                    sum1 += each.iFishType;
                    sum1 += each.iMainID;
                    sum1 += each.iTrackOrScriptID;

                    aa += each.iFishType;
                    bb += each.iTrackOrScriptID;
                    cc += each.iExistFramesOrTrack;
                }
            }
            Debug.Log("Data Check5 size:" + randSwatch.Count + " sum1:" + sum1+" aa:"+aa+" bb:"+bb+" cc:"+cc);
            return true;
        }

        public bool Decompression(ref Dictionary<int, List<FishInSwatchDef>> randSwatch)
        {
            int iTemp = 0;
            int iTemp2 = 0;
            int iNumCount = 0;
            for (int ii = 0; ii < m_lisIndexAndSize.Count; ++ii)
            {
                // Reverses the key/count packing: the high 16 bits give the key, the low 16 the
                // count.
                iTemp = m_lisIndexAndSize[ii] >> 16;
                iTemp2 = m_lisIndexAndSize[ii] & 0xffff;
                List<FishInSwatchDef> mylisFISD = new List<FishInSwatchDef>();
                for (int iFIS = 0; iFIS != iTemp2; ++iFIS)
                {
                    FishInSwatchDef fisd = new FishInSwatchDef();
                    {
                        fisd.iMainID = (UInt16)(m_lisMainIDActFrame[iNumCount] >> 16);
                        fisd.iActFrame = (UInt16)(m_lisMainIDActFrame[iNumCount] & 0xffff);
                    }
                    {
                        fisd.iFishType = (UInt16)(m_lisFishTypeTrackOrScriptIDExistFramesOrTrack[iNumCount] >> 24);
                        fisd.iTrackOrScriptID = (UInt16)((m_lisFishTypeTrackOrScriptIDExistFramesOrTrack[iNumCount] >> 14) & 0x3ff);
                        fisd.iExistFramesOrTrack = (UInt16)(m_lisFishTypeTrackOrScriptIDExistFramesOrTrack[iNumCount] & 0x3fff);
                    }
                    ++iNumCount;
                    mylisFISD.Add(fisd);
                }
                // Dictionary.Add throws if randSwatch already holds this key.
                randSwatch.Add(iTemp, mylisFISD);
            }
            return true;
        }
    }
}
