/*
 * Panel offering the first-purchase gift. ShowUI stores the caller's MessageCallBack, applies
 * localized pictures when isReadFromLib is set, activates the panel and calls
 * UI_Pay.FroceAccount_CouponExchange. The gain button destroys UI 129 and starts the coupon
 * exchange with Conf_Money.confData_FirstPay. The close button runs the stored callback and then
 * destroys the panel.
 */
using DG.Tweening;
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;

namespace Happy_BuYu.Lobby
{
    ////////////////////////////////////////////////////////////////////////////////////
    /// UI: UI_FirstRecharge    
    ///账号首次购买赠送奖励
    ///////////////////////////////////////////////////////////////////////////////////
    class UI_FirstRecharge : BY_BasePanel
    {
        private const string TAG = "UI_FirstRecharge ";
        public static UI_FirstRecharge self;
		public UIButton btn_gain;

        //关闭按钮
        public UIButton btn_close;
        /// <summary>
        /// Set from ShowUI's argument and run only by the close button.
        /// </summary>
        MessageCallBack OnCloseFunc;
        public UILabel lab_redAlert_libtext;
        public UISprite Spr_Font_title_libpic;
        public UISprite spr_font_libpic;
        public UISprite spr_1_libpic_1;
        public UISprite spr_2_libpic_2;

        private UISprite spr_pao,spr_money,spr_zs;

        public override void Awake()
        {
            self = this;
            base.Awake();

            // These children must exist under Texture in the prefab; if one is missing, Find
            // returns null and the GetComponent call throws.
            spr_pao = transform.Find("Texture/2").GetComponent<UISprite>();
            spr_money = transform.Find("Texture/1").GetComponent<UISprite>();
            spr_zs = transform.Find("Texture/3").GetComponent<UISprite>();
        }
        public override void Start()
        {

            base.Start();

        }
        public override void HideUI()
        {

            base.HideUI();
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {

            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            PlayUIOpenVClose(0);
            // The argument must be a MessageCallBack or null; any other object makes the cast
            // throw.
            OnCloseFunc = (MessageCallBack)objEx;
            LabReadMoreFormLib();

            gameObject.SetActive(true);

			UI_Pay.FroceAccount_CouponExchange ();
        }


        /// <summary>
        /// 设置按钮点击响应
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClick(GameObject go)
        {
            if (CPrint.isPrint) { Debug.LogWarning("UI_FirstRecharge OnClick() go=" + go.name); }
			if (go == btn_gain.gameObject) {

				BY_GlobalData.Instance.UIManager.DestroyUI ("129");

				UI_Pay.StartCouponExchange (Conf_Money.confData_FirstPay);

			} else if (go == btn_close.gameObject) {	
				// The callback runs before the destroy, while the panel still exists.
				if (OnCloseFunc != null)
				{
					OnCloseFunc();
				}

				BY_GlobalData.Instance.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_FirstRecharge);

			}

		}
		/// <summary>
		/// Runs on every ShowUI, so the sprites and text are set each time the panel opens.
		/// </summary>
		void LabReadMoreFormLib()
		{
			if (!isReadFromLib) {
				return;
			}
			GameTools.SetPicUISprite (Spr_Font_title_libpic, "zs_title_3", true);
			GameTools.SetPicUISprite (spr_font_libpic, "zs_ui_16", true);
			GameTools.SetPicUISprite (spr_1_libpic_1, "zs_ui_7", true);
			GameTools.SetPicUISprite (spr_2_libpic_2, "zs_ui_17", true);
            lab_redAlert_libtext.text = TextLib.GetText ("alert_430");

            GameTools.SetPicUISprite(spr_pao, "by_sale_lw1", true);
            GameTools.SetPicUISprite(spr_money, "by_sale_lw2", true);
            GameTools.SetPicUISprite(spr_zs, "by_sale_lw3", true);
		}
    }
}
