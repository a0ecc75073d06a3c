using System;

namespace PokerCommon.Model.Msg
{
    /// <summary>
    /// [MyAttribute(n)] on a message field: a string takes n bytes on the wire, an array n elements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class MyAttributeAttribute : Attribute
    {
        public int m_iLen;

        public MyAttributeAttribute(int iLen)
        {
            m_iLen = iLen;
        }
    }

    /// <summary>
    /// 消息中定长字段的长度
    /// </summary>
    public class ConstLen
    {
        public const int LEN_64 = 64;
        public const int LEN_100 = 100;
        public const int LEN_128 = 128;
        public const int LEN_200 = 200;
        public const int LEN_256 = 256;
        public const int LEN_512 = 512;
    }
}
