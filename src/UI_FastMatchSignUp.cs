/*
 * Lets the player pick one of four quick-match rooms and sign up, as an NGUI panel. Awake finds
 * the room buttons, their effects and the award widgets by child path, greys out and disables
 * rooms that are not open, and builds the match-time text. ShowUI selects the first button through
 * Logic_ClickMatchBtn, which stores roomType_Selected and fills the threshold, cost and award
 * labels. EnterGame later reads that selection and then goes to the gun-bet alert, enters with a
 * ticket, refuses for lack of money, or sends the sign-up request. The static self and
 * rememberTicketPropCount are shared with callers outside the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu;
using Happy_BuYu.Lobby;
using PokerCommon.Music;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using PokerCommon.BaseBusiness;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using PokerUtil;

/// <summary>
/// 极速版-》选场界面
/// </summary>
public class UI_FastMatchSignUp : BY_BasePanel
{
    /// <summary>
    /// Prefix added to the text that CallBack_Ok sends with the game record.
    /// </summary>
    private const string TAG = "UI_FastMatchSignUp ";
    private const string pfbName = "UI_FastMatchSignUp";
    /// <summary>
    /// Set in Awake and cleared in DestroyUI, so it is null whenever no instance exists.
    /// </summary>
    public static UI_FastMatchSignUp self;

    /// <summary>
    /// Index i in this array and the three effect arrays below refers to the button named
    /// btn_Match(i+1) and to room matchRoomTypeArr[i].
    /// </summary>
    private UIButton[] btnArr_Match;
    private Animation[] aniArr_MatchBtnEff;
    private GameObject[] goArr_MatchBtnEff;
    /// <summary>
    /// One array of tweens per button, collected from all of that button's children, so a button
    /// with none gets an empty array.
    /// </summary>
    private UITweener[][] tweensArr_MatchBtnEff;
    public UISprite spr_Arrow;
    public UIButton btn_SignUp;
    public UIButton btn_help;
    public UILabel lab_Num;
    public UILabel lab_Multiple;
    public UILabel lab_Cost;
    public UIToggle tog_choose;
    /// <summary>
    /// 可晋级
    /// </summary>
    private UILabel lab_Award0;
    /// <summary>
    /// Four entries each, filled in Awake in order JL_1..JL_4, so slot j lines up with
    /// JL_Parent_Arr[j] and the award lists of the selected room.
    /// </summary>
    private List<UISprite> sprArr_Award = new List<UISprite>();
    private List<UILabel> labArr_Award = new List<UILabel>();
    public UILabel lab_Time;

    public UISprite spr_Rule;

    /// <summary>
    /// Public, but Awake replaces both arrays with nodes found under the award background, so
    /// values set in the editor are not kept.
    /// </summary>
    public GameObject[] JL_Parent_Arr;
    public GameObject[] Lab_Parent_Arr;

    /// <summary>
    /// 是否使BigAwardMatch大赛入坐按钮作为OpenFromFishSceneNode()的modelindex等于0的按钮
    /// 捕获鱼场景用bigAwardMatch按钮替代极速赛入口按钮
    /// 是主要进入参赛按钮
    /// </summary>
    public static bool isFishSceneBigAwardMatchBtnAsFastMatchAlertBtn = true;
    /// <summary>
    /// The order must match btn_Match1..4, because Awake and Logic_ClickMatchBtn map a button to
    /// its room by position alone.
    /// </summary>
    public static BY_GlobalData.ROOM_ID[] matchRoomTypeArr = new BY_GlobalData.ROOM_ID[]{
        BY_GlobalData.ROOM_ID.ROOM_ID_CHUJI_QUICKMATCH,
        BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJI_QUICKMATCH,
        BY_GlobalData.ROOM_ID.ROOM_ID_GAOJI_QUICKMATCH,
        BY_GlobalData.ROOM_ID.ROOM_ID_JINGYING_QUICKMATCH};
    /// <summary>
    /// Room id of the last open room the player clicked; it keeps its previous value when a closed
    /// room is clicked.
    /// </summary>
    private int roomType_Selected;

    /// <summary>
    /// Mid grey (128 of 255 on each channel) used to tint every sprite and texture of a closed
    /// room's button.
    /// </summary>
    private Color blackColor;

    /// <summary>
    /// 初级场 光
    /// </summary>
    public UISprite spr_font_libpic_1 = null;
    /// <summary>
    /// 中级场 光
    /// </summary>
    public UISprite spr_font_libpic_2 = null;
    /// <summary>
    /// 高级场 光
    /// </summary>
    public UISprite spr_font_libpic_3 = null;
    /// <summary>
    /// 顶级场 光
    /// </summary>
    public UISprite spr_font_libpic_4 = null;
    /// <summary>
    /// 立即参赛 光
    /// </summary>
    public UISprite spr_font_signup_libpic = null;

    /// <summary>
    /// 初级场参赛人数
    /// </summary>
    public UILabel lab_libtext_1 = null;
    /// <summary>
    /// 中级场参赛人数 
    /// </summary>
    public UILabel lab_libtext_2 = null;
    /// <summary>
    /// 高级场参赛人数 
    /// </summary>
    public UILabel lab_libtext_3 = null;
    /// <summary>
    /// 顶级场参赛人数 
    /// </summary>
    public UILabel lab_libtext_4 = null;
    /// <summary>
    /// 左显示区域 开赛人数:
    /// </summary>
    public UILabel lab_left_libtext_1 = null;
    /// <summary>
    /// 开赛门槛倍数:
    /// </summary>
    public UILabel lab_left_libtext_2 = null;
    /// <summary>
    /// 报名费用:
    /// </summary>
    public UILabel lab_left_libtext_3 = null;
    /// <summary>
    /// 奖励标题
    /// </summary>
    public UISprite spr_award_title_libpic = null;
    /// <summary>
    /// 条件标题
    /// </summary>
    public UISprite spr_con_title_libpic = null;
    public UILabel lb_SendActivityTips;

    /// <summary>
    /// Ticket count recorded when the player enters with a ticket. Being static, it outlives the
    /// panel; EnterGame(true) and CheckIsTryAgainFastGame read it later.
    /// </summary>
    public static int rememberTicketPropCount;

    public UISprite spr_TimeBg;

    public override void Awake()
    {
        self = this;
        base.Awake();

        // Raises the time background by 30 units on iPad.
        if (BY_GlobalData.isIPad)
            spr_TimeBg.transform.localPosition = new Vector3(spr_TimeBg.transform.localPosition.x, spr_TimeBg.transform.localPosition.y + 30, spr_TimeBg.transform.localPosition.z);
        // Root under which all award blocks (JL_1..JL_4, JL_win) and the lab_libtext_n labels are
        // looked up.
        Transform tm = transform.Find("tm_MatchInfo/tm_MatchInfo/spr_AwardBg/spr");
        btnArr_Match = new UIButton[4];
        aniArr_MatchBtnEff = new Animation[btnArr_Match.Length];
        goArr_MatchBtnEff = new GameObject[btnArr_Match.Length];
        tweensArr_MatchBtnEff = new UITweener[btnArr_Match.Length][];
        JL_Parent_Arr = new GameObject[btnArr_Match.Length];
        Lab_Parent_Arr = new GameObject[btnArr_Match.Length];
        for (int i = 0; i < btnArr_Match.Length; i++)
        {
            btnArr_Match[i] = TransforUtil.GetBone("btn_Match" + (i + 1), transform).GetComponent<UIButton>();
            // On the iOS audit build, buttons 3 and 4 (indices 2 and 3) are hidden, but their
            // clicks and effects are still wired like the others.
            if (i > 1 && BY_GlobalData.IsIosAuditVer())
            {
                btnArr_Match[i].gameObject.SetActive(false);
            }
            this.AddClick(btnArr_Match[i].gameObject);
            aniArr_MatchBtnEff[i] = TransforUtil.GetBone("Boss_" + (i + 1), btnArr_Match[i].transform).GetComponent<Animation>();
            goArr_MatchBtnEff[i] = TransforUtil.GetBone("eff_boss" + (i + 1), btnArr_Match[i].transform).gameObject;
            tweensArr_MatchBtnEff[i] = btnArr_Match[i].GetComponentsInChildren<UITweener>();

            // JL_n and lab_libtext_n are shown or hidden per slot in Logic_ClickMatchBtn,
            // depending on whether that slot's award count is positive.
            JL_Parent_Arr[i] = tm.FindChild("JL_" + (i + 1)).gameObject;
            Lab_Parent_Arr[i] = tm.FindChild("lab_libtext_" + (i + 1)).gameObject;



        }
        lab_Award0 = tm.Find("JL_win/lab_Award0/lab_Award0").GetComponent<UILabel>();
        sprArr_Award.Add(tm.Find("JL_1/lab_Award1/spr_Award2").GetComponent<UISprite>());
        sprArr_Award.Add(tm.Find("JL_2/lab_Award2/spr_Award2").GetComponent<UISprite>());
        sprArr_Award.Add(tm.Find("JL_3/lab_Award3/spr_Award2").GetComponent<UISprite>());
        sprArr_Award.Add(tm.Find("JL_4/lab_Award4/spr_Award2").GetComponent<UISprite>());
        labArr_Award.Add(tm.Find("JL_1/lab_Award1/lab_Award2").GetComponent<UILabel>());
        labArr_Award.Add(tm.Find("JL_2/lab_Award2/lab_Award2").GetComponent<UILabel>());
        labArr_Award.Add(tm.Find("JL_3/lab_Award3/lab_Award2").GetComponent<UILabel>());
        labArr_Award.Add(tm.Find("JL_4/lab_Award4/lab_Award2").GetComponent<UILabel>());
        lb_SendActivityTips.text = TextLib.GetText(Alert.alert_719);
        // When ranking_Promotion is 1, only the single promotion award block shows, and the four
        // item slots with their count labels are hidden; otherwise it is the reverse.
        bool isPromotion = BY_SpeedMatchProfile.ranking_Promotion == 1;
        lab_Award0.parent.gameObject.SetActive(isPromotion);
        for (int i = 0; i < sprArr_Award.Count; i++)
        {
            sprArr_Award[i].transform.parent.parent.gameObject.SetActive(!isPromotion);
            tm.Find("lab_libtext_" + (i + 1)).gameObject.SetActive(!isPromotion);
        }
        // Builds the time text from the first schedule entry only, pairing start and end strings
        // by index. For example, starts {"10:00","20:00"} and ends {"12:00","22:00"} give
        // "10:00-12:00,20:00-22:00" followed by the alert_132 text.
        string[] startTimeStrArr = BY_SpeedMatchProfile.m_lisSpeedMatchTime[0].startTimeStrArr;
        string[] endTimeStrArr = BY_SpeedMatchProfile.m_lisSpeedMatchTime[0].endTimeStrArr;
        string lineStr = string.Empty;
        // With no start times, the label shows only the alert_132 text.
        if (startTimeStrArr != null)
        {
            for (int i = 0; i < startTimeStrArr.Length; i++)
            {
                lineStr += startTimeStrArr[i] + "-" + endTimeStrArr[i];
                if (i != startTimeStrArr.Length - 1)
                {
                    lineStr += ",";
                }
            }
        }
        lineStr += TextLib.GetText(Alert.alert_132);
        lab_Time.text = lineStr;
        blackColor = new Color(0x80 / 255.0f, 0x80 / 255.0f, 0x80 / 255.0f, 1);
        // Each room that BY_RoomProfiles reports as closed gets its button tinted grey and its
        // UIButton component disabled; the click itself is still handled and rejected in
        // Logic_ClickMatchBtn.
        for (int i = 0; i < matchRoomTypeArr.Length; i++)
        {
            int iRoomID = (int)matchRoomTypeArr[i];
            if (!BY_RoomProfiles.IsOpen(iRoomID))
            {
                UISprite[] sprites = btnArr_Match[i].GetComponentsInChildren<UISprite>();
                if (sprites != null)
                {
                    for (int j = 0; j < sprites.Length; ++j)
                    {
                        sprites[j].color = blackColor;
                    }
                }
                UITexture[] textures = btnArr_Match[i].GetComponentsInChildren<UITexture>();
                if (textures != null)
                {
                    for (int j = 0; j < textures.Length; j++)
                    {
                        textures[j].color = blackColor;
                    }
                }
                btnArr_Match[i].enabled = false;
                // Buttons 3 and 4 also lose one extra decoration child each when their room is
                // closed.
                if (i == 2)
                {  //货
                    PokerUtil.TransforUtil.GetBone("star1", btnArr_Match[i].transform).gameObject.SetActive(false);
                }
                else if (i == 3)
                {  //钻
                    PokerUtil.TransforUtil.GetBone("yan", btnArr_Match[i].transform).gameObject.SetActive(false);
                }
            }
        }

        // Replaces sprites and texts from the libraries; this only happens when isReadFromLib is
        // set.
        LabReadMoreFormLib();
    }
    /// <summary>
    /// Handles the sign-up, help and push-toggle controls by identity; any other clicked object is
    /// passed on as a possible room button.
    /// </summary>
    protected override void OnClick(GameObject go)
    {
        CPrint.printString("UI_FastMatchSignUp OnClick() go=" + go.name);
        if (go == btn_SignUp.gameObject)
        {
            EnterGame();
        }
        else if (go == btn_help.gameObject)
        {
            UIManager.OpenUI(UI_Id.UIId_FastMatchRule, null, 0, 0);
        }
        else if (go == tog_choose.gameObject)
        {
            // Stores the toggle as 1 or 0, then saves the preference and pushes it to the service.
            if (tog_choose.value)
            {
                BY_GlobalData.isFastNeedPush = 1;
            }
            else
            {
                BY_GlobalData.isFastNeedPush = 0;
            }
            NotifyLocal.SavePrefsData_IsPush();
            NotifyLocal.SetPushToServiceByFunction();
        }
        else
        {
            Logic_ClickMatchBtn(go);
        }

    }

    /// <summary>
    /// Outside match time, an alert with the open time is shown and nothing else happens, unless
    /// the initial run type is one of the three hall modes listed. After that the checks run in
    /// order: gun bet below minimum, ticket in bag, money below ticket price, otherwise send the
    /// sign-up request.
    /// </summary>
    public void EnterGame(bool isAutoStart = false)
    {
        if (!BY_SpeedMatchProfile.IsSpeedMatchTime()
            && BY_CenterServerManage.runType_Init != (int)BY_AppSet.RunType.ENUM_ROOM_MODEL_HALL_DEFAULT
            && BY_CenterServerManage.runType_Init != (int)BY_AppSet.RunType.ENUM_ROOM_MODEL_HALL_INTERFLOW_SMALL
            && BY_CenterServerManage.runType_Init != (int)BY_AppSet.RunType.ENUM_ROOM_MODEL_HALL_ONLYONE)
        {
            BY_AlertPanel.m_instance.Display(TextLib.GetText(Alert.alert_083, BY_SpeedMatchProfile.GetSpeedMatchOpenTime()),
                string.Empty, null, false, null, 0, null, false);
            return;
        }

        UI_FastMatchWait.LoadUI();   //先加载好，服务器发的消息需要保留这个界面               

        speedMatchAttri speedMatchInfo = BY_SpeedMatchProfile.GetSpeedMatchAttrByRoomType(roomType_Selected);
        BY_LbPlayerNode myPlayer = GDUtil.myPlay as BY_LbPlayerNode;

        // On auto start, tickets gained since the remembered count are consumed locally. For
        // example, holding 3 with 2 remembered uses 1; a zero or negative difference uses none.
        if (isAutoStart)
        {
            int reduceNum = myPlayer.GetPropNum(speedMatchInfo.iTicketPropId) - rememberTicketPropCount;
            if (reduceNum > 0)
            {
                myPlayer.UseProp(speedMatchInfo.iTicketPropId, reduceNum);
            }
        }

        int iMinGunBetValue = BY_RoomProfiles.GetEnterMinGunBet(roomType_Selected);
        if (CPrint.isPrint)
        {
            Debug.LogWarning("UI_FastMatchSignUp m_iGunBetValue=" + myPlayer.m_iGunBetValue + ",iMinGunBetValue=" + iMinGunBetValue);
            Debug.LogWarning("UI_FastMatchSignUp GetPropNum=" + myPlayer.GetPropNum(speedMatchInfo.iTicketPropId) + ",iTicketPropId=" + speedMatchInfo.iTicketPropId);
            Debug.LogWarning("UI_FastMatchSignUp m_iMoney=" + myPlayer.m_iMoney + ",iTicketPrice=" + speedMatchInfo.iTicketPrice);
        }
        // The gun-bet check comes before the ticket check, so even a ticket holder is sent to the
        // alert (whose OK runs CallBack_Ok) when below the room minimum.
        if (myPlayer.m_iGunBetValue < iMinGunBetValue)
        {
            BY_AlertPanel.m_instance.Display(TextLib.GetText(Alert.alert_861, iMinGunBetValue), null,
                        CallBack_Ok, true, null, 0, null, true);
        }
        else if (myPlayer.GetPropNum(speedMatchInfo.iTicketPropId) > 0)
        {
            rememberTicketPropCount = myPlayer.GetPropNum(speedMatchInfo.iTicketPropId);
            BY_LbChooseScenePanel.self.SetEnterRoomType(roomType_Selected);
            BY_LbChooseScenePanel.self.CallEnterGame();
        }
        else if (myPlayer.m_iMoney < speedMatchInfo.iTicketPrice)
        {
            BY_AlertPanel.m_instance.Display(TextLib.GetText(Alert.alert_085, speedMatchInfo.iTicketPrice),
                    string.Empty);
        }
        else
        {
            SendSignUpFastMtchReq();
        }




    }

    /// <summary>
    /// OK handler of the gun-bet alert: when function "203" is open, it logs a game record and goes
    /// to the ordinary play room; otherwise it does nothing.
    /// </summary>
    private void CallBack_Ok()
    {
        if (!FunctionControl.GetFunctionIsOpen("203", true))
        {
            return;
        }

        Happy_BuYus.Util.BY_GameRecord.getInstance().SendGameNode(BY_GlobalData.m_iUserId, 132, TAG + TextLib.GetText(Alert.alert_242));

        BY_LbChooseScenePanel.self.GotoRoom_GoPlay(true);


    }

    /// <summary>
    /// Checks whether another quick match can be started. It returns false unless IsSpeedMatchTime
    /// passes with 120000; then it returns true if a ticket count was remembered, otherwise true
    /// only when money covers the ticket price of roomType_Selected. Here the player is cast to
    /// BY_GamePlayerNode, unlike the lobby node used in EnterGame.
    /// </summary>
    public bool CheckIsTryAgainFastGame()
    {
        if (!BY_SpeedMatchProfile.IsSpeedMatchTime(120000))
        {//2分钟
            return false;
        }

        speedMatchAttri speedMatchInfo = BY_SpeedMatchProfile.GetSpeedMatchAttrByRoomType(roomType_Selected);
        BY_GamePlayerNode myPlayer = GDUtil.myPlay as BY_GamePlayerNode;

        if (rememberTicketPropCount > 0)
        {
            return true;
        }

        if (myPlayer.m_iMoney < speedMatchInfo.iTicketPrice)
        {            
            return false;
        }

        return true;

    }


    public override void HideUI()
    {
        base.HideUI();
        // Re-shows the running-pack light that ShowUI hides; DestroyUI does the same.
        UI_RunningPackLlight.self.gameObject.SetActive(true);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        self = null;
        UI_RunningPackLlight.self.gameObject.SetActive(true);
    }

    /// <summary>
    /// Syncs the push toggle from the saved flag and selects the first room with isFirst set, so
    /// the other rooms' animations stop at once instead of finishing a cycle. It hides the day task
    /// and bag panels, and turns button scaling on again after one second.
    /// </summary>
    public override void ShowUI(System.Object objEx)
    {
        base.ShowUI(objEx);
        if (BY_GlobalData.isFastNeedPush == 1)
        {
            tog_choose.value = true;
        }
        else
        {
            tog_choose.value = false;
        }
        Logic_ClickMatchBtn(btnArr_Match[0].gameObject, true);
        UI_DayTask.HideUI_obj();
        UIManager.HideUI(UI_Id.UIId_Bag);
        UI_RunningPackLlight.self.gameObject.SetActive(false);
        this.Invoke("InvokeActiveUIButtonScale", 1);
    }

    /// <summary>
    /// Turns on every room button's UIButtonScale component.
    /// </summary>
    private void InvokeActiveUIButtonScale()
    {
        for (int i = 0; i < btnArr_Match.Length; i++)
        {
            btnArr_Match[i].GetComponent<UIButtonScale>().enabled = true;
        }
    }

    /// <summary>
    /// Hides the bottom, left and right background anchors of MyRoot; ShowEnterFastMatchSign turns
    /// the same three back on.
    /// </summary>
    public static void HideEnterFastMatchSign()
    {
        MyRoot.self.anchor_Bottom_UI_Bg.gameObject.SetActive(false);
        MyRoot.self.anchor_Left_UI_Bg.gameObject.SetActive(false);
        MyRoot.self.anchor_Right_UI_Bg.gameObject.SetActive(false);
    }

    public static void ShowEnterFastMatchSign()
    {
        MyRoot.self.anchor_Bottom_UI_Bg.gameObject.SetActive(true);
        MyRoot.self.anchor_Left_UI_Bg.gameObject.SetActive(true);
        MyRoot.self.anchor_Right_UI_Bg.gameObject.SetActive(true);
    }

    /// <summary>
    /// Finds which room button was clicked by comparing game objects. A closed room sends an inside
    /// message and leaves the selection as it was. An open room becomes roomType_Selected; the
    /// arrow moves to the button's x and the labels are filled from that room's speed-match
    /// attributes.
    /// </summary>
    private void Logic_ClickMatchBtn(GameObject go, bool isFirst = false)
    {
        for (int i = 0; i < btnArr_Match.Length; i++)
        {
            if (go == btnArr_Match[i].gameObject)
            {
                int roomType = (int)matchRoomTypeArr[i];
                if (!BY_RoomProfiles.IsOpen(roomType))
                {
                    InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText(Alert.alert_161));
                    break;
                }

                roomType_Selected = roomType;
                //选择特效
                spr_Arrow.transform.localPosition = new Vector3(btnArr_Match[i].transform.localPosition.x, spr_Arrow.transform.localPosition.y, 0);
                MatchBtnSelectedEff(i, isFirst);

                //描述文字
                lab_Num.text = "" + BY_SpeedMatchProfile.ranking_Last;
                lab_Num.gameObject.SetActive(false);
                lab_Num.gameObject.SetActive(true);
                speedMatchAttri speedMatchInfo = BY_SpeedMatchProfile.GetSpeedMatchAttrByRoomType(roomType);
                lab_Multiple.text = speedMatchInfo.iGunMinBet + "";
                lab_Multiple.gameObject.SetActive(false);
                lab_Multiple.gameObject.SetActive(true);
                lab_Cost.text = speedMatchInfo.iTicketPrice + "";
                lab_Cost.gameObject.SetActive(false);
                lab_Cost.gameObject.SetActive(true);
                // In promotion mode only the first award count is shown, in the single promotion
                // label.
                if (BY_SpeedMatchProfile.ranking_Promotion == 1)
                {
                    lab_Award0.text = speedMatchInfo.lisAwardNums[0].ToString();
                    lab_Award0.gameObject.SetActive(false);
                    lab_Award0.gameObject.SetActive(true);
                }
                else
                {
                    // Each of the four slots takes its icon from lisAwardIDs[j] and its count from
                    // lisAwardNums[j]; a slot whose count is 0 or less is hidden. For example,
                    // counts {500,200,0,0} show only the first two slots.
                    for (int j = 0; j < sprArr_Award.Count; j++)
                    {
                        GameTools.SetGoodsIconUISprite(sprArr_Award[j], speedMatchInfo.lisAwardIDs[j]);
                        labArr_Award[j].text = speedMatchInfo.lisAwardNums[j].ToString();
                        sprArr_Award[j].transform.parent.gameObject.SetActive(false);
                        sprArr_Award[j].transform.parent.gameObject.SetActive(true);

                        if (speedMatchInfo.lisAwardNums[j] > 0)
                        {
                            JL_Parent_Arr[j].SetActive(true);
                            Lab_Parent_Arr[j].SetActive(true);
                        }
                        else
                        {
                            JL_Parent_Arr[j].SetActive(false);
                            Lab_Parent_Arr[j].SetActive(false);
                        }
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Only the selected button loops its animation, shows its effect object and runs its tweens.
    /// The others have their tweens reset and disabled; their animation is set to play once so a
    /// running loop ends at the end of its cycle, or is stopped and disabled at once when isFirst
    /// is true.
    /// </summary>
    private void MatchBtnSelectedEff(int indexSelected, bool isFirst = false)
    {
        for (int i = 0; i < btnArr_Match.Length; i++)
        {
            bool isPlay = i == indexSelected;
            if (isPlay)
            {
                if (aniArr_MatchBtnEff[i] != null)
                {
                    aniArr_MatchBtnEff[i].enabled = true;
                    AnimationState aniState = aniArr_MatchBtnEff[i]["eff_FastMatch_boss" + (i + 1)];
                    if (aniState != null)
                    {
                        aniState.wrapMode = WrapMode.Loop;
                    }
                    aniArr_MatchBtnEff[i].Play();
                }
            }
            else
            {
                if (aniArr_MatchBtnEff[i] != null)
                {
                    if (!isFirst)
                    {
                        AnimationState aniState = aniArr_MatchBtnEff[i]["eff_FastMatch_boss" + (i + 1)];
                        if (aniState != null)
                        {
                            aniState.wrapMode = WrapMode.Once;
                        }
                    }
                    else
                    {
                        aniArr_MatchBtnEff[i].Stop();
                        aniArr_MatchBtnEff[i].enabled = false;
                    }
                }
            }
            goArr_MatchBtnEff[i].SetActive(isPlay);
            for (int j = 0; tweensArr_MatchBtnEff[i] != null && j < tweensArr_MatchBtnEff[i].Length; j++)
            {
                tweensArr_MatchBtnEff[i][j].ResetToBeginning();
                tweensArr_MatchBtnEff[i][j].enabled = isPlay;
            }
        }
    }

    /// <summary>
    /// 发报名请求
    /// </summary>
    private void SendSignUpFastMtchReq()
    {
        BY_LbPlayerNode myPlayer = GDUtil.myPlay as BY_LbPlayerNode;
        myPlayer.m_iChosenRoomType = roomType_Selected;
        BY_LbHttpMsgReq.SendSignUpFastMtchReq(roomType_Selected);
    }


    /// <summary>
    /// Swaps in sprites and localized texts for the room titles, the sign-up button, the room and
    /// left-side labels, the rule button and the award and condition titles.
    /// </summary>
    private void LabReadMoreFormLib()
    {
        if (!isReadFromLib)
        {
            return;
        }
        GameTools.SetPicUISprite(spr_font_libpic_1, "by_kss_cjf_title", true);//初级场 光

        GameTools.SetPicUISprite(spr_font_libpic_2, "by_kss_zjf_title", true);//中级场 光

        GameTools.SetPicUISprite(spr_font_libpic_3, "by_kss_gjf_title", true);//高级场 光

        GameTools.SetPicUISprite(spr_font_libpic_4, "by_kss_dsf_title", true);//顶级场 光

        GameTools.SetPicUISprite(spr_font_signup_libpic, "by_drjs_btn_title", true);//立即参赛 光

        lab_libtext_1.text = TextLib.GetText(Alert.alert_418);//初级场参赛人数
        lab_libtext_2.text = TextLib.GetText(Alert.alert_419);//中级场参赛人数
        lab_libtext_3.text = TextLib.GetText(Alert.alert_420);//高级场参赛人数
        lab_libtext_4.text = TextLib.GetText(Alert.alert_421);//顶级场参赛人数

        lab_left_libtext_1.text = TextLib.GetText(Alert.alert_162) + ":";  //开赛人数:
        lab_left_libtext_2.text = TextLib.GetText(Alert.alert_163) + ":";  //开赛门槛倍数:
        lab_left_libtext_3.text = TextLib.GetText(Alert.alert_164) + ":";  //报名费用:

        GameTools.SetPicUISprite(spr_Rule, "by_drjs_btn2", true);//规则 光

        GameTools.SetPicUISprite(spr_award_title_libpic, "by_drjs_sm_title1", true);//奖励标题


        GameTools.SetPicUISprite(spr_con_title_libpic, "by_drjs_sm_title2", true);//条件标题



    }

}
