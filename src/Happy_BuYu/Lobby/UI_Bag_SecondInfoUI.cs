/*
 * Shows the detail panel for one bag item, decides which action buttons it offers, and turns
 * button clicks into server requests, player-state changes or alerts. ShowUI either fills the
 * panel straight from a string array or reads the bag's current selection and runs SelectProp.
 * SelectProp picks the name, the description, the remaining-time text and the button layout from
 * the item's ID, UUID and prop type. OnClick tests each button in turn and guards selling,
 * gifting, use and decomposing with bet-value, VIP, count and gift-limit checks. Equipping and
 * unequipping a scene background go through the static SendMsg, and the pending value it stores is
 * applied and cleared only when HandleInfoRes runs, which also hides the panel.
 */
using Happy_BuYu.GlobalVO;
using System;
using System.Runtime.InteropServices;
using UnityEngine;
namespace Happy_BuYu.Lobby
{
    public class UI_Bag_SecondInfoUI : Happy_BuYu.UITool.BY_BasePanel
    {
        /// <summary>
        /// Set in Awake and cleared in DestroyUI; HandleInfoRes uses it to hide the panel and skips
        /// that step while it is null.
        /// </summary>
        public static UI_Bag_SecondInfoUI self;
        public UIButton BtnSell;

        public UIButton BtnEquip;

        public UIButton BtnUnEquip;

        public UIButton BtnPresent;

        public UIButton BtnEquipGunSeat;

        public UIButton BtnUse;

        public UIButton BtnDecompose;

        public UIButton close_btn;

        public UISprite spr_font_Sell;

        public UISprite spr_font_Equip;

        public UISprite spr_font_UnEquip;

        public UISprite spr_font_Present;

        public UISprite spr_font_EquipGunSeat;

        public UISprite spr_font_Use;

        public UISprite spr_font_Decompose;

        public UILabel goods_name_lab;

        public UILabel goods_des_lab;

        public UISprite select_prop_spr;

        public static Color m_sc_lightBlue = new Color(137f / 255f, 208f / 255f, 244f / 255f);

        /// <summary>
        /// Three button slots at x = -230, 0 and 230 on one row; SelectProp puts one button in the
        /// middle slot, three buttons across all slots, or two buttons at the midpoints (-115 and
        /// 115).
        /// </summary>
        private Vector3[] m_vecBtnPos = new Vector3[]
        {
            new Vector3(-230f, -210f, 0f),
            new Vector3(0f, -210f, 0f),
            new Vector3(230f, -210f, 0f)
        };

        private BY_LbPlayerNode pLBPlayerNode;

        public int m_iSelectPropID;

        /// <summary>
        /// Zero marks a stackable prop that is looked up by ID; in that case the owned count
        /// decides whether SelectProp lets the panel open.
        /// </summary>
        public uint m_iSelectUUID;

        public bool isPlayEquipAnim;

        /// <summary>
        /// -1 means no background change is pending. SendMsg stores the requested ID here (0 for
        /// unequip) and ignores further calls until HandleInfoRes applies the value and resets it
        /// to -1; the bag path of ShowUI also resets it.
        /// </summary>
        private static int sendEquipFishBgNum = -1;

        private string selectIconName = string.Empty;

        /// <summary>
        /// Key prefix for a gift counter kept in PlayerPrefs; the user ID is appended so each
        /// account on the device keeps its own value.
        /// </summary>
        public static string vip1_giveItemCount_cur_readLocal = "vip1_giveItemCount_cur_readLocal";

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            base.gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public static void SendMsg(Int32 num)
        {
            CPrint.printString(86 + "SendMsg---num=" + num);
            // A request is already in flight, so this call is dropped rather than overwriting the
            // value HandleInfoRes will apply.
            if (UI_Bag_SecondInfoUI.sendEquipFishBgNum >= 0)
            {
                return;
            }
            UI_Bag_SecondInfoUI.sendEquipFishBgNum = num;
            UI_Bag_SecondInfoUI.sendMsg sendMsg = new UI_Bag_SecondInfoUI.sendMsg();
            sendMsg.num = num;
            // The message type is 86, the same number printed above, and the pending num travels
            // in the sendMsg body.
            BY_LbHttpMsgReq.HttpSendMsg(86, sendMsg,true);
        }

