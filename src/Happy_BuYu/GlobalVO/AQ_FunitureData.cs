/*
 * Loads the aquarium furniture table and looks entries up by number. LoadConfig parses up to one
 * hundred tab-separated rows into AQ_FunitureCof objects on BY_ConfGameData. ParseConfig points
 * the static list at that list, and getFunitureCof searches it. Name and description text come
 * through TextLib, using keys stored in each row.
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

  public class AQ_FunitureData
  {
    public static List<AQ_FunitureCof> m_listFunitureCofAttri = new List<AQ_FunitureCof>();

    public static bool ParseConfig(BY_ConfGameData data)
    {
      m_listFunitureCofAttri = data.AQ_listFunitureCofAttri;
      return true;
    }
    #region 配置加载
    /// <summary>
    /// 加载游戏配置
    /// </summary>
    /// <param name="m_pConfReader">游戏配置解释器</param>
    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
      string sObjInfo = null;
      int iIndex = 0;
      // Reads indexes 1 to 100; empty or missing entries are skipped.
      while (iIndex < 100)
      {
        ++iIndex;
        sObjInfo = m_pConfReader.GetString("aquariumFuniture", "index_" + iIndex, string.Empty);
        if (string.IsNullOrEmpty(sObjInfo))
          continue;
        List<string> list_Info = sObjInfo.SplitToStrArr('\t');
        if (list_Info == null)
          continue;
        AQ_FunitureCof fishCof = new AQ_FunitureCof();
        fishCof.Init(list_Info);
        m_ConfGameData.AQ_listFunitureCofAttri.Add(fishCof);
      }
    }
    #endregion

    public static AQ_FunitureCof getFunitureCof(int id)
    {
      // Linear search that returns the first entry whose num equals id, or null when none does.
      for (int i = 0; i < m_listFunitureCofAttri.Count; i++)
      {
        if (m_listFunitureCofAttri[i].num == id)
        {
          return m_listFunitureCofAttri[i];
        }
      }
      return null;
    }
  }

  /// <summary>
  /// 家具属性
  /// </summary>
  [Serializable]
  public class AQ_FunitureCof
  {

    public int num;//家具编号unique
    public string name;//名称
    public string icon;//图标
    public float scale;//缩放比例
    public string desc;//描述	
    public string interName;//inter字段
    public int[] sellPrices;//出售价格 1钻石2金币
    public float showScale;//展示缩放
    public float showAngle;//家具展示角度

    public AQ_FunitureCof()
    {

    }

    public void Init(List<string> list_Info)
    {
      // A row needs nine columns. The price column is a comma list, and scale, show scale and show
      // angle parse with invariant culture.
      if (list_Info == null || list_Info.Count <= 0)
        return;
      num = int.Parse(list_Info[0]);
      name = list_Info[1];
      icon = list_Info[2];
      scale = float.Parse(list_Info[3], System.Globalization.CultureInfo.InvariantCulture);
      desc = list_Info[4];
      interName = list_Info[5];
      sellPrices = Tools.splitStrToIntArr(list_Info[6], ",", false);
      showScale = float.Parse(list_Info[7], System.Globalization.CultureInfo.InvariantCulture);
      showAngle = float.Parse(list_Info[8], System.Globalization.CultureInfo.InvariantCulture);
    }

    public string getFunitureDesc()
    {
      return TextLib.GetText(desc);
    }
    /// <summary>
    /// The displayed name comes from the interName key, not from the raw name column.
    /// </summary>
    public string getFunitureName()
    {
      return TextLib.GetText(interName);
    }
  }
}
