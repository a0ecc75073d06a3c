/*
 * Displays a row of reward icons described by an ExParam and routes the OK and try-again clicks
 * according to where the reward came from. ShowUI stores the parameter, sets button layout and
 * panel depth for the source, and calls InitAwardList. InitAwardList places the icons and an
 * optional score icon, then clears isPlayAni after 2 seconds, or at once for customised
 * activities. Until then, OnClick ignores every click. Icon objects are cloned from clone_Item on
 * first need and kept in list_Item across shows. Surplus icons are hidden at the end of each
 * layout, and all of them are hidden by HideUI.
 */
using UnityEngine;
using System.Collections.Generic;
using PokerCommon.Music;
using Happy_BuYu.Miner;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
    public class UI_ShowAwardUI04 : Happy_BuYu.UITool.BY_BasePanel
    {
        private const string TAG = "UI_ShowAwardUI04 ";
        /// <summary>领取按钮</summary>
        public UIButton btn_Ok;
        /// <summary>碰撞体</summary>
        private GameObject collision;
        /// <summary>记录参数信息</summary>
        public ExParam curExParam;
        /// <summary>展示图标的父物体</summary>
        public Transform parent_Item;
        /// <summary>物品克隆的图片</summary>
        public GameObject clone_Item;
        /// <summary>物品列表</summary>
        public List<GameObject> list_Item;
        /// <summary>
        /// Static handle set in Awake and cleared in DestroyUI.
        /// </summary>
        public static UI_ShowAwardUI04 self = null;
        //图片展示
        public UISprite spr_obtain;
        /// <summary>
        /// Along with spr_obtain, receives the text-library sprite in LabReadMoreFormLib.
        /// </summary>
        public UISprite Ok_spr;
        /// <summary>再试一次按钮</summary>
        public UIButton btn_TryAgain;
        /// <summary>
        /// True from the start of ShowUI until finishPlay runs. While it is true, OnClick returns
        /// immediately, so neither button acts during the opening animation.
        /// </summary>
        private bool isPlayAni;//记录是否正在播放动画
        /// <summary>
        /// ShowUI resets this to false whenever a parameter is passed.
        /// </summary>
        public static bool isShareZone = false;//判断是否从分享界面发过来的挖矿数据请求

        public override void Awake()
        {
            self = this;
            base.Awake();
            //初始化参数池
            list_Item = new List<GameObject>();
        }

        /// <summary>
        /// 刷新UI，隐藏UI
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            this.gameObject.SetActive(false);
            // Pooled icons are only deactivated here, not destroyed, so the next show can reuse
            // them.
            if (list_Item != null)
            {
                for (int i = 0; i < list_Item.Count; i++)
                {
                    list_Item[i].SetActive(false);
                }
            }
            // curExParam is a struct, so before any parameter is stored it holds default values
            // with fromType 0 (GolderMiner), and this check is false. The aquarium guide is
            // rechecked only for fish-sale rewards that request it, and this requires
            // AQ_FishGuideUI.self to be non-null.
            if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_AquariumFish && curExParam.isCheckAqUI) //界面检测
            {
                AQ_FishGuideUI.self.checkAquariumPopUI();
            }
        }

        /// <summary>摧毁UI</summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        /// <summary>显示UI之前做一些数据处理操作</summary>
        public override void ShowUI(object objEx)
        {
            // Set before anything else so clicks are blocked until InitAwardList schedules
            // finishPlay.
            isPlayAni = true; //正在播放动画
            // FindObj does its lookups only on the first show, while clone_Item is still null.
            FindObj();
           
            if (objEx != null)
            {
                curExParam = (ExParam)objEx;
                isShareZone = false;
                // Double-miner rewards show the try-again button, shift OK to x = -130, and raise
                // this panel 10 above the miner base panel so it draws on top of it.
                if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_DoubleMiner)
                {
                    //设置
                     btn_TryAgain.gameObject.SetActive(true);
                     Vector3 vPosi = btn_Ok.transform.localPosition;
                    vPosi.x = -130;
                    btn_Ok.transform.localPosition = vPosi;


                    //层级
                    GetComponent<UIPanel>().depth = UI_MinerBase.GetInstance().gameObject.GetComponent<UIPanel>().depth + 10;
                }
                else if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_FisherySeekTreasure || curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_FisheryMourre)
                {
                    // Seek-treasure and mourre rewards reuse the try-again button with a different
                    // label sprite. They also shift OK to -130 but leave the panel depth
                    // unchanged.
                    UISprite sprText = btn_TryAgain.transform.FindChild("Ok_spr").GetComponent<UISprite>();
                    sprText.spriteName = "by_kg_cccg_btn_xt_";
                    sprText.MakePixelPerfect();

                    btn_TryAgain.gameObject.SetActive(true);
                    Vector3 vPosi = btn_Ok.transform.localPosition;
                    vPosi.x = -130;
                    btn_Ok.transform.localPosition = vPosi;
                }
                else
                {
                    btn_TryAgain.gameObject.SetActive(false);
                    Vector3 vPosi = btn_Ok.transform.localPosition;
                    vPosi.x = 0;
                    btn_Ok.transform.localPosition = vPosi;

                    // Every other source centres OK, hides try-again, and sits 3 above the ranking
                    // panel, so UI_RankingPanel.self must exist for these sources.
                    GetComponent<UIPanel>().depth = UI_RankingPanel.self.gameObject.GetComponent<UIPanel>().depth + 3;
                  }
                // Icons are laid out only when a new parameter arrives. With a null objEx, the
                // previous layout and curExParam are kept.
                InitAwardList();
            }
            
            this.gameObject.SetActive(true);
            PlayUIOpenVClose();

            // Runs on every show, whatever the source or parameter.
            AQ_FishGuideUI.IsGetReward = true; //获取奖励成功，可以继续鱼类鼓励
            if (AQ_FishGuideUI.self != null)
            {
                AQ_FishGuideUI.self.check_collision.SetActive(false);
            }
        }

        protected override void OnClick(GameObject go)
        {
            if (isPlayAni == true)//正在播放动画
            {
                return;
            }
            if (go == this.btn_Ok.gameObject)//领取按钮
            {
                // The gold-miner path opens the win screen on success, passing whether
                // refreshCount equals 2, or the fail screen on timeout. For any other result type,
                // only the destroy below happens.
                if (curExParam.fromType == FromType.FromType_GolderMiner) //金币矿工界面
                {
                    if (UI_MinerResult.self.resultType == UI_MinerResult.ResultType.TYPE_SUCCESS)//成功
                    {
                        UI_MinerWin.ShowUI(UI_MinerMap.self.refreshCount == 2);
                    }
                    else if (UI_MinerResult.self.resultType == UI_MinerResult.ResultType.TYPE_TIMEOVER)//失败
                    {
                        UI_MinerFail.ShowUI();
                    }
                }
                else if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_DoubleMiner) // 双人挖矿界面
                {
                    BY_MinerGame.ModeExitShowUI(2);//回到开始详情界面
                    UIManager.OpenUI(UI_Id.UIId_MinerModeSelect);
                }
                else if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_FisherySeekTreasure) //捕鱼寻宝返回奖励
                {
                    GetAwardOnSeekTreasure();
                }
                else if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_FisheryMourre) //比猜机奖励界面
                {
                    GetAwardOnMourre();
                }
                else if (curExParam.fromType == FromType.FromType_GrandPrix)//大奖赛领取时有抛物线
                {
                    // Grand-prix rewards are replayed as a flying gold effect at the local
                    // player's seat. The amount comes from the count of the first award entry, so
                    // list_Award must hold at least one entry.
                    BY_GamePlayerNode myPlayerNode = GDUtil.myPlay as BY_GamePlayerNode;
                    PropGeneralInfo info = BY_GameContain.Instance().GetIdlePropGeneral();
                    info.iPos = myPlayerNode.m_iTableNumExtra;
                    info.position = Vector3.zero;
                    info.iPropId = 1;
                    info.iPropNum = curExParam.list_Award[0][1];
                    info.iBetValue = 1;
                    info.iShotId = 600;
                    info.m_bFountain = true;
                    info.m_bDisplayGoldNum = true;
                    info.m_iExtraData = 0;
                    info.m_bIsDelayShow = false;
                    info.iFishType = -1;
                    BY_GameContain.Instance().AddPropGeneralInfo(info);
                }
                // Every OK path, including sources with no branch above, destroys this panel after
                // its source-specific step.
                UIManager.DestroyUI(this.Num); //摧毁自己  
            }
            else if (go == btn_TryAgain.gameObject)//再试一次按钮
            {
                if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_FisherySeekTreasure)//捕鱼寻宝
                {
                    if (Fishery.UI_SeekTreasure.self != null)
                    {
                        // With sharing switched off, only the alert appears and this panel stays
                        // open, so the player can still press OK.
                        if(GameSet.shareOpen == 0) //游戏分享开关
                        {
                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"));
                        }
                        else
                        {
                            // The share panel gets five values: 15, baseMoney, TotalMoney minus
                            // baseMoney, boxes left (MaxOpenBoxNum minus btn_BaoXiang_count), and
                            // MaxOpenBoxNum. For example, 10 max and 3 opened sends 7 and 10. The
                            // reward is then settled and this panel destroyed.
                            UIManager.OpenUI(UI_Id.UIId_GameShare, new int[5] { 15,
                                               Fishery.UI_SeekTreasure.self.baseMoney, Fishery.UI_SeekTreasure.self.TotalMoney - Fishery.UI_SeekTreasure.self.baseMoney,
                                               Fishery.UI_SeekTreasure.self.MaxOpenBoxNum - Fishery.UI_SeekTreasure.self.btn_BaoXiang_count,
                                               Fishery.UI_SeekTreasure.self.MaxOpenBoxNum }); //游戏分享界面
                            GetAwardOnSeekTreasure(); //领取奖励
                            UIManager.DestroyUI(this.Num);                  
                       }
                    }
                }
                else if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_FisheryMourre)//捕鱼比猜机
                {
                    if (Fishery.UI_Mourre.self != null)
                    {
                        if(GameSet.shareOpen == 0) //游戏分享开关
                        {
                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"));
                        }
                        else
                        {
                            // The mourre variant sends 14, TotalMoney, the guesses left
                            // (fishery_guessMaxNum minus count) and fishery_guessMaxNum, then
                            // settles and closes as above.
                            UIManager.OpenUI(UI_Id.UIId_GameShare, new int[4] { 14,
                                               Fishery.UI_Mourre.self.TotalMoney,Fishery.UI_Mourre.self.fishery_guessMaxNum-Fishery.UI_Mourre.self.count,Fishery.UI_Mourre.self.fishery_guessMaxNum}); //游戏分享界面
                            GetAwardOnMourre(); //领取奖励
                        UIManager.DestroyUI(this.Num);
                    }
                    }
                }
                else
                {
                    // Any other source is treated as double mining. While gameCount is below
                    // maxMatch, the player goes back to matching. Otherwise the player returns to
                    // mode select, the matching UI is destroyed, and a message with code "-206" is
                    // sent.
                    if (BY_MinerDoubleData.gameCount < BY_MinerDoubleData.maxMatch)//还有剩余,继续进入随机匹配
                    {
                        BY_MinerGame.ModeExitShowUI(0); 
                        // ModeExitShowUI is called before the matching UI opens, in the same order
                        // as the other exit paths.
                        UIManager.OpenUI(UI_Id.UIId_MinerMatching); //要先换标识
                    }
                    else
                    {
                        BY_MinerGame.ModeExitShowUI(2);
                        UIManager.OpenUI(UI_Id.UIId_MinerModeSelect); //返回双人模式
                        UIManager.DestroyUI(UI_Id.UIId_MinerMatching); //销毁匹配UI
                        InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_712"));//也需要提示今日游戏次数已满
                    }
                    UIManager.DestroyUI(this.Num); //摧毁自己  
                }
            }
        }

        //捕鱼寻宝领取奖励
        public void GetAwardOnSeekTreasure()
        {
            // Flags are checked win first, then lose. Only when neither is set does the game
            // settle through CloseAndGiveUp.
            if (Fishery.UI_SeekTreasure.clearingBtnWin)//赢了清算按钮隐藏
            {
                Fishery.UI_SeekTreasure.self.ClearingBtn();
            }
            else if (Fishery.UI_SeekTreasure.clearingBtnLose)//输了清算按钮隐藏
            {
                Fishery.UI_SeekTreasure.self.ClearingBtnLose();
            }
            else
            {
                Fishery.UI_SeekTreasure.self.CloseAndGiveUp(); //倒计时为0，直接结算、
            }
        }
        //捕鱼比猜机领取奖励,未点击清算按钮再次点击
        public void GetAwardOnMourre()
        {
            // The same pattern as seek treasure, with a tie flag checked between win and lose.
            if (Fishery.UI_Mourre.clearingBtnWin)//赢了清算按钮隐藏
            {
                Fishery.UI_Mourre.self.ClearingBtn();
            }
            else if (Fishery.UI_Mourre.clearingBtnTie)//平局清算按钮隐藏
            {
                Fishery.UI_Mourre.self.ClearingBtnTie();
            }
            else if (Fishery.UI_Mourre.clearingBtnLose)//输了清算按钮隐藏
            {
                Fishery.UI_Mourre.self.ClearingBtnLose();

            }
            else
            {
                Fishery.UI_Mourre.self.CloseGiveUp(); //倒计时为0，直接结算、
            }
        }
        /// <summary>初始化奖励列表</summary>
        private void InitAwardList()
        {
            // Counts only the entries with an amount above zero. The score icon's position and
            // index use this count.
            int awardCount = 0;
            if (curExParam.list_Award != null)
            {
                // dif is 0 when a score icon follows, widening the row by one slot. With 3 awards
                // and no score, x = -90*(3-1) + 180*i gives -180, 0, 180. With a score, x = -270 +
                // 180*i gives -270, -90, 90, and the score lands at +270.
                int dif = 1;
                if (curExParam.addScore > 0)
                {
                    dif = 0;
                }
                for (int i = 0; i < curExParam.list_Award.Length; i++)
                {
                    // An entry with amount 0 is skipped, but its index i still sets the position
                    // of later entries.
                    if (curExParam.list_Award[i][1] > 0)
                    {
                        awardCount++;
                        Vector3 pos = Vector3.zero;
                        pos.x = (-90) * (curExParam.list_Award.Length - dif) + 180 * i;
                        pos.y = 10;
                        // The pool slot matches the array index. A new clone is made only once i
                        // reaches the pool size.
                        if (i < list_Item.Count)
                        {
                            SetItemObj(list_Item[i], curExParam.list_Award[i], pos, i);
                        }
                        else
                        {
                            GameObject g = Sdk.Tools.Instantiate(clone_Item, parent_Item, pos, Vector3.one);
                            list_Item.Add(g);
                            SetItemObj(g, curExParam.list_Award[i], pos, i);
                        }
                    }
                }
                // Customised-activity rewards unlock clicks immediately, while all other sources
                // wait 2 seconds. This happens whether or not list_Award is null.
                if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_CustomizeActivity)
                {
                    finishPlay();
                }
                else
                {
                    Invoke("finishPlay", 2.0f);
                }

                //播放弹出物品播放声音
                MusicManage.PlayMusicByNum("goldbag1");
            }
            else if (curExParam.fromType == UI_ShowAwardUI04.FromType.FromType_CustomizeActivity)
            {
                finishPlay();
            }
            else
            {
                Invoke("finishPlay", 2.0f);
            }

            // The array length, not the shown count, selects the pool slot and the base position
            // for the score icon.
            int awardLength = curExParam.list_Award != null ? curExParam.list_Award.Length : 0;
            // The award array's Length (0 when there is none) positions the score icon. The
            // score icon goes after the awards actually shown.
            if (curExParam.addScore > 0)
            {
                int dif = 1;
                if (awardCount > 0)
                {
                    dif = 0;
                }
                Vector3 pos = Vector3.zero;
                pos.x = (-90) * (awardLength - dif) + 180 * awardCount;
                pos.y = 10;
                // The score icon takes pool slot awardLength, just after the award slots, and is
                // cloned when the pool is not yet that long.
                if (list_Item.Count > awardLength)
                {
                    SetScoreIcon(list_Item[awardLength], curExParam.addScore, pos, awardCount);
                }
                else
                {
                    GameObject g = Sdk.Tools.Instantiate(clone_Item, parent_Item, pos, Vector3.one);
                    list_Item.Add(g);
                    SetScoreIcon(g, curExParam.addScore, pos, awardCount);
                }
            }

            //把剩余的显示图标关闭
            int count = 0;
            // Slots from awardLength, plus 1 when there is a score, onward are hidden. For
            // example, a pool of 5 with 2 awards and a score hides slots 3 and 4.
            if (curExParam.addScore > 0)
            {
                count = 1;
            }
            if (list_Item.Count > awardLength + count)
            {
                for (int i = awardLength + count; i < list_Item.Count; i++)
                {
                    list_Item[i].SetActive(false);
                }
            }
        }

        /// <summary>设置单个物品的显示信息</summary>
        private void SetItemObj(GameObject ItemObj, int[] propInfo, Vector3 pos, int index)
        {
            if (ItemObj == null || propInfo == null)
            {
                return;
            }
            // Each clone needs children named spr_Icon, spr_Debris and lb_Count.
            UISprite spr_Icon = ItemObj.transform.FindChild("spr_Icon").GetComponent<UISprite>();
            GameObject spr_Debris = ItemObj.transform.FindChild("spr_Debris").gameObject;
            UILabel lb_Count = ItemObj.transform.FindChild("lb_Count").GetComponent<UILabel>();
            // Aquarium shop ids are shop entries. Their type selects which table supplies the
            // icon: 1 fish, 2 furniture, 3 item. Other types leave the icon unchanged. Fish-sale
            // ids go straight to the fish table, and all other ids use the goods icon.
            if (curExParam.fromType == FromType.FromType_AquariumShop)
            {
                AQ_ShopCof aqs = AQ_ShopData.GetAqShopData(propInfo[0]);
                if (aqs.type == 1)
                {
                    AQ_FishCof afc = AQ_FishData.GetAQ_FishCofByNum(aqs.itemNum);
                    GameTools.SetPicUISprite(spr_Icon, afc.GetFishIconName());
                }
                else if (aqs.type == 2)
                {
                    AQ_FunitureCof afc = AQ_FunitureData.getFunitureCof(aqs.itemNum);
                    GameTools.SetPicUISprite(spr_Icon, afc.icon);
                }
                else if (aqs.type == 3)
                {
                    AQ_ItemCof afc = AQ_ItemData.getItemCof(aqs.itemNum);
                    GameTools.SetPicUISprite(spr_Icon, afc.icon);
                }
                lb_Count.text = propInfo[1].ToString();
            }
            else if (curExParam.fromType == FromType.FromType_AquariumFish)
            {
                AQ_FishCof afc = AQ_FishData.GetAQ_FishCofByNum(propInfo[0]);
                GameTools.SetPicUISprite(spr_Icon, afc.GetFishIconName());
                lb_Count.text = propInfo[1].ToString();
            }
            else
            {
                GameTools.SetGoodsIconUISprite(spr_Icon, propInfo[0]);
                lb_Count.text = propInfo[1].ToString();
                spr_Icon.MakePixelPerfect();
            }

            //碎片类单独处理
            if (BY_PropManage.GetPropType(propInfo[0]) == 5)
            {
                spr_Debris.gameObject.SetActive(true);
            }
            else
            {
                spr_Debris.gameObject.SetActive(false);
            }
            //显示给的b是均等显示，部分显示会偏大
            if (BY_PropManage.GetPropType(propInfo[0]) == 0)
            {
                if (propInfo[0] == 355 || propInfo[0] == 2)
                {
                    spr_Icon.transform.localScale = Vector3.one * 1.2f;
                }
                else if (propInfo[0] == 311)
                {
                    spr_Icon.transform.localScale = Vector3.one * 0.8f;
                }
                else
                {
                    spr_Icon.transform.localScale = Vector3.one * 0.7f;
                }
            }
            else if(BY_PropManage.GetPropType(propInfo[0]) == 1)
            {
                spr_Icon.transform.localScale = Vector3.one * 0.7f;
            }
            else if (propInfo[0] > 3000)
            {
                spr_Icon.transform.localScale = Vector3.one * 0.7f;
            }
            else
            {
                spr_Icon.transform.localScale = Vector3.one;
            }

            //修改物品展示顺序
            Delay mDelay = ItemObj.GetComponent<Delay>();
            if (mDelay != null)
            {
                // Staggers the pop-in by index, so slot 0 appears at 0.3 s and slot 2 at 0.5 s.
                mDelay.delayTime = 0.3f + index * 0.1f;
            }

            ItemObj.transform.localPosition = pos;
            ItemObj.SetActive(true);
        }

        /// <summary>设置图标完成</summary>
        private void SetScoreIcon(GameObject ItemObj, int score, Vector3 pos, int index)
        {
            if (ItemObj == null)
            {
                return;
            }

            UISprite spr_Icon = ItemObj.transform.FindChild("spr_Icon").GetComponent<UISprite>();
            GameObject spr_Debris = ItemObj.transform.FindChild("spr_Debris").gameObject;
            UILabel lb_Count = ItemObj.transform.FindChild("lb_Count").GetComponent<UILabel>();

            // The score icon always uses the fixed sprite, hides the debris marker and follows the
            // same stagger rule as award items.
            GameTools.SetPicUISprite(spr_Icon, "by_hd_jftb");
            lb_Count.text = score.ToString();
            spr_Icon.MakePixelPerfect();
            spr_Debris.gameObject.SetActive(false);

            //修改物品展示顺序
            Delay mDelay = ItemObj.GetComponent<Delay>();
            if (mDelay != null)
            {
                mDelay.delayTime = 0.3f + index * 0.1f;
            }

            ItemObj.transform.localPosition = pos;
            ItemObj.SetActive(true);
        }

        /// <summary>动画播放完成</summary>
        private void finishPlay()
        {
            // Called by name through Invoke, so renaming it breaks the delayed unlock.
            isPlayAni = false;
        }

        /// <summary>查找那些可以动态查询的Ojb,防止初始化时找不到的情况，显示时再找一次</summary>
        private void FindObj()
        {
            // clone_Item serves as the already-initialised marker. Once it is set, the collision
            // registration and lookups are not repeated.
            if (clone_Item != null)
            {
                return;
            }
            collision = transform.FindChild("collision").gameObject;
            AddClick(collision);
            LabReadMoreFormLib();
            clone_Item = transform.FindChild("item_Clone").gameObject;
            // The template is deactivated so that only its clones appear.
            clone_Item.SetActive(false);
            parent_Item = transform.FindChild("itemShow");
        }

        /// <summary>
        /// 读取标签读取字库
        /// </summary>
        private void LabReadMoreFormLib()
        {
            // When the inherited isReadFromLib flag is false, both sprites keep their scene
            // settings.
            if (!isReadFromLib)
            {
                return;
            }
            GameTools.SetPicUISprite(spr_obtain, "by_gxnhd");//设置图片
            GameTools.SetPicUISprite(Ok_spr, "zs_ui_queding");//设置图片
        }
        /// <summary>
        /// Each list_Award entry is read as [0] = item id and [1] = amount. addScore above 0
        /// appends a score icon. isCheckAqUI matters only for AquariumFish in HideUI.
        /// </summary>
        public struct ExParam
        {
            /// <summary>常规奖励</summary>
            public int[][] list_Award;
            /// <summary>来自哪里</summary>
            public FromType fromType;
            /// <summary>增加的积分</summary>
            public int addScore;
            public bool isCheckAqUI; //是否是可以检测的UI
        }

        /// <summary>
        /// fromType selects the button layout and panel depth in ShowUI, the icon source in
        /// SetItemObj, and the click handling in OnClick.
        /// </summary>
        public enum FromType
        {
            /// <summary>金币矿工</summary>
            FromType_GolderMiner = 0,
            /// <summary>水族馆</summary>
            FromType_AquariumShop = 1, //商城界面
            /// <summary>定制化活动</summary>
            FromType_CustomizeActivity = 2,
            /// <summary>双人挖矿</summary>
            FromType_DoubleMiner = 3, 
            /// <summary>水族馆出售鱼类</summary>
            FromType_AquariumFish = 4,
            /// <summary>捕鱼寻宝</summary>
            FromType_FisherySeekTreasure = 5,
            /// <summary>游戏分享奖励</summary>
            FromType_GameShareAward = 6,
            /// <summary>大奖赛领奖</summary>
            FromType_GrandPrix = 7,
            /// <summary>捕鱼比猜机</summary>
            FromType_FisheryMourre = 8,
        }
    }
}
