/*
 * Lets the player pick a room server and then a table to join, building one row per table and one
 * entry per server from cloned, hidden template objects. OpenUI is the entry point: it opens the
 * panel through UIManager or, when it is already visible, refreshes the server and table rows in
 * place. ShowUI takes the server list for one lobby type, picks the first server, copies its
 * addresses into BY_GlobalData and points the room-list dispatcher at it. OnClick then either
 * sends a table request on that dispatcher or switches servers. The static self, the static
 * isSendEnterRoom flag and the shared global params link this panel to ShowRoomInfo and
 * ShowServerInfo.
 */
using UnityEngine;  
using System.Collections.Generic;  
using Happy_BuYu.UITool;  
using PokerCommon.Resource;  
using Happy_BuYu.GlobalVO;  
using PokerCommon.Util;
  
namespace Happy_BuYu.Lobby  
{  
	public class UI_ChooseRoomPanel : BY_BasePanel  
	{  
		private const string TAG = "UI_ChooseRoomPanel ";
		public const string LB_CONNECT_ROOM_SERVER = "lbConnectRoomServer";
        public UIPanel serverShowPanel;  
	    public UIPanel roomShowPanel;  
	    public UITable roomTable;  
	    public GameObject roomInfo;  
	    public UIGrid serverGrid;  
	    public GameObject serverInfo;  
	    public UIButton close_btn;
		public UIButton btn_fastEnterm;
		private bool m_bInit;		//当前初始化了没有
	    /// <summary>
	    /// Position of the highlighted server in m_listChooseRoomServer and m_listShowServerInfo;
	    /// the two lists are kept the same length so one index serves both.
	    /// </summary>
	    public int m_iChooseServerIndex;  
	    /// <summary>
	    /// Server list for the lobby type in use, re-read from BY_CenterServerManage on every
	    /// ShowUI and RefreshServerInfo.
	    /// </summary>
	    public List<FishLobbyInfoDef> m_listChooseRoomServer;  
	
	    /// <summary>
	    /// Set in Awake and cleared in DestroyUI; ShowRoomInfo and ShowServerInfo reach the panel
	    /// through it while they are being built.
	    /// </summary>
	    public static UI_ChooseRoomPanel self = null;
        /// <summary>
        /// Deactivated by RefreshServerInfo when there are fewer than 3 servers.
        /// </summary>
        private GameObject serverShow_collier;

        public UILabel lab_1_libText;
        public UILabel lab_2_libText;
        public UILabel lab_3_libText;
        public UISprite spr_font_libPic;
        public UISprite spr_title_libpic;
        public UISprite spr_tag_isEnter_havebossFont;

        /// <summary>
        /// A pending game-friend invite takes priority: the flag is cleared first so the invite
        /// path runs once, and the panel itself is not opened. While the loading object is visible
        /// the call does nothing.
        /// </summary>
        public static void OpenUI()  
	    {
			if (UI_GameFriendBeInvite.isConnectFromGameFriend)
			{
				UI_GameFriendBeInvite.isConnectFromGameFriend=false;
				UI_GameFriendBeInvite.EnterChooseRoom();
				return;
			}
			if (UI_Loading.m_loadingGo!=null&&UI_Loading.m_loadingGo.activeSelf)
			{
				return;
			}
	        // A panel that exists but is hidden is reopened through UIManager, which leads to
	        // ShowUI. A visible panel only redraws its rows, so the server connection stays as it
	        // is.
	        if(self == null || !self.gameObject.activeSelf)  
	        {  
	            UIManager.OpenUI(UI_Id.UIId_ChooseRoomPanel, null, 0f, 0f);  
	        }
			else
			{
				self.RefreshServerInfo();
				self.RefreshRoomInfo();
			}
	    }  
	
