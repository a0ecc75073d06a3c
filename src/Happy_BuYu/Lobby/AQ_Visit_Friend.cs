/*
 * A two-tab aquarium panel: one tab lists visit records and recent visitors, the other lists
 * recommended friends. ShowUI finds the child containers, builds fixed slot arrays once (six
 * visitors, eight recommended friends) and picks a tab. Choosing a tab either redraws the cached
 * lists or sends HTTP message 171 or 172. The static handlers HandleInfoRes_Visit and
 * HandleInfoResRecommed parse the replies and redraw through the static self. Clicking a record,
 * visitor or friend copies that player into AQ_Friend.sendFriend, asks for their data and closes
 * the panel; static flags hold back repeated requests.
 */
using System.Collections.Generic;
using PokerCommon.Model.Msg;
using Happy_BuYu.GlobalVO;
using System.Runtime.InteropServices;
using UnityEngine;
using Happy_BuYu.UITool;

namespace Happy_BuYu.Lobby
{
	public class AQ_Visit_Friend : BY_BasePanel {
		private const string TAG = "AQ_Visit_Friend";

		/// <summary>
		/// Set in Awake and ShowUI and cleared in HideUI and DestroyUI; the static response
		/// handlers use it to reach the open panel and skip the redraw while it is null.
		/// </summary>
		public static AQ_Visit_Friend self;

		public UIButton close_btn;
		public UIButton tab_visit_btn;
		public UIButton tab_recommen_btn;
		public UILabel operate_notice_label;			//来访提示
		public GameObject visitRecordCon;			//来访纪录
		public Transform visitTable;				//来访纪录table
		public GameObject visitGridClone;			//纪录克隆
		/// <summary>
		/// When left null, ShowUI fills it with the children visitor_con1 to visitor_con6; slot i
		/// shows visitorList[i], and OnClick relies on that same index.
		/// </summary>
		public Transform[] visitorTrans;			//来访玩家
		public UILabel visitor_notice_label;		//好友力提示
		
		public GameObject recommenCon;					//推荐好友
		public UIButton add_btn;		//添加
		public UIButton batch_btn;		//换一批
		/// <summary>
		/// Filled once in ShowUI from friend_con1 to friend_con8; recommenCon is assigned only
		/// inside that same null branch, so a prefilled friendTrans also needs recommenCon set.
		/// </summary>
		public Transform[] friendTrans;	//推荐好友


		public List<AquariumVisitor> visitorList = new List<AquariumVisitor>();
		public List<AquariumOperateRecord> operateRecordList = new List<AquariumOperateRecord>();
		/// <summary>
		/// Rows in display order, which is the reverse of operateRecordList, so row i belongs to
		/// operateRecordList[Count - 1 - i].
		/// </summary>
		private List<GameObject> operateBtnList = new List<GameObject>();

		/// <summary>
		/// -1 means no tab is chosen yet, so the first SetCurTabBtn call after ShowUI is never
		/// skipped by its same-index check.
		/// </summary>
		private int curTabIndex = -1;

		/// <summary>
		/// Static, so it outlives the panel; a non-empty list lets the recommended tab redraw
		/// without a new request.
		/// </summary>
		public static List<UI_Friend_SceondInfoUI.FriendObj2> recommenlist = new List<UI_Friend_SceondInfoUI.FriendObj2>();

		/// <summary>
		/// realtimeSinceStartup of the last batch request; -1 means none yet, so the first batch
		/// click is not throttled.
		/// </summary>
		private float sendBatchTime = -1;

		public override void Awake() {
			self = this;
			base.Awake();
		}

		/// <summary>
		/// Clearing self here makes a visit-info reply that arrives after closing return early;
		/// when the panel was opened with an argument, the guide panel then checks for its next
		/// popup.
		/// </summary>
		public override void HideUI() {
			base.HideUI();
			gameObject.SetActive(false);
			self = null;
			if (isCheckPopUI) {
				AQ_FishGuideUI.self.checkAquariumPopUI();
			}
		}

		public override void DestroyUI() {
			base.DestroyUI();
			self = null;
		}

