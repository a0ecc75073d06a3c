/*
 * Loads and evaluates fetter rules whose conditions list fish and furniture numbers. LoadConfig
 * builds AQ_FetterCof entries that keep their structured columns as raw strings. ParseConfig takes
 * the list from BY_ConfGameData and runs Parse on each entry, turning those strings into int grids
 * that the AQ_FetterCof query methods read, so ParseConfig must run before any query. checkFetter
 * matches a fish against every rule and asks AQ_Tank to test and apply each match.
 */
namespace Happy_BuYu.GlobalVO
{
  using System;
  using System.Collections.Generic;
  using UnityEngine;
  using System.Linq;
  using Happy_BuYu.Data;
  using Happy_BuYu;
  using Utilities;
  using Sdk;

  public class AQ_FetterData
  {
    public static List<AQ_FetterCof> m_listFetterCofAttri = new List<AQ_FetterCof>();

    public static bool ParseConfig(BY_ConfGameData data)
    {
      m_listFetterCofAttri = data.AQ_listFetterCofAttri;
      for(int i=0;i<m_listFetterCofAttri.Count;i++)
      {
        m_listFetterCofAttri[i].Parse();
      }
      return true;
    }

    #region 配置加载

    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
      string sObjInfo = null;
      int iIndex = 0;
      // Scans index_1 through index_100. Missing or empty indexes are skipped rather than ending
      // the scan, so the numbering may have gaps.
      while (iIndex < 100)
      {
        ++iIndex;
        sObjInfo = m_pConfReader.GetString("aquariumFetter", "index_" + iIndex, string.Empty);
        if (string.IsNullOrEmpty(sObjInfo))
          continue;
        List<string> list_Info = sObjInfo.SplitToStrArr('\t');
        if (list_Info == null)
          continue;
        AQ_FetterCof pShopCof = new AQ_FetterCof();
        pShopCof.Init(list_Info);
        m_ConfGameData.AQ_listFetterCofAttri.Add(pShopCof);
      }
    }

    #endregion
    
