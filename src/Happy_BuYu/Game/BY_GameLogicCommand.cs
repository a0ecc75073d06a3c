/*
 * Routes messages for a fishing game's main connection. HandleInsideMsg reacts to in-process
 * notices such as socket link results, authentication outcome and a successful sit-down.
 * HandleNetMsg decodes binary server replies by message id and hands fishing sub-messages to
 * HandleFishMain. After connecting, the class sends an authentication request; UpdateFiftyMs then
 * sends keep-alives on the main key and shows an exit alert if authentication has not succeeded
 * within 20 seconds. Server data is written into the shared GDUtil globals, the player node, the
 * table item and BY_GlobalData, and a successful sit-down opens a child-port dispatcher and an
 * HTTP dispatcher.
 */
using System;
using System.Collections.Generic;
using Happy_BuYus.Util;
using Happy_BuYu.BaseLogic;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Lobby.Net;

using PokerCommon.BaseBusiness;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Model.Msg;
using PokerCommon.Net;
using PokerCommon.Net.HttpImpl;
using PokerCommon.Net.Interface;
using PokerCommon.Music;
using PokerCommon.Util;
using Sdk;
using UnityEngine;
using PokerUtil;

//棋牌游戏逻辑模块
namespace Happy_BuYu.Game
{
    /// <summary>
    /// Holds per-session state: the authentication flag and timestamps that UpdateFiftyMs polls,
    /// and the command and mediator objects that are later registered on the child dispatcher.
    /// </summary>
    public class BY_GameLogicCommand : BaseGameLogic
    {
        private const string TAG = "BY_GameLogicCommand ";

        public const string HAPPY_MONEY_INFULL_CHANGE = "happyMoneyInfullSuccess";//计费改变,反射loginMsg中的info
        public const string FAST_MATCH_INIT = "fastMatchInit";

        // 主端口消息号
        private const int SERVER_UDP_INFO_RES = 0x04;   //子端口信息
        private const int SERVER_EXTRA_INFO_RES = 0x05; //服务端额外信息
        private const int USER_PROP_INFO_RES = 0x25;    //玩家道具
        private const int MSG_TYPE_BULL = 0x4f;         //捕鱼主消息(子消息见BuYuMsgTypeDef)
        private const int LOGIN_KEEP_ALIVE = 0xE0;      //保持连接

        /// <summary>
        /// Only the LOGIN_AUTHENTICATION_SUCCESS notice sets this to true; while it is false,
        /// UpdateFiftyMs keeps timing the pending authentication request.
        /// </summary>
        private bool m_bAuthenSucess = false;//权限验证是否通过
        /// <summary>
        /// Seconds timestamp of the last keep-alive that was sent. Its starting value of zero makes
        /// the first eligible tick on a live connection send one immediately.
        /// </summary>
        private long m_lastKeepTime = 0;

        /// <summary>
        /// Null until the resourceSuccess notice creates it; the sit-down case then registers it on
        /// the child dispatcher.
        /// </summary>
        BY_GameUdpTollGateCommand tollGateCommand;  // 过关Command
        BY_GameUdpGunCommand gunCommand;   // 捕鱼Command

        /// <summary>
        /// Like the commands, these mediators are created on resourceSuccess and attached to the
        /// child dispatcher after a successful sit-down.
        /// </summary>
        BY_TollGateMediator tollGateMediator;     // 过关逻辑处理Mediator
        BY_GunMediator gunMediator;      // 捕鱼逻辑处理Mediator
        BY_MusicMediator musicMediator;  // 音乐相关处理Mediator

        /// <summary>
        /// Seconds value stamped when the authentication request is sent. Zero means no request has
        /// been sent yet, which keeps the timeout check in UpdateFiftyMs switched off.
        /// </summary>
        private long m_SendAuthenReqTime = 0;   // 发送权限验证时间

        /// <summary>
        /// Cached dispatcher for the current main key. UpdateFiftyMs refreshes it whenever the key
        /// changes.
        /// </summary>
        private SocketDispatcher socketD;
        private string netKey_Last;

        static Dictionary<string, int> fg;

        public BY_GameLogicCommand()
            : base()
        {
        }

        //玩家角色解析消息,处理内部消息
        public override void HandleInsideMsg(string strMsgType, object msgContent)
        {
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "收到内部消息" + "MsgType=" + strMsgType);
            }

