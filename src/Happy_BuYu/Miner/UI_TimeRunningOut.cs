/*
 * Shows the end-of-round offer to buy extra time or steps in the miner game, with a five-second
 * countdown that ends the game when it runs out. ShowUI defers to ActiveGameObject, which picks
 * the MinerEndAddtime entry for BuyAmount, fills the icon, price and note, and starts the
 * countdown. Clicking buy pauses the countdown and then either sends the add-time request or, when
 * the player lacks the currency, shows an alert that leads to the pay screen with StartCountDown
 * as its callback. Awake must run first, because every static member reaches the panel through the
 * self it sets.
 */
using UnityEngine;
using PokerCommon.Music;
using PokerCommon.Util;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Miner;


namespace Happy_BuYu.Miner
{
    public class UI_TimeRunningOut : MonoBehaviour
	{
		private const string TAG = "UI_TimeRunningOut";
		/// <summary>
		/// Set in Awake; ShowUI, CloseUI and both alert callbacks depend on it being set.
		/// </summary>
		public static UI_TimeRunningOut self;
        GameObject btn_Buy;
        UILabel lb_Note;
        UILabel lb_Price;
        UILabel lb_CountDown;
        UISprite spr_BigIcon;
        UISprite spr_TimeOrStepOut;
        BY_LbPlayerNode lobbyPlayerNode;
        /// <summary>
        /// Offer entry chosen in ActiveGameObject; BuyPrice[0] selects the currency (1 checks
        /// integral, 2 checks coupon) and BuyPrice[1] is the amount.
        /// </summary>
        public MinerEndAddtime addtimeData;
        GameObject go_TimeOver;
        /// <summary>
        /// Seconds shown on the label; StartCountDown resets it to 5 and UpdateCountDown decrements
        /// it.
        /// </summary>
        int CountDownTime = 5;

        public int BuyAmount;
         public static void ShowUI()
        {
             // Already showing, so the offer and countdown are not rebuilt.
             if(self.gameObject.activeSelf)
             {
                 return;
             }
            // Invoke with zero delay runs ActiveGameObject on a later frame instead of inside this
            // call.
            self.Invoke ("ActiveGameObject",0);
        }
		void Awake()
		{
			self = this;
            btn_Buy = transform.FindChild("btn_Buy").gameObject;
            lb_Price = btn_Buy.transform.FindChild("lb_Price").GetComponent<UILabel>();
            lb_Note = transform.FindChild ("lb_Note").GetComponent<UILabel>();
            lb_CountDown = transform.FindChild("lb_Countdown").GetComponent<UILabel>();
            spr_BigIcon = btn_Buy.transform.FindChild("spr_BigIcon").GetComponent<UISprite>();
            go_TimeOver = transform.FindChild("UI_timeover").gameObject;
            go_TimeOver.gameObject.SetActive(false);
            spr_TimeOrStepOut = go_TimeOver.transform.Find("time").GetComponent<UISprite>();
            BY_MinerTools.AddClick(btn_Buy, OnClick);
		}

