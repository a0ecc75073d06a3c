/*
 * Six-page help viewer. The page dots, top tab buttons, right-hand labels and textures are kept in
 * parallel arrays filled by ShowUI, and SetSpr shows the page at the static index and highlights
 * its dot and tab. Pages change through the arrow buttons, the six tab buttons, or a horizontal
 * drag over the collider label, and they wrap between 0 and 5. A page change from a drag is
 * applied half a second later.
 */
using UnityEngine;
using DG.Tweening;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;

namespace Happy_BuYu.Lobby
{
public class AQ_NewHelp : BY_BasePanel
{
	const  string TAG = "AQ_NewHelp ";
	const  string pfbName = "AQ_NewHelp";

	public UIButton btn_close;
	public UIButton btn_lef;
	public UIButton btn_right;
	public UILabel lab_boxCollider;
	public UIButton btn_1;
	public UIButton btn_2;
	public UIButton btn_3;
	public UIButton btn_4;
	public UIButton btn_5;
	public UIButton btn_6;
	public UIScrollView listView;
	public UISprite spr_point1;
	public UISprite spr_point2;
	public UISprite spr_point3;
	public UISprite spr_point4;
	public UISprite spr_point5;
	public UISprite spr_point6;
	public UILabel lab_right1;
	public UILabel lab_right2;
	public UILabel lab_right3;
	public UILabel lab_right4;
	public UILabel lab_right5;
	public UILabel lab_right6;
	public UITexture texture1;
	public UITexture texture2;
	public UITexture texture3;
	public UITexture texture4;
	public UITexture texture5;
	public UITexture texture6;

	#region,局部变量参数

	private string[] str_lefArr = new string[] {
		"1.个人信息及货币\n\n2.帮助及离开\n\n3.好友列表\n\n4.扩容及水族箱容量\n\n5.来访记录及人气推荐\n\n6.水族箱操作按钮\n\n7.水族箱商店\n\n8.我的水族箱", 
		"1.装饰及背景可以在商店中购买，也可以在活动中获得\n\n2.装饰分为道具及背景组成\n\n3.装饰点击展示即可放到水族箱中\n\n4.装饰可以和鱼发动羁绊技能\n例如：小丑鱼+珊瑚+乌贼=小丑鱼与乌贼经验产出上升\n即摆放对应道具即可开启技能", 
		"1.每条鱼拥有成长时间，成长后获得更多奖励\n鱼苗→成年鱼→精英鱼→老年鱼\n\n2.老年鱼后产出将减少，特殊鱼种除外\n\n3.喂食时间归零，喂食可以收取奖励\n\n4.鱼生病后喂食与成长时间都会停止，可以医疗恢复\n\n5.每个水族箱都有自己的人口，到达后将无法展示更多的鱼\n\n6.收回鱼将清空成长及喂食时间\n\n7.卖出鱼后将获得对应的货币，鱼也会消失", 
		"1.在我的水族箱中可以装备背景及家具\n\n2.长按水族箱中装饰道具2秒即可进入编辑界面\n\n3.编辑界面可以调整大小及镜像\n\n4.同时点击保存本次修改", 
		"1.碎片可以通过抓抓乐及游戏活动获得\n\n2.每条鱼碎片集齐后可以在“我的水族箱”→“碎片”中获得", 
		"1.访问好友家可以帮助好友治疗\n\n2.若头上出现小手图标，可以拿取对方的奖励\n\n3.每次拿取对方奖励必须等待时间清空后才能继续拿取\n\n4.好友可以通过游戏内及平台好友获得"
	};

	private UIButton[] btn_topArr = new UIButton[6];
	private UISprite[] pointSprArr = new UISprite[6];

	private GameObject[] go_labArr = new GameObject[6];
	private GameObject[] textArr = new GameObject[6];
	/// <summary>
	/// Static, so all instances share it; ShowUI resets it to 0 on every opening.
	/// </summary>
	private static int index = 0;
	/// <summary>
	/// Mouse x recorded on press; drags are measured against this value.
	/// </summary>
	private float rememberX = 0;

	#endregion

	public static AQ_NewHelp self = null;

	public override void Awake ()
	{
		self = this;
		base.Awake ();
	}

	public override void Start ()
	{
		base.Start();
	}

	protected override void OnDrag (GameObject go, Vector2 delta)
	{
		if (CPrint.isPrint) {
			CPrint.printString ("OnDrag" + go.name);
		}
		if (go == lab_boxCollider.gameObject) {
			// isMove blocks further page changes from the same drag until the delayed SetSpr
			// clears it. Example: press at x 400 and drag to 520, which is 120 past the mark, so
			// the index goes up by one; dragging to 290 (-110) moves it down by one.
			if (!isMove) {
				if (Input.mousePosition.x - rememberX > 100) {
					isMove = true;
					index++;
					CPrint.printString ("index = " + index);
					if (index > pointSprArr.Length - 1) {
						index = 0;
					}
					Invoke ("SetSpr",0.5f);
				} else if (Input.mousePosition.x - rememberX < -100) {
					isMove = true;
					index--;
					CPrint.printString ("index = " + index);
					if (index < 0) {
						index = pointSprArr.Length - 1;
					}
					Invoke ("SetSpr",0.5f);
				}
			}
		}
	}

