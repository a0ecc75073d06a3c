/*
 * Configuration tables for sounds, pictures, texts and download checksums, loaded from
 * tab-separated entries and looked up by number or name. Each LoadConfig reads a fixed XML file
 * under Application.dataPath, asks the reader for keys index_1 upward in section info, and appends
 * one parsed entry per non-empty value to the matching list on a BY_ConfGameData. ParseConf then
 * points the static lookup lists at those data lists, so lookups find nothing until it runs. An
 * entry's Init checks its number against a static list that LoadConfig must create first, and it
 * logs repeats without dropping them. Multi-language columns hold one value per language, with "0"
 * stored as empty, and lookups pick the current language's slot.
 */
using DG.Tweening;
using Happy_BuYu;
using Happy_BuYu.Data;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using Sdk;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Utilities;

/// <summary>
/// Sound table: numArr_MusicLib collects numbers while parsing so repeats can be reported, and
/// confDataArr_MusicLib serves lookups after ParseConf.
/// </summary>
public class MusicLib
{
    public const string TAG = "MusicLib ";

    //----------------------------------------------------

    public static List<string> numArr_MusicLib; //编号

    private static List<ConfInfo_MusicLib> confDataArr_MusicLib = new List<ConfInfo_MusicLib>();

    public static bool ParseConf(Happy_BuYu.Data.BY_ConfGameData data)
    {
        // Keeps a reference to the data object's list rather than a copy, so entries added to that
        // list later are visible to lookups.
        confDataArr_MusicLib = data.confDataArr_MusicLib;
        return true;
    }

    /// <summary>
    /// Linear scan; returns null for a null, empty or unknown number, and with repeated numbers the
    /// first loaded entry wins.
    /// </summary>
    public static ConfInfo_MusicLib GetMusicConfInfo(string num)
    {
        if (string.IsNullOrEmpty(num))
        {
            return null;
        }

        for (int i = 0; i < confDataArr_MusicLib.Count; i++)
        {
            ConfInfo_MusicLib tConfInfo = confDataArr_MusicLib[i];
            if (tConfInfo.num.Equals(num))
            {
                return tConfInfo;
            }
        }
        return null;
    }

    //从资源评估目录 加载配置文件
    public static void LoadConfig(ConfFileReader m_pConfReader, Happy_BuYu.Data.BY_ConfGameData m_ConfGameData)
    {
        // The number list must exist before any ConfInfo_MusicLib.Init runs, because Init reads
        // and appends to it; a reload clears it so earlier numbers are not reported as repeats.
        if (numArr_MusicLib == null)
        {
            numArr_MusicLib = new List<string>();
        }
        else
        {
            numArr_MusicLib.Clear();
        }

        string strFile = string.Empty;
        // File.ReadAllText throws if lib_Music.xml is absent; this loader has no existence check,
        // unlike LoadConfig_Md5.
        strFile = File.ReadAllText(string.Concat(Application.dataPath, "/Games_Resource/BY/Common/config/lib_Music.xml"));
        m_pConfReader.LoadStr(strFile);
        int i = 0;
        // i is incremented before use, so keys index_1 through index_2000 are read; missing keys
        // are skipped, and anything past index_2000 is never read.
        while (i < 2000)  //上限 2000
        {
            i++;
            string strValue = m_pConfReader.GetString("info", string.Format("index_{0}", i), string.Empty);
            if (string.IsNullOrEmpty(strValue))
            {
                continue;
            }

            // Columns are tab-separated; a value that splits to null is skipped.
            List<string> tListData = Tools.SplitToStrArr(strValue, new char[] { '\t' });
            if (tListData == null)
            {
                continue;
            }

            ConfInfo_MusicLib tConfInfo = new ConfInfo_MusicLib();
            tConfInfo.Init(tListData);
            // Appended to the data object rather than the static list; lookups reach it through
            // ParseConf.
            m_ConfGameData.confDataArr_MusicLib.Add(tConfInfo);
        }
    }
}

[Serializable]
public class ConfInfo_MusicLib
{
    public string num;      //编号 1   
    public PokerCommon.Music.MusicManage.AudioSourceType audioSourceType;   //类型
    /// <summary>
    /// One sound per language, indexed by the integer value of the language type; "0" in the file
    /// becomes an empty string.
    /// </summary>
    public string[] musicArr_MultipleLanguages;

