/*
 * Holds one purchasable item row parsed from a tab-split config line. Init fills fields from fixed
 * column positions, GetName builds display text from the name key and the bought quantity, and
 * Clear resets the per-session purchase counter.
 */
using System.Collections.Generic;

[System.Serializable]
public class ConfInfo_Money
{
    public int id;
    public string name;//名字
    public Type_Buy typeBuy;//购买类型
    public int price;//售价
    public int count_Get;//买得数量
    public int count_Ex;//赠送数量
    public string name_Icon;//显示图片名字
    public string productId;//渠道物品ID
    public int times_Buy; // 购买次数

    public enum Type_Buy
    {
        Type_0,//点券
        Type_1,//金币
        Type_2,//钻石
        Type_3,//礼包
    }


    public void Init(List<string> list_Info)
    {
        // Null or empty input leaves every field at its default; columns 1 and 2 are never read.
        if (list_Info == null || list_Info.Count <= 0) return;

        id = int.Parse(list_Info[0]);
        // The type is parsed as a byte and then cast, so a value above 255 throws.
        typeBuy = (Type_Buy)byte.Parse(list_Info[3]);
        price = int.Parse(list_Info[4]);
        count_Get = int.Parse(list_Info[5]);
        count_Ex = int.Parse(list_Info[6]);
        name_Icon = list_Info[7];
        productId = list_Info[8];
        name = list_Info[9];
    }

    public string GetName()
    {
        return TextLib.GetText(name, count_Get);
    }

    public void Clear()
    {
        times_Buy = 0;
    }
}
