/*
 * Connects the client to one of several game servers for the two-player mode, logs in, and routes
 * the server's pushed messages into game and UI changes. Awake picks a server from serverInfo by
 * load, then CreateConnect opens the socket and sends the login packet. ConnectFail is both the
 * two-second timeout and the "server full" fallback, and it moves index_Server on to the next row.
 * Each reply to a request arrives in PushListener by its act code. The static Send* methods write
 * an act code and a payload and send them through the single instance in self, so they only work
 * after Awake has run and before OnDestroy clears self.
 */
using UnityEngine;
using System;
using System.Text;
using Happy_BuYu.Lobby;
using System.Security.Cryptography;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Utilities;

namespace Happy_BuYu.Miner
{
    /// <summary>
    /// 一个小小的挖矿双网络逻辑层
    /// </summary>
    public class BY_MinerDoubleNet : MonoBehaviour
    {
        const string TAG = "BY_MinerDoubleNet ";
        /// <summary>
        /// Joined, space-separated, in front of the catch fields before hashing, so client and
        /// server must use the same value for the digests to match.
        /// </summary>
        public static string md5key = "PLACEHOLDER_MD5_KEY";
        /// <summary>
        /// Set in Awake and cleared in OnDestroy; every static sender goes through it and would
        /// throw a NullReferenceException while it is null.
        /// </summary>
        public static BY_MinerDoubleNet self;
        public SocketClient socketClient;
        //服务器信息
        public static string[][] serverInfo;
        /// <summary>
        /// Indexed with the same index_Server as serverInfo and only columns 0 and 1 are read, so
        /// it needs at least as many rows as serverInfo.
        /// </summary>
        public static string[][] freeFlowServerInfo;
        /// <summary>
        /// Row currently being tried; ConnectFail advances it by one before every retry.
        /// </summary>
        int index_Server = 0;

        protected void Awake()
        {
            self = this;
            socketClient = this.gameObject.AddComponent<SocketClient>();
            index_Server = FindValidServer();
            //手动链接测试端口
            if ((GameSet.minerSocketIp != null) && GameSet.minerPort != 0)
            {
                // Step back one row so that, if this manual endpoint times out, ConnectFail's
                // increment lands on the row FindValidServer chose.
                index_Server--;
                CreateConnect(GameSet.minerSocketIp, GameSet.minerPort);
            }
            else
            {
                // With no row under the load limits, ConnectFail raises the index from -1 to 0, so
                // the first row is still tried if serverInfo has any entries; it shows the failure
                // alert only when serverInfo is null or empty.
                if (index_Server < 0)
                {
                    ConnectFail();
                    return;
                }
                if (BY_CenterServerManage.isUseFreeFlow)
                    CreateConnect(freeFlowServerInfo[index_Server][0], int.Parse(freeFlowServerInfo[index_Server][1]));
                else
                    CreateConnect(serverInfo[index_Server][0], int.Parse(serverInfo[index_Server][1]));
            }
        }

        //开始链接
        private void CreateConnect(string ip, int port)
        {
            // Arms a two-second timeout that moves on to the next server; cancelling first keeps a
            // retry from stacking a second timer.
            this.CancelInvoke("ConnectFail");
            this.Invoke("ConnectFail", 2.0f);
            // Stops the heartbeat from an earlier connection so it does not run against the new
            // socket before login.
            this.CancelInvoke("SendHeart");
            bool isSucceed = socketClient.connect(ip, port);
            if (isSucceed)
            {
                // Connected in time, so the timeout is dropped; if connect returns false only the
                // error is logged and the pending ConnectFail retries the next row after two
                // seconds.
                this.CancelInvoke("ConnectFail");
                // Login packet in this order: act 1, user id, token, display name, head icon URL,
                // then one byte with value 1; the server's act 1 reply is handled in PushListener.
                DataOutputStream outData = new DataOutputStream();
                outData.writeInt(1);
                outData.writeInt(GlobalVO.BY_GlobalData.m_iUserId);
                outData.writeUTF(GlobalVO.BY_GlobalData.m_szUserToken);
                BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
                // Falls back to the user name when the nickname is empty once EraseZeroTail has
                // been applied.
                if (StringUtils.EraseZeroTail(player.m_szNickName) == string.Empty)
                    outData.writeUTF(player.m_szUserName);
                else
                    outData.writeUTF(player.m_szNickName);
                outData.writeUTF(player.headIconUrl);
                outData.writeByte(1);
                socketClient.sendMsg(outData.toByteArray());
                socketClient.AddListener(PushListener);
                // First heartbeat goes out at once, then one every 15 seconds until CancelInvoke
                // in CreateConnect or OnDestroy.
                InvokeRepeating("SendHeart", 0, 15.0f);//发送心跳
            }
            else
                Debug.LogError("Socket 连接失败");
        }