		/// <summary>
		/// True only when ShowUI got a non-null argument and the player is not a guest; HideUI
		/// reads it.
		/// </summary>
		private bool isCheckPopUI = false;
		public override void ShowUI(object objEx) {
			base.ShowUI(objEx);
			PlayUIOpenVClose();
			self = this;
			curTabIndex = -1;
			// Resetting these static flags makes every opening fetch visit info again and lets
			// add-all be pressed again.
			IsReqVisitInfo = false;
			IsReqAddFriend = false;

			if(AQ_OldFish_Notice.self != null){
				AQ_OldFish_Notice.self.HideUI();
			}

			// The visit container, grid and row template are found again on each show; the
			// template stays hidden so it never shows up as a row.
			visitRecordCon = transform.FindChild("Visit_Container").gameObject;
			visitTable = visitRecordCon.transform.GetChild(0).FindChild("grid_container/grid");
			visitGridClone = visitTable.parent.FindChild("grid_clone").gameObject;
			visitGridClone.SetActive(false);
			if (visitorTrans == null) {
				visitorTrans = new Transform[6];
				Transform visitorCon = visitRecordCon.transform.FindChild("visitors_con");
				for (int i = 0; i < visitorTrans.Length; i++) {
					visitorTrans[i] = visitorCon.transform.FindChild("visitor_con" + (i+1));
					AddClick(visitorTrans[i].gameObject);
					visitorTrans[i].gameObject.SetActive(false);
				}
			}

			if (friendTrans == null) {
				friendTrans = new Transform[8];
				recommenCon = transform.FindChild("Recommen_Container").gameObject;
				for (int i = 0; i < friendTrans.Length; i++) {
					friendTrans[i] = recommenCon.transform.FindChild("friend_con" + (i+1));
					friendTrans[i].gameObject.SetActive(false);
					AddClick(friendTrans[i].gameObject);
				}
			}

			if (BY_GlobalData.IsGuest()) {
				tab_recommen_btn.gameObject.SetActive(false);
			}else{
				tab_recommen_btn.gameObject.SetActive(true);
			}

			LabReadMoreFormLib();
			gameObject.SetActive(true);
			// With an argument and a non-guest player the panel opens on the recommended tab;
			// otherwise it opens on the visit tab and clears the visitor red point and the record
			// notice flag.
			if (objEx != null && !BY_GlobalData.IsGuest()) {
				isCheckPopUI = true;
				SetCurTabBtn(1);
			}else{
				isCheckPopUI = false;
				SetCurTabBtn(0);
				AQ_Bottom.self.SetVisitorRedPoint(false);
				AQ_Aquarium.IsNoticeRecord = false;
			}

			AQ_Bottom.self.CloseVisitorTween();
		}

		private void LabReadMoreFormLib() {
			if (!BY_BasePanel.isReadFromLib)
				return;
		}

		/// <summary>
		/// Returns at once for the tab already shown, so clicking the active tab sends no new
		/// request; any index other than 0 is treated as the recommended tab.
		/// </summary>
		public void SetCurTabBtn(int index) {
			if (curTabIndex == index) {
				return;
			}
			curTabIndex = index;

			UISprite tab_visit_icon = tab_visit_btn.transform.GetChild(0).GetComponent<UISprite>();
			UISprite tab_visit_text = tab_visit_icon.transform.GetChild(0).GetComponent<UISprite>();

			UISprite tab_recommen_icon = tab_recommen_btn.transform.GetChild(0).GetComponent<UISprite>();
			UISprite tab_recommen_text = tab_recommen_icon.transform.GetChild(0).GetComponent<UISprite>();

			if (curTabIndex == 0) {
				tab_visit_icon.spriteName = "by_szx_lf_leftbtn_choose";
				tab_recommen_icon.spriteName = "by_szx_lf_leftbtn";

				tab_visit_text.spriteName = "by_szx_lf_lfzx_zi_2";
				tab_recommen_text.spriteName = "by_szx_lf_rqtj_zi";

				visitRecordCon.SetActive(true);
				recommenCon.SetActive(false);
				// IsReqVisitInfo turns true when the request is sent, not when the reply arrives,
				// so once this opening has asked, later switches only redraw the current lists.
				if (IsReqVisitInfo) {
					RefreshOperateRecordList();
					RefreshVisitorList();
				}else{
					// Before the request goes out, the empty-list notices follow whatever the
					// lists hold now; the reply redraws them.
					if (operateRecordList.Count > 0) {
						operate_notice_label.gameObject.SetActive(false);
					}else{
						operate_notice_label.gameObject.SetActive(true);
					}
					if (visitorList.Count > 0) {
						visitor_notice_label.gameObject.SetActive(false);
					}else{
						visitor_notice_label.gameObject.SetActive(true);
					}
					SendGetVisitInfo();	//获取来访记录
				}
			}else{
				tab_visit_icon.spriteName = "by_szx_lf_leftbtn";
				tab_recommen_icon.spriteName = "by_szx_lf_leftbtn_choose";

				tab_visit_text.spriteName = "by_szx_lf_lfzx_zi";
				tab_recommen_text.spriteName = "by_szx_lf_rqtj_zi_2";

				visitRecordCon.SetActive(false);
				recommenCon.SetActive(true);
				// Reuses the static list when it has entries, otherwise asks the server for
				// recommended friends.
				if (recommenlist.Count > 0) {
					RefreshFriendList();
				}else{
					SendMsg_Recommen(BY_CenterServerManage.m_iRunType);	//获取推荐好友数据
				}
			}
			// Selected and plain button sprites can differ in size, so both icons are resized to
			// their new sprite.
			tab_visit_icon.MakePixelPerfect();
			tab_recommen_icon.MakePixelPerfect();
		}

