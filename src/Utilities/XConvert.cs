namespace Utilities
{
    /// <summary>
    /// The packer as the NetComm/Utilities code names it; the work is PokerUtil.XConvert's.
    /// </summary>
    public class XConvert : PokerUtil.XConvert
    {
    }
}
