/*
 * Converts a dictionary of swatch lists of FishInSwatchDef entries to and from three int lists.
 * Each key gets one header int, with the key in the high 16 bits and the entry count in the low 16
 * bits. Each entry gets one int for MainID and ActFrame, and one int for FishType, TrackOrScriptID
 * and ExistFramesOrTrack. Entries are written in dictionary enumeration order. Decompression walks
 * the headers to know how many entries of the other two lists belong to each key.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Happy_BuYu.Game;

/// <summary>
/// Script 需要生成的自用数据格式
/// </summary>

public class FishRandSwatchData : ScriptableObject
{
    /// <summary>
    /// 任意数据
    /// </summary>
    public List<int> m_lisIndexAndSize = new List<int>();
    /// <summary>
    /// This list is parallel to the third list: entry n of each list belongs to the same
    /// FishInSwatchDef.
    /// </summary>
    public List<int> m_lisMainIDActFrame = new List<int>();
    public List<int> m_lisFishTypeTrackOrScriptIDExistFramesOrTrack = new List<int>();
    /// <summary>
    /// 压缩数据
    /// </summary>
    /// <param name="randSwatch"></param>
    public bool Compression(ref Dictionary<int, List<FishInSwatchDef>> randSwatch)
    {
        //清空
        m_lisIndexAndSize.Clear();
        m_lisMainIDActFrame.Clear();
        m_lisFishTypeTrackOrScriptIDExistFramesOrTrack.Clear();
        //Data Check
        long iSum1 = 0;
        long iSum2 = 0;
        long iSum3 = 0;
        long iSum4 = 0;
        foreach (KeyValuePair<int,List<FishInSwatchDef>> swatch in randSwatch)
        {
            // On this failure the method returns false with the lists already partly filled,
            // because they were cleared above and earlier keys have already been written.
            if (swatch.Key > 65535 || swatch.Value.Count > 65535) { Debug.LogError("5Number Too Big key:" + swatch.Key + " count:" + swatch.Value.Count); return false; }
            //压缩第一层数据
            int iValue = (swatch.Key << 16) | swatch.Value.Count;
            m_lisIndexAndSize.Add(iValue);
            foreach (FishInSwatchDef swatchDef in swatch.Value)
            {
                //压缩第二层数据
                int temp = swatchDef.iMainID;
                iValue = (temp <<16)| swatchDef.iActFrame;
                m_lisMainIDActFrame.Add(iValue);
                //压缩第三层数据
                iValue = swatchDef.iFishType;
                // FishType goes in bits 24 and up, TrackOrScriptID in bits 14 to 23, and
                // ExistFramesOrTrack in bits 0 to 13; for example, type 3, track 5 and exist 100
                // give 50413668, which Decompression splits back into 3, 5 and 100.
                iValue <<= 10;
                iValue |= swatchDef.iTrackOrScriptID;
                iValue <<= 14;
                iValue |= swatchDef.iExistFramesOrTrack;
                m_lisFishTypeTrackOrScriptIDExistFramesOrTrack.Add(iValue);


                // These sums are only written to the log, as totals over every field and per
                // field, so runs can be compared by reading them.
                iSum1 += swatchDef.iActFrame;
                iSum1 += swatchDef.iExistFramesOrTrack;
                iSum1 += swatchDef.iFishType;
                iSum1 += swatchDef.iMainID;
                iSum1 += swatchDef.iTrackOrScriptID;
                iSum2 += swatchDef.iFishType;
                iSum3 += swatchDef.iTrackOrScriptID ;
                iSum4 += swatchDef.iExistFramesOrTrack;
            }
        }
        Debug.Log("Data Check5 size:" + randSwatch.Count + " sum1:" + iSum1 + " aa:" + iSum2 + " bb:" + iSum3 + " cc:" + iSum4);
        return true;
    }
    /// <summary>
    /// 解压数据
    /// </summary>
    /// <param name="randSwatch"></param>
    public bool Decompression(ref Dictionary<int, List<FishInSwatchDef>> randSwatch)
    {
        int iKey = 0;
        int iKeyCount = 0;
        int iIndex = 0;
        for (int i = 0; i < m_lisIndexAndSize.Count; i++)
        {
            //获取每一层数据
            iKey = m_lisIndexAndSize[i] >> 16;
            iKeyCount = m_lisIndexAndSize[i] & 0xffff;
            //存储每一层数据
            List<FishInSwatchDef> list = new List<FishInSwatchDef>();
            for (int k = 0; k < iKeyCount; k++)
            {
                FishInSwatchDef scriptDef = new FishInSwatchDef();
                scriptDef.iMainID = (ushort)(m_lisMainIDActFrame[iIndex] >> 16);
                scriptDef.iActFrame = (ushort)(m_lisMainIDActFrame[iIndex] & 0xffff);
                scriptDef.iFishType = (ushort)(m_lisFishTypeTrackOrScriptIDExistFramesOrTrack[iIndex] >> 24);
                scriptDef.iTrackOrScriptID = (ushort)((m_lisFishTypeTrackOrScriptIDExistFramesOrTrack[iIndex] >> 14) & 0x3ff);
                scriptDef.iExistFramesOrTrack = (ushort)(m_lisFishTypeTrackOrScriptIDExistFramesOrTrack[iIndex] & 0x3fff);
                list.Add(scriptDef);
                iIndex++;
            }
            // Dictionary.Add throws if the key is already present, so the caller must pass a
            // dictionary without these keys; the stored lists are not cleared here.
            randSwatch.Add(iKey, list);
        }
        return true;
    }
}
