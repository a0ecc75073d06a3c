/*
 * Drives the bet-unlock panel: a button (control) that expands and collapses a container showing
 * either the gold reward for unlocking the next bet level or a red-gem progress bar toward its
 * cost m_iNextBetRedGemValue. m_bCurExtend holds the expanded state, and HandleShengShuo is the
 * only method that flips it, playing the scale and alpha tweens forward or in reverse.
 * UpdateRedGem refreshes the content and opens the container; when gems are short it schedules
 * DelayShuo to collapse it six seconds later. Once the maximum bet reaches 1000 the button becomes
 * a forge entry that opens a teaching UI, and BetSuccess spawns the award gold and schedules a
 * refresh.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Music;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Game
{
	public class BY_LockBetPanel : BY_BasePanel
	{
		public override void Start()
		{
			base.Start();
			if (BY_GlobalData.isIPad)
			{
				base.transform.localPosition = new Vector3(0f, -BY_GlobalData.ipadY_half_off, 0f);
			}
			this.m_containTweenScale = this.contain.GetComponent<TweenScale>();
			this.m_containTweenAlpha = this.contain.GetComponent<TweenAlpha>();
			// Reverse is played last so the container starts toward its collapsed end, matching
			// m_bCurExtend starting false.
			this.m_containTweenScale.PlayForward();
			this.m_containTweenAlpha.PlayForward();
			this.m_containTweenScale.PlayReverse();
			this.m_containTweenAlpha.PlayReverse();
			this.eff_LockBet = TransforUtil.GetBone("eff_LockBet", base.transform).gameObject;
			this.eff_LockBet.SetActive(false);
			this.tf_finger = TransforUtil.GetBone("tf_finger", base.transform).gameObject;
			this.tf_finger.SetActive(false);
			this.ani_LockBtn = this.control.GetComponent<Animation>();
			this.LabReadMoreFormLib();
			// The panel stays hidden until Init activates it.
			base.gameObject.SetActive(false);
		}

		/// <summary>
		/// At max bet 1000 or more the button becomes the forge icon at scale 1.25 with container,
		/// glow and finger hidden and its animation disabled; below that it shows the unlock icon
		/// at scale 1. If gems already cover the cost, UpdateRedGem opens the reward view;
		/// otherwise the bounce is stopped and the button is reset to its local origin.
		/// </summary>
		public void Init()
		{
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			float scale = 1f;
			if (playerNode.m_iCurMaxBetValue >= 1000)
			{
				this.control.GetComponent<Animation>().enabled = false;
				this.control.transform.localPosition = Vector3.zero;
				this.contain.gameObject.SetActive(false);
				this.eff_LockBet.SetActive(false);
				this.tf_finger.SetActive(false);
				this.control.spriteName = "by_lobby_dz";
				this.spr_control_2_libpic.spriteName = "by_fight_freedom_btn_duanzao";
				scale = 1.25f;
			}
			else
			{
				this.control.spriteName = "by_fight_freedom_btn_outload_bg1";
				this.spr_control_2_libpic.spriteName = "by_fight_freedom_btn_outload";
			}
			this.control.MakePixelPerfect();
			this.spr_control_2_libpic.MakePixelPerfect();
			this.control.transform.localScale = Vector3.one * scale;
			base.gameObject.SetActive(true);
			this.betLockBet.text = playerNode.m_iNextBetValue.ToString();
			// Both sides are widened to 64-bit before comparing; for example 120 gems against a
			// cost of 100 takes the affordable branch.
			if ((long)((ulong)playerNode.m_iIntegral) >= (long)((ulong)playerNode.m_iNextBetRedGemValue))
			{
				this.UpdateRedGem(false);
			}
			else
			{
				this.ani_LockBtn.Stop();
				this.control.transform.localPosition = Vector3.zero;
			}
		}

		public void MatchAdjust()
		{
			base.gameObject.SetActive(false);
		}

		/// <summary>
		/// Only the first call opens the container; m_bAlreadyFirstTips makes every later call
		/// return.
		/// </summary>
		public void TipsFirstPlay()
		{
			if (this.m_bAlreadyFirstTips)
			{
				return;
			}
			this.UpdateRedGem(false);
			this.m_bAlreadyFirstTips = true;
		}

		/// <summary>
		/// Parameterless so Unity's Invoke, which calls a method by name without arguments, can
		/// schedule UpdateRedGem; BetSuccess uses it with a one-second delay.
		/// </summary>
		public void UpdateRedGem_Invoke()
		{
			this.UpdateRedGem(false);
		}

		/// <summary>
		/// Hides both containers, then shows exactly one of them: the reward view when affordable,
		/// the progress view otherwise.
		/// </summary>
		public void UpdateRedGem(bool isAddGem = false)
		{
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			this.awardContain.gameObject.SetActive(false);
			this.needRedContain.gameObject.SetActive(false);
			this.betLockBet.text = playerNode.m_iNextBetValue.ToString();
			if ((long)((ulong)playerNode.m_iIntegral) >= (long)((ulong)playerNode.m_iNextBetRedGemValue))
			{
				// Stopping before Play restarts the bounce clip from its beginning.
				this.ani_LockBtn.Stop();
				this.ani_LockBtn.Play("eff_game_btn_tiaodong");
				this.awardContain.gameObject.SetActive(true);
				this.awardGoldNum.text = playerNode.m_iNextBetAwardGold.ToString();
				// At max bet 1000 or more the bounce is stopped again and no glow is shown; the
				// finger hint appears only at max bet 10 or below.
				if (playerNode.m_iCurMaxBetValue >= 1000)
				{
					this.ani_LockBtn.Stop();
				}
				else
				{
					this.eff_LockBet.SetActive(true);
					if (playerNode.m_iCurMaxBetValue <= 10)
					{
						this.tf_finger.SetActive(true);
					}
				}
			}
			else
			{
				this.ani_LockBtn.Stop();
				this.control.transform.localPosition = Vector3.zero;
				this.eff_LockBet.SetActive(false);
				this.tf_finger.SetActive(false);
				this.needRedContain.gameObject.SetActive(true);
				this.redGemNum.text = playerNode.m_iIntegral + "/" + playerNode.m_iNextBetRedGemValue;
				// Float division avoids integer truncation: 3 of 50 gems gives 0.06, raised to 0.1
				// so a small nonzero amount stays visible; 25 of 50 shows 0.5 and 0 gems shows
				// empty.
				float progress = playerNode.m_iIntegral / (float)playerNode.m_iNextBetRedGemValue;
				if (playerNode.m_iIntegral == 0)
				{
					this.redGemBar.fillAmount = 0f;
				}
				else if (progress < 0.1f)
				{
					this.redGemBar.fillAmount = 0.1f;
				}
				else
				{
					this.redGemBar.fillAmount = progress;
				}
				// With isAddGem only the progress view is refreshed; the container is not toggled
				// and no collapse is scheduled.
				if (isAddGem)
				{
					return;
				}
			}
			// Opens the container if it is collapsed; this path never closes it.
			if (!this.m_bCurExtend)
			{
				this.HandleShengShuo();
			}
			// Cancelling first means repeated updates push the collapse back to six seconds after
			// the last one.
			if ((long)((ulong)playerNode.m_iIntegral) < (long)((ulong)playerNode.m_iNextBetRedGemValue))
			{
				base.CancelInvoke("DelayShuo");
				base.Invoke("DelayShuo", 6f);
			}
		}

		/// <summary>
		/// Collapses after the delay only if the container is still open and gems are still short,
		/// so it stays open once the unlock becomes affordable.
		/// </summary>
		private void DelayShuo()
		{
			if (!this.m_bCurExtend)
			{
				return;
			}
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if ((long)((ulong)playerNode.m_iIntegral) >= (long)((ulong)playerNode.m_iNextBetRedGemValue))
			{
				return;
			}
			if (this.m_bCurExtend)
			{
				this.HandleShengShuo();
			}
		}

		/// <summary>
		/// Spawns the award as a gold fountain at m_vecAppearGold with shot id 500 + m_iCount (501
		/// on the first success, 502 on the next), toggles the container and refreshes the content
		/// a second later. At max bet 1000 or more it hides the unlock parts and, a second later,
		/// switches to the forge look.
		/// </summary>
		public void BetSuccess(int iAwardNum)
		{
			this.m_iCount++;
			PropGeneralInfo propGeneralInfo = null;
			propGeneralInfo = BY_GameContain.Instance().GetIdlePropGeneral();
			propGeneralInfo.iPos = GDUtil.myPlay.m_iTableNumExtra;
			propGeneralInfo.position = this.m_vecAppearGold;
			propGeneralInfo.iPropId = 0;
			propGeneralInfo.iPropNum = iAwardNum;
			propGeneralInfo.iShotId = 500 + this.m_iCount;
			propGeneralInfo.iClickId = -1;
			propGeneralInfo.m_bDisplayGoldNum = false;
			propGeneralInfo.m_bFountain = true;
			propGeneralInfo.iBetValue = 1;
			propGeneralInfo.m_iExtraData = this.m_iExtraData;
			BY_GameContain.Instance().AddPropGeneralInfo(propGeneralInfo);
			this.HandleShengShuo();
			// Cancelling first keeps a single pending refresh when successes arrive less than a
			// second apart.
			base.CancelInvoke("UpdateRedGem_Invoke");
			base.Invoke("UpdateRedGem_Invoke", 1f);
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if (playerNode.m_iCurMaxBetValue >= 1000)
			{
				this.control.GetComponent<Animation>().enabled = false;
				this.control.transform.localPosition = Vector3.zero;
				this.contain.gameObject.SetActive(false);
				this.eff_LockBet.SetActive(false);
				this.tf_finger.SetActive(false);
				base.Invoke("ShowAtBet1000_Alert", 1f);
			}
		}

		private void ShowAtBet1000_Alert()
		{
			this.control.spriteName = "by_lobby_dz";
			this.spr_control_2_libpic.spriteName = "by_fight_freedom_btn_duanzao";
			this.control.MakePixelPerfect();
			this.spr_control_2_libpic.MakePixelPerfect();
			this.control.transform.localScale = Vector3.one * 1.25f;
			UIManager.OpenUI(UI_Id.UIId_ForgeFishSceneTeach, 1, 0f, 0f);
		}

		/// <summary>
		/// Enabling is applied only when gems cover the cost, so the bounce does not resume while
		/// gems are short; disabling always applies.
		/// </summary>
		public static void SetAnim(bool isActive)
		{
			if (isActive)
			{
				BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
				if ((long)((ulong)playerNode.m_iIntegral) >= (long)((ulong)playerNode.m_iNextBetRedGemValue))
				{
					BY_UIMediator.CreateInstance().m_lockBetPanel.ani_LockBtn.enabled = isActive;
				}
			}
			else
			{
				BY_UIMediator.CreateInstance().m_lockBetPanel.ani_LockBtn.enabled = isActive;
			}
		}

		/// <summary>
		/// Checks run in order: paused fire ignores the click; max bet 1000 or more opens forge
		/// teaching; in the beginner room a max bet at or above newRoomLimitLockBet shows a tip. A
		/// click on the collapsed button opens via UpdateRedGem; a container click buys the unlock
		/// if affordable, else shows an alert offering a red-gem charge. A button click while open
		/// collapses with a sound.
		/// </summary>
		protected override void OnClick(GameObject go)
		{
			BY_GamePlayerNode playerNode = GDUtil.myPlay as BY_GamePlayerNode;
			if (playerNode.m_bIsPauseFire)
			{
				return;
			}
			if (this.contain.gameObject == go || this.control.gameObject == go)
			{
				if (playerNode.m_iCurMaxBetValue >= 1000)
				{
					UIManager.OpenUI(UI_Id.UIId_ForgeFishSceneTeach, null, 0f, 0f);
					return;
				}
				if ((GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_XINSHOU && (long)playerNode.m_iCurMaxBetValue >= (long)((ulong)this.newRoomLimitLockBet))
				{
					BY_UIMediator.Instance.m_tipsPanel.DisplayMainTips(TextLib.GetText("alert_850"));
					return;
				}
				if (this.control.gameObject == go && !this.m_bCurExtend)
				{
					this.UpdateRedGem(false);
					return;
				}
				if (this.contain.gameObject == go)
				{
					if ((long)((ulong)playerNode.m_iIntegral) >= (long)((ulong)playerNode.m_iNextBetRedGemValue))
					{
						playerNode.BuyUnlockBet();
						return;
					}
					if (this.contain.gameObject == go)
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_018"), null, new MessageCallBack(this.ShowChargeGemPanel), true, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
						return;
					}
				}
				this.HandleShengShuo();
				MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
			}
		}

		public void ShowChargeGemPanel()
		{
			UI_PayWait.ShowRedGemCharge(null);
		}

		/// <summary>
		/// Closing also hides the glow and finger hint; the flag flips after the tweens are started
		/// in either direction.
		/// </summary>
		private void HandleShengShuo()
		{
			if (this.m_bCurExtend)
			{
				this.m_containTweenAlpha.PlayReverse();
				this.m_containTweenScale.PlayReverse();
				this.eff_LockBet.gameObject.SetActive(false);
				this.tf_finger.SetActive(false);
			}
			else
			{
				this.m_containTweenAlpha.PlayForward();
				this.m_containTweenScale.PlayForward();
			}
			this.m_bCurExtend = !this.m_bCurExtend;
		}

		public bool GetIsExtend()
		{
			return this.m_bCurExtend;
		}

		private void LabReadMoreFormLib()
		{
			if (!BY_BasePanel.isReadFromLib)
			{
				return;
			}
			// Library texts replace the scene's labels only when the base panel reads from the
			// library.
			this.lab_contain_uplock_libtext.text = TextLib.GetText("alert_425");
			this.awardContain.text = TextLib.GetText("alert_426");
			GameTools.SetPicUISprite(this.spr_control_2_libpic, "by_fight_freedom_btn_outload", true);
		}

		/// <summary>
		/// Local position where BetSuccess spawns the award gold fountain.
		/// </summary>
		private Vector3 m_vecAppearGold = new Vector3(-230f, 40f, 0f);

		public int m_iGlodJumpMaxTime = 20;

		public int iMax = 20;

		public int m_iDelayCount = 2;

		/// <summary>
		/// Copied into each fountain prop's m_iExtraData by BetSuccess.
		/// </summary>
		public int m_iExtraData = -10001;

		public UISprite control;

		private Animation ani_LockBtn;

		public UISprite contain;

		public UILabel betLockBet;

		public UILabel awardContain;

		public UILabel awardGoldNum;

		public UISprite needRedContain;

		public UILabel redGemNum;

		public UISprite redGemBar;

		private GameObject eff_LockBet;

		private TweenScale m_containTweenScale;

		private TweenAlpha m_containTweenAlpha;

		private bool m_bCurExtend;

		private int m_iCount;

		/// <summary>
		/// In the beginner room, clicks stop with a tip once the max bet reaches this value, 100 by
		/// default.
		/// </summary>
		private int newRoomLimitLockBet = 100;

		private bool m_bAlreadyFirstTips;

		public UILabel lab_contain_uplock_libtext;

		public UISprite spr_control_2_libpic;

		public GameObject tf_finger;
	}
}
