using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Util;

namespace Happy_BuYu.Game
{
    /// <summary>
    /// 渔场主端口的逻辑中介: every 50 ms it pays out the gold of our nets whose drop was never
    /// shown (BY_GameTableItem.CheckNetExplosionGold); the fast match's queue notices fill the
    /// waiting panel (UI_FastMatchWait) and, once the queue is full, start the match.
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
            if (iMsgType != (int)LbMsgType.FastMatchingQueueNotice || UI_FastMatchWait.self == null)
            {
                return;
            }
            FastMatchQueueNotice notice = XConvert.ToObject<FastMatchQueueNotice>(pMsg);
            UI_FastMatchWait.MatchPeople[] people = new UI_FastMatchWait.MatchPeople[notice.people.Length];
            for (int i = 0; i < people.Length; i++)
            {
                people[i] = new UI_FastMatchWait.MatchPeople();
                people[i].id = notice.people[i].iUserID;
                people[i].url = notice.people[i].szHeadUrl;
            }
            UI_FastMatchWait.self.UpdateMatchPeopleCount(notice.cPeopleCount, people);
            if (notice.cReady == 1)
            {
                UI_FastMatchWait.self.FastMatchReady();
            }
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
