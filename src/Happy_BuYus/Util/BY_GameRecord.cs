using System.Runtime.InteropServices;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using UnityEngine;

namespace Happy_BuYus.Util
{
    /// <summary>
    /// Reports how far a player got: a step number (new-player flow, first room, tutorial) or a
    /// node of the way into a room with a note, sent to the lobby server for its statistics. The
    /// server answers nothing the client waits for, so a report never blocks the next one.
    /// </summary>
    public class BY_GameRecord
    {
        public const short MSG_GAME_RECORD = 0x180;     // 流程步骤统计
        public const short MSG_GAME_NODE = 0x181;       // 进入渔场节点统计

        [StructLayout(LayoutKind.Sequential)]
        public class GameRecordReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int iUserID;
            public int iStep;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class GameNodeReqDef
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int iUserID;
            public int iNode;
            [MyAttribute(ConstLen.LEN_128)]
            public string szInfo = string.Empty;
        }

        static BY_GameRecord instance;

        public static BY_GameRecord getInstance()
        {
            if (instance == null)
            {
                instance = new BY_GameRecord();
            }
            return instance;
        }

        public void SendRecord(int iUserID, int iStep)
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BY_GameRecord SendRecord() userId=" + iUserID + ",step=" + iStep);
            }
            BY_LbHttpMsgReq.HttpSendMsg(MSG_GAME_RECORD, new GameRecordReqDef { iUserID = iUserID, iStep = iStep }, true, false);
        }

        public void SendGameNode(int iUserID, int iNode, string info)
        {
            if (CPrint.isPrint)
            {
                Debug.Log("BY_GameRecord SendGameNode() userId=" + iUserID + ",node=" + iNode + "," + info);
            }
            BY_LbHttpMsgReq.HttpSendMsg(MSG_GAME_NODE, new GameNodeReqDef { iUserID = iUserID, iNode = iNode, szInfo = info ?? string.Empty }, true, false);
        }
    }
}
