/*
 * Client-side game logic base that owns the table, a fixed pool of player nodes, the server
 * connector and an optional second TCP stack, and turns incoming server messages into state
 * changes and overridable callbacks. Initialise must run before anything else, since it builds the
 * nodes, the table, the connector and the stack through the overridable Gen factories; LoopLogic
 * is then called repeatedly to pump both sockets, send keep-alives and drive the stack. Every
 * received message enters through HandleMsg, which sends status events (type -1) to HandleStatus
 * and known message types to the Handle methods. Those methods decode the byte buffer with
 * XConvert, update m_sTableItem, m_sPlayerNode, m_mapProps or AppInfo, and then fire the empty
 * Call hooks that subclasses override. A successful connect sends the authentication request, and
 * a success reply stores room values, seats the local player at client index 1 and connects the
 * second stack to the next port.
 */
using System;
using System.Net;
using System.Security;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using UIComm;
using Utilities;

namespace NetComm.GameLogic
{
	/// <summary>
	/// Subclasses supply the seat count, the reconnect reply handler and the decision to follow a
	/// redirect to another room, and they override the Call hooks to react to table changes.
	/// </summary>
	public abstract class GameLogicBase : IMsgListener
	{
		/// <summary>
		/// Size of the player node pool. HandlePlayerInfo loops to GetMaxPlayers over
		/// m_sPlayerNode, so a subclass seat count above this would index past the array.
		/// </summary>
		public const int MAX_PLAYERS = 10;
		
		#region field

		/// <summary>
		/// Seats here are client indexes. Index 1 is the local player: CallAuthenOK puts it there,
		/// and every server-to-client seat conversion uses GetPlayerNode(1).cTableNumExtra as its
		/// reference.
		/// </summary>
		protected TableItemBase m_sTableItem;
		/// <summary>
		/// HandlePlayerInfo indexes these nodes by server seat number (cTableNumExtra), while
		/// CallAuthenOK reuses node 0 for the local player's own data.
		/// </summary>
		protected PlayerNodeBase[] m_sPlayerNode;
		protected ServerConnector m_sConnector;
		/// <summary>
		/// May be null when GenAllStack is overridden, so each use is null-checked.
		/// </summary>
		protected AllStackBase m_sAllStack;
		
		protected byte m_iRoomNum = 1;
		/// <summary>
		/// SendSitdownReq sets this to GS_SITDOWN_REQ and a successful sit-down reply moves it to
		/// GS_SITDOWN_OK.
		/// </summary>
		protected int m_iGameStatus;
		
		 //来自 CTcpBaseMsg.ServerOrtherInfoDef
		protected int m_iServerVer;
		#endregion

		#region abstract method

		public abstract void HandleAgainLoginRes(byte[] pMsg, int iLen);

		/// <summary>
		/// Seat count used for seat conversion and for the player loops; it must not exceed
		/// MAX_PLAYERS.
		/// </summary>
		public abstract int GetMaxPlayers();

		/// <summary>
		/// Returning true makes CheckAccountLocked reconnect to the given center server; returning
		/// false leaves the connection closed.
		/// </summary>
		public abstract bool CallWillEnterOtherRoom(int iIfFreeRoom, int iCentServerID, int iPlayerServerID);

		#endregion

		#region virtual method
		
		/// <summary>
		/// On success the socket's no-lock message type list is rebuilt before authenticating, so
		/// types from an earlier connection do not carry over; on failure the socket is dropped and
		/// a message box is shown.
		/// </summary>
		public virtual void HandleConnectResult(bool bOk)
		{
			if (bOk)
			{
				m_sConnector.ServerSocket.ClearNoLockMsgType();

				// A null result, as in the base implementation, leaves the list empty.
				int[] pMsgType = GetNoLockMsgType();
				if (pMsgType != null)
				{
					foreach (int iMsgType in pMsgType)
					{
						m_sConnector.ServerSocket.AddNoLockMsgType(iMsgType);
					}
				}
				
				this.SendAuthenMsg();
			}
			else
			{
				m_sConnector.ServerSocket.DisConnect();
				UIComm.CMsgBox.sharedInst().Show("服务器连接失败, 请检查网络!");
			}
		}

		/// <summary>
		/// The second stack's client is closed together with the main link; a message box is shown
		/// only when the remote side closed it.
		/// </summary>
		public virtual void HandleDisconnect(bool bCloseByRemote)
		{
			if (m_sAllStack != null)
			{
				m_sAllStack.GetTcpClient().DisConnect();
			}
			
			if (bCloseByRemote)
			{
				UIComm.CMsgBox.sharedInst().Show("服务器连接断开, 请检查网络!");
			}
		}

		/// <summary>
		/// Hook that decides whether result codes get message boxes. Returning false silences all
		/// of them and leaves only codes 0 and 17 acted on.
		/// </summary>
		public virtual bool NeedPrompt(int iErrorId)
		{
			return true;
		}