        private int FindValidServer()
        {
            // Scans all rows for a load at or under 60%, then 75%, then 90%, and returns the first
            // match. For example, a row with [2]=200 and [3]=130 is at 65%: it fails the first
            // pass and is picked on the second.
            int maxRatio = 60;
            for (int i = 0; serverInfo != null && i < serverInfo.Length; i++)
            {
                // The cast makes this a float division, so a zero in column 2 gives infinity or
                // NaN and that row never passes the <= test.
                float val = (float)int.Parse(serverInfo[i][3]) / int.Parse(serverInfo[i][2]);
                float currentRoomRatio = val * 100;
                if (currentRoomRatio <= maxRatio)
                {
                    return i;
                }
                // At the last row the limit rises by 15 and i is set to -1, which the loop's i++
                // turns into 0 to restart the scan; after the 90% pass the limit is 105, so the
                // loop ends and -1 is returned.
                if (i == serverInfo.Length - 1)
                {
                    maxRatio += 15;
                    if (maxRatio <= 90)
                        i = -1;
                }
            }
            return -1;
        }


        /// <summary>
        /// 推送监听
        /// </summary>
        /// <param name="data"></param>
        /// <param name="len"></param>
        private void PushListener(int act, byte[] data, int len)
        {
            // Login reply: a first byte of 1 means success, which sends the join request at once;
            // anything else is followed by a UTF reason string.
            if (act == 1)
            {
                Sdk.DataInputStream din = new Sdk.DataInputStream(data, 0);
                byte isBoolean = din.ReadByte();
                if (isBoolean == 1)
                {
                    SendJoinRequest();
                    CPrint.printString(TAG + "注册成功!");
                    Happy_BuYu.Miner.UI_MinerModeSelect.CloseInvoke();
                }
                else
                {
                    CPrint.printString(TAG + "注册失败!  =  " + din.readUTF());
                }
            }
            else if (act == 103)
            {
                Sdk.DataInputStream din = new Sdk.DataInputStream(data, 0);
                byte isBoolean = din.ReadByte();
                if (isBoolean == 1)
                {
                    CPrint.printString(TAG + "加入成功!");
                }
                else
                {
                    string desmsg = din.readUTF();
                    CPrint.printString(TAG + "加入失败!  =  " + desmsg);
                    if (desmsg.Equals("加入失败，服务器人数已满"))
                    {
                        // Looks up the component again if the field is null, because Destroy must
                        // run on the socket held by this object.
                        if (socketClient == null)
                            socketClient = self.GetComponent<SocketClient>();
                        socketClient.Destroy();
                        ConnectFail();
                    }
                }
            }
            else if (act == 5 || act == 6 || act == 7 || act == 8 || act == 9 ||
                 act == 12 || act == 14 || act == 16 || act == 17 || act == 18 || act == 19)
            {
                if (BY_MinerGame.GetInstance() != null)
                    BY_MinerGame.GetInstance().PushListener(act, data, len);
            }
            else if (act == 10)//加载开始
            {
                CPrint.printString(TAG + "加载开始");
                // Builds the game from the act 10 payload before telling the server that loading
                // is done.
                BY_MinerGame.EnterGame(BY_MinerGame.MinerGameModel.MODEL_Double_TYPE, data);
                SendLoadingFinish();
            }
            else if (act == 101)
            {
                CPrint.printString("开始游戏");
                Sdk.DataInputStream din = new Sdk.DataInputStream(data, 0);
                if (UI_MinerBase.GetInstance() != null)
                {
                    // The time arrives in milliseconds and the UI takes whole seconds, so 90000
                    // becomes 90 (integer division drops any remainder).
                    int gameTimer = din.ReadInt2();
                    ((UI_MinerDouble)UI_MinerBase.GetInstance()).SetGameTime(gameTimer / 1000);
                }
                // Opening the match UI waits two seconds, see DelayStart.
                this.Invoke("DelayStart", 2.0f);
            }
            //结束通知
            else if (act == 102)
            {
                //游戏结束
                CPrint.printString("游戏结束");
                Sdk.DataInputStream din = new Sdk.DataInputStream(data, 0);
                // Field order is fixed by the server: round, both scores, both fish counts, then
                // the reason byte.
                int turn = din.ReadInt2();
                int point1 = din.ReadInt2();
                int point2 = din.ReadInt2();
                int fish_count1 = din.ReadInt2();
                int fish_count2 = din.ReadInt2();
                byte reason = din.ReadByte();//结束原因  0:正常分出胜负    1:玩家离开or断开链接
                // An end notice that arrives while the matching screen is still showing means the
                // match never started, so the client resets to matching and sends a notice message
                // instead of showing results.
                if (UI_MinerMatching.self != null && UI_MinerMatching.self.gameObject.activeSelf)
                {
                    UI_MinerMatching.self.RemoveDisconnectHead();
                    BY_MinerGame.ModeExitShowUI(0);
                    GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_MinerMatching);
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_695"));
                }
                else
                {
                    if (UI_MinerBase.GetInstance() != null)
                    {
                        int selfPoint = 0;
                        int selfFishCount = 0;
                        if (BY_MinerGame.GetInstance() != null)
                        {
                            // Position 0 takes the first player's score and fish count and any
                            // other position takes the second's; both stay 0 if there is no game
                            // instance.
                            if (BY_MinerGame.GetInstance().selfPosIndex == 0)
                            {
                                selfPoint = point1;
                                selfFishCount = fish_count1;
                            }
                            else
                            {
                                selfPoint = point2;
                                selfFishCount = fish_count2;
                            }
                        }
                        ((UI_MinerDouble)UI_MinerBase.GetInstance()).HandleMatchResult(turn, selfPoint, selfFishCount, reason);
                    }
                    if (BY_MinerGame.GetInstance() != null)
                    {
                        // Stops the pending "InvokeMethod" call on every gun so nothing keeps
                        // firing after the result.
                        for (byte i = 0; i < BY_MinerGame.GetInstance().minerGunManage.m_arrGun.Length; i++)
                        {
                            BY_MinerGame.GetInstance().minerGunManage.m_arrGun[i].CancelInvoke("InvokeMethod");
                        }
                    }
                }
            }
        }

