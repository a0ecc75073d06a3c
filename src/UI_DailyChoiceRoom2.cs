/*
 * Runs a horizontal carousel of room cards. Awake clones three cards 400 apart. Choice_Num is the
 * index of the focused card, which is grown to scale 1 while the others sit at 0.8. The arrow
 * buttons, or a drag of 50 pixels or more on box_Press_Drag, call TwePosDailyChoice, which tweens
 * every card 400 sideways, steps Choice_Num, swaps the scale tweens and toggles the arrows.
 * isMoveDrag blocks input until MoveDragFinished, invoked after the tween duration, hides cards
 * outside the screen width.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.UITool;
using Happy_BuYu;

public class UI_DailyChoiceRoom2 : BY_BasePanel
{
	private const string TAG = "UI_DailyChoiceRoom2";

	public static UI_DailyChoiceRoom2 self;

	public UIButton btn_Back;

	public Transform Obj_DailyChoiceRoom_Clone;

	public UIButton btn_ChoiceLeft;

	public UIButton btn_ChoiceRight;

	public UILabel box_Press_Drag;

	public List<GameObject> list_Room = new List<GameObject>(); 

	public int Choice_Num;
	
	/// <summary>
	/// Holds each card's TweenPosition at that card's list_Room index, so at most 10 cards fit.
	/// </summary>
	private TweenPosition[] twePosArr = new TweenPosition[10];

	private float LocalPositionX;
	
	private bool isMoveDrag;
	
	public UILabel lab_NullRoom;

	public UI_DailyChoiceRoom2 () { }

	public override void Awake ()
	{
		base.Awake ();
		Obj_DailyChoiceRoom_Clone = transform.Find ("DailyChoiceRoomGroup/Obj_DailyChoiceRoom_Clone");
		TempCloneRoom2 ();
	}

	protected override void OnClick (GameObject go)
	{
		base.OnClick (go);
		if (isMoveDrag) {
			return;
		}
		if (go == btn_Back.gameObject) {
			DestroyUI ();
		} else if (go == btn_ChoiceLeft.gameObject) {
			TwePosDailyChoice (go);
		} else if (go == btn_ChoiceRight.gameObject) {
			TwePosDailyChoice (go);  
		} 
	}

	public void TempCloneRoom2 ()
	{
		// Cards land at the clone's x plus 0, 400 and 800, at scale 0.8. Card 0 is set to scale 1
		// when it is added and card 1 when the third card is added, so both end at scale 1.
		for (int i = 0; i < 3; i++) {
			Transform RoomPos = Sdk.Tools.Instantiate (Obj_DailyChoiceRoom_Clone.gameObject, Obj_DailyChoiceRoom_Clone.parent, Vector3.zero, Vector3.zero).transform; 
			RoomPos.transform.localPosition = Sdk.Tools.GetVector3 (Obj_DailyChoiceRoom_Clone.localPosition.x + 400 * i, 0, 0);
			RoomPos.gameObject.SetActive (true);
			RoomPos.name = "daily_" + i;
			list_Room.Add (RoomPos.gameObject);
			twePosArr [i] = list_Room [i].GetComponent<TweenPosition> ();
			RoomPos.localScale = Sdk.Tools.GetVector3 (0.8f, 0.8f, 0.8f); 
			if (list_Room.Count <= 1) {
				list_Room [0].transform.localScale = Sdk.Tools.GetVector3 (1f, 1f, 1f); 
			} else if (list_Room.Count > 2) {
				list_Room [1].transform.localScale = Sdk.Tools.GetVector3 (1f, 1f, 1f); 
			}
		}
	}

	public void TwePosDailyChoice (GameObject obj_Choice)
	{
		isMoveDrag = true;
		// Shrinks the card losing focus before Choice_Num changes.
		ChoiceNext (Choice_Num, false);
		for (int i = 0; i < list_Room.Count; i++) {
			list_Room [i].SetActive (true);
		}
		if (obj_Choice == btn_ChoiceLeft.gameObject) {
			btn_ChoiceRight.gameObject.SetActive (true);
			// With 3 cards, stepping left from Choice_Num 1 to 2 hides the left arrow, since no
			// card lies beyond.
			if (Choice_Num > list_Room.Count - 3) {
				btn_ChoiceLeft.gameObject.SetActive (false);
			}
			for (int i = 0; i < list_Room.Count; i++) {
				Vector3 from = list_Room [i].transform.localPosition;
				Vector3 to;
				to.x = list_Room [i].transform.localPosition.x - 400f; 
				to.y = list_Room [i].transform.localPosition.y; 
				to.z = list_Room [i].transform.localPosition.z; 
				twePosArr [i].from = from;
				twePosArr [i].to = to;
				// Snaps the card to from so that ResetToBeginning replays from its current spot.
				list_Room [i].transform.localPosition = from;
				twePosArr [i].ResetToBeginning ();
				twePosArr [i].PlayForward ();
			}
			Choice_Num++;
			ChoiceNext (Choice_Num, true);
		} else if (obj_Choice == btn_ChoiceRight.gameObject) {
			btn_ChoiceLeft.gameObject.SetActive (true);
			// Mirrors the left case: stepping from 1 to 0 hides the right arrow.
			if (Choice_Num <= 1) {
				btn_ChoiceRight.gameObject.SetActive (false);
			}
			for (int i = 0; i < list_Room.Count; i++) {
				Vector3 from = list_Room [i].transform.localPosition;
				Vector3 to;
				to.x = list_Room [i].transform.localPosition.x + 400f;
				to.y = list_Room [i].transform.localPosition.y;
				to.z = list_Room [i].transform.localPosition.z; 
				twePosArr [i].from = from;
				twePosArr [i].to = to;
				list_Room [i].transform.localPosition = from; 
				twePosArr [i].ResetToBeginning ();
				twePosArr [i].PlayForward ();
			}
			Choice_Num--;
			ChoiceNext (Choice_Num, true);
		}
		// Every card is taken to share the first tween's duration.
		Invoke ("MoveDragFinished", twePosArr [0].duration);
	}

	public void HideOverScreenRoom ()
	{
		for (int i = 0; i < list_Room.Count; i++) {
			// Local x is compared with half the screen width in pixels, using integer division.
			// Cards outside that range are deactivated, and every tween is switched off.
			if (list_Room [i].transform.localPosition.x >= -Screen.width / 2 && list_Room [i].transform.localPosition.x <= Screen.width / 2) {
				list_Room [i].gameObject.SetActive (true);
			} else {
				list_Room [i].gameObject.SetActive (false);
			}
			twePosArr [i].enabled = false;
		}
	}

	private void MoveDragFinished ()
	{
		HideOverScreenRoom ();
		isMoveDrag = false;
	}

	public void ChoiceNext (int roomIndex, bool isSelected)
	{
		if (list_Room.Count > 1) {
			// roomIndex indexes list_Room directly, so callers must keep it between 0 and Count - 1.
			TweenScale tweScale = list_Room [roomIndex].GetComponent<TweenScale> ();
			if (tweScale == null) {
				return;
			}
			if (isSelected) {
				tweScale.from = Sdk.Tools.GetVector3 (0.8f, 0.8f, 0.8f); 
				tweScale.to = Sdk.Tools.GetVector3 (1f, 1f, 1f);
				tweScale.ResetToBeginning ();
				tweScale.PlayForward (); 
			} else {
				tweScale.from = Sdk.Tools.GetVector3 (1f, 1f, 1f);
				tweScale.to = Sdk.Tools.GetVector3 (0.8f, 0.8f, 0.8f);
				tweScale.ResetToBeginning ();
				tweScale.PlayForward();
			}
		}
	}

	protected override void OnDrag (GameObject go, Vector2 delta)
	{
		if (go == box_Press_Drag.gameObject) {
			// Distance is measured from the x stored in OnPress. A move of 50 or more to the right
			// focuses the previous card and 50 to the left the next one, stopping at either end.
			// Since the press point is not reset, a held drag can step again once isMoveDrag
			// clears.
			if (Input.mousePosition.x - LocalPositionX >= 50 && !isMoveDrag) {
				if (Choice_Num == 0) {
					return;
				} else {
					TwePosDailyChoice (btn_ChoiceRight.gameObject);
				}
			} else if (Input.mousePosition.x - LocalPositionX <= -50 && !isMoveDrag) {
				if (Choice_Num == list_Room.Count - 1) {
					return;
				} else {
					TwePosDailyChoice (btn_ChoiceLeft.gameObject);
				}
			}
		}
	}

	protected override void OnPress (GameObject go, bool state)
	{
		if (go == box_Press_Drag.gameObject) {
			LocalPositionX = Input.mousePosition.x;
		}
	}

	public override void ShowUI (object objEx)
	{
		base.ShowUI (objEx);
		// With three or more cards, one step left is made at once, focusing card 1 when Choice_Num
		// starts at 0.
		if (list_Room.Count >= 3) {
			btn_ChoiceLeft.gameObject.SetActive (true);
			TwePosDailyChoice (btn_ChoiceLeft.gameObject);
		} else if (list_Room.Count > 1) {
			btn_ChoiceLeft.gameObject.SetActive (true);
		} else if (list_Room.Count == 0) {
			lab_NullRoom.gameObject.SetActive (true);  
		}
	}

	public override void HideUI ()
	{
		base.HideUI ();
	}

	public override void DestroyUI ()
	{
		base.DestroyUI ();
	}
}
