/*
 * Lets the player give the item selected in the bag to another player. The recipient comes from a
 * paged friend list, a club member list, an ID search, or a player preset by the caller. ShowUI
 * picks a full or compact layout from its argument. List and search requests go out through
 * UI_Friend, UI_FactionMember and UI_RoleInfo, and their replies return through CallBack_Send,
 * which redraws rows, and through the static HandSearchRes. GetRealSendCount clamps the count on
 * every change. SendPresented stores the recipient in the sendPresend fields and opens a confirm
 * dialog that sends the gift, and HandleInfoRes then rereads the stock.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Sdk;



namespace Happy_BuYu.Lobby
{
    public class UI_GiveNew : Happy_BuYu.UITool.BY_BasePanel
    {
        /// <summary>
        /// Set in Awake and cleared in DestroyUI; the static HandSearchRes and DeleLoadClone reach
        /// the live panel through it.
        /// </summary>
        public static UI_GiveNew self;
        const string TAG = "UI_GiveNew ";
        /// <summary>
        /// Tab values kept in sub_type; t_friend is also passed as the list type in friend list
        /// requests.
        /// </summary>
        private const byte t_friend = 1;//好友
        private const byte t_faction = 2;//俱乐部
        private const byte t_id = 3;//id
        /// <summary>
        /// Non-gun items cannot be given at all while the player holds fewer than this (checked in
        /// SendPresented).
        /// </summary>
        public const int minPresentedCount = 20;
        /// <summary>
        /// Step used by the add and reduce buttons for non-gun items and their minimum per gift;
        /// guns step by 1 with a minimum of 1.
        /// </summary>
        public const int singleCount = 10;


        /// <summary>
        /// Starts at 0, which matches no tab, so the first HandleSelectedBtn call is not skipped by
        /// its same-tab check; SendPresented also assigns it directly when the recipient was preset
        /// by the caller.
        /// </summary>
        private byte sub_type;//通讯录子菜单  1为好友 2 俱乐部
        public UIButton btn_close;
        public UIButton btn_friend;
        public UIButton btn_faction;
        public UIButton btn_id;
        public UIButton btn_Reduce;
        public UIButton btn_Add;
        public UIButton btn_Presented;
        public UIButton btn_Search;
        public UIButton btn_Return;
        public GameObject tm_friendList;
        public GameObject Obj_Search;
        public GameObject Obj_FriendClone;
        public UIScrollView scrollView;
        public UITable table;
        public GameObject curFriendObj;
        public GameObject Obj_SearchFriend;
        public GameObject Obj_ResultRecord;
        public GameObject Obj_Find;
        public UILabel lab_Load;
        private PropDescription propDescription;
        public UISprite spr_Icon;
        public UIInput Input_Count;
        public UIInput Input_ID;
        /// <summary>
        /// Total rows reported by the server in CallBack_Send; OnDragFinished only asks for another
        /// page while curCount is below it.
        /// </summary>
        private int totalCount;//当前类型总数
        /// <summary>
        /// Rows already laid out; RefreshFriendList starts creating rows at this index, and 0 means
        /// hide every row and rebuild from the top.
        /// </summary>
        private int curCount;//当前listview中的数量
        /// <summary>
        /// How many of the selected prop the player holds; refreshed by UpdateGoodsInfo and
        /// HandleInfoRes.
        /// </summary>
        private int maxPresentedCount;
        private int loadTime;//刷新数
        /// <summary>
        /// Static, so it is shared by every instance; false from a scroll-triggered page load until
        /// CallBack_Send, which stops a second page request while one is pending.
        /// </summary>
        private static bool isloadOver = true;
        private static int curPage = 1;
        /// <summary>
        /// True while a search or gift request is pending; cleared by HandSearchRes, HandleInfoRes
        /// and ShowUI, and OnClick ignores all but closing while it is set.
        /// </summary>
        private bool isSending;
        /// <summary>
        /// Set whenever a friend or club list request goes out; like isSending it makes OnClick
        /// ignore everything except closing.
        /// </summary>
        public static bool isSending_getData;

        /// <summary>
        /// Recipient and gift data captured by SendPresented, because the confirm dialog calls
        /// SendPresendGiftToServer later. The channel is 0 for a friend, 1 for a club member and -1
        /// for neither.
        /// </summary>
        private int sendPresend_userId;
        private int sendPresend_name;
        private int sendPresend_num;
        private int sendPresend_count;
        private int sendPresend_friendChannel;
        public UILabel lab_propname;
        private Transform tm_main;
        private Transform Background;
        private Transform Obj_Presented;
        public UITexture tex_bg;
        /// <summary>
        /// 0 for the full layout; 1 or 2 when ShowUI received that value and the recipient is
        /// preset through UI_Bag.friendIDGive. 1 is treated as a friend; 2 is checked against the
        /// club and then the friend list.
        /// </summary>
        private int fromFriendUI;
        /// <summary>
        /// Active only when there are more than 4 rows, the same threshold that enables dragging on
        /// each row.
        /// </summary>
        private GameObject sw_collider;
        public UILabel lab_giveTest;
        /// <summary>
        /// Pool of row objects reused by index; rows are hidden, never destroyed, so the list can
        /// shrink and grow without new instances.
        /// </summary>
        List<GameObject> oList = new List<GameObject>();
        public override void Awake()
        {
            self = this;
            isUserFieldValueNew = true;
            base.Awake();
            
            // Under the regulatory flag the ID search tab is hidden, so only the friend and club
            // tabs can be used.
            if (GameSet.isRegulatoryGiveNew)
            {
                btn_id.gameObject.SetActive(false);
            }
            // When the player belongs to a club whose member list is still empty, the list is
            // requested early so the club tab has data.
            if (BY_GlobalData.isAddClub && BY_GlobalData.club_Self != null && BY_GlobalData.club_Self.homeboys.Count == 0)
            {
                isSending_getData = true;
                UI_FactionMember.SendMsg_GetMemberBasicList(BY_GlobalData.club_Self.id);
            }
            scrollView.onDragFinished = new UIScrollView.OnDragFinished(OnDragFinished);
            Input_Count.onSubmit.Add(new EventDelegate(OnInputComplete));
            // The child paths must match the prefab; FindChild returns null for a missing name,
            // and the .gameObject access on sw_collider would then throw.
            tm_main = transform.FindChild("tm_main");
            Background = transform.FindChild("Background");
            Obj_Presented = transform.FindChild("Obj_Presented");
            sw_collider = transform.FindChild("tm_friendList/sw_collider").gameObject;
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public override void HideUI()
        {
            // The object is only deactivated, so fields such as sub_type, curCount and oList keep
            // their values until DestroyUI.
            base.HideUI();
            transform.gameObject.SetActive(false);
        }
        /// <summary>
        /// 销毁
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }
        /// <summary>
        /// 每次显示使用
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // Runs on every showing. It resets both busy flags, so a request left pending from a
            // previous showing cannot block clicks.
            Sdk.Tools.SetUICloseBtnBoxCollider(btn_close);
            isSending = false;
            isSending_getData = false;
            Obj_Search.SetActive(false);

            try
            {
                // (int)objEx unboxes the argument; a boxed value of another type throws, the catch
                // logs it, and UpdateGoodsInfo below still runs.
                if (objEx != null && ((int)objEx == 1 || (int)objEx == 2))
                {
                    // Compact mode shows only the gift block, centred at x 0, and tex_bg becomes a
                    // full-screen area that closes the panel when clicked.
                    fromFriendUI = (int)objEx;
                    tm_friendList.SetActive(false);
                    tm_main.gameObject.SetActive(false);
                    Background.gameObject.SetActive(false);
                    Obj_Presented.localPosition = new Vector3(0, Obj_Presented.localPosition.y, Obj_Presented.localPosition.z);
                    tex_bg.gameObject.SetActive(true);
                    AddClick(tex_bg.gameObject);
                    if (BY_BasePanel.CheckIsUIShowState(UI_Bag.self))
                    {
                        Vector3 close_UI_Bag_Local_Pos = Happy_BuYu.Lobbyo.UI_Bag_Bg.self.close_btn.transform.localPosition;
                        // The bag's close button position is divided by the parent's scale so it
                        // lands at the same spot in this panel's space; for example, x 400 under a
                        // scale of 2 becomes 200.
                        btn_close.transform.localPosition = new Vector3(close_UI_Bag_Local_Pos.x / transform.parent.localScale.x, close_UI_Bag_Local_Pos.y / transform.parent.localScale.y, 0);
                    }
                }
                else
                {
                    GameTools.SetRightCloseBtnPos(transform, btn_close);
                    fromFriendUI = 0;
                    tm_friendList.SetActive(true);
                    tm_main.gameObject.SetActive(true);
                    Background.gameObject.SetActive(true);
                    // Full mode shifts the gift block to x 354 beside the list and selects the
                    // friends tab, which requests page 1.
                    Obj_Presented.localPosition = new Vector3(354, Obj_Presented.localPosition.y, Obj_Presented.localPosition.z);
                    tex_bg.gameObject.SetActive(false);

                    HandleSelectedBtn(t_friend, btn_friend.gameObject);
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("UI_GiveNew  e:" + e);
            }
            UpdateGoodsInfo();
        }
        private void OnDragFinished()
        {
            // Only the friend list is paged; the club list arrives whole.
            if (sub_type == t_faction) return;
            // A new page is fetched only when the drag ended at the end of the list in the
            // positive direction, no load is pending, and fewer rows are shown than the server
            // total.
            if (scrollView.dir > 0 && scrollView.isDragFinished && scrollView.isToTopOrBottom && isloadOver && curCount < totalCount)
            {
                isloadOver = false;
                lab_Load.gameObject.SetActive(true);
                lab_Load.transform.parent = table.transform;
                Vector3 lab_LoadPos = Vector3.zero;
                // The loading label sits one row below the last row; with 30 rows it goes to y
                // -118 * 30 = -3540.
                lab_LoadPos.y = -118 * curCount;
                lab_Load.transform.localPosition = lab_LoadPos;
                lab_Load.transform.localScale = Vector3.one;
                // Invoke looks the method up by name, so renaming DeleLoadClone silently stops
                // paging.
                Invoke("DeleLoadClone", 1);
            }
        }
        /// <summary>
        /// 删除加载克隆体
        /// </summary>
        private void DeleLoadClone()
        {
            lab_Load.gameObject.SetActive(false);
            // The label is moved back to the panel root so the next RefreshFriendList does not
            // treat it as a table child.
            lab_Load.transform.parent = self.transform;
            // The page counter lives on UI_Friend and is shared with it; HandleSelectedBtn resets
            // it to 1 when the friends tab is opened.
            UI_Friend.page_black++;
            CPrint.printString("UI_GiveNew  当前页码：" + UI_Friend.page_black);

            isSending_getData = true;
            UI_Friend.SendMsg_GetFriendList(UI_Friend.page_black, t_friend);
        }

        /// <summary>
        /// Reply handler for list requests: it stores the server total, appends rows and re-enables
        /// paging. The "no friends" notice is shown only when from is 1.
        /// </summary>
        public void CallBack_Send(int totalCount,int from = 1)
        {
            this.totalCount = totalCount;
            RefreshFriendList();
            isloadOver = true;
            if (sub_type == t_friend)
            {
               
                if (FriendManage.friendArr_BYGameFriend.Count <= 0 &&from==1)
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", "没有好友");
                    return;
                }
            }
            else if (sub_type == t_faction)
            {
                // The member list includes the player, so a count of 1 or less means nobody else
                // can receive a gift.
                if (BY_GlobalData.club_Self.homeboys.Count <= 1)
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", "俱乐部里没有其它成员");
                    return;
                }
            }
            // In compact mode the list stays hidden even after data arrives.
            if (fromFriendUI == 0)
            { 
                tm_friendList.SetActive(true);
            }
        }


        private void OnInputComplete()
        {
            // An emptied field is refilled with the default step: 10 for items, 1 for guns.
            // Otherwise the typed value goes through GetRealSendCount with the minimum check on.
            if (Input_Count.value == null || Input_Count.value == string.Empty)
            {
                if (propDescription.iPropType != PropDescription.PropType.Type_Gun)
                {
                    Input_Count.value = singleCount + string.Empty;
                }
                else
                {
                    Input_Count.value = "1";
                }
            }
            else
            {
                int sendPropID = UI_Bag.self.GetSelectPropID();
                Input_Count.value = GetRealSendCount(sendPropID, int.Parse(Input_Count.value), true) + string.Empty;
            }
        }

        private void RefreshFriendList()
        {
            Transform friendTrans = table.transform;
            // A count of 0 means a full rebuild, so every old row, pooled or not, is hidden first.
            if (curCount <= 0)
            {
                for (int i = 0; i < friendTrans.childCount; i++)
                {
                    friendTrans.GetChild(i).gameObject.SetActive(false);
                }
            }
            int cloneOffSetY = 118;
            Vector3 pos = Vector3.zero;
            // Rows are 118 units apart, and appending starts below the rows already shown; after
            // 20 rows the next row is placed at y -2360.
            pos.y = -cloneOffSetY * curCount;
            int count = 0;

            List<HomeBoy> homeboys = new List<HomeBoy>();
            if (sub_type == t_friend)
            {
                count = FriendManage.friendArr_BYGameFriend.Count;
            }
            else
            {
                // The club branch copies every member except the player; with nobody left it
                // returns without touching the scroll position or the collider.
                if (BY_GlobalData.club_Self.homeboys != null)
                {
                    for (int i = 0; i < BY_GlobalData.club_Self.homeboys.Count; i++)
                    {
                        HomeBoy homeboy = BY_GlobalData.club_Self.homeboys[i];
                        if (homeboy.userID != BY_GlobalData.m_iUserId)
                        {
                            homeboys.Add(homeboy);
                        }
                    }
                }
                if (BY_GlobalData.club_Self != null && homeboys.Count > 0)
                {
                    count = homeboys.Count;

                }
                else
                {
                    return;
                }
            }
            for (int i = curCount; i < count; i++)
            {
                BYGameFriend  friend = null;
                HomeBoy club = null;
                if (sub_type == t_friend)
                {
                    friend = FriendManage.friendArr_BYGameFriend[i];
                }
                else
                {
                    club = homeboys[i];
                }

                GameObject obj = null;
                if (i < oList.Count)
                {
                    obj = oList[i];
                }
                else
                {
                    obj = Sdk.Tools.Instantiate(Obj_FriendClone, friendTrans, Vector3.zero, Vector3.one).gameObject;
                    oList.Add(obj);
                }
                // Rows can only drag the scroll view when there are more than 4, so a short list
                // stays still.
                obj.GetComponent<UIDragScrollView>().enabled = count > 4;
                // Whenever row 0 is redrawn, the highlight moves to it, so a rebuild or tab switch
                // always selects the first entry.
                if (i == 0)
                {
                    if (curFriendObj != null)
                        curFriendObj.transform.FindChild("spr_Select").gameObject.SetActive(false);
                    obj.transform.FindChild("spr_Select").gameObject.SetActive(true);
                    curFriendObj = obj;
                }

                obj.SetActive(true);
                Transform tran = obj.transform;
                tran.localPosition = pos;
                pos.y -= cloneOffSetY;
                UILabel lab_name = tran.FindChild("lab_name").GetComponent<UILabel>();
                UILabel lab_id = tran.FindChild("lab_id").GetComponent<UILabel>();
                UISprite spr_sex = tran.FindChild("spr_sex").GetComponent<UISprite>();
                UITexture head_tex = tran.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();


                AddClick(obj);
                // The Link component carries the friend or member object that SendPresented reads
                // as the recipient.
                Link link = obj.GetComponent<Link>();
                if (link == null)
                {
                    link = obj.AddComponent<Link>();
                }
                if (sub_type == t_friend)
                {
                    lab_name.text = friend.nickName;
                    lab_id.text = "ID:" + BY_GlobalData.GetIdAndServerPlatformNoStr(friend.userID + string.Empty);
                    GameTools.SetPicUISprite(spr_sex, friend.sex == 0 ? "by_lobby_rank_male" : "by_lobby_rank_female");
                    FriendManage.DownloadFriendHead_Alpha(friend.headIconUrl, null, head_tex);
                    link.LinkObject = friend;
                    // The "Obj_Friend_" prefix is how OnClick recognises a row click.
                    obj.name = "Obj_Friend_" + friend.userID;
                }
                else
                {
                    lab_name.text = club.nickName;
                    lab_id.text = "ID:" + BY_GlobalData.GetIdAndServerPlatformNoStr(club.userID + string.Empty);
                    GameTools.SetPicUISprite(spr_sex, club.sex == 0 ? "by_lobby_rank_male" : "by_lobby_rank_female");
                    FriendManage.DownloadFriendHead_Alpha(club.headIconUrl, null, head_tex);
                    link.LinkObject = club;
                    obj.name = "Obj_Friend_" + club.userID;
                }
                GameTools.SetLabText_LimitW(lab_name, 164f, 148f);
            }
            // For friends curCount becomes the list size so the next page appends. For the club it
            // stays 0, so every refresh rebuilds from the top.
            if (sub_type == t_friend)
            {
                curCount = FriendManage.friendArr_BYGameFriend.Count;
                Vector3 panelPos = Vector3.zero;
                panelPos.y = -25;
                SpringPanel.Begin(scrollView.gameObject, panelPos, 100);
            }
            else
            {
                Vector3 panelPos = Vector3.zero;
                panelPos.y = -25;
                SpringPanel.Begin(scrollView.gameObject, panelPos, 100);
            }
            sw_collider.SetActive(count > 4);
        }
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_GiveNew OnClick() go="+go.name);
            // Closing is handled before the busy check, so the panel can always be closed while a
            // request is pending.
            if (go == btn_close.gameObject||go==tex_bg.gameObject)
            {
                Close();
                return;
            }
            if (isSending || isSending_getData) return;
            if (go == btn_friend.gameObject)
            {//好友
                HandleSelectedBtn(t_friend, go);
            }
            else if (go == btn_faction.gameObject)
            {
                HandleSelectedBtn(t_faction, go);
            }
            else if (go == btn_id.gameObject)
            {
                HandleSelectedBtn(t_id, go);
            }
            else if (go == btn_Add.gameObject)
            {
                // Add and reduce step by 1 for guns and 10 for items, then clamp through
                // GetRealSendCount. For example, reducing 10 items gives 0, which comes back as 10
                // when at least 10 are held.
                int Count = int.Parse(Input_Count.value);
                int sendPropID = UI_Bag.self.GetSelectPropID();
                if (propDescription.iPropType == PropDescription.PropType.Type_Gun)
                {
                    Input_Count.value = GetRealSendCount(sendPropID, Count + 1) + string.Empty;
                }
                else
                {
                    Input_Count.value = GetRealSendCount(sendPropID, Count + singleCount) + string.Empty;
                }
            }
            else if (go == btn_Reduce.gameObject)
            {
                int Count = int.Parse(Input_Count.value);
                int sendPropID = UI_Bag.self.GetSelectPropID();
                if (propDescription.iPropType == PropDescription.PropType.Type_Gun)
                {
                    Input_Count.value = GetRealSendCount(sendPropID, Count - 1) + string.Empty;
                }
                else
                {
                    Input_Count.value = GetRealSendCount(sendPropID, Count - singleCount) + string.Empty;
                }
            }
            else if (go == btn_Presented.gameObject)
            {//赠送
                int inputCount = int.Parse(Input_Count.value);
                int sendPropID = UI_Bag.self.GetSelectPropID();

                // The count is clamped first without the minimum check. If clamping changed it,
                // only the field is updated and the player must press again to confirm the new
                // amount.
                int realCount = GetRealSendCount(sendPropID, inputCount, false);
                if (inputCount != realCount)
                {
                    Input_Count.value = realCount + string.Empty;
                }
                else
                {
                    if (propDescription.iPropType == PropDescription.PropType.Type_Gun)
                    {
                        if (inputCount <= 0)
                        {
                            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_652", 1));
                            return;
                        }
                    }
                    else
                    {
                        if (inputCount < singleCount)
                        {
                            PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_652", singleCount));
                            return;
                        }
                    }
                    // The gift goes ahead only when UI_Bag_InfoUI.CheckIsHaveSend allows it.
                    if (UI_Bag_InfoUI.CheckIsHaveSend())
                        SendPresented();
                }
            }
            else if (go == btn_Search.gameObject)
            {
                if (Input_ID.value == null || Input_ID.value == string.Empty)
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_803", 1));
                    return;
                }
                // The typed ID must belong to this server platform and must not be the player's
                // own ID. After GetRemoveFirstTwoIdStr it is parsed to an int, and the reply
                // arrives in HandSearchRes.
                if (!BY_GlobalData.IsSameServerPlatform(Input_ID.value,0, true))
                {
                    return;
                }
                if (Input_ID.value.Equals(BY_GlobalData.GetServerPlatformIdStr()))
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_869"));
                    return;
                }
                string str = BY_GlobalData.GetRemoveFirstTwoIdStr(Input_ID.value);
                isSending = true;
                UI_RoleInfo.SendGetInfo(int.Parse(str), false);//搜索好友介绍UI  
            }
            else if (go == btn_Return.gameObject)
            {
                Obj_ResultRecord.SetActive(false);
                Obj_Find.SetActive(true);
                Link link = Obj_SearchFriend.transform.GetComponent<Link>();
                if (link == null)
                {
                    return;
                }
                // Clearing the link means SendPresented finds no recipient on the ID tab until a
                // new search succeeds.
                link.LinkObject = null;
            }
            else if (go.name.StartsWith("Obj_Friend_"))
            {
                // Clicking the already selected row does nothing; otherwise the highlight moves
                // from the old row to the clicked one.
                if (go == curFriendObj)
                {
                    return;
                }
                if (curFriendObj != null)
                    curFriendObj.transform.FindChild("spr_Select").gameObject.SetActive(false);
                curFriendObj.SetActive(false);
                curFriendObj.SetActive(true);
                go.transform.FindChild("spr_Select").gameObject.SetActive(true);
                curFriendObj = go;
            }
        }
        void UpdateGoodsInfo()
        {
            // Reads the selected prop from the bag, resets the count to 1 and reloads the holding.
            // If nothing is held, the UUID is 0 and the id is at most 2000, it returns before
            // propDescription and the icon are loaded, leaving their previous values.
            BY_LbPlayerNode temp = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            int propID = UI_Bag.self.GetSelectPropID();
            uint uuId = UI_Bag.self.GetSelectUUID();
            string sprName = UI_Bag.selectIconName;
            lab_propname.text = GlobalVO.BY_PropManage.GetPropName(propID);
            Input_Count.value = 1 + string.Empty;
            maxPresentedCount = temp.GetPropNum(propID);

            if (maxPresentedCount < 1 && uuId == 0 && propID <= 2000) return;
         
            // The description comes from the player node's m_iPresentPropID, not from propID read
            // above.
            propDescription = GlobalVO.BY_PropManage.GetPropDes(temp.m_iPresentPropID);

            if (propDescription.iPropType != PropDescription.PropType.Type_Gun)
            {
                Input_Count.value = singleCount + string.Empty;
            }

            PicLib.SetUISpriteByNum(spr_Icon, sprName);
        }
        void HandleSelectedBtn(byte newState, GameObject clickObj)
        {
            // Selecting the current tab is ignored, so no duplicate list request is sent.
            if (sub_type == newState) return;
            if (newState == t_friend)
            {
                curCount = 0;
                
                // Opening the friends tab drops the cached friend list and restarts from page 1,
                // so rows are rebuilt from server data.
                FriendManage.friendArr_BYGameFriend.Clear();
                UI_Friend.page_black = 1;
                isSending_getData = true;
                UI_Friend.SendMsg_GetFriendList(UI_Friend.page_black, t_friend);
                Obj_Search.SetActive(false);
            }
            else if (newState == t_faction)
            {
                // The club tab needs a joined club with a positive id; otherwise it shows a notice
                // and returns before the tab highlight or sub_type changes.
                if (!BY_GlobalData.isAddClub || BY_GlobalData.clubId_Self <= 0)
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", "你还没加入俱乐部");
                    return;
                }
                curCount = 0;
                isSending_getData = true;

                UI_FactionMember.SendMsg_GetMemberBasicList(BY_GlobalData.clubId_Self);
                Obj_Search.SetActive(false);
            }
            else if (newState == t_id)
            {
                Obj_Search.SetActive(true);
                Obj_ResultRecord.SetActive(false);
                Obj_Find.SetActive(true);
                Input_ID.value = string.Empty;
                tm_friendList.SetActive(false);
            }
            clickObj.transform.FindChild("spr_Selected").gameObject.SetActive(true);
            clickObj.transform.FindChild("spr_Normal").gameObject.SetActive(false);
            GameObject lastSubTypeButton = null;
            // sub_type is updated last because its old value is needed to find the previous button
            // and restore its normal sprite.
            if (sub_type == t_faction)
            {
                lastSubTypeButton = btn_faction.gameObject; ;
            }
            else if (sub_type == t_friend)
            {
                lastSubTypeButton = btn_friend.gameObject;
            }
            else if (sub_type == t_id)
            {
                lastSubTypeButton = btn_id.gameObject; ;
            }
            if (lastSubTypeButton != null)
            {
                lastSubTypeButton.transform.FindChild("spr_Normal").gameObject.SetActive(true);
                lastSubTypeButton.transform.FindChild("spr_Selected").gameObject.SetActive(false);
            }
            sub_type = newState;
           
        }


        void SendPresented()
        {
            BY_LbPlayerNode temp = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            // Checks run in order: item holding of at least 20, a recipient object, a count above
            // 0, a count not above the holding (which is clamped, then returns), and at least 10
            // for items.
            if (propDescription.iPropType != PropDescription.PropType.Type_Gun && maxPresentedCount < minPresentedCount)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_014", propDescription.GetPropName(), minPresentedCount), string.Empty, null, false, null, singleCount);
                return;
            }
           
            Link link = null;
            object lobj = null;
            if (fromFriendUI == 0)
            {
                GameObject useObj = null;
                if (sub_type == t_id)
                {
                    if (Obj_SearchFriend == null)
                    {
                        return;
                    }
                    // An active search form means no search result is shown yet, so there is no
                    // one to give to.
                    if (Obj_Find.activeSelf)
                    {//搜索未完成时
                        PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_802", 1));
                        return;
                    }
                    useObj = Obj_SearchFriend;
                }
                else
                {
                    if (curFriendObj == null)
                    {
                        return;
                    }
                    useObj = curFriendObj;
                }
                link = useObj.transform.GetComponent<Link>();
                if (link == null)
                {
                    return;
                }
                lobj = link.LinkObject;
                if (lobj == null)
                {
                    return;
                }
            }
          
            int sendPropID = UI_Bag.self.GetSelectPropID();
            int inputCount = int.Parse(Input_Count.value);
            if (inputCount <= 0)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_650"), string.Empty, null, false, null, singleCount);
                return;
            }
            if (inputCount > maxPresentedCount)
            {//保证下面判断没有问题，不会出现输入为最大值导致gun类型的赠送失败问题
                Input_Count.value = maxPresentedCount + string.Empty;
                return;
            }
            if (propDescription.iPropType != PropDescription.PropType.Type_Gun && inputCount < singleCount)
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_014", propDescription.GetPropName(),minPresentedCount), string.Empty, null, false, null, singleCount);
                return;
            }
            // The count is also stored on the player node for use after the server replies.
            temp.m_iPresentPropNum = inputCount;
            sendPresend_count = inputCount;
            sendPresend_num = sendPropID;
            string name = string.Empty;
            if (fromFriendUI == 0)
            {
                if (sub_type == t_friend)
                {//好友
                    BYGameFriend mfriend = (BYGameFriend)lobj;
                    sendPresend_userId = mfriend.userID;
                    sendPresend_friendChannel = 0;
                    name = mfriend.nickName;
                }
                else if (sub_type == t_faction)
                {
                    HomeBoy club = (HomeBoy)lobj;
                    sendPresend_userId = club.userID;
                    sendPresend_friendChannel = 1;
                    name = club.nickName;
                }
                else if (sub_type == t_id)
                {
                    BYGameFriend mfriend = (BYGameFriend)lobj;
                    sendPresend_userId = mfriend.userID;
                    name = mfriend.nickName;
                    // A searched player counts as a friend (channel 0) if in the friend list,
                    // otherwise as a club member (1) if in the player's club, otherwise -1.
                    if (UI_Friend.isBYFriend(mfriend.userID))
                        sendPresend_friendChannel = 0;
                    else if (BY_GlobalData.isAddClub && BY_GlobalData.club_Self != null && BY_GlobalData.club_Self.GetHomeBoyByID(mfriend.userID) != null)
                        sendPresend_friendChannel = 1;
                    else
                        sendPresend_friendChannel = -1;
                }
            }
            else
            {
                // In compact mode the recipient id and name come from UI_Bag. Mode 2 first tries
                // the club and then scans the cached friend list, and sub_type is set to match the
                // channel chosen.
                sendPresend_userId = UI_Bag.friendIDGive;
                if (fromFriendUI == 1)
                {//好友
                    sendPresend_friendChannel = 0;
                    sub_type = t_friend;
                }
                else
                {
                    if (BY_GlobalData.isAddClub && BY_GlobalData.club_Self != null && BY_GlobalData.club_Self.GetHomeBoyByID(sendPresend_userId) != null)
                    {
                        sendPresend_friendChannel = 1;
                        sub_type = t_faction;
                    }
                    else
                    {
                        sendPresend_friendChannel = -1;
                        if (FriendManage.friendArr_BYGameFriend != null)
                        {
                            for (int i = 0; i < FriendManage.friendArr_BYGameFriend.Count; i++)
                            {
                                if (FriendManage.friendArr_BYGameFriend[i].userID == sendPresend_userId)
                                {
                                    sendPresend_friendChannel = 0;
                                    break;
                                }
                            }
                        }
                        sub_type = t_id;
                    }
                 }
                    name = UI_Bag.friendName;
             }
            lab_giveTest.text = name;
            // The name is fitted into the label first, and the fitted text is what appears in the
            // confirm message.
            GameTools.SetLabText_LimitW02(lab_giveTest, 190);
            // The request is sent only if the player confirms; SendPresendGiftToServer then uses
            // the fields stored above.
            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_057", sendPresend_count, GlobalVO.BY_PropManage.GetPropName(sendPresend_num),lab_giveTest.text), string.Empty, SendPresendGiftToServer, true);
        }

        private void SendPresendGiftToServer()
        {
            BY_LbHttpMsgReq.SendPresentGiftReq(sendPresend_userId, sendPresend_num, sendPresend_count, sendPresend_friendChannel);
            // Clicks stay blocked until HandleInfoRes clears the flag.
            isSending = true;
        }
        /// <summary>
        /// Called after a gift reply: it rereads the holding and lowers the field if needed. For
        /// example, holding 50 and giving 40 with 40 still typed sets the field to 10.
        /// </summary>
        public void HandleInfoRes()
        {
            BY_LbPlayerNode temp = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            int propid = UI_Bag.self.GetSelectPropID();
            maxPresentedCount = temp.GetPropNum(propid);
            int changeCount = int.Parse(Input_Count.value);
            if (changeCount > maxPresentedCount)
            {
                Input_Count.value = maxPresentedCount + string.Empty;
            }
            isSending = false;
        }
        /// <summary>
        /// Static reply handler for the ID search; it does nothing if the panel is gone. An empty
        /// or null payload leaves the search form as it was but still clears isSending.
        /// </summary>
        public static void HandSearchRes(byte[] pMsg = null)
        {
            if (self == null)
            {
                return;
            }
            if (pMsg != null && pMsg.Length > 0)
            {
                // Reading starts at byte 4. The fields are read in a fixed order with fixed string
                // lengths of 32 and 256, and that order must match the reply layout.
                DataInputStream dis = new DataInputStream(pMsg, 4);
                BYGameFriend bg = new BYGameFriend();
                int userId = dis.ReadInt();
                string name = dis.ReadString(32);
                int gender = dis.ReadInt();
                int agencyCode = dis.ReadInt();
                string headiconUrl = dis.ReadString(256);
                int codeid = dis.ReadInt();
                bg.userID = userId;
                bg.sex = gender;
                bg.nickName = name;
                bg.openId = userId.ToString();
                bg.headIconUrl = headiconUrl;
                Link link = self.Obj_SearchFriend.GetComponent<Link>();
                if (link == null)
                {
                    link = self.Obj_SearchFriend.AddComponent<Link>();
                }
                // The built friend object goes on the result row's Link, where SendPresented reads
                // it on the ID tab.
                link.LinkObject = bg;

                Transform tran = self.Obj_SearchFriend.transform;
                UILabel lab_name = tran.FindChild("lab_name").GetComponent<UILabel>();
                UILabel lab_id = tran.FindChild("lab_id").GetComponent<UILabel>();
                UISprite spr_sex = tran.FindChild("spr_sex").GetComponent<UISprite>();
                UITexture head_tex = tran.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();

                lab_name.text = bg.nickName;
                lab_id.text = "ID:" + BY_GlobalData.GetIdAndServerPlatformNoStr(bg.userID+string.Empty);
                GameTools.SetPicUISprite(spr_sex, bg.sex == 0 ? "by_lobby_rank_male" : "by_lobby_rank_female");
                FriendManage.DownloadFriendHead_Alpha(bg.headIconUrl, null, head_tex);

                // Showing the result and hiding the search form is what lets SendPresented accept
                // the searched player.
                self.Obj_ResultRecord.SetActive(true);
                self.Obj_Find.SetActive(false);
            }
            self.isSending = false;
        }
        void Close()
        {
            // Closing destroys the panel through UIManager rather than hiding it, so DestroyUI
            // clears self.
            UIManager.DestroyUI(self.Num);
        }

        /// <summary>
        /// 根据赠送道具种类取真实赠送数量  在真实要发的时候调用
        /// 
        /// 如果返回0 则不能赠送 已经提示玩家
        /// </summary>
        /// <param name="propNum">当前选择的道具</param>
        /// <param name="curSendCount">即将赠送的数量</param>
        public static int GetRealSendCount(int propNum, int curSendCount, bool isCheckMinCount = true)
        {
            // 0 means no notice. 1 means the count was cut to the holding; 2 means the quota is
            // used up; 3 means the count was cut to the quota left. A later quota check overwrites
            // state 1, so only the last notice shows.
            int isShowState = 0;//0-正常
            BY_LbPlayerNode temp = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
            PropDescription propDescription = BY_PropManage.GetPropDes(propNum);
            int maxPresentedCount = temp.GetPropNum(propNum);//玩家最大的赠送数量
            // With nothing held, it shows a notice and returns 0, whatever the requested count.
            if (maxPresentedCount <= 0)
            {
                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_650"));
                return 0;
            }
            if (propDescription.iPropType == PropDescription.PropType.Type_Gun)
            {
                // A gun count of 0 or less comes back as 1. Guns are not capped by the holding
                // here; SendPresented checks that.
                if (curSendCount <= 0)
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_652", 1));
                    return 1;
                }
            }
            else
            {
                // Items above the holding are cut to it. Below 10 with the check on, it returns
                // the holding if that is under 10, else 10; for example, 5 requested with 30 held
                // gives 10.
                if (curSendCount > maxPresentedCount)
                {
                    curSendCount = maxPresentedCount;
                    isShowState = 1;
                }
                else if (curSendCount < singleCount && isCheckMinCount)
                {
                    if (singleCount > maxPresentedCount)
                    {
                        PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_812"));
                        return maxPresentedCount;
                    }
                    else
                    {
                        PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_652", singleCount));
                    }
                    return singleCount;
                }
            }
            int realCount = curSendCount;
            // Prop id 606 is limited to 1 per gift, and this check comes before any quota.
            if (propNum == 606 && realCount > 1)
            {
                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_654"));
                realCount = 1;
                return realCount;
            }

            int curVipLv = BY_GlobalData.GetCurVipLv();
            // At presentLimitVipLv, guns and items each have a quota; item use is read from
            // PlayerPrefs under a key of prefix plus user id. Example: 3 guns already sent, max 5,
            // requesting 4 gives 5 - 3 = 2 and state 3.
            if (curVipLv == BY_GlobalData.presentLimitVipLv)
            {
                if (propDescription.iPropType == PropDescription.PropType.Type_Gun)
                {
                    if (temp.haveSendGunCount + curSendCount > temp.vip1_haveGunPresentCount_max)
                    {
                        realCount = temp.vip1_haveGunPresentCount_max - temp.haveSendGunCount;
                        if (realCount == 0)
                        {
                            isShowState = 2;
                        }
                        else
                        { 
                            isShowState = 3;
                        }
                    }
                }
                else
                {
                    int giveItemCount = PlayerPrefs.GetInt(UI_Bag_InfoUI.vip1_giveItemCount_cur_readLocal + BY_GlobalData.m_iUserId);
                    if (giveItemCount + curSendCount > temp.vip1_haveItemPresentCount_max)
                    {
                        realCount = temp.vip1_haveItemPresentCount_max - giveItemCount;
                        if (realCount == 0)
                        {
                            isShowState = 2;
                        }
                        else
                        {
                            isShowState = 3;
                        }
                    }
                }
            }
            else
            {
                // At every other VIP level, only guns are limited, by the vip2Up quota; items pass
                // through unchanged.
                if (propDescription.iPropType == PropDescription.PropType.Type_Gun)
                {
                    if (temp.haveSendGunCount + curSendCount > temp.vip2Up_haveGunPresentCount_max)
                    {
                        realCount = temp.vip2Up_haveGunPresentCount_max - temp.haveSendGunCount;
                        if (realCount == 0)
                        {
                            isShowState = 2;
                        }
                        else
                        {
                            isShowState = 3;
                        }
                    }
                }
            }
            if (isShowState == 1)
            {
                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_650"));
            }
            else if (isShowState == 2)
            {
                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_809", realCount));
            }
            else if (isShowState == 3)
            {
                PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_808", realCount));
            }
            return realCount;
        }
    }
}
