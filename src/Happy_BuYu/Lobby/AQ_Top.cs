/*
 * The aquarium's top bar, which shows either the owner's name, head, VIP level, money, diamonds,
 * fish coins and aquarium level progress, or a visited friend's name, level, head and sex. ShowUI
 * fills the owner's fields from the lobby player node and the aquarium singleton. It also caches
 * the two containers and two scale tweens, so the show*Scale methods need ShowUI to have run
 * first. SetAquariumExpLv adds experience to the aquarium, carries any overflow into further
 * levels and redraws the bar through setExpLv. SetMoneyEtc sends a value to a label by prop id and
 * asks any open storage or shop panel to refresh. Clicks open help, payment or a profile, switch
 * friends, or exit.
 */
using UnityEngine;

using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using Utilities;

namespace Happy_BuYu.Lobby
{
	public class AQ_Top : BY_BasePanel
	{
		const string TAG 		= "AQ_Top ";
		const string pfbName 	= "AQ_Top";
		
		// ------------------------------------------------------------------
		//	prefab上绑定的属性
		// ------------------------------------------------------------------
		
		public static AQ_Top self;

        public UIButton btn_Pause;                      //返回
        public UIButton btn_help;                       //帮助
        public UIButton tm_btn_left;
        public UIButton tm_btn_right;
        public UIButton btn_PayMoney;                  //充值
        public UIButton btn_PayDiamond;                  //充值

        public UILabel lab_FishCoin;
        public UILabel lab_Money;                       //游戏币
        public UILabel lab_Diamond;                  //钻石

        public UITexture aq_tex_RoleHead;
        public UILabel aq_lab_Name;
        public UILabel aq_lab_Exp;
        public UISprite aq_spr_ExpBar;
        public UILabel aq_lab_Lv;
        public UISprite aq_spr_vip_title;
        public UILabel aq_lab_vip_Lv;
        public UISprite spr_FishCoin;

        //当有好友时候显示
        public UITexture fri_tex_RoleHead;
        public UILabel fri_lab_Name;
        public UILabel fri_lab_Lv;
        public UISprite fri_spr_vip_title;
        public UILabel friend_lab_vip_Lv;
        public UISprite fri_sex_spr;
        public UIButton spr_RoleHead_fri;

        public GameObject aquarium_container;
        public GameObject friend_container;

		// ------------------------------------------------------------------
		//	变量
		// ------------------------------------------------------------------


        private TweenScale tweenScaleMoney;

        private TweenScale tweenScaleFishCoin;
		
		//----------------------------------------------------------------------------------
		//	protected method
		//----------------------------------------------------------------------------------
		
		
		public override void Awake()
		{
			self = this;
			base.Awake ();
		}
		
		
		
		public override void ShowUI(object objEx)
		{
			base.ShowUI(objEx);
			// ------------------------------------------------------------------
			//	设置其自身的属性参数
			// ------------------------------------------------------------------
			BY_LbPlayerNode node = GDUtil.myPlay as BY_LbPlayerNode;

			//refrash name	
			if( StringUtils.EraseZeroTail(node.m_szNickName) == string.Empty)
			{
				aq_lab_Name.text =  (node.m_szUserName);
			}
			else
			{
				aq_lab_Name.text =  (node.m_szNickName);
			}
			
			GameTools.SetLabText_LimitW( aq_lab_Name, 110 , 96 );
			
			//refrash head 
			aq_tex_RoleHead.mainTexture = UI_Lb_Top.self.tex_RoleHead.mainTexture;

            //refrash Vip 
			int curVipLevel = BY_VipProfiles.GetVipLevel(node.m_iTotalInfullNum/100);
            if (curVipLevel > 0)
            {
                aq_spr_vip_title.gameObject.SetActive(true);
                aq_lab_vip_Lv.text = curVipLevel.ToString();
            }
            else
            {
                aq_spr_vip_title.gameObject.SetActive(false);
            }

			
			//refrash money 		
            SetMoneyEtc(0, (int)node.m_iMoney);
			//refrash jewel
			SetMoneyEtc(1, node.m_iIntegral);

            // Fish coins are drawn only when an aquarium is loaded.
            if (AQ_Aquarium.aquarium != null)
            {
                SetMoneyEtc(6, AQ_Aquarium.aquarium.fishCoin);
            }
			
			setExpLv((int)node.m_iBuYuLevel,(int)node.m_iBuYuExperience );
			//refresh level



            aquarium_container = this.transform.FindChild("aquarium_container").gameObject;
            friend_container = this.transform.FindChild("friend_container").gameObject;

          

            // These tweens are read only by showMoneyScale and showFishCoinScale.
            tweenScaleMoney = btn_PayMoney.transform.GetComponent<TweenScale>() ;
            tweenScaleFishCoin = spr_FishCoin.transform.GetComponent<TweenScale>();
           

         

            gameObject.SetActive(true);		
		}
		