        /// <summary>
        /// Handles the reply to SendMsg without reading the reply bytes: it copies the stored
        /// pending ID to the player node, hides the panel if one exists, and clears the pending
        /// marker so the next SendMsg can go out.
        /// </summary>
        public static void HandleInfoRes(byte[] pMsg)
        {
            BY_LbPlayerNode bY_LbPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            bY_LbPlayerNode.SetEquipFishSceneBgNum(UI_Bag_SecondInfoUI.sendEquipFishBgNum);
            if (UI_Bag_SecondInfoUI.self != null)
            {
                UI_Bag_SecondInfoUI.self.HideUI();
            }
            UI_Bag_SecondInfoUI.sendEquipFishBgNum = -1;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            Sdk.Tools.SetUICloseBtnBoxCollider(this.close_btn);
            this.pLBPlayerNode = (PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode);
            this.isPlayEquipAnim = false;
            // A non-null objEx must be a string array with at least three entries: [0] name, [1]
            // icon name, [2] description. This path shows no action buttons and does not reset
            // sendEquipFishBgNum.
            if (objEx != null)
            {
                string[] goodInfo = (string[])objEx;
                this.HideChoosePropShowInfo();
                PicLib.SetUISpriteByNum(this.select_prop_spr, goodInfo[1], false, 0, 0);
                // The "prop_0" icon is forced to 90x90; every other icon takes its native pixel
                // size.
                if (goodInfo[1].Equals("prop_0"))
                {
                    this.select_prop_spr.width = 90;
                    this.select_prop_spr.height = 90;
                }
                else
                {
                    this.select_prop_spr.MakePixelPerfect();
                }

                this.goods_name_lab.text = goodInfo[0];
                this.goods_des_lab.text = goodInfo[2];
                base.gameObject.SetActive(true);
            }
            else
            {
                // Bag path: the selection is read from UI_Bag.self, which must exist at this
                // point.
                this.m_iSelectPropID = UI_Bag.self.GetSelectPropID();
                this.m_iSelectUUID = UI_Bag.self.GetSelectUUID();
                this.selectIconName = UI_Bag.selectIconName;
                this.HideChoosePropShowInfo();
                // SelectProp returns false for a stackable prop that is no longer owned, and the
                // panel then closes instead of opening empty.
                if (this.SelectProp())
                {
                    base.gameObject.SetActive(true);
                }
                else
                {
                    this.HideUI();
                }
                UI_Bag_SecondInfoUI.sendEquipFishBgNum = -1;
            }

            // Runs on both paths, so the button captions follow the isReadFromLib setting each
            // time the panel opens.
            LabReadMoreFormLib();
        }

        /// <summary>
        /// Hides all seven action buttons so that a newly shown item never keeps buttons from the
        /// previous one; SelectProp then enables only the ones that apply.
        /// </summary>
        private void HideChoosePropShowInfo()
        {
            this.BtnSell.gameObject.SetActive(false);
            this.BtnEquip.gameObject.SetActive(false);
            this.BtnUnEquip.gameObject.SetActive(false);
            this.BtnPresent.gameObject.SetActive(false);
            this.BtnEquipGunSeat.gameObject.SetActive(false);
            this.BtnUse.gameObject.SetActive(false);
            this.BtnDecompose.gameObject.SetActive(false);
        }

