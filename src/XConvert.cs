/// <summary>
/// The packer under its bare name: files that import both PokerUtil and Utilities (each names an
/// XConvert) find this one first, so the name is not ambiguous. The work is PokerUtil.XConvert's.
/// </summary>
public class XConvert : PokerUtil.XConvert
{
}
