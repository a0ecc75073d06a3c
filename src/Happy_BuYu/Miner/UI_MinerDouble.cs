/*
 * Drives the two-player miner match screen. A tap on the global area fires the player's hook, and
 * the return button opens an exit prompt. When the ready-go animation ends, ReadyGoFinish starts
 * each gun's buff timers, sets the game to in-game and starts the countdown; the countdown's last
 * tick moves the game to timeout. Score, statement and head lookups index playerHeadArr by seat,
 * so InitPlayerHead must run before them. HandleMatchResult and ExitCallBack update the shared
 * win-streak and game counters.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Happy_BuYu.Miner;
using PokerCommon.Music;
using Happy_BuYu;
using Happy_BuYu.GlobalVO;

namespace Happy_BuYu.Miner
{
/// <summary>
/// 双人金首2
/// </summary>
public class UI_MinerDouble : UI_MinerBase
{
	/// <summary>
	/// Kinds of pop-up statement text. ReadyGoFinish looks up type 5 to label the opposing head.
	/// </summary>
	public enum PopUpStatementType
	{
		PopUpStatementType_1 = 1, //单击发射
		PopUpStatementType_2 = 2, //金首功能说明
		PopUpStatementType_3 = 3, //能量炮功能说明
		PopUpStatementType_4 = 4, //组合鱼功能说明
		PopUpStatementType_5 = 5 //单人技能说明
	}
	public UIButton btn_Return;//返回按钮
	public UILabel lb_GameTime;//游戏剩余时间

	private const string TAG = "UI_MinerDouble ";

	public GameObject obj_Area;

	public List<MinerPlayerHead> playerHeadArr;
	public Transform OperatProp;
	public UIPanel panel_Second;//popbackpanel
    public float fGameTime;
	public GameObject arrow_spr;
	public UITexture[] Texture_InkArr = new UITexture[3];
	//是否打开了退出提示
	public bool isOpenExitTips = false;
	/// <summary>
	/// Set once the countdown switches to half-second ticks, so that switch happens only once.
	/// </summary>
	private bool endtime;
	public override void Awake ()
	{
		// Registers this instance as the shared UI before the base setup runs.
		self = this;
		base.Awake ();
		obj_Area = transform.FindChild ("Global_Area").gameObject;
		AddClick (obj_Area);
		arrow_spr = transform.FindChild ("arrow_spr").gameObject;
		clone_ObjStar = transform.FindChild("Clone/eff_fish_star_baochu").gameObject;
		Transform trans = transform.FindChild("Obj_Wipe");
		// Each array slot gets the texture found as Tex_Ink01, Tex_Ink02 or Tex_Ink03 under
		// Obj_Wipe.
		for(int i = 0;i<Texture_InkArr.Length;i++)
		{
			Texture_InkArr[i] = trans.FindChild("Tex_Ink0"+(i+1)).GetComponent<UITexture>();
		}
		OperatProp = transform.FindChild ("OperatProp");
		GameTools.SetRightCloseBtnPos(transform, btn_Return);
		// After the shared right-corner placement, the return button is moved 122 units lower.
		Vector3 pos1 = btn_Return.transform.localPosition;pos1.y-=122;btn_Return.transform.localPosition = pos1;
	}
	public override void Start ()
	{
		base.Start ();
	}
	public override void HideUI ()
	{
		base.HideUI ();

	}
    public override void ShowUI(object objEx)
	{
		// All ink overlays start hidden and the exit-prompt flag is cleared before the base shows
		// the screen, so a reopened screen carries nothing over.
		for (int i = 0; i < Texture_InkArr.Length; i++) {
			Texture_InkArr[i].gameObject.SetActive(false);
		}
		isOpenExitTips = false;
		base.ShowUI(objEx);

	}
	protected override void OnClick (GameObject go)
	{
		CPrint.printString ("click" + go.name);
		// A tap anywhere on the global area fires the local player's hook. The call is skipped
		// while no game instance exists.
		if (go == obj_Area) {
            if (BY_MinerGame.GetInstance () != null) {
                BY_MinerGame.GetInstance().PlayerLaunch();
            }
		} else if (go == btn_Return.gameObject) {
			ReturnTips ();
		}

	}
	/// <summary>
	/// 返回游戏
	/// </summary>
	private void ReturnTips()
	{
		// Marks the prompt as open, so the physical back key is forwarded to the alert instead of
		// opening a second prompt.
		isOpenExitTips = true;
		BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_723"),null,new MessageCallBack(ExitCallBack));
	}
	/// <summary>
	/// 50双人游戏 退出返回
	/// </summary>
	public void ExitCallBack()
	{
		// Leaving early counts as a played game and ends any winning streak before UI "219" is
		// opened.
		BY_MinerGame.ModeExitShowUI(2);
		BY_MinerDoubleData.gameCount++;
		BY_MinerDoubleData.winningStreakCount = 0;
		GlobalVO.UIManager.OpenUI ("219", null);
	}
    /// <summary>
    /// 设置游戏的剩余时间
    /// </summary>
    /// <param name="time"></param>
    public void SetGameTime(float time)
    {
        fGameTime = time;
        // The label shows whole seconds rounded up, so 4.2 seconds remaining reads as 5.
        lb_GameTime.text = BY_MinerTools.SecondToMinuteColonSecond(Mathf.CeilToInt(fGameTime)).ToString();
    }
    /// <summary>
    /// ReadyGoFinish repeats this countdown tick every second. In the last ten seconds the label
    /// turns red, and the game data is uploaded on the tick where exactly 5 remain. Starting from a
    /// whole number, the tick at 1 reschedules itself every half second and drops the time to 0.
    /// The next tick, half a second later, sees 0 ≤ 0.5, sets the game to timeout and stops,
    /// leaving -0.5, which still displays as 0.
    /// </summary>
    public void GameTimeOngoing()
	{
		if (fGameTime <= 10) {
			//游戏快到时间向服务器发送游戏数据
			if (fGameTime == 5) {
				BY_MinerDoubleNet.SendUploadGameData ();
			}
			if (lb_GameTime.color == Color.green) {
				lb_GameTime.color = Color.red;
			}
			//最后一秒特效完成后在进入结束状态 2格/s
			if (fGameTime <= 1 && fGameTime > 0 && !endtime) {
				CancelInvoke ("GameTimeOngoing");
				InvokeRepeating ("GameTimeOngoing", 0.5f, 0.5f);
				endtime = true;
			}
			if (fGameTime <= 0.5f) {
				BY_MinerGame.GetInstance ().SetGameState (BY_MinerGame.GameState.GAME_TIMEOUT);
				CancelInvoke ("GameTimeOngoing");
			}
		}
		// The time drops in whole-second steps while at least one second remains and in
		// half-second steps after that, matching the faster schedule.
		if (fGameTime >= 1) {
			fGameTime-=1;
		}else{
			fGameTime-=0.5f;
		}
		lb_GameTime.text = BY_MinerTools.SecondToMinuteColonSecond(Mathf.CeilToInt(fGameTime)).ToString();
	}

    public float GetGameTime()
    {
        return fGameTime;
    }
    public override void PlayReadyGo()
    {
        MusicManage.PlayMusicByNum("goldreadygo", -1);
        base.PlayReadyGo();
    }
    protected override void ReadyGoFinish()
    {
        base.ReadyGoFinish();
        //init prop
        if(BY_MinerGame.GetInstance() != null) {
            // Starts every gun's buff-prop timer in time mode. Each gun in m_arrGun must be a
            // BY_GunsightDouble for the cast.
            for (int i = 0; i < BY_MinerGame.GetInstance().minerGunManage.m_arrGun.Length; i++) {
                (BY_MinerGame.GetInstance().minerGunManage.m_arrGun[i] as BY_GunsightDouble).buffProp.StartInvoke(BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME);
            }
        }
        BY_MinerGame.GetInstance().SetGameState(BY_MinerGame.GameState.GAME_INGAME);
        // Cancelling first keeps a single repeating countdown even if this runs again.
        CancelInvoke("GameTimeOngoing");
        InvokeRepeating("GameTimeOngoing", 1.0f, 1);

        //显示技能描述
        List<MinerDoublePopUpStatementData> popUpArr = BY_MinerDoubleData.GetPopUpStatementArrByType(UI_MinerDouble.PopUpStatementType.PopUpStatementType_5);
        for (int i = 0; i < playerHeadArr.Count; i++)
        {
            // Shows the first line of the first type-5 statement on every head except the local
            // player's seat. popUpArr must hold at least one entry.
            if (BY_MinerGame.GetInstance().selfPosIndex != i)
            {
                ShowHeadStatement(i, popUpArr[0].statement[0]);
            }
        }
       

    }

	public override void TweenBack (int score, byte posIndex)
	{
		base.TweenBack (score, posIndex);
		// The score goes to the head at the seat index. This works because InitPlayerHead adds the
		// heads in seat order.
		playerHeadArr[posIndex].AddScore (score);
		
	}

	public void ShowHeadStatement(int pos, string str)
	{
		playerHeadArr[pos].ShowStatement (str);
	}
	/// <summary>
	/// 初始化玩家头像
	/// </summary>
	public void InitPlayerHead(string[] playerInfoArr)
	{

		// The local player's node is built from the global user id plus the current lobby player's
		// nickname and head icon. The opponent's node comes from playerInfoArr.
		playerHeadArr = new List<MinerPlayerHead>();
        Lobby.BY_LbPlayerNode temp = PokerCommon.Util.GDUtil.myPlay as Lobby.BY_LbPlayerNode;
        string[] matchTempPlayerInfoArr = new string[] { GlobalVO.BY_GlobalData.m_iUserId.ToString(), temp.m_szNickName, temp.headIconUrl };
		BY_MinerPlayerNode playerSelf = new BY_MinerPlayerNode ();
		playerSelf.SetData (matchTempPlayerInfoArr);
		BY_MinerPlayerNode playerOther = new BY_MinerPlayerNode(playerInfoArr);
		MinerPlayerHead playerHead1;
        MinerPlayerHead playerHead2;
        // Seat 0 puts the local player on the left head and seat 1 puts them on the right. The
        // left head is always added first, so the list index equals the seat index.
        if (BY_MinerGame.GetInstance().selfPosIndex == 0)
        {
            playerHead1 = transform.FindChild("Obj_PlayHead/Left_PlayHead").gameObject.AddComponent<MinerPlayerHead>();
            playerHead1.Init(playerSelf);

            playerHead2 = transform.FindChild("Obj_PlayHead/Right_PlayHead").gameObject.AddComponent<MinerPlayerHead>();
            playerHead2.Init(playerOther);

        }
        else {
            playerHead1 = transform.FindChild("Obj_PlayHead/Left_PlayHead").gameObject.AddComponent<MinerPlayerHead>();
            playerHead1.Init(playerOther);

            playerHead2 = transform.FindChild("Obj_PlayHead/Right_PlayHead").gameObject.AddComponent<MinerPlayerHead>();
            playerHead2.Init(playerSelf);
        }

        playerHeadArr.Add(playerHead1);
		playerHeadArr.Add(playerHead2);
	}

	public void HandleMatchResult(int winId, int awardCount, int addScore, int awardType) {
		// Stops play before the win or fail panel opens under panel_Second.
		BY_MinerGame.GetInstance ().SetGameState (BY_MinerGame.GameState.GAME_TIMEOUT);
        // A win adds one to the streak and to the PVP-win activity. Any other result resets the
        // streak.
        if (GlobalVO.BY_GlobalData.m_iUserId == winId)
        {
            UI_MinerDoubleWin.ShowUI(panel_Second.transform, awardCount, awardType, addScore);
			
			GlobalVO.CustomizeActivityManage.UpdateActivityProgress(CustomActivity.BY_CustomizeActivityData.ActivityType.CA_WinPVPMiner, 1);

			BY_MinerDoubleData.winningStreakCount ++;
		}
        else
        {
            UI_MinerDoubleFail.ShowUI(panel_Second.transform, awardCount, awardType, addScore);
			BY_MinerDoubleData.winningStreakCount = 0;
        }
        // Zeroes the clock so the label reads 0 once the result is in.
        fGameTime = 0;
        BY_MinerDoubleData.accumulatedIntegral += addScore;
		BY_MinerDoubleData.gameCount ++;
		lb_GameTime.text = BY_MinerTools.SecondToMinuteColonSecond((int)fGameTime).ToString();

		GlobalVO.CustomizeActivityManage.UpdateActivityProgress(CustomActivity.BY_CustomizeActivityData.ActivityType.CA_PartakePVPMiner, 1);
        //任务
        Task.AddTaskTimes(Task.T_ZhuanZhuanLe_Both_FinishTimes, 1, null);
    }

	/// <summary>
	/// 获取自己玩家头像
	/// </summary>
	/// <returns>The self head.</returns>
	public MinerPlayerHead GetSelfHead()
    {
        // Matches by player id rather than seat. Returns null when no head holds the local user
        // id.
        for (int i = 0; i < playerHeadArr.Count; i++)
        {
            if (playerHeadArr[i].GetPlayerId() == GlobalVO.BY_GlobalData.m_iUserId)
            {
                return playerHeadArr[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 竖箭头
    /// </summary>
	public void ShowArrow(){
		//位置
		Vector3 v3temp = Vector3.zero;
		// The arrow sits at y 450, with x at -235 for seat 0 and 235 for seat 1. Its inner label
		// tweens from (-170 or 170, -70) down to y -90.
		v3temp.y = 450;
		v3temp.x = -235 + 470 * BY_MinerGame.GetInstance().selfPosIndex;
		arrow_spr.transform.localPosition = v3temp;
		//动画
		TweenPosition Arrowtween = arrow_spr.transform.FindChild("weizhi_myself/zi").GetComponent<TweenPosition>();
		v3temp.x = -170 + 340 * BY_MinerGame.GetInstance().selfPosIndex;
		v3temp.y = -70;
		Arrowtween.transform.localPosition = v3temp;
		Arrowtween.from = v3temp;
		v3temp.y = v3temp.y + (-20);
		Arrowtween.to = v3temp;
		arrow_spr.SetActive (true);
		// The arrow hides itself ten seconds after it is shown.
		Invoke ("HideArrow", 10f);
	}
	
	private void HideArrow(){
		arrow_spr.SetActive (false);
	}
	public override void DestroyUI ()
	{
		base.DestroyUI ();
		// After the base teardown the head list is emptied; InitPlayerHead builds a new list.
		playerHeadArr.Clear ();
	}
    /// <summary>
    /// 获取双方玩家金币差, 后面的第二个int. 如果为0 表示自己比对手得分多, 如果为1 表示对手目前得分比自己多
    /// </summary>
    /// <returns>The player score difference.</returns>
    public int[] GetPlayerScoreDifference()
    {
        // Takes the left head's score (index 0) minus the right head's (index 1). For example, 120
        // and 150 give -30, so the result is {1, 30}; equal scores give {0, 0}.
        int difference = playerHeadArr[0].GetScore() - playerHeadArr[1].GetScore();
        byte status = 0;
        if (difference < 0)
        {
            status = 1;
        }
        return new int[] { status, Mathf.Abs(difference) };
    }
	public void PhysicalKeyReturn()
	{
		// The back key works only during play. If the prompt is already open the key goes to the
		// alert panel; otherwise it opens the prompt.
		if (BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_INGAME)
		{
			if(isOpenExitTips)
			{
				BY_AlertPanel.m_instance.PhysicalKeyReturn();
			}else
			{
				ReturnTips();
			}
		}
	}
}
}
