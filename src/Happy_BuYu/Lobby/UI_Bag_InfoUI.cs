/*
 * Shows details for the item selected in the bag and turns its button clicks into server requests.
 * ShowInfoUI copies the selection from UI_Bag and fills the labels and badges. SelectProp then
 * picks the name, description and action buttons from the prop id range: ordinary items below
 * 1000, gun seats from 1000 to 2000, fish grounds from 2001 to 3000, and gift packs above 3000.
 * OnClick opens the sell dialog on UI_Bag or sends equip, unequip, gift, present or decompose
 * requests. The static fields sendEquipFishBgNum and sending_GetGift_id hold each pending request
 * until its HandleInfoRes handler applies the result and redraws through the static self.
 */
using System.Runtime.InteropServices;
using PokerCommon;
using PokerCommon.Model.Msg;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using DG.Tweening;
using PokerCommon.Util;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// Awake stores the live instance in the static self, so static reply handlers can refresh it.
	/// </summary>
	public class UI_Bag_InfoUI : BY_BasePanel
	{
		public static UI_Bag_InfoUI self;
		public UIButton BtnSell;
		public UIButton BtnEquip;
		public UIButton BtnUnEquip;
		public UIButton BtnPresent;
		public UIButton BtnEquipGunSeat;
		public UIButton BtnUse;
		public UIButton BtnDecompose;
		public UISprite spr_font_Sell;
		public UISprite spr_font_Equip;
		public UISprite spr_font_UnEquip;
		public UISprite spr_font_Present;
		public UISprite spr_font_EquipGunSeat;
		public UISprite spr_font_Use;
		public UISprite spr_font_Decompose;
		public UILabel goods_name_lab;  //道具名称
		public UILabel goods_des_lab;  //道具描述
		public UISprite select_prop_spr;
		
		public UILabel lab_amount_r; //数量
		public UILabel lab_amountNumber_r; //n个
		public UILabel lab_price_r; //价格
		public UILabel lab_priceNumber_r;//价格数量
		public static Color m_sc_lightBlue=new Color(137f/255,208f/255,244f/255);
		/// <summary>
		/// Slot order must match the button type numbers from BY_PropManage.GetBtnTypeArr: type n
		/// shows btn_B_Arr[n-1], so type 1 is Sell and type 7 is UnEquip. ShowInfoUI fills it.
		/// </summary>
		public UIButton[] btn_B_Arr=new UIButton[7];
		/// <summary>
		/// Left, centre and right button positions. One button goes in the centre, two go at the
		/// midpoints (x -73 and 73), and three use all three slots.
		/// </summary>
		Vector3[] m_vecBtnPos=new Vector3[3]
		{new Vector3(-146,-210,0),new Vector3(0,-210,0),new Vector3(146,-210,0)};
		private BY_LbPlayerNode pLBPlayerNode;
		public int m_iSelectPropID;
		public uint m_iSelectUUID;
		string selectIconName=string.Empty;
		public bool isPlayEquipAnim=false;
		/// <summary>
		/// Fish-ground id awaiting the server reply, or -1 when none. SendMsg will not send while
		/// it is 0 or more.
		/// </summary>
		public static int sendEquipFishBgNum=-1;
		public static int sending_EquipGunSeatNum=-1;
		private ObjPropInfo propInfo;
		#region 限时卡片
		///限时卡片
		public UISprite spr_timelimit_r;
		public UILabel lab_limit_time_r;
		#endregion
		public UISprite spr_new_r;
		public UISprite spr_haveEquip_r;
		public UISprite spr_haveBind_r;
		public UILabel lab_haveEquip;
		public UILabel lab_haveBind;

		/// <summary>
		/// Sequential layout fixes the field order as declared: the header first, then num.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class sendMsg
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef ();
			public int num;
		}

		void Awake()
		{
			self=this;
			base.Awake();
		}

		public void ShowInfoUI(ObjPropInfo propInfo)
		{
			pLBPlayerNode=GDUtil.myPlay as BY_LbPlayerNode;
			if (isReadFromLib)
			{
				lab_haveEquip.text = TextLib.GetText ("alert_656");//已装备
				lab_haveBind.text = TextLib.GetText ("alert_673");//已绑定
			}
			btn_B_Arr[0]=BtnSell;
			btn_B_Arr[1]=BtnEquip;
			btn_B_Arr[2]=BtnEquipGunSeat;
			btn_B_Arr[3]=BtnUse;
			btn_B_Arr[4]=BtnDecompose;
			btn_B_Arr[5]=BtnPresent;
			btn_B_Arr[6]=BtnUnEquip;

			for (int i = 0; i < btn_B_Arr.Length; i++) 
			{
				AddClick(btn_B_Arr[i].gameObject);
			}
			
			isPlayEquipAnim=false;
			m_iSelectPropID=UI_Bag.self.GetSelectPropID();
			m_iSelectUUID=UI_Bag.self.GetSelectUUID();
			selectIconName=UI_Bag.selectIconName;
			this.propInfo=propInfo;
			
			string str=propInfo.GetGoodsAmountStr();
			// The amount label is hidden for a null or empty amount string. The number label still
			// gets the text, which the Sell click parses later.
			lab_amount_r.gameObject.SetActive(!string.IsNullOrEmpty(str));
			lab_amountNumber_r.text=str;
			spr_new_r.gameObject.SetActive(propInfo.IsNew());
			spr_haveEquip_r.gameObject.SetActive(propInfo.IsEquip());
			spr_haveBind_r.gameObject.SetActive(BY_PropManage.GetIsBinding(m_iSelectPropID));

			// The equip badge takes the left slot (x -74) and the bind badge sits to its right at
			// x 26. With no equip badge, the bind badge moves to x -74.
			if (spr_haveEquip_r.gameObject.activeSelf) 
			{
				spr_haveEquip_r.transform.localPosition=new Vector3(-74f,213,0);
				if(spr_haveBind_r.gameObject.activeSelf)	spr_haveBind_r.transform.localPosition=new Vector3(26f,213,0);
			} 
			else if(spr_haveBind_r.gameObject.activeSelf)
			{
				spr_haveBind_r.transform.localPosition=new Vector3(-74,213,0);
			}

			int iPrice = BY_PropManage.GetPropSellPrice (m_iSelectPropID);
			// The price row shows only for a positive sell price, but the number text is set
			// either way.
			lab_price_r.gameObject.SetActive(iPrice>0);
			lab_priceNumber_r.text = iPrice.ToString();
			// Hides every button so that SelectProp turns on only those for this item.
			HideChoosePropShowInfo();
			SelectProp();
			
			// Clears any pending fish-ground request, so SendMsg can send again.
			sendEquipFishBgNum=-1;//重置鱼潮背景装扮
			LabReadMoreFormLib();
			gameObject.SetActive(true);
		}
		

		void HideChoosePropShowInfo()
		{
			
			BtnSell.gameObject.SetActive(false);
			BtnEquip.gameObject.SetActive(false);
			BtnUnEquip.gameObject.SetActive(false);
			BtnPresent.gameObject.SetActive(false);
			BtnEquipGunSeat.gameObject.SetActive(false);
			BtnUse.gameObject.SetActive(false);
			BtnDecompose.gameObject.SetActive(false);
			
		}

		//选中道具
		public bool SelectProp()
		{
			// Fetches the player node when a static handler calls SelectProp before ShowInfoUI has
			// set it.
			if(pLBPlayerNode==null)pLBPlayerNode=GDUtil.myPlay as BY_LbPlayerNode;
			int iPropId=m_iSelectPropID;
			uint uuid=m_iSelectUUID;
			int propNum=pLBPlayerNode.GetPropNum(iPropId);
			// Returns false and changes nothing for an ordinary item (id below 1000, uuid 0) the
			// player no longer owns, e.g. id 500 with a count of 0.
			if(propNum<1 && uuid==0 && iPropId<1000) return false;
			
			HideChoosePropShowInfo();
			PicLib.SetUISpriteByNum(select_prop_spr, selectIconName,true,0,0);
			// Ordinary items take their name and description from the prop table. Every other
			// entry builds its text below from gift, ground or gun-seat data.
			if(uuid==0 && iPropId<1000)
			{
				PropDescription prop_desp=BY_PropManage.GetPropDes(iPropId);
				if(prop_desp!=null)
				{
					goods_name_lab.text = prop_desp.GetPropName();
					goods_des_lab.text = prop_desp.GetNoteByIndex(1);
				}
				MusicManage.PlayMusicByNum("by_equiped_medal", -1);
			}
			else
			{

				string name_str=string.Empty;
				string info_str=string.Empty;
				int timeStamp=0;//时限截止日期
				long n_time=0;//距离结束时间毫秒数
				if(iPropId>3000)//礼包
				{
					// Gift packs are looked up by uuid cast to int, not by prop id.
					Bag_BagGiftData.Bag_BagGift bagGift=Bag_BagGiftData.GetBagGiftById((int)uuid);
					if(bagGift!=null)
					{
						if(bagGift.IsHaveGain()){name_str=bagGift.GetName();}else{name_str=bagGift.GetName()+"\n"+TextLib.GetText("alert_744");}//"未解锁"
						if(bagGift.haveOpenTimes>0){info_str=bagGift.GetInfo()+"\n"+TextLib.GetText("alert_757",bagGift.haveOpenTimes);}else{info_str=bagGift.GetInfo();}//已开启X次
					}
				}
				else if(iPropId>2000)//鱼场
				{
					SpecialGroundAttribute groundAtt=BY_SpecialGroundProfiles.GetGroundBaseAtt(iPropId);
					if(groundAtt!=null)
					{
						name_str=groundAtt.GetName();
						info_str=groundAtt.GetInfo();
						EquipmentInfoDef equipInfo=pLBPlayerNode.GetFishBgById(iPropId);
						timeStamp=equipInfo.iEndTimeStamp;
						// Remaining time is in milliseconds. The end stamp is in seconds, and
						// multiplying by 1000L widens it to long before the conversion.
						n_time=Sdk.Tools.JavaTimeToUnityTime(equipInfo.iEndTimeStamp*1000L)-BY_GlobalData.GetServerTime();
					}
				}
				else//炮座
				{
					SpecialGunAttribute gunAtt=BY_SpecialGunProfiles.GetEquipmentBaseAtt(iPropId);
					if(gunAtt!=null)
					{
						name_str=gunAtt.GetName();
						info_str=gunAtt.GetInfo();
						EquipmentInfoDef equipInfo=UI_Bag.self.GetEquipById(iPropId);
						timeStamp=equipInfo.iEndTimeStamp;
						n_time=Sdk.Tools.JavaTimeToUnityTime(equipInfo.iEndTimeStamp*1000L)-BY_GlobalData.GetServerTime();
					}
				}
				goods_name_lab.text = name_str;//名字
				// An end stamp of 0 means no time limit, so no remaining-time line is added.
				if(timeStamp==0)//永久有效
				{
					goods_des_lab.text = info_str;
				}
				else//时限有效
				{
					// Remaining time picks the suffix. At 0 or less the item shows as expired. Up
					// to 3600000 ms (one hour) it shows a fixed 1 plus the hour text. Under
					// 86400000 ms getTimeStr3 formats it, with "时" replaced by library text unless
					// isReadFromLib. Longer times use getTimeStr3 as is. E.g. 90 minutes = 5400000
					// ms takes the third branch.
					if(n_time<=0)
					{
						goods_des_lab.text = info_str+"\n"+TextLib.GetText("alert_012");//时效已过，无法装备
					}
					else if(n_time<=3600000)//1小时内
					{
						goods_des_lab.text = info_str+"\n"+ TextLib.GetText("alert_553")+1+TextLib.GetText("alert_579");
					}
					else if(n_time<3600000*24)//1天内
					{
						if(isReadFromLib)
						{
							string s=Sdk.Tools.getTimeStr3(n_time,1);//Xd Xh Xm Xs
							goods_des_lab.text = info_str+"\n"+ TextLib.GetText("alert_553")+s;
						}
						else
						{
							string s=Sdk.Tools.getTimeStr3(n_time,1).Replace("时",TextLib.GetText("alert_579"));//x day x 小时 x分钟 x秒
							goods_des_lab.text = info_str+"\n"+ TextLib.GetText("alert_553")+s;
						}
					}
					else
					{
						string s=Sdk.Tools.getTimeStr3(n_time,1);//Xd Xh Xm Xs
						goods_des_lab.text = info_str+"\n"+ TextLib.GetText("alert_553")+s;
					}
				}
				MusicManage.PlayMusicByNum("by_equiped_medal", -1);
			}


            //按钮
            if (iPropId > 3000)//礼包
            {
                // Gift packs get only a centred Use button.
                BtnUse.gameObject.SetActive(true);
                BtnUse.gameObject.transform.localPosition = m_vecBtnPos[1];
            }
            else if (iPropId > 2000)//鱼场
            {
                // Shows UnEquip when this ground is the equipped background, otherwise Equip, both
                // centred.
                if (pLBPlayerNode.GetEquipFishSceneBgNum() == iPropId)
                {
                    BtnUnEquip.gameObject.SetActive(true);
                    BtnUnEquip.gameObject.transform.localPosition = m_vecBtnPos[1];
                }
                else
                {
                    BtnEquip.gameObject.SetActive(true);
                    BtnEquip.gameObject.transform.localPosition = m_vecBtnPos[1];
                }
            }
            else if (iPropId >= 1000)//炮座
            {
                // Gun seats show a centred Equip only while not equipped. An equipped seat gets no
                // button here.
                if (!Goods.IsGunEquiped(iPropId))
                {
                    BtnEquip.gameObject.SetActive(true);
                    BtnEquip.gameObject.transform.localPosition = m_vecBtnPos[1];
                }
            }
            else//道具
            {

                // Button types are 1-based indexes into btn_B_Arr, and a first entry of 0 means no
                // buttons. Arrays longer than three show none.
                int[] btnArr = BY_PropManage.GetBtnTypeArr(iPropId);
                if (btnArr != null && btnArr[0] != 0)
                {
                    if (btnArr.Length == 1)
                    {
                        btn_B_Arr[btnArr[0] - 1].gameObject.SetActive(true);
                        btn_B_Arr[btnArr[0] - 1].transform.localPosition = m_vecBtnPos[1];
                    }
                    else if (btnArr.Length == 2)
                    {
                        btn_B_Arr[btnArr[0] - 1].gameObject.SetActive(true);
                        btn_B_Arr[btnArr[1] - 1].gameObject.SetActive(true);
                        // Two buttons sit at the midpoints of adjacent slots: x -73 and x 73.
                        btn_B_Arr[btnArr[0] - 1].transform.localPosition = (m_vecBtnPos[0] + m_vecBtnPos[1]) / 2;
                        btn_B_Arr[btnArr[1] - 1].transform.localPosition = (m_vecBtnPos[1] + m_vecBtnPos[2]) / 2;
                    }
                    else if (btnArr.Length == 3)
                    {
                        btn_B_Arr[btnArr[0] - 1].gameObject.SetActive(true);
                        btn_B_Arr[btnArr[1] - 1].gameObject.SetActive(true);
                        btn_B_Arr[btnArr[2] - 1].gameObject.SetActive(true);
                        btn_B_Arr[btnArr[0] - 1].transform.localPosition = m_vecBtnPos[0];
                        btn_B_Arr[btnArr[1] - 1].transform.localPosition = m_vecBtnPos[1];
                        btn_B_Arr[btnArr[2] - 1].transform.localPosition = m_vecBtnPos[2];
                    }
                }

                ////特殊处理，已装备炮座显示卸下
                if (pLBPlayerNode.m_iEquipGunSeatId == iPropId)
                {
                    // Moves UnEquip to where the layout above placed EquipGunSeat, then swaps
                    // them. That layout has to run first.
                    BtnUnEquip.transform.localPosition = BtnEquipGunSeat.transform.localPosition;
                    BtnUnEquip.gameObject.SetActive(true);
                    BtnEquipGunSeat.gameObject.SetActive(false);
                }
            }

            return true;
		}

		void ComfirmDecompose()
		{
			// Decomposes in batches of 10, matching the 10-item minimum checked in OnClick.
			BY_LbHttpMsgReq.SendDecomposeMaterialReq (m_iSelectPropID, 10);
		}

		#region 出售炮座
		//出售炮座
		public void ConfirmSell()
		{
			UI_Bag.self.panel_sell.gameObject.SetActive(false);
			// Records the seat being sold on the player node, then sends the owned count and the
			// count chosen in UI_Bag's sell panel.
			pLBPlayerNode.m_iSellGunSeatID = m_iSelectPropID;
			int iCount = pLBPlayerNode.GetPropNum(m_iSelectPropID);
			BY_LbHttpMsgReq.SendPropOpenReq(m_iSelectPropID,iCount,UI_Bag.self.sellCount);
		}
		#endregion

		protected override void OnClick(GameObject go)
		{
			
			CPrint.printString ("click" + go.name);
			if (go == BtnSell.gameObject)
			{
				// A positive result from CheckIsAllowSellSeat blocks the sale.
				if (UI_Bag.CheckIsAllowSellSeat(m_iSelectPropID,1)>0) return;
				UI_Bag.self.panel_sell.gameObject.SetActive(true);
				UI_Bag.self.countType = 0;
				// The sell count is capped at 100000 or at the owned total shown in the amount
				// label, whichever is smaller. countType becomes 2 when the owned total is the
				// cap, e.g. 35 owned gives maxCount 35 and countType 2.
				UI_Bag.self.maxCount = 100000;
				int i_totalAmount=int.Parse(self.lab_amountNumber_r.text);//出现总数量
				if (UI_Bag.self.maxCount > i_totalAmount)
				{
					UI_Bag.self.maxCount = i_totalAmount;
					UI_Bag.self.countType = 2;
				}
				UI_Bag.self.lab_name_sell_ui.text = self.goods_name_lab.text;
				UI_Bag.self.spr_icon_sell_ui.spriteName = UI_Bag.selectIconName;
				UI_Bag.self.spr_icon_sell_ui.MakePixelPerfect();
				UI_Bag.self.sellCount = 1;
				UI_Bag.self.lab_count_sell_ui.text = UI_Bag.self.sellCount.ToString();
				UI_Bag.self.input_count.value = UI_Bag.self.sellCount.ToString();
			}
			if (go == BtnEquip.gameObject)
			{
				//已经过期
				if(lab_limit_time_r.text.EndsWith("过期"))
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_012"));
					return;
				}
				MusicManage.PlayMusicByNum("by_equip", -1);//装备成功音效
				// Ids above 3000 play the sound and stop. Ids 2001 to 3000 set the animation flag
				// and go through SendMsg. All others send an equip-gun request.
				if(m_iSelectPropID>3000)  return ;
				else if(m_iSelectPropID>2000)
				{
					isPlayEquipAnim=true;
					SendMsg(m_iSelectPropID);
				}
				else BY_LbHttpMsgReq.SendEquipGunReq (m_iSelectPropID);
			}
			else if (go == BtnPresent.gameObject)
			{
				// The present UI opens only when CheckIsHaveSend passes.
				if(CheckIsHaveSend())
				{
					UIManager.OpenUI ("250",UI_Bag.isFromFriend,0,0);
				}
			}
			else if (go == BtnEquipGunSeat.gameObject)
			{
				BY_LbHttpMsgReq.SendEquipGunSeatReq (m_iSelectPropID);
			}
			else if (go == BtnUnEquip.gameObject)
			{
				// Unequipping sends 0: through SendMsg for fish grounds, otherwise as a gun-seat
				// equip request.
				if(m_iSelectPropID>2000) 
					SendMsg(0);
				else 
					BY_LbHttpMsgReq.SendEquipGunSeatReq (0);
			}
			else if (go == BtnUse.gameObject)//使用
			{
				if(m_iSelectPropID>3000)//礼包
				{
					Bag_BagGiftData.Bag_BagGift bagGift=Bag_BagGiftData.GetBagGiftById((int)m_iSelectUUID);
					// A pack not yet unlocked shows its own alert instead of sending.
					if(!bagGift.IsHaveGain()){bagGift.AlertInfo();return;}
					SendGetGift((int)m_iSelectUUID);
				}
				else if (pLBPlayerNode.m_iGunBetValue < 1000)
				{
					// A non-gift Use needs a gun bet value of at least 1000; otherwise an alert
					// shows. When the value is high enough, the forge UI opens.
					BY_AlertPanel.m_instance.Display (TextLib.GetText ("alert_015"));
				}else UIManager.OpenUI(UI_Id.UIId_Lb_Forge,null,0,0);//购买界面
			}
			else if (go == BtnDecompose.gameObject)
			{
				int iGood=pLBPlayerNode.GetPropNum(m_iSelectPropID);
				// Decompose needs at least 10 owned. The confirm alert calls ComfirmDecompose with
				// the id stored on the player node.
				if (iGood < 10)
				{
					BY_AlertPanel.m_instance.Display (TextLib.GetText("alert_016",BY_PropManage.GetPropDes(m_iSelectPropID).GetPropName()));
					return;
				}
				pLBPlayerNode.m_iDecomposeMaterialId=m_iSelectPropID;
				BY_AlertPanel.m_instance.Display (TextLib.GetText("alert_017",BY_PropManage.GetPropDes(m_iSelectPropID).GetPropName()),"",ComfirmDecompose,true,null,0);
			}
		}
		/// <summary>
		/// Called with the equipped gun-seat id. It acts only while the panel is shown: it stores
		/// the id, refreshes UI_Bag's items and redraws the buttons.
		/// </summary>
		public static void Refresh_equipGoods(int gunSeatId)
		{
			//装备成功提示
			if (BY_BasePanel.CheckIsUIShowState(self))
			{
				self.isPlayEquipAnim=true;//播放动画
				self.pLBPlayerNode.m_iEquipGunSeatId = gunSeatId;
				UI_Bag.RefrushItemInfo(true);
				self.SelectProp();
			}
		}
		#region  装备鱼场
		//装备鱼场
		public static void SendMsg(int num)
		{
			CPrint.printString(86+"SendMsg---num="+num);
			// Allows one fish-ground request at a time. A pending value of 0 or more blocks new
			// sends until HandleInfoRes resets it to -1. A num of 0 means unequip.
			if(sendEquipFishBgNum>=0)return;
			sendEquipFishBgNum=num;
			sendMsg msg = new sendMsg ();
			msg.num = num;
			BY_LbHttpMsgReq.HttpSendMsg(86, msg, true);
			
		}
		public static string vip1_giveItemCount_cur_readLocal="vip1_giveItemCount_cur_readLocal";
		public static void SetVip1_giveItemCount_cur_readLocal(int cur)
		{
			// The key is suffixed with the user id, so each account keeps its own count.
			// CheckIsHaveSend reads it back.
			PlayerPrefs.SetInt(vip1_giveItemCount_cur_readLocal+BY_GlobalData.m_iUserId,cur);
			PlayerPrefs.Save();
		}
		public static bool CheckIsHaveSend()
		{
			int iPropId=UI_Bag.self.GetSelectPropID();
			uint uuid=UI_Bag.self.GetSelectUUID();

			BY_LbPlayerNode pLBPlayerNode=GDUtil.myPlay as BY_LbPlayerNode;
			// Once the gun present count reaches the vip2Up cap, any id listed in
			// havePresentCount_LimitArr is refused before the other checks.
			if(pLBPlayerNode.haveSendGunCount>=pLBPlayerNode.vip2Up_haveGunPresentCount_max)//赠送炮数量达上限，不能再赠送
			{
				for(int i=0;i<BY_LbPlayerNode.havePresentCount_LimitArr.Length;i++)
				{
					if(iPropId==BY_LbPlayerNode.havePresentCount_LimitArr[i])
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_329",pLBPlayerNode.vip2Up_haveGunPresentCount_max));//你赠送的炮数量已达上限Y个, 无法再提交赠送申请。
						return false;
					}
				}
			}

			// The selection is stored on the player node before the checks below, so it is set
			// even when one of them refuses.
			pLBPlayerNode.m_iPresentPropID=iPropId;
			pLBPlayerNode.m_iPresentUUID=uuid;
			
			// The VIP level comes from the total top-up divided by 100 with integer division.
			int vip_level=BY_VipProfiles.GetVipLevel(pLBPlayerNode.m_iTotalInfullNum/100);
			
			if(pLBPlayerNode.m_iGunBetValue<300 && iPropId==606)
			{
				//赠送疯狂炮需超级炮等级（300倍）
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_013"));return false;
			}
			else if(vip_level<BY_GlobalData.presentLimitVipLv)
			{
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_330",BY_GlobalData.presentLimitVipLv));return false;
			}
			PropDescription prop_desp=BY_PropManage.GetPropDes(pLBPlayerNode.m_iPresentPropID);
			// Non-gun items need at least 20 owned, e.g. 19 is refused.
			if(pLBPlayerNode.GetPropNum(iPropId)<20 && prop_desp.iPropType!=PropDescription.PropType.Type_Gun)//非炮弹情况下至少要拥有20个道具
			{
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_014",prop_desp.GetPropName(),20));return false;
			}
			

			// At exactly the minimum VIP level, guns are checked against the vip1 gun cap, and
			// other items use the locally stored per-user count against the vip1 item cap. Higher
			// levels check only guns, against the vip2Up cap.
			if (vip_level==BY_GlobalData.presentLimitVipLv) 
			{
				if (prop_desp.iPropType==PropDescription.PropType.Type_Gun) 
				{
					if(pLBPlayerNode.haveSendGunCount>=pLBPlayerNode.vip1_haveGunPresentCount_max)//赠送炮数量达上限，不能再赠送
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_329",pLBPlayerNode.vip1_haveGunPresentCount_max));//你赠送的炮数量已达上限Y个, 无法再提交赠送申请。
						return false;
					}
				}else //道具
				{
					int vip1_giveItemCount_cur = PlayerPrefs.GetInt(vip1_giveItemCount_cur_readLocal+BY_GlobalData.m_iUserId);
					if(vip1_giveItemCount_cur>=pLBPlayerNode.vip1_haveItemPresentCount_max)//赠送道具数量达上限(每天)，不能再赠送
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_329",pLBPlayerNode.vip1_haveItemPresentCount_max));
						return false;
					}
				}
			}
			else
			{
				if (prop_desp.iPropType==PropDescription.PropType.Type_Gun&&pLBPlayerNode.haveSendGunCount>=pLBPlayerNode.vip2Up_haveGunPresentCount_max)//赠送炮数量达上限，不能再赠送
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_329",pLBPlayerNode.vip1_haveGunPresentCount_max));//你赠送的炮数量已达上限Y个, 无法再提交赠送申请。
					return false;
				}
			}
			
			return true;
		}
		
		#endregion
		
		public static void EquipGunSuccess()
		{
			// Redraws only while the panel object exists and is active.
			if(self!=null && self.gameObject.activeSelf)
			{
				self.isPlayEquipAnim=true;
				self.SelectProp();
			}
		}
		
		//收到消息装备鱼场背景
		public static void HandleInfoRes(byte[] pMsg)
		{
			BY_LbPlayerNode pLBPlayerNode=GDUtil.myPlay as BY_LbPlayerNode;
			// Applies the value stored by SendMsg rather than reading the reply bytes, then frees
			// the slot for the next send.
			pLBPlayerNode.SetEquipFishSceneBgNum(sendEquipFishBgNum);
			sendEquipFishBgNum=-1;
			
			if(self!=null)
			{
				self.SelectProp();
			}
		}
		
		#region 领取礼包中的可能位置
		
		[StructLayout(LayoutKind.Sequential)]
		public class sendGetGift
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef ();
			public int id;
			
			[My(200)]
			public string openId;
			[My(200)]
			public string openKey;
			[My(200)]
			public string payToken;
			[My(100)]
			public string pf;
			[My((200))]public string pfKey;
			public int zoneid;
			[My(200)]
			public string sessionId;
			[My(200)]
			public string sessionType;
			public int infullPlatform;
			
		}
		
		/// <summary>
		/// Gift uuid awaiting a reply, or 0 when none. SendGetGift sends only while it is 0, and
		/// HandleInfoRes_GetGift reads it and then clears it.
		/// </summary>
		public static int sending_GetGift_id=0;
		public static void SendGetGift(int id)
		{
			CPrint.printString("UI_Bag_InfoUI --act="+337+",发送礼包SendGetGift---id="+id+",sending_GetGift_id="+sending_GetGift_id);
			if(sending_GetGift_id>0)return;
			sending_GetGift_id=id;
			sendGetGift msg = new sendGetGift ();
			msg.id=id;
			msg.openId = BY_GlobalData.g_openId;
			msg.openKey = BY_GlobalData.g_openKey;
			msg.payToken = Constant_Tencent.token_Pay;
			msg.pf = Constant_Tencent.pf;
			msg.pfKey = Constant_Tencent.pfKey;
			msg.sessionId = Constant_Tencent.sessionId;
			msg.sessionType = Constant_Tencent.sessionType;
			msg.zoneid = 2;//zoneid服务器分区-0表示iso开发环境，1表示weixin，2表示qq
			msg.infullPlatform = 0;//默认0向infull问题，1直接向厂家
			if(CPrint.isPrint)Debug.LogError("UI_Bag_InfoUIopenId=" + msg.openId
			                                   +",pf="+ msg.pf
			                                   +",sessionType="+ msg.sessionType+",infullPlatform="+ msg.infullPlatform+",msg.id=" + msg.id);
			BY_LbHttpMsgReq.HttpSendMsg(337, msg,true);
		}
		
		
		
		public static void HandleInfoRes_GetGift(byte[] pMsg)
		{
			// Uses the id stored at send time. It increments the open count, stamps the server
			// time, fetches the award for the new count and shows it. It then removes the pack,
			// clears the pending id and adds the awards to the goods display.
			Bag_BagGiftData.Bag_BagGift bagGift=Bag_BagGiftData.GetBagGiftById(sending_GetGift_id);
			bagGift.haveOpenTimes=bagGift.haveOpenTimes+1;
			bagGift.lastOpenTime=BY_GlobalData.GetServerTime();
			int[][] awardConArr=bagGift.GetAward(bagGift.haveOpenTimes);
			UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI_More,new object[]{awardConArr,null},0,0);

			Bag_BagGiftData.RemoveBagGiftFromBag(bagGift);
			sending_GetGift_id=0;

			//统一道具显示区管理道具
			GoodsNetSender.AddAward(awardConArr,1,true);
		}
		#endregion

		private	void LabReadMoreFormLib()
		{
			// Button captions switch to library sprites only when isReadFromLib is set.
			if (!isReadFromLib)
			{
				return;
			}
			GameTools.SetPicUISprite (spr_font_Sell, "by_bbsure_btn_cs", true);//出售
			GameTools.SetPicUISprite (spr_font_Equip, "by_bbsure_btn_zb", true);//装备
			GameTools.SetPicUISprite (spr_font_UnEquip, "by_bbsure_btn_xx", true);//卸下
			GameTools.SetPicUISprite (spr_font_Present, "by_bbsure_btn_send", true);//赠送
			GameTools.SetPicUISprite (spr_font_EquipGunSeat, "by_bbsure_btn_zb", true);//装备
			GameTools.SetPicUISprite (spr_font_Use, "by_bbsure_btn_sy", true);//使用
			GameTools.SetPicUISprite (spr_font_Decompose, "by_bbsure_btn_fj", true);//分解
		}
	}
}
