/*
 * Shows a hint panel in the game scene whose content depends on the local player's current maximum
 * bet. At 50 or below it shows an assistant button whose sprite is swapped to one from a game
 * atlas; above that it shows a coin-charge button instead. Awake hides the panel, shifts it down
 * on iPad, caches the assistant sprite and its Animation, and applies library artwork, so
 * ShowPanel and SetAnim depend on Awake having run. Clicks are ignored while the player's firing
 * is paused.
 */
using System;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Music;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Game
{
	public class BY_InfullTipsPanel : BY_BasePanel
	{
		public override void Awake()
		{
			base.Awake();
			base.gameObject.SetActive(false);
			if (BY_GlobalData.isIPad)
			{
				base.transform.localPosition = new Vector3(0f, -BY_GlobalData.ipadY_half_off, 0f);
			}
			// The child named "Sprite" under the assistant button is cached here; ShowPanel swaps
			// its atlas and SetAnim toggles its animation.
			this.spr_ask = this.btn_assistant.transform.FindChild("Sprite").GetComponent<UISprite>();
			this.anim = this.btn_assistant.transform.FindChild("Sprite").GetComponent<Animation>();
			this.anim.enabled = true;
			this.LabReadMoreFormLib();
		}

		public void ShowPanel()
		{
			base.gameObject.SetActive(true);
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if (playerNode.m_iCurMaxBetValue <= 50)
			{
				try
				{
					// Atlas load and sprite assignment are wrapped so a failure only logs the
					// stack trace and the button toggles below still run.
					UIAtlas atlas = Resources.Load("Atlas-GUI/At_ui_game1", typeof(UIAtlas)) as UIAtlas;
					this.spr_ask.atlas = atlas;
					this.spr_ask.spriteName = "by_xsrw_xzs";
					this.spr_ask.MakePixelPerfect();
				}
				catch (Exception ex)
				{
					Debug.LogError("BY_InfullTipsPanel---ShowPanel-e=" + ex.StackTrace);
				}
				this.coin_btn.gameObject.SetActive(false);
				this.btn_assistant.gameObject.SetActive(true);
				base.gameObject.SetActive(true);
			}
			else
			{
				this.coin_btn.gameObject.SetActive(true);
				this.btn_assistant.gameObject.SetActive(false);
			}
		}

		public void HidePanel()
		{
			base.gameObject.SetActive(false);
		}

		/// <summary>
		/// Static so other code can pause or resume the assistant icon animation; it reaches the
		/// panel through the mediator's m_infullTipsPanel, which must already exist and have run
		/// Awake.
		/// </summary>
		public static void SetAnim(bool isActive)
		{
			BY_UIMediator.CreateInstance().m_infullTipsPanel.anim.enabled = isActive;
		}

		protected override void OnClick(GameObject go)
		{
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if (playerNode.m_bIsPauseFire)
			{
				return;
			}
			if (go == this.coin_btn.gameObject)
			{
				UI_PayWait.ShowMoneyCharge(null);
				MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
			}
			else if (this.btn_assistant.gameObject)
			{
				UIManager.OpenUI(UI_Id.UIId_Lb_Assistant, null, 0f, 0f);
				MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
			}
		}

		private void LabReadMoreFormLib()
		{
			// The gain-gold artwork is replaced only when the base panel says images come from the
			// library; otherwise the sprite set in the scene stays.
			if (!BY_BasePanel.isReadFromLib)
			{
				return;
			}
			GameTools.SetPicUISprite(this.spr_gaingold_libpic, "by_fight_freedom_btn_getcoins", true);
		}

		public UIButton coin_btn;

		public UIButton btn_assistant;

		public Animation anim;

		public UISprite spr_ask;

		public UISprite spr_gaingold_libpic;
	}
}
