using System;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 大厅公用方法
    /// </summary>
    public class BY_LbCommMethod
    {
        /// <summary>
        /// 大厅公用随机数 (one generator, so quick calls do not repeat a seed)
        /// </summary>
        public static Random g_random = new Random();

        /// <summary>
        /// 离开大厅: the lobby's mediators are let go, so the next lobby scene binds new ones.
        /// </summary>
        public static void LeaveLobby()
        {
            BY_LbMainMediator.ReleaseInstance();
            BY_LbIslandMediator.ReleaseInstance();
        }

        /// <summary>
        /// 十六进制文本转字节 (the notice file is sent as hex text, two digits a byte); iReadLen is the
        /// number of bytes read.
        /// </summary>
        public static byte[] GetBytes(string szHex, out int iReadLen)
        {
            szHex = szHex == null ? string.Empty : szHex.Trim();
            iReadLen = szHex.Length / 2;
            byte[] bytes = new byte[iReadLen];
            for (int i = 0; i < iReadLen; i++)
            {
                bytes[i] = Convert.ToByte(szHex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
