/*
 * Keeps fish spawn tracks in static dictionaries keyed by track id, split into big, small, special
 * and grampus tracks. LoadAllTrackData loads a BY_FishTrackData asset once and fills the big,
 * small and grampus maps through Decompression, and ClearAllTrackData empties them so the next
 * load runs again. GetTrackInfoByID looks in the big or small map first, then special, then
 * grampus. Two parsers fill a dictionary the caller passes in: one reads plain-text .dat files
 * from a directory, the other XORs a whole file against a table and reads "[id]" headers followed
 * by "(x,y,angle)" points. DataCheck logs counts and sums for each map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Data;

namespace Happy_BuYu.Game
{
    //鱼出生的轨迹的数据结构
    public class FishTrackUtil
    {
        /// <summary>
        /// Whether tracks are loaded is judged only by whether this map has entries.
        /// </summary>
        static Dictionary<int, VectorTrackInfo> m_mapVcBigTrackPoint = new Dictionary<int, VectorTrackInfo>();
        static Dictionary<int, VectorTrackInfo> m_mapVcSmallTrackPoint = new Dictionary<int, VectorTrackInfo>();
        static Dictionary<int, VectorTrackInfo> m_mapVcSpeTrackPoint = new Dictionary<int, VectorTrackInfo>();
        static Dictionary<int, VectorTrackInfo> m_mapVcGrampusTrackPoint = new Dictionary<int, VectorTrackInfo>();

        public const string TRACK_DATA_PATH = "Game/speUse/track";

        /// <summary>
        /// 缩放比例，运行时对轨迹点坐标乘以此值
        /// </summary>
        public const float CHANGE_SCALE = 0.012499999f;

        public static void SetFishTrackData(ref BY_FishTrackData trackData)
        {
            // Fills the big, small and grampus maps; the special map is not passed in.
            trackData.Decompression(ref m_mapVcBigTrackPoint, ref m_mapVcSmallTrackPoint, ref m_mapVcGrampusTrackPoint);
        }

        // 各组轨迹的数据检测
        public static void DataCheck()
        {
            // Big Fish Track
            {
                // numVal counts points; numVal2 adds x, y and angle, each cut to a long, so the
                // point (1.7, -2.3, 90.9) adds 1 - 2 + 90 = 89.
                long numVal = 0, numVal2 = 0;
                foreach (KeyValuePair<int, VectorTrackInfo> kvp in m_mapVcBigTrackPoint)
                {
                    numVal += kvp.Value.vTrackPoint.Count;
                    // 累加X, Y, ZAngle
                    foreach (TrackPointDef point in kvp.Value.vTrackPoint)
                    {
                        numVal2 += (long)point.iX;
                        numVal2 += (long)point.iY;
                        numVal2 += (long)point.dAngleValue;
                    }
                }
                Debug.Log("Data Check1 size:" + m_mapVcBigTrackPoint.Count + " sum1:" + numVal + " sum2:" + numVal2);
            }
            // Small Fish Track
            {
                long numVal = 0, numVal2 = 0;
                foreach (KeyValuePair<int, VectorTrackInfo> kvp in m_mapVcSmallTrackPoint)
                {
                    numVal += kvp.Value.vTrackPoint.Count;
                    // 累加X, Y, ZAngle
                    foreach (TrackPointDef point in kvp.Value.vTrackPoint)
                    {
                        numVal2 += (long)point.iX;
                        numVal2 += (long)point.iY;
                        numVal2 += (long)point.dAngleValue;
                    }
                }
                Debug.Log("Data Check2 size:" + m_mapVcSmallTrackPoint.Count + " sum1:" + numVal + " sum2:" + numVal2);
            }
            // Grampus Track
            {
                long numVal = 0, numVal2 = 0;
                foreach (KeyValuePair<int, VectorTrackInfo> kvp in m_mapVcGrampusTrackPoint)
                {
                    numVal += kvp.Value.vTrackPoint.Count;
                    // 累加X, Y, ZAngle
                    foreach (TrackPointDef point in kvp.Value.vTrackPoint)
                    {
                        numVal2 += (long)point.iX;
                        numVal2 += (long)point.iY;
                        numVal2 += (long)point.dAngleValue;
                    }
                }
                Debug.Log("Data Check3 size:" + m_mapVcGrampusTrackPoint.Count + " sum1:" + numVal + " sum2:" + numVal2);
            }
        }

        public static void LoadAllTrackData()
        {
            // If the asset holds no big tracks, this check never passes and every call loads the
            // asset again.
            if (m_mapVcBigTrackPoint.Count > 0)
            {
                return;
            }

            // 加载轨迹数据
            UnityEngine.Object trackData = AssetUtil.GetAsset(0, TRACK_DATA_PATH, true);
            BY_FishTrackData fishTrackData = trackData as BY_FishTrackData;
            SetFishTrackData(ref fishTrackData);
        }

        public static void ClearAllTrackData()
        {
            m_mapVcSpeTrackPoint.Clear();
            m_mapVcBigTrackPoint.Clear();
            m_mapVcSmallTrackPoint.Clear();
            m_mapVcGrampusTrackPoint.Clear();
        }

        public static bool IsAlreadyLoaded()
        {
            if (m_mapVcBigTrackPoint.Count > 0)
            {
                return true;
            }
            return false;
        }

        public static BY_FishTrack.TrackType GetTrackInfoByID(int iTrackID, bool bBigFish, ref VectorTrackInfo vecInfo)
        {
            // Missing from the chosen big or small map falls through to special and then grampus,
            // so a small id also in grampus returns TRACK_SMALL when bBigFish is false.
            if (bBigFish)
            {
                if (m_mapVcBigTrackPoint.ContainsKey(iTrackID))
                {
                    vecInfo = m_mapVcBigTrackPoint[iTrackID];
                    return BY_FishTrack.TrackType.TRACK_BIG;
                }
            }
            else
            {
                if (m_mapVcSmallTrackPoint.ContainsKey(iTrackID))
                {
                    vecInfo = m_mapVcSmallTrackPoint[iTrackID];
                    return BY_FishTrack.TrackType.TRACK_SMALL;
                }
            }

            if (m_mapVcSpeTrackPoint.ContainsKey(iTrackID))
            {
                vecInfo = m_mapVcSpeTrackPoint[iTrackID];
                return BY_FishTrack.TrackType.TRACK_SPECIAL;
            }

            if (m_mapVcGrampusTrackPoint.ContainsKey(iTrackID))
            {
                vecInfo = m_mapVcGrampusTrackPoint[iTrackID];
                return BY_FishTrack.TrackType.TRACK_GRAMPUS;
            }
            // On TRACK_UNKNOW, vecInfo is left as the caller passed it.
            return BY_FishTrack.TrackType.TRACK_UNKNOW;
        }

        //解析包含轨迹文件的目录
        public static void ParseFishTrackFile_dat(string theSrcPath, Dictionary<int, VectorTrackInfo> dicData)
        {
            // Only the top directory is listed; subdirectories are not searched.
            string[] fileList = Directory.GetFiles(theSrcPath);
            if (fileList.Length == 0)
            {
                Debug.LogError("鱼出场轨迹数据为空1!");
                return;
            }

            for (int k = 0; k < fileList.Length; k++)
            {
                // Files are kept only if their last four characters are exactly ".dat", so the
                // check is case-sensitive.
                string strDat = fileList[k].Substring(fileList[k].Length - 4, 4);
                if (strDat != ".dat")
                {
                    continue;
                }

                byte[] iSrcBuff = BY_GlobalMethod.GetFileContentNoResource(fileList[k]);
                if (iSrcBuff == null || iSrcBuff.Length == 0)
                {
                    Debug.LogError("读取轨迹失败，请退出");
                    // One unreadable file ends the whole scan; tracks already added stay in
                    // dicData.
                    return;
                }
                long iSrcLen = iSrcBuff.Length;

                byte[] pDecBuff = iSrcBuff;

                int iFishTrackID = -1;
                // The id is the file name without ".dat", found by splitting on '/' or '\\';
                // e.g. ".../12.dat" gives id 12.
                string[] trackID = fileList[k].Split('/', '\\');
                for (int i = 0; i < trackID.Length; i++)
                {
                    if (trackID[i].Contains(".dat"))
                    {
                        trackID[i] = trackID[i].Replace(".dat", string.Empty);
                        iFishTrackID = int.Parse(trackID[i]);
                        break;
                    }
                }

                if (iFishTrackID == -1)
                {
                    Debug.LogError("没有解析到轨迹ID");
                    return;
                }

                VectorTrackInfo pTrackInfo = new VectorTrackInfo();
                string pVIDNumber = Encoding.Default.GetString(iSrcBuff);

                using (StringReader sReader = new StringReader(pVIDNumber))
                {
                    string str = null;
                    while ((str = sReader.ReadLine()) != null)
                    {
                        // A point line needs both parentheses and at least six comma-separated
                        // values: x, y, z and Euler x, y, z, with an optional seventh for
                        // animation. For example "(1.5,2,0,0,90,0,3)" sets animation 3. Lines with
                        // fewer values are skipped, and float.Parse uses the current culture.
                        if (str.Contains("(") && str.Contains(")"))
                        {
                            str = str.Replace("(", string.Empty);
                            str = str.Replace(")", string.Empty);
                            string[] values = str.Split(',');
                            if (values.Length < 6)
                            {
                                continue;
                            }
                            TrackPointDef point = new TrackPointDef();
                            point.iX = float.Parse(values[0]);
                            point.iY = float.Parse(values[1]);
                            point.iZ = float.Parse(values[2]);
                            point.eulerAngleX = float.Parse(values[3]);
                            point.eulerAngleY = float.Parse(values[4]);
                            point.eulerAngleZ = float.Parse(values[5]);
                            if (values.Length > 6)
                            {
                                point.animation = int.Parse(values[6]);
                            }
                            pTrackInfo.vTrackPoint.Add(point);
                        }
                    }
                }

                // Ids of 0 or less, and files without points, are dropped; a repeated id makes
                // Dictionary.Add throw.
                if (iFishTrackID > 0 && pTrackInfo.vTrackPoint.Count > 0)
                {
                    dicData.Add(iFishTrackID, pTrackInfo);
                    pTrackInfo = new VectorTrackInfo();
                }

            }//end for
        }


        public static void ParseFishTrackFile(string theSrcPath, Dictionary<int, VectorTrackInfo> dicData)
        {
            // A null buffer stops parsing, and an empty one adds nothing.
            byte[] iSrcBuff = BY_GlobalMethod.GetFileContentNoResource(theSrcPath);
            if (iSrcBuff == null)
            {
                Debug.LogError("读取轨迹失败，请退出");
                return;
            }

            if (iSrcBuff.Length > 0)
            {
                long iSrcLen = iSrcBuff.Length;
                byte[] pDecBuff = iSrcBuff;

                int xorTableLen = 256;
                int xorTableIndx = 0;
                // Each byte is XORed with the table entry at a rolling index taken mod 256. The
                // index goes back to 0 after any decoded '@', so each '@'-terminated run starts
                // from the beginning of the table.
                for (int nByteIdx = 0; nByteIdx < pDecBuff.Length; nByteIdx++)
                {
                    // 依次异或每字节
                    pDecBuff[nByteIdx] ^= BY_AesOperation.gXorTable[xorTableIndx % xorTableLen];
                    // 遇到'@'时异或表索引归零
                    if (pDecBuff[nByteIdx] == 0x40) //'@'
                    {
                        xorTableIndx = 0;
                    }
                    else
                    {
                        xorTableIndx++;
                    }
                }

                int iFishTrackID = 0;
                VectorTrackInfo pTrackInfo = new VectorTrackInfo();

                byte[] iTmpFishIDBuff = new byte[16];
                string pFishIDStr = null;

                byte[] iTmpIntNumBuff = new byte[30];
                string pInumTmpStr = null;

                bool bFirstPack = true;
                for (int k = 0; k < iSrcLen; k++)
                {
                    byte chTemp = pDecBuff[k];

                    // Every '[' after the first byte closes the previous track. If that track has
                    // an id of 0 or less or no points, parsing stops, though tracks added earlier
                    // remain.
                    if (chTemp == '[')
                    {
                        if (k > 0)
                        {
                            bFirstPack = false;
                        }

                        if (!bFirstPack) // 不是第一个轨迹包
                        {
                            if (iFishTrackID <= 0 || pTrackInfo.vTrackPoint.Count < 1)
                            {
                                // 非法的数据包，不进行导入
                                pDecBuff = null;
                                return;
                            }
                        }

                        if (!bFirstPack)
                        {
                            dicData.Add(iFishTrackID, pTrackInfo);
                            pTrackInfo = new VectorTrackInfo();
                        }

                        iFishTrackID = 0;
                        int j = k + 1;
                        // Scans to ']' and parses the bytes between the brackets as the id, so
                        // "[12]" gives 12. The id text must fit in the 16-byte buffer.
                        for (; j < iSrcLen; j++)
                        {
                            char cTmpT = (char)pDecBuff[j];

                            if (cTmpT == ']')
                            {
                                Array.Clear(iTmpFishIDBuff, 0, 16);
                                Array.Copy(pDecBuff, k + 1, iTmpFishIDBuff, 0, j - k - 1);

                                pFishIDStr = Encoding.Default.GetString(iTmpFishIDBuff);
                                iFishTrackID = int.Parse(pFishIDStr);

                                break;
                            }
                        }
                        // Setting k to the ']' lets the outer k++ resume right after the header.
                        k = j;
                    }
                    else if (chTemp == '(')
                    {
                        bool bBackFlag = false;

                        int j = k + 1;
                        for (; j < iSrcLen; j++)
                        {
                            char cTmpT = (char)pDecBuff[j];
                            if (cTmpT == ')')
                            {
                                // The point text, which must fit in 30 bytes, is split on commas
                                // and needs at least three fields: x and y, scaled by
                                // CHANGE_SCALE, then angle. For example "(800,-400,45)" gives x ≈
                                // 10, y ≈ -5 and angle 45.
                                Array.Clear(iTmpIntNumBuff, 0, 30);
                                Array.Copy(pDecBuff, k + 1, iTmpIntNumBuff, 0, j - k - 1);

                                pInumTmpStr = Encoding.Default.GetString(iTmpIntNumBuff);
                                TrackPointDef pTrackPoint = new TrackPointDef();

                                string[] values = pInumTmpStr.Split(',');
                                int iIndex = 0;
                                if (values[iIndex] != null)
                                {
                                    pTrackPoint.iX = float.Parse(values[iIndex])*CHANGE_SCALE;
                                    iIndex++;
                                }
                                if (values[iIndex] != null)
                                {
                                    pTrackPoint.iY = float.Parse(values[iIndex])*CHANGE_SCALE;
                                    iIndex++;
                                }
                                if (values[iIndex] != null)
                                {
                                    pTrackPoint.dAngleValue = float.Parse(values[iIndex]);
                                    iIndex++;
                                }

                                // An '@' right after ')' is skipped as a separator. When ')' is
                                // the last byte there is nothing after it to skip.
                                sbyte byt = j + 1 < iSrcLen ? Convert.ToSByte(pDecBuff[j + 1]) : (sbyte)0;
                                if (byt == 0x40)
                                {
                                    bBackFlag = true;
                                }

                                pTrackInfo.vTrackPoint.Add(pTrackPoint);
                                break;
                            }
                        }
                        // k moves to the ')' and past a following '@' as well, so the outer loop
                        // continues after the point.
                        k = j;
                        if (bBackFlag)
                        {
                            k++;
                        }
                    }
                }

                // The last track has no '[' after it, so it is added here.
                if (iFishTrackID > 0 && pTrackInfo.vTrackPoint.Count > 0)
                {
                    dicData.Add(iFishTrackID, pTrackInfo);
                    pTrackInfo = new VectorTrackInfo();
                }

                pDecBuff = null;
            }
        }
    }

    //鱼出生点的结构
    public class VectorTrackInfo
    {
        // 出生点信息
        public List<TrackPointDef> vTrackPoint = new List<TrackPointDef>();
    }
}