		private void LabReadMoreFormLib()
		{
			// The VIP title sprite is swapped only when isReadFromLib is set.
			if( !isReadFromLib )
			{return;}

			GameTools.SetPicUISprite( aq_spr_vip_title , "by_lobby_gz" , true);
		}

		public void setAquariumUI(BYGameFriend friend)
		{	
			// A null friend means the owner's own aquarium, so the owner's container is shown and
			// the fish coins are redrawn.
			if (friend == null)
			{
				//主人
				this.aquarium_container.SetActive(true);
				this.friend_container.SetActive(false);

                self.SetMoneyEtc(6, AQ_Aquarium.aquarium.fishCoin );
			}else{
				this.friend_container.SetActive(true);
				fri_lab_Name.text = MaskWordNew.MaskWork(friend.nickName);
				SetFriendExpLv (friend.lv);
				GameTools.SetLabText_LimitW( fri_lab_Name, 166.0f, 150.0f );

				// NPC friends use a bundled head texture, while other friends have their head
				// downloaded from their URL into the texture.
				if( friend.friendType == BYGameFriend.BYGameFriendType.Type_Npc)
				{
					fri_tex_RoleHead.mainTexture = (Texture)PokerCommon.Util.AssetUtil.GetAsset(0 ,
					                                                                   "Common/texture/by_szx_mry" ,true);
				}
				else
				{
					FriendManage.DownloadFriendHead( friend.headIconUrl , null , fri_tex_RoleHead , null ,false );
				}
		
				//sex
				if( friend.sex == 0)
				{					
					fri_sex_spr.spriteName =  ("by_lobby_rank_male");				
				}
				else
				{
					fri_sex_spr.spriteName =  ("by_lobby_rank_female");			
				}
				this.aquarium_container.SetActive(false);
			}
		}

        /// <summary>
        /// Adds experience to the aquarium and carries it across levels. For example, at level 3
        /// with 80 exp, addExp 50 and 100 needed: exp becomes 130, which exceeds 100, so the level
        /// becomes 4 and exp becomes 30. The loop stops once exp is not above the next need. A
        /// negative need resets exp to 0. With no aquarium, the lobby player's level is shown and
        /// addExp is ignored.
        /// </summary>
        public void SetAquariumExpLv(int addExp)
        {
            BY_LbPlayerNode node = GDUtil.myPlay as BY_LbPlayerNode;

            int level = 0;
            int exp = 0;
            int preLevel = 0;

            if (AQ_Aquarium.aquarium != null)
            {
                level = AQ_Aquarium.aquarium.curLevel;
                preLevel = level;
                exp = AQ_Aquarium.aquarium.curExp;
                if (addExp > 0)
                {
                    exp += addExp;
                    int nextExpLvLevel = BY_GameLevelProfiles.GetUpExperience(level);
                    while (exp > nextExpLvLevel)
                    {
                        // A negative requirement ends the climb at the current level.
                        if (nextExpLvLevel < 0)
                        {
                            exp = 0;
                            break;
                        }
                        level++;
                        exp -= nextExpLvLevel;
                        nextExpLvLevel = BY_GameLevelProfiles.GetUpExperience(level);
                    }
                }
                // The level and exp are written back even when addExp is zero or less, and the
                // upgrade data is re-read for the level.
                AQ_Aquarium.aquarium.curLevel = level;
                AQ_Aquarium.aquarium.curExp = exp;
                AQ_Aquarium.aquarium.aq_upgrade = AQ_UpgradeData.GetCurUpgrade(level);  

            }
            else
            {
                level = (int)node.m_iBuYuLevel;
                preLevel = level;
                exp = (int)node.m_iBuYuExperience;
            }

            UI_Lb_Top.self.RefreshPlayerInfo();
            setExpLv(level, exp);


            // preLevel can only be lower in the aquarium branch, so the aquarium is known to be
            // non-null when UpLevelAquarium is called.
            if (level > preLevel)
            {
                AQ_Aquarium.aquarium.UpLevelAquarium();
            }

        }

