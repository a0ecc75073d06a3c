using System.Runtime.InteropServices;
using PokerCommon.Model.Msg;

/*
 * 充值消息: the order, to-account check and coupon exchange messages of the pay panels (lobby
 * http), and the fish scene's account query. Numbers little-endian, strings fixed length.
 */

/// <summary>
/// Sign-in platforms as BY_GlobalData.g_pid holds them ("1" QQ, "2" WeChat).
/// </summary>
public enum PayPfDefine
{
    QQ = 1,
    WX = 2,
}

/// <summary>
/// 下单: asks the center server for an order number for one item of the money table.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class GetOrderNoReqDef
{
    public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    public int iPropId;                                 // ConfInfo_Money.id
    public int iChargeAmount;                           // 价格(元)
    [MyAttribute(ConstLen.LEN_64)]
    public string szProductId = string.Empty;           // 渠道物品ID
    [MyAttribute(ConstLen.LEN_200)]
    public string openId = string.Empty;
    [MyAttribute(ConstLen.LEN_100)]
    public string pf = string.Empty;
    public int zoneid;
}

[StructLayout(LayoutKind.Sequential)]
public class GetOrderNoResDef
{
    public int iResult;                                 // 0 成功
    public int iPropId;
    [MyAttribute(ConstLen.LEN_64)]
    public string szOrderNo = string.Empty;             // 中心服务器订单号
}

/// <summary>
/// 查询到账: iTotalInfullNum is the client's paid total (cents); the server answers with its own.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CheckToAccountReqDef
{
    public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    public int iTotalInfullNum;
    [MyAttribute(ConstLen.LEN_64)]
    public string szOrderNo = string.Empty;
}

/// <summary>
/// 查询到账回应: the account after payment, followed by iEquipmentNum GunInfoDef records.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CheckInfullResDef
{
    public int iResult;                                 // 0 成功
    public int iTotalInfullNum;                         // 累计充值(分)
    public int iMoneyNum;                               // 金币
    public int iRedGemNum;                              // 钻石
    public int coupon;                                  // 奖券
    public int iEquipmentNum;                           // 后面的炮台个数
}

[StructLayout(LayoutKind.Sequential)]
public class GunInfoDef
{
    public int iPropID;
    public int iEndTimeStamp;                           // 到期时间(秒), 0 永久
}

[StructLayout(LayoutKind.Sequential)]
public class CheckChargeMoneyResDef
{
    public int iResult;
}

/// <summary>
/// 渔场内查询账户 (message 6 to the room server): the message type is all it carries.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class AskAccountInfoReq
{
}

/// <summary>
/// 奖券兑换: buys one item of the money table with coupons.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CouponExchangeReqDef
{
    public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    public int iPropId;                                 // ConfInfo_Money.id
}

/// <summary>
/// 奖券兑换回应 and 奖券信息回应: the account after the exchange. The info reply is followed by
/// iBuyNum CouponBuyTimesDef records.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class CouponExchangeResDef
{
    public int iResult;                                 // 0 成功, 1 奖券不足
    public int iPropId;
    public int iMoney;
    public int iIntegral;
    public int iCoupon;
    public int iMonthCardRemainDays;
    public int iBuyNum;
}

[StructLayout(LayoutKind.Sequential)]
public class CouponBuyTimesDef
{
    public int iPropId;
    public int iTimes;
}

/// <summary>
/// 兑换商城: coupons for the goods of one exchange row (BY_ExchangeProfiles).
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class ExchangeShopReqDef
{
    public LBMsgHeadDef msgHead = new LBMsgHeadDef();
    public int iGoodsID;
}

[StructLayout(LayoutKind.Sequential)]
public class ExchangeShopResDef
{
    public int iResult;                                 // 0 成功
    public int iGoodsID;
}

/// <summary>
/// 兑换记录: the request is the head alone; the reply is the record count, then the records.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public class ExchangeRecordReqDef
{
    public LBMsgHeadDef msgHead = new LBMsgHeadDef();
}

[StructLayout(LayoutKind.Sequential)]
public class ExchangeRecordDef
{
    public long lTime;                                  // 兑换时间(毫秒)
    public int iGoodsID;
    public int iNum;
}
