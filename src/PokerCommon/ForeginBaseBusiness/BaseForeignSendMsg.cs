/*
 * Stub senders: SendActiveReq only logs its own name and SendVersionCheckReq does nothing, so
 * neither sends a message.
 */
namespace PokerCommon.ForeginBaseBusiness
{
    using UnityEngine;

    public class BaseForeignSendMsg
    {
        public static void SendActiveReq(int iAgentId, string szVersion, string sKey)
        {
            Debug.Log("SendActiveReq");
        }

        public static void SendVersionCheckReq(string szVersion, string sKey)
        {
        }
    }
}
