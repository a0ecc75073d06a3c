/*
 * Runs the niudan draw panel in two modes: the daily coin draw, and a time-limited activity draw
 * that spends prop 355. It sends requests 240 to 244 through BY_LbHttpMsgReq, and the static
 * HandleInfoRes parses every reply through the singleton self. ShowUI loads the machine scene,
 * selects coin mode and asks for the prize table (240) and the winners list (243); the winners
 * become rows under temp_Rank that scroll upward on a self-rescheduling Invoke. A draw runs
 * OnClick, then 241 or 244, then HandleInfoRes, which sets totleCount and CurCount and calls
 * SetNext for the first spin. Prize text collects in the static str_Award, which an optional
 * delayed 242 check can extend; isCheckEnd makes PlayGetAward wait for that check, and flags
 * shared with UI_Niudanji decide whether clicks are accepted.
 */
using System;
using UnityEngine;
using Sdk;
using PokerCommon.Model;
using PokerCommon.Model.Msg;
using System.Runtime.InteropServices;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Util;
using PokerCommon.Music;
using System.Collections.Generic;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Panel singleton for the draw machine; the static reply handler writes straight into the
    /// instance stored in self, so a panel must have woken before any 240 to 244 reply arrives.
    /// </summary>
    public class UI_NiudanRank : BY_BasePanel
    {
        private const string TAG = "UI_NiudanRank ";
        /// <summary>
        /// Set in Awake and cleared in DestroyUI; HandleInfoRes dereferences it without a null
        /// check.
        /// </summary>
        public static UI_NiudanRank self;         //单例

        private const string pfbName = "UI_NiudanRank";     //预制体名字
        public UILabel lab_todayCount;
        private GameObject cloneRank;  //动态生成的排名UI副本
        public UILabel lab_tomCount;//明日
        public UILabel lab_One;
        public UILabel lab_All;
        public UILabel lab_count1;
        public UILabel lab_count2;
        public UILabel lab_count3;
        public UILabel lab_totleAward;
        public UISprite spr_1;
        public UISprite spr_2;
        public UILabel lab_1;
        public UILabel lab_2;
        public UILabel lab_3;
        public UILabel lab_RefreshTime;        
        public UILabel lab_Clear;
        public Transform eff_nd_jingchi;
        public UISprite spr_font_1;
        public UISprite spr_font_2;
        public UISprite spr_font_One;
        public UISprite spr_font_All;
        public UISprite spr_shouqi;
        public UISprite spr_today;
        public UILabel lab_NO;
        public UILabel lab_NO1;
        public UIButton btn_Mask;
        public UISprite spr_Icon_1;
        public UISprite spr_Icon_2;
        public UISprite spr_Btn_Active;
        public UISprite spr_todaybg;
        public UIPanel panel_Rank;
        private Transform tm_spr_todayBg;
        private Transform tm_spr_coinbg;
        /// <summary>
        /// Winners list for coin mode, filled by reply 243 while curDrawType is Type_FastCoin and
        /// emptied on every ShowUI so the list is fetched again.
        /// </summary>
        private List<AwarderInfo> awarderList = new List<AwarderInfo>();
        /// <summary>
        /// Winners list for activity mode; unlike awarderList, ShowUI does not clear it, so once
        /// filled, switching tabs reuses it without a new request.
        /// </summary>
        private List<AwarderInfo> activeAwarderList = new List<AwarderInfo>();
        /// <summary>
        /// One row of the winners list as read from reply 243: a converted timestamp, a masked name
        /// of at most 32 chars and a dial index that CreatCell maps to a prize.
        /// </summary>
        private class AwarderInfo
        {
            public long  time;
            [MyAttribute(32)]
            public string awarderName;
            /// <summary>
            /// Values below 1000 are 1-based indexes into awardDatalist; values above 1000 minus
            /// 1001 index newInfoData.
            /// </summary>
            public int dialindex;
            public void Print()
            {
                CPrint.printString("UI_NiudanRank AwarderInfo time = " + time + ",awarderName = " + awarderName+",dialindex = "+dialindex);
            }
        }
        /// <summary>
        /// Points at whichever winners list matches the current mode; it is assigned the list
        /// itself, so it aliases awarderList or activeAwarderList rather than holding a copy.
        /// </summary>
        private List<AwarderInfo> newList_AwardInfo = new List<AwarderInfo>();
        /// <summary>
        /// One prize-table entry from reply 240; awardStr is a comma list whose first field is read
        /// as an item id and second as an amount.
        /// </summary>
        private class AwardData
        {
            public int awardType;
            public int awardNum;
            [MyAttribute(64)]
            public string awardStr;
        }
        /// <summary>
        /// Prize table filled by reply 240; CreatCell, ShowAwardCountLab, SetPropIdList and
        /// GetAwaradStrByNumAndType all read from it.
        /// </summary>
        private List<UI_NiudanRank.AwardData> awardDatalist = new List<UI_NiudanRank.AwardData>();
        private List<string> awardStrList = new List<string>();
        /// <summary>
        /// Prizes for the current draw in the form "id,count|id,count"; static so the static reply
        /// handler can set it and PlayGetAward can hand it to the award screen.
        /// </summary>
        private static string str_Award = string.Empty;
        /// <summary>
        /// Raw award string from the last 241 or 244 reply, before the activity prefix is stripped.
        /// </summary>
        private static string awardArrStr = string.Empty;
        /// <summary>
        /// Distinct item ids from awardDatalist in first-seen order, rebuilt by SetPropIdList after
        /// each reply 240.
        /// </summary>
        private List<int> propIdlist = new List<int>();
        /// <summary>
        /// Checked first in OnClick to drop clicks; ShowUI, ShowActiveBtn and ShowNiudanjiByType
        /// all reset it to false.
        /// </summary>
        public static bool isSending = false;
        public UIButton btn_startOne;
        public UIButton btn_startAll;
        public UIButton btn_Loto;
        public UIButton btn_Active;
        public Transform tm_fast;
        public Transform tm_NewYear;
        public UISprite spr_NewAward1;
        public UISprite spr_NewAward2;
        public UISprite spr_NewAward3;
        //当前播放到第几次
        private int CurCount = 0;
        //总次数
        public int totleCount = 0;
        //今日剩余扭次数
        private int todayCount = 0;
        //明日剩余次数
        private int tomCount = 0;
        //扭蛋机总奖励数量
        private long awardTotleCount = 0;
        /// <summary>
        /// Current tab, Type_FastCoin or Type_Acitive; it chooses which winners list, labels,
        /// machine objects and draw request are used.
        /// </summary>
        private int curDrawType = (int)DrawType.Type_FastCoin;
        /// <summary>
        /// Coin draw variant picked in OnClick (one or all); reply 241 reads it to work out how
        /// many spins to play.
        /// </summary>
        private int drawType = 0;
        /// <summary>
        /// Set to the length field of each 242 reply, and reset to 0 before each coin draw.
        /// </summary>
        private int coin_time = 0;
        private int prop_time = 0;
        private int awardLoadTime = 0;
        /// <summary>
        /// Activity draws left, taken from the player's count of prop 355 in RefreshCount and
        /// decremented locally on each activity draw.
        /// </summary>
        private int activeCount = 0;
        /// <summary>
        /// Prize counts for the three top coin prizes, read from reply 240 only when it reports
        /// awards.
        /// </summary>
        private int count_fast1 = 0;
        private int count_fast2 = 0;
        private int count_fast3 = 0;
     
        /// <summary>
        /// Container of the winners rows, scrolled by SetLabNameMove and reset to y = -170 on
        /// ShowUI.
        /// </summary>
        private Transform temp_Rank;
        /// <summary>
        /// These _Show fields point at the normal or the activity set of objects owned by
        /// UI_Niudanji, chosen in ShowNiudanjiByType; the spin and effect code acts only through
        /// them.
        /// </summary>
        public GameObject niudanji_Show;
        public GameObject qiuObj_Show;
        public GameObject eff_niudan_Show;
        public GameObject eff_wait2_Show;
        public GameObject eff_niudan_yanhua_Show;

        /// <summary>
        /// Reassigned in ShowNiudanjiByType to the Animation on the current machine, so it follows
        /// tab switches.
        /// </summary>
        public Animation ani_CurNiudanji;
        public Animation ani_CurQiuObj;

        private long time_lastClick;
        /// <summary>
        /// Activity prize list for the current pid, loaded in ShowUI; the activity branches index
        /// it directly, assuming at least three entries.
        /// </summary>
        private List<NiudanInfoData> newInfoData = new List<NiudanInfoData>();

        /// <summary>
        /// Registers the singleton before base.Awake, caches the rank containers and the row
        /// template, shifts two backgrounds on iPad and fills fixed texts and sprites.
        /// </summary>
        public override void Awake()
        {
            self = this;

            // Set before base.Awake so the base class sees it during its own Awake.
            isUserFieldValueNew = true;

            base.Awake();

            temp_Rank = transform.Find("panel_Rank/temp_Rank");
            cloneRank = transform.Find("cloneRank").gameObject;

            tm_spr_todayBg = transform.Find("temp_right/spr_todaybg");
            tm_spr_coinbg = transform.Find("temp_right/spr_coinbg");
            if (BY_GlobalData.isIPad)
            {
                GameTools.SetIPadPosY(tm_spr_todayBg,0,0);
                GameTools.SetIPadPosY(tm_spr_coinbg, 0, 0);
            }
            GameTools.PosAdjust_CenterAnchor(transform.parent,btn_startOne.gameObject);

            lab_RefreshTime.text = TextLib.GetText("alert_640");
            lab_Clear.text = TextLib.GetText("alert_639");
            GameTools.SetPicUISprite(spr_font_1, "by_kss_ndj_tip_cw_word", true);
            GameTools.SetPicUISprite(spr_font_2, "by_kss_ndj_tip_cw_word", true);
            GameTools.SetPicUISprite(spr_font_All, "by_kss_ndj_btn_ai", true);
            GameTools.SetPicUISprite(spr_shouqi, "by_kss_ndj_sqb", true);

            lab_NO.text = TextLib.GetText("alert_655");
        }
        // Use this for initialization
        public override void Start()
        {
            base.Start();       
        }

        /// <summary>
        /// Adds a UIEventListener when missing, then replaces (not adds to) its onClick handler, so
        /// each call leaves exactly one handler.
        /// </summary>
        public static void AddClick(GameObject gameObject, UIEventListener.VoidDelegate onClick)
        {
            if (gameObject.GetComponent<UIEventListener>()==null)
            {
                gameObject.AddComponent<UIEventListener>();
            }
            UIEventListener.Get(gameObject).onClick = onClick;
        }
       

        /// <summary>
        /// Handles every button on the panel; start buttons request a draw for the current mode,
        /// and the two tab buttons switch mode and refresh the winners list and machine.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_NiudanRank OnClick() go=" + go.name + ",isSending=" + isSending+",isPlaying = "+ani_CurNiudanji.isPlaying+",isStopAward = "+UI_Niudanji.isStopAward);
            // Clicks are ignored while a request is marked in flight, or while a spin is still
            // running and its award has not finished.
            if (isSending)
                return;
            if (ani_CurNiudanji.isPlaying && !UI_Niudanji.isStopAward) return;
            // isStopAward is false from the moment a draw reply arrives until its last award is
            // shown, so every button is locked for the whole sequence.
            if (!UI_Niudanji.isStopAward) return;

            if (go == btn_startOne.gameObject|| go == btn_startAll.gameObject)
            {
                if (curDrawType == (int)DrawType.Type_FastCoin)
                {
                    // Outside the allowed hours the alert is shown and the whole panel closes, not
                    // just the draw.
                    if (!IsOpenTime())
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_649"), null, null, false, null,type:BY_AlertPanel.ShowType.type_Common);
                        Close();
                        return;
                    }
                    // No coin draws left today: only an alert, nothing is sent.
                    if (todayCount <= 0)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_646"), null, null, false, null,type:BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                    // Clears the 242 length left over from the last draw before the new request
                    // goes out.
                    coin_time = 0;
                    if (go == btn_startOne.gameObject)
                    {
                        drawType = (int)DrawType.Type_CoinOne;
                    }
                    else
                    {
                        drawType = (int)DrawType.Type_CoinAll;
                    }

                    SendMsg_Draw(drawType);
                }
                else
                {
                    // Activity draws need at least one prop 355; activeCount comes from
                    // RefreshCount.
                    if (activeCount == 0)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_834", new string[] { "道具" }), null, null, false, null,type:BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                    SendMsg_GetActiveADraw((int)DrawType.Type_CoinAll);
                }

                
            }
            else if (go == btn_Mask.gameObject)
            {
                CPrint.printString("点击频率过高");
            }
            else if (go == btn_Loto.gameObject)
            {
                // Clicking the tab that is already active does nothing, which avoids a second
                // request and a second scroll chain.
                if (curDrawType == (int)DrawType.Type_FastCoin) return;

                curDrawType = (int)DrawType.Type_FastCoin;

                // The coin winners list is cleared on every ShowUI, so it is fetched again only
                // when empty; otherwise the rows are rebuilt from memory.
                if (awarderList.Count == 0)
                {
                    SendMsg_GetAwarderRanl();
                }
                else
                {
                    InitAwarderRank();
                }
                ShowActiveBtn();
            }
            else if (go == btn_Active.gameObject)
            {

                if (curDrawType == (int)DrawType.Type_Acitive) return;
                curDrawType = (int)DrawType.Type_Acitive;
                // Stops the pending scroll step before the rows are rebuilt for the other mode.
                CancelInvoke("SetLabNameMove");
                if (activeAwarderList.Count == 0)
                {
                    SendMsg_GetAwarderRanl();
                }
                else
                {
                    InitAwarderRank();
                }
                ShowActiveBtn();
                
            }
            
        }

        /// <summary>
        /// Refreshes the prize labels and machine for the current mode and lifts the request lock.
        /// </summary>
        private void ShowActiveBtn()
        {
            ShowAwardCountLab();
            ShowNiudanjiByType();
            isSending = false;
        }
        /// <summary>
        /// Starts the next spin of a multi-spin draw while CurCount is below totleCount; reply 241
        /// or 244 makes the first call with CurCount 0, so a 10-spin draw needs ten calls, each
        /// raising CurCount by one.
        /// </summary>
        public void SetNext()
        {
            CPrint.printString("UI_NiudanRank SetNext() curCount = " + CurCount + "totleCount = " + totleCount);
            if (CurCount < totleCount)
            {
                spr_1.gameObject.SetActive(false);
                spr_2.gameObject.SetActive(false);
                if (UI_ShowAwardUI.self != null)
                {
                    UI_ShowAwardUI.self.HideUI();
                }
                CurCount++;
                UI_Niudanji.isInAwardUI = false;
                MusicManage.StopSoundEffect("wait1");
                MusicManage.StopSoundEffect("wait2");
                ani_CurNiudanji.Stop();
                // Stop first so the niudan clip restarts from its beginning even if it is already
                // playing.
                ani_CurNiudanji.Play("niudan");
                MusicManage.PlayMusicByNum("niudan", MusicManage.AudioSourceType.Type_Special_Teach);
                // Drops any award display still queued on the machine from the previous spin.
                UI_Niudanji.self.CancelInvoke("PlayAward");
                eff_wait2_Show.gameObject.SetActive(false);
                // Toggled off then on so the spin effect is enabled afresh for this spin.
                eff_niudan_Show.gameObject.SetActive(false);
                eff_niudan_Show.gameObject.SetActive(true);
                // Children whose name contains Dummy are shrunk to a near-zero scale, which keeps
                // them effectively invisible until an animation changes their scale.
                for (int i = 0; i < qiuObj_Show.transform.childCount; i++)
                {
                    Transform tmT = qiuObj_Show.transform.GetChild(i);
                    if (tmT.name.Contains("Dummy"))
                    {             
                        tmT.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
                    }
                }
                // The ball clip starts 3 s into the spin; the click mask covers the buttons for 5
                // s, and btn_Mask clicks only log.
                Invoke("PlayQiuAnimation", 3f);
                btn_Mask.gameObject.SetActive(true);
                Invoke("HideBtnMask", 5f);
            }
        }
        /// <summary>
        /// Plays the idle wait1 clip and its sound, queues UI_Niudanji.PlayAward after 3.3 s, and
        /// hides the Dummy balls as SetNext does.
        /// </summary>
        public void PlayWait1()
        {
            ani_CurNiudanji.Play("wait1");
            MusicManage.PlayMusicByNum("wait1", MusicManage.AudioSourceType.Type_Special_Teach);
            UI_Niudanji.self.Invoke("PlayAward", 3.3f);
            UI_Niudanji.isStopWait1 = false;
            eff_wait2_Show.gameObject.SetActive(false);
            eff_niudan_Show.gameObject.SetActive(false);
            for (int i = 0; i < qiuObj_Show.transform.childCount; i++)
            {
                Transform tmT = qiuObj_Show.transform.GetChild(i);
                if (tmT.name.Contains("Dummy"))
                {
                    tmT.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
                }
            }            
        }
        /// <summary>
        /// Chooses clip "1" for a single-spin draw and clip "5" for any draw of two or more spins,
        /// including a partial coin draw of, say, 7.
        /// </summary>
        private void PlayQiuAnimation()
        {
            ani_CurQiuObj.enabled = true;
            if (totleCount == 1)
            {
                CPrint.printString("UI_NiudanRank 扭蛋一次");
                ani_CurQiuObj.Play("1");
            }
            else
            {
                ani_CurQiuObj.Play("5");
            }
        }
        /// <summary>
        /// False from the moment a 242 check is sent until its reply is parsed; static because the
        /// static handler sets it.
        /// </summary>
        private static bool isCheckEnd = true;
        /// <summary>
        /// Shows the prizes in str_Award once the 242 check has finished; while it is pending it
        /// retries every 3 s, counting the retries in awardLoadTime and sending an inside message
        /// each time.
        /// </summary>
        public void PlayGetAward()
        {
            if (!isCheckEnd)
            {
                awardLoadTime++;
                Invoke("PlayGetAward", 3);
                InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_648"));
                return;
            }

            // Runs for every spin up to and including the last; only the last one (CurCount ==
            // totleCount) releases isStopAward, after 0.5 s.
            if (CurCount <= totleCount)
            {
                // Passing true restores the normal colour (see SetGrayButton), so the start
                // buttons light up again when the award shows.
                SetGrayButton(btn_startOne,true);
                SetGrayButton(btn_startAll,true);
                UI_Niudanji.isInAwardUI = true;
                CPrint.printString("UI_NiudanRank 播放奖励等待动画");
                spr_1.gameObject.SetActive(true);
                spr_2.gameObject.SetActive(true);
                string newStr_Award = string.Empty;
                if (!string.IsNullOrEmpty(str_Award))
                {
                    CPrint.printString("UI_NiudanRank str_Award = " + str_Award);
                    CPrint.printString("UI_NiudanRank newStr_Award = " + newStr_Award);
                    // Parses "id,count|id,count" into one int pair per prize, e.g. "1,500|3,2"
                    // gives [[1,500],[3,2]], and passes the pairs to both the award screen and
                    // GoodsNetSender.
                    int[][] goodsArr = Sdk.Tools.splitStrToIntArr2(str_Award, "|", ",", false);
                    CPrint.printString("UI_NiudanRank goodsArr.length = "+goodsArr.Length);
                    UI_ShowAwardUI07.ExParam param;
                    param = new UI_ShowAwardUI07.ExParam();
                    param.list_Award = goodsArr;
                    param.fromType = UI_ShowAwardUI07.FromType.FromType_NiuDan;//扭蛋
                    UIManager.OpenUI(UI_Id.UIId_Lb_ShowAwardUI07, param, 0f, 0f);

                    GoodsNetSender.AddAward(goodsArr, (byte)0x01, true);

                    if (CurCount == totleCount)
                    {
                        spr_1.gameObject.SetActive(true);
                        spr_2.gameObject.SetActive(true);
                        Invoke("InvokveGetAward", 0.5f);
                    }               
                }
                else
                {
                    // With no prize text, an alert is shown instead; its CallBack returns the
                    // machine to wait1 and unlocks the buttons.
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_647"), null, CallBack, false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                }
            }
        
        }
        /// <summary>
        /// Runs 0.5 s after the last award screen opens and unlocks clicks.
        /// </summary>
        void InvokveGetAward()
        {
            UI_Niudanji.isStopAward = true;
        }
        /// <summary>
        /// Alert callback for an empty draw; it restarts the idle animation and unlocks clicks.
        /// </summary>
        public void CallBack()
        {
            PlayWait1();
            UI_Niudanji.isStopAward = true;
        }
        public void HideBtnMask()
        {
            btn_Mask.gameObject.SetActive(false);  
        }

        /// <summary>
        /// True while the server time lies between one hour after the start of the server's current
        /// day and that day's end, both ends included; draws are refused in the first hour.
        /// </summary>
        public bool IsOpenTime()
        {
            long clickDayTime = Sdk.Tools.GetTime_TodaySomeTime(BY_GlobalData.GetServerDateTime(), 0, 0, 0);
            // The time-of-day offsets are scaled by 1000 into the unit of clickDayTime before
            // being added.
            long beginClickTime = clickDayTime + Sdk.Tools.getTimeFromString("01:00:00") * 1000;
            long endClickTime = clickDayTime + Sdk.Tools.getTimeFromString("24:00:00") * 1000;
            long curTime = BY_GlobalData.GetServerTime();
            if (curTime < beginClickTime || curTime > endClickTime)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Counts pieces of str_Award that equal the given "id,count" text exactly; the parameter
        /// is compared, and str_Award is always the string that gets split.
        /// </summary>
        private int GetPropCount(string str_AwardData)
        {
            int countNum = 0;
            string[] str_Spilt1 = Sdk.Tools.splitStr(str_Award, "|", false);
            for (int i = 0; i < str_Spilt1.Length; i++)
            {
                if (str_AwardData == str_Spilt1[i])
                {
                    countNum++;
                }
            }
            return countNum;
        }
        /// <summary>
        /// Collects the first field of every prize entry into propIdlist, skipping ids already
        /// present, e.g. entries "1,500", "7,1", "1,2000" give [1, 7].
        /// </summary>
        private void SetPropIdList()
        {
            propIdlist.Clear();
            for (int i = 0; i < awardDatalist.Count; i++)
            {
                string tmp_AwardStr = awardDatalist[i].awardStr;
                int[] goodsArrData = Sdk.Tools.splitStrToIntArr(tmp_AwardStr, ",", false);
                if (i == 0)
                {
                    // The first entry is added without the contains check because the list was
                    // just cleared.
                    propIdlist.Add(goodsArrData[0]);
                }
                else
                {
                    if (!isContainsID(goodsArrData[0]))
                    {
                        propIdlist.Add(goodsArrData[0]);
                    }
                }
            }
        }
        private bool isContainsID(int id)
        {
            for (int i = 0; i < propIdlist.Count; i++)
            {
                if (id == propIdlist[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Rebuilds the winners rows for the current mode and restarts the scroll when any rows
        /// exist.
        /// </summary>
        public void InitAwarderRank()
        {
            newList_AwardInfo = new List<AwarderInfo>();
            if (curDrawType == (int)DrawType.Type_FastCoin)
            {
                newList_AwardInfo = awarderList;
               
            }
            else
            {
                newList_AwardInfo = activeAwarderList;
                
            }
            // Clears the old rows first; CreatCell reuses a child at the same index if one is
            // still there and instantiates the template otherwise.
            Sdk.Tools.DestroyChild(temp_Rank);
            for (int i = 0; i < newList_AwardInfo.Count; i++)
            {
                // Rows are built only once the prize table has arrived, because CreatCell looks up
                // prize text in awardDatalist.
                if (awardDatalist.Count > 0)
                {
                    AwarderInfo awardInfo = newList_AwardInfo[i];
                    CreatCell(i, awardInfo.time, awardInfo.awarderName, awardInfo.dialindex);
                }
            }
            if (newList_AwardInfo.Count > 0)
            {
                SetLabNameMove();
            }
        }
        /// <summary>
        /// Sums the counts of every prize with the given id in the last draw's raw award string,
        /// e.g. "5,2|5,3|7,1" with id 5 gives 5; id 0 always gives 0.
        /// </summary>
        public int SetPropCount(int propID)
        {
            int[][] goodsArr = Sdk.Tools.splitStrToIntArr2(awardArrStr, "|", ",", false);
            int count = 0;
            for (int i = 0; i < goodsArr.Length; i++)
            {
                if (goodsArr[i][0] == propID && propID != 0)
                {
                    count = count + goodsArr[i][1];
                }
            }
            return count;
        }
        /// <summary>
        /// Fills one winners row at a fixed 30-unit step below y = 60, e.g. index 3 sits at y =
        /// -30, then writes time, width-limited name and prize text.
        /// </summary>
        public void CreatCell(int index, long timeAward, string playerName, int awardIndex)
        {
            GameObject temp_Obj = null;
            // Reuses an existing child when there are more children than index, otherwise clones
            // cloneRank under temp_Rank.
            if (temp_Rank.childCount <= index)
            {
                temp_Obj = GameObject.Instantiate(cloneRank);
                temp_Obj.transform.parent = temp_Rank;
            }
            else
            {
                temp_Obj = temp_Rank.GetChild(index).gameObject;
            }
            temp_Obj.transform.localPosition = new Vector3(-320, 60 - 30 * index, 0);
            temp_Obj.transform.localScale = Vector3.one;
            temp_Obj.gameObject.SetActive(true);
            temp_Obj.name = "clone_Award_" + index;
            UILabel lab_Time = temp_Obj.transform.FindChild("lab_time").GetComponent<UILabel>();
            UILabel lab_Name = temp_Obj.transform.FindChild("lab_Name").GetComponent<UILabel>();
            UILabel lab_Award = temp_Obj.transform.FindChild("lab_Award").GetComponent<UILabel>();
            string str_time = Sdk.Tools.getTimeStr7(timeAward);
            lab_Time.text = str_time;
            lab_Name.text = playerName;
            GameTools.SetLabText_LimitW(lab_Name,120,90);
            // Dial indexes below 1000 are 1-based positions in the coin prize table; the amount is
            // the entry's second field.
            if (awardIndex < 1000)
            {
                
                string tmp_AwardStr = awardDatalist[awardIndex - 1].awardStr;
                int[] goodsArrData = Sdk.Tools.splitStrToIntArr(tmp_AwardStr, ",", false);
                string idStr = goodsArrData[1].ToString();
                // Amounts from 10000 up are shown in 万 by integer division, e.g. 25000 becomes
                // "2万".
                if (goodsArrData[1] >= 10000)
                {
                    idStr = (goodsArrData[1] / 10000) + "万";
                }
                // The first prize is coloured [f00000] and the rest [8f2000]; [ffffff] resets the
                // colour after the prize text.
                if (awardIndex == 1)
                {
                    lab_Award.text = "[f00000]" + idStr + TextLib.GetText("item_name_0") + "[ffffff]";
                }
                else
                {
                    lab_Award.text = "[8f2000]" + idStr + TextLib.GetText("item_name_0") + "[ffffff]";
                }
            }
            else
            {
                // Indexes above 1000 refer to the activity list, e.g. 1002 reads newInfoData[1].
                string awardName = newInfoData[awardIndex - 1000 - 1].awardName;
                lab_Award.text = "[f00000]"+awardName + "[ffffff]";
            }
        }

        /// <summary>
        /// Moves the rows up one unit and reschedules itself 0.01 s later, forming an endless chain
        /// until CancelInvoke("SetLabNameMove") is called.
        /// </summary>
        public void SetLabNameMove()
        {
            // Once the container has risen by 30 units per row (e.g. y 150 for five rows), it
            // jumps back to -170 so the list loops.
            if (temp_Rank.localPosition.y >= newList_AwardInfo.Count * 30)
            {
                temp_Rank.localPosition = new Vector3(temp_Rank.localPosition.x, -170, temp_Rank.localPosition.z);
            }
            temp_Rank.localPosition = new Vector3(temp_Rank.localPosition.x,temp_Rank.localPosition.y + 1, temp_Rank.localPosition.z);
            Invoke("SetLabNameMove",0.01f);
        }
        /// <summary>
        /// Updates the remaining-count labels for the current mode; in activity mode it also
        /// refreshes activeCount from the player's prop 355 count.
        /// </summary>
        private void RefreshCount()
        {
            if (curDrawType == (int)DrawType.Type_FastCoin)
            {
                lab_tomCount.text = string.Empty + tomCount;
                // The "all" button shows at most 10, matching the 10-spin cap applied when reply
                // 241 arrives.
                if (todayCount > 10)
                {
                    lab_All.text = string.Empty + 10;
                }
                else
                {
                    lab_All.text = string.Empty + todayCount;
                }

                lab_todayCount.text = string.Empty + todayCount;
                if (todayCount <= 0)
                {                  
                    lab_Clear.text = TextLib.GetText("alert_646");
                }
                else
                {
                    lab_Clear.text = TextLib.GetText("alert_639");
                }
            }
            else
            {
                // The prop count is read twice, once for activeCount and once for the label.
                activeCount = lobbyPlayerNode.GetPropCount(355);
                CPrint.printString("UI_NiudanRank activeCount = "+ activeCount);
                lab_todayCount.text = lobbyPlayerNode.GetPropCount(355).ToString();
            }
        }

        /// <summary>
        /// Shows the pool total and the three top prizes; coin mode uses prize-table entries of
        /// type 1 with number up to 3, activity mode uses the first three activity items.
        /// </summary>
        private void ShowAwardCountLab()
        {
            List<UI_NiudanRank.AwardData> sortAwardList = new List<UI_NiudanRank.AwardData>();
            lab_totleAward.text = string.Empty + awardTotleCount;
            for (int i = 0; i < awardDatalist.Count; i++)
            {
                // Only type-1 entries numbered 1 to 3 qualify, kept in table order.
                if (awardDatalist[i].awardType == 1 && awardDatalist[i].awardNum <=3)
                {
                    sortAwardList.Add(awardDatalist[i]);
                }
            }
            // With fewer than three qualifying entries, the top-prize labels are left unchanged in
            // both modes.
            if (sortAwardList.Count >= 3)
            {
                int[] fistAward = Sdk.Tools.splitStrToIntArr(sortAwardList[0].awardStr, ",", false);
                int[] secondAward = Sdk.Tools.splitStrToIntArr(sortAwardList[1].awardStr, ",", false);
                int[] thirdAward = Sdk.Tools.splitStrToIntArr(sortAwardList[2].awardStr, ",", false);
                if(curDrawType == (int)DrawType.Type_FastCoin)
                {
                    lab_1.text = TranslateValueToStr03(fistAward[1]) + TextLib.GetText("item_name_0");
                    lab_2.text = TranslateValueToStr03(secondAward[1]) + TextLib.GetText("item_name_0");
                    lab_3.text = TranslateValueToStr03(thirdAward[1]) + TextLib.GetText("item_name_0");
                    lab_1.transform.localPosition = new Vector3(-273, 211, 0);
                    lab_2.transform.localPosition = new Vector3(-389, 185, 0);
                    lab_3.transform.localPosition = new Vector3(-150, 185, 0);
                    lab_count1.text = count_fast1 + "份";
                    lab_count2.text = count_fast2 + "份";
                    lab_count3.text = count_fast3 + "份";
                    lab_1.fontSize = 22;
                    lab_2.fontSize = 22;
                    lab_3.fontSize = 22;
                }
                else if (curDrawType == (int)DrawType.Type_Acitive)
                {
                    if (newInfoData.Count >= 3)
                    {
                        lab_1.transform.localPosition = new Vector3(-273, 220, 0);
                        lab_2.transform.localPosition = new Vector3(-379, 191, 0);
                        lab_3.transform.localPosition = new Vector3(-157, 191, 0);
                        lab_1.fontSize = 20;
                        lab_2.fontSize = 20;
                        lab_3.fontSize = 20;
                        lab_1.text = newInfoData[0].awardName;
                        lab_2.text = newInfoData[1].awardName;
                        lab_3.text = newInfoData[2].awardName;
                        lab_count1.text = newInfoData[0].awardNum + "份";
                        lab_count2.text = newInfoData[1].awardNum + "份";
                        lab_count3.text = newInfoData[2].awardNum + "份";
                        GameTools.SetPicUISprite(spr_NewAward1, newInfoData[0].awardIcon, true);
                        GameTools.SetPicUISprite(spr_NewAward2, newInfoData[1].awardIcon, true);
                        GameTools.SetPicUISprite(spr_NewAward3, newInfoData[2].awardIcon, true);
                    }
                }
            }
        }
        /// <summary>
        /// Shows values of 10000 or more as whole 万 (e.g. 125000 gives "12万") and anything smaller
        /// as is (9999 stays "9999"); negative values are also printed unchanged.
        /// </summary>
        public static string TranslateValueToStr03(long value)
        {
            string valueStr = string.Empty;
            long _value = value / 10000;
            if (_value <= 0)
            {
                valueStr = value.ToString();
            }
            else
            {
                _value = value / 10000;
                valueStr = _value + "万";
            }
            return valueStr;
        }
        //置灰
        private void SetGrayButton(UIButton btn,bool isGray = false)
        {
            // The flag works in reverse of its name: true sets the normal white, false sets 50%
            // grey; every child sprite of the button is recoloured, and lab_One is always
            // recoloured too.
            Color grayColor = new Color(0.5f, 0.5f, 0.5f, 1);
            Color normalColor = new Color(1, 1, 1, 1);
            Color setcolor = normalColor;
            if (!isGray)
            {
                setcolor = grayColor;
            }
            else
            {
                setcolor = normalColor;
            }
                UISprite[] sprs = btn.GetComponentsInChildren<UISprite>(true);
                if (sprs != null)
                {
                    for (int i = 0; i < sprs.Length; i++)
                    {
                        sprs[i].color = setcolor;
                    }
                }
            lab_One.color = setcolor;
        }
        /// <summary>
        /// Tears down the panel: cancels its pending Invokes, destroys the machine object, shows
        /// and resets the lobby panels, updates the player's lucky-coin flag and clears the winners
        /// rows.
        /// </summary>
        public void Close()
        {
            CancelInvoke("ShowActiveBtn");
            UI_Niudanji.self.CancelInvoke("PlayAward");
            GameObject.DestroyImmediate(UI_Niudanji.go);
            UI_Lb_Bottom.self.ShowUI(null);
            UI_ModeSelect.self.ShowUI(null);
            UI_LbBg.self.gameObject.SetActive(true);
            UI_Lb_Bottom.self.gameObject.SetActive(true);
            UI_Lb_Top.self.gameObject.SetActive(true);
            // When no mode is selected (index 0), the copy-map mode is selected before going back
            // to mode select.
            if ((int)UI_ModeSelect.index_ModeSelected == 0)
            {
                UI_ModeSelect.index_ModeSelected = UI_ModeSelect.ModeIndex.Index_CopyMap;
            }
            UI_ModeSelect.BackToModeSelect();
            UI_Lb_Top.self.ShowUI(null);
            if(UI_RankingPanel.self!=null)
            UI_RankingPanel.self.gameObject.SetActive(true);


            CancelInvoke("SetLabNameMove");
            CancelInvoke("PlayGetAward");
            CancelInvoke("HideBtnMask");

            BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
            // The lobby bottom bar's lucky-coin tag follows whether any coin draws remain today.
            if (todayCount > 0)
            {
                player.isHaveLuckCoin = true;
            }
            else
            {
                player.isHaveLuckCoin = false;
            }
            UI_Lb_Bottom.self.SetNiudanHaveLuckCoinTag();
            UI_Lb_Bottom.self.SetNiudanNewLuckCoinTag(false);
            Sdk.Tools.DestroyChild(temp_Rank);
            HideUI();
        }
        /// <summary>
        /// Returns the awardStr of the first prize entry matching both type and number, or null
        /// when none matches.
        /// </summary>
        public string GetAwaradStrByNumAndType(int type,int awardNum)
        {
            CPrint.printString("type = "+type+",num = "+awardNum+",awardDatalist.Count = "+awardDatalist.Count);
            string retrunString = null;
            for (int i = 0; i < awardDatalist.Count; i++)
            {
                if (awardDatalist[i].awardNum == awardNum && awardDatalist[i].awardType == type)
                {
                    CPrint.printString("UI_NiudanRank i = " + i);
                    CPrint.printString("awardDatalist[i].awardStr = "+ awardDatalist[i].awardStr);
                    return awardDatalist[i].awardStr;
                }
            }
            return retrunString;
        }
        public static string activeOpenTime;
        public static string activeEndTime;
        /// <summary>
        /// True only when both activity times are set and the server time lies between them,
        /// inclusive; if either string is missing or empty the activity counts as closed.
        /// </summary>
        public static bool IsOpenNiudanActive()
        {
            DateTime nowTime = DateTime.Now;
            DateTime endTime = DateTime.Now;
            CPrint.printString("UI_NiudanRank activeOpenTime1 = "+ activeOpenTime+",activeEndTime = "+activeEndTime);
            if (!string.IsNullOrEmpty(activeOpenTime)&& !string.IsNullOrEmpty(activeEndTime))
            {
                CPrint.printString("UI_NiudanRank activeOpenTime2 = " + activeOpenTime + ",activeEndTime = " + activeEndTime);
                nowTime = Sdk.Tools.getDateTimeByStr(activeOpenTime);
                endTime = Sdk.Tools.getDateTimeByStr(activeEndTime);
                if (BY_GlobalData.GetServerDateTime().Ticks >= nowTime.Ticks)
                {
                    
                    if (BY_GlobalData.GetServerDateTime().Ticks <= endTime.Ticks)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #region 打开,关闭UI

        public override void HideUI()
        {
            base.HideUI();
        }

        public override void DestroyUI()
        {
            base.DestroyUI();

            self = null;
        }
        /// <summary>
        /// Points the _Show fields, animations and backgrounds at the normal or the activity
        /// machine in UI_Niudanji, then resets both to the wait2 idle state and unlocks clicks.
        /// </summary>
        private void ShowNiudanjiByType()
        {
            UI_Niudanji.self.CancelInvoke("HideEffWait2");
            UI_Niudanji.self.CancelInvoke("PlayAward");
            tm_fast.gameObject.SetActive(curDrawType == (int)DrawType.Type_FastCoin);
            tm_NewYear.gameObject.SetActive(curDrawType == (int)DrawType.Type_Acitive);
            // While the activity is closed the normal machine objects are always used; the
            // tm_Niudanji containers are left as they are here.
            if (!IsOpenNiudanActive())
            {
                niudanji_Show = UI_Niudanji.self.niudanji;
                qiuObj_Show = UI_Niudanji.self.qiuObj;
                eff_niudan_Show = UI_Niudanji.self.eff_niudan;
                eff_niudan_yanhua_Show = UI_Niudanji.self.eff_niudan_yanhua;
                eff_wait2_Show = UI_Niudanji.self.eff_wait2;
                spr_Icon_1.gameObject.SetActive(true);
                spr_Icon_2.gameObject.SetActive(false);
                spr_todaybg.gameObject.SetActive(true);
                spr_Btn_Active.gameObject.SetActive(false);
                UI_Niudanji.self.BG.gameObject.SetActive(true);
                UI_Niudanji.self.BG_Active.gameObject.SetActive(false);
                UI_Niudanji.self.eff_BG_2.gameObject.SetActive(false);

            }
            else
            {
                if (curDrawType == (int)DrawType.Type_FastCoin)
                {
                    UI_Niudanji.self.tm_Niudanji.gameObject.SetActive(true);
                    UI_Niudanji.self.tm_Niudanji_Active.gameObject.SetActive(false);
                    niudanji_Show = UI_Niudanji.self.niudanji;
                    qiuObj_Show = UI_Niudanji.self.qiuObj;
                    eff_niudan_Show = UI_Niudanji.self.eff_niudan;
                    eff_niudan_yanhua_Show = UI_Niudanji.self.eff_niudan_yanhua;
                    eff_wait2_Show = UI_Niudanji.self.eff_wait2;
                    lab_totleAward.gameObject.SetActive(true);
                    spr_Btn_Active.gameObject.SetActive(false);
                    spr_Icon_1.gameObject.SetActive(true);
                    spr_Icon_2.gameObject.SetActive(false);
                    spr_todaybg.gameObject.SetActive(true);
                    spr_today.gameObject.SetActive(true);
                    UI_Niudanji.self.BG.gameObject.SetActive(true);
                    UI_Niudanji.self.BG_Active.gameObject.SetActive(false);
                    UI_Niudanji.self.eff_BG_2.gameObject.SetActive(false);
                }
                else if (curDrawType == (int)DrawType.Type_Acitive)
                {
                    UI_Niudanji.self.tm_Niudanji.gameObject.SetActive(false);
                    UI_Niudanji.self.tm_Niudanji_Active.gameObject.SetActive(true);
                    niudanji_Show = UI_Niudanji.self.niudanji_Active;
                    qiuObj_Show = UI_Niudanji.self.qiuObj_Active;
                    eff_niudan_Show = UI_Niudanji.self.eff_niudan_Active;
                    eff_niudan_yanhua_Show = UI_Niudanji.self.eff_niudan_yanhua_Active;
                    eff_wait2_Show = UI_Niudanji.self.eff_wait_2_Active;
                    lab_totleAward.gameObject.SetActive(false);
                    spr_Btn_Active.gameObject.SetActive(true);
                    spr_Icon_1.gameObject.SetActive(false);
                    spr_Icon_2.gameObject.SetActive(true);
                    spr_todaybg.gameObject.SetActive(false);
                    spr_today.gameObject.SetActive(false);
                    UI_Niudanji.self.BG.gameObject.SetActive(false);
                    UI_Niudanji.self.BG_Active.gameObject.SetActive(true);
                    UI_Niudanji.self.eff_BG_2.gameObject.SetActive(true);
                }
            }
            RefreshCount();
            // Each tab button is shown only on the other tab, so it switches to the other mode.
            btn_Active.gameObject.SetActive(curDrawType == (int)DrawType.Type_FastCoin);
            btn_Loto.gameObject.SetActive(curDrawType == (int)DrawType.Type_Acitive);
            // The Animation references are re-fetched from the chosen objects, so SetNext and
            // PlayQiuAnimation act on the machine shown.
            ani_CurNiudanji = niudanji_Show.transform.GetComponent<Animation>();
            ani_CurNiudanji.Play("wait2");

            MusicManage.PlayMusicByNum("wait2", MusicManage.AudioSourceType.Type_Special_Teach);
            UI_Niudanji.isStopWait1 = false;
            // Resets the shared flags so a fresh draw is allowed after a tab switch or open.
            UI_Niudanji.isStopAward = true;
            ani_CurQiuObj = qiuObj_Show.transform.GetComponent<Animation>();
            // The ball Animation stays disabled until PlayQiuAnimation enables it for a spin.
            ani_CurQiuObj.enabled = false;
            eff_niudan_Show.gameObject.SetActive(false);
            eff_wait2_Show.gameObject.SetActive(false);
            eff_wait2_Show.gameObject.SetActive(true);
            isSending = false;
        }
        BY_LbPlayerNode lobbyPlayerNode;
        /// <summary>
        /// Opens the panel: loads the activity data for the platform id, loads the machine, selects
        /// coin mode, hides other lobby UI and requests the prize table and winners list.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            lobbyPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            isSending = false;
            isCheckEnd = true;
            awarderList.Clear() ;
            // pid "1" and "2" each load their own activity list and time window; for any other
            // pid, newInfoData and the time strings keep their earlier values.
            if (BY_GlobalData.g_pid == (1).ToString())
            {
                CPrint.printString("UI_NiudanRank QQ平台活动");
                newInfoData = NiudanData.GetAllQQNiudanInfoData();
                activeOpenTime = NiudanData.activeQQOpenTime;
                activeEndTime = NiudanData.activeQQEndTime;
            }else if (BY_GlobalData.g_pid == (2).ToString())
            {
                newInfoData = NiudanData.GetAllWXNiudanInfoData();
                activeOpenTime = NiudanData.activeWXOpenTime;
                activeEndTime = NiudanData.activeWXEndTime;
            }
            CPrint.printString("UI_NiudanRank len_list = " + newInfoData.Count);
            UI_Niudanji.LoadUI();
            // Every open starts on the coin tab, whatever tab was active when the panel last
            // closed.
            curDrawType = (int)DrawType.Type_FastCoin;
            ShowNiudanjiByType();
            // The rank panel is drawn one depth above this panel.
            panel_Rank.depth = this.gameObject.GetComponent<UIPanel>().depth + 1;
            time_lastClick = BY_GlobalData.GetServerTime();
            GoodsNetSender.SendGetGoodsDataByType(new int[] {(int)GoodsType.Coupons });
            UI_RunningPackLlight.self.gameObject.SetActive(false);
            UI_LbBg.self.gameObject.SetActive(false);
            UI_Lb_Top.self.gameObject.SetActive(false);
            UI_Lb_Bottom.self.gameObject.SetActive(false);
            if (UI_Bag.self != null)
            {
                UI_Bag.self.HideUI();
            }
            UI_ModeSelect.self.HideUI();
            if (UI_RankingPanel.self != null)
            {
                UI_RankingPanel.self.HideUI();
            }
            if (BY_LbIslandPanel.instance != null)
            {
                BY_LbIslandPanel.instance.m_goIsland.gameObject.SetActive(false);
            }
            if (UI_IslandInfo.self != null)
            {
                UI_IslandInfo.self.gameObject.SetActive(false);
            }
            btn_Mask.gameObject.SetActive(false);
            // true here restores the normal colour (see SetGrayButton).
            SetGrayButton(btn_startAll, true);
            SetGrayButton(btn_startOne, true);
            // Resets the scroll to the start position used by SetLabNameMove's wrap.
            temp_Rank.localPosition = new Vector3(temp_Rank.localPosition.x, -170, temp_Rank.localPosition.z);
            // Sends both requests back to back; rows appear once 243 is answered, and only if 240
            // has already filled the prize table by then.
            SendMsg_GetAwardInfo();           
            SendMsg_GetAwarderRanl();        

            if (BY_GlobalData.IsGuest())
            {
               btn_Active.gameObject.SetActive(false);
            }
            // The activity tab button is hidden for guests and whenever the activity window is
            // closed.
            if (!IsOpenNiudanActive())
            {
                btn_Active.gameObject.SetActive(false);
            }
            PlayUIOpenVClose(0, null);
        }
        
        #endregion
        #region 消息处理
        /// <summary>
        /// Sequential layout keeps field order for serialisation; this body carries the mode and is
        /// used by requests 242 and 243.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class MsgSend_GetAwardInfo
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int niudanType;
        };
        /// <summary>
        /// Header-only body, used by requests 240 and 244.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class MsgSend_GetRank
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        };
        /// <summary>
        /// Requests the prize table (240); reply handled in HandleInfoRes.
        /// </summary>
        public static void SendMsg_GetAwardInfo()
        {
            CPrint.printString("UI_NiudanRank 发送获取奖励信息");
            MsgSend_GetRank msg = new MsgSend_GetRank();
            BY_LbHttpMsgReq.HttpSendMsg(240, msg, true);
        }
        [StructLayout(LayoutKind.Sequential)]
        private class MsgSend_Draw
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int drawType;
        }
        /// <summary>
        /// Requests a coin draw (241) with the one or all variant.
        /// </summary>
        public static void SendMsg_Draw(int type)
        {
            CPrint.printString("UI_NiudanRank 发送抽奖");
            MsgSend_Draw msg = new MsgSend_Draw();
            msg.drawType = type;
            BY_LbHttpMsgReq.HttpSendMsg(241, msg, true);
        }
        /// <summary>
        /// Requests the follow-up award check (242) for the current mode; it clears isCheckEnd
        /// first so PlayGetAward waits for the reply.
        /// </summary>
        public void SendMsg_GetCheckAward()
        {
            CPrint.printString("UI_NiudanRank 获取中奖状态");
            isCheckEnd = false;
            MsgSend_GetAwardInfo msg = new MsgSend_GetAwardInfo();
            msg.niudanType = curDrawType;
            BY_LbHttpMsgReq.HttpSendMsg(242, msg, true);
        }
        /// <summary>
        /// Requests the winners list (243) for the current mode; the reply is added to the list
        /// that matches curDrawType when it arrives.
        /// </summary>
        public void SendMsg_GetAwarderRanl()
        {
            CPrint.printString("UI_NiudanRank 获取扭蛋手气榜");
            MsgSend_GetAwardInfo msg = new MsgSend_GetAwardInfo();
            msg.niudanType = curDrawType;
            BY_LbHttpMsgReq.HttpSendMsg(243, msg, true);
        }
        /// <summary>
        /// Requests an activity draw (244); the reply is handled with 241.
        /// </summary>
        public void SendMsg_GetActiveADraw(int type)
        {
            CPrint.printString("UI_NiudanRank 发送抽奖");
            MsgSend_GetRank msg = new MsgSend_GetRank();
            BY_LbHttpMsgReq.HttpSendMsg(244, msg, true);
        }
        #endregion
        /// <summary>
        /// Parses replies to requests 240 to 244 in field order and updates the panel singleton;
        /// empty payloads are ignored.
        /// </summary>
        public static void HandleInfoRes(int msgType, byte[] pMsg)
        {
            if ((pMsg == null) || (pMsg.Length <= 0)) return;

            // The reader is created with an offset of 4 into the payload.
            Sdk.DataInputStream readStream = new Sdk.DataInputStream(pMsg, 4);

            if (msgType == 240)
            {                
                int strLength = readStream.ReadInt();
                CPrint.printString("UI_NiudanRank length = " + strLength);
               self.awardDatalist.Clear();
                // Reads count entries of type, number and a 64-char prize string, replacing the
                // whole table.
                for (int i = 0; i < strLength; i++)
                {
                   AwardData awardData = new AwardData();
                    awardData.awardType = readStream.ReadInt();
                    awardData.awardNum = readStream.ReadInt();
                    awardData.awardStr = readStream.ReadString(64);
                    CPrint.printString("UI_NiudanRank awardData.awardType = " + awardData.awardType + ",awardData.awardNum = " + awardData.awardNum + ",awardData.awardStr = " + awardData.awardStr);
                    self.awardDatalist.Add(awardData);
                }      
                self.SetPropIdList();  
                // Counts follow the table: tomorrow, today, then a flag saying whether pool data
                // follows.
                self.tomCount = readStream.ReadInt();
                self.todayCount = readStream.ReadInt();
                int isHaveAward = readStream.ReadInt();
                CPrint.printString("isHaveAward = "+ isHaveAward+ ",todayCount = "+ self.todayCount+ ",tomcount = "+self.tomCount);
                // With flag 0 the pool fields are absent, so nothing more is read and
                // awardTotleCount keeps its old value.
                if (isHaveAward == 0)
                {
                    self.lab_NO.gameObject.SetActive(true);            
                    self.lab_totleAward.text = "0";
                    
                }
                else
                {
                    self.lab_NO.gameObject.SetActive(false);
                    self.lab_NO1.gameObject.SetActive(false);
                    self.lab_tomCount.gameObject.SetActive(true);                    
                    self.awardTotleCount = readStream.ReadLong();
                    self.count_fast1 = readStream.ReadInt();
                    self.count_fast2 = readStream.ReadInt();
                    self.count_fast3 = readStream.ReadInt();
                    if (self.curDrawType == (int)DrawType.Type_FastCoin)
                    {
                        self.lab_count1.text = self.count_fast1 + "份";
                        self.lab_count2.text = self.count_fast2 + "份";
                        self.lab_count3.text = self.count_fast3 + "份";
                    }
                    else
                    {
                        // In activity mode the counts come from the first three activity items, so
                        // newInfoData needs at least three entries.
                        self.lab_count1.text = self.newInfoData[0].awardNum + "份";
                        self.lab_count2.text = self.newInfoData[1].awardNum + "份";
                        self.lab_count3.text = self.newInfoData[2].awardNum + "份";
                    }
                     
                    self.ShowAwardCountLab();
                }
                self.RefreshCount();               
            }
            else if ((msgType == 241)|| (msgType == 244))
            {
                // isCheck of 1 means a follow-up 242 check is needed; it is sent 3 s later.
                int isCheck = readStream.ReadInt();

                awardArrStr = readStream.ReadString(256);
                self.awardStrList.Clear();
                string str_per = string.Empty;
                str_Award = awardArrStr;
                // Activity awards come as text with a prefix before "-"; the part after the first
                // "-" is kept as str_Award.
                if (self.curDrawType == (int)DrawType.Type_Acitive&&!string.IsNullOrEmpty(awardArrStr))
                {
                    string[] str_Spilt1 = Sdk.Tools.splitStr(awardArrStr, "-", false);
                    str_Award = str_Spilt1[1];
                }
                CPrint.printString("UI_NiudanRank isCheck = "+isCheck+",awardArrStr = "+ awardArrStr + ",str_Award = " + str_Award);
                if (isCheck == 1)
                {
                    self.Invoke("SendMsg_GetCheckAward", 3f);
                }
                // Marks a draw as running; isStopAward stays false until the last award is shown,
                // which blocks OnClick.
                UI_Niudanji.isStopWait1 = true;

                UI_Niudanji.isStopAward = false;
                self.CurCount = 0;
                // Spin count per draw: one for the single coin draw, up to ten for all, taken from
                // the local daily count.
                if (self.curDrawType == (int)DrawType.Type_FastCoin)
                {
                    if (self.drawType == (int)DrawType.Type_CoinOne)
                    {
                        self.totleCount = 1;
                        self.todayCount--;
                    }
                    else if (self.drawType == (int)DrawType.Type_CoinAll)
                    {
                        // The all draw takes min(todayCount, 10), e.g. 7 left gives 7 spins and 0
                        // left, 15 left gives 10 spins and 5 left.
                        if (self.todayCount >= 10)
                        {
                            self.totleCount = 10;
                            self.todayCount -= 10;
                        }
                        else
                        {
                            self.totleCount = self.todayCount;
                            self.todayCount -= self.todayCount;
                        }

                    }
                }else if(self.curDrawType == (int)DrawType.Type_Acitive)
                {
                    // An activity draw is always one spin and uses one prop 355 locally.
                    self.totleCount = 1;
                    self.activeCount--;
                    BY_LbPlayerNode player = GDUtil.myPlay as BY_LbPlayerNode;
                    player.UseProp(355,1);
                }
                // false greys both start buttons for the duration of the draw.
                self.SetGrayButton(self.btn_startOne, false);
                self.SetGrayButton(self.btn_startAll, false);
                self.RefreshCount();
                    // Begins the first spin; CurCount was reset to 0 just above.
                    self.SetNext();
                
            }           
            else if (msgType == 242)
            {
                CPrint.printString("UI_NiudanRank pMsg.Length = "+pMsg.Length);
                // The first int is a count; a count above 1 is followed by that many ints,
                // otherwise by one 128-char string.
                int strLength = readStream.ReadInt();
                self.coin_time = strLength;
                CPrint.printString("UI_NiudanRank length =" + strLength);
                string coinAwardStr = string.Empty ;
                int awardlong = 0;
                int awardtime = 0;
                if (strLength > 1)
                {
                    for (int i = 0; i < strLength; i++)
                    {

                        // Only the first and last of the ints are kept: the first as awardlong,
                        // the last as awardtime.
                        if (i == 0)
                        {
                             awardlong = readStream.ReadInt();
                        }
                        else
                        {
                            
                             awardtime = readStream.ReadInt();
                        }
                    }
                    CPrint.printError("UI_NiudanRank awardlong = " + awardlong + ",awardtime = " + awardtime + "self.GetAwaradStrByNumAndType((int)awardlong,awardtime) = " + self.GetAwaradStrByNumAndType(awardtime, awardlong));
                    // awardtime 1 looks up the coin prize table with type 1 and number awardlong;
                    // other values read the activity item at awardlong - 1 and keep the text after
                    // its first "-".
                    if(awardtime == 1)
                    {
                        self.awardStrList.Add(self.GetAwaradStrByNumAndType(awardtime, awardlong));
                        coinAwardStr = self.GetAwaradStrByNumAndType(awardtime, awardlong);
                    }
                    else
                    {
                        string awardStrAll = self.newInfoData[awardlong-1].awardCount;
                        if (!string.IsNullOrEmpty(awardStrAll))
                        {
                            string[] str_Spilt1 = Sdk.Tools.splitStr(awardStrAll, "-", false);
                            coinAwardStr = str_Spilt1[1];
                        }
                    }
                    // The checked prize is appended to any prize already in str_Award with a "|"
                    // separator, e.g. "1,500" and "3,2" give "1,500|3,2".
                    if (string.IsNullOrEmpty(str_Award))
                    {
                        str_Award = coinAwardStr;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(coinAwardStr))
                        {
                            str_Award = str_Award + "|" + coinAwardStr;
                        }
                        
                    }
                    CPrint.printString("UI_NiudanRank coinAward = " + coinAwardStr+"str_Award = "+ str_Award);
                }else
                {
                    // Short form: a single prize text; the part after the first "-" replaces
                    // str_Award.
                    string activeAwardStr = readStream.ReadString(128);
                    CPrint.printString("UI_NiudanRank activeAwardStr = "+ activeAwardStr);
                    if (!string.IsNullOrEmpty(activeAwardStr))
                    {
                        string[] str_Spilt1 = Sdk.Tools.splitStr(activeAwardStr, "-", false);
                        str_Award = str_Spilt1[1];
                        int[] fitstAwardData = Sdk.Tools.splitStrToIntArr(str_Award,",",false);
                        // A lone id gets a count of 1 added, e.g. "12" becomes "12,1", so the pair
                        // parser finds an amount.
                        if(fitstAwardData.Length == 1)
                        {
                            str_Award = str_Award + ",1";
                        }
                    }
                }
                // Lets a pending PlayGetAward go ahead on its next retry.
                isCheckEnd = true;
            }
            else if (msgType == 243)
            {              
                // Each entry is a Java-style timestamp, a 32-char name and a dial index.
                int strLength = readStream.ReadInt();
                CPrint.printString("UI_NiudanRank length = " + strLength);
                for (int i = 0; i < strLength; i++)
                {                  
                    AwarderInfo _awarderInfo = new AwarderInfo();
                    // The timestamp goes through JavaTimeToUnityTime before storage, and the name
                    // is masked by MaskWordNew.MaskWork before display.
                    _awarderInfo.time =Sdk.Tools.JavaTimeToUnityTime(readStream.ReadLong());
                    _awarderInfo.awarderName = readStream.ReadString(32);
                    _awarderInfo.awarderName = MaskWordNew.MaskWork(_awarderInfo.awarderName);
                    _awarderInfo.dialindex = readStream.ReadInt();
                    // The list is chosen from the mode at reply time, so switching tabs before the
                    // reply arrives files it under the new mode.
                    if (self.curDrawType == (int)DrawType.Type_FastCoin)
                    {
                        self.awarderList.Add(_awarderInfo);
                    }
                    else
                    {      
                        self.activeAwarderList.Add(_awarderInfo);
                    }
                    _awarderInfo.Print();
                }
                // New rows are appended to the stored list and the rows are then rebuilt from the
                // whole list.
                self.InitAwarderRank();
            }

        }
    }

}
