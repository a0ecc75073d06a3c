using System.Runtime.InteropServices;

/*
 * 渔场内的任务记录. The player's daily task list travels from the lobby into the room
 * (BY_GlobalData.m_listDailyTaskInfo) and back; the mission notices are the room's own timed
 * missions (kill so many fish of a kind), child port messages starting with cMsgType.
 */
namespace Happy_BuYu.Game
{
    [StructLayout(LayoutKind.Sequential)]
    public class GameDailyTaskInfo
    {
        public int iTaskNum;                        // 任务编号 (Task.num)
        public int iProgress;                       // 当前进度
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MissionStartNotice
    {
        public byte cMsgType;
        public int iMissionID;                      // 任务ID
        public int iFishType;                       // 需要击杀的鱼
        public int iNeedNum;                        // 需要击杀的数量
    }

    [StructLayout(LayoutKind.Sequential)]
    public class MissionFinishNotice
    {
        public byte cMsgType;
        public int iMissionID;                      // 任务ID
        public int iResult;                         // 0完成 其它失败
    }
}
