/*
 * Holds fish appearance scripts in one static map from script ID to its list of frame entries;
 * each entry says at which frame, on which track and with which fish type a fish appears. At
 * runtime the map is filled once from a packed Unity asset through LoadAllScriptData and then
 * queried by ID. Two parsers build the same kind of map from source files instead: a plain-text
 * reader for a folder of .dat files, and a reader for one XOR-masked file with bracketed headers
 * and parenthesised entries. ClearAllScriptData empties the map, which also lets the next load run
 * again.
 */
using PokerCommon.Util;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;


namespace Happy_BuYu.Game
{
    /// <summary>
    /// 鱼出脚本实体
    /// </summary>
    public class ScriptFrameDef
    {
        /// <summary>
        /// 是否是大鱼
        /// </summary>
        public bool bBigFish;
        /// <summary>
        /// 鱼出现的时间帧
        /// </summary>
        public ushort iActFrameIndex;
        /// <summary>
        /// 鱼出现的路径ID
        /// </summary>
        public ushort iTrackID;
        /// <summary>
        /// 鱼出现的种类
        /// </summary>
        public ushort iFishType;
        /// <summary>
        /// 鱼初始化坐标
        /// </summary>
        public float iX;
        public float iY;
        public float iZ;
    }

    public class ScriptInfoDef
    {
        /// <summary>
        /// 出鱼的切换方式
        /// </summary>
        public int iScriptType;

        /// <summary>
        /// 鱼出场信息
        /// </summary>
        public List<ScriptFrameDef> vcScriptFrame = new List<ScriptFrameDef>();

    }
    /// <summary>
    /// 鱼出场脚本工具类
    /// </summary>
    public class FishScriptUtil
    {
        private const string SCRIPT_DATA_PATH = "Game/speUse/script";

        /// <summary>
        /// 鱼工具脚本工具脚本数据类
        /// </summary>
        private static Dictionary<int, List<ScriptFrameDef>> m_mapVcScriptFrame = new Dictionary<int,List<ScriptFrameDef>>();

        public static void SetFishScriptData(ref Data.BY_FishScriptData scriptData)
        {
            // Decompression writes straight into the shared map through the ref argument.
            scriptData.Decompression(ref m_mapVcScriptFrame);
        }


        public static void DataCheck()
        {
            // Adds every numeric field of every frame into one long and logs it with the script
            // count, so two loads can be compared by a single number. The casts truncate
            // coordinates toward zero.
            long m_sum = 0;
            foreach (KeyValuePair<int, List<ScriptFrameDef>> script in m_mapVcScriptFrame )
            {
                foreach (ScriptFrameDef def in script.Value)
                {
                    m_sum += def.iActFrameIndex;
                    m_sum += def.iFishType;
                    m_sum += def.iTrackID;
                    m_sum += (long)def.iX;
                    m_sum += (long)def.iY;
                    m_sum += (long)def.iZ;
                }
            }
            Debug.Log("Data check4 size:" + m_mapVcScriptFrame.Count + " sum:" + m_sum);
        }

        public static void LoadAllScriptData()
        {
            // A non-empty map means the data is already in memory. If the asset decompresses to
            // nothing, the next call tries again.
            if (m_mapVcScriptFrame.Count > 0)
            {
                return;
            }

            UnityEngine.Object obj = AssetUtil.GetAsset(0, SCRIPT_DATA_PATH, true);
            // The as cast gives null when the asset at SCRIPT_DATA_PATH is not a
            // BY_FishScriptData.
            Data.BY_FishScriptData scriptData = obj as Data.BY_FishScriptData;
            SetFishScriptData(ref scriptData);
        }


