/*
 * Holds the fish growth-stage table and the per-character talk lines for the aquarium. LoadConfig
 * and LoadConfigSentence turn tab-separated rows into AQ_FishCof and AQ_FishTalkData objects
 * stored on BY_ConfGameData. ParseConfig and ParseConfigSentence then point the static lists at
 * those same lists. Each AQ_FishCof is one growth stage, linked to the next stage by nextNum and
 * to its species profile by fishNum. The name and icon helpers resolve that profile through
 * AQ_FishProfiles.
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

  public class AQ_FishData
  {
    /// <summary>
    /// Indexed by growPhase minus one, so phases run from 1 to 5; phases 2 and 3 share a label.
    /// </summary>
    public static string[] GROW_PHASES = { "鱼苗", "成年鱼", "成年鱼", "精英鱼", "老年鱼" };
    /// <summary>
    /// 配置列表
    /// </summary>
    public static List<AQ_FishCof> m_listFishCofAttri = new List<AQ_FishCof>();
    /// <summary>
    /// 大话列表
    /// </summary>
    public static List<AQ_FishTalkData> m_listFishSentences = new List<AQ_FishTalkData>();

    public static bool ParseConfig(BY_ConfGameData data)
    {
      m_listFishCofAttri = data.AQ_listFishCofAttri;
      return true;
    }
    #region 配置信息

    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
      string sObjInfo = null;
      int iIndex = 0;
      // Growth rows are scanned up to index_1000, while the other tables stop at 100. Gaps are
      // skipped.
      while (iIndex < 1000)
      {
        ++iIndex;
        sObjInfo = m_pConfReader.GetString("fishdata", "index_" + iIndex, string.Empty);
        if (string.IsNullOrEmpty(sObjInfo))
          continue;
        List<string> list_Info = sObjInfo.SplitToStrArr('\t');
        if (list_Info == null)
          continue;
        AQ_FishCof fishCof = new AQ_FishCof();
        fishCof.Init(list_Info);
        m_ConfGameData.AQ_listFishCofAttri.Add(fishCof);
      }
    }

    #endregion

    #region 大话信息

    public static bool ParseConfigSentence(BY_ConfGameData data)
    {
      m_listFishSentences = data.AQ_listFishSentences;
      return true;
    }

    public static void LoadConfigSentence(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
      string sObjInfo = null;
      int iIndex = 0;
      while (iIndex < 100)
      {
        ++iIndex;
        sObjInfo = m_pConfReader.GetString("fishtalkdata", "index_" + iIndex, string.Empty);
        if (string.IsNullOrEmpty(sObjInfo))
          continue;
        List<string> list_Info = sObjInfo.SplitToStrArr('\t');
        if (list_Info == null)
          continue;
        AQ_FishTalkData fishTalkData = new AQ_FishTalkData();
        fishTalkData.Init(list_Info);
        m_ConfGameData.AQ_listFishSentences.Add(fishTalkData);
      }
    }

    #endregion
    /// <summary>
    /// 获取鱼详细信息
    /// </summary>
    public static AQ_FishCof GetAQ_FishCofByNum(int num)
    {
      // Linear search by stage number num, not by fishNum. The first match wins, and the method
      // returns null when none is found.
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
  /// Row columns follow the field declaration order, from 0 (num) to 23 (desc). Grow need, speed-up
  /// cost, help award, half size, sell price, depth, size and money range are comma lists.
  /// </summary>
  [Serializable]
  public class AQ_FishCof
  {
    
    public int num;//鱼成长信息编号
    public int fishNum;//鱼类型num
    public float scale;//鱼的默认缩放
    public int population;//鱼的最大养殖数量
    /// <summary>
    /// Holds {type, value}. The getters below read the value as a time, a feed count or a price
    /// depending on the type.
    /// </summary>
    public List<int> growNeedArr=new List<int>();//成长需求 1回合 1 3回合 2请求协助 3立即成长
    public int nextNum;//成长后的鱼的类型num
    public int happyValue;//快乐值
    public int productionTime;//鱼币产出间隔（秒）
    public int productionFishCoin;//每次产出鱼币数量
    public int productionExp;//经验产出数量
    public List<int> addSpeedConsumeArr=new List<int>();//加速消费 4鱼币 3钻石
    public List<int> helpAwardArr=new List<int>();//帮助奖励 1鱼币 2经验 
    public int half_w;//每条鱼动画一半的宽度
    public int half_h;//一半高度
    public List<int> sellPriceArr=new List<int>();//出售价格 1鱼币 2金币
    public int growPhase;//成长阶段
    public float speed;//每条鱼速度
    public float addSpeedRate;
    public float[] depthRange = new float[2];
    public int character;//鱼的性格 1可爱 2懒惰 3胆小 4勇敢 5帝皇
    public float radius;//体积信息，半径
    public float height;//体积信息，高度
    public int[] moneyRange;//价值区间 随机出范围内数值
    public float showScale;//鱼展示缩放
    public float showAngle;//鱼展示角度
    public string desc;//鱼详细描述

    public AQ_FishCof()
    {

    }

    public void Init(List<string> list_Info)
    {
      if (list_Info == null || list_Info.Count <= 0)
        return;
      // These collections are recreated so that a repeat Init does not keep the previous row's
      // values in them.
      growNeedArr = new List<int>();
      addSpeedConsumeArr = new List<int>();
      helpAwardArr = new List<int>();
      depthRange = new float[2];
      num = int.Parse(list_Info[0]);
      fishNum = int.Parse(list_Info[1]);
      scale = float.Parse(list_Info[2], System.Globalization.CultureInfo.InvariantCulture);
      population = int.Parse(list_Info[3]);
      int[] growNeed = Tools.splitStrToIntArr(list_Info[4], ",", false);
      
      for (int i = 0; i < growNeed.Length; i++)
      {
        growNeedArr.Add(growNeed[i]);
      }
      nextNum = int.Parse(list_Info[5]);
      happyValue = int.Parse(list_Info[6]);
      productionTime = int.Parse(list_Info[7]);
      productionFishCoin = int.Parse(list_Info[8]);
      productionExp = int.Parse(list_Info[9]);

      int[] addSpeedConsume = Tools.splitStrToIntArr(list_Info[10], ",", false);
      for (int i = 0; i < addSpeedConsume.Length; i++)
      {
        addSpeedConsumeArr.Add(addSpeedConsume[i]);
      }
      int[] helpArr = Tools.splitStrToIntArr(list_Info[11], ",", false);
      for (int i = 0; i < helpArr.Length; i++)
      {
        helpAwardArr.Add(helpArr[i]);
      }
      int[] half = Tools.splitStrToIntArr(list_Info[12], ",", false);
      // With fewer than two values, half_w and half_h keep their previous values, which are 0 on a
      // new object.
      if (half.Length > 1)
      {
        half_w = half[0];
        half_h = half[1];
      }
      int[] sellPrice = Tools.splitStrToIntArr(list_Info[13], ",", false);
      for (int i = 0; i < sellPrice.Length; i++)
      {
        sellPriceArr.Add(sellPrice[i]);
      }
      growPhase = int.Parse(list_Info[14]);
      speed = float.Parse(list_Info[15], System.Globalization.CultureInfo.InvariantCulture);
      addSpeedRate = float.Parse(list_Info[16], System.Globalization.CultureInfo.InvariantCulture);
      float[] depth = Tools.splitStrToFloatArr(list_Info[17], ",", false);
      // depthRange has room for only two values, so the depth column must hold at most two.
      for (int i = 0; i < depth.Length; i++)
      {
        depthRange[i] = depth[i];
      }
      character = int.Parse(list_Info[18]);
      float[] stereoscopic = Tools.splitStrToFloatArr(list_Info[19], ",", false);
      // The size column needs at least two values: radius, then height.
      radius = stereoscopic[0];
      height = stereoscopic[1];
      moneyRange = Tools.splitStrToIntArr(list_Info[20], ",", false);
      showScale = float.Parse(list_Info[21], System.Globalization.CultureInfo.InvariantCulture);
      showAngle = float.Parse(list_Info[22], System.Globalization.CultureInfo.InvariantCulture);
      desc = list_Info[23];
    }
    //获取鱼的名字
    public string GetFishName()
    {
      AQ_FishAttribute fishAttri = AQ_FishProfiles.GetFishAttri(fishNum);
      return TextLib.GetText(fishAttri.name_lib);
    }
    //获取鱼的图标
    public string GetFishIconName()
    {
      AQ_FishAttribute fishAttri = AQ_FishProfiles.GetFishAttri(fishNum);
      return fishAttri.headName;
    }
    //描述
    public string GetFishDesc()
    {
      return TextLib.GetText(desc);
    }
    //获取鱼的成长阶段
    public string GetFishGrowName()
    {
      // growPhase 4 gives index 3, 精英鱼. A phase of 0 or above 5 throws IndexOutOfRangeException.
      return AQ_FishData.GROW_PHASES[growPhase - 1];
    }
    //获取鱼的成长需求
    public List<int> GetGrowNeedArr()
    {
      return growNeedArr;
    }
    //获取成长需求类型
    public int GetGrowNeedType()
    {
      return growNeedArr[0];
    }
    //获取成长需求的时间
    public int GetGrowNeedTime()
    {
      // Returns -1 for any other need type. For example, {1, 3} gives 3 here and -1 from
      // getGrowPrice.
      if (growNeedArr[0] == 1)
        return growNeedArr[1];
      return -1;
    }
    //获取喂食成长所需道具数量
    public int GetFeedNeedCount()
    {
      if (growNeedArr[0] == 4)
        return growNeedArr[1];
      return -1;
    }
    //立即长大需要的金额
    public int getGrowPrice()
    {
      // Types 2 and 3 both carry a price in the value slot.
      int growNeedType = growNeedArr[0];
      if (growNeedType == 2 || growNeedType == 3)
        return growNeedArr[1];
      return -1;
    }

    public int getProduceGold()
    {
      // Integer midpoint of the money range: {100, 301} gives 200, with the .5 truncated. The
      // range needs at least two values.
      return (moneyRange[0] + moneyRange[1]) / 2;
    }
  }

  /// <summary>
  /// 鱼的大话信息
  /// </summary>
  [Serializable]
  public class AQ_FishTalkData
  {
    
    public int character;//鱼的性格 1可爱 2懒惰 3胆小 4勇敢 5帝皇
    public List<string> illSentences = new List<string>();//重病
    public List<string> healthSentences = new List<string>();//健康
    public List<string> hungerSentences = new List<string>();//饥饿

    /// <summary>
    /// Column 0 is the character code. Columns 1 to 3 are comma-separated sentence lists for the
    /// ill, healthy and hungry states.
    /// </summary>
    public void Init(List<string> list_Info)
    {
      if (list_Info == null || list_Info.Count <= 0)
        return;
      character = int.Parse(list_Info[0]);
      illSentences = Tools.SplitToStrArr(list_Info[1], new char[] { ',' });
      healthSentences = Tools.SplitToStrArr(list_Info[2], new char[] { ',' });
      hungerSentences = Tools.SplitToStrArr(list_Info[3], new char[] { ',' });
    }
  }
}
