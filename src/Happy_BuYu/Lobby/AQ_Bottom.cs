/*
 * Drives the bottom button bar of the aquarium scene. It shows food and medicine counts and
 * red-dot hints, and switches its layout between the player's own tank and a friend's tank. Clicks
 * in OnClick either open other panels through UIManager or send HTTP requests for feeding, curing,
 * stealing and helping friends. The static HandleInfoRes handlers parse the replies, update
 * AQ_Aquarium and the tank fish, and reach this panel through the static self field. That field is
 * assigned at the end of ShowUI and cleared in DestroyUI. A food-drop object is created under the
 * tank's fish container on the first ShowUI, played by feedFishFood when a feed reply arrives, and
 * destroyed in DestroyUI.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model;
using PokerCommon.Model.Msg;
using PokerCommon.Music;
using PokerCommon.Util;
using Sdk;
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu;

namespace Happy_BuYu.Lobby
{
    public class AQ_Bottom : BY_BasePanel
    {
        //--------------------------------------------------------------------
        //  控件
        //--------------------------------------------------------------------
        private const string TAG = "AQ_Bottom ";
        /// <summary>
        /// Static handle used by the reply handlers below, which have no instance of their own.
        /// </summary>
        public static AQ_Bottom self = null;
        private const string pfbName = "AQ_Bottom";
        // Camera
        public Camera gameCamera;

        // Sprite
        public GameObject back_bar_spr;

        // 按钮
        public UIButton btn_Shop;
        public UIButton btn_Storage;
        public UIButton btn_visite_info;
        public TweenScale visiteInfoTween;
        public UIButton btn_Share;
        public UIButton today_obtain;

        public UIButton btn_cure;               // 治疗&清理
        public UIButton btn_feed;               // 喂食箱

        public UIButton btn_invite;             // 好友邀请
        public UIButton btn_addfriend;          // 加好友
        public UIButton btn_home;               // 回家

        public UISprite spr_font_cure;
        public UISprite spr_font_feed;

        public UILabel drug_num_lab;
        public UILabel food_num_lab;
        public UILabel fish_capacity_lab;
        public UILabel funiture_capacity_lab;

        public UISprite spr_btn_feed;
        public Transform feedTransform;
        /// <summary>
        /// Animation on the first child of the food-drop object; ShowUI fetches it each time it
        /// runs.
        /// </summary>
        private Animation feedAnim;
        public UITexture aq_tex_RoleHead;
        public UISprite visite_info_font_spr;

        public UISprite shop_red_point;
        public UISprite visit_red_point;
        public UISprite store_red_point;

        public UILabel store_hint_label;

        //判断是否显示兑换商品的标记
        public static bool IsHintExchange = false;

        public override void Awake()
        {
            base.Awake();
            btn_Share.gameObject.SetActive(true);
        }

        /// <summary>
        /// Besides calling the base, ShowUI builds the food-drop object if needed, refreshes the
        /// storage hint, restarts the visitor tween and sets the visitor red dot. Only then does it
        /// publish this instance through self.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);

            // The food-drop object is parented to the tank's fish container rather than to this
            // panel. Its layer is copied from that container so the camera rendering the fish also
            // renders the food. It is created only once and kept while feedTransform holds it.
            if (feedTransform == null) {
                GameObject feedIns = Tools.makeInstance("BY/SGamePrefab/Aquarium/item/2201", AQ_GameMain.self.fishContain.transform);
                Tools.setLayerRecursively(feedIns, AQ_GameMain.self.fishContain.layer);
                feedIns.SetActive(false);
                this.feedTransform = feedIns.transform;
            }
            back_bar_spr = this.transform.FindChild("back_bar_spr").gameObject;
            this.feedAnim = feedTransform.GetChild(0).GetComponent<Animation>();

            // The camera is looked up by the food object's layer, so this depends on the layer set
            // above.
            if (gameCamera == null)
            {
                gameCamera = NGUITools.FindCameraForLayer(feedTransform.gameObject.layer);
            }
            feedTransform.gameObject.SetActive(false);

            // Runs before self is assigned, so SetStoreRedPoint here acts on this instance
            // directly.
            checkHintStorage();

            // 访问提示动画
            this.visiteInfoTween = this.btn_visite_info.gameObject.GetComponent<TweenScale>();
            // Resetting before enabling makes the scale tween replay from its start each time the
            // panel is shown.
            this.visiteInfoTween.ResetToBeginning();
            this.visiteInfoTween.enabled = true;

            if(AQ_Aquarium.IsNoticeRecord){
                this.SetVisitorRedPoint( true );
            }else{
                this.SetVisitorRedPoint( false );
            }
            aq_tex_RoleHead.mainTexture = UI_Lb_Top.self.tex_RoleHead.mainTexture;
            self = this;
        }

        /// <summary>
        /// Shows the exchange hint when any exchange entry in AQ_ShopData.shopExchangeList is
        /// already affordable. Once IsHintExchange is true the static flag stops any further scan.
        /// Nothing in this file sets it back to false.
        /// </summary>
        public void checkHintStorage()
        {
            if (!IsHintExchange)
            {
                bool isHint = false;
                BY_LbPlayerNode player = (BY_LbPlayerNode)PokerCommon.Util.GDUtil.myPlay;
                for (int j = 0; j < AQ_ShopData.shopExchangeList.Count; j++)
                {
                    AQ_ShopCof shopExData = AQ_ShopData.shopExchangeList[j];
                    // Each exchange entry stores the required prop id in cardList[0] and the
                    // required count in cardList[1].
                    int buyType = shopExData.cardList[0];
                    int needCardNum = shopExData.cardList[1];
                    int curNum = 0;
                    if (player.m_dicUserProp.ContainsKey(buyType))
                    {
                        PropInfoDef prop = player.m_dicUserProp[buyType];
                        if (prop != null)
                        {
                            curNum = prop.iPropNum;
                        }
                    }
                    // For example, cardList {5, 3} with the player holding 4 of prop 5 gives 4 >=
                    // 3. The hint is raised and the scan stops at that first match; a missing or
                    // null prop counts as 0.
                    if (curNum >= needCardNum)
                    {
                        isHint = true;
                        break;
                    }
                }
                if (isHint)
                {
                    IsHintExchange = true;
                    AQ_Storage.isTabPokedexRedPoint = true;
                    SetStoreRedPoint(3);
                }
            }
        }

        // 设置水族箱的类型
        public void setAquariumType(BYGameFriend friend)
        {
            // Feeding state and any visible food drop are cleared first, so a layout switch never
            // leaves food on screen.
            AQ_Tank.self.SetFeedState(false);
            this.feedTransform.gameObject.SetActive( false);
            Vector3 pos = btn_cure.transform.localPosition;
            // A null friend means the player's own tank: the full shop, storage, share, feed and
            // cure set is shown, and the cure button moves back to its own-tank spot.
            if (friend == null)
            {
                back_bar_spr.SetActive(true);
                btn_cure.transform.localPosition = new Vector3(50f, 75f, 0f);
                btn_visite_info.gameObject.SetActive(true);
                btn_Shop.gameObject.SetActive(true);
                btn_Storage.gameObject.SetActive(true);
                btn_Share.gameObject.SetActive(true);
                btn_cure.gameObject.SetActive(true);
                btn_feed.gameObject.SetActive(true);
                today_obtain.gameObject.SetActive(true);

                btn_addfriend.gameObject.SetActive(false);
                btn_invite.gameObject.SetActive(true);
                btn_home.gameObject.SetActive(false);
            }
            else
            {
                back_bar_spr.SetActive(false);
                // Recommended strangers get only the add-friend button. Other friends get the cure
                // button, moved to (380, 65), but not feed. Every friend view hides the shop,
                // storage, share and invite buttons and shows the home button.
                if (friend.friendType == BYGameFriend.BYGameFriendType.Type_Recommend)
                {
                    btn_addfriend.gameObject.SetActive(true);
                    btn_cure.gameObject.SetActive(false);
                    btn_feed.gameObject.SetActive(false);
                }
                else
                {
                    btn_cure.transform.localPosition = new Vector3(380f, 65f, 0f);
                    btn_cure.gameObject.SetActive(true);
                    btn_feed.gameObject.SetActive(false);
                    btn_addfriend.gameObject.SetActive(false);
                }

                today_obtain.gameObject.SetActive(false);
                btn_Shop.gameObject.SetActive(false);
                btn_Storage.gameObject.SetActive(false);
                btn_Share.gameObject.SetActive(false);
                btn_invite.gameObject.SetActive(false);
                btn_home.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Hides the food drop. feedFishFood schedules it by name through Invoke, so the method
        /// name must stay as it is.
        /// </summary>
        public void displayFeedTransform()
        {
            if (feedTransform != null)
            {
                feedTransform.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Item 2211 is the one the cure button consumes. A positive count replaces the cure
        /// caption sprite with the number; zero shows the caption instead.
        /// </summary>
        public void SetDrugNum()
        {
            int drugCount = AQ_Aquarium.aquarium.GetItemCount(2211);
            if (drugCount > 0)
            {
                this.drug_num_lab.text = drugCount.ToString();
                this.drug_num_lab.gameObject.SetActive(true);
                this.spr_font_cure.gameObject.SetActive(false);
            }
            else
            {
                this.drug_num_lab.gameObject.SetActive(false);
                this.spr_font_cure.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Same pattern as SetDrugNum, using item 2201, which the feed button consumes.
        /// </summary>
        public void SetFoodNum()
        {
            int foodCount = AQ_Aquarium.aquarium.GetItemCount(2201);
            if (foodCount > 0)
            {
                this.food_num_lab.text = foodCount.ToString();
                this.food_num_lab.gameObject.SetActive(true);
                this.spr_font_feed.gameObject.SetActive(false);
            }
            else
            {
                this.food_num_lab.gameObject.SetActive(false);
                this.spr_font_feed.gameObject.SetActive(true);
            }
        }

        protected override void OnClick(GameObject go)
        {
            if (CPrint.isPrint)
            {
                Debug.Log("AQ_Bottom OnClick() go=" + go.name);
            }

            // Every button below reads AQ_Aquarium.aquarium, so clicks are ignored until it
            // exists.
            if (AQ_Aquarium.aquarium == null)
            {
                return;
            }
            if (go == btn_Shop.gameObject)
            {
                UIManager.OpenUI(UI_Id.UIId_AQ_Shop);
            }
            else if (go == btn_Storage.gameObject)
            {
                UIManager.OpenUI(UI_Id.UIId_AQ_Storage);
            }
            else if (go == btn_feed.gameObject)
            {
                // With no food left, the buy dialog opens for item 2201 instead of sending a
                // request.
                int feedCount = AQ_Aquarium.aquarium.GetItemCount(2201);
                if (feedCount <= 0)
                {
                    AQ_ShopCof tmpShopData = AQ_ShopData.GetItemShopData(2201);
                    UIManager.OpenUI(UI_Id.UIId_AQ_BuyItemUI, tmpShopData);
                    return;
                }    
                
                // State 1 marks fish that need feeding. In the player's own tank a feed request is
                // sent; in an NPC's tank an NPC help request with code 3 is sent.
                if (AQ_Tank.self.HasStateFish(1))
                {
                    if (AQ_Aquarium.aquarium.friend == null)
                    {
                        SendFeedFish();
                    }
                    else if (AQ_Aquarium.aquarium.friend.friendType == BYGameFriend.BYGameFriendType.Type_Npc){
                        AQ_Tank.SendHelpNpcDispose( 3 );
                    }else{
                    }
                }
                else
                {
                    BY_AlertPanel.m_instance.Display("当前无需要喂食的鱼", null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                }
            }
            else if (go == btn_cure.gameObject)
            {
                // Mirrors the feed branch, using item 2211 and fish state 2.
                int drugCount = AQ_Aquarium.aquarium.GetItemCount(2211);
                if (drugCount <= 0)
                {
                    AQ_ShopCof tmpShopData = AQ_ShopData.GetItemShopData(2211);
                    UIManager.OpenUI(UI_Id.UIId_AQ_BuyItemUI, tmpShopData);
                    return;
                }

                if (AQ_Tank.self.HasStateFish(2))
                {
                    if (AQ_Aquarium.aquarium.friend == null)
                    {
                        SendCureFishs();
                    }
                    else if (AQ_Aquarium.aquarium.friend.friendType == BYGameFriend.BYGameFriendType.Type_Npc)
                    {
                        AQ_Tank.SendHelpNpcDispose(2);
                    }
                    else
                    {
                        // Helping a real friend is limited by AQ_Data.aq_assistCeiling. Once
                        // helpFriendCount reaches it, an alert is shown and no request is sent.
                        if (AQ_Aquarium.helpFriendCount >= AQ_Data.aq_assistCeiling)
                        {
                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_632"), null, null, true, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                            return;
                        }
                        SendCureFriendFishes();
                    }
                }
                else
                {
                    BY_AlertPanel.m_instance.Display("当前无需要治疗的鱼", null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                }
            }
            else if (go == btn_home.gameObject)
            {
                //回家要关闭文件信息界面
                if (AQ_FishInfo.self != null)
                {
                    AQ_FishInfo.self.HideUI();
                }

                // When viewing a friend's tank, the player's own info is requested again. The
                // night-effect transition then calls BackToSelfAquarium when it finishes.
                if (AQ_GameMain.isFriendAq)
                {
                    AQ_Aquarium.SendGetInfo();
                }
                AQ_FishGuideUI.self.ShowNightEffect(new AQ_FishGuideUI.NightEffectFinish(BackToSelfAquarium));
            }
            else if (go == btn_invite.gameObject)
            {
                if (BY_GlobalData.IsGuest())
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_318"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                }
                else
                {
                    UIManager.OpenUI(UI_Id.UIId_AQ_InviteFriend);
                }
            }
            else if (go == btn_Share.gameObject)
            {
                // A shareOpen value of 0 blocks sharing for every user; guests are refused
                // separately after that check.
                if (GameSet.shareOpen == 0)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                if (BY_GlobalData.IsGuest())
                {
                    BY_AlertPanel.m_instance.Display("游客无法开启分享功能", null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                }
                else
                {
                    UIManager.OpenUI(UI_Id.UIId_AQ_Share);
                }
            }

            // This second if-chain is independent of the first. Each click still matches at most
            // one button because the buttons are distinct objects.
            if (go == this.btn_addfriend.gameObject)
            {
                if (BY_GlobalData.IsGuest())
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_318"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                }
                else
                {
                    // The add-friend dialog receives the target's user id and nickname from
                    // AQ_Friend.sendFriend, as a string pair.
                    string[] param = new string[] { AQ_Friend.sendFriend.userID.ToString(), AQ_Friend.sendFriend.nickName };
                    UIManager.OpenUI(UI_Id.UIId_UI_AQ_AddFriend, param);
                }
            }
            else if (go == today_obtain.gameObject)
            {
                // 收益记录
                UIManager.OpenUI(UI_Id.UIId_AQ_ObtainInfo);
            }
            else if (go == btn_visite_info.gameObject)
            {
                // With a pending notice the visit panel opens with no argument; otherwise it is
                // passed 1.
                if(AQ_Aquarium.IsNoticeRecord){
                    // 访问记录
                    UIManager.OpenUI(UI_Id.UIId_AQ_Visit_Friend);
                }else{
                    // 访问记录
                    UIManager.OpenUI(UI_Id.UIId_AQ_Visit_Friend,1);
                }
            }
        }

        /// <summary>
        /// Builds a comma-separated list of the ids of fish in state 2, for example "12,15,40". The
        /// list holds at most 20 ids, taken in tank order. Nothing is sent when no fish qualifies.
        /// </summary>
        public void SendCureFriendFishes()
        {
            StringBuilder fillidsBuilder = new StringBuilder();
            AQ_Fish fish = null;
            int cureMax = 20;
            int cureCount = 0;
            for (int i = 0; i < AQ_Tank.self.tankFishes.Count; ++i)
            {
                fish = AQ_Tank.self.tankFishes[i];
                if (fish.state == 2)
                {
                    if (cureCount > 0)
                    {
                        fillidsBuilder.Append(",");
                    }
                    fillidsBuilder.Append(fish.id.ToString());
                    ++cureCount;
                    if (cureCount >= cureMax)
                    {
                        break;
                    }
                }
            }

            if (cureCount > 0)
            {
                AQ_Tank.SendHelpFriend(AQ_Aquarium.aquarium.friend.userID, 2, fillidsBuilder.ToString());
            }
        }

        //切换界面到自己的水槽
        public static void BackToSelfAquarium()
        {
            // Passing a null friend together with the stored own tank, fish and scene data
            // switches the view back to the player's aquarium. Furniture is then redrawn from
            // funiTankList.
            AQ_Aquarium.aquarium.updateAquariumInfo(null, AQ_Aquarium.aquarium.fishTankList, AQ_Aquarium.aquarium.sceneNum);
            AQ_Tank.self.updateTankFunitures(AQ_Aquarium.aquarium.funiTankList);
        }

        /// <summary>
        /// Called when a feed reply arrives. The counter is refreshed first. The drop animation
        /// plays only if the previous drop has already been hidden, so replies arriving within
        /// 1.567 s do not restart it.
        /// </summary>
        public void feedFishFood()
        {
            SetFoodNum();
            if (!feedTransform.gameObject.activeSelf)
            {
                feedTransform.gameObject.SetActive(true);
                // Random.Next excludes its upper bound. With a screen width of 1280 the offset
                // lies in [-320, 320), so the drop's screen x falls between 320 and 959.
                int feedpos = Sdk.Tools.ran.Next(-(Screen.width/4), Screen.width/4 );
                // Screen y is measured from the bottom, so height/3*2 puts the drop two thirds up
                // the screen. The z of 10 is the distance in front of CameraFish.
                Vector3 v3 = AQ_GameMain.self.CameraFish.ScreenToWorldPoint(new Vector3(Screen.width / 2 + feedpos, Screen.height / 3 * 2, 10));
                feedTransform.position = v3;
                
                feedAnim.Play("feed0");
                // After 1.567 s displayFeedTransform hides the drop again.
                self.Invoke("displayFeedTransform", 1.567f);
                
                // The tank receives the same world position, so the fish swim to where the food
                // appears.
                AQ_Tank.self.feedFishFood(v3);
                MusicManage.PlayMusicByNum("FoodIn" ,-1);
            }
        }

        public void SetShopRedPoint( bool isShow )
        {
            this.shop_red_point.gameObject.SetActive(isShow);
        }
        
        /// <summary>
        /// Types 1 to 3 choose the hint text. Any other positive value shows the red dot but leaves
        /// the previous text in place, and zero or less hides the dot.
        /// </summary>
        public void SetStoreRedPoint( int hintType)
        {
            if( hintType > 0 )
            {
                if( hintType == 1)
                {
                   store_hint_label.text = "水族箱有新鱼哦!"; 
                }
                else if(hintType == 2)
                {
                   store_hint_label.text = "有新装饰哦!";  
                }
                else if(hintType == 3)
                {
                   store_hint_label.text = "可以兑换哦!"; 
                }
                this.store_red_point.gameObject.SetActive(true);
            }
            else
            {
                this.store_red_point.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The visitor button's caption sprite changes together with the red dot, so both always
        /// reflect the same flag.
        /// </summary>
        public void SetVisitorRedPoint(bool isShow)
        {
            if (isShow)
            {
                GameTools.SetPicUISprite(visite_info_font_spr, "by_szx_visit_zi");
            }
            else
            {
                GameTools.SetPicUISprite(visite_info_font_spr, "by_szx_today_people");
            }
            visit_red_point.gameObject.SetActive(isShow);
        }

        // 由于访客按钮是单击后展开记录，所以关闭界面时应该按下的状态
        public void CloseVisitorTween()
        {
            // Stopping the tween alone would leave the button at whatever scale it had reached, so
            // the scale is reset to 1.
            this.visiteInfoTween.enabled = false;
            this.visiteInfoTween.transform.localScale = Vector3.one;
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
            // The food drop lives under the fish container, not under this panel, so it has to be
            // destroyed here explicitly.
            if (feedTransform != null)
            {
                UnityEngine.Object.Destroy(feedTransform.gameObject);
            }
        }

        /// <summary>
        /// 喂食鱼食
        /// </summary>
        public static void SendFeedFish()
        {
            // The feed request carries only the message header. The reply is handled by
            // HandleInfoRes.
            sendFeedFish send = new sendFeedFish();
            BY_LbHttpMsgReq.HttpSendMsg((Int16)MsgTypeDef.MSGTYPE_AQ.AQ_HTTP_FEED, send);
        }

        public static void HandleInfoRes(byte[] pMsg)
        {
            // Reading starts at byte offset 4. The body holds two ints, which are passed to
            // SetAqItem in order; then the food drop plays through self.
            DataInputStream dataInput = new DataInputStream(pMsg, 4);

            int feedNum = dataInput.ReadInt();
            int useNum = dataInput.ReadInt();
            AQ_Aquarium.aquarium.SetAqItem(feedNum, useNum);

            //设置UI界面鱼食数
            self.feedFishFood();
        }

        /// <summary>
        /// 治疗鱼病
        /// </summary>
        public static void SendCureFishs()
        {
            sendCureFishs send = new sendCureFishs();
            BY_LbHttpMsgReq.HttpSendMsg((Int16)MsgTypeDef.MSGTYPE_AQ.AQ_HTTP_CURE_FISH, send);
        }

        /// <summary>
        /// Reply layout after offset 4: medicine int, used int, one byte with the cured count, then
        /// for each fish its id and three times.
        /// </summary>
        public static void HandleInfoRes_Cure(byte[] pMsg)
        {
            DataInputStream dataInput = new DataInputStream(pMsg, 4);

            int drugNum = dataInput.ReadInt();
            int useNum = dataInput.ReadInt();
            AQ_Aquarium.aquarium.SetAqItem(drugNum, useNum);


            // 更改对应id的状态
            int curedCount = dataInput.ReadByte();
            // Each time arrives in seconds. Casting to long before multiplying by 1000 keeps the
            // milliseconds from overflowing int; 1,700,000,000 seconds, for instance, is far past
            // int range once in ms.
            for (int i = 0; i < curedCount; ++i)
            {
                int id = dataInput.ReadInt();
                AQ_Fish tempFish = AQ_Tank.self.GetTrankFishById(id);
                tempFish.enterTime = Tools.JavaTimeToUnityTime(dataInput.ReadInt() * (long)1000);
                tempFish.nextProduceTime = Tools.JavaTimeToUnityTime(dataInput.ReadInt() * (long)1000);
                tempFish.nextSickTime = Tools.JavaTimeToUnityTime(dataInput.ReadInt() * (long)1000);
                tempFish.CheckFishState();
            }
            // The treatment task advances by the number of fish cured in this reply, not by 1.
            Task.AddTaskTimes(Task.T_AQ_Treat_times, curedCount, null);
            
            // 创建完毕之后刷新药水数量
            self.SetDrugNum();
        }

        /// <summary>
        /// 偷取鱼币
        /// </summary>
        public static void SendStealFishs( AQ_Fish fish, int friendId)
        {
            // isReqSending blocks a second steal on the same fish until HandleInfoRes_Steal clears
            // it.
            if (fish.isReqSending)
            {
                return;
            }
            fish.isReqSending = true;
            sendStealFishs send = new sendStealFishs();
            send.friendId = friendId;
            send.fishId = fish.id;
            BY_LbHttpMsgReq.HttpSendMsg((Int16)MsgTypeDef.MSGTYPE_AQ.AQ_HTTP_STEAL_FISH, send, true, true);
        }

        public static void HandleInfoRes_Steal(byte[] pMsg)
        {
            // Field order after offset 4: fish id, steal count, next steal time, help count,
            // success byte, an optional 128-length message read only on failure, next produce
            // time, total fish coin, total gold.
            DataInputStream dataInput = new DataInputStream(pMsg, 4);

            BY_LbPlayerNode player = (BY_LbPlayerNode)PokerCommon.Util.GDUtil.myPlay;

            int fishId = dataInput.ReadInt();
            AQ_Fish fish = AQ_Tank.self.GetTrankFishById(fishId);
            fish.stealCount = dataInput.ReadInt();
            fish.nextStrealTime = Tools.JavaTimeToUnityTime(dataInput.ReadInt() * (long)1000);
            AQ_Aquarium.helpFriendCount = dataInput.ReadInt();
            if (AQ_Right.self != null)
            {
                AQ_Right.self.SetAquariumHelpCount(AQ_Aquarium.helpFriendCount);            
            }
            bool isSucc = dataInput.ReadByte() == 1;
            if (!isSucc)
            {
                // 提示
                BY_AlertPanel.m_instance.Display(dataInput.ReadString(128), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
            }
            fish.nextProduceTime = Tools.JavaTimeToUnityTime(dataInput.ReadInt() * (long)1000);
            fish.CheckFishState();

            int newFishCoin = dataInput.ReadInt();
            // The server sends totals, so gains are computed against the cached values. For
            // example, 100 cached and 130 received gives 30 coins shown and recorded.
            int diffFishCoin = newFishCoin - AQ_Aquarium.aquarium.fishCoin;
            AQ_Aquarium.aquarium.fishCoin = newFishCoin;
            AQ_Top.self.SetMoneyEtc(6, AQ_Aquarium.aquarium.fishCoin);

            int newGolden = dataInput.ReadInt();
            // Gold is applied as a difference through AddMoney, measured against m_iMoney.
            int diffGolden = newGolden - (int)player.m_iMoney;
            player.AddMoney(diffGolden);
            UI_Lb_Top.self.SetMoneyEtc(0, (int)player.m_iMoney);

            // 显示并记录收益
            if (diffFishCoin > 0)
            {
                // Only positive differences are shown above the fish and saved to the income
                // record; losses or no change leave no record.
                AQ_FishTopUI.self.createFishCoin(fish, diffFishCoin);
                AQ_Aquarium.SaveObtainRecord(diffFishCoin, 0, 0);
            }
            if (diffGolden > 0)
            {
                AQ_FishTopUI.self.createFishGold(fish, diffGolden);
                AQ_Aquarium.SaveObtainRecord(0, diffGolden, 0);
            }

            // Clearing the flag re-enables steal requests for this fish.
            fish.isReqSending = false;
        }

        /// <summary>
        /// Sequential layout keeps the fields in declaration order, so the header always comes
        /// first in each request body.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendFeedFish
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        [StructLayout(LayoutKind.Sequential)]
        public class sendCureFishs
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        /// <summary>
        /// Body order is the header, then friendId, then fishId.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class sendStealFishs
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int friendId;
            public int fishId;
        }
    }
}