    public ConfInfo_MusicLib()
    {

    }

    /// <summary>
    /// Expects at least 2 + languageTypeCount columns: number, audio source type, then one per
    /// language. With 3 languages, columns 2, 3 and 4 fill slots 0, 1 and 2; a shorter row throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void Init(List<string> list_Info)
    {
        if (list_Info == null || list_Info.Count <= 0)
        {
            return;
        }

        //编号检查
        num = list_Info[0];
        // A repeated number is logged, but the entry is still filled and added, so
        // GetMusicConfInfo only ever returns the first one.
        if (!MusicLib.numArr_MusicLib.Contains(num))
        {
            MusicLib.numArr_MusicLib.Add(num);
        }
        else
        {
            Debug.LogError("TextLib 音乐音效库编号重名，num=" + num);
        }

        //类型
        audioSourceType = (PokerCommon.Music.MusicManage.AudioSourceType)Tools.str2byte(list_Info[1]);

        //多语言

        int index = 2;
        musicArr_MultipleLanguages = new string[GlobalVO.BY_CenterServerManage.languageTypeCount];
        for (int i = 0; i < GlobalVO.BY_CenterServerManage.languageTypeCount; i++)
        {
            musicArr_MultipleLanguages[i] = list_Info[index + i].Equals("0") ? string.Empty : list_Info[index + i];
        }
    }
}

/// <summary>
/// Picture table keyed by number and by sprite name; each entry gives an atlas path or texture
/// folder per language plus an optional rotation.
/// </summary>
public class PicLib
{
    public const string TAG = "PicLib ";

    /// <summary>
    /// Log file under resFullPath that receives replacement messages when a caller passes go_Parent
    /// or when a texture cannot be found.
    /// </summary>
    public const string fileName_Log = "log_PicReplace.txt";

    //----------------------------------------------------

    public static List<string> numArr_PicLib; //编号
    public static List<string> nameArr_PicLib;  //图片名字

    private static List<ConfInfo_PicLib> confDataArr_PicLib = new List<ConfInfo_PicLib>();

    private static List<ConfInfo_DownloadResMd5> confDataArr_DownloadResMd5 = new List<ConfInfo_DownloadResMd5>();

    public static bool ParseConf(Happy_BuYu.Data.BY_ConfGameData data)
    {
        confDataArr_PicLib = data.confDataArr_PicLib;
        confDataArr_DownloadResMd5 = data.confDataArr_DownloadResMd5;
        return true;
    }

    //判断名字是否存在于PicLib.xml文件中
    public static bool HaveExistPicNum(string num)
    {
        // Reports whether any loaded entry has this number, using the same first-match scan as the
        // setters.
        if (string.IsNullOrEmpty(num))
        {
            return false;
        }

        for (int i = 0; i < confDataArr_PicLib.Count; i++)
        {
            ConfInfo_PicLib tConfInfo = confDataArr_PicLib[i];
            if (tConfInfo.num.Equals(num))
            {
                return true;
            }
        }
        return false;
    }
    #region （根据图片编号）加载UISprite
    /// <summary>
    /// The sprite is left untouched when the number is null, empty or not in the table.
    /// </summary>
    public static void SetUISpriteByNum(UISprite spr, string num, bool isMakePixelPerfect = true, int w = 0, int h = 0)
    {
        if (string.IsNullOrEmpty(num))
        {
            return;
        }

        for (int i = 0; i < confDataArr_PicLib.Count; i++)
        {
            ConfInfo_PicLib tConfInfo = confDataArr_PicLib[i];
            if (tConfInfo.num.Equals(num))
            {
                SetUISprite(spr, tConfInfo, isMakePixelPerfect, w, h);
                break; //不能省
            }
        }
    }
    #endregion

