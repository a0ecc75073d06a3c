/*
 * Failure screen for a miner round, reached through the static self. ShowUI activates it through
 * Invoke unless it is already active. Activation shows the golden miner UI's panel_Second and, for
 * non-guest players, requests this level's friend rank. Both buttons close the game UI and return
 * to the map. The OK button also hides the friend rank and restarts the heartbeat, and the restart
 * button reopens the entry popup.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;
namespace Happy_BuYu.Miner
{
    public class UI_MinerFail : MonoBehaviour
    {
        public static UI_MinerFail self;
        GameObject btn_ok, btn_restart;

        const string TAG = "AO_FailUI ";
        public static void ShowUI()
        {
            // Static entry point that depends on Awake having set self; an already active screen
            // is left alone.
            if (self.gameObject.activeSelf) { return; }
            self.Invoke("ActiveGameObject", 0f);

        }

        void Awake()
        {
            self = this;

            btn_ok = transform.FindChild("UI_btn_ok").gameObject;
            btn_restart = transform.FindChild("UI_btn_Restart").gameObject;

            BY_MinerTools.AddClick(btn_ok, OnClick);
            BY_MinerTools.AddClick(btn_restart, OnClick);
        }
        public void Destroy()
        {
            Destroy(gameObject);
            self = null;
        }
        /// <summary>
        /// Both buttons are registered in Awake through BY_MinerTools.AddClick, which routes their
        /// clicks here.
        /// </summary>
        void OnClick(GameObject go)
        {
            if (go == btn_ok)
            {
                BY_MinerGame.HideUI();
                // Only this branch hides the friend rank panel and restarts the heartbeat; the
                // restart path keeps the rank panel and opens the entry popup instead.
                UIManager.HideUI(UI_Id.UIId_MinerFriendRank);
                gameObject.SetActive(false);
                UI_MinerMap.self.SetOtherInterface();
                UI_MinerMap.self.PlayCurPointCTAni();
                UI_MinerMap.self.gameObject.SetActive(true);
                CHeart.StartSendHeart();
            }
            else if (go == btn_restart)
            {
                BY_MinerGame.HideUI();
                gameObject.SetActive(false);
                UI_MinerMap.self.SetOtherInterface();
                UI_MinerMap.self.PlayCurPointCTAni();
                UI_MinerMap.self.gameObject.SetActive(true);
                // The entry popup rebuilds its view from the current level, so the same level is
                // offered again.
                UIManager.OpenUI(UI_Id.UIId_MinerEntryAlert);
            }
        }

        void ActiveGameObject()
        {
            gameObject.SetActive(true);
            UI_MinerModeSelect.self.isOpenFriendUI = true;
            ((UI_GoldenMiner)UI_MinerBase.GetInstance()).panel_Second.gameObject.SetActive(true);
            if (!BY_GlobalData.IsGuest())
            {
                BY_MinerNetSender.SendGetMinerRoundFriendRank(UI_MinerModeSelect.self.levelManage.curLevel.levelNum);
            }
        }
    }


}
