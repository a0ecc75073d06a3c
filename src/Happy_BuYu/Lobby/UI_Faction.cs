/*
 * Drives the club lobby panel. ShowUI takes an int array describing the player's club, hides the
 * other lobby panels, sends the club search, rank, group-info and member-list requests, and lays
 * out the buttons by the player's position. OnClick sends each button to a sub-panel or to a
 * static SendMsg_ method. The static Handle methods parse the server replies, update the shared
 * BY_GlobalData.club_Self, and update this panel through the static self only while it exists and
 * is active. A chain of Invoke calls scrolls randomly picked texts across a strip, and Close or
 * ExitClubUI bring back the rest of the lobby.
 */
namespace Happy_BuYu.Lobby
{
	using Happy_BuYu;
	using Happy_BuYu.Game;
	using Happy_BuYu.GlobalVO;
	using Happy_BuYu.UITool;
	using Happy_BuYus.Util;
	using PokerCommon.Model.Msg;
	using PokerCommon.Util;
	using Sdk;
	using System;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using UnityEngine;

	/// <summary>
	/// The panel is reachable through the static self from the start of Awake until DestroyUI, so
	/// the static handlers can update it only during that span.
	/// </summary>
	public class UI_Faction : BY_BasePanel
	{
		private const string TAG = "UI_Faction ";
		public static string qqGroupOpenId;
		private const string pfbName = "UI_Faction";
		private static string qqGroupKey;
		public static string qqGroupName;
		/// <summary>
		/// isNoQQGroup and isNoJoin start true in the static constructor. CallBackGroupInfo and
		/// SetGroupButton read them to choose between creating, binding and joining a group.
		/// </summary>
		public static bool isNoQQGroup;
		public static bool isNoJoin;
		public static bool isShareZone;
		/// <summary>
		/// Set in Awake and cleared in DestroyUI. Every static handler checks it for null before
		/// touching the panel.
		/// </summary>
		public new static UI_Faction self;
		public UIButton btn_close;
		public UIButton btn_audit;
		public UIButton btn_getwelfare;
		public UIButton btn_member;
		public UIButton btn_rank;
		public UIButton btn_Invite;
		public UILabel lab_Rank;
		public UILabel lab_Rank2;
		public UILabel lab_Rank3;
		public UIButton btn_chat;
		public UIPanel panel_Invite;
		public UIButton btn_InviteClose;
		public UIButton btn_InviteOK;
		public UIInput IDInput;
		public UIButton btn_Task;
		public UIButton btn_Fish;
		public UIButton btn_jianqun;
		public UISprite spr_qunIcon;
		public UISprite spr_JQfront;
		public UIButton btn_BuYu;
		public UIButton spr_rank;
		public UIButton btn_Running;
		/// <summary>
		/// Texts for the scrolling strip. AddRunningPackLlightToList picks one at random on each
		/// call, so StartRunningPackLlight refuses to start when the list is null or empty.
		/// </summary>
		public List<string> runningPackLlightInfoArr = new List<string>();
		public UILabel lab_Invite;
		public UISprite tf_top;
		public UILabel lab_ClubName;
		public UILabel lab_ClubID;
		public UILabel lab_MemberCount;
		public UILabel lab_b_viplv_R;
		public UILabel runningPackLlight_lab;
		/// <summary>
		/// Parent object of the strip labels, taken from runningPackLlight_lab in ShowUI. HideBg
		/// and AddRunningPackLlightToList toggle it, so ShowUI has to run before the strip starts.
		/// </summary>
		private UnityEngine.GameObject runningPackLlight_o;
		public UnityEngine.Transform runningPackLlight_tm;
		public UISprite spr_lv;
		public UIButton btn_UpLv;
		public UIButton btn_huoyue;
		public UIPanel Panel_secondUI;
		public UIButton cancel_btn;
		public UIButton confirm_btn;
		public UIButton cancel2_btn;
		public UILabel lab_before;
		public UILabel lab_up;
		public UILabel lab_UpCost;
		public UILabel lab_huoyue;
		public UILabel lab_Message;
		public UISprite spr_Taskpoint;
		public UIButton btn_extend;
		public UIButton btn_Share;

		/// <summary>
		/// Set from element 0 of the ShowUI array. Converted to text, it is the group id passed to
		/// the group modules.
		/// </summary>
		public static int clubID;

		private int myContribution;

		/// <summary>
		/// Set from element 2 of the ShowUI array. Values 1 and 2 get the management layout in
		/// SetButtonPosition, and only 2 may create or bind a group in CallBackGroupInfo.
		/// </summary>
		public static int position;

		public static int clubRank;

		public static string name_Admin;

		/// <summary>
		/// Start position of each new strip label. Together with stopX and the 2-unit step in
		/// MoveRunningPackLlight, it fixes how far a label travels.
		/// </summary>
		private Vector3 runningPackLlight_labPos = new Vector3(250, -50, 0);

		/// <summary>
		/// A label is removed once its x plus its printed width drops below this value.
		/// </summary>
		private float stopX = -362;

		/// <summary>
		/// runningPackLlightLabList and runningPackLlightWList are kept index-aligned.
		/// AddRunningPackLlightToList appends to both, and MoveRunningPackLlight removes index 0
		/// from both.
		/// </summary>
		private List<UILabel> runningPackLlightLabList = new List<UILabel>();

		private List<float> runningPackLlightWList = new List<float>();

		/// <summary>
		/// Element 3 of the ShowUI array. When it is 1, every search reply that arrives while the
		/// panel is active opens the red packet panel.
		/// </summary>
		public static int isNeedPacket;

		public static bool isFromClub;

		public List<string> memberName = new List<string>();

		/// <summary>
		/// Filled by SetUpLvUI. curmemberCout is the current limit sent in the upgrade request;
		/// nextMaxCount and upCost are the tier's new limit and price, which the upgrade reply
		/// applies.
		/// </summary>
		private int upCost;

		private int curmemberCout;

		private int nextMaxCount;

		/// <summary>
		/// Reset in ShowUI and set in CallBackGroupInfo when the bind call starts from the group
		/// button.
		/// </summary>
		public static bool isFromJionBtn;

		/// <summary>
		/// Server times taken in ShowUI and on leaving the panel. Their difference divided by 1000
		/// is the value SendMsg_OpenUI reports.
		/// </summary>
		public static long openUITime;
		public static long closeUITime;
		public static long openTime_Befor;
		/// <summary>
		/// upmemberCount of the last tier from FactionData.GetAllClubUpLvInfo, set in ShowUI. The
		/// upgrade button refuses once club_Self.maxCount reaches it.
		/// </summary>
		public int maxUpCount;

		/// <summary>
		/// Lock flags indexed like the BTN_MODE_ constants and btnArr_Mode. By default only the
		/// fish button, index 3, is locked.
		/// </summary>
		public bool[] modeLockState = new bool[] { false, false, false, true };

		private const int BTN_MODE_MEMBER = 0;

		private const int BTN_MODE_RANK = 1;

		private const int BTN_MODE_TASK = 2;

		private const int BTN_MODE_FISH = 3;

		/// <summary>
		/// While this is true, OnClick ignores every click. ShowUI sets it and SetSendFalse clears
		/// it.
		/// </summary>
		public static bool isSending;