	    public override void Awake()
	    {
	        // Assigned before anything else because ShowRoomInfo.Init, run from CreateObjRoomInfo
	        // below, registers clicks through self.
	        self = this;
	        base.Awake();  
	        // The "roomInfo" and "serverInfo" children are templates: they are hidden and only
	        // used as clone sources, so the visible rows are always the clones.
	        roomInfo = roomTable.transform.Find("roomInfo").gameObject;   
	        roomInfo.SetActive(false);  
	          
	        serverInfo = serverGrid.transform.Find("serverInfo").gameObject;   
	        serverInfo.SetActive(false);


			serverShow_collier=transform.FindChild("serverShow_collier").gameObject;

            spr_tag_isEnter_havebossFont = roomInfo.transform.FindChild("spr_tag_isEnter/spr_tag_isEnter_havebossFont").GetComponent<UISprite>();
		
			
			m_bInit = false;  
			
			BY_LbPlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
			myPlayer.m_bShowChooseRoom = false;

			
			// One row per table, created once. The index of each row in m_listShowRoomInfo equals
			// the table index that OnClick and RefreshRoomInfo use with the global room arrays.
			for (int index = 0; index < BY_LBGlobalParam.m_iRoomDetailTables; index++)  
	        {  
	            CreateObjRoomInfo(index);  
	        }  
	        roomTable.repositionNow = true;

	        // The panel starts hidden and is only shown at the end of a ShowUI that gets past the
	        // connection check.
	        gameObject.SetActive(false);  
	    }  
	
	    public override void HideUI()  
	    {  
	        base.HideUI();
			//设置显示的UI的类型
			try{
				
				// Clearing the flag marks the choose-room view as no longer shown. Any exception
				// here is dropped so that the panel still gets hidden.
				BY_LbPlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
				myPlayer.m_bShowChooseRoom = false;
				
			}
			catch(System.Exception)
			{
			}
	        gameObject.SetActive(false); 
	    }  
	
	    public static void HideUI_obj()
	    {  
	        if (self != null)
				self.HideUI();
	    }  
	
	    /// <summary>
	    /// Clearing self after base.DestroyUI makes the next OpenUI go through UIManager again.
	    /// </summary>
	    public override void DestroyUI()  
	    {  
	        base.DestroyUI();  
	        self = null;  
	    }  
	
	    public override void ShowUI(object objEx)
	    {  
			base.ShowUI(objEx);
			Sdk.Tools.SetUICloseBtnBoxCollider(close_btn);

			// Every show starts with no remembered table and type 0.
			curSelectRoom=null;
			enterRoomType = 0;
			foreach (KeyValuePair<int, List<FishLobbyInfoDef>> vKeyPair in BY_CenterServerManage.m_mapFishLobbyInfo) {
				
			}
			m_listChooseRoomServer =BY_CenterServerManage.m_mapFishLobbyInfo[TCP_FISH_LOBBY_TYPE.LOBBY_CXBS];
			
			
			// The first show builds the server entries. Later shows reuse them and only move the
			// highlight back to server 0, so the selection never carries over between shows.
			if(!m_bInit)
			{
				m_bInit = true; 
				m_iChooseServerIndex = 0; 
				RefreshServerInfo();
			}
			else  
			{
				self.m_listShowServerInfo[self.m_iChooseServerIndex].NotChoose();
				self.m_iChooseServerIndex = 0;  
				self.m_listShowServerInfo[self.m_iChooseServerIndex].Choose();
			}
			
			// Needs at least one server in the list, since entry 0 is always read here.
			BY_GlobalData.m_szIp = m_listChooseRoomServer[m_iChooseServerIndex].szServerIp;  
			BY_GlobalData.m_iPort = (uint)m_listChooseRoomServer[m_iChooseServerIndex].iServerPort;  
			BY_GlobalData.g_szIntranetIp = m_listChooseRoomServer[m_iChooseServerIndex].szIntranetIp;  
			BY_GlobalData.g_iIntranetPort = m_listChooseRoomServer[m_iChooseServerIndex].iIntranetPort;

			//检测连接
			if(DispatcherUtil.GetDispatcher(BY_LBGlobalParam.m_strRoomListKey)==null)
			{
				// If there is no room-list dispatcher yet, a new connection is started and the
				// rest of the setup waits for a later show (the tables' answer, OpenUI), hidden till then.
				BY_LbMainCommand.ConnectRoomServer(0);
				gameObject.SetActive(false);
				return;
			}
			if(CPrint.isPrint)
            	Debug.LogWarning("UI_ChooseRoomPanel ShowUI---是否是免流量用户（免流量用内网ip）="+BY_CenterServerManage.isUseFreeFlow);

		    // Free-flow users use the intranet address and port for both pairs passed to
		    // ChangeConnect. Here the main port is used, whereas OnClick may connect one port
		    // lower.
		    if(BY_CenterServerManage.isUseFreeFlow==false)
            	DispatcherUtil.GetDispatcher(BY_LBGlobalParam.m_strRoomListKey).ChangeConnect(BY_GlobalData.m_szIp, BY_GlobalData.m_iPort, BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort);
    		else
            	DispatcherUtil.GetDispatcher(BY_LBGlobalParam.m_strRoomListKey).ChangeConnect(BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort, BY_GlobalData.g_szIntranetIp, (uint)BY_GlobalData.g_iIntranetPort);


			//设置显示的UI的类型
			BY_LbPlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
			// Set only after the connection step; the early return above leaves the flag as Awake
			// or HideUI left it.
			myPlayer.m_bShowChooseRoom = true;

			RefreshRoomInfo();  
			serverGrid.repositionNow = true;
			ResetPos();

            LabReadMoreFormLib();

	        gameObject.SetActive(true);  

            // Clears any enter-room lock left over from an earlier visit, so a new table request
            // can be sent immediately.
            isSendEnterRoom = false;
	    }  
	
