/*
 * Runs the lobby's island screen as a single shared mediator, created by Instance and dropped by
 * ReleaseInstance. HandleInsideMsg takes string message codes: "msg101" fills the seagull track
 * pool, attaches the island panel to the "God" object and shows it with the choose-room button.
 * "msg105" hides both again. "msg104" reads the selected island, sends a stats node for it and
 * asks the choose-scene panel to enter that island's room type. Network messages and the
 * fifty-millisecond tick do nothing here.
 */
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Music;
using UnityEngine;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYus.Util;

namespace Happy_BuYu.Lobby
{
public class BY_LbIslandMediator : IGameLogicMediator
{
    private const string TAG = "BY_LbIslandMediator ";

    private BY_LbIslandPanel m_LbIslandPanel;

    /// <summary>
    /// The constructor is private, so every caller goes through Instance.
    /// </summary>
    private BY_LbIslandMediator()
    {

    }

    /// <summary>
    /// This is null until the first Instance call and again after ReleaseInstance. The next
    /// Instance then builds a new mediator whose panel field is unset.
    /// </summary>
    private static BY_LbIslandMediator g_sLbIslandMediator = null;

    public static BY_LbIslandMediator Instance()
    {
        if (g_sLbIslandMediator == null)
        {
            g_sLbIslandMediator = new BY_LbIslandMediator();
        }

        return g_sLbIslandMediator;
    }

    public static void ReleaseInstance()
    {
        if (g_sLbIslandMediator != null)
        {
            g_sLbIslandMediator = null;
        }
    }

    /// <summary>
    /// Codes that match no case are only logged.
    /// </summary>
    public void HandleInsideMsg(string strMsgType, object msgContent)
    {
        Debug.Log("BY_LbIslandMediator 消息strMsgType=" + strMsgType + ",msgContent=" + msgContent);
        switch (strMsgType)
        {
            case "msg101":
                //创建岛屿
                ShowIsland();
                break;
            case "msg105":
                //隐藏岛屿
                HiddenIsland();
                break;
            case "msg103":
                break;
            case "msg104":
                //点击岛屿进房间
                if (BY_LbIslandPanel.instance == null)
                {
                    Debug.LogError("BY_LbIslandPanel.instance==null?");
                    break;
                }
                if (BY_LbIslandPanel.instance.GetSelectedIsland()==null)
                {
                    Debug.LogError("BY_LbIslandPanel.instance.GetSelectedIsland()==null?");
                    break;
                }
                // The island ID only picks the stats node. The room index, not the ID, decides
                // which room GotoRoom opens.
                int iRoomId=BY_LbIslandPanel.instance.GetSelectedIsland().m_iIslandID;
                int iRoomType=BY_LbIslandPanel.instance.GetSelectedIsland().m_iRoomIndex;

                Debug.LogWarning("BY_LbIslandMediator 准备进房间,roomType="+iRoomType+",roomId="+iRoomId);
                //统计
                switch (iRoomId)
                {
                    case 1: BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 133, "BY_LbIslandMediator 点岛"); break;
                    case 2: BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 134, "BY_LbIslandMediator 点岛"); break;
                    case 3: BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 135, "BY_LbIslandMediator 点岛"); break;
                    case 4: BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 136, "BY_LbIslandMediator 点岛"); break;
                    case 5: BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 137, "BY_LbIslandMediator 点岛"); break;
                }
                BY_LbChooseScenePanel.self.GotoRoom(iRoomType);
              
                break;
        }
    }

    public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
    {
      
    }

    public void UpdateFiftyMs()
    {

    }

    //===============================================内部消息 start
    /**显示岛屿：101*/
    private void ShowIsland()
    {
        // Filling the pool first lets seagulls draw tracks. Repeated "msg101" calls return early
        // there while unused tracks remain.
        SeamewTrackManage.LoadAllTrackData();
        // AddMissingComponent reuses a panel already on "God" or adds one, so showing the islands
        // again does not stack panels.
        m_LbIslandPanel = NGUITools.AddMissingComponent<BY_LbIslandPanel>(GameObject.Find("God"));
        // The static instance may not exist yet, so visibility is only set when it does.
        if(BY_LbIslandPanel.instance!=null)
            BY_LbIslandPanel.instance.SetVisible(true);
        BY_LbChooseScenePanel.self.btn_ChooseRoom.gameObject.SetActive(true);
    }

    /**隐藏岛屿：105*/
    private void HiddenIsland()
    {
        BY_LbIslandPanel.instance.SetVisible(false);
        BY_LbChooseScenePanel.self.btn_ChooseRoom.gameObject.SetActive(false);

    }

    /**检测屏蔽房间并播放背景音乐*/
    private void HandleInDestroyLoad(object msgContent)
    {
        JudgeBlockRoom();
        MusicManage.PlayMusicByNum("by_bg", -1);
    }

    /**开始加载游戏*/
    private void HandleInLeaveAniFinish(object msgContent)
    {
        // m_LbIslandPanel is only assigned by ShowIsland, so this needs "msg101" handled first.
        m_LbIslandPanel.StartLoadGame();
    }

    private void JudgeBlockRoom()
    {

    }

}
}