        /// <summary>
        /// Fills the panel for m_iSelectPropID and m_iSelectUUID and places the buttons. It returns
        /// false only when the UUID is 0, the ID is at most 2000 and the owned count is below 1.
        /// Example: ID 1500 with UUID 0 and a count of 0 returns false; the same ID with a non-zero
        /// UUID goes on to the equipment branch.
        /// </summary>
        public bool SelectProp()
        {
            int iPropID = this.m_iSelectPropID;
            uint iUUID = this.m_iSelectUUID;
            int propNum = this.pLBPlayerNode.GetPropNum(iPropID);
            if (propNum < 1 && iUUID == 0u && iPropID <= 2000)
            {
                return false;
            }
            this.HideChoosePropShowInfo();
            PicLib.SetUISpriteByNum(this.select_prop_spr, this.selectIconName, true, 0, 0);
            // Plain props take their name and the note at index 1 from the prop table; a missing
            // entry leaves both labels as they were.
            if (iUUID == 0u && iPropID <= 2000)
            {
                Happy_BuYu.GlobalVO.PropDescription propDes = Happy_BuYu.GlobalVO.BY_PropManage.GetPropDes(iPropID);
                if (propDes != null)
                {
                    this.goods_name_lab.text = propDes.GetPropName();
                    this.goods_des_lab.text = propDes.GetNoteByIndex(1);
                }
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_equiped_medal");
            }
            else
            {
                string propName = string.Empty;
                string propInfo = string.Empty;
                // endTimeStamp stays 0 when the attribute lookup fails, and then the description is shown
                // with no time line.
                int endTimeStamp = 0;
                long timeLeft = 0L;
                // IDs above 2000 use ground attributes and the player node's fish-background
                // record; the rest use gun attributes and UI_Bag's equipment record. Both paths
                // multiply the end time by 1000 before subtracting server time, so timeLeft is
                // compared in milliseconds below.
                if (iPropID > 2000)
                {
                    SpecialGroundAttribute groundBaseAtt = BY_SpecialGroundProfiles.GetGroundBaseAtt(iPropID);
                    if (groundBaseAtt != null)
                    {
                        propName = groundBaseAtt.GetName();
                        propInfo = groundBaseAtt.GetInfo();
                        EquipmentInfoDef fishBgById = this.pLBPlayerNode.GetFishBgById(iPropID);
                        endTimeStamp = fishBgById.iEndTimeStamp;
                        timeLeft = Sdk.Tools.JavaTimeToUnityTime((long)fishBgById.iEndTimeStamp * 1000L) - BY_GlobalData.GetServerTime();
                    }
                }
                else
                {
                    SpecialGunAttribute equipmentBaseAtt = BY_SpecialGunProfiles.GetEquipmentBaseAtt(iPropID);
                    if (equipmentBaseAtt != null)
                    {
                        propName = equipmentBaseAtt.GetName();
                        propInfo = equipmentBaseAtt.GetInfo();
                        EquipmentInfoDef equipById = UI_Bag.self.GetEquipById(iPropID);
                        endTimeStamp = equipById.iEndTimeStamp;
                        timeLeft = Sdk.Tools.JavaTimeToUnityTime((long)equipById.iEndTimeStamp * 1000L) - BY_GlobalData.GetServerTime(); ;
                    }
                }
                this.goods_name_lab.text = propName;
                // Description cases: no end time; expired (timeLeft <= 0); at most 3600000 (one
                // hour), shown as a fixed "1" plus the unit text; under 86400000 (one day),
                // formatted with mode 1; otherwise formatted with mode 0. Example: a timeLeft of
                // 5400000 skips the one-hour case and takes the one-day branch.
                if (endTimeStamp == 0)
                {
                    this.goods_des_lab.text = propInfo;
                }
                else if (timeLeft <= 0)
                {
                    this.goods_des_lab.text = propInfo + "\n" + TextLib.GetText("alert_012");
                }
                else if (timeLeft <= 3600000)
                {
                    this.goods_des_lab.text = propInfo + "\n" + TextLib.GetText("alert_553")+"1"+TextLib.GetText("alert_579");
                }
                else if (timeLeft < 86400000)
                {
                    // When labels are not read from the text library, a fixed character in the
                    // formatted time is replaced with the alert_579 text.
                    if (isReadFromLib == false)
                    {
                        string strTime = Sdk.Tools.getTimeStr3(timeLeft, 1).Replace("时", TextLib.GetText("alert_579"));
                        this.goods_des_lab.text = propInfo + "\n" + TextLib.GetText("alert_553") + strTime;
                    }
                    else
                    {
                        string strTime = Sdk.Tools.getTimeStr3(timeLeft, 1);
                        this.goods_des_lab.text = propInfo + "\n" + TextLib.GetText("alert_553") + strTime;
                    }
                }
                else
                {
                    string strTime = Sdk.Tools.getTimeStr3(timeLeft, 0);
                    this.goods_des_lab.text = propInfo + "\n" + TextLib.GetText("alert_553") + strTime;
                }
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_equiped_medal");
            }
            // The else-if chain tests ID ranges before prop types, so its order matters. IDs above
            // 2000 switch between Equip and UnEquip depending on the scene background the player
            // currently has equipped.
            if (iPropID > 2000)
            {
                if (this.pLBPlayerNode.GetEquipFishSceneBgNum() == iPropID)
                {
                    this.BtnUnEquip.gameObject.SetActive(true);
                    this.BtnUnEquip.gameObject.transform.localPosition = this.m_vecBtnPos[1];
                }
                else
                {
                    this.BtnEquip.gameObject.SetActive(true);
                    this.BtnEquip.gameObject.transform.localPosition = this.m_vecBtnPos[1];
                }
            }
            else if (this.m_iSelectUUID == 0u && BY_PropManage.GetPropDes(this.m_iSelectPropID).iPropType == Happy_BuYu.GlobalVO.PropDescription.PropType.Type_Gun)
            {
                if (this.m_iSelectPropID == 609)
                {
                    if (this.pLBPlayerNode.m_iEquipGunSeatId == this.m_iSelectPropID)
                    {
                        this.BtnUnEquip.gameObject.SetActive(true);
                        this.BtnUnEquip.gameObject.transform.localPosition = this.m_vecBtnPos[1];
                    }
                    else
                    {
                        this.BtnEquipGunSeat.gameObject.SetActive(true);
                        this.BtnEquipGunSeat.gameObject.transform.localPosition = this.m_vecBtnPos[1];
                    }
                }
                else
                {
                    this.BtnPresent.gameObject.SetActive(true);
                    this.BtnPresent.gameObject.transform.localPosition = this.m_vecBtnPos[2];
                    if (this.pLBPlayerNode.m_iEquipGunSeatId == this.m_iSelectPropID)
                    {
                        this.BtnUnEquip.gameObject.SetActive(true);
                        this.BtnUnEquip.gameObject.transform.localPosition = this.m_vecBtnPos[1];
                    }
                    else
                    {
                        this.BtnEquipGunSeat.gameObject.SetActive(true);
                        this.BtnEquipGunSeat.gameObject.transform.localPosition = this.m_vecBtnPos[1];
                    }
                    this.BtnSell.gameObject.SetActive(true);
                    this.BtnSell.gameObject.transform.localPosition = this.m_vecBtnPos[0];
                }
            }
            else if (iPropID >= 1000)
            {
                if (!Goods.IsGunEquiped(iPropID))
                {
                    this.BtnEquip.gameObject.SetActive(true);
                    this.BtnEquip.gameObject.transform.localPosition = this.m_vecBtnPos[1];
                }
            }
            else if (BY_PropManage.GetPropDes(this.m_iSelectPropID).iPropType == Happy_BuYu.GlobalVO.PropDescription.PropType.Type_ForgeMaterial)
            {
                this.BtnUse.gameObject.SetActive(true);
                this.BtnUse.gameObject.transform.localPosition = this.m_vecBtnPos[0];
                this.BtnDecompose.gameObject.SetActive(true);
                this.BtnDecompose.gameObject.transform.localPosition = this.m_vecBtnPos[1];
                this.BtnPresent.gameObject.SetActive(true);
                this.BtnPresent.gameObject.transform.localPosition = this.m_vecBtnPos[2];
            }
            else if (BY_PropManage.GetPropDes(this.m_iSelectPropID).iPropType == Happy_BuYu.GlobalVO.PropDescription.PropType.Type_CrystalEssence)
            {
                this.BtnUse.gameObject.SetActive(true);
                this.BtnUse.gameObject.transform.localPosition = (this.m_vecBtnPos[0] + this.m_vecBtnPos[1]) / 2f;
                this.BtnPresent.gameObject.SetActive(true);
                this.BtnPresent.gameObject.transform.localPosition = (this.m_vecBtnPos[1] + this.m_vecBtnPos[2]) / 2f;
            }
            else if ((int)BY_PropManage.GetPropDes(this.m_iSelectPropID).iPropType == 0 && this.m_iSelectPropID != 368)
            {
                this.BtnPresent.gameObject.SetActive(true);
                this.BtnPresent.gameObject.transform.localPosition = this.m_vecBtnPos[1];
            }
            return true;
        }

