/*
 * Shows the miner energy count on a label and, while energy is below its cap, runs a one-second
 * countdown to the next recovery. Awake caches both labels and starts a repeating UpdateTiLiTime,
 * and OnEnable calls StartTiLiTime, which refreshes the count and restarts the timer only when
 * energy is under m_MinerMaxEnergyLimit. Each tick measures the time left from the shared
 * BY_GoldenMinerData start time and recovery interval against the server time. At zero it sends
 * one recover-energy request, guarded by isSendRecoverEnergy until StartTiLiTime clears it.
 */
using UnityEngine;
using Sdk;
namespace Happy_BuYu.Miner
{
    public class UI_MinerEnergy : MonoBehaviour
    {
        const string TAG = "UI_MinerEnergy";

        /// <summary>
        /// Static handle to the most recently awoken instance; UpdateTiLiTime shows and hides the
        /// countdown box through it.
        /// </summary>
        public static UI_MinerEnergy self;
        /// <summary>
        /// 体力值
        /// </summary>
        UILabel lab_TiLi;
        /// <summary>
        /// 等待值
        /// </summary>
        UILabel lab_waitTime;
        /// <summary>
        /// 时间归零
        /// </summary>
        string timeZeroStr;
        /// <summary>
        /// 等待
        /// </summary>
        string timeWaitStr;
        /// <summary>
        /// Set after the first recover request at zero so later ticks that still see zero don't
        /// resend; StartTiLiTime resets it to false.
        /// </summary>
        public bool isSendRecoverEnergy;
        void Awake()
        {
            self = this;
            gameObject.SetActive(true);
            lab_TiLi = transform.FindChild("lab_TiLi").GetComponent<UILabel>();
            lab_waitTime = transform.FindChild("spr_TiLiInfo/lab_waitTime").GetComponent<UILabel>();
            // The countdown box starts hidden and is switched on by the first tick that has time
            // left or reaches zero.
            lab_waitTime.transform.parent.gameObject.SetActive(false);
            // Cancelling first keeps a single repeating timer even when the timer is started again
            // on the same component.
            CancelInvoke("UpdateTiLiTime");
            InvokeRepeating("UpdateTiLiTime", 0f, 1f);
            timeZeroStr =TextLib.GetText("alert_136");
            timeWaitStr = TextLib.GetText("alert_137");
        }
        void Start()
        {
        }
        void OnClick(GameObject go)
        {

        }

        /// <summary>
        /// 组件体力Obje
        /// </summary>
        /// <param name="tiliObj"></param>
        public static void AddAO_TiLiClassToTiliObj(GameObject tiliObj)
        {
            // The component is added only when missing, so repeated calls on the same object don't
            // stack duplicates; activating the object then runs Awake the first time and OnEnable
            // every time.
            UI_MinerEnergy newObj = tiliObj.GetComponent<UI_MinerEnergy>();
            if (newObj == null)
            {
                newObj = tiliObj.AddComponent<UI_MinerEnergy>();
            }
            tiliObj.gameObject.SetActive(true);
        }

        public void StartTiLiTime()
        {
            if (lab_TiLi == null) { return; }
            SetTiLiUILabel();
            // At or above the cap the label is refreshed but the timer is not restarted and the
            // send flag is not cleared.
            if (BY_GoldenMinerData.m_MinerEnergy >= BY_GoldenMinerData.m_MinerMaxEnergyLimit)
            {
                return;
            }
            isSendRecoverEnergy = false;
            CancelInvoke("UpdateTiLiTime");
            InvokeRepeating("UpdateTiLiTime", 0f, 1f);
        }
        public void StopTiLiTime()
        {
            CancelInvoke("UpdateTiLiTime");
        }
        void OnEnable()
        {
            StartTiLiTime();
        }
        //更新ui标签上的体力值
        public void SetTiLiUILabel()
        {
            if (lab_TiLi != null)
            {
                lab_TiLi.text = BY_GoldenMinerData.m_MinerEnergy.ToString();
            }
        }
        //消耗的体力-=6
        public void SetBeforehandEnergy()
        {
            if (lab_TiLi != null)
            {
                // Only the label changes and the stored energy stays as it is, e.g. with
                // m_MinerEnergy 30 the label reads 24.
                lab_TiLi.text = (BY_GoldenMinerData.m_MinerEnergy - 6).ToString();
            }
        }
        //还原的体力+=6
        public void SetRestoreEnergy()
        {
            if (lab_TiLi != null)
            {
                // The reverse display of SetBeforehandEnergy, built from the stored value: with
                // m_MinerEnergy 30 the label reads 36.
                lab_TiLi.text = (BY_GoldenMinerData.m_MinerEnergy + 6).ToString();
            }
        }
        //隐藏体力ui
        public void HideTiLi()
        {
            gameObject.SetActive(false);
        }
        /// <summary>
        /// 更新等待时间
        /// </summary>
        public void UpdateTiLiTime()
        {
            // Time left until the next recovery, e.g. start 1000, interval 300 and server time
            // 1250 give 50; zero or less means it is due.
            long timeValue = BY_GoldenMinerData.m_MinerEnergyStartTime + BY_GoldenMinerData.m_MinerEnergyRecoverTime - GlobalVO.BY_GlobalData.GetServerTime();
            // Full energy wins over the timer, so the box is hidden whatever timeValue is.
            if (BY_GoldenMinerData.m_MinerEnergy >= BY_GoldenMinerData.m_MinerMaxEnergyLimit)
            {
                self.HideTiLiCountDownAlert();
            }
            else if (timeValue <= 0)
            {
                // The request, the zero text and the box are only handled when the map exists and
                // the level list is not empty; otherwise this tick changes nothing.
                if (UI_MinerMap.self != null && UI_MinerModeSelect.self.levelManage.lisLevels.Count > 0)
                {
                    //体力值未满，自动恢复体力，发送消息
                    if(!isSendRecoverEnergy)
                    {
                        isSendRecoverEnergy = true;
                        BY_MinerNetSender.SendMinerRecoverEnergy();
                    }
                    lab_waitTime.text = timeZeroStr;
                    self.ShowTiLiCountDownAlert();
                }
            }
            else
            {
                lab_waitTime.text = timeWaitStr + Tools.getTimeStr6(timeValue);
                self.ShowTiLiCountDownAlert();
            }
        }
        /// <summary>
        /// 显示体力等待
        /// </summary>
        public void ShowTiLiCountDownAlert()
        {
            // The box is only switched on while the map panel exists and is active, so a countdown
            // running elsewhere keeps it in its current state.
            if (UI_MinerMap.self != null && UI_MinerMap.self.gameObject.activeSelf && lab_waitTime != null)
            {
                lab_waitTime.transform.parent.gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 隐藏体力等待
        /// </summary>
        public void HideTiLiCountDownAlert()
        {
            if (lab_waitTime != null)
            {
                lab_waitTime.transform.parent.gameObject.SetActive(false);
            }
        }
    }



}
