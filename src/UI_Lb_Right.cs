/*
 * Builds the lobby's right-hand column of buttons and a collapsible horizontal bar, routes their
 * clicks, and polls once a second to decide whether to show the relief-money button. ShowUI picks
 * the visible buttons from the platform id, ability flags and guest status, stacks the column
 * downward and lays the bar out leftward, then sizes the bar background. StartShowAlmsBtn and
 * OnClick both rely on JudgeCanReceive, which reads the shared relief counter and the player's
 * money. The static self field lets LoadUI reshow the existing instance instead of opening
 * another.
 */
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using PokerCommon.Music;
using PokerCommon;
using Sdk;

public class UI_Lb_Right : BY_BasePanel
{
    /// <summary>
    /// Assigned in Awake and cleared in DestroyUI; LoadUI calls ShowUI on it when it is set.
    /// </summary>
    public static UI_Lb_Right self = null;

    private const string TAG = "UI_Lb_Right ";
    private const string pfbName = "UI_Lb_Right";

    /// <summary>
    /// Its m_iMoney decides relief eligibility; it is assigned once in Awake by an as-cast, so it
    /// is null when GDUtil.myPlay is of another type.
    /// </summary>
    private BY_LbPlayerNode pLBPlayerNode;

    #region 救济金

    public UIButton btn_GetAlms;
    public UILabel time_lab;

    /// <summary>
    /// JudgeCanReceive returns this; OnClick sends the claim request only for CAN_RECEIVE and shows
    /// an alert for RECEIVE_TIMES_USE_UP or TOO_MUCH_MONEY.
    /// </summary>
    public enum DailyReceiveStatus { CAN_RECEIVE, TOO_MUCH_MONEY, NOT_THE_TIME, RECEIVE_TIMES_USE_UP };

    /// <summary>
    /// Latch that makes the reveal branch of StartShowAlmsBtn run once; cleared by ShowUI and
    /// whenever the player's money rises above zero.
    /// </summary>
    private bool isShowAlmsBtn;

    #endregion


    public UIButton btn_Mail;
    public UISprite spr_RedPoint_Mail;

    public UIButton btn_Notice;
    public UISprite spr_RedPoint_Notice;

    public UIButton btn_RedPacket;
    public UISprite spr_RedPoint_TuiJian;

    public UIButton btn_QQMember;//qq图标
    public UIButton btn_QQTribe;//qq群
    public UIButton btn_WXTribe;//微信公众号(群)
    public UIButton btn_CustomerService;//客服
    public UIButton btn_WXMember;//微信图标
    public UIButton btn_OfficialWeb;//微博
    public UIButton btn_Forum;//贴吧
    public UIButton btn_HeartYue;//心悦
    public UIButton btn_DianJin;//电竞
    public UIButton btn_FreeFlow;//流量充值
    public UIButton btn_GameHome;//游戏之家

    public UISprite spr_bar;
    public UISprite spr_bar_bg;
    
    public UISprite spr_jujijin_libpic; //救济金图片

