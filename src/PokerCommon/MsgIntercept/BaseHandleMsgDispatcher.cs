using System.Collections.Generic;
using PokerCommon.MsgIntercept.Interface;

namespace PokerCommon.MsgIntercept
{
    /// <summary>
    /// 消息处理层: hands each net message and each inside (link status) message of one dispatcher key
    /// to the registered commands first, then to the mediators, so mediators see the data the commands
    /// have already updated. The lists are the message center's own, so handlers added to it later
    /// are reached too.
    /// </summary>
    public class BaseHandleMsgDispatcher : IHandleMsgDispatcher
    {
        private List<IGameLogicMediator> m_lisMediator;
        private List<IGameLogicCommand> m_lisCommand;
        private string m_strKey;

        public BaseHandleMsgDispatcher(List<IGameLogicMediator> lisMediator, List<IGameLogicCommand> lisCommand, string strKey)
        {
            m_lisMediator = lisMediator;
            m_lisCommand = lisCommand;
            m_strKey = strKey;
        }

        public void HandleMsgDispatcher(int iMsgType, byte[] pMsg, int iLen)
        {
            for (int i = 0; i < m_lisCommand.Count; i++)
            {
                m_lisCommand[i].HandleNetMsg(iMsgType, pMsg, iLen, m_strKey);
            }
            for (int i = 0; i < m_lisMediator.Count; i++)
            {
                m_lisMediator[i].HandleNetMsg(iMsgType, pMsg, iLen, m_strKey);
            }
        }

        public void HandleInteralMsgDispatcher(string sMsg, object content)
        {
            for (int i = 0; i < m_lisCommand.Count; i++)
            {
                m_lisCommand[i].HandleInsideMsg(sMsg, content);
            }
            for (int i = 0; i < m_lisMediator.Count; i++)
            {
                m_lisMediator[i].HandleInsideMsg(sMsg, content);
            }
        }

        public void ClearGameLogic()
        {
            m_lisCommand.Clear();
            m_lisMediator.Clear();
        }

        public string GetKey()
        {
            return m_strKey;
        }
    }
}