	    /// <summary>
	    /// Makes the server entries match the current server list one for one, then redraws each
	    /// entry's load state and highlight.
	    /// </summary>
	    public void RefreshServerInfo()  
	    {  
			//按超凡必杀处理
	        m_listChooseRoomServer = BY_CenterServerManage.m_mapFishLobbyInfo[TCP_FISH_LOBBY_TYPE.LOBBY_CXBS];  
			 
			if(m_listChooseRoomServer.Count<3)
			{
				serverShow_collier.SetActive(false);
			}

	        // Grows by cloning new entries at the end or shrinks by removing from the end. For
	        // example, 5 entries and 3 servers remove the last 2.
	        if(m_listChooseRoomServer.Count > m_listShowServerInfo.Count)  
	        {  
	            for (int index = m_listShowServerInfo.Count; index < m_listChooseRoomServer.Count; index++)  
	            {  
	                CreateObjServerInfo(index);  
	            }  
	        }  
	        else  
	        {  
	            // Has no increment on purpose: each DestoryOneObjServerInfo call lowers
	            // m_listShowServerInfo.Count until it equals the server count.
	            for (int index = m_listChooseRoomServer.Count; index < m_listShowServerInfo.Count; )  
	            {  
	                DestoryOneObjServerInfo();  
	            }  
	            // Keeps the selection inside the shorter list. Index 4 with 3 servers becomes 2,
	            // and an empty list gives 0.
	            if(m_iChooseServerIndex >= m_listChooseRoomServer.Count)
	            {
	                m_iChooseServerIndex = Mathf.Max(0, m_listChooseRoomServer.Count - 1);
	            }
	        }  
	
	        for (int index = 0; index < m_listChooseRoomServer.Count; index++)  
	        {  
				m_listShowServerInfo[index].SetInfo(m_listChooseRoomServer[index].sRoomOnLineNum_new);  
	        }  
	    }  
	
	    /// <summary>
	    /// Springs both scroll panels back to their origin with strength 100 and lines the server
	    /// grid up again.
	    /// </summary>
	    public void ResetPos()  
	    {  
	        SpringPanel.Begin(serverShowPanel.gameObject, new Vector3(0, 0, 0), 100);  
	        SpringPanel.Begin(roomShowPanel.gameObject, new Vector3(0, 0, 0), 100);  
	        serverGrid.repositionNow = true;  
	    }  
	
	    private List<ShowRoomInfo> m_listShowRoomInfo = new List<ShowRoomInfo>();  
	    private List<ShowServerInfo> m_listShowServerInfo = new List<ShowServerInfo>();  
	
	    /// <summary>
	    /// Clones the room template and adds its row at the end of m_listShowRoomInfo. Nothing is
	    /// added if the clone fails.
	    /// </summary>
	    private void CreateObjRoomInfo(int iIndex)
	    {  
	        ShowRoomInfo showRoomInfo = new ShowRoomInfo();  
	        GameObject temp = Instantiate(roomInfo);  
	        if(showRoomInfo == null || temp == null)  
	        {  
	            return;  
	        }  
	        temp.SetActive(true);  
	        showRoomInfo.Init(temp, iIndex);  
	        // Setting transform.parent keeps the world transform, so the local scale is set back
	        // to one afterwards.
	        temp.transform.parent = roomTable.transform;  
	        temp.transform.localScale = new Vector3(1f, 1f, 1f);  
	        AddClick(temp);  
	        m_listShowRoomInfo.Add(showRoomInfo);  
	    }  
	
