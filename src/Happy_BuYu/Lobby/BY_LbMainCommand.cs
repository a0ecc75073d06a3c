using System;
using System.Collections.Generic;
using Happy_BuYu.BaseLogic;
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.GlobalData;
using PokerCommon.Model.Msg;
using PokerCommon.MsgIntercept.Interface;
using PokerCommon.Resource;
using PokerCommon.Util;
using PokerUtil;
using UnityEngine;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Lobby command, the data side of the lobby http channel: frees each reply's type, moves the
    /// lobby's load on (assets loaded -> authentication -> the player's record), keeps the room
    /// (center server) list from the 0x19 reply and lets the waiting room entry go on, and opens
    /// the link to the choose-room (自选房) server.
    /// </summary>
    public class BY_LbMainCommand : IGameLogicCommand
    {
        private const string TAG = "BY_LbMainCommand ";
        private const int MSG_GET_ROOM_LIST = 0x19;
        private const int MSG_USER_AUTHEN = 0x1b;
        private const string LOBBY_LOAD_SUCC = "LobbyLoadSucc";

        private static BY_LbMainCommand instance;
        private static GameObject roomListCenter;

        public static BY_LbMainCommand Instance()
        {
            if (instance == null)
            {
                instance = new BY_LbMainCommand();
            }
            return instance;
        }

        /// <summary>Every reply frees its type for the next request; the user and room lists are kept.</summary>
        public void HandleNetMsg(int iMsgType, byte[] pMsg, int iLen, string strSocketDispatcherKey)
        {
            BY_LbHttpMsgReq.GetMsgRes(iMsgType);
            if (iMsgType == MSG_USER_AUTHEN)
            {
                HandleUserAuthenRes(pMsg);
            }
            else if (iMsgType == MSG_GET_ROOM_LIST && ReadRoomList(pMsg))
            {
                if (BY_LbChooseScenePanel.self != null)
                {
                    BY_LbChooseScenePanel.self.Init();
                }
                BY_LbChooseScenePanel.SendGetRoomSucceedCallBack();
            }
        }

        /// <summary>The lobby scene has loaded its assets: the load goes on with the user's authentication.</summary>
        public void HandleInsideMsg(string strMsgType, object msgContent)
        {
            if (strMsgType == LOBBY_LOAD_SUCC)
            {
                AssetResourceLoad.SetLoadPerValue_Taget(AssetResourceLoad.load_Send_USER_AUTHEN);
            }
        }

        public void UpdateFiftyMs()
        {
        }

        /// <summary>The room list asked for from inside a fishing room: kept for the way back and invitations.</summary>
        public static void HandleGetRoomListInfoRes_Game(byte[] pMsg)
        {
            ReadRoomList(pMsg);
        }

        /// <summary>Players online in the rooms of that type, as the last room list counted them.</summary>
        public static int getOnlineNumByTypeId(int iRoomType)
        {
            if (BY_CenterServerManage.onlineNums != null)
            {
                foreach (OnlineNumDef onlineNum in BY_CenterServerManage.onlineNums)
                {
                    if (onlineNum.iRoomType == iRoomType)
                    {
                        return onlineNum.iOnlineNum;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Links to the choose-room server at index of its list (BY_GlobalData.m_szIp and the ports
        /// point at it), with BY_LbRoomCommand answering on BY_LBGlobalParam.m_strRoomListKey; a free
        /// flow user goes through the intranet address.
        /// </summary>
        public static void ConnectRoomServer(int index)
        {
            FishLobbyInfoDef server = BY_CenterServerManage.m_mapFishLobbyInfo[TCP_FISH_LOBBY_TYPE.LOBBY_CXBS][index];
            DispatcherInitInfo info = new DispatcherInitInfo();
            info.m_type = DispatcherInitInfo.DispathcerType.SOCKET;
            info.m_dispatcherKey = BY_LBGlobalParam.m_strRoomListKey;
            info.m_strIp = BY_CenterServerManage.isUseFreeFlow ? server.szIntranetIp : server.szServerIp;
            info.m_iPort = (uint)(BY_CenterServerManage.isUseFreeFlow ? server.iIntranetPort : server.iServerPort);
            info.m_strIntranetIp = server.szIntranetIp;
            info.m_iIntranetPort = (uint)server.iIntranetPort;
            info.ipArr_Proxp = BY_GlobalData.ipArr_Proxp;
            info.portArr_Proxy = BY_GlobalData.portArr_Proxy;
            if (CPrint.isPrint)
            {
                Debug.LogWarning(TAG + "ConnectRoomServer() " + server.GetPrintInfo());
            }

            // A link left from an earlier visit is dropped with its holder.
            DispatcherUtil.DestorySocketDispatcher(BY_LBGlobalParam.m_strRoomListKey);
            if (roomListCenter != null)
            {
                UnityEngine.Object.Destroy(roomListCenter);
            }
            roomListCenter = new GameObject("Go_MsgCenter_" + info.m_dispatcherKey);
            UnityEngine.Object.DontDestroyOnLoad(roomListCenter);
            BY_SimpleMsgDispatchCenter center = roomListCenter.AddComponent<BY_SimpleMsgDispatchCenter>();
            center.Init(info);
            center.AddCommand(new BY_LbRoomCommand());
            center.AddMediator(BY_LbMainMediator.Instance);
            center.StartAction(false);
        }

        /// <summary>
        /// 0x1b: the player's record (and props) onto the lobby player and the global data, the
        /// server's clock; the mediator then shows the lobby (or, refused, the exit alert) and the
        /// load goes on.
        /// </summary>
        private static void HandleUserAuthenRes(byte[] pMsg)
        {
            int offset = 0;
            UserAuthenInsideResDef res = XConvert.ToObject<UserAuthenInsideResDef>(pMsg, ref offset);
            BY_GlobalData.g_bAuthenSuccess = res.iResult == 0;
            if (BY_GlobalData.g_bAuthenSuccess)
            {
                BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
                player.m_iUserID = res.iUserID;
                player.m_szNickName = res.szNickName;
                player.m_strNickName = res.szNickName;
                player.m_iMoney = res.iMoney;
                player.m_iIntegral = res.iIntegral;
                player.coupon = res.iCoupon;
                player.m_iBuYuLevel = res.iLevel;
                player.m_iBuYuExperience = res.iExp;
                player.m_iVipType = res.iVipLevel;
                player.sexType_atFishGame = res.cSex;
                player.m_iGunBetValue = res.iGunBetValue;
                player.m_iTotalInfullNum = res.iTotalInfullNum;
                player.m_iMonthCardRemainDays = res.iMonthCardRemainDays;
                player.m_iTodayFirstLogin = res.cTodayFirstLogin;
                player.isVipSupplementGold = res.cVipSupplementGold == 1;
                player.rollTime = res.iRollTime;
                player.diceLen = res.iDiceLen;
                player.list_DiceNum = new List<int>(res.arrDiceNum);
                player.changeThisTime = res.iChangeThisTime;
                player.changetotleTime = res.iChangeTotleTime;
                player.nextResetTime = res.lNextResetTime;
                player.fishCoin = res.iFishCoin;
                player.m_dicUserProp.Clear();
                for (int i = 0; i < res.iPropNum; i++)
                {
                    PropInfoDef prop = XConvert.ToObject<PropInfoDef>(pMsg, ref offset);
                    player.m_dicUserProp[prop.iPropID] = prop;
                }
                EverydayLoginGiftData.ReadLoginInfo(pMsg, ref offset, player);
                BY_GlobalData.SetServerTime(res.lServerTime);
                BY_GlobalData.g_iGender = res.cSex;
                BY_GlobalData.LBSetGlobalDate(player);
            }
            BY_LbMainMediator.Instance.CallAuthenRes();
            if (BY_GlobalData.g_bAuthenSuccess)
            {
                AssetResourceLoad.SetLoadPerValue_Taget(AssetResourceLoad.load_Send_GetNearbyPersonInfo);
            }
        }

        /// <summary>
        /// Keeps the rooms of the reply by room type (a reply for all types replaces the whole list)
        /// and their online counts (the choose-room panel reads sRoomOnLineNum_new); false when the server refused.
        /// </summary>
        private static bool ReadRoomList(byte[] pMsg)
        {
            int offset = 0;
            RoomListInfoResDef res = XConvert.ToObject<RoomListInfoResDef>(pMsg, ref offset);
            if (res.iResult != 0)
            {
                CPrint.printError(TAG + "获取房间列表失败 iResult=" + res.iResult);
                return false;
            }
            Dictionary<int, List<FishLobbyInfoDef>> rooms = new Dictionary<int, List<FishLobbyInfoDef>>();
            for (int i = 0; i < res.iRoomNum; i++)
            {
                RoomListInfoDef room = XConvert.ToObject<RoomListInfoDef>(pMsg, ref offset);
                if (!rooms.ContainsKey(room.iGameType))
                {
                    rooms[room.iGameType] = new List<FishLobbyInfoDef>();
                }
                rooms[room.iGameType].Add(new FishLobbyInfoDef
                {
                    szServerIp = room.szServerIp,
                    iServerId = room.iServerId,
                    iServerPort = room.iServerPort,
                    szIntranetIp = room.szIntranetIp,
                    iIntranetPort = room.iIntranetPort,
                    iRoomId = room.iRoomId,
                    iMinMoneyLimit = room.iMinMoneyLimit,
                    iMaxMoneyLimit = room.iMaxMoneyLimit,
                    sChecked = room.sChecked,
                    iBasePoint = room.iBasePoint,
                    iBegineTime = room.iBegineTime,
                    iEndTime = room.iEndTime,
                    sRoomOnLineNum = room.sRoomOnLineNum,
                    sRoomOnLineNum_new = room.sRoomOnLineNum,
                });
            }

            if (res.iType == 0)
            {
                BY_CenterServerManage.m_mapFishLobbyInfo.Clear();
            }
            foreach (KeyValuePair<int, List<FishLobbyInfoDef>> pair in rooms)
            {
                BY_CenterServerManage.m_mapFishLobbyInfo[pair.Key] = pair.Value;
            }

            List<OnlineNumDef> onlineNums = new List<OnlineNumDef>();
            foreach (KeyValuePair<int, List<FishLobbyInfoDef>> pair in BY_CenterServerManage.m_mapFishLobbyInfo)
            {
                OnlineNumDef num = new OnlineNumDef { iRoomType = pair.Key };
                pair.Value.ForEach(room => num.iOnlineNum += room.sRoomOnLineNum);
                onlineNums.Add(num);
            }
            BY_CenterServerManage.onlineNums = onlineNums;
            BY_GlobalData.isHaveGetChooseRoomCenterServerInfo = BY_CenterServerManage.m_mapFishLobbyInfo.ContainsKey(TCP_FISH_LOBBY_TYPE.LOBBY_CXBS);

            // The lobby's player record, also while the list arrives in a fishing room.
            FactoryPlayerNode node;
            if (GDUtil.myPlayAll.TryGetValue(BY_GlobalData.unitySceneNameArr[1], out node) && node is BY_LbPlayerNode)
            {
                ((BY_LbPlayerNode)node).m_dtGetRoomList = DateTime.Now;
            }
            return true;
        }
    }
}