            //数据定义
            BY_GameGlobalParam gloabParam = GDUtil.globalParams as BY_GameGlobalParam;
            // Shared game-wide objects read and written by the cases below. myPlay supplies the
            // table number used in the child-port calculation, and table supplies the ids printed
            // on an authentication failure.
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem table = GDUtil.tableItem as BY_GameTableItem;

            string msg = string.Empty;
            string strContent = string.Empty;

            SocketDetailInfo socketErrInfo = null;

            switch (strMsgType)
            {
                case ("socketLinkSuccess"):             //连接成功
                    if (CPrint.isPrint)
                    {
                        if (BY_GlobalData.isConnecting_CenterServer)
                        {
                            if (BY_GlobalData.m_serverRoomType == BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJIZIXUAN)
                            {
                                Debug.LogWarning(TAG + "连接自选房主端口成功: " + (string)msgContent);
                            }
                            else
                            {
                                Debug.LogWarning(TAG + "连接中心服务器成功: " + (string)msgContent);
                            }
                        }
                        else
                        {
                            Debug.LogWarning(TAG + "连接主端口成功: " + (string)msgContent);
                        }
                    }
                    BY_GlobalData.isConnecting_CenterServer = false;//否则以后一直是中心服务器
                    // Tags this step with record code 100 for the user; later steps send their own
                    // codes.
                    BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 100);
                    GDUtil.globalParams.m_iLoginType = BY_CenterServerManage.m_iPlatform;
                    // Authentication goes out on the main dispatcher key. The time stamped next
                    // starts the 20-second timeout in UpdateFiftyMs, which only the
                    // authentication-success notice stops.
                    BaseSendMsg.SendAuthenReq(GDUtil.globalParams.m_strKey);
                    this.m_SendAuthenReqTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
                    break;

                case ("socketNotLink")://游戏服务器连接失败
                    // While a center server is being tried, a failure marks that lobby as
                    // unreachable and moves on to the next one. The exit alert appears only when
                    // no further lobby can be entered, or when the failed link was not a center
                    // server.
                    socketErrInfo = msgContent as SocketDetailInfo;
                    
                    bool isReconnectFail = false;
                    if (BY_GlobalData.isConnecting_CenterServer)
                    {
                        BY_LbChooseScenePanel.SetFishLobbyInfo_IsUnableToConnect(socketErrInfo.m_strIp, (int)socketErrInfo.m_iPort, 1);//置桌子为不可连接
                        SocketDispatcher.isTest_EnterNextFishLobby_CanConnect = false;
                        if (CPrint.isPrint)
                        {
                            Debug.LogWarning(TAG + "连接中心服务器失败,将试试连接其它中心服务器");
                        }
                        if (!BY_LbChooseScenePanel.EnterNextFishLobby_CanConnect())
                        {
                            isReconnectFail = true;
                        }
                    }
                    else
                    {
                        isReconnectFail = true;
                    }

                    if (isReconnectFail)
                    {
                        BY_GlobalData.isConnecting_CenterServer = false;//否则以后一直是中心服务器
                        msg = TAG + "Unable to connect port," + socketErrInfo.errorContent;
                        
                        if (CPrint.isPrint)
                        {
                            Debug.LogError(msg);
                        }
                        GameLog.Log_Net(msg, socketErrInfo.m_strIp, (int)socketErrInfo.m_iPort);
                        //只有开启错误显示时才显示错误码
                        strContent = socketErrInfo.m_strIp + ":" + socketErrInfo.m_iPort + "," + socketErrInfo.errorCode;
                        // The ip, port and error code are appended to the localized text only when
                        // GameSet.isShowErrorMsg is on. In that case the alert reads the text
                        // followed by ",ip:port,code".
                        BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_119") + (GameSet.isShowErrorMsg ? "," + strContent : string.Empty));
                    }
                    break;