        void DelayStart()
        {
            GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_MinerDouble);
            GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_MinerMatching);
            // Assumes the game instance built on act 10 still exists; GetInstance is not
            // null-checked here.
            BY_MinerGame.GetInstance().PlayRedayGo();
        }

        /// <summary>
        /// 发送开炮的方法
        /// </summary>
        /// <param name="angle"></param>
        public static void SendShotRequest(float angle)
        {
            // Act code followed by the aim angle as a float.
            DataOutputStream dos = new DataOutputStream();
            dos.writeInt((int)NetManager.MinerDoubleNet.action_REQ);
            dos.writeFloat(angle);
            self.socketClient.sendMsg(dos.toByteArray());
            CPrint.printString("发送出爪请求 时间 = " + Sdk.Tools.GetTime_Local() + " , act = " + (int)NetManager.MinerDoubleNet.action_REQ);
        }

        /// <summary>
        /// 发送心跳的方法
        /// </summary>
        public void SendHeart()
        {
            // Runs only while the instance is registered; OnDestroy also cancels this repeat.
            if (self != null)
            {
                DataOutputStream dos = new DataOutputStream();
                dos.writeInt((int)NetManager.MinerDoubleNet.heartbeat_request);
                self.socketClient.sendMsg(dos.toByteArray());
                CPrint.printString("发送心跳 = " + Sdk.Tools.GetTime_Local() + " , act = " + (int)NetManager.MinerDoubleNet.heartbeat_request);
            }
        }

        /// <summary>
        /// 发送捕获
        /// </summary>
        public static void SendCatchRequest(byte posIndex, int fishMainId, byte fishBreed, int fishNum, int fishScore)
        {
            DataOutputStream dos = new DataOutputStream();
            dos.writeInt((int)NetManager.MinerDoubleNet.catch_request);

            MD5 md5 = new MD5CryptoServiceProvider();
            // Only the hex digest is written, not the fields themselves. The hash input is the
            // key, then breed, main id, count and score joined by single spaces in that order, so
            // the receiver must build the same string to match it.
            byte[] data = md5.ComputeHash(Encoding.Default.GetBytes(md5key + " " + fishBreed + " " + fishMainId + " " + fishNum + " " + fishScore));   //获得相应的加密串
            // BitConverter gives pairs such as "0A-1F"; removing the dashes leaves 32 uppercase
            // hex characters.
            string md5Code = BitConverter.ToString(data).Replace("-", string.Empty); //把二进制数组转为16进制字符串
            dos.writeUTF(md5Code);
            if (CPrint.isPrint)
                CPrint.printString("发送捕获请求 posIndex = " + posIndex + ", fishMainId = " + fishMainId + ", fishBreed = " + fishBreed + ", fishNum = " + fishNum + ", fishScore = " + fishScore + ", encode = " + md5Code);
            self.socketClient.sendMsg(dos.toByteArray());
        }

        public static void SendRobotCatchRequest(byte posIndex, int fishMainId, byte fishBreed, int fishNum, int fishScore)
        {
            DataOutputStream dos = new DataOutputStream();
            // Uses the MinerSingleNet robot code and, unlike SendCatchRequest, adds the seat byte
            // after the digest.
            dos.writeInt((int)NetManager.MinerSingleNet.double_robot_catchrequest);

            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] data = md5.ComputeHash(Encoding.Default.GetBytes(md5key + " " + fishBreed + " " + fishMainId + " " + fishNum + " " + fishScore));   //获得相应的加密串
            string md5Code = BitConverter.ToString(data).Replace("-", string.Empty); //把二进制数组转为16进制字符串
            dos.writeUTF(md5Code);
            dos.writeByte(posIndex);
            if (CPrint.isPrint)
                CPrint.printString("发送捕获请求 posIndex = " + posIndex + ", fishMainId = " + fishMainId + ", fishBreed = " + fishBreed + ", fishNum = " + fishNum + ", fishScore = " + fishScore + ", encode = " + md5Code);
            self.socketClient.sendMsg(dos.toByteArray());
        }

        /// <summary>
        /// 发送增加积分请求（FishMainID，时间）
        /// </summary>
        public static void SendAddScoreRequest(int fishMainId, float timer, byte posIndex)
        {
            DataOutputStream dos = new DataOutputStream();
            dos.writeInt((int)NetManager.MinerDoubleNet.add_score_request);
            dos.writeInt(fishMainId);
            dos.writeFloat(timer);
            if (CPrint.isPrint)
                CPrint.printString("发送增加积分请求 fishMainId = " + fishMainId + " , timer = " + timer + ", posIndex = " + posIndex);
            self.socketClient.sendMsg(dos.toByteArray());
        }

        /// <summary>
        /// 发送增加积分请求（FishMainID，时间，位置）
        /// </summary>
        public static void SendRobotAddScoreRequest(int fishMainId, float timer, byte posIndex)
        {
            // Same payload as SendAddScoreRequest plus a trailing seat byte, under the robot act
            // code.
            DataOutputStream dos = new DataOutputStream();
            dos.writeInt((int)NetManager.MinerSingleNet.double_robot_add_scorerequest);
            dos.writeInt(fishMainId);
            dos.writeFloat(timer);
            dos.writeByte(posIndex);
            if (CPrint.isPrint)
                CPrint.printString("发送增加积分请求 fishMainId = " + fishMainId + " , timer = " + timer + ", posIndex = " + posIndex);
            self.socketClient.sendMsg(dos.toByteArray());
        }

        /// <summary>
        /// 发送同步角度请求
        /// </summary>
        /// <param name="timer"></param>
        public static void SendSyncAngleRequest(float timer)
        {
            DataOutputStream dos = new DataOutputStream();
            dos.writeInt((int)NetManager.MinerDoubleNet.sync_angle_request);
            dos.writeFloat(timer);
            if (CPrint.isPrint)
                CPrint.printString("发送同步角度请求 timer = " + timer);
            self.socketClient.sendMsg(dos.toByteArray());
        }

        /// <summary>
        /// 发送加载完成请求
        /// </summary>
        public static void SendLoadingFinish()
        {
            // Sent right after act 10 has built the game, as a bare act code with no payload.
            DataOutputStream dos = new DataOutputStream();
            dos.writeInt((int)NetManager.MinerDoubleNet.loading_finish);
            if (CPrint.isPrint)
                CPrint.printString("发送准备完成请求");
            self.socketClient.sendMsg(dos.toByteArray());
        }

        /// <summary>
        /// 发送加入请求
        /// </summary>
        public static void SendJoinRequest()
        {
            // Sent only after a successful login reply; the answer comes back as act 103.
            DataOutputStream dos = new DataOutputStream();
            dos.writeInt((int)NetManager.MinerDoubleNet.join_request);
            if (CPrint.isPrint) CPrint.printString("发送加入游戏请求");
            self.socketClient.sendMsg(dos.toByteArray());
        }

        /// <summary>
		/// 发送上报游戏数据 到服务器
		/// </summary>
		public static void SendUploadGameData()
        {
            DataOutputStream dos = new DataOutputStream();
            dos.writeInt((int)NetManager.MinerDoubleNet.log_siram_info_request);
            // The payload is one UTF string built by BY_MinerParamRecord for the two-player mode.
            dos.writeUTF(BY_MinerParamRecord.Instance.GetSendServerParam_Double());
            if (CPrint.isPrint)
                CPrint.printString("发送游戏数据上报");
            self.socketClient.sendMsg(dos.toByteArray());
        }

        void OnDestroy()
        {
            // The null check stops a second teardown: DestroyUI calls this method directly and
            // destroys the GameObject, and when Unity later calls OnDestroy itself, self is
            // already null.
            if (self != null)
            {
                if (socketClient == null)
                    socketClient = self.GetComponent<SocketClient>();
                socketClient.Destroy();
                this.CancelInvoke("SendHeart");
                Destroy(this.gameObject);
            }
            self = null;
        }

        void ConnectFail()
        {
            // Moves to the next row; this bound uses serverInfo's length even when
            // freeFlowServerInfo supplies the address.
            index_Server++;
            if (serverInfo != null && index_Server < serverInfo.Length)
            {
                if (BY_CenterServerManage.isUseFreeFlow)
                    CreateConnect(freeFlowServerInfo[index_Server][0], int.Parse(freeFlowServerInfo[index_Server][1]));
                else
                    CreateConnect(serverInfo[index_Server][0], int.Parse(serverInfo[index_Server][1]));
            }
            else
            {
                // No rows left: alert the player, go back to mode selection, remove the matching
                // screen and tear down this connection.
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_004"), null, null);
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_MinerModeSelect);
                GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_MinerMatching);
                DestroyUI();
            }
        }

        /// <summary>
        /// Tears down the live instance from static code; does nothing if none is registered.
        /// </summary>
        public static void DestroyUI()
        {
            if (self != null)
                self.OnDestroy();
        }
    }
}