	protected override void OnPress (GameObject go, bool state)
	{
		CPrint.printString ("AQ_NewHelp OnPress" + go.name);
		if (go == lab_boxCollider.gameObject) {
			// The press point is not updated while a drag's page change is still pending.
			if (!isMove) {
				rememberX = Input.mousePosition.x; 
			}
		}
	}

	#region,TCP
	#endregion

	#region , UI和逻辑

	protected override void OnClick (GameObject go)
	{
		CPrint.printString ("AQ_NewHelp OnClick() go=" + go.name + ",isSending=" + isSending);
		if (isSending) {
			return;
		}
		if (go == btn_close.gameObject) {
			PlayUIOpenVClose (1, "Close");
		} else if (go == btn_lef.gameObject) {
			index --;
			if (index < 0) {
				index = pointSprArr.Length - 1;
			}
			SetSpr ();
		} else if (go == btn_right.gameObject) {
			index ++;
			// Wraps to the first page after the sixth.
			if (index > 5) {
				index = 0;
			}
			SetSpr ();
		} else if (go == btn_1.gameObject) {
			index = 0;
			SetSpr ();
		} else if (go == btn_2.gameObject) {
			index = 1;
			SetSpr ();
		} else if (go == btn_3.gameObject) {
			index = 2;
			SetSpr ();
		} else if (go == btn_4.gameObject) {
			index = 3;
			SetSpr ();
		} else if (go == btn_5.gameObject) {
			index = 4;
			SetSpr ();
		} else if (go == btn_6.gameObject) {
			index = 5;
			SetSpr ();
		}
	}

	public override void HideUI ()
	{
		base.HideUI ();
	}

	private void Close(){
		HideUI ();
	}

	/// <summary>
	/// Reads the arrays filled in ShowUI, so it must not run before them. It also clears isMove,
	/// ending the lock set in OnDrag.
	/// </summary>
	private void SetSpr(){
		isMove = false;
		for (int i = 0; i < 6; i++) {
			if (i == index) {
				GameTools.SetPicUISprite (pointSprArr [i], "by_szx_xsbz_dq", true);
				go_labArr [i].gameObject.SetActive (true);
				textArr [i].gameObject.SetActive (true);
			} else {
				GameTools.SetPicUISprite (pointSprArr [i], "by_szx_xsbz_qt", true);
				go_labArr [i].gameObject.SetActive (false);
				textArr [i].gameObject.SetActive (false);
			}
		}

		int tempInt = 0;
		// Caps the tab index at 5, the last of the six top buttons.
		if (index >= 5) {
			tempInt = 5;
		} else {
			tempInt = index;
		}
		for (int i = 0; i < 6; i++) {
			UISprite tempSpr = btn_topArr [i].transform.GetComponent<UISprite> ();
			if (i == tempInt) {
				GameTools.SetPicUISprite (tempSpr, "by_lobby_yj_btn_yqxz", false);
			} else {
				GameTools.SetPicUISprite (tempSpr, "by_lobby_yj_btn_yq", false);
			}
		}

		// Springs the scroll view back to a fixed position at strength 100, so every page change
		// resets the list's scroll.
		SpringPanel.Begin (listView.gameObject, new Vector3(-18,-11.5f,0), 100);
	}
		
	public override void DestroyUI ()
	{
		base.DestroyUI ();
		self = null;
	}

	public static  bool  isSending = false;
	private bool isMove = false;

	public override void ShowUI (object objEx)
	{
		base.ShowUI (objEx);
		isSending = false;
		// The arrays must be filled before SetSpr runs below, and resetting index makes every
		// opening start at the first page.
		pointSprArr [0] = spr_point1;
		pointSprArr [1] = spr_point2;
		pointSprArr [2] = spr_point3;
		pointSprArr [3] = spr_point4;
		pointSprArr [4] = spr_point5;
		pointSprArr [5] = spr_point6;

		btn_topArr [0] = btn_1;
		btn_topArr [1] = btn_2;
		btn_topArr [2] = btn_3;
		btn_topArr [3] = btn_4;
		btn_topArr [4] = btn_5;
		btn_topArr [5] = btn_6;
		go_labArr[0] = lab_right1.gameObject;
		go_labArr[1] = lab_right2.gameObject;
		go_labArr[2] = lab_right3.gameObject;
		go_labArr[3] = lab_right4.gameObject;
		go_labArr[4] = lab_right5.gameObject;
		go_labArr[5] = lab_right6.gameObject;
		textArr [0] = texture1.gameObject;
		textArr [1] = texture2.gameObject;
		textArr [2] = texture3.gameObject;
		textArr [3] = texture4.gameObject;
		textArr [4] = texture5.gameObject;
		textArr [5] = texture6.gameObject;
			
			index = 0;
			SetSpr ();
			PlayUIOpenVClose (0);
	}

	#endregion

	#region , TCP

	#endregion

}
}