        /// <summary>
        /// Sets the level label and the bar fill to curExp over the next level's need. For example,
        /// 30 of 200 gives 0.15 and "15%". The cast truncates toward zero, and a need of 0 or less
        /// shows 0%.
        /// </summary>
        public void setExpLv(int level, int curExp)
        {
            aq_lab_Lv.text = level.ToString();

            float nextExpLvLevel = BY_GameLevelProfiles.GetUpExperience(level); 
            float percent = 0;
            if (nextExpLvLevel > 0)
            {
                percent = (float)curExp / (float)nextExpLvLevel;
            }
            int pp = (int)(percent * 100);		
            aq_lab_Exp.text = pp + "%";

            UIProgressBar progressBar = aq_spr_ExpBar.GetComponent<UIProgressBar>();

            progressBar.value = percent;


        }

        public void SetFriendExpLv(int level)
        {
            fri_lab_Lv.text = level.ToString(); 
        }
		
		/// <summary>
		/// Ids 0 and 6 show the count minus the totals kept in AQ_FishTopUI. For example, 1000
		/// coins with addGoldTotal at 150 shows 850. Other ids change no label but still trigger
		/// the storage and shop refresh.
		/// </summary>
		public void SetMoneyEtc( int propId, int count )
		{	
            if (propId == 1)
			{
                lab_Diamond.text = count.ToString();
			}
            else if (propId == 6)
			{
                int temp = count - AQ_FishTopUI.addFishCoinTotal;
                lab_FishCoin.text = temp.ToString();
			}
			else if( 0 == propId)
			{
                int temp = count - AQ_FishTopUI.addGoldTotal;
                lab_Money.text = temp.ToString();
			}

            if (AQ_Storage.self != null)
            {
                AQ_Storage.self.refreshMoney();
            }

            if (AQ_Shop.self != null)
            {
                AQ_Shop.self.refreshMoney();
            }
		}	




        /// <summary>
        /// Clicks are matched against each button's GameObject in turn, and anything unmatched is
        /// ignored.
        /// </summary>
        protected override void OnClick(GameObject go)
		{
			CPrint.printString("AQ_Top OnClick() go=" + go.name );

            if (go == btn_Pause.gameObject)
            {
                // Exiting goes through the loading screen, which receives ExitAquarium as its
                // callback.
                UI_Loading.Init(ExitAquarium, null, true);
            }
            else if (go == btn_help.gameObject)
            {
                UIManager.OpenUI(UI_Id.UIId_AQ_NewHelp, null); 
            }
            else if (go == tm_btn_left.gameObject)
            {
                // Moves to the previous friend (-1) or, for the right button, the next friend (1),
                // but only while the friend panel exists.
                if (AQ_Friend.self != null)
                {
                    AQ_Friend.self.changeFriend(-1);
                }

            }
            else if (go == tm_btn_right.gameObject)
            {
                if(AQ_Friend.self!= null )
                {
                    AQ_Friend.self.changeFriend(1);  
                }
            }
            else if (go == btn_PayMoney.gameObject)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);

                // When the first-pay offer applies, the first-recharge panel opens with
                // ChargeMoney as its callback. Otherwise the pay panel opens directly with the
                // same id that ChargeMoney passes.
                if (BY_GlobalData.IsShowFirstPay() == true)
                {
                    UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(this.ChargeMoney));
                }
                else
                {
                    UI_Pay.OpenUI("101", null);
                }

            }
            else if (go == btn_PayDiamond.gameObject)
            {
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);


                // The diamond button follows the same first-pay rule, using ChargeGem and its id.
                if (BY_GlobalData.IsShowFirstPay() == true)
                {
                    UIManager.OpenUI(UI_Id.UIId_Lb_FirstRecharge, new MessageCallBack(this.ChargeGem));
                }
                else
                {
                    UI_Pay.OpenUI("102", null);
                }


            }
			else if(go == spr_RoleHead_fri.gameObject)
			{
                // Opens the role info panel for the visited friend, passing the friend's userID
                // and 0. This needs the aquarium to be showing a friend.
                int[] temp = { AQ_Aquarium.aquarium.friend.userID, 0 };
				UIManager.OpenUI(UI_Id.UIId_RoleInfo , temp);
			}
        }

        public void ExitAquarium(object para)
        {
            UI_ModeSelect.BackToModeSelect();
        }

        private void ChargeMoney()
        {
            UI_Pay.OpenUI("101", null);
        }

        private void ChargeGem()
        {
            UI_Pay.OpenUI("102", null);
        }




        public override void DestroyUI()
        {
            base.DestroyUI();

            self = null;
        }


        public void showMoneyScale()
        {
            // Resetting before enabling restarts the pulse from its start even if it is already
            // playing.
            tweenScaleMoney.ResetToBeginning();
            tweenScaleMoney.enabled = true;
        }

        public void showFishCoinScale()
        {
            tweenScaleFishCoin.ResetToBeginning();
            tweenScaleFishCoin.enabled = true;

        }
        public void showExpScale()
        {

        }

	};
	
}
