/// <summary>
/// Gathers public integer length constants, one per named message field, as compile-time values
/// that other code can use to size or check those fields.
/// </summary>
public class MsgLen
{
    private const string TAG = "MsgLen ";

    public const int szUserToken = 16;

    public const int szMac = 20;

    public const int szVersion = 16;

    public const int openId = 52;

    public const int openKey = 200;

    public const int payToken = 52;

    public const int pf = 100;

    public const int pfKey = 52;

    public const int sessionId = 16;

    public const int sessionType = 16;

    public const int phoneInfo = 160;

    public const int domain = 52;
}