        void OnClick(GameObject go)
        {
            CPrint.printString( "UI_TimeRunningOut click"+go.name);
            if (go == btn_Buy)
            {
                // The countdown is stopped before any check, so an alert or purchase cannot be cut
                // off by the timeout; it resumes only through StartCountDown.
                CancelInvoke("UpdateCountDown");
                if (addtimeData.BuyPrice[0] == 1)
                {
                    if (lobbyPlayerNode._m_iIntegral < addtimeData.BuyPrice[1])
                    {
                        // Not enough integral: the alert's callback opens the pay screen, passing
                        // StartCountDown so the countdown can restart from there.
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_101"), null, CallBack_AlertBuyDiamond, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                }
                else if (addtimeData.BuyPrice[0] == 2)
                {
                    if (lobbyPlayerNode.coupon < addtimeData.BuyPrice[1])
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_460"), null, CallBack_AlertBuyCoupon, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                }
                // A currency type other than 1 or 2 skips the balance check and sends the request
                // directly.
                BY_MinerNetSender.SendMinerAddTime();
            }
          
        }

        /// <summary>
        /// Timeout path: hides the second panel, this panel and the banner, then moves the game to
        /// GAME_OVER.
        /// </summary>
        private static void CloseUI()
        {
            ((UI_GoldenMiner)UI_MinerBase.GetInstance()).panel_Second.gameObject.SetActive(false);
            self.gameObject.SetActive(false);
            self.go_TimeOver.gameObject.SetActive(false);
            ((UI_GoldenMiner)UI_MinerBase.GetInstance()).ChangeMinerGameState(BY_MinerGame.GameState.GAME_OVER);
        }
        private static void CallBack_AlertBuyCoupon()
        {
            UI_Pay.OpenUI("103", self.StartCountDown);
        }
         private static void CallBack_AlertBuyDiamond()
         {
             UI_Pay.OpenUI("102", self.StartCountDown);
         }
         private void ActiveGameObject()
         {
             MusicManage.PlayMusicByNum("goldover");
             lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
             ((UI_GoldenMiner)UI_MinerBase.GetInstance()).panel_Second.gameObject.SetActive(true);
             gameObject.SetActive(true);
             // Keeps the first entry with timeUpperLimit <= BuyAmount <= timeLowerLimit; if none
             // fits, the last entry stays in addtimeData, and an empty list leaves the previous
             // value.
             for (int i = 0; i < BY_GoldenMinerData.GetAllEndAddTimeData().Count; i++)       //找到相应商品数据
             {
                 addtimeData = BY_GoldenMinerData.GetAllEndAddTimeData()[i];
                 if (this.BuyAmount >= addtimeData.timeUpperLimit && this.BuyAmount <= addtimeData.timeLowerLimit)
                 {
                     break;
                 }
             }
             Vector3 scale = Vector3.one;
             PicLib.SetUISpriteByNum(spr_BigIcon, BY_PropManage.GetPropIconName(addtimeData.BuyPrice[0]), true);
             scale.x = scale.y = 0.6f;
             spr_BigIcon.transform.localScale = scale;
             // The banner sprite follows the level's limit type; any other type keeps whatever
             // sprite the banner already had.
             if (((UI_GoldenMiner)UI_MinerBase.GetInstance()).passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME)
             {
                 PicLib.SetUISpriteByNum(spr_TimeOrStepOut, "by_kg_timesup", true);
             }
             else if (((UI_GoldenMiner)UI_MinerBase.GetInstance()).passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTIME_STEP)
             {
                 PicLib.SetUISpriteByNum(spr_TimeOrStepOut, "by_kg_csyw", true);
             }
             lb_Price.text = addtimeData.BuyPrice[1].ToString();
             // Type 1 shows the amount from AddTimeOrStep[0], type 2 the amount from
             // AddTimeOrStep[1].
             if (UI_MinerModeSelect.self.levelManage.curLevel.passLimitTypeArr[0] == 1)
             {
                 lb_Note.text = TextLib.GetText("alert_336", addtimeData.AddTimeOrStep[0]);
             }
             else if (UI_MinerModeSelect.self.levelManage.curLevel.passLimitTypeArr[0] == 2)
             {
                 lb_Note.text = TextLib.GetText("alert_337", addtimeData.AddTimeOrStep[1]);
             }	
             StartCountDown();
         }
        public void UpdateCountDown()
        {
            // Traced from StartCountDown: the ticks at 1 to 6 seconds show 5 down to 0, and the
            // tick at 7 seconds finds -1 and closes the panel.
            if (CountDownTime < 0)
            {
                CloseUI();
                CancelInvoke("UpdateCountDown");
            }
            lb_CountDown.text = CountDownTime.ToString();
            CountDownTime--;

        }
        public void StartCountDown()
        {
            CancelInvoke("UpdateCountDown");
            CountDownTime = 5;
            lb_CountDown.text = CountDownTime.ToString();
            // Switching the banner off and on runs OnEnable on its components again, so its
            // enable-time behaviour repeats on every restart.
            go_TimeOver.gameObject.SetActive(false);
            go_TimeOver.gameObject.SetActive(true);
            // The backing and text sprites get their alpha raised and scale reset to one, so the
            // banner starts fully visible at normal size.
            UISprite spr_di= go_TimeOver.transform.FindChild("di").GetComponent<UISprite>();
            Color diColor = spr_di.color;
            diColor.a = 255;
            spr_di.color = diColor;
            spr_di.transform.localScale = Vector3.one;
            UISprite spr_time = go_TimeOver.transform.FindChild("time").GetComponent<UISprite>();
            Color timeColor = spr_time.color;
            timeColor.a = 255;
            spr_time.color = timeColor;
            spr_time.transform.localScale = Vector3.one;
            // First tick after one second, then one every second.
            InvokeRepeating ("UpdateCountDown", 1, 1);
        }
	}
}