		/// <summary>
		/// 处理自动登陆消息回复
		/// </summary>
		/// <param name="pMsg"> 自动登陆消息回复 </param>
		/// <param name="iLen"></param>
		public virtual void HandleAuthenRes( byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.AuthenResDef msgRes = XConvert.ToObject<CTcpBaseMsg.AuthenResDef>(pMsg, ref iBufferIndex); 

			if (NeedPrompt(msgRes.cResult))
			{
				// Code 0 completes login, code 17 goes to the redirect check, and each other
				// listed code only shows a message box.
				switch (msgRes.cResult)
				{
				case 0:
					CallAuthenOK(msgRes);
					break;
				case 9:
					CMsgBox.sharedInst().Show("该房间已被关闭,是否进入其他房间继续游戏?");
					break;
				case 1:
					CMsgBox.sharedInst().Show("对不起，服务器已满员，请选择其他房间游戏。");
					break;
				case 5:
					CMsgBox.sharedInst().Show("波克点不足，请前往大厅充值。");
					break;
				case 2:
					CMsgBox.sharedInst().Show("对不起，您的账号被卡在其他游戏中，请联系客服。");
					break;
				case 6:
					CMsgBox.sharedInst().Show("版本不正确，请重新登录或联系客服。");
					break;
				case 7:
					CMsgBox.sharedInst().Show("游戏正在维护中...");
					break;
				case 8:
					CMsgBox.sharedInst().Show("您的账号目前波克点已超过系统的上限值，请联系客服！");
					break;
				case 10:
					CMsgBox.sharedInst().Show("银行波克点为负数，请将波克点存入银行后重新游戏。");
					break;
				case 13:
					CMsgBox.sharedInst().Show("对不起，登录繁忙，请稍后再入！如果多次不能进入请联系客服。");
					break;
				case 14:
					CMsgBox.sharedInst().Show("您的帐号在其它地方登录。");
					break;
				case 17:
					CheckAccountLocked(msgRes);
					break;
				case 22:
					CMsgBox.sharedInst().Show("您的账号已被冻结，请联系客服。");
					break;
				case 30:
					CMsgBox.sharedInst().Show("对不起，游戏维护中，请稍后再入！");
					break;
				case 35:
					CMsgBox.sharedInst().Show("对不起，您的帐号已被手机冻结。");
					break;
				case 36:
					CMsgBox.sharedInst().Show("很抱歉，您的IP地址不符合网吧快速赛的要求。请选择其他房间游戏。");
					break;
				case 38:
					CMsgBox.sharedInst().Show("您的安全口令不正确，请重新登录！");
					break;
				case 40:
					CMsgBox.sharedInst().Show("您的帐号正在游戏中，重入时版本不能兼容！");
					break;
				default:
					// Unlisted codes are shown with an A prefix; for example, code 99 displays
					// [A99].
					CMsgBox.sharedInst().Show("未知错误编号:[A" + msgRes.cResult + "]，请联系客服。");
					break;
				}
				
			}
			else
			{
				switch (msgRes.cResult)
				{
				case 0:
					CallAuthenOK(msgRes);
					break;
				case 17:
					CheckAccountLocked(msgRes);
					break;
				}
			}
			
			// Runs for every nonzero code, including 17, after the prompt or redirect and
			// regardless of NeedPrompt.
			if (msgRes.cResult != 0)
			{
				CallAuthenFailed(msgRes);
			}
		}

		public virtual void CallAuthenFailed(CTcpBaseMsg.AuthenResDef msgRes)
		{
		}
		
		/// <summary>
		/// The numeric fields arrive in network byte order and are swapped to host order. For
		/// example, a value of 100 arrives on a little-endian machine as 0x64000000 and
		/// NetworkToHostOrder turns it back into 100.
		/// </summary>
		public virtual void CallAuthenOK(CTcpBaseMsg.AuthenResDef msgRes)
		{
			AppInfo.m_iPlayNum = IPAddress.NetworkToHostOrder(msgRes.iPlayNum);
			AppInfo.m_iMinPoint = IPAddress.NetworkToHostOrder(msgRes.iMinPoint);
			AppInfo.m_iMaxPoint = IPAddress.NetworkToHostOrder(msgRes.iMaxPoint);
			AppInfo.m_iBasePoint = IPAddress.NetworkToHostOrder(msgRes.iBasePoint);
			AppInfo.m_iMinTime = IPAddress.NetworkToHostOrder(msgRes.iMinTime);
			AppInfo.m_iMaxTime = IPAddress.NetworkToHostOrder(msgRes.iMaxTime);
			AppInfo.m_iServerTime = IPAddress.NetworkToHostOrder(msgRes.iServerTime);
			AppInfo.m_iTableMoney = IPAddress.NetworkToHostOrder(msgRes.iCompeteInfo);

			// Node 0 takes the local player's data and is placed at client seat 1. Its seat number
			// is then set to -1, so HandlePlayerInfo counts that seat as empty (user id 0) in its
			// old snapshot until real seat data arrives.
			m_sPlayerNode[0].CopyFrom(msgRes.PlayerInfo);
			m_sTableItem.SetPlayerNode(1, m_sPlayerNode[0]);
			m_sPlayerNode[0].cTableNumExtra = -1;

			// The second stack connects to the same host through the same proxy, one port above
			// the game server; for example, port 8000 gives 8001.
			if (m_sAllStack != null)
			{
				CTcpClient pTcpClient = m_sAllStack.GetTcpClient();
				pTcpClient.SetProxyInfo(m_sConnector.ServerSocket.GetProxyInfo());
				pTcpClient.Connect(m_sConnector.ServerSocket.GetHost(), (ushort)(m_sConnector.ServerSocket.GetPort() + 1));
			}
		}

