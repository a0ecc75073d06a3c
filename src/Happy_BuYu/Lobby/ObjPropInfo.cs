/*
 * Drives one slot of the bag grid, binding the slot's child widgets once and then showing one
 * owned item in it. InitPropInfo fills the public UI fields by reflection and marks the slot live.
 * SetShowPropInfo then loads an item into the slot. Update runs repeatedly to refresh the
 * selection frame, count, equipped marker and time-limit label from player state. The slot also
 * copies its equipped and time-limit state into the shared detail panel when it is the bag's
 * selected slot.
 */
using System;
using System.Reflection;
using Sdk;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	public class ObjPropInfo
	{
		private UI_Bag m_pBackPackCS;
		public GameObject singleObjGoods;
		public UISprite goods_spr;
		public UISprite equip_spr;
		public UILabel goods_num_lab;
		public UISprite new_spr;
		public UISprite timelimit_spr;
		public UILabel lab_limit_time;
		public UISprite spr_bg_noSelect;
		public GameObject spr_bg_Select;
		public int m_iIndex;
		public int m_iShowGoodsID;
		public uint m_iShowUUID;
		public int iEndTimeStamp;
		private GameObject eff_zhuangbei;
		private Animation equip_anim;
		/// <summary>
		/// Slot state: -1 means not set up, so Update does nothing; 0 means shown but not
		/// highlighted; 1 turns the highlight frame on.
		/// </summary>
		public int select_state = -1;
		public ObjPropInfo(UI_Bag pPack)
		{
			this.m_pBackPackCS = pPack;
		}
		/// <summary>
		/// Sets the state to -1 so Update skips the slot. If a widget is bound, it hides the "tm"
		/// content and shows the empty placeholder.
		/// </summary>
		public void RealeaseAllObjInfo()
		{
			this.select_state = -1;
			if (this.singleObjGoods != null)
			{
				this.singleObjGoods.transform.FindChild("tm").gameObject.SetActive(false);
				this.singleObjGoods.transform.FindChild("spr_empty").gameObject.SetActive(true);
			}
		}
		public void InitPropInfo(GameObject go, int iIndex)
		{
			go.transform.FindChild("tm").gameObject.SetActive(true);
			go.transform.FindChild("spr_empty").gameObject.SetActive(false);
			this.spr_bg_Select = go.transform.FindChild("tm/spr_bg_Select").gameObject;
			this.singleObjGoods = go;
			this.m_iIndex = iIndex;
			this.singleObjGoods.name = Convert.ToString(this.m_iIndex);
			// The true argument also collects components on inactive children, so hidden widgets
			// such as new_spr still get bound.
			Component[] componentsInChildren = this.singleObjGoods.GetComponentsInChildren<Component>(true);
			// GetFields() with no flags returns public instance fields only, so the private fields
			// are never bound here.
			FieldInfo[] fields = base.GetType().GetFields();
			for (int i = 0; i < fields.Length; i++)
			{
				// Only public fields whose type name starts with "UI" are bound. Each one takes
				// the first child component with the same name and the exact same type. A field
				// with no match keeps its value.
				if (fields[i].FieldType.Name.Substring(0, 2) == "UI")
				{
					for (int j = 0; j < componentsInChildren.Length; j++)
					{
						if (fields[i].Name == componentsInChildren[j].name && fields[i].FieldType == componentsInChildren[j].GetType())
						{
							fields[i].SetValue(this, componentsInChildren[j]);
							break;
						}
					}
				}
			}
			// This must come after binding, because it dereferences the bound sprites. Setting the
			// state to 0 last lets Update start refreshing the slot.
			this.HidePropSomeInfo();
			this.LabReadMoreFormLib();
			this.select_state = 0;
		}
		public void SetShowPropInfo(int iGoodsID, uint iUUID, int iEndTimeStamp)
		{
			// -1 only stores the id and shows a fixed sprite. The stored UUID and end time are
			// left as they were, and Update later blanks the count for this id.
			if (iGoodsID == -1)
			{
				this.m_iShowGoodsID = iGoodsID;
				PicLib.SetUISpriteByNum(this.goods_spr, "by_jlhb_hb", true, 0, 0);
				this.goods_spr.gameObject.SetActive(true);
				return;
			}
			this.ResetPropInfo();
			this.goods_spr.gameObject.SetActive(true);
			GameTools.SetGoodsIconUISprite(this.goods_spr, iGoodsID, false);
			// Per-id offset and scale for the icon. For example, 352 gets (2,-2) at 0.9 scale, 354
			// gets (5,1) at full scale, and every other id gets (0,1).
			if (iGoodsID == 350 || iGoodsID == 351 || iGoodsID == 352 || iGoodsID == 353)
			{
				this.goods_spr.transform.localPosition = Tools.GetVector3(2f, -2f, 0f);
				this.goods_spr.transform.localScale = Vector3.one * 0.9f;
			}
			else if (iGoodsID == 354)
			{
				this.goods_spr.transform.localPosition = Tools.GetVector3(5f, 1f, 0f);
				this.goods_spr.transform.localScale = Vector3.one;
			}
			else
			{
				this.goods_spr.transform.localPosition = Tools.GetVector3(0f, 1f, 0f);
				this.goods_spr.transform.localScale = Vector3.one;
			}
			// The "new" badge is tracked per item and per user in a PlayerPrefs key, with a prefix
			// chosen by id range. The value 2 marks the item as seen, so the badge shows only the
			// first time it is displayed. The key is written and saved at once.
			if (iGoodsID > 3000)
			{
				if (PlayerPrefs.GetInt("BY_newBagGift_" + iGoodsID + "_" + GlobalVO.BY_GlobalData.m_iUserId) != 2)
				{
					this.new_spr.gameObject.SetActive(true);
					PlayerPrefs.SetInt("BY_newBagGift_" + iGoodsID + "_" + GlobalVO.BY_GlobalData.m_iUserId, 2);
					PlayerPrefs.Save();
				}
			}
			else if (iGoodsID > 2000)
			{
				if (PlayerPrefs.GetInt("BY_newFishBg_" + iGoodsID + "_" + GlobalVO.BY_GlobalData.m_iUserId) != 2)
				{
					this.new_spr.gameObject.SetActive(true);
					PlayerPrefs.SetInt("BY_newFishBg_" + iGoodsID + "_" + GlobalVO.BY_GlobalData.m_iUserId, 2);
					PlayerPrefs.Save();
				}
			}
			else if (iGoodsID >= 1000)
			{
				if (PlayerPrefs.GetInt("BY_newGun_" + iGoodsID + "_" + GlobalVO.BY_GlobalData.m_iUserId) != 2)
				{
					this.new_spr.gameObject.SetActive(true);
					PlayerPrefs.SetInt("BY_newGun_" + iGoodsID + "_" + GlobalVO.BY_GlobalData.m_iUserId, 2);
					PlayerPrefs.Save();
				}
			}
			else if (GlobalVO.BY_PropManage.GetPropDes(iGoodsID).iPropType == GlobalVO.PropDescription.PropType.Type_Gun)
			{
				if (PlayerPrefs.GetInt("BY_newGunSeat_" + iGoodsID + "_" + GlobalVO.BY_GlobalData.m_iUserId) != 2)
				{
					this.new_spr.gameObject.SetActive(true);
					PlayerPrefs.SetInt("BY_newGunSeat_" + iGoodsID + "_" + GlobalVO.BY_GlobalData.m_iUserId, 2);
					PlayerPrefs.Save();
				}
			}
			this.m_iShowGoodsID = iGoodsID;
			this.m_iShowUUID = iUUID;
			this.goods_spr.MakePixelPerfect();
			this.SetAnimFinish();
			this.iEndTimeStamp = iEndTimeStamp;
			this.timelimit_spr.gameObject.SetActive(false);
		}
		public void ResetPropInfo()
		{
			this.HidePropSomeInfo();
			this.m_iShowGoodsID = 0;
			this.m_iShowUUID = 0u;
		}
		private void HidePropSomeInfo()
		{
			this.goods_spr.gameObject.SetActive(false);
			this.equip_spr.gameObject.SetActive(false);
			this.new_spr.gameObject.SetActive(false);
		}
		public void Update()
		{
			// Keeps the detail panel's equipped marker matching this slot while this slot is the
			// bag's selection.
			if (UI_Bag.self.selectObjPropInfo != null && UI_Bag.self.selectObjPropInfo == this && UI_Bag_InfoUI.self != null && UI_Bag_InfoUI.self.spr_haveEquip_r != null)
			{
				UI_Bag_InfoUI.self.spr_haveEquip_r.gameObject.SetActive(this.IsEquip());
			}
			if (this.select_state == -1)
			{
				return;
			}
			if (this.select_state == 0)
			{
				this.spr_bg_Select.gameObject.SetActive(false);
			}
			else if (this.select_state == 1)
			{
				this.spr_bg_Select.gameObject.SetActive(true);
			}
			if (this.m_iShowGoodsID == -1)
			{
				this.goods_num_lab.text = string.Empty;
				this.UpdateTime();
				this.equip_spr.gameObject.SetActive(false);
				this.timelimit_spr.gameObject.SetActive(false);
				return;
			}
			if (this.m_iShowGoodsID == 0)
			{
				return;
			}
			// Counts and equip states come from the current lobby player. Without one, the slot is
			// left as it is.
			BY_LbPlayerNode bY_LbPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
			if (bY_LbPlayerNode == null)
			{
				return;
			}
			int propNum = bY_LbPlayerNode.GetPropNum(this.m_iShowGoodsID);
			this.goods_num_lab.text = string.Empty;
			// Ids above 3000 leave the equip marker untouched. Ids 2101–3000 never show it.
			if (this.m_iShowGoodsID > 3000)
			{
			}
			else if (this.m_iShowGoodsID > 2100)
			{
				this.equip_spr.gameObject.SetActive(false);
			}
			else if (this.m_iShowGoodsID > 2000)
			{
				// An id from 2001 to 2100 counts as equipped when it equals the player's equipped
				// scene background.
				if (this.m_iShowGoodsID == bY_LbPlayerNode.GetEquipFishSceneBgNum())
				{
					// The equip effect plays only when the marker goes from hidden to shown, while
					// the detail panel has this id selected and asks for the animation.
					if (!this.equip_spr.gameObject.activeSelf && UI_Bag_InfoUI.self != null && UI_Bag_InfoUI.self.m_iSelectPropID == this.m_iShowGoodsID && UI_Bag_InfoUI.self.isPlayEquipAnim)
					{
						this.SetAnimFinish();
						this.PlayEquipAnim();
					}
					this.equip_spr.gameObject.SetActive(true);
				}
				else
				{
					this.equip_spr.gameObject.SetActive(false);
				}
			}
			else if (this.m_iShowGoodsID >= 1000)
			{
				EquipmentInfoDef gunByNum = Goods.GetGunByNum(this.m_iShowGoodsID);
				if (!Goods.IsGunEquiped(this.m_iShowGoodsID))
				{
					this.equip_spr.gameObject.SetActive(false);
				}
				else
				{
					if (!this.equip_spr.gameObject.activeSelf && UI_Bag_InfoUI.self != null && UI_Bag_InfoUI.self.m_iSelectPropID == this.m_iShowGoodsID && UI_Bag_InfoUI.self.isPlayEquipAnim)
					{
						this.SetAnimFinish();
						this.PlayEquipAnim();
					}
					this.equip_spr.gameObject.SetActive(true);
				}
			}
			else if (this.m_iShowGoodsID > 0)
			{
				// Only ids 1–999 write a count into the label. For other ids it stays empty, which
				// GetGoodsAmountStr treats as 1.
				this.goods_num_lab.text = Convert.ToString(propNum);
				if (bY_LbPlayerNode.m_iEquipGunSeatId == this.m_iShowGoodsID)
				{
					if (!this.equip_spr.gameObject.activeSelf && UI_Bag_InfoUI.self != null && UI_Bag_InfoUI.self.isPlayEquipAnim)
					{
						this.SetAnimFinish();
						this.PlayEquipAnim();
					}
					this.equip_spr.gameObject.SetActive(true);
				}
				else
				{
					this.equip_spr.gameObject.SetActive(false);
				}
			}
			else
			{
				// Negative ids other than -1 clear the slot back to id 0.
				this.ResetPropInfo();
			}
			this.UpdateTime();
		}
		public void UpdateTime()
		{
			if (this.iEndTimeStamp == 0)
			{
				this.timelimit_spr.gameObject.SetActive(false);
				if (this.select_state == 1 && UI_Bag_InfoUI.self != null && UI_Bag_InfoUI.self.spr_timelimit_r != null)
				{
					UI_Bag_InfoUI.self.spr_timelimit_r.gameObject.SetActive(false);
				}
				return;
			}
			this.timelimit_spr.gameObject.SetActive(true);
			// The clock icon's renderer is turned off while the "new" badge is showing. Its
			// GameObject stays active, so IsShowTime still reports true.
			this.timelimit_spr.enabled = !this.new_spr.gameObject.activeSelf;
			// The end stamp is multiplied by 1000 and converted before the server time is
			// subtracted. The thresholds below treat the result as milliseconds. Under integer
			// division, 5,400,000 gives 1 hour, 86,000,000 gives 23 hours, and 90,000,000 gives 1
			// day. Anything up to one hour shows "1小时", and zero or less shows expired.
			long timeLeft = Tools.JavaTimeToUnityTime((long)this.iEndTimeStamp * 1000L) - GlobalVO.BY_GlobalData.GetServerTime();
			if (timeLeft <= 0L)
			{
				this.lab_limit_time.text = "已过期";
			}
			else if (timeLeft <= 3600000L)
			{
				this.lab_limit_time.text = "1小时";
			}
			else if (timeLeft < 86400000L)
			{
				this.lab_limit_time.text = timeLeft / 3600000L + "小时";
			}
			else
			{
				this.lab_limit_time.text = timeLeft / 86400000L + "天";
			}
			// The time text is copied to the detail panel only when this slot is highlighted and
			// its UUID matches the bag's selected slot.
			if (this.select_state == 1 && UI_Bag.self.selectObjPropInfo != null && UI_Bag.self.selectObjPropInfo.m_iShowUUID == this.m_iShowUUID && UI_Bag_InfoUI.self != null && UI_Bag_InfoUI.self.spr_timelimit_r != null)
			{
				UI_Bag_InfoUI.self.spr_timelimit_r.gameObject.SetActive(this.timelimit_spr.gameObject.activeSelf);
				UI_Bag_InfoUI.self.lab_limit_time_r.text = this.lab_limit_time.text;
			}
		}
		public void PlayEquipAnim()
		{
			// The effect and Animation are looked up once and cached. This needs singleObjGoods
			// and equip_spr, so InitPropInfo must run first.
			if (this.eff_zhuangbei == null)
			{
				this.eff_zhuangbei = this.singleObjGoods.transform.FindChild("tm/eff_zhuangbei").gameObject;
			}
			if (this.equip_anim == null)
			{
				this.equip_anim = this.equip_spr.GetComponent<Animation>();
			}
			this.eff_zhuangbei.SetActive(true);
			this.equip_anim.enabled = true;
		}
		public void SetAnimFinish()
		{
			if (this.eff_zhuangbei == null)
			{
				this.eff_zhuangbei = this.singleObjGoods.transform.FindChild("tm/eff_zhuangbei").gameObject;
			}
			if (this.equip_anim == null)
			{
				this.equip_anim = this.equip_spr.GetComponent<Animation>();
			}
			this.eff_zhuangbei.SetActive(false);
			this.equip_anim.enabled = false;
		}
		/// <summary>
		/// -1 yields an empty string. Any empty count label, as for non-stackable ids, is reported
		/// as 1.
		/// </summary>
		public string GetGoodsAmountStr()
		{
			if (this.m_iShowGoodsID == -1)
			{
				return string.Empty;
			}
			string text = this.goods_num_lab.text;
			if (string.IsNullOrEmpty(text))
			{
				text = "1";
			}
			return text;
		}
		public bool IsShowTime()
		{
			return this.timelimit_spr.gameObject.activeSelf;
		}
		public string GetTimeStr()
		{
			return this.lab_limit_time.text;
		}
		public bool IsEquip()
		{
			return this.equip_spr.gameObject.activeSelf;
		}
		public bool IsNew()
		{
			return this.new_spr.gameObject.activeSelf;
		}
		/// <summary>
		/// Applies the library sprite to the time-limit icon only when the panel reads its art from
		/// the library.
		/// </summary>
		private void LabReadMoreFormLib()
		{
			if (!Happy_BuYu.UITool.BY_BasePanel.isReadFromLib)
			{
				return;
			}
			GameTools.SetPicUISprite(this.timelimit_spr, "by_tk_title_limit", true);
		}
	}
}