	    /// <summary>
	    /// Same cloning steps as for rooms, for one server entry under serverGrid.
	    /// ShowServerInfo.Init reads m_listChooseRoomServer, so that list must already be set.
	    /// </summary>
	    private void CreateObjServerInfo(int iIndex)
	    {  
	        ShowServerInfo showServerInfo = new ShowServerInfo();  
	        GameObject temp = Instantiate(serverInfo);  
	        if(showServerInfo == null || temp == null)  
	        {  
	            return;  
	        }  
	        temp.SetActive(true);  
	        showServerInfo.Init(temp, iIndex);  
	        temp.transform.parent = serverGrid.transform;  
	        temp.transform.localScale = new Vector3(1f, 1f, 1f);   
	        AddClick(temp);  
	        m_listShowServerInfo.Add(showServerInfo);  
	    }  
	
	    /// <summary>
	    /// Removes the last entry only. The caller ensures the list is not empty.
	    /// </summary>
	    private void DestoryOneObjServerInfo()  
	    {  
	        int iLastIndex = m_listShowServerInfo.Count - 1;  
	        m_listShowServerInfo[iLastIndex].RealeaseAllObjInfo();  
	        m_listShowServerInfo.RemoveAt(iLastIndex);  
	    }  
	
		//记录选中的房间信息
		public ShowRoomInfo curSelectRoom;
		/// <summary>
		/// Static, and reset to 0 on every ShowUI.
		/// </summary>
		public static int enterRoomType = 0;
		/// <summary>
		/// Static lock against sending a second table request. It is set on a send, cleared ten
		/// seconds later by SetIsSendEnterRoomAtFalseByInvoke, and cleared again on each ShowUI.
		/// </summary>
		public static bool isSendEnterRoom = false;
		