    /// <summary>
    /// Both lists are rebuilt on every ShowUI; list order is layout order, top to bottom for the
    /// column and right to left for the bar.
    /// </summary>
    private List<UIButton> btnList_show = new List<UIButton>();
    private List<UIButton> barBtnList_show = new List<UIButton>();
    public override void Awake()
    {
        self = this;

        base.Awake();

        pLBPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
        // Kept hidden until the first poll decides whether the player can claim.
        btn_GetAlms.gameObject.SetActive(false);
    }
    void OnEnable()
    {
        // Cancelling first keeps a re-enable from stacking a second repeating timer; the first
        // poll runs immediately, then one runs every second.
        CancelInvoke("StartShowAlmsBtn");
        InvokeRepeating("StartShowAlmsBtn", 0, 1);
    }
    void OnDisable()
    {
        CancelInvoke("StartShowAlmsBtn");
    }
    public override void ShowUI(object objEx = null)
    {
        base.ShowUI(objEx);

        LabReadMoreFormLib();

        // Clearing the latch lets the next poll reveal the relief button again if the player can
        // still claim.
        isShowAlmsBtn = false;
        // Every column button is hidden first, and only those added to btnList_show are turned
        // back on, so a button a condition skips stays hidden.
        btn_Notice.gameObject.SetActive(false);//出入金公告按钮
        btn_RedPacket.gameObject.SetActive(false);//推荐有礼按钮
        btn_GameHome.gameObject.SetActive(false);
        btn_QQMember.gameObject.SetActive(false);
        btn_WXMember.gameObject.SetActive(false);
        btnList_show = new List<UIButton>();
        btnList_show.Add(btn_Notice);
        if (GameSet.isOpenAbility == 1 && !BY_GlobalData.IsIosAuditVer())
        {
            btnList_show.Add(btn_RedPacket);
        }
        btnList_show.Add(btn_GameHome);
        // g_pid is compared as a string, so 2 + "" is "2"; the WeChat branch needs nothing else,
        // while the QQ branch also needs isOpenAbility.
        if (BY_GlobalData.g_pid == 2 + "")//微信
        {
            btnList_show.Add(btn_WXMember);
        }
        else if (BY_GlobalData.g_pid == 1 + "" && GameSet.isOpenAbility == 1)//qq
        {
            btnList_show.Add(btn_QQMember);
        }
       
        for(int index = 0;index < btnList_show.Count;index++)
        {
            btnList_show[index].gameObject.SetActive(true);
        }
        // Each button after the first drops by half its dot's height; after placing a button,
        // startY falls by half its label height plus distance minus the label's local y. For
        // example, with label height 40, label y -30 and distance 10, startY drops 20+10+30 = 60,
        // from 123 to 63.
        float startY = 123;
        float distance = -1;
        if(btnList_show.Count < 5)//如果只显示4个图标，则重新计算下间隔，方式下面的图标同屏
        {        
            distance = 10;
        }
        Vector3 curPos = Vector3.zero;
        for(int index = 0;index < btnList_show.Count;index++)
        {
            Transform curBtn = btnList_show[index].transform;
            curPos = curBtn.localPosition;
            // Each column button needs children named Sprite and spr_font for this lookup.
            Transform curSprite = curBtn.FindChild("Sprite");
            UISprite curDot = curSprite.GetComponent<UISprite>();
            UISprite curWenzi = curBtn.FindChild("spr_font").GetComponent<UISprite>();
            if(index > 0)
            {
                startY -= (curDot.height/2);
            }
            curPos.y = startY;
            curBtn.localPosition = curPos;

            startY -= ((curWenzi.height/2) + distance - curWenzi.transform.localPosition.y);
        }



        // The bar sits 6 units below the GameHome button, which toggles the bar in OnClick.
        spr_bar.transform.localPosition = new Vector3(spr_bar.transform.localPosition.x, btn_GameHome.transform.localPosition.y - 6, 0);

        btn_CustomerService.gameObject.SetActive(false);
        btn_OfficialWeb.gameObject.SetActive(false);
        btn_Forum.gameObject.SetActive(false);
        btn_HeartYue.gameObject.SetActive(false);
        btn_QQTribe.gameObject.SetActive(false);
        btn_WXTribe.gameObject.SetActive(false);
        btn_DianJin.gameObject.SetActive(false);
        btn_FreeFlow.gameObject.SetActive(false);
        // The bar uses the same hide-then-rebuild pattern as the column.
        barBtnList_show = new List<UIButton>();
        if(!BY_GlobalData.IsChannel_Out() && GameSet.isOpenAbility == 1)//控制外包开启视频按钮
            barBtnList_show.Add(btn_FreeFlow);
        barBtnList_show.Add(btn_HeartYue);
        barBtnList_show.Add(btn_Forum);
        //是当前渠道的平台,且不是外包
        if(!BY_GlobalData.IsChannel_Out())
        {
            if(BY_GlobalData.g_pid == 2 + "")//微信
            {
                barBtnList_show.Add(btn_WXTribe);
            }
            else if(BY_GlobalData.g_pid == 1 + "")
            {
                barBtnList_show.Add(btn_QQTribe);
            }
        }
        barBtnList_show.Add(btn_OfficialWeb);
        if (GameSet.isOpenAbility == 1)
        {
            // Tools.str2int(g_pid) != 2 leaves out the WeChat platform; the button also needs a
            // non-guest player and isOpenDianjing set.
            if (!BY_GlobalData.IsGuest() && Tools.str2int(BY_GlobalData.g_pid) != 2 && ChannelIdData.isOpenDianjing == 1)//不是游客
                barBtnList_show.Add(btn_DianJin);
            barBtnList_show.Add(btn_CustomerService);
        }
        // Buttons run leftward from -128: each later centre sits distance + half the previous
        // width + half its own width further left. With two 60-wide buttons, the first is at -128
        // and the second at -128-30-10-30 = -198.
        float startx = -128;
        distance = 10;
        for(int index = 0;index < barBtnList_show.Count;index++)
        {
            Transform curBtn = barBtnList_show[index].transform;
            curPos = curBtn.localPosition;
            UISprite curBtnSprite = curBtn.FindChild("btn/spr").GetComponent<UISprite>();
            if(index == 0)
            {
                curPos.x = startx;
                curBtn.localPosition = curPos;
            }
            else
            {
                if(distance > 0)
                {
                    startx -= distance;
                }
                startx -= curBtnSprite.width/2;

                // These two buttons are pulled 5 units back to the right, which narrows only their
                // own gap.
                if (barBtnList_show[index] == btn_CustomerService || barBtnList_show[index] == btn_Forum)
                {
                    startx += 5;
                }

                curPos.x = startx;
                curBtn.localPosition = curPos;
            }
            startx -= (curBtnSprite.width/2);

            barBtnList_show[index].gameObject.SetActive(true);
        }



        if(barBtnList_show.Count > 0)
        {
            // The bar starts closed after every ShowUI, and the GameHome click opens it.
            spr_bar.gameObject.SetActive(false);//操作过多,强行关闭开关;后续改动时一定要考虑到手机分辨率过小时会遇到问题,无法显示全部按钮
            UISprite firstBtnSprite = barBtnList_show[0].transform.FindChild("btn/spr").GetComponent<UISprite>();
            // The last button is measured by its btn/zi child, while the first uses btn/spr.
            UISprite lastBtnSprite = barBtnList_show[barBtnList_show.Count - 1].transform.FindChild("btn/zi").GetComponent<UISprite>();
            float firstBtnRight = barBtnList_show[0].transform.localPosition.x + firstBtnSprite.width/2;
            float lastBtnLeft = barBtnList_show[barBtnList_show.Count - 1].transform.localPosition.x - lastBtnSprite.width/2;
            // The width runs from the first button's right edge to the last label's left edge,
            // plus a margin of 120. For example, firstBtnRight=-88 and lastBtnLeft=-400 give 312+120=432.
            spr_bar_bg.width = (int)(firstBtnRight - lastBtnLeft) +120;
        }
        else//如果一个按钮都没有，则伸缩按钮也隐藏掉
        {
            spr_bar.gameObject.SetActive(false);
        }

        // Restarting the poll here covers a panel that was already enabled, where OnEnable does
        // not fire again.
        CancelInvoke("StartShowAlmsBtn");
        InvokeRepeating("StartShowAlmsBtn", 0, 1);
    }