        /// <summary>
        /// Confirm callback for Decompose; the request always asks for 10 of the selected material,
        /// which matches the count check in OnClick.
        /// </summary>
        private void ComfirmDecompose()
        {
            BY_LbHttpMsgReq.SendDecomposeMaterialReq(this.m_iSelectPropID, 10);
        }


        /// <summary>
        /// Confirm callback for Sell: it records the ID on the player node, then sends the request
        /// with the full owned count and UI_Bag.self.sellCount.
        /// </summary>
        private void ConfirmSell()
        {
            this.pLBPlayerNode.m_iSellGunSeatID = this.m_iSelectPropID;
            int propNum = this.pLBPlayerNode.GetPropNum(this.m_iSelectPropID);
            BY_LbHttpMsgReq.SendPropOpenReq(this.m_iSelectPropID, propNum, UI_Bag.self.sellCount);
            HideUI();
        }

        /// <summary>
        /// Each button has its own if block, so only the block whose button matches go runs;
        /// several blocks return early after showing an alert.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click"+go.name);
            // 出售
            if (go == this.BtnSell.gameObject)
            {
                // ID 606 cannot be sold while the gun bet value is below 300; the Present block
                // applies the same rule.
                if (this.pLBPlayerNode.m_iGunBetValue < 300 && m_iSelectPropID == 606)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_010"), string.Empty, null, false, null, 10);
                    return;
                }
                // The confirm dialog appears only when MsgTypeWhetherSendReq(24) is false; the
                // sale itself happens in ConfirmSell.
                if (!BY_LbHttpMsgReq.MsgTypeWhetherSendReq(24) && go == this.BtnSell.gameObject)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_011", new object[]
                    {
                        BY_PropManage.GetPropDes(this.m_iSelectPropID).GetPropName()
                    }), string.Empty, new MessageCallBack(this.ConfirmSell), true, null, 0);
                }
            }
            // 装备
            if (go == this.BtnEquip.gameObject)
            {
                // Equip is refused when the description ends with a fixed suffix, so this check
                // depends on the text SelectProp wrote into goods_des_lab.
                if (this.goods_des_lab.text.EndsWith("过期"))
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_012"), string.Empty, null, false, null, 10);
                    return;
                }
                else
                {
                    PokerCommon.Music.MusicManage.PlayMusicByNum("by_equip");
                    
                    // Background IDs go through SendMsg, which drops the call if another
                    // background request is pending. Other items notify listeners through the
                    // inside message with the UUID and send the equip-gun request with the UUID
                    // cast to int.
                    if (this.m_iSelectPropID > 2000)
                    {
                        this.isPlayEquipAnim = true;
                        UI_Bag_SecondInfoUI.SendMsg(this.m_iSelectPropID);
                    }
                    else
                    {
                        this.isPlayEquipAnim = true;
                        PokerCommon.Util.InsideMsgUtil.SendInsideMsg("lbEquipMedal", new object[]
                        {
                            true,
                            this.m_iSelectUUID
                        });
                        BY_LbHttpMsgReq.SendEquipGunReq((int)this.m_iSelectUUID);
                    }
                    HideUI();
                }
            }

            // 赠送
            if (go == this.BtnPresent.gameObject)
            {
                // The present target is stored on the player node before any check, so it is
                // already set even when an alert stops this click.
                this.pLBPlayerNode.m_iPresentPropID = this.m_iSelectPropID;
                this.pLBPlayerNode.m_iPresentUUID = this.m_iSelectUUID;
                // The VIP level is looked up from m_iTotalInfullNum divided by 100 with integer
                // division.
                int vipLevel = Happy_BuYu.GlobalVO.BY_VipProfiles.GetVipLevel(this.pLBPlayerNode.m_iTotalInfullNum / 100);
                Happy_BuYu.GlobalVO.PropDescription propDes = Happy_BuYu.GlobalVO.BY_PropManage.GetPropDes(this.pLBPlayerNode.m_iPresentPropID);
                if (this.pLBPlayerNode.m_iGunBetValue < 300 && m_iSelectPropID == 606)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_013"), string.Empty, null, false, null, 10);
                }
                else
                {
                    // Checks run in this order: VIP level below presentLimitVipLv, then non-gun
                    // props with fewer than 10 owned, then the per-level caps that apply only at
                    // exactly presentLimitVipLv.
                    if (vipLevel < BY_GlobalData.presentLimitVipLv)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_330", new object[]
                        {
                            Happy_BuYu.GlobalVO.BY_GlobalData.presentLimitVipLv
                        }), string.Empty, null, false, null, 10);
                    }
                    else if (this.pLBPlayerNode.GetPropNum(this.m_iSelectPropID) < 10 && propDes.iPropType != Happy_BuYu.GlobalVO.PropDescription.PropType.Type_Gun)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_014", new object[]
                        {
                            propDes.GetPropName(),
                            20
                        }), string.Empty, null, false, null, 10);
                    }
                    else
                    {
                        if (vipLevel == Happy_BuYu.GlobalVO.BY_GlobalData.presentLimitVipLv)
                        {
                            if (propDes.iPropType == Happy_BuYu.GlobalVO.PropDescription.PropType.Type_Gun)
                            {
                                if (this.pLBPlayerNode.haveSendGunCount >= this.pLBPlayerNode.vip1_haveGunPresentCount_max)
                                {
                                    BY_AlertPanel.m_instance.Display(TextLib.GetText("fishtalk_hungry_004", new object[]
                                    {
                                        pLBPlayerNode.vip1_haveGunPresentCount_max
                                    }), string.Empty, null, false, null, 10);
                                    return;
                                }
                            }
                            else
                            {
                                // Counter read from PlayerPrefs under the per-user key; it is 0
                                // when never written, and SetVip1_giveItemCount_cur_readLocal is
                                // the writer.
                                int readLocalValueItemVip1 = PlayerPrefs.GetInt(vip1_giveItemCount_cur_readLocal + BY_GlobalData.m_iUserId);
                                if (readLocalValueItemVip1 >= this.pLBPlayerNode.vip1_haveItemPresentCount_max)
                                {
                                    BY_AlertPanel.m_instance.Display(TextLib.GetText("fishtalk_hungry_003", new object[]
                                    {
                                        pLBPlayerNode.vip1_haveItemPresentCount_max
                                    }), string.Empty, null, false, null, 10);
                                    return;
                                }
                            
                            }
                        }

                        // When gifting from a friend context, the recipient and amount (1 for
                        // guns, 10 otherwise) are set directly and the friend's nickname is
                        // requested; otherwise the give screen opens. The panel hides in both
                        // cases, even when CheckIsHaveGive refuses.
                        if (UI_Bag.isFromFriend != 0)
                        {
                            this.pLBPlayerNode.m_iPresentUserID = UI_Bag.friendIDGive;
                            if (propDes.iPropType == Happy_BuYu.GlobalVO.PropDescription.PropType.Type_Gun)
                            {
                                this.pLBPlayerNode.m_iPresentPropNum = 1;
                            }
                            else
                            {
                                this.pLBPlayerNode.m_iPresentPropNum = 10;
                            }
                            if (CheckIsHaveGive())
                            {
                                BY_LbHttpMsgReq.SendGetNickNameReq(UI_Bag.friendIDGive);
                            }
                        }
                        else
                        {
                            if (CheckIsHaveGive())
                            {
                                Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Bag_SecondGiveUI);
                            }
                        }
                        HideUI();
                    }
                }
            }

            // 装备炮座
            if (go == this.BtnEquipGunSeat.gameObject)
            {
                this.isPlayEquipAnim = true;
                // The player node's seat ID changes before the request is sent, so SelectProp
                // shows UnEquip for this item the next time the panel opens.
                this.pLBPlayerNode.m_iEquipGunSeatId = this.m_iSelectPropID;
                BY_LbHttpMsgReq.SendEquipGunSeatReq(this.m_iSelectPropID);
                HideUI();
            }
            //卸下
            if (go == this.BtnUnEquip.gameObject)
            {
                // Background unequip sends 0 through SendMsg and leaves the panel open until
                // HandleInfoRes hides it; gun-seat unequip clears the seat locally and sends 0 at
                // once.
                if (this.m_iSelectPropID > 2000)
                {
                    UI_Bag_SecondInfoUI.SendMsg(0);
                }
                else
                {
                    this.pLBPlayerNode.m_iEquipGunSeatId = 0;
                    BY_LbHttpMsgReq.SendEquipGunSeatReq(0);
                    HideUI();
                }
            }

            if (go == this.BtnUse.gameObject)
            {
                // Use needs a gun bet value of at least 1000 before the forge screen opens.
                if (this.pLBPlayerNode.m_iGunBetValue < 1000)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_015"), string.Empty, null, false, null, 10);
                }
                else
                {
                    Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_Lb_Forge);
                    this.HideUI();
                }
            }
            if (go == this.BtnDecompose.gameObject)
            {
                // Decompose needs at least 10 owned, the amount ComfirmDecompose sends. The
                // material ID is stored before the confirm dialog appears, and the panel hides
                // while the dialog stays up.
                if (this.pLBPlayerNode.GetPropNum(this.m_iSelectPropID) < 10)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_016", new object[]
                    {
                        BY_PropManage.GetPropDes(this.m_iSelectPropID).GetPropName()
                    }), string.Empty, null, false, null, 10);
                    return;
                }
                this.pLBPlayerNode.m_iDecomposeMaterialId = this.m_iSelectPropID;
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_017", new object[]
                {
                    BY_PropManage.GetPropDes(this.m_iSelectPropID).GetPropName()
                }), string.Empty, new MessageCallBack(this.ComfirmDecompose), true, null, 0);
                HideUI();
            }
            if (go == this.close_btn.gameObject)
            {
                HideUI();
            }
        }

        /// <summary>
        /// Returns false and shows an alert only when the gun gift count has reached
        /// vip2Up_haveGunPresentCount_max and the selected ID appears in havePresentCount_LimitArr;
        /// an empty array or a count below the cap gives true.
        /// </summary>
        public bool CheckIsHaveGive()
        {
            if (this.pLBPlayerNode.haveSendGunCount >= pLBPlayerNode.vip2Up_haveGunPresentCount_max)
            {
                int index = 0;
                while (index < BY_LbPlayerNode.havePresentCount_LimitArr.Length)
                {
                    if (this.m_iSelectPropID == BY_LbPlayerNode.havePresentCount_LimitArr[index])
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_329", new object[]
                        {
                            this.pLBPlayerNode.vip2Up_haveGunPresentCount_max
                        }), string.Empty, null, false, null, 10);
                        return false;
                    }
                    else
                    {
                        index++;
                    }
                }
            }
            return true;
        }

        public static void SetVip1_giveItemCount_cur_readLocal(int cur)
        {
            // Save writes the preference to disk immediately rather than at application exit.
            PlayerPrefs.SetInt(vip1_giveItemCount_cur_readLocal + BY_GlobalData.m_iUserId, cur);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Swaps the seven button caption sprites for library sprites and does nothing unless
        /// isReadFromLib is set; Equip and EquipGunSeat share one sprite.
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
            {
                return;
            }

            GameTools.SetPicUISprite(spr_font_Sell, "by_bbsure_btn_cs");
            GameTools.SetPicUISprite(spr_font_Equip, "by_bbsure_btn_zb");
            GameTools.SetPicUISprite(spr_font_UnEquip, "by_bbsure_btn_xx");
            GameTools.SetPicUISprite(spr_font_Present, "by_bbsure_btn_send");
            GameTools.SetPicUISprite(spr_font_EquipGunSeat, "by_bbsure_btn_zb");
            GameTools.SetPicUISprite(spr_font_Use, "by_bbsure_btn_sy");
            GameTools.SetPicUISprite(spr_font_Decompose, "by_bbsure_btn_fj");
        }

        /// <summary>
        /// Request body for message 86: the lobby message header followed by the int num, laid out
        /// in declaration order.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendMsg
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            public int num = 0;
        }
    }
}
