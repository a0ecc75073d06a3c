/// <summary>
/// Converts an object to bytes, packs them with a type code, encrypts them and packs the result for
/// HTTP.
/// </summary>
public class BY_HexUtil {
    /// <summary>
    /// All three statics must be assigned before GetHexString is called.
    /// </summary>
    public static PokerCommon.Net.Interface.ILogicDataPack m_logicDataPack;
    public static PokerCommon.Net.Interface.IAesDec m_aesDec;
    public static PokerCommon.Net.Interface.IHttpDataPack m_httpDataPack;
    public static string GetHexString(object obj, int iType) {
        byte[] bytes = PokerUtil.XConvert.ToByte(obj);
        m_logicDataPack.Pack(bytes, iType);
        byte[] b_bytes = m_aesDec.Encrypt(bytes);
        return m_httpDataPack.Pack(b_bytes);
    }
}
