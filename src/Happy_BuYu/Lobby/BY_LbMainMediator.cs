/*
 * Routes lobby traffic to the panels and handlers that act on it. HandleInsideMsg takes
 * string-typed client messages, such as socket failures, box opening and panel requests.
 * HandleNetMsg takes numbered server replies, first hiding the UI with id "-104" and then
 * switching on the dispatcher key and message number. Most local handlers decode the reply with
 * XConvert.ToObject, act only when iResult is 0, and update the player node (GDUtil.myPlay cast to
 * BY_LbPlayerNode) and the top bar. CallAuthenRes runs after authentication and may call
 * JudgeBlockRoom to put the player back into a room; FirstEnterGame grants newcomer and month-card
 * items to the display.
 */
using global::Happy_BuYu.GlobalVO;
using global::Happy_BuYu.Miner;
using global::Happy_BuYus.Util;
using global::PokerCommon.MsgIntercept.Interface;
using global::PokerCommon.Net.Interface;
using global::PokerCommon.Util;
using global::PokerUtil;
using global::Sdk;
using global::Utilities;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// Single lobby mediator: construction goes through CreateInstance, and callers reach it
	/// through Instance until ReleaseInstance clears it.
	/// </summary>
	public class BY_LbMainMediator : IGameLogicMediator
	{
		private const string TAG = "BY_LbMainMediator ";

		/// <summary>
		/// Set only by the constructor, so it holds the lobby passed to the first CreateInstance
		/// call after each release.
		/// </summary>
		public BY_LobbyMain m_pLobbyMain;

		private static Dictionary<string, int> fv;

		/// <summary>
		/// Private so that every instance comes from CreateInstance.
		/// </summary>
		private BY_LbMainMediator(BY_LobbyMain pLobbyMain)
		{
			this.m_pLobbyMain = pLobbyMain;
		}

		/// <summary>
		/// Shared instance: null before CreateInstance and again after ReleaseInstance.
		/// </summary>
		private static BY_LbMainMediator g_sLbMainMediator = null;

		/// <summary>
		/// Returns null when no instance exists, so callers that may run before CreateInstance or
		/// after ReleaseInstance must check for null.
		/// </summary>
		public static BY_LbMainMediator Instance
		{
			get
			{
				return BY_LbMainMediator.g_sLbMainMediator;
			}
		}

		/// <summary>
		/// When an instance already exists it is returned unchanged and pLobbyMain is ignored; to
		/// bind a different lobby, call ReleaseInstance first.
		/// </summary>
		public static BY_LbMainMediator CreateInstance(BY_LobbyMain pLobbyMain)
		{
			if (BY_LbMainMediator.g_sLbMainMediator == null)
			{
				BY_LbMainMediator.g_sLbMainMediator = new BY_LbMainMediator(pLobbyMain);
			}
			return BY_LbMainMediator.g_sLbMainMediator;
		}

		/// <summary>
		/// Only drops the static reference; code still holding the old object can keep using it.
		/// </summary>
		public static void ReleaseInstance()
		{
			if (BY_LbMainMediator.g_sLbMainMediator != null)
			{
				BY_LbMainMediator.g_sLbMainMediator = null;
			}
		}

		public BY_LobbyMain GetLobbyMain()
		{
			return this.m_pLobbyMain;
		}

		public void UpdateFiftyMs()
		{
		}

		/// <summary>
		/// Dispatches on the message string; a null type, "socketLinkSuccess" and any unlisted type
		/// fall through and do nothing.
		/// </summary>
		public void HandleInsideMsg(string strMsgType, object msgContent)
		{
			if (CPrint.isPrint)
			{
				Debug.Log("BY_LbMainMediator HandleInsideMsg() strMsgType=" + strMsgType);
			}
			BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
			string msgType = strMsgType;
			if (msgType != null)
			{
				if (msgType == "socketLinkSuccess")
				{
				}
				else if (msgType == "socketNotLink" || msgType == "socketError")
				{
					// Socket failures without a SocketDetailInfo, or with reqType 0, have no
					// request to report, so they are dropped silently.
					SocketDetailInfo socketDetailInfo = msgContent as SocketDetailInfo;
					if (socketDetailInfo == null || socketDetailInfo.reqType == 0)
					{
						return;
					}
					BY_LbHttpMsgReq.GetMsgRes(socketDetailInfo.reqType);
					// The error text is printed only when CPrint.isPrint is set, but it is always
					// written to GameLog.Log_Net together with the endpoint.
					string errorLog = "BY_LbMainMediator " + string.Format("reqType={0},status={1},error={2}", socketDetailInfo.reqType.IntTo0xStr(), socketDetailInfo.reqHttpStatus, socketDetailInfo.errorContent);
					if (CPrint.isPrint)
					{
						Debug.LogError(errorLog);
					}
					GameLog.Log_Net(errorLog, socketDetailInfo.m_strIp, (int)socketDetailInfo.m_iPort);
					// Builds "ip:port,errorCode", for example "host:8000,5". This text is appended
					// to the alert only when GameSet.isShowErrorMsg is true.
					string address = string.Concat(new object[]
					{
						socketDetailInfo.m_strIp,
						":",
						socketDetailInfo.m_iPort,
						",",
						socketDetailInfo.errorCode
					});
					// A failure of request type 27 gets the exception-exit alert; all other
					// request types go down the branch below, which uses the ordinary alert.
					if (socketDetailInfo.reqType == 27)
					{
						UIManager.HideUI("-104");
						BY_AlertPanel.m_instance.DisplayExceptionExit(TextLib.GetText("alert_047") + ((!GameSet.isShowErrorMsg) ? string.Empty : ("," + address)), null, 0);
					}
					else
					{
						// An HTTP status of "0" is counted in BY_LbHttpMsgReq.m_iHeartTestOutTime
						// before deciding whether to alert.
						if (socketDetailInfo.reqHttpStatus == "0")
						{
							BY_LbHttpMsgReq.m_iHeartTestOutTime++;
						}
						// No alert is shown when BY_MinerNetSender.SendOverNetFail returns true
						// for the request, or when reqType is 105. Otherwise CallBack_NetFail is
						// passed in both callback slots, so either way of closing the alert
						// restores the lobby state.
						if (!BY_MinerNetSender.SendOverNetFail(socketDetailInfo.reqType) && socketDetailInfo.reqType != 105)
						{
							UIManager.HideUI("-104");
							BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_047") + ((!GameSet.isShowErrorMsg) ? string.Empty : ("," + address)), null, new MessageCallBack(this.CallBack_NetFail), false, null, 10, new MessageCallBack(this.CallBack_NetFail), 1, BY_AlertPanel.ShowType.type_Common);
						}
					}
				}
				else
				{
					if (msgType == "baseErrorInfo")
					{
						// Assumes msgContent is a BaseErrorInfo; the decoded CommonRes is not used
						// further here, and the only effect is hiding "-104".
						BaseErrorInfo baseErrorInfo = msgContent as BaseErrorInfo;
						CommonRes commonRes = XConvert.ToObject<CommonRes>(baseErrorInfo.data);
						UIManager.HideUI("-104");
						return;
					}
					if (msgType == "lbEquipMedal")
					{
						object[] medalArgs = msgContent as object[];
						return;
					}
					// Expects an object[] whose first element is a boxed int result code and whose
					// second is a boxed int amount. The bag is refreshed whatever the code; only
					// code 0 adds the amount to top-bar slot 0 and re-runs ReChoose.
					if (msgType == "lbOpenBoxFinal")
					{
						object[] boxArgs = msgContent as object[];
						UI_Bag.RefrushItemInfo(false);
						if ((int)boxArgs[0] == 0)
						{
							UI_Lb_Top.self.AddMoneyEtc(0, (int)boxArgs[1]);
							BY_LbChooseScenePanel.self.ReChoose();
							return;
						}
						return;
					}
					else if (msgType == "-206")
					{
						// msgContent must be the tip text itself.
						BY_LbTipsPanel.self.DisplayMainTips((string)msgContent);
						return;
					}
					else
					{
						if (msgType == "receiveVipGun")
						{
							// msgContent must be a boxed int, which is forwarded unchanged as the
							// request argument.
							BY_LbHttpMsgReq.SendReceiveVipGunReq((int)msgContent);
							return;
						}
						if (msgType == "lbCallChooseRoomPanel")
						{
							UIManager.OpenUI(UI_Id.UIId_ChooseRoomPanel, null, 0f, 0f);
							return;
						}
						if (msgType == "1101")
						{
							UIManager.OpenUI(UI_Id.UIId_MatchSelect, null, 0f, 0f);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Every reply hides "-104" before the dispatcher key is checked, even when the key matches
		/// neither branch and nothing else happens.
		/// </summary>
		public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
		{
			if (CPrint.isPrint)
			{
				Debug.Log("BY_LbMainMediator HandleNetMsg() 网络请求回调msgType=" + iMsgType.IntTo0xStr());
			}
			UIManager.HideUI("-104");
			// Replies on the main lobby socket are dispatched by message number to the owning
			// panel or sender.
			if (strSocketDispatcherKey == GDUtil.globalParams.m_strKey)
			{
				switch (iMsgType)
				{
				case 5:
				{
					// Message 5 records event 123 for the user and then starts loading the game
					// scene.
					Debug.Log("BY_LbMainMediator 收到 0x05 游戏开始");
					BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 123, "BY_LbMainMediator 收到 0x05 游戏开始-开始加载游戏场景");
					BY_LbChooseScenePanel.self.StartLoadGame();
					break;
				}
				case 8:
				{
					break;
				}
				case 14:
				{
					UI_LoginNotice.HandleInfoRes(pMsg);
					break;
				}
				case 24:
				{
					this.HandlePropOpenRes(pMsg);
					break;
				}
				case 25:
				{
					this.HandleGetRoomListInfoRes(pMsg);
					break;
				}
				case 27:
				{
					if (BY_GlobalData.g_bAuthenSuccess && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
					{
					}
					break;
				}
				case 32:
				{
					this.HandlePresentGiftRes(pMsg);
					break;
				}
				case 35:
				{
					this.HandleGetNickNameRes(pMsg);
					break;
				}
				case 36:
				{
					this.HandleDailyGet(pMsg);
					break;
				}
				case 43:
				{
					this.HandleExchangeAwardRes(pMsg);
					break;
				}
				case 45:
				{
					this.HandleEquipGunSeatRes(pMsg);
					break;
				}
				case 51:
				{
					this.HandleExchangeCode(pMsg);
					break;
				}
				case 53:
				{
					this.HandleForgeGunInfo(pMsg);
					break;
				}
				case 54:
				{
					this.HandleForgeGun(pMsg);
					break;
				}
				case 55:
				{
					this.HandleDecomposeMaterial(pMsg);
					break;
				}
				case 56:
				case 59:
				case 71:
				{
					// Messages 56, 59 and 71 share one order-number handler on the current pay
					// way.
					PayWayBase.Self.NetResultDo_GetOrderNo(pMsg);
					break;
				}
				case 57:
				{
					// Message 57 goes to the same order-number handler as 56, 59 and 71.
					PayWayBase.Self.NetResultDo_GetOrderNo(pMsg);
					break;
				}
				case 63:
				{
					this.HandleSignUpFastMtchRes(pMsg);
					break;
				}
				case 64:
				{
					// The message number is passed explicitly so that UI_MGMessage can tell its
					// replies apart.
					UI_MGMessage.HandleRes_MGMessage(64, pMsg);
					break;
				}
				case 67:
				{
					UI_MGMessage.HandleRes_MGMessage(67, pMsg);
					break;
				}
				case 68:
				{
					UI_MGMessage.HandleRes_MGMessage(68, pMsg);
					break;
				}
				case 69:
				{
					UI_Rank.HandleInfoRes(pMsg);
					break;
				}
				case 73:
				case 74:
				case 75:
				case 81:
				{
					// Where several numbers share one handler, iMsgType is passed along so the
					// handler can branch on it, as in this case and the groups below.
					ShareNetSender.HandleInfoRes(pMsg, iMsgType);
					break;
				}
				case 80:
				{
					UI_ExchangeShop.HandleInfoRes(pMsg);
					break;
				}
				case 82:
				{
					UI_ShareMain.HandleInfoRes(pMsg);
					break;
				}
				case 84:
				{
					UI_ExchangeShopInfo.HandleInfoRes(pMsg);
					break;
				}
				case 85:
				{
					UI_EverydayLoginGift.HandleInfoRes(pMsg);
					break;
				}
				case 86:
				{
					UI_Bag_InfoUI.HandleInfoRes(pMsg);
					break;
				}
				case 87:
				{
					UI_DayTask.HandleInfoRes(pMsg);
					break;
				}
				case 88:
				{
					UI_DayTask.HandleInfoRes_taskProgress(pMsg);
					break;
				}
				case 90:
				case 91:
				case 92:
				case 93:
				case 94:
				{
					AO_NetSender.HandleInfoRes(pMsg, iMsgType);
					break;
				}
				case 95:
				{
					AO_StrengthenUI.self.NetResultDo_Strengthen(pMsg);
					break;
				}
				case 96:
				{
					AO_SkillUI.NetResultDo_Skill(pMsg);
					break;
				}
				case 97:
				{
					AO_SkillUI.SkillReset(pMsg);
					break;
				}
				case 98:
				{
					UI_NewTask.HandleInfoRes(pMsg);
					break;
				}
				case 99:
				case 100:
				case 101:
				case 102:
				case 103:
				case 104:
				case 176:
				case 177:
				case 178:
				case 179:
				case 288:
				case 291:
				{
					// Numbers 99–104, 176–179, 288 and 291 all belong to BY_MinerNetSender.
					BY_MinerNetSender.HandleInfoRes(pMsg, iMsgType);
					break;
				}
				case 106:
				case 107:
				case 108:
				case 109:
				case 110:
				case 111:
				case 113:
				case 114:
				case 116:
				case 117:
				case 118:
				case 122:
				case 123:
				{
					UI_Friend.HandleInfoRes(iMsgType, pMsg);
					break;
				}
				case 112:
				case 115:
				{
					UI_Friend_SceondInfoUI.HandleInfoRes(iMsgType, pMsg);
					break;
				}
				case 119:
				{
					UI_RankingPanel.HandleInfoRes(pMsg);
					break;
				}
				case 124:
				{
					UI_ShareMain.HandleInfoRes_CallBackAward(pMsg);
					break;
				}
				case 128:
				case 134:
				case 140:
				case 147:
				case 151:
				{
					UI_FactionList.MsgResultDo(iMsgType, pMsg);
					break;
				}
				case 129:
				{
					UI_CreatFaction.HandleInfoRes(iMsgType, pMsg);
					break;
				}
				case 130:
				case 148:
				case 157:
				{
					UI_Faction.HandleInfoRes(iMsgType, pMsg);
					break;
				}
				case 131:
				case 133:
				case 135:
				case 136:
				case 144:
				case 145:
				{
					UI_FactionAudit.MsgResultDo(iMsgType, pMsg);
					break;
				}
				case 132:
				case 137:
				case 138:
				case 141:
				case 142:
				case 154:
				case 155:
				{
					UI_FactionMember.HandleInfoRes(iMsgType, pMsg);
					break;
				}
				case 139:
				{
					Faction.MsgResultDo(iMsgType, pMsg);
					break;
				}
				case 143:
				{
					UI_FactionRedPacket.HandleInfoRes(pMsg);
					break;
				}
				case 146:
				{
					UI_FactionRank.MsgResultDo(iMsgType, pMsg);
					break;
				}
				case 149:
				{
					UI_MGMessage.HandleInfoRes_SendAgree(pMsg);
					break;
				}
				case 150:
				{
					UI_MGMessage.HandleInfoRes_SendRefuse(pMsg);
					break;
				}
				case 152:
				{
					UI_FactionChat.HandleInfoRes(pMsg);
					break;
				}
				case 153:
				{
					UI_FactionChat.HandleInfoRes_GetChatLoop(pMsg);
					break;
				}
				case 156:
				{
					UI_FactionChat.HandleInfoRes_Front(pMsg);
					break;
				}
				case 160:
				{
					AQ_Aquarium.HandleInfoRes(pMsg);
					break;
				}
				case 161:
				{
					AQ_Shop.HandleInfoResMerge(pMsg);
					break;
				}
				case 162:
				{
					AQ_Storage.HandleInfoRes(pMsg);
					break;
				}
				case 163:
				{
					AQ_Tank.HandleInfoRes(pMsg);
					break;
				}
				case 164:
				{
					AQ_HelperUI.HandleInfoResExpand(pMsg);
					break;
				}
				case 165:
				{
					AQ_Shop.HandleInfoRes(pMsg);
					break;
				}
				case 166:
				{
					AQ_Aquarium.HandleInfoRes_GetFish(pMsg);
					break;
				}
				case 167:
				{
					AQ_Tank.HandleInfoRes_Friend(pMsg);
					break;
				}
				case 168:
				{
					AQ_Storage.HandleInfoRes_Uplv(pMsg);
					break;
				}
				case 169:
				{
					AQ_Friend.HandleInfoRes(pMsg);
					break;
				}
				case 170:
				{
					AQ_FishInfo_Storage.HandleInfoRes(pMsg);
					break;
				}
				case 171:
				{
					AQ_Visit_Friend.HandleInfoRes_Visit(pMsg);
					break;
				}
				case 172:
				{
					AQ_Visit_Friend.HandleInfoResRecommed(pMsg);
					break;
				}
				case 173:
				{
					AQ_Storage.HandleInfoRes_UpdateFishName(pMsg);
					break;
				}
				case 193:
				case 194:
				case 198:
				{
					// On this key, 193, 194 and 198 go to the rank handler, as 69 does. Number 193
					// arriving on the room-list key is handled differently in the branch further
					// down.
					UI_Rank.HandleInfoRes(pMsg);
					break;
				}
				case 196:
				{
					this.HandleEquipGunRes(pMsg);
					break;
				}
				case 199:
				{
					SystemMsg.HandleInfoRes_GetAward_more(pMsg);
					break;
				}
				case 201:
				case 208:
				case 209:
				case 210:
				case 211:
				case 213:
				case 214:
				case 215:
				{
					Happy_BuYu.CustomActivity.CustomizeActivityNetSender.HandleInfoRes(pMsg, iMsgType);
					break;
				}
				case 202:
				{
					UI_GameShare.HandleInfoRes(pMsg, iMsgType);
					break;
				}
				case 216:
				{
					UI_MailAddType.HandleInfoRes();
					break;
				}
				case 217:
				{
					UI_MailAddType.HandleInfoRes();
					break;
				}
				case 224:
				{
					// Message 224 is handed to two handlers in turn, both reading the same buffer:
					// role info first, then the give panel's search result.
					UI_RoleInfo.HandleInfo(pMsg);
					UI_GiveNew.HandSearchRes(pMsg);
					break;
				}
				case 225:
				{
					UI_RoleInfo.HandleInfo_Set(pMsg);
					break;
				}
				case 226:
				{
					Happy_BuYu.CustomActivity.UI_WeiXinRedPacket.HandleInfo_GetRedPachetUrl(pMsg);
					break;
				}
				case 240:
				case 241:
				case 242:
				case 243:
				case 244:
				{
					UI_NiudanRank.HandleInfoRes(iMsgType, pMsg);
					break;
				}
				case 256:
				{
					AQ_Storage.HandleInfoRes_funiPos(pMsg);
					break;
				}
				case 257:
				{
					AQ_Tank.HandleInfoRes_Funiture(pMsg);
					break;
				}
				case 258:
				{
					AQ_Aquarium.HandleInfoRes_GetFuniture(pMsg);
					break;
				}
				case 259:
				{
					AQ_Aquarium.HandleInfoRes_GetItems(pMsg);
					break;
				}
				case 260:
				{
					AQ_Bottom.HandleInfoRes(pMsg);
					break;
				}
				case 261:
				{
					AQ_Bottom.HandleInfoRes_Cure(pMsg);
					break;
				}
				case 262:
				{
					AQ_Storage.HandleInfoRes_SellFuni(pMsg);
					break;
				}
				case 263:
				{
					AQ_Friend.HandleInfoRes_GetFunis(pMsg);
					break;
				}
				case 264:
				{
					AQ_Storage.HandleInfoRes_SellItem(pMsg);
					break;
				}
				case 265:
				{
					AQ_Friend.HandleInfoRes_Npc(pMsg);
					break;
				}
				case 272:
				{
					UI_DayTask.HandleInfoRes_activeAward(pMsg);
					break;
				}
				case 289:
				{
					AQ_Tank.HandleInfoRes_HelpNpc(pMsg);
					break;
				}
				case 290:
				{
					AQ_Aquarium.HandleInfoRes_GetAward(pMsg);
					break;
				}
				case 304:
				{
					AQ_Aquarium.HandleInfoRes_Exit(pMsg);
					break;
				}
				case 305:
				{
					AQ_Tank.HandleInfoRes_ClearStain(pMsg);
					break;
				}
				case 306:
				{
					AQ_Storage.HandleInfoRes_UseItem(pMsg);
					break;
				}
				case 307:
				{
					AQ_Storage.HandleInfoRes_ResetBg(pMsg);
					break;
				}
				case 308:
				{
					AQ_Bottom.HandleInfoRes_Steal(pMsg);
					break;
				}
				case 321:
				case 322:
				case 323:
				{
					UI_FactionDice.HandleInfoRes(iMsgType, pMsg);
					break;
				}
				case 326:
				{
					UI_Faction.HandleInfo_PushExtend(pMsg);
					break;
				}
				case 327:
				{
					UI_Faction.HandleInfo_GetPushExtend(pMsg);
					break;
				}
				case 338:
				{
					UI_OpenQQVip.MsgResultDo(iMsgType, pMsg);
					break;
				}
				case 337:
				{
					UI_Bag_InfoUI.HandleInfoRes_GetGift(pMsg);
					break;
				}
				// These labels are constants defined on other classes; C# requires each of them to
				// differ from every number listed above.
				case GoodsNetSender.MSG_GET_GOODS_DATA:
				{
					GoodsNetSender.HandleInfoRes(pMsg);
					break;
				}
				case PayWay_TencentAndroid.MSG_CHECK_TO_ACCOUNT:
				{
					UI_PayWait.Self.NetResultDo_CheckToAccount(pMsg);
					break;
				}
				case UI_Pay.MSG_COUPON_EXCHANGE:
				{
					UI_Pay.NetResultDo_CouponExchange(pMsg);
					break;
				}
				case UI_Pay.MSG_COUPON_INFO:
				{
					UI_Pay.HandleInfoRes_GetCouponsInfo(pMsg);
					break;
				}
				case CHeart.MSG_HEART:
				{
					CHeart.NetResultDo_Heart(pMsg);
					break;
				}
				case 352:
				case 353:
				case 354:
				case 355:
				{
					Happy_BuYu.Daily.DailyNetSender.HandleInfoRes(pMsg, iMsgType);
					break;
				}
				case 368:
				case 369:
				case 370:
				case 371:
				{
					Happy_BuYu.GrandPrix.GrandPrixNetSender.HandleInfoRes(pMsg, iMsgType);
					break;
				}
				}
			}
			else if (strSocketDispatcherKey == BY_LBGlobalParam.m_strRoomListKey)
			{
				// On the room-list socket, only message 193 is acted on; every other number is
				// ignored.
				int msgType = iMsgType;
				if (msgType != 193)
				{
					return;
				}
				if (CPrint.isPrint)
				{
					Debug.Log("BY_LbMainMediator 收到 0XC1 刷新自选房人数，开始打开 自选房 界面");
				}
				// While the friend-invite panel is open, the room-count refresh does not open the
				// choose-room panel.
				if (UI_GameFriendBeInvite.IsOpenUI())
				{
					if (CPrint.isPrint)
					{
						Debug.Log("BY_LbMainMediator UI_GameFriendBeInvite界面 已打开" + UI_GameFriendBeInvite.IsOpenUI());
					}
					return;
				}
				this.HandleClientRoomTableRes(pMsg);
			}
		}

		/// <summary>
		/// Called once authentication is known. On success it records the callback, and on a fresh
		/// login it may restore a room through JudgeBlockRoom before entering the scene; on failure
		/// it shows the exit alert. Record 24 is sent on either path.
		/// </summary>
		public void CallAuthenRes()
		{
			BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
			// Any positive balance clears the stored relief timestamp for this user.
			if (lbplayerNode.m_iMoney > 0)
			{
				BY_GlobalData.ClearReliefTimestamp(BY_GlobalData.m_iUserId);
			}
			if (BY_GlobalData.g_bAuthenSuccess)
			{
				if (CPrint.isPrint)
				{
					Debug.LogWarning(string.Concat(new object[]
					{
						"BY_LbMainMediator pLBPlayerNode.m_iCenterServerID=",
						lbplayerNode.m_iCenterServerID,
						",m_iSubServerID=",
						lbplayerNode.m_iSubServerID,
						",BY_GlobalData.g_bReturnFromGame=",
						BY_GlobalData.g_bReturnFromGame,
						",CallAuthenRes Time=",
						DateTime.UtcNow.Ticks / 10000L
					}));
				}
				BY_LBGlobalParam.m_bCallAuthenRes = true;
				if (!BY_GlobalData.g_bReturnFromGame)
				{
					// Copies the server ids into global data first, then passes the center id to
					// JudgeBlockRoom, and only afterwards zeroes them on the node so a later
					// authentication does not reuse them.
					BY_GlobalData.m_iCentServerID = lbplayerNode.m_iCenterServerID;
					BY_GlobalData.m_iServerID = lbplayerNode.m_iSubServerID;
					this.JudgeBlockRoom(lbplayerNode.m_iCenterServerID);
					lbplayerNode.m_iCenterServerID = 0;
					lbplayerNode.m_iSubServerID = 0;
				}
				BY_LbChooseScenePanel.self.EnterScene();
				PayWay_TencentAndroid.LoadPrefsData_NoToAccountOrder();
				BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 23);
			}
			else
			{
				BY_AlertPanel.m_instance.DisplayExceptionExit(TextLib.GetText("alert_048"), null, 10);
			}
			BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 24);
			if (CPrint.isPrint)
			{
				Debug.LogWarning("BY_LbMainMediator CallAuthenRes end Time=" + DateTime.UtcNow.Ticks / 10000L);
			}
		}

		/// <summary>
		/// Decides whether this login counts as a newcomer, grants the day's first-package items
		/// and opens the login-gift panel if any exist, then applies the month-card items.
		/// </summary>
		public void FirstEnterGame()
		{
			BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
			BY_GlobalData.g_bIsNewer = false;
			// Newcomer requires level 1, zero experience and no "BY_newer"+userId key. The key is
			// written and saved at once, so the test passes at most once per user in these prefs.
			if (lbplayerNode.m_iBuYuLevel == 1 && lbplayerNode.m_iBuYuExperience == 0 && !PlayerPrefs.HasKey("BY_newer" + BY_GlobalData.m_iUserId))
			{
				PlayerPrefs.SetInt("BY_newer" + BY_GlobalData.m_iUserId, 1);
				PlayerPrefs.Save();
				// A starting balance of exactly 199 leaves the newcomer flag false even though the
				// key was just written.
				if (lbplayerNode.m_iMoney != 199)
				{
					BY_GlobalData.g_bIsNewer = true;
					UI_Lb_Top.self.isTodayFirstLogin = true;
				}
			}
			if (BY_GlobalData.g_bIsNewer)
			{
				UI_ContinueGift.isHaveContinueGife = true;
				BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 25);
				// Each login day owns three consecutive entries; for example, loginDay 2 gives
				// startIndex 3 and reads entries 3, 4 and 5. Indices at or past the list's Count
				// are skipped.
				int startIndex = (lbplayerNode.loginDay - 1) * 3;
				bool hasGift = false;
				for (int i = startIndex; i < startIndex + 3; i++)
				{
					if (i < BY_OperationProfiles.m_lisFirstPackageAttri.Count)
					{
						int iPropID = BY_OperationProfiles.m_lisFirstPackageAttri[i].iPropID;
						int iPropNum = BY_OperationProfiles.m_lisFirstPackageAttri[i].iPropNum;
						// Passes the negated count to AddMoneyEtc, as the month-card loop below
						// also does.
						UI_Lb_Top.self.AddMoneyEtc(iPropID, -iPropNum);
						hasGift = true;
					}
				}
				// If the day had no entries, g_bIsNewer is reset to false, so the newcomer state
				// only lasts when a gift panel was actually opened.
				if (hasGift)
				{
					BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 31);
					UIManager.OpenUI(UI_Id.UIId_Lb_EverydayLoginGift, null, 0f, 0f);
					// Marks the login UI sequence as finished, since the gift panel has just been
					// opened.
					LoginGameOpenUI.openSortUI = LoginGameOpenUI.finishUI;
				}
				else
				{
					BY_GlobalData.g_bIsNewer = false;
				}
			}
			// Runs for every player, whether or not they are a newcomer.
			EverydayLoginGiftData.PriorityReduceAward_TodayFirstLogin();
			// The month-card items are applied only on the day's first login while the card still
			// has days remaining, and then every entry in m_lisMonthCardAttri is applied.
			bool hasMonthCardAward = lbplayerNode.m_iMonthCardRemainDays > 0 && lbplayerNode.m_iTodayFirstLogin == 1;
			if (hasMonthCardAward)
			{
				for (int j = 0; j < BY_OperationProfiles.m_lisMonthCardAttri.Count; j++)
				{
					int iPropID2 = BY_OperationProfiles.m_lisMonthCardAttri[j].iPropID;
					int iPropNum2 = BY_OperationProfiles.m_lisMonthCardAttri[j].iPropNum;
					UI_Lb_Top.self.AddMoneyEtc(iPropID2, -iPropNum2);
				}
			}
		}

		public void OnVipInfull()
		{
			// Opens the pay UI with the "103" argument.
			UI_Pay.OpenUI("103", null);
		}

		/// <summary>
		/// Looks up the lobby entry for iCenterServerID and either restores the player into that
		/// room or shows an alert. A non-positive id skips all of this and only hides "-104".
		/// </summary>
		public void JudgeBlockRoom(int iCenterServerID)
		{
			BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
			if (lbplayerNode.m_iGameID > 0 && lbplayerNode.m_iGameID != 249)
			{
			}
			if (CPrint.isPrint)
			{
				Debug.LogError("BY_LbMainMediator 判断是否卡在房间里面,iCenterServerID=" + iCenterServerID);
			}
			if (iCenterServerID > 0)
			{
				bool found = false;
				bool isSpecialRoom = false;
				// If CheckAndSendGetRoomListInfoReq(4) returns true, the method returns here
				// without hiding "-104".
				if (BY_LbChooseScenePanel.CheckAndSendGetRoomListInfoReq(4))
				{
					return;
				}
				foreach (KeyValuePair<int, List<FishLobbyInfoDef>> keyValuePair in BY_CenterServerManage.m_mapFishLobbyInfo)
				{
					for (int i = 0; i < keyValuePair.Value.Count; i++)
					{
						if (keyValuePair.Value[i].iServerId == iCenterServerID)
						{
							// A match with room id 5 only leaves the inner list; later lists are
							// still searched, so a later non-5 match still wins.
							if (keyValuePair.Value[i].iRoomId == 5)
							{
								isSpecialRoom = true;
								break;
							}
							// Copies the room type, public and intranet endpoints into
							// BY_GlobalData before LBSetGlobalDate and the start request, which
							// rely on them.
							BY_GlobalData.m_serverRoomType = (BY_GlobalData.ROOM_ID)keyValuePair.Value[i].iRoomId;
							BY_GlobalData.m_szIp = keyValuePair.Value[i].szServerIp;
							BY_GlobalData.m_iPort = (uint)keyValuePair.Value[i].iServerPort;
							BY_GlobalData.g_szIntranetIp = keyValuePair.Value[i].szIntranetIp;
							BY_GlobalData.g_iIntranetPort = keyValuePair.Value[i].iIntranetPort;
							if (CPrint.isPrint)
							{
								Debug.LogError(string.Concat(new object[]
								{
									"BY_LbMainMediator 卡房间,g_bReturnFromGame=",
									BY_GlobalData.g_bReturnFromGame,
									",房间信息为 ",
									keyValuePair.Value[i].GetPrintInfo()
								}));
							}
							BY_GlobalData.LBSetGlobalDate(lbplayerNode);
							// A fresh login asks the server to start the game; returning from a
							// game goes straight to scene loading. Either way the method returns
							// without hiding "-104".
							if (!BY_GlobalData.g_bReturnFromGame)
							{
								BY_LbHttpMsgReq.SendGameStartReq();
							}
							else
							{
								BY_LbChooseScenePanel.self.StartLoadGame();
							}
							return;
						}
					}
				}
				// Reaching this point means no non-room-5 match returned early. A seen room-5
				// match gives the ordinary alert_859; otherwise the exception-exit alert_050 is
				// shown.
				if (!found)
				{
					if (isSpecialRoom)
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_859"), null, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
					}
					else
					{
						BY_AlertPanel.m_instance.DisplayExceptionExit(TextLib.GetText("alert_050"), null, 10);
					}
				}
			}
			UIManager.HideUI("-104");
		}

		/// <summary>
		/// Logs every reply field. On success it adds the award to money slot 0 on the node and the
		/// top bar, sets the count of prop m_iSellGunSeatID to iLeftBoxNum, re-runs ReChoose, shows
		/// the award alert and refreshes the bag.
		/// </summary>
		private void HandlePropOpenRes(byte[] pMsg)
		{
			BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
			PropOpenResDef res = XConvert.ToObject<PropOpenResDef>(pMsg);
			CPrint.printError("iResult=" + res.iResult);
			CPrint.printError("iLeftBoxNum=" + res.iLeftBoxNum);
			CPrint.printError("iLeftKeyNum=" + res.iLeftKeyNum);
			CPrint.printError("iAwardType=" + res.iAwardType);
			CPrint.printError("iAwardPropID=" + res.iAwardPropID);
			CPrint.printError("iAwardValue=" + res.iAwardValue);
			if (res.iResult == 0)
			{
				lbplayerNode.AddMoneyOrPropEtc(0, res.iAwardValue, false);
				lbplayerNode.SetMoneyOrPropEtc(lbplayerNode.m_iSellGunSeatID, res.iLeftBoxNum);
				UI_Lb_Top.self.AddMoneyEtc(0, res.iAwardValue);
				BY_LbChooseScenePanel.self.ReChoose();
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_051", new object[]
				{
					res.iAwardValue
				}), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
				UI_Bag.RefrushItemInfo(true);
			}
		}

		/// <summary>
		/// On success it shows the tip, refreshes the bag, updates the give panel if one is open,
		/// and counts one give-item task step.
		/// </summary>
		private void HandlePresentGiftRes(byte[] pMsg)
		{
			PresentGiftResDef res = XConvert.ToObject<PresentGiftResDef>(pMsg);
			if (res.iResult == 0)
			{
				BY_LbTipsPanel.self.DisplayMainTips("赠送成功");
				BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
				int propNum = lbplayerNode.GetPropNum(lbplayerNode.m_iPresentPropID);
				// The bag refresh flag depends on whether at least one of the presented prop is
				// still held.
				if (propNum < 1)
				{
					UI_Bag.RefrushItemInfo(false);
				}
				else
				{
					UI_Bag.RefrushItemInfo(true);
				}
				if (UI_GiveNew.self != null)
				{
					UI_GiveNew.self.HandleInfoRes();
				}
				Task.AddTaskTimes(Task.T_GiveItem_times, 1, null);
			}
		}

		/// <summary>
		/// On success it adds the received gold to top-bar slot 0. EnterRoom is bound to both alert
		/// callbacks, so dismissing the alert in either way attempts to enter a room.
		/// </summary>
		private void HandleDailyGet(byte[] pMsg)
		{
			DailyGetResDef res = XConvert.ToObject<DailyGetResDef>(pMsg);
			if (res.iResult == 0)
			{
				UI_Lb_Top.self.AddMoneyEtc(0, res.iReceiveGoldMoney);
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_052", new object[]
				{
					res.iReceiveGoldMoney
				}), string.Empty, new MessageCallBack(BY_LbMainMediator.EnterRoom), false, null, 0, new MessageCallBack(BY_LbMainMediator.EnterRoom), false, BY_AlertPanel.ShowType.type_Common);
			}
		}

		/// <summary>
		/// Does nothing unless function "203" is open. If a room-list request was sent, it
		/// remembers the current enter type and stops; otherwise it picks a fitting room and enters
		/// at once.
		/// </summary>
		public static void EnterRoom()
		{
			if (!FunctionControl.GetFunctionIsOpen("203", true))
			{
				return;
			}
			if (BY_LbChooseScenePanel.CheckAndSendGetRoomListInfoReq(5))
			{
				BY_LbChooseScenePanel.self.m_iEnterRoomType_remember = BY_LbChooseScenePanel.self.m_iEnterRoomType;
				if (CPrint.isPrint)
				{
					Debug.LogError("BY_LbMainMediator EnterRoom---救济金进入房间 m_iEnterRoomType=" + BY_LbChooseScenePanel.self.m_iEnterRoomType);
				}
				return;
			}
			BY_LbChooseScenePanel.self.FindFitRoom(false);
			BY_LbChooseScenePanel.self.CallEnterGame2();
		}

		private void HandleGameEndRes(byte[] pMsg)
		{
			GameEndResDef res = XConvert.ToObject<GameEndResDef>(pMsg);
			if (res.iResult == 0)
			{
			}
		}

		/// <summary>
		/// Applies the pending seat number only on success, but always resets it to -1 afterwards.
		/// </summary>
		private void HandleEquipGunSeatRes(byte[] pMsg)
		{
			EquipGunSeatResDef res = XConvert.ToObject<EquipGunSeatResDef>(pMsg);
			if (res.iResult == 0)
			{
				UI_Bag_InfoUI.Refresh_equipGoods(UI_Bag_InfoUI.sending_EquipGunSeatNum);
			}
			UI_Bag_InfoUI.sending_EquipGunSeatNum = -1;
		}

		/// <summary>
		/// On success, loads the gun number that was recorded when the equip request was sent.
		/// </summary>
		private void HandleEquipGunRes(byte[] pMsg)
		{
			EquipGunResDef res = XConvert.ToObject<EquipGunResDef>(pMsg);
			if (res.iResult == 0)
			{
				Goods.LoadEquipGun(Goods.sendEquipGunNum);
			}
			// As with the gun seat, the gun waiting for the reply is cleared whatever the result.
			Goods.sendEquipGunNum = 0;
		}

		/// <summary>
		/// On success, sets top-bar slot 1 from the node's integral. m_iAwardType 0 or 1 chooses
		/// alert_053 or alert_054; any other value shows no alert.
		/// </summary>
		private void HandleExchangeAwardRes(byte[] pMsg)
		{
			ExchangeAwardResDef res = XConvert.ToObject<ExchangeAwardResDef>(pMsg);
			if (res.iResult == 0)
			{
				BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
				UI_Lb_Top.self.SetMoneyEtc(1, lbplayerNode.m_iIntegral);
				if (lbplayerNode.m_iAwardType == 0)
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_053"), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
				}
				else if (lbplayerNode.m_iAwardType == 1)
				{
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_054"), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
				}
			}
		}

		/// <summary>
		/// The reply is a fixed header followed by four fixed-size award records. offset is reset
		/// to the computed position before each read, so parsing does not depend on how far
		/// ToObject advanced it.
		/// </summary>
		private void HandleExchangeCode(byte[] pMsg)
		{
			int offset = 0;
			ExchangeCodeResDef res = XConvert.ToObject<ExchangeCodeResDef>(pMsg, ref offset);
			int resSize = XConvert.GetObjectSize<ExchangeCodeResDef>();
			int awardSize = XConvert.GetObjectSize<ExchangeCodeAward>();
			int position = resSize;
			offset = position;
			if (res.iResult == 0)
			{
				int[][] awards = new int[][]
				{
					new int[]
					{
						-1,
						-1
					},
					new int[]
					{
						-1,
						-1
					},
					new int[]
					{
						-1,
						-1
					},
					new int[]
					{
						-1,
						-1
					}
				};
				// For example, with a 12-byte header and 8-byte awards, reads start at 12, 20, 28
				// and 36. Slots whose count is not positive keep [-1, -1].
				for (int j = 0; j < 4; j++)
				{
					offset = position;
					ExchangeCodeAward award = XConvert.ToObject<ExchangeCodeAward>(pMsg, ref offset);
					int iAwardId = award.iAwardId;
					int iAwardNum = award.iAwardNum;
					if (iAwardNum > 0)
					{
						awards[j][0] = iAwardId;
						awards[j][1] = iAwardNum;
					}
					position += awardSize;
				}
				UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI02, awards, 0f, 0f);
			}
		}

		/// <summary>
		/// On success, stores the next forge level's bet value and its material and essence needs
		/// on the node, then notifies the forge UI.
		/// </summary>
		private void HandleForgeGunInfo(byte[] pMsg)
		{
			ForgeGunInfoResDef res = XConvert.ToObject<ForgeGunInfoResDef>(pMsg);
			if (res.iResult == 0)
			{
				BY_LbPlayerNode node = GDUtil.myPlay as BY_LbPlayerNode;
				node.m_iGunBetValue = res.iGunBetValue;
				node.m_iNextWeaponLevel = res.iNextWeaponLevel;
				node.m_iNeedMaterial0 = res.iNeedMaterial0;
				node.m_iNeedMaterial1 = res.iNeedMaterial1;
				node.m_iNeedMaterial2 = res.iNeedMaterial2;
				node.m_iNeedMaterial3 = res.iNeedMaterial3;
				node.m_iSucNeedEssence = res.iSucNeedEssence;
				UI_Forge.SendMessageAfterShow();
			}
		}

		/// <summary>
		/// Result 0 is success and 2 is failure; both consume materials and count a forge task
		/// step. Result 3 alerts and reopens the forge. Every other result only clears isSending.
		/// </summary>
		private void HandleForgeGun(byte[] pMsg)
		{
			ForgeGunResDef res = XConvert.ToObject<ForgeGunResDef>(pMsg);
			if (res.iResult == 0 || res.iResult == 2)
			{
				// Either way the crystals and the essence sent are used; a failure gives the reply's essence.
				BY_LbPlayerNode user = GDUtil.myPlay as BY_LbPlayerNode;
				// Deducts the current needs before the success block below overwrites
				// m_iNeedMaterial0–3 with the next level's values; reversing the order would
				// charge the wrong amounts.
				user.AddMoneyOrPropEtc(350, -user.m_iNeedMaterial0, false);
				user.AddMoneyOrPropEtc(351, -user.m_iNeedMaterial1, false);
				user.AddMoneyOrPropEtc(352, -user.m_iNeedMaterial2, false);
				user.AddMoneyOrPropEtc(353, -user.m_iNeedMaterial3, false);
				// For example, on failure with iSucNeedEssence 30 and m_iUseEssence 50, prop 354
				// changes by -20; on success it changes by -50.
				user.AddMoneyOrPropEtc(354, (res.iResult == 2 ? res.iSucNeedEssence : 0) - user.m_iUseEssence, false);
			}
			if (res.iResult == 0)
			{
				BY_LbPlayerNode node = GDUtil.myPlay as BY_LbPlayerNode;
				node.m_iGunBetValue = res.iGunBetValue;
				node.m_iNextWeaponLevel = res.iNextWeaponLevel;
				node.m_iNeedMaterial0 = res.iNeedMaterial0;
				node.m_iNeedMaterial1 = res.iNeedMaterial1;
				node.m_iNeedMaterial2 = res.iNeedMaterial2;
				node.m_iNeedMaterial3 = res.iNeedMaterial3;
				UI_Forge.self.PlaySuccessAni();
				Task.AddTaskTimes(Task.T_ForgeGun_times, 1, null);
			}
			else if (res.iResult == 2)
			{
				UI_Forge.self.PlayFailAni(res.iSucNeedEssence);
				Task.AddTaskTimes(Task.T_ForgeGun_times, 1, null);
			}
			else if (res.iResult == 3)
			{
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_055"), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
				UIManager.OpenUI(UI_Id.UIId_Lb_Forge, null, 0f, 0f);
				UI_Forge.isSending = false;
			}
			else
			{
				UI_Forge.isSending = false;
			}
		}

		/// <summary>
		/// On success, removes the decomposed material from the player, adds the returned essence
		/// to prop 354, shows alert_056 and refreshes the bag.
		/// </summary>
		private void HandleDecomposeMaterial(byte[] pMsg)
		{
			DecomposeMaterialResDef res = XConvert.ToObject<DecomposeMaterialResDef>(pMsg);
			if (res.iResult == 0)
			{
				BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
				// ComfirmDecompose always sends 10 of the material.
				lbplayerNode.AddMoneyOrPropEtc(lbplayerNode.m_iDecomposeMaterialId, -10, false);
				lbplayerNode.AddMoneyOrPropEtc(354, res.iAddEssenceNum, false);
				BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_056", new object[]
				{
					res.iAddEssenceNum
				}), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
				UI_Bag.RefrushItemInfo(true);
			}
		}

		/// <summary>
		/// Does not read pMsg; it pushes the node's money, integral and coupon into top-bar slots
		/// 0, 1 and 2, casting money and coupon to int.
		/// </summary>
		private void HandleGetPropAndEquipmentRes(byte[] pMsg)
		{
			BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
			CPrint.printWarning(string.Concat(new object[]
			{
				"BY_LbMainMediator HandleGetPropAndEquipmentRes() m_iMoney=",
				lbplayerNode.m_iMoney,
				",m_iIntegral=",
				lbplayerNode.m_iIntegral,
				",coupon=",
				lbplayerNode.coupon
			}));
			UI_Lb_Top.self.SetMoneyEtc(0, (int)lbplayerNode.m_iMoney);
			UI_Lb_Top.self.SetMoneyEtc(1, lbplayerNode.m_iIntegral);
			UI_Lb_Top.self.SetMoneyEtc(2, (int)lbplayerNode.coupon);
		}

		/// <summary>
		/// Builds the confirmation for a present from the node's pending prop, count and target id.
		/// An empty nickname uses alert_057; otherwise the masked name is added through alert_058.
		/// </summary>
		private void HandleGetNickNameRes(byte[] pMsg)
		{
			GetNickNameResDef res = XConvert.ToObject<GetNickNameResDef>(pMsg);
			if (res.iResult == 0)
			{
				BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
				PropDescription propDes = BY_PropManage.GetPropDes(lbplayerNode.m_iPresentPropID);
				string propName = string.Empty;
				if (propDes != null)
				{
					propName = propDes.GetPropName();
				}
				// EraseZeroTail trims the fixed-length name field, so an all-padding name compares
				// equal to the empty string.
				string nickName = res.szNickName.EraseZeroTail();
				string message;
				if (nickName == string.Empty)
				{
					message = TextLib.GetText("alert_057", new object[]
					{
						lbplayerNode.m_iPresentPropNum,
						propName,
						lbplayerNode.m_iPresentUserID
					});
				}
				else
				{
					nickName = MaskWordNew.MaskWork(nickName);
					message = TextLib.GetText("alert_058", new object[]
					{
						lbplayerNode.m_iPresentPropNum,
						propName,
						lbplayerNode.m_iPresentUserID,
						nickName
					});
				}
				BY_AlertPanel.m_instance.Display(message, string.Empty, new MessageCallBack(this.ConfirmPresent), true, null, 0, null, false, BY_AlertPanel.ShowType.type_Common);
			}
		}

		private void ConfirmPresent()
		{
		}

		private void HandleGetRoomListInfoRes(byte[] pMsg)
		{
			int offset = 0;
			RoomListInfoResDef res = XConvert.ToObject<RoomListInfoResDef>(pMsg, ref offset);
			if (res.iResult == 0)
			{
			}
		}

		private void HandleClientRoomTableRes(byte[] pMsg)
		{
			// pMsg is not read; the reply only triggers opening the choose-room panel.
			UI_ChooseRoomPanel.OpenUI();
		}

		/// <summary>
		/// Reads the header, then iRankNum consecutive RankInfo records, each at header size plus j
		/// times the record size. A zero or negative count reads nothing.
		/// </summary>
		private void HandleRankInfoRes(byte[] pMsg)
		{
			int offset = 0;
			GetRankInfoResDef res = XConvert.ToObject<GetRankInfoResDef>(pMsg, ref offset);
			int resSize = XConvert.GetObjectSize<GetRankInfoResDef>();
			int rankSize = XConvert.GetObjectSize<RankInfo>();
			int position = resSize;
			offset = position;
			List<RankInfo> rankList = new List<RankInfo>();
			for (int j = 0; j < res.iRankNum; j++)
			{
				rankList.Add(XConvert.ToObject<RankInfo>(pMsg, ref offset));
				position += rankSize;
				offset = position;
			}
		}

		/// <summary>
		/// Same layout as the rank reply: a header followed by iFriendNum FriendInfo records of
		/// fixed size.
		/// </summary>
		private void HandleFriendInfoRes(byte[] pMsg)
		{
			int offset = 0;
			GetFriendInfoResDef res = XConvert.ToObject<GetFriendInfoResDef>(pMsg, ref offset);
			int resSize = XConvert.GetObjectSize<GetFriendInfoResDef>();
			int friendSize = XConvert.GetObjectSize<FriendInfo>();
			int position = resSize;
			offset = position;
			List<FriendInfo> friendList = new List<FriendInfo>();
			for (int j = 0; j < res.iFriendNum; j++)
			{
				friendList.Add(XConvert.ToObject<FriendInfo>(pMsg, ref offset));
				position += friendSize;
				offset = position;
			}
		}

		/// <summary>
		/// On success, remembers the ticket count for the chosen room type before entering, then
		/// sets that room type and enters the game.
		/// </summary>
		private void HandleSignUpFastMtchRes(byte[] pMsg)
		{
			SignUpFastMtchResDef res = XConvert.ToObject<SignUpFastMtchResDef>(pMsg);
			if (res.iResult == 0)
			{
				BY_LbPlayerNode lbplayerNode = GDUtil.myPlay as BY_LbPlayerNode;
				speedMatchAttri speedMatchAttrByRoomType = BY_SpeedMatchProfile.GetSpeedMatchAttrByRoomType(lbplayerNode.m_iChosenRoomType);
				// The count is taken before entering the game so UI_FastMatchSignUp holds the
				// value from before the sign-up.
				UI_FastMatchSignUp.rememberTicketPropCount = lbplayerNode.GetPropNum(speedMatchAttrByRoomType.iTicketPropId);
				BY_LbChooseScenePanel.self.SetEnterRoomType(lbplayerNode.m_iChosenRoomType);
				BY_LbChooseScenePanel.self.CallEnterGame();
			}
		}

		/// <summary>
		/// Restores the lobby after a network failure alert.
		/// </summary>
		private void CallBack_NetFail()
		{
			if (BY_LbIslandPanel.instance != null)
			{
			}
			// The choose-room button is re-shown only when the panel and button exist and common
			// mode is selected.
			if (BY_LbChooseScenePanel.self != null && BY_LbChooseScenePanel.self.btn_ChooseRoom != null && UI_ModeSelect.index_ModeSelected == UI_ModeSelect.ModeIndex.Index_Common)
			{
				BY_LbChooseScenePanel.self.btn_ChooseRoom.gameObject.SetActive(true);
			}
			UIManager.HideUI(UI_Id.UIId_Lb_Eff_EnterFishSceneByIsland);
			// If the pay-wait panel is open, it is told to quit with an empty message.
			if (UI_PayWait.Self != null)
			{
				UI_PayWait.Self.OnInfullQuit(string.Empty);
			}
		}
	}
}
