/*
 * Holds the aquarium's global tuning values and drives the two-stage config setup for every
 * aquarium table. LoadConfig reads each XML file from the project's data folder into the one
 * shared reader and hands it to the matching loader, which writes parsed rows into a
 * BY_ConfGameData. ParseConfig later moves those results from BY_ConfGameData into the static
 * fields the game reads. Because the reader is reused, each loader must run right after its own
 * file is loaded. The three level-description helpers turn an amount into a none, small, medium or
 * large label using the threshold arrays held here.
 */
namespace Happy_BuYu.GlobalVO
{
  using System.IO;
  using UnityEngine;
  using Happy_BuYu.Data;
  using Happy_BuYu;
  using Utilities;
  using Sdk;

  /// <summary>
  /// 鱼缸数据信息
  /// </summary>
  public class AQ_Data
  {
    /// <summary>
    /// Defaults in effect until ParseConfig overwrites them from the loaded config.
    /// </summary>
    public static int aq_initialCapacity = 3;
    public static int aq_assistCeiling = 20;
    public static int aq_assistedCeiling = 20;
    public static float aq_illSpeedRate = 0.3f;
    public static int aq_maxStolenNumber = 2;
    public static string aq_initAward = string.Empty;
    public static string aq_friendAward = string.Empty;
    /// <summary>
    /// Each threshold array needs at least two entries, because the description helpers read
    /// indexes 0 and 1.
    /// </summary>
    public static int[] Gold_Levels = new int[] { 500, 1500 };
    public static int[] Exp_Levels = new int[] { 500, 1000 };
    public static int[] FishMoney_Levels = new int[] { 500, 1000 };
   
    /// <summary>
    /// Always returns true. The data classes' static lists are assigned the same list objects that
    /// data holds, not copies. Fetter entries also get their int grids built during this call.
    /// </summary>
    public static bool ParseConfig(BY_ConfGameData data)
    {
      AQ_FishData.ParseConfig(data);
      AQ_FishData.ParseConfigSentence(data);
      AQ_ShopData.ParseConfig(data);
      AQ_UpgradeData.ParseConfig(data);
      AQ_FunitureData.ParseConfig(data);
      AQ_ItemData.ParseConfig(data);
      AQ_FetterData.ParseConfig(data);
      AQ_NpcData.ParseConfig(data);
      aq_initialCapacity = data.aq_initialCapacity;
      aq_assistCeiling = data.aq_assistCeiling;
      aq_assistedCeiling = data.aq_assistedCeiling;
      aq_illSpeedRate = data.aq_illSpeedRate;
      Gold_Levels = data.aq_gold_Levels;
      Exp_Levels = data.aq_exp_Levels;
      FishMoney_Levels = data.aq_fishMoney_Levels;
      aq_maxStolenNumber = data.aq_maxStolenNumber;
      aq_initAward = data.aq_initAward;
      aq_friendAward = data.aq_friendAward;
      return true;
    }

    #region 配置表数据

    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
      // Each file is loaded into the shared reader just before the loader that reads its sections,
      // so keep each load-and-read pair together when reordering.
      string message = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/aquariumBox.xml");
      m_pConfReader.LoadStr(message);
  
      AQ_UpgradeData.LoadConfig(m_pConfReader, m_ConfGameData);

      message = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/fishInfo.xml");
      m_pConfReader.LoadStr(message);
    
      AQ_FishProfiles.LoadConfig(m_pConfReader, m_ConfGameData);

      message = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/aquariumFish.xml");
      m_pConfReader.LoadStr(message);

      AQ_FishData.LoadConfig(m_pConfReader, m_ConfGameData);

      message = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/aquariumItem.xml");
      m_pConfReader.LoadStr(message);

      AQ_ItemData.LoadConfig(m_pConfReader, m_ConfGameData);

      message = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/aquariumFuniture.xml");

      m_pConfReader.LoadStr(message);
      AQ_FunitureData.LoadConfig(m_pConfReader, m_ConfGameData);

