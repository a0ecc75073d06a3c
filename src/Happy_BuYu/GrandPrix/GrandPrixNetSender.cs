/*
 * Sends the three grand-prix HTTP requests (match info, daily ranking and weekly ranking) and
 * decodes their binary replies. Each request carries only a message header and is told apart by
 * its handle code. HandleInfoRes receives the reply bytes together with that code and reads a
 * status int first. Only when the status is 0 does it read the payload and hand it to the
 * UI_GrandPrix_ConChallenge instance. DataInputStream is read strictly in sequence, so the field
 * order in each branch must match the reply layout exactly.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using Sdk;
using System.Runtime.InteropServices;



namespace Happy_BuYu.GrandPrix
{
    public class GrandPrixNetSender
    {
        private static string TAG = "GrandPrixNetSender ";

        /// <summary>
        /// These handle codes are shared by the senders and the dispatch in HandleInfoRes; a reply
        /// with any other code falls through and is ignored.
        /// </summary>
        private const short HANDLE_GrandPrix_GET_INFO = 368;
        private const short HANDLE_GrandPrix_GET_RANK_DATA = 369;
        private const short HANDLE_GrandPrix_GET_WEEK_RANK_DATA = 370;

        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetBigPrizeInfoReqDef
        {
            /// <summary>
            /// The header is the request's only field, so no payload follows it.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        /**
         *  发送获取大奖赛信息
         */
        public static void SendGetBigPrizeData()
        {
            CPrint.printString(TAG + "SendMsg---SendGetBigPrizeData");
            MsgGetBigPrizeInfoReqDef reqMsg = new MsgGetBigPrizeInfoReqDef();
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_GrandPrix_GET_INFO, reqMsg, true);
        }

        /**
         *  发送获取大奖赛当日排名
         */
        public static void SendRankData()
        {
            CPrint.printString(TAG + "SendMsg---SendRankData");
            MsgGetBigPrizeInfoReqDef reqMsg = new MsgGetBigPrizeInfoReqDef();
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_GrandPrix_GET_RANK_DATA, reqMsg, true);
        }
        /**
         *  发送获取大奖赛当周排名
         */
        public static void SendWeekRankData()
        {
            CPrint.printString(TAG + "SendMsg---SendWeekRankData");
            MsgGetBigPrizeInfoReqDef reqMsg = new MsgGetBigPrizeInfoReqDef();
            BY_LbHttpMsgReq.HttpSendMsg(HANDLE_GrandPrix_GET_WEEK_RANK_DATA, reqMsg, true);
        }




        /**
         *  处理获取大奖赛信息响应
         */
        public static void HandleInfoRes(byte[] pMsg, int type)
        {
            // A null buffer is dropped without effect for every handle code.
            if (pMsg != null)
            {
                if (type == HANDLE_GrandPrix_GET_INFO)
                {
                    CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_GrandPrix_GET_INFO");
                    DataInputStream dis = new DataInputStream(pMsg, 0);

                    int status = dis.ReadInt();
                    if (status == 0)
                    {
                        int needIntegral = dis.ReadInt();
                        int diamondAward = dis.ReadInt();
                        int firstIntegral = dis.ReadInt();
                        int startIntegral = dis.ReadInt();
                        int isEnabled = dis.ReadInt();
                        // The values keep their read order, so the receiver gets needIntegral at
                        // 0, diamondAward at 1, firstIntegral at 2, startIntegral at 3 and
                        // isEnabled at 4.
                        int[] GrandPrixConData = new int[5] { needIntegral, diamondAward, firstIntegral, startIntegral, isEnabled };
                        UI_GrandPrix_ConChallenge.self.GetGrandPrixDataCon(GrandPrixConData);
                    }
                }
                else if (type == HANDLE_GrandPrix_GET_RANK_DATA)
                {
                    DataInputStream dis = new DataInputStream(pMsg, 0);

                    int status = dis.ReadInt();
                    if (status == 0)
                    {
                        // Each of the iSize records has six fields: int, string read with length
                        // 64, int, string read with length 256, int, int. All six are stored as
                        // strings.
                        int iSize = dis.ReadInt();
                        string[][] rankData = new string[iSize][];
                        for (int i = 0; i < iSize; i++)
                        {
                            rankData[i] = new string[]
                            {
                                (dis.ReadInt()).ToString(),
                                dis.ReadString(64),
                                (dis.ReadInt()).ToString(),
                                dis.ReadString(256),
                                (dis.ReadInt()).ToString(),
                                (dis.ReadInt()).ToString()
                            };
                        }
                        int myRank;
                        // The player's own rank follows the list only when the list is non-empty.
                        // With no entries nothing more is read and 0 is passed on.
                        if (iSize > 0)
                        {
                            myRank = dis.ReadInt();
                        }
                        else
                        {
                            myRank = 0;
                        }

                        UI_GrandPrix_ConChallenge.self.GetGrandPrixRankDayData(myRank);
                        UI_GrandPrix_ConChallenge.self.GetGrandPrixDayData(rankData);
                    }
                    // The next refresh time is recomputed whether or not the status was 0.
                    UI_GrandPrix_ConChallenge.nextRefreshTime = UI_GrandPrix_ConChallenge.getNextTime();
                }
                else if (type == HANDLE_GrandPrix_GET_WEEK_RANK_DATA)
                {
                    DataInputStream dis = new DataInputStream(pMsg, 0);

                    int status = dis.ReadInt();
                    if (status == 0)
                    {
                        // One record is always read after the count, even when iCount is 0. Only
                        // that single record is forwarded, and a zero count sends null instead of
                        // the record.
                        int iCount = dis.ReadInt();
                        string[] weekRankData = new string[]
                        {
                            (dis.ReadInt()).ToString(),
                            dis.ReadString(64),
                            (dis.ReadInt()).ToString(),
                            dis.ReadString(256),
                            (dis.ReadInt()).ToString(),
                            (dis.ReadInt()).ToString()
                        };
                        if (iCount == 0)
                        {
                            string[] rankData = null;
                            UI_GrandPrix_ConChallenge.self.GetGrandPrixWeekData(rankData);
                        }
                        else
                        {
                            UI_GrandPrix_ConChallenge.self.GetGrandPrixWeekData(weekRankData);
                        }


                    }
                }
            }
        }
    }
}
