/*
 * Loads the per-species fish profiles from the fishinfo section: name key, icon, death sound and
 * turning flag. It also answers lookups by species number. LoadConfig adds rows to
 * BY_ConfGameData, ParseConfig points the static list at that same list, and GetFishAttri searches
 * it.
 */
namespace Happy_BuYu.GlobalVO
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  
  using Happy_BuYu.Data;
  using Happy_BuYu;
  using Utilities;
  using Sdk;

  public class AQ_FishProfiles
  {
    /// <summary>
    /// 配置列表
    /// </summary>
    public static List<AQ_FishAttribute> m_listFishCofAttri = new List<AQ_FishAttribute>();

    public static bool ParseConfig(BY_ConfGameData data)
    {
      m_listFishCofAttri = data.AQ_lisFishConfData;
      return true;
    }
    #region 配置信息 阶段

    /// <summary>
    /// 加载游戏配置
    /// </summary>
    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
      string sObjInfo = null;
      int iIndex = 0;
      // Reads index_1 to index_100, skipping missing entries.
      while (iIndex < 100)
      {
        ++iIndex;
        sObjInfo = m_pConfReader.GetString("fishinfo", "index_" + iIndex, string.Empty);
        if (string.IsNullOrEmpty(sObjInfo))
          continue;
        List<string> list_Info = sObjInfo.SplitToStrArr('\t');
        if (list_Info == null)
          continue;
        AQ_FishAttribute fishAttri = new AQ_FishAttribute();
        fishAttri.Init(list_Info);
        m_ConfGameData.AQ_lisFishConfData.Add(fishAttri);
      }
    }

    #endregion

    /// <summary>
    /// Linear search that returns the first profile whose num matches, or null. Callers such as
    /// GetFishName dereference the result directly.
    /// </summary>
    public static AQ_FishAttribute GetFishAttri(int num)
    {
      for (int i = 0; i < m_listFishCofAttri.Count; i++)
      {
        if (num == m_listFishCofAttri[i].num)
        {
          return m_listFishCofAttri[i];
        }
      }
      return null;
    }
  }

  /// <summary>
  /// 鱼的属性
  /// </summary>
  [Serializable]
  public class AQ_FishAttribute
  {
    
    public int num;//类型num
    public string name;//类型名称
    public string deadMusic;//死亡音效 2 3 24 35 37
    public bool isRotataion;//是否来回转身 0不来回 1来回
    public string name_lib;
    public string headName;//icon名称

    public AQ_FishAttribute()
    {

    }

    public void Init(List<string> list_Info)
    {
      if (list_Info == null || list_Info.Count <= 0)
        return;
      num = int.Parse(list_Info[0]);
      name = list_Info[1];
      deadMusic = list_Info[2];
      // A value of 1 in column 3 gives true and any other integer gives false; a non-integer
      // throws.
      isRotataion = int.Parse(list_Info[3]) == 1 ? true : false;
      name_lib = list_Info[4];
      headName = list_Info[5];
    }
  }
}
