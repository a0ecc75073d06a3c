/*
 * Loads the aquarium item table and builds display objects for items. LoadConfig turns rows into
 * AQ_ItemCof objects, ParseConfig points the static list at the BY_ConfGameData list, and
 * getItemCof looks an item up by number. createObj loads a prefab for an item. For tile items it
 * also dresses that prefab with a background texture chosen by the item's use effect.
 */
namespace Happy_BuYu.GlobalVO
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;
  using Happy_BuYu.Data;
  using Happy_BuYu;
  using Utilities;
  using Sdk;

  public class AQ_ItemData
  {
    public static List<AQ_ItemCof> m_listItemCofAttri = new List<AQ_ItemCof>();

    public static bool ParseConfig(BY_ConfGameData data)
    {
      m_listItemCofAttri = data.AQ_listItemCofAttri;
      return true;
    }

    #region 配置加载

    /// <summary>
    /// 加载游戏配置
    /// </summary>
    public static void LoadConfig(ConfFileReader m_pConfReader, BY_ConfGameData m_ConfGameData)
    {
      string sObjInfo = null;
      int iIndex = 0;
      while (iIndex < 100)
      {
        ++iIndex;
        sObjInfo = m_pConfReader.GetString("aquariumItem", "index_" + iIndex, string.Empty);
        if (string.IsNullOrEmpty(sObjInfo))
          continue;
        List<string> list_Info = sObjInfo.SplitToStrArr('\t');
        if (list_Info == null)
          continue;
        AQ_ItemCof itemCof = new AQ_ItemCof();
        itemCof.Init(list_Info);
        m_ConfGameData.AQ_listItemCofAttri.Add(itemCof);
      }
    }

    #endregion

    public static AQ_ItemCof getItemCof(int id)
    {
      // Linear search by num; the first match wins, and the method returns null when none is
      // found.
      for (int i = 0; i < m_listItemCofAttri.Count; i++)
      {
        if (m_listItemCofAttri[i].num == id)
        {
          return m_listItemCofAttri[i];
        }
      }
      return null;
    }
  }

  [Serializable]
  public class AQ_ItemCof
  {

    public int num;//物品编号
    public string name;//物品名称
    public string icon;//图标
    public string desc;//描述
    public string interName;//国际化字段
    public int[] sellPrices;//出售价格 1钻石2金币
    public int maxCount;//最大数量
    public int[] useEffect;//使用效果 1按照id加成
    public bool isUseDec;//使用后是否消耗
    public int type;//物品类型： 1鱼 2 瓷砖

    public AQ_ItemCof()
    {

    }

    public void Init(List<string> list_Info)
    {
      if (list_Info == null || list_Info.Count <= 0)
        return;
      num = int.Parse(list_Info[0]);
      name = list_Info[1];
      icon = list_Info[2];
      desc = list_Info[3];
      interName = list_Info[4];
      sellPrices = Tools.splitStrToIntArr(list_Info[5], ",", false);
      maxCount = int.Parse(list_Info[6]);
      useEffect = Tools.splitStrToIntArr(list_Info[7], ",", false);
      // Only the value 1 marks the item as consumed on use.
      isUseDec = int.Parse(list_Info[8]) == 1 ? true : false;
      type = int.Parse(list_Info[9]);
    }
    // 瓷砖道具使用场景背景的纹理
    public GameObject createObj(Transform parentTrans)
    {
      GameObject targetObj = null;
      // Type 1 loads the prefab named after the item number and scales it up 200 times. Type 2
      // loads a shared scroll prefab instead. createObj expects type 1 or 2, since for other types
      // targetObj is still null when its rotation is reset.
      if (type == 1)
      {
        targetObj = ResourceManager.LoadGameObject(num.ToString(), "BY/SGamePrefab/Aquarium/item");
        targetObj.transform.parent = parentTrans;
        // Scale is set after parenting, so it is relative to parentTrans.
        targetObj.transform.localScale = Vector3.one * 200;
      }
      else if (type == 2)
      {
        targetObj = ResourceManager.LoadGameObject("by_szx_juanzhou", "BY/SGamePrefab/Aquarium/item");
        targetObj.transform.parent = parentTrans;
        targetObj.transform.localScale = Vector3.one;
        var meshComp = targetObj.GetComponentInChildren<MeshRenderer>();
        // useEffect[1] picks the scene background prefab, so 3 loads bg_aq_3. Its shared texture
        // is then copied onto this object.
        var sceneObj = Tools.Load("BY/SGamePrefab/Aquarium/bg/bg_aq_" + useEffect[1]) as GameObject;
        var texture = sceneObj.GetComponent<MeshRenderer>().sharedMaterial.mainTexture;
        // Writing through material gives this renderer its own material instance. The texture
        // change therefore does not reach other objects that use the scroll prefab's material.
        meshComp.material.mainTexture = texture;
      }
      targetObj.transform.localRotation = Quaternion.identity;
      return targetObj;
    }

    public string getItemDesc()
    {
      return TextLib.GetText(desc);
    }
    public string getItemName()
    {
      return TextLib.GetText(interName);
    }
    //使用效果类型
    public int getUseType()
    {
      // useEffect holds {effect type, target id}, so both getters need the array to have those
      // entries.
      return useEffect[0];
    }
    //获取指定场景
    public int getSceneNum()
    {
      return useEffect[1];
    }
  }
}
