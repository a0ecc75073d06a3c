/*
 * Drives the nuclear-bomb targeting overlay in the fish scene. ShowUI pauses firing, sets the bet
 * to 300 outside daily rooms and plays the aim animation; BeginSelect then starts a countdown from
 * 9 and enables the throw area. Clicking that area sends the use-prop request with the hit
 * position, and a countdown reaching zero sends it with position 0,0. Either path schedules
 * SafeCheck for 10 seconds later. OnNBombOver lifts the pause, restores the bet and cancels
 * SafeCheck.
 */
using UnityEngine;
using PokerCommon.Music;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;

using PokerCommon.Util;
using Happy_BuYu.UITool;
using PokerCommon;

public class UI_NbombAim : BY_BasePanel 
{

	private const string TAG = "UI_NbombAim ";
	
	private const string pfbName = "UI_NbombAim";
	public static UI_NbombAim self;
	public UISprite collisionBombArea;//核弹碰撞器
	public UISprite collisionAllArea;
	private GameObject aimBomb;//核弹准星
	public UILabel throw_lbl;//投射区label
	public UITexture mask;//遮罩
	public UISprite time_spr;//倒计时

	public GameObject Aim;//鼠标准星
	public GameObject Aim_NBomb;//投射核弹准星

	
	private int  m_iPlayerCurBet;

	private TweenScale m_tweenScale_aimBomb;//核弹准星缩小动画
	private TweenAlpha  m_tweenAlpha_aimBomb;//核弹准星透明度动画


	/// <summary>
	/// BeginSelect overwrites this with 9 before each countdown, so the initial 10 is never
	/// displayed.
	/// </summary>
	int m_iCountTime = 10;
	// Use this for initialization
	public override void Awake () 
	{
		self = this;
		base.Awake ();
		aimBomb = PokerUtil.TransforUtil.GetBone ("aimBomb", this.gameObject.transform).gameObject;
		Aim = transform.Find("Aim").gameObject;
		Aim_NBomb = transform.Find ("Aim_NBomb").gameObject;
		Aim_NBomb.SetActive (false);

		m_tweenScale_aimBomb = Aim_NBomb.GetComponent<TweenScale>();
		m_tweenAlpha_aimBomb = Aim_NBomb.GetComponent<TweenAlpha>();

		Init ();
	}

	public void Init()
	{
		gameObject.SetActive (true);
		collisionAllArea.gameObject.SetActive (false);
		collisionBombArea.gameObject.SetActive (false);
		aimBomb.SetActive (false);
		time_spr.gameObject.SetActive (false);
		mask.gameObject.SetActive (false);
		throw_lbl.gameObject.SetActive (false);
		throw_lbl.GetComponent<UILabel> ().text = TextLib.GetText ("alert_413");
		Aim.SetActive (false);// 关闭总开关

	}

	

	protected override void OnClick (GameObject go)
	{
		if(CPrint.isPrint)
			Debug.Log("UI_NbombAim OnClick() go="+go.name);

		// Only the bomb area is handled. The overlay is hidden after HandleBomb whether or not its
		// raycast found a point.
		if (go == collisionBombArea.gameObject)//投射区
		{
			HandleBomb();
			mask.gameObject.SetActive (false);
			aimBomb.gameObject.SetActive (false);
			collisionAllArea.gameObject.SetActive(false);
			collisionBombArea.gameObject.SetActive (false);
			throw_lbl.gameObject.SetActive (false);
			CancelInvoke("CountTime");
			time_spr.gameObject.SetActive (false);
		}
		
	}

	public override void HideUI()
	{
		base.HideUI ();
	}
	
	public override void DestroyUI()
	{
		base.DestroyUI ();
		self = null;
	}
	
