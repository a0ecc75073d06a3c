/*
 * Runs one network message channel on a Unity object. Init stores the DispatcherInitInfo that
 * StartAction then reads to build a message handler over the command and mediator lists and a
 * socket, HTTP or single-mode dispatcher, register both under the dispatcher key, and start a
 * repeating 0.05-second tick. Each tick drains every received message and socket status event into
 * the handler, then calls UpdateFiftyMs on each command and then each mediator.
 * ConnectSever_LoginMsg keeps one static, scene-persistent instance for login traffic, derives
 * login URLs from the central web URLs and restarts that instance with a caller-specific set of
 * commands and mediators.
 */
using Happy_BuYu.GlobalVO;
using System.Collections.Generic;
using PokerCommon.Net;
using PokerCommon.Net.Interface;
using PokerCommon.Net.HttpImpl;
using System;
using PokerCommon.Util;
using Happy_BuYu.Login;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.MsgIntercept;
using Happy_BuYu;
using DG.Tweening;
using Happy_BuYu.Lobby;


namespace Happy_BuYu.BaseLogic
{
	public class BY_SimpleMsgDispatchCenter : UnityEngine.MonoBehaviour
	{
		/// <summary>
		/// Created on the first ConnectSever_LoginMsg call; set back to null when a login URL
		/// cannot be derived.
		/// </summary>
		public static BY_SimpleMsgDispatchCenter msgCenter_LoginMsg;
		public DispatcherInitInfo m_dispatcherInitInfo;//初始化信息，比如socket或者http的初始化信息
		/// <summary>
		/// Dispatcher key for the login channel; it also names that channel's GameObject.
		/// </summary>
		public  static string loginMsgSendKey = "loginMsgSendKey";
		
		private PokerCommon.Net.Interface.IDispatcher m_dispatcher; //socket或者http的实现类
		private IHandleMsgDispatcher m_handleMsgDispatcher; //消息处理类，可以把消息处理类整个消息分发中心分开，做成独立的类好些
		
		/// <summary>
		/// Holds the last namespace passed to AddCommand(string); the commands themselves are
		/// gathered once, at that call.
		/// </summary>
		private string m_strCommandNameSpace = string.Empty;
		/// <summary>
		/// Mediators tick after commands on every UpdateFiftyMS; ConnectSever_LoginMsg clears both
		/// lists before re-adding.
		/// </summary>
		private List<IGameLogicMediator> m_lisGameLogicMediator = new List<IGameLogicMediator>();
		private List<IGameLogicCommand> m_lisGameLogicCommand = new List<IGameLogicCommand>();
		private const string TAG = "BY_SimpleMsgDispatchCenter ";
		
		public BY_SimpleMsgDispatchCenter ()
		{
			
		}
		
		public void Init (DispatcherInitInfo dispatcherInitInfo)
		{
			this.m_dispatcherInitInfo = dispatcherInitInfo;
		}
		
