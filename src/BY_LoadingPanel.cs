/*
 * Sets the loading label from the current scene. Index 1 shows entering-lobby text. Index 2 shows
 * match-room text when the server room type is 5, and game-room text otherwise.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;

public class BY_LoadingPanel : MonoBehaviour
{
    public UILabel loadingTip;
	// Use this for initialization
	void Start () 
    {
        if (Application.loadedLevelName == BY_GlobalData.unitySceneNameArr[1])
        {
            loadingTip.text = "正在进入大厅...";
        }
        else if (Application.loadedLevelName == BY_GlobalData.unitySceneNameArr[2])
        {
            int z_iRoomType = (int)BY_GlobalData.m_serverRoomType;
            switch (z_iRoomType)
            {
                case 5:                     //比赛
                    loadingTip.text = "正在为您转入比赛房间...";
                    break;
                default:
                    loadingTip.text = "正在为您转入游戏房间...";
                    break;
            }
        }
	}
}