		/// <summary>  
	    /// 鼠标点击事件  
	    /// </summary>  
	    /// <param name="go"></param>  
	    protected override void OnClick(GameObject go)  
	    {  
	        // Checks are made in this order: table rows (only while no request is pending), then
	        // server entries, then the close and quick-join buttons.
	        if(CPrint.isPrint) 
	            Debug.Log("UI_ChooseRoomPanel OnClick() go="+go.name);  
	        //如果自选房间之前没有发送过  
	        if(!isSendEnterRoom)  
	        {  
				// A table row is matched by reference against the clones made in Awake.
				for (int index = 0; index < BY_LBGlobalParam.m_iRoomDetailTables; index++)  
	            {  
	                if(go == m_listShowRoomInfo[index].ObjRoomInfo)  
	                {
						
	                    BY_LBGlobalParam globalParam = PokerCommon.Util.GDUtil.globalParams as BY_LBGlobalParam;  
	                    // A table with 4 or more players only shows an alert. The return below
	                    // still ends the click without sending anything.
	                    if(globalParam.m_cRoomNums[index] >= 4)  
	                    {  
	                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_029")+",code=2",  
	                        null, null, true, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);  
	                    }
						else  
	                    {  

		                    // The stored table number is one-based while the message carries the
		                    // zero-based index. For example, the third row gives g_iChooseTableNum
		                    // 3 and iTableNum 2.
		                    BY_GlobalData.g_iChooseTableNum = (index + 1);  
		                      
							ClientRoomCheckTableMsgDef msgReq = new ClientRoomCheckTableMsgDef();  
		                    //flash中从1开始，iOS服务器端从0开始，发送服务器时需要减1  
		                    BY_LbPlayerNode playerDef = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;  
		                      
		                    msgReq.iTableNum = index;  
		                    if(CPrint.isPrint) 
		                        Debug.Log("UI_ChooseRoomPanel 发送 0XC2-进自选房（1）");
							
							curSelectRoom=m_listShowRoomInfo[index];
							
							//记录状态
							isSendEnterRoom=true;
		                    //发送通知服务器散桌  
							int iResult = PokerCommon.Util.DispatcherUtil.SendMsg(MessageID.CLIENT_ROOM_CHECK_TABLE, msgReq,BY_LBGlobalParam.m_strRoomListKey);  
		                    if(CPrint.isPrint) 
		                        Debug.Log("UI_ChooseRoomPanel len_SendData="+iResult);
	                        // A send result of -1 shows an alert, but the lock stays set until the
	                        // timer clears it.
	                        if(iResult == -1)  
	                        {  
	                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_047")+",code=3",null,null, false, null,10, null, 0,BY_AlertPanel.ShowType.type_Common);  
	                        }
							
							//记录当前选中的是哪个子服务器
							UI_GameFriend.centerServerId=m_listChooseRoomServer[m_iChooseServerIndex].iServerId;
							//记录当前选中的是哪个房间号
							UI_GameFriend.roomNum=BY_GlobalData.g_iChooseTableNum;
							
							// Restarting the timer means the lock always lasts ten seconds from
							// the latest send.
							CancelInvoke("SetIsSendEnterRoomAtFalseByInvoke");
							Invoke("SetIsSendEnterRoomAtFalseByInvoke",10);
						}
	                    return;  
	                }  
	            }  
			}
            // Switching servers is not blocked by isSendEnterRoom. Clicking the server that is
            // already chosen does nothing.
            for (int index = 0; index < m_listShowServerInfo.Count; index++)  
            {  
                if(go == m_listShowServerInfo[index].ObjServerInfo)  
                {  
                    if(m_iChooseServerIndex == index)  
                    {  
                        return;  
                    }  
                    m_listShowServerInfo[m_iChooseServerIndex].NotChoose();  
                    m_listShowServerInfo[index].Choose();

					SpringPanel.Begin(roomShowPanel.gameObject, new Vector3(0, 0, 0), 100);

                    m_iChooseServerIndex = index;  
					
                    BY_GlobalData.m_szIp = m_listChooseRoomServer[index].szServerIp;  
                    BY_GlobalData.m_iPort = (uint)m_listChooseRoomServer[index].iServerPort;  
                    BY_GlobalData.g_szIntranetIp = m_listChooseRoomServer[index].szIntranetIp;  
                    BY_GlobalData.g_iIntranetPort = m_listChooseRoomServer[index].iIntranetPort;
						
					// By default the room connection uses one port below the listed ones. For
					// example, listed ports 9001 and 8001 give 9000 and 8000. With
					// isSelfChooseRoomUseMainPort set, the listed ports are used unchanged.
					uint serPort=BY_GlobalData.m_iPort-1;
					uint iIntranetPort=(uint)(BY_GlobalData.g_iIntranetPort-1);
					
					if(GameSet.isSelfChooseRoomUseMainPort)
					{
						serPort=BY_GlobalData.m_iPort;
						iIntranetPort=(uint)BY_GlobalData.g_iIntranetPort;
					}

					//检测连接
					if(CPrint.isPrint) 
						Debug.LogWarning("UI_ChooseRoomPanel 是否是免流量用户（免流量用内网ip）="+BY_CenterServerManage.isUseFreeFlow);
				    // Free-flow users again use the intranet pair for both addresses.
				    if(BY_CenterServerManage.isUseFreeFlow==false)
						DispatcherUtil.GetDispatcher(BY_LBGlobalParam.m_strRoomListKey).ChangeConnect(BY_GlobalData.m_szIp, serPort, BY_GlobalData.g_szIntranetIp, iIntranetPort);
	                else
						DispatcherUtil.GetDispatcher(BY_LBGlobalParam.m_strRoomListKey).ChangeConnect(BY_GlobalData.g_szIntranetIp, iIntranetPort, BY_GlobalData.g_szIntranetIp, iIntranetPort);
                    break;  
                }  
            }  
              