		/// <summary>
		/// Drops the game connection, pauses 50 ms, and then clears queued messages before deciding
		/// where to go. An unknown center server ends in CallAccountInOtherGame; a known one is
		/// followed only when CallWillEnterOtherRoom agrees.
		/// </summary>
		public virtual void CheckAccountLocked(CTcpBaseMsg.AuthenResDef msgRes)
		{
			m_sConnector.ServerSocket.DisConnect();
			Thread.Sleep(50);
			m_sConnector.ServerSocket.ClearMsg();

			// Both ids are swapped to host order before the room lookups use them.
			int iCentServerID = IPAddress.NetworkToHostOrder(msgRes.iCenterServerID);
			int iServerID = IPAddress.NetworkToHostOrder(msgRes.iServerID);
			
			CHttpBaseMsg.HttpServerInfoDef httpServerInfo = RoomInfo.GetServerInfoByID(iCentServerID);
			
			if (null == httpServerInfo)
			{
				CallAccountInOtherGame(iCentServerID, iServerID);
			}
			else
			{
				int iFreeRoom = RoomInfo.GetIfFreeRoomByServerId(iCentServerID);
				if (CallWillEnterOtherRoom(iFreeRoom, iCentServerID, iServerID))
				{
					// This stores msgRes.iServerID as received, without the byte-order swap
					// applied to the local copy.
					m_sConnector.SetPlayServerID(msgRes.iServerID);

					// The IPAddress(long) constructor takes the integer's bytes in memory order as
					// the four address octets.
					IPAddress ip = new IPAddress(httpServerInfo.iGameServerIP);
					m_sConnector.ConnectCentServer(ip.ToString(), (ushort)httpServerInfo.iGameServerPort);
				}
			}
		}

		/// <summary>
		/// A failure shows the code with an S prefix. Success stores the server seat in AppInfo,
		/// sets the status, and immediately sends the ready request, so sit-down and ready always
		/// go out in that order.
		/// </summary>
		public virtual void HandleSitDownRes(byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.SitDownResDef msgRes = XConvert.ToObject<CTcpBaseMsg.SitDownResDef>(pMsg, ref iBufferIndex);
			
			if ( msgRes.cResult != (sbyte)SitDownStatus.SDS_SUCCEED)
			{
				CMsgBox.sharedInst().Show("入座异常!编号:[S" + msgRes.cResult + "]，请联系客服。");
			}
			else
			{
				AppInfo.g_cTableNumExtra = msgRes.cTableNumExtra;
				this.SetGameStatus((byte)GameStatus.GS_SITDOWN_OK);

				this.SendReadyReq();
			}
		}

		/// <summary>
		/// Decodes without a running offset. RESULT and EXP types replace the coin count and report
		/// bInit true, while EXCHANGE and MISSION add to it; for example, 20 coins plus an exchange
		/// of 5 gives 25 and CallActCoinAdded(5, false). Any other type changes nothing.
		/// </summary>
		public virtual void HandleLotteryBringNotice(byte[] pMsg, int iLen)
		{
			CTcpBaseMsg.ActivityMsgNoticeClientDef msgRes = XConvert.ToObject<CTcpBaseMsg.ActivityMsgNoticeClientDef>(pMsg);
			if (msgRes.iType == (int)GameLobbyMessageType.GL_MSG_LOTTERY_RESULT ||
				msgRes.iType == (int)GameLobbyMessageType.GL_MSG_LOTTERY_EXP)
			{
				AppInfo.SetActCoinNum(msgRes.iGetNum);
				CallActCoinAdded(msgRes.iGetNum, true);
			}
			else if (msgRes.iType == (int)GameLobbyMessageType.GL_MSG_LOTTERY_EXCHANGE ||
				msgRes.iType == (int)GameLobbyMessageType.GL_MSG_LOTTERY_MISSION)
			{
				AppInfo.SetActCoinNum( msgRes.iGetNum + AppInfo.GetActCoinNum());
				CallActCoinAdded(msgRes.iGetNum, false);
			}
		}

		public virtual void CallActCoinAdded(int iGetNum, bool bInit)
		{
		}
		
		public virtual void HandleReadyNotice(byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.ReadyNoticeDef msgNotice = XConvert.ToObject<CTcpBaseMsg.ReadyNoticeDef>(pMsg, ref iBufferIndex);

			// Converts the server seat to a client seat relative to the local player's seat at
			// index 1.
			int iClientIndex = TableItemBase.Server2ClientSeat(m_sTableItem.GetPlayerNode(1).cTableNumExtra, this.GetMaxPlayers(), msgNotice.cTableNumExtra);
			PlayerNodeBase pPlayerNode = m_sTableItem.GetPlayerNode(iClientIndex);
			if (pPlayerNode != null)
			{
				pPlayerNode.cIfReady = 1;
				m_sTableItem.m_iReadyPlayerNum++;
			}

			// Fires even when no node occupies that client seat.
			this.CallReadyOK(iClientIndex);
		}
		