    //设置推荐有礼红点标记
    public void SetTuiJiamTag(bool isShow)
    {
        spr_RedPoint_TuiJian.gameObject.SetActive(isShow);
    }

    protected override void OnClick(GameObject go)
    {
        CPrint.printString(TAG + "OnClick() go=" + go.name);
        if (go == btn_GetAlms.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");

            // Eligibility is checked again at click time, since money or the counter may have
            // changed since the last poll.
            switch (JudgeCanReceive())
            {
                case DailyReceiveStatus.CAN_RECEIVE:
                    BY_LbHttpMsgReq.SendDailyGetReq();
                    break;
                case DailyReceiveStatus.RECEIVE_TIMES_USE_UP:
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_117"));
                    break;
                case DailyReceiveStatus.TOO_MUCH_MONEY:
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_118"));
                    break;
            }
        }

        else if (go == btn_Notice.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            UIManager.OpenUI(UI_Id.UIId_CustomizeActivity, 2);
        }
        else if (go == btn_RedPacket.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            //红包好友推荐修改为活动界面
            if (BY_GlobalData.IsGuest())
            {
                BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_621"), null, null, false);
                return;
            }
            if (GameSet.isopenTuijian == 1)
            {
                UIManager.OpenUI(UI_Id.UIId_Friend, 5);//进入分享页面
            }
            else
            {
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
            }
        }
        else if (go == btn_Forum.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            if (GameSet.forumOpen == 1)
                MsdkBaseModule.WGOpenUrl(GameSet.forumUrl);
            else
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
        }
        else if (go == btn_QQMember.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            UIManager.OpenUI(UI_Id.UIId_OpenQQVip, 0);
        }
        else if (go == btn_WXMember.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            UIManager.OpenUI(UI_Id.UIId_ActivityHQDTD);
        }        
        else if (go == btn_QQTribe.gameObject || go == btn_WXTribe.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            if (BY_GlobalData.g_pid == 2 + "")//微信
            {
                WXModule.OpenWxGame();
            }
            else if (BY_GlobalData.g_pid == 1 + "")//qq       
            {
                QQModule.OpenBuluo();
            }
        }
        else if (go == btn_GameHome.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            spr_bar.gameObject.SetActive(!spr_bar.gameObject.activeSelf);
        }
        else if(go == btn_CustomerService.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            MsdkBaseModule.WGOpenUrl(GameSet.serviceUrl);
        }
        else if(go == btn_OfficialWeb.gameObject)//微博
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            MsdkBaseModule.OpenMiniSNS();
        }
        else if (go == btn_HeartYue.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            MsdkBaseModule.OpenXinYuePage();
        }
        else if (go == btn_DianJin.gameObject)
        {
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            QGameKitHelper.EnterLiveHall();
        }
        else if(go == btn_Mail.gameObject)
        {
            // When function "133" is closed, the click returns before the sound plays.
            if (!FunctionControl.GetFunctionIsOpen("133"))
                return;
            MusicManage.PlayMusicByNum("by_lobby_btn_1");
            UIManager.OpenUI(UI_Id.UIId_Lb_MGMessage);
        }
        else if(go == btn_FreeFlow.gameObject)//看视频弹窗
        {
            // Unlike the other buttons, this one plays no click sound.
            if (!GameSet.isOpenFreeFlow)
            {
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_161"));
                return;
            }

            UIManager.OpenUI(UI_Id.UIId_FreeWifi);
        }
    }

    // 隐藏面板
    public override void HideUI()
    {
        // Polling stops while hidden, and ShowUI restarts it.
        CancelInvoke("StartShowAlmsBtn");
        base.HideUI();
    }

    //销毁自身
    public override void DestroyUI()
    {
        CancelInvoke("StartShowAlmsBtn");
        base.DestroyUI();

        // Clearing self after the base teardown makes the next LoadUI open a fresh prefab.
        self = null;
    }

    //根据金币数量决定救济金按钮是否显示
    private void StartShowAlmsBtn()
    {
        // The reveal branch shows the relief button and time label and hides the mail button in
        // their place. Otherwise, positive money clears the latch and the label, and any
        // non-claimable status hides the relief button and brings the mail button back. With the
        // counter at 0 and money at 0, the latch stays set while the mail button returns.
        if (!isShowAlmsBtn && JudgeCanReceive() == DailyReceiveStatus.CAN_RECEIVE)
        {
            isShowAlmsBtn = true;
            btn_GetAlms.gameObject.SetActive(true);
            time_lab.gameObject.SetActive(true);

            btn_Mail.gameObject.SetActive(false);
        }
        else
        {
            if (pLBPlayerNode.m_iMoney > 0)//当有钱了，要让救济金按钮消失
            {
                isShowAlmsBtn = false;
                time_lab.text = "";
                time_lab.gameObject.SetActive(false);
            }

            if (JudgeCanReceive() != DailyReceiveStatus.CAN_RECEIVE)//当不满足领取条件了，也让救济金图标消失
            {
                btn_GetAlms.gameObject.SetActive(false);

                btn_Mail.gameObject.SetActive(true);
            }
        }
    }
    //是否满足领取条件
    private DailyReceiveStatus JudgeCanReceive()
    {
        // The counter is checked first, so a player with no claims left and no money gets
        // RECEIVE_TIMES_USE_UP rather than TOO_MUCH_MONEY; each non-claimable result also blanks
        // time_lab.
        if (GameRedPointAndReSendAct.getReliefCount == 0)
        {
            time_lab.text = "";
            return DailyReceiveStatus.RECEIVE_TIMES_USE_UP;
        }
        if (pLBPlayerNode.m_iMoney > 0)
        {
            time_lab.text = "";
            return DailyReceiveStatus.TOO_MUCH_MONEY;
        }
        return DailyReceiveStatus.CAN_RECEIVE;
    }

    //加载右侧面板
    public static void LoadUI()
    {
        if (self != null)
        {
            self.ShowUI();
            return;
        }
        // Otherwise the prefab is opened through UIManager under the RightAnchor path, and its
        // Awake then sets self.
        UIManager.OpenUI("-205", "UIPrefab/Lb_Right/UI_Lb_Right", pfbName, "UI_Root/Camera_UI_Bg/RightAnchor", "UI_Bg", null, -600, 0, 1f);
    }

    //设置活动公告红点标记
    public void SetActivityRedDotTag(bool isShow)
    {
        spr_RedPoint_Notice.gameObject.SetActive(isShow);
        // The bottom bar's activity button shows the same: an activity award to collect.
        if (UI_Lb_Bottom.self != null)
        {
            UI_Lb_Bottom.self.SetActivityGanAwardTag(isShow);
        }
        if (isShow == false)
        {
            // When isShow is false, the dot is shown again if UI_LoginNotice reports a red point,
            // so it stays lit while either source has something; the bottom bar still receives the
            // plain isShow.
            if (UI_LoginNotice.CheckIsShowRedPoint_all() == true)
            {
                spr_RedPoint_Notice.gameObject.SetActive(true);
            }
        }
    }

    // 跨天救济金重置活动次数为3
    public static void JiujijingZeroReset()
    {
        // The count is set to 3 whatever it was, so the next poll can show the relief button again
        // if the player's money is 0.
        GameRedPointAndReSendAct.getReliefCount = 3;
    }

    private void LabReadMoreFormLib()
    {
        // When isReadFromLib is false, the relief image keeps the sprite set in the prefab.
        if (!isReadFromLib)
        {
            return;
        }

        GameTools.SetPicUISprite(spr_jujijin_libpic, "by_lobby_btn_jjj", true);
    }
}
