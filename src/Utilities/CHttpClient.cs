/*
 * Builds an HTTP client with the default upper packer, lower packer and cryptor attached to the
 * base client.
 */
using UnityEngine;
using NetComm;
namespace Utilities
{
    public class CHttpClient : CHttpBaseClient
    {
        public CHttpClient()
        {
            SetUpperPacker(new CHttpUpperPacker());
            SetLowerPacker(new CHttpLowerPacker());
            SetCryptor(new CHttpDefCryptor());
        }
    }
}
