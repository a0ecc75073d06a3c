/// <summary>
/// 电量: tells the top bar the battery level (PlatformAPI reads it), now and on each request.
/// </summary>
public class BatteryAndTime
{
    private static System.Action<int> onBattery;

    public static void Init(System.Action<int> callBack)
    {
        onBattery = callBack;
        GetBatteryLevel();
    }

    public static void GetBatteryLevel()
    {
        if (onBattery != null)
        {
            onBattery(PlatformAPI.GetBatteryLevel());
        }
    }
}
