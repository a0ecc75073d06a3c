/*
 * Shows three reward cards for consecutive logins and lets the player claim only the card that
 * matches the player's login day. ShowUI draws each card as claimable, upcoming or already
 * claimed, and fills every card with three goods taken in order from
 * BY_OperationProfiles.m_lisFirstPackageAttri. Claiming happens through the card's button, or
 * automatically ten seconds after showing. Either way it sends a record, opens the sail play
 * effect panel with the card's texture and destroys this panel.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYus.Util;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
	public class UI_ContinueGift : BY_BasePanel  
	{
		private const string TAG = "UI_ContinueGift ";

		public UISprite spr_1;
		public UISprite spr_2;
		public UISprite spr_3;
		public UIPanel collision;
		public UIPanel eff;
		public UIPanel spr_a;
		public UIPanel spr_b;
		public UIPanel spr_c;
		public UIPanel Title;

		/// <summary>
		/// Index i holds card i+1 and that card's "ok_btn" button; both are filled in ShowUI.
		/// </summary>
		private GameObject[] sprArr=new GameObject[3];
		private UIButton[] btnArr=new UIButton[3];
		private UIPanel[] spr_panelArr = new UIPanel[3];
		
		public static bool isHaveContinueGife;

		/// <summary>
		/// The player's login day, read in ShowUI. It must be from 1 to 3, because it selects a
		/// button by day-1.
		/// </summary>
		private int day=1;

		public static UI_ContinueGift self = null;  
		
		public override void Awake()  
		{  
			self = this;  
			base.Awake();  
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
			
			LoginGameOpenUI.isForbidClick=true;
			
			// Child panels are stacked above the root panel's depth: the collision panel one
			// above, and the title, effect and card panels two above.
			int tmpDepth=gameObject.GetComponent<UIPanel>().depth;

			collision.depth=tmpDepth+1;
			Title.depth=tmpDepth+2;
			eff.depth=tmpDepth+2;
			spr_a.depth=tmpDepth+2;
			spr_b.depth=tmpDepth+2;
			spr_c.depth=tmpDepth+2;

			spr_panelArr[0] = spr_a;
            spr_panelArr[1] = spr_b;
            spr_panelArr[2] = spr_c;

			BY_LbPlayerNode tmpPlay=PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
			day=tmpPlay.loginDay;
			
			sprArr[0]=spr_1.gameObject;
			sprArr[1]=spr_2.gameObject;
			sprArr[2]=spr_3.gameObject;
			
			// Runs across all cards, so card i, slot j uses entry i*3+j. For example, card 2, slot
			// 3 uses entry 5. This needs at least 9 entries.
			int tmpIndex=0;
			
			for ( int i=0;i<sprArr.Length;i++)
			{
				btnArr[i]=sprArr[i].transform.FindChild("ok_btn").GetComponent<UIButton>();
				UISprite tmpSpr=btnArr[i].transform.FindChild("font_spr").GetComponent<UISprite>();
				
				// Only today's card gets a click handler, the button effect and animated goods.
				// Later cards show their goods without animation, and earlier cards show the
				// claimed marker.
				if(i+1==day)
				{
					AddClick(btnArr[i].gameObject);
					
					GameTools.SetPicUISprite(tmpSpr, "by_lobby_lhs_btnword1", false);

					sprArr[i].transform.FindChild("eff_btn").gameObject.SetActive(true);
					sprArr[i].transform.FindChild("spr_goodsAll").gameObject.SetActive(true);
					sprArr[i].transform.FindChild("spr_goodsAll/glow").GetComponent<TweenRotation>().enabled=true;
					sprArr[i].transform.FindChild("spr_goodsAll/spr_goodsAll").GetComponent<Animation>().enabled=true;
					btnArr[i].transform.FindChild("get_spr_front").gameObject.SetActive(false);
				}
				else if(i+1>day)  
				{  

					GameTools.SetPicUISprite(tmpSpr, "by_lobby_lhs_btnword1", false);

					sprArr[i].transform.FindChild("spr_goodsAll").gameObject.SetActive(true);
					sprArr[i].transform.FindChild("spr_goodsAll/spr_goodsAll").GetComponent<Animation>().enabled=false;
					btnArr[i].transform.FindChild("get_spr_front").gameObject.SetActive(true);
				}  
				else  
				{

					GameTools.SetPicUISprite(tmpSpr, "by_lobby_lhs_btnword2", false);

					sprArr[i].transform.FindChild("spr_haveGet").gameObject.SetActive(true);
				} 

				tmpSpr.MakePixelPerfect();

				for (int j=0;j<3;j++) 
				{
					UISprite tmpIcon=sprArr[i].transform.FindChild("spr_goods_"+(i+1)+"_"+(j+1)+"/spr_icon").GetComponent<UISprite>();
					UILabel tmpGoodsCount=sprArr[i].transform.FindChild("spr_goods_"+(i+1)+"_"+(j+1)+"/lab_count").GetComponent<UILabel>();
					GameTools.SetGoodsIconUISprite(tmpIcon, BY_OperationProfiles.m_lisFirstPackageAttri[tmpIndex].iPropID, false);
					tmpGoodsCount.text=BY_OperationProfiles.m_lisFirstPackageAttri[tmpIndex].iPropNum.ToString();
					tmpIndex++;
				}
			}
			
			gameObject.SetActive(true);  
			// Claims automatically after ten seconds.
			Invoke("AutoOnClick",10);
		}  
		
		private void AutoOnClick()
		{
			OnClick(btnArr[day-1].gameObject);
		}
		
		protected override void OnClick(GameObject go)  
		{  
			// Only today's button is acted on; clicks on any other object do nothing.
			if(go == btnArr[day-1].gameObject)  
			{  
				BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId,33);
				
				// Hands the card's goods texture to the effect panel and then destroys this panel.
				UIManager.OpenUI(UI_Id.UIId_SailPlayEffectPanel,sprArr[day-1].transform.FindChild("spr_goodsAll/spr_goodsAll").GetComponent<UITexture>().mainTexture, 0f, 0f);
				UIManager.DestroyUI(UI_Id.UIId_Lb_ContinueGift);
			}
		}  
	}
}
