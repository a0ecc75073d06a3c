/*
 * Takes network messages and is handed two non-generic Queue objects through RegisterQueueData.
 */
using System.Collections.Generic;

namespace PokerCommon.Net
{
    public interface IVirtualServer
    {
        void HandleNetMsg(int bMsgType, byte[] pMsg, int iLen);
        void RegisterQueueData(System.Collections.Queue m_queMsg, System.Collections.Queue m_queSocketExp);
    }
}
