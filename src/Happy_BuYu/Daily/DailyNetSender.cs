/*
 * Builds and sends the daily match requests over HTTP, then decodes the server's replies and
 * updates global state and open panels. Each Send method fills a request class and posts it under
 * a numeric type id (352–355). HandleInfoRes takes the raw reply with the same id and reads fields
 * in the server's order: by hand with DataInputStream, or through XConvert for 353. Replies write
 * vigor, ticket count, recovery start time and challenge counts into BY_GlobalData, DailyData and
 * DailyMatchTimeData before refreshing any panels that exist. HandleCommonError handles failed
 * requests by type id.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using Sdk;
using Utilities;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Happy_BuYu.Lobby;
using Happy_BuYu.Daily;

namespace Happy_BuYu.Daily
{
	//初步建立框架
	public class DailyNetSender
	{

		private const string TAG = "DailyNetSender ";
		
		#region 发送大奖赛数据
		
		/// <summary>
		/// 发送获取体力数据
		/// </summary>
		public static void SendRecoverVigor()
		{ 
			CPrint.printString(TAG + "SendMsg---SendRecoverVigor");
			MsgRecoverVigorReqDef msgReq = new MsgRecoverVigorReqDef(); 
			// The id 353 must match the branch in HandleInfoRes that decodes this reply; the other
			// senders pair up the same way with 352, 355 and 354.
			BY_LbHttpMsgReq.HttpSendMsg(353, msgReq,true); 

		}
		/// <summary>
		/// 发送获取金奖赛信息
		/// </summary>
		public static void SendGetBigPrizeData()
		{ 
			CPrint.printString(TAG + "SendMsg---SendGetBigPrizeData");
			MsgGetBigPrizeInfoReqDef msgReq = new MsgGetBigPrizeInfoReqDef(); 
			BY_LbHttpMsgReq.HttpSendMsg(352, msgReq,true); 


		}

		/// <summary>
		/// 发送获取排行榜数据
		/// </summary>
		/// <param name="roomNum">房间标识.</param>
		/// <param name="page">页数</param>
		public static void SendDailyRankData(int roomNum,int page)
		{
			CPrint.printString(TAG + "SendMsg---SendDailyRankData");
			MsgDailyRankReqDef msgReq = new MsgDailyRankReqDef ();
			// The room number is sent in the raceType field.
			msgReq.raceType = roomNum;
			msgReq.page = page; 
			BY_LbHttpMsgReq.HttpSendMsg(355, msgReq,true); 

		}
		

		/// <summary>
		/// 发送体力兑换数据
		/// </summary>
		public static void SendExchangeVigor()
		{
			CPrint.printString(TAG + "SendMsg---SendExchangeVigor");
			MsgBigPrizeBuyVigorReqDef msgReq = new MsgBigPrizeBuyVigorReqDef();  
			// Session and payment credentials are copied from globals at send time, so they must
			// be set before the player buys vigor.
			msgReq.openId = BY_GlobalData.g_openId;
			msgReq.openKey = BY_GlobalData.g_openKey;
			msgReq.payToken = Constant_Tencent.token_Pay;
			msgReq.pf = Constant_Tencent.pf; 
			msgReq.pfKey = Constant_Tencent.pfKey; 
			msgReq.sessionId = Constant_Tencent.sessionId; 
			msgReq.sessionType = Constant_Tencent.sessionType;
			msgReq.zoneid = 2;
			msgReq.infullPlatform = 0; 	 
			if (CPrint.isPrint)
			{
				Debug.Log(TAG +
					"openId=" + msgReq.openId + ",pf=" + msgReq.pf +
					",sessionType=" + msgReq.sessionType + ",infullPlatform=" + msgReq.infullPlatform);
			}
			BY_LbHttpMsgReq.HttpSendMsg(354, msgReq,true);
		}


		#endregion 

		

		#region 服务器返回主协议入口函数 
		
		
		/// <summary>
		/// 处理服务器返回的信息
		/// </summary>
		/// <param name="pMsg">P message.</param>
		/// <param name="type">Type.</param>
		public static void HandleInfoRes(byte[] pMsg, int type)
		{ 
			// A null payload is dropped silently, and any type id other than 352–355 falls through
			// without effect.
			if (pMsg == null)
			{ 
				return;
			} 
			if (type == 352)//获取金奖赛信息
			{
				CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_AWARD_MATCH_GET_INFO");
				DataInputStream msgRes = new DataInputStream(pMsg);
//				"iResult": 0,     // 是否成功
//				"iEnergy":5,      // 体力数
//				"iEnergyStartTime":160000,  // 体力回复开始时间
//				"ladderMatchItemList" :     // 道具列表
//				
//				{	// 类Item
//					"itemId":50,  // 道具ID
//					"itemNum":8   // 道具数量
//				},
//					"challengeList" :      //挑战次数列表
//				{	// 类MatchChallengeTimeDef
//					
//					"matchType":0,
//					
//					"challengeTime":4  // 今天已报名挑战次数
//				}
				
				int result = msgRes.ReadInt();
				// Fields are read in a fixed order: result int, energy int, start time long, a
				// one-byte item count with two ints per item, then an int room count with two ints
				// per room. A non-zero result stops reading and leaves all state unchanged.
				if (result == 0)
				{
					int iEnergy = msgRes.ReadInt();
					long timer = msgRes.ReadLong();
					BY_GlobalData.vigorValue = iEnergy;
					DailyData.lastRecoverVigorTime = Tools.JavaTimeToUnityTime(timer);
					// The item count is a single byte, so a reply holds at most 255 items.
					byte length = msgRes.ReadByte();
					for (int i = 0; i < length; i++)
					{ 
						int propID = msgRes.ReadInt();
						int propNum = msgRes.ReadInt(); 
						Debug.LogError("道具id = " + propID + " , 道具数量 = " + propNum);
						// Only item 511 is kept. Other items are logged and discarded, and if 511
						// is absent dailyTicket keeps its old value.
						if (propID == 511)//大奖赛门票道具id 
						{
							BY_GlobalData.dailyTicket = propNum;
						}

					}
					int roomCount = msgRes.ReadInt();
					// The dictionary is cleared first so rooms missing from this reply lose their
					// old counts. If a room type repeats, the last value wins.
					DailyMatchTimeData.dic_ChallengeTime.Clear ();
					for(int i = 0; i < roomCount; i++)
					{
						int roomType = msgRes.ReadInt ();
						int iNum = msgRes.ReadInt ();					
						DailyMatchTimeData.dic_ChallengeTime [roomType] = iNum;
					}
					// The recovery timer restarts only when the panel exists and is visible.
					if (UI_RecoverVigor.self != null && UI_RecoverVigor.self.gameObject.activeSelf)
					{
						UI_RecoverVigor.self.StartVigorTime();
					}
					UI_Lb_Top.self.RefreshDailyMatchEtc();
				}


			}
			else if (type == 353)//获取体力
			{
				CPrint.printString(TAG + "HandleInfoRes---BY_LbMsgType.HANDLE_MINER_RECOVER_ENERGY");
				int iOff = 0;
				MsgRecoverVigorResDef msgRes = XConvert.ToObject<MsgRecoverVigorResDef> (pMsg, ref iOff); 

 				if (msgRes.iResult == 0)
				{
					BY_GlobalData.vigorValue = msgRes.iEnergy;
					DailyData.lastRecoverVigorTime = Tools.JavaTimeToUnityTime(msgRes.iEnergyStartTime);
					if (UI_RecoverVigor.self != null && UI_RecoverVigor.self.gameObject.activeSelf)
					{
						UI_RecoverVigor.self.StartVigorTime();
					}


				} 
				// isSending is cleared whatever the result, so the panel can request again after a
				// failure.
				if (UI_RecoverVigor.self != null)
				{
					UI_RecoverVigor.self.isSending = false;
				}
			}
			else if (type == 354)//购买体力
			{
				DataInputStream msgRes = new DataInputStream(pMsg); 
				int result = msgRes.ReadInt();
				//成功为0
				if (result == 0)
				{
					BY_LbPlayerNode playerNode = GDUtil.myPlay as BY_LbPlayerNode;
					// The ticket cost and vigor gain come from local DailyData values, not the
					// reply. For example, with buyNeedTicketNum 3 and buyGetVigourValue 5, type 2
					// drops by 3 and vigor rises by 5.
					playerNode.AddMoneyOrPropEtc(2, -DailyData.buyNeedTicketNum,true);
					BY_GlobalData.vigorValue += DailyData.buyGetVigourValue;

					string str = TextLib.GetText("alert_868",new object[]{DailyData.buyGetVigourValue});
					// The alert's count label, icon and message offset are set before Display is
					// called.
					BY_AlertPanel.m_instance.spr_MessPay.gameObject.SetActive(true);
					BY_AlertPanel.m_instance.lab_Count.text = DailyData.buyGetVigourValue.ToString();
					GameTools.SetGoodsIconUISprite(BY_AlertPanel.m_instance.spr_messageContProp, 56);
					BY_AlertPanel.m_instance.messageContent.transform.localPosition = Tools.GetVector3(0, 100, 0);
					BY_AlertPanel.m_instance.Display(str,null,null,false,null,0,null,0,BY_AlertPanel.ShowType.type_Common);


					if (UI_RecoverVigor.self != null && UI_RecoverVigor.self.gameObject.activeSelf)
					{
						UI_RecoverVigor.self.SetVigorLabel();
					}


				}

			}
			else if (type == 355)//获取排行数据
			{
				DataInputStream msgRes = new DataInputStream(pMsg); 
				int result = msgRes.ReadInt();  

				if (result == 0)
				{
					int length = msgRes.ReadInt();
					// This bounds the allocation by the payload size, since each row needs far
					// more than one byte. A 300-byte reply allows at most 300 rows; a bad count
					// returns without touching the panel.
					if (length < 0 || length > pMsg.Length)
					{
						return;
					}
					string[][] dataArray = new string[length][];
					for (int i = 0; i < length; i++)
					{
						// Each row holds six strings: user id, nickname (64), sex, picture (256),
						// level and score. Ints are turned into text.
						string[] data = new string[6];
						data[0] = msgRes.ReadInt().ToString();//userId
						data[1] = msgRes.ReadString(64);//Nick
						data[2] = msgRes.ReadInt().ToString();//Sex
						data[3] = msgRes.ReadString(256);//Pic
						data[4] = msgRes.ReadInt().ToString();//Rank 等级
						data[5] = msgRes.ReadInt().ToString();//Score 积分						
						dataArray[i] = data;
					}
					// The second count works as a flag: any positive value reads exactly one rank
					// and score pair, and zero or less passes null.
					length = msgRes.ReadInt();
					int[] myRankInfo =null;
					if (length > 0)
					{
						myRankInfo = new int[2];
						myRankInfo[0] = msgRes.ReadInt();//排名
						myRankInfo[1] = msgRes.ReadInt();//积分
					}
					// If the ranking panel is closed, the parsed page is discarded.
					if (UI_DailyMatchRank.self != null)
					{
						UI_DailyMatchRank.self.ParsePankData(dataArray);
						UI_DailyMatchRank.self.MySelfRankInfo(myRankInfo);
					}

				}

			}
		
			
		}
		
		
		/// <summary>
		/// 通用的出错处理
		/// </summary>
		/// <param name="iReqType">协议类型.</param>
		/// <param name="errorInfo">错误信息.</param>
		public static void HandleCommonError(int iReqType, string errorInfo)
		{
			// A message with this prefix skips all handling, whatever the request type.
			if (errorInfo.StartsWith("请先退出关卡再结算体力"))
			{ 
				return;
			}


			// 101 only logs; 176, 177 and 179 hide the loading overlay; 102 and every other type
			// do nothing.
			switch (iReqType)
			{
				case 101:
					CPrint.printString(TAG + "=" + errorInfo);
					break;
				case 102:

					break;
				case 176:
				case 177:
				case 179:
					UI_Loading.HideLoading();
					break;
				default:
					break;
			}
		} 
		

		#endregion




		//初步建立框架
		#region 服务器返回的消息

		[StructLayout(LayoutKind.Sequential)]
		public class MsgGetBigPrizeInfoReqDef
		{
			/// <summary>
			/// Sequential layout keeps the fields in declaration order, with the header first.
			/// </summary>
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
		}

		[StructLayout(LayoutKind.Sequential)]
		public class MsgRecoverVigorReqDef
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
		}
		[StructLayout(LayoutKind.Sequential)]
		public class MsgRecoverVigorResDef
		{
			//是否成功 0成功	int	 
			public int iResult;
			//体力数	int
			public int iEnergy;
			//体力回复开始时间 long
			public long iEnergyStartTime;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class MsgBigPrizeBuyVigorReqDef
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			/// <summary>
			/// Each string field carries a MyAttribute size, 200 in each case except 100 for pf.
			/// </summary>
			[MyAttribute(200)]
			public String openId;
			[MyAttribute(200)]
			public String openKey;
			[MyAttribute(200)]
			public String payToken;
			[MyAttribute(100)]
			public string pf;
			[MyAttribute(200)]
			public String pfKey;
			public int zoneid;
			[MyAttribute(200)]
			public string sessionId;
			[MyAttribute(200)]
			public string sessionType;
			/// <summary>
			/// The send path always sets this to 0.
			/// </summary>
			public int infullPlatform;  // 0 不完整 1完整  	
		}

		[StructLayout(LayoutKind.Sequential)]
		public class MsgDailyRankReqDef
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			/// <summary>
			/// Filled from the roomNum argument of SendDailyRankData.
			/// </summary>
			public int raceType; //房间号
			public int page; //页数
		}




		#endregion

	}
}