		/// <summary>
		/// Reads a header and then iNum entries back to back with the same running offset. A
		/// duplicate id is logged and skipped, so the first entry wins. The map is not cleared
		/// first, so entries from earlier replies stay; with iNum 0 only the callback fires.
		/// </summary>
		public virtual void HandlePropInfo(byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.UserPropInfoResRadiusDef msgOne = XConvert.ToObject<CTcpBaseMsg.UserPropInfoResRadiusDef>(pMsg, ref iBufferIndex);
			for (int i = 0; i < msgOne.iNum; i++)
			{
				CTcpBaseMsg.PropInfoMDef prop = XConvert.ToObject<CTcpBaseMsg.PropInfoMDef>(pMsg, ref iBufferIndex);
				if (m_mapProps.ContainsKey(prop.iPropID))
				{
					Logger.Log("prop id conflict, id(" + prop.iPropID + ").");
					continue;
				}

				m_mapProps.Add(prop.iPropID, prop);
			}
			this.CallPropInfoSucceed();
		}

		/// <summary>
		/// Type 1 adds the count to an existing prop or inserts it, type 2 subtracts and removes at
		/// zero or below, and type 3 removes. Any other type changes nothing, but the callback
		/// still fires with the prop id. For example, holding 3 and receiving type 2 with 3 leaves
		/// 0, so the entry is removed.
		/// </summary>
		public virtual void HandleUpdatePropInfo(byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.ClientUpdateUserPropDef msgOne = XConvert.ToObject<CTcpBaseMsg.ClientUpdateUserPropDef>(pMsg, ref iBufferIndex);
			if (msgOne.iType == 1)
			{
				if (!m_mapProps.ContainsKey(msgOne.propInfo.iPropID))
				{
					m_mapProps.Add(msgOne.propInfo.iPropID, msgOne.propInfo);
				}
				else
				{
					m_mapProps[msgOne.propInfo.iPropID].iPropNum += msgOne.propInfo.iPropNum;
					m_mapProps[msgOne.propInfo.iPropID].iPropUsed = msgOne.propInfo.iPropUsed;
					m_mapProps[msgOne.propInfo.iPropID].iLastTime = msgOne.propInfo.iLastTime;
				}
			}
			else if (msgOne.iType == 2)
			{
				if (m_mapProps.ContainsKey(msgOne.propInfo.iPropID))
				{
					// GetPropInfo can return null, so PropInfoMDef is a reference type and these
					// edits change the stored entry directly.
					CTcpBaseMsg.PropInfoMDef pProp = m_mapProps[msgOne.propInfo.iPropID];
					pProp.iPropNum -= msgOne.propInfo.iPropNum;
					if (pProp.iPropNum <= 0)
					{
						m_mapProps.Remove(msgOne.propInfo.iPropID);
					}
					else
					{
						pProp.iLastTime = msgOne.propInfo.iLastTime;
						pProp.iPropUsed = msgOne.propInfo.iPropUsed;
					}
				}
			}
			else if (msgOne.iType == 3)
			{
				if (m_mapProps.ContainsKey(msgOne.propInfo.iPropID))
				{
					m_mapProps.Remove(msgOne.propInfo.iPropID);
				}
			}

			this.CallPropInfoChanged(msgOne.propInfo.iPropID);
		}
		
