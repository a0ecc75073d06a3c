/*
 * Shows a one-button prompt: ShowUI plays the open sound, sets the static self reference and
 * activates the panel, and the confirm button opens UI 236 and then closes this panel. HideUI and
 * DestroyUI clear self, so it is non-null only after Awake or ShowUI and before the next HideUI or
 * DestroyUI.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using DG.Tweening;
using UnityEngine;


namespace Happy_BuYu.Lobby
{
    public class AQ_OldFish_Guide : BY_BasePanel
    {
        const string TAG = "AQ_OldFish_Guide";
        public static AQ_OldFish_Guide self = null;                ///< 静态实例
        
		public UIButton confirm_btn;
		
        #region Function - UI panel
        /**
         * @brief 实例化脚本
         * 该方法由Unity3D引擎调用，初始化类中的一些变量数据。
         * 
         */
        public override void Awake ()
        {
            self = this;
            base.Awake ();
        }
            
        /**
         *@brief 隐藏界面
         *  
         */
        public override void HideUI ()
        {
            base.HideUI ();                                         		//父类的HideUI()方法
            // HideUI deactivates the GameObject as well as dropping self, and ShowUI restores
            // both, so the two must stay paired.
            this.gameObject.SetActive (false);                      		//将该对象的激活状态设为false
            self = null;
        }

        /**
         *@brief 销毁界面
         *  
         */
        public override void DestroyUI ()
        {
            base.DestroyUI ();                                      		//父类的DestroyUI()方法
            self = null;                                            		//取消static引用
        }

        /**
         *@brief 显示界面并传入参数
         *@param objEx 传入参数的类型是无限制的
         */
        public override void ShowUI (object objEx)                  		//传递参数
        {
            base.ShowUI (objEx);                                    		//父类的ShowUI()方法
            PlayUIOpenVClose (0);                                   		//调用打开界面的音效
            self = this;                                            		//将该对象的引用传值给静态实例
            LabReadMoreFormLib ();                                  		//加载语言类库文件
            this.gameObject.SetActive (true);                       		//将该对象的激活状态设为true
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

        #endregion
        #region Public
        /**
        *@brief 实现事件响应
        *@param go 事件响应的物体
        *  
        */
        protected override void OnClick (GameObject go)
        {
			if (go == confirm_btn.gameObject)
			{
				// Panel 236 is requested before the close call begins; clicks on any other object
				// fall through and are ignored.
				UIManager.OpenUI ("236");
				
				PlayUIOpenVClose (1, "HideUI");
				return;
			}
        }


        #endregion
    }
}
