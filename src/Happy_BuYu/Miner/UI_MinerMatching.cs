/*
 * Waiting room for a two-player double-mode match. Awake builds the background, creates the
 * BY_MinerDoubleNet object and prepares storage for two seats. ShowUI resets the counters, puts
 * the player's own head in seat 0, sends the join request unless told not to, and shows the exit
 * button only after 30 seconds. Update counts the wait time and raises a single exit alert when
 * the socket drops. Public methods place the opponent, count ready players and clear a departed
 * opponent, with idArr mirroring the user id in each seat and isMatchOver and AllowClick gating
 * exits.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using PokerUtil;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Miner {
	public class UI_MinerMatching : BY_BasePanel {
		private const string TAG = "UI_MinerMatching ";
		
		public static UI_MinerMatching self;
		/*=============expose start======================*/ 
		// 返回按钮
		public UIButton btn_Exit;
		// 显示准备好的人数
		public UILabel lab_PeopleCount, lab_waitTime; 	
		public UISprite spr_Waiting;	
		/*=============expose end======================*/
		
		/*=============attribute start======================*/ 
		// 准备好的人数
		public int beReadyPeopleCount;
		// 等待时间 
		public float waitTime;	
		public GameObject clone_Head;
		public Transform trans_HeadRoot;
		public List<GameObject> list_Head;
		public bool AllowClick;
		/// <summary>
		/// Two entries, one per seat, holding the user id shown in that seat's head.
		/// </summary>
		public int[] idArr;
		/// <summary>
		/// Set when an opponent is placed and cleared 15 seconds later by SetMatfchOver, or earlier
		/// by RemoveDisconnectHead; while set, clicks are ignored.
		/// </summary>
		public bool isMatchOver;
		
		bool isFlag;// 用来标记断网后是否执行过一次退出方法
		
		/*====================Unity callback func start=====================================*/
		
		public override void Awake() {
			self = this;
			base.Awake();
			list_Head = new List<GameObject>();
			idArr = new int[2];
			
			clone_Head = transform.FindChild("Clone/Head").gameObject;
			trans_HeadRoot = transform.FindChild("trans_HeadParent");			
			LoadMap();
			
			// The network component is placed on a separate new GameObject;
			// BY_MinerDoubleNet.DestroyUI is called on exit.
			GameObject go = new GameObject("MinerDoubleNet");
			go.AddComponent<BY_MinerDoubleNet>();

            // 设置右侧
            GameTools.SetRightCloseBtnPos(transform, btn_Exit, 0);
		}
		
		protected override void OnClick(GameObject go) {
			Debug.Log("UI_MinerMatching OnClick() go = " + go.name);
			
			// Exit clicks only count once the 30-second delay has passed and no match result is
			// pending.
			if (isMatchOver || !AllowClick) {
				return;
			}
			
			if (go == btn_Exit.gameObject) {
				ExceptionExit();
			}
		}
		
		public override void HideUI() {
			base.HideUI();
			isMatchOver = false;
			ShowHideUI();
			
			// Cancels the 30-second exit-button timer so it cannot fire after the panel is hidden.
			CancelInvoke("ShowExitButton");
		}
		
		public override void DestroyUI () {
			base.DestroyUI();
			list_Head.Clear();
			self = null;
			isMatchOver = false;
			ShowHideUI();
		}
		
		void ShowExitButton() {
			btn_Exit.gameObject.SetActive(true);
			AllowClick = true;
		}
		
		public override void ShowUI(object objEx) {
			beReadyPeopleCount = 0;
			waitTime = 0;
			btn_Exit.gameObject.SetActive(false);
			InitHead();
			UI_LbBg.self.gameObject.SetActive(false);
			UI_Lb_Top.self.HideUI();
			
			lab_waitTime.text = Mathf.CeilToInt(waitTime).ToString();
			
			AllowClick = false;
			base.ShowUI(objEx);
			// A null argument or true sends the join request; false shows the room without a new
			// request, and a non-bool argument fails the cast.
			if (objEx == null || (bool)objEx ) {
				BY_MinerDoubleNet.SendJoinRequest();
			}
			
			// Exit stays hidden and blocked for 30 seconds; ShowExitButton then enables both.
			Invoke("ShowExitButton", 30);
		}
		
		void ShowHideUI() {
			UI_Lb_Top.self.ShowUI(false);
			UI_LbBg.self.gameObject.SetActive(true);
		}
		
		void InitHead () {
			// Heads are created only once per instance and reused on later shows; DestroyUI clears
			// the list.
			if (list_Head.Count <= 0) {
				for (int i = 0; i < 2; i++) {
					Vector3 pos = Vector3.zero;
					// Seat 0 sits at x -160 and seat 1 at x 160.
					pos.x = -160 + i*320;
					GameObject head = Sdk.Tools.Instantiate(clone_Head, trans_HeadRoot, pos, Vector3.one);
					head.name = "Head_"+i;
					list_Head.Add(head);
				}
			}

			SetHead();
		}
		
		void SetHead () {
			Texture myTex;
			// A role head still using the default texture name is replaced by the shared mail-head
			// texture.
			if (UI_Lb_Top.self.tex_RoleHead.mainTexture.name.Equals("by_lobby_head_")) {
				myTex = (Texture)PokerCommon.Util.AssetUtil.GetAsset(0, "Common/texture/by_mail_head", true);
			} else {
				myTex = UI_Lb_Top.self.tex_RoleHead.mainTexture;
			}
			UITexture m_tex = list_Head[0].transform.FindChild("tex_head").GetComponent<UITexture>();
			m_tex.mainTexture = myTex;
			m_tex.gameObject.SetActive(true);
			idArr[0] = BY_GlobalData.m_iUserId;
			
			m_tex = list_Head[1].transform.FindChild("tex_head").GetComponent<UITexture>();
			// Seat 1 is emptied until an opponent arrives.
			m_tex.mainTexture = null;
			m_tex.gameObject.SetActive(true);
		}
		
		void Update () {
			// isFlag stops both the timer and the connection check once the disconnect alert has
			// been shown, so the alert appears only once.
			if (isFlag) return;
			waitTime += Time.deltaTime;
			// The label rounds up: 2.3 seconds of waiting shows 3.
			lab_waitTime.text = Mathf.CeilToInt(waitTime).ToString();

			if (BY_MinerDoubleNet.self != null) {
				if (!BY_MinerDoubleNet.self.socketClient.IsConnect()) {
                    isFlag = true;
					// Both alert callbacks lead to ExceptionExit, so any answer leaves the waiting
					// room.
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_004"), null, new MessageCallBack(ExceptionExit), false, null, 0, new MessageCallBack(ExceptionExit), 0, BY_AlertPanel.ShowType.type_Common);
					return;
				}
			}
		}
		
		/// <summary>
		/// Tears down this panel and the network object, leaves the mode with code 0, opens UI g219
		/// and stops the mode-select invokes.
		/// </summary>
		void ExceptionExit () {
			GlobalVO.UIManager.DestroyUI(Num);
			BY_MinerDoubleNet.DestroyUI();
			BY_MinerGame.ModeExitShowUI(0);
			UIManager.OpenUI(UINum.g219);
			UI_MinerModeSelect.CloseInvoke();
		}
		
		/// <summary>
		/// Same teardown as ExceptionExit but without opening g219 or closing the mode-select
		/// invokes.
		/// </summary>
		void Net () {
			GlobalVO.UIManager.DestroyUI(Num);
			BY_MinerDoubleNet.DestroyUI();
			BY_MinerGame.ModeExitShowUI(0);
		}
		/// <summary> 按下手机返回键 </summary>
		public void PhysicalKeyReturn(){
			// The back key only checks AllowClick, not isMatchOver as OnClick does.
			if (AllowClick) {
				ExceptionExit();
			}
		}
		
		public void MatchingSetPlayerHead(string[] playerInfoArr) {
			isMatchOver = true;
			// Fields read: [0] user id, [2] head URL, [3] seat index; [1] is not used.
			int id = int.Parse(playerInfoArr[0]);
			string url = playerInfoArr[2];
			int seatIndex = int.Parse(playerInfoArr[3]);
			
			// If the opponent takes seat 0, the player's own texture and id move to seat 1 and the
			// opponent's head is downloaded into the cleared seat 0.
			if (seatIndex == 0) {
				UITexture m_tex = list_Head[seatIndex].transform.FindChild("tex_head").GetComponent<UITexture>();
				UITexture m_tex2 = list_Head[1].transform.FindChild("tex_head").GetComponent<UITexture>();
				m_tex2.mainTexture = m_tex.mainTexture;
				m_tex2.gameObject.SetActive(true);
				idArr[1] = BY_GlobalData.m_iUserId;
				idArr[0] = id;
				
				m_tex.mainTexture = null;
				FriendManage.DownloadFriendHead(url, null, m_tex, null, true);
			} else {
				UITexture m_tex = list_Head[seatIndex].transform.FindChild("tex_head").GetComponent<UITexture>();
				m_tex.gameObject.SetActive(true);
				FriendManage.DownloadFriendHead(url, null, m_tex, null, true);
				
				idArr[1] = id;
			}
			
			// Each call restarts the 15-second window after which isMatchOver is cleared.
			CancelInvoke("SetMatfchOver");
			Invoke("SetMatfchOver", 15);
			
		}
		/// <summary> 匹配结束 </summary>
		public void SetMatfchOver () {
			isMatchOver = false;
			if (BY_MinerDoubleNet.self != null) {
				// When the window ends with the socket down, alert_004 is posted as an inside
				// message.
				if (!BY_MinerDoubleNet.self.socketClient.IsConnect()) {
					PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206",TextLib.GetText("alert_004"));
				}
			}
		}
		
		public void RemoveDisconnectHead () {
			for (int i = 0; i < idArr.Length; i++) {
				// Clears the first seat whose id is not the player's. Example: idArr {me, opp}
				// skips index 0, then SetHead restores the heads and index 1 becomes 0, giving
				// {me, 0}, and the wait timer restarts from 0.
				if (idArr[i] != BY_GlobalData.m_iUserId && (list_Head != null && list_Head.Count > 0) == true) {
					SetHead();
					isMatchOver = false;
					
					waitTime = 0;
					idArr[i] = 0;
					break;
				}
			}
		}

		/// <summary> 增加一个等待人数 </summary>
		public void AddBeReadyPeople() {
			beReadyPeopleCount ++;
			// The label shows the count over a fixed total of two players.
			lab_PeopleCount.text = beReadyPeopleCount + "/2";
		}
		
		void LoadMap () {
			// Example: a screen width of 960 gives 0.8; a background x scale of 1 becomes 0.8 and
			// is raised to the 1.04 minimum, while 1500 would give 1.25.
			float scale = BY_GlobalData.w_Screen/1200f;
			
			GameObject go_Bg = Sdk.Tools.makeInstance("BY/GoldenMiner/pref/DY_BG_1");
			// The background is moved to layer 15 along with all its children.
			Sdk.Tools.setLayerRecursively(go_Bg, 15);
			go_Bg.transform.parent = this.transform;
			
			Transform bgT = go_Bg.transform.FindChild("BG");
			Vector3 s = bgT.localScale;
			s.x *= scale;
            if (s.x < 1.04f) {
              s.x = 1.04f;
            }
			bgT.localScale = s;
			
            GameObject go2 = Sdk.Tools.makeInstance("BY/GoldenMiner/pref/KG_CJ");
			go2.transform.parent = transform;
		}
		
		void LabReadMoreFormLib () {
			// The waiting sprite is only changed when the inherited isReadFromLib flag is set.
			if (isReadFromLib == false)
				return;
			
			GameTools.SetPicUISprite(spr_Waiting, "by_zzl_ddz");
		}
	}
}
