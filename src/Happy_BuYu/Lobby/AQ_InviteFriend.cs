/*
 * Friend panel for the aquarium. It validates a typed player id and sends an add-friend request,
 * or shares a structured invite message. A static isSending flag, cleared on each ShowUI, makes
 * OnClick ignore every click while it is set. Hiding the panel clears the input field.
 */
using UnityEngine;
using DG.Tweening;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;

namespace Happy_BuYu.Lobby
{
public class AQ_InviteFriend : BY_BasePanel
{
	const  string TAG = "AQ_InviteFriend";
	public UIButton btn_close;
	public UIButton btn_add_friend;
	public UIButton btn_invite_friend;
	public UIInput input_btn;
	public UILabel lab_name;

	#region,局部变量参数
	private AQ_Fish fish = null;
	private string fishName;

	#endregion

	public static AQ_InviteFriend self = null;

	public override void Awake ()
	{
		self = this;
		base.Awake ();
	}

	public override void Start ()
	{
		base.Start();
	}

	void Close ()
	{
		HideUI ();
	}

	#region,TCP
	#endregion

	#region , UI和逻辑

	public override void HideUI ()
	{
		base.HideUI ();
		input_btn.value = string.Empty;
	}

	public override void DestroyUI ()
	{
		base.DestroyUI ();
		self = null;
	}

	public static  bool  isSending = false;

	public override void ShowUI (object objEx)
	{
		base.ShowUI (objEx);
		PlayUIOpenVClose (0);
		isSending = false;
		fish = (AQ_Fish)objEx;
		btn_invite_friend.gameObject.SetActive (true);
		btn_add_friend.transform.localPosition = new Vector3 (-140, -50, 0);
	}

	protected override void OnClick (GameObject go)
	{
		if (isSending) {
			return;
		}
		if (go == btn_close.gameObject) {
			PlayUIOpenVClose (1, "Close");
		}else if (go == btn_add_friend.gameObject) {

			// Empty input and the player's own id are rejected with alerts. An id that fails the
			// IsSameServerPlatform check is dropped silently, and the panel stays open.
			if (input_btn.value == null || input_btn.value == string.Empty) {
				BY_AlertPanel.m_instance.Display (TextLib.GetText ("alert_458"), null, null, false);
				return;
			}
			if (BY_GlobalData.m_iUserId.ToString () == input_btn.value) {
				BY_AlertPanel.m_instance.Display (TextLib.GetText ("alert_464"), null, null, false);
				return;
			}
			string tempStr = input_btn.value;
			if (BY_GlobalData.IsSameServerPlatform (tempStr, 0, true)) {
				// The id returned by GetRemoveFirstTwoIdStr is parsed as an int, which throws if
				// it is not numeric. The id is added to haveAddFriendIdList before the request is
				// sent.
				tempStr = BY_GlobalData.GetRemoveFirstTwoIdStr (tempStr);
			} else {
				return;
			}
			int friendId = int.Parse (tempStr);
			BY_PlaneInfoPanel.haveAddFriendIdList.Add (friendId);
			UI_Friend.SendMsg_ApplyAddFriend(friendId,string.Empty,0,int.Parse (BY_GlobalData.g_pid));
			PlayUIOpenVClose (1, "Close");
		}else if (go == btn_invite_friend.gameObject) {
			#region ,邀请好友
			string iconPath = GameSet.resFullPath + @"FriendHead/" + 2 + ".png";
			GameShare.Share_StructuredMessage(1,"http://pp.myapp.com/ma_icon/0/icon_12257750_1465377920/96",iconPath,false,null,CallBack);
			#endregion
		}
	}

	void CallBack (string str, byte[] data)
	{
	}
		
	/// <summary>
	/// Counts display width. ASCIIEncoding turns every non-ASCII character into '?' (63); each '?'
	/// counts 2 and any other byte counts 1. For example, "ab中" gives 4, and a literal '?' also
	/// counts 2.
	/// </summary>
	public static int GetLength(string str) {
		if (str.Length == 0) {
			return 0;
		}
		System.Text.ASCIIEncoding ascii = new System.Text.ASCIIEncoding();
		int tempLen = 0;
		byte[] s = ascii.GetBytes(str);
		for (int i = 0; i < s.Length; i++) {
			if ((int)s [i] == 63) {
				tempLen += 2;
			} else {
				tempLen += 1;
			}
		}
		return tempLen;
	}


	#endregion


}
}
