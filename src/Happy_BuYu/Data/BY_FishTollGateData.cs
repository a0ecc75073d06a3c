/*
 * Stores a dictionary of toll gate settings as six parallel int lists, with one element per gate
 * at the same index in each, and rebuilds the dictionary from them. Values are copied as whole
 * ints without bit packing, so no range limits apply beyond int itself.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;

namespace Happy_BuYu.Data
{
    public class BY_FishTollGateData : ScriptableObject
    {
        public List<int> m_iIndex = new List<int>();
        public List<int> m_iTollGateBackID = new List<int>();
        public List<int> m_iTollGateConTime = new List<int>();
        public List<int> m_iNextTollGateID = new List<int>();
        public List<int> m_iFishRandSwatchID = new List<int>();
        public List<int> m_iFishFixedLinupID = new List<int>();

        /// <summary>
        /// Clears all lists first, so the result holds only this dictionary. The sum of every key
        /// and field is only logged. Always returns true.
        /// </summary>
        public bool Compression(ref Dictionary<int, TollGateInfoDef> tollGate)
        {
            m_iIndex.Clear();
            m_iTollGateBackID.Clear();
            m_iTollGateConTime.Clear();
            m_iNextTollGateID.Clear();
            m_iFishRandSwatchID.Clear();
            m_iFishFixedLinupID.Clear();
            //用于计算总数是否有误
            Int64 sum1 = 0;
            foreach (KeyValuePair<int, TollGateInfoDef> keyVal in tollGate)
            {
                m_iIndex.Add(keyVal.Key);
                sum1 += keyVal.Key;

                m_iTollGateBackID.Add(keyVal.Value.iTollGateBackID);
                sum1 += keyVal.Value.iTollGateBackID;
                
                m_iTollGateConTime.Add(keyVal.Value.iTollGateConTime);
                sum1 += keyVal.Value.iTollGateConTime;

                m_iNextTollGateID.Add(keyVal.Value.iNextTollGateID);
                sum1 += keyVal.Value.iNextTollGateID;

                m_iFishRandSwatchID.Add(keyVal.Value.iFishRandSwatchID);
                sum1 += keyVal.Value.iFishRandSwatchID;

                m_iFishFixedLinupID.Add(keyVal.Value.iFishFixedLinupID);
                sum1 += keyVal.Value.iFishFixedLinupID;
            }
            Debug.Log("Data Check6 size:" + tollGate.Count + " sum1:" + sum1);
            return true;
        }

        public bool Decompression(ref Dictionary<int, TollGateInfoDef> tollGate)
        {
            // Each list is read at the same index, so all six must have at least as many elements
            // as m_iIndex; tollGate.Add throws on a key it already holds.
            for (int ii = 0; ii < m_iIndex.Count; ++ii)
            {
                TollGateInfoDef tg=new TollGateInfoDef();
                tg.iFishFixedLinupID=m_iFishFixedLinupID[ii];
                tg.iFishRandSwatchID=m_iFishRandSwatchID[ii];
                tg.iNextTollGateID=m_iNextTollGateID[ii];
                tg.iTollGateBackID=m_iTollGateBackID[ii];
                tg.iTollGateConTime=m_iTollGateConTime[ii];
                tollGate.Add(m_iIndex[ii], tg);
            }
            return true;
        }
    }
}
