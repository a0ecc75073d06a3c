namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// The short form of [MyAttribute(n)] that some messages use: [My(n)] fixes a string field to n bytes.
    /// </summary>
    public class My : MyAttributeAttribute
    {
        public My(int iLen) : base(iLen)
        {
        }
    }
}
