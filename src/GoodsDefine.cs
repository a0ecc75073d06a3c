/*
 * 物品分类: the kinds the goods code tells apart.
 */

/// <summary>
/// Goods kinds by item id: gold, coupons, and the all-screen bomb card shown with its large icon.
/// </summary>
public enum GoodsType
{
    GT_COIN = 0,                // 金币
    Coupons = 2,                // 奖券
    GT_ANNHILATION = 321,       // 全屏炸弹
}

/// <summary>
/// The goods tabs the server keeps besides the currencies (GoodsType ids 0..2).
/// </summary>
public enum GoodTabType
{
    consume = 10,               // 消耗道具
    task = 11,                  // 任务/锻造材料
}

/// <summary>
/// Bag gift packs (Bag_BagGift.use_Limit[0]): a daily pack, one that needs a gun multiple, one
/// that needs a level.
/// </summary>
public enum BagGiftType
{
    day_gift = 1,               // 每日礼包
    casting_gift = 2,           // 炮倍礼包
    level_gift = 3,             // 等级礼包
}

/// <summary>
/// Shop lock conditions (lockConditionArr pairs of type and value).
/// </summary>
public enum LockCondiType
{
    LEVEL = 1,                  // 等级
    VIP_LV = 2,                 // VIP等级
    LEVEL_NET = 3,              // 炮倍
}