	public override void ShowUI(object objEx)
	{
        // A boxed false stops the show entirely, while null or true lets it proceed.
        if (objEx != null && ((bool)objEx) == false)
        {
            return;
        }
		base.ShowUI(objEx);

		Happy_BuYu.Game.BY_GamePlayerNode _BY_GamePlay = GDUtil.myPlay as Happy_BuYu.Game.BY_GamePlayerNode;

		MusicManage.PlayMusicByNum("by_support_net", -1);//增加音效
		
		//发送 暂停发射子弹 消息
		InsideMsgUtil.SendInsideMsg ("setPauseFire", true, ((global::Happy_BuYu.Game.BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);


		if(!((global::Happy_BuYu.Game.BY_GameGlobalParam)GDUtil.globalParams).m_bIsDailyRoom)
		{
			// The current bet is saved so OnNBombOver can restore it. Both the save and the
			// restore are skipped in daily rooms.
			m_iPlayerCurBet = (int)_BY_GamePlay.m_iCurBetValue;
			//设置炮倍 = 300倍
			uint bet = (uint)_BY_GamePlay.m_iCurMaxBetValue;
			// The requested bet is set to 300, replacing the max-bet value read on the line above.
			bet = 300;
			_BY_GamePlay.ChangeBetReq(bet);
		}

		
		// m_bSupport marks the bomb as in progress. SafeCheck reads it and OnNBombOver clears it.
		_BY_GamePlay.m_bSupport = true;
		mask.gameObject.SetActive (true);
		//核弹准星 播放动画
		aimBomb.SetActive (true);
		collisionAllArea.gameObject.SetActive(true);
		m_tweenScale_aimBomb.ResetToBeginning ();
		m_tweenScale_aimBomb.PlayForward ();
		m_tweenAlpha_aimBomb.ResetToBeginning ();
		m_tweenAlpha_aimBomb.PlayForward ();
		// The throw area and countdown appear through BeginSelect 0.5 seconds after the aim tweens
		// start.
		Invoke ("BeginSelect",0.5f);
	}

	/// <summary>
	/// 处理炸弹被释放产生的效果
	/// </summary>
	private void HandleBomb()
	{		
		RaycastHit hit;
		// Raycasts through the info camera with no distance or layer limit. Without a hit, nothing
		// is sent and SafeCheck is not scheduled.
		Ray ray = MyRoot.self.camera_UI_Info.ScreenPointToRay( Input.mousePosition );
		if (Physics.Raycast(ray, out hit))
		{
			if(CPrint.isPrint)
				CPrint.printVector3 (hit.point,TAG+"核弹的掉落点");
		}
		else//没交点 射到了无限远处、最上方没加collision所以不会射到
		{
			Vector3 dest = ray.direction * 10000;
			Debug.DrawRay(ray.origin, dest, Color.red, 500);			
			return;
		}
		
		Happy_BuYu.Game.UsePropReq msg = new Happy_BuYu.Game.UsePropReq();
		msg.iPropID = 368;
		// Puts the seat value in the upper four bits of the byte, so 3 becomes 48 (0x30).
		msg.cPosResult = (byte)(GDUtil.myPlay.m_iTableNumExtra << 4);
		// Hit coordinates are sent as hundredths, truncated toward zero; for example, x = 1.237
		// becomes 123.
		msg.sExtraDataA = (short)( hit.point.x * 100);
		msg.sExtraDataB = (short)( hit.point.z * 100);
		//发送消息
		DispatcherUtil.SendMsg(BY_KeyNodeName.Send_Use_Prop_Req, msg,((global::Happy_BuYu.Game.BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
		Invoke ("SafeCheck",10);
	}
	
	//核弹爆炸完毕后 设置核弹相关数据
    public void OnNBombOver()
    {
		Happy_BuYu.Game.BY_GamePlayerNode _BY_GamePlay = GDUtil.myPlay as Happy_BuYu.Game.BY_GamePlayerNode;

        _BY_GamePlay.m_bSupport = false;

		if(!((global::Happy_BuYu.Game.BY_GameGlobalParam)GDUtil.globalParams).m_bIsDailyRoom)
		{
			//设置炮倍到具体炮倍
			_BY_GamePlay.ChangeBetReq((uint)m_iPlayerCurBet);
		}

        //发送 恢复发射子弹 消息
        InsideMsgUtil.SendInsideMsg("setPauseFire", false,((global::Happy_BuYu.Game.BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
        //核弹准星
        aimBomb.SetActive (false);
		CancelInvoke ("SafeCheck");
    }

    /// <summary>
    /// 开始回合计时
    /// </summary>
    private void BeginSelect()
    {
        CancelInvoke("BeginSelect");
        m_iCountTime = 9;
        GameTools.SetPicUISprite(time_spr, "by_fight_bosscoming_bei_num_" + m_iCountTime, false);
        // The first tick comes 1 second later. 9 shows first, the ticks show 8 down to 1, and the
        // tick that reaches 0 stops the repeat and drops the bomb, about 9 seconds after
        // BeginSelect.
        InvokeRepeating("CountTime", 1, 1);

        //碰撞器
        collisionBombArea.gameObject.SetActive(true);
        throw_lbl.gameObject.SetActive(true);
        time_spr.gameObject.SetActive(true);
    }

    // 倒计时
    private void CountTime()
    {
        m_iCountTime--;
        if (m_iCountTime <= 0)
        {
            CancelInvoke("CountTime");
            OnTimeOn();
        }
        else
        {
            GameTools.SetPicUISprite(time_spr, "by_fight_bosscoming_bei_num_" + m_iCountTime, false);
        }
    }

    /// <summary>
    /// 倒计时到 随机放置核弹
    /// </summary>
    private void OnTimeOn()
    {
        time_spr.gameObject.SetActive(false);
        mask.gameObject.SetActive(false);
        aimBomb.gameObject.SetActive(false);
        collisionAllArea.gameObject.SetActive(false);
        collisionBombArea.gameObject.SetActive(false);
        throw_lbl.gameObject.SetActive(false);
        Happy_BuYu.Game.UsePropReq msg = new Happy_BuYu.Game.UsePropReq();
        msg.iPropID = 368;
        msg.cPosResult = (byte)(GDUtil.myPlay.m_iTableNumExtra << 4);
        // Same request as HandleBomb but with both coordinates 0, sent when no point was picked
        // before the countdown ended.
        msg.sExtraDataA = 0;
        msg.sExtraDataB = 0;
        //发送消息
        DispatcherUtil.SendMsg(BY_KeyNodeName.Send_Use_Prop_Req, msg, ((global::Happy_BuYu.Game.BY_GameGlobalParam)GDUtil.globalParams).m_strFishChildKey);
        Invoke("SafeCheck", 10);
    }

	/// <summary>
	/// 选择 核弹/火炮 释放模式时、、、显示 鼠标准心的样式
	/// </summary>
	public GameObject GetMouseAim()
	{
		// The two aim objects are kept mutually exclusive: each getter activates its own object
		// and hides the other.
		Aim_NBomb.SetActive (false);
		Aim.SetActive (true);
		
		return Aim;
	}
	
	public GameObject GetBombAim()
	{
		Aim.SetActive (false);
		Aim_NBomb.SetActive (true);
		
		return Aim_NBomb;
	}

	//防核弹内卡死、 主要是为了 体验服务器没部署而设置的
	private void SafeCheck()
	{
		CancelInvoke("SafeCheck");
		// If OnNBombOver has not cleared the in-progress flag within 10 seconds of the request
		// being sent, the exit-game alert is shown.
		if (((global::Happy_BuYu.Game.BY_GamePlayerNode)GDUtil.myPlay).m_bSupport)
		{
			BY_AlertPanel.m_instance.DisplayExitGame(TextLib.GetText("alert_061"), null, true);
		}
	}
	

	public static void LoadUI()
	{
		if(self!=null)
		{
			return ;
		}
		
		UIManager.OpenUI(UI_Id.UIId_FishScene_NbombAim, false);
	}
}