		/// <summary>
		/// Snapshots the user id at each client seat, rebuilds the nodes from the message, refills
		/// the table, snapshots again and compares. Seat changes that involve the local player are
		/// reported in a first pass and all others in a second, so the local player's callbacks
		/// always come first.
		/// </summary>
		public virtual void HandlePlayerInfo(byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.PlayerInfoNoticeDef msgNotice = XConvert.ToObject<CTcpBaseMsg.PlayerInfoNoticeDef>(pMsg, ref iBufferIndex);

			int iMaxPlayer = GetMaxPlayers();
			int[] iOldUserIDs = new int[iMaxPlayer];
			for (int i = 0; i < iMaxPlayer; i++)
			{
				PlayerNodeBase pNode = m_sTableItem.GetPlayerNode(i);
				// A seat counts as empty (id 0) when it has no node or a negative seat number, as
				// with the local player right after CallAuthenOK.
				if (pNode == null || pNode.cTableNumExtra < 0)
				{
					iOldUserIDs[i] = 0;
				}
				else
				{
					iOldUserIDs[i] = pNode.iUserID;
				}
			}
			
			for (int i = 0; i < iMaxPlayer; i++)
			{
				// Clearing covers only the first GetMaxPlayers nodes, because the message replaces
				// every seat.
				m_sPlayerNode[i].Clear();
			}

			UnityEngine.Debug.Log("player num:  " + msgNotice.cPlayerNum);

			int iNowPlayerNum = 0;
			m_sTableItem.m_iReadyPlayerNum = 0;
			for (int i = 0; i < msgNotice.cPlayerNum; i++)
			{
				CTcpBaseMsg.PlayerInfoResExtraDef pPlayerOne = XConvert.ToObject<CTcpBaseMsg.PlayerInfoResExtraDef>(pMsg, ref iBufferIndex);
				
				// Entries with a seat outside the node array are still read from the buffer, which
				// keeps the offset right, but they are neither stored nor counted.
				if (pPlayerOne.cTableNumExtra >= 0 && pPlayerOne.cTableNumExtra < m_sPlayerNode.Length)
				{
					
					m_sPlayerNode[pPlayerOne.cTableNumExtra].CopyFrom(pPlayerOne);
					if (pPlayerOne.cIfReady == 1)
					{
						m_sTableItem.m_iReadyPlayerNum++;
					}
					iNowPlayerNum++;
				}
			}
			m_sTableItem.m_iNowPlayerNum = iNowPlayerNum;

			m_sTableItem.ClearPlayerNetStatus();
			m_sTableItem.FillPlayerNode(this.GetMaxPlayers(), m_sPlayerNode);

			// The new ids are read back from the table by the same client index as the old
			// snapshot, so the two arrays compare seat for seat.
			int[] iNewUserIDs = new int[iMaxPlayer];
			for (int i = 0; i < iMaxPlayer; i++)
			{
				PlayerNodeBase pNode = m_sTableItem.GetPlayerNode(i);
				if (pNode == null)
				{
					iNewUserIDs[i] = 0;
				}
				else
				{
					iNewUserIDs[i] = pNode.iUserID;
				}
			}

			int iSelfUserID = AppInfo.GetUserID();
			
			for (int i = 0; i < iMaxPlayer; i++)
			{
				if (iOldUserIDs[i] == iNewUserIDs[i])
				{
					continue;
				}
				
				// This pass handles only seats where the local player left or arrived.
				if (iOldUserIDs[i] != iSelfUserID && iNewUserIDs[i] != iSelfUserID)
				{
					continue;
				}
				
				// Example: old 0 and new 555 reports an enter (plus ready if set), old 555 and new
				// 0 reports a leave, and old 555 and new 777 reports a leave followed by an enter.
				if (iOldUserIDs[i] == 0)
				{
					CallPlayerChanged(i, true);
					if (GetPlayerNode(i) != null && GetPlayerNode(i).cIfReady != 0)
					{
						this.CallReadyOK(i);
					}
					continue;
				}
				if (iNewUserIDs[i] == 0)
				{
					CallPlayerChanged(i, false);
					continue;
				}
				
				CallPlayerChanged(i, false);
				CallPlayerChanged(i, true);
				if (GetPlayerNode(i) != null && GetPlayerNode(i).cIfReady != 0)
				{
					this.CallReadyOK(i);
				}
			}

			for (int i = 0; i < iMaxPlayer; i++)
			{
				if (iOldUserIDs[i] == iNewUserIDs[i])
				{
					continue;
				}

				// This pass handles the remaining seats with the same rules, after every self
				// change has been reported.
				if (iOldUserIDs[i] == iSelfUserID || iNewUserIDs[i] == iSelfUserID)
				{
					continue;
				}

				if (iOldUserIDs[i] == 0)
				{
					CallPlayerChanged(i, true);
					if (GetPlayerNode(i) != null && GetPlayerNode(i).cIfReady != 0)
					{
						this.CallReadyOK(i);
					}
					continue;
				}
				if (iNewUserIDs[i] == 0)
				{
					CallPlayerChanged(i, false);
					continue;
				}

				CallPlayerChanged(i, false);
				CallPlayerChanged(i, true);
				if (GetPlayerNode(i) != null && GetPlayerNode(i).cIfReady != 0)
				{
					this.CallReadyOK(i);
				}
			}
		}

		public virtual void HandleAginLoginNotice(byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.LoginAgainNoticeDef msgOne = XConvert.ToObject<CTcpBaseMsg.LoginAgainNoticeDef>(pMsg, ref iBufferIndex);

			int iClientIndex = TableItemBase.Server2ClientSeat(m_sTableItem.GetPlayerNode(1).cTableNumExtra, this.GetMaxPlayers(), msgOne.cTableNumExtra);
			// Clears the offline flag and offline type for that client seat, then reports the
			// reconnect and the online status change.
			m_sTableItem.m_bOffLine[iClientIndex] = false;
			m_sTableItem.m_cOffLineType[iClientIndex] = 0;
			
			this.CallOtherAgainLoginNotice(iClientIndex);
			this.CallOnlineStatusChanged(iClientIndex);
		}
		
		public virtual void HandleWaitLoginNotice(byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.WaitLoginAgianNoticeDef msgOne = XConvert.ToObject<CTcpBaseMsg.WaitLoginAgianNoticeDef>(pMsg, ref iBufferIndex);

			int iClientIndex = TableItemBase.Server2ClientSeat(m_sTableItem.GetPlayerNode(1).cTableNumExtra, this.GetMaxPlayers(), msgOne.cTableNumExtra);

			// Marks the seat offline and keeps the disconnect type the server gave.
			m_sTableItem.m_bOffLine[iClientIndex] = true;
			m_sTableItem.m_cOffLineType[iClientIndex] = msgOne.cDisconnectType;

			this.CallOnlineStatusChanged(iClientIndex);
		}
		