		//刷新来访记录
		public void RefreshOperateRecordList() {
			if (operateRecordList.Count > 0) {
				operate_notice_label.gameObject.SetActive(false);
			}else{
				operate_notice_label.gameObject.SetActive(true);
			}

			for (int i = 0; i < visitTable.childCount; i++) {
				visitTable.GetChild(i).gameObject.SetActive(false);
			}
			operateBtnList.Clear();
			int count = 0;
			for (int i = operateRecordList.Count - 1; i >= 0; i--) {
				AquariumOperateRecord record = operateRecordList[i];
				Transform recordTrans = visitTable.transform.FindChild("record_" + count);
				if (recordTrans == null) {
					recordTrans = Sdk.Tools.Instantiate(visitGridClone, visitTable.transform, Vector3.zero, Vector3.one).transform;
				}

				recordTrans.name = "record_" + count;
				recordTrans.parent = visitTable.transform;
				recordTrans.localPosition = new Vector3(0, -120 * count, 0);
				recordTrans.localScale = Vector3.one;

				SetOperateRecord(recordTrans.GetChild(0), record);

				recordTrans.gameObject.SetActive(true);
				AddClick(recordTrans.gameObject);
				operateBtnList.Add(recordTrans.gameObject);
				count++;
			}
		}

		/// <summary>
		/// Expects the row template's child layout (head, name, sex, time, sign and record labels).
		/// Only helpWay 2 and 4 set the sign sprite and texts; the handler drops 1 and 3 before
		/// records reach this list.
		/// </summary>
		public void SetOperateRecord(Transform tm,AquariumOperateRecord record) {
			UITexture head = tm.FindChild("head_back_icon/head_tex").GetComponent<UITexture>();
			UILabel nameLab = tm.FindChild("name_label").GetComponent<UILabel>();
			UISprite sexSpr = tm.FindChild("sex_spr").GetComponent<UISprite>();
			UILabel timeLab = tm.FindChild("time_back_spr/time_label").GetComponent<UILabel>();
			UISprite signSpr = tm.FindChild("sign_spr").GetComponent<UISprite>();
			UILabel signLab = tm.FindChild("sign_spr/title_label").GetComponent<UILabel>();
			UILabel recordLab = tm.FindChild("record_label").GetComponent<UILabel>();

			FriendManage.DownloadFriendHead(record.headUrl, null, head, null, false);
			nameLab.text = MaskWordNew.MaskWork(record.nickName);
			GameTools.SetLabText_LimitW(nameLab, 160, 144);
			if (record.sex == 0) {
				sexSpr.spriteName = "by_lobby_rank_male2";
			}else{
				sexSpr.spriteName = "by_lobby_rank_female2";
			}
			timeLab.text = lastTimeDesc(record.giveTime);
			if (record.helpWay == 2) {	//鱼币
				signSpr.spriteName = "by_szx_lf_zll_zi";
				signLab.text = "生病鱼";
				recordLab.text = string.Format("好心的他获得了{0}鱼币奖励", record.addFishMoney);
			}else if (record.helpWay == 4) {	//鱼币
				signSpr.spriteName = "by_szx_lf_szl_zi";
				// A fish name sent with the record wins; otherwise the name comes from the fish
				// profile looked up by fishNum.
				if (record.fishName != null && !record.fishName.Equals(string.Empty)) {
					signLab.text = string.Format("{0}的奖励", record.fishName);
				}else{
					AQ_FishAttribute attri = AQ_FishProfiles.GetFishAttri(record.fishNum);
					if (attri != null) {
						signLab.text = string.Format("{0}的奖励", TextLib.GetText(attri.name_lib));
					}else{
						signLab.text = string.Format("{0}的奖励", record.fishName);
					}
				}
				recordLab.text = string.Format("损失了{0}鱼币", record.addFishMoney);
			}


		}

