/*
 * Shows how much gold, fish money and experience the current user has gained today, read from
 * per-user PlayerPrefs records. ShowUI sets the static self reference, plays the open sound and
 * calls updateUI to fill the three labels; HideUI and DestroyUI clear self again. The saved totals
 * count only when their stored timestamp falls on the same day as the server time; otherwise all
 * three labels show 0. From here the user can close the panel or go on to the fish list, which
 * needs at least one fish in the aquarium's tank list.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using System;
using System.Text;
using UnityEngine;


namespace Happy_BuYu.Lobby
{
    public class AQ_ObtainInfo : BY_BasePanel
    {
        const string TAG = "AQ_ObtainInfo";
        /// <summary>
        /// Non-null only from Awake or ShowUI until the next HideUI or DestroyUI.
        /// </summary>
        public static AQ_ObtainInfo self = null;                ///< 静态实例
        public UIButton close_btn;                              ///实例化关闭按钮
        public UIButton btn_LookAll;                            ///实例化查看鱼类按钮
        public UILabel lab_Money;                               ///实例化获取金币总量标签
        public UILabel lab_fishMoney;                           ///实例化获取鱼币总量标签
        public UILabel lab_exp;                                 ///实例化获取经验总量标签
        #region Function - UI panel
        /**
         * @brief 实例化脚本
         * 该方法由Unity3D引擎调用，初始化类中的一些变量数据。
         * 
         */
        public override void Awake ()
        {
            // self is assigned before base.Awake runs, so it is already set during the base
            // class's Awake.
            self = this;
            base.Awake ();
        }
            
        /**
         *@brief 隐藏界面
         *  
         */
        public override void HideUI ()
        {
            base.HideUI ();                                         //父类的HideUI()方法
            this.gameObject.SetActive (false);                      //将该对象的激活状态设为false
            self = null;
        }

        /**
         *@brief 销毁界面
         *  
         */
        public override void DestroyUI ()
        {
            base.DestroyUI ();                                      //父类的DestroyUI()方法
            self = null;                                            //取消static引用
        }

        /**
         *@brief 显示界面并传入参数
         *@param objEx 传入参数的类型是无限制的
         */
        public override void ShowUI (object objEx)                  //传递参数
        {
            base.ShowUI (objEx);                                    //父类的ShowUI()方法
            PlayUIOpenVClose (0);                                   //调用打开界面的音效
            self = this;                                            //将该对象的引用传值给静态实例
            LabReadMoreFormLib ();                                  //加载语言类库文件
            updateUI ();                                            //调用加载数据的方法
            this.gameObject.SetActive (true);                       //将该对象的激活状态设为true
        }
        #endregion

        #region Function - logic
        /**
         * @brief 加载语言类库文件
         */
        private void LabReadMoreFormLib ()
        {
            if (!BY_BasePanel.isReadFromLib)
            {
                return;
            }

        }

        /**
         *@brief 加载数据的方法
         *  
         */
        public void updateUI ()
        {
            int goldCount = 0;
            int fishMoneyCount = 0;
            int expCount = 0;
            // Both values are divided by 24*3600*1000, which treats them as millisecond timestamps
            // reduced to whole-day counts. For example, 90,000,000 and 170,000,000 both give day
            // 1, so the saved totals are shown, while 180,000,000 gives day 2 and the labels fall
            // back to 0.
            long iServerTime = BY_GlobalData.GetServerTime ();
            // Every key has the user id appended, so each user keeps separate records; with no
            // timestamp saved, all three counts stay 0.
            if (PlayerPrefs.HasKey ("OBTAIN_TIME_RECORD" + BY_GlobalData.m_iUserId))
            {
                long lastDataTime = Convert.ToInt64 (PlayerPrefs.GetString ("OBTAIN_TIME_RECORD" + BY_GlobalData.m_iUserId));
                if (iServerTime/(24*3600*1000L) == lastDataTime/(24*3600*1000L))
                {
                    // PlayerPrefs.GetInt returns 0 for a missing key, so a missing total shows as
                    // 0 even when the timestamp exists.
                    goldCount = PlayerPrefs.GetInt ("GOLD_OBTAIN_RECORD" + BY_GlobalData.m_iUserId);
                    fishMoneyCount = PlayerPrefs.GetInt ("FISHMONEY_OBTAIN_RECORD" + BY_GlobalData.m_iUserId);
                    expCount = PlayerPrefs.GetInt ("EXP_OBTAIN_RECORD" + BY_GlobalData.m_iUserId);
                }
            }
            // The labels are written even when no record counts, so opening the panel on a new day
            // shows zeros instead of the earlier totals.
            this.lab_Money.text = goldCount.ToString();
            this.lab_fishMoney.text = fishMoneyCount.ToString ();
            this.lab_exp.text = expCount.ToString ();
        }

        #endregion
        #region Public
        /**
        *@brief 实现事件响应
        *@param go 事件响应的物体
        *  
        */
        protected override void OnClick (GameObject go)
        {
            if (go == close_btn.gameObject)
            {
                PlayUIOpenVClose (1, "HideUI");
                return;
            }
			
			if (go == btn_LookAll.gameObject)
			{
				// An empty tank list shows an alert instead of opening panel 242; in both cases
				// this panel then closes through PlayUIOpenVClose(1, "HideUI").
				if (AQ_Aquarium.aquarium.fishTankList.Count == 0)
				{
					BY_AlertPanel.m_instance.Display ("当前没有培养的鱼", null, null);
				}
				else 
				{
					UIManager.OpenUI ("242");
				}
				
				PlayUIOpenVClose (1, "HideUI");
				return;
			}
        }

        #endregion
    }
}
