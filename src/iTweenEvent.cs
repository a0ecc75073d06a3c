/*
 * Handles a completion callback whose parameter is a string of '|'-separated tokens and acts on
 * the first token only. "leaveIsland" opens the enter-fish-scene effect UI, and "ShowNormalCamera"
 * logs that the camera was restored.
 */
using UnityEngine;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;


public class iTweenEvent : MonoBehaviour 
{
    private void oncomplete(object param)
    {
        if (param == null)
            return;
        
        // Any non-string parameter fails this cast.
        string str = (string)param;

        if (string.IsNullOrEmpty(str))
            return;

        string[] arr = str.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);

        if (arr != null)
        {
            if (arr[0] == "leaveIsland")
            {
                UIManager.OpenUI(UI_Id.UIId_Lb_Eff_EnterFishSceneByIsland, null,0,0);
                return;
            }
            else if (arr[0] == "ShowNormalCamera")
            {
                Debug.Log("摄像机已还原");
                if (Happy_BuYu.Lobby.BY_LbIslandPanel.instance.m_iNowIslandID >= 0)
                {

                }
            }
        }
    }


}
