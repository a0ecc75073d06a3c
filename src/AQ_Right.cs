/*
 * Drives the right-hand side panel of the aquarium screen: a multi-login button, a today-obtain
 * button, a friend operation group and a notice that blinks on a timer. ShowUI must run first,
 * because it finds the friend operation group and the effect object that updateMulLogin and
 * setAquariumType later toggle. Those two methods place today_obtain by hand at x = -60 or -183,
 * depending on whether the multi-login button is visible.
 */
using UnityEngine;
using Happy_BuYu;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using PokerCommon.Util;

public class AQ_Right : BY_BasePanel
{
    /// <summary>
    /// Set in Awake and cleared in DestroyUI, so it is null before the panel wakes and after it is
    /// destroyed.
    /// </summary>
    public static AQ_Right self;

    public UISprite spr_operation_libpic;
    public UISprite spr_invite_libpic;
    public GameObject aq_friend_operation;
    public UILabel operation_label;
    public UISprite notice_libpic;

    public UIButton btn_mulLogin;
    public UIButton today_obtain;

    public UISprite mulLogin_num_icon;
    public UISprite able_getAward;
	/// <summary>
	/// Found by path in ShowUI, so updateMulLogin fails with this still null if it runs before
	/// ShowUI.
	/// </summary>
	private GameObject eff_infull_tip;
    private const string TAG = "AQ_Right ";

    public override void Awake()
    {
        self = this;
        base.Awake();
    }

    public override void ShowUI(object objEx)
    {
        base.ShowUI(objEx);
        LabReadMoreFormLib();
        aq_friend_operation = base.transform.FindChild("aq_friend_operation").gameObject;
        aq_friend_operation.SetActive(false);

		eff_infull_tip = transform.FindChild("btn_mulLogin/eff_infull_tip").gameObject;

        SetAquariumHelpCount(AQ_Aquarium.helpFriendCount);
    }

    /// <summary>
    /// Timers in seconds for the notice cycle: shown for 60, then hidden for 1200 (20 minutes),
    /// then shown again. With both at zero nothing happens until setAquariumType starts a cycle.
    /// </summary>
    private float opShowTime = 0.0f;
    private float opWaitTime = 0.0f;
    void Update()
    {
        if (opShowTime > 0)
        {
            opShowTime -= Time.deltaTime;
            if (opShowTime <= 0)
            {
                notice_libpic.gameObject.SetActive(false);
                opWaitTime = 60 * 20;
            }
        }
        else if (opWaitTime > 0)
        {
            opWaitTime -= Time.deltaTime;
            if (opWaitTime <= 0)
            {
                notice_libpic.gameObject.SetActive(true);
                opShowTime = 60 * 1;
            }
        }
    }

    public void updateMulLogin()
    {
        Vector3 pos = today_obtain.transform.localPosition;

        // Type state 3 hides the multi-login button and moves today_obtain to -60. Otherwise the
        // button shows and today_obtain sits at -183 beside it.
        if (AQ_Aquarium.aquarium.getTypeState(3))
        {
            btn_mulLogin.gameObject.SetActive(false);
            pos.x = -60;
        }
        else
        {
            pos.x = -183;
            btn_mulLogin.gameObject.SetActive(true);

            BY_LbPlayerNode playerNode = GDUtil.myPlay as BY_LbPlayerNode;
            // Three or more login days replace the day counter with the award marker and its
            // effect. Days 1 and 2 pick a counter sprite; any other value below 3 keeps the sprite
            // last set.
            if (playerNode.loginDay >= 3)
            {
                mulLogin_num_icon.transform.parent.gameObject.SetActive(false);
                able_getAward.gameObject.SetActive(true);
				eff_infull_tip.SetActive(true);
            }
            else
            {
                if (playerNode.loginDay == 1)
                {
                    mulLogin_num_icon.spriteName = "by_szx_huodong_zi1";
                }
                else if (playerNode.loginDay == 2)
                {
                    mulLogin_num_icon.spriteName = "by_szx_huodong_zi0";
                }
                mulLogin_num_icon.transform.parent.gameObject.SetActive(true);
                able_getAward.gameObject.SetActive(false);
				eff_infull_tip.SetActive(false);
            }
        }
        today_obtain.transform.localPosition = pos;
    }

    public void setAquariumType(BYGameFriend friend)
    {
        // A null friend repeats the layout part of updateMulLogin but leaves the login-day
        // indicators as they are.
        if (friend == null)
        {
            aq_friend_operation.SetActive(false);

            Vector3 pos = today_obtain.transform.localPosition;

            if (AQ_Aquarium.aquarium.getTypeState(3))
            {
                btn_mulLogin.gameObject.SetActive(false);
                pos.x = -60;
            }
            else
            {
                btn_mulLogin.gameObject.SetActive(true);
                pos.x = -183;
            }
            today_obtain.transform.localPosition = pos;
        }
        else
        {
            // Any friend hides the multi-login button. Recommended friends also hide the operation
            // group; others show it and start the 60-second notice that Update then cycles.
            btn_mulLogin.gameObject.SetActive(false);
            if (friend.friendType == BYGameFriend.BYGameFriendType.Type_Recommend)
            {
                aq_friend_operation.SetActive(false);
            }
            else
            {
                aq_friend_operation.SetActive(true);
                notice_libpic.gameObject.SetActive(true);
                opShowTime = 60 * 1;
            }
        }
    }

    protected override void OnClick(GameObject go)
    {
        if (go == btn_mulLogin.gameObject)
        {
            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_AQ_MultLogin, null, 0f, 0f);
        }
        else if (go == today_obtain.gameObject)
        {
            Happy_BuYu.GlobalVO.UIManager.OpenUI(Happy_BuYu.GlobalVO.UI_Id.UIId_AQ_ObtainInfo, null, 0f, 0f);
        }
    }

    public void SetAquariumHelpCount(int count)
    {
        // Shows remaining assists over the ceiling: with a ceiling of 10 and a count of 3 this
        // gives "7/10". Nothing clamps the value, so a count above the ceiling shows a negative
        // first number.
        operation_label.text = (AQ_Data.aq_assistCeiling - count).ToString() + "/" + AQ_Data.aq_assistCeiling;

    }

    public override void HideUI()
    {
        base.HideUI();
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
    }

    private void LabReadMoreFormLib()
    {
        if (!(BY_BasePanel.isReadFromLib)) return;

        GameTools.SetPicUISprite(spr_operation_libpic, "by_szx_yqcz", true);
        GameTools.SetPicUISprite(spr_invite_libpic, "by_jlb_lobby_btn_yq", true);
    }
}