    #region （根据图片名字）加载UISprite
    /// <summary>
    /// go_Parent only switches on logging to log_PicReplace.txt: a missing name, a missing old or
    /// new atlas, or a replacement that changes nothing.
    /// </summary>
    public static void SetUISpriteByName(UISprite spr, string name, bool isMakePixelPerfect = true, int w = 0, int h = 0, GameObject go_Parent = null)
    {
        string strErrorInfo = string.Empty;
        if (string.IsNullOrEmpty(name))
        {
            if (go_Parent != null)
            {
                strErrorInfo = spr.name + " 老的图片名=null";
                Tools.writeLog(GameSet.resFullPath, fileName_Log, TAG + strErrorInfo, true);
            }
            return;
        }

        for (int i = 0; i < confDataArr_PicLib.Count; i++)
        {
            ConfInfo_PicLib tConfInfo = confDataArr_PicLib[i];
            // Matched by sprite name instead of number; repeated names were logged at load, and
            // the first entry wins.
            if (tConfInfo.name.Equals(name))
            {
                SetUISprite(spr, tConfInfo, isMakePixelPerfect, w, h, go_Parent);
                break; //不能省
            }
        }
    }
    #endregion

    #region 加载UISprite
    //（图片图集）
    private static void SetUISprite(UISprite spr, ConfInfo_PicLib confInfo, bool isMakePixelPerfect = true, int w = 0, int h = 0, GameObject go_Parent = null)
    {
        if (spr == null || confInfo == null)
        {
            return;
        }

        // The old atlas and sprite name are captured before replacement so the no-change check
        // below can compare against them.
        UIAtlas _curAtlas = spr.atlas;
        string _spt = spr.spriteName;

        string strErrorInfo = string.Empty;
        if (_curAtlas == null && go_Parent != null)
        {
            strErrorInfo = spr.name + " 老的图集=null";
            Tools.writeLog(GameSet.resFullPath, fileName_Log, TAG + strErrorInfo, true);
        }

        // The current language's column is used as an atlas resource path; if nothing loads, the
        // null atlas is still assigned to the sprite.
        string atlasName = confInfo.uiAtlasNameArr_MultipleLanguages[(int)GlobalVO.BY_CenterServerManage.languageType];
        UIAtlas atlas = Resources.Load(atlasName, typeof(UIAtlas)) as UIAtlas;
        if (atlas == null && go_Parent != null)
        {
            strErrorInfo = spr.name + " 新的图集=null，图集名=" + atlasName;
            Tools.writeLog(GameSet.resFullPath, fileName_Log, TAG + strErrorInfo, true);
        }

        //设置图集
        spr.atlas = atlas;
        //设置图片名
        spr.spriteName = confInfo.name;
        // Rotation is applied only when at least three values were parsed, as x, y, z Euler
        // angles; otherwise the current rotation stays.
        if (confInfo.rotArr != null && confInfo.rotArr.Length > 2)
        {
            spr.transform.localRotation = Quaternion.Euler(new Vector3(confInfo.rotArr[0], confInfo.rotArr[1], confInfo.rotArr[2]));
        }

        // Logged only, with no early return, so the sizing below still runs.
        if (_curAtlas == atlas && _spt.Equals(confInfo.name) && go_Parent != null)
        {
            strErrorInfo = spr.name + " 替换前后都是一样的";
            Tools.writeLog(GameSet.resFullPath, fileName_Log, TAG + strErrorInfo, true);
        }

        // Pixel-perfect sizing runs first so explicit sizes win: w = 120 and h = 0 gives width 120
        // and keeps the height MakePixelPerfect chose.
        if (isMakePixelPerfect)
        {
            spr.MakePixelPerfect();  //自动最佳匹配大小，（重置宽高）
        }

        if (w > 0)
        {
            spr.width = w;
        }

        if (h > 0)
        {
            spr.height = h;
        }
    }
    #endregion

    #region （根据图片编号）加载UITexture
    /// <summary>
    /// Same lookup as SetUISpriteByNum but with no go_Parent; a missing texture is still logged,
    /// because SetUITexture logs that case regardless.
    /// </summary>
    public static void SetUITextureByNum(UITexture tex, string num, bool isMakePixelPerfect = true, int w = 0, int h = 0)
    {
        if (string.IsNullOrEmpty(num))
        {
            return;
        }

        for (int i = 0; i < confDataArr_PicLib.Count; i++)
        {
            ConfInfo_PicLib tConfInfo = confDataArr_PicLib[i];
            if (tConfInfo.num.Equals(num))
            {
                SetUITexture(tex, tConfInfo, isMakePixelPerfect, w, h, null);
                break; //不能省
            }
        }
    }
    #endregion

