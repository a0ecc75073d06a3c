/*
 * Shows the multiplayer win panel as a single instance reached through the static self. ShowUI
 * loads the prefab under the given parent when none exists and stores the award count, award type
 * and added score. It then activates the panel through Invoke, unless the panel is already
 * visible. Pressing OK either grants the award and opens the award display, or returns to the mode
 * select screen, and in both cases hides the panel. Destroy clears self, so the next ShowUI loads
 * a new copy.
 */
using PokerCommon;
using PokerCommon.Util;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.Miner
{
    public class UI_MinerMultiplayerWin : MonoBehaviour
    {
        private const string TAG = "UI_MinerMultiplayerWin ";
        public static UI_MinerMultiplayerWin self;

        /// <summary>
        /// 名字标签 
        /// </summary>
        public UILabel lab_self_ranknum;
        /// <summary>
        /// 图片 奖励的类型
        /// </summary>
        public UISprite spr_award_1;
        /// <summary>
        /// 奖励的数量
        /// </summary>
        public UILabel lab_award_1;
        /// <summary>
        /// 确认
        /// </summary>
        public UILabel lab_ok_lib;
        public GameObject btn_Ok;
        /// <summary>
        /// 胜利
        /// </summary>
        public UISprite spr_Win;
        /// <summary>
        /// 恭喜！
        /// </summary>
        public UISprite spr_Congratulations;
        public int awardCount = 0;//奖励数量
        public int awardType;//奖励类型
        public int addScore = 0;
        public UISprite JL_1;
        public string getAawrdStr;
        public string confirmStr;


        public static void ShowUI(Transform parent, int award, int type, int score)
        {
            // The lines below depend on the loaded component's Awake setting self. The panel
            // starts inactive and first appears in ActiveGameObject.
            if (self == null)
            {
                string sPath = "BY/UIPrefab/GoldenMiner/Multiplayer/";
                Vector3 vPos = Vector3.zero;
                GameObject obj = Tools.makeInstance(sPath + "UI_MinerMultiplayerWin", parent, vPos);
                obj.name = "UI_MinerMultiplayerWin";
                obj.SetActive(false);
            }
            self.awardCount = award;
            self.awardType = type;
            self.addScore = score;
            // A panel that is already showing only takes the new values. Its award label is not
            // redrawn, because only ActiveGameObject writes it.
            if(self.gameObject.activeSelf)
            {
                return;
            }
            self.Invoke("ActiveGameObject", 0);
        }
        private void Awake()
        {
            self = this;
            btn_Ok = transform.FindChild("btn_Ok").gameObject;
            BY_MinerTools.AddClick(btn_Ok, OnClick);
            btn_Ok.transform.FindChild("tf_btn_anim/get_spr/lab_ok_lib").GetComponent<UILabel>().text = TextLib.GetText("alert_667");
            Transform objTransform = transform.FindChild("UI/UI_top_zi");
            spr_Congratulations = objTransform.FindChild("spr_Congratulations").GetComponent<UISprite>();
            getAawrdStr = TextLib.GetText("alert_667");
            confirmStr = TextLib.GetText("alert_001");
            PicLib.SetUISpriteByName(spr_Congratulations, "by_kss_js_gxhddm", true);

        }

        public void Destroy()
        {
            GameObject.Destroy(gameObject);
            self = null;
        }
        private void OnClick(GameObject go)
        {
            CPrint.printError("UI_MinerMultiplayerWin  , " + go.name);
            if (go == btn_Ok)
            {
                // The award is added to the local player in this click, before the award display
                // opens. With neither an award count nor a score to give, the player leaves the
                // mode instead.
                if (awardCount > 0 || addScore > 0)
                {
                    BY_LbPlayerNode myPlayer = (GDUtil.myPlay as BY_LbPlayerNode);
                    myPlayer.AddMoneyOrPropEtc(awardType, awardCount, true);
                    int[][] arrAward = new int[][] { new int[] { awardType, awardCount } };
                    UI_ShowAwardUI04.ExParam exParam;
                    exParam = new UI_ShowAwardUI04.ExParam();
                    exParam.list_Award = arrAward;
                    exParam.fromType = UI_ShowAwardUI04.FromType.FromType_DoubleMiner;
                    exParam.addScore = addScore;
                    UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, exParam);
                }
                else
                {
                    BY_MinerGame.ModeExitShowUI(2);
                    UIManager.OpenUI(UI_Id.UIId_MinerModeSelect, null);
                }
                gameObject.SetActive(false);
            }
        }
        public void ActiveGameObject()
        {
            Tools.SetUIFieldValue(gameObject, this);
            lab_award_1.text = awardCount.ToString();
            ((UI_MinerMultiplayer)UI_MinerMultiplayer.GetInstance()).panel_Second.gameObject.SetActive(true);
            gameObject.SetActive(true);
        }
    }
}
