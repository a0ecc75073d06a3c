/*
 * Lists aquarium fish that need attention and tracks whether that list has gained new fish since
 * it was last shown. CheckIsShowSpecialInfo rebuilds the static aq_fishShowList, and the parallel
 * aq_fishStateList, from aq_fishTankList against server time. It returns true when any listed fish
 * id is absent from aq_fishShowList_remember. ShowUI copies the current list into that remember
 * list and draws one row per fish, so a later check fires only for newly due fish.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sdk;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// 特殊事件处理界面
    /// </summary>
    public class UI_ShowSpecialInfo : BY_BasePanel
    {
        private new const string TAG = "UI_ShowSpecialInfo ";

        /// <summary>
        /// 鱼类特殊事件处理
        /// </summary>
        public static List<AQ_Fish> aq_fishTankList = new List<AQ_Fish>();
        public static List<AQ_Fish> aq_fishShowList = new List<AQ_Fish>();
        public static List<int> aq_fishStateList = new List<int>();

        //上次的显示
        public static List<AQ_Fish> aq_fishShowList_remember = new List<AQ_Fish>();
        //检测是否显示更新
        public static bool CheckIsShowSpecialInfo()
        {
            // While the special button is off, nothing is recomputed and the lists keep their
            // previous contents.
            if (!BY_AwardPoolPanel.isShowSpecialBtn)
                return false;
            long curTime = BY_GlobalData.GetServerTime();

            aq_fishShowList.Clear();
            aq_fishStateList.Clear();

            for (int i = 0; i < aq_fishTankList.Count; i++)
            {
                AQ_Fish fish = aq_fishTankList[i];

                long dtProduce = fish.nextProduceTime - curTime;
                long dtSick = fish.nextSickTime - curTime;
                // States: 0 means production is due, 1 sickness is due, 2 both; a fish with
                // neither time reached is left out. For example, at server time 1100 a fish with
                // nextProduceTime 1000 and nextSickTime 1200 gets state 0.
                if (dtProduce <= 0 && dtSick <= 0)
                {
                    aq_fishStateList.Add(2);aq_fishShowList.Add(fish);
                }
                else if (dtProduce <= 0)
                {
                    aq_fishStateList.Add(0);aq_fishShowList.Add(fish);
                }
                else if (dtSick <= 0)
                {
                    aq_fishStateList.Add(1);aq_fishShowList.Add(fish);
                }
            }
            // Compares by fish id rather than by reference. If every listed id was already
            // remembered, including when the list is empty, the result is false.
            for (int 新 = 0; 新 < aq_fishShowList.Count; 新++)
            {
                bool isHas = false;
                for (int 旧 = 0; 旧 < aq_fishShowList_remember.Count; 旧++)
                {
                    if (aq_fishShowList[新].id == aq_fishShowList_remember[旧].id)
                    {
                        isHas = true;
                        break;
                    }
                }
                if (!isHas)
                {
                    return true;
                }
            }
            return false;
        }


        #region 变量
        public static UI_ShowSpecialInfo self;

        public UIButton btn_close;

        public UISprite spr_Clone;
        /// <summary>
        /// 列表
        /// </summary>
        public UIScrollView listView;
        /// <summary>
        /// 滚动区域
        /// </summary>
        public Transform table;

        public UISprite spr_Top_libpic;
        public UISprite spr_font_enter;
        public List<GameObject> btnList = new List<GameObject>();
        #endregion
        #region 基础函数
        public override void Awake()
        {
            isUserFieldValueNew = true;
            self = this;
            base.Awake();
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();

            self = null;
        }

        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);
            // Looks up the enter-button label inside the template row on each show, so
            // LabReadMoreFormLib can set its sprite before the row is cloned.
            spr_font_enter = this.transform.FindChild("spr_Clone/btn_enter/spr_font_enter").GetComponent<UISprite>();

            LabReadMoreFormLib();

            //把上次显示的数据记录下来
            aq_fishShowList_remember.Clear();
            // Snapshot of what is being shown, used by the next CheckIsShowSpecialInfo.
            for (int i = 0; i < aq_fishShowList.Count; i++)
            {
                aq_fishShowList_remember.Add(aq_fishShowList[i]);
            }

            // Puts the scroll list one depth above this panel so the rows draw over it.
            listView.GetComponent<UIPanel>().depth = gameObject.GetComponent<UIPanel>().depth + 1;
            // Removes the rows from the previous show before rebuilding; btnList is cleared to
            // match.
            Sdk.Tools.DestroyChild(table);
            btnList.Clear();

            Vector3 v3 = Vector3.zero;

            for (int i = 0; i < aq_fishShowList.Count; i++)
            {
                // Rows stack downward 100 units apart, so row 2 sits at y -200.
                v3.y = -i * 100;

                GameObject go = Sdk.Tools.Instantiate(spr_Clone.gameObject, table, v3, Vector3.one);
                go.SetActive(true);
                UISprite spr_icon = go.transform.FindChild("spr_icon").GetComponent<UISprite>();
                UILabel lab_info = go.transform.FindChild("lab_info").GetComponent<UILabel>();
                GameObject btn_enter = go.transform.FindChild("btn_enter").gameObject;

                GameTools.SetPicUISprite(spr_icon, aq_fishShowList[i].fishCof.GetFishIconName(), true);
                // States and fish are filled in parallel, so this guard normally passes. State 2
                // shows both the hungry and the ill text, one per line.
                if (i < aq_fishStateList.Count)
                {
                    if (aq_fishStateList[i] == 0)
                    {
                        lab_info.text = TextLib.GetText("fish_state_hungry", new object[] {
                            aq_fishShowList[i].fishCof.GetFishName()
                        });
                    }
                    else if (aq_fishStateList[i] == 1)
                    {
                        lab_info.text = TextLib.GetText("fish_state_ill", new object[] {
                            aq_fishShowList[i].fishCof.GetFishName()
                        });
                    }
                    else
                    {
                        lab_info.text = TextLib.GetText("fish_state_hungry", new object[] {
                            aq_fishShowList[i].fishCof.GetFishName()
                        }) + "\n" +
                        TextLib.GetText("fish_state_ill", new object[] {
                            aq_fishShowList[i].fishCof.GetFishName()
                        });
                    }
                }

                AddClick(btn_enter);
                btnList.Add(btn_enter);
            }

            // Springs the scroll view to a fixed offset after the rows are built.
            SpringPanel.Begin(listView.gameObject, new Vector3(0, -18, 0), 100);
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name);

            if (btn_close.gameObject == go)
            {
                // Clearing the flag makes CheckIsShowSpecialInfo return false. The award-pool
                // panel's ShowSpecialByCoundDown is then invoked by name after
                // showSpecialBtn_coundDown seconds.
                BY_AwardPoolPanel.isShowSpecialBtn = false;
                BY_UIMediator.Instance.m_awardPoolPanel.match_spr.gameObject.SetActive(false);

                BY_UIMediator.Instance.m_awardPoolPanel.Invoke("ShowSpecialByCoundDown", BY_AwardPoolPanel.showSpecialBtn_coundDown);

                // The panel is only hidden, so self stays set.
                UIManager.HideUI(UI_Id.UIId_ShowSpecialInfo);

                return;
            }

            for (int i = 0; i < btnList.Count; i++)
            {
                // Every row leads to the same place, open type 2 and a return to the lobby; which
                // row was clicked is not used.
                if (go == btnList[i])
                {
                    EnterLobby.SetOpenType(2);
                    BY_GameMain.self.ReturnLobby();

                    break;
                }
            }
        }

       
                   
        #endregion
        #region 读取外部图片Lib

        private void LabReadMoreFormLib()
        {
            if (!isReadFromLib)
                return;

            GameTools.SetPicUISprite(spr_Top_libpic, "by_hd_xxzs", true);
            GameTools.SetPicUISprite(spr_font_enter, "by_hd_tz", true);
        }
        #endregion
    }
}