    #region （根据图片名字）加载UITexture
    public static void SetUITextureByName(UITexture tex, string name, bool isMakePixelPerfect = true, int w = 0, int h = 0, GameObject go_Parent = null)
    {
        string strErrorInfo = string.Empty;
        if (string.IsNullOrEmpty(name))
        {
            if (go_Parent != null)
            {
                strErrorInfo = tex.name + " 老的图片名=null";
                Tools.writeLog(GameSet.resFullPath, fileName_Log, TAG + strErrorInfo, true);
            }
            return;
        }

        for (int i = 0; i < confDataArr_PicLib.Count; i++)
        {
            ConfInfo_PicLib tConfInfo = confDataArr_PicLib[i];
            if (tConfInfo.name.Equals(name))
            {
                SetUITexture(tex, tConfInfo, isMakePixelPerfect, w, h, go_Parent);
                break; //不能省
            }
        }
    }
    #endregion

    #region 加载UITexture
    //（图片做成prefab）
    private static void SetUITexture(UITexture tex, ConfInfo_PicLib confInfo, bool isMakePixelPerfect = true, int w = 0, int h = 0, GameObject go_Parent = null)
    {
        if (tex == null || confInfo == null)
        {
            return;
        }
        // Here the language column is a Resources folder, and the texture loads from that folder
        // plus "/" plus the entry's name.
        string filePath = confInfo.uiAtlasNameArr_MultipleLanguages[(int)GlobalVO.BY_CenterServerManage.languageType];
        Texture texture = Resources.Load(filePath + "/" + confInfo.name, typeof(Texture)) as Texture;
        string strErrorInfo = string.Empty;
        // A missing texture is always logged, with or without go_Parent; the old texture stays,
        // while rotation and size are still applied.
        if (texture == null)
        {
            strErrorInfo = tex.name + " 这个路径下没有图:" + filePath;
            Tools.writeLog(GameSet.resFullPath, fileName_Log, TAG + strErrorInfo, true);
        }
        else
        {
            tex.mainTexture = texture;
        }

        if (confInfo.rotArr != null && confInfo.rotArr.Length > 2)
        {
            tex.transform.localRotation = Quaternion.Euler(new Vector3(confInfo.rotArr[0], confInfo.rotArr[1], confInfo.rotArr[2]));
        }

        if (isMakePixelPerfect)
        {
            tex.MakePixelPerfect();  //自动最佳匹配大小
        }

        if (w > 0)
        {
            tex.width = w;
        }

        if (h > 0)
        {
            tex.height = h;
        }
    }
    #endregion

    #region （根据图片编号）获取UITexture图片
    /// <summary>
    /// Returns null for a null, empty or unknown number, and also when nothing at folder/name loads
    /// as a Texture.
    /// </summary>
    public static Texture GetUITextureByNum(string num)
    {
        if (string.IsNullOrEmpty(num))
        {
            return null;
        }

        for (int i = 0; i < confDataArr_PicLib.Count; i++)
        {
            ConfInfo_PicLib tConfInfo = confDataArr_PicLib[i];
            if (tConfInfo.num.Equals(num))
            {
                string filePath = tConfInfo.uiAtlasNameArr_MultipleLanguages[(int)GlobalVO.BY_CenterServerManage.languageType];
                Texture texture = Resources.Load(filePath + "/" + tConfInfo.name, typeof(Texture)) as Texture;

                return texture;
            }
        }
        return null;
    }
    #endregion

    #region 下载文件地址
    /// <summary>
    /// 直接返回原下载地址
    /// </summary>
    /// <param name="url"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string AddDownloadResMd5Key(string url, string fileName)
    {
        return url;
    }
    #endregion

    //从资源评估目录 加载配置文件
    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
        // Both the number and name lists are reset together, because ConfInfo_PicLib.Init checks
        // each entry against both of them.
        if (numArr_PicLib == null)
        {
            numArr_PicLib = new List<string>();
            nameArr_PicLib = new List<string>();
        }
        else
        {
            numArr_PicLib.Clear();
            nameArr_PicLib.Clear();
        }

