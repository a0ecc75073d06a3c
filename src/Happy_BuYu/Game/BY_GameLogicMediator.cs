using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 渔场主端口的逻辑中介: every 50 ms it pays out the gold of our nets whose drop was never
    /// shown (BY_GameTableItem.CheckNetExplosionGold).
    /// </summary>
    public class BY_GameLogicMediator : IGameLogicMediator
    {
        private static BY_GameLogicMediator g_sInstance;

        public static BY_GameLogicMediator Instance
        {
            get { return g_sInstance; }
        }

        /// <summary>
        /// Each room gets a new mediator.
        /// </summary>
        public static BY_GameLogicMediator CreateInstance()
        {
            g_sInstance = new BY_GameLogicMediator();
            return g_sInstance;
        }

        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
        }

        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
        }

        public void UpdateFiftyMs()
        {
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;
            if (tableItem != null)
            {
                tableItem.CheckNetExplosionGold();
            }
        }
    }
}
