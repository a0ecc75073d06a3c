/*
 * Builds and sends the custom activity HTTP requests (types 201 and 208 to 215) and decodes their
 * replies. Each static Send method fills a request class that begins with an LBMsgHeadDef, sets
 * the shared isSend flag and passes the object to BY_LbHttpMsgReq.HttpSendMsg. HandleInfoRes later
 * gets the reply bytes with the same type number and branches on it, while HandleCommonError gets
 * the server's error text for type 201. Replies are read either field by field with
 * DataInputStream or as whole sequential-layout classes through XConvert, then pushed into
 * CustomizeActivityManage, the activity UI singletons and PlayerPrefs. Some flows depend on call
 * order: the rank page is stored before its request goes out, and a claim reply (209) can start a
 * series of status polls (210).
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model;
using PokerCommon.Util;
using Sdk;
using Utilities;
using Happy_BuYu.Lobby;
using PokerCommon.Model.Msg;
using UnityEngine;

namespace Happy_BuYu.CustomActivity {
    public class CustomizeActivityNetSender {

        private const string TAG = "CustomizeActivityNetSender ";

        /// <summary>
        /// PlayerPrefs key prefix; the user id is appended, so each account on the device keeps its
        /// own flag. HandleCommonError sets it to 1 for one of the two known 201 error texts.
        /// </summary>
        public const string testRebate_NoReward = "testRebate_NoReward_";

        /// <summary>
        /// PlayerPrefs key prefix plus user id, set to 1 by HandleCommonError for the other known
        /// 201 error text. That same branch also writes the day counter.
        /// </summary>
        public const string testRebate_Complete = "testRebate_Complete_";

        /// <summary>
        /// PlayerPrefs key prefix plus user id for a day counter. The 201 success branch adds one
        /// to it; the error path overwrites it with BY_CustomizeActivityData.iTestRebateGetDay.
        /// </summary>
        public const string testRebateGetDay = "testRebateGetDay_";

        /// <summary>
        /// PlayerPrefs key prefix plus user id. The 201 success branch stores the server time under
        /// it as "yyyy-MM-dd HH:mm:ss" text.
        /// </summary>
        public const string testRebateGetTime = "testRebateGetTime_";

        /// <summary>
        /// Every Send method in this class sets this to true. HandleInfoRes sets it back to false
        /// as its last step for every reply type, and also when pMsg is null.
        /// </summary>
        public static bool isSend = false;

        /// <summary>
        /// Set to true only in the 208 reply branch, just before that branch itself asks for task
        /// progress through UI_DayTask.SendMsg_taskProgress.
        /// </summary>
        public static bool isSendTaskIng;

        /// <summary>
        /// Counts status replies for one exchange claim that are neither done nor at the day limit.
        /// It is reset to 0 on success or once it reaches 10, which caps the 3 second polling loop.
        /// </summary>
        public static int getActivityAwardStatusCount=0;

        /////////////////////定制活动请求开始

        [StructLayout(LayoutKind.Sequential)]
        public class MsgActivityBaseReqDef
        {
            /// <summary>
            /// Holds only the header, so it is used for requests with no body, such as type 211 in
            /// SendGetFastMatchRank.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetActivityInfoReqDef {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            /// <summary>
            /// The 32 matches the ReadString(32) the 208 reply uses when it reads the activity key
            /// back.
            /// </summary>
            [MyAttribute(32)]
            public string sActivityKey;
        }
 
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetActivityInfoResDef {
            /// <summary>
            /// A reply class with this layout is not read in HandleInfoRes: the 208 branch reads
            /// these two ints and everything after them by hand with DataInputStream.
            /// </summary>
            public Int32 iResult;
            public Int32 iActivityCount;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgActivityInitInfoResDef {
            /// <summary>
            /// One progress entry from the first list of a 208 reply. Its progress and award
            /// strings are copied into the MsgActivityInfoResDef that has the same iId.
            /// </summary>
            public Int32 iId;
            [MyAttribute(64)]
            public string sProgress;
            [MyAttribute(64)]
            public string sGetAward;
        }
 
        [StructLayout(LayoutKind.Sequential)]
        public class MsgActivityInfoResDef {
            /// <summary>
            /// Built by hand in the 208 branch and not through XConvert. The stream holds the
            /// config fields in their own order, with iGoNum right after iResetType, while
            /// sProgress and sGetAward are filled from the matching init entry and not from the
            /// stream.
            /// </summary>
            public Int32 iId;
            [MyAttribute(64)]
            public string sName;
            public Int32 iType;
            public Int64 lShowTime;
            public Int64 lStartTime;
            public Int64 lEndTime;
            [MyAttribute(256)]
            public string sNote;
            [MyAttribute(256)]
            public string sParam;
            [MyAttribute(128)]
            public string sMainPic;
            [MyAttribute(128)]
            public string sTitlePic;
            public Int32 iResetType;
            [MyAttribute(64)]
            public string sProgress;
            [MyAttribute(64)]
            public string sGetAward;
            public Int32 iGoNum;
        }
 
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetAwardReqDef {
            /// <summary>
            /// iId and iIndex name the activity and the item inside it. The same pair is sent again
            /// as a 210 status request when a limited-prop exchange claim succeeds.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public Int32 iId;
            public Int32 iIndex;
        }
 
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetAwardResDef {
            /// <summary>
            /// The 209 reply carries only this result. Any non-zero value leaves the 209 branch
            /// doing nothing.
            /// </summary>
            public Int32 iResult;
        }
 
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetActivityAwardStatusReqDef {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public Int32 iId;
            public Int32 iIndex;
        }
 
        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetActivityAwardStateResDef {
            /// <summary>
            /// Read whole by XConvert in the 210 branch. iState 1 means the claim is complete.
            /// iAmount is the count used today, which is compared with the item's mDayLimit.
            /// </summary>
            public Int32 iResult;
            public Int32 iState;
            [MyAttribute(128)]
            public string sNote;
            public Int32 iAmount;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetActivityFastMatchRankResDef {
            /// <summary>
            /// Header of both the 211 and 215 replies. iCount MsgFastMatchRankResDef records follow
            /// it right after its XConvert object size.
            /// </summary>
            public Int32 iResult;
            public Int32 iCount;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgFastMatchRankResDef {
            public Int32 iUserId;
            public Int32 iChampionTime;
            [MyAttribute(64)]
            public string sName;
            public Int32 iSex;
            public Int32 iLv;
            [MyAttribute(256)]
            public string sHead;
            public Int32 iVip;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgSingleIntResDef {
            /// <summary>
            /// In the 211 reply one of these holds how many rank ints follow, and each rank int
            /// after it uses the same layout.
            /// </summary>
            public Int32 iData;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgCallExchangeRecondReqDef {
            /// <summary>
            /// The page number is sent as is. The 213 reply appends its records to
            /// UI_ActivityCallExchangeInfo.infoList and does not replace any of them.
            /// </summary>
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public Int32 iId;
            public Int32 iPage;
        }
 
        [StructLayout(LayoutKind.Sequential)]
        public class MsgExchangeRecondResDef {
            public Int32 iData;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgGetMyFastMatchRankReqDef {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public Int32 iId;
        }

        [StructLayout(LayoutKind.Sequential)]
        public class MsgFastMatchRankReqDef {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            /// <summary>
            /// The page is also written to curRankInfo.rankCurPage before sending, because the 215
            /// reply uses it to choose which slice of list_Info to replace.
            /// </summary>
            public Int32 page;
            public Int32 iId;
        }

        /// <summary>
        /// Sends request 208 with the key the client already holds. The reply can then carry only
        /// progress (iMoreResult non-zero) or a full set of configs plus a new key. The manager
        /// records the server time of this send.
        /// </summary>
        public static void SendGetActivityInfo(string key) {

            CPrint.printWarning("CustomizeActivityNetSender SendMsg---SendGetActivityInfo");
            isSend = true;
            MsgGetActivityInfoReqDef req = new MsgGetActivityInfoReqDef();
            req.sActivityKey = key;
            BY_LbHttpMsgReq.HttpSendMsg(208, req, true);

            CustomizeActivityManage.self.rememberLast_SendActivityInfo = BY_GlobalData.GetServerTime();
        }

        /// <summary>
        /// Sends claim request 209 for one item. The 209 reply branch does not use id or index: it
        /// acts on UI_CustomizeActivity.sendActivityItem, so that item must be set before this
        /// call.
        /// </summary>
        public static void SendGetActivityAward(int id, int index) {
            CPrint.printString("CustomizeActivityNetSender SendMsg---SendGetActivityAward");
            isSend = true;
            MsgGetAwardReqDef req = new MsgGetAwardReqDef();
            req.iId = id;
            req.iIndex = index;
            BY_LbHttpMsgReq.HttpSendMsg(209, req, true);
        }

        /// <summary>
        /// Sends status request 210. It is called directly after a successful limited-prop claim
        /// and, through the UI's string-named Invoke, every 3 seconds while a claim is still
        /// pending.
        /// </summary>
        public static void SendGetActivityAwardStatus(int id, int index) {
            CPrint.printString("CustomizeActivityNetSender SendMsg---SendGetActivityAwardSTATUS");
            isSend = true;
            MsgGetActivityAwardStatusReqDef req = new MsgGetActivityAwardStatusReqDef();
            req.iId = id;
            req.iIndex = index;
            BY_LbHttpMsgReq.HttpSendMsg(210, req, true);
        }

        public static void SendGetFastMatchRank() {
            CPrint.printString("CustomizeActivityNetSender SendMsg---SendGetFastMatchRank");
            isSend = true;
            MsgActivityBaseReqDef req = new MsgActivityBaseReqDef();
            BY_LbHttpMsgReq.HttpSendMsg(211, req, true);
        }

        /// <summary>
        /// Sends request 213 for one page of exchange records.
        /// UI_ActivityCallExchangeInfo.isloadOver is set to true as soon as the reply arrives.
        /// </summary>
        public static void SendGetCallExchangeRecond(int id, int page) {
            CPrint.printString("CustomizeActivityNetSender SendMsg---SendGetCallExchangeRecond");
            isSend = true;
            MsgCallExchangeRecondReqDef req = new MsgCallExchangeRecondReqDef();
            req.iId = id;
            req.iPage = page;
            BY_LbHttpMsgReq.HttpSendMsg(213, req, true);
        }

        /// <summary>
        /// Besides the shared isSend flag, this sets the UI's own isSend and stores the id on the
        /// UI. The 214 branch clears the UI flag only when the result is non-zero.
        /// </summary>
        public static void SendGetMyFastMatchRank(int id) {
            CPrint.printString("CustomizeActivityNetSender SendMsg---SendGetMyFastMatchRank");
            isSend = true;
            MsgGetMyFastMatchRankReqDef req = new MsgGetMyFastMatchRankReqDef();
            req.iId = id;
            UI_CustomizeActivity.self.sendGetRankInfoId = id;
            BY_LbHttpMsgReq.HttpSendMsg(214, req, true);
            UI_CustomizeActivity.self.isSend = true;
        }

        /// <summary>
        /// The page is stored on the fast match UI before sending, so that the 215 reply knows
        /// which ten-entry slice of list_Info it replaces.
        /// </summary>
        public static void SendGetFastMatchRankByPage(int page,int id) {
            CPrint.printString("CustomizeActivityNetSender SendMsg---SendGetFastMatchRankByPage  ,page=" + page);
            isSend = true;
            MsgFastMatchRankReqDef req = new MsgFastMatchRankReqDef();
            req.page = page;
            req.iId = id;
            UI_ActivityFastMatch.self.curRankInfo.rankCurPage = page;
            UI_CustomizeActivity.self.isSend = true;

            BY_LbHttpMsgReq.HttpSendMsg(215, req, true);
        }

        /// <summary>
        /// Sends each reply type to its branch. DataInputStream branches read fields in a fixed
        /// order, and XConvert branches read fixed-size objects at computed offsets. Only a null
        /// pMsg skips all branches; isSend is cleared in every case.
        /// </summary>
        public static void HandleInfoRes(byte[] pMsg, int type) {
            if (pMsg != null) {

              
                    // The 208 reply is read in order: result, a count of init entries (id, 64-char
                    // progress, 64-char award), a second result, and then, if that is 0, a 32-char
                    // key, a count of configs and the config records. Each read must follow the
                    // wire order, or every later field shifts.
                    if (type == 208) {
                        DataInputStream stream = new DataInputStream(pMsg, 0);
                        int iResult = stream.ReadInt();
                        CPrint.printWarning("CustomizeActivityNetSender HandleInfoRes---BY_LbMsgType.HANDLE_CUSTOM_ACTI_GET_INFO ,result=" + iResult);
                        if (iResult == 0) {
                            List<MsgActivityInitInfoResDef> initList = new List<MsgActivityInitInfoResDef>();
                            int activityCount = stream.ReadInt();
                            CPrint.printWarning("CustomizeActivityNetSender HandleInfoRes---BY_LbMsgType.HANDLE_CUSTOM_ACTI_GET_INFO ,activityCount=" + activityCount);
                            for (int i = 0; i < activityCount; i++) {
                                MsgActivityInitInfoResDef info = new MsgActivityInitInfoResDef();
                                info.iId = stream.ReadInt();
                                info.sProgress = stream.ReadString(64);
                                info.sGetAward = stream.ReadString(64);
                                initList.Add(info);
                            }
                            // When this second result is not 0 the reply holds no key or configs,
                            // so only the progress from initList is applied.
                            int iMoreResult = stream.ReadInt();
                            if (CustomizeActivityManage.self == null) {
                                CustomizeActivityManage.self = new CustomizeActivityManage();
                            }
                            if (iMoreResult == 0) {
                                List<MsgActivityInfoResDef> actList = new List<MsgActivityInfoResDef>();
                                // The new key is saved to PlayerPrefs under "activityRedKey" plus
                                // the user id, so later sessions keep the last key received.
                                BY_CustomizeActivityData.sActivityKey = stream.ReadString(32);
                                PlayerPrefs.SetString("activityRedKey" + BY_GlobalData.m_iUserId, BY_CustomizeActivityData.sActivityKey);
                                PlayerPrefs.Save();
                                int cofCount = stream.ReadInt();
                                CPrint.printWarning("CustomizeActivityNetSender HandleInfoRes---BY_LbMsgType.HANDLE_CUSTOM_ACTI_GET_INFO ,cofCount=" + cofCount);
                                for (int i = 0; i < cofCount; i++) {
                                    MsgActivityInfoResDef info = new MsgActivityInfoResDef();
                                    info.iId = stream.ReadInt();
                                    // This finds the init entry with the same id by linear search.
                                    // A config with no matching init entry keeps null progress and
                                    // award strings.
                                    for (int j = 0; j < initList.Count; j++) {
                                        if (info.iId == initList[j].iId) {
                                            info.sProgress = initList[j].sProgress;
                                            info.sGetAward = initList[j].sGetAward;
                                            break;
                                        }
                                    }
                                    info.sName = stream.ReadString(64);
                                    info.iType = stream.ReadInt();
                                    info.lShowTime = stream.ReadLong();
                                    info.lStartTime = stream.ReadLong();
                                    info.lEndTime = stream.ReadLong();
                                    info.sNote = stream.ReadString(256);
                                    info.sParam = stream.ReadString(256);
                                    info.sMainPic = stream.ReadString(128);
                                    info.sTitlePic = stream.ReadString(128);
                                    info.iResetType = stream.ReadInt();
                                    info.iGoNum = stream.ReadInt();

                                    actList.Add(info);
                                }
                                // With configs present, the manager is rebuilt from actList. A
                                // valid reply with zero configs only updates progress from
                                // initList, the same as the non-zero iMoreResult path.
                                if (cofCount > 0) {
                                    CustomizeActivityManage.self.Init(actList);
                                } else {
                                    CustomizeActivityManage.self.NetUpdateProgress(initList);
                                }
                            } else {
                                if (CustomizeActivityManage.self == null) {
                                    CustomizeActivityManage.self = new CustomizeActivityManage();
                                }
                                CustomizeActivityManage.self.NetUpdateProgress(initList);
                            }
                            
                            UI_CustomizeActivity.staticUrl = BY_CenterServerManage.GetDownLoadImageUrl();
                      
                            // If task progress has not been requested yet, it is requested now and
                            // isSendTaskIng marks this. Otherwise the activity tab list is rebuilt
                            // at once if the UI is open.
                            if (!GameRedPointAndReSendAct.isHaveSendGetTaskProgress) {
                                isSendTaskIng = true;
                                UI_DayTask.SendMsg_taskProgress();
                            } else {
                                if (UI_CustomizeActivity.self != null) {
                                    UI_CustomizeActivity.self.InitTabList();
                                }
                            }
                            UI_Lb_Right.self.SetActivityRedDotTag(UI_CustomizeActivity.CheckRedDot());
                        }
                        // This flag is set even when iResult is non-zero, so a failed 208 still
                        // counts as having asked for activity progress.
                        GameRedPointAndReSendAct.isHaveSendGetActivityProgress = true;
                    } else if (type == 209) {
                        CPrint.printString("CustomizeActivityNetSender HandleInfoRes---BY_LbMsgType.HANDLE_CUSTOM_ACTI_GET_AWARD");
                        int offSet = 0;
                        // offSet starts at 0 and only the leading result int is read.
                        MsgGetAwardResDef res = XConvert.ToObject<MsgGetAwardResDef>(pMsg, ref offSet);
                        if (res.iResult == 0) {
                            if (UI_CustomizeActivity.sendActivityItem != null) {
                                // The item being claimed sets the follow-up. A lottery exchange
                                // hands over to the UI's ExChangeGoods. A prop-for-gift exchange
                                // spends props and grants awards locally. A limited-prop exchange
                                // starts 210 status polling. Any other type grants its awards and
                                // marks the item as already received.
                                if (UI_CustomizeActivity.sendActivityItem.mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_LotteryExchange) {
                                    CustomizeActivityManage.self.isSendBill = true;
                                    UI_CustomizeActivity.self.panel_Loading.gameObject.SetActive(true);
                                    UI_CustomizeActivity.self.ExChangeGoods();
                                } else if (UI_CustomizeActivity.sendActivityItem.mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeGift) {
                                    BY_LbPlayerNode playerInfo = GDUtil.myPlay as BY_LbPlayerNode;
                                    // The claim's cost is taken from the local player: mCondCount
                                    // of prop mCondNum. The server is not asked again.
                                    playerInfo.UseProp(((CustomizeActivityItemExchange)UI_CustomizeActivity.sendActivityItem).mCondNum, UI_CustomizeActivity.sendActivityItem.mCondCount);
                                    // datas starts as null and each mGainAward row is appended
                                    // with Tools.addToIntArr2. The same array then feeds both
                                    // GoodsNetSender.AddAward and the award popup.
                                    int[][] datas = null;
                                    for (int i = 0; i < UI_CustomizeActivity.sendActivityItem.mGainAward.Length; i++) {
                                        int[] award = UI_CustomizeActivity.sendActivityItem.mGainAward[i];
                                        datas = Tools.addToIntArr2(datas, award);
                                    }

                                    GoodsNetSender.AddAward(datas, 1, true);
                                    UI_ShowAwardUI04.ExParam parma;
                                    parma = new UI_ShowAwardUI04.ExParam();
                                    parma.list_Award = datas;
                                    parma.fromType = UI_ShowAwardUI04.FromType.FromType_CustomizeActivity;
                                    UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, parma, 0f, 0f);
                                    if (UI_CustomizeActivity.self != null) {
                                        UI_CustomizeActivity.self.SetLotteryCountShow();
                                    }
                                    UI_CustomizeActivity.self.RefreshSingleActivityRedDot(((CustomizeActivity_Ordinary)UI_CustomizeActivity.sendActivityItem.mBelongActivity));
                                    UI_Lb_Right.self.SetActivityRedDotTag(UI_CustomizeActivity.CheckRedDot());
                                } else if (UI_CustomizeActivity.sendActivityItem.mBelongActivity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp) {
                                    // isSendBill marks a claim as pending. The 210 branch
                                    // schedules retries only while it is true and clears it on
                                    // success, at the day limit or after ten tries.
                                    CustomizeActivityManage.self.isSendBill = true;
                                    UI_CustomizeActivity.self.panel_Loading.gameObject.SetActive(true);
                                    SendGetActivityAwardStatus(((CustomizeActivity_Ordinary)UI_CustomizeActivity.sendActivityItem.mBelongActivity).mId, UI_CustomizeActivity.sendActivityItem.mIndex);
                                } else {
                                    int[][] datas = null;
                                    for (int i = 0; i < UI_CustomizeActivity.sendActivityItem.mGainAward.Length; i++) {
                                        int[] award = UI_CustomizeActivity.sendActivityItem.mGainAward[i];
                                        datas = Tools.addToIntArr2(datas, award);
                                    }

                                    GoodsNetSender.AddAward(datas, 1, true);
                                    UI_ShowAwardUI04.ExParam parma;
                                    parma = new UI_ShowAwardUI04.ExParam();
                                    parma.list_Award = datas;
                                    parma.fromType = UI_ShowAwardUI04.FromType.FromType_CustomizeActivity;
                                    UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, parma, 0f, 0f);
                                    // The item's prefab is treated as ActivityItem_Ordinary here.
                                    // The Get button is hidden and the tick shown, so the item
                                    // cannot be claimed twice from this view.
                                    ActivityItem_Ordinary item = (ActivityItem_Ordinary)UI_CustomizeActivity.sendActivityItem.pfb_ActivityItem;
                                    item.btn_Get.gameObject.SetActive(false);
                                    item.spr_Tick.gameObject.SetActive(true);
                                    UI_CustomizeActivity.sendActivityItem.mState = CustomizeActivityItemBase.ActivityState.State_AlreadyReceive;

                                    UI_CustomizeActivity.self.RefreshSingleActivityRedDot(((CustomizeActivity_Ordinary)UI_CustomizeActivity.sendActivityItem.mBelongActivity));
                                    // GetAwardSortList runs after the state is set to
                                    // State_AlreadyReceive, so the sort sees the item as claimed.
                                    UI_CustomizeActivity.self.GetAwardSortList();
                                    UI_Lb_Right.self.SetActivityRedDotTag(UI_CustomizeActivity.CheckRedDot());
                                }

                            }
                        }
                    } else if (type == 210) {
                        CPrint.printString("CustomizeActivityNetSender HandleInfoRes---BY_LbMsgType.HANDLE_CUSTOM_ACTI_GET_STATUS");
                        int offSet = 0;
                        MsgGetActivityAwardStateResDef res = XConvert.ToObject<MsgGetActivityAwardStateResDef>(pMsg, ref offSet);
                        if (res.iResult == 0) {
                            // The status is applied to UI_CustomizeActivity.sendActivityItem, the
                            // item from the claim that led to this poll.
                            CustomizeActivity activity = UI_CustomizeActivity.sendActivityItem.mBelongActivity;
                            if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_LotteryExchange) {
                                UI_CustomizeActivity.self.todayExchangeAmount = res.iAmount;
                                // Remaining count = mDayLimit - iAmount. With a limit of 5 and 2
                                // used, the tip reads the remaining-text prefix followed by "3/5".
                                int show = ((CustomizeActivityItemLottery)UI_CustomizeActivity.sendActivityItem).mDayLimit - res.iAmount;
                                ActivityItem_Exchange item = (ActivityItem_Exchange)UI_CustomizeActivity.sendActivityItem.pfb_ActivityItem;
                                item.lb_Tips.text = UI_CustomizeActivity.self.todayRemainingStr + show + "/" + ((CustomizeActivityItemLottery)UI_CustomizeActivity.sendActivityItem).mDayLimit;
                                item.lb_Tips.gameObject.SetActive(true);
                            } else if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp) {
                                UI_CustomizeActivity.self.ActivityPropExchangeCallCount = res.iAmount;
                                int show = ((CustomizeActivityItemExchange)UI_CustomizeActivity.sendActivityItem).mDayLimit - res.iAmount;
                                // The same remaining count goes into the limited-prop counter
                                // label, with the number wrapped in a colour tag. The panel is
                                // only shown if that activity is the current one.
                                UI_CustomizeActivity.self.lb_ActivityPropExchangeCount.text = "[FC641B]" + show + "[-]" + "/" + ((CustomizeActivityItemExchange)UI_CustomizeActivity.sendActivityItem).mDayLimit;
                                if (CustomizeActivityManage.self.curActivity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp) {
                                    UI_CustomizeActivity.self.trans_ActivityPropExchange.gameObject.SetActive(true);
                                }
                            }
                            // When the UI asked only for today's amount, the counters above are
                            // refreshed and the claim result logic below is skipped.
                            if (!UI_CustomizeActivity.self.isGetTodayExchangeAmount) {
                                // iState 1 ends the claim. For limited props the cost is spent
                                // locally, and then the poll counter, isSendBill and the loading
                                // panel are reset before the success text from sNote is shown.
                                if (res.iState == 1) {
                                    if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp) {
                                        BY_LbPlayerNode playerInfo = GDUtil.myPlay as BY_LbPlayerNode;
                                        int propId = ((CustomizeActivityItemExchange)UI_CustomizeActivity.sendActivityItem).mCondNum;
                                        playerInfo.UseProp(propId, UI_CustomizeActivity.sendActivityItem.mCondCount);
                                        UI_CustomizeActivity.self.SetActivityPropCountShow();
                                    }
      
                                    getActivityAwardStatusCount = 0;
                                    CustomizeActivityManage.self.UpdateBillExChangeState(activity.mType);
                                    CustomizeActivityManage.self.isSendBill = false;
                                    UI_CustomizeActivity.self.panel_Loading.gameObject.SetActive(false);
                                    UI_CustomizeActivity.self.ShowCallExchangeSuccess(res.sNote);
                                    UI_CustomizeActivity.sendActivityItem.mState = CustomizeActivityItemBase.ActivityState.State_AlreadyReceive;
                                    UI_CustomizeActivity.self.RefreshSingleActivityRedDot(((CustomizeActivity_Ordinary)UI_CustomizeActivity.sendActivityItem.mBelongActivity));
                                    UI_Lb_Right.self.SetActivityRedDotTag(UI_CustomizeActivity.CheckRedDot());
                                    UI_MGMessage.SendMGMessage();
                                } else {
                                    int limitAmount = 0;
                                    if (activity.mType == BY_CustomizeActivityData.ActivityType.CA_ActivityPropExchangeLimitedProp) {
                                        limitAmount = ((CustomizeActivityItemExchange)UI_CustomizeActivity.sendActivityItem).mDayLimit;
                                    } else {
                                        limitAmount = ((CustomizeActivityItemLottery)UI_CustomizeActivity.sendActivityItem).mDayLimit;
                                    }
                                    // Not finished yet: if the used amount already equals the day
                                    // limit, polling stops and the day-limit message is shown.
                                    if (res.iAmount == limitAmount) {
                                        CustomizeActivityManage.self.isSendBill = false;
                                        UI_CustomizeActivity.self.panel_Loading.gameObject.SetActive(false);
                                        BY_AlertPanel.m_instance.Display(UI_CustomizeActivity.self.maxTodayAmountStr, null, null, true, null);
                                    } else {
                                        // Each unfinished reply adds one. Replies 1 to 9 schedule
                                        // another poll 3 seconds later (if a claim is still
                                        // pending and the UI exists). The 10th resets the counter
                                        // and shows the failure text, so one claim polls about 30
                                        // seconds at most.
                                        getActivityAwardStatusCount++;

                                        if (getActivityAwardStatusCount < 10)
                                        {
                                            if (CustomizeActivityManage.self.isSendBill && UI_CustomizeActivity.self != null)
                                            {
                                                UI_CustomizeActivity.self.Invoke("SendGetActivityAwardStatus", 3f);
                                            }
                                        }
                                        else {
                                            getActivityAwardStatusCount = 0;
                                            CustomizeActivityManage.self.isSendBill = false;
                                            UI_CustomizeActivity.self.panel_Loading.gameObject.SetActive(false);
                                            BY_AlertPanel.m_instance.Display(UI_CustomizeActivity.self.exchangeFailStr, null, null, true, null);   
                                        }
                                    }
                                }
                            }   
                        }
                        // Cleared after every 210 reply, whatever the result, so the next status
                        // reply is handled as a claim result unless the UI sets the flag again.
                        UI_CustomizeActivity.self.isGetTodayExchangeAmount = false;
                    } else if (type == 211) {
                        CPrint.printString("CustomizeActivityNetSender HandleInfoRes---BY_LbMsgType.HANDLE_CUSTOM_ACTI_GET_RANK");
                        int offSet = 0;
                        MsgGetActivityFastMatchRankResDef res = XConvert.ToObject<MsgGetActivityFastMatchRankResDef>(pMsg, ref offSet);
                        CPrint.printWarning("CustomizeActivityNetSender 获取快速赛排行结果=" + res.iResult+",排行数量"+res.iCount);
                        if (res.iResult == 0) {
                            // Offsets are summed from XConvert.GetObjectSize. offSet is reset to
                            // this sum before each read, so positions do not depend on what
                            // ToObject leaves in offSet. With iCount 3, the records start at
                            // infoSize, infoSize + rankSize and infoSize + 2 * rankSize.
                            int infoSize = XConvert.GetObjectSize<MsgGetActivityFastMatchRankResDef>();
                            int rankSize = XConvert.GetObjectSize<MsgFastMatchRankResDef>();
                            // The decoded records are collected in rankList, while this branch
                            // passes only myRank to the UI.
                            List<MsgFastMatchRankResDef> rankList = new List<MsgFastMatchRankResDef>();
                            for (int i = 0; i < res.iCount; i++) {
                                offSet = infoSize;
                                MsgFastMatchRankResDef rank = XConvert.ToObject<MsgFastMatchRankResDef>(pMsg, ref offSet);
                                rankList.Add(rank);
                                infoSize += rankSize;
                            }

                            offSet = infoSize;
                            // After the records comes an int count, then that many rank ints. At
                            // most two are kept in myRank, and the rest of the buffer is not read.
                            MsgSingleIntResDef rankCount = XConvert.ToObject<MsgSingleIntResDef>(pMsg, ref offSet);
                            int intSize = XConvert.GetObjectSize<MsgSingleIntResDef>();
                            infoSize += intSize;
                            int[] myRank = new int[2];
                            for (int i = 0; i < rankCount.iData && i < myRank.Length; i++) {
                                offSet = infoSize;
                                MsgSingleIntResDef count = XConvert.ToObject<MsgSingleIntResDef>(pMsg, ref offSet);
                                myRank[i] = count.iData;
                                infoSize += intSize;
                            }

                            UI_ActivityFastMatch.self.SetMyRank(myRank);



                        }
                    } else if (type == 213) {
                        DataInputStream stream = new DataInputStream(pMsg, 0);
                        // isloadOver is set before the result is checked, so the record view stops
                        // waiting even when the request failed.
                        UI_ActivityCallExchangeInfo.isloadOver = true;
                        int iResult = stream.ReadInt();
                        if (iResult == 0) {
                            int count = stream.ReadInt();
                            // The list is created on first use and added to afterwards, so records
                            // from later pages go after earlier ones. addCount stores only this
                            // reply's count.
                            if (UI_ActivityCallExchangeInfo.infoList == null) {
                                UI_ActivityCallExchangeInfo.infoList = new List<UI_ActivityCallExchangeInfo.Info>();
                            }
                            UI_ActivityCallExchangeInfo.addCount = count;
                            UI_ActivityCallExchangeInfo.Info info;

                            info = new UI_ActivityCallExchangeInfo.Info();
                            CPrint.printString(type + "  记录数量：" + count);
                            for (int i = 0; i < count; i++) {
                                long exchangeTime = stream.ReadLong();
                                // Each record is a long time (converted with
                                // Tools.JavaTimeToUnityTime), a 32-char name and an int index.
                                info.time = Tools.JavaTimeToUnityTime(exchangeTime);
                                info.name = stream.ReadString(32);
                                info.index = stream.ReadInt();
                                UI_ActivityCallExchangeInfo.infoList.Add(info);
                            }
                            // The open record view refreshes only when this page added at least
                            // one record.
                            if (count > 0 && UI_ActivityCallExchangeInfo.self != null) {
                                UI_ActivityCallExchangeInfo.self.UpdateList();
                            }
                        }
                    } else if (type == 214) {
                        DataInputStream stream = new DataInputStream(pMsg, 0);
                        int iResult = stream.ReadInt();
                        CPrint.printWarning("CustomizeActivityNetSender 获取快速赛自己排行结果=" + iResult);
                        if (iResult == 0) {
                            int count = stream.ReadInt();
                            int[] arrayRank = new int[2];
                            // Reads up to two rank ints. A larger count keeps only the first two,
                            // and a count of 0 leaves both as 0.
                            for (int i = 0; i < count && i < arrayRank.Length; i++) {
                                arrayRank[i] = stream.ReadInt();
                            }
                            UI_ActivityFastMatch.self.SetMyRank(arrayRank);
                            UI_ActivityFastMatch.self.UpdateFastMatchRankList();
                        } else {
                            UI_CustomizeActivity.self.isSend = false;
                        }
                    } else if (type == 215) {
                        // isloadOver is set as soon as a 215 reply arrives, whether or not it
                        // succeeded.
                        UI_CustomizeActivity.isloadOver = true;
                        int offSet = 0;
                        MsgGetActivityFastMatchRankResDef res = XConvert.ToObject<MsgGetActivityFastMatchRankResDef>(pMsg, ref offSet);
                        CPrint.printWarning("CustomizeActivityNetSender 获取快速赛排行结果=" + res.iResult + ",排行数量" + res.iCount);
                        if (res.iResult == 0) {
                            int infoSize = XConvert.GetObjectSize<MsgGetActivityFastMatchRankResDef>();
                            int rankSize = XConvert.GetObjectSize<MsgFastMatchRankResDef>();

                            UI_ActivityFastMatch.self.curRankInfo.addCount = res.iCount;
                            MsgFastMatchRankResDef rank;
                            // Page p owns list_Info indices (p - 1) * 10 to p * 10 - 1. For page 3
                            // that is 20 to 29; with 25 entries the top is clamped to 24. With
                            // page 0, or an empty list, maxIndex is below minIndex and nothing is
                            // removed.
                            int minIndex = (UI_ActivityFastMatch.self.curRankInfo.rankCurPage - 1) * 10;
                            int maxIndex = UI_ActivityFastMatch.self.curRankInfo.rankCurPage * 10 - 1;
                            if (minIndex < 0) {
                                minIndex = 0;
                            }
                            if (maxIndex >= UI_ActivityFastMatch.self.curRankInfo.list_Info.Count) {
                                maxIndex = UI_ActivityFastMatch.self.curRankInfo.list_Info.Count - 1;
                            }
                            // The slice is removed from the top down so each RemoveAt leaves the
                            // lower indices in place. The new records are then appended at the end
                            // of the list and not put back in the old slice.
                            for (int i = maxIndex; i >= minIndex; i--) {
                                UI_ActivityFastMatch.self.curRankInfo.list_Info.RemoveAt(i);
                            }
                          

                            for (int i = 0; i < res.iCount; i++) {
                                offSet = infoSize;
                                rank = XConvert.ToObject<MsgFastMatchRankResDef>(pMsg, ref offSet);
                                UI_ActivityFastMatch.self.curRankInfo.list_Info.Add(rank);
                                infoSize += rankSize;
                            }

                                // Any records make the list refresh. An empty page hides the list
                                // and clears the UI's isSend.
                                if (res.iCount > 0) {
                                    UI_ActivityFastMatch.self.gameObject.SetActive(true);
                                    if (UI_ActivityFastMatch.self != null) {
                                        UI_ActivityFastMatch.self.UpdateFastMatchRankList();
                                    }
                                } else {
                                    UI_ActivityFastMatch.self.gameObject.SetActive(true);
                                    if (UI_ActivityFastMatch.self != null) {
                                        UI_ActivityFastMatch.self.HideFastMatchList();
                                    }
                                    UI_CustomizeActivity.self.isSend = false;
                                }
                        } else {
                            UI_CustomizeActivity.self.isSend = false;
                        }
                    } else if (type == 201) {
                        DataInputStream stream = new DataInputStream(pMsg, 0);
                        int iResult = stream.ReadInt();
                        CPrint.printWarning("CustomizeActivityNetSender 获取内测返利= " + iResult);
                        if (iResult == 0) {

                            // PlayerPrefs.GetInt returns 0 when the key is missing, so the first
                            // success stores day count 1 along with the server time as formatted
                            // text.
                            int dayCount = PlayerPrefs.GetInt(testRebateGetDay + BY_GlobalData.m_iUserId);
                            dayCount++;
                            

                            PlayerPrefs.SetString(testRebateGetTime + BY_GlobalData.m_iUserId, Tools.UnityTimeToFormat(BY_GlobalData.GetServerTime(), "yyyy-MM-dd HH:mm:ss"));
                            PlayerPrefs.SetInt(testRebateGetDay + BY_GlobalData.m_iUserId, dayCount);
                            PlayerPrefs.Save();

                            // The award list is a count followed by pairs of ints. Each pair
                            // becomes one row of temp, which then goes to both AddAward and the
                            // award popup.
                            int size = stream.ReadInt();
                            int[][] temp = null;
                            for (int i = 0; i < size; i++) {
                                int[] award = new int[] { stream.ReadInt(), stream.ReadInt() };
                                temp = Tools.addToIntArr2(temp, award);
                            }

                            GoodsNetSender.AddAward(temp, 1, true);
                            UI_ShowAwardUI04.ExParam exParam;
                            exParam = new UI_ShowAwardUI04.ExParam();
                            exParam.list_Award = temp;
                            exParam.fromType = UI_ShowAwardUI04.FromType.FromType_CustomizeActivity;
                            UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI04, exParam, 0f, 0f);

                        }
                    }
            }
            isSend = false;
        }

        /// <summary>
        /// Only type 201 is handled, and all other request types are ignored here. Two exact error
        /// texts set the matching PlayerPrefs flag, and the second also sets the day counter to
        /// iTestRebateGetDay. For 201 the server text is always shown in an alert.
        /// </summary>
        public static void HandleCommonError(int iReqType, string errorInfo){
            if (iReqType == 201) {
                
                if (errorInfo.Equals("没有奖励可领取")) {
                    PlayerPrefs.SetInt(testRebate_NoReward + BY_GlobalData.m_iUserId, 1);
                    PlayerPrefs.Save();
                } else if (errorInfo.Equals("奖励已领完")) {
                    
                    PlayerPrefs.SetInt(testRebate_Complete+ BY_GlobalData.m_iUserId, 1);
                    PlayerPrefs.SetInt(testRebateGetDay + BY_GlobalData.m_iUserId,BY_CustomizeActivityData.iTestRebateGetDay);
                    PlayerPrefs.Save();
                }
                 BY_AlertPanel.m_instance.Display(errorInfo, string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
            }
        }

        /// <summary>
        /// Request body for type 201. The fixed sizes in MyAttribute go with the string fields, and
        /// two plain ints follow the session fields.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class NetReq_CouponGet
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            [MyAttribute(200)]
            public string openId;
            [MyAttribute(200)]
            public string openKey;
            [MyAttribute(200)]
            public string payToken;
            [MyAttribute(100)]
            public string pf;
            [MyAttribute(200)]
            public string pfKey;
            public int zoneid;
            [MyAttribute(200)]
            public string sessionId;
            [MyAttribute(200)]
            public string sessionType;
            public int infullPlatform;
        }

        /// <summary>
        /// Fills the 201 request from global login values and constants, with zoneid and
        /// infullPlatform fixed. A success reply is handled in the 201 branch of HandleInfoRes, and
        /// an error in HandleCommonError.
        /// </summary>
        public static void SendGetFeedbackBeta() {
            CPrint.printString("CustomizeActivityNetSender SendMsg---SendGetfeedbackBeta");
            isSend = true;

            NetReq_CouponGet req = new NetReq_CouponGet();
            req.openId = BY_GlobalData.g_openId;
            req.openKey = BY_GlobalData.g_openKey;
            req.payToken = Constant_Tencent.token_Pay;
            req.pf = Constant_Tencent.pf;
            req.pfKey = Constant_Tencent.pfKey;
            req.sessionId = Constant_Tencent.sessionId;
            req.sessionType = Constant_Tencent.sessionType;
            req.zoneid = 2;
            req.infullPlatform = 0;
            BY_LbHttpMsgReq.HttpSendMsg(201, req, true);
        }

    }
}
