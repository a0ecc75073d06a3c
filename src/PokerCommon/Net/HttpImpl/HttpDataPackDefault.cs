/*
 * Hex codec used by HttpDispatcher for request and response bodies. Pack writes two uppercase hex
 * digits per byte, and unPack turns such a string back into bytes, accepting either letter case.
 */
using PokerCommon.Net.Interface;
using System.Linq;
using System.Text;

namespace PokerCommon.Net.HttpImpl
{
    public class HttpDataPackDefault : IHttpDataPack
    {
        public static string[] strTable = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9", "A", "B", "C", "D", "E", "F" };

        public string Pack(byte[] bytes)
        {
            StringBuilder builder = new StringBuilder();
            for (int i = 0; i < bytes.Length; ++i)
            {
                // The high nibble comes first, so byte 0x3C becomes "3C".
                builder.Append(strTable[bytes[i] >> 4]);
                builder.Append(strTable[bytes[i] & 0x0f]);
            }
            return builder.ToString();
        }

        public byte[] unPack(string strData)
        {
            // An odd-length string drops its last character; "3C7" yields one byte.
            int iLen = (strData.Length / 2);
            byte[] temp = new byte[iLen];
            byte[] Int = new byte[2];

            for (int i = 0; i < iLen; i++)  //合并字符串为字节数组
            {
                for (int j = 0; j < 2; j++)
                {
                    if (strData[i * 2 + j] >= '0' && strData[i * 2 + j] <= '9')
                        Int[j] = (byte)(strData[i * 2 + j] - '0');
                    else if (strData[i * 2 + j] >= 'A' && strData[i * 2 + j] <= 'F')
                        Int[j] = (byte)(strData[i * 2 + j] - 'A' + 10);
                    else if (strData[i * 2 + j] >= 'a' && strData[i * 2 + j] <= 'f')
                        Int[j] = (byte)(strData[i * 2 + j] - 'a' + 10);
                }
                // The two digit values combine as high and low nibble: "3c" gives 3 << 4 | 12 =
                // 0x3C.
                temp[i] = (byte)(Int[0] << 4 | Int[1]);
            }

            return temp;
        }
    }
}
