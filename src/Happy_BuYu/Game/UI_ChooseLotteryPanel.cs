/*
 * Runs a six-card lottery panel: it shows six awards face up, turns them face down and shuffles on
 * confirm, lets the player pick one card, then reveals it and pays the award out. ShowUI takes the
 * award ids, counts and an optional source type, re-caches the card hierarchy in Init and fills
 * the card faces in ShowPanel. The private LotteryStatus field decides what a click means, and a
 * chain of Invoke calls moves it forward: TurnBackCards, StopXiPai, the pick click, ShowChoice,
 * TurnFrontCards, Xiaoshi, Xiaoshi02, AddLotteryAward and LotteryFinish. The refer array maps each
 * card position to an award slot, and ShowChoice rearranges it so the picked card gets the given
 * award. A countdown presses for the player if they wait, and the teaching mode takes its win
 * index and reward targets from the teaching objects.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.NewComerTeach;

namespace Happy_BuYu.Game
{
	public class UI_ChooseLotteryPanel : BY_BasePanel {

        private const string TAG = "UI_ChooseLotteryPanel ";
        /// <summary>
        /// Set in Awake and cleared in DestroyUI; the teaching branch of OnClick calls ShowChoice
        /// through it.
        /// </summary>
        public static UI_ChooseLotteryPanel self;

		public UIButton 	confirm_btn;
		public UISprite 	confirmButton_spr;
		public UISprite 	time_count_spr;
		
		/// <summary>
		/// Per-card views, filled by Init in card order 0..5 and rewritten by ShowChoice after the
		/// awards are rearranged.
		/// </summary>
		private UISprite[] m_awardSprs = new UISprite[6];
		private UILabel[] m_awardLabs = new UILabel[6];
		private UILabel[] m_awardWenziLabs = new UILabel[6];
		public UITexture[] m_gunBaseTexs = new UITexture[6];
		
		public UISprite[]  m_awardMaskSprs = new UISprite[6];
		public UISprite  	lottery_spr;
		public UITexture  	mask_spr;
		
		private GameObject[] 	m_pai = new GameObject[6];
		private Animation m_aniShuffle;
		private Animation[] m_aniCardTurnAround = new Animation[6];
		private GameObject eff_xipai;
		GameObject eff_zhipai_fankai;
		private GameObject[] eff_zhipai_xuanze = new GameObject[6];
		
		/// <summary>
		/// Stays -1 until a card is picked; ShowChoice refuses to run while it is negative.
		/// </summary>
		private int m_iChooseCardNum = -1;
		/// <summary>
		/// Step counter for TurnBackCards: 0..5 flip one card each, 6 adds a pause, 7 starts the
		/// shuffle.
		/// </summary>
		private int m_iCurTurnCardNum;
		
		/// <summary>
		/// Award data in the order received. Once refer is rearranged, these indices are award
		/// slots, not card positions.
		/// </summary>
		private int[] m_awardID = new int[6];
		private int[] m_awardNum = new int[6];
		// 专门用于索引奖品的数组
		private int[] refer = new int[]{0, 1, 2, 3, 4, 5};

		/// <summary>
		/// Captured in Init and restored in ShowPanel, so each card's parent goes back to its slot.
		/// </summary>
		private Vector3[] m_vOriginalCardPos = new Vector3[6];
		private Vector3 m_vChooseCardPos;

		private int m_iTimeCountDown = 10;
		/// <summary>
		/// Delay components on the cards, switched off by SetWaitFinish once the player starts.
		/// </summary>
		private Delay[] m_delayArr = new Delay[6];

		public enum FromType
		{
			FromType_FishingGround = 0,
			FromType_NewPlayerTeach,
		}
		/// <summary>
		/// Chooses between the normal and teaching player nodes, game containers and award source.
		/// </summary>
		public FromType fromType = FromType.FromType_FishingGround;

		/// <summary>
		/// Normal path: WAIT_BEGAN → BEGAN_SHUFFLE → WAIT_CHOOSE → WAIT_AWARD → WAIT_OVER, and then
		/// OVER if the player clicks again.
		/// </summary>
		private enum LotteryStatus
		{
			WAIT_BEGAN = 0,
			BEGAN_SHUFFLE = 1,
			WAIT_CHOOSE = 2,
			WAIT_AWARD = 3,
			WAIT_OVER = 4,
			OVER = 5,
		}

		private LotteryStatus m_CurStatus;

		public override void Awake()
		{
            self = this;

			base.Awake();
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
		
		public override void ShowUI(System.Object objEx)
		{
			base.ShowUI(objEx);
			Init();
			
			// objEx is expected to be object[] { ushort[] ids, uint[] counts, optional int
			// FromType }. With fewer than two entries, the panel is activated without cards being
			// filled or the countdown started. Both arrays need at least six elements.
			if(objEx!=null)
			{
				System.Object[] objectArr = (System.Object[])objEx;
				
				if (objectArr.Length > 2)
				{
					fromType = (FromType)(int)objectArr[2];
				}
				else
				{
					fromType = FromType.FromType_FishingGround;
				}

				if(objectArr.Length>1)
				{
					ShowPanel( (ushort[]) objectArr[0], (uint[]) objectArr[1]);
				}
			}
			
			gameObject.SetActive(true);
		}

		public void Init()
		{
			lottery_spr.gameObject.SetActive(true);
			mask_spr.gameObject.SetActive(true);
			GameObject pai_group = PokerUtil.TransforUtil.GetBone("pai_all", transform).gameObject;
			
			if(null == pai_group)
			{
				Debug.LogError("get no pai_group!");
				return;
			}
			
			m_aniShuffle = pai_group.GetComponent<Animation>();
			m_aniShuffle.enabled = false;
			m_aniShuffle.playAutomatically = false;
			
			eff_xipai = PokerUtil.TransforUtil.GetBone("eff_xipai", pai_group.transform).gameObject;
			eff_xipai.gameObject.SetActive(false);
			eff_zhipai_fankai = PokerUtil.TransforUtil.GetBone("eff_zhipai_fankai", pai_group.transform).gameObject;
			eff_zhipai_fankai.gameObject.SetActive(false);
			time_count_spr.gameObject.SetActive(false);
			for(int i = 0; i < 6; i ++)
			{
				Transform transform_xinxikuang = PokerUtil.TransforUtil.GetBone("pai_" + (i + 1).ToString(), pai_group.transform);
				m_vOriginalCardPos[i] = transform_xinxikuang.localPosition;
				GameObject transform_pai = PokerUtil.TransforUtil.GetBone("pai", transform_xinxikuang).gameObject;
				
				AddClick(transform_pai);
				
				eff_zhipai_xuanze[i] = PokerUtil.TransforUtil.GetBone("eff_zhipai_xuanze", transform_xinxikuang).gameObject;
				eff_zhipai_xuanze[i].SetActive(false);
				
				m_pai[i] = transform_pai;
				m_aniCardTurnAround[i] = transform_pai.GetComponent<Animation>();
				m_aniCardTurnAround[i].enabled = true;
				// Plays the appear clip at once; ShowPanel restarts it after filling the faces.
				m_aniCardTurnAround[i].Play("eff_fanpai_chuxian");
				
				GameObject transform_Award = PokerUtil.TransforUtil.GetBone("Award", transform_pai.transform).gameObject;
				m_awardSprs[i] = PokerUtil.TransforUtil.GetBone("1", transform_Award.transform).gameObject.GetComponent<UISprite>();
				m_awardLabs[i] = PokerUtil.TransforUtil.GetBone("zi", transform_Award.transform).gameObject.GetComponent<UILabel>();
				m_awardMaskSprs[i] = PokerUtil.TransforUtil.GetBone("mask", transform_Award.transform).gameObject.GetComponent<UISprite>();
				m_gunBaseTexs[i] = PokerUtil.TransforUtil.GetBone("Texture", transform_Award.transform).gameObject.GetComponent<UITexture>();
				m_awardWenziLabs[i] = PokerUtil.TransforUtil.GetBone("wenzi", transform_Award.transform).gameObject.GetComponent<UILabel>();
				m_delayArr[i] = transform_pai.GetComponent<Delay>();
			}
		}
		
		private void SetWaitFinish()
		{
			for (int i=0; i<m_delayArr.Length; i++)
			{
				m_delayArr[i].enabled = false;
			}
		}
		
		private void ShowPanel(ushort[] usAwardID, uint[] uiAwardNum)
		{
            confirm_btn.gameObject.SetActive(true);
			SetPaiColiderEnable(true);
			m_CurStatus = LotteryStatus.WAIT_BEGAN;
			// Start-button picture; TurnFrontCards swaps in a different picture for the finish
			// step.
			GameTools.SetPicUISprite(confirmButton_spr, "by_mfcj_cp_btn_ksxb", false);
			
			for (int i=0; i<6; i++)
			{
				// Moves each card's parent, not the card itself; the parent is also the object
				// moved in LotteryFinish.
				m_pai[i].transform.parent.transform.localPosition = m_vOriginalCardPos[i];
				m_awardID[i] = usAwardID[i];
				m_awardNum[i] = (int) uiAwardNum[i];

				if(bIsGunBase(m_awardID[i]))
				{
					m_awardSprs[i].gameObject.SetActive(false);
					m_gunBaseTexs[i].gameObject.SetActive(true);
                    m_gunBaseTexs[i].mainTexture = (Texture)PokerCommon.Util.AssetUtil.GetAsset(ASSETTYPE.TEXTURE, "Common/texture/gunBg_" + m_awardID[i], true);
				}
				else
				{
					m_awardSprs[i].gameObject.SetActive(true);
					GameTools.SetGoodsIconUISprite(m_awardSprs[i], m_awardID[i], false);
					m_gunBaseTexs[i].gameObject.SetActive(false);
				}
				
				m_awardLabs[i].text = uiAwardNum[i].ToString();
				// Id 0 is gold, named from a text entry, while other ids take their name from the
				// prop description.
				if (0 == m_awardID[i])
				{
					m_awardWenziLabs[i].text = TextLib.GetText("item_name_0");
				}
				else
				{
					PropDescription propDes = BY_PropManage.GetPropDes(m_awardID[i]);
					m_awardWenziLabs[i].text = propDes.GetPropName();
				}
				
				m_awardMaskSprs[i].gameObject.SetActive(false);
				
				Animation aniEff_fanpai_chuxian = m_aniCardTurnAround[i];
				aniEff_fanpai_chuxian.clip = aniEff_fanpai_chuxian.GetClip("eff_fanpai_chuxian");
				aniEff_fanpai_chuxian.Stop();
				aniEff_fanpai_chuxian.Play();
			}

			BeginCountDown();
		}

		private void BeginCountDown()
		{
			// Starting at 9, the first tick after 1 s shows 8, and the ninth tick reaches 0 and
			// fires TimeHandle, about 9 seconds in total.
			m_iTimeCountDown = 9;
			GameTools.SetPicUISprite(time_count_spr, "by_fight_bosscoming_bei_num_9", false);
			time_count_spr.gameObject.SetActive(true);
			InvokeRepeating("TimeCount", 1f, 1f);//1秒一跳
		}
		
		private void StopCountDown()
		{
			time_count_spr.gameObject.SetActive(false);
			CancelInvoke("TimeCount");
		}
		
		private void TimeCount()
		{
			m_iTimeCountDown--;
			
			if(m_iTimeCountDown <= 0)
			{
				StopCountDown();
				TimeHandle();
			}
			else
			{
				GameTools.SetPicUISprite(time_count_spr, "by_fight_bosscoming_bei_num_" + m_iTimeCountDown.ToString(), false);
			}
		}
		
		private void TimeHandle()
		{
			// On timeout, WAIT_BEGAN and WAIT_OVER act as a confirm press, WAIT_CHOOSE picks a
			// card at random, and any other state does nothing.
			switch (m_CurStatus)
			{
			case LotteryStatus.WAIT_BEGAN:
			case LotteryStatus.WAIT_OVER:
				OnClick(confirm_btn.gameObject);
				break;
			case LotteryStatus.WAIT_CHOOSE:
				// With ints, Random.Range excludes the maximum, so this gives 0..6, and the modulo
				// folds 6 onto card 0.
				int randCardID = Random.Range(0, 7);
				randCardID %= 6;
				OnClick(m_pai[randCardID].gameObject);
				break;
			default:
				break;
			}
		}
		
		private void HidePanel()
		{
			gameObject.SetActive(false);
		}
		
		protected override void OnClick (GameObject go)
		{
			// Any click, even one that changes nothing, stops the countdown; only ShowPanel starts
			// it again.
			StopCountDown();
			
			int clickCardNum = -1;
			for(int i = 0; i < 6; i++)
			{
				if(go == m_pai[i])
				{
					clickCardNum = i;
					break;
				}
			}
			
			// Confirm maps to 10, so it passes the >= 0 check but matches no card index in the
			// WAIT_CHOOSE loop.
			if(go == confirm_btn.gameObject)
			{
				clickCardNum = 10;
			}
			
			if (clickCardNum >= 0)
			{
				switch (m_CurStatus)
				{
				// Starts the face-down chain 0.1 s later and blocks further input until StopXiPai
				// turns the colliders back on.
				case LotteryStatus.WAIT_BEGAN:
					m_iCurTurnCardNum = 0;
                    confirm_btn.gameObject.SetActive(false);
					SetPaiColiderEnable(false);
					CancelInvoke("TurnBackCards");
					Invoke("TurnBackCards", 0.1f);
					
					SetWaitFinish();
					break;
				// Only marks the end. The reveal and reward chain scheduled by TurnFrontCards
				// keeps running whatever the state.
				case LotteryStatus.WAIT_OVER:
					m_CurStatus = LotteryStatus.OVER;
                    confirm_btn.gameObject.SetActive(false);
					break;
				case LotteryStatus.WAIT_CHOOSE:
					// Marks the clicked card and turns off the selection effect on all six cards.
					for (int i = 0; i < 6; i++)
					{
						if(i == clickCardNum)
						{
							m_iChooseCardNum = i;
							
							// In teaching mode the result is shown at once with the scripted
							// winning index, and the teaching reward counters are reset. Otherwise
							// the pick goes to the player node and the state waits in WAIT_AWARD,
							// the precondition for ShowChoice, which this branch does not call.
							if(FromType.FromType_NewPlayerTeach == fromType)
							{
								m_CurStatus = LotteryStatus.WAIT_AWARD;
								
								if(self != null)
								{
									self.ShowChoice(BY_NewComerTeachData.lotteryWinningIndex);
								}
								
								Teach_PlayerNode.m_instance.m_iCurAwardFishNum = 0;
								Teach_PlayerNode.m_instance.m_iCurAwardPoolGoldNum = 0;
								Teach_UIMediator.CreateInstance().m_awardPoolPanel.HandleExtend(false);
							}
							else
							{
								(PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode).ChooseLotteryAward(i);
								m_CurStatus = LotteryStatus.WAIT_AWARD;
							}
						}
						
						eff_zhipai_xuanze[i].SetActive(false);
					}

					SetPaiColiderEnable(false);
					break;
				default:
					break;
				}
			}
		}
		
		private void SetPaiColiderEnable(bool enable)
		{
			for (int i = 0; i < 6; i++)
			{
                m_pai[i].GetComponent<Collider>().enabled = enable;
			}
		}
		
		/// <summary>
		/// Set in TurnFrontCards and reactivated in LotteryFinish, so LotteryFinish needs
		/// TurnFrontCards to have run first.
		/// </summary>
		GameObject selectObj;
		/// <summary>
		/// Pays out the award behind the picked card by queueing a prop display in the matching
		/// game container, then schedules LotteryFinish.
		/// </summary>
		private void AddLotteryAward()
		{
			GameObject card = m_pai[m_iChooseCardNum].transform.parent.gameObject;
			
			BY_GamePlayerNode gamePlayerNode;
			
			if(FromType.FromType_NewPlayerTeach == fromType)
			{
				gamePlayerNode = Teach_PlayerNode.m_instance;
			}
			else
			{
				gamePlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
			}
			
			// Goes through refer, so the award paid matches the face ShowChoice drew on that card.
			int awardID = m_awardID[refer[m_iChooseCardNum]];
			int awardNum = m_awardNum[refer[m_iChooseCardNum]];
			PropGeneralInfo pgi = null;
			
			if (0 == awardID)
			{
				// 金币
				gamePlayerNode.AddGold(awardNum);
				gamePlayerNode.m_iAddMoneyLottery += awardNum;
				// DateTime ticks are 100 ns each, so dividing by 10000 gives milliseconds.
				gamePlayerNode.m_activeTime = System.DateTime.UtcNow.Ticks/10000;
				// Only positive amounts are queued; a zero award still goes through AddGold and
				// the display.
				if (awardNum > 0)
				{
					gamePlayerNode.m_queExtraAddMoney.Enqueue(awardNum);
				}
				
				if(FromType.FromType_NewPlayerTeach == fromType)
				{
					pgi = Teach_GameContain .Instance().GetIdlePropGeneral();
				}
				else
				{
					pgi = BY_GameContain .Instance().GetIdlePropGeneral();
				}
				
				pgi.iPos = gamePlayerNode.m_iTableNumExtra;
				pgi.position = card.transform.localPosition;
				pgi.iPropId = 0;
				pgi.iPropNum = awardNum;
				pgi.iBetValue = 1;
				pgi.iShotId = 600;
				pgi.m_bDisplayGoldNum = true;
				// Both branches set fountain on; only the extra data differs. For example, 50000
				// gives 0 and 30000 gives 3.
				if(awardNum > 30000)
				{
					pgi.m_bFountain = true;
					pgi.m_iExtraData = 0;
				}
				else
				{
					pgi.m_bFountain = true;
					pgi.m_iExtraData = 3;
				}
				pgi.iFishType = -1;
				if(FromType.FromType_NewPlayerTeach == fromType)
				{
					Teach_GameContain .Instance().AddPropGeneralInfo(pgi);
				}
				else
				{
					BY_GameContain .Instance().AddPropGeneralInfo(pgi);
				}
			}
			else if (1 == awardID)
			{
				// 招财猫
				if(FromType.FromType_NewPlayerTeach == fromType)
				{
					pgi = Teach_GameContain .Instance().GetIdlePropGeneral();
				}
				else
				{
					pgi = BY_GameContain .Instance().GetIdlePropGeneral();
				}
				
				pgi.iPos = gamePlayerNode.m_iTableNumExtra;
				pgi.position = card.transform.localPosition;
				pgi.iPropId = 1;
				pgi.iPropNum = awardNum;
				pgi.iBetValue = 1;
				pgi.iShotId = 600;
				pgi.m_bFountain = true;
				pgi.m_bDisplayGoldNum = true;
				pgi.m_iExtraData = 0;
				pgi.m_bIsDelayShow = false;
				pgi.iFishType = -1;
				
				if(FromType.FromType_NewPlayerTeach == fromType)
				{
					Teach_GameContain .Instance().AddPropGeneralInfo(pgi);
				}
				else
				{
					BY_GameContain .Instance().AddPropGeneralInfo(pgi);
				}
			}
			else
			{
				// 道具
				if (51 == awardID)
				{
					// 万能炮彩券
					BY_GlobalData.lotteryTicketNum += awardNum;
				}
				
				// Any id other than 0 or 1 is shown as a prop with extra data 1; id 51 has also
				// added to the global ticket count above.
				if(FromType.FromType_NewPlayerTeach == fromType)
				{
					pgi = Teach_GameContain .Instance().GetIdlePropGeneral();
				}
				else
				{
					pgi = BY_GameContain .Instance().GetIdlePropGeneral();
				}
				pgi.iPos = gamePlayerNode.m_iTableNumExtra;
				pgi.position = card.transform.localPosition;
				pgi.iPropId = awardID;
				pgi.iPropNum = awardNum;
				pgi.iBetValue = 1;
				pgi.iShotId = 600;
				pgi.m_bFountain = true;
				pgi.m_bDisplayGoldNum = true;
				pgi.m_iExtraData = 1;
				pgi.m_bIsDelayShow = false;
				pgi.iFishType = -1;
				
				if(FromType.FromType_NewPlayerTeach == fromType)
				{
					Teach_GameContain .Instance().AddPropGeneralInfo(pgi);
				}
				else
				{
					BY_GameContain .Instance().AddPropGeneralInfo(pgi);
				}
			}
			
			eff_zhipai_fankai.gameObject.SetActive(false);
			// LotteryFinish runs 0.1 s after the award is queued.
			Invoke("LotteryFinish", 0.1f);
		}
		
		public void LotteryFinish()
		{
			// Final step: restores the chosen card's parent transform, hides the effects, stops
			// the shuffle animation and asks UIManager to destroy this panel.
			GameObject card = m_pai[m_iChooseCardNum].transform.parent.gameObject;
			
			card.transform.localPosition = m_vChooseCardPos;
			card.transform.localScale = new Vector3(1f, 1f, 1f);
			eff_zhipai_fankai.SetActive(false);
			eff_xipai.gameObject.SetActive(false);
			m_aniShuffle.enabled = false;
			
            selectObj.SetActive(true);
			GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_Lb_ChooseLotteryPanel);
		}
		
		private void TurnBackCards()
		{
			// Each call re-invokes itself. Six flips come 0.1 s apart, then a 0.4 s pause, then
			// the shuffle plays, and StopXiPai follows 1.3 s later.
			if(m_iCurTurnCardNum < 6)
			{
				Animation aniEff_fanpai_1z = m_aniCardTurnAround[m_iCurTurnCardNum];
				aniEff_fanpai_1z.clip = aniEff_fanpai_1z.GetClip("eff_fanpai_1");
				aniEff_fanpai_1z.Stop();
				m_aniCardTurnAround[m_iCurTurnCardNum].Play();
				m_iCurTurnCardNum ++;
				// Cancelling first leaves at most one TurnBackCards call pending.
				CancelInvoke("TurnBackCards");
				Invoke("TurnBackCards", 0.1f);
			}
			else if(m_iCurTurnCardNum == 6)
			{
				m_iCurTurnCardNum ++;
				CancelInvoke("TurnBackCards");
				Invoke("TurnBackCards", 0.4f);
			}
			else
			{
				m_aniShuffle.enabled = true;
				m_aniShuffle.Stop();
				m_aniShuffle.Play();
				
				eff_xipai.gameObject.SetActive(true);
				m_CurStatus = LotteryStatus.BEGAN_SHUFFLE;
				CancelInvoke("StopXiPai");
				Invoke("StopXiPai", 1.3f);
			}
		}
		
		private void StopXiPai()
		{
			// Ends the shuffle only if nothing has changed the state since TurnBackCards set
			// BEGAN_SHUFFLE.
			if(LotteryStatus.BEGAN_SHUFFLE != m_CurStatus)
			{
				Debug.Log("Status error!");
				return;
			}
			m_aniShuffle.Stop();
			
			for (int i = 0; i < 6; i++)
			{
				eff_zhipai_xuanze[i].SetActive(true);
			}
			
			m_CurStatus = LotteryStatus.WAIT_CHOOSE;
			SetPaiColiderEnable(true);
		}
		
		private void TurnFrontCards()
		{
			// Reparents the reveal effect onto the chosen card and zeroes its local placement so
			// it plays on that card.
			eff_zhipai_fankai.transform.parent = m_pai[m_iChooseCardNum].transform;
			eff_zhipai_fankai.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
			eff_zhipai_fankai.transform.localPosition = new Vector3(0f, 0f, 0f);
			
			eff_zhipai_fankai.SetActive(true);
            confirm_btn.gameObject.SetActive(false);
			GameTools.SetPicUISprite(confirmButton_spr, "by_mfcj_cp_btn_jsxb", false);
			
			m_CurStatus = LotteryStatus.WAIT_OVER;
			// Colliders come back on so a click in WAIT_OVER can reach OnClick.
			SetPaiColiderEnable(true);
			
			selectObj = m_pai[m_iChooseCardNum].transform.parent.gameObject;
			
			// Timed reveal: Xiaoshi at 1.5 s, Xiaoshi02 1.2 s later, AddLotteryAward 0.7 s after
			// that.
			Invoke("Xiaoshi", 1.5f);
		}
		
		private void Xiaoshi()
		{
			// Masks every card except the chosen one and plays their disappear clip.
			for (int i = 0; i < 6; i++)
			{
				if(i != m_iChooseCardNum)
				{
					m_awardMaskSprs[i].gameObject.SetActive(true);
					
					Animation aniEff_fanpai_xiaoshi = m_aniCardTurnAround[i];
					aniEff_fanpai_xiaoshi.clip = aniEff_fanpai_xiaoshi.GetClip("eff_fanpai_xiaoshi");
					aniEff_fanpai_xiaoshi.Stop();
					aniEff_fanpai_xiaoshi.Play();
				}
			}
			
			Invoke("Xiaoshi02", 1.2f);
		}
		
		private void Xiaoshi02()
		{
			// Enabling the TweenAlpha components starts the fades on the lottery sprite and mask.
			lottery_spr.GetComponent<TweenAlpha>().enabled = true;
			mask_spr.GetComponent<TweenAlpha>().enabled = true;
			Invoke("AddLotteryAward", 0.7f);
		}
		
		public void ShowChoice(int iAwardNum)
		{
			// Needs a picked card and the WAIT_AWARD state. iAwardNum is an award slot 0..5, not a
			// card position.
			if(m_iChooseCardNum < 0
				|| LotteryStatus.WAIT_AWARD != m_CurStatus)
			{
				// 需要先有所选
				Debug.LogError("Show Award Error,status or choose wrong!");
				return;
			}
			
			int conversionIndex = -1;
			
			// 洗乱奖品 卡片
			for (int i = 0; i < 6; i++)
			{
				// Swaps each position with a random one, so refer stays a permutation of 0..5.
				int randomIndex = Random.Range(0, 6);
				
				int temp = refer[i];
				refer[i] = refer[randomIndex];
				refer[randomIndex] = temp;
			}
			
			// 交换 中奖 故事中的中奖
			for(int i=0; i<6; i++)
			{
				// Puts the winning slot under the chosen card. For example, refer [3,0,5,1,4,2]
				// with card 1 chosen and iAwardNum 4: i = 4 matches, so refer becomes
				// [3,4,5,1,0,2]. If the match is already at the chosen card, the swap leaves it
				// unchanged.
				if(refer[i] == iAwardNum)
				{
					conversionIndex = refer[m_iChooseCardNum];
					refer[i] = conversionIndex;
					refer[m_iChooseCardNum] = iAwardNum;
					break;
				}
			}
			
			// 刷新 卡片
			for (int i = 0; i < 6; i++)
			{
				// Redraws every face from refer so the shown awards follow the new mapping.
				int iAwardId = m_awardID[refer[i]];
				
				if(bIsGunBase(iAwardId))
				{
					m_awardSprs[i].gameObject.SetActive(false);
					m_gunBaseTexs[i].gameObject.SetActive(true);
                    m_gunBaseTexs[i].mainTexture = (Texture)PokerCommon.Util.AssetUtil.GetAsset(ASSETTYPE.TEXTURE, "Common/texture/gunBg_" + iAwardId, true);
				}
				else
				{
					m_awardSprs[i].gameObject.SetActive(true);
					GameTools.SetGoodsIconUISprite(m_awardSprs[i], iAwardId, false);
					m_gunBaseTexs[i].gameObject.SetActive(false);
				}
				
				m_awardLabs[i].text = m_awardNum[refer[i]].ToString();
				
				if (0 == iAwardId)
				{
					m_awardWenziLabs[i].text = TextLib.GetText("item_name_0");
				}
				else
				{
					PropDescription propDes = BY_PropManage.GetPropDes(iAwardId);
					m_awardWenziLabs[i].text = propDes.GetPropName();
				}
			}
			
			// Flips the chosen card face up, then TurnFrontCards sets WAIT_OVER and starts the
			// reveal chain.
			Animation aniEff_fanpai_2 = m_aniCardTurnAround[m_iChooseCardNum];
			aniEff_fanpai_2.clip = aniEff_fanpai_2.GetClip("eff_fanpai_2");
			aniEff_fanpai_2.Stop();
			aniEff_fanpai_2.Play();
			
			TurnFrontCards();
			
			// 恭喜声音
            PokerCommon.Music.MusicManage.PlayMusicByNum("congratulate", -1);
		}
		
		/// <summary>
		/// Gun-base awards show a texture loaded by id instead of a goods icon sprite.
		/// </summary>
		private bool bIsGunBase(int iPropID)
		{
			return BY_PropManage.CheckPropIfGunBase(iPropID);
		}
	}   
}
