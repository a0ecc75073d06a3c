/*
 * Shows the result of a daily match and keeps the player's best score for the current race type in
 * PlayerPrefs. ShowUI unpacks an int array from the caller (rank, score, bonus percentages and
 * challenge count), fills the labels and picks the win or fail art. It then looks up what the next
 * attempt costs in the race's consume table. It also counts one daily-match finish toward tasks
 * and starts a 30-second countdown that returns to the lobby on its own. The exit, try-again and
 * share buttons lead back to the lobby, to a retry, or to the share panel.
 */
using UnityEngine;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Util;

namespace Happy_BuYu.Daily
{
    public class UI_DailyMatchResult : BY_BasePanel
    {
        const string TAG = "UI_DailyMatchResult ";
        const string RecordScore = "maxIntegral";

        public UILabel lab_CurInteger;
        public UILabel lab_MaxInteger;
        public UILabel lab_Add;
        public UILabel lab_ranknum;
        public UILabel lab_updateRate;
        public UILabel lab_ClubAdd;
        public UILabel lab_NeedMoney;
        public UISprite spr_PseudoValues;
        public UILabel lab_Countdown;
        public UISprite spr_UIFail;
        public UISprite UI_win;
        public UIButton btn_share;
        public UIButton btn_exit;
        public UIButton btn_again;
        int countDownNum;
        /// <summary>
        /// Set to true when the player leaves through the try-again button. ShowUI clears it each
        /// time the panel opens.
        /// </summary>
        public static bool isTryAgain;
        public static bool isShareZone;
        public UI_DailyMatchResult()
        {

        }

        public static UI_DailyMatchResult self = null;

        public static UI_DailyMatchResult GetInstance()
        {
            return self;
        }

        public override void Awake()
        {
            self = this;
            // Assigned before base.Awake, so any use of it inside the base Awake already sees
            // true.
            isUserFieldValueNew = true;
            base.Awake();
        }

        public override void ShowUI(System.Object objEx)
        {
            isTryAgain = false;
            base.ShowUI(objEx);
            isShareZone = false;
            countDownNum = 30;
            // Indexes read below: [2] rank (0 means a loss), [3] score, [4] and [6] percentages
            // shown with a % sign, [5] challenge count. The array must hold at least seven
            // entries.
            int[] objArr = (int[])objEx;

            // The record is stored as "serverTime_score" under a key ending in the race type, so
            // each race type keeps its own best.
            string oldRecord = PlayerPrefs.GetString(RecordScore + BY_GlobalData.raceType);

            if (!Sdk.Tools.isNull(oldRecord))
            {
                long[] recordArr = Sdk.Tools.splitStrToLongArr(oldRecord, "_");
                // The old best is kept only if it is at least the new score and MatchTimeIng
                // accepts its timestamp for this race type. Otherwise the new score replaces it,
                // stamped with the current server time.
                if (recordArr[1] >= objArr[3] && DailyMatchTimeData.MatchTimeIng(BY_GlobalData.raceType, recordArr[0]) >= 0)
                {
                    lab_MaxInteger.text = recordArr[1] + "";
                }
                else
                {
                    lab_MaxInteger.text = objArr[3] + "";
                    PlayerPrefs.SetString(RecordScore + BY_GlobalData.raceType, BY_GlobalData.GetServerTime() + "_" + objArr[3]);
                }
            }
            else
            {
                lab_MaxInteger.text = objArr[3] + "";
                PlayerPrefs.SetString(RecordScore + BY_GlobalData.raceType, BY_GlobalData.GetServerTime() + "_" + objArr[3]);
            }

            lab_CurInteger.text = objArr[3] + "";
            lab_Add.text = objArr[4] + "%";
            if (objArr[2] == 0)
            {

                spr_UIFail.gameObject.SetActive(true);
                UI_win.gameObject.SetActive(false);
            }
            else
            {
                lab_ranknum.text = objArr[2] + "";
                UI_win.gameObject.SetActive(true);
                spr_UIFail.gameObject.SetActive(false);

            }
            lab_ClubAdd.text = objArr[6] + "%";

            DailyMatchTimeData.DailyMatchTimeCof curConfig = DailyMatchTimeData.GetMatchDataByNum(BY_GlobalData.raceType);
            if (curConfig != null)
            {
                int challengeCount = objArr[5];
                // Both branches show the same percentage. The difference is that below
                // max_upgradeRate the count goes up by one, so the cost shown below is for the
                // next challenge. For example, with a rate of 5, a max of 50 and 3 challenges, 15%
                // is shown and the cost row for challenge 4 is used.
                if ((challengeCount * DailyData.updateGradeRate) >= DailyData.max_upgradeRate)
                {
                    lab_updateRate.text = (challengeCount * DailyData.updateGradeRate) + "%";
                }
                else
                {
                    lab_updateRate.text = (challengeCount * DailyData.updateGradeRate) + "%";
                    challengeCount += 1;
                }


                if (curConfig.consumeItem != null)
                {
                    // Each row is read as [from, to, kind, value, value2]; the first row whose
                    // inclusive range holds challengeCount wins, and if none matches the cost label
                    // stays as it was.
                    for (int i = 0; i < curConfig.consumeItem.Length; i++)
                    {
                        if (challengeCount >= curConfig.consumeItem[i][0] && challengeCount <= curConfig.consumeItem[i][1])
                        {
                            // Kind 1 shows only the amount in [3]. Kind 2 shows the goods icon for
                            // id [3] with the amount in [4]. Kind 3 shows goods icon 1 with the
                            // amount in [3]. Any other kind leaves the label untouched but still
                            // ends the search.
                            if (curConfig.consumeItem[i][2] == 1)
                            {
                                lab_NeedMoney.text = curConfig.consumeItem[i][3] + "";
                            }
                            else
                            {

                                if (curConfig.consumeItem[i][2] == 2)
                                {
                                    GameTools.SetGoodsIconUISprite(spr_PseudoValues, curConfig.consumeItem[i][3], false);
                                    lab_NeedMoney.text = curConfig.consumeItem[i][4] + "";
                                }
                                else if (curConfig.consumeItem[i][2] == 3)
                                {
                                    GameTools.SetGoodsIconUISprite(spr_PseudoValues, 1, false);
                                    lab_NeedMoney.text = curConfig.consumeItem[i][3] + "";
                                }
                            }

                            break;
                        }
                    }
                }
            }

            Task.AddTaskTimes(Task.T_NA_DaliyMatch_Finish_times, 1, null);
            // Starts after one second and ticks every second. CountDown closes the panel when the
            // count reaches zero.
            InvokeRepeating("CountDown", 1, 1f);
        }