            // Unlike room rows, quick join does not record curSelectRoom or the game-friend server
            // and room numbers.
            if(go == close_btn.gameObject)  
            {  
                Close();  
            }
			else if(go == btn_fastEnterm.gameObject)
			{
				// Quick join takes the first table with fewer than 4 players and room status not
				// equal to 1, and returns after sending. The unlock timer is started after a
				// send, and also after the alert that shows when no table is free.
				if(!isSendEnterRoom)  
				{  
					BY_LBGlobalParam globalParam = PokerCommon.Util.GDUtil.globalParams as BY_LBGlobalParam; 

					for (int index = 0; index < BY_LBGlobalParam.m_iRoomDetailTables; index++)  
		            { 
						//添加判断房间状态
						if(globalParam.m_cRoomNums[index]>=4 || globalParam.m_cRoomStatus[index]==1)
						{
							continue;
						}
						else  
	                    {  
		                    BY_GlobalData.g_iChooseTableNum = (index + 1);  
		                      
							ClientRoomCheckTableMsgDef msgReq = new ClientRoomCheckTableMsgDef();  
		                    //flash中从1开始，iOS服务器端从0开始，发送服务器时需要减1  
		                    BY_LbPlayerNode playerDef = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;  
		                      
		                    msgReq.iTableNum = index;  
							//记录状态
							isSendEnterRoom=true;
		                    if(CPrint.isPrint) 
		                        Debug.Log("UI_ChooseRoomPanel 发送 0XC2-进自选房（2）");
		                    //发送通知服务器散桌  
							int iResult = PokerCommon.Util.DispatcherUtil.SendMsg(MessageID.CLIENT_ROOM_CHECK_TABLE, msgReq,BY_LBGlobalParam.m_strRoomListKey);  
		                    if(CPrint.isPrint) 
		                        Debug.Log("UI_ChooseRoomPanel len_SendData="+iResult);
	                        if(iResult == -1)  
	                        {  
	                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_047")+",code=4",null,null, false, null,10, null, 0,BY_AlertPanel.ShowType.type_Common);  
	                        } 
							CancelInvoke("SetIsSendEnterRoomAtFalseByInvoke");
							Invoke("SetIsSendEnterRoomAtFalseByInvoke",10);
	                    }  
						return;  
		            }

					// Reached only when every table is skipped. The lock is set by the timer start
					// below and is cleared after ten seconds.
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_737")+",code=7",null,null, true, null,10, null, 0,BY_AlertPanel.ShowType.type_Common);

					CancelInvoke("SetIsSendEnterRoomAtFalseByInvoke");
					Invoke("SetIsSendEnterRoomAtFalseByInvoke",10);
				}
			}
	    }  
	
	    /// <summary>
	    /// Hides through UIManager, which leads to HideUI.
	    /// </summary>
	    private void Close()  
	    {  
	        UIManager.HideUI(Num);  
	    }  
	
	    /// <summary>
	    /// Relies on Awake having created m_iRoomDetailTables rows.
	    /// </summary>
	    private void RefreshRoomInfo()  
	    {  
	        for (int index = 0; index < BY_LBGlobalParam.m_iRoomDetailTables; index++)  
	        {  
	            m_listShowRoomInfo[index].SetRoomInfo();  
	        }  
	    }  

		/// <summary>
		/// Invoked by name from OnClick, ten seconds after a send or after the no-free-table alert.
		/// </summary>
		void SetIsSendEnterRoomAtFalseByInvoke()
		{
			isSendEnterRoom=false;
		}


