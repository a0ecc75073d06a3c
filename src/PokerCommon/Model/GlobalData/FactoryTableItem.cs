namespace PokerCommon.Model.GlobalData
{
    /// <summary>
    /// 桌子数据基类: the table the player sits at, as the room server's login reply (0xE8) and seat
    /// notices (0xD0) describe it. Players are held twice: by server seat and by client seat
    /// (DealPlayerDataUtil maps one to the other).
    /// </summary>
    public class FactoryTableItem
    {
        /// <summary>
        /// A fishing table seats four.
        /// </summary>
        private const int MAX_PLAYER_NUM = 4;

        public FactoryPlayerNode[] m_ArrSPlayers;           //按服务器座位号
        public FactoryPlayerNode[] m_ArrCPlayers;           //按客户端座位号
        public int m_iPlayerNum;

        public int m_iMinPoint;
        public int m_iMaxPoint;
        public int m_iBasePoint;
        public int m_iMinTime;
        public int m_iMaxTime;
        public int m_iServerID;
        public int m_iCenterServerID;
        public int m_iGameType;
        public int m_iPropMaxNum;
        public int m_iIfChoiceMultiple;

        private int m_iServerTimeValue;

        public FactoryTableItem()
        {
            m_ArrSPlayers = new FactoryPlayerNode[GetMaxPlayerNum()];
            m_ArrCPlayers = new FactoryPlayerNode[GetMaxPlayerNum()];
        }

        /// <summary>
        /// Server time of the login reply, in seconds since 1970; setting it also sets the clock
        /// that BY_GlobalData.GetServerTime() reads.
        /// </summary>
        public int m_iServerTime
        {
            get { return m_iServerTimeValue; }
            set
            {
                m_iServerTimeValue = value;
                Happy_BuYu.GlobalVO.BY_GlobalData.SetServerTime(value * 1000L);
            }
        }

        public virtual int GetMaxPlayerNum()
        {
            return MAX_PLAYER_NUM;
        }
    }
}
