/// <summary>
/// 文字表(lib_Text)里提示文字的键, 给TextLib.GetText用.
/// </summary>
public static class Alert
{
    /// <summary>
    /// Each value is its constant's own name, so a renamed constant must keep the string that
    /// matches the key in lib_Text.
    /// </summary>
    public const string alert_083 = "alert_083";
    public const string alert_085 = "alert_085";
    public const string alert_132 = "alert_132";
    public const string alert_161 = "alert_161";
    public const string alert_162 = "alert_162";
    public const string alert_163 = "alert_163";
    public const string alert_164 = "alert_164";
    public const string alert_242 = "alert_242";
    public const string alert_418 = "alert_418";
    public const string alert_419 = "alert_419";
    public const string alert_420 = "alert_420";
    public const string alert_421 = "alert_421";
    public const string alert_719 = "alert_719";
    public const string alert_861 = "alert_861";
}
