using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu;
using Happy_BuYu.Data;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Game
{
    //鱼阵
    public class FishLineupUtil
    {
        //鱼阵控制数据的路径
        public const string LINE_UP_DATA_PATH = "Game/speUse/lineup";

        /// <summary>
        /// Maps a lineup ID to its frame windows. It is shared by every static lookup here, is
        /// filled through SetLineupData, and is emptied by ClearAllFishLieupData.
        /// </summary>
        private static Dictionary<int, List<LineupInfoDef>> m_mapVCFishInLineup = new Dictionary<int, List<LineupInfoDef>>();

        /// <summary>
        /// Both lineup parsers number fish from one above this value (100001, 100002, and so on),
        /// restarting for each lineup.
        /// </summary>
        private static int g_iMaxSwatchFishID = 100000;      //阵列里的鱼ID一般大于100000

        public static void SetLineupData(ref BY_FishLineUpData lineupData)
        {
            // The asset's Decompression receives the shared map by reference, so whatever it fills
            // or assigns there becomes the lookup data.
            lineupData.Decompression(ref m_mapVCFishInLineup);
        }

        public static void LoadAllFishLieupData()
        {
            // Loading is skipped while the map holds any lineup, so ClearAllFishLieupData must be
            // called before loading again.
            if (m_mapVCFishInLineup.Count > 0)
            {
                return;
            }
            Object tmpLineupData = AssetUtil.GetAsset(0, LINE_UP_DATA_PATH, true);
            BY_FishLineUpData lineupData = tmpLineupData as BY_FishLineUpData;
            SetLineupData(ref lineupData);
        }

        public static void ClearAllFishLieupData()
        {
            m_mapVCFishInLineup.Clear();
        }

        public static List<LineupInfoDef> GetLineUp(int lineUpId)
        {
            // Returns the stored list itself rather than a copy, so changes made by the caller
            // affect later lookups. Returns null for an unknown ID.
            if (m_mapVCFishInLineup.ContainsKey(lineUpId))
            {
                return m_mapVCFishInLineup[lineUpId];
            }
            return null;
        }

        public static FishInLineupDef JudgeIfHaveFish(int iLineupID, int iFishMainID)
        {
            // Searches every window of the lineup in order and returns the first fish whose
            // iMainID matches. Returns null when the lineup or the fish is absent.
            List<LineupInfoDef> pFiled = null;
            bool hadValue = m_mapVCFishInLineup.TryGetValue(iLineupID, out pFiled);
            if (hadValue && pFiled != null)
            {
                for (int i = 0; i < pFiled.Count; i++ )
                {
                    for (int j = 0; j < pFiled[i].vcFishLineup.Count; j++)
                    {
                        if (pFiled[i].vcFishLineup[j].iMainID == iFishMainID)
                        {
                            return pFiled[i].vcFishLineup[j];
                        }
                    }
                }
            }

            return null;
        }

        public static bool JudgeIfInLineUpFrame(int iLineUpID, int iStartFrame, int iEndFrame)
        {
            // True when any window overlaps [iStartFrame, iEndFrame], either because the range
            // starts inside the window or because the window starts inside the range. With a
            // window of 100-200, the range 50-120 matches by the second test, 150-300 matches by
            // the first, and 210-300 matches neither.
            List<LineupInfoDef> pFiled = null;
            bool hadValue = m_mapVCFishInLineup.TryGetValue(iLineUpID, out pFiled);
            if (hadValue && pFiled != null)
            {
                for (int i = 0; i < pFiled.Count; i++)
                {
                    if ((iStartFrame >= pFiled[i].iStartFrame && iStartFrame <= pFiled[i].iEndFrame) ||
                        (pFiled[i].iStartFrame >= iStartFrame && pFiled[i].iStartFrame <= iEndFrame))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        //判断鱼阵策划使用的鱼几，用于切换炮倍的时候更换鱼阵用的鱼几
        public static void GetLineUpUseAllScript(List<int> vcScriptId)
        {
            // Appends each script ID used by any fish in any lineup, skipping IDs already in the
            // list. The caller's list is not cleared, so its earlier contents stay.
            if (m_mapVCFishInLineup.Count > 0)
            {
                foreach (List<LineupInfoDef> tmpfishInLineupSet in m_mapVCFishInLineup.Values)
                {
                    for (int i = 0; i < tmpfishInLineupSet.Count; i++)
                    {
                        for (int j = 0; j < tmpfishInLineupSet[i].vcFishLineup.Count; j++ )
                        {
                            if (!vcScriptId.Contains(tmpfishInLineupSet[i].vcFishLineup[j].iScriptID))
                            {
                                vcScriptId.Add(tmpfishInLineupSet[i].vcFishLineup[j].iScriptID);
                            }
                        }
                    }
                }
            }
        }

        //解析鱼阵编辑 器中生成的文件
        public static void ParseFishLineUpFile_dat(string srcDir, Dictionary<int, List<LineupInfoDef>> dicData)
        {
            // Each .dat file in the directory is one lineup named by its ID. A line holding
            // {start-end} opens a window, and a line holding (scriptID,actFrame) adds a fish to
            // the latest window. A window is kept only when start > 0 and end >= start, and fish
            // are added only to such a window.
            string[] filesName = Directory.GetFiles(srcDir);
            if (filesName.Length == 0)
            {
                Debug.LogError("读取鱼阵为空1!");
                return;
            }
            for (int index = 0; index < filesName.Length; ++index)
            {
                // Only the last four characters of the path are compared, so files whose names do
                // not end in .dat are passed over.
                string strTmp = filesName[index].Substring(filesName[index].Length - 4, 4);
                if (strTmp != ".dat")
                {
                    continue;
                }
                byte[] buffer = BY_GlobalMethod.GetFileContentNoResource(filesName[index]);
                // An empty or unreadable file ends the whole parse. Files not yet reached are
                // never read, while lineups already added stay in dicData.
                if (buffer == null || buffer.Length == 0)
                {
                    Debug.LogError("读取鱼阵失败，请退出");
                    return;
                }
                int fishLineupID = -1;
                // The lineup ID is the file name without ".dat", for example "12.dat" gives 12.
                // Both '/' and '\\' are treated as path separators.
                string[] szFid = filesName[index].Split('/', '\\');
                for (int i = 0; i < szFid.Length; i++)
                {
                    if (szFid[i].Contains(".dat"))
                    {
                        szFid[i] = szFid[i].Replace(".dat", string.Empty);
                        fishLineupID = int.Parse(szFid[i]);
                        break;
                    }
                }
                if (fishLineupID == -1)
                {
                    Debug.LogError("没有解析到随机样本ID");
                    return;
                }

                List<LineupInfoDef> vcFish = new List<LineupInfoDef>();
                LineupInfoDef infodef = new LineupInfoDef();
                FishInLineupDef fishInfoDef = new FishInLineupDef();

                // Main IDs restart at 100001 for each file.
                int iFishMainIndex = g_iMaxSwatchFishID + 1;
                string szFishLineInfo = Encoding.Default.GetString(buffer);
                using (StringReader sr = new StringReader(szFishLineInfo))
                {
                    string line = null;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // A window line such as {10-200} gives start 10 and end 200. The window is
                        // added to vcFish immediately, and later fish lines fill that same object
                        // through its reference.
                        if (line.Contains("{") && line.Contains("}"))
                        {
                            line = line.Replace("{", string.Empty);
                            line = line.Replace("}", string.Empty);
                            string[] fFargs = line.Split('-');
                            infodef = new LineupInfoDef();
                            infodef.iStartFrame = int.Parse(fFargs[0]);
                            infodef.iEndFrame = int.Parse(fFargs[1]);
                            if (infodef.iStartFrame > 0 && infodef.iEndFrame >= infodef.iStartFrame)
                            {
                                vcFish.Add(infodef);
                            }
                        }
                        else if (line.Contains("(") && line.Contains(")"))
                        {
                            line = line.Replace("(", string.Empty);
                            line = line.Replace(")", string.Empty);
                            string[] fFargs = line.Split(',');
                            fishInfoDef = new FishInLineupDef();
                            // ushort.Parse limits both fields to 0..65535 before they are stored
                            // as int.
                            fishInfoDef.iScriptID = ushort.Parse(fFargs[0]);
                            fishInfoDef.iActFrame = ushort.Parse(fFargs[1]);
                            // Fish lines that come before any window line see the default window
                            // (0, 0) and are dropped. Fish following a rejected window are dropped
                            // as well.
                            if (infodef.iStartFrame > 0 && infodef.iEndFrame >= infodef.iStartFrame)
                            {
                                fishInfoDef.iMainID = iFishMainIndex++;                                                              
                                infodef.vcFishLineup.Add(fishInfoDef);
                            }
                        }
                    }
                }
                // A file with no valid window adds nothing to dicData.
                if (vcFish.Count > 0)
                {
                    dicData.Add(fishLineupID, vcFish);
                    vcFish = new List<LineupInfoDef>();
                    infodef = new LineupInfoDef();
                }
            }
        }

        //解析鱼阵编辑 器中生成的文件
        public static void ParseFishLineUpFile(string srcDir, Dictionary<int, List<LineupInfoDef>> dicData)
        {
            // Reads one encoded file that holds all lineups. The buffer is first decoded in place
            // and then scanned. [id] starts a lineup, {start-end} starts a window,
            // (scriptID,actFrame) adds a fish, and ')' directly followed by '@' closes the current
            // window. Each lineup is stored in dicData when the next '[' or the end of the buffer
            // is reached.
            byte[] buffer = BY_GlobalMethod.GetFileContentNoResource(srcDir);
            if (buffer == null)
            {
                Debug.LogError("读取鱼阵失败，请退出");
                return;
            }
            if (buffer.Length > 0)
            {
                long fileSize = buffer.Length;

                byte[] buf = buffer;
                // Each byte is XORed with gXorTable[iXor % 256], and the index restarts at 0 after
                // every decoded '@'. Every '@'-terminated block therefore starts again from the
                // beginning of the table. The array returned by GetFileContentNoResource is
                // changed in place.
                int iXor = 0;
                for (int i = 0; i < fileSize; ++i)
                {
                    buf[i] ^= BY_AesOperation.gXorTable[iXor % 256];
                    if (buf[i] == '@')
                    {
                        iXor = 0;
                        continue;
                    }
                    iXor++;
                }

                //读取鱼阵ID
                int fishLineupID = 0;
                List<LineupInfoDef> vcFish = new List<LineupInfoDef>();
                LineupInfoDef infodef = new LineupInfoDef();
                FishInLineupDef fishInfoDef = new FishInLineupDef();
                int iTmpInt = 0;
                byte[] ByteFileName;
                string strFileName = null;
                string szFargs = null;
                string[] szFargList;
                bool isFirst = true;

                int iFishMainIndex = g_iMaxSwatchFishID + 1;
                // Each branch scans ahead to its closing bracket and leaves i on it, so the loop's
                // i++ resumes after that bracket. Bytes matching none of the three openers, such
                // as '@', are simply passed.
                for (long i = 0; i < fileSize; i++)
                {
                    //解析出鱼阵ID
                    if (buf[i] == '[')
                    {
                        iFishMainIndex = g_iMaxSwatchFishID + 1;
                        // isFirst is cleared for any '[' not at offset 0. The file must therefore
                        // begin with '[': otherwise the ID is still 0 at the first '[' and the
                        // method returns without storing anything.
                        if (i > 0)
                        {
                            isFirst = false;
                        }
                        if (!isFirst)
                        {
                            // A lineup with ID 0 or with no kept window ends the parse here.
                            // Lineups stored before it remain in dicData.
                            if (fishLineupID <= 0 || vcFish.Count == 0)
                            {
                                buf = null;
                                return;
                            }
                        }
                        if (!isFirst)
                        {
                            //如果已经存在，Debug提示是鱼阵文件出错
                            if (dicData.ContainsKey(fishLineupID))
                            {
                                Debug.LogError("Error LineupID:" + fishLineupID);
                            }
                
                            dicData.Add(fishLineupID, vcFish);
                            vcFish = new List<LineupInfoDef>();
                            infodef = new LineupInfoDef();
                        }
                        fishLineupID = 0;
                        iTmpInt = (int)i;
                        iTmpInt = (int)i + 1;  //FishInSwatch是以min为单位的分割，[@对保证前面已经存在了 @( 了
                        for (; iTmpInt < fileSize; ++iTmpInt) 
                        {
                            if (buf[iTmpInt] == ']')
                            {
                                // The digits between '[' and ']' are copied into a freshly zeroed
                                // 16-byte buffer and parsed, so [12] yields ID 12.
                                ByteFileName = new byte[16];
                                System.Array.Copy(buf, (int)i+1, ByteFileName, 0, iTmpInt-(int)i-1);
                                strFileName = System.Text.Encoding.Default.GetString(ByteFileName);
                                fishLineupID = int.Parse(strFileName);
                                ByteFileName = null;
                                break;
                            }
                        }
                        // i is left on the ']' (or at fileSize when there is none), so scanning
                        // continues after it.
                        i = iTmpInt;
                    }                
                    //解析出鱼信息
                    else if (buf[i] == '{')
                    {
                        iTmpInt = (int)i;
                        iTmpInt = (int)i + 1;  //FishInSwatch是以min为单位的分割，[@对保证前面已经存在了 @( 了
                        for (; iTmpInt < fileSize; ++iTmpInt)
                        {
                            if (buf[iTmpInt] == '}')
                            {
                                byte[] ByteFileName2 = new byte[256];
                                System.Array.Copy(buf, i + 1, ByteFileName2, 0, iTmpInt - i - 1);
                                szFargs = System.Text.Encoding.Default.GetString(ByteFileName2);
                                ByteFileName2 = null;
                                // A '{' first closes the previous window, adding it when valid,
                                // and then starts a new one. A window already added at an '@' is
                                // not added twice, because infodef was replaced there by a fresh
                                // default window that fails this check.
                                if (infodef.iStartFrame > 0 && infodef.iEndFrame >= infodef.iStartFrame)
                                {
                                    vcFish.Add(infodef);
                                }
                                infodef = new LineupInfoDef();
                                // The text between the braces is split on '-', so {10-200} gives
                                // start 10 and end 200.
                                szFargList = szFargs.Split('-');
                                int j = 0;
                                if (szFargList[j] != null)
                                {
                                    infodef.iStartFrame = int.Parse(szFargList[j]);
                                    j++;
                                }
                                if (szFargList[j] != null)
                                {
                                    infodef.iEndFrame = int.Parse(szFargList[j]);
                                    j++;
                                }
                                break;
                            }
                        }
                        i = iTmpInt;
                    }
                    //解析出鱼信息
                    else if (buf[i] == '(')
                    {
                        bool bEndATask = false;
                        iTmpInt = (int)i;
                        iTmpInt = (int)i + 1;  //FishInSwatch是以min为单位的分割，[@对保证前面已经存在了 @( 了
                        for (; iTmpInt < fileSize; ++iTmpInt)
                        {
                            if (buf[iTmpInt] == ')')
                            {
                                byte[] ByteFileName3 = new byte[256];
                                System.Array.Copy(buf, i + 1, ByteFileName3, 0, iTmpInt - i - 1);
                                szFargs = System.Text.Encoding.Default.GetString(ByteFileName3);
                                ByteFileName3 = null;
                                fishInfoDef = new FishInLineupDef();
                                szFargList = szFargs.Split(',');
                                int j = 0;
                                if (szFargList[j] != null)      //iScriptFishType
                                {
                                    // The first field is the script ID and the second is the frame
                                    // offset. A fish takes the next main ID only when the current
                                    // window is valid.
                                    fishInfoDef.iScriptID = System.Convert.ToInt32(int.Parse(szFargList[j]));
                                    j++;
                                }

                                if (szFargList[j] != null)     //iFishStyle 1 = normal
                                {
                                    fishInfoDef.iActFrame = System.Convert.ToInt32(int.Parse(szFargList[j]));
                                    j++;
                                    if (infodef.iStartFrame > 0 && infodef.iEndFrame >= infodef.iStartFrame)
                                    {
                                        fishInfoDef.iMainID = iFishMainIndex++;
                                        infodef.vcFishLineup.Add(fishInfoDef);
                                    }

                                    // The byte right after ')' is tested for '@', which ends the
                                    // window. The window is then added when valid and replaced,
                                    // and i is moved past the '@' so the outer loop does not
                                    // revisit it.
                                    sbyte cByte = System.Convert.ToSByte(buf[iTmpInt + 1]);
                                    if (cByte == '@')
                                    {
                                        bEndATask = true;
                                        
                                        if (infodef.iStartFrame > 0 && infodef.iEndFrame >= infodef.iStartFrame)
                                        {
                                            vcFish.Add(infodef);
                                            infodef = new LineupInfoDef();
                                        }
                                    }
                                }

                                break;
                            }
                        }
                        i = iTmpInt;
                        if (bEndATask)
                        {
                            i++;
                        }
                    }

                }

                // The last lineup has no following '[', so it is stored here when it gathered any
                // window.
                if (vcFish.Count > 0)
                {
                    dicData.Add(fishLineupID, vcFish);
                    vcFish = new List<LineupInfoDef>();
                    infodef = new LineupInfoDef();
                }
                buf = null;
            }        
        }
    }
    
    public class FishInLineupDef
    {
        /// <summary>
        /// Together with the fields below, this describes one fish in a lineup window. The parsers
        /// give it a main ID counted from 100001 within its lineup.
        /// </summary>
        public int iScriptID;       //对应脚本ID
        public int iActFrame;       //提前x帧之后开始表演
        public int iMainID;         //对应每个鱼的唯一ID, 上层结算战况的ID
        public FishInLineupDef() { }
        /// <summary>
        /// Copies the three fields one by one. pInCopyInfo is dereferenced, so it must not be null.
        /// </summary>
        public FishInLineupDef(FishInLineupDef pInCopyInfo)
        {
            this.iScriptID = pInCopyInfo.iScriptID;
            this.iActFrame = pInCopyInfo.iActFrame;
            this.iMainID = pInCopyInfo.iMainID;
        }
    }

    public class LineupInfoDef
    {
        /// <summary>
        /// The parsers keep a window only when iStartFrame &gt; 0 and iEndFrame &gt;= iStartFrame.
        /// </summary>
        public int iStartFrame;          //鱼阵开始帧
        public int iEndFrame;            //这个鱼阵最后一只鱼进入屏幕的时间（鱼刚开始游动的时候），是鱼进入屏幕的时间
        /// <summary>
        /// Created with each window, so parsers can add fish to it without a null check.
        /// </summary>
        public List<FishInLineupDef> vcFishLineup = new List<FishInLineupDef>();
    }
    
    //在一个（随机样本中的每条鱼）
    public class BY_FishRandSwatch
    {
        //记录当前bkg第X帧
        private int m_iNowFrmameIndex;	//记录当前bkg第X帧
        private int m_iNowSwatchID;     //RandSwatch ID    
        /// <summary>
        /// Cursor into the swatch's entry list. Entries before it have been handled or passed and
        /// are not scanned again.
        /// </summary>
        private int m_ivcIndexInSwatch; //记录RandSwatch里面数据的位置

        public BY_FishRandSwatch()
        {
        }

        /// <summary>
        /// Starts playback of swatch iSwatchID with the counter at iNowActFrame, so the next update
        /// handles frame iNowActFrame + 1.
        /// </summary>
        public void Reset(int iSwatchID, int iNowActFrame)
        {
            m_iNowFrmameIndex = iNowActFrame;
            m_iNowSwatchID = iSwatchID;
            m_ivcIndexInSwatch = 0;
        }

        public void update(bool bNeedCraeteFish, List<FishInSwatchDef> vcNeedCreateFish)
        {
            // Advances one frame and then, when fish are wanted, appends to the caller's list
            // every entry whose iActFrame equals the new frame. The scan expects entries sorted by
            // iActFrame: it stops at the first later entry and moves the cursor past the rest.
            // With entries at frames 3, 3 and 5 after Reset(id, 0), the third call adds both
            // frame-3 entries and the fifth call adds the last.
            m_iNowFrmameIndex++;
            
            // The frame still advances while no fish are wanted. Entries whose frame passed during
            // that time are later stepped over without being added.
            if (!bNeedCraeteFish)
            {
                return;
            }

            List<FishInSwatchDef> pFishInSwatchInfo = FishRandSwatchUtil.GetRandSwatch(m_iNowSwatchID);
            if (pFishInSwatchInfo == null)
            {
                return;
            }
            for (int i = m_ivcIndexInSwatch; i < pFishInSwatchInfo.Count; i++)
            {
                if (pFishInSwatchInfo[i].iActFrame == m_iNowFrmameIndex)
                {
                    vcNeedCreateFish.Add(pFishInSwatchInfo[i]);
                }
                if (pFishInSwatchInfo[i].iActFrame > m_iNowFrmameIndex)
                {
                    break;
                }
                m_ivcIndexInSwatch++;
            }
        }
    }

    //用于解析随机样本的控制数据
    public class FishRandSwatchUtil
    {
        /// <summary>
        /// Maps a swatch ID to its fish entries. It is shared by all static methods here and stays
        /// empty until SetRandSwatchData or LoadAllRandSwatchData runs.
        /// </summary>
        private static Dictionary<int, List<FishInSwatchDef>> m_mapVCFishInSwatch = new Dictionary<int, List<FishInSwatchDef>>();

        /// <summary>
        /// 设置随机样本的数据
        /// </summary>
        public static void SetRandSwatchData(ref BY_FishRandSwatchData randSwatchData)
        {
            randSwatchData.Decompression(ref m_mapVCFishInSwatch);
        }

        public static void CheckData()
        {
            // Logs the swatch count, a sum of all entry fields, and separate sums of fish type,
            // track/script ID and exist frames. This gives a fingerprint for comparing two loads
            // of the same data.
            long iTotal = 0;
            long iTest1 = 0;
            long iTest2 = 0;
            long iTest3 = 0;

            foreach (KeyValuePair<int, List<FishInSwatchDef>> kvp in m_mapVCFishInSwatch)
            {
                foreach(FishInSwatchDef info in kvp.Value){
                    iTotal += info.iActFrame;
                    iTotal += info.iExistFramesOrTrack;
                    iTotal += info.iFishType;
                    iTotal += info.iMainID;
                    iTotal += info.iTrackOrScriptID;

                    iTest1 += info.iFishType;
                    iTest2 += info.iTrackOrScriptID;
                    iTest3 += info.iExistFramesOrTrack;

                }
            }
            Debug.Log("Check Data5 size:" + m_mapVCFishInSwatch.Count + " sum:" + iTotal + " aa:" + iTest1 + " bb:" + iTest2 + " cc:" + iTest3);
        }


        public const string RAND_SWATCH_DATA_PATH = "Game/speUse/rand_swatch";     //随机样本控制数据的路径

        public static void LoadAllRandSwatchData()
        {
            // Loading is skipped while the map holds any swatch, so ClearAllRandSwatchData must be
            // called before loading again.
            if (m_mapVCFishInSwatch.Count > 0)
            {
                return;
            }
            Object tmpRandSwatchData = AssetUtil.GetAsset(0, RAND_SWATCH_DATA_PATH, true);

            BY_FishRandSwatchData radnSwatchData = tmpRandSwatchData as BY_FishRandSwatchData;
            SetRandSwatchData(ref radnSwatchData);
        }

        public static void ClearAllRandSwatchData()
        {
            m_mapVCFishInSwatch.Clear();
        }

        public static List<FishInSwatchDef> GetRandSwatch(int randSwitchId)
        {
            // Returns the stored list itself, or null for an unknown ID.
            if (m_mapVCFishInSwatch.ContainsKey(randSwitchId))
            {
                return m_mapVCFishInSwatch[randSwitchId];
            }
            return null;
        }

        public static FishInSwatchDef JudgeIfHaveFish(int iSwatchID, int iFishMainID)
        {
            // Linear search of one swatch for the entry with the given iMainID, returning null
            // when the swatch or entry is missing. Main IDs restart at 1 in every swatch, so the
            // swatch ID is needed to tell them apart.
            List<FishInSwatchDef> pFiled = null;
            bool hadValue = m_mapVCFishInSwatch.TryGetValue(iSwatchID, out pFiled);
            if (hadValue && pFiled != null)
            {
                for (int i = 0; i < pFiled.Count; i++)
                {
                    if (pFiled[i].iMainID == iFishMainID)
                    {
                        return pFiled[i];
                    }
                }
            }
            return null;
        }

        public static void ParseFishRandSwatchFile_dat(string srcDir, Dictionary<int, List<FishInSwatchDef>> dicData)
        {
            // Each .dat file in the directory is one swatch named by its ID. Each line holding
            // (fishType,actFrame,trackOrScript,existFrames) becomes an entry, and entries are
            // numbered 1, 2, 3 in file order. An empty or unreadable file, or a name without an
            // ID, ends the whole parse.
            string[] filesName = Directory.GetFiles(srcDir);
            if (filesName.Length == 0)
            {
                Debug.LogError("随机样本数据为空1!");
                return;
            }
            for (int index = 0; index < filesName.Length; ++index)
            {
                string strTmp = filesName[index].Substring(filesName[index].Length - 4, 4);
                if (strTmp != ".dat")
                {
                    continue;
                }
                byte[] buffer = BY_GlobalMethod.GetFileContentNoResource(filesName[index]);
                if (buffer == null || buffer.Length == 0)
                {
                    Debug.LogError("读取自由鱼失败，请退出");
                    return;
                }
                int fishSwatchID = -1;
                string[] szFid = filesName[index].Split('/', '\\');
                for (int i = 0; i < szFid.Length; i++ )
                {
                    if (szFid[i].Contains(".dat"))
                    {
                        szFid[i] = szFid[i].Replace(".dat", string.Empty);
                        fishSwatchID = int.Parse(szFid[i]);
                        break;
                    }
                }
                if (fishSwatchID == -1)
                {
                    Debug.LogError("没有解析到随机样本ID");
                    return;
                }
                List<FishInSwatchDef> vcFish = new List<FishInSwatchDef>();
                FishInSwatchDef infodef = new FishInSwatchDef();
                

                string szFishSwatchInfo = Encoding.Default.GetString(buffer);
                using (StringReader sr = new StringReader(szFishSwatchInfo))
                {
                    string line = null;
                    ushort index1 = 1;
                    while ((line = sr.ReadLine()) != null)
                    {
                        if (line.Contains("(") && line.Contains(")"))
                        {
                            line = line.Replace("(", string.Empty);
                            line = line.Replace(")", string.Empty);
                            string[] fFargs = line.Split(',');
                            // Lines with fewer than four fields are skipped and use up no main ID.
                            if (fFargs.Length < 4)
                            {
                                continue;
                            }
                            infodef = new FishInSwatchDef();
                            // ushort.Parse limits each field to 0..65535.
                            infodef.iFishType = ushort.Parse(fFargs[0]);              
                            infodef.iActFrame = ushort.Parse(fFargs[1]);              
                            infodef.iTrackOrScriptID = ushort.Parse(fFargs[2]);       
                            infodef.iExistFramesOrTrack = ushort.Parse(fFargs[3]);    
                            infodef.iMainID = index1++;
                            vcFish.Add(infodef);                                      
                        }
                    }
                }
                if (vcFish.Count > 0)
                {
                    dicData.Add(fishSwatchID, vcFish);
                    vcFish = new List<FishInSwatchDef>();
                }
            }
        }
        //解析出一个的文件
        public static void ParseFishRandSwatchFile(string srcDir, Dictionary<int, List<FishInSwatchDef>> dicData)
        {
            // Reads one encoded file of all swatches, decoding bytes as the scan reaches them
            // instead of all at once. [id] starts a swatch,
            // (fishType,actFrame,trackOrScript,existFrames) adds an entry, and ')' directly
            // followed by '@' ends a block. The swatch in progress is stored at the next '[' or at
            // the end of the data.
            byte[] buffer = BY_GlobalMethod.GetFileContentNoResource(srcDir);
            if (buffer == null)
            {
                Debug.LogError("读取自由鱼失败，请退出");
                return;
            }
            if (buffer.Length > 0)
            {
                long fileSize = buffer.Length;
                byte[] buf = buffer;
                
                int ixor = 0;
                List<FishInSwatchDef> vcFish = new List<FishInSwatchDef>();
                FishInSwatchDef infodef = new FishInSwatchDef();

                byte[] buff8 = new byte[8];
                string szFargs = null;
                byte[] buff30 = new byte[30];
                string[] szFargList;
                bool isFirst = true;
                
                int fishSwatchID = 0;
                int iFishMainIndex = 1;
                // Each byte is decoded once. The outer loop decodes the byte it lands on, and the
                // inner scans decode the bytes they pass and leave iloop on the closing bracket.
                for (int iloop = 0; iloop < fileSize; iloop++)
                {
                    buf[iloop] ^= BY_AesOperation.gXorTable[ixor++ % 256];

                    //解析出随机样本ID
                    if (buf[iloop] == '[')
                    {
                        // Main IDs restart at 1 for each swatch, as in the text form.
                        iFishMainIndex = 1;
                        if (iloop > 0)
                        {
                            isFirst = false;
                        }
                        if (!isFirst)
                        {
                            // As with lineups, the file must begin with '['. A swatch with ID 0 or
                            // no entries ends the parse, leaving earlier swatches in dicData.
                            if (fishSwatchID <= 0 || vcFish.Count == 0)
                            {
                                return;
                            }
                        }
                        if (!isFirst)
                        {
                            //如果已经存在，Debug提示是鱼阵文件出错
                            if (dicData.ContainsKey(fishSwatchID))
                            {
                                Debug.LogError("Error SwatchID:" + fishSwatchID);
                            }
                            dicData.Add(fishSwatchID, vcFish);
                            vcFish = new List<FishInSwatchDef>();
                        }
                        fishSwatchID = 0;
                        int jj = iloop;
                        jj = iloop + 1;
                        for (; jj < fileSize; ++jj)
                        {
                            buf[jj] ^= BY_AesOperation.gXorTable[ixor++ % 256];
                            if (buf[jj] == ']')
                            {
                                // The 8-byte buffer is reused, so it is cleared first. Without
                                // this, ID 56 read after 1234 would parse as 5634.
                                System.Array.Clear(buff8, 0, buff8.Length);
                                System.Array.Copy(buf, iloop + 1, buff8, 0, jj - iloop - 1);
                                szFargs = System.Text.Encoding.Default.GetString(buff8);
                                fishSwatchID = int.Parse(szFargs);
                                break;
                            }
                        }
                        iloop = jj;
                    }
                    else if (buf[iloop] == '(')
                    {
                        bool bEndATask = false;
                        int jj = iloop;
                        jj = iloop + 1;  //随机样本是以min为单位的分割，[@对保证前面已经存在了 (@ 了
                        for (; jj < fileSize; ++jj)
                        {
                            buf[jj] ^= BY_AesOperation.gXorTable[ixor++ % 256];
                            if (buf[jj] == ')')
                            {
                                // The 30-byte field buffer is cleared for the same reason, so
                                // digits left over from a longer previous entry cannot join this
                                // one.
                                System.Array.Clear(buff30, 0, buff30.Length);
                                System.Array.Copy(buf, iloop + 1, buff30, 0, jj - iloop - 1);
                                infodef = new FishInSwatchDef();


                                int iFishType = 0;
                                int iActFrame = 0;
                                int iTrackOrScriptID = 0;
                                int iExistFramesOrTrack = 0;
                                int iFishMainID = 0;

                                string szFargs1 = Encoding.Default.GetString(buff30);
                                szFargList = szFargs1.Split(',');
                                int j = 0;
                                if (szFargList[j] != null)    //iFishType
                                {
                                    iFishType = int.Parse(szFargList[j]);
                                    j++;
                                }

                                if (szFargList[j] != null)     //iActFrame 1 = normal
                                {
                                    iActFrame = int.Parse(szFargList[j]);
                                    j++;
                                }
                                if (szFargList[j] != null)    // iTrackOrScriptID
                                {
                                    iTrackOrScriptID = int.Parse(szFargList[j]);
                                    j++;
                                }
                                if (szFargList[j] != null)    // iExistFramesOrTrack
                                {
                                    iExistFramesOrTrack = int.Parse(szFargList[j]);
                                    j++;
                                }
                                // Only entries of fish type 100, or with a nonzero track/script
                                // ID, are kept, and only kept entries use up a main ID.
                                if (iFishType == 100 || iTrackOrScriptID != 0)
                                {
                                    iFishMainID = iFishMainIndex++;
                                    // Values outside 0..65535 are logged. The ushort casts below
                                    // keep only the low 16 bits, so 65537 would be stored as 1.
                                    if (iFishMainID < 0 || iFishMainID > 65535 || iFishType < 0 || iFishType > 65535 || iActFrame < 0 || iActFrame > 65535 || iTrackOrScriptID < 0 || iTrackOrScriptID > 65535 || iExistFramesOrTrack < 0 || iExistFramesOrTrack > 65535)
                                    {
                                        Debug.LogError(string.Format("RandSwatch Load Error Info iMainID[{0}],iFishType[{1}],iActFrame[{2}],iTrackOrScriptID[{3}],iExistFramesOrTrack[{4}]", iFishMainID, iFishType, iActFrame, iTrackOrScriptID, iExistFramesOrTrack));
                                    }
                                    infodef.iMainID = (ushort)iFishMainID;
                                    infodef.iFishType = (ushort)iFishType;
                                    infodef.iActFrame = (ushort)iActFrame;
                                    infodef.iTrackOrScriptID = (ushort)iTrackOrScriptID;
                                    infodef.iExistFramesOrTrack = (ushort)iExistFramesOrTrack;
                                    vcFish.Add(infodef);
                                }

                                // The byte after ')' is decoded into a local with the current key
                                // index and is not written back. When it is '@', the index
                                // restarts at 0 and iloop skips that byte, so the byte after '@'
                                // is decoded with gXorTable[0].
                                byte cByte = System.Convert.ToByte(buf[jj + 1] ^ BY_AesOperation.gXorTable[ixor % 256]);
                                if (cByte == '@')
                                {
                                    bEndATask = true;
                                }
                                break;
                            }
                        }
                        iloop = jj;
                        if (bEndATask)
                        {
                            ixor = 0;
                            iloop++;
                        }
                    }
                }
                // The last swatch has no following '[', so it is stored here when it has any
                // entry.
                if (vcFish.Count > 0)
                {
                    dicData.Add(fishSwatchID, vcFish);
                    vcFish = new List<FishInSwatchDef>();
                }
                buf = null;
            }
        }
    }

    /// <summary>
    /// 用于记录增加一个鱼需要的鱼数据
    /// </summary>
    public class FishInSwatchDef
    {
        /// <summary>
        /// The parsers give every stored entry an iMainID counting up from 1 within its swatch.
        /// </summary>
        public ushort iMainID;      //0表示为临时鱼，大于0表示是鱼阵的鱼需要特殊参与但不影响服务器核心处理
        public ushort iFishType;    //鱼种类
        public ushort iActFrame;        //当前表演的帧数
        public ushort iTrackOrScriptID; //鱼的路线ID
        public ushort iExistFramesOrTrack;  //存在的帧数 
    }

    public class FishInSwatchInfo
    {
        /// <summary>
        /// Holds one swatch's entries. The list is created with each instance, so it is not null
        /// unless the field is reassigned.
        /// </summary>
        public List<FishInSwatchDef> m_lisFishInSwatch = new List<FishInSwatchDef>();
    }
}