		public void StartAction (bool bIsDefault, bool isCallback_LinkSuccess = true)
		{
			// A new handler is built on every StartAction call, from these two lists and the
			// dispatcher key.
			this.m_handleMsgDispatcher = new BaseHandleMsgDispatcher (m_lisGameLogicMediator,
				                                                                     m_lisGameLogicCommand, 
				                                                                      m_dispatcherInitInfo.m_dispatcherKey);
			
			switch(this.m_dispatcherInitInfo.m_type)
			{
				case DispatcherInitInfo.DispathcerType.SOCKET:
					// Socket mode sets proxy and intranet endpoints before connecting to the
					// direct IP and port.
					this.m_dispatcher = new SocketDispatcher( 
				                                    this.m_dispatcherInitInfo.m_dispatcherKey, 
				                                    this.m_dispatcherInitInfo.m_aesDec, 
				                                    this.m_dispatcherInitInfo.m_dataBale, 
				                                    this.m_dispatcherInitInfo.m_logicDataBale);

					if(CPrint.isPrint)global::UnityEngine.Debug.LogWarning(TAG + "SocketDispatcher HashCode=" + this.m_dispatcher.GetHashCode());
					
					this.m_dispatcher.SetProxyServerInfo(this.m_dispatcherInitInfo.ipArr_Proxp, 
					                                     this.m_dispatcherInitInfo.portArr_Proxy, 
					                                     this.m_dispatcherInitInfo.m_strIntranetIp, 
					                                     (int)this.m_dispatcherInitInfo.m_iIntranetPort);
					this.m_dispatcher.Connect(this.m_dispatcherInitInfo.m_strIp, m_dispatcherInitInfo.m_iPort, null);
					break;
				
				case DispatcherInitInfo.DispathcerType.HTTP:
					// Reusing an existing HttpDispatcher component keeps repeated StartAction
					// calls from adding more components to the same GameObject.
					HttpDispatcher httpDispatcher = this.gameObject.GetComponent<HttpDispatcher> ();
					if (httpDispatcher == null) {
						httpDispatcher = this.gameObject.AddComponent<HttpDispatcher> ();
					}
					
					httpDispatcher.m_bUseDPlus = this.m_dispatcherInitInfo.m_bUseDPlus;
					httpDispatcher.Init (this.m_dispatcherInitInfo.m_dispatcherKey, m_dispatcherInitInfo.m_aesDec ,m_dispatcherInitInfo.m_httpDataPack, m_dispatcherInitInfo.m_logicDataBale);
					m_dispatcher = httpDispatcher;
					// The login path passes false, which turns off link-success callbacks and
					// empties the D-plus IP list before connecting.
					if(!isCallback_LinkSuccess){
						httpDispatcher.isCallback_LinkSuccess = false;
						httpDispatcher.m_lisDplusIPS.Clear();
					}
					
					// HTTP connects with both the primary and backup URL.
					m_dispatcher.Connect (this.m_dispatcherInitInfo.m_strURL,this.m_dispatcherInitInfo.m_strBakURL);
					break;
				
				case DispatcherInitInfo.DispathcerType.SINGLE:
					// Without a virtual server the method returns before registering anything or
					// starting the tick, so no messages are polled.
					if (this.m_dispatcherInitInfo.m_virtualServer == null) 
					{
						global::UnityEngine.Debug.LogError ("BY_SimpleMsgDispatchCenter single mode: virtual server is null");
						return;
					}
					
					this.m_dispatcher = new SingleDispatcher (this.m_dispatcherInitInfo.m_virtualServer);
					this.m_dispatcher.Connect (m_dispatcherInitInfo.m_strIp, m_dispatcherInitInfo.m_iPort, null);
					break;
			}
			
			// The default slot and the keyed slot are filled through different registration calls;
			// the login channel uses the keyed one.
			if (bIsDefault) {
				//得通知分发器玩家上线的消息
				InsideMsgUtil.RegisterDefaultHandleMsgDispatcher (m_handleMsgDispatcher);
				DispatcherUtil.RegisterDefaultDispatcher (m_dispatcherInitInfo.m_dispatcherKey, m_dispatcher);
			} else {
				//得通知分发器玩家上线的消息
				InsideMsgUtil.RegisterHandleMsgDispatcher (m_handleMsgDispatcher);
				DispatcherUtil.RegisterDispatcher (m_dispatcherInitInfo.m_dispatcherKey, m_dispatcher);
			}

			// Prevents repeated StartAction calls from scheduling a second 50 ms tick.
			if (!IsInvoking ("UpdateFiftyMS")) 
			{
				InvokeRepeating ("UpdateFiftyMS", 0, 0.05f);
			}
		}
		
		/// <summary>
		/// Both loops run until the dispatcher returns null, so everything queued by the time of a
		/// tick is handled within that tick; m_dispatcher must already be set by StartAction.
		/// </summary>
		private void RefreshNetMsg()
		{
			Decompression msgData;
			while (true) {
				msgData = this.m_dispatcher.GetMsg ();
				if (msgData == null) {
					break;
				} else {
					this.m_handleMsgDispatcher.HandleMsgDispatcher (msgData.iMsgType, msgData.pMsg, msgData.iLen);
				}
			}
			
			// 处理内置的socket状态消息
			SocketStatusInfo info;
			while (true) 
			{
				info = this.m_dispatcher.GetSocketStatus ();
				if (info == null) {
					break;
				}
				// Status events are routed by type string and content, separately from numbered
				// game messages.
				this.m_handleMsgDispatcher.HandleInteralMsgDispatcher (info.m_strMsgType, info.m_content);
			}
			
		}
		
		//注:消息中心只调命令处理器和逻辑中介器的更新方法,至于uiview的更新方法由他们内部处理, 
		//因为对于uiview的刷新取决于他的数据改变
		
		void UpdateFiftyMS()
		{
			//先执行消息解析以及分发
			RefreshNetMsg();
			//然后执行命令
			for (int i = 0; i < m_lisGameLogicCommand.Count; i++) {
				// Commands run after all of this tick's messages are dispatched, so they see the
				// newest data.
				m_lisGameLogicCommand[i].UpdateFiftyMs ();
			}
		
			//最后是刷新中介器
			for (int i = 0; i < m_lisGameLogicMediator.Count; i++) {
				m_lisGameLogicMediator [i].UpdateFiftyMs ();
			}
		}
		
		public void AddMediator (IGameLogicMediator mediator)
		{
			this.m_lisGameLogicMediator.Add (mediator);
		}
		
		public void AddMediator (List<IGameLogicMediator> lisMediator)
		{
			this.m_lisGameLogicMediator.AddRange (lisMediator);
		}
		
