/*
 * Gives foreign-game logic an IGameLogicCommand whose interface handlers and tick do nothing. The
 * stored agent ID and client version are kept for subclasses, which can override StartGameFinal
 * and VersionUpdate.
 */
namespace PokerCommon.ForeginBaseBusiness
{
    using PokerCommon.MsgIntercept.Interface;
    using UnityEngine;

    public class BaseForeignGameLogic: IGameLogicCommand
    {
        protected int m_iAgentId;
        protected string m_szVersionClient;

        public BaseForeignGameLogic(int iAgentId, string szVersionClient)
        {
            this.m_iAgentId = iAgentId;
            this.m_szVersionClient = szVersionClient;
        }

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
        }

        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
        }

        public virtual void StartGameFinal()
        {
        }

        public virtual void VersionUpdate(string url, bool bEnforcementUpdate)
        {
        }

        public void UpdateFiftyMs()
        {
        }

        /// <summary>
        /// The codes run consecutively from 0x5e to 0x63, one value per member.
        /// </summary>
        public enum COMMON_ERROR
        {
            COMMON_ERROR = 0x62,
            MAINTANCE = 0x5e,
            SYSTEM_ERROR = 0x63,
            TOKEN_EXPIRY = 0x61,
            VERSION_EXPIRED = 0x60,
            VERSION_OLD = 0x5f
        }
    }
}
