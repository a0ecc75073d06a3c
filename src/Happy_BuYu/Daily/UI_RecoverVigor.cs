/*
 * Shows the player's vigor and, while vigor is below the recovery cap, a per-second countdown to
 * the next automatic recovery. Awake finds the labels and buttons under this transform and wires
 * both clicks to OnClick. OnEnable and outside callers restart the timer through StartVigorTime.
 * When the countdown runs out, UpdateRecoverTime asks the server once to recover vigor. Clicking
 * the panel offers to buy vigor with coupons if the player is below the purchase limit.
 */
using UnityEngine;
using Happy_BuYu.Daily;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
namespace Happy_BuYu.Daily
{
    public class UI_RecoverVigor : MonoBehaviour
    {

        const string TAG = "UI_RecoverVigor";
        public static UI_RecoverVigor self;

        UILabel lab_vigor;
        UILabel lab_waitTime;
        UILabel lab_alert;
        string timeZeroStr;//时间为零提示
        string timeWaitStr;//等待时间提示
        public GameObject obj_VigorBg;
        public GameObject Btn_Vigor;
        /// <summary>
        /// Ensures the recovery request is sent only once per countdown. Only StartVigorTime clears
        /// it.
        /// </summary>
        public bool isSending;
   
        Lobby.BY_LbPlayerNode pLBPlayerNode;

        public UI_RecoverVigor()
        {

        }

        void Awake()
        {
            self = this;

            pLBPlayerNode = PokerCommon.Util.GDUtil.myPlay as Lobby.BY_LbPlayerNode;

            gameObject.SetActive(true);
            lab_vigor = transform.FindChild("lab_Vigor").GetComponent<UILabel>();
            lab_waitTime = transform.FindChild("spr_RecoverInfo/lab_waitTime").GetComponent<UILabel>();
            lab_waitTime.transform.parent.gameObject.SetActive(false);

            lab_alert = transform.FindChild("spr_RecoverInfo/lab_alert").GetComponent<UILabel>();

            // Awake overwrites obj_VigorBg and Btn_Vigor with children found by name, so any
            // values set on these public fields are replaced.
            obj_VigorBg = transform.FindChild("spr_RecoverInfo").gameObject;
            Btn_Vigor = transform.FindChild("btn_PayVigor").gameObject;
            UIEventListener.Get(obj_VigorBg).onClick = OnClick;
            UIEventListener.Get(Btn_Vigor).onClick = OnClick;

            timeZeroStr = TextLib.GetText("alert_136");
            timeWaitStr = TextLib.GetText("alert_137");
            // recoverVigorTime is divided by 60 and then by 1000, reading it as milliseconds shown
            // in minutes: 600000 becomes 10.
            lab_alert.text = TextLib.GetText("alert_810",DailyData.recoverVigorTime / 60 / 1000);
        }

        public void StartVigorTime()
        {
            // Until Awake has found the labels there is nothing to update, so calls made before
            // then do nothing.
            if (lab_vigor == null)
                return;

            SetVigorLabel();
            // Cancelled first so that repeated calls, such as one from each OnEnable, never stack
            // several timers.
            CancelInvoke("UpdateRecoverTime");

            if (BY_GlobalData.vigorValue >= DailyData.recoverMaxVigorValue)
            {
                HideCountDownAlert();
            }else{
               isSending = false;
            InvokeRepeating("UpdateRecoverTime", 0, 1f);  
            }
        }

        public void StopTiLiTime()
        {
            CancelInvoke("UpdateRecoverTime");
        }

        void OnEnable()
        {
            StartVigorTime();
        }

        void OnClick(GameObject go)
        {
            if (go == obj_VigorBg || go == Btn_Vigor)
            {
                // The buy limit is maxVigorValue, which is separate from recoverMaxVigorValue, the
                // value that stops the automatic countdown.
                if (BY_GlobalData.vigorValue < DailyData.maxVigorValue)
                {
                   BY_AlertPanel.m_instance.Display(string.Format(TextLib.GetText("alert_754"), DailyData.buyNeedTicketNum ,DailyData.buyGetVigourValue), null, new MessageCallBack(this.CallBack_Ok), true, null, 0, null, true, BY_AlertPanel.ShowType.type_Common);
                }
                else{
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_753"));
                }
            }
          
        }


        void CallBack_Ok()          //兑换体力
        {
            // With too few coupons the player gets an alert whose confirm opens the pay panel. The
            // exchange request is sent only when there are enough coupons.
            if (pLBPlayerNode.coupon < DailyData.buyNeedTicketNum)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, new MessageCallBack(CallBack_AlertBuyCoupon), false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                return;
            }
            DailyNetSender.SendExchangeVigor();
      
        }

        static void CallBack_AlertBuyCoupon()
        {
            UI_Pay.OpenUI("103", null);
        }

        public void SetVigorLabel()
        {
            if (lab_vigor != null)
            {
                lab_vigor.text = BY_GlobalData.vigorValue.ToString();
            }
        }

        public void HideTiLi()
        {
            gameObject.SetActive(false);
        }
        //刷新体力时间
        public void UpdateRecoverTime()
        {
            // Remaining time is the last recovery time plus the interval minus the server time. It
            // can go negative while the recovery answer is pending.
            long surplusTime = DailyData.lastRecoverVigorTime + DailyData.recoverVigorTime - BY_GlobalData.GetServerTime();
            if (BY_GlobalData.vigorValue >= DailyData.recoverMaxVigorValue)
            {
                CancelInvoke("UpdateRecoverTime");
                HideCountDownAlert();
                return;
            }
            else
            {
                if (surplusTime <= 0)
                {
                    // Until StartVigorTime is called again, every tick keeps showing the zero-time
                    // text without sending the request again.
                    if (!isSending)
                    {
                        isSending = true;
                        DailyNetSender.SendRecoverVigor();
                    }
                    lab_waitTime.text = timeZeroStr;
                }
                else
                {
                    lab_waitTime.text = timeWaitStr + Sdk.Tools.getTimeStr6(surplusTime);
                }
                ShowCountDownAlert();
            }
            
        }

        public void ShowCountDownAlert()
        {
            if (lab_waitTime != null)
            {
                lab_waitTime.transform.parent.gameObject.SetActive(true);
            }
        }

        public void HideCountDownAlert()
        {
            if (lab_waitTime != null)
            {
                lab_waitTime.transform.parent.gameObject.SetActive(false);
            }
        }
    }
}