		//搜集游戏中所有的最终command
		public void AddCommand (IGameLogicCommand command)
		{
			this.m_lisGameLogicCommand.Add (command);
		}
		
		//搜集游戏中所有的最终command
		public void AddCommand (List<IGameLogicCommand> lisCommand)
		{
			this.m_lisGameLogicCommand.AddRange (lisCommand);
		}
		
		//采用反射的机制，把某个数据段下的具体命令搜集回来
		public void AddCommand (string commandNameSpace)
		{
			this.m_strCommandNameSpace = commandNameSpace;
			// Reflected commands are appended to any commands already added, not replacing them.
			this.m_lisGameLogicCommand.AddRange (CommandGetterUtil.GetCommand (m_strCommandNameSpace));
		}
        //登录连接服务器
        public static void ConnectSever_LoginMsg(int from)
        {
            DispatcherInitInfo dispatcherInfo_Login = null;

            // The first call creates the info, the GameObject and the component together.
            if (msgCenter_LoginMsg == null)
            {
                dispatcherInfo_Login = new DispatcherInitInfo();
                dispatcherInfo_Login.m_type = DispatcherInitInfo.DispathcerType.HTTP;
                dispatcherInfo_Login.m_dispatcherKey = loginMsgSendKey;
                dispatcherInfo_Login.m_aesDec = new global::Lobby.Net.BY_HttpAesDecMd5();
                dispatcherInfo_Login.m_logicDataBale = new HttpLogicDataPackDefault(0, ""); //这儿搜集了HTTP底层数据传输的DataVo,包括服务器域名、游戏id、及其他传输设备信息
                dispatcherInfo_Login.m_httpDataPack = new HttpDataPackDefault();
                
                
                global::UnityEngine.GameObject gameObject = new global::UnityEngine.GameObject("Go_MsgCenter_" + dispatcherInfo_Login.m_dispatcherKey);
                // Keeps the login channel alive across scene loads.
                DontDestroyOnLoad(gameObject);
                msgCenter_LoginMsg = gameObject.AddComponent<BY_SimpleMsgDispatchCenter>();
            }
            else
            {
                // Reuse keeps the earlier key, codec and packs, and clears both lists so the
                // caller's set replaces the old one.
                dispatcherInfo_Login = msgCenter_LoginMsg.m_dispatcherInitInfo;
                msgCenter_LoginMsg.m_lisGameLogicCommand.Clear();
                msgCenter_LoginMsg.m_lisGameLogicMediator.Clear();
            }

            string url = BY_CenterServerManage.GetWebUrl();
            // For example, a web URL ending in handleMsg.do becomes the same URL ending in
            // loginMsg.do.
            string URL_Login = url.Replace("handleMsg.do", "loginMsg.do");

            string backUrl = BY_CenterServerManage.GetWebBackUrl();
            string backLoginUrl = backUrl.Replace("handleMsg.do", "loginMsg.do");

            string debugMsg = "BY_SimpleMsgDispatchCenter 换连接的服务器-登录的消息 url_Lb=" + url + ",url_Login=" + URL_Login + ",urlBackup_Lb=" + backUrl + ",urlBackup_Login=" + backLoginUrl;
            Sdk.Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), debugMsg, true);
            if (CPrint.isPrint) global::UnityEngine.Debug.LogWarning(debugMsg);

            // If the web URL has no handleMsg.do, Replace returns it unchanged; the static is
            // cleared and nothing connects, though a GameObject created on this call remains.
            if (URL_Login.Equals(url)) //为了通用没有替换成功
            {
                msgCenter_LoginMsg = null;
                return;
            }
            dispatcherInfo_Login.m_strURL = URL_Login;
            dispatcherInfo_Login.m_strBakURL = backLoginUrl;
            // Login traffic never uses D-plus, overriding the default true.
            dispatcherInfo_Login.m_bUseDPlus = false;

            msgCenter_LoginMsg.Init(dispatcherInfo_Login);

            // from 1 attaches the login command and mediator, 2 the lobby command and two lobby
            // mediators; any other value starts with none.
            if (from == 1)
            {
                msgCenter_LoginMsg.AddCommand(BY_LoginCommand.self);
                msgCenter_LoginMsg.AddMediator(BY_LoginMainMediator.getInstance());
            }
            else if (from == 2)
            {
                msgCenter_LoginMsg.AddCommand(BY_LbMainCommand.Instance());
                msgCenter_LoginMsg.AddMediator(BY_LbMainMediator.CreateInstance(BY_LbMainMediator.Instance.GetLobbyMain()));
                msgCenter_LoginMsg.AddMediator(BY_LbIslandMediator.Instance());
            }

            // Registered under its own key rather than as default, with link-success callbacks
            // off.
            msgCenter_LoginMsg.StartAction(false, false);
        }
        
	}
}
