/*
 * Converts a dictionary of ScriptFrameDef lists to and from six parallel lists for storage in an
 * asset. Each key becomes one header int holding the key and its entry count. Each entry becomes
 * an int with the big-fish flag and the action frame index, and an int with the track ID and fish
 * type. Its position goes into three separate float lists and is not packed. Decompression reads
 * the header ints in order and takes the next count entries from the other lists.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;

/// <summary>
/// Script 需要生成的自用数据格式
/// </summary>

public class FishScriptData : ScriptableObject
{
    /// <summary>
    /// 任意数据
    /// </summary>
    public List<int> m_lisIndex = new List<int>();
    /// <summary>
    /// Bit 16 holds the big-fish flag and the low 16 bits hold the action frame index.
    /// </summary>
    public List<int> m_lisBigFishActFrameIndex = new List<int>();
    public List<int> m_iTrackIDFishType = new List<int>();
    /// <summary>
    /// Coordinates are stored as full floats, so they keep their exact values through a round trip.
    /// </summary>
    public List<float> m_iX = new List<float>();
    public List<float> m_iY = new List<float>();
    public List<float> m_iZ = new List<float>();
    /// <summary>
    /// 压缩数据
    /// </summary>
    /// <param name="script"></param>
    public bool Compression(ref Dictionary<int,List<ScriptFrameDef>> script)
    {
        //清空
        m_lisIndex.Clear();
        m_lisBigFishActFrameIndex.Clear();
        m_iTrackIDFishType.Clear();
        m_iX.Clear();
        m_iY.Clear();
        m_iZ.Clear();
        //Data Check
        long iSum = 0;
        foreach(KeyValuePair<int,List<ScriptFrameDef>> oScript in script)
        {
            if (oScript.Key > 65535 || oScript.Value.Count > 65535) {
                Debug.LogError("4Number Too Big key:" + oScript.Key + " count:" + oScript.Value.Count); return false;
            }
            //压缩第一层数据
            int iValue = (oScript.Key<<16)|oScript.Value.Count;
            // For example, key 7 with 3 entries stores 458755, which is 7 << 16 (458752) plus 3.
            m_lisIndex.Add(iValue);
            foreach (ScriptFrameDef oScriptDef in oScript.Value)
            {
                //压缩第二层数据
                if(oScriptDef.bBigFish)
                {
                    iValue = (1 << 16) | oScriptDef.iActFrameIndex;
                }
                else
                {
                    iValue = oScriptDef.iActFrameIndex;
                }
                m_lisBigFishActFrameIndex.Add(iValue);
                //压缩第三层数据
                iValue = (oScriptDef.iTrackID<<16)| oScriptDef.iFishType;
                m_iTrackIDFishType.Add(iValue);
                m_iX.Add(oScriptDef.iX);
                m_iY.Add(oScriptDef.iY);
                m_iZ.Add(oScriptDef.iZ);
                //key和size要开解，数据准确性验证
                iSum += oScriptDef.iActFrameIndex;
                // The coordinates are cut to whole numbers before they are added, so this logged
                // sum cannot show a change smaller than 1 in a position.
                iSum += oScriptDef.iFishType;
                iSum += oScriptDef.iTrackID;
                iSum += (long)oScriptDef.iX;
                iSum += (long)oScriptDef.iY;
                iSum += (long)oScriptDef.iZ;
            }
        }
        Debug.Log("Data Check4 size:"+script.Count+" sum1:"+iSum);
        return true;
    }
    /// <summary>
    /// 解压数据
    /// </summary>
    /// <param name="script"></param>
    public bool Decompression(ref Dictionary<int, List<ScriptFrameDef>> script)
    {
        int iKey = 0;
        int iKeyCount = 0;
        int iIndex = 0;
        for (int i = 0; i < m_lisIndex.Count; i++)
        {
            //获取每一层数据
            iKey = m_lisIndex[i] >> 16;
            iKeyCount = m_lisIndex[i] & 0xffff;
            //存储每一层数据
            List<ScriptFrameDef> list = new List<ScriptFrameDef>();
            for (int k = 0; k < iKeyCount; k++)
            {
                ScriptFrameDef scriptDef = new ScriptFrameDef();
                // Only a high part of exactly 1 sets the flag, which matches the single bit that
                // Compression writes.
                if (m_lisBigFishActFrameIndex[iIndex] >> 16 == 1)
                    scriptDef.bBigFish = true;
                else
                    scriptDef.bBigFish = false;
                scriptDef.iActFrameIndex = (ushort)(m_lisBigFishActFrameIndex[iIndex]&0xffff);
                scriptDef.iTrackID = (ushort)(m_iTrackIDFishType[iIndex] >> 16);
                scriptDef.iFishType = (ushort)(m_iTrackIDFishType[iIndex] & 0xffff);
                scriptDef.iX = m_iX[iIndex];
                scriptDef.iY = m_iY[iIndex];
                scriptDef.iZ = m_iZ[iIndex];
                iIndex++;
                list.Add(scriptDef);
            }
            // Dictionary.Add throws on a key that is already in the dictionary, so the caller must
            // pass one without these keys.
            script.Add(iKey, list);
        }
        return true;
    }
}
