/*
 * Tutorial overlay for the miner mode with two modes, chosen by ShowUI's argument. An int shows
 * the matching Teach_ page with a countdown that blocks closing until it reaches zero. Null shows
 * a finger hint over the fish picked by the static fishIndex. Tapping the finger fires through
 * BY_MinerGame and ends teaching when the launch succeeds. Tapping the backdrop after the
 * countdown starts the ready-go sequence, and on page 1 it turns on the finger and the static
 * DoTeaching flag.
 */
namespace Happy_BuYu.Miner
{
    using Happy_BuYu.GlobalVO;
    using Happy_BuYu.UITool;
    using PokerCommon.Music;
    using Sdk;
    using UnityEngine;

    /// <summary>
    /// 捕鱼新手引导.
    /// </summary>
    public class UI_MinerTeach : BY_BasePanel
    {
        #region 变量
        /// <summary>
        /// 单例.
        /// </summary>
        public static UI_MinerTeach self = null;

        /// <summary>
        /// 名字标签.
        /// </summary>
        private const string TAG = "UI_MinerTeach ";
        
        /// <summary>
        /// 关闭按钮.
        /// </summary>
        private GameObject btn_Close;

        /// <summary>
        /// 手指按钮.
        /// </summary>
        private GameObject btn_Finger;

        /// <summary>
        /// 时间标签.
        /// </summary>
        public UILabel Lab_time;

        /// <summary>
        /// 教学数目.
        /// </summary>
        private int teachNum;

        /// <summary>
        /// 是否教学中.
        /// </summary>
        public static bool DoTeaching = false;

        /// <summary>
        /// 等待教学.
        /// </summary>
        private bool waitTeach = false;

        /// <summary>
        /// 计时器.
        /// </summary>
        private byte timer = 5;
        #endregion

        public static int fishIndex = -1;

        public override void Awake()
        {
            self = this;

            base.Awake();

            // Both click targets are found by child name and sent to OnClick through
            // BY_MinerTools.AddClick.
            this.btn_Close = base.transform.FindChild("Area_boxCollider").gameObject;
            this.btn_Finger = base.transform.FindChild("Obj_Finger").gameObject;

            BY_MinerTools.AddClick(btn_Close, OnClick);
            BY_MinerTools.AddClick(btn_Finger, OnClick);
        }

        /// <summary>
        /// 隐藏界面.
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            this.btn_Finger.SetActive(false);
            this.Lab_time.gameObject.SetActive(false);
            // timer is reset to 5 so the next page's countdown starts from 5 again.
            this.timer = 5;
        }
        
        /// <summary>
        /// 显示.
        /// </summary>
        /// <param name="objEx">扩展.</param>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // Any countdown left over from an earlier show is cancelled before a new one can
            // start.
            this.CancelInvoke("TeachTimer");

            if (objEx != null) // 教学
            {
                this.teachNum = (int)objEx;

                this.transform.FindChild("Teach_" + teachNum).gameObject.SetActive(true);
                if (teachNum == 6)
                {
                    MusicManage.PlayMusicByNum("zzl_2");
                }
                else
                {
                    MusicManage.PlayMusicByNum("zzl_1");
                }

                this.Lab_time.text = this.timer + "秒";
                this.Lab_time.gameObject.SetActive(true);
                this.waitTeach = true;
                // waitTeach stays true until TeachTimer reaches zero, ticking every second after a
                // one-second delay.
                this.InvokeRepeating("TeachTimer", 1, 1);
            }
            else //显示小手.
            {
                this.Lab_time.gameObject.SetActive(false);
                // Without a game instance, or with fishIndex below zero, the finger stays at the
                // default (222, -100).
                Vector3 pos = Tools.GetVector3(222, -100, 0);
                if (BY_MinerGame.GetInstance() != null && fishIndex >= 0)
                {
                    Vector3 tempPos = BY_MinerGame.GetInstance().Camera3D.WorldToScreenPoint(BY_MinerGame.GetInstance().fishManage.lisFishs[fishIndex].m_pAutoFirePos.transform.position);
                    // The fish's auto-fire point is converted from screen pixels to a 1200 by 720
                    // UI space centred on zero, then shifted by 20 and -58. For example, the
                    // centre of a 1920 by 1080 screen becomes (20, -58).
                    pos = new Vector3((tempPos.x * 1200f / BY_GlobalData.w_Screen) - 600f + 20, (tempPos.y * 720f / BY_GlobalData.h_Screen) - 360f - 58, 0);
                }
                
                this.btn_Finger.transform.localPosition = pos;
                this.btn_Finger.SetActive(true);
            }
        }
        
        /// <summary>
        /// 教学完成.
        /// </summary>
        private void TeachEnding()
        {
            DoTeaching = false;
            this.btn_Finger.SetActive(false);
            UIManager.HideUI(UI_Id.UIId_MinerTeach);
        }

        /// <summary>
        /// 计时器倒数.
        /// </summary>
        private void TeachTimer()
        {
            this.timer--;
            // At zero, the repeating call stops and the label switches to a fixed text, and
            // clearing waitTeach unlocks the backdrop click.
            if (this.timer <= 0)
            {
                this.waitTeach = false;
                this.CancelInvoke("TeachTimer");
                this.Lab_time.text = "跳过";
                return;
            }
            this.Lab_time.text = this.timer + "秒";
        }

        protected override void OnClick(GameObject go)
        {
            if (go == this.btn_Finger)
            {
                if (BY_MinerGame.GetInstance() != null && BY_MinerGame.GetInstance().PlayerLaunch())
                {
                    // TeachEnding runs through a zero-delay Invoke, and only when PlayerLaunch
                    // returns true.
                    this.Invoke("TeachEnding", 0);
                }
            }
            else if (go == this.btn_Close)
            {
                // The backdrop is ignored while the finger step is active or the countdown is
                // still running.
                if (!DoTeaching && !this.waitTeach)
                {
                    BY_MinerGame.GetInstance().PlayRedayGo();
                    this.transform.FindChild("Teach_" + this.teachNum).gameObject.SetActive(false);
                    // Page 1 leads into the finger step, and DoTeaching keeps the backdrop blocked
                    // until TeachEnding clears it.
                    if (this.teachNum == 1)
                    {
                        DoTeaching = true;
                        this.btn_Finger.SetActive(true);
                    }
                    UIManager.HideUI(UI_Id.UIId_MinerTeach);
                }
            }
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }
    }
}
