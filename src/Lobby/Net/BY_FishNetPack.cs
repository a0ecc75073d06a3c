using PokerCommon.Net;
using PokerCommon.Net.Interface;
using Utilities;

namespace Lobby.Net
{
    /// <summary>
    /// 渔场子端口加解密: the fish child port's packets are AES encrypted whole.
    /// </summary>
    public class BY_FishAesDec : IAesDec
    {
        private const string AES_KEY = "YOUR_AES_KEY";

        public byte[] Encrypt(byte[] data)
        {
            return AESCrypt.Encrypt(data, AES_KEY);
        }

        public byte[] Decrypt(byte[] data)
        {
            return AESCrypt.Decrypt(data, AES_KEY);
        }

        public bool IsEnc()
        {
            return true;
        }

        public bool IsDec()
        {
            return true;
        }
    }

    /// <summary>
    /// 渔场子端口逻辑包: the child port's messages start with `public byte cMsgType;` like the main
    /// port's, so the type travels in the first byte.
    /// </summary>
    public class BY_FishLogicDataPack : LogicDataPackDefault
    {
    }
}