      message = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/aquariumShop.xml");
      m_pConfReader.LoadStr(message);
      AQ_ShopData.LoadConfig(m_pConfReader, m_ConfGameData);

      message = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/aquariumFetter.xml");
      m_pConfReader.LoadStr(message);

      AQ_FetterData.LoadConfig(m_pConfReader, m_ConfGameData);

      // Two things are read from aquariumCof.xml: the fish talk rows and the basedata key set.
      message = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/aquariumCof.xml");
      m_pConfReader.LoadStr(message);
      AQ_FishData.LoadConfigSentence(m_pConfReader, m_ConfGameData);
      // int.Parse throws FormatException on the empty default, so every basedata integer key must
      // be present.
      m_ConfGameData.aq_initialCapacity = int.Parse(m_pConfReader.GetString("basedata", "initialCapacity", string.Empty));
      m_ConfGameData.aq_assistCeiling = int.Parse(m_pConfReader.GetString("basedata", "assistCeiling", string.Empty));
      m_ConfGameData.aq_assistedCeiling = int.Parse(m_pConfReader.GetString("basedata", "assistedCeiling", string.Empty));
      // Invariant culture keeps a value like 0.3 parsing the same on devices whose locale uses a
      // comma as the decimal separator.
      m_ConfGameData.aq_illSpeedRate = float.Parse(m_pConfReader.GetString("basedata", "illSpeedRate", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
      // The thresholds are comma-separated, so "500,1500" becomes {500, 1500}.
      m_ConfGameData.aq_gold_Levels = Tools.splitStrToIntArr(m_pConfReader.GetString("basedata", "goldLevel", string.Empty), ",", false);
      m_ConfGameData.aq_exp_Levels = Tools.splitStrToIntArr(m_pConfReader.GetString("basedata", "expLevel", string.Empty), ",", false);
      m_ConfGameData.aq_fishMoney_Levels = Tools.splitStrToIntArr(m_pConfReader.GetString("basedata", "fishcoinLevel", string.Empty), ",", false);
      m_ConfGameData.aq_maxStolenNumber = int.Parse(m_pConfReader.GetString("basedata", "maxStolenNumber", string.Empty));
      m_ConfGameData.aq_initAward = m_pConfReader.GetString("basedata", "initialItem", string.Empty);
      m_ConfGameData.aq_friendAward = m_pConfReader.GetString("basedata", "giveItem", string.Empty);

      message = System.IO.File.ReadAllText(Application.dataPath + "/Games_Resource/BY/Common/config/aquariumNpc.xml");
      m_pConfReader.LoadStr(message);
      AQ_NpcData.LoadConfig(m_pConfReader, m_ConfGameData);
    }

    #endregion

    /// <summary>
    /// With {500, 1500}, 499 gives 少量, 500 gives 中量, and 1500 or more gives 大量. A first threshold
    /// of zero or less yields 无 whatever the money.
    /// </summary>
    public static string getGoldLvDesc(int money)
    {
      if (Gold_Levels[0] <= 0)
        return "无";
      if (money < Gold_Levels[0])
        return "少量";
      if (money < Gold_Levels[1])
        return "中量";
      return "大量";
    }

    /// <summary>
    /// Uses the same banding as the gold version, but 无 comes only from a negative first threshold.
    /// If that threshold is zero, any non-negative exp below the second threshold gives 中量.
    /// </summary>
    public static string getExpLvDesc(int exp)
    {
      if (Exp_Levels[0] < 0)
        return "无";
      if (exp < Exp_Levels[0])
        return "少量";
      if (exp < Exp_Levels[1])
        return "中量";
      return "大量";
    }

    /// <summary>
    /// Bands fish money the same way getExpLvDesc bands exp, returning 无 only for a negative first
    /// threshold.
    /// </summary>
    public static string getFishMoneyLvDesc(int fishMoney)
    {
      if (FishMoney_Levels[0] < 0)
        return "无";
      if (fishMoney < FishMoney_Levels[0])
        return "少量";
      if (fishMoney < FishMoney_Levels[1])
        return "中量";
      return "大量";
    }
  }
}
