/*
 * Shows a panel with an order button that calls MsdkBaseModule.OpenFreeFlowOrderPage and a close
 * button that plays the close animation. When the animation ends, the panel is hidden through
 * UIManager by its number.
 */
using System;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYu.UITool;
using DG.Tweening;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// 免流量界面
	/// </summary>
	public class UI_FreeWifi : BY_BasePanel
	{
		private const string TAG = "UI_FreeWifi ";
		
		public static UI_FreeWifi self;
		
		/// 关闭按钮
		public UIButton btn_Close;

		// 订购按钮
		public UIButton btn_Order;

		/// 是否已经发送请求
		private bool isSending;
		
		public override void Awake ()
		{
			self = this;
			isUserFieldValueNew = true;
			base.Awake();
		}
		
		public override void HideUI ()
		{
            base.HideUI ();
            gameObject.SetActive (false);
        }
		
		public override void DestroyUI ()
		{
			base.DestroyUI ();
			self = null;
		}
		
		public override void ShowUI (System.Object objEx)
		{
			base.ShowUI (objEx);
            Sdk.Tools.SetUICloseBtnBoxCollider (btn_Close);
            
            isSending = false;

			PlayUIOpenVClose();
		}
		
		protected override void OnClick (GameObject go)
		{
            if (CPrint.isPrint)
            {
                Debug.Log (TAG + "OnClick() go=" + go.name);
            }

            // While isSending is true, every click is ignored, the close button included; ShowUI
            // resets it to false.
            if (isSending)
            {
                return;
            }

			if (go == btn_Close.gameObject)
			{
				// The animation calls Close by name when it finishes, and Close hides the panel
				// via self.Num, so self must still be set at that point.
				PlayUIOpenVClose(1, "Close");
            }
            else if (go == btn_Order.gameObject)
            {
                MsdkBaseModule.OpenFreeFlowOrderPage();
            }
		}

        private void Close()
        {
            UIManager.HideUI(self.Num);
        }
	}
}
