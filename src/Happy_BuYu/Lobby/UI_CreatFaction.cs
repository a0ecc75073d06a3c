/*
 * Runs the club-creation panel. The player types a name, picks a badge from a generated list and
 * picks a join method, plus a threshold for two of those methods. A create click then checks
 * everything and posts message 129. The choices live in fields, several of them static, and ShowUI
 * resets them each time the panel opens. InitFlagList and InitChoseWay rebuild the clickable lists
 * and store each entry's data in a Link component, which OnClick reads back on a click. The static
 * HandleInfoRes handles the reply to 129: on success it charges the cost, records club membership,
 * closes this panel through the static self and opens the faction screen.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using PokerCommon.Model;
using PokerUtil;
using PokerCommon.Model.Msg;
using System.Runtime.InteropServices;
using PokerCommon.Util;

namespace Happy_BuYu.Lobby
{
	/// <summary>
	/// Every click on the panel's buttons and generated entries is routed through the OnClick
	/// override, which compares the clicked object against the serialized references or checks its
	/// name for the clone prefixes.
	/// </summary>
	public class UI_CreatFaction : Happy_BuYu.UITool.BY_BasePanel
	{
		#region const field

		private const string TAG = "UI_CreatFaction ";

		private const string pfbName = "UI_CreatFaction";

		#endregion
        /// <summary>
        /// Set in Awake and cleared in DestroyUI; HandleInfoRes reaches this panel's
        /// PlayUIOpenVClose through it.
        /// </summary>
        public static UI_CreatFaction self;
        public static UI_Faction faction;
        string[] joinType = new string[] { TextLib.GetText("alert_451"), TextLib.GetText("alert_452") };
        public UIButton btn_close;
        public UIButton btn_creat;
        public UIInput nameinput;
        public UIPanel panel_setting;
        public UIButton btn_chooseflag;
        public UIButton btn_chooseLv;
        public UIButton btn_chooseWay;
       
        public UILabel lab_way;
        public UIInput lvlimitinput;
        public UISprite spr_flag;
        public UIPanel panel_choseflag;
        public UIButton btn_ok;
        public UISprite flag_clone;
        public UIScrollView scrollR_flag;
        /// <summary>
        /// The badge entry currently highlighted. InitFlagList sets it to the first entry, and the
        /// badge click, btn_ok and Close all read it, so they rely on InitFlagList having built at
        /// least one entry.
        /// </summary>
        private static GameObject flag_last;
        public UITable table_flag;
        public UIPanel panel_choselimit;
        public UIScrollView scrollR_limit;
        public UITable table_limit;
        public UISprite limit_Clone;
        public UISprite spr_Bg;
        public UILabel lab_Chooselv;
        /// <summary>
        /// Decides what the shared limit list holds: join methods when Type_joinWay, thresholds
        /// when Type_limint. It is set right before each InitChoseWay call and again read when an
        /// entry is clicked.
        /// </summary>
        private choseType type_Chose;
        public UISprite spr_flagBg;
        /// <summary>
        /// While true, OnClick ignores every click. ShowUI resets it to false each time the panel
        /// opens.
        /// </summary>
        public static bool isSending = false;
        public UISprite spr_Top;
        public UIToggle tog_isAdjust;
        private enum choseType
        {
            Type_joinWay = 1,
            Type_limint = 2,
        }
        /// <summary>
        /// Codes 0 to 2 match the positions of the three join-method entries; 3 to 5 are those same
        /// codes plus 3, which the create click produces when tog_isAdjust is on.
        /// </summary>
        private enum joinWayType
        {
            Type_Free = 0,
            Type_lv = 1,
            Type_WeaponLevel = 2,
            Type_FreeNoAdjust = 3,
            Type_LvNoAdjust = 4,
            Type_WeapNoAdjust = 5,
        }
        /// <summary>
        /// These fields are static, so they keep their values after the panel closes and are shared
        /// by every instance. ShowUI resets index and flagNum.
        /// </summary>
        private static int index = -1;//加入方式
        private static int flagNum =1;//图标序号

        private bool isChoselimit = false;
        /// <summary>
        /// The join method picked in the list. It selects which threshold series InitChoseWay shows
        /// and how a threshold click turns into lvlimit. ShowUI starts it at Type_WeaponLevel while
        /// index starts at 0.
        /// </summary>
        private joinWayType type_limitWay;
        /// <summary>
        /// The last clicked entry in the limit list, whose highlight is cleared on the next pick;
        /// null until the first pick.
        /// </summary>
        private GameObject joinBtn;
        private Transform tm_top_btn_close;
        private Transform tm_tex_bg;
        /// <summary>
        /// Request body for message 129; sequential layout keeps the fields in declared order,
        /// header first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg_Crat
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            [MyAttribute(128)]
            public string clubName;                 // 公会名
            public int flagindex;                   // 公会徽章
            public int joinway;					    // 加入方式
            public int joinlv;                      // 加入限制
        }
	    /// <summary>
	    /// The threshold sent as joinlv: 0 for the free method, otherwise a value from the series
	    /// InitChoseWay lists.
	    /// </summary>
	    private int lvlimit = 0;//加入等级限制

        /// <summary>
        /// Runs once when the component loads. It publishes self, writes the creation cost onto the
        /// create button and sets fixed sprites and the toggle text. On iPad the close button and
        /// the background Texture are moved and scaled by the iPad helpers; elsewhere the close
        /// button is placed at the right edge.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();
            btn_creat.transform.FindChild("Label").GetComponent<UILabel>().text = GlobalVO.FactionData.creatCost.ToString();
            GameTools.SetPicUISprite(spr_Top, "by_jlb_title_cj", true);
            GameTools.SetPicUISprite(btn_creat.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_cj", true);
            tog_isAdjust.transform.FindChild("lab_font").GetComponent<UILabel>().text = TextLib.GetText("alert_554");
            if (GlobalVO.BY_GlobalData.isIPad)
            {
                tm_top_btn_close = btn_close.transform;
                tm_tex_bg = transform.FindChild("Texture");
                GameTools.SetIPadPosY(tm_top_btn_close, 0f, 0);
                GameTools.SetIPadScaleY(tm_tex_bg);
            }
            else
            {
                GameTools.SetRightCloseBtnPos(transform, btn_close, 0);
            }
        }

        public override void Start()
        {
            base.Start();
        }

        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_CreatFaction OnClick() go=" + go.name + ",isSending=" + isSending);
            // A pending create request blocks every click, the close button included.
            if (isSending)
            {
                return;
            }
            if (go == btn_close.gameObject)
            {
                PlayUIOpenVClose(1, "Close");
            }
            else if (go == btn_chooseflag.gameObject)
            {
                panel_choseflag.gameObject.SetActive(true);
            }
            else if(go==spr_Bg.gameObject)
            {
                panel_choselimit.gameObject.SetActive(false);
            }
            else if (go == spr_flagBg.gameObject)
            {
                panel_choseflag.gameObject.SetActive(false);
            }
            else if (go == btn_chooseWay.gameObject)
            {
                // The join-method list opens higher (y 80) than the threshold list (y 0), though
                // both use the same panel.
                panel_choselimit.transform.localPosition = new Vector3(0, 80, 0);
                panel_choselimit.gameObject.SetActive(true);
                type_Chose = choseType.Type_joinWay;
                InitChoseWay();
            }
            else if (go == btn_chooseLv.gameObject)
            {
                // Index 0 and 3 both carry the free method code, so there is no threshold to pick;
                // a negative index means no method was chosen yet.
                if (index == 0 || index==3)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_382"),null,null,false,null,10,null,0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                else if (index<0)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_551"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                panel_choselimit.transform.localPosition = new Vector3(0, 0, 0);
                panel_choselimit.gameObject.SetActive(true);
                type_Chose = choseType.Type_limint;
                InitChoseWay();
            }
            else if (go == btn_creat.gameObject)
            {
                // Name checks run in order: empty, all digits, shorter than two characters. The
                // first that fails shows its alert and stops the click.
                if (nameinput.value == null||nameinput.value==string.Empty)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_363"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                } 
                else if (Sdk.Tools.checkAllNumber(nameinput.value))
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_383"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                else if (nameinput.value.Length<2)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_463"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                BY_LbPlayerNode node = GDUtil.myPlay as BY_LbPlayerNode;
                CPrint.printString("FactionData.creatCost = " + GlobalVO.FactionData.creatCost);
                // The cost is compared with m_iIntegral, so with a cost of 500 and a balance of
                // 499 nothing is sent.
                if (node.m_iIntegral < GlobalVO.FactionData.creatCost)//玩家钻石小于创建费用
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_193"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                // If MaskWork returns a string different from the typed name, the name is refused
                // and the input cleared; only an unchanged name goes on to be sent.
                string str_Aft = GlobalVO.BY_GlobalData.MaskWork(nameinput.value);
                if (str_Aft == nameinput.value)
                {
                    if (index < 0)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_551"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                    else if (lvlimit < 0)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_552"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                        return;
                    }
                    // A badge number of 0 or below falls back to badge 1.
                    if (flagNum <= 0) { flagNum = 1; }
                    // index may still hold 3 to 5 from an earlier create attempt, so it is brought
                    // back to 0-2 before the toggle adds 3 again. Example: method 1 with the
                    // toggle on sends 4, and with it off sends 1.
                    if (index >= 3) { index -= 3; }
                    if (tog_isAdjust.value) { index = 3 + index; }
                    CPrint.printString("str_Aft = " + str_Aft + ",flagNum =" + flagNum + ",index=" + index + "lvlimit = " + lvlimit);
                    SenMsg_Creat(str_Aft, flagNum, index, lvlimit);
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_323"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    nameinput.value = string.Empty;
                    return;
                }
               
            }
            else if (go.name.Contains("flag_clone"))
            {
                // Each badge entry carries its FactionFlagData in a Link attached by InitFlagList.
                Link link = go.transform.GetComponent<Link>();
                if (link == null)
                {
                    Debug.LogError("Link不存在");
                    return;
                }
                object linkObj = link.LinkObject;
                if (linkObj == null)
                {
                    Debug.LogError("LinkObj不存在");
                    return;
                }
                GlobalVO.FactionFlagData select = (GlobalVO.FactionFlagData)linkObj;
                PicLib.SetUISpriteByNum(spr_flag,select.icon_flag);
                // A badge click applies at once: the preview sprite and flagNum change, the
                // highlight moves from flag_last to this entry, and the badge panel closes.
                flagNum = select.num;
                flag_last.transform.FindChild("spr_select").gameObject.SetActive(false);
                go.transform.FindChild("spr_select").gameObject.SetActive(true);
                flag_last = go;
                panel_choseflag.gameObject.SetActive(false);
               
            }
            else if (go.name.Contains("limit_Clone"))//创建的时候 设置入会
            {
                Link link=go.transform.GetComponent<Link>();
                if (link == null)
                {
                    Debug.LogError("Link不存在");
                    return;
                }
                 object linkObj = link.LinkObject;
                if (linkObj == null)
                {
                    Debug.LogError("LinkObj不存在");
                    return;
                }
                // The Link data is {position, label text}, written by InitChoseWay.
                string[] linkString = (string[])linkObj;
                if (joinBtn != null)
                {
                    joinBtn.transform.FindChild("spr_select").gameObject.SetActive(false);
                }
                go.transform.FindChild("spr_select").gameObject.SetActive(true);
                joinBtn = go;
                
                    if (type_Chose == choseType.Type_joinWay)
                    {
                        // The position doubles as the method code: 0 free, 1 level, 2 weapon
                        // level. Choosing a method resets the threshold to that method's lowest
                        // value, 0, 10 or 30, with the matching label.
                        type_limitWay = (joinWayType)(int.Parse(linkString[0]));
                        index = int.Parse(linkString[0]);
                        lab_way.text = linkString[1];
                        lvlimit = 0;
                        lab_Chooselv.text = TextLib.GetText("alert_544");
                        if (type_limitWay == joinWayType.Type_lv)
                        {
                            lvlimit = 10;
                            lab_Chooselv.text = TextLib.GetText("alert_530",new object[]{10});
                        }
                        else if(type_limitWay==joinWayType.Type_WeaponLevel)
                        {
                            lvlimit = 30;
                            lab_Chooselv.text = TextLib.GetText("alert_531",new object[]{30});
                        }
                    }
                    else
                    {
                        // Turns the threshold position back into the value shown on its label.
                        // Level: 10*(i+1), so i=2 gives 30. Weapon level alternates 30 and 100
                        // times a power of ten: i=0..4 gives 30, 100, 300, 1000, 3000; for i=3,
                        // (3+1)%2==0, so 100*10^1 = 1000.
                        int i=int.Parse(linkString[0]);
                        lab_Chooselv.text = linkString[1];
                        if (type_limitWay == joinWayType.Type_lv)
                        {
                            lvlimit = 10 * (int.Parse(linkString[0]) + 1);
                        }
                        else if(type_limitWay==joinWayType.Type_WeaponLevel)
                        {
                            if ((i + 1) % 2 == 0) { lvlimit = 100 * (int)Mathf.Pow(10, (i - 1) / 2); }
                            else { lvlimit = 30 * (int)Mathf.Pow(10, i / 2); }
                        }
                       CPrint.printString("lvlimit = " + lvlimit);
                    }
                    // Any pick, method or threshold, closes the list.
                    panel_choselimit.gameObject.SetActive(false);
            }
            else if (go == btn_ok.gameObject)
            {
                // Applies the highlighted badge the same way a direct badge click does, then
                // closes the badge panel.
                Link link = flag_last.transform.GetComponent<Link>();
                if (link == null)
                {
                    Debug.LogError("Link不存在");
                    return;
                }
                object linkObj = link.LinkObject;
                if (linkObj == null)
                {
                    Debug.LogError("LinkObj不存在");
                    return;
                }
                GlobalVO.FactionFlagData select = (GlobalVO.FactionFlagData)linkObj;
                PicLib.SetUISpriteByNum(spr_flag, select.icon_flag);
                flagNum = select.num;
                panel_choseflag.gameObject.SetActive(false);
            }
            else if (go == lvlimitinput.gameObject)
            {
                // Only index 0 raises the alert here; ShowUI disables lvlimitinput on every open.
                if (index == 0)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_382"),null,null,false,null,10,null,0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
            }
        }
        /// <summary>
        /// 初始化 徽章列表
        /// </summary>
        public void InitFlagList()
        {
            // Rebuilds the badge list from scratch: old children are destroyed, then one clone of
            // flag_clone is made per FactionFlagData, made clickable and given its data in a Link.
            List<GlobalVO.FactionFlagData> lagData = GlobalVO.FactionData.GetAllFactionFlagData();
           
            
            Debug.LogError("lagData.Count = "+lagData.Count);
            Sdk.Tools.DestroyChild(table_flag.transform);
            for (int i = 0; i < lagData.Count; i++)
            {
               
                GameObject go=Instantiate(flag_clone.gameObject);
                go.SetActive(true);
                go.transform.parent = table_flag.transform;
                go.transform.localScale = Vector3.one;
                PicLib.SetUISpriteByNum(go.transform.GetComponent<UISprite>(), lagData[i].icon_flag);
                AddClick(go);
                Link temp =go.GetComponent<Link>();
                if (temp == null)
                {
                    go.AddComponent<Link>().LinkObject = lagData[i];
                }
                else
                {
                    temp.LinkObject = lagData[i];
                }
                // The first entry starts highlighted and becomes flag_last.
                if (i == 0)
                {
                    flag_last = go;
                    flag_last.transform.FindChild("spr_select").gameObject.SetActive(true);
                }
                // Repositioning and scroll setup run inside the loop, once after each clone is
                // added.
                table_flag.GetComponent<UITable>().repositionNow = true;
                GameTools.SetUIScrollViewScroll(scrollR_flag.GetComponent<UIScrollView>(), table_flag.transform, 8);
            }
        }

        /// <summary>
        /// Fills the shared limit list: three join methods when type_Chose is Type_joinWay,
        /// otherwise five thresholds for the method in type_limitWay.
        /// </summary>
        public void InitChoseWay()
        {
            
            Sdk.Tools.DestroyChild(table_limit.transform);
          
            int count=0;
            if (type_Chose == choseType.Type_joinWay)
            {
                count = 3;
                
            }
            else
            {
                count=5;
               
            }

            for (int i = 0; i < count; i++)
            {
                GameObject go = Instantiate(limit_Clone.gameObject);
                go.SetActive(true);
                go.transform.parent = table_limit.transform;
                // Entries stack 45 units apart from y -20, so the third entry (i=2) sits at y
                // -110.
                go.transform.localPosition = new Vector3(130, -20 - i * (45), 0);
                go.transform.localScale = Vector3.one;
                AddClick(go);
                UILabel lab = go.transform.FindChild("Label").GetComponent<UILabel>();
                if (type_Chose == choseType.Type_joinWay)
                {
                    if (i == 0)
                    {
                        lab.text = TextLib.GetText("alert_451");
                    }
                    if (i == 1)
                    {
                        lab.text = TextLib.GetText("alert_452");
                    }
                    if (i == 2)
                    {
                        lab.text = TextLib.GetText("alert_529");
                    }
                }
                else
                {
                    if(type_limitWay==joinWayType.Type_lv)
                    {
                        lab.text = TextLib.GetText("alert_530", new object[] { 10*(i+1) });
                    }
                    else if (type_limitWay == joinWayType.Type_WeaponLevel)
                    {
                        // Labels use the same 30/100 alternating series that the click handler
                        // turns into lvlimit, with the values coming from Mathf.Pow as floats.
                        if ((i + 1) % 2 == 0) { lab.text = TextLib.GetText("alert_531", new object[] { 100 * Mathf.Pow(10, (i - 1) / 2) }); }
                        else {  lab.text = TextLib.GetText("alert_531", new object[] { 30 * Mathf.Pow(10, i / 2) }); }
                        
                    }
                }
                // The position and the label text travel together in the Link, so the click
                // handler can parse the position and copy the label.
                string[] linkArgs = new string[] { i.ToString(), lab.text };
                Link link=go.GetComponent<Link>();
                if (link == null)
                {
                    go.AddComponent<Link>().LinkObject = linkArgs;
                }
                else
                {
                    link.LinkObject = linkArgs;
                }
            }
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        /// <summary>
        /// self is cleared after the base teardown.
        /// </summary>
        public override void DestroyUI()
        {
            
            
             base.DestroyUI();

            self = null;
        }
        /// <summary>
        /// Hides the panel and removes the highlight from the badge in flag_last.
        /// </summary>
        public void Close()
        {
            HideUI();
            flag_last.transform.FindChild("spr_select").gameObject.SetActive(false);
        }

        /// <summary>
        /// Resets the whole form each time the panel opens: texts, badge 1 as the preview, method 0
        /// with threshold 0, an empty name and the adjust toggle on. It then rebuilds the badge
        /// list and plays the open animation.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            isSending = false;
            CPrint.printString("FactionData.creatCost = " + GlobalVO.FactionData.creatCost);
            panel_setting.transform.FindChild("lab_badges").GetComponent<UILabel>().text = TextLib.GetText("alert_449");
            panel_setting.transform.FindChild("lab_joinway").GetComponent<UILabel>().text = TextLib.GetText("alert_450");
            panel_setting.transform.FindChild("lab_limitlv").GetComponent<UILabel>().text = TextLib.GetText("alert_453");
            nameinput.transform.FindChild("lab_Title").GetComponent<UILabel>().text = TextLib.GetText("alert_476");
            nameinput.transform.FindChild("Label").GetComponent<UILabel>().text = TextLib.GetText("alert_463");
            // Badge number 1 is the default preview and flagNum.
            GlobalVO.FactionFlagData select = GlobalVO.FactionData.GetFactionFlagByNum(1);
            PicLib.SetUISpriteByNum(spr_flag,select.icon_flag);
            flagNum = select.num;
            lab_way.text=TextLib.GetText("alert_451");
            lab_Chooselv.text = TextLib.GetText("alert_544");
            index = 0;
            lvlimit = 0;
            type_limitWay=joinWayType.Type_WeaponLevel;
            nameinput.value = string.Empty;
            lvlimitinput.enabled = false;
            InitFlagList();
            tog_isAdjust.value = true;
        
	PlayUIOpenVClose(0, null);
        }

        //发送创建协会
        public void SenMsg_Creat(string name, int flagIndex, int joinType, int lv)
        {
            CPrint.printString("SenMsg_Creat");
            sendMsg_Crat sendTemp = new sendMsg_Crat();
            sendTemp.clubName = name;
            sendTemp.flagindex = flagIndex;
            sendTemp.joinway = joinType;
            sendTemp.joinlv = lv;
            BY_LbHttpMsgReq.HttpSendMsg(129, sendTemp, true);

        }

        //创建协会返回

        [StructLayout(LayoutKind.Sequential)]
        private class Msg_result
        {
            public int iResult;
            public int clubID;
        }
        /// <summary>
        /// Static handler for server replies; only type 129 is handled, and a null or empty payload
        /// is ignored.
        /// </summary>
        public static void HandleInfoRes(int byMsgType, byte[] pMsg)
        {
            if (byMsgType == 129)
            {
                if (pMsg == null || pMsg.Length <= 0)
        {
                    return;
                }
                int index = 0;
                // Reads iResult and clubID from the start of the payload; any nonzero iResult
                // returns here with no change to state.
                Msg_result msgTemp =PokerUtil.XConvert.ToObject<Msg_result>(pMsg, ref index);
                CPrint.printString("iResult=" + msgTemp.iResult);
                CPrint.printString("clubID=" + msgTemp.clubID);
                if (msgTemp.iResult != 0)
                {
                    return;
                }
                // On success the creation cost is applied locally as a negative amount for id 1,
                // and the player is marked as in a club with zero club money and position 2.
                GoodsNetSender.AddAward(new int[][]{ new int[] { 1, -GlobalVO.FactionData.creatCost } }, 1, true);
                GlobalVO.BY_GlobalData.isAddClub = true;
                //加入会社信息
                GlobalVO.BY_GlobalData.clubMoney = 0;
                GlobalVO.BY_GlobalData.clubPosition_self = 2;
                // Closes this panel and, if the club list is open, that too, then opens the
                // faction screen with {clubID, 0, 2, 0} and counts one toward task
                // T_NA_JoinFation.
                self.PlayUIOpenVClose(1, "Close");
                if (UI_FactionList.self != null && UI_FactionList.self.gameObject != null && UI_FactionList.self.gameObject.activeSelf)
                {
                    UI_FactionList.self.Close();
                }
                int[] applyClubID ={msgTemp.clubID,0,2,0 };
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_Faction, applyClubID, 0, 0);
                Task.AddTaskTimes(Task.T_NA_JoinFation, 1);
            }
        }
    }
}
