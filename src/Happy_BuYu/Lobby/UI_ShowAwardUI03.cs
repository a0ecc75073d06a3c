/*
 * Shows a reward amount in a popup and decides which button path follows when the player claims
 * it. ShowUI reads the amount from objEx, fills the count label and lays out the buttons. When the
 * faction red-packet panel is active, the claim button moves to the left and a share button
 * appears. Otherwise the claim button is centred and sharing is hidden. OnClick either claims the
 * reward and hands control back to whichever host panel is active, or opens the share panel. The
 * isPressShare flag is reset on every ShowUI and links the two click paths.
 */
using UnityEngine;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 奖励显示UI
    /// 决定红包奖励的选择返回键
    /// </summary>
    public class UI_ShowAwardUI03 : Happy_BuYu.UITool.BY_BasePanel
    {
        private const string TAG = "UI_ShowAwardUI03 ";
        /// <summary>
        /// Static handle to the live instance. Awake sets it and DestroyUI clears it, so it is null
        /// before the first Awake and after destruction.
        /// </summary>
        public static UI_ShowAwardUI03 self;
        /// <summary>领取奖励，红包奖励</summary>
        public UIButton gain_btn;
        /// <summary>分享按钮</summary>
        public UIButton btn_Share;
        /// <summary>元宝icon图片</summary>
        public UISprite Item_icon_spr;
        /// <summary>第一个提示的文字</summary>
        public UILabel lab_1;
        /// <summary>第二个提示文字</summary>
        public UILabel lab_2;
        /// <summary>奖励元宝的数量</summary>
        public UILabel lab_count;
        /// <summary>奖励元宝的图标</summary>
        public UISprite spr_icon;
        /// <summary>碰撞体碰撞体</summary>
        private GameObject collision;
        /// <summary>奖励元宝数量</summary>
        private int count;
        public UISprite spr_qhlb_libpic;
        public UISprite spr_ok_libpic;
        public UILabel lb_AwardTips;
        /// <summary>
        /// Set to true only by a share click that gets past both checks. While it is still false, a
        /// claim click reports the unshared case to UI_GameShare first.
        /// </summary>
        public bool isPressShare = false;//判断是否已经点击分享

        public override void Awake()
        {
            self = this;
            base.Awake();
        }
        public override void HideUI()
        {
            base.HideUI();
            this.gameObject.SetActive(false);
        }
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        /// <summary>显示前的处理</summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            isPressShare = false;
            // The collision child is looked up and registered for clicks on every show, so it must
            // exist under this panel's transform.
            collision = base.transform.FindChild("collision").gameObject;
            AddClick(collision);
            LabReadMoreFormLib();
            // When objEx is null, count keeps the value from the previous show, and the label
            // repeats that amount.
            if (objEx != null)
            {
                count = (int)objEx;
            }
            // These lookups overwrite the public label and sprite fields on every show. Each child
            // path under Item_clone must exist, because a failed FindChild returns null and the
            // chained GetComponent call would then throw.
            lab_1 = base.transform.FindChild("Item_clone/tf_count/lab_1").GetComponent<UILabel>();
            lab_2 = base.transform.FindChild("Item_clone/tf_count/lab_2").GetComponent<UILabel>();
            lab_count = base.transform.FindChild("Item_clone/tf_count/lab_count").GetComponent<UILabel>();
            spr_icon = base.transform.FindChild("Item_clone/tf_count/spr_icon").GetComponent<UISprite>();
            lab_count.text = count.ToString();
            Vector3 vPosi = gain_btn.transform.localPosition;
            // The share layout is used only while the faction red-packet panel is active. The
            // claim button moves to x = -170 to make room for the share button. In every other
            // case it sits at x = 0 and the share button is hidden.
            if (UI_FactionRedPacket.self != null && UI_FactionRedPacket.self.gameObject.activeSelf == true)//如果是红包UI
            {
                vPosi.x = -170; //分享按钮在左边
                btn_Share.gameObject.SetActive(true);
                // The tip stays hidden once todayShareTimes reaches 5. For example, at 4 the tip
                // shows and UI_GameShare.isGetAward is set to 1, while at 5 or more the tip is
                // hidden and the flag is left unchanged.
                if (BY_GlobalData.todayShareTimes >= 5)
                {
                    lb_AwardTips.gameObject.SetActive(false);
                }
                else {
                    lb_AwardTips.gameObject.SetActive(true);
                    UI_GameShare.isGetAward = 1;
                }
            }
            else //其他红包，不分享
            {
                vPosi.x = 0;
                btn_Share.gameObject.SetActive(false);
            }
            gain_btn.transform.localPosition = vPosi;
            this.gameObject.SetActive(true);
            PlayUIOpenVClose(); //播放打开动画
        }
        
        /// <summary>按钮点击</summary>
        protected override void OnClick(GameObject go)
        {
            if (go == gain_btn.gameObject) // 领取拔鱼币
            {
                if (!isPressShare)
                {//没点分享按钮，调用此方法
                    // The 10 passed here is the same value sent as the first element of the share
                    // panel's parameters on the share click.
                    UI_GameShare.HandleNotShare(10);
                }
                // Host panels are checked in a fixed order and the first active one wins. If both
                // the new-task panel and the login-gift panel are active, only the new task
                // advances.
                if (UI_NewTask.self != null && UI_NewTask.self.gameObject.activeSelf == true) //新手任务的效果
                {
                    this.gameObject.SetActive(false);
                    UI_NewTask.self.EnterIntoNextTask(true);
                }
                else if (UI_EverydayLoginGift.self != null && UI_EverydayLoginGift.self.gameObject.activeSelf == true) //每日登录签到的效果
                {
                    this.gameObject.SetActive(false);
                    UI_EverydayLoginGift.self.ShowTopAward();
                    UI_EverydayLoginGift.self.PlayLoginAwardAnim();
                }
                else if (UI_FactionRedPacket.self != null && UI_FactionRedPacket.self.gameObject.activeSelf == true) //红包
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    // No known host panel is active, so the sort UI is opened before this panel
                    // hides.
                    LoginGameOpenUI.OpenSortUI(); //出现新闻窗口
                    this.gameObject.SetActive(false);
                }
            }
            else if (go == btn_Share.gameObject)//分享有奖励按钮
            {
                if(GameSet.shareOpen == 0) //游戏分享开关
                {
                    // With sharing switched off, an alert is shown and the panel stays open with
                    // isPressShare unchanged.
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"));
                }
                else if (BY_GlobalData.g_pid != "1" && BY_GlobalData.g_pid != "2") //其他登录方式无法分享
                {
                    BY_AlertPanel.m_instance.Display( TextLib.GetText("游客无法进行分享"), string.Empty, null, false,null, 5);
                    return;
                }
                else
                {
                    isPressShare = true;
                    lb_AwardTips.gameObject.SetActive(false);
                    // The share panel receives {10, count}. Because isPressShare is already true
                    // at this point, a later claim on this instance skips HandleNotShare.
                    UIManager.OpenUI(UI_Id.UIId_GameShare, new int[] {10, count }); //界面分享UI
                    this.gameObject.SetActive(false);
                }
            }
        }
         /// <summary>
         /// 读取标签读取字库
         /// </summary>
         private void LabReadMoreFormLib()
         {
             // When the inherited isReadFromLib flag is false, the method returns and the sprites
             // and tip text keep what the scene assigned.
             if (!isReadFromLib)
             {
                 return;
             }
             GameTools.SetPicUISprite(spr_qhlb_libpic, "by_gxnhd");//设置图片
             GameTools.SetPicUISprite(spr_ok_libpic, "zs_ui_queding");//设置图片
             lb_AwardTips.text = TextLib.GetText("alert_789");
         }
    }
}