        protected override void OnClick(GameObject go)
        {
            Debug.Log(TAG + "OnClick() go = " + go.name);

            if (go == btn_exit.gameObject)
            {
                EnterLobby.SetOpenType(51);
                BY_GameMain.self.ReturnLobby();
                UIManager.DestroyUI(UIPanelExBLLayer.panelStr_262);
            }
            else if (go == btn_again.gameObject)
            {
                // An empty message means entry is allowed. Any other text is shown as a tip and
                // the panel stays open.
                string msg = UI_DailyChoiceRoom.AllowEnter(BY_GlobalData.raceType, true);
                if (Sdk.Tools.isNull(msg))
                {
                    BY_GameMain.self.ReturnLobby();
                    UIManager.DestroyUI(UIPanelExBLLayer.panelStr_262);
                    isTryAgain = true;
                }
                else
                {
                    BY_GameGlobalParam dataParam = GDUtil.globalParams as BY_GameGlobalParam;
                    InsideMsgUtil.SendInsideMsg("tipsShow", msg, dataParam.m_strFishChildKey);
                }
            }
            else if (go == btn_share.gameObject)
            {
                if(GameSet.shareOpen == 0){
                          BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                }else{
                // The share panel receives 12, 0 and the score read back from the current-score
                // label, which ShowUI set from objArr[3].
                UIManager.OpenUI(UIPanelExBLLayer.panelStr_256, new int[] { 12, 0, int.Parse(lab_CurInteger.text) });
                }
            }
        }

        void CountDown()
        {
            // Starting from 30, the 30th tick leaves 0. That tick calls CancelInvoke to stop
            // further ticks and then takes the same path as the exit button.
            countDownNum--;
            lab_Countdown.text = "关闭界面倒计时：" + countDownNum + "S";
            if (countDownNum == 0)
            {
                CancelInvoke();
                EnterLobby.SetOpenType(51);
                BY_GameMain.self.ReturnLobby();
                UIManager.DestroyUI(UIPanelExBLLayer.panelStr_262);
            }
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
        }
    }

}