		public virtual void HandleEscapeNotice(byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.EscapeNoticeLiteDef msgNotice = XConvert.ToObject<CTcpBaseMsg.EscapeNoticeLiteDef>(pMsg, ref iBufferIndex);

			// The user id arrives in network order. A user not found at the table (-1) is ignored.
			int iUserID = IPAddress.NetworkToHostOrder(msgNotice.iUserID);
			int iClientIndex = m_sTableItem.GetIndexByID(iUserID);
			if ( -1 == iClientIndex)
			{
				return;
			}

			// When the local player leaves, the whole table and player list are cleared before the
			// callbacks run.
			if ( 1 == iClientIndex )
			{
				this.m_sTableItem.Clear();
				this.m_sTableItem.ClearPlayers();
				this.CallPlayerChanged( iClientIndex, false );

				EscapeType eneteeue = (EscapeType)msgNotice.cType;
				switch (eneteeue)
				{
				case EscapeType.ET_CLOSE_CLIENT:
					if ( UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer )
					{
						// The float is read from the bytes right after the decoded struct, in
						// machine byte order with no swap.
						float iExp = BitConverter.ToSingle( pMsg, iBufferIndex );
						Logger.Log( "Escape Exp: " + iExp);
						Win32Msg.RetrieveExpToLobby( iExp );
					}
					break;
				}
				this.CallSelfEscapeNotice( eneteeue );
			}
			else
			{
				GetPlayerNode(iClientIndex).Clear();
				m_sTableItem.SetPlayerNode(iClientIndex, null);
				// Both counts are recounted from scratch over the remaining seats rather than
				// decremented.
				m_sTableItem.m_iReadyPlayerNum = 0;
				
				m_sTableItem.m_iNowPlayerNum = 0;
				for (int i = 0; i < this.GetMaxPlayers(); i++)
				{
					PlayerNodeBase pPlayerNode = this.GetPlayerNode(i);
					if (pPlayerNode != null)
					{
						m_sTableItem.m_iNowPlayerNum++;
						if (pPlayerNode.cIfReady == 1)
						{
							m_sTableItem.m_iReadyPlayerNum++;
						}
					}
				}
				
				this.CallPlayerChanged(iClientIndex, false);
			}
		}

		public virtual void HandleServerOtherInfo(byte[] pMsg, int iLen)
		{
			int iBufferIndex = 0;
			CTcpBaseMsg.ServerOrtherInfoDef msgOne = XConvert.ToObject<CTcpBaseMsg.ServerOrtherInfoDef>(pMsg, ref iBufferIndex);
			// Stored as decoded, with no byte-order swap.
			m_iServerVer = msgOne.iServerVer;
		}
		
		public virtual void HandleGameResultMsg(byte[] pMsg, int iLen)
		{
		}
		
		// 发送自动登陆消息
		public virtual void SendAuthenMsg()
		{
			// The user id is sent in network order, while the room number, server id and net flag
			// are fixed values.
			CTcpBaseMsg.AuthenReqDef msgOne = new CTcpBaseMsg.AuthenReqDef();
			msgOne.iUserID = IPAddress.HostToNetworkOrder(AppInfo.GetUserID());
			msgOne.szUserToken = AppInfo.GetToken();
			msgOne.szVersionNum = AppInfo.GetClientVer();
			msgOne.cNowVerType = AppInfo.GetVerType();
			msgOne.cRoomNum = 1;
			msgOne.iServerID = 0;
			msgOne.cNetFlag = 0;
			
			// Login type is 2 on iPhone, 1 on Android and 0 on every other platform.
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
			{
				msgOne.cLoginType = 2;
			}
			else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			{
				msgOne.cLoginType = 1;
			}
			else
			{
				msgOne.cLoginType = 0;
			}
			Logger.LogDebug("SendAuthenMsg() " + AppInfo.GetUserID());

			m_sConnector.ServerSocket.Send((int)(TcpMsgType.TMT_AUTHEN_REQ), msgOne);
		}
		
		public void SendSitdownReq(int iType)
		{
			// The status is set before sending, so it reads GS_SITDOWN_REQ until the reply
			// arrives.
			this.SetGameStatus( (int)GameStatus.GS_SITDOWN_REQ );
			
			CTcpBaseMsg.SitDownReqDef msgOne = new CTcpBaseMsg.SitDownReqDef();
			msgOne.iSitType = iType;
			
			Logger.LogDebug("SendSitdownReq(): type=" + iType );
			m_sConnector.ServerSocket.Send((int)(TcpMsgType.TMT_SITDOWN_REQ), msgOne);
		}
		
		public void SendReadyReq()
		{
			CTcpBaseMsg.ReadyReqDef msgOne = new CTcpBaseMsg.ReadyReqDef();
			
			Logger.LogDebug("SendReadyReq()");
			m_sConnector.ServerSocket.Send((int)(TcpMsgType.TMT_READY_REQ), msgOne);
		}
		
		public void SendEscapeReq(EscapeType eReqCode)
		{
			CTcpBaseMsg.EscapeReqDef msgOne = new CTcpBaseMsg.EscapeReqDef();
			msgOne.cType = (sbyte)eReqCode;
			m_sConnector.ServerSocket.Send((int)(TcpMsgType.TMT_ESCAPE_REQ), msgOne);
		}

		/// <summary>
		/// Same request as the enum overload, but it takes a raw code, including values outside
		/// EscapeType.
		/// </summary>
		public void SendEscapeReq(sbyte cReqCode)
		{
			CTcpBaseMsg.EscapeReqDef msgOne = new CTcpBaseMsg.EscapeReqDef();
			msgOne.cType = cReqCode;
			m_sConnector.ServerSocket.Send((int)(TcpMsgType.TMT_ESCAPE_REQ), msgOne);
		}
		
		/// <summary>
		/// LoopLogic calls this on its interval once the game socket is connected.
		/// </summary>
		public void SendKeepAlive()
		{
			CTcpBaseMsg.KeepAliveDef msgOne = new CTcpBaseMsg.KeepAliveDef();
			m_sConnector.ServerSocket.Send((int)(TcpMsgType.TMT_KEEPALIVE_REQ), msgOne);
		}

