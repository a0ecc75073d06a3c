/*
 * Shows a player's profile card and lets the owner edit birthday, star sign, marriage state and
 * signature. ShowUI reads an int array of target id and apply flag, and SendGetInfo asks the
 * server for that player (message 224). HandleInfo parses the reply into static fields and calls
 * Init on the live instance `self`, which fills the labels, sets button overlays and rebuilds
 * three picker lists. OnClick routes every click. Confirm sends SendSetInfo (message 225), and
 * HandleInfo_Set then copies the edited labels into the display labels. `self` is set in Awake and
 * cleared in DestroyUI, and replies that arrive while it is null are dropped.
 */
using Happy_BuYu.GlobalVO;
using PokerCommon.Model.Msg;
using PokerCommon.Util;
using Happy_BuYu.Game;
using Happy_BuYu.Util;
using Sdk;
using Happy_BuYu.UITool;
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using DG.Tweening;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// Profile panel; its edit panel and pickers are child panels that Init layers above it by
	/// depth.
	/// </summary>
	public	class UI_RoleInfo  : BY_BasePanel
	{

		private const string TAG = "UI_RoleInfo ";

		#region 控件变量
		//关闭按钮
		public UIButton close_btn;
		public UIButton btn_left_1;
		//id
		public UILabel lab_Id;
		//头像
		public UITexture head_up_tex;
		/// <summary>
		/// Shown only when vipLv is above 0; Init moves it depending on whether spr_tq is visible.
		/// </summary>
		public UISprite spr_up_vip;
		public UILabel lab_up_vip;
		/// <summary>
		/// Shows the VIP level text; hidden when vipLv is 0.
		/// </summary>
		public UILabel lab_gzNum;
		/// <summary>
		/// Hidden at the start of ShowUI and shown again only at the end of Init, so it appears
		/// once the profile data has been filled in.
		/// </summary>
		public UISprite spr_right;
		public UISprite spr_lv;
		//性别
		public UISprite spr_up_sex;
		//等级
		public UILabel lab_up_lv;
		//名字
		public UILabel lab_up_name;
		/// <summary>
		/// Sprite comes from FactionData by factionBadgeLv; hidden when the player has no badge
		/// level.
		/// </summary>
		public UISprite spr_up_factionIcon;
		//公会名字
		public UILabel lab_up_facotionName;
		public UILabel lab_up_NoFaction;
		//好友数量
		public UILabel lab_friendCount;
		//炮图标
		public UISprite spr_up_pao;
		//炮倍数
		public UILabel lab_up_paobei;
		//下面按钮
		//邀请
		public UIButton btn_invite;
		//赠送
		public UIButton btn_give;
		//加为好友
		public UIButton btn_addFriend;
		//联网对战
		public UIButton btn_OpenAQ;
		/// <summary>
		/// Shown only on the player's own profile; opens Panel_secondUI.
		/// </summary>
		public UIButton btn_Edit;

		//急速次数
		public UILabel lab_fastcount;
		//急速标签
		public UILabel lab_fast;
		//遭遇数量
		public UILabel lab_fishnum;
		//深海挖矿关卡数
		public UILabel lab_Levelcount;
		//拥有的矿石数量
		public UILabel lab_starnum;
		//幸运博饼次数
		public UILabel lab_Doublecount;
		//胜率
		public UILabel lab_Winpre;
		//捕鱼PK等级
		public UILabel lab_AQ_lv;


		//充值
		public UIButton btn_Vip;
		public UILabel lab_xian1;
		//申请
		public UIButton btn_Join;
		/// <summary>
		/// Shown only when viewing one's own profile without a faction.
		/// </summary>
		public UILabel lab_xian2;
		/// <summary>
		/// Awake overwrites this with the "Label" child of btn_Join, so an inspector assignment is
		/// replaced.
		/// </summary>
		public UILabel lab_Join;
		//特权图片
		public UISprite spr_tq;
		/// <summary>
		/// Shown only on platform 1; opens UIId_TeQuan with argument 1.
		/// </summary>
		public UIButton btn_tq;
		/// <summary>
		/// Platform 2 only, and only when centerTime is non-zero; opens UIId_TeQuan with argument
		/// 2.
		/// </summary>
		public UIButton btn_qqtq;
		/// <summary>
		/// Its sprite depends on whether centerTime falls on the current server day.
		/// </summary>
		public UISprite spr_QQCenter;
		/// <summary>
		/// Shown only on platform 2 and only on the player's own profile.
		/// </summary>
		public UIButton btn_OpenVip;
		/// <summary>
		/// Text chosen by QQMemberType 0, 1 or 2.
		/// </summary>
		public UILabel lab_OpenVip;

		//显示星座标签
		public UILabel lab_star_Show;
		//显示生日标签
		public UILabel lab_BirthShow;
		//显示婚姻标签
		public UILabel lab_MarriageShow;
		//显示个签标签
		public UILabel lab_AutoShow;


		//二级界面
		public UIPanel Panel_secondUI;
		//取消按钮
		public UIButton cancel_btn;
		//确定按钮
		public UIButton confirm_btn;
		//年龄标签
		public UILabel lab_Age;
		/// <summary>
		/// Toggles the age list tm_Birth, or only closes the birthday panel if it is open.
		/// </summary>
		public UIButton btn_Age;
		//星座标签
		public UILabel lab_Star;
		/// <summary>
		/// Toggles the star-sign list tm_Star.
		/// </summary>
		public UIButton btn_Star;
		//婚姻标签
		public UILabel lab_Marriage;
		/// <summary>
		/// Toggles the marriage list tm_Marriage.
		/// </summary>
		public UIButton btn_Marriage;
		//签名输入
		public UIInput autoInput;

		//生日的列表
		public Transform tm_Birth;
		/// <summary>
		/// Init places it two depth steps above the main panel.
		/// </summary>
		public UIScrollView listView_age;
		/// <summary>
		/// Parent of the "Age_" items built by SetAgeListView.
		/// </summary>
		public Transform table_age;
		//生日面板
		public UIPanel panel_Birthday;
		/// <summary>
		/// Year, month and day labels of the birthday stepper, refreshed by ShowRoleBirthday.
		/// </summary>
		public UILabel lab_year;
		public UILabel lab_Month;
		public UILabel lab_Day;
		/// <summary>
		/// Stepper buttons; OnClick clamps the result to the server's current date and to the real
		/// length of the month.
		/// </summary>
		public UIButton btn_YearAdd;
		public UIButton btn_YearMinus;
		public UIButton btn_MonthAdd;
		public UIButton btn_MonthMinus;
		public UIButton btn_DayAdd;
		public UIButton btn_DayMinus;

		//星座的列表
		public Transform tm_Star;
		public UIScrollView listView_Star;
		/// <summary>
		/// Template instantiated for all three picker lists, not only the star list.
		/// </summary>
		public GameObject clone_star;
		public Transform table_star;

		//婚姻的列表
		public Transform tm_Marriage;
		/// <summary>
		/// Init places it two depth steps above the main panel.
		/// </summary>
		public UIScrollView listView_Marriage;
		public Transform table_Marriage;
		#endregion

		/// <summary>
		/// Birthday being edited; Init resets it to 1985-1-1 and then loads the server value unless
		/// the birthday is kept secret.
		/// </summary>
		private int year_Birthday;
		private int month_Birthday;
		private int day_BirthDay = 1;
		/// <summary>
		/// Age picker choices: index 0 keeps the birthday secret (sent as -1), 1 shows it, 2 also
		/// opens the birthday panel.
		/// </summary>
		private string[] ageStrArr = new string[]{
			"保密","显示","修改",
		};



		/// <summary>
		/// Thirteen entries: index 0 is the secret choice and 1–12 are the signs; index_Star
		/// indexes this array.
		/// </summary>
		private string[] starArr = new string[]{
			"保密","白羊座","金牛座","双子座","巨蟹座","狮子座","处女座","天秤座",
			"天蝎座","射手座","魔羯座","水瓶座","双鱼座"
		};
		/// <summary>
		/// Four entries indexed by index_Marriage.
		/// </summary>
		private string[] marriArr = new string[]{
			"呵呵","单身","热恋","已婚",
		};
		public UI_RoleInfo(){

		}








		/// <summary>
		/// Profile of the viewed player. These are static so the static HandleInfo can write them
		/// before calling Init on `self`; each reply overwrites all of them.
		/// </summary>
		private static int id = 0;
		private static string userNick;
		private static int sex = 0;
		private static int buyuLv = 0;
		/// <summary>
		/// Head image address, downloaded only for other players.
		/// </summary>
		private static string url;
		private static int vipLv = 0;
		/// <summary>
		/// Goods id for the cannon icon; HandleInfo replaces values of 0 or below with 1000.
		/// </summary>
		private static int gunNum = 0;
		/// <summary>
		/// Index into BY_GlobalData.m_allBet for the displayed multiplier.
		/// </summary>
		private static int gunBei = 0;
		private static string factionName;
		/// <summary>
		/// Above 0 means the player has a faction; it also makes isNoCanInvite return true.
		/// </summary>
		private static int factionBadgeLv = 0;// 公会等级2016_12_27
		/// <summary>
		/// Read from the reply and only logged here.
		/// </summary>
		private static int factiongZhiwei = 0;//  公会职位2017_2_9
		private static int friendAmount = 0;
		private static int fastMatchTimes = 0;// 急速匹配次数
		/// <summary>
		/// Inserted into the alert_708 text of lab_fast.
		/// </summary>
		private static int fastMatchNoOneTimes = 0;// 急速匹配次数
		private static int minerMaxRound = 0;// 挖矿关卡数
		private static int minerTotalStar = 0;
		/// <summary>
		/// Read as int but stored as float so the win-rate division below is not integer division.
		/// </summary>
		private static float doubleCount = 0;
		private static int AQfishCount = 0;
		private static float doubleWinCount = 0;
		/// <summary>
		/// Time from the server, converted with Tools.JavaTimeToUnityTime; 0 hides the related
		/// sprites.
		/// </summary>
		private static long centerTime = 0;
		/// <summary>
		/// Selects which privilege widgets Init shows: 1, 2, or anything else (all hidden).
		/// </summary>
		private static int platform = 0;
		/// <summary>
		/// 0, 1 or 2 selects the spr_tq sprite and lab_OpenVip text on platform 2.
		/// </summary>
		private static int QQMemberType = 0;
		/// <summary>
		/// -1 means secret; any other value goes through Tools.ConvertIntDateTime.
		/// </summary>
		private static int birthDay = 0;

		/// <summary>
		/// Signature: masked for the display label, raw in the edit input.
		/// </summary>
		private static string myAuto;
		public static long time_SendAdd = 0;
		/// <summary>
		/// Set by SendGetInfo from its isfromSearch argument.
		/// </summary>
		public static bool isfromSy = false;
		/// <summary>
		/// Set by HandleInfo before Init, because Init and isFriend read it.
		/// </summary>
		private bool isSelf = false;  
		/// <summary>
		/// Second element of the ShowUI array; 1 greys the add-friend button and makes OnClick
		/// ignore it.
		/// </summary>
		private int isFormApply = 0;
		/// <summary>
		/// Set by Init from isFormApply and isFriend.
		/// </summary>
		private bool isCanAddFriend;
		public static UI_RoleInfo self = null;
		public UISprite spr_font_invite;
		public UISprite spr_font_give;
		public UISprite spr_font_addfriend;
		public UISprite spr_title_font_rightdown;
		public UISprite spr_font_left_btn_1;



		/// <summary>
		/// Registers this instance as `self` so the static reply handlers can reach it.
		/// </summary>
		public override void Awake()
		{
			self = this;
			isUserFieldValueNew = true;
			base.Awake ();
			// Replaces the lab_Join reference with the label inside the join button.
			lab_Join = btn_Join.transform.FindChild ("Label").GetComponent<UILabel> ();
			GameTools.SetRightCloseBtnPos (this.transform, close_btn, 0);
		}


		/// <summary>
		/// Only deactivates the object; `self` stays set, so a reply arriving while hidden still
		/// runs Init.
		/// </summary>
		public override void HideUI()
		{ 
			base.HideUI();
			this.gameObject.SetActive(false);
		}
		/// <summary>
		/// Clearing `self` makes HandleInfo and HandleInfo_Set ignore replies after the panel is
		/// destroyed.
		/// </summary>
		public override void DestroyUI()
		{ 
			base.DestroyUI ();
			self = null;  
		}
		public override void ShowUI(object objEx)
		{ 
			base.ShowUI(objEx);
			spr_right.gameObject.SetActive (false);
			// With a null argument no request is sent and the previous content stays on screen.
			if (objEx != null)
			{
				// Requests the friend id list when BY_GlobalData.friendIDList is still empty.
				if(BY_GlobalData.friendIDList.Count == 0)
				{
					UI_Friend.SendMsg_GetFriendId();
				}

				// objEx must be an int[] with at least two elements: target id, then apply flag.
				int[] exInfo = (int[])objEx; 
				isFormApply = exInfo[1];
				SendGetInfo(exInfo[0]);
			}



			// Starts the open animation at once; the data fills in later when HandleInfo calls
			// Init.
			PlayUIOpenVClose(0,null);
		}



		// 判断是否为好友
		private bool isFriend(int id)
		{
			// One's own profile counts as a friend, so the add-friend button is greyed and its
			// click ignored.
			if(isSelf) 
			{
				return true;
			}
			// Linear search of UI_Friend.friendIDArr.
			for(int i=0; i<UI_Friend.friendIDArr.Count; i++)
			{
				if(id == UI_Friend.friendIDArr[i])
				{
					return true;
				}
			}
			return false;
		}

		// 是否能邀请
		private bool isNoCanInvite()
		{

			// Returns true, meaning no invite, when the viewed player already has a faction badge,
			// or when the local player has no club id or no club position; false only when none of
			// these hold.
			if(factionBadgeLv > 0)
			{
				return true;
			}
			if(BY_GlobalData.clubId_Self == 0)
			{
				return true;
			}

			if(BY_GlobalData.clubPosition_self == 0)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Fills the whole panel from the static profile fields; called only from HandleInfo once a
		/// reply has been parsed.
		/// </summary>
		private void Init()
		{
			// Stacks the layers above the main panel: edit panel +1, the three lists +2, birthday
			// panel +3, so each draws over the one that opens it.
			Panel_secondUI.depth=this.transform.GetComponent<UIPanel>().depth+1;
			listView_age.transform.GetComponent<UIPanel>().depth=this.transform.GetComponent<UIPanel>().depth+2;
			listView_Marriage.transform.GetComponent<UIPanel>().depth=this.transform.GetComponent<UIPanel>().depth+2;
			listView_Star.transform.GetComponent<UIPanel>().depth=this.transform.GetComponent<UIPanel>().depth+2;
			panel_Birthday.transform.GetComponent<UIPanel>().depth=this.transform.GetComponent<UIPanel>().depth+3;
			Panel_secondUI.gameObject.SetActive (false);
			panel_Birthday.gameObject.SetActive(false);
			//当天一天的开始时间
			long todaySomeTime = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
			AddClick (this.spr_tq.gameObject);
			#region 微信

			// Platform 1: shows spr_tq and btn_tq, choosing the sprite by whether centerTime falls
			// on today.
			if(platform == 1)
			{
				btn_qqtq.gameObject.SetActive(false);
				btn_OpenVip.gameObject.SetActive(false);
				//中心领取的那天的开始时间
				long today = Tools.GetTime_TodaySomeTime(Tools.getDateTimeByLongTime(Tools.JavaTimeToUnityTime(centerTime)), 0, 0, 0);
				this.spr_tq.gameObject.SetActive(true);
				this.btn_tq.gameObject.SetActive(true);
				if(today==todaySomeTime)
				{
					GameTools.SetPicUISprite(spr_tq, "by_hy_tjhy_wx", true);
				}else
				{
					GameTools.SetPicUISprite(spr_tq, "by_hy_tjhy_wx2", true);
				}
				
				// Runs after the activation above, so a zero centerTime still ends with spr_tq
				// hidden.
				if(centerTime==0)
				{
					this.spr_tq.gameObject.SetActive(false);
				}
			}else if(platform == 2){
				btn_tq.gameObject.SetActive(false);
				long today = Tools.GetTime_TodaySomeTime(Tools.getDateTimeByLongTime(Tools.JavaTimeToUnityTime(centerTime)), 0, 0, 0);
				if(centerTime == 0)
				{
					btn_qqtq.gameObject.SetActive(false);
				}else{
					btn_qqtq.gameObject.SetActive(true);
					if(today==todaySomeTime){
						GameTools.SetPicUISprite(spr_QQCenter,"by_sq_yxzz", true);
					}else{
						GameTools.SetPicUISprite(spr_QQCenter,"by_sq_yxzx", true);
					}
				}
				// A QQMemberType outside 0–2 leaves spr_tq and lab_OpenVip unchanged.
				if(QQMemberType == 0){
					this.spr_tq.gameObject.SetActive(false);
					lab_OpenVip.text="开通QQ会员";
				}else if(QQMemberType == 1){
					this.spr_tq.gameObject.SetActive(true);
					GameTools.SetPicUISprite(this.spr_tq,"by_sq_vip", true);
					lab_OpenVip.text="开通超级会员";
				}else if(QQMemberType == 2){
					GameTools.SetPicUISprite(this.spr_tq,"by_sq_svip", true);
					this.spr_tq.gameObject.SetActive(true);
					lab_OpenVip.text="续费超级会员";
				}
				if(id != BY_GlobalData.m_iUserId){
					this.btn_OpenVip.gameObject.SetActive(false);
				}else{
					this.btn_OpenVip.gameObject.SetActive(true);
				}
			}else{
				btn_qqtq.gameObject.SetActive(false);
				this.spr_tq.gameObject.SetActive(false);
				this.btn_tq.gameObject.SetActive(false);
				this.btn_OpenVip.gameObject.SetActive(false);
			}
			// Placed after the platform branches so it overrides them and hides all four privilege
			// widgets.
			if(BY_GlobalData.IsChannel_Out() || GameSet.isOpenAbility==0)
			{
				btn_qqtq.gameObject.SetActive(false);
				this.spr_tq.gameObject.SetActive(false);
				this.btn_tq.gameObject.SetActive(false);
				this.btn_OpenVip.gameObject.SetActive(false);
			}
			#endregion



			BY_LbPlayerNode thePlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
				btn_give.gameObject.SetActive (true);
			// Each spr_BfrontBg child is turned on in the same cases where OnClick ignores that
			// button; here, for an apply flag of 1 or an existing friend.
			if (isFormApply == 1) {
				btn_addFriend.transform.FindChild ("spr_BfrontBg").gameObject.SetActive (true);
				isCanAddFriend =  false;
			} else {
				btn_addFriend.transform.FindChild ("spr_BfrontBg").gameObject.SetActive (isFriend (id));
				isCanAddFriend =  !isFriend (id);
			}
			// 是否能邀请
			btn_invite.transform.FindChild("spr_BfrontBg").gameObject.SetActive(this.isNoCanInvite());

			// Gift and online match are greyed during the game state, where OnClick also returns
			// early for both.
			if (BY_GlobalData.GetGameState () == BY_GlobalData.State_Game.State_Game) {
				btn_give.transform.FindChild("spr_BfrontBg").gameObject.SetActive(true);
				btn_OpenAQ.transform.FindChild("spr_BfrontBg").gameObject.SetActive(true);

			} else {
				btn_give.transform.FindChild("spr_BfrontBg").gameObject.SetActive(false);
				btn_OpenAQ.transform.FindChild("spr_BfrontBg").gameObject.SetActive(false);
			}
			// On one's own profile the gift button is greyed; OnClick returns when id is the local
			// user.
			if (isSelf) {
				btn_give.transform.FindChild ("spr_BfrontBg").gameObject.SetActive (true);
			}

			//屏蔽赠送按钮
			if (GameSet.isRegulatoryGiveNew) {
				btn_give.gameObject.SetActive (false);
			}

			// 在捕鱼游戏界面不能点击联网对战按钮
			if(AQ_FishTopUI.self!=null && AQ_FishTopUI.self.gameObject.activeSelf)
			{
				btn_OpenAQ.transform.FindChild("spr_BfrontBg").gameObject.SetActive(true);
			}
			lab_Id.text =  "ID:" + BY_GlobalData.GetIdAndServerPlatformNoStr(id.ToString()) ;

			//下载头像
			if (!isSelf) {
				FriendManage.DownloadFriendHead(url, null, head_up_tex);
				btn_Edit.gameObject.SetActive (false);

			} else {
				head_up_tex.mainTexture = UI_Lb_Top.self.tex_RoleHead.mainTexture;
				btn_Edit.gameObject.SetActive (true);
			}

			//贵族等级
			if (vipLv > 0) {
				spr_up_vip.gameObject.SetActive (true);
				lab_up_vip.text = vipLv.ToString ();
				lab_gzNum.text = "贵族" + vipLv + "级"; 
				btn_Vip.gameObject.SetActive (false);
			} else {
				spr_up_vip.gameObject.SetActive (false);
				lab_gzNum.gameObject.SetActive (false);
			}
			// Places the VIP badge and btn_qqtq by which of spr_tq and the badge are visible, e.g.
			// both visible puts the badge at x -228 and btn_qqtq at -94.
			if(spr_tq.gameObject.activeSelf)
			{
				if(spr_up_vip.gameObject.activeSelf)
				{
					spr_up_vip.transform.localPosition=new UnityEngine.Vector3(-228,59);
					btn_qqtq.transform.localPosition=new UnityEngine.Vector3(-94,62);
				}else
				{
					btn_qqtq.transform.localPosition=new UnityEngine.Vector3(-170,62);
				}

			}
			else
			{
				if(spr_up_vip.gameObject.activeSelf)
				{
					spr_up_vip.transform.localPosition=new UnityEngine.Vector3(-286,59);
					btn_qqtq.transform.localPosition=new UnityEngine.Vector3(-170,62);
				}else
				{
					btn_qqtq.transform.localPosition=new UnityEngine.Vector3(-255,62);
				}
			}

		


			
			//性别


			GameTools.SetPicUISprite (spr_up_sex, sex == 0 ? "by_lobby_rank_male2" : "by_lobby_rank_female2");
			lab_up_lv.text = buyuLv.ToString ();
			lab_up_name.text = MaskWordNew.MaskWork(userNick);
			GameTools.SetLabText_LimitW (lab_up_name, 200, 140);
			float nameWidth = GameTools.GetUILabelWH (lab_up_name).x;
			//公会图标
			if (factionBadgeLv <= 0) {
				spr_up_factionIcon.gameObject.SetActive (false);
				lab_up_facotionName.gameObject.SetActive (false);
				btn_Join.gameObject.SetActive (true);
					if (id == BY_GlobalData.m_iUserId) {
						lab_xian2.gameObject.SetActive (true);
						lab_Join.text = TextLib.GetText ("alert_858");
					} else {
						lab_xian2.gameObject.SetActive (false);
						lab_Join.text = TextLib.GetText ("alert_616");
					}
			} else {
				btn_Join.gameObject.SetActive (false);
				spr_up_factionIcon.gameObject.SetActive (true);
				lab_up_facotionName.gameObject.SetActive (true);
				lab_up_facotionName.text = factionName;
				FactionFlagData fa = FactionData.GetFactionFlagByNum(factionBadgeLv);
				GameTools.SetPicUISprite(spr_up_factionIcon,fa.icon_flag);
			}

			// In the iOS audit build the social buttons are hidden and the online-match button is
			// moved into their place.
			if(BY_GlobalData.IsIosAuditVer())
			{
				btn_Join.gameObject.SetActive(false);
				btn_give.gameObject.SetActive(false);
				btn_addFriend.gameObject.SetActive(false);
				btn_invite.gameObject.SetActive(false);
				btn_OpenAQ.transform.localPosition = new Vector3(-446.5f,-160.5f,0);

			}
			lab_friendCount.text = friendAmount.ToString();

			//炮的倍数
			GameTools.SetGoodsIconUISprite (spr_up_pao, gunNum, false);


			// gunBei must be a valid index into BY_GlobalData.m_allBet.
			lab_up_paobei.text = BY_GlobalData.m_allBet[gunBei].ToString ();


			//急速匹配
			lab_fast.text=TextLib.GetText("alert_708",new object[]{fastMatchNoOneTimes});
			//急速匹配
			lab_fastcount.text=fastMatchTimes.ToString();
			//深海挖矿关卡数
			this.lab_Levelcount.text=minerMaxRound.ToString();
			//总共星星数量
			this.lab_starnum.text=TextLib.GetText("alert_710",new object[]{minerTotalStar});
			//捕鱼捕到的
			this.lab_fishnum.text=TextLib.GetText("alert_709",new object[]{AQfishCount});
			//博饼次数
			this.lab_Doublecount.text=doubleCount.ToString();
			//计算胜率
			if(doubleCount>0)
			{
				this.lab_Winpre.text=TextLib.GetText("alert_711")+System.Math.Round((float)doubleWinCount*100/doubleCount)+"%";
			}else
			{
				this.lab_Winpre.text=TextLib.GetText("alert_711")+"0%";  //胜率
			}
			//捕鱼pk等级
			this.lab_AQ_lv.text=buyuLv.ToString ();//捕鱼pk等级



			//初始化日期
			year_Birthday=1985;
			month_Birthday=1;
			day_BirthDay=1;
			ShowRoleBirthday();
			//初始化年龄
			if(birthDay==-1)
			{
				index_Age=0;
				lab_BirthShow.text = "保密";
				lab_Age.text = "保密";
			}else
			{
				// Age is only the server year minus the birth year, so month and day are not taken
				// into account.
				index_Age=1;
				//初始化日期
				DateTime dateTemp=Tools.ConvertIntDateTime(birthDay);
				year_Birthday=dateTemp.Year;
				month_Birthday=dateTemp.Month;
				day_BirthDay=dateTemp.Day;
				CPrint.printString("UI_RoleInfo year:"+dateTemp.Year+",month:"+dateTemp.Month+",day:"+dateTemp.Day);
				lab_BirthShow.text = (BY_GlobalData.GetServerDateTime().Year - year_Birthday).ToString();
				lab_Age.text = (BY_GlobalData.GetServerDateTime().Year - year_Birthday).ToString();
			}

			//初始化星座
			this.lab_star_Show.text=this.starArr[index_Star];
			//初始化婚姻
			this.lab_MarriageShow.text=this.marriArr[index_Marriage];
			//初始化个性签名
			this.lab_AutoShow.text=BY_GlobalData.MaskWork(myAuto);
			// The input gets the unmasked signature, while the display label gets the masked one.
			this.autoInput.value=myAuto;
			//初始化实际设置
			this.lab_year.text = this.year_Birthday.ToString();
			this.lab_Month.text = this.month_Birthday.ToString();

			this.lab_Day.text = this.day_BirthDay.ToString();


			// The lists are rebuilt on every Init so their selection markers follow the indices
			// just received.
			this.SetAgeListView();
			this.SetStarListView();
			this.SetMarriageListView();


			spr_right.gameObject.SetActive(true);
		}

		/// <summary>
		/// Writes the edit-panel labels from the birthday fields and picker indices; each stepper
		/// click calls it after changing the fields.
		/// </summary>
		public void ShowRoleBirthday()
		{
			this.lab_year.text=this.year_Birthday.ToString();
			if (this.index_Age == 0) {
				this.lab_Age.text = "保密";
			} else {
				this.lab_Age.text = (BY_GlobalData.GetServerDateTime().Year - this.year_Birthday).ToString();
			}

			this.lab_Day.text=this.day_BirthDay.ToString();
			this.lab_Month.text=this.month_Birthday.ToString();
			this.lab_Star.text=this.starArr[index_Star];
			this.lab_Marriage.text=this.marriArr[index_Marriage];
		}

		/// <summary>
		/// 判断是公历闰年还是非闰年 
		/// </summary>
		public bool IsLeapYear(int year)
		{
			// Gregorian rule: 1900 is not a leap year (divisible by 100 but not 400), while 2000
			// is.
			if ((year % 4 == 0 && year % 100 != 0) || (year % 400 == 0)) {
				return true;
			} 
			else {
				return false;
			}
		}

		//设置星座列表
		private void SetStarListView()
		{
			// Existing children are reused and only missing ones are cloned from clone_star, so
			// repeated Init calls do not add duplicates.
			int len=this.table_star.childCount;
			for(int i=0;i<this.starArr.Length;i++){
				GameObject item_Go=null;
				if(i<len){
					item_Go=this.table_star.GetChild(i).gameObject;
				}else{
					item_Go=GameObject.Instantiate(clone_star);
				}
				item_Go.name="Star_"+i;
				item_Go.transform.parent=this.table_star.transform;
				// Rows are spaced 44 units apart from y -22, e.g. item 3 sits at y -154.
				item_Go.transform.localPosition=new Vector3(84,-22-(i*44),0);
				item_Go.transform.localScale=Vector3.one;

				UILabel lab_Star=item_Go.transform.FindChild("Label").GetComponent<UILabel>();
				UISprite spr_Star=item_Go.transform.FindChild("spr_Select").GetComponent<UISprite>();

				lab_Star.text=this.starArr[i];
				spr_Star.gameObject.SetActive(false);
				// Remembers the selected row's marker so a later click can switch it off.
				if(index_Star==i){
					this.spr_CurSelect=spr_Star;
					spr_Star.gameObject.SetActive(true);
				}
				item_Go.SetActive(true);

				AddClick(item_Go);
				// The Link component carries the row index that OnClick reads when a "Star_" item
				// is clicked.
				Link link=item_Go.GetComponent<Link>();
				if(link==null)
				{
					link=item_Go.AddComponent<Link>();
					link.LinkObject=i;
				}
				else
				{
					link.LinkObject=i;
				}
			}

			// Springs the scroll view back to its origin after the rebuild.
			SpringPanel.Begin (this.listView_Star.gameObject, new Vector3 (0, 0, 0), 100);

			GameTools.SetUIScrollViewScroll(this.listView_Star,this.table_star.transform,5);
		}
		/// <summary>
		/// Same reuse-or-clone pattern as the star list, with marriArr and names beginning
		/// "Marriage_".
		/// </summary>
		private void SetMarriageListView()
		{
			int len=this.table_Marriage.childCount;
			for(int i=0;i<this.marriArr.Length;i++){
				GameObject item_Go=null;
				if(i<len){
					item_Go=this.table_Marriage.GetChild(i).gameObject;
				}else{
					item_Go=GameObject.Instantiate(clone_star);
				}
				item_Go.name="Marriage_"+i;
				item_Go.transform.parent=this.table_Marriage.transform;
				item_Go.transform.localPosition=new Vector3(84,-22-(i*44),0);
				item_Go.transform.localScale=Vector3.one;

				UILabel lab_Star=item_Go.transform.FindChild("Label").GetComponent<UILabel>();
				UISprite spr_Star=item_Go.transform.FindChild("spr_Select").GetComponent<UISprite>();

				lab_Star.text=this.marriArr[i];
				spr_Star.gameObject.SetActive(false);
				if(index_Marriage==i){
					this.spr_CurMarriSelect=spr_Star;
					spr_Star.gameObject.SetActive(true);
				}
				item_Go.SetActive(true);

				AddClick(item_Go);
				Link link=item_Go.GetComponent<Link>();
				if(link==null)
				{
					link=item_Go.AddComponent<Link>();
					link.LinkObject=i;
				}
				else
				{
					link.LinkObject=i;
				}
			}

			SpringPanel.Begin (this.listView_Marriage.gameObject, new Vector3 (0, 0, 0), 100);

			GameTools.SetUIScrollViewScroll(this.listView_Marriage,this.table_Marriage.transform,5);
		}

		//设置年龄列表
		private void SetAgeListView()
		{
			// Same reuse-or-clone pattern, with ageStrArr and names beginning "Age_".
			int len=this.table_age.childCount;
			for(int i=0;i<this.ageStrArr.Length;i++){
				GameObject item_Go=null;
				if(i<len){
					item_Go=this.table_age.GetChild(i).gameObject;
				}else{
					item_Go=GameObject.Instantiate(clone_star);
				}
				item_Go.name="Age_"+i;
				item_Go.transform.parent=this.table_age.transform;
				item_Go.transform.localPosition=new Vector3(84,-22-(i*44),0);
				item_Go.transform.localScale=Vector3.one;
				
				UILabel lab_Star=item_Go.transform.FindChild("Label").GetComponent<UILabel>();
				UISprite spr_Star=item_Go.transform.FindChild("spr_Select").GetComponent<UISprite>();
				
				lab_Star.text=this.ageStrArr[i];
				spr_Star.gameObject.SetActive(false);
				if(this.index_Age==i){
					this.spr_CurAgeSelect=spr_Star;
					spr_Star.gameObject.SetActive(true);
				}
				item_Go.SetActive(true);
				
				AddClick(item_Go);
				Link link=item_Go.GetComponent<Link>();
				if(link==null)
				{
					link=item_Go.AddComponent<Link>();
					link.LinkObject=i;
				}
				else
				{
					link.LinkObject=i;
				}
			}
			
			SpringPanel.Begin (this.listView_age.gameObject, new Vector3 (0, 0, 0), 100);
			
			GameTools.SetUIScrollViewScroll(this.listView_age,this.table_age.transform,5);
		}

		//年龄的选择
		private int index_Age=0;
		/// <summary>
		/// Selection marker of the age row, swapped by OnClick.
		/// </summary>
		private UISprite spr_CurAgeSelect;

		//星座选择
		private static int index_Star=0;
		/// <summary>
		/// Selection marker of the star-sign row, swapped by OnClick.
		/// </summary>
		private UISprite spr_CurSelect;

		//婚姻选择
		private static int index_Marriage=0;
		/// <summary>
		/// Selection marker of the marriage row, swapped by OnClick.
		/// </summary>
		private UISprite spr_CurMarriSelect;






		/// <summary>
		/// 获取星座。
		/// </summary>
		/// <param name="birthday"></param>
		/// <returns></returns>
		public static string GetStarSignByBirthDay(DateTime birthday)
		{
			//生日的再天文上面的分割开始日期
			string result = string.Empty;
			// Each stamp is the start month.day of a sign. January and February are mapped to 13
			// and 14, and March before the 21st to 15, so the range runs on past December without
			// wrapping.
			float[] starStamp = { 3.21f, 4.2f, 5.21f, 6.22f, 7.23f, 8.23f, 9.23f, 10.24f, 11.23f, 12.22f, 13.2f, 14.19f, 15.21f };
			string[] starSigns = { "白羊座", "金牛座", "双子座", "巨蟹座", "狮子座", "处女座", "天秤座", "天蝎座", "射手座", "魔羯座", "水瓶座", "双鱼座" };
			//获得当前生日的日期数
			float birth = 0;

			if (birthday.Month == 1) {
				// The day is formatted with two digits so the 5th becomes .05, not .5; e.g. 5
				// February gives 14.05, which falls between 13.2 and 14.19 and returns index 10.
				birth = float.Parse (String.Format ("13.{0:D2}", birthday.Day), System.Globalization.CultureInfo.InvariantCulture);
			} else if (birthday.Month == 2) {
				birth = float.Parse (String.Format ("14.{0:D2}", birthday.Day), System.Globalization.CultureInfo.InvariantCulture);
			} else if (birthday.Month == 3 && birthday.Day < 21 ) {  // 3月21日开始 为白羊座
				birth = float.Parse (String.Format ("15.{0:D2}",birthday.Day), System.Globalization.CultureInfo.InvariantCulture);
			} else {
				birth = float.Parse (String.Format ("{0}.{1:D2}",birthday.Month, birthday.Day), System.Globalization.CultureInfo.InvariantCulture);
			}

			// Looks for the pair of stamps around the value, e.g. 25 December gives 12.25, between
			// 12.22 and 13.2, so index 9; an empty string is returned if no pair matches.
			for (int i = 0; i < starStamp.Length - 1; i++)
			{
				//判断生日是否在星星grop开始和下一个grop之间  在话返回星座
				if (starStamp[i] <= birth && starStamp[i + 1] > birth)
				{
					result = starSigns[i];
					break;
				}
			}
			return result;
		}

	
		
		/// <summary>
		/// Compares against the fixed controls first, then the list rows by name prefix.
		/// "Marriage_" is tested before "Age_", and Contains is case-sensitive, so the two prefixes
		/// do not clash.
		/// </summary>
		protected override void OnClick(GameObject go)
		{
			CPrint.printString("click" + go.name);
			if(go == close_btn.gameObject)
			{
				DestroyUI ();
			}
			else if(go == btn_invite.gameObject)	// 邀请
			{
				// 不可以邀请
				if(isNoCanInvite()) 
				{
					return;
				}
				// 自己
				if(isSelf) 
				{
				}else
				{
					// Nothing is sent for one's own profile.
					UI_Faction.SendMsg_Invite(id);
				}
			}
			else if(go == btn_give.gameObject)  //送礼物
			{
				if (BY_GlobalData.GetGameState () == BY_GlobalData.State_Game.State_Game) {
					return;
				}
				if (BY_GlobalData.IsGuest ()) {
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_621"),string.Empty,null,false,null, 10);
					return;
				}
				//检查是否能像目标赠送(vip等级限制)
				BY_LbPlayerNode thePlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
				// The local player's VIP level comes from m_iTotalInfullNum divided by 100 and is
				// compared with presentLimitVipLv.
				int tempVipLv = BY_VipProfiles.GetVipLevel (thePlayerNode.m_iTotalInfullNum / 100);

				CPrint.printString ("UI_RoleInfo vipLv1 = " + tempVipLv);
				if (tempVipLv < BY_GlobalData.presentLimitVipLv) {//"您的vip等级不能赠送，需要达到VIP{0}"
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_330",BY_GlobalData.presentLimitVipLv),string.Empty,null,false,null, 10);
					return;
				}
				if(id != BY_GlobalData.m_iUserId)
				{
					string[] exten = new string[]{
						"2",id.ToString(),userNick
					};
					// The bag opens with "2", the target id and the nickname; the panel closes
					// only on this path.
					UIManager.OpenUI(UI_Id.UIId_Bag, exten);
				}else{
					return;
				}
				DestroyUI();
			}
			else if(go == btn_addFriend.gameObject)
			{
				if (BY_GlobalData.IsGuest ()) {
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_621"),string.Empty,null,false,null, 10);
					return;
				}
				// 已经判断过了，没有再次判断
				if(isFormApply == 1) 	
				{
					return;
				}

				// 已经是好友了，没有再次判断
				if(isFriend(id))
				{
					return;
				}
				// 自己
				if(isSelf) 
				{
					return;
				}
				// Opens the add-friend dialog with the target id and nickname.
				string[] exStr = new string[]{id.ToString(),userNick};
				UIManager.OpenUI(UI_Id.UIId_UI_AQ_AddFriend,exStr);
			}
			else if(go == btn_Vip.gameObject) // 充值
			{
				if(id != BY_GlobalData.m_iUserId) // 他人
				{
					return;
				}
				if (BY_GlobalData.GetGameState () == BY_GlobalData.State_Game.State_Game) {
					return;
				}
				UIManager.OpenUI(UI_Id.UIId_Lb_Vip,null);
				DestroyUI();
			}
			else if(go == btn_Join.gameObject) // 申请
			{
				if(id != BY_GlobalData.m_iUserId) // 他人
				{
					return;
				}
				if (BY_GlobalData.IsGuest ()) {
					BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_621"),null,null,false,null, 10);
					return;
				}
				if (BY_GlobalData.GetGameState () == BY_GlobalData.State_Game.State_Game) {
					return;
				}
				// Requests the player's own club and closes this panel.
				Faction.SendMsg_GetSelfClub(true);
				DestroyUI();
			}
			else if(go == btn_OpenAQ.gameObject)	// 联网对战
			{
				if (BY_GlobalData.GetGameState () == BY_GlobalData.State_Game.State_Game) {
					return;
				}
				if (AQ_FishTopUI.self != null && AQ_FishTopUI.self.gameObject.activeSelf) { // 在捕鱼游戏界面不能点击联网对战按钮
					BY_AlertPanel.m_instance.Display("你当前已经在该玩家的水族箱里", null, null, false, null, 10);
					return;
				}
				// Closes the friend list, leaves full-screen UI and hides the island before the
				// game opens.
				if(UI_Friend.self!=null)
				{
					UI_Friend.self.DestroyUI ();
				}
				MyRoot.Exit_FullScreenUI_Show();
				UIManager.EnterFishSceneHideUI();
				if(BY_LbIslandPanel.instance!=null){
					BY_LbIslandPanel.instance.m_goIsland.gameObject.SetActive(false);
				}
				if(isSelf) {
					// A null argument opens one's own game; another player is passed as a
					// BYGameFriend built from the static profile.
					AQ_GameMain.OpenAQ_Game(null);
				}else {
					BYGameFriend theFriend = new BYGameFriend();
					theFriend.nickName = userNick;
					theFriend.userID = id;
					theFriend.lv = buyuLv;
					theFriend.headIconUrl = url; 
					theFriend.lv_vip = vipLv;
					theFriend.sex= sex;
					// The friend type comes from the same isFriend check used for the add-friend
					// button.
					if(isFriend(id)) {
						theFriend.friendType = BYGameFriend.BYGameFriendType.Type_Friend;
					}else {
						theFriend.friendType = BYGameFriend.BYGameFriendType.Type_Recommend;
					}

					AQ_GameMain.OpenAQ_Game(theFriend);
				}
				DestroyUI ();
			}
			else if(go == btn_tq.gameObject)
			{
				UIManager.OpenUI(UI_Id.UIId_TeQuan, 1);
			}
			else if(go==btn_OpenVip.gameObject){
				// Chooses by the local player's BY_GlobalData.memberType, not by the viewed
				// player's QQMemberType.
				if(BY_GlobalData.memberType==0)
				{
					UIManager.OpenUI(UI_Id.UIId_OpenQQVip, 0);
				}
				else
				{
					UIManager.OpenUI(UI_Id.UIId_OpenQQVip, 1);
				}
			}
			else if(go==btn_qqtq.gameObject)
			{
				UIManager.OpenUI(UI_Id.UIId_TeQuan, 2);
			}
			else if(go==this.spr_tq.gameObject)
			{
				if(platform == 1)
				{
					InsideMsgUtil.SendInsideMsg("-206", "好友从微信游戏中心启动尊享特权");
				}
			}
			else if (go == btn_Edit.gameObject) {
				this.Panel_secondUI.gameObject.SetActive (true);
			} 

			else if (go == cancel_btn.gameObject) {
				this.Panel_secondUI.gameObject.SetActive (false);
			} 
			else if (go == btn_Age.gameObject) {
				// When the birthday panel is open, this click only closes it.
				if (panel_Birthday.gameObject.activeSelf) {
					panel_Birthday.gameObject.SetActive (false);
					return;
				}
				if (this.tm_Birth.gameObject.activeSelf) {
					this.tm_Birth.gameObject.SetActive (false);
				} else {
					this.tm_Birth.gameObject.SetActive (true);
				}
			} 
			else if (go==this.btn_YearAdd.gameObject) {
				// The year cannot pass the server's current year; a non-leap year turns 29
				// February into the 28th.
				if (this.year_Birthday == BY_GlobalData.GetServerDateTime ().Year) {
					return;
				}
				this.year_Birthday++;
				if(!IsLeapYear(this.year_Birthday)) {
					if(this.month_Birthday==2 && this.day_BirthDay == 29){
						this.day_BirthDay=28;
					}
				}

				// In the current month of the current year, a day after today resets to 1.
				if (this.year_Birthday == BY_GlobalData.GetServerDateTime ().Year) {//如果加入年当年了，就判断月份是否
					if (this.month_Birthday == BY_GlobalData.GetServerDateTime ().Month) {
						if (this.day_BirthDay > BY_GlobalData.GetServerDateTime ().Day) {
							this.day_BirthDay = 1;
						}
					}
				}
				this.ShowRoleBirthday ();
			} else if (go==this.btn_YearMinus.gameObject) {
				// 1900 is the lowest year allowed.
				if (this.year_Birthday <= 1900) {
					//已经是最低年了
					return;
				}
				this.year_Birthday--;
				if(!IsLeapYear(this.year_Birthday)) {
					if(this.month_Birthday==2 && this.day_BirthDay == 29){
						this.day_BirthDay=28;
					}
				}
				if (this.year_Birthday == BY_GlobalData.GetServerDateTime ().Year) {//如果加入年当年了，就判断月份是否
					if (this.month_Birthday == BY_GlobalData.GetServerDateTime ().Month) {
						if (this.day_BirthDay > BY_GlobalData.GetServerDateTime ().Day) {
							this.day_BirthDay = 1;
						}
					}
				}
				this.ShowRoleBirthday ();
			} else if (go==this.btn_MonthAdd.gameObject) {
				// The month wraps to 1 after 12, or after the current month when the year is the
				// current year; e.g. in month 5 of the current year, 5 goes to 1.
				int toolMonth = 12;
				if (this.year_Birthday == BY_GlobalData.GetServerDateTime ().Year) {
					toolMonth = BY_GlobalData.GetServerDateTime ().Month;
				}
				if (this.month_Birthday >= toolMonth) {
					this.month_Birthday = 1;
				} else {
					this.month_Birthday++;
				}
				if (this.year_Birthday == BY_GlobalData.GetServerDateTime ().Year) {//如果加入年当年了，就判断月份是否
					if (this.month_Birthday == BY_GlobalData.GetServerDateTime ().Month) {
						if (this.day_BirthDay > BY_GlobalData.GetServerDateTime ().Day) {
							this.day_BirthDay = 1;
						}
					}
				}
				// Days are counted with the UI culture's calendar; a day beyond them resets to 1,
				// e.g. 31 January moved to a 28-day February becomes day 1.
				int dayNum = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth 
					(this.year_Birthday, this.month_Birthday);
				if (this.day_BirthDay > dayNum) {
					this.day_BirthDay = 1;
				}
				this.ShowRoleBirthday ();
			} else if (go==this.btn_MonthMinus.gameObject) {
				int toolMonth = 12;
				if (this.year_Birthday == BY_GlobalData.GetServerDateTime ().Year) {
					toolMonth = BY_GlobalData.GetServerDateTime ().Month;
				}
				// Going down from 1 wraps to 12, or to the current month in the current year.
				if (this.month_Birthday == 1) {
					this.month_Birthday = toolMonth;
				} else {
					this.month_Birthday--;
				}
				if (this.year_Birthday == BY_GlobalData.GetServerDateTime ().Year) {//如果加入年当年了，就判断月份是否
					if (this.month_Birthday == BY_GlobalData.GetServerDateTime ().Month) {
						if (this.day_BirthDay > BY_GlobalData.GetServerDateTime ().Day) {
							this.day_BirthDay = 1;
						}
					}
				}
				int dayNum = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth 
					(this.year_Birthday, this.month_Birthday);
				if (this.day_BirthDay > dayNum) {
					this.day_BirthDay = 1;
				}
				this.ShowRoleBirthday ();
			} else if (go==this.btn_DayAdd.gameObject || go == this.btn_DayMinus.gameObject) {
				int dayNum = System.Threading.Thread.CurrentThread.CurrentUICulture.Calendar.GetDaysInMonth 
					(this.year_Birthday, this.month_Birthday);
				CPrint.printString ("UI_RoleInfo 当月有多少天 day = " + dayNum);
				// Going up wraps to 1 after today in the current month of the current year,
				// otherwise after the last day of the month.
				if (go==this.btn_DayAdd.gameObject) {
					//如果加入年当年了，就判断月份是否
					if (this.year_Birthday == BY_GlobalData.GetServerDateTime ().Year
						&& this.month_Birthday == BY_GlobalData.GetServerDateTime ().Month
						&& this.day_BirthDay == BY_GlobalData.GetServerDateTime ().Day) {
						this.day_BirthDay = 1;
					} else if (this.day_BirthDay == dayNum) {
						this.day_BirthDay = 1;
					} else {
						this.day_BirthDay++;
					}
				} else {
					//如果加入年当年了，就判断月份是否
					if (this.year_Birthday == BY_GlobalData.GetServerDateTime ().Year
						&& this.month_Birthday == BY_GlobalData.GetServerDateTime ().Month && this.day_BirthDay == 1) {
						// Going down from day 1 wraps to today in the current month, otherwise to
						// the month's last day.
						this.day_BirthDay = BY_GlobalData.GetServerDateTime ().Day;
					} else if (this.day_BirthDay == 1) {
						this.day_BirthDay = dayNum;
					} else {
						this.day_BirthDay--;
					}
				}
				this.ShowRoleBirthday ();

			} else if (go==this.btn_Star.gameObject) {
				if (this.tm_Star.gameObject.activeSelf == true) {
					this.tm_Star.gameObject.SetActive (false);
				} else {
					this.tm_Star.gameObject.SetActive (true);
				}
			} else if (go==this.btn_Marriage.gameObject) {
				if (this.tm_Marriage.gameObject.activeSelf == false) {
					this.tm_Marriage.gameObject.SetActive (true);
				} else {
					this.tm_Marriage.gameObject.SetActive (false);
				}
			} else if (go.name.Contains ("Star_")) {
				// Rows without a Link or an index are ignored.
				Link link = go.transform.GetComponent<Link> ();
				if (link == null) {
					return;
				}
				object linkObj = link.LinkObject;
				if (linkObj == null) {
					return;
				}
				//切换索引
				index_Star = (int)linkObj;
				//切换选中
				this.spr_CurSelect.gameObject.SetActive (false);
				this.lab_Star.text = starArr [index_Star];
				this.spr_CurSelect = go.transform.FindChild ("spr_Select").GetComponent<UISprite> ();
				go.transform.FindChild ("spr_Select").gameObject.SetActive (true);
				this.tm_Star.gameObject.SetActive (false);
			} else if (go.name.Contains ("Marriage_")) {
				Link link = go.transform.GetComponent<Link> ();
				if (link == null) {
					return;
				}
				object linkObj = link.LinkObject;
				if (linkObj == null) {
					return;
				}
				//切换索引
				index_Marriage = (int)linkObj;
				//切换选中
				this.spr_CurMarriSelect.gameObject.SetActive (false);
				this.lab_Marriage.text = this.marriArr [index_Marriage];
				this.spr_CurMarriSelect = go.transform.FindChild ("spr_Select").GetComponent<UISprite> ();
				go.transform.FindChild ("spr_Select").gameObject.SetActive (true);
				this.tm_Marriage.gameObject.SetActive (false);
			} else if (go.name.Contains ("Age_")) {
				Link link = go.transform.GetComponent<Link> ();
				if (link == null) {
					return;
				}
				object linkObj = link.LinkObject;
				if (linkObj == null) {
					return;
				}
				//切换索引
				this.index_Age = (int)linkObj;
				// Index 2 shows the age and also opens the birthday panel for editing.
				if (this.index_Age == 2) {	//自己选择修改达日期面板
					this.lab_Age.text = (BY_GlobalData.GetServerDateTime().Year - this.year_Birthday).ToString();
					this.panel_Birthday.gameObject.SetActive(true);
				}else if(this.index_Age == 0)
				{
					this.lab_Age.text = "保密";
				}else
				{
					this.lab_Age.text = (BY_GlobalData.GetServerDateTime().Year - this.year_Birthday).ToString();
				}
				//切换选中
				this.spr_CurAgeSelect.gameObject.SetActive (false);
				this.spr_CurAgeSelect = go.transform.FindChild ("spr_Select").GetComponent<UISprite> ();
				go.transform.FindChild ("spr_Select").gameObject.SetActive (true);
				this.tm_Birth.gameObject.SetActive (false);
			} else if ( go == confirm_btn.gameObject) {
				//发送设置基本资料
				if (this.index_Age == 0) {//保密 
					SendSetInfo (-1, index_Star, index_Marriage,   this.autoInput.value);
				} else {
					// Other choices send the stepper date as text "y-m-d", parsed by
					// Tools.getDateTimeByStr and narrowed to int after ConvertDateTime2Long.
					string birthDayServer = year_Birthday+"-"+month_Birthday+"-"+day_BirthDay;
					DateTime birthTimeTemp = Tools.getDateTimeByStr (birthDayServer);
					SendSetInfo ((int)Tools.ConvertDateTime2Long (birthTimeTemp), index_Star, index_Marriage,  this.autoInput.value);
				}
			}
		}

		/***
		 * 获取个人信息
		 * 
		 */
		#region 获取个人信息
	
		/***
		 * 获取个人信息-客户端发送协议
		 * 
		 */
		public static void SendGetInfo(int id, bool isfromSearch = false)
		{
			// Builds message 224: in the lobby it goes over lobby HTTP, in the game through the
			// dispatcher with the fish HTTP key, and in any other state nothing is sent. isfromSy
			// is set in every case.
			CPrint.printString ("UI_RoleInfo SendGetInfo --- 获取个人信息--id:"+id);
			sendGetInfo req = new sendGetInfo();
			req.id = id;
			UI_RoleInfo.isfromSy = isfromSearch;
			if (BY_GlobalData.GetGameState () == BY_GlobalData.State_Game.State_Lobby) {
				BY_LbHttpMsgReq.HttpSendMsg (224, req);
			} else if (BY_GlobalData.GetGameState () == BY_GlobalData.State_Game.State_Game) {
				DispatcherUtil.SendMsg ((short)224, req, (GDUtil.globalParams as BY_GameGlobalParam).m_strFishHttpKey);
			}
		}

		/// <summary>
		/// Sequential layout keeps the field order: header first, then id.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class sendGetInfo
		{
			//请求编号
			public LBMsgHeadDef msgHead = new LBMsgHeadDef();
			public int id;
		}
		/***
		 * 获取个人信息--服务端返回协议解析
		 * 
		 */
		public static void HandleInfo(byte[] pMsg)
		{
			// The reply is dropped when it is empty or when no panel instance is alive.
			if (pMsg == null || pMsg.Length <= 0 || self == null)
			{
				return;
			}

			// Reading starts at offset 4 and goes in a fixed order; strings use fixed widths of
			// 32, 256, 64 and 128, so this order must match the server's layout.
			DataInputStream dis = new DataInputStream(pMsg, 4);
			id=dis.ReadInt();
			userNick=dis.ReadString(32);
			sex=dis.ReadInt();
			buyuLv=dis.ReadInt();
			url=dis.ReadString(256);
			vipLv=dis.ReadInt();
			gunNum=dis.ReadInt();
			// A gun id of 0 or below would give no icon, so 1000 is used instead.
			if (gunNum <= 0) {
				gunNum = 1000; 
			}
			gunBei=dis.ReadInt();
			factionName=dis.ReadString(64);
			factionBadgeLv=dis.ReadInt();
			factiongZhiwei=dis.ReadInt();
			friendAmount = dis.ReadInt ();
			fastMatchTimes= dis.ReadInt ();
			fastMatchNoOneTimes= dis.ReadInt ();
			minerMaxRound = dis.ReadInt ();
			minerTotalStar = dis.ReadInt ();
			AQfishCount = dis.ReadInt();

			doubleCount = dis.ReadInt ();
			doubleWinCount = dis.ReadInt ();
			centerTime=dis.ReadLong();
			platform=dis.ReadInt();
			QQMemberType=dis.ReadInt();
			birthDay=dis.ReadInt();
			index_Star=dis.ReadInt();
			index_Marriage=dis.ReadInt();
			myAuto=dis.ReadString(128);
			// Only negative indices are clamped, since both values index arrays in Init.
			if(index_Star<0){
				index_Star=0;
			}
			if(index_Marriage<0){
				index_Marriage=0;
			}
			CPrint.printError ("id ="+id + "vipLv =" + vipLv +",buyuLv="+buyuLv+",gunNum="+gunNum+",gunBei="+gunBei+",factiongZhiwei = "+factiongZhiwei+",doubleCount = "+doubleCount+",doubleWinCount = "+doubleWinCount+",centerTime = "+centerTime+",转换：" + Tools.JaveTimeToFormat(centerTime, "yyyy年MM月dd日 HH:mm") + ",platform = " + platform + ",QQMemberType=" + QQMemberType+",birthDay = "+birthDay+",index_Star="+index_Star+",index_Marriage="+index_Marriage+",myAuto="+myAuto);

			if(self != null)
			{
				// isSelf must be set before Init, which reads it for buttons, head image and
				// isFriend.
				self.isSelf =  BY_GlobalData.m_iUserId == id;
				self.Init ();
			}
		}
		#endregion
		/**
		 * 设置个人信息
		 */
		#region 设置个人信息

		/*
		 * 设置个人信息-客户端发送协议。
		 */
		public static void SendSetInfo(int birthTime, int starIndex ,int stateIndex, string autoStr)
		{
			// Always sent over lobby HTTP as message 225, whatever the game state.
			CPrint.printString ("UI_RoleInfo SendSetInfo --- 获取设置个人信息--birthTime:" + birthTime+",starIndex = "+starIndex +",stateIndex = "+stateIndex+",autoStr = "+autoStr);
			sendSetInfo req = new sendSetInfo();
			req.birthTime = birthTime;
			req.starIndex = starIndex;
			req.stateIndex = stateIndex;
			req.autoStr = autoStr;
			BY_LbHttpMsgReq.HttpSendMsg(225, req);
		}
		/// <summary>
		/// Sequential layout: header, birth time, star index, marriage index, then the signature.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		private class sendSetInfo
		{     
			//请求编号
			public LBMsgHeadDef msgHead= new LBMsgHeadDef();
			public int birthTime;
			public int starIndex ;
			public int stateIndex;
			
			/// <summary>
			/// Tagged with 128, the same width HandleInfo uses to read the signature.
			/// </summary>
			[MyAttribute(128)]
			public string autoStr;

		}
		/*
		 * 设置个人信息-服务端返回协议解析
		 */
		public static void HandleInfo_Set(byte[] pMsg)
		{
			// Only the presence of a reply is checked; its content is not read.
			if (pMsg == null || pMsg.Length <= 0 || self == null)
			{
				return;
			}
			// Copies the edit labels into the display labels, masks the signature and closes the
			// edit panel.
			self.lab_BirthShow.text = self.lab_Age.text;
			self.lab_star_Show.text = self.lab_Star.text;
			self.lab_AutoShow.text = MaskWordNew.MaskWork (self.autoInput.value);
			self.lab_MarriageShow.text = self.lab_Marriage.text;
			self.Panel_secondUI.gameObject.SetActive(false);
		}

		#endregion
	}
}