		/// <summary>
		/// Filled in ShowUI in BTN_MODE_ order before SetModeLockState walks it.
		/// </summary>
		private UIButton[] btnArr_Mode = new UIButton[4];

		private List<UIButton> btnArr = new List<UIButton>();

		/// <summary>
		/// Limits the red packet alert in HandleInfoRes to once per opening; ShowUI resets it to
		/// true.
		/// </summary>
		private bool isFrist = true;

		public UISprite spr_chat_point;

		private UnityEngine.Transform tm_top;
		private UnityEngine.Transform tm_bottom;
		private UnityEngine.Transform tm_tex_bg;
		private UnityEngine.Transform tm_top_lab_ClubID;
		private UnityEngine.Transform tm_top_lab_MemberCount;
		private BY_LbPlayerNode lobbyPlayerNode;

		public UI_Faction()
		{
		}

		static UI_Faction()
		{
			qqGroupOpenId = string.Empty;
			qqGroupKey = string.Empty;
			qqGroupName = string.Empty;
			isNoQQGroup = true;
			isNoJoin = true;
		}

		/// <summary>
		/// Registers self before base.Awake, then sets the fixed label texts and title sprites and
		/// adapts the layout. On iPad the top and bottom bars and the club ID and member count
		/// labels are repositioned and the background is stretched. Elsewhere the close and share
		/// buttons are pinned to the right edge in slots 0 and 1.
		/// </summary>
		public override void Awake()
		{
			self = this;
			base.Awake();
			lab_Invite.text = TextLib.GetText("alert_533");
			IDInput.transform.FindChild("Label").GetComponent<UILabel>().text = TextLib.GetText("alert_386");
			GameTools.SetPicUISprite(btn_member.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_lobby_btn_xx_title", true);
			GameTools.SetPicUISprite(btn_rank.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_lobby_btn_phb_title2", true);
			GameTools.SetPicUISprite(btn_Task.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_lobby_btn_rw_title", true);
			GameTools.SetPicUISprite(btn_Fish.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_lobby_btn_yc_title", true);
			GameTools.SetPicUISprite(btn_Invite.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_lobby_btn_yq", true);
			GameTools.SetPicUISprite(btn_audit.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_lobby_btn_gl", true);
			GameTools.SetPicUISprite(btn_chat.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_lobby_btn_lyb", true);
			GameTools.SetPicUISprite(btn_getwelfare.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_btn_qhb_title", true);
			GameTools.SetPicUISprite(spr_rank.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_lobby_pm", true);
			GameTools.SetPicUISprite(tf_top.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_lobby_title", true);
			GameTools.SetPicUISprite(btn_InviteOK.transform.FindChild("spr_front").GetComponent<UISprite>(), "zs_ui_queding", true);
			GameTools.SetPicUISprite(spr_JQfront, "by_jlb_ksjq_word", false);
			GameTools.SetPicUISprite(btn_BuYu.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_xm_jryc", true);
			GameTools.SetPicUISprite(btn_extend.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_tuiguang", true);
			if (BY_GlobalData.isIPad)
			{
				UnityEngine.Transform transform = base.transform.parent;
				tm_top = base.transform.FindChild("btn_top");
				tm_bottom = base.transform.FindChild("btn_di");
				tm_top_lab_ClubID = base.transform.FindChild("lab_ClubID");
				tm_top_lab_MemberCount = base.transform.FindChild("lab_MemberCount");
				tm_tex_bg = base.transform.FindChild("Texture");
			
				GameTools.SetIPadPosY(tm_top, 0f, 0);
				GameTools.SetIPadPosY(tm_bottom, 0f, 0);
				GameTools.SetIPadPosY(tm_top_lab_ClubID, 0f, 0);
				GameTools.SetIPadPosY(tm_top_lab_MemberCount, 0f, 0);
				GameTools.SetIPadScaleY(tm_tex_bg);

			}
			else
			{
				GameTools.SetRightCloseBtnPos(base.transform, btn_close, 0);
				GameTools.SetRightCloseBtnPos(base.transform, btn_Share, 1);
			}
			// The iOS audit build hides the task and fish buttons and moves the member and rank
			// button groups to x -200 and 200, keeping their y.
			if (BY_GlobalData.IsIosAuditVer())
			{
				btn_member.transform.parent.localPosition = Tools.GetVector3(-200f, btn_member.transform.parent.localPosition.y, 0f);
				btn_rank.transform.parent.localPosition = Tools.GetVector3(200f, btn_rank.transform.parent.localPosition.y, 0f);
				btn_Task.gameObject.SetActive(false);
				btn_Fish.gameObject.SetActive(false);
			}
		}

		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// Dispatches on the clicked GameObject. Each branch either opens another panel through
		/// UIManager, toggles a sub-panel here, or calls a static SendMsg_ method whose reply
		/// arrives in a Handle method.
		/// </summary>
		protected override void OnClick(UnityEngine.GameObject go)
		{
			CPrint.printString(string.Concat(new object[] { "UI_Faction OnClick() go=", go.name, ",isSending=", isSending }));
			if (!isSending)
			{
				// The close button restores the lobby panels first, then plays the close animation
				// with mode 1.
				if (go == btn_close.gameObject)
				{
					ExitClubUI();
					PlayUIOpenVClose(1, "Close");
				}
				else if (go == btn_audit.gameObject)
				{
					UIManager.OpenUI(UI_Id.UIId_FactionAudit, null, 0f, 0f);
				}
				else if (go == btn_getwelfare.gameObject)
				{
					UIManager.OpenUI(UI_Id.UIId_FactionRedPacket, null, 0f, 0f);
				}
				else if (go == btn_member.gameObject)
				{
					UIManager.OpenUI(UI_Id.UIId_FactionMember, null, 0f, 0f);
				}
				else if ((go == btn_rank.gameObject) || (go == spr_rank.gameObject))
				{
					UIManager.OpenUI(UI_Id.UIId_FactionRank, null, 0f, 0f);
				}
				else if (go == btn_Task.gameObject)
				{
					UIManager.OpenUI(UI_Id.UIId_FactionDice, null, 0f, 0f);
				}
				else if (go == btn_Fish.gameObject)
				{
					// The fish button opens nothing; it only shows an inside message.
					InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
				}
				else if (go == btn_jianqun.gameObject)
				{
					CPrint.printString("UI_Faction OpenID = " + BY_GlobalData.g_openId);
					CallBackGroupInfo();
				}
				else if (go == btn_chat.gameObject)
				{
					UIManager.OpenUI(UI_Id.UIId_FactionChat, null, 0f, 0f);
				}
				else if (go == btn_Invite.gameObject)
				{
					// Clearing the input each time the invite panel opens keeps an ID typed in an
					// earlier opening from being sent.
					panel_Invite.gameObject.SetActive(true);
					IDInput.value = string.Empty;
				}
				else if (go == btn_InviteClose.gameObject)
				{
					panel_Invite.gameObject.SetActive(false);
				}
				else if (go == btn_InviteOK.gameObject)
				{
					// Empty input and non-numeric input get different alerts; only all-digit input
					// reaches the platform check.
					if (string.IsNullOrEmpty(IDInput.value))
                                        {

                                                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_386"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
					}
					else if (Tools.checkAllNumber(IDInput.value))
					{
						string s = IDInput.value;
						// Input that fails IsSameServerPlatform returns without sending a request.
						// Input that passes is shortened by GetRemoveFirstTwoIdStr before parsing.
						if (BY_GlobalData.IsSameServerPlatform(s, 0, true))
						{
							s = BY_GlobalData.GetRemoveFirstTwoIdStr(s);
						}
						else
						{
							return;
						}
						// The text is parsed as a long and then narrowed to int for the request;
						// for example "34567" becomes 34567.
						SendMsg_Invite((int)long.Parse(s));
					}
                                        else
                                        {

                                                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_377"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                                        }
				}
				else if (go == btn_Running.gameObject)
				{
					UIManager.OpenUI(UI_Id.UIId_FactionRankGS, null, 0f, 0f);
				}
				else if (go == btn_BuYu.gameObject)
				{
					// Function "203" must be open, otherwise the click does nothing.
					if (!FunctionControl.GetFunctionIsOpen("203", true))
					{
						return;
					}
					// Before leaving for a room, the same bookkeeping as Close runs. For example,
					// opened at 10000 and left at 73500 gives (int)63500 / 1000 = 63.
					UI_Lb_Bottom.self.SetFactionRedPocket(UI_FactionRedPacket.CheckHavePacket());
					UI_FactionAudit.CheckApplyTag();
					closeUITime = BY_GlobalData.GetServerTime();
					SendMsg_OpenUI((int)(closeUITime - openUITime) / 1000);
					BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 0x84, "UI_Faction " + TextLib.GetText("alert_242"));
					BY_LbChooseScenePanel.self.GotoRoom_GoPlay(true);
				}
				else if (go == btn_UpLv.gameObject)
				{
					// Once the limit has reached the last tier's count, a fixed alert shows
					// instead of the upgrade panel.
					if (BY_GlobalData.club_Self.maxCount >= maxUpCount)
					{
						BY_AlertPanel.m_instance.Display("俱乐部可提升人数已达到最大上限", null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
						return;
					}
					SetUpLvUI();
					Panel_secondUI.gameObject.SetActive(true);
				}
				else if (go == btn_huoyue.gameObject)
				{
					UIManager.OpenUI(UI_Id.UIId_DayTask, null, 0f, 0f);
				}
				else if (go == cancel_btn.gameObject)
				{
					Panel_secondUI.gameObject.SetActive(false);
				}
				else if (go == confirm_btn.gameObject)
				{
					// If the coupon balance is below upCost, the alert offers the buy flow through
					// CallBack_AlertBuyCoupon. Otherwise the current limit, not the target limit,
					// is sent.
					if (lobbyPlayerNode.coupon < upCost)
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_071"), null, new MessageCallBack(CallBack_AlertBuyCoupon), false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
						return;
					}
					SendMsg_UpLv(curmemberCout);
				}
				else if (go == this.btn_extend.gameObject)
				{
					// Pushes are counted on club_Self.extendNum and capped by
					// FactionData.extendMaxNum.
					if (BY_GlobalData.club_Self.extendNum >= FactionData.extendMaxNum)
					{
						string tips_extendMax = "今日推广次数已用完";
						BY_AlertPanel.m_instance.Display(tips_extendMax, null, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
						return;
					}
					// The price is indexed by the number of pushes already used; for example,
					// extendNum 1 reads extendPrices[1]. A positive price goes through a confirm
					// alert that calls confirmClubExtend; a zero price sends at once.
					int cost = FactionData.extendPrices[BY_GlobalData.club_Self.extendNum];
					if (cost > 0)
					{
						string tips_extend = String.Format(TextLib.GetText("alert_832"), cost, BY_GlobalData.club_Self.extendNum, FactionData.extendMaxNum);
						BY_AlertPanel.m_instance.Display(tips_extend, TextLib.GetText("alert_001"), new MessageCallBack(this.confirmClubExtend), true, null, 10, null, true, BY_AlertPanel.ShowType.type_Common);
					}
					else
					{
						SendMsg_PushExtend();
					}
				}
				else if (go == this.btn_Share.gameObject)
				{
					// Sharing is refused with an alert when GameSet.shareOpen is 0. Otherwise the
					// share panel opens with the single argument 16.
					if (GameSet.shareOpen == 0)
					{
						BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_814"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
						return;
					}
					CPrint.printString("UI_Faction name_Admin : " + BY_GlobalData.club_Self.name_Admin);

					UIManager.OpenUI(UI_Id.UIId_GameShare, new int[] { 16 }, 0f, 0f);
				}
			}
		}

		/// <summary>
		/// Confirm callback of the priced push alert; it sends the same request as a free push.
		/// </summary>
		public void confirmClubExtend()
		{
			SendMsg_PushExtend();
		}

		/// <summary>
		/// Looks up the tier for the current limit and copies its new member count and price into
		/// both the labels and nextMaxCount and upCost. The confirm click and the upgrade reply
		/// read those fields later, so this must run before the second panel is confirmed.
		/// </summary>
		public void SetUpLvUI()
		{
			curmemberCout = BY_GlobalData.club_Self.maxCount;
			lab_before.text = curmemberCout.ToString();
			ClubUpLvInfo info = FactionData.GetUpLvData(curmemberCout);
			nextMaxCount = info.upmemberCount;
			lab_up.text = nextMaxCount.ToString();
			lab_UpCost.text = info.costCount.ToString();
			upCost = info.costCount;
			lab_Message.text = TextLib.GetText("alert_665", new object[] { upCost });
		}

		/// <summary>
		/// Opens the pay panel with "103" and closes the upgrade panel so it is not left open
		/// behind the payment.
		/// </summary>
		private void CallBack_AlertBuyCoupon()
		{
			UI_Pay.OpenUI("103", null);
			Panel_secondUI.gameObject.SetActive(false);
		}

		private void CallBack_Packet()
		{
			UIManager.OpenUI(UI_Id.UIId_FactionRedPacket, null, 0f, 0f);
		}

		/// <summary>
		/// Picks the group action by position and g_pid. With position 2, pid "2" creates a group
		/// through WXModule when isNoQQGroup is true and joins otherwise. With position 2, pid "1"
		/// binds through QQModule, setting isFromJionBtn, or joins with the stored groupOpenKey.
		/// Other positions can only join, and any other pid does nothing.
		/// </summary>
		public void CallBackGroupInfo()
		{
			if (position == 2)
			{
				if (BY_GlobalData.g_pid == (string.Empty + 2))
				{
					if (isNoQQGroup)
					{
						WXModule.WGCreateWXGroup(string.Empty + clubID, "猎鱼——" + BY_GlobalData.club_Self.name_Club, lobbyPlayerNode.m_szNickName);
					}
					else
					{
						WXModule.WGJoinWXGroup(string.Empty + clubID, lobbyPlayerNode.m_szNickName);
					}
				}
				else if (BY_GlobalData.g_pid == (string.Empty + 1))
				{
					if (isNoQQGroup)
					{
						isFromJionBtn = true;
						QQModule.WGBindQQGroup(string.Empty + clubID, BY_GlobalData.club_Self.name_Club, BY_GlobalData.g_openId);
					}
					else
					{
						QQModule.WGJoinQQGroup(BY_GlobalData.club_Self.groupOpenKey);
					}
				}
			}
			else if (BY_GlobalData.g_pid == (string.Empty + 2))
			{
				WXModule.WGJoinWXGroup(string.Empty + clubID, lobbyPlayerNode.m_szNickName);
			}
			else if (BY_GlobalData.g_pid == (string.Empty + 1))
			{
				QQModule.WGJoinQQGroup(BY_GlobalData.club_Self.groupOpenKey);
			}
		}

		/// <summary>
		/// Stores the group id and key on club_Self. HandleInfoRes reads these two fields from the
		/// reply only while groupOpenID is still empty.
		/// </summary>
		public static void SetQQGroupInfo(string QQopenId, string QQKey)
		{
			BY_GlobalData.club_Self.groupOpenID = QQopenId;
			BY_GlobalData.club_Self.groupOpenKey = QQKey;
		}

		public override void HideUI()
		{
			base.HideUI();
		}


		/// <summary>
		/// Reports how long the panel was open, refreshes the bottom bar's red packet point and the
		/// apply tag, and shows the lobby background again. It then clears isInClubUI and destroys
		/// the panel, which also clears self.
		/// </summary>
		public void Close()
		{
			closeUITime = BY_GlobalData.GetServerTime();
			SendMsg_OpenUI((int)(closeUITime - openUITime) / 1000);            
			UI_Lb_Bottom.self.SetFactionRedPocket(UI_FactionRedPacket.CheckHavePacket());
			UI_FactionAudit.CheckApplyTag();
			UI_LbBg.self.gameObject.SetActive(true);
			BY_AlertPanel.m_instance.isInClubUI = false;
			DestroyUI();
		}

		/// <summary>
		/// Clearing self after base.DestroyUI makes later server replies skip their panel updates.
		/// </summary>
		public override void DestroyUI()
		{
			base.DestroyUI();
			self = null;
		}

		/// <summary>
		/// Does nothing when there are no texts. Otherwise the first label is added after 2
		/// seconds, and from then on the strip keeps itself going through Invoke.
		/// </summary>
		public void StartRunningPackLlight()
		{
			if ((runningPackLlightInfoArr == null) || (runningPackLlightInfoArr.Count <= 0))
			{
				return;
			}
			base.Invoke("AddRunningPackLlightToList", 2f);
		}

		/// <summary>
		/// Shows the lobby panels that HideOther hid and falls back to Index_CopyMap when no mode
		/// is selected, so BackToModeSelect has a target. It also closes the friend panel if
		/// present and stops the strip movement.
		/// </summary>
		public void ExitClubUI()
		{
			UI_Lb_Bottom.self.ShowUI(null);
			UI_Lb_Right.self.ShowUI(null);
			UI_ModeSelect.self.ShowUI(null);
			UI_LbBg.self.gameObject.SetActive(true);
			if (UI_ModeSelect.index_ModeSelected == UI_ModeSelect.ModeIndex.Index_None)
			{
				UI_ModeSelect.index_ModeSelected = UI_ModeSelect.ModeIndex.Index_CopyMap;
			}
			UI_ModeSelect.BackToModeSelect();
			UI_Lb_Top.self.ShowUI(null);
			if (UI_RankingPanel.self != null)
			{
				UI_RankingPanel.self.gameObject.SetActive(true);
			}
			if (UI_Friend.self != null)
			{
				UI_Friend.self.Close();
			}
			base.CancelInvoke("MoveRunningPackLlight");
		}

		/// <summary>
		/// Writes club_Self to the header labels. The member label reads
		/// name(memberCount/maxCount); for example, 12 members out of 30 shows "name(12/30)". The
		/// admin name is also copied into the static name_Admin.
		/// </summary>
		public void RefreshClubInfo()
		{
			lab_ClubName.text = BY_GlobalData.club_Self.name_Club;
			lab_b_viplv_R.text = BY_GlobalData.club_Self.lv.ToString();
			lab_ClubID.text = TextLib.GetText("alert_573") + BY_GlobalData.GetIdAndServerPlatformNoStr(BY_GlobalData.club_Self.id.ToString());
			lab_MemberCount.text = BY_GlobalData.club_Self.name_Club + "(" + BY_GlobalData.club_Self.memberCount + "/" + BY_GlobalData.club_Self.maxCount + ")";
			name_Admin = BY_GlobalData.club_Self.name_Admin;
		}

		/// <summary>
		/// Reads lobbyPlayerNode, which is set at the end of ShowUI just before this is first
		/// called.
		/// </summary>
		public void RefreshHuoYue()
		{
			lab_huoyue.text = lobbyPlayerNode.dayTaskActiveValue.ToString();
		}

		/// <summary>
		/// Clones the template label at the start position with a random text and records its
		/// printed width. For example, with 3 texts, Range(0, 3) gives index 0, 1 or 2. Only when
		/// this makes the queue one label long does it cancel a pending HideBg, show the strip and
		/// start the movement; a label added while another is scrolling waits its turn.
		/// </summary>
		private void AddRunningPackLlightToList()
		{
			int index = UnityEngine.Random.Range(0, runningPackLlightInfoArr.Count);
			UILabel item = UnityEngine.Object.Instantiate(runningPackLlight_lab) as UILabel;
			item.transform.parent = runningPackLlight_tm;
			item.transform.localPosition = runningPackLlight_labPos;
			item.transform.localScale = Vector3.one;
			item.text = runningPackLlightInfoArr[index];
			runningPackLlightLabList.Add(item);
			runningPackLlightWList.Add(GetUILabelWH(item).x);
			if (runningPackLlightLabList.Count == 1)
			{
				base.CancelInvoke("HideBg");
				runningPackLlight_o.SetActive(true);
				PlayRunningPackLlight();
			}
		}

		private void PlayRunningPackLlight()
		{
			if (runningPackLlightLabList.Count <= 0)
			{
				return;
			}
			base.Invoke("MoveRunningPackLlight", 0.01f);
		}

		/// <summary>
		/// Moves the front label 2 units left per step, scheduling each step 0.01 seconds after the
		/// last. A label 100 wide starting at x 250 is removed when x + 100 &lt; -362, after 357
		/// steps at x -464. When the queue empties, the strip hides after 2 seconds and a new label
		/// is added after 5, so the loop runs until CancleRunning or ExitClubUI cancels it.
		/// </summary>
		private void MoveRunningPackLlight()
		{
			UILabel item = runningPackLlightLabList[0];
			UnityEngine.Transform transform = item.transform;
			btn_Running.gameObject.SetActive(true);
			transform.gameObject.SetActive(true);
			float labelWidth = runningPackLlightWList[0];
			if ((transform.localPosition.x + labelWidth) < stopX)
			{
				runningPackLlightLabList.RemoveAt(0);
				runningPackLlightWList.RemoveAt(0);
				// DestroyImmediate removes the label within this call, before the next step is
				// scheduled.
				UnityEngine.Object.DestroyImmediate(item.gameObject);
				if (runningPackLlightLabList.Count <= 0)
				{
					base.Invoke("HideBg", 2f);
					base.Invoke("AddRunningPackLlightToList", 5f);
				}
				else
				{
					base.Invoke("PlayRunningPackLlight", 0.01f);
				}
			}
			else
			{
				transform.localPosition = new Vector3(transform.localPosition.x - 2f, transform.localPosition.y, transform.localPosition.z);
				base.Invoke("MoveRunningPackLlight", 0.01f);
			}
		}

		/// <summary>
		/// Destroys only the front label, drops its width entry, cancels all three pending strip
		/// calls and hides the strip button, then clears the label queue.
		/// </summary>
		public void CancleRunning()
		{
			if ((runningPackLlightLabList != null) && (runningPackLlightLabList.Count > 0))
			{
				UILabel item = runningPackLlightLabList[0];
				runningPackLlightWList.RemoveAt(0);
				UnityEngine.Object.DestroyImmediate(item.gameObject);
			}
			base.CancelInvoke("PlayRunningPackLlight");
			base.CancelInvoke("MoveRunningPackLlight");
			base.CancelInvoke("AddRunningPackLlightToList");
			btn_Running.gameObject.SetActive(false);
			runningPackLlightLabList.Clear();
		}

		/// <summary>
		/// Invoked 2 seconds after the queue empties. AddRunningPackLlightToList cancels it if a
		/// new label arrives first.
		/// </summary>
		private void HideBg()
		{
			runningPackLlight_o.SetActive(false);
			btn_Running.gameObject.SetActive(false);
		}

		/// <summary>
		/// Returns the printed text size scaled by the label's local scale; for example, printed
		/// width 120 at scale 0.5 gives 60. A null label gives zero.
		/// </summary>
		public static Vector2 GetUILabelWH(UILabel label)
		{
			if (label == null)
			{
				return new Vector2(0f, 0f);
			}
			Vector2 printedSize = label.printedSize;
			float x = printedSize.x * label.transform.localScale.x;
			float y = printedSize.y * label.transform.localScale.y;
			return new Vector2(x, y);
		}

		/// <summary>
		/// Each frame, while server time lies between nextResetTime and nextResetTime plus 1000
		/// (both converted by JavaTimeToUnityTime), the player's rollTime is set back to 0. It can
		/// therefore be reset on several frames within that window.
		/// </summary>
		private void Update()
		{
			BY_LbPlayerNode playerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
			if ((BY_GlobalData.GetServerTime() >= Tools.JavaTimeToUnityTime(playerNode.nextResetTime)) && (BY_GlobalData.GetServerTime() <= Tools.JavaTimeToUnityTime(playerNode.nextResetTime + 1000)))
			{
				playerNode.rollTime = 0;
			}
		}

		private void SetSendFalse()
		{
			isSending = false;
		}

		/// <summary>
		/// Queries group info by club id through QQModule only, regardless of g_pid.
		/// </summary>
		public void StartChack()
		{
			CPrint.printString("UI_Faction 绑定查询群信息");
			QQModule.WGQueryQQGroupInfo(string.Empty + clubID);
		}

		/// <summary>
		/// objEx must be an int array of at least four entries: club id, own contribution, position
		/// and the red packet flag. The method sets isSending and the per-opening flags and places
		/// the strip one panel depth above this panel. It then sends the rank, group-info, club
		/// search and member-list requests and lays out the buttons.
		/// </summary>
		public override void ShowUI(object objEx)
		{
			base.ShowUI(objEx);
			isSending = true;
			isFrist = true;
			isFromJionBtn = false;
			isShareZone = false;
			openUITime = BY_GlobalData.GetServerTime();
			btn_Running.gameObject.SetActive(false);
			runningPackLlight_tm = runningPackLlight_lab.transform.parent;
			runningPackLlight_o = runningPackLlight_tm.gameObject;
			// The strip panel is drawn one depth above this panel so the scrolling text shows over
			// it.
			runningPackLlight_tm.GetComponent<UIPanel>().depth = base.gameObject.GetComponent<UIPanel>().depth + 1;
			BY_AlertPanel.m_instance.isInClubUI = true;
			btnArr_Mode[0] = btn_member;
			btnArr_Mode[1] = btn_rank;
			btnArr_Mode[2] = btn_Task;
			btnArr_Mode[3] = btn_Fish;
			SetModeLockState();
			List<ClubUpLvInfo> infoArr = FactionData.GetAllClubUpLvInfo();
			// The last tier's member count becomes the upgrade ceiling, so the tier list must not
			// be empty.
			maxUpCount = infoArr[infoArr.Count - 1].upmemberCount;
			if (BY_GlobalData.g_pid == (string.Empty + 1))
			{
				GameTools.SetPicUISprite(spr_qunIcon, "by_jlb_ksjq_1", true);
			}
			else if (BY_GlobalData.g_pid == (string.Empty + 2))
			{
				GameTools.SetPicUISprite(spr_qunIcon, "by_jlb_ksjq_2", true);
			}
			// The group button starts hidden and the audit red point off; SetGroupButton decides
			// later whether to show the button.
			btn_jianqun.gameObject.SetActive(false);
			btn_audit.transform.FindChild("spr_point").gameObject.SetActive(false);
			int[] tmpArr = (int[])objEx;
			myContribution = tmpArr[1];
			clubID = tmpArr[0];
			BY_GlobalData.clubId_Self = tmpArr[0];
			UI_FactionRank.SendMsg_GetClubRank(1);

			// The group-info query depends on the login platform id: "2" also passes the player's
			// openId, while "1" passes only the club id.
			if (BY_GlobalData.g_pid == (string.Empty + 2))
			{
				WXModule.WGQueryWXGroupInfo(string.Empty + clubID, BY_GlobalData.g_openId);
			}
			else if (BY_GlobalData.g_pid == (string.Empty + 1))
			{
				QQModule.WGQueryQQGroupInfo(string.Empty + clubID);
			}
			SenMsg_Search(tmpArr[0]);
			position = tmpArr[2];
			isNeedPacket = tmpArr[3];
			SetButtonPosition();
			memberName.Clear();
			UI_FactionMember.SendMsg_GetMemberBasicList(clubID);
			HideOther();
			PlayUIOpenVClose(0, null);
			SetFactionChatRedPoint();
			// lobbyPlayerNode is set only here, so RefreshHuoYue, the upgrade confirm and
			// CallBackGroupInfo all need ShowUI to have run.
			lobbyPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
			RefreshHuoYue();
			SetDiceRedPoint();
		}

		/// <summary>
		/// Hides the lobby panels that would compete with this one. The bag, ranking and island
		/// panels are touched only when they exist.
		/// </summary>
		private void HideOther()
		{
			UI_Lb_Right.self.gameObject.SetActive(false);
			UI_RunningPackLlight.self.gameObject.SetActive(false);
			UI_LbBg.self.gameObject.SetActive(false);
			if (UI_Bag.self != null)
			{
				UI_Bag.self.HideUI();
			}
			UI_ModeSelect.self.HideUI();
			if (UI_RankingPanel.self != null)
			{
				UI_RankingPanel.self.HideUI();
			}
			if (BY_LbIslandPanel.instance != null)
			{
				BY_LbIslandPanel.instance.m_goIsland.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Closes both sub-panels and shows the upgrade button only when
		/// FactionData.isOpenExpansion is 1. The bottom row sits at y 100 with 108 units between
		/// neighbours. Positions 1 and 2 also get the audit, invite and push buttons; other
		/// positions lose them, and the remaining buttons shift left.
		/// </summary>
		private void SetButtonPosition()
		{
			panel_Invite.gameObject.SetActive(false);
			Panel_secondUI.gameObject.SetActive(false);
			if (FactionData.isOpenExpansion == 1)
			{
				btn_UpLv.gameObject.SetActive(true);
			}
			else
			{
				btn_UpLv.gameObject.SetActive(false);
			}
			if ((position == 2) || (position == 1))
			{
				btn_chat.transform.localPosition = new Vector3(-422f, 100f, 0f);
				btn_huoyue.transform.localPosition = new Vector3(-98f, 100f, 0f);
				btn_UpLv.transform.localPosition = new Vector3(10f, 100f, 0f);
				btn_extend.transform.localPosition = new Vector3(-206f, 100f, 0f);

				btn_audit.gameObject.SetActive(true);
				btn_Invite.gameObject.SetActive(true);
				btn_extend.gameObject.SetActive(true);
			}
			else
			{
				btn_chat.transform.localPosition = new Vector3(-530f, 100f, 0f);
				btn_huoyue.transform.localPosition = new Vector3(-422f, 100f, 0f);
				btn_UpLv.transform.localPosition = new Vector3(-314f, 100f, 0f);

				btn_audit.gameObject.SetActive(false);
				btn_Invite.gameObject.SetActive(false);
				btn_extend.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Guests and pid "4" never see the group button. With position 2 it shows the create
		/// wording while no group is bound, and the join wording for pid "1" or while not joined.
		/// Other positions never see it without a bound group; with a group bound they see it for
		/// pid "1" or while not joined. Any remaining case hides it.
		/// </summary>
		public void SetGroupButton()
		{
			if (isNoQQGroup)
			{
				CPrint.printString("没有绑定");
			}
			else
			{
				CPrint.printString("已经绑定");
			}
			if (isNoJoin)
			{
				CPrint.printString("没有加入");
			}
			else
			{
				CPrint.printString("已经加入");
			}
			if (BY_GlobalData.IsGuest() || (BY_GlobalData.g_pid == (string.Empty + 4)))
			{
				btn_jianqun.gameObject.SetActive(false);
			}
			else
			{
				if (BY_GlobalData.g_pid == (string.Empty + 1))
				{
					GameTools.SetPicUISprite(spr_qunIcon, "by_jlb_ksjq_1", true);
				}
				else
				{
					GameTools.SetPicUISprite(spr_qunIcon, "by_jlb_ksjq_2", true);
				}
				if (position == 2)
				{
					if (isNoQQGroup)
					{
						GameTools.SetPicUISprite(spr_JQfront, "by_jlb_ksjq_word", true);
						btn_jianqun.gameObject.SetActive(true);
					}
					else if (BY_GlobalData.g_pid == (string.Empty + 1))
					{
						GameTools.SetPicUISprite(spr_JQfront, "by_jlb_ksjq_word2", true);
						btn_jianqun.gameObject.SetActive(true);
					}
					else if (isNoJoin)
					{
						GameTools.SetPicUISprite(spr_JQfront, "by_jlb_ksjq_word2", true);
						btn_jianqun.gameObject.SetActive(true);
					}
					else
					{
						btn_jianqun.gameObject.SetActive(false);
					}
				}
				else
				{
					GameTools.SetPicUISprite(spr_JQfront, "by_jlb_ksjq_word2", true);
					if (isNoQQGroup)
					{
						btn_jianqun.gameObject.SetActive(false);
					}
					else if (BY_GlobalData.g_pid == (string.Empty + 1))
					{
						btn_jianqun.gameObject.SetActive(true);
					}
					else if (isNoJoin)
					{
						btn_jianqun.gameObject.SetActive(true);
					}
					else
					{
						btn_jianqun.gameObject.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// Disables each locked mode button, excluding its spr_lock child, and shows spr_lock to
		/// match the flag. Unlocked buttons are not re-enabled here; only their lock sprite is
		/// hidden.
		/// </summary>
		private void SetModeLockState()
		{
			for (int i = 0; i < this.btnArr_Mode.Length; i++)
			{
				UIButton btn = this.btnArr_Mode[i];
				UISprite[] sprArr = btn.GetComponentsInChildren<UISprite>(true);
				UnityEngine.Transform tm_LockSpr = btn.transform.FindChild("spr_lock");
				if (sprArr != null)
				{
					bool isLock = modeLockState[i];
					if (isLock)
					{
						GameTools.ButtonIsDisable(btn, true, new string[] { "spr_lock" });
					}
					if (tm_LockSpr != null)
					{
						tm_LockSpr.gameObject.SetActive(isLock);
					}
				}
			}
		}


		#region 公会聊天，红点
		/// <summary>
		/// Mirrors UI_FactionChat.isShowRedPoint as it stands at the time of the call.
		/// </summary>
		public void SetFactionChatRedPoint()
		{
			spr_chat_point.gameObject.SetActive(UI_FactionChat.isShowRedPoint);
		}
		/// <summary>
		/// Shows the dice red point when the reset time has passed, when diceLen equals 6, or when
		/// fewer rolls than FactionData.restRollCount have been used. The checks run in that order,
		/// and the point hides only when none of them holds.
		/// </summary>
		public void SetDiceRedPoint()
		{
			BY_LbPlayerNode playerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
			if (playerNode.nextResetTime <= Tools.UnityTimeToJavaTime(BY_GlobalData.GetServerTime()))
			{
				spr_Taskpoint.gameObject.SetActive(true);
			}
			else if (playerNode.diceLen == 6)
			{
				spr_Taskpoint.gameObject.SetActive(true);
			}
			else if (playerNode.rollTime < FactionData.restRollCount)
			{
				spr_Taskpoint.gameObject.SetActive(true);
			}
			else
			{
				spr_Taskpoint.gameObject.SetActive(false);
			}
		}
		#endregion

		/// <summary>
		/// Handles errors only for request type 130, the club search. If the rank panel is open, it
		/// hides that panel's info and shows the text as an inside message; otherwise an alert
		/// shows it.
		/// </summary>
		public static void HandleCommonError(int iReqType, string errorInfo)
		{
			if (iReqType == 130)
			{
				if ((UI_FactionRank.self != null) && UI_FactionRank.self.gameObject.activeSelf)
				{
					UI_FactionRank.self.showInfo(false);
					InsideMsgUtil.SendInsideMsg("-206", errorInfo);
				}
				else
				{
					BY_AlertPanel.m_instance.Display(errorInfo, string.Empty, null, false, null, 10, null, false, BY_AlertPanel.ShowType.type_Common);
				}
			}
		}

		/// <summary>
		/// Sends the seconds spent on the panel, as computed by the callers, with request type
		/// 0x140.
		/// </summary>
		public static void SendMsg_OpenUI(int openTime)
		{
			CPrint.printString("UI_Faction SendMsg_OpenUI openTime = " + openTime);
			sendMsg_CheckInUI info = new sendMsg_CheckInUI();
			info.stateTime = openTime;
			BY_LbHttpMsgReq.HttpSendMsg(0x140, info, true);
		}

		/// <summary>
		/// Stores the id in searchID before sending, because HandleInfoRes builds the Faction from
		/// searchID rather than from the reply. A reply is always attributed to the latest search.
		/// </summary>
		public static void SenMsg_Search(int clubId)
		{
			CPrint.printString("UI_Faction SenMsg_Creat");
			sendMsg info = new sendMsg();
			info.clubId = clubId;
			searchID = clubId;
			BY_LbHttpMsgReq.HttpSendMsg(130, info, true);
		}

		public static int searchID = 0;

		/// <summary>
		/// In the lobby state the invite goes through the lobby HTTP channel. In the game state it
		/// goes through DispatcherUtil with the fish HTTP key. Any other state sends nothing.
		/// </summary>
		public static void SendMsg_Invite(int inviteID)
		{
			CPrint.printString("UI_Faction SendMsg_Invite--inviteID:" + inviteID);
			sendMsg_Invite info = new sendMsg_Invite();
			info.inviteID = inviteID;
			if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby)
			{
				CPrint.printString("UI_Faction 在大厅");
				BY_LbHttpMsgReq.HttpSendMsg(0x94, info, true);
			}
			else if (BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Game)
			{
				CPrint.printString("UI_Faction 在渔场");
				DispatcherUtil.SendMsg(0x94, info, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishHttpKey);
			}
		}

		/// <summary>
		/// Sends the current member limit together with the login and payment fields from
		/// BY_GlobalData and Constant_Tencent, with zoneid 2 and infullPlatform 0. The type 0x9d
		/// reply is handled in HandleInfoRes.
		/// </summary>
		public static void SendMsg_UpLv(int count)
		{
			CPrint.printString("UI_Faction SendMsg_UpLv--inviteID:" + count);
			sendMsg_UpLv info = new sendMsg_UpLv();
			info.maxCount = count;
			info.openId = BY_GlobalData.g_openId;
			info.openKey = BY_GlobalData.g_openKey;
			info.payToken = Constant_Tencent.token_Pay;
			info.pf = Constant_Tencent.pf;
			info.pfKey = Constant_Tencent.pfKey;
			info.sessionId = Constant_Tencent.sessionId;
			info.sessionType = Constant_Tencent.sessionType;
			info.zoneid = 2;
			info.infullPlatform = 0;
			if (CPrint.isPrint)
			{
				Debug.Log("UI_Faction openId=" + info.openId + ",pf=" + info.pf + ",sessionType=" + info.sessionType + ",infullPlatform=" + info.infullPlatform);
			}
			BY_LbHttpMsgReq.HttpSendMsg(0x9d, info, true);
		}

		/// <summary>
		/// Sends the group id and key with request type 0x144.
		/// </summary>
		public static void SendMsg_Bind(string groupOpenId, string groupKey)
		{
			sendMsg_Bind info = new sendMsg_Bind();
			CPrint.printString("UI_Faction SendMsg_Bind--groupOpenId:" + groupOpenId + ",groupKey = " + groupKey);
			info.groupOpenId = groupOpenId;
			info.groupKey = groupKey;
			BY_LbHttpMsgReq.HttpSendMsg(0x144, info, true);
		}

		/// <summary>
		/// Ignores null or empty replies. The reader starts at offset 4 and reads fields in the
		/// reply's fixed order, so every read, including the fixed string lengths, must stay in
		/// sequence.
		/// </summary>
		public static void HandleInfoRes(int byMsgType, byte[] pMsg)
		{
			if ((pMsg != null) && (pMsg.Length > 0))
			{
				DataInputStream reader = new DataInputStream(pMsg, 4);
				// Type 130 is the search reply. It fills the Faction for searchID, masks the club
				// name, notice and admin name with MaskWordNew, then hands the result to whichever
				// of the list, rank and club panels are active.
				if (byMsgType == 130)
				{
					Faction club = Faction.CreateClub(searchID);
					club.name_Club = reader.ReadString(0x40);
					club.name_Club = MaskWordNew.MaskWork(club.name_Club);
					club.lv = reader.ReadInt();
					club.num_Flag = reader.ReadInt();
					club.joinType = reader.ReadInt();
					club.lvlimit = reader.ReadInt();
					club.inNote = reader.ReadString(0x100);
					club.inNote = MaskWordNew.MaskWork(club.inNote);
					club.memberCount = reader.ReadInt();
					club.name_Admin = reader.ReadString(0x40);
					club.name_Admin = MaskWordNew.MaskWork(club.name_Admin);
					club.todayContribution = reader.ReadInt();
					club.yesContribution = reader.ReadInt();
					// Each list is a count followed by that many entries; a count of 0 leaves an
					// empty list.
					int yesPacketCount = reader.ReadInt();
					club.yesPacket = new List<int>();
					club.yesPacket.Clear();
					for (int i = 0; i < yesPacketCount; i++)
					{
						club.yesPacket.Add(reader.ReadInt());
					}
					int recordCount = reader.ReadInt();
					club.readPacketRecordArr = new List<Faction.readPacketRecord>();
					club.readPacketRecordArr.Clear();
					for (int j = 0; j < recordCount; j++)
					{
						Faction.readPacketRecord item = new Faction.readPacketRecord();
						item.userID = reader.ReadInt();
						item.money = reader.ReadInt();
						club.readPacketRecordArr.Add(item);
					}
					int fireIdCount = reader.ReadInt();
					club.fireIDArr = new List<int>();
					club.fireIDArr.Clear();
					for (int k = 0; k < fireIdCount; k++)
					{
						club.fireIDArr.Add(reader.ReadInt());
					}
					club.adminsex = reader.ReadInt();
					club.adminvip = reader.ReadInt();
					club.adminHeadUrl = reader.ReadString(0x100);
					club.maxCount = reader.ReadInt();
					club.todayLiveness = reader.ReadInt();
					club.id_Admin = reader.ReadInt();
					// The group id and key are read only while the club has no group id yet.
					if (string.IsNullOrEmpty(club.groupOpenID))
					{
						club.groupOpenID = reader.ReadString(0x30);
						club.groupOpenKey = reader.ReadString(0x100);
					}
					club.extendNum = reader.ReadInt();
					CPrint.printString("club.name_Club = " + club.name_Club + ",club.name_Admin = " + club.name_Admin + ",club.adminHeadUrl = " + club.adminHeadUrl + ",club.maxCount =" + club.maxCount + ",groupOpenID = " + club.groupOpenID + ",groupOpenKey = " + club.groupOpenKey);
					if ((UI_FactionList.self != null) && (UI_FactionList.self.gameObject != null) && UI_FactionList.self.gameObject.activeSelf)
					{
						// Before club info has been requested, the list panel shows the result as
						// a one-item search list; afterwards it shows the club's details.
						if (!UI_FactionList.self.isGetClubInfo)
						{
							List<Faction> templist = new List<Faction>();
							templist.Add(club);
							UI_FactionList.self.EnterShowSearchListState();
							UI_FactionList.self.AddClubList(1, templist, 0);
						}
						else
						{
							UI_FactionList.self.obj_Club = club;
							UI_FactionList.self.showInfo(true);
							UI_FactionList.self.ShowClubInfo(club);
						}
					}
					if ((UI_FactionRank.self != null) && (UI_FactionRank.self.gameObject != null) && UI_FactionRank.self.gameObject.activeSelf)
					{
						UI_FactionRank.self.ShowClubInfo(club);
					}
					if ((self != null) && (self.gameObject != null) && self.gameObject.activeSelf)
					{
						// A full club turns off the audit red point; a club with room leaves the
						// point as it is.
						if (club.memberCount < club.maxCount)
						{
						}
						else
						{
							self.btn_audit.transform.FindChild("spr_point").gameObject.SetActive(false);
						}
						if (searchID == BY_GlobalData.clubId_Self)
						{
							self.RefreshClubInfo();
						}
						// The red packet alert shows at most once per opening, and only while a
						// packet is available and Faction.isOpenPacket is false.
						if (UI_FactionRedPacket.CheckHavePacket() && self.isFrist && !Faction.isOpenPacket)
						{
							BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_701"), null, new MessageCallBack(self.CallBack_Packet), false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
							self.isFrist = false;
						}
						if (isNeedPacket == 1)
						{
							UIManager.OpenUI(UI_Id.UIId_FactionRedPacket, null, 0f, 0f);
						}
					}
					// For the player's own club, the apply list is requested and the bottom bar's
					// red packet point refreshed, even when this panel is closed.
					if ((BY_GlobalData.club_Self != null) && (searchID == BY_GlobalData.club_Self.id))
					{
						UI_FactionAudit.SendMsg_GetApplyLsit(BY_GlobalData.club_Self.id);
						UI_Lb_Bottom.self.SetFactionRedPocket(UI_FactionRedPacket.CheckHavePacket());
					}
				}
				else if (byMsgType == 0x94)
				{
					// Type 0x94 confirms an invite: a tip shows, and the invite panel closes if
					// the panel exists.
					BY_LbTipsPanel.self.DisplayMainTips(TextLib.GetText("alert_384"));
					if ((self != null) && (self.panel_Invite != null))
					{
						self.panel_Invite.gameObject.SetActive(false);
					}
				}
				else if (byMsgType == 0x9d)
				{
					// The upgrade is charged on the client from self.upCost and self.nextMaxCount,
					// as set by SetUpLvUI. When the panel is gone, the same tier is looked up from
					// the current limit, as SetUpLvUI does.
					int cost;
					int newMaxCount;
					if (self != null)
					{
						cost = self.upCost;
						newMaxCount = self.nextMaxCount;
					}
					else
					{
						ClubUpLvInfo info = FactionData.GetUpLvData(BY_GlobalData.club_Self.maxCount);
						cost = info.costCount;
						newMaxCount = info.upmemberCount;
					}
					// Item type 2 is reduced by the cost on the client; for example, upCost 500
					// takes 500. The new limit is written to club_Self before the labels refresh.
					BY_LbPlayerNode playerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
					playerNode.AddMoneyOrPropEtc(2, -cost, true);
					BY_GlobalData.club_Self.maxCount = newMaxCount;
					if ((self != null) && (self.gameObject != null) && self.gameObject.activeSelf)
					{
						self.RefreshClubInfo();
						self.Panel_secondUI.gameObject.SetActive(false);
					}
					InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_200"));
				}
			}
		}

		/// <summary>
		/// Sends a club push with the same login and payment fields as SendMsg_UpLv, as request
		/// type 326. HandleInfo_PushExtend applies the result.
		/// </summary>
		public static void SendMsg_PushExtend()
		{
			sendMsg_PushExtend info = new sendMsg_PushExtend();
			info.openId = BY_GlobalData.g_openId;
			info.openKey = BY_GlobalData.g_openKey;
			info.payToken = Constant_Tencent.token_Pay;
			info.pf = Constant_Tencent.pf;
			info.pfKey = Constant_Tencent.pfKey;
			info.sessionId = Constant_Tencent.sessionId;
			info.sessionType = Constant_Tencent.sessionType;
			info.zoneid = 2;
			info.infullPlatform = 0;
			if (CPrint.isPrint)
			{
				Debug.Log("UI_Faction openId=" + info.openId + ",pf=" + info.pf + ",sessionType=" + info.sessionType + ",infullPlatform=" + info.infullPlatform);
			}
			BY_LbHttpMsgReq.HttpSendMsg(326, info, true);
		}

		/// <summary>
		/// Charges the price at the current extendNum before incrementing it, so the charge matches
		/// the price shown in the confirm alert. For example, extendNum 0 charges extendPrices[0]
		/// and leaves extendNum at 1.
		/// </summary>
		public static void HandleInfo_PushExtend(byte[] pMsg)
		{
			int cost = FactionData.extendPrices[BY_GlobalData.club_Self.extendNum];
			BY_LbPlayerNode playerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
			playerNode.AddMoneyOrPropEtc(2, -cost, true);
			DataInputStream reader = new DataInputStream(pMsg, 4);
			BY_GlobalData.club_Self.extendNum++;
			string tips_extendOk = TextLib.GetText("alert_876");
			BY_AlertPanel.m_instance.Display(tips_extendOk, null, null, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
		}

		/// <summary>
		/// Skips the request when BY_GlobalData.isAddClub is true or the player is a guest;
		/// otherwise it requests the promoted clubs with type 327.
		/// </summary>
		public static void SendMsg_GetPushExtend()
		{
			if (BY_GlobalData.isAddClub || BY_GlobalData.IsGuest())
				return;
			sendMsg_GetPushExtend info = new sendMsg_GetPushExtend();
			BY_LbHttpMsgReq.HttpSendMsg(327, info, true);
		}
		/// <summary>
		/// Replaces UI_RunningPackLlight's club list with the reply, which is a count followed by
		/// an int id and a 32-byte name per club, and starts showing the list from index 0.
		/// </summary>
		public static void HandleInfo_GetPushExtend(byte[] pMsg)
		{
			UI_RunningPackLlight.self.hosClubExtends.Clear();
			DataInputStream reader = new DataInputStream(pMsg, 4);
			int count = reader.ReadInt();
			for (int i = 0; i < count; i++)
			{
				int id_club = reader.ReadInt();
				string name_club = reader.ReadString(32);
				UI_RunningPackLlight.self.AddClubExtend(id_club, name_club);
			}
			UI_RunningPackLlight.self.ShowNextClubExtend(0);
		}


		/// <summary>
		/// Each request body starts with the LBMsgHeadDef header, and sequential layout keeps the
		/// fields in declaration order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class sendMsg_CheckInUI
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int stateTime;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class sendMsg
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int clubId;
		}

		[StructLayout(LayoutKind.Sequential)]
		private class sendMsg_Invite
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int inviteID;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class sendMsg_UpLv
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			/// <summary>
			/// Carries the current limit, as filled by SendMsg_UpLv, not the limit being upgraded
			/// to.
			/// </summary>
			public int maxCount;
			[MyAttribute(200)]
			public string openId;
			[MyAttribute(200)]
			public string openKey;
			[MyAttribute(200)]
			public string payToken;
			[MyAttribute(100)]
			public string pf;
			[MyAttribute(200)]
			public string pfKey;
			public int zoneid;
			[MyAttribute(200)]
			public string sessionId;
			[MyAttribute(200)]
			public string sessionType;
			public int infullPlatform;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class sendMsg_Bind
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			[MyAttribute(0x30)]
			public string groupOpenId;
			[MyAttribute(0x100)]
			public string groupKey;
		}
		[StructLayout(LayoutKind.Sequential)]
		public class sendMsg_PushExtend
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			[MyAttribute(200)]
			public string openId;
			[MyAttribute(200)]
			public string openKey;
			[MyAttribute(200)]
			public string payToken;
			[MyAttribute(100)]
			public string pf;
			[MyAttribute(200)]
			public string pfKey;
			public int zoneid;
			[MyAttribute(200)]
			public string sessionId;
			[MyAttribute(200)]
			public string sessionType;
			public int infullPlatform;
		}
		[StructLayout(LayoutKind.Sequential)]
		public class sendMsg_GetPushExtend
		{
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
		}
	}
}