		//刷新来访玩家
		public void RefreshVisitorList() {
			if (visitorList.Count > 0) {
				visitor_notice_label.gameObject.SetActive(false);
			}else{
				visitor_notice_label.gameObject.SetActive(true);
			}
			
			for (int i = 0; i < visitorTrans.Length; i++) {
				if (i < visitorList.Count) {
					SetVisitorInfo(visitorTrans[i], visitorList[i]);
					visitorTrans[i].gameObject.SetActive(true);
				}else{
					visitorTrans[i].gameObject.SetActive(false);
				}
			}
		}

		public void SetVisitorInfo(Transform tm,AquariumVisitor visitor) {
			UITexture head = tm.FindChild("head_spr").GetComponent<UITexture>();
			UILabel nameLab = tm.FindChild("name_label").GetComponent<UILabel>();

			FriendManage.DownloadFriendHead(visitor.headUrl, null, head, null, false);
			nameLab.text = MaskWordNew.MaskWork(visitor.nickName);
			GameTools.SetLabText_LimitW(nameLab, 100, 94);
		}

		//刷新推荐好友
		public void RefreshFriendList() {
			for (int i = 0; i < friendTrans.Length; i++) {
				if (i < recommenlist.Count) {
					UI_Friend_SceondInfoUI.FriendObj2 fr = recommenlist[i];
					refreshFriendTrans(friendTrans[i], fr);
					friendTrans[i].gameObject.SetActive(true);
				}else{
					friendTrans[i].gameObject.SetActive(false);
				}
			}
		}

		public void refreshFriendTrans(Transform friendTrans, UI_Friend_SceondInfoUI.FriendObj2 friend) {
			UISprite head_bg_spr = friendTrans.GetChild(0).GetChild(0).FindChild("head_grid_spr").GetComponent<UISprite>();
			UITexture head_icon = friendTrans.GetChild(0).GetChild(0).FindChild("head_icon").GetComponent<UITexture>();
			UILabel name_label = friendTrans.GetChild(1).GetComponent<UILabel>();

			FriendManage.DownloadFriendHead(friend.headiconurl, null, head_icon, null, false);
			name_label.text = MaskWordNew.MaskWork(friend.nickName);
			GameTools.SetLabText_LimitW(name_label, 100, 94);
			if (friend.sex == 0) {
				head_bg_spr.spriteName = "by_szx_rqtj_face_bg_man";
			}else{
				head_bg_spr.spriteName = "by_szx_rqtj_face_bg_woman";
			}
		}

		/// <summary>
		/// Both times are treated as milliseconds, since their difference is divided by 1000, and
		/// each step truncates. Example: a difference of 7,500,000 ms gives 7500 s, 125 minutes,
		/// then 2 hours, so "2小时前"; 95 days gives 3 months with 30-day months. A time ahead of
		/// server time gives negative seconds and lands in the seconds branch.
		/// </summary>
		public string lastTimeDesc(long time) {
			long curSec = BY_GlobalData.GetServerTime();
			long logOutTime = (curSec - time)/1000;
			if (logOutTime < 60) {
				return string.Format("{0}秒前", logOutTime);
			}else{
				int minute = (int)(logOutTime/60);
				if (minute < 60) {
					return string.Format("{0}分钟前", minute);
				}else{
					int hour = minute/60;
					if (hour < 24) {
						return string.Format("{0}小时前", hour);
					}else{
						int day = hour/24;
						if (day < 30) {
							return string.Format("{0}天前", day);
						}else{
							int month = day/30;
							return string.Format("{0}个月前", month);
						}
					}
				}
			}
		}

