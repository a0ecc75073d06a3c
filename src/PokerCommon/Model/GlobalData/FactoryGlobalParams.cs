namespace PokerCommon.Model.GlobalData
{
    /// <summary>
    /// 全局参数基类: where the scene's connection goes and who logs in. The dispatcher of the scene
    /// is kept under m_strKey ("ip:port" for a socket, the URL for HTTP); the announcement (bull)
    /// port is the one after the game port.
    /// </summary>
    public class FactoryGlobalParams
    {
        /// <summary>
        /// The logged-in player, as the login left it when the scene starts.
        /// </summary>
        public int m_iUserId = Happy_BuYu.GlobalVO.BY_GlobalData.m_iUserId;
        public string m_strUserToken = Happy_BuYu.GlobalVO.BY_GlobalData.m_szUserToken;
        public string m_strVersionNum = string.Empty;
        public int m_iGameId;
        public int m_iServerId;
        public int m_iRoomNum;
        public int m_iLoginType;
        public int m_iNowVerType;
        public int m_iBuff;

        public string m_strKey = string.Empty;
        public string m_strBullKey = string.Empty;
        public string m_strIP = string.Empty;
        public uint m_iPort;
        public uint m_iBullPort;
        public string m_strIntranetIP = string.Empty;
        public uint m_iIntranetPort;
        public uint m_iIntranetBullPort;
        public string m_strUrl = string.Empty;
        public string m_strBakUrl = string.Empty;

        /// <summary>
        /// Sets the game server's address and names the dispatchers after it.
        /// </summary>
        public void SetGameInfo(string strIp, uint iPort, string strIntranetIp, uint iIntranetPort)
        {
            SetOnlyGameInfo(strIp, iPort, strIntranetIp, iIntranetPort);
            m_strKey = strIp + ":" + iPort;
            m_strBullKey = strIp + ":" + m_iBullPort;
        }

        /// <summary>
        /// Moves to another address and keeps the dispatcher names, so the existing dispatchers
        /// reconnect there.
        /// </summary>
        public void SetOnlyGameInfo(string strIp, uint iPort, string strIntranetIp, uint iIntranetPort)
        {
            m_strIP = strIp;
            m_iPort = iPort;
            m_iBullPort = iPort + 1;
            m_strIntranetIP = strIntranetIp;
            m_iIntranetPort = iIntranetPort;
            m_iIntranetBullPort = iIntranetPort + 1;
        }

        /// <summary>
        /// Sets the HTTP server's address and backup address; the HTTP dispatcher is named after
        /// the first.
        /// </summary>
        public void SetGameInfo(string strUrl, string strBakUrl)
        {
            SetOnlyUrlInfo(strUrl, strBakUrl);
            m_strKey = strUrl;
        }

        public void SetOnlyUrlInfo(string strUrl, string strBakUrl)
        {
            m_strUrl = strUrl;
            m_strBakUrl = strBakUrl;
        }
    }
}