         public static void ClearAllScriptData()
         {
             m_mapVcScriptFrame.Clear();
         }
        /// <summary>
        /// 是否已经加载过了
        /// </summary>
        /// <returns></returns>
        public static bool IsAlreadyLoaded()
        {
            if (m_mapVcScriptFrame.Count > 0)
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// 是否有该脚本
        /// </summary>
        /// <param name="iScriptID"></param>
        /// <returns></returns>
        public static bool WhetherHaveScript(int iScriptID)
        {
            return m_mapVcScriptFrame.ContainsKey(iScriptID);
        }

        /// <summary>
        /// 用帧脚本ID获得帧脚本信息
        /// </summary>
        /// <param name="iScriptID"></param>
        /// <returns></returns>
        public static List<ScriptFrameDef> GetScriptInfoByID(int iScriptID)
        {
            // Returns the stored list itself, so a caller's changes show up in every later lookup.
            // An unknown ID gives null.
            if (m_mapVcScriptFrame.ContainsKey(iScriptID))
            {
                return m_mapVcScriptFrame[iScriptID];
            }
            return null;
        }

        /// <summary>
        /// 在脚本中，是否含有某种类型的鱼
        /// </summary>
        /// <param name="iScriptID"></param>
        /// <returns></returns>
        public static byte GetScriptIdContainsFishType(int iScriptID)
        {
            bool bBig = false;
            bool bSmall = false;

            List<ScriptFrameDef> vcScripts = null;

            // A missing script leaves both flags false.
            if (m_mapVcScriptFrame.TryGetValue(iScriptID, out vcScripts) && null != vcScripts)
            {
                for (int idx=0; idx<vcScripts.Count; ++idx)
                {
                    if (vcScripts[idx].bBigFish)
                    {
                        bBig = true;
                    }
                    else
                    {
                        bSmall = true;
                    }

                    // Stops scanning as soon as both kinds have been seen, since the result can no
                    // longer change.
                    if (bBig && bSmall)
                    {
                        break;
                    }
                }
            }

            // Result codes: 2 when the script has both big and small fish, 1 when it has only big
            // fish, and 0 when it has only small fish, no entries or no such script. For example,
            // entries big, big, small give 2 once the third entry is read.
            byte result = 0;

            if (bBig && bSmall)
            {
                result = 2;
            }
            else if(bBig)
            {
                result = 1;
            }

            return result;
        }


        /// <summary>
        /// 解析鱼出场脚本数据文件
        /// </summary>
        /// <returns></returns>
        public static void ParseFishScriptFile_dat(string theSrcPath, Dictionary<int, List<ScriptFrameDef>> dicData)
        {
            // Directory.GetFiles lists only the top level of theSrcPath, and the order is not
            // guaranteed.
            string[] theFileList = Directory.GetFiles(theSrcPath);
            if (theFileList.Length == 0)
            {
                Debug.LogError("鱼出场脚本数据为空1!");
                return;
            }
            for (int i = 0; i < theFileList.Length; i++)
            {
                // The extension test compares the last four characters exactly, so ".DAT" files
                // are skipped.
                string fileFormats = theFileList[i].Substring(theFileList[i].Length - 4, 4);
                if (fileFormats != ".dat")
                    continue;
                //获得该文件的内容
                byte[] theFileContent = Happy_BuYu.GlobalVO.BY_GlobalMethod.GetFileContentNoResource(theFileList[i]);
                // An empty file ends the whole scan here, so later files are not read; scripts
                // already added stay in dicData.
                if (theFileContent.Length == 0)
                {
                    Debug.LogError("鱼出场脚本数据为空2!");
                    return;
                }
                int iScriptID = -1;
                // The path is split on both '/' and '\\' separators.
                string[] tempPath = theFileList[i].Split('/', '\\');
                // The script ID is the first path segment containing ".dat", with that text
                // removed. For ".../17.dat" the segment "17.dat" gives 17; a name that is not a
                // number makes int.Parse throw.
                for (int j = 0; j < tempPath.Length; j++)
                {
                    if (tempPath[j].Contains(".dat"))
                    {
                        tempPath[j] = tempPath[j].Replace(".dat", string.Empty);
                        iScriptID = int.Parse(tempPath[j]);
                        break;
                    }
                }
                if (iScriptID == -1)
                {
                    Debug.LogError("没有解析到脚本ID");
                    return;
                }
                ScriptInfoDef infoDef = new ScriptInfoDef();
                string dataStr = Encoding.Default.GetString(theFileContent);
                using (StringReader readFile = new StringReader(dataStr))
                {
                    string line = null;
                    line = readFile.ReadLine();
                    // The first line must be the script type as an integer. Other text, or an
                    // empty file body that makes ReadLine return null, makes int.Parse throw.
                    infoDef.iScriptType = int.Parse(line);
                    while ((line = readFile.ReadLine()) != null)
                    {
                        // Only lines holding both '(' and ')' are entries; the brackets are
                        // stripped and the rest is split on commas. For example,
                        // "(1,5,120,33,1.5,-2,0)" gives a big fish of type 5 at frame 120 on track
                        // 33, at (1.5, -2, 0).
                        if (line.Contains("(") && line.Contains(")"))
                        {
                            line = line.Replace("(", string.Empty);
                            line = line.Replace(")", string.Empty);
                            string[] lineStrs = line.Split(',');
                            // Lines with fewer than seven fields are skipped silently, and any
                            // fields past the seventh are ignored.
                            if (lineStrs.Length < 7)
                                continue;
                            ScriptFrameDef defFrame = new ScriptFrameDef();
                            // Any non-zero integer marks a big fish.
                            defFrame.bBigFish = Convert.ToBoolean(int.Parse(lineStrs[0]));
                            defFrame.iFishType = ushort.Parse(lineStrs[1]);
                            defFrame.iActFrameIndex = ushort.Parse(lineStrs[2]);
                            defFrame.iTrackID = ushort.Parse(lineStrs[3]);
                            defFrame.iX = float.Parse(lineStrs[4]);
                            defFrame.iY = float.Parse(lineStrs[5]);
                            defFrame.iZ = float.Parse(lineStrs[6]);
                            infoDef.vcScriptFrame.Add(defFrame);
                        }
                    }
                }
                // A script is stored only if it has a positive ID and at least one entry. A second
                // file with the same ID makes Dictionary.Add throw.
                if (iScriptID > 0 && infoDef.vcScriptFrame.Count > 0)
                {
                    dicData.Add(iScriptID, infoDef.vcScriptFrame);
                    infoDef = new ScriptInfoDef();
                }
            }
        }


        /// <summary>
        /// 解析鱼出场脚本数据文件
        /// </summary>
        /// <returns></returns>
        public static void ParseFishScriptFile(string theSrcPath, Dictionary<int, List<ScriptFrameDef>> dicData)
        {
            // Reads the whole file at theSrcPath. A null result logs an error and leaves dicData
            // untouched.
            byte[] gData = Happy_BuYu.GlobalVO.BY_GlobalMethod.GetFileContentNoResource(theSrcPath);
            if (gData == null)
            {
                Debug.LogError("读取脚本失败，请退出");
                return;
            }

            if (gData.Length > 0)
            {
#region 解密
                // The mask index restarts after each byte that decodes to '@', so every
                // '@'-terminated run is unmasked from the start of gXorTable. For example, after
                // an '@' at byte 40, byte 41 uses table entry 0 and byte 42 uses entry 1; the
                // index wraps at 256.
                long lLen = gData.Length;
                int iSuoYinIndex = 0;
                for (int i = 0; i < lLen; i++)
                {
                    gData[i] = (byte)(gData[i] ^ BY_AesOperation.gXorTable[iSuoYinIndex % 256]);
                    if (gData[i] == 64)//char '@'
                    {
                        //重置索引 
                        iSuoYinIndex = 0;
                    }
                    else
                    {
                        iSuoYinIndex++;
                    }
                }
#endregion

                ScriptInfoDef infoDef = new ScriptInfoDef();
                //开始解析数据
                byte[] titleData = new byte[20];
                string title = null;

                // Fixed scratch buffers: a header body longer than the 20-byte title buffer, or an
                // entry body longer than these 30 bytes, makes Array.Copy throw.
                byte[] contentData = new byte[30];
                string content = null;
                int id = 0;

                //第一个数据需要读取
                bool bIgore = true;

                //解析
                for (int i = 0; i < lLen; i++)
                {
                    //'['
                    if (gData[i] == 91)//char '['
                    {
                        // A '[' at byte 0 just opens the first section. A '[' anywhere later first
                        // closes the section read so far, so the data must begin with its first
                        // header.
                        if (i > 0)
                        {
                            bIgore = false;
                        }

                        if (!bIgore)
                        {
                            //说明已经读取过了一次，需要将数据保存
                            //说明用户没有设定脚本的ID，或者该区域没有脚本
                            if (id <= 0 || infoDef.vcScriptFrame.Count < 1)
                            {
                                // A section with no positive ID or no entries stops parsing here.
                                // It and everything after it are dropped, while sections added
                                // earlier stay in dicData.
                                gData = null;
                                return;
                            }
                            // Hands the frame list itself to dicData; a repeated ID makes Add
                            // throw.
                            dicData.Add(id, infoDef.vcScriptFrame);
                            infoDef = new ScriptInfoDef();
                        }
                        //读取第一个数据
                        id = 0;
                        // Scans forward for the matching ']'. If there is none, j ends at the data
                        // length, the outer loop ends, and with id reset to 0 the section is never
                        // saved.
                        int j = i;
                        j = i + 1;
                        for (; j < lLen; j++)
                        {
                            if (gData[j] == 93)//']'
                            {
                                //填充这段数据
                                Array.Clear(titleData, 0, titleData.Length);
                                // The buffer was cleared first so bytes from a longer earlier
                                // header do not trail into this one. The decoded string still
                                // keeps the unused zero bytes at its end.
                                Array.Copy(gData, i + 1, titleData, 0, j - i - 1);
                                title = Encoding.Default.GetString(titleData);
                                int suoYin = 0;
                                // Header layout is "[id,scriptType]", so "[12,1]" gives script 12
                                // of type 1. With fewer than two comma-separated fields, indexing
                                // strs[1] throws IndexOutOfRangeException.
                                string[] strs = title.Split(',');
                                //获取id
                                if (strs[suoYin] != null)
                                {
                                    id = int.Parse(strs[suoYin]);
                                    suoYin++;
                                }
                                if (strs[suoYin] != null)
                                {
                                    infoDef.iScriptType = int.Parse(strs[suoYin]);
                                    suoYin++;
                                }
                                break;

                            }
                        }
                        // Continues from the ']' so the header bytes are not scanned again.
                        i = j;

                    }
                    //'(' 
                    else if (gData[i] == 40)//char '('
                    {
                        // Entry layout is "(big,fishType,frame,track,x,y)". No z value is read, so
                        // iZ keeps its default of 0.
                        bool bFuHao = false;
                        int j1 = i;
                        j1 = i + 1;
                        for (; j1 < lLen; j1++)
                        {
                            if (gData[j1] == 41)//')'
                            {
                                //重重置数据，填充这段数据
                                Array.Clear(contentData, 0, contentData.Length);
                                Array.Copy(gData, i + 1, contentData, 0, j1 - i - 1);
                                content = Encoding.Default.GetString(contentData);

                                ScriptFrameDef defFrame = new ScriptFrameDef();
                                string[] tempContents = content.Split(',');
                                int suoYin = 0;
                                if (tempContents[suoYin] != null)
                                {
                                    // Any non-zero first field marks a big fish.
                                    defFrame.bBigFish = Convert.ToBoolean(int.Parse(tempContents[suoYin]));
                                    suoYin++;
                                }
                                if (tempContents[suoYin] != null)
                                {
                                    defFrame.iFishType = ushort.Parse(tempContents[suoYin]);
                                    suoYin++;
                                }
                                if (tempContents[suoYin] != null)
                                {
                                    defFrame.iActFrameIndex = ushort.Parse(tempContents[suoYin]);
                                    suoYin++;
                                }
                                if (tempContents[suoYin] != null)
                                {
                                    defFrame.iTrackID = ushort.Parse(tempContents[suoYin]);
                                    suoYin++;
                                }
                                if (tempContents[suoYin] != null)
                                {
                                    // Coordinates are stored as 16-bit integers and scaled down,
                                    // so a raw 400 becomes about 5.0. Values outside the short
                                    // range make short.Parse throw.
                                    defFrame.iX = short.Parse(tempContents[suoYin]) * 0.012499999f;
                                    suoYin++;
                                }
                                if (tempContents[suoYin] != null)
                                {
                                    defFrame.iY = short.Parse(tempContents[suoYin]) * 0.012499999f;
                                    suoYin++;
                                    // A '@' straight after ')' is a separator that the parser
                                    // steps over. Nothing is read if ')' is the last byte.
                                    sbyte fuHao = j1 + 1 < lLen ? System.Convert.ToSByte(gData[j1 + 1]) : (sbyte)0;
                                    if (fuHao == 64)
                                    {
                                        bFuHao = true;
                                    }
                                }
                                infoDef.vcScriptFrame.Add(defFrame);

                                break;
                            }
                        }
                        // Resumes at the ')' so the loop's own increment moves past it. When the
                        // '@' flag is set, one extra step skips that separator too.
                        i = j1;
                        if (bFuHao)
                            i++;
                    }
                }

                // The last section has no following '[', so it is saved here under the same
                // positive-ID and non-empty rule, but without the early return.
                if (id > 0 && infoDef.vcScriptFrame.Count > 0)
                {
                    dicData.Add(id, infoDef.vcScriptFrame);
                    infoDef = new ScriptInfoDef();
                }

                // Only drops this method's reference to the buffer.
                gData = null;
            }
        }


    }
}