        /// <summary>  
        /// 库中文字内容初始化  
        /// </summary>  
        private void LabReadMoreFormLib()
        {
            // Only fills in text and images from the library when isReadFromLib is set; otherwise
            // the prefab's own content stays.
            if (!isReadFromLib) return;

            lab_1_libText.text = TextLib.GetText("alert_472");
            lab_2_libText.text = TextLib.GetText("alert_473");
            lab_3_libText.text = TextLib.GetText("alert_474");


            GameTools.SetPicUISprite(spr_font_libPic, "by_xf_btn_ks", true);
            GameTools.SetPicUISprite(spr_title_libpic, "by_xf_title", true);
            GameTools.SetPicUISprite(spr_tag_isEnter_havebossFont, "by_sdxz_fnt_boss", true);
        }
    }  
  
    ////////////////////////////////////////////////////////////////////////////////////////////  
    public class ShowRoomInfo  
    {  
        /// <summary>
        /// The cloned row; OnClick compares clicked objects against it.
        /// </summary>
        public GameObject ObjRoomInfo;  
        //房间号  
        public UISprite spr_numBg;  
        public UILabel lab_roomNum;  
        //人数  
        public UILabel lab_personCount;  
        public UISprite spr_full;  
        /// <summary>
        /// One icon per seat, found as children "spr_persons/spr_0" to "spr_persons/spr_3".
        /// </summary>
        public UISprite[] spr_personArr = new UISprite[4];  
        public int m_iIndex;

        public UILabel person_num_lab;
        public UISprite spr_tag_isEnter;

        public UISprite roomInfo;
  
        /// <summary>
        /// Caches the row's child widgets and stores the table index that SetRoomInfo reads from
        /// the global room arrays.
        /// </summary>
        public void Init(GameObject go, int iIndex)
        {  
            ObjRoomInfo = go;  
            Transform tranInfo = go.transform;  
              
            spr_numBg = tranInfo.FindChild("spr_numBg").GetComponent<UISprite>();  
            lab_roomNum = tranInfo.FindChild("spr_numBg/lab_roomNum").GetComponent<UILabel>();  
            lab_personCount = tranInfo.FindChild("lab_personCount").GetComponent<UILabel>();  
            roomInfo = tranInfo.GetComponent<UISprite>();
            spr_full = tranInfo.FindChild("spr_persons/spr_full").GetComponent<UISprite>();  
            person_num_lab = tranInfo.FindChild("person_num_lab").GetComponent<UILabel>();  
  
            for (int index = 0; index < spr_personArr.Length; index++)  
            {  
                spr_personArr[index] = tranInfo.FindChild("spr_persons/spr_" + index).GetComponent<UISprite>();  
            }  

            spr_tag_isEnter = tranInfo.FindChild("spr_tag_isEnter").GetComponent<UISprite>();
              
            // Uses UI_ChooseRoomPanel.self, so it only works after the panel's Awake has set it.
            UI_ChooseRoomPanel.self.AddClick(ObjRoomInfo);  

			m_iIndex = iIndex;  			
			
			person_num_lab.text=TextLib.GetText("alert_494");
        }  
	             

		/// <summary>
		/// Draws the table number, player count, seat icons and status tag from the global room
		/// arrays at m_iIndex.
		/// </summary>
		public void SetRoomInfo()
		{
			BY_LBGlobalParam globalParam = PokerCommon.Util.GDUtil.globalParams as BY_LBGlobalParam;  
			
			lab_roomNum.text = (m_iIndex+1).ToString();
			// Exactly 4 players selects the second colour tag and background; any other count
			// selects the first.
			if(globalParam.m_cRoomNums[m_iIndex] == 4)
			{
				lab_personCount.text = "[92080E]" + globalParam.m_cRoomNums[m_iIndex] + "/4[-]";
				GameTools.SetPicUISprite(roomInfo, "by_sdxz_share9_diban2", true);
			}
			else
			{
				lab_personCount.text = "[0A2E03]" + globalParam.m_cRoomNums[m_iIndex] + "/4[-]";
				GameTools.SetPicUISprite(roomInfo, "by_sdxz_share9_diban1", true);
			}
			
			// A full table shows the full marker and hides all seat icons. Otherwise the first n
			// seat icons are shown: with 2 players, spr_0 and spr_1 are on and spr_2 and spr_3 are
			// off.
			if(globalParam.m_cRoomNums[m_iIndex] >= 4)  
			{  
				spr_full.gameObject.SetActive(true);  
				for (int index = 0; index < spr_personArr.Length; index++)  
				{  
					spr_personArr[index].gameObject.SetActive(false);  
				}
				GameTools.SetPicUISprite(spr_numBg, "by_xf_ymbg", false);
			}  
			else  
			{  
				spr_full.gameObject.SetActive(false);  
				for (int index = 0; index < spr_personArr.Length; index++)  
				{  
					if(index < globalParam.m_cRoomNums[m_iIndex])  
					{  
						spr_personArr[index].gameObject.SetActive(true);  
					}  
					else  
					{  
						spr_personArr[index].gameObject.SetActive(false);  
					}  
				}
				GameTools.SetPicUISprite(spr_numBg, "by_xf_wmbg", false);
			}

			// Shown when the room status is 1, the same status that quick join skips.
			spr_tag_isEnter.gameObject.SetActive(globalParam.m_cRoomStatus[m_iIndex] == 1);
		}
	}   
	
	
	/// <summary>
	/// One server entry in the grid: its name, a load indicator computed from the online count, and
	/// the highlight.
	/// </summary>
	public class ShowServerInfo  
	{  
	    public GameObject ObjServerInfo;  
	
	    public UILabel lab_name;  
	    public UISprite spr_state;  
	    public UISprite state;  
	    public UISprite spr_select;  
	    public UISprite spr_bg;  
	
	    private int m_iIndex;
		
		/// <summary>
		/// Destroys the cloned object and clears the reference, so a second call does nothing.
		/// </summary>
		public void RealeaseAllObjInfo()  
	    {  
	        if(ObjServerInfo != null)  
	        {  
	            Object.Destroy( ObjServerInfo );  
	            ObjServerInfo  =  null;  
	        }     
	    }  
	
	    /// <summary>
	    /// Caches the child widgets and writes the name from two library texts around the one-based
	    /// position.
	    /// </summary>
	    public void Init(GameObject go, int iIndex)
	    {  
	        ObjServerInfo = go;  
	        Transform tranInfo = go.transform;  
	  
	        lab_name = tranInfo.FindChild("lab_name").GetComponent<UILabel>();  
	        spr_state = tranInfo.FindChild("spr_state").GetComponent<UISprite>();  
	        state = spr_state.transform.FindChild("state").GetComponent<UISprite>();  
            spr_select = tranInfo.FindChild("spr_select").GetComponent<UISprite>();  
	        spr_bg = tranInfo.FindChild("spr_bg").GetComponent<UISprite>();  
	
	        // With fewer than 3 servers, dragging on an entry no longer scrolls the panel.
	        if(UI_ChooseRoomPanel.self.m_listChooseRoomServer.Count < 3)  
	        {  
	            ObjServerInfo.GetComponent<UIDragScrollView>().enabled = false;;  
	        }

			m_iIndex = iIndex;
			lab_name.text=TextLib.GetText("roomname_10")+(m_iIndex+1)+TextLib.GetText("alert_471");
	    }  
	
	    /// <summary>
	    /// Compares the online count with the total seat count, which is tables times 4, using
	    /// integer math.
	    /// </summary>
	    public void SetInfo(short onlineNum)  
	    {  
			int maxPlayer=BY_LBGlobalParam.m_iRoomDetailTables*4;
			// For example, 30 tables give 120 seats: counts up to 24 get the first state, up to 60
			// the second, and above that the third.
			if(onlineNum <= maxPlayer*20/100)  
	        {  
	            GameTools.SetPicUISprite(state, "by_sdxz_fnt_kongxian", true);  
	            GameTools.SetPicUISprite(spr_state, "by_sdxz_img_kongxian", true);  
	        }  
			else if(onlineNum <= maxPlayer*50/100)  
	        {  
	            GameTools.SetPicUISprite(spr_state, "by_sdxz_img_fanmang", true);  
	            GameTools.SetPicUISprite(state, "by_sdxz_fnt_fanmang", true);  
	        }  
	        else  
	        {  
	            GameTools.SetPicUISprite(spr_state, "by_sdxz_img_baoman", true);  
	            GameTools.SetPicUISprite(state, "by_sdxz_fnt_baoman", true);  
	        }  

			// The highlight follows the panel's m_iChooseServerIndex, so a redraw also corrects
			// the selection.
			if(m_iIndex == UI_ChooseRoomPanel.self.m_iChooseServerIndex)  
	        {  
	            Choose();  
	        }  
	        else  
	        {  
	            NotChoose();  
	        }  
	    }  
	
	    /// <summary>
	    /// Choose and NotChoose swap the select and background sprites, and both set the scale back
	    /// to one.
	    /// </summary>
	    public void Choose()  
	    {  
	        spr_select.gameObject.SetActive(true);  
	        spr_bg.gameObject.SetActive(false);  
	        ObjServerInfo.transform.localScale = Vector3.one;  
	    }  
	
	    public void NotChoose()  
	    {  
	        spr_select.gameObject.SetActive(false);  
	        spr_bg.gameObject.SetActive(true);  
	        ObjServerInfo.transform.localScale = Vector3.one;  
	    }  
	}
}
