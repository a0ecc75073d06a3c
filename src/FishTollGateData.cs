/*
 * Stores a dictionary of TollGateInfoDef records as six parallel int lists, one slot per key in
 * dictionary enumeration order, with no bit packing. Compression clears and refills the lists and
 * logs a sum of all stored values. Decompression rebuilds each record from slot i of every list.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Game;

/// <summary>
/// TollGate 需要生成的数据格式
/// </summary>

public class FishTollGateData : ScriptableObject
{
    /// <summary>
    /// 任意数据
    /// </summary>
    public List<int> m_iIndex = new List<int>();
    /// <summary>
    /// Index i of this list and the other lists describes the gate whose key is m_iIndex[i].
    /// </summary>
    public List<int> m_iTollGateBackID = new List<int>();
    public List<int> m_iTollGateConTime = new List<int>();
    public List<int> m_iNextTollGateID = new List<int>();
    public List<int> m_iFishRandSwatchID = new List<int>();
    public List<int> m_iFishFixedLinupID = new List<int>();
    /// <summary>
    /// 压缩数据
    /// </summary>
    /// <param name="tollGate"></param>
    public bool Compression( ref Dictionary<int,TollGateInfoDef> tollGate)
    {
        //清空
        m_iIndex.Clear();
        m_iTollGateBackID.Clear();
        m_iTollGateConTime.Clear();
        m_iNextTollGateID.Clear();
        m_iFishRandSwatchID.Clear();
        m_iFishFixedLinupID.Clear();
        //Data Check
        long iSum = 0;
        foreach (KeyValuePair<int,TollGateInfoDef> gate in tollGate)
        {
            m_iIndex.Add(gate.Key);
            // The running sum adds the key and all five fields of every gate, and it is only
            // written to the log.
            iSum += gate.Key;
            m_iTollGateBackID.Add(gate.Value.iTollGateBackID);
            iSum += gate.Value.iTollGateBackID;
            m_iTollGateConTime.Add(gate.Value.iTollGateConTime);
            iSum += gate.Value.iTollGateConTime;
            m_iNextTollGateID.Add(gate.Value.iNextTollGateID);
            iSum += gate.Value.iNextTollGateID;
            m_iFishRandSwatchID.Add(gate.Value.iFishRandSwatchID);
            iSum += gate.Value.iFishRandSwatchID;
            m_iFishFixedLinupID.Add(gate.Value.iFishFixedLinupID);
            iSum += gate.Value.iFishFixedLinupID;
        }
        Debug.Log("Data Check6 size:" + tollGate.Count + " sum1:" + iSum);
        return true;
    }
    /// <summary>
    /// 解压数据
    /// </summary>
    /// <param name="tollGate"></param>
    public bool Decompression(ref Dictionary<int, TollGateInfoDef> tollGate)
    {
        // Every list is read at index i, so each list must be at least as long as m_iIndex.
        for (int i = 0; i < m_iIndex.Count; i++)
        {
            TollGateInfoDef temp = new TollGateInfoDef();
            temp.iFishFixedLinupID = m_iFishFixedLinupID[i];
            temp.iFishRandSwatchID = m_iFishRandSwatchID[i];
            temp.iNextTollGateID = m_iNextTollGateID[i];
            temp.iTollGateBackID = m_iTollGateBackID[i];
            temp.iTollGateConTime = m_iTollGateConTime[i];
            // Add throws on a key that is already present, and the lists are left unchanged for
            // later calls.
            tollGate.Add(m_iIndex[i], temp);
        }
        return true;
    }
}