		//点击
		protected override void OnClick(GameObject go) {
			if (go == close_btn.gameObject) {
				PlayUIOpenVClose(1, "HideUI");
			}else if (go == tab_visit_btn.gameObject) {
				SetCurTabBtn(0);
			}else if (go == tab_recommen_btn.gameObject) {
				if (BY_GlobalData.IsGuest()) {
					BY_AlertPanel.m_instance.Display("游客模式暂不开放好友推荐", string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
					return;
				}
				SetCurTabBtn(1);
			}else if (go == add_btn.gameObject) {
				// Stays blocked until a recommended-friend reply or the next ShowUI clears
				// IsReqAddFriend.
				if (IsReqAddFriend) {
					BY_AlertPanel.m_instance.Display("申请已发送", string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
					return;
				}
				IsReqAddFriend = true;
				AddAllRecommenFriend();	
			}else if (go == batch_btn.gameObject) {
				if (IsChangeBatch) {
					BY_AlertPanel.m_instance.Display("请求中...", string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
					return;
				}
				// Ten-second throttle: after a send at 100.0 s, a click at 105 s only shows the
				// alert and one at 110.1 s sends again.
				if (sendBatchTime > 0 && Time.realtimeSinceStartup - sendBatchTime < 10) {
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_356"), string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
					return;
				}
				sendBatchTime = Time.realtimeSinceStartup;
				SendMsg_Recommen(BY_CenterServerManage.m_iRunType);//获取推荐好友数据
			}else{
				// Rows are drawn in reverse, so with three records row 0 maps back to
				// operateRecordList[2].
				for (int i = 0; i < operateBtnList.Count; i++) {
					if (go == operateBtnList[i].gameObject) {
						enterAquariumTank(operateRecordList[operateRecordList.Count - 1 - i]);
						PlayUIOpenVClose(1, "HideUI");
						return;
					}
				}

				for (int i = 0; i < visitorTrans.Length; i++) {
					if (go == visitorTrans[i].gameObject) {
						enterAquariumTank(visitorList[i]);
						PlayUIOpenVClose(1, "HideUI");
						return;
					}
				}

				for (int i = 0; i < friendTrans.Length; i++) {
					if (go == friendTrans[i].gameObject) {
						enterAquariumTank(recommenlist[i]);
						PlayUIOpenVClose(1, "HideUI");
						return;
					}
				}
			}
		}

		/// <summary>
		/// Sends one friend application for each user in the static list; int.Parse throws if g_pid
		/// is not a whole number.
		/// </summary>
		public void AddAllRecommenFriend() {
			for (int i = 0; i < recommenlist.Count; i++) {
				UI_Friend_SceondInfoUI.FriendObj2 temp_obj = recommenlist[i];
				UI_Friend.SendMsg_ApplyAddFriend(temp_obj.userID, string.Empty, 0, int.Parse(BY_GlobalData.g_pid), true);
			}
		}

		/// <summary>
		/// Overwrites the shared static AQ_Friend.sendFriend before requesting that user's info and
		/// furniture; an open AQ_Friend panel is told to update.
		/// </summary>
		public void enterAquariumTank(AquariumOperateRecord record) {
			AQ_Friend.sendFriend.userID = record.userId;
			AQ_Friend.sendFriend.nickName = record.nickName;
			AQ_Friend.sendFriend.lv_vip = record.vipLv;
			AQ_Friend.sendFriend.friendType = record.friendType;
			AQ_Friend.sendFriend.headIconUrl = record.headUrl;
			AQ_Friend.sendFriend.sex = record.sex;
			AQ_Friend.sendFriend.lv = record.level;

			AQ_Friend.SendGetFriendInfo(AQ_Friend.sendFriend.userID);
			AQ_Friend.SendGetFriendFunitures(AQ_Friend.sendFriend.userID);
			if (AQ_Friend.self != null) {
				AQ_Friend.self.updateFriend(null);
			}
		}

		public void enterAquariumTank(AquariumVisitor visitor) {
			AQ_Friend.sendFriend.userID = visitor.userId;
			AQ_Friend.sendFriend.nickName = visitor.nickName;
			AQ_Friend.sendFriend.lv_vip = visitor.vipLv;
			AQ_Friend.sendFriend.friendType = visitor.friendType;
			AQ_Friend.sendFriend.headIconUrl = visitor.headUrl;
			AQ_Friend.sendFriend.sex = visitor.sex;
			AQ_Friend.sendFriend.lv = visitor.level;

			AQ_Friend.SendGetFriendInfo(AQ_Friend.sendFriend.userID);
			AQ_Friend.SendGetFriendFunitures(AQ_Friend.sendFriend.userID);
			if (AQ_Friend.self != null) {
				AQ_Friend.self.updateFriend(null);
			}
		}

		/// <summary>
		/// Same as the other overloads, except that a recommended friend is always marked
		/// Type_Recommend.
		/// </summary>
		public void enterAquariumTank(UI_Friend_SceondInfoUI.FriendObj2 friend) {
			AQ_Friend.sendFriend.userID = friend.userID;
			AQ_Friend.sendFriend.nickName = friend.nickName;
			AQ_Friend.sendFriend.lv_vip = friend.lv_vip;
			AQ_Friend.sendFriend.friendType = BYGameFriend.BYGameFriendType.Type_Recommend;
			AQ_Friend.sendFriend.headIconUrl = friend.headiconurl;
			AQ_Friend.sendFriend.sex = friend.sex;
			AQ_Friend.sendFriend.lv = friend.lv;

			AQ_Friend.SendGetFriendInfo(AQ_Friend.sendFriend.userID);
			AQ_Friend.SendGetFriendFunitures(AQ_Friend.sendFriend.userID);
			if (AQ_Friend.self != null) {
				AQ_Friend.self.updateFriend(null);
			}
		}

		/// <summary>
		/// Request bodies whose fields are laid out in declaration order: header first, then
		/// iRunType in the recommend request.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class sendGetVisitInfo {
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
		}

		[StructLayout(LayoutKind.Sequential)]
		public class sendGetRecommenInfo {
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int iRunType = 0;//跑马灯时为1
		}

		private static bool IsReqVisitInfo = false;
		private static bool IsReqAddFriend = false;
		private static bool IsChangeBatch = false;
		/// <summary>
		/// Sets the flag before sending message 171, and the flag stays set until the next ShowUI.
		/// </summary>
		public static void SendGetVisitInfo() {
			IsReqVisitInfo = true;
			CPrint.printString(TAG + "SendGetVisitInfo --- 获取水族箱-来访纪录");
			sendGetVisitInfo sendMsg = new sendGetVisitInfo();
			BY_LbHttpMsgReq.HttpSendMsg(171, sendMsg, true);
		}

		/// <summary>
		/// Parsing starts at byte 4 of the reply, and nothing is read once the panel is closed. The
		/// record count is an int; each record holds userId, a time in seconds, a 32-byte name, a
		/// 256-byte head URL, four bytes and helpWay, then extra fields: an int for helpWay 1 or 2;
		/// an int, a 32-byte name and an int for 4; nothing for 3. The visitor part follows the
		/// last record, so every record field must be read even for records that are dropped.
		/// </summary>
		public static void HandleInfoRes_Visit(byte[] pMsg) {
			Sdk.DataInputStream dis = new Sdk.DataInputStream(pMsg, 4);

			if (self == null) {
				return;
			}

			self.operateRecordList.Clear();
			int recordCount = dis.ReadInt();
			for (int i = 0; i < recordCount; i++) {
				AquariumOperateRecord record = new AquariumOperateRecord();
				record.userId = dis.ReadInt();
				// Seconds are scaled to milliseconds before the conversion, matching the
				// millisecond arithmetic in lastTimeDesc.
				record.giveTime = Sdk.Tools.JavaTimeToUnityTime(((long)dis.ReadInt())*1000);
				record.nickName = dis.ReadString(32);
				record.headUrl = dis.ReadString(256);
				record.sex = dis.ReadByte();
				record.vipLv = dis.ReadByte();
				record.level = dis.ReadByte();
				bool isFriend = dis.ReadByte() == 1 ? true : false;
				if (isFriend) {
					record.friendType = BYGameFriend.BYGameFriendType.Type_Friend;
				}else{
					record.friendType = BYGameFriend.BYGameFriendType.Type_Recommend;
				}
				record.helpWay = dis.ReadByte();
				if (record.helpWay == 1 || record.helpWay == 2) {
					record.addFishMoney = dis.ReadInt();
				}else if (record.helpWay == 4) {
					record.addFishMoney = dis.ReadInt();
					record.fishName = dis.ReadString(32);
					record.fishNum = dis.ReadInt();
				}
				// helpWay 1 and 3 records have already been read in full, keeping the stream
				// aligned, but are not listed.
				if (record.helpWay != 1 && record.helpWay != 3) {
					self.operateRecordList.Add(record);
				}
			}
			self.RefreshOperateRecordList();

			self.visitorList.Clear();
			// The visitor count is a single byte, so at most 255 visitors can arrive.
			recordCount = dis.ReadByte();
			for (int i = 0; i < recordCount; i++) {
				AquariumVisitor visitor = new AquariumVisitor();
				visitor.userId = dis.ReadInt();
				visitor.nickName = dis.ReadString(32);
				visitor.headUrl = dis.ReadString(256);
				visitor.sex = dis.ReadByte();
				visitor.vipLv = dis.ReadByte();
				visitor.level = dis.ReadByte();
				bool isFriend = dis.ReadByte() == 1 ? true : false;
				if (isFriend) {
					visitor.friendType = BYGameFriend.BYGameFriendType.Type_Friend;
				}else{
					visitor.friendType = BYGameFriend.BYGameFriendType.Type_Recommend;
				}
				self.visitorList.Add(visitor);
			}
			self.RefreshVisitorList();
		}

		/// <summary>
		/// IsChangeBatch stays set until the reply handler clears it, which blocks the batch button
		/// meanwhile.
		/// </summary>
		public static void SendMsg_Recommen(int iRunType) {
			IsChangeBatch = true;
			CPrint.printString("SendMsg_Recommen aq");
			sendGetRecommenInfo data = new sendGetRecommenInfo();
			data.iRunType = iRunType;
			BY_LbHttpMsgReq.HttpSendMsg(172, data, true);
		}

		/// <summary>
		/// The result header and then each of mCount friend entries are read one after another
		/// through the shared offset. The static list is replaced only when iResult is 0, and it is
		/// filled even while the panel is closed; both flags are cleared whatever the result, so
		/// the add and batch buttons work again.
		/// </summary>
		public static void HandleInfoResRecommed(byte[] pMsg) {
			int offset = 0;
			UI_Friend_SceondInfoUI.Msg_result data = PokerUtil.XConvert.ToObject<UI_Friend_SceondInfoUI.Msg_result>(pMsg, ref offset);
			if (data.iResult == 0) {
				recommenlist.Clear();
				for (int i = 0; i < data.mCount; i++) {
					UI_Friend_SceondInfoUI.FriendObj2 x = PokerUtil.XConvert.ToObject<UI_Friend_SceondInfoUI.FriendObj2>(pMsg, ref offset);

					BYGameFriend friend = new BYGameFriend();
					if (friend.nickName != null) {
						friend.nickName = MaskWordNew.MaskWork(friend.nickName);
					}
					friend.userID = x.userID;
					recommenlist.Add(x);
				}
				if (self != null) {
					self.RefreshFriendList();
				}
			}
			IsReqAddFriend = false;
			IsChangeBatch = false;
		}

		//水族箱来访纪录
		public class AquariumOperateRecord {
			public int userId;
			public string nickName;	//昵称
			public int sex;			//性别 0：男 1：女
			public int vipLv;		//vip等级
			public int level;		//普通等级
			public string headUrl;	//头像
			public BYGameFriend.BYGameFriendType friendType;
			public long giveTime;		//操作时间
			public int helpWay;			//1.离线经验 2.离线鱼币 3.喂鱼 4.获得大鱼提成
			public int addFishMoney;	//离线鱼币
			public string fishName;		//鱼种类,离线鱼币且鱼种类相同则合并显示
			public int fishNum;
		}

		//水族箱来访玩家
		public class AquariumVisitor {
			public int userId;
			public string nickName;	//昵称
			public int sex;			//性别 0：男 1：女
			public int vipLv;		//vip等级
			public int level;		//普通等级
			public string headUrl;	//头像
			public BYGameFriend.BYGameFriendType friendType;
		}
	}
}
