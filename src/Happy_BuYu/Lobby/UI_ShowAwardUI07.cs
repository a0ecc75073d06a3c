/*
 * Shows the prizes from a NiuDan or Dice source. Up to four prizes form one centered row, and more
 * fill a four-column grid. Item slots are cloned from a hidden template and reused by index on
 * later showings. ShowUI caches the lobby player node, places the OK and Share buttons by source
 * and builds the list, and the OK and Share clicks are ignored until that list is built. HideUI
 * calls back to UI_NiudanRank or UI_FactionDice if either is visible, handing the dice panel the
 * player's current fish coin count.
 */
using Happy_BuYu;
using Happy_BuYu.UITool;
using PokerCommon.Music;
using Sdk;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    public class UI_ShowAwardUI07 : BY_BasePanel
    {
        private const string TAG = "UI_ShowAwardUI07 ";
        public static UI_ShowAwardUI07 self = null;

        public UIButton btn_Ok;
        public UIButton btn_Share;
        private GameObject collision;

        public enum FromType
        {

            FromType_NiuDan = 0,
            FromType_Dice = 1
        }

        /// <summary>
        /// Each list_Award row is [itemId, count]; InitAwardList skips rows with a negative id.
        /// </summary>
        public struct ExParam
        {
            public int[][] list_Award;
            public FromType fromType;
        }

        public ExParam curExParam;

        public Transform parent_Item;
        public GameObject clone_Item;
        /// <summary>
        /// Slot pool kept across showings; HideUI only deactivates its entries.
        /// </summary>
        public List<GameObject> list_Item;

        public UISprite spr_obtain, Ok_spr;

        private BY_LbPlayerNode lobbyPlayerNode;

        /// <summary>
        /// Set in ShowUI and cleared by finishPlay at the end of InitAwardList; while it is true,
        /// OK and Share clicks do nothing. A showing with no payload or no award list therefore
        /// leaves both buttons inert.
        /// </summary>
        private bool isPlayAni;

        public override void Awake()
        {
            self = this;
            base.Awake();
            list_Item = new List<GameObject>();
        }

        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);

            if (UI_NiudanRank.self != null && UI_NiudanRank.self.gameObject.activeSelf)
            {
                UI_NiudanRank.self.CallBack();
            }
            if (UI_FactionDice.self != null && UI_FactionDice.self.gameObject.activeSelf)
            {
                // Reads the lobbyPlayerNode cached by ShowUI, so a showing must come before this
                // call.
                UI_FactionDice.self.SetMoneyEtc(6, lobbyPlayerNode.fishCoin);
                UI_FactionDice.self.showFishCoinScale();
            }

            for (int i = 0; list_Item != null && i < list_Item.Count; i++)
            {
                list_Item[i].SetActive(false);
            }
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            lobbyPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            isPlayAni = true;

            FindObj();
            if (objEx != null)
            {
                curExParam = (ExParam)objEx;

                // Dice results place OK and Share side by side at x = -200 and 200; other sources
                // center OK and hide Share.
                if (curExParam.fromType == FromType.FromType_Dice)
                {
                    btn_Ok.transform.localPosition = new Vector3(-200, -250, 0);
                    btn_Share.transform.localPosition = new Vector3(200, -250, 0);
                    btn_Share.gameObject.SetActive(true);
                }
                else
                {
                    btn_Ok.transform.localPosition = new Vector3(0, -250, 0);
                    btn_Share.gameObject.SetActive(false);
                }

                InitAwardList();
            }
            gameObject.SetActive(true);
            PlayUIOpenVClose(0);
        }

        protected override void OnClick(GameObject go)
        {
            if (!isPlayAni && go == btn_Ok.gameObject)
            {
                HideUI();
            }
            else if (!isPlayAni && go == btn_Share.gameObject)
            {
                // 功能禁用；
                if (GameSet.shareOpen == 0)
                {
                    string textAlert = TextLib.GetText("alert_814");
                    BY_AlertPanel.m_instance.Display(textAlert, null, null, false, null, 10);
                    // Returns without hiding, so the popup stays open under the alert.
                    return;
                }

                // The popup closes first, then the dice panel, if it is visible, sets up its share
                // screen.
                HideUI();

                if (UI_FactionDice.self != null && UI_FactionDice.self.gameObject.activeSelf)
                {
                    UI_FactionDice.self.SetDiceShareScreen();
                }
            }
        }

        private void InitAwardList()
        {
            if (curExParam.list_Award != null)
            {
                for (int i = 0; i < curExParam.list_Award.Length; i++)
                {
                    // A skipped row still uses up its index i, so positions and pool indices
                    // follow each row's place in the full list.
                    if (curExParam.list_Award[i][0] >= 0)
                    {
                        Vector3 pos = Vector3.zero;
                        // Up to four prizes form one centered row 200 apart, e.g. four prizes at x
                        // = -300, -100, 100 and 300. More prizes use four columns 200 apart and
                        // rows 190 apart; for example, i = 5 falls in column 1, row 1, at x =
                        // -100, y = -100.
                        if (curExParam.list_Award.Length <= 4)
                        {
                            pos.x = -100 * (curExParam.list_Award.Length - 1) + 200 * i;
                            pos.y = 10;
                        }
                        else
                        {
                            pos.x = -300 + 200 * (i % 4);
                            pos.y = 90 - (i / 4) * 190;
                        }
                        if (i < list_Item.Count)
                        {
                            SetItemObj(list_Item[i], curExParam.list_Award[i], pos, i);
                        }
                        else
                        {
                            GameObject obj = Tools.Instantiate(clone_Item, parent_Item, pos);
                            list_Item.Add(obj);
                            SetItemObj(obj, curExParam.list_Award[i], pos, i);
                        }
                    }
                }
                // Unblocks the buttons as soon as the slots are set up, without waiting for the
                // items' Delay timings.
                finishPlay();
                MusicManage.PlayMusicByNum("goldbag1", -1);
            }
        }
        /// <summary>
        /// Sets up one slot from [id, count]. Ids below 99999 show the icon and count. Ids from
        /// 1000 to 1999 replace the count with the spr_limitTime marker and the name sprite from
        /// the special gun profile. Ids of 99999 and above hide both icon and count. The prop type
        /// then decides the debris backdrop and icon scale, and the reveal is staggered by index.
        /// </summary>
        private void SetItemObj(GameObject ItemObj, int[] propInfo, Vector3 pos, int index)
        {
            if (ItemObj == null || propInfo == null)
            {
                return;
            }

            UISprite spr_icon = ItemObj.transform.FindChild("spr_Icon").GetComponent<UISprite>();
            GameObject spr_icon_back = ItemObj.transform.FindChild("spr_Debris").gameObject;
            UILabel lb_Count = ItemObj.transform.FindChild("lb_Count").GetComponent<UILabel>();
            UILabel lab_itemCount = ItemObj.transform.FindChild("lab_itemCount").GetComponent<UILabel>();
            UISprite lb_Count2 = ItemObj.transform.FindChild("spr_limitTime").GetComponent<UISprite>();
            UISprite spr_hour = ItemObj.transform.FindChild("lb_Count/spr_hour").GetComponent<UISprite>();
            UISprite spr_propName = ItemObj.transform.FindChild("spr_propName").GetComponent<UISprite>();

            if (propInfo[0] < 99999)
            {
                spr_icon.gameObject.SetActive(true);
                lb_Count.gameObject.SetActive(true);
                GameTools.SetGoodsIconUISprite(spr_icon, propInfo[0], true);
                lb_Count.text = propInfo[1].ToString();

                // 炫装
                if (propInfo[0] >= 1000 && propInfo[0] < 2000)
                {
                    // 倒计时
                    lb_Count2.gameObject.SetActive(true);

                    spr_propName.gameObject.SetActive(true);
                    GlobalVO.SpecialGunAttribute attribute = GlobalVO.BY_SpecialGunProfiles.GetEquipmentBaseAtt(propInfo[0]);
                    GameTools.SetPicUISprite(spr_propName, attribute.name_IconName);

                    lb_Count.gameObject.SetActive(false);
                }
                else
                {
                    lb_Count2.gameObject.SetActive(false);
                    spr_hour.gameObject.SetActive(false);
                    spr_propName.gameObject.SetActive(false);

                    lb_Count.gameObject.SetActive(true);
                }
            }
            else
            {
                spr_icon.gameObject.SetActive(false);
                lb_Count.gameObject.SetActive(false);
            }
            if (propInfo[0] == 0 || propInfo[0] == 99999)
            {
                lab_itemCount.gameObject.SetActive(false);
            }
            else
            {
                lab_itemCount.gameObject.SetActive(false);
            }

            spr_icon.MakePixelPerfect();

            // Prop type 5 shows the spr_Debris backdrop behind the icon.
            if (GlobalVO.BY_PropManage.GetPropType(propInfo[0]) == 5)
            {
                spr_icon_back.gameObject.SetActive(true);
            } else
            {
                spr_icon_back.gameObject.SetActive(false);
            }

            // After MakePixelPerfect sets the base size, id 6 and all types other than 0 and -1
            // keep full scale, while types 0 and -1 shrink to 0.7.
            if (propInfo[0] == 6)
            {
                spr_icon.transform.localScale = Vector3.one * 1F;
            }
            else if (GlobalVO.BY_PropManage.GetPropType(propInfo[0]) == 0 || GlobalVO.BY_PropManage.GetPropType(propInfo[0]) == -1)
                spr_icon.transform.localScale = Vector3.one * 0.7F;
            else
                spr_icon.transform.localScale = Vector3.one * 1F;

            Delay delay = ItemObj.GetComponent<Delay>();
            if (delay != null)
            {
                // Slot 0 waits 0.3 s and slot 3 waits 0.6 s; the delay is skipped when the slot
                // has no Delay component.
                delay.delayTime = 0.3f + index * 0.1f;
            }

            ItemObj.transform.localPosition = pos;
            ItemObj.SetActive(true);
        }

        private void finishPlay()
        {
            isPlayAni = false;
        }

        /// <summary>
        /// Runs its lookups once; a set clone_Item means the collision area, template and parent
        /// have already been found.
        /// </summary>
        private void FindObj()
        {
            if (clone_Item != null)
            {
                return;
            }
            collision = transform.FindChild("collision").gameObject;
            AddClick(collision);
            LabReadMoreFormLib();

            clone_Item = transform.FindChild("item_Clone").gameObject;
            // The template stays hidden, and its clones are placed under itemShow.
            clone_Item.SetActive(false);

            parent_Item = transform.FindChild("itemShow");
        }

        /// <summary>
        /// When isReadFromLib is set, the title and OK sprites are replaced with named library
        /// pictures.
        /// </summary>
        private void LabReadMoreFormLib()
        {
            if(!isReadFromLib) return;

            GameTools.SetPicUISprite(spr_obtain, "by_gxnhd");
            GameTools.SetPicUISprite(Ok_spr, "zs_ui_queding");
        }
    }
}
