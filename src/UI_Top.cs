/// <summary>顶部货币栏: the goods ids the top bars (UI_Lb_Top, AQ_Top) show.</summary>
public class UI_Top
{
    public enum MoneyType
    {
        Gold = 0,
        Diamond = 1,
        Coupon = 2,
        FishCoin = 6,
    }
}
