using System;

/// <summary>
/// [MyAttribute(n)] on a message field: a string takes n bytes on the wire, an array n elements.
/// In the global namespace, as some message files name it without any using line.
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

namespace PokerCommon.Model.Msg
{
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