		/// <summary>
		/// Initialise calls these factories; overriding them lets a subclass supply derived table,
		/// node, connector and stack types.
		/// </summary>
		public virtual TableItemBase GenNewTableItem()
		{
			return new TableItemBase();
		}
		
		public virtual PlayerNodeBase GenNewPlayerNode()
		{
			return new PlayerNodeBase();
		}

		public virtual ServerConnector GenServerConnector()
		{
			return new ServerConnector();
		}

		public virtual int[] GetNoLockMsgType()
		{
			return null;
		}

		public virtual AllStackBase GenAllStack()
		{
			return new AllStackBase(this);
		}

		/// <summary>
		/// Fallback for message types HandleMsg does not route. It logs the type in hex (for
		/// example, 0xC5 logs C5) and returns false, which tells the caller the message went
		/// unhandled.
		/// </summary>
		public virtual bool HandleOtherMsg(int iMsgType, object pMsg, int iMsgLen)
		{
			Logger.Log("unknown msg recved, type(" + iMsgType.ToString("X2") + ").");
			return false;
		}
		
		/// <summary>
		/// The hooks below are empty here. The Handle methods call them after state is updated, and
		/// subclasses override them to update the display.
		/// </summary>
		public virtual void CallSitdownOK()
		{
		}
		
		public virtual void CallReadyOK(int iClientIndex)
		{
		}
		
		public virtual void CallPlayerChanged(int iClientIndex, bool bEnter)
		{
		}
		
		public virtual void CallSelfEscapeNotice(EscapeType eEscapeType)
		{
		}

		public virtual void CallPropInfoSucceed()
		{
		}

		public virtual void CallPropInfoChanged(int iPropID)
		{
		}
		
		public virtual void CallOtherAgainLoginNotice(int iClientIndex)
		{
		}
		
		public virtual void CallOnlineStatusChanged(int iClientIndex)
		{
		}
		
		/// <summary>
		/// On the Windows player this hands the ids to the lobby and quits; elsewhere it shows a
		/// message box.
		/// </summary>
		public virtual void CallAccountInOtherGame(int iCentServerID, int iServerID)
		{
			if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
			{
				Win32Msg.RetrieveGameInfoToLobby( iServerID, iCentServerID );
				UnityEngine.Application.Quit();
			}
			else
			{
				CMsgBox.sharedInst().Show("您的帐号在其它游戏中。");
			}
		}
		
		/// <summary>
		/// Returns true when the message was consumed. For type -1, pMsg must be a boxed int
		/// holding a NetErrorStatus; for every routed type it must be a byte array.
		/// </summary>
		public bool HandleMsg(int iClientID, int iMsgType, object pMsg, int iMsgLen)
		{
			if (iMsgType == -1)
			{
				HandleStatus(iClientID, (NetErrorStatus)(int)pMsg);
				return true;
			}

			switch (iMsgType)
			{
				case (int)TcpMsgType.TMT_AUTHEN_RES://自动登陆回复
					HandleAuthenRes((byte[])pMsg, iMsgLen);
					return true;
				case (int)TcpMsgType.TMT_SITDOWN_RES://入座回复
					HandleSitDownRes((byte[])pMsg, iMsgLen);
					return true;
					
				case (int)TcpMsgType.TMT_READY_NOTICE://某一玩家准备状态改变
					HandleReadyNotice((byte[])pMsg, iMsgLen);
					return true;

				case (int)TcpMsgType.TMT_PROPINFO_RES:
					HandlePropInfo((byte[])pMsg, iMsgLen);
					return true;
				case (int)TcpMsgType.TMT_UPDATEPROP_NOTICE:
					HandleUpdatePropInfo((byte[])pMsg, iMsgLen);
					return true;
				case (int)TcpMsgType.TMT_PLAYERINFO_NOTICE:
					HandlePlayerInfo((byte[])pMsg, iMsgLen);
					return true;
					
				case (int)TcpMsgType.TMT_AGAIN_LOGIN_RES://游戏逻辑服务器返回重新登入结果
					HandleAgainLoginRes((byte[])pMsg, iMsgLen);
					return true;
					//其他玩家重新登入的通知
				case (int)TcpMsgType.TMT_AGAIN_LOGIN_NOTICE://有玩家重新登入
					HandleAginLoginNotice((byte[])pMsg, iMsgLen);
					return true;
					
				case (int)TcpMsgType.TMT_WAIT_LOGIN_NOTICE:
					HandleWaitLoginNotice((byte[])pMsg, iMsgLen);
					return true;

				case (int)TcpMsgType.TMT_ESCAPE_NOTICE://某玩家离开桌子
					HandleEscapeNotice((byte[])pMsg, iMsgLen);
					return true;
					//服务器其他信息
				case (int)TcpMsgType.TMT_SERVER_ORHTER_INFO:
					HandleServerOtherInfo((byte[])pMsg, iMsgLen);
					return true;
					//一局游戏结束后的玩家个人统计结果
				case (int)TcpMsgType.TMT_GAMERESULT_RES://客户端个人战绩
					HandleGameResultMsg((byte[])pMsg, iMsgLen);
					return true;
				// Dispatched by its literal value.
				case 0xC1://客户端---服务器活动信息（0xC1）
					HandleLotteryBringNotice((byte[])pMsg, iMsgLen);
					return true;
				default:
					return HandleOtherMsg(iMsgType, pMsg, iMsgLen);
			}
		}
		
