/*
 * Waiting screen for a quick match, showing up to eight player heads in a two-row grid and an
 * elapsed-time counter. LoadUI preloads the panel hidden. ShowUI resets the remembered seats and
 * defers the real show by 1.5 seconds, after which a self-rescheduling one-second timer updates
 * the wait label and reveals the exit button from the 30th tick. UpdateMatchPeopleCount reconciles
 * the seats with each player list it is given. FastMatchReady leads, 3 seconds later, to this
 * panel being destroyed and the start effect opened.
 */
using System.Collections.Generic;
using DG.Tweening;
using Happy_BuYu.Game;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;

using PokerCommon.Util;
using PokerCommon.Music;
using Sdk;

using UnityEngine;

public class UI_FastMatchWait : BY_BasePanel
{
	private const string TAG = "UI_FastMatchWait ";

	private const string pfbName = "UI_FastMatchWait";
	public static UI_FastMatchWait self;

	public UILabel lab_PeopleCount;
	private static int peopleCount;
	public UIButton btn_Exit;
	private GameObject[] headArr = new GameObject[8];
	public UISprite spr_clone;

	public UILabel lab_waitTime;
	private int waitTimeCount;
	public UILabel lab_count_libtext;
	public UILabel lab_tips_libpic;

	public MatchPeople[] rememerMatchPeopleArr = null;

	MatchPeople[] peopleArr = new MatchPeople[8];

	public class MatchPeople
	{
		public int id = 0;
		public string url = string.Empty;
		public UITexture headTex;
		public bool isChange = true;

		public MatchPeople()
		{

		}

		public void SetHeadTex()
		{
			// Seats with id 0 or below are hidden; a filled seat downloads its head only when
			// isChange is set.
			if (id > 0) {
				
				if (isChange) {
					FriendManage.DownloadFriendHead_Alpha(url, null, headTex);
				}
				
				headTex.gameObject.SetActive(true);
			} else {
				headTex.gameObject.SetActive(false);				
			}
		}
	}

	public override void Awake ()
	{
		self = this;
		base.Awake ();
		lab_PeopleCount.text = "0/8";
		InitHead ();
	}

