/*
 * Loads the single NPC configuration, which holds a level, a name, fish and furniture id lists and
 * furniture positions. LoadConfig takes column 1 of each aquariumNpc row it finds, in index order,
 * and feeds that list to AQ_NpcCof.Init as field values. ParseConfig then exposes the result
 * statically.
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

  public class AQ_NpcData
  {

    public static AQ_NpcCof m_npcCofAttri = new AQ_NpcCof();

    public static bool ParseConfig(BY_ConfGameData data)
    {
      m_npcCofAttri = data.AQ_npcCofAttri;
      return true;
    }
    
    #region 配置加载

    /// <summary>
    /// 加载游戏配置
    /// </summary>
    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
      List<string> infoList=new List<string>();
      string sObjInfo = null;
      int iIndex = 0;
      while (iIndex < 100)
      {
        ++iIndex;
        sObjInfo = m_pConfReader.GetString("aquariumNpc", "index_" + iIndex, string.Empty);
        if (string.IsNullOrEmpty(sObjInfo))
          continue;
        List<string> list_Info = sObjInfo.SplitToStrArr('\t');
        if (list_Info == null)
          continue;
        // Only column 1 is kept. The first five rows found become level, name, fish ids, furniture
        // ids and positions, in that order.
        infoList.Add(list_Info[1]);
      }
      AQ_NpcCof shopCof = new AQ_NpcCof();
      shopCof.Init(infoList);
      m_ConfGameData.AQ_npcCofAttri = shopCof;
    }
    #endregion
  }

  /// <summary>
  /// 杰克配置
  /// </summary>
  [Serializable]
  public class AQ_NpcCof
  {
    public int level;//杰克等级
    public string name;//杰克名称
    public int[] fishIds;//杰克鱼类
    public int[] funitureIds;//家具列表
    public string funiturePosStr;//家具位置

    public AQ_NpcCof()
    {

    }

    public void Init(List<string> list_Info)
    {
      if (list_Info == null || list_Info.Count <= 0)
        return;
      level = int.Parse(list_Info[0]);
      name = list_Info[1];
      fishIds = Tools.splitStrToIntArr(list_Info[2], ",", false);
      funitureIds = Tools.splitStrToIntArr(list_Info[3], ",", false);
      funiturePosStr = list_Info[4];
    }

    public float[][] GetFuniturePos()
    {
      // Positions are '|'-separated groups of comma-separated floats, so "1,2|3.5,4" gives
      // {{1,2},{3.5,4}}.
      return Tools.splitStrToFloatArr2(funiturePosStr, "|", ",", false);
    }
  }
}