                case ("socketError"):                  //游戏服务器连接失败
                    // Unlike socketNotLink, there is no fallback to another lobby here; every
                    // socket error goes straight to the exit alert.
                    socketErrInfo = msgContent as SocketDetailInfo;
                    msg = TAG + socketErrInfo.errorContent;
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(msg);
                    }
                    GameLog.Log_Net(msg, socketErrInfo.m_strIp, (int)socketErrInfo.m_iPort);
                    strContent = socketErrInfo.m_strIp + ":" + socketErrInfo.m_iPort + "," + socketErrInfo.errorCode;
                    BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_120") + (GameSet.isShowErrorMsg ? "," + strContent : string.Empty));
                    break;

                case (LOGIN_CLIP_ROOM):                 //卡房间
                    // The payload is an int array: index 0 is the center server id and index 1 is
                    // the server id. Both stay in BY_GlobalData until authentication success
                    // zeroes them.
                    int[] iArr = (int[])msgContent;
                    BY_GlobalData.m_iCentServerID = iArr[0];
                    BY_GlobalData.m_iServerID = iArr[1];

                    if (CPrint.isPrint)
                    {
                        Debug.LogError(TAG + "卡房间," + "BY_GlobalData.m_iCentServerID=" + BY_GlobalData.m_iCentServerID + ",m_iServerID=" + BY_GlobalData.m_iServerID );
                    }
                    break;

                case (LOGIN_AUTHENTICATION_SUCCESS):
                    // Setting this flag stops the authentication timeout alert in UpdateFiftyMs.
                    this.m_bAuthenSucess = true;
                    //马上清0,否则卡房间
                    BY_GlobalData.m_iCentServerID = 0;
                    BY_GlobalData.m_iServerID = 0;

                    // Authentication success is recorded under two codes, 102 and 103, one after
                    // the other.
                    BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 102);
                    BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 103);
                    break;

                case (USER_SITDOWN_SUCCESS):
                    // Record code 120 marks the successful sit-down.
                    BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 120);

                    //从子端口信息+子桌号得到ip+port
                    int iChildPortIndex = (myPlay.m_iTableNum - 1) / gloabParam.serverUdpInfo.iMaxTableForOnePort;
                    // The index groups tables by iMaxTableForOnePort, counting tables from 1. With
                    // 4 tables per port, tables 1 to 4 give index 0 and table 5 gives index 1.
                    // serverUdpInfo is filled by the 0x04 reply, so that reply has to arrive
                    // before this point.
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(TAG + "用户坐下成功," + "子端口=" + gloabParam.m_iPort + ",第" + (iChildPortIndex + 1) + "个子端口" + ",玩家桌号=" + myPlay.m_iTableNum + ",一个子端口的桌子数=" + gloabParam.serverUdpInfo.iMaxTableForOnePort);
                    }
                    //子端口S2=第一个子端口的端口D+2,子端口S3=第二个子端口的端口D+2
                    uint iChildPort = (uint)(gloabParam.m_iPort + 2 + iChildPortIndex);
                    // Example: with main port 9000 and index 1, the child port is 9003, and the
                    // intranet port is derived the same way. When isReducePort is on, the offset
                    // drops to +1, giving 9002.
                    uint iChildIntranetPort = (uint)(gloabParam.m_iIntranetPort + 2 + iChildPortIndex);

                    //是否减少端口数,端口=主端口+1+子端口
                    if (GameSet.isReducePort == true)
                    {
                        iChildPort = (uint)(gloabParam.m_iPort + 1 + iChildPortIndex);                        
                        iChildIntranetPort = (uint)(gloabParam.m_iIntranetPort + 1 + iChildPortIndex);
                    }

                    gloabParam.SetFishChildInfo(gloabParam.m_strIP, iChildPort, gloabParam.m_strIntranetIP, iChildIntranetPort);//设置子系统的信息

                    //把子游戏服务器信息作为参数发出去
                    DispatcherInitInfo childDispatcherInitInfo = new DispatcherInitInfo();
                    childDispatcherInitInfo.m_dispatcherKey = gloabParam.m_strFishChildKey;
                    childDispatcherInitInfo.m_strIp = gloabParam.m_strFishChildIp;
                    childDispatcherInitInfo.m_iPort = gloabParam.m_iFishChildPort;
                    childDispatcherInitInfo.m_strIntranetIp = gloabParam.m_strFishChildIntranetIp;
                    childDispatcherInitInfo.m_iIntranetPort = gloabParam.m_iFishChildIntranetPort;
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning(TAG + "是否是免流量用户（免流量用内网ip）=" + BY_CenterServerManage.isUseFreeFlow);
                    }
                    if (BY_CenterServerManage.isUseFreeFlow)//如果是免流量用户，则用内网ip
                    {
                        childDispatcherInitInfo.m_strIp = gloabParam.m_strFishChildIntranetIp;
                        childDispatcherInitInfo.m_iPort = gloabParam.m_iFishChildIntranetPort;
                    }

                    childDispatcherInitInfo.m_aesDec = new BY_FishAesDec();
                    childDispatcherInitInfo.m_logicDataBale = new BY_FishLogicDataPack();

                    childDispatcherInitInfo.ipArr_Proxp = BY_GlobalData.ipArr_Proxp;
                    childDispatcherInitInfo.portArr_Proxy = BY_GlobalData.portArr_Proxy;

                    //建立子dispatcher并初始化
                    BY_SimpleMsgDispatchCenter dispatcher = Camera.main.gameObject.AddComponent<BY_SimpleMsgDispatchCenter>();//过关和捕鱼协议不同，但过关中有些是捕鱼协议
                    dispatcher.Init(childDispatcherInitInfo);
                    // These command and mediator objects are created only in the resourceSuccess
                    // case. That notice therefore has to come first for non-null instances to be
                    // registered here.
                    dispatcher.AddCommand(tollGateCommand);
                    dispatcher.AddCommand(gunCommand);
                    dispatcher.AddMediator(tollGateMediator);
                    dispatcher.AddMediator(gunMediator);
                    dispatcher.AddMediator(musicMediator);
                    dispatcher.AddMediator(BY_UIMediator.Instance);
                    //初始化启动子系统
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning(TAG + "开始连接子端口" + childDispatcherInitInfo.m_strIp + ":" + childDispatcherInitInfo.m_iPort);
                    }
                    // The connection starts only after every command and mediator has been added,
                    // so the handlers are already in place when it opens.
                    dispatcher.StartAction(false);

                    //和中心服务器连接标志
                    ConnectToInterfaceSever();
                    break;

                case (ESCAPE_NOTICE_MSG):
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(TAG + " 玩家“逃跑”通知 msgContent=" + msgContent);
                    }
                    // Forwards the notice unchanged to the child dispatcher, addressed by the
                    // child key.
                    InsideMsgUtil.SendInsideMsg(ESCAPE_NOTICE_MSG, msgContent, gloabParam.m_strFishChildKey);
                    break;

                case (KICK_OUT_SERVER_MSG_COMMAND):        //服务器主动断开连接提示
                    // The payload is an object array; its first element is the text shown in the
                    // exit alert.
                    object[] arrObj = (object[])msgContent;
                    string message = arrObj[0].ToString();
                    sbyte type = (sbyte)arrObj[1];

                    BY_AlertPanel.m_instance.DisplayExitGame(message);
                    break;

                case (LOGIN_AUTHENTICATION_ERROR):      //权限验证错误
                    // Record code 101 marks the failure. The payload is an object array whose
                    // first element is the text shown in the exit alert.
                    BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 101);
                    //卡房间
                    if (CPrint.isPrint)
                    {
                        Debug.LogError(TAG + "卡房间," + "gameType=" + table.m_iGameType + ",centerServerId="
                                       + table.m_iCenterServerID + ",serverId=" + table.m_iServerID);
                    }
                    object[] objArr = msgContent as object[];
                    string strContent2 = objArr[0].ToString();
                    int cLoginResult = (byte)objArr[1];
                    BY_AlertPanel.m_instance.DisplayExitGame(strContent2);
                    break;

                case ("bullMessage"):          //消息广播转发
                    // Broadcasts are forwarded only once the child key is non-empty; before that
                    // they are dropped.
                    if (gloabParam.m_strFishChildKey != string.Empty)
                    {
                        InsideMsgUtil.SendInsideMsg("bullMessage", msgContent, gloabParam.m_strFishChildKey);
                    }
                    break;

                //===============================================================
                // 下面几个是捕鱼专用
                //===============================================================
                case ("resourceSuccess"):             //资源下载完成
                    // Creates the objects that the sit-down case later registers on the child
                    // dispatcher. A repeated notice replaces them with fresh instances.
                    tollGateCommand = new BY_GameUdpTollGateCommand();
                    gunCommand = new BY_GameUdpGunCommand();

                    tollGateMediator = new BY_TollGateMediator();
                    gunMediator = new BY_GunMediator(); 
                    musicMediator = new BY_MusicMediator();                    
                    break;

                case (USER_SITDOWN_ERROR):            //用户坐下失败
                    BY_AlertPanel.m_instance.DisplayExitGame(msgContent.ToString());
                    break;

                default:
                    break;
            }
        }

        //玩家角色解析消息,处理网络消息
        public override void HandleNetMsg(int bMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            // The base class sees every message first. This switch only adds handling for the ids
            // it lists and ignores all others.
            base.HandleNetMsg(bMsgType, pMsg, iLen, strSocketDispatcherKey);

            //定义
            BY_GameGlobalParam gloabParam = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;

            BuYuUserPropInfoResDef userPropInfo;
            FishMainInfoResDef tBulMainMsg;
            PlayerExtraInfoMsg playerInfo;
            ServerUdpInfoRes serverUdpInfo;

            UserExtraInfoMsg extraMsg;

            int iOffset = 0;
            switch (bMsgType)
            {
                case (LOGIN_KEEP_ALIVE):               //保持连接
                    if (CPrint.isPrint && GameSet.isPrint_Frequent)
                    {
                        Debug.LogWarning("BY_GameLogicCommand =============== 收到 0xE0 保持连接");
                    }
                    break;

                case USER_PROP_INFO_RES:				// 玩家道具回应(0x25)
                    iOffset = 0;
                    // The header gives the number of prop entries. UnPackUserPropInfo then reads
                    // that many records, continuing from the same offset.
                    userPropInfo = XConvert.ToObject<BuYuUserPropInfoResDef>(pMsg, ref iOffset);
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning("BY_GameLogicCommand 收到 0x25 玩家道具回应，道具种类的数量=" + userPropInfo.iAllPropNum);
                    }
                    UnPackUserPropInfo(pMsg, userPropInfo.iAllPropNum, ref iOffset);
                    break;

                case MSG_TYPE_BULL://玩家角色解析消息,网络收到消息

                    iOffset = 0;
                    // The main header is read first so that iOffset points at the sub-message body
                    // that HandleFishMain parses.
                    tBulMainMsg = XConvert.ToObject<FishMainInfoResDef>(pMsg, ref iOffset);

                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning("BY_GameLogicCommand 收到 0x4f radius回应信息的主消息类型，子消息类型=" + Tools.IntTo0xStr(tBulMainMsg.cChildTypeMsg));
                    }

                    HandleFishMain(tBulMainMsg.cChildTypeMsg, pMsg, ref iOffset);
                    break;

                case 0x08://玩家额外信息
                    // A nickname of more than three chars that starts with 'N' followed by a NUL
                    // is treated as empty, and in that case the head icon is left unchanged.
                    playerInfo = XConvert.ToObject<PlayerExtraInfoMsg>(pMsg);

                    char[] arrChar = playerInfo.szNickName2.ToCharArray();
                    List<char> listChar = new List<char>();
                    if (arrChar.Length > 3 && arrChar[0] == 'N' && arrChar[1] == 0)
                    {
                        GDUtil.tableItem.m_ArrSPlayers[playerInfo.cPos].m_strNickName2 = string.Empty;
                    }
                    else
                    {
                        // The copy stops at the first run of three NUL chars; because chars are
                        // never negative, a sum of zero means all three are NUL. Example:
                        // N,A,M,E,\0,\0,\0 gives "NAME". A trailing run of only one or two NULs is
                        // kept.
                        for (int i = 0; i < arrChar.Length; i++)
                        {
                            if (i < arrChar.Length - 2 && arrChar[i] + arrChar[i + 1] + arrChar[i + 2] == 0)
                            {
                                break;
                            }
                            listChar.Add(arrChar[i]);
                        }
                        string strValue = new string(listChar.ToArray());
                        GDUtil.tableItem.m_ArrSPlayers[playerInfo.cPos].m_strNickName2 = strValue;
                        GDUtil.tableItem.m_ArrSPlayers[playerInfo.cPos].headIconUrl = playerInfo.headIconUrl;
                    }
                    break;

                case 0x03://获取玩家信息回应(user)（0x03）
                    extraMsg = XConvert.ToObject<UserExtraInfoMsg>(pMsg);

                    // Only the money field of the reply is used. The player node then shares the
                    // same daily task list object as BY_GlobalData.
                    myPlay.m_iPokerMoney = (uint)extraMsg.iPokerMoney;

                    myPlay.m_listDailyTaskInfo = BY_GlobalData.m_listDailyTaskInfo;
                    break;

                case SERVER_UDP_INFO_RES://服务器发送的子端口信息(0x04)
                    serverUdpInfo = XConvert.ToObject<ServerUdpInfoRes>(pMsg);
                    // Stored for the sit-down case, which divides the table number by this value's
                    // iMaxTableForOnePort to pick the child port.
                    gloabParam.serverUdpInfo = serverUdpInfo;

                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning("BY_GameLogicCommand 收到 0x04 子端口的一些信息 iClientKickLimit=" + gloabParam.serverUdpInfo.iClientKickLimit);
                    }
                    break;

                case SERVER_EXTRA_INFO_RES://服务端额外信息回应(0x05)
                    HandleNetGetServerExtraInfo(pMsg);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// (0x05)
        /// </summary>
        private void HandleNetGetServerExtraInfo(byte[] pMsg)
        {
            // The room type set here drives the fast-match, daily and grand prix flags that the
            // 0x0f sub-message reads later. Any match room also hides the friend-invite UI.
            ServerExtraInfoResDef serverInfo = XConvert.ToObject<ServerExtraInfoResDef>(pMsg);
            int serVerRoomType = serverInfo.iGameRoomType;
            BY_GlobalData.m_serverRoomType = (BY_GlobalData.ROOM_ID)serVerRoomType;

            BY_GameGlobalParam gloabParam = GDUtil.globalParams as BY_GameGlobalParam;
            gloabParam.m_iRoomType = BY_GlobalData.m_serverRoomType;
            gloabParam.m_bIsFastMatchRoom = BY_GlobalData.IsFastMatchRoom((int)gloabParam.m_iRoomType);
            gloabParam.m_bIsDailyRoom = BY_GlobalData.IsMatch_Daily((int)gloabParam.m_iRoomType);
            gloabParam.m_bIsGrandPrixRoom = BY_GlobalData.IsMatch_GrandPrix((int)gloabParam.m_iRoomType);
            if (BY_GlobalData.IsAllMatchRoom((int)gloabParam.m_iRoomType) == true)
            {
                UI_GameFriendBeInvite.HideUI_special();
            }

            if (CPrint.isPrint)
            {
                Debug.LogWarning("BY_GameLogicCommand 0x05 房间额外信息回应，房间id=" + (int)BY_GlobalData.m_serverRoomType);
            }
        }

        //解析道具信息
        private void UnPackUserPropInfo(byte[] pMsg, int iPropNum, ref int iOffset)
        {
            // Reads iPropNum consecutive records starting at iOffset and advances the offset by
            // ref. Each prop is added to the player and stored in m_dicUserProp, where a repeated
            // id overwrites the earlier entry. A count of zero leaves the offset unchanged.
            for (int i = 0; i < iPropNum; ++i)
            {
                PropInfoDef prop = XConvert.ToObject<PropInfoDef>(pMsg, ref iOffset);
                GDUtil.myPlay.AddProp(prop.iPropID, prop.iPropNum, prop.iPropUsed);
                GDUtil.myPlay.m_dicUserProp[prop.iPropID] = prop;
            }
        }

        //(0x4f)
        private void HandleFishMain(byte msgType, byte[] pMsg, ref int iOffset)
        {
            // msgType is the sub-type from the 0x4f header, and iOffset already points past that
            // header.
            BY_GamePlayerNode myPlay = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam gloabParam = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GameTableItem tableItem = GDUtil.tableItem as BY_GameTableItem;          

            switch (msgType)
            {
                case BuYuMsgTypeDef.USER_OPTION_RES_CLI://用户操作回应（0x0f）
                    {
                        BY_GameRecord.getInstance().SendRecord(BY_GlobalData.m_iUserId, 110);
                        string strLog = "收到消息0x0f扩展数据 玩家额外信息 m_bIsFastMatchRoom=" + gloabParam.m_bIsFastMatchRoom + " m_bIsDailyRoom=" + gloabParam.m_bIsDailyRoom;
                        Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), strLog);
                        if (CPrint.isPrint)
                        {
                            Debug.Log("<color=#FFFF00>" + strLog + "</color>");
                        }
                        // Fast-match rooms go straight into the wait UI. Other rooms send a
                        // sit-down request for the table held in g_iChooseTableNum.
                        if (gloabParam.m_bIsFastMatchRoom == true)
                        {
                            FastMatchInit();//子系统中已经有空桌子，设置进来
                        }
                        else//普通非比赛房
                        {
                            string strLog2 = "可以发入座0xE2请求";
                            Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), strLog2);
                            if (CPrint.isPrint)
                            {
                                Debug.Log("<color=#FFFF00>" + strLog2 + "</color>");
                            }
                            BaseSendMsg.SendSitDownReq(GDUtil.globalParams.m_strKey, BY_GlobalData.g_iChooseTableNum);
                        }
                    }
                    break;

                case BuYuMsgTypeDef.USER_RECEIVE_WEAPON_RESP_CLI:	// 用户获得武器(0x0c)
                    {
                        string strLog = "收到消息0x0c 获取了武器数据";
                        Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("net_"), strLog);
                        if (CPrint.isPrint)
                        {
                            Debug.Log("<color=#FFFF00>" + strLog + "</color>");
                        }

                        // After the header, one weapon record is read, and its sPropID becomes the
                        // player's current gun.
                        UserWeaponRes userWeaponRes = XConvert.ToObject<UserWeaponRes>(pMsg, ref iOffset);
                        int iWeaponNum = userWeaponRes.iAllWeaponNum;//1
                        UserWeapon userWeapon = XConvert.ToObject<UserWeapon>(pMsg, ref iOffset);
                        myPlay.currentGameGunNum = userWeapon.sPropID;/// 默认为最小武器数量枚举
                    }
                    break;

                case BuYuMsgTypeDef.ASK_ACCOUNT_INFO_RESPONSE_CLI://请求账户信息回应（0x08）
                    string strLog3 = "BY_GameLogicCommand 收到 0x08 账户信息请求回应";
                    AskAccountInfoRes msg = XConvert.ToObject<AskAccountInfoRes>(pMsg, ref iOffset);

                    BY_GamePlayerNode playerNode = null;
                    // cPos is range-checked against the player array before use. A result of 1, or
                    // no player at that seat, only writes to the pay log and returns.
                    if (tableItem.m_ArrSPlayers != null && msg.cPos >= 0 && msg.cPos < tableItem.m_ArrSPlayers.Length)
                    {
                        playerNode = tableItem.m_ArrSPlayers[msg.cPos] as BY_GamePlayerNode;
                    }
                    strLog3 += ",cPos=" + msg.cPos;
                    if (msg.cResult == 1 || playerNode == null)
                    {
                        strLog3 += ",cResult=" + msg.cResult + ",playerNode=" + playerNode;
                        Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), strLog3);
                        if (CPrint.isPrint)
                        {
                            Debug.LogWarning(strLog3);
                        }
                        return;
                    }

                    strLog3 += ",myPlay.m_iTableNumExtra=" + myPlay.m_iTableNumExtra;
                    // arrChange holds server-minus-local deltas: 0 gold, 1 gems, 2 the new VIP
                    // level or 0 if unchanged, 3 seat, 4 activity, 5 coupons. Example: server gold
                    // 1500 against local gold 1200 gives +300.
                    int[] arrChange = new int[6];
                    arrChange[0] = (int)msg.uiMoney - (int)playerNode.m_iCurGlodNum;
                    strLog3 += ",gold(s)=" + msg.uiMoney + ",(l)=" + playerNode.m_iCurGlodNum;
                    arrChange[1] = (int)msg.uiRedGem - playerNode.m_iIntegral;
                    strLog3 += ",diamond(s)=" + msg.uiRedGem + ",(l)=" + playerNode.m_iIntegral;
                    arrChange[2] = 0;
                    arrChange[3] = msg.cPos;
                    arrChange[4] = msg.cActivity;
                    arrChange[5] = msg.coupon - (int)playerNode.coupon;
                    strLog3 += ",coupon(s)=" + msg.coupon + ",(l)=" + playerNode.coupon;
                    if (msg.cVipType != playerNode.m_iVipLev)
                    {
                        arrChange[2] = msg.cVipType;
                    }

                    //====================================================
                    playerNode.m_iCurGlodNum = (int)msg.uiMoney;
                    // The local values are overwritten only after the deltas above have been
                    // taken, because the deltas depend on the old values.
                    playerNode.m_iIntegral = (int)msg.uiRedGem;
                    playerNode.m_iVipLev = msg.cVipType;
                    // The recharge total is kept twice: divided by 100 with integer division
                    // (12345 gives 123), and raw.
                    playerNode.m_iInfullCount = (int)msg.uiServerTotalInfullNum / 100;
                    playerNode.m_iInfullCountWithPoint = (int)msg.uiServerTotalInfullNum;
                    playerNode.m_activeTime = DateTime.UtcNow.Ticks / TimeSpan.TicksPerMillisecond;
                    playerNode.coupon = msg.coupon;
                    //====================================================
                    if (arrChange[3] == myPlay.m_iTableNumExtra)
                    {
                        BY_GlobalData.g_iTotalInfullNum = (int)msg.uiServerTotalInfullNum;
                    }
                    // Gold and gem changes are shown for any seat. The global total, pay-wait
                    // success and the gem-spending flag change only when the seat is this player's
                    // own m_iTableNumExtra.
                    BY_UIMediator.Instance.m_playMainPanel.AddMoney(arrChange[0], arrChange[3]);
                    BY_UIMediator.Instance.m_playMainPanel.AddGem(arrChange[1], arrChange[3]);
                    Tools.writeLog(GameSet.resFullPath, GameLog.GetLogFileName("pay_"), strLog3);
                    if (CPrint.isPrint)
                    {
                        Debug.LogWarning(strLog3);
                    }
                    if (myPlay.m_iTableNumExtra == arrChange[3])
                    {
                        UI_PayWait.Self.OnInfullSuccess(arrChange[0], arrChange[1], arrChange[5]);
                        playerNode.m_bSpendingRedGem = false;
                    }
                    break;

                default:
                    break;
            }
        }

        //发送心跳等
        public override void UpdateFiftyMs()
        {
            base.UpdateFiftyMs();

            // All timing here uses whole seconds since DateTime's epoch.
            long t = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;

            // The dispatcher is looked up again only when none is cached or the main key has
            // changed. netKey_Last is set together with socketD, so it is non-null whenever
            // socketD is.
            if (socketD == null || !netKey_Last.Equals(GDUtil.globalParams.m_strKey))
            {
                socketD = SocketDispatcher.GetSocketDispatcherByNetKey(GDUtil.globalParams.m_strKey);
                netKey_Last = GDUtil.globalParams.m_strKey;
            }
            //发送保持连接的请求            
            if (socketD != null && socketD.m_bConnect == true && socketD.m_bAlreadyClose == false && t - m_lastKeepTime >= GameSet.time_SendKeepAlive)
            {
                // A keep-alive goes out only on a connected, unclosed dispatcher, and at most once
                // per GameSet.time_SendKeepAlive seconds.
                BaseSendMsg.SendKeepAlive(GDUtil.globalParams.m_strKey);
                m_lastKeepTime = t;
            }

            // After 20 seconds without authentication success, the exit alert is shown. Resetting
            // the stamp to now repeats the alert every 20 seconds until success arrives.
            if (!m_bAuthenSucess && this.m_SendAuthenReqTime != 0 && t - this.m_SendAuthenReqTime > 20)//20秒
            {
                BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_122"));
                this.m_SendAuthenReqTime = t;
            }
        }

        //只与MainLogic中寻址服务器连接，以验证是否在线
        public void ConnectToInterfaceSever()
        {
            // Builds an HTTP dispatcher under the fish HTTP key. It packs requests with the user
            // id and token, uses a primary and a backup web URL, and has only the UI mediator
            // attached. Each call adds another component to the main camera's object.
            DispatcherInitInfo httpInitInfo = new DispatcherInitInfo();
            httpInitInfo.m_type = DispatcherInitInfo.DispathcerType.HTTP;
            httpInitInfo.m_dispatcherKey = (GDUtil.globalParams as BY_GameGlobalParam).m_strFishHttpKey;
            httpInitInfo.m_aesDec = new BY_HttpAesDecMd5();
            httpInitInfo.m_logicDataBale = new HttpLogicDataPackDefault(GDUtil.globalParams.m_iUserId, GDUtil.globalParams.m_strUserToken);
            httpInitInfo.m_httpDataPack = new HttpDataPackDefault();
            httpInitInfo.m_strURL = BY_CenterServerManage.GetWebUrl();
            httpInitInfo.m_strBakURL = BY_CenterServerManage.GetWebBackUrl();

            BY_SimpleMsgDispatchCenter dispatcher = Camera.main.gameObject.AddComponent<BY_SimpleMsgDispatchCenter>();
            dispatcher.Init(httpInitInfo);
            dispatcher.AddMediator(BY_UIMediator.Instance);
            dispatcher.StartAction(false);
        }

        private void FastMatchInit()
        {
            // Relies on tollGateMediator having been created by resourceSuccess. It then opens the
            // fast-match wait UI and switches the background music.
            tollGateMediator.FastMatchInit();
            UIManager.OpenUI(UI_Id.UIId_FastMatchWait);
            MusicManage.PlayMusicByNum("bgm_20");//快速赛背景音乐
        }
    }
}
