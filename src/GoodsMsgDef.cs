using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

/*
 * 物品消息: the player's goods as the lobby server sends them (guns, fish-scene backgrounds, bag
 * gifts) and GoodsNetSender's request for them. Numbers little-endian, strings fixed length.
 */

/// <summary>
/// One gun or fish-scene background the player owns. iEndTimeStamp is in Unix seconds; 0 means it
/// never expires.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class EquipmentInfoDef
{
    public int iPropID;                                 // 物品ID (1000.. 炮, 2000.. 鱼场背景)
    public int iPropNum;                                // 数量
    public int iLevel;                                  // 等级
    public int iIsEquiped;                              // 1 已装备
    public int iEndTimeStamp;                           // 到期时间(秒), 0 永久
}

/// <summary>
/// One gift pack in the bag: num is its config number (Bag_BagGiftData), id tells copies apart.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class BagGiftInfoDef
{
    public int id;                                      // 礼包使用编号
    public int num;                                     // 礼包编号
    public long lastOpenTime;                           // 上次打开时间(毫秒)
    public int haveOpenTimes;                           // 已经领取次数
}

/// <summary>
/// 获取物品: szTypes lists the goods types asked, comma separated (GoodsType / GoodTabType values),
/// "-1" for all of them.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class GetGoodsDataReqDef
{
    public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    [MyAttribute(ConstLen.LEN_64)]
    public string szTypes = string.Empty;
}

/// <summary>
/// 获取物品回应, followed by iPropNum PropInfoDef, iEquipmentNum EquipmentInfoDef (guns),
/// iFishBgNum EquipmentInfoDef (backgrounds) and iBagGiftNum BagGiftInfoDef records.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class GetGoodsDataResDef
{
    public int iResult;                                 // 0 成功
    public int iPropNum;
    public int iEquipmentNum;
    public int iFishBgNum;
    public int iBagGiftNum;
}