        string strFile = string.Empty;
        strFile = File.ReadAllText(string.Concat(Application.dataPath, "/Games_Resource/BY/Common/config/lib_Pic.xml"));
        m_pConfReader.LoadStr(strFile);
        int i = 0;
        // Same index_1 to index_2000 scan as the other tables.
        while (i < 2000)    //上限 2000
        {
            i++;
            string strValue = m_pConfReader.GetString("info", string.Format("index_{0}", i), string.Empty);
            if (string.IsNullOrEmpty(strValue))
            {
                continue;
            }
            List<string> tListData = Tools.SplitToStrArr(strValue, new char[] { '\t' });
            if (tListData == null)
            {
                continue;
            }
            ConfInfo_PicLib tConfInfo = new ConfInfo_PicLib();
            tConfInfo.Init(tListData);
            m_ConfGameData.confDataArr_PicLib.Add(tConfInfo);
        }
    }

    //从资源评估目录 加载配置文件 下载文件对比的Md5值
    public static void LoadConfig_Md5(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
        // Unlike the other loaders, this one returns quietly when its file is absent, leaving the
        // checksum list as it was.
        string filePath = Application.dataPath + "/Games_Resource/BY/Common/config/DownloadResMd5Cof.xml";
        if (!File.Exists(filePath))
        {
            return;
        }

        string strFile = string.Empty;
        strFile = File.ReadAllText(filePath);
        m_pConfReader.LoadStr(strFile);
        int i = 0;
        // Reads index_1 to index_200; there is no number list here, so repeated file names are not
        // reported.
        while (i < 200)    //单个文件数上限 200
        {
            i++;
            string strValue = m_pConfReader.GetString("info", string.Format("index_{0}", i), string.Empty);
            if (string.IsNullOrEmpty(strValue))
            {
                continue;
            }
            List<string> tListData = Tools.SplitToStrArr(strValue, new char[] { '\t' });
            if (tListData == null)
            {
                continue;
            }
            ConfInfo_DownloadResMd5 tConfInfo = new ConfInfo_DownloadResMd5();
            tConfInfo.Init(tListData);
            m_ConfGameData.confDataArr_DownloadResMd5.Add(tConfInfo);
        }
    }
}

[Serializable]
public class ConfInfo_PicLib
{
    public string num;      //编号
    public string name;     //图片名字 by_gpu_ioc_mapSlave2
    /// <summary>
    /// Euler angles x, y, z; with fewer than three values the setters leave rotation alone.
    /// </summary>
    public float[] rotArr;      //图片的旋转量
    public string[] uiAtlasNameArr_MultipleLanguages;

    public ConfInfo_PicLib()
    {

    }

    /// <summary>
    /// Expects at least 3 + languageTypeCount columns: number, name, rotation, then one atlas path
    /// or folder per language.
    /// </summary>
    public void Init(List<string> list_Info)
    {
        if (list_Info == null || list_Info.Count <= 0)
        {
            return;
        }

        //编号检查
        num = list_Info[0];
        if (!PicLib.numArr_PicLib.Contains(num))
        {
            PicLib.numArr_PicLib.Add(num);
        }
        else
        {
            Debug.LogError("PicLib 图片库编号重名，num=" + num);
        }

        //图片名检查
        name = list_Info[1];
        // Names are checked separately from numbers; a repeated name is logged but the entry is
        // kept.
        if (!PicLib.nameArr_PicLib.Contains(name))
        {
            PicLib.nameArr_PicLib.Add(name);
        }
        else
        {
            Debug.LogError("PicLib 图片库名称重名，name=" + name);
        }

        //旋转量
        rotArr = Tools.splitStrToFloatArr(list_Info[2], ",", true);

        // Language columns start after the rotation column: with 2 languages, columns 3 and 4 fill
        // slots 0 and 1.
        int index = 3;

        //多语言
        uiAtlasNameArr_MultipleLanguages = new string[GlobalVO.BY_CenterServerManage.languageTypeCount];
        for (int i = 0; i < GlobalVO.BY_CenterServerManage.languageTypeCount; i++)
        {
            uiAtlasNameArr_MultipleLanguages[i] = list_Info[index + i].Equals("0") ? string.Empty : list_Info[index + i];
        }
    }
}

[Serializable]
public class ConfInfo_DownloadResMd5
{
    public string fileName;      //文件名
    public string fileMd5;     //文件MD5值

    public ConfInfo_DownloadResMd5()
    {

    }

    /// <summary>
    /// Needs two columns, file name then checksum; a one-column row throws on list_Info[1].
    /// </summary>
    public void Init(List<string> list_Info)
    {
        if (list_Info == null || list_Info.Count <= 0)
        {
            return;
        }

        fileName = list_Info[0];
        fileMd5 = list_Info[1];
    }
}