	protected override void OnClick (GameObject go)
	{
		CPrint.printString("UI_FastMatchWait OnClick() go="+go.name);
		if (go == btn_Exit.gameObject) {
			EnterLobby.SetOpenType (5);
			BY_GameMain.self.ReturnLobby ();
			BY_GlobalData.Instance.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FastMatchWait);
		}
	}

	public override void HideUI ()
	{
		base.HideUI ();
		
	}

	public override void DestroyUI ()
	{
		base.DestroyUI ();
		self = null;
	}

	public override void ShowUI (object objEx)
	{

		// A boxed false skips showing; null or true continue. Any other type makes the cast throw.
		if (objEx != null && !(bool)objEx) {
			return;
		}

		GameTools.SetRightCloseBtnPos (transform, btn_Exit, 0);

		// Fresh entries all hold id 0, so every occupied seat counts as changed on the next
		// update.
		rememerMatchPeopleArr = new MatchPeople[8];
		for (int i = 0; i < rememerMatchPeopleArr.Length; i++) {
			rememerMatchPeopleArr [i] = new MatchPeople ();
		}

		btn_Exit.gameObject.SetActive (false);

		waitTimeCount = 0;
		lab_waitTime.text = TextLib.GetText("alert_136");

		CancelInvoke ("InvokeShowUI");
		Invoke ("InvokeShowUI", 1.5f);
		LabReadMoreFormLib();

	}

	void InitHead()
	{
		float x = -217;
		float y = 83;
		Vector3 headPos;
		headPos.z = 0;

        int headlen = headArr.Length;
        for (int i = 0; i < headlen; i++)
        {
            if(headArr[i] == null)
            {
                headArr[i] = Tools.Instantiate(spr_clone.gameObject, transform, Vector3.zero, Vector3.one);

                headArr[i].SetActive(true);
            }
			
			Transform transHead = headArr[i].transform;
			if (i < 4) {
				// Four heads per row, 143 apart: seat 5 sits at x = -217 + 1*143 = -74 and y = 83
				// - 143 = -60.
				headPos.x = x + i * 143;
				headPos.y = y;
			} else {
				headPos.x = x + (i - 4) * 143;
				headPos.y = y - 143;
			}
			transHead.localPosition = headPos;
			
			
			if (peopleArr [i] == null) {
				peopleArr [i] = new MatchPeople ();
				peopleArr [i].headTex = headArr [i].transform.FindChild ("tex_head").GetComponent<UITexture> (); 
			}
		}
	}

	void InvokeShowUI()
	{
		base.ShowUI (null);
        CancelInvoke ("InvokeShowExitBtn");
        Invoke ("InvokeShowExitBtn", 1f);
	}

	void InvokeShowExitBtn()
	{
        waitTimeCount++;

		lab_waitTime.text = TextLib.GetText("alert_137") + Tools.getTimeStr4 (waitTimeCount *1000);

		// The first tick comes one second after the deferred show, so the count reaches 30 and the
		// exit button appears 30 seconds after it.
		if (waitTimeCount >= 30) {
			btn_Exit.gameObject.SetActive (true);
		}
        // Reschedules itself each second; the only CancelInvoke for it here is in InvokeShowUI,
        // which restarts it.
        Invoke ("InvokeShowExitBtn", 1f);
	}

	public static void LoadUI()
	{
		if (self != null) {
			return;
		}

		// Opened and hidden straight away so the panel exists before a match needs it; skipped if
		// it already exists.
		BY_GlobalData.Instance.UIManager.OpenUI ("159", false);
		BY_GlobalData.Instance.UIManager.HideUI ("159");
	}

	public void UpdateMatchPeopleCount(int _peopleCount, MatchPeople[] pArr)
	{
		peopleCount = _peopleCount;
		lab_PeopleCount.text = peopleCount + "/8";


		//下降逻辑
		for (int i = 0; i < peopleArr.Length; i++) {
			
			// The first pass frees every seat whose player is no longer in pArr.
			if (peopleArr [i].id == 0) {
				continue;
			}
			
			bool isDownLeave = false;
			for (int j = 0; j < pArr.Length; j++) {
				if (peopleArr [i].id == pArr [j].id) {
					isDownLeave = true;
					break;
				}
			}
			
			if (!isDownLeave) {
				peopleArr [i].id = 0;		
			}
		}

		//上升逻辑

		List<MatchPeople> riseLeaveList = new List<MatchPeople>();
		// The second pass collects players in pArr with a non-zero id who hold no seat yet.
		for (int i = 0; i < pArr.Length; i++) {
			
			if (pArr [i].id == 0) {
				continue;
			}

			bool isRiseLeave = false;
			for (int j = 0; j < peopleArr.Length; j++) {
				if (pArr [i].id == peopleArr [j].id)
				{
					isRiseLeave = true;
					break;
				}
			}
			
			if(!isRiseLeave)
			{
				riseLeaveList.Add(pArr [i]);
			}
		}

		// New players take the first empty seats in order and others keep theirs; e.g. seats A, B
		// and list B, C leave B in seat 1 and put C in seat 0. If no seat is free, a newcomer is
		// left out.
		for (int i = 0; i < riseLeaveList.Count; i++) {
			for (int j = 0; j < peopleArr.Length; j++) {			
				if (peopleArr [j].id == 0) {
					peopleArr [j].id = riseLeaveList [i].id;
					peopleArr [j].url = riseLeaveList[i].url;
                    break;
				}	

			
			}
		}

		if (rememerMatchPeopleArr != null && peopleArr != null) {
			for (int i = 0; i < rememerMatchPeopleArr.Length && i < peopleArr.Length; i++) {
				
				peopleArr [i].isChange = true;
				if (rememerMatchPeopleArr [i].id == peopleArr [i].id) {
					peopleArr [i].isChange = false;
				}
			}
		}

		if (rememerMatchPeopleArr != null && peopleArr != null) {
			for (int i = 0; i < rememerMatchPeopleArr.Length && i < peopleArr.Length; i++) {
				
				rememerMatchPeopleArr [i].id = peopleArr [i].id;
				rememerMatchPeopleArr [i].url = peopleArr [i].url;
			}
		}

		for (int i = 0; i < peopleArr.Length; i++) {
			peopleArr [i].SetHeadTex ();
		}
	}

	public void FastMatchReady()
	{
        CancelInvoke("InvokeHideUI");
        Invoke("InvokeHideUI", 3f);
    }

	void InvokeHideUI()
	{
        CancelInvoke("InvokeHideUI");
        // While the panel is inactive this retries every 0.5 seconds, so the destroy and start
        // effect wait until it is showing.
        if (!gameObject.activeSelf)
        {
            Invoke("InvokeHideUI", 0.5f);
            return;
        }
        lab_PeopleCount.text = "0/8";
        BY_GlobalData.Instance.UIManager.DestroyUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FastMatchWait);
        BY_GlobalData.Instance.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_FastMatchStartEff);
    }

	void LabReadMoreFormLib()
	{
		if (!isReadFromLib) {
			return;
		}
		lab_count_libtext.text = TextLib.GetText ("alert_496");
		lab_tips_libpic.text = TextLib.GetText ("alert_497");
	}
}
