/*
 * Runs the club management popup, which has two tabs. The first tab is a paged list of join
 * applications with per-row and one-key agree or refuse. The second tab holds the club settings:
 * flag, join way, level limit and an auto-join toggle. The applicant list, flag number, join
 * index, level limit and current page live in static fields and in BY_GlobalData.club_Self, so
 * static message senders and MsgResultDo can use them without an instance. Each request goes out
 * through BY_LbHttpMsgReq.HttpSendMsg with a numeric message id. MsgResultDo receives the reply by
 * the same id, updates club_Self and redraws the open panel through the static self.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Sdk;
using UnityEngine;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using PokerCommon.Model.Msg;
using PokerUtil;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Only one live instance is expected. Awake publishes it through self and DestroyUI clears it,
    /// and the static reply handlers draw through that reference.
    /// </summary>
    public class UI_FactionAudit : BY_BasePanel
    {
        const string TAG = "UI_FactionAudit ";
        const string pfbName = "UI_FactionAudit";

        #region 静态字段
        /// <summary>
        /// Set in Awake before base.Awake runs and cleared in DestroyUI. The 131 reply checks it
        /// for null, but the 135, 136, 144, 145 and 133 replies use it directly.
        /// </summary>
        public static UI_FactionAudit self;
        #endregion

        #region Enum
        /// <summary>
        /// Tells the shared limit popup which list it currently holds: the three join ways, or the
        /// five threshold levels for the chosen way.
        /// </summary>
        enum choseType
        {
            Type_joinWay = 1,
            Type_limint = 2
        };
        /// <summary>
        /// Values 0 to 2 are the base join ways. Values 3 to 5 are the same ways plus 3, which
        /// matches the offset btn_save adds when tog_isAdjust is on and RefreshInfo strips off
        /// again.
        /// </summary>
        enum joinWayType
        {
            Type_Free = 0,
            Type_lv = 1,
            Type_WeaponLevel = 2,
            Type_NoAdjustFree = 3,
            Type_NoAdjustLv = 4,
            Type_NoAdjustWeapon = 5,
        }
        #endregion

        #region 标志
        public UIButton btn_close;

        public UIButton btn_onekeyagree;
        public UIButton btn_onekeyrefuse;
        public UIScrollView listView;
        public UITable table;
        public UISprite spr_Clone;
        public UILabel lab_load;
        public UILabel lab_Tishi;

        //调整面板
        public UIPanel panel_Adjust;
        private string[] joinType = { TextLib.GetText("alert_451"), TextLib.GetText("alert_452") };
        public UIButton btn_lef;
        public UIButton btn_right;
        public UILabel lab_page;

        public UIButton btn_1;
        public UIButton btn_2;
        private UIButton[] topBtnArr = new UIButton[2];

        //设置面板
        public UIPanel panel_Setting;
        public UIInput nameinput;
        public UIButton btn_chooseflag;
        public UIButton btn_chooseLv;
        public UIButton btn_chooseWay;
        /// <summary>
        /// The base join way, 0 to 2, once normalized. It is static, so it outlives the panel.
        /// RefreshInfo loads it from club_Self.joinType, a join-way pick sets it, and btn_save and
        /// the threshold formulas read it.
        /// </summary>
        private static int index = 0;
        public UILabel lab_way;
        public UIInput lvlimitinput;
        public UISprite spr_flag;
        //选旗帜面板
        public UIPanel panel_choseflag;
        public UIButton btn_ok;

        public UISprite flag_clone;
        public UIScrollView scrollR_flag;
        public UITable table_flag;

        //选限制面板
        public UIPanel panel_choselimit;
        public UIScrollView scrollR_limit;
        public UITable table_limit;
        public UISprite limit_Clone;
        public UISprite spr_Bg;
        public UILabel lab_Chooselv;
        public UISprite spr_flagBg;

        /// <summary>
        /// The flag row that currently shows its spr_select mark. InitFlagList sets it, and a flag
        /// click needs it set so it can clear the old mark before marking the new row.
        /// </summary>
        static GameObject flag_last;
        /// <summary>
        /// Holds the applicant id of the most recent agree or refuse request. The 135 and 136
        /// replies and CallBackError remove that id from the list, so only one pending request at a
        /// time can be matched to its reply.
        /// </summary>
        public static int proposeID = 0;
        /// <summary>
        /// While true, OnClick ignores every click. ShowUI resets it to false.
        /// </summary>
        public static bool isSending = false;
        /// <summary>
        /// The zero-based page of the applicant list, ten applicants per page. Paging buttons, drag
        /// loading and the one-key replies change it, and row indices and scroll offsets are
        /// derived from it.
        /// </summary>
        private static int loadTime = 0;
        /// <summary>
        /// The flag number that btn_save sends. RefreshInfo sets it from the club and a flag click
        /// replaces it. The 133 reply copies it back into club_Self.
        /// </summary>
        private static int flagNum = 1;

        /// <summary>
        /// Hidden holder for applicant rows that RefreshList takes out of the table, so those rows
        /// leave the visible grid without being destroyed.
        /// </summary>
        private UnityEngine.Transform temp_ApplyList;

        public UIButton btn_save;
        public UIButton btn_JieBang;
        public UIToggle tog_isAdjust;


        /// <summary>
        /// Tells the limit-row click handler whether the row just picked is a join way or a
        /// threshold.
        /// </summary>
        choseType type_Chose = choseType.Type_joinWay;
        bool isChoselimit = false;
        joinWayType type_limitWay = joinWayType.Type_Free;
        /// <summary>
        /// The limit-popup row that currently shows spr_select. It is cleared when another row is
        /// picked.
        /// </summary>
        GameObject joinBtn;
        /// <summary>
        /// The threshold that btn_save sends. A join-way pick resets it to that way's default, a
        /// threshold pick computes it, and btn_save raises any value below 1 to 1.
        /// </summary>
        int lvlimit = 0;

        public UIPanel panel_UnBind;
        public UIButton cancel_btn;
        public UIButton cancel2_btn;
        public UILabel lab_Content;
        public UIButton confirm_btn;

        /// <summary>
        /// The head texture taken from the row template in ShowUI. Each row resets to it before its
        /// avatar download starts, so a reused row never shows the previous applicant's face.
        /// </summary>
        private Texture default_Texture;

        /// <summary>
        /// Row layout for the applicant list: row i sits at (309, -20 - 80 * i), where i is the
        /// absolute proposer index, not the index on the page.
        /// </summary>
        private int x_Start = 309;
        private int y_start = -20;
        private int y_space = 80;

        /// <summary>
        /// False while a drag-triggered page load waits for RemoveLoad. This stops a second drag
        /// from advancing loadTime twice.
        /// </summary>
        bool isloadOver = true;

        private UISprite sp_bg1 = null;
        private UISprite sp_bg2 = null;

        Transform tm_top_btn_close = null;
        Transform tm_tex_bg = null;
        #endregion

        public UI_FactionAudit()
        {
            
        }

        /// <summary>
        /// Caches the tab background sprites, sets the fixed title images and label texts, and
        /// places the close button one way on iPad and another way elsewhere. Every FindChild path
        /// here must exist in the prefab, or the GetComponent call that follows fails.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();
            // The holder starts hidden, so any rows RefreshList parks in it are never seen.
            temp_ApplyList = panel_Adjust.transform.FindChild("temp_MemberList");
            temp_ApplyList.gameObject.SetActive(false);
            // Drag-finished events drive the load-next-page behaviour in OnDragFinished.
            listView.onDragFinished = OnDragFinished;

            sp_bg1 = btn_1.transform.FindChild("spr_bg").GetComponent<UISprite>();
            sp_bg2 = btn_2.transform.FindChild("spr_bg").GetComponent<UISprite>();

            GameTools.SetPicUISprite(btn_1.transform.FindChild("spr_font").GetComponent<UISprite>(), "by_jlb_title_sqlb", true);
            GameTools.SetPicUISprite(btn_2.transform.FindChild("spr_font").GetComponent<UISprite>(), "by_jlb_title_sz", true);

            panel_Setting.transform.FindChild("lab_badges").GetComponent<UILabel>().text = TextLib.GetText("alert_449");
            panel_Setting.transform.FindChild("lab_joinway").GetComponent<UILabel>().text = TextLib.GetText("alert_450");
            panel_Setting.transform.FindChild("lab_limitlv").GetComponent<UILabel>().text = TextLib.GetText("alert_453");
            nameinput.transform.FindChild("lab_Title").GetComponent<UILabel>().text = TextLib.GetText("alert_476");
            
            tog_isAdjust.transform.FindChild("lab_font").GetComponent<UILabel>().text = TextLib.GetText("alert_554");
            
            //一键同意\一键拒绝
            GameTools.SetPicUISprite(btn_onekeyagree.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_sqlb_btn_tg", true);
            GameTools.SetPicUISprite(btn_onekeyrefuse.transform.FindChild("spr_front").GetComponent<UISprite>(), "by_jlb_sqlb_btn_jj", true);

            GameTools.SetPicUISprite(panel_Adjust.transform.FindChild("spr_top/spr_DJ").GetComponent<UISprite>(), "by_jlb_xm_dj", true);

            GameTools.SetPicUISprite(panel_Adjust.transform.FindChild("spr_top/spr_Handle").GetComponent<UISprite>(), "by_jlb_xm_cz", true);
            GameTools.SetPicUISprite(panel_Adjust.transform.FindChild("spr_top/spr_NC").GetComponent<UISprite>(), "by_jlb_xm_nc", true);
            GameTools.SetPicUISprite(panel_Adjust.transform.FindChild("spr_top/spr_XB").GetComponent<UISprite>(), "by_jlb_xm_xb", true);

            // On iPad the close button's Y position and the background texture's Y scale are
            // adjusted. Otherwise the close button is placed at the right edge relative to this
            // panel.
            if (BY_GlobalData.isIPad)
            {
                Transform tm = transform.parent;

                tm_top_btn_close = btn_close.transform;

                tm_tex_bg = transform.FindChild("Texture");

                GameTools.SetIPadPosY(tm_top_btn_close);
                GameTools.SetIPadScaleY(tm_tex_bg);
            }
            else
            {
                GameTools.SetRightCloseBtnPos(transform, btn_close);
            }

        }

        public override void Start()
        {
            base.Start();
        }
        

        #region OnClick
       
        /// <summary>
        /// A single dispatcher for every registered click. Panel buttons are matched by reference.
        /// Rows built at runtime are matched by name (btn_agree, btn_refuse, flag_clone,
        /// limit_Clone, head_tex), and their data is read from the Link component that the build
        /// methods attach.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString(TAG + "OnClick() go=" + go.name + ",isSending=" + isSending);
            // Every click is dropped while a request is flagged in flight, including the close
            // button.
            if (isSending)
            {
                return;
            }
            if (go == btn_close.gameObject)
            {
                PlayUIOpenVClose(1, "Close");
            }
            else if (go == btn_onekeyagree.gameObject)
            {
                SendMsg_OneKeyAgree();
            }
            else if (go == btn_onekeyrefuse.gameObject)
            {
                SendMsg_OneKeyRefuse();
            }
            else if (go.name == "btn_agree")
            {
                //同意
                if (BY_GlobalData.club_Self.memberCount >= BY_GlobalData.club_Self.maxCount)
                {
                    // Agreeing is blocked once the club is full, with memberCount at or above
                    // maxCount. Refusing is still allowed.
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_366"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                // The agree and refuse buttons sit directly under the row, and the row's Link
                // holds the Propose bound by InitApplyList or RefreshList.
                Link l = go.transform.parent.GetComponent<Link>();
                if (l == null) return;
                object obj = l.LinkObject;
                if (obj == null) return;
                Propose p = (Propose)obj;
                // This only sends the request. The row is removed when the 135 reply arrives,
                // using proposeID.
                SendMsg_AgreeApply(p.userID);
            }
            else if (go.name == "btn_refuse")
            {
                Link l = go.transform.parent.GetComponent<Link>();
                if (l == null) return;
                object obj = l.LinkObject;
                if (obj == null) return;
                Propose p = (Propose)obj;
                SendMsg_RefuseApply(p.userID);
            }
            else if(go ==btn_1.gameObject)
            {
                // Marks tab 1 as selected, moves the red point to it and shows the application
                // list instead of the settings.
                GameTools.SetPicUISprite(sp_bg1, "by_jlb_title_xz_bg");
                GameTools.SetPicUISprite(sp_bg2, "by_jlb_title_wxz_bg");

                btn_1.transform.FindChild("spr_point").gameObject.SetActive(true);
                btn_2.transform.FindChild("spr_point").gameObject.SetActive(false);

                panel_Adjust.gameObject.SetActive(true);
                panel_Setting.gameObject.SetActive(false);
            }
            else if (go == btn_2.gameObject)
            {
                GameTools.SetPicUISprite(sp_bg2, "by_jlb_title_xz_bg");
                GameTools.SetPicUISprite(sp_bg1, "by_jlb_title_wxz_bg");

                btn_1.transform.FindChild("spr_point").gameObject.SetActive(false);
                btn_2.transform.FindChild("spr_point").gameObject.SetActive(true);

                panel_Setting.gameObject.SetActive(true);
                panel_Adjust.gameObject.SetActive(false);
            }
            //选旗帜
            else if (go == btn_chooseflag.gameObject)
            {
                panel_choseflag.gameObject.SetActive(true);
            }
            //关闭旗帜界面
            else if (go == spr_Bg.gameObject)
            {
                panel_choselimit.gameObject.SetActive(false);
            }
            else if (go == spr_flagBg.gameObject)
            {
                panel_choseflag.gameObject.SetActive(false);
            }
            else if (go == btn_lef.gameObject)
            {
                // Moving left wraps around. With 23 applicants there are ceil(23 / 10) = 3 pages,
                // so going left from page 0 gives -1, which becomes page 2.
                loadTime--;
                if (loadTime < 0)
                {
                    loadTime = (int)Math.Ceiling(BY_GlobalData.club_Self.proposers.Count/10.0)-1;
                }
                // With a single page the index has already wrapped back to 0, so the list is not
                // rebuilt.
                if ((int)Math.Ceiling(BY_GlobalData.club_Self.proposers.Count / 10.0) == 1)
                {
                    return;
                }
                RefrushMenberNum();
                InitApplyList();
            }
            else if (go == btn_right.gameObject)
            {
                // Moving right wraps from the last page back to 0. With 23 applicants, page 2 plus
                // one is 3, which is at least 3, so it becomes 0.
                loadTime++;
                if (loadTime >= (int)Math.Ceiling(BY_GlobalData.club_Self.proposers.Count / 10.0))
                {
                    loadTime = 0;
                }
                if ((int)Math.Ceiling(BY_GlobalData.club_Self.proposers.Count / 10.0) == 1)
                {
                    return;
                }
                RefrushMenberNum();
                InitApplyList();
            }
            //选择旗帜
            else if (go.name.Contains("flag_clone"))
            {
                Link l = go.transform.GetComponent<Link>();
                if (l == null)
                {
                    Debug.LogError("Link不存在");
                    return;
                }
                object data = l.LinkObject;
                if (data == null)
                {
                    Debug.LogError("LinkObj不存在");
                    return;
                }
                // The picked flag's number becomes the value that btn_save sends. Its icon is
                // shown in spr_flag, the selection mark moves from flag_last to this row, and the
                // picker closes.
                FactionFlagData d = (FactionFlagData)data;
                PicLib.SetUISpriteByNum(spr_flag, d.icon_flag);
                flagNum = d.num;
                flag_last.transform.FindChild("spr_select").gameObject.SetActive(false);
                go.transform.FindChild("spr_select").gameObject.SetActive(true);
                flag_last = go;
                panel_choseflag.gameObject.SetActive(false);
            }
            else if (go.name.Contains("limit_Clone"))
            {
                Link l = go.transform.GetComponent<Link>();
                if (l == null)
                {
                    Debug.LogError("Link不存在");
                    return;
                }
                object data = l.LinkObject;
                if (data == null)
                {
                    Debug.LogError("LinkObj不存在");
                    return;
                }
                // The payload is {row index, label text} as built by InitChoseWay. The row index
                // is parsed back to an int here.
                string[] str = (string[])data;
                if (joinBtn != null) joinBtn.transform.FindChild("spr_select").gameObject.SetActive(false);
                go.transform.FindChild("spr_select").gameObject.SetActive(true);
                joinBtn = go;
                if (type_Chose == choseType.Type_joinWay)
                {
                    // In join-way mode the row index 0, 1 or 2 is the way itself. It is stored
                    // both as the enum and as the static index that the threshold code reads.
                    type_limitWay = (joinWayType)int.Parse(str[0]);
                    index = int.Parse(str[0]);

                    lab_way.text = str[1];
                    // Each way starts from its default threshold, which matches the first row of
                    // its threshold list: 0 for free, 10 for level, 30 for weapon level.
                    lvlimit = 0;
                    lab_Chooselv.text = TextLib.GetText("alert_544");
                    if (type_limitWay == joinWayType.Type_lv)
                    {
                        lvlimit = 10;
                        lab_Chooselv.text = TextLib.GetText("alert_530", 10);
                    }
                    else if (type_limitWay == joinWayType.Type_WeaponLevel)
                    {
                        lvlimit = 30;
                        lab_Chooselv.text = TextLib.GetText("alert_531", 30);
                    }
                }
                else
                {
                    // In threshold mode the stored value must match the label InitChoseWay built
                    // for the same row, so both use the same formula.
                    int tagLV = int.Parse(str[0]);
                    lab_Chooselv.text = str[1];
                    CPrint.printString("choseLV = " + tagLV);
                    CPrint.printString("index = " + index);
                    if (index == 1)
                    {
                        // Level way: row r gives (r + 1) * 10, so the five rows give 10, 20, 30,
                        // 40 and 50.
                        lvlimit = (int.Parse(str[0]) + 1) * 10;
                    }
                    else if (index == 2)
                    {
                        // Weapon way: even rows give 30 * 10^(r/2) and odd rows give 100 *
                        // 10^((r-1)/2). Rows 0 to 4 therefore give 30, 100, 300, 1000 and 3000.
                        if ((tagLV + 1) % 2 == 0)
                        {
                            lvlimit = 100 * (int)Math.Pow(10, (tagLV - 1) / 2);
                        }
                        else
                        {
                            lvlimit = 30 * (int)Math.Pow(10, (tagLV) / 2);
                        }
                    }

                    CPrint.printString("lvlimit = " + lvlimit);
                }
                panel_choselimit.gameObject.SetActive(false);
            }
            else if (go == btn_chooseWay.gameObject)
            {
                // The same popup serves both lists. The join-way list opens higher, at y 40, and
                // the threshold list lower, at y -40.
                panel_choselimit.transform.localPosition = new Vector3(0, 40, 0);
                panel_choselimit.gameObject.SetActive(true);
                type_Chose = choseType.Type_joinWay;
                InitChoseWay();
            }

            else if (go == btn_chooseLv.gameObject)
            {
                CPrint.printString("index = " + index);
                // There is no threshold to choose for a free join way, so an alert is shown
                // instead of the popup.
                if (type_limitWay == joinWayType.Type_Free || index == 3 || index == 0)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_382"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    return;
                }
                panel_choselimit.transform.localPosition = new Vector3(0, -40, 0);
                panel_choselimit.gameObject.SetActive(true);
                type_Chose = choseType.Type_limint;
                InitChoseWay();
            }
            else if (go == btn_save.gameObject)
            {
                // A free way leaves lvlimit at 0. The value is raised to 1 before sending.
                if (lvlimit < 1)
                {
                    lvlimit = 1;
                }
                // index should already be 0 to 2. Subtracting 3 keeps the base way in range before
                // the toggle offset is added.
                if (index >= 3) 
                {
                    index -= 3;
                }
                int joinWay = index;
                // With the toggle on, the sent join way is base + 3. For example, level way 1 with
                // the toggle on is sent as 4.
                if (tog_isAdjust.value)
                {
                    CPrint.printString("已勾选自由加入");
                    joinWay += 3;
                }
                CPrint.printString("UI_Faction.clubID = " + UI_Faction.clubID + ",flagNum =" + flagNum + ",index=" + joinWay + "lvlimit = " + lvlimit+"BY_GlobalData.clubId_Self = "+BY_GlobalData.clubId_Self);
                // The reply comes back as message 133, and MsgResultDo then copies flagNum,
                // lvlimit and index into club_Self.
                Send_Set(UI_Faction.clubID, flagNum, joinWay, lvlimit);
            }
            else if (go == btn_JieBang.gameObject)
            {
                // The prompt highlights the group name with NGUI colour codes: [ffff00] switches
                // to yellow and [ffffff] switches back to white.
                lab_Content.text = "您是否解绑群\n“[ffff00]" + UI_Faction.qqGroupName + "[ffffff]”";
                panel_UnBind.gameObject.SetActive(true);
            }
            else if (go == cancel_btn.gameObject || go == cancel2_btn.gameObject)
            {
                panel_UnBind.gameObject.SetActive(false);
            }
            else if (go == confirm_btn.gameObject)
            {
                // The unbind request is keyed by the club's group open id, with the club id passed
                // as a string. The popup closes at once and does not wait for a result.
                QQModule.WGUnbindQQGroup(BY_GlobalData.club_Self.groupOpenID, "" + UI_Faction.clubID);
                panel_UnBind.gameObject.SetActive(false);
            }
            else if (go.name == "head_tex")
            {
                // head_tex sits under head_sprBg, so the row's Link is two parents up.
                Link l = go.transform.parent.parent.GetComponent<Link>();
                if (l == null)
                {
                    return;
                }
                object obj = l.LinkObject;
                if (obj == null)
                {
                    return;
                }
                Propose p = (Propose)obj;
                int k=0;
                // The role-info screen gets the applicant's user id, followed by 0.
                System.Int32[] openArgs = new int[] { p.userID, k };//请求玩家数据
                UIManager.OpenUI(UI_Id.UIId_RoleInfo, openArgs);
            }
           
        }
        #endregion

        #region 事件监听

        private void RefreshTopButton()
        {
            for (int i = 0; i < topBtnArr.Length; i++)
            {
                UISprite sprArr = topBtnArr[i].transform.FindChild("spr_bg").GetComponent<UISprite>();
            }
        }

        /// <summary>
        /// Rebuilds the limit popup's rows for the current type_Chose. There are three join-way
        /// rows, or five threshold rows whose labels depend on the static index. Each row is tagged
        /// with {row index, label} for the click handler to parse.
        /// </summary>
        public void InitChoseWay()
        {
            // The old rows are removed first, so switching between the two lists never leaves rows
            // from the other list behind.
            Tools.DestroyChild(table_limit.transform);

            int length = 0;
            if (type_Chose == choseType.Type_joinWay)
            {
                // Three join ways: free, level and weapon level. Five thresholds for either
                // limited way.
                length = 3;
            }
            else
            {
                length = 5;
            }
            for (int i = 0; i < length; i++)
            {
                GameObject go = Instantiate(limit_Clone.gameObject);
                go.SetActive(true);
                go.transform.parent = table_limit.transform;
                // Rows are laid out by hand, 45 units apart, starting at y -20 under x 130.
                go.transform.localPosition = new Vector3(130, -20 - i * 45, 0);
                go.transform.localScale = Vector3.one;
                AddClick(go);
                UILabel lab_Temp = go.transform.FindChild("Label").GetComponent<UILabel>();
                if (type_Chose == choseType.Type_joinWay)
                {
                    if (i == 0)
                    {
                        lab_Temp.text = TextLib.GetText("alert_451");
                    }

                    if (i == 1)
                    {
                        lab_Temp.text = TextLib.GetText("alert_452");
                    }

                    if (i == 2)
                    {
                        lab_Temp.text = TextLib.GetText("alert_529");
                    }
                }
                else
                {
                    // For index 0 the threshold labels are left as the template text. btn_chooseLv
                    // blocks that case before this point.
                    if (index == 1)
                    {
                        lab_Temp.text =TextLib.GetText("alert_530", (i + 1) * 10);
                    }
                    else if (index == 2)
                    {
                        // (i - 1) / 2 runs only for odd i, so it never goes negative. Row 3 gives
                        // 100 * 10^1, which is 1000.
                        if ((i + 1) % 2 == 0)
                        {

                            lab_Temp.text = TextLib.GetText("alert_531", 100 * (int)Math.Pow(10, (i - 1) / 2));
                        }
                        else
                        {
                            lab_Temp.text = TextLib.GetText("alert_531", 30 * (int)Math.Pow(10, (i) / 2));
                        }
                    }
                }

                // The label text is stored alongside the row index, so a pick can show the exact
                // text in lab_Chooselv without rebuilding it.
                string[] str = new string[2] { i.ToString(), lab_Temp.text };
                Link l = go.GetComponent<Link>();
                if (l == null)
                {
                    go.AddComponent<Link>().LinkObject = str;
                }
                else
                {

                    l.LinkObject = str;
                }

            }
        }

        /// <summary>
        /// Updates the page label and the red point on UI_Faction's audit button, which needs
        /// UI_Faction.self to exist.
        /// </summary>
        public void RefrushMenberNum()
        {
            int page = 0;
            int totalNum = BY_GlobalData.club_Self.proposers.Count;
            // An empty list still shows a page count of 1, so the label reads 1/1 rather than 1/0.
            if (totalNum == 0)
            {
                page = 1;
            }
            else
            {
                page = (int)Math.Ceiling(totalNum / 10.0);
            }

            lab_page.text = ((loadTime + 1) + "/" + page);
            // The red point shows only while there are applicants and the club still has room,
            // because a full club cannot accept any of them.
            if (BY_GlobalData.club_Self.proposers.Count <= 0)
            {
                UI_Faction.self.btn_audit.transform.FindChild("spr_point").gameObject.SetActive(false);
            }
            else if (BY_GlobalData.club_Self.memberCount >= BY_GlobalData.club_Self.maxCount)
            {
                UI_Faction.self.btn_audit.transform.FindChild("spr_point").gameObject.SetActive(false);
            }
            else
            {
                UI_Faction.self.btn_audit.transform.FindChild("spr_point").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Updates the rows already on screen after one applicant is removed. It does not rebuild
        /// them, so positions and avatars that are loading stay in place. Surplus trailing rows are
        /// parked, and every remaining row is rebound to the shifted proposer list.
        /// </summary>
        public void RefreshList()
        {

            CPrint.printString(TAG + "table.transform.childCount = " +
                            table.transform.childCount + ",BY_GlobalData.club_Self.proposers.Count =" +
                            BY_GlobalData.club_Self.proposers.Count);
            // Rows needed are proposers.Count - loadTime * 10. For example, with 23 applicants on
            // page 2 there are three rows. After one removal only two are needed, so one row is
            // surplus.
            if (table.transform.childCount > BY_GlobalData.club_Self.proposers.Count - loadTime * 10)
            {
                int surplusCount = table.transform.childCount - (BY_GlobalData.club_Self.proposers.Count - loadTime * 10);
                for (int i = 0; i < surplusCount; i++)
                {
                    // Surplus rows are taken from the end. The loading label goes back under the
                    // panel and applicant rows go into the hidden holder, so neither is destroyed.
                    Transform tr = table.transform.GetChild(table.transform.childCount - 1 - i);
                    if (tr.gameObject.name.Contains("lab_clone"))
                    {
                        tr.parent = self.transform;
                    }
                    else if (tr.gameObject.name.Contains("ApplyItem_"))
                    {
                        tr.parent = temp_ApplyList.transform;
                    }
                }
            }

            if (BY_GlobalData.club_Self.proposers == null || BY_GlobalData.club_Self.proposers.Count == 0)
            {
                lab_Tishi.text = TextLib.GetText("alert_376");
                lab_Tishi.gameObject.SetActive(true);
            }
            else
            {
                lab_Tishi.gameObject.SetActive(false);
            }

            // With three rows or fewer, the list springs back to its top position.
            if (table.transform.childCount <= 3)
            {
                SpringPanel.Begin(listView.gameObject, new Vector3(-50, 0, 0), 100f);
            }
            // Row i is rebound to proposers[loadTime * 10 + i], counting from the current page's
            // offset. The remaining rows move up by one after a removal.
            for (int i = 0; i < table.transform.childCount; i++)
            {
                GameObject go = table.transform.GetChild(i).gameObject;
                Transform m = go.transform;
                Propose p = BY_GlobalData.club_Self.proposers[loadTime * 10 + i];
                UIButton btn_agree = m.FindChild("btn_agree").GetComponent<UIButton>();
                UIButton btn_refuse = m.FindChild("btn_refuse").GetComponent<UIButton>();
                UITexture tex_head = m.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();
                UILabel lab_lv = m.FindChild("lab_lv").GetComponent<UILabel>();
                UILabel lab_name = m.FindChild("lab_name").GetComponent<UILabel>();
                UISprite spr_sex = m.FindChild("spr_sex").GetComponent<UISprite>();
                UILabel lab_vip = m.FindChild("head_sprBg/spr_vip/lab_vip").GetComponent<UILabel>();

                lab_lv.text = p.lv.ToString();
                lab_name.text = p.nickName;

                GameTools.SetLabText_LimitW(lab_name, 140, 100);

                lab_vip.text = p.lv_vip.ToString(); ;
                if (p.sex == 1)
                {
                    PicLib.SetUISpriteByNum(spr_sex, "by_lobby_rank_female");
                }
                else
                {
                    PicLib.SetUISpriteByNum(spr_sex, "by_lobby_rank_male");
                }

                tex_head.mainTexture = default_Texture;
                FriendManage.DownloadFriendHead_Alpha(p.headIconUrl, null, tex_head);
                AddClick(tex_head.gameObject);

                Link l = go.GetComponent<Link>();
                if (l == null)
                {
                    go.AddComponent<Link>().LinkObject = p;
                }
                else
                {
                    l.LinkObject = p;
                }
            }
        }

        /// <summary>
        /// Builds one row per flag definition and binds each FactionFlagData through Link. It marks
        /// the club's current flag as flag_last, where num_Flag is 1-based against the 0-based row
        /// index.
        /// </summary>
        public void InitFlagList()
        {
            List<FactionFlagData> data = FactionData.GetAllFactionFlagData();
            Tools.DestroyChild(table_flag.transform);

            for (int i = 0; i < data.Count; i++)
            {
                {
                    GameObject go = Instantiate(flag_clone.gameObject);
                    go.SetActive(true);
                    go.transform.parent = table_flag.transform;
                    go.transform.localScale = Vector3.one;
                    PicLib.SetUISpriteByNum(go.transform.GetComponent<UISprite>(), data[i].icon_flag);
                    AddClick(go);
                    Link l = go.GetComponent<Link>();
                    if (l == null)
                    {
                        go.AddComponent<Link>().LinkObject = data[i];
                    }
                    else
                    {
                        l.LinkObject = data[i];
                    }
                    // If num_Flag matches no row, flag_last keeps its earlier value. A later flag
                    // click dereferences it.
                    if (i == BY_GlobalData.club_Self.num_Flag - 1)
                    {
                        flag_last = go;
                        flag_last.transform.FindChild("spr_select").gameObject.SetActive(true);
                    }
                }
                // These two calls sit inside the loop, so the table repositions and the scroll
                // setup runs again after each flag is added.
                table_flag.GetComponent<UITable>().repositionNow = true;
                GameTools.SetUIScrollViewScroll(scrollR_flag.GetComponent<UIScrollView>(), table_flag.transform, 8);
                
            }
        }

        //初始化申请列表
        public void InitApplyList()
        {
            // With no applicants, the hint label shows and the old rows stay, because the table is
            // not cleared on this path.
            if (BY_GlobalData.club_Self.proposers == null || BY_GlobalData.club_Self.proposers.Count == 0)
            {
                lab_Tishi.text = TextLib.GetText("alert_376");
                lab_Tishi.gameObject.SetActive(true);
                return;
            }
            else
            {
                lab_Tishi.gameObject.SetActive(false);
            }
            // The table is cleared on every rebuild. lab_load is moved out beforehand by
            // RemoveLoad and Close, so the clear does not take it.
            Tools.DestroyChild(table.transform);
            //一页显示10个，超过一页，循环显示
            int start = loadTime * 10;
            // One page covers proposers [loadTime * 10, min(Count, loadTime * 10 + 10)). With 23
            // applicants, page 2 covers indices 20 to 22.
            int end = Mathf.Min(BY_GlobalData.club_Self.proposers.Count, (1 + loadTime) * 10);
            for (int i = start; i < end; i++)
            {
                // The Y position uses the absolute index i, so page 1 starts at -20 - 10 * 80 =
                // -820. The scroll offset below is set to match.
                Vector3 v3_Pos = Tools.GetVector3(x_Start, y_start - i * y_space, 0);
                GameObject go = Tools.Instantiate(spr_Clone.gameObject, table.transform, v3_Pos, Vector3.one);
                // The name joins the loadTime and i digits before converting to an int. For
                // example, page 1, index 12 gives 112, which is then handed to addPrefix with "0"
                // and 4. RefreshList recognises rows by the ApplyItem_ prefix.
                go.name = "ApplyItem_" + Tools.addPrefix((Tools.str2int(loadTime + "" + i)), "0", 4);
                go.SetActive(true);
                Transform m = go.transform;
                Propose p = BY_GlobalData.club_Self.proposers[i];
                UIButton btn_agree = m.FindChild("btn_agree").GetComponent<UIButton>();
                UIButton btn_refuse = m.FindChild("btn_refuse").GetComponent<UIButton>();
                UITexture tex_head = m.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();
                UILabel lab_lv = m.FindChild("lab_lv").GetComponent<UILabel>();
                UILabel lab_name = m.FindChild("lab_name").GetComponent<UILabel>();
                UISprite spr_sex = m.FindChild("spr_sex").GetComponent<UISprite>();
                UILabel lab_vip = m.FindChild("head_sprBg/spr_vip/lab_vip").GetComponent<UILabel>();

                lab_lv.text = p.lv.ToString();
                lab_name.text = p.nickName;
                
                GameTools.SetLabText_LimitW(lab_name, 140, 100);

                lab_vip.text = p.lv_vip.ToString(); 
                if (p.sex == 1)
                {
                    PicLib.SetUISpriteByNum(spr_sex, "by_lobby_rank_female");
                }
                else
                {
                    PicLib.SetUISpriteByNum(spr_sex, "by_lobby_rank_male");
                }

                // Agree, refuse and the avatar are registered for clicks. OnClick then finds them
                // by name and reads the Propose from the row's Link.
                AddClick(btn_agree.gameObject);
                AddClick(btn_refuse.gameObject);

                // The row resets to the default head before the download, so a slow or failed
                // download leaves a neutral face.
                tex_head.mainTexture = default_Texture;
                FriendManage.DownloadFriendHead_Alpha(p.headIconUrl, null, tex_head);
                AddClick(tex_head.gameObject);

                Link l = go.GetComponent<Link>();
                if (l == null)
                {
                    go.AddComponent<Link>().LinkObject = p;
                }
                else
                {
                    l.LinkObject = p;
                }
            }
            table.repositionNow = true;
            // Page 0 scrolls to its top. Later pages scroll so their first rows come into view:
            // 550 for page 1, then 800 more for each page after it, giving 1350 for page 2.
            if (loadTime == 0)
            {
                SpringPanel.Begin(listView.gameObject, new Vector3(-50, 0, 0), 100f);
            }
            else
            {
                SpringPanel.Begin(listView.gameObject, new Vector3(-50, 550 + (loadTime - 1) * 10 * y_space, 0), 100f);
            }
            GameTools.SetUIScrollViewScroll(listView, table.transform, 3);
        }

        //滑动是否完成
        private void OnDragFinished()
        {
            //1.是否往下
            if (listView.dir > 0 && listView.isDragFinished && listView.isToTopOrBottom)
            {
                CPrint.printError(TAG + "向下到底了");
                // A page is added only when the drag hit the bottom, no load is pending and
                // applicants remain past the current page, for example more than 10 while on page
                // 0.
                if (isloadOver && BY_GlobalData.club_Self.proposers.Count > (loadTime + 1) * 10)
                {
                    lab_load.gameObject.SetActive(true);
                    // The loading label is placed where the next page's first row will go.
                    lab_load.transform.parent = table.transform;
                    lab_load.transform.localPosition = new Vector3(x_Start, y_start - (loadTime + 1) * 10 * y_space);
                    lab_load.transform.localScale = Vector3.one;
                    // loadTime advances right away. The Invoke below rebuilds the list about two
                    // seconds later.
                    loadTime++;
                    isloadOver = false;
                    // Invoke looks the method up by name, so renaming RemoveLoad breaks the
                    // delayed rebuild.
                    Invoke("RemoveLoad", 2f);
                }
            }
        }

        /// <summary>
        /// Finishes the delayed page load. It hides the loading label, rebuilds the list for the
        /// new loadTime and allows the next drag to load.
        /// </summary>
        public void RemoveLoad()
        {
            // The label is moved back under the panel before InitApplyList clears the table, so it
            // survives the clear.
            lab_load.transform.parent = self.transform;
            lab_load.gameObject.SetActive(false);
            InitApplyList();
            isloadOver = true;
        }

        #endregion

        #region 外部接口

        /// <summary>
        /// Loads the settings tab from club_Self: flag, name, join way and threshold. The stored
        /// join type is split into the toggle, for values 3 to 5, and the base index 0 to 2 that
        /// the rest of the panel uses.
        /// </summary>
        private void RefreshInfo()
        {
            // GetFactionFlagByNum must return a flag for the club's num_Flag, because its icon is
            // read straight away.
            flagNum = BY_GlobalData.club_Self.num_Flag;
            FactionFlagData d = FactionData.GetFactionFlagByNum(BY_GlobalData.club_Self.num_Flag);
            PicLib.SetUISpriteByNum(spr_flag, d.icon_flag);
            nameinput.value = BY_GlobalData.club_Self.name_Club;
            type_limitWay = (joinWayType)BY_GlobalData.club_Self.joinType;
            index = BY_GlobalData.club_Self.joinType;

            lvlimit = BY_GlobalData.club_Self.lvlimit;
            // Stored values 3, 4 and 5 mean the same ways as 0, 1 and 2 with the toggle on.
            if (index >= 3)
            {
                tog_isAdjust.value = true;
            }
            else
            {
                tog_isAdjust.value = false;
            }
            // The labels are chosen before index is normalized, so they cover both forms. For
            // example, a stored 4 shows the level way with the club's threshold.
            if (index == 0 || index == 3)
            {
                lab_way.text = TextLib.GetText("alert_451");
                lab_Chooselv.text = TextLib.GetText("alert_544");
            }
            else if (index == 1 || index == 4)
            {
                lab_way.text = TextLib.GetText("alert_452");
                lab_Chooselv.text = TextLib.GetText("alert_530", BY_GlobalData.club_Self.lvlimit);
            }
            else if (index == 2 || index == 5)
            {
                lab_way.text = TextLib.GetText("alert_529");
                lab_Chooselv.text = TextLib.GetText("alert_531", BY_GlobalData.club_Self.lvlimit);
            }
            
       
            // This normalization runs last. From here on index holds only 0 to 2, as btn_chooseLv
            // and the threshold formulas expect.
            if (index >= 3)
            {
                index -= 3;
            }

        }

        #endregion

        #region Hide
        public override void HideUI()
        {
            base.HideUI();
        }

        /// <summary>
        /// Moves the loading label back under the panel before clearing the table, so only
        /// applicant rows are destroyed.
        /// </summary>
        public void Close()
        {
            lab_load.transform.parent = self.transform;
            Tools.DestroyChild(table.transform);
            HideUI();
        }
        #endregion

        #region Destroy
        /// <summary>
        /// Clears the static reference, so the null check in the 131 reply skips redrawing a
        /// destroyed panel.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }
        #endregion
        
        #region 消息
        //自定义回调处理
        public void CallBackError()
        {
            // Handles this locally the same way as a refuse reply: the last-requested applicant is
            // dropped and the visible rows and page label are redrawn.
            BY_GlobalData.club_Self.RemoveApplyBoy(proposeID);
            RefreshList();
            RefrushMenberNum();
        }

        //检查
        public static void CheckApplyTag()
        {
            //logo有未读的工会申请
            if (BY_GlobalData.clubPosition_self == 2 || BY_GlobalData.clubPosition_self == 1)
            {
                // The lobby tag shows only for club positions 1 and 2, and only while applications
                // exist. Any other position always hides it.
                if (BY_GlobalData.club_Self.proposers.Count > 0)
                {
                    UI_Lb_Bottom.self.SetFactionApplyTag(true);
                }
                else
                {
                    UI_Lb_Bottom.self.SetFactionApplyTag(false);
                }
            }
            else
            {
                UI_Lb_Bottom.self.SetFactionApplyTag(false);
            }
        }

        #region 公会申请被外界打开

        /// <summary>
        /// Opens the panel. It resets page and sending state, starts on the application tab,
        /// requests a fresh applicant list, builds the flag picker and loads the settings. The list
        /// itself is drawn later, when the 131 reply arrives.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // Clearing the flag here means a stuck in-flight state does not carry over into the
            // next opening.
            isSending = false;
            loadTime = 0;
            // Draws this panel one depth above the UI_Faction panel it is opened from, so it sits
            // on top.
            gameObject.GetComponent<UIPanel>().depth = UI_Faction.self.runningPackLlight_tm.GetComponent<UIPanel>().depth + 1; ;

            btn_JieBang.gameObject.SetActive(false);
            // The unbind button is shown only when the platform id equals RunPlatform.platform360,
            // UI_Faction.position is 2 and the club has a bound group. Every other case hides it.
            if (BY_GlobalData.g_pid == ((int)RunPlatform.platform360).ToString())
            {
                if (UI_Faction.position==2)
                {
                    //未绑定则显示绑定UI
                    if (UI_Faction.isNoQQGroup)
                    {
                        btn_JieBang.gameObject.SetActive(false);
                    }
                    else
                    {
                        btn_JieBang.gameObject.SetActive(true);
                    }
                }
                else
                {
                    btn_JieBang.gameObject.SetActive(false);
                }
            }
            else
            {
                btn_JieBang.gameObject.SetActive(false);
            }

              
            GameTools.SetPicUISprite(sp_bg1, "by_jlb_title_xz_bg");
            GameTools.SetPicUISprite(sp_bg2, "by_jlb_title_wxz_bg");

            btn_1.transform.FindChild("spr_point").gameObject.SetActive(true);
            btn_2.transform.FindChild("spr_point").gameObject.SetActive(false);

            panel_Adjust.gameObject.SetActive(true);
            panel_Setting.gameObject.SetActive(false);
            panel_UnBind.gameObject.SetActive(false);

            // Captured before any rows exist, while the template still has its original head
            // texture.
            default_Texture = spr_Clone.transform.FindChild("head_sprBg/head_tex").GetComponent<UITexture>().mainTexture;

            // Sent before InitFlagList and RefreshInfo, but the reply is handled later in
            // MsgResultDo, so the list is drawn after the settings.
            SendMsg_GetApplyLsit(UI_Faction.clubID);
            InitFlagList();

            RefreshInfo();
            nameinput.enabled = false;

            PlayUIOpenVClose(0,null);

        }

        /// <summary>
        /// Requests the club's applicant list. The reply is parsed in the 131 branch of
        /// MsgResultDo.
        /// </summary>
        public static void SendMsg_GetApplyLsit(int clubID)
        {
            CPrint.printString(TAG + "SendMsg_GetApplyLsit clubID = " + clubID);
            sendMsg msgData = new sendMsg();
            msgData.clubID = clubID;
            // The message id here must match the branch in MsgResultDo that handles its reply.
            BY_LbHttpMsgReq.HttpSendMsg(131, msgData);
		}

        public static void SendMsg_AgreeApply(int applyID)
        {
            CPrint.printString(TAG + "SendMsg_AgreeApply applyID = " + applyID);
            sendMsg msgData = new sendMsg();
            // The applicant's user id travels in the request's clubID field.
            msgData.clubID = applyID;
            // Remembered so that the 135 reply can remove this applicant.
            proposeID = applyID;
            BY_LbHttpMsgReq.HttpSendMsg(135, msgData);
		}

        public static void SendMsg_RefuseApply(int applyID)
        {

            CPrint.printString(TAG + "SendMsg_RefuseApply applyID = " + applyID);
            sendMsg msgData = new sendMsg();
            msgData.clubID = applyID;
            // Remembered so that the 136 reply can remove this applicant.
            proposeID = applyID;
            BY_LbHttpMsgReq.HttpSendMsg(136, msgData);
		}

        /// <summary>
        /// Carries only the header. The reply, message 144, reports how many applicants were
        /// admitted.
        /// </summary>
        public static void SendMsg_OneKeyAgree()
        {
            CPrint.printString(TAG + "SendMsg_OneKeyAgree ");
            sendMsg_OneKey msgData = new sendMsg_OneKey();
            BY_LbHttpMsgReq.HttpSendMsg(144, msgData);
		}

        public static void SendMsg_OneKeyRefuse()
        {
            CPrint.printString(TAG + "SendMsg_OneKeyRefuse ");
            sendMsg_OneKey msgData = new sendMsg_OneKey();
            BY_LbHttpMsgReq.HttpSendMsg(145, msgData);
        }


        /// <summary>
        /// Sequential layout keeps the fields in declared order, header first, which is the order
        /// these request objects are laid out in when sent.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class sendMsg
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int clubID;
        }

        [StructLayout(LayoutKind.Sequential)]
        class sendMsg_OneKey
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        /// <summary>
        /// The reply layout for one-key agree: a result code followed by the admitted count, read
        /// in that order by XConvert.ToObject.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class Msg_result
        {
            public int iResult;
            public int mCount;
        }

        /// <summary>
        /// Carries the four settings in this order: club, flag number, join way with the toggle
        /// offset, and threshold.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class sendMsg_Set
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
            public int clubID;
            public int flagindex;
            public int joinway;
            public int joinlv;
        }

        //解除绑定QQ
        [StructLayout(LayoutKind.Sequential)]
        class sendMsg_UnBind
        {
            public LBMsgHeadDef msgHead = new LBMsgHeadDef();
        }

        //设置联盟
        public void Send_Set(int clubID, int flagIndex, int joinType, int lv)
        {
            CPrint.printString("Send_Set");
            // The reply, message 133, shows a tip and copies the sent values into club_Self.
            sendMsg_Set data = new sendMsg_Set();
            data.clubID = clubID;
            data.flagindex = flagIndex;
            data.joinway = joinType;
            data.joinlv = lv;
            BY_LbHttpMsgReq.HttpSendMsg(133, data);
        }

        /// <summary>
        /// 解除Q群绑定
        /// </summary>
        public static void SendMsg_UnBind()
        {
            CPrint.printString(TAG + "SendMsg_UnBind ");
            sendMsg_UnBind msgData = new sendMsg_UnBind();
            // Like the other requests, this carries only the header and the message id.
            BY_LbHttpMsgReq.HttpSendMsg(325, msgData);
        }

        #endregion

        #region 消息结果处理

        /// <summary>
        /// Dispatches HTTP replies by message id. It updates club_Self first, then redraws the
        /// panel through self and UI_Faction.self. Every branch except 131 assumes the panel is
        /// still alive.
        /// </summary>
        public static void MsgResultDo(int byMsgType, byte[] pMsg)
        {
            if (byMsgType == 131)
            {
                // Parsing skips the first 4 bytes. After that comes the applicant count and then
                // the fixed-size applicant records.
                if (pMsg == null || pMsg.Length <= 0) return;
                //接收消息
                DataInputStream dataInput = new DataInputStream(pMsg, 4);
                // Each record is read in this order: userID, a 64-byte nickname, level, sex, VIP
                // level and a 256-byte head URL. A count that does not match the payload makes
                // later reads run past the data.
                int mCount = dataInput.ReadInt();
                CPrint.printString("mCount=" + mCount);
                // The list is replaced, not merged, so applicants handled elsewhere disappear on
                // every refresh.
                BY_GlobalData.club_Self.proposers.Clear();
                for (int i = 0; i < mCount; i++)
                {
                    Propose propose = new Propose();
                    propose.userID = dataInput.ReadInt();
                    propose.nickName = dataInput.ReadString(64);
                    propose.lv = dataInput.ReadInt();
                    propose.sex = dataInput.ReadInt();
                    propose.lv_vip = dataInput.ReadInt();
                    propose.headIconUrl = dataInput.ReadString(256);
                    BY_GlobalData.club_Self.AddApplyBoy(propose);
                }

                CheckApplyTag();
                // A closed panel only updates the red point on UI_Faction's audit button from the
                // new count.
                if (self != null && self.gameObject != null && self.gameObject.activeSelf)
                {
                    self.InitApplyList();
                    self.RefrushMenberNum();
                }
                else if (UI_Faction.self != null && UI_Faction.self.btn_audit.transform.FindChild("spr_point") != null)
                {
                    if (mCount > 0)
                    {
                        UI_Faction.self.btn_audit.transform.FindChild("spr_point").gameObject.SetActive(true);
                    }
                    else
                    {
                        UI_Faction.self.btn_audit.transform.FindChild("spr_point").gameObject.SetActive(false);
                    }
                }
            }
            else if (byMsgType == 135)
            {
                // Removes the applicant named by the last agree request and counts one more
                // member. The visible rows and the club header are then refreshed.
                BY_GlobalData.club_Self.RemoveApplyBoy(proposeID);
                BY_GlobalData.club_Self.memberCount++;
                //刷新列表
                self.RefreshList();
                UI_Faction.self.RefreshClubInfo();
                self.RefrushMenberNum();
            }
            else if (byMsgType == 136)
            {
                // A refusal removes the applicant without changing the member count.
                BY_GlobalData.club_Self.RemoveApplyBoy(proposeID);
                //刷新列表
                self.RefreshList();
                self.RefrushMenberNum();
            }
            //一键同意
            else if (byMsgType == 144)
            {
                if (pMsg == null || pMsg.Length <= 0) return;
                int index = 0;
                // Reading starts at offset 0, unlike the 131 reply, because the whole payload maps
                // onto Msg_result.
                Msg_result p = XConvert.ToObject<Msg_result>(pMsg, ref index);

                CPrint.printString("iResult=" + p.iResult);
                CPrint.printString("mCount=" + p.mCount);
                // Adds the admitted count and then empties the list, so any applicants left out
                // because the club filled up are dropped locally as well.
                BY_GlobalData.club_Self.memberCount += p.mCount;
                BY_GlobalData.club_Self.proposers.Clear();
                Tools.DestroyChild(self.table.transform);
                // Resets to page 0 so the rebuild does not index past the now-empty list.
                // InitApplyList then shows the empty hint.
                loadTime = 0;
                self.InitApplyList();
                self.RefrushMenberNum();
                UI_Faction.self.RefreshClubInfo();

            }
            else if (byMsgType == 145)
            {
                // One-key refuse empties the list and resets to page 0, and the member count is
                // left unchanged.
                BY_GlobalData.club_Self.proposers.Clear();
                Tools.DestroyChild(self.table.transform);
                loadTime = 0;
                self.InitApplyList();
                self.RefrushMenberNum();

            }
            else if (byMsgType == 133)
            {
                BY_LbTipsPanel.self.DisplayMainTips(TextLib.GetText("alert_534"));
                // The saved values come from panel state, not from the reply, because this branch
                // does not read pMsg.
                BY_GlobalData.club_Self.num_Flag = flagNum;
                BY_GlobalData.club_Self.lvlimit = self.lvlimit;
                // The stored join type takes the static base index 0..2, plus 3 when the toggle is
                // on. This assumes nothing changed index between sending and this reply.
                BY_GlobalData.club_Self.joinType = UI_FactionAudit.index + (self.tog_isAdjust.value ? 3 : 0);
            }
        }
        #endregion
        #endregion
    }
}
