/*
 * Drives the Grand Prix challenge panel, which builds one rank row per award tier and fills it
 * with rewards, the daily leaders and the player's own daily rank. Awake requests the prize data
 * and the weekly ranking over the network, and the Get* methods below then receive the replies and
 * write them into the labels. ShowUI refreshes the challenge button, copies the award table and
 * the challenge-rate cap from GrandPrixData, and creates the rank rows once. The static AllowEnter
 * and EnterGame gate entry and start the match, and they share the static shotNum with the panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Happy_BuYu;
using UnityEngine;
using PokerCommon.Util;
using Sdk;
using DG.Tweening;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Game;
using Happy_BuYu.Lobby;
using Happy_BuYu.GrandPrix;

//大奖赛
public class UI_GrandPrix_ConChallenge : BY_BasePanel
{
	/// <summary>
	/// Remaining shots from the last data reply; it is static so that the static AllowEnter can
	/// read it without a panel instance.
	/// </summary>
	private const string TAG = "UI_GrandPrix_ConChallenge";
	public List<GameObject> list = new List<GameObject>();
	public Transform DayRankClone;
    public UIButton btn_GrandPrixRule;
	public UIButton btn_Close;
	public UISprite spr_DayRank_Title;
	public UILabel lab_Ranking;
	public UIButton btn_GetAwade;
	public UIButton btn_ConChallenge;
	public UILabel lab_WeekIntegral;
	public UILabel lab_DayIntegral;
	/// <summary>
	/// Remaining shots from the last data reply; it is static so that the static AllowEnter can
	/// read it without a panel instance.
	/// </summary>
	public static int shotNum;
	public UISprite spr_CpmChallenge_txt;
	public UISprite spr_Daimond;
	public UILabel lab_ContinueChallenge_txt;
	public UILabel lab_Week_IndividualPoints;
	public UILabel lab_AwardWeek_Name;
	public UILabel lab_DayRank;
	public UILabel lab_DayRank2;
	public UILabel lab_AwardDay_Name;
	public UILabel lab_DayIndividualPoints;
	public UITexture GrandPrix_texture_head;
	public int[][][] grandPrix_AwardData;
	public UILabel lab_WeekChampion_Time;
	public int max_challengeRate;
	public UILabel lab_Daimond;
	public int isOpenWeek;
	public int TodayIntegral;
	/// <summary>
	/// The player's daily rank, where 0 or less means unranked; TipsIamHere reads it to choose a
	/// label and to mark the matching tier.
	/// </summary>
	int rankTempDay = 0;
	/// <summary>
	/// Server-time threshold that gates both the today-points label and the daily rank request in
	/// ShowUI; while it is 0, any server time at or above 0 passes.
	/// </summary>
	public static long nextRefreshTime = 0;


	public static UI_GrandPrix_ConChallenge self = null;
	public override void Awake()
	{
		// Self is assigned before base.Awake and before the network requests, so that any reply
		// handler reaching the panel through self finds it set.
		self = this;
		DayRankClone = transform.Find("Right_GrandPrixRank/DayRankClone");
		base.Awake();
		GrandPrixNetSender.SendGetBigPrizeData();
		GrandPrixNetSender.SendWeekRankData();
		BY_LbPlayerNode myPlayer = GDUtil.myPlay as BY_LbPlayerNode;
		FriendManage.DownloadFriendHead(myPlayer.headIconUrl, null, GrandPrix_texture_head, null);
	}
	//大奖赛排行榜的条目
	public void CreateGrandPrixRank()
	{
		// Creates one clone of the hidden template per award tier, 240 units apart along x (tier 2
		// sits at the template x + 480), so list[i] lines up with grandPrix_AwardData[i] for every
		// later method.
		for (int i = 0; i < grandPrix_AwardData.Length; i++)
		{
			Transform tran = Tools.Instantiate(DayRankClone.gameObject, DayRankClone.parent, Vector3.zero, Vector3.zero).transform;
			list.Add(tran.gameObject);
			//追加条目偏移值X
			list[i].transform.localPosition = Tools.GetVector3(DayRankClone.localPosition.x + 240 * i, DayRankClone.localPosition.y, DayRankClone.localPosition.z);
			list[i].name = "GrandPrix_" + i;
			list[i].gameObject.SetActive(true);
			list[i].transform.localScale = Vector3.one;
		}
	}
	public void ShowGrandPrixRankInfo()
	{
		//设置大奖赛排行榜奖励信息，如第一名：100000金币，捕炮左等
		for (int i = 0; i < list.Count; i++)
		{
			// Each tier row holds [rank from, rank to] at index 0 and [item id, count] at index 2;
			// rows 0 to 2 get fixed title sprites, row 3 shows the fixed text "4-10", and rows 4
			// and up build their text from the data range, for example [11, 20] gives "11-20".
			UISprite titleSpr = list[i].transform.Find("DayRank_Title/spr_DayRank_Title").GetComponent<UISprite>();
			UISprite leftBgSpr = list[i].transform.Find("DayRank_Bg/spr_DayRank_Le").GetComponent<UISprite>();
			UISprite rightBgSpr = list[i].transform.Find("DayRank_Bg/spr_DayRank_Ri").GetComponent<UISprite>();
			UILabel rankingLab = list[i].transform.Find("DayRank_Title/lab_Ranking").GetComponent<UILabel>();
			UISprite spr_Award_Bg = list[i].transform.Find("spr_Award_Bg").GetComponent<UISprite>();


			UILabel lab_Award_No = spr_Award_Bg.transform.Find("lab_Award_No").GetComponent<UILabel>();

			if (i == 0)
			{
				PicLib.SetUISpriteByNum(titleSpr, "by_bigmatch_1st");
				PicLib.SetUISpriteByNum(leftBgSpr, "by_bigmatch_7");
				PicLib.SetUISpriteByNum(rightBgSpr, "by_bigmatch_7");
            }
			else if (i == 1)
			{
				PicLib.SetUISpriteByNum(titleSpr, "by_bigmatch_2nd");
				PicLib.SetUISpriteByNum(leftBgSpr, "by_bigmatch_9");
				PicLib.SetUISpriteByNum(rightBgSpr, "by_bigmatch_9");
			}
			else if (i == 2)
			{
				PicLib.SetUISpriteByNum(titleSpr, "by_bigmatch_3rd");
				PicLib.SetUISpriteByNum(leftBgSpr, "by_bigmatch_10");
				PicLib.SetUISpriteByNum(rightBgSpr, "by_bigmatch_10");
			}
			else if (i == 3)
			{
				PicLib.SetUISpriteByNum(titleSpr, "by_bigmatch_4st");
				rankingLab.gameObject.SetActive(true);
				rankingLab.text = "4-10";
				PicLib.SetUISpriteByNum(leftBgSpr, "by_bigmatch_8");
				PicLib.SetUISpriteByNum(rightBgSpr, "by_bigmatch_8");
				Vector3 rankingPos = Tools.GetVector3(-25f, 3f, 0f);
				rankingLab.transform.localPosition = rankingPos;
			}
			else if (i >= 4)
			{
				titleSpr.gameObject.SetActive(false);
				rankingLab.gameObject.SetActive(true);
				PicLib.SetUISpriteByNum(leftBgSpr, "by_bigmatch_8");
				PicLib.SetUISpriteByNum(rightBgSpr, "by_bigmatch_8");
				rankingLab.text = grandPrix_AwardData[i][0][0] + "-" + grandPrix_AwardData[i][0][1];
			}

			// Three specific item ids map to dedicated sprites, and any other id falls back to the
			// generic goods icon.
			if (grandPrix_AwardData[i][2][0] == 608)
			{
				PicLib.SetUISpriteByNum(spr_Award_Bg, "by_bigmatch_paozuo");
			}
			else if (grandPrix_AwardData[i][2][0] == 607)
			{
				PicLib.SetUISpriteByNum(spr_Award_Bg, "by_bigmatch_paozuo2");
			}
			else if (grandPrix_AwardData[i][2][0] == 606)
			{
				PicLib.SetUISpriteByNum(spr_Award_Bg, "by_bigmatch_paozuo3");
			}
			else
			{
				GameTools.SetGoodsIconUISprite(spr_Award_Bg, grandPrix_AwardData[i][2][0], true);
			}

			spr_Award_Bg.MakePixelPerfect();
			lab_Award_No.text = "*" + grandPrix_AwardData[i][2][1];

		}
	}
	//显示IamHere
	public void TipsIamHere()
	{
		if (rankTempDay > 0)
		{
			lab_DayRank.gameObject.SetActive(true);
			lab_DayRank2.gameObject.SetActive(false);
		}
		else
		{
			lab_DayRank.gameObject.SetActive(false);
			lab_DayRank2.gameObject.SetActive(true);

		}
		// Shows the marker on every tier whose inclusive range contains the rank; for example,
		// rank 7 matches a [4, 10] row, and rank 0 matches no row unless a range starts at 0 or
		// below.
		for (int i = 0; i < list.Count; i++)
		{
			UISprite spr_IamHere = list[i].transform.Find("spr_IamHere").GetComponent<UISprite>();

			if (rankTempDay >= grandPrix_AwardData[i][0][0] && rankTempDay <= grandPrix_AwardData[i][0][1])
			{
				spr_IamHere.gameObject.SetActive(true);
			}
			else
			{
				spr_IamHere.gameObject.SetActive(false);
			}
		}
	}
	//获取大奖赛信息：挑战次数，周积分，今日积分，剩余子弹，周榜是否开启
	public void GetGrandPrixDataCon(int[] conArr)
	{
		// Reply layout: [0] challenges used, [1] week points, [2] today points, [3] remaining
		// shots, [4] week-open flag; shotNum and challengeTime are stored before
		// ShowGrandPrixButtonLab, which reads them.
		GrandPrixData.challengeTime = conArr[0];
		lab_WeekIntegral.text = conArr[1].ToString();
		TodayIntegral = conArr[2];
		SetGrandPrixeTodayIntegral();
		shotNum = conArr[3];
		isOpenWeek = conArr[4];
		ShowGrandPrixButtonLab();
	}
	/// <summary>
	/// 设置当天积分
	/// </summary>
	public void SetGrandPrixeTodayIntegral()
	{
		if (BY_GlobalData.GetServerTime() >= nextRefreshTime)
		{
			lab_DayIntegral.text = TodayIntegral.ToString();
		}
	}

	/// <summary>
	/// 设置挑战按钮的显示
	/// </summary>
	public void ShowGrandPrixButtonLab()
	{
		// With no shots left, a first challenge shows the free label, while a repeat challenge
		// shows the bonus percent and the diamond cost; with shots left, the continue label is
		// shown instead.
		if (shotNum == 0) //无剩余子弹
		{
			if (GrandPrixData.challengeTime == 0)
			{
				PicLib.SetUISpriteByNum(spr_CpmChallenge_txt, "by_bigmatch_mftz");
				spr_Daimond.gameObject.SetActive(false);
				spr_CpmChallenge_txt.transform.localPosition = Tools.GetVector3(0, 8, 0);
				lab_ContinueChallenge_txt.gameObject.SetActive(false);
			}
			else if (GrandPrixData.challengeTime > 0)
			{
				PicLib.SetUISpriteByNum(spr_CpmChallenge_txt, "by_bigmatch_tz");
				spr_Daimond.gameObject.SetActive(true);
				spr_CpmChallenge_txt.transform.localPosition = Tools.GetVector3(0, 20, 0);
				lab_ContinueChallenge_txt.gameObject.SetActive(true);
				// The bonus shows challengeTime percent below the GrandPrixData cap, and otherwise
				// the panel's max_challengeRate field, which ShowUI copies from that same cap.
				if (GrandPrixData.challengeTime < GrandPrixData.max_challengeRate)
				{
					lab_ContinueChallenge_txt.text = "再次挑战积分加成" + GrandPrixData.challengeTime + "%";
				}
				else if (GrandPrixData.challengeTime >= GrandPrixData.max_challengeRate)
				{
					lab_ContinueChallenge_txt.text = "再次挑战积分加成" + max_challengeRate + "%";
				}
				for (int i = 0; i < GrandPrixData.grandPrix_CostData.Length; i++)//钻石条件判定
				{
					if (GrandPrixData.challengeTime == 0)
					{
						spr_Daimond.gameObject.SetActive(false);
						lab_Daimond.text = 0 + string.Empty;
					}
					else
					{
						spr_Daimond.gameObject.SetActive(true);
						// Cost rows are [first challenge, last challenge or -1 for open-ended,
						// icon id, cost] and are matched against the next challenge number; for
						// example, challengeTime 2 looks up 3 and matches [3, 5, ...] or [3, -1,
						// ...]. A later matching row overwrites an earlier one.
						if (GrandPrixData.grandPrix_CostData[i][0] <= GrandPrixData.challengeTime + 1 && GrandPrixData.grandPrix_CostData[i][1] >= GrandPrixData.challengeTime + 1)
						{
							GameTools.SetGoodsIconUISprite(spr_Daimond, GrandPrixData.grandPrix_CostData[i][2], false);
							lab_Daimond.text = GrandPrixData.grandPrix_CostData[i][3].ToString();

						}
						else if (GrandPrixData.grandPrix_CostData[i][0] <= GrandPrixData.challengeTime + 1 && GrandPrixData.grandPrix_CostData[i][1] == -1)
						{
							GameTools.SetGoodsIconUISprite(spr_Daimond, GrandPrixData.grandPrix_CostData[i][2], false);
							lab_Daimond.text = GrandPrixData.grandPrix_CostData[i][3].ToString();

						}
					}
				}
			}
		}
		else if (shotNum > 0)
		{
			PicLib.SetUISpriteByNum(spr_CpmChallenge_txt, "by_bigmatch_jxtz");
			spr_Daimond.gameObject.SetActive(false);
			spr_CpmChallenge_txt.transform.localPosition = Tools.GetVector3(0, 8, 0);
			lab_ContinueChallenge_txt.gameObject.SetActive(false);
		}

		spr_CpmChallenge_txt.MakePixelPerfect();


	}
	//获取大奖赛每周冠军数据：积分，昵称
	public void GetGrandPrixWeekData(string[] constrArr)
	{
		// isOpenWeek comes from the reply to GetGrandPrixDataCon, so week data handled before that
		// reply is shown as not open.
		if (isOpenWeek == 1)
		{
			if (constrArr != null)
			{
				// Index 5 holds the champion's points and index 1 the nickname, which is passed
				// through the word mask before it is width-limited.
				if (constrArr[5] == "0")
				{
					lab_Week_IndividualPoints.text = "0";
				}
				else
				{
					lab_Week_IndividualPoints.text = constrArr[5];
				}

				if (constrArr[1] == null)
				{
					lab_AwardWeek_Name.text = "暂无数据";
				}
				else
				{
					lab_AwardWeek_Name.text = MaskWordNew.MaskWork(constrArr[1]);

					GameTools.SetLabText_LimitW(lab_AwardWeek_Name, 206, 225);
				}
			}
			else
			{
				lab_Week_IndividualPoints.text = "0";
				lab_AwardWeek_Name.text = "暂无数据";
			}
		}
		else
		{
			lab_Week_IndividualPoints.text = "0";
			lab_AwardWeek_Name.text = "暂无数据";
			lab_WeekChampion_Time.text = "暂未开启";
		}
	}
	//查看自己大奖赛的每日排名和积分
	public void GetGrandPrixRankDayData(int rankDay)
	{
		rankTempDay = rankDay;//保存玩家排名名次
		if (rankTempDay > 0)
		{
			lab_DayRank.text = rankTempDay.ToString();
		}

		TipsIamHere();
	}
	public void GetGrandPrixDayData(string[][] UserDayRank)
	{
		// Row i of the daily leaders fills tier entry i, and rows past the number of entries are
		// ignored; entries with no row get the placeholder name and 0 points.
		for (int i = 0; i < list.Count; i++)
		{
			if (i < UserDayRank.Length)
			{

				UILabel lab_AwardDay_Name = list[i].transform.Find("lab_AwardDay_Name").GetComponent<UILabel>();
				UILabel lab_DayIndividualPoints = list[i].transform.Find("lab_IndividualPoints_txt/lab_DayIndividualPoints").GetComponent<UILabel>();
				lab_DayIndividualPoints.text = UserDayRank[i][5];
				lab_AwardDay_Name.text = MaskWordNew.MaskWork(UserDayRank[i][1]);
				GameTools.SetLabText_LimitW(lab_AwardDay_Name, 100, 361 - 241);


			}
			else
			{
				UILabel lab_AwardDay_Name = list[i].transform.Find("lab_AwardDay_Name").GetComponent<UILabel>();
				UILabel lab_DayIndividualPoints = list[i].transform.Find("lab_IndividualPoints_txt/lab_DayIndividualPoints").GetComponent<UILabel>();
				lab_AwardDay_Name.text = "暂无数据";
				lab_DayIndividualPoints.text = "0";
			}
		}
	}
	public static long getNextTime()
	{
		// Starts at today's midnight plus 7 h 10 min and steps in 30-minute increments before each
		// comparison, so the first candidate is 07:40; for example, at server time 08:05 it
		// returns 08:10, and at 06:00 it returns 07:40.
		long TodayBeijing2PM = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0) + (7 * 3600 * 1000) + (10 * 1000 * 60);//当天0点  +  7小时   +  10分钟的毫秒数
		long timeVal = 30 * 60 * 1000; //毫秒数
		while (true)
		{
			TodayBeijing2PM += timeVal;
			if (TodayBeijing2PM > BY_GlobalData.GetServerTime())
			{
				return TodayBeijing2PM;
			}

		}
	}
	//大奖赛结束时间
	public void GetGrandWeekTime()
	{
		DateTime ThisWeektime = BY_GlobalData.GetServerDateTime();
		//下周日时间
		string NextWeekSunday = Tools.UnityTimeToFormat(Tools.GetTime_DayOfNextWeekZeroPoint(ThisWeektime, 1), "MM.dd");
		string ThisWeekTime = Tools.UnityTimeToFormat(Tools.GetTime_DayOfNextWeekZeroPoint(ThisWeektime, -5), "MM.dd");
		lab_WeekChampion_Time.text = ThisWeekTime + "-" + NextWeekSunday;
	}
	protected override void OnClick(GameObject go)
	{
		base.OnClick(go);

		if (go == btn_GrandPrixRule.gameObject)
		{
			UIManager.OpenUI(UI_Id.UIId_GrandPrix_Rule, null, 0f, 0f);//大奖赛规则
		}
		else if (go == btn_GetAwade.gameObject)
		{
			UIManager.OpenUI(UI_Id.UIId_GrandPrix_ReceiveAward, null, 0f, 0f);//领取周冠军奖励
		}
		else if (go == btn_ConChallenge.gameObject)
		{
			// AllowEnter returns an empty string when entry is allowed; the lobby path then also
			// requires the gun bet to reach min_bet before the match is entered.
			string msg = AllowEnter(false);

			if (Tools.isNull(msg))
			{
				BY_LbPlayerNode myPlayer = GDUtil.myPlay as BY_LbPlayerNode;
				if (myPlayer.m_iGunBetValue < GrandPrixData.min_bet)
				{
					InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_805", GrandPrixData.min_bet));
					return;
				}
				EnterGame();
			}
			else
			{
				InsideMsgUtil.SendInsideMsg("-206", msg);
			}

		}
		else if (go == btn_Close.gameObject)
		{
			UIManager.OpenUI(UI_Id.UIId_AthleticsModeSelect, null, 0f, 0f);
			HideUI();
		}
	}
	public static void EnterGame()
	{
		// The race type and room type 8 are set before CallEnterGame, which starts the entry.
		BY_GlobalData.raceType = 0;
		BY_LbChooseScenePanel.self.SetEnterRoomType(8);
		BY_LbChooseScenePanel.self.CallEnterGame();
	}
	public override void HideUI()
	{
		base.HideUI();
	}
	public override void DestroyUI()
	{
		base.DestroyUI();
	}
	public override void ShowUI(object objEx)
	{
		base.ShowUI(objEx);

		GameTools.SetRightCloseBtnPos(transform, btn_Close, 0);
		//显示钻石数量
		ShowGrandPrixButtonLab();
		//显示IamHere
		TipsIamHere();
		//获取每日数据
		if (BY_GlobalData.GetServerTime() >= nextRefreshTime)
		{
			GrandPrixNetSender.SendRankData();
		}
		grandPrix_AwardData = GrandPrixData.grandPrix_AwardData;
		max_challengeRate = GrandPrixData.max_challengeRate;
		GetGrandWeekTime();
		// The rows are created only once, so repeated shows reuse them instead of stacking
		// duplicates.
		if (list.Count <= 0)
		{
			CreateGrandPrixRank();
		}
		ShowGrandPrixRankInfo();
	}

	public void DesRefresh()
	{
		// Destroys each row's GameObject.
		for (int i = 0; i < list.Count; i++)
		{
			UnityEngine.Object.Destroy(list[i].gameObject);
		}
	}
	/// <summary>
	/// Returns the first failing reason as a localized message, or an empty string when the player
	/// may enter; the checks run in order: challenge cap, match running, final 20 minutes
	/// (1,200,000 ms before today's midnight plus endTime) with no shots left, diamonds for the
	/// next challenge, minimum join bet, and money.
	/// </summary>
	public static string AllowEnter(bool isFishery = false)
	{
		//判断挑战次数是否已满
		if (GrandPrixData.challengeTime >= GrandPrixData.max_ChallengeTime)
		{
			return TextLib.GetText("alert_712");
		}
		bool isMatch = GrandPrixData.isMatchIng();
		if (isMatch)
		{
			long TodayZeroClockBegin = Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
			if (UI_GrandPrix_ConChallenge.shotNum == 0 && TodayZeroClockBegin + GrandPrixData.endTime - BY_GlobalData.GetServerTime() <= (20 * 1000 * 60))
			{
				if (isFishery || (!isFishery && UI_GrandPrix_ConChallenge.shotNum == 0))
				{
					return TextLib.GetText("alert_748");

				}
			}
			//判断钻石是否足够
			int costValue = GrandPrixData.GetCostValue(GrandPrixData.challengeTime + 1);
			// In the fishery path, the in-game player node is checked against its current max bet;
			// the lobby path charges diamonds only when no shots remain.
			if (isFishery)
			{
				BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;
				if (myPlayer.m_iIntegral < costValue)
				{
					return TextLib.GetText("alert_787", "钻石");
				}
				if (myPlayer.m_iCurMaxBetValue < GrandPrixData.min_JoinBet)
				{
					return TextLib.GetText("alert_836");

				}
				if (!GameSet.isShowDebugInfo)
				{
					if (myPlayer.m_iMoney < GrandPrixData.min_moneyNum)
					{
						return TextLib.GetText("alert_313",GrandPrixData.min_moneyNum);

					}
				}
			}
			else
			{
				BY_LbPlayerNode myPlayer = GDUtil.myPlay as BY_LbPlayerNode;
				if (UI_GrandPrix_ConChallenge.shotNum == 0)
				{
					if (myPlayer.m_iIntegral < costValue)
					{
						return TextLib.GetText("alert_787", "钻石");
					}
				}
				if (myPlayer.m_iGunBetValue < GrandPrixData.min_JoinBet)
				{
					return TextLib.GetText("alert_836");
				}
				// While the debug-info flag is set, the money checks are skipped; with shots left,
				// the lobby path requires only money above 0.
				if (!GameSet.isShowDebugInfo)
				{
					if (UI_GrandPrix_ConChallenge.shotNum == 0)
					{
						if (myPlayer.m_iMoney < GrandPrixData.min_moneyNum)
						{
							return TextLib.GetText("alert_313", GrandPrixData.min_moneyNum);
						}
					}
					else if (UI_GrandPrix_ConChallenge.shotNum > 0)
					{
						if (myPlayer.m_iMoney <= 0)
						{
							return TextLib.GetText("alert_313", 0);
						}
					}
				}

			}


		}
		else
		{
			return TextLib.GetText("alert_746"); //大奖赛不在活动时间内

		}

		return string.Empty;
	}
}