    /// <summary>
    /// 检测是否有羁绊
    /// </summary>
    /// <param name="fish"></param>
    public static void checkFetter(AQ_Fish fish)
    {
      // Every matching rule is triggered, not only the first. isShowFetter is only ever cleared
      // here, never set, and only when no rule both targets the fish and has its condition met.
      bool isTargetFetter = false;
      for (int i = 0; i < m_listFetterCofAttri.Count; i++)
      {
        AQ_FetterCof fetterCof = m_listFetterCofAttri[i];
        if (fetterCof.isTarget(fish.fishCof)
          && AQ_Tank.satisfyFetterCondition(fetterCof))
        {
          AQ_Tank.triggerFetter(fetterCof);
          isTargetFetter = true;
        }
      }
      if (!isTargetFetter)
      {
        fish.isShowFetter = false;
      }
    }
  }

  /// <summary>
  /// Each parsed grid row is {kind, number}. In conditions, kind 1 is a fish and kind 2 is
  /// furniture; in targets, kind 1 is a fish type and kind 2 is a character.
  /// </summary>
  [Serializable]
  public class AQ_FetterCof
  {
    public int num;//数量
    public string name;//名称
    public string actConditionStr;//触发条件 1鱼2家具 编号 1鱼3家具 编号
    public string actTargetStr;//目标类型 1生物 2性格 编号
    public int[] actType;//有效期
    public string effectStr;//效果类型 1鱼币 2经验 3金币的类型和数量 |3 1 50%鱼币收益增加 4饥饿时间
    public string relationTargetStr;//关系对象 1生物 2性格 编号 
    public string effectDesc;//羁绊描述

    public int[][] actCondition;
    public int[][] actTarget;
    public int[][] effect;
    public int[][] relationTarget;

    public AQ_FetterCof()
    {

    }

    /// <summary>
    /// Expects at least eight tab-separated columns. Only actType is converted here; the other
    /// structured columns stay raw strings until Parse.
    /// </summary>
    public void Init(List<string> list_Info)
    {
      if (list_Info == null || list_Info.Count <= 0)
        return;
      num = int.Parse(list_Info[0]);
      name = list_Info[1];
      actConditionStr = list_Info[2];
      actTargetStr = list_Info[3];
      actType = Tools.splitStrToIntArr(list_Info[4], ",", false);
      effectStr = list_Info[5];
      relationTargetStr = list_Info[6];
      effectDesc = list_Info[7];
    }

    public void Parse()
    {
      // Groups are split on '|' and values on ',', so "1,5|2,12" gives {{1,5},{2,12}}.
      actCondition = Tools.splitStrToIntArr2(actConditionStr, "|", ",", false);
      actTarget = Tools.splitStrToIntArr2(actTargetStr, "|", ",", false);
      effect = Tools.splitStrToIntArr2(effectStr, "|", ",", false);
      relationTarget = Tools.splitStrToIntArr2(relationTargetStr, "|", ",", false);
    }

    /// <summary>
    /// Returns true as soon as any target row matches. Kind 1 compares the fish type number, kind 2
    /// compares the fish's character, and rows of any other kind are ignored.
    /// </summary>
    public bool isTarget(AQ_FishCof fishCof)
    {
      for (int i = 0; i < actTarget.Length; i++)
      {
        if (actTarget[i][0] == 1)
        {
          if (actTarget[i][1] == fishCof.fishNum)
            return true;
        }
        else if (actTarget[i][0] == 2)
        {
          if (actTarget[i][1] == fishCof.character)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the conditions left once this fish is counted, dropping fish rows that name its
    /// type. For example, {{1,5},{2,12}} with fishNum 5 returns only {2,12}.
    /// </summary>
    public List<int[]> getCondition(AQ_FishCof fishCof)
    {
      List<int[]> list_Actcondition = new List<int[]>();
      for (int i = 0; i < actCondition.Length; i++)
      {
        if (actCondition[i][0] == 1 && actCondition[i][1] == fishCof.fishNum)
          continue;
        list_Actcondition.Add(actCondition[i]);
      }
      return list_Actcondition;
    }

    /// <summary>
    /// The furniture counterpart drops kind-2 rows whose number equals the furniture's num.
    /// </summary>
    public List<int[]> getCondition(AQ_FunitureCof funitureCof)
    {
      List<int[]> list_Actcondition = new List<int[]>();
      for (int i = 0; i < actCondition.Length; i++)
      {
        if (actCondition[i][0] == 2 && actCondition[i][1] == funitureCof.num)
          continue;
        list_Actcondition.Add(actCondition[i]);
      }
      return list_Actcondition;
    }

    /// <summary>
    /// Only the first target row of kind 1 or 2 decides the name. For kind 1 the profile lookup
    /// result is dereferenced, so the number must exist in the fish profiles.
    /// </summary>
    public string GetTargetName()
    {
      for (int i = 0; i < actTarget.Length; i++)
      {
        if (actTarget[i][0] == 1)
        {
          AQ_FishAttribute fishAttri = AQ_FishProfiles.GetFishAttri(actTarget[i][1]);
          return TextLib.GetText(fishAttri.name_lib);
        }
        else if (actTarget[i][0] == 2)
        {
          string[] charactorStr = new string[] { "可爱", "懒惰", "胆小", "勇敢", "帝皇" };
          // Characters are numbered from 1, so 3 maps to index 2, 胆小. Values outside 1 to 5 give
          // an empty name.
          int charIndex = actTarget[i][1] - 1;
          if (charIndex < 0 || charIndex >= charactorStr.Length)
            return string.Empty;
          return charactorStr[charIndex];
        }
      }
      return string.Empty;
    }

    public bool isCondition(AQ_FunitureCof cof)
    {
      for (int i = 0; i < actCondition.Length; i++)
      {
        if (actCondition[i][0] == 2)
        {
          if (actCondition[i][1] == cof.num)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Returns the first furniture row as {2, number}, or null when the rule names no furniture.
    /// </summary>
    public int[] getConditionFuniture()
    {
      for (int i = 0; i < actCondition.Length; i++)
      {
        if (actCondition[i][0] == 2)
        {
          return actCondition[i];
        }
      }
      return null;
    }

    public int[] getConditionFish()
    {
      for (int i = 0; i < actCondition.Length; i++)
      {
        if (actCondition[i][0] == 1)
        {
          return actCondition[i];
        }
      }
      return null;
    }

    /// <summary>
    /// Maps effect type codes 1 to 4 to their display words; any other code gives an empty string.
    /// </summary>
    public string GetActTypeDesc(int type)
    {
      if (type == 1) //1鱼币
      {
        return "鱼币";
      }
      else if (type == 2) //2经验
      {
        return "经验";
      }
      else if (type == 3) //3金币
      {
        return "金币";
      }
      else if (type == 4) //4饥饿时间
      {
        return "饥饿时间";
      }
      return string.Empty;
    }
    }
}