/// <summary>
/// Text table; numArr_TextLib collects numbers during loading so repeats can be reported.
/// </summary>
public class TextLib
{
    public const string TAG = "TextLib ";

    //----------------------------------------------------

    public static List<string> numArr_TextLib; //编号

    private static List<ConfInfo_TextLib> confDataArr_TextLib = new List<ConfInfo_TextLib>();

    public static bool ParseConf(Happy_BuYu.Data.BY_ConfGameData data)
    {
        confDataArr_TextLib = data.confDataArr_TextLib;
        return true;
    }

    //取得文本
    public static string GetText(string num)
    {
        // Returns string.Empty for a null, empty or unknown number, which looks the same as a text
        // stored as "0".
        if (string.IsNullOrEmpty(num))
        {
            return string.Empty;
        }

        for (int i = 0; i < confDataArr_TextLib.Count; i++)
        {
            ConfInfo_TextLib tConfInfo = confDataArr_TextLib[i];
            if (tConfInfo.num.Equals(num))
            {
                return tConfInfo.textArr_MultipleLanguages[(int)GlobalVO.BY_CenterServerManage.languageType];
            }
        }
        return string.Empty;
    }
    //取得格式化后的文本
    public static string GetText(string num, params object[] args)
    {
        // Formatting is skipped for empty text, so a missing number never reaches Tools.FormatStr.
        string strLibText = GetText(num);
        if (string.IsNullOrEmpty(strLibText))
        {
            return strLibText;
        }
        return Tools.FormatStr(strLibText, args);
    }

    //从资源评估目录 加载配置文件
    public static void LoadConfig(ConfFileReader m_pConfReader, Happy_BuYu.Data.BY_ConfGameData m_ConfGameData)
    {
        // Must exist before any ConfInfo_TextLib.Init runs; a reload clears it so old numbers are
        // not reported as repeats.
        if (numArr_TextLib == null)
        {
            numArr_TextLib = new List<string>();
        }
        else
        {
            numArr_TextLib.Clear();
        }

        string strFile = string.Empty;
        strFile = File.ReadAllText(string.Concat(Application.dataPath, "/Games_Resource/BY/Common/config/lib_Text.xml"));
        m_pConfReader.LoadStr(strFile);
        int i = 0;
        while (i < 2000)    //上限 2000
        {
            i++;
            string strValue = m_pConfReader.GetString("info", string.Format("index_{0}", i), string.Empty);
            if (string.IsNullOrEmpty(strValue))
            {
                continue;
            }

            List<string> tListData = Tools.SplitToStrArr(strValue, new char[] { '\t' });
            if (tListData == null)
            {
                continue;
            }

            ConfInfo_TextLib tConfInfo = new ConfInfo_TextLib();
            tConfInfo.Init(tListData);
            m_ConfGameData.confDataArr_TextLib.Add(tConfInfo);
        }
    }
}

[Serializable]
public class ConfInfo_TextLib
{
    public string num;      //编号
    public string[] textArr_MultipleLanguages;

    public ConfInfo_TextLib()
    {

    }

    /// <summary>
    /// Expects at least 1 + languageTypeCount columns: the number, then one text per language.
    /// </summary>
    public void Init(List<string> list_Info)
    {
        if (list_Info == null || list_Info.Count <= 0)
        {
            return;
        }

        //编号检查
        num = list_Info[0];
        // A repeated number is logged but still added, so GetText returns the first entry with
        // that number.
        if (!TextLib.numArr_TextLib.Contains(num))
        {
            TextLib.numArr_TextLib.Add(num);
        }
        else
        {
            Debug.LogError("TextLib 文字库编号重名，num=" + num);
        }

        //多语言

        int index = 1;
        // Slot i holds the text for the language whose integer value is i, matching how GetText
        // indexes it.
        textArr_MultipleLanguages = new string[GlobalVO.BY_CenterServerManage.languageTypeCount];
        for (int i = 0; i < GlobalVO.BY_CenterServerManage.languageTypeCount; i++)
        {
            textArr_MultipleLanguages[i] = list_Info[index + i].Equals("0") ? string.Empty : list_Info[index + i];
        }
    }
}
