/*
 * Shows the details of gun-seat prop 606 and lets the player equip it. ShowUI always selects 606,
 * fills in its icon, name and description, and caches the player node when it is a
 * BY_GamePlayerNode. Equipping records "606" in PlayerPrefs under a per-user key and, when that
 * node is present, applies the seat at once and sends a ChangeSelfGunSeat inside message.
 * LoadEquipSeat later reads the record, sends an equip request if the prop is owned and not yet
 * equipped, and then clears the record.
 */
using UnityEngine;
using Sdk;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using PokerCommon.Music;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    public class UI_ShowQingTongPaoZuo : BY_BasePanel
    {
        /// <summary>
        /// Prefix of the PlayerPrefs key; the user id is appended, so records are kept per user.
        /// </summary>
        private const string name_Record_EquipSeat = "name_Record_EquipSeat";

        #region 变量
        public static UI_ShowQingTongPaoZuo self;


        public UIButton BtnSell;
        public UIButton BtnPresent;
        public UIButton BtnEquipGunSeat;
        public UIButton close_btn;

        public UISprite spr_sell_libpic;
        public UISprite spr_present_libpic;
        public UISprite spr_equipGunSeat_libpic;
        public UILabel goods_name_lab;
        public UILabel goods_des_lab;
        public UISprite select_prop_spr;

        #region 数据变量

        public int m_iSelectPropID;

        #endregion

        //专门装备炮座数据
        private BY_GamePlayerNode gamePlayerNode;

        private Vector3[] m_vecBtnPos = new Vector3[]
        {
            new Vector3(-230,-210,0),
            new Vector3(0,-210,0),
            new Vector3(230,-210,0)
        };

        #endregion
        #region 基础函数
        /// <summary>
        /// 加载界面
        /// </summary>
        public static void LoadUI()
        {
            // Opens the panel and hides it at once, so the instance exists without being seen.
            // This relies on Awake having set self during OpenUI.
            GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_ShowQingTongPaoZuo,null);
            self.gameObject.SetActive(false);
        }

        /// <summary>
        /// Light blue built from the 0-255 channel values 137, 208 and 244, each divided by 255.
        /// </summary>
        public static Color m_sc_lightBlue = new Color(137/ 255f, 208/ 255f, 244/ 255f);

        public override void Awake()
        {
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
            // Hiding also reports this panel's Num to FishSceneOpenSpecialUI, as destroying does.
            FishSceneOpenSpecialUI.CloseUI(this.Num);

            base.gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();

            FishSceneOpenSpecialUI.CloseUI(this.Num);

            self = null;
        }

        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);
            Sdk.Tools.SetUICloseBtnBoxCollider(close_btn);
            PlayUIOpenVClose();
            LabReadMoreFormLib();


            // The as cast gives null when myPlay is not a BY_GamePlayerNode; OnClick then only
            // stores the record.
            this.gamePlayerNode = GDUtil.myPlay as BY_GamePlayerNode;

            // The selection is fixed to 606 on every show, matching the value the equip button
            // stores.
            this.m_iSelectPropID = 606;

            GameTools.SetGoodsIconUISprite(select_prop_spr, this.m_iSelectPropID, false);
            PropDescription pdes = BY_PropManage.GetPropDes(m_iSelectPropID);
            // Without a description entry, the labels keep their previous text.
            if (pdes != null)
            {
                goods_name_lab.text = pdes.GetPropName();
                goods_des_lab.text = pdes.GetNoteByIndex(1);
            }

            MusicManage.PlayMusicByNum("by_equiped_medal", -1);
            base.gameObject.SetActive(true);
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("click" + go.name);
            if (go == BtnSell.gameObject)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_010"), string.Empty, null);
            }
            else if (go == BtnPresent.gameObject)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_013"), string.Empty, null);
                
            }
            else if (go == BtnEquipGunSeat.gameObject)
            {
                //预装备炮底記錄
                if (gamePlayerNode != null)
                    PlayerPrefs.SetString(name_Record_EquipSeat + gamePlayerNode.m_iUserID, "606");
                else
                    PlayerPrefs.SetString(name_Record_EquipSeat + BY_GlobalData.m_iUserId, "606");
                // The key uses the game node's own user id when present, otherwise
                // BY_GlobalData.m_iUserId. LoadEquipSeat reads with BY_GlobalData.m_iUserId, so it
                // finds the record only when both ids agree.
                PlayerPrefs.Save();

                //直接装备炮底
                if (gamePlayerNode != null)
                {
                    // The seat is applied immediately only when a game node exists. The message
                    // carries the fish child key from the global params, which must be a
                    // BY_GameGlobalParam.
                    gamePlayerNode.m_iGunBasePropId = 606;
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("ChangeSelfGunSeat", string.Empty, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                }
               
                // Both equip and close only hide the panel; it stays loaded.
                HideUI();
            }
            else if(go == close_btn.gameObject){
                HideUI();
            }
        }
        #endregion
        #region 自身逻辑函数处理

        /// <summary>
        /// 載入記錄的砲座佩戴
        /// </summary>
        public static void LoadEquipSeat(){
            // An empty or missing record does nothing. int.Parse would throw on a non-numeric
            // record; the writes in this class store only "606" or an empty string.
            string itemID = PlayerPrefs.GetString(name_Record_EquipSeat + BY_GlobalData.m_iUserId, string.Empty);
            if (!string.IsNullOrEmpty(itemID)){
                int itemIDInt = int.Parse(itemID);
                BY_LbPlayerNode lPlay = GDUtil.myPlay as BY_LbPlayerNode;

                // The record is acted on only when a prop with that id is in m_dicUserProp.
                foreach(PokerCommon.Model.Msg.PropInfoDef propInfo in lPlay.m_dicUserProp.Values){

                    if(propInfo.iPropID == itemIDInt){
                        // The record is cleared only after a request is sent. If the seat is
                        // already equipped, or the prop is not owned, the record stays for the
                        // next call.
                        if(lPlay.m_iEquipGunSeatId != itemIDInt){
                            lPlay.m_iEquipGunSeatId = itemIDInt;
                            BY_LbHttpMsgReq.SendEquipGunSeatReq(itemIDInt);
                            PlayerPrefs.SetString(name_Record_EquipSeat + BY_GlobalData.m_iUserId, string.Empty);
                            PlayerPrefs.Save();
                        }
                        break;
                    }

                }
            }

        }


            
        #endregion
        #region 读取外部图片Lib

        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
                return;

            GameTools.SetPicUISprite(spr_sell_libpic, "by_bbsure_btn_cs", true);
            GameTools.SetPicUISprite(spr_present_libpic, "by_bbsure_btn_send", true);
            GameTools.SetPicUISprite(spr_equipGunSeat_libpic, "by_bbsure_btn_zb", true);
        }
        #endregion
    }
}
