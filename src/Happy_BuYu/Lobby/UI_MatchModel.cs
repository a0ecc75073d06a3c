/*
 * Lobby panel that offers three match types (quick, daily and grand prix) and shows for each
 * whether it is open now or when it opens. Awake requests grand-prix data and, if the grand prix
 * is already flagged open, unlocks its button art. ShowUI rearranges the shared lobby top bar for
 * match currencies and fills the time labels through MatchOpenTime. HideUI and DestroyUI put the
 * top bar back. A click on a match either opens its panel after the matching open check, or posts
 * a tip saying why it cannot be entered.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.Game;
using System;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.GrandPrix;
using Happy_BuYu.UITool;
namespace Happy_BuYu.Lobby
{


    public class UI_MatchModel : BY_BasePanel
    {

        const string TAG = "UI_MatchModelSelect ";
        public static UI_MatchModel self;
        /// <summary>
        /// Tint applied to the grand-prix button sprites when they are unlocked. Awake sets it to
        /// white.
        /// </summary>
        private UnityEngine.Color blackColor;
        public UIButton btn_QuickMatch;

        public UIButton btn_DailyMatch;

        public UIButton btn_BigPrizeMatch;

        public UIButton btn_Close;

        public UILabel lab_QuickTime;
        public UILabel lab_BigPrizeTime;

        public UILabel lab_DailyTime;

        public UIButton btn_quickGo;
        public UIButton btn_DailyGo;
        public UIButton btn_GrandPrixgo;
        public UILabel Lab_Quickmatch;
        public UILabel Lab_Dailymatch;
        public UILabel Lab_GrandPrixmatch;
        public UISprite spr_QuickMatch;
        public UISprite spr_DailyMatch;
        public UISprite spr_GrandPrixMatch;
        public UIPanel Panel_Help;

        /// <summary>
        /// Top-bar children this panel moved or showed (first list) and those it hid (second list).
        /// They are recorded so the restore pass only touches what the show pass changed.
        /// </summary>
        List<GameObject> list_ShowTop;
        List<GameObject> list_HideTop;

        public UI_MatchModel()
        {

        }

        public static UI_MatchModel GetInstance()
        {
            return self;
        }

        public override void Awake()
        {

            self = this;
            base.Awake();
      
               Daily.DailyNetSender.SendGetBigPrizeData();
            if (Happy_BuYu.GrandPrix.GrandPrixData.isOpenBigPrizeMatch)
            {
                lab_BigPrizeTime.gameObject.SetActive(true);
                blackColor = Color.white;
                // Every sprite under the button gets the unlock tint, and any child named spr_lock
                // is hidden.
                UISprite[] spr = btn_BigPrizeMatch.GetComponentsInChildren<UISprite>();
                if (spr!=null)
                {
                    for (int i = 0; i < spr.Length; i++)
                    {
                        spr[i].color = blackColor;
                        if (spr[i].name.Equals("spr_lock"))
                        {
                            spr[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);
            ShowOrHideTopBar(true);
            MatchOpenTime();
            // Sent on every show, so goods data is requested again each time the panel opens.
            GoodsNetSender.SendGetGoodsDataByType(new int[] { 1, 0 });
        }

        protected override void OnClick(GameObject go)
        {
            Debug.Log(TAG + "OnClick() go = " + go.name);

            if (go == btn_DailyMatch.gameObject || go == btn_DailyGo.gameObject)
            {
                if (!FunctionControl.GetFunctionIsOpen(UIPanelExBLLayer.panelStr_254))
                {
                    return;
                }
                // HideUI restores the top bar before the next panel opens.
                HideUI();
                UIManager.OpenUI(UIPanelExBLLayer.panelStr_254);
                UI_LbBg.self.ShowUI(null);
            }
            else if (go == btn_QuickMatch.gameObject || go == btn_quickGo.gameObject)
            {
                if (!FunctionControl.GetFunctionIsOpen(UIPanelExBLLayer.panelStr_158))
                {
                    return;
                }
                HideUI();
                UIManager.OpenUI(UIPanelExBLLayer.panelStr_158);
                UI_LbBg.self.ShowUI(null);
                UI_FastMatchSignUp.HideEnterFastMatchSign();
            }
            else if (go == btn_BigPrizeMatch.gameObject || go == btn_GrandPrixgo.gameObject)
            {
                // There are two separate refusals: the grand prix is not open at all, or it is
                // open but not running right now.
                if (Happy_BuYu.GrandPrix.GrandPrixData.isOpenBigPrizeMatch)
                {
                    if (Happy_BuYu.GrandPrix.GrandPrixData.isMatchIng())
                    {
                        HideUI();
                        UIManager.OpenUI(UIPanelExBLLayer.panelStr_274);
                    }
                    else
                    {
                        PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206",TextLib.GetText("alert_746"));
                    }
                }
                else
                {
                    PokerCommon.Util.InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_232"));
                }
            }
            else if (go == btn_Close.gameObject)
            {
                // Close only hides the help panel; the match panel itself stays up.
                Panel_Help.gameObject.SetActive(false);
            }



        }
    
        public void ShowOrHideTopBar(bool isShow)
        {
            // Creating the lists here also covers a restore call with no earlier show, such as
            // DestroyUI after HideUI. Both lists are then empty and the restore loop changes
            // nothing.
            if (list_ShowTop == null)
            {
                list_ShowTop = new List<GameObject>();
                list_HideTop = new List<GameObject>();
            }
            if (isShow)
            {
                for (int i = 0; i < UI_Lb_Top.self.transform.childCount; i++)
                {
                    Transform tm = UI_Lb_Top.self.transform.GetChild(i);
                    if (tm.name.Equals("tm_Coupon"))     // 乐卷
                    {
                        // The coupon's original position goes into rememberDiamondVPos and the
                        // diamond's into remPos2. The restore branch reads them back from the same
                        // fields.
                        rememberDiamondVPos = tm.localPosition;
                        tm.localPosition = new Vector3(240, tm.localPosition.y, tm.localPosition.z);
                        list_ShowTop.Add(tm.gameObject);
                    }
                    else if (tm.name.Equals("tm_Diamond"))    // 钻石
                    {
                        remPos2 = tm.localPosition;
                        tm.localPosition = new Vector3(50, tm.localPosition.y, tm.localPosition.z);
                        list_ShowTop.Add(tm.gameObject);
                    }
                    else if (tm.name.Equals("tm_Vigor"))    // 活力值
                    {
                        list_ShowTop.Add(tm.gameObject);
                        tm.gameObject.SetActive(true);
                    }

                    else if ((tm.name.Equals("tm_Gold")) && (tm.gameObject.activeSelf))    // 金币
                    {
                        tm.gameObject.SetActive(false);
                        list_HideTop.Add(tm.gameObject);
                    }
                }

                if (UI_RunningPackLlight.self != null)
                {
                    UI_RunningPackLlight.self.gameObject.SetActive(false);
                }
            }
            else
            {
                // On restore, vigor is hidden whatever its state was before the show pass.
                for (int i = 0; i < list_ShowTop.Count; i++)
                {
                    Transform tm = list_ShowTop[i].transform;
                    if (tm.name.Equals("tm_Coupon"))
                    {
                        tm.localPosition = rememberDiamondVPos;
                    }
                    else if (tm.name.Equals("tm_Diamond"))
                    {
                        tm.localPosition = remPos2;
                    }
                    else if (tm.name.Equals("tm_Vigor"))
                    {
                        tm.gameObject.SetActive(false);
                    }
                    else if (tm.name.Equals("tm_Pearl"))
                    {
                        tm.gameObject.SetActive(false);
                    }
                }

                for (int i = 0; i < list_HideTop.Count; i++)
                {
                    list_HideTop[i].SetActive(true);
                }

                // Set to null so the next show pass starts from fresh lists instead of adding to
                // the old ones.
                list_ShowTop = null;
                list_HideTop = null;

                if (UI_RunningPackLlight.self != null)
                {
                    UI_RunningPackLlight.self.gameObject.SetActive(true);
                }
            }
        }
        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
            ShowOrHideTopBar(false);
        }

        /// <summary>
        /// Saved top-bar positions. They only hold meaning between a show pass and the restore that
        /// follows it.
        /// </summary>
        public Vector3 rememberDiamondVPos;
        public Vector3 remPos2;
        void MatchOpenTime() //比赛开始时间
        {
            //快速比赛的开启时间
            if (BY_SpeedMatchProfile.IsSpeedMatchTime(0))
            {
                lab_QuickTime.gameObject.SetActive(false);
                btn_quickGo.gameObject.SetActive(true);
                spr_QuickMatch.gameObject.SetActive(true);
                // Today's midnight on the server clock; each window end is an offset from it.
                long todayTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
                long curTime = BY_GlobalData.GetServerTime();
                TimeIntervalAttri attri = BY_SpeedMatchProfile.m_lisSpeedMatchTime[0];
                if(attri!=null){
                    // The label shows the first window whose end is still ahead of the server
                    // time; break skips the rest.
                    for (int j = 0; j < attri.startTimeStrArr.Length; j++)
                    {
                      
                            if (curTime < (todayTime + attri.szEndTimeArr[j]))
                            {
                                Lab_Quickmatch.text = TextLib.GetText("alert_857", Sdk.Tools.getTimeStr8(todayTime + attri.szEndTimeArr[j]));
                                break;
                            }
                        
                    }
                }
               
            }
            else
            {
                btn_quickGo.gameObject.SetActive(false);
                spr_QuickMatch.gameObject.SetActive(false);

                TimeIntervalAttri attri = BY_SpeedMatchProfile.m_lisSpeedMatchTime[0];
                if (attri != null)
                {
                    lab_QuickTime.gameObject.SetActive(true);
                    string szBufTime = string.Empty;
                    // Outside any window, every window of the first profile is listed as
                    // start~end, one per line with no trailing newline, so two windows give
                    // "a~b\nc~d".
                    for (int j = 0; j < attri.startTimeStrArr.Length; j++)
                    {
                        szBufTime += attri.startTimeStrArr[j];
                        szBufTime += "~" + attri.endTimeStrArr[j];
                        if (j != attri.startTimeStrArr.Length - 1)
                        {
                            szBufTime += "\n";
                        }
                    }
                    lab_QuickTime.text = szBufTime;
                }
             
            }

            //霍比环的开始时间
            long nextMatchTime = Daily.DailyMatchTimeData.NextMatchTime();
            // A next time of zero is treated as a daily match running now, so the go button is
            // shown together with the count of running matches.
            if (nextMatchTime == 0)
            {
                lab_DailyTime.gameObject.SetActive(false);
                btn_DailyGo.gameObject.SetActive(true);
                spr_DailyMatch.gameObject.SetActive(true);
                Lab_Dailymatch.text =  TextLib.GetText("alert_856",Daily.DailyMatchTimeData.GetMatchIngData().Count);

            }
            else
            {
                btn_DailyGo.gameObject.SetActive(false);
                spr_DailyMatch.gameObject.SetActive(false);
                lab_DailyTime.gameObject.SetActive(true);
                lab_DailyTime.text = TextLib.GetText("alert_829",Sdk.Tools.getTimeStr8(nextMatchTime));
            }

            //大奖赛开始时间
            if (Happy_BuYu.GrandPrix.GrandPrixData.isOpenBigPrizeMatch)
            {
                // While the grand prix runs, the label shows today's midnight plus the configured
                // end offset; otherwise it shows the open_time text. When the grand prix is not
                // open, none of these widgets change here.
                if (Happy_BuYu.GrandPrix.GrandPrixData.isMatchIng())
                {
                    lab_BigPrizeTime.gameObject.SetActive(false);
                    btn_GrandPrixgo.gameObject.SetActive(true);
                    spr_GrandPrixMatch.gameObject.SetActive(true);
                    long todayTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
                    long time = todayTime + Happy_BuYu.GrandPrix.GrandPrixData.endTime;
                    Lab_GrandPrixmatch.text = TextLib.GetText("alert_857", Sdk.Tools.getTimeStr8(time));
                   
                }
                else
                {
                    lab_BigPrizeTime.text = Happy_BuYu.GrandPrix.GrandPrixData.open_time;
                    lab_BigPrizeTime.gameObject.SetActive(true);
                    btn_GrandPrixgo.gameObject.SetActive(false);
                    spr_GrandPrixMatch.gameObject.SetActive(false);

                }
            }

        }
        public override void DestroyUI()
        {
            base.DestroyUI();
            // Restoring the top bar here too means destroying the panel without hiding it first
            // still puts the bar back.
            ShowOrHideTopBar(false);
        }
    }
}
