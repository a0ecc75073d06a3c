/*
 * Decides what the back or exit action does, from the open lobby panels, the selected room mode
 * and the isHitFish flag. ShowExitGameAlert takes one action per call: it closes a single panel,
 * returns to mode select, answers the miner matching state, or opens a confirm dialog through
 * BY_AlertPanel. Type 0 handles the lobby, and any other type handles the fishing scene. EnterFish
 * is the confirm callback that sends the player into a room. Clear resets the flag that picks
 * between the two lobby flows.
 */
using UnityEngine;

using Happy_BuYu;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using Happy_BuYu.Miner;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;

//退出游戏
public class GameExit
{
    private const string TAG = "GameExit ";

    /// <summary>
    /// Picks which lobby flow ShowExitGameAlert follows and which prompt the non-lobby path shows.
    /// In this class only Clear writes it, always back to false.
    /// </summary>
    public static bool isHitFish = false;

    /// <summary>
    /// Only the first matching branch in each chain runs. With both the forge and the bag open, one
    /// call destroys the forge UI, and the next call closes the bag.
    /// </summary>
    public static void ShowExitGameAlert(int type)
    {
        // Used as-is by the confirm prompts that offer EnterFish. In the isHitFish branch it is
        // replaced by the player's leave tip, so the ending check further down can read it.
        string info = TextLib.GetText("alert_092");
        if (type == 0)
        {
            // If myPlay is not a lobby player node, the cast yields null and the call does
            // nothing.
            BY_LbPlayerNode player_lb = GDUtil.myPlay as BY_LbPlayerNode;
            if (player_lb != null)
            {
                // While the player node forbids closing windows, the whole lobby path is skipped.
                if (player_lb.m_bCanCloseWindow == true)
                {
                    if (isHitFish == false)
                    {
                        if (UI_Forge.self != null && UI_Forge.self.gameObject.activeSelf)
                        {
                            GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_Lb_Forge);
                        }
                        else if (UI_Bag.self != null && UI_Bag.self.gameObject.activeSelf)
                        {
                            UI_Bag.self.CloseUI();
                        }
                        else if (UI_FastMatchSignUp.self != null && UI_FastMatchSignUp.self.gameObject.activeSelf)
                        {
                            UI_ModeSelect.BackToModeSelect();
                        }
                        //否则根据当前房间模式处理
                        else if (UI_ModeSelect.ModeIndex.Index_Common == UI_ModeSelect.index_ModeSelected)
                        {
                            UI_ModeSelect.BackToModeSelect();
                        }
                        else if (UI_ModeSelect.ModeIndex.Index_CopyMap == UI_ModeSelect.index_ModeSelected)
                        {
                            // With isGetInfo true and no matching in progress, neither branch
                            // runs, so the press has no effect.
                            if (UI_MinerModeSelect.isGetInfo == false && UI_MinerModeSelect.isEnterMatching == false)
                            {
                                UI_ModeSelect.BackToModeSelect();
                            }
                            else if (UI_MinerModeSelect.isEnterMatching)
                            {
                                UI_MinerModeSelect.ResponseMatching();
                            }
                        }
                        else if (player_lb.m_iMoney == 0)
                        {
                            BY_AlertPanel.m_instance.Display(player_lb.GetLeaveGameTip(), TextLib.GetText("alert_001"), BY_AlertPanel.m_instance.exitGameFun, true, null, 0, null, true, BY_AlertPanel.ShowType.type_Common);
                        }
                        else
                        {
                            BY_AlertPanel.m_instance.Display(info, TextLib.GetText("alert_001"), EnterFish, true, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                        }
                    }
                    else
                    {
                        info = player_lb.GetLeaveGameTip();
                        // In this flow the room mode is checked before the open panels. The mode
                        // branches also close the bag before going back, so both happen in one
                        // press.
                        if (UI_ModeSelect.ModeIndex.Index_Common == UI_ModeSelect.index_ModeSelected)
                        {
                            if (UI_Bag.self != null && UI_Bag.self.gameObject.activeSelf)
                                UI_Bag.self.CloseUI();
                            UI_ModeSelect.BackToModeSelect();
                        }
                        else if (UI_ModeSelect.ModeIndex.Index_CopyMap == UI_ModeSelect.index_ModeSelected)
                        {
                            if (UI_Bag.self != null && UI_Bag.self.gameObject.activeSelf)
                                UI_Bag.self.CloseUI();

                            if (UI_MinerModeSelect.isGetInfo == false && UI_MinerModeSelect.isEnterMatching == false)
                            {
                                UI_ModeSelect.BackToModeSelect();
                            }
                            else if (UI_MinerModeSelect.isEnterMatching)
                            {
                                UI_MinerModeSelect.ResponseMatching();
                            }
                        }
                        else if (UI_Forge.self != null && UI_Forge.self.gameObject.activeSelf)
                        {
                            GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_Lb_Forge);
                        }
                        else if (UI_Bag.self != null && UI_Bag.self.gameObject.activeSelf)
                        {
                            UI_Bag.self.CloseUI();
                        }
                        else if (UI_FastMatchSignUp.self != null && UI_FastMatchSignUp.self.gameObject.activeSelf)
                        {
                            UI_ModeSelect.BackToModeSelect();
                        }
                        else if (info.EndsWith("再战三百回合吧！"))
                        {
                            BY_AlertPanel.m_instance.Display(player_lb.GetLeaveGameTip(), TextLib.GetText("alert_001"), BY_AlertPanel.m_instance.exitGameFun, true, ()=>{ BY_LbHttpMsgReq.SendDailyGetReq(); }, 0, null, true, BY_AlertPanel.ShowType.type_Common);
                        }
                        else
                        {
                            BY_AlertPanel.m_instance.Display(player_lb.GetLeaveGameTip(), TextLib.GetText("alert_001"), BY_AlertPanel.m_instance.exitGameFun, true, null, 0, null, true, BY_AlertPanel.ShowType.type_Common);
                        }
                    }
                }
            }
        }
        else
        {
            // Any type other than 0 takes this path; it needs no lobby player node.
            if (isHitFish == false)
            {
                BY_AlertPanel.m_instance.Display(info, TextLib.GetText("alert_001"), EnterFish, true, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
            }
            else
            {
                // A null cast result, when myPlay is not a game player node, skips the dialog.
                BY_GamePlayerNode player_my = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
                if (player_my != null)
                {
                    BY_AlertPanel.m_instance.DisplayExitGame(player_my.GetLeaveGameTip(), null);
                }
            }
        }
    }

    /// <summary>
    /// Passed as the confirm callback of the alert dialogs. It relies on BY_LbChooseScenePanel.self
    /// being set when the player confirms.
    /// </summary>
    public static void EnterFish()
    {
        BY_LbChooseScenePanel.self.GotoRoom_GoPlay();
    }

    public static void Clear()
    {
        isHitFish = false;
    }
}