		/// <summary>
		/// Status values not listed here are ignored.
		/// </summary>
		public void HandleStatus(int iClientID, NetErrorStatus status)
		{
			switch (status)
			{
				case NetErrorStatus.NES_CONNECT_OK :
					HandleConnectResult(true);
					break;
				case NetErrorStatus.NES_CONNECT_FAILED:
					HandleConnectResult(false);
					break;
				case NetErrorStatus.NES_DISCONNECT_LOCALLY :
					HandleDisconnect(false);
					break;
				case NetErrorStatus.NES_DISCONNECT_REMOTE :
					HandleDisconnect(true);
					break;
			}
		}
		
		#endregion

		#region public method

		/// <summary>
		/// The order matters: the nodes and table exist before the connector is bound to this
		/// object, and GenAllStack receives the fully built object. An earlier connector is
		/// disconnected before it is replaced, so calling this again resets the table.
		/// </summary>
		public virtual void Initialise()
		{
			m_sPlayerNode = new PlayerNodeBase[MAX_PLAYERS];
			for (int i = 0; i < MAX_PLAYERS; i++)
			{
				m_sPlayerNode[i] = this.GenNewPlayerNode();
				m_sPlayerNode[i].Clear();
			}
			
			m_sTableItem = this.GenNewTableItem();
			m_sTableItem.Clear();

			if (m_sConnector != null)
			{
				m_sConnector.ServerSocket.DisConnect();
			}
			
			m_sConnector = GenServerConnector();
			m_sConnector.ServerSocket.SetClientID(1);
			m_sConnector.SetGameLogic(this);
			
			m_sAllStack = this.GenAllStack();
		}

		public AllStackBase GetAllStack()
		{
			return m_sAllStack;
		}

		public int GetServerVer()
		{
			return m_iServerVer;
		}
		
		public ServerConnector GetConnector()
		{
			return m_sConnector;
		}
		
		/// <summary>
		/// Resets the keep-alive timestamp, so the next check compares time since startup against
		/// zero.
		/// </summary>
		public void CentServerStart( string ip, ushort port)
		{
			m_iLastKeepAliveTM = 0;
			this.m_sConnector.ConnectCentServer(ip, port);
		}
		
		/// <summary>
		/// Pumps both sockets on every call and sends a keep-alive once more than the interval has
		/// passed; for example, with the last send at 100 and an interval of 30, the next one goes
		/// out after 130.
		/// </summary>
		public virtual void LoopLogic()
		{
			if (m_sConnector != null && m_sConnector.ServerSocket != null)
			{
				m_sConnector.ServerSocket.PumpMsg();
				m_sConnector.CentServerSocket.PumpMsg();
				
				if (m_sConnector.ServerSocket.IsConnect())
				{
					if (UnityEngine.Time.realtimeSinceStartup - m_iLastKeepAliveTM > m_iKeepAliveInterval)
					{
						SendKeepAlive();
						// The timestamp is truncated to whole seconds, so 130.7 is stored as 130.
						m_iLastKeepAliveTM = (int)UnityEngine.Time.realtimeSinceStartup;
					}
				}

			}

			if (m_sAllStack != null)
			{
				m_sAllStack.LoopLogic();
			}
		}

		#endregion
		#region get set

		/// <summary>
		/// Looks up by client index in the table, not in the server-indexed m_sPlayerNode.
		/// </summary>
		public PlayerNodeBase GetPlayerNode(int iIndex)
		{
			return m_sTableItem.GetPlayerNode(iIndex);
		}

		public TableItemBase GetTableItem()
		{
			return m_sTableItem;
		}

		public byte GetRoomNum()
		{
			return m_iRoomNum;
		}

		public static int GetUserExpLevel(int iExp)
		{
			return iExp;
		}

		public int GetGameStatus()
		{
			return m_iGameStatus;
		}

		public void SetGameStatus(int iStatus)
		{
			m_iGameStatus = iStatus;
		}

		/// <summary>
		/// Returns the stored entry itself, or null when the id is absent.
		/// </summary>
		public CTcpBaseMsg.PropInfoMDef GetPropInfo(int iPropID)
		{
			if (m_mapProps.ContainsKey(iPropID))
			{
				return m_mapProps[iPropID];
			}

			return null;
		}
		#endregion
		
		#region constructor

		/// <summary>
		/// Only sets defaults. The player nodes, table and connector do not exist until Initialise
		/// runs.
		/// </summary>
		public GameLogicBase()
		{
			m_sConnector = null;
			m_iRoomNum = 1;
			m_iKeepAliveInterval = 30;
			m_iLastKeepAliveTM = 0;

			m_mapProps = new Dictionary<int, CTcpBaseMsg.PropInfoMDef>();
		}

		#endregion

		#region field 下移

		protected int m_iKeepAliveInterval;		// the interval between two CTcpBaseMsg.KeepAliveDef messages.
		protected int m_iLastKeepAliveTM;		// last time Send out CTcpBaseMsg.KeepAliveDef message.

		/// <summary>
		/// Keyed by prop id. Entries are replaced or changed in place by the prop handlers and
		/// never cleared as a whole.
		/// </summary>
		protected Dictionary<int, CTcpBaseMsg.PropInfoMDef> m_mapProps;
		#endregion
	}
}
