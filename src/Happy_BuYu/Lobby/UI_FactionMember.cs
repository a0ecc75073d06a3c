/*
 * Drives a club member roster panel in the lobby: it loads the member list from the server in
 * stages, shows it ten rows per page, and lets members with enough rank promote, demote, remove or
 * leave. ShowUI clears the shared member list in BY_GlobalData.club_Self and sends a basic-list
 * request. HandleInfoRes parses that reply and then requests extended details for the current
 * page; the extended reply fills in names and heads and calls InitMemberList to build the rows.
 * Rows are built either as plain member rows or as management rows, depending on the static
 * isAdjust flag. Rows made at runtime are recognized by their GameObject names and carry their
 * HomeBoy in a Link component, while statics such as member, go_btn, removeIDArr and loadTime
 * carry state from a click to the matching server reply.
 */
using UnityEngine;
using System.Collections.Generic;
using Sdk;
using System;
using System.Runtime.InteropServices;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Awake stores the instance in the static self and DestroyUI clears it. The static
    /// HandleInfoRes reaches the live panel through self and, in the list replies, updates widgets
    /// only while self is non-null and active; the adjust, remove, exit and notice replies use self
    /// directly.
    /// </summary>
    public class UI_FactionMember : BY_BasePanel
    {
        private const string TAG = "UI_FactionMember ";
        private const string pfbName = "UI_FactionMember";
        public static UI_FactionMember self;
        public UIButton btn_close;
        public UIButton btn_back;
        public UIButton btn_exit;
        public UIButton btn_remove;
        public UIButton btn_manage;
        public UIButton btn_lef;
        public UIButton btn_right;
		
        public UILabel lab_CurPage;
        public UILabel lab_TotlePage;
		
        public UIPanel panel_Member;
        public UIScrollView scrollR_Member;
        public UITable table_Member;
		
		public UIPanel panel_Manage;
        public UIScrollView scrollR_Manage;
        public UITable table_Manage;
		
        public UISprite Member_Clone;
        public UISprite Manage_Clone;
		
        public UILabel lab_Notice;
        public UIButton btn_cancle;
        public UIButton btn_ok;
        public UIButton btn_tishiclose;

        public UILabel lab_tishi;
        public UILabel lab_load;
        public UILabel lab_MemberCount;
        public UILabel lab_WeekAlter;

        public UISprite spr_ClubBg;

        public UILabel lab_MemberName;
        public UILabel lab_Day;
        public UILabel lab_Week;
        public UILabel lab_Membervip;
        public UISprite spr_Membersex;
        public UITexture head_Membertex;

        public UIButton btn_revise;
        public UIPanel panel_Resive;
        public UIButton btn_XYOK;
        public UIInput noticeInput;
        public UIButton btn_XYclose;
		
        public UIPanel panel_AddFriend;
        public UIInput yanzhenginput;
        public UILabel lab_friendname;
        public UIButton btn_add;
        public UIButton btn_AddClose;
        public UISprite spr_top;
        /// <summary>
        /// Page indicator group. It moves to (105, -13) in management mode and back to zero in
        /// member mode and on ShowUI.
        /// </summary>
        private Transform temp_page;
        /// <summary>
        /// Hidden holder found under the child name "temp_MenberList" in Awake. BackupHomeBoy
        /// reparents built rows under it.
        /// </summary>
        private Transform temp_MemberList;
        private int x_start = 305;
        private int y_start = -55;
        private int y_space = 82;
        /// <summary>
        /// Collects row objects in BackupHomeBoy before they are moved under temp_MemberList.
        /// </summary>
        private List<GameObject> list_HomeBoys = new List<GameObject>();
        /// <summary>
        /// User id of the member chosen with btn_apply. Pressing btn_add sends the friend request
        /// to this id.
        /// </summary>
        private int addID = 0;
        /// <summary>
        /// The btn_adjust object clicked last. The LB_C_CIP_ADJUST_MEMBER reply finds its
        /// lab_position child to relabel the row, so this must be set before the request goes out.
        /// </summary>
        private static GameObject go_btn;
        private bool isLoadOver = true;
        private Texture default_Texture;
        /// <summary>
        /// While true, OnClick ignores every click, close included. ShowUI resets it to false.
        /// </summary>
        public static bool isSending = false;
        /// <summary>
        /// Makes InitMemberList build management rows when true and plain member rows when false.
        /// It is static so that rebuilds started from the reply handler keep the current mode.
        /// </summary>
        public static bool isAdjust = false;
        /// <summary>
        /// HomeBoy of the last btn_adjust click. OnClickBtnOK1 reads its position to choose the
        /// value to send, and the adjust reply flips that position.
        /// </summary>
        private static HomeBoy member = new HomeBoy();
        private bool isfromUI = false;
        /// <summary>
        /// User ids ticked in management mode. They are kept across page changes so that
        /// InitMemberList can re-tick them. The tog_choose branch caps the list at five, and it is
        /// cleared on Close and after a removal reply.
        /// </summary>
        public static List<int> removeIDArr = new List<int>();
        /// <summary>
        /// Comma-joined removeIDArr, built when btn_remove is pressed. OnClickBtnOK3 takes no
        /// arguments, so it sends this field.
        /// </summary>
        private string idStr = string.Empty;
        /// <summary>
        /// Zero-based page index. Page p covers homeboys entries 10*p through 10*p+9.
        /// </summary>
        private static int loadTime = 0;
        /// <summary>
        /// Counts extended-list replies since ShowUI reset it to zero. Only the first such reply
        /// picks the top red-packet names and restores position order.
        /// </summary>
        public static int sendGetMemberNum = 0;
        /// <summary>
        /// Member-mode row that is currently highlighted. InitMemberList sets it to each page's
        /// first row, and row clicks move it.
        /// </summary>
        private GameObject go_Member;
        /// <summary>
        /// User id last shown by RefreshMemberInfo. Clicking the head texture opens role info for
        /// this id.
        /// </summary>
        private int checkMemberId = 0;

        private Transform tm_top_btn_close;
        private Transform tm_tex_bg;
        /// <summary>
        /// Finds the hidden row holder and the page group by child name, sets the localized text
        /// and sprites of both panels, then places the close button and background by device type.
        /// Transform.Find returns null for a missing child, so renaming these prefab children makes
        /// the following calls throw.
        /// </summary>
        public override void Awake()
        {
            self = this;
            base.Awake();
            temp_MemberList = transform.Find("temp_MenberList");
            temp_MemberList.gameObject.SetActive(false);

            temp_page = transform.Find("temp_page");

            noticeInput.transform.FindChild("Label").GetComponent<UILabel>().text = TextLib.GetText("alert_454");//请输入20个字以内的公告

            //top
            GameTools.SetPicUISprite(spr_top, "by_jlb_title_xx");

            //member
            GameTools.SetPicUISprite(panel_Member.transform.FindChild("Sprite/spr_Handle").GetComponent<UISprite>(), "by_jlb_xm_cz");
            GameTools.SetPicUISprite(panel_Member.transform.FindChild("Sprite/spr_Login").GetComponent<UISprite>(), "by_jlb_xm_zjdl");
            GameTools.SetPicUISprite(panel_Member.transform.FindChild("Sprite/spr_NC").GetComponent<UISprite>(), "by_jlb_xm_nc");
            GameTools.SetPicUISprite(panel_Member.transform.FindChild("Sprite/spr_Week").GetComponent<UISprite>(), "by_jlb_xm_bzhy");
            GameTools.SetPicUISprite(panel_Member.transform.FindChild("Sprite/spr_XB").GetComponent<UISprite>(), "by_jlb_xm_xb");
            GameTools.SetPicUISprite(btn_manage.transform.FindChild("spr_front").GetComponent<UISprite>(),"by_jlb_btn_gl");
            GameTools.SetPicUISprite(btn_exit.transform.FindChild("spr_front").GetComponent<UISprite>(),"by_jlb_btn_tc");

            //revise
            noticeInput.transform.FindChild("Label").GetComponent<UILabel>().text = TextLib.GetText("alert_454");//请输入20个字以内的公告
            GameTools.SetPicUISprite(btn_XYOK.transform.FindChild("spr_front").GetComponent<UISprite>(), "zs_ui_queding");


            //manage
            GameTools.SetPicUISprite(btn_remove.transform.FindChild("spr_front").GetComponent<UISprite>(),"by_jlb_btn_tcjlb");       
            GameTools.SetPicUISprite(btn_back.transform.FindChild("spr_front").GetComponent<UISprite>(),"zs_ui_queding");
            GameTools.SetPicUISprite(panel_Manage.transform.FindChild("Sprite/spr_Handle").GetComponent<UISprite>(), "by_jlb_xm_cz");
            GameTools.SetPicUISprite(panel_Manage.transform.FindChild("Sprite/spr_Login").GetComponent<UISprite>(), "by_jlb_xm_zjdl");
            GameTools.SetPicUISprite(panel_Manage.transform.FindChild("Sprite/spr_NC").GetComponent<UISprite>(), "by_jlb_xm_nc");
            GameTools.SetPicUISprite(panel_Manage.transform.FindChild("Sprite/spr_Week").GetComponent<UISprite>(), "by_jlb_xm_bzhy");
            GameTools.SetPicUISprite(panel_Manage.transform.FindChild("Sprite/spr_Position").GetComponent<UISprite>(), "by_jlb_xm_zn");
            GameTools.SetPicUISprite(panel_Manage.transform.FindChild("Sprite/spr_XB").GetComponent<UISprite>(), "by_jlb_xm_xb");

            spr_ClubBg.transform.FindChild("lab_Title").GetComponent<UILabel>().text = TextLib.GetText("alert_493");
            GameTools.SetPicUISprite(spr_ClubBg.transform.FindChild("head_sprBg/spr_vip").GetComponent<UISprite>(), "by_lobby_gz");
			
            lab_WeekAlter.text = TextLib.GetText("alert_603");
			
            // On iPad the close button's Y position and the background's Y scale are adjusted
            // separately. Elsewhere a single helper places the close button at the right.
            if(BY_GlobalData.isIPad)
			{
				Transform parent = transform.parent;
				tm_top_btn_close = btn_close.transform;
				tm_tex_bg = transform.FindChild("Texture");
				
				GameTools.SetIPadPosY(tm_top_btn_close, 0);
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

        /// <summary>
        /// Routes each click by comparing it against the panel's own buttons. Rows built at runtime
        /// are matched by GameObject name instead (btn_apply, btn_adjust, tog_choose, MemberItem_),
        /// so these names must stay in step with InitMemberList and the row prefabs. Row buttons
        /// read their HomeBoy from the Link on their parent, while member rows carry the Link on
        /// themselves.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
            CPrint.printString("UI_FactionMember OnClick() go=" + go.name + ",isSending=" + isSending);
            if (isSending)
            {
                return;
            }

            if (go == btn_close.gameObject)
            {
                this.PlayUIOpenVClose(1, "Close");
                return;
            }
            else if (go == btn_exit.gameObject)
            {
                // UI_Faction.position 2 has three outcomes. If the caller is the only member, the
                // alert_393 confirmation is shown. If any Type_vice member exists, the alert_359
                // confirmation leads to OnClickBtnOK2. Otherwise only an informational alert
                // appears and nothing is sent. Any other position goes straight to the alert_387
                // confirmation and OnClickBtnOK4.
                if (UI_Faction.position == 2)//会长
                {
                    if (BY_GlobalData.club_Self.homeboys.Count == 1)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_393"), TextLib.GetText("alert_001"), OnClickBtnOK4,false,null,0,null,true,BY_AlertPanel.ShowType.type_Common);//在解散窗口点“确定”按钮解散公会//确 定//
                    }
                    else
                    {
                        if (CheckPosition())
                        {
                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_359"), TextLib.GetText("alert_001"), OnClickBtnOK2, false, null,0,null, true, BY_AlertPanel.ShowType.type_Common);//由于公会发生职权变动，是否需退出？
                        }
                        else
                        {
                            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_obdelor"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);//公会中除您之外无副会长，退出将解散公会
                        }
                    }
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_387"), TextLib.GetText("alert_001"), OnClickBtnOK4, false, null, 0, null, true, BY_AlertPanel.ShowType.type_Common);//确定退出公会？
                }
                return;
            }
            else if (go == btn_manage.gameObject)
            {
                // Rebuilds the current page in management form before the panels swap. loadTime is
                // kept, so the same members stay on screen.
                isAdjust = true;
                InitMemberList();
                panel_Manage.gameObject.SetActive(true);
                panel_Member.gameObject.SetActive(false);
                temp_page.localPosition = new Vector3(105, -13, 0);
                return;
            }
            else if (go == btn_back.gameObject)
            {
                // Returns to member rows on the same page. Ticked ids in removeIDArr are kept for
                // the next visit to management mode.
                isAdjust = false;
                InitMemberList();
                panel_Member.gameObject.SetActive(true);
                panel_Manage.gameObject.SetActive(false);
                temp_page.localPosition = Vector3.zero;
                return;
            }
            else if (go.name == "btn_apply")
            {
                // InitMemberList gives each row a Link holding its HomeBoy. Without a Link, or
                // with an empty one, the click is dropped.
                Link link = go.transform.parent.GetComponent<Link>();
                if (link == null)
                {
                    return;
                }
                object o = link.LinkObject;
                if (o == null)
                {
                    return;
                }
                HomeBoy homeBoy = (HomeBoy)o;
                panel_AddFriend.gameObject.SetActive(true);
                string _nickName = homeBoy.nickName;
                // Names longer than seven characters are cut, so "abcdefghij" becomes
                // "abcdefg...". The name is then wrapped in colour tags for the prompt.
                if (_nickName.Length > 7)
                {
                    _nickName = _nickName.Remove(7) + "...";
                }
                lab_friendname.text = TextLib.GetText("alert_394", "[ffff00]" + _nickName + "[ffffff]");//是否向+|+对方提出交往申请
                addID = homeBoy.userID;
                return;
            }
            else if (go == btn_add.gameObject)
            {
                // Text containing '#' or '|' is refused outright, before the mask check runs.
                if (yanzhenginput.value.Contains("#") || yanzhenginput.value.Contains("|"))
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_322"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);//请勿使用“#”与“|”
                    return;
                }
                else
                {
                    string msg_yanzheng = yanzhenginput.value;
                    CPrint.printString("msg_yanzheng = " + msg_yanzheng);

                    msg_yanzheng = BY_GlobalData.MaskWork(msg_yanzheng);

                    // If masking changed the text, the masked version replaces the input and
                    // nothing is sent. A later press compares the new input against its masked
                    // form again.
                    if (msg_yanzheng != yanzhenginput.value)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_323"), null, null, false, null, 10,null, 0, BY_AlertPanel.ShowType.type_Common);//请修改字符后再点击保存按钮
                        yanzhenginput.value = msg_yanzheng;
                        return;
                    }
                    CPrint.printString("验证信息：" + yanzhenginput.value + ",msg_yanzheng=" + msg_yanzheng);
                    // Sends the request to addID. int.Parse throws if BY_GlobalData.g_pid is not a
                    // whole number. The input is cleared and the popup closed without waiting for
                    // a reply.
                    UI_Friend.SendMsg_ApplyAddFriend(addID, msg_yanzheng, 0, int.Parse(BY_GlobalData.g_pid));//1级申请
                    yanzhenginput.value = string.Empty;
                    panel_AddFriend.gameObject.SetActive(false);
                    return;
                }
            }
            else if (go == btn_AddClose.gameObject)
            {
                yanzhenginput.value = string.Empty;
                panel_AddFriend.gameObject.SetActive(false);
                return;
            }
            else if (go.name == "btn_adjust")
            {
                Link link = go.transform.parent.GetComponent<Link>();
                if (link == null)
                {
                    return;
                }
                object o = link.LinkObject;
                if (o == null)
                {
                    return;
                }
                // go_btn and member are recorded before the permission checks, so they already
                // hold this row even when the click ends below. The adjust reply relies on both.
                go_btn = go;
                HomeBoy homeBoy = (HomeBoy)o;
                member = homeBoy;
                // The caller's own row and any Type_Admin row cannot be adjusted, and no alert is
                // shown for them.
                if (homeBoy.userID == BY_GlobalData.m_iUserId)
                {
                    return;
                }
                if (homeBoy.position == HomeBoy.HomeBoyPosition.Type_Admin)//会长管理状态下
                {
                    return;
                }
                // A caller at position 1 cannot change ranks and is told so with alert_625.
                if (UI_Faction.position == 1)//会员管理状态下无按钮可点击
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_625"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);//公会会员无权限//
                    return;
                }
                // A Type_vice member can be demoted through OnClickBtnOK1. A Type_Common member
                // can be promoted only while CheckPosition finds no Type_vice anywhere in the
                // list; otherwise alert_380 is shown and nothing is sent.
                if (homeBoy.position == HomeBoy.HomeBoyPosition.Type_vice)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_361"), TextLib.GetText("alert_001"), OnClickBtnOK1, false, null,0,null, true, BY_AlertPanel.ShowType.type_Common);//副会长任职修改为会员，确定吗？
                }
                else if (homeBoy.position == HomeBoy.HomeBoyPosition.Type_Common)
                {
                    if (!CheckPosition())
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_379"), TextLib.GetText("alert_001"), OnClickBtnOK1, false, null,0,null, true, BY_AlertPanel.ShowType.type_Common);
                    }
                    else
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_380"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                    }
                }
                return;
            }
            else if (go.name == "tog_choose")
            {
                Link link = go.transform.parent.GetComponent<Link>();
                if (link == null)
                {
                    return;
                }
                object o = link.LinkObject;
                if (o == null)
                {
                    return;
                }
                HomeBoy homeBoy = (HomeBoy)o;
                // Ticking adds the id unless five are already held (Count > 4). In that case a
                // notice is sent and the toggle is switched back off. Unticking removes the id,
                // and List.Remove does nothing for an id that is absent.
                if (go.transform.GetComponent<UIToggle>().value)
                {
                    if (removeIDArr.Count > 4)
                    {
                        InsideMsgUtil.SendInsideMsg("-206", TextLib.GetText("alert_362"));
                        go.transform.GetComponent<UIToggle>().value = false;
                        return;
                    }
                    removeIDArr.Add(homeBoy.userID);
                }
                else
                {
                    removeIDArr.Remove(homeBoy.userID);
                }
            }
            else if (go == btn_remove.gameObject)
            {
                idStr = string.Empty;
                CPrint.printString("removeIDArr.Count = " + removeIDArr.Count);
                // Joins the ids with commas and no trailing comma, so [11, 22, 33] gives
                // "11,22,33". The result stays in idStr until OnClickBtnOK3 sends it.
                for (int i = 0; i < removeIDArr.Count; i++)
                {
                    if (i < removeIDArr.Count - 1)
                    {
                        idStr += removeIDArr[i] + ",";
                    }
                    else
                    {
                        idStr += removeIDArr[i];
                    }

                }
                // An empty selection shows alert_568 instead of a confirmation.
                if (removeIDArr.Count > 0)
                {
                    CPrint.printString("idStr = " + idStr);
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_385"), TextLib.GetText("alert_001"), OnClickBtnOK3, false, null,0,null,true,BY_AlertPanel.ShowType.type_Common);//移除选中会员？
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_568"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);//请选择要移除的会员
                }
            }
            else if (go == btn_lef.gameObject)
            {
                // Steps back one page and wraps from the first page to the last. With 23 members,
                // Ceiling(2.3) gives 3 pages, so loadTime goes from 0 to -1 and is then set to 2.
                loadTime--;
                if (loadTime < 0)
                {
                    loadTime = (int)Math.Ceiling((double)(BY_GlobalData.club_Self.homeboys.Count / 10f)) - 1;
                }

                // With a single page, nothing is requested and the page label is left as it is.
                if ((int)Math.Ceiling((double)(BY_GlobalData.club_Self.homeboys.Count / 10f)) == 1)
                {
                    return;
                }
                lab_CurPage.text = (loadTime + 1).ToString();

                // Builds the page's id list for the extended-list request, using memberCount as
                // the upper bound. For example, page index 2 of 23 members covers indices 20 to 22
                // and yields three ids. The rows are rebuilt only when the reply arrives.
                int _count = Math.Min((1 + loadTime) * 10, BY_GlobalData.club_Self.memberCount);
                string _idStr = string.Empty;
                for (int _index = loadTime * 10; _index < _count; _index++)
                {
                    if (_index < _count - 1)
                    {
                        _idStr += BY_GlobalData.club_Self.homeboys[_index].userID + ",";
                    }
                    else
                    {
                        _idStr += BY_GlobalData.club_Self.homeboys[_index].userID;
                    }
                }
                SendMsg_GetMemberExtendList(_idStr);
            }
            else if (go == btn_right.gameObject)
            {
                // Steps forward with wrap-around. From the last page, for example index 2 of 3
                // pages, loadTime reaches 3, which equals the page count, so it resets to 0.
                loadTime++;
                if (loadTime >= (int)Math.Ceiling((double)(BY_GlobalData.club_Self.homeboys.Count / 10f)))
                {
                    loadTime = 0;
                }
                if ((int)Math.Ceiling((double)(BY_GlobalData.club_Self.homeboys.Count / 10f)) == 1)
                {
                    return;
                }
                lab_CurPage.text = (loadTime + 1).ToString();

                // Same id-list construction as for btn_lef, applied to the new page.
                int _count = Math.Min((1 + loadTime) * 10, BY_GlobalData.club_Self.memberCount);
                string _idStr = string.Empty;
                for (int _index = loadTime * 10; _index < _count; _index++)
                {
                    if (_index < _count - 1)
                    {
                        _idStr += BY_GlobalData.club_Self.homeboys[_index].userID + ",";
                    }
                    else
                    {
                        _idStr += BY_GlobalData.club_Self.homeboys[_index].userID;
                    }
                }
                SendMsg_GetMemberExtendList(_idStr);
            }
            else if (go.name.Contains("MemberItem_"))
            {
                // Member rows hold the Link on the row itself, not on a parent.
                Link link = go.transform.GetComponent<Link>();
                if (link == null)
                {
                    return;
                }
                object o = link.LinkObject;
                if (o == null)
                {
                    return;
                }
                // Clicking the highlighted row again does nothing. Otherwise the highlight moves
                // to this row and the detail area shows this member.
                if (go == go_Member)
                {
                    return;
                }
                go_Member.transform.FindChild("spr_select").gameObject.SetActive(false);
                go.transform.FindChild("spr_select").gameObject.SetActive(true);
                go_Member = go;
                HomeBoy _member = (HomeBoy)o;
                RefreshMemberInfo(_member);
            }
            else if (go == btn_revise.gameObject)
            {
                panel_Resive.gameObject.SetActive(true);
                noticeInput.value = string.Empty;
            }
            else if (go == btn_XYclose.gameObject)
            {
                panel_Resive.gameObject.SetActive(false);
            }
            else if (go == btn_XYOK.gameObject)
            {
                // The notice goes through the same mask check as the friend message, but here the
                // input is left unchanged when the check fails.
                string str_Aft = BY_GlobalData.MaskWork(noticeInput.value);
                CPrint.printString("str_Aft = " + str_Aft);

                if (str_Aft != noticeInput.value)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_323"), null, null, false, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);//请修改字符后再点击保存按钮
                    return;
                }
                // The noticeInput text must stay in place until the reply arrives, because the
                // LB_C_CIP_CHANGE handler copies it into inNote.
                SendMsg_Change(UI_Faction.clubID, str_Aft);

            }
            else if (go == head_Membertex.gameObject)
            {
                // Opens role info for the member shown in the detail area, passing 0 as the second
                // element.
                int[] args = { checkMemberId, 0 };
                UIManager.OpenUI(UI_Id.UIId_RoleInfo, args);
            }
        }

        /// <summary>
        /// Confirmation callback for btn_adjust. A Type_Common member is sent with position 1 and a
        /// Type_vice member with 0; any other position sends nothing.
        /// </summary>
        public void OnClickBtnOK1()
        {
            if (member.position == HomeBoy.HomeBoyPosition.Type_Common)
            {
                SendMsg_AdjustMem(member.userID, 1);
            }
            else if (member.position == HomeBoy.HomeBoyPosition.Type_vice)
            {
                SendMsg_AdjustMem(member.userID, 0);
            }
        }

        public void OnClickBtnOK2()
        {
            // Checks for a Type_vice member again at the moment of confirmation. If none remains,
            // nothing is sent and the panel switches to management rows instead.
            if (CheckPosition())//除会长之外还有其他副会长
            {
                SendMsg_Exit();
            }
            else
            {
                //除您之外无副会长，退出将解散公会
                isAdjust = true;
                InitMemberList();
            }

        }

        public void OnClickBtnOK3()
        {
            // Sends the idStr built when btn_remove was pressed. removeIDArr itself is cleared
            // only by the removal reply.
            SendMsg_RemoveMember(idStr);
        }

        /// <summary>
        /// Exit confirmation callback. The LB_C_CIP_EXIT reply resets the local club state.
        /// </summary>
        public void OnClickBtnOK4()
        {
            SendMsg_Exit();
        }

        /// <summary>
        /// Returns true at the first Type_vice member in homeboys, and false for an empty list.
        /// btn_exit, btn_adjust and OnClickBtnOK2 all rely on it.
        /// </summary>
        public bool CheckPosition()
        {
            for (int _index = 0; _index < BY_GlobalData.club_Self.homeboys.Count; _index++)
            {
                if (BY_GlobalData.club_Self.homeboys[_index].position == HomeBoy.HomeBoyPosition.Type_vice)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Counts members whose position is Type_Admin or Type_vice.
        /// </summary>
        int AdminCount()
        {
            int _count = 0;
            for (int _index = 0; _index < BY_GlobalData.club_Self.homeboys.Count; _index++)
            {
                HomeBoy _home = BY_GlobalData.club_Self.homeboys[_index];
                if (_home.position == HomeBoy.HomeBoyPosition.Type_Admin || _home.position == HomeBoy.HomeBoyPosition.Type_vice)
                {
                    _count++;
                }
            }
            return _count;
        }
        void RefreshClubInfo()
        {
            lab_CurPage.text = (loadTime + 1).ToString();
            // The page total uses memberCount, so 23 members shows "/3", and the current page
            // shows loadTime + 1.
            lab_TotlePage.text = ("/" + Math.Ceiling((double)(BY_GlobalData.club_Self.memberCount / 10f)));
            // A null or empty inNote shows the alert_358 text instead.
            if (string.IsNullOrEmpty(BY_GlobalData.club_Self.inNote))
            {
                lab_Notice.text = TextLib.GetText("alert_358");
            }
            else
            {
                lab_Notice.text = BY_GlobalData.club_Self.inNote;
            }
            lab_MemberCount.text = TextLib.GetText("alert_492") + BY_GlobalData.club_Self.memberCount + "/" + BY_GlobalData.club_Self.maxCount;
        }

        /// <summary>
        /// Fills the detail area for one member and records its id in checkMemberId.
        /// </summary>
        void RefreshMemberInfo(HomeBoy member)
        {
            lab_MemberName.text = member.nickName;
            // At VIP level 0 the whole badge, meaning the label's parent, is hidden.
            if (member.lv_vip == 0)
            {
                lab_Membervip.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                lab_Membervip.transform.parent.gameObject.SetActive(true);
                lab_Membervip.text = member.lv_vip.ToString();
            }

            // The head is reset to default_Texture before the download starts, so the previously
            // shown member's head does not stay up while the new one loads.
            head_Membertex.mainTexture = default_Texture;
            FriendManage.DownloadFriendHead(member.headIconUrl, null, head_Membertex);

            // sex 1 selects the female sprite; every other value, 0 included, selects the male
            // one.
            if (member.sex == 1)
            {
                PicLib.SetUISpriteByNum(spr_Membersex, "by_lobby_rank_female", true);
            }
            else
            {
                PicLib.SetUISpriteByNum(spr_Membersex, "by_lobby_rank_male", true);
            }

            lab_Week.text = TextLib.GetText("alert_401") + "：" + member.weekLiveness.ToString();
            lab_Day.text = TextLib.GetText("alert_404", member.todayLiveness);
            checkMemberId = member.userID;
        }
        /// <summary>
        /// Rebuilds the current page's rows in the table for the active mode. It destroys the old
        /// rows, clones the template once per member and stores each HomeBoy in a Link. When the
        /// list is null or empty it returns at once and leaves any existing rows in place.
        /// </summary>
        public void InitMemberList()
        {
            if (BY_GlobalData.club_Self.homeboys == null || BY_GlobalData.club_Self.homeboys.Count == 0)
            {
                return;
            }
            UITable table = null;
            GameObject cloneObj = null;
            UIScrollView scrollR = null;
            int x_Start = 305;
            int y_Start = -55;
            int ySpace = 82;
            // Management rows start at x 437, y -43, and member rows at x 305, y -55. Both step 82
            // down per row.
            if (isAdjust)
            {
                table = table_Manage;
                cloneObj = Manage_Clone.gameObject;
                scrollR = scrollR_Manage;

                x_Start = 437;
                y_Start = -43;
            }
            else
            {
                table = table_Member;
                cloneObj = Member_Clone.gameObject;
                scrollR = scrollR_Member;
            }

            Sdk.Tools.DestroyChild(table.transform);
            // Covers indices from 10*loadTime up to, but not including, min(Count,
            // 10*(loadTime+1)). For example, loadTime 1 with 13 members gives indices 10, 11 and
            // 12.
            int _count = Math.Min(BY_GlobalData.club_Self.homeboys.Count, (1 + loadTime) * 10);
            for (int _index = 10 * loadTime; _index < _count; _index++)
            {
                // The row offset is counted from the page start. Index 13 on page 1 is row 3,
                // placed at y = -55 - 3*82 = -301 in member mode.
                Vector3 localPos = Sdk.Tools.GetVector3(x_Start, y_Start - (_index - 10 * loadTime) * ySpace);
                GameObject go = Sdk.Tools.Instantiate(cloneObj, table.transform, localPos, Vector3.one);
                go.SetActive(true);
                Transform child = go.transform;
                HomeBoy _member = BY_GlobalData.club_Self.homeboys[_index];

                if (!isAdjust)
                {
                    // OnClick matches the "MemberItem_" prefix. The suffix joins loadTime and the
                    // index as text (for example "1" and "13" give "113"), parses that back to a
                    // number and passes it to addPrefix with "0" and 4.
                    go.name = "MemberItem_" + Sdk.Tools.addPrefix(Sdk.Tools.str2int(loadTime + string.Empty + _index), "0", 4);
                    AddClick(go);
                    UIButton btn_apply = child.FindChild("btn_apply").GetComponent<UIButton>();
                    AddClick(btn_apply.gameObject);

                    UISprite spr_select = child.FindChild("spr_select").GetComponent<UISprite>();
                    // Each page's first row starts highlighted and becomes go_Member. The detail
                    // area is filled for it further down.
                    if (_index == 10 * loadTime)
                    {
                        go_Member = go;
                        spr_select.gameObject.SetActive(true);
                    }
                    else
                    {
                        spr_select.gameObject.SetActive(false);
                    }

                    UISprite spr_friend = child.FindChild("spr_friend").GetComponent<UISprite>();
                    // The friend-apply button appears only for other members who are not in
                    // BY_GlobalData.friendIDList. Known friends get the friend marker instead, and
                    // the caller's own row gets neither.
                    if (_member.userID == BY_GlobalData.m_iUserId)
                    {
                        btn_apply.gameObject.SetActive(false);
                        spr_friend.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (isBYFriend(_member.userID))
                        {
                            btn_apply.gameObject.SetActive(false);
                            spr_friend.gameObject.SetActive(true);
                        }
                        else
                        {
                            btn_apply.gameObject.SetActive(true);
                            spr_friend.gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    UIButton btn_adjust = child.FindChild("btn_adjust").GetComponent<UIButton>();
                    UIToggle tog_choose = child.FindChild("tog_choose").GetComponent<UIToggle>();
                    UILabel lab_position = child.FindChild("btn_adjust/lab_position").GetComponent<UILabel>();
                    AddClick(btn_adjust.gameObject);
                    AddClick(tog_choose.gameObject);

                    // Management rows use a "Manage_" prefix, which OnClick does not treat as a
                    // row click.
                    go.name = "Manage_" + Sdk.Tools.addPrefix(Sdk.Tools.str2int(loadTime + string.Empty + _index), "0", 4);
                    // Type_Admin rows and the caller's own row get no tick box, so they cannot be
                    // added to removeIDArr from this screen.
                    if (_member.position == HomeBoy.HomeBoyPosition.Type_Admin)
                    {
                        lab_position.text = TextLib.GetText("alert_398");
                        tog_choose.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (_member.position == HomeBoy.HomeBoyPosition.Type_vice)
                        {
                            lab_position.text = TextLib.GetText("alert_399");
                        }
                        else
                        {
                            lab_position.text = TextLib.GetText("alert_400");
                        }

                        if (_member.userID == BY_GlobalData.m_iUserId)
                        {
                            tog_choose.gameObject.SetActive(false);
                        }
                        else
                        {
                            tog_choose.gameObject.SetActive(true);
                        }
                    }

                    // Re-ticks members already in removeIDArr, so a selection survives page
                    // changes and mode switches.
                    for (int _index2 = 0; _index2 < removeIDArr.Count; _index2++)
                    {
                        if (_member.userID == removeIDArr[_index2])
                        {
                            tog_choose.value = true;
                        }
                    }

                }
                //公共部分
                UILabel lab_gongxian = child.FindChild("lab_gongxian").GetComponent<UILabel>();
                UILabel lab_name = child.FindChild("lab_name").GetComponent<UILabel>();
                UILabel lab_time = child.FindChild("lab_time").GetComponent<UILabel>();
                UITexture head_tex = child.FindChild("head_sprBg/head_tex").GetComponent<UITexture>();

                UISprite spr_position = child.FindChild("head_sprBg/spr_Position").GetComponent<UISprite>();
                UISprite spr_gzfont = child.FindChild("head_sprBg/spr_gzfont").GetComponent<UISprite>();
                UILabel lab_gzvip = child.FindChild("head_sprBg/spr_gzfont/lab_gzvip").GetComponent<UILabel>();
                UISprite spr_sex = child.FindChild("spr_sex").GetComponent<UISprite>();
                // The rank badge starts hidden and is shown only for Type_Admin and Type_vice.
                spr_position.gameObject.SetActive(false);

                lab_name.text = _member.nickName;
                GameTools.SetLabText_LimitW(lab_name, 120f, 80);

                if (_member.sex == 1)
                {
                    PicLib.SetUISpriteByNum(spr_sex, "by_lobby_rank_female", true);
                }
                else
                {
                    PicLib.SetUISpriteByNum(spr_sex, "by_lobby_rank_male", true);
                }

                if (_member.position == HomeBoy.HomeBoyPosition.Type_Admin)
                {
                    spr_position.gameObject.SetActive(true);
                    PicLib.SetUISpriteByNum(spr_position, "by_jlb_grxx_hz", true);
                }
                else if (_member.position == HomeBoy.HomeBoyPosition.Type_vice)
                {
                    spr_position.gameObject.SetActive(true);
                    PicLib.SetUISpriteByNum(spr_position, "by_jlb_grxx_gly", true);
                }

                lab_gongxian.text = _member.weekLiveness.ToString();
                // A negative loginTime shows a fixed literal. Otherwise the row shows the server
                // time minus loginTime, after converting loginTime with JavaTimeToUnityTime.
                if (_member.loginTime < 0)
                {
                    lab_time.text = "在线";
                }
                else
                {
                    lab_time.text = Sdk.Tools.getTimeStr2(BY_GlobalData.GetServerTime() - Sdk.Tools.JavaTimeToUnityTime(_member.loginTime));
                }
                head_tex.mainTexture = default_Texture;
                FriendManage.DownloadFriendHead_Alpha(_member.headIconUrl, null, head_tex);

                if (_member.lv_vip > 0)
                {
                    spr_gzfont.gameObject.SetActive(true);
                    lab_gzvip.text = _member.lv_vip.ToString();
                }
                else
                {
                    spr_gzfont.gameObject.SetActive(false);
                }
                // Reuses the clone's existing Link if it has one, and adds a Link otherwise.
                // OnClick reads this Link to find the member.
                Link link = go.GetComponent<Link>();
                if (link == null)
                {
                    go.AddComponent<Link>().LinkObject = _member;
                }
                else
                {
                    link.LinkObject = _member;
                }
                // Fills the detail area for the page's first member, matching the highlight set
                // above.
                if (_index == 10 * loadTime)
                {
                    RefreshMemberInfo(_member);
                }
            }
            // Springs the scroll view to local position (10, 0, 0) with strength 100, then applies
            // the scroll setting for the new rows.
            SpringPanel.Begin(scrollR.gameObject, new Vector3(10, 0, 0), 100);
            GameTools.SetUIScrollViewScroll(scrollR, table.transform,3);
        }

        public bool isBYFriend(int memberID)
        {
            // Linear scan of BY_GlobalData.friendIDList for the id; an empty list gives false.
            for (int _index = 0; _index < BY_GlobalData.friendIDList.Count; _index++)
            {
                if (memberID == BY_GlobalData.friendIDList[_index])
                {
                    return true;
                }
            }
            return false;
        }

        public override void HideUI()
        {
            base.HideUI();
        }

        public void Close()
        {
            // Cancels the pending timeout check, then destroys the member rows and forgets the
            // ticked ids before hiding.
            CancelInvoke("GetFalse");
            lab_load.transform.parent = self.transform;
            Sdk.Tools.DestroyChild(table_Member.transform);
            removeIDArr.Clear();
            HideUI();
        }

        void BackupHomeBoy()
        {
            // Collects every row first and reparents them in a second loop. Moving children out
            // while indexing up to childCount would shift the remaining indices and skip rows.
            for (int i = 0; i < table_Member.transform.childCount; i++)
            {
                Transform item = table_Member.transform.GetChild(i);
                list_HomeBoys.Add(item.gameObject);
            }

            for (int i = 0; i < list_HomeBoys.Count; i++)
            {
                list_HomeBoys[i].transform.parent = temp_MemberList;
            }
        }

        public void ExitClubUI()
        {
            // Restores the lobby widgets. If no mode was selected, it defaults to Index_CopyMap
            // before BackToModeSelect, and the ranking panel is shown only if it exists.
            UI_Lb_Bottom.self.ShowUI(null);
            UI_ModeSelect.self.ShowUI(null);

            if (UI_ModeSelect.index_ModeSelected == UI_ModeSelect.ModeIndex.Index_NoSelected)
            {
                UI_ModeSelect.index_ModeSelected = UI_ModeSelect.ModeIndex.Index_CopyMap;
            }

            UI_ModeSelect.BackToModeSelect();
            UI_LbBg.self.gameObject.SetActive(true);
            UI_Lb_Top.self.ShowUI(null);

            if (UI_RankingPanel.self != null)
            {
                UI_RankingPanel.self.gameObject.SetActive(true);
            }
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        void CheckMember()
        {
            // Runs ten seconds after ShowUI. If the panel is visible and the list is still empty,
            // it resends the basic-list request.
            if (self != null && self.gameObject.activeSelf)
            {
                if (BY_GlobalData.club_Self.homeboys.Count == 0)
                {
                    SendMsg_GetMemberBasicList(UI_Faction.clubID);
                }
                // Whenever the panel is visible, GetFalse is scheduled 30 seconds later.
                Invoke("GetFalse", 30);
            }
        }

        public void GetFalse()
        {
            // Replaces the loading text with alert_364 only if the list is still empty by then.
            if (self != null && self.gameObject.activeSelf && BY_GlobalData.club_Self.homeboys.Count == 0)
            {
                lab_load.text = TextLib.GetText("alert_364");//公会成员获取超时
            }
        }

        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            // Resets paging, mode and the send flag. The sub-panels are hidden, and the old rows
            // and the shared member list are cleared before the request, so the empty-list tests
            // in CheckMember and GetFalse reflect only this opening.
            isSending = false;
            isAdjust = false;
            loadTime = 0;
            isLoadOver = true;
            // Draws one depth above UI_Faction's running-light panel.
            gameObject.GetComponent<UIPanel>().depth = UI_Faction.self.runningPackLlight_tm.GetComponent<UIPanel>().depth + 1;
            lab_load.text = TextLib.GetText("alert_455") + "...";
            lab_load.gameObject.SetActive(true);
            // Starts the delayed empty-list check; Close cancels only the later GetFalse.
            Invoke("CheckMember", 10);
            panel_Member.gameObject.SetActive(true);
            panel_Manage.gameObject.SetActive(false);
            panel_AddFriend.gameObject.SetActive(false);
            panel_Resive.gameObject.SetActive(false);
            Sdk.Tools.DestroyChild(table_Member.transform);

            // Positions 2 and 1 get the manage and notice-edit buttons, and the count label moves
            // to make room for them. Other positions get neither button.
            if (UI_Faction.position == 2 || UI_Faction.position == 1)//会长，副会长
            {
                btn_manage.gameObject.SetActive(true);
                lab_MemberCount.transform.localPosition = new Vector3(55,-195,0);
                btn_revise.gameObject.SetActive(true);
            }
            else
            {
                btn_manage.gameObject.SetActive(false);
                lab_MemberCount.transform.localPosition = new Vector3(-420, -195,0);
                btn_revise.gameObject.SetActive(false);
            }
            temp_page.localPosition = Vector3.zero;
            btn_exit.gameObject.SetActive(true);
            BY_GlobalData.club_Self.homeboys.Clear();
            sendGetMemberNum = 0;
            ////向服务端请求成员列表
            SendMsg_GetMemberBasicList(UI_Faction.clubID);
            // default_Texture is taken from the Member_Clone template's head texture. Rows and the
            // detail area reset to it before each head download.
            default_Texture = Member_Clone.transform.FindChild("head_sprBg/head_tex").GetComponent<UITexture>().mainTexture;
            this.PlayUIOpenVClose(0);
        }

        #region send
        /// <summary>
        /// Request bodies put the LBMsgHeadDef header first, followed by their fields in
        /// declaration order, for BY_LbHttpMsgReq.HttpSendMsg. MyAttribute gives a string field's
        /// declared length, here 64 for the comma-joined ids.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg_Remove
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            [MyAttribute(64)]
            public string MenberIdArr;
        }

        public void SendMsg_RemoveMember(string menberIdArr)
        {
            sendMsg_Remove sendMsg = new sendMsg_Remove();
            sendMsg.MenberIdArr = menberIdArr;
            BY_LbHttpMsgReq.HttpSendMsg((short)MessageDefineLB.ProtocolClient.LB_C_CIP_REMOVE_MEMBER_REQUEST, sendMsg, true);

        }
        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            public int clubID = 0;
        }
        /// <summary>
        /// Asks for the full member list, whose reply carries names, heads and contributions in one
        /// message.
        /// </summary>
        public static void SendMsg_GetMemberList(int clubId, bool isfromClub)
        {

            sendMsg sendMsg = new sendMsg();
            sendMsg.clubID = clubId;
            BY_LbHttpMsgReq.HttpSendMsg((short)MessageDefineLB.ProtocolClient.LB_C_CIP_GET_MEMBER_LIST, sendMsg, true);

        }

        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg_Extend
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            [MyAttribute(128)]
            public string memberIDStr;
        }

        /// <summary>
        /// Starts the two-step load. The reply carries only ranks and activity, and its handler
        /// then requests details for the first page.
        /// </summary>
        public static void SendMsg_GetMemberBasicList(int clubId)
        {

            sendMsg sendMsg = new sendMsg();
            sendMsg.clubID = clubId;
            BY_LbHttpMsgReq.HttpSendMsg((short)MessageDefineLB.ProtocolClient.LB_C_CIP_GET_MEMBER_BASIC_LIST, sendMsg, true);

        }

        /// <summary>
        /// Second step of the load. memberIDStr lists up to ten comma-joined ids for one page; the
        /// reply fills names, heads and VIP levels and rebuilds the rows.
        /// </summary>
        public static void SendMsg_GetMemberExtendList(string memberIDStr)
        {
            CPrint.printString("UI_FactionMember memberIDStr = " + memberIDStr);
            sendMsg_Extend sendMsg = new sendMsg_Extend();
            sendMsg.memberIDStr = memberIDStr;
            BY_LbHttpMsgReq.HttpSendMsg((short)MessageDefineLB.ProtocolClient.LB_C_CIP_GET_MEMBER_EXTEND_LIST, sendMsg, true);
        }

        /// <summary>
        /// OnClickBtnOK1 sets position to 1 to promote a Type_Common member or 0 to demote a
        /// Type_vice member.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg_Adjust
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            public int memberID;
            public int position;
        }

        //CIP001014 /// 管理公会成员
        public void SendMsg_AdjustMem(int memberId, int position)
        {

            CPrint.printString("UI_FactionMember SendMsg_AdjustMem");
            sendMsg_Adjust sendMsg = new sendMsg_Adjust();
            sendMsg.memberID = memberId;
            sendMsg.position = position;
            BY_LbHttpMsgReq.HttpSendMsg((short)MessageDefineLB.ProtocolClient.LB_C_CIP_ADJUST_MEMBER, sendMsg, true);
        }

        private class sendMsg_Exit
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
        }
        //CIP001013 /// 退出公会
        public void SendMsg_Exit()
        {
            // The body is the header alone. The reply handler resets the club state locally.
            CPrint.printString("UI_FactionMember SendMsg_Exit");
            sendMsg_Exit sendMsg = new sendMsg_Exit();
            BY_LbHttpMsgReq.HttpSendMsg((short)MessageDefineLB.ProtocolClient.LB_C_CIP_EXIT, sendMsg, true);
        }

        /// <summary>
        /// Single-field layout holding one member's todayContribution.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public class MemberToday
        {
            public int todayContribution;
        }

        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg_Invite
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            public int inviteID;
        }
        /// <summary>
        /// Sends an invite for inviteID; the reply only shows a tip.
        /// </summary>
        void SendMsg_Invite(int inviteID)
        {
            CPrint.printString("UI_FactionMember SendMsg_Invite");
            sendMsg_Invite sendMsg = new sendMsg_Invite();
            sendMsg.inviteID = inviteID;
            BY_LbHttpMsgReq.HttpSendMsg((short)MessageDefineLB.ProtocolClient.LB_C_CIP_INVITE, sendMsg, true);

        }

        [StructLayout(LayoutKind.Sequential)]
        private class sendMsg_Change
        {
            public PokerCommon.Model.Msg.LBMsgHeadDef msgHead = new PokerCommon.Model.Msg.LBMsgHeadDef();
            [MyAttribute(256)]
            public string notice;
        }

        public void SendMsg_Change(int clubID, string notice)
        {
            // Only the notice text goes into the body. The reply handler later reads the saved
            // notice back from noticeInput, not from this call.
            CPrint.printString("UI_FactionMember SendMsg_Change");
            sendMsg_Change sendMsg = new sendMsg_Change();
            sendMsg.notice = notice;
            BY_LbHttpMsgReq.HttpSendMsg((short)MessageDefineLB.ProtocolClient.LB_C_CIP_CHANGE, sendMsg, true);
        }

        #endregion



        #region RecieveMessage
        /// <summary>
        /// Static entry point for replies to the requests above, selected by byMsgType. Each case
        /// reads its fields in a fixed order with fixed string lengths, so any change to a message
        /// layout must be mirrored in the matching case.
        /// </summary>
        public static void HandleInfoRes(int byMsgType, byte[] pMsg)
        {
            switch (byMsgType)
            {
                case (int)MessageDefineLB.ProtocolClient.LB_C_CIP_GET_MEMBER_LIST:
                    {
                        // An empty payload is ignored and the list is left untouched.
                        if (pMsg == null || pMsg.Length <= 0)
                        {
                            return;
                        }
                        DataInputStream _tmpInput = new DataInputStream(pMsg, 4);

                        // A count comes first. Each member record then holds id, a 64-length
                        // nickname, lv, sex, position, week contribution, login time as a
                        // 16-length string, a 256-length head URL, VIP level and yesterday's
                        // contribution.
                        int _count = _tmpInput.ReadInt();
                        BY_GlobalData.club_Self.homeboys.Clear();
                        for (int i = 0; i < _count; i++)
                        {
                            HomeBoy homeBoy = new HomeBoy();
                            homeBoy.userID = _tmpInput.ReadInt();

                            homeBoy.nickName = _tmpInput.ReadString(64);
                            // Nicknames pass through MaskWordNew before they are stored.
                            homeBoy.nickName = GlobalVO.MaskWordNew.MaskWork(homeBoy.nickName);
                            homeBoy.lv = _tmpInput.ReadInt();
                            homeBoy.sex = _tmpInput.ReadInt();
                            homeBoy.position = (HomeBoy.HomeBoyPosition)_tmpInput.ReadInt();
                            homeBoy.weekContribution = _tmpInput.ReadInt();
                            homeBoy.gongixian = homeBoy.weekContribution;
                            homeBoy.loginTime = Sdk.Tools.str2Long(_tmpInput.ReadString(16));
                            homeBoy.headIconUrl = _tmpInput.ReadString(256);
                            homeBoy.lv_vip = _tmpInput.ReadInt();
                            homeBoy.yesterdayContribution = _tmpInput.ReadInt();
                            BY_GlobalData.club_Self.AddMember(homeBoy);
                        }

                        // When UI_GiveNew is open it gets the callback and handling stops here, so
                        // the trailing per-member contributions are not read and this panel is not
                        // refreshed.
                        if (UI_GiveNew.self != null && UI_GiveNew.self.gameObject && UI_GiveNew.self.gameObject.activeSelf)
                        {
                            UI_GiveNew.self.CallBack_Send(0, 2);
                            return;
                        }

                        // memberCount follows the parsed list size, and UI_Faction is refreshed
                        // only when that size changed.
                        if (BY_GlobalData.club_Self.memberCount != BY_GlobalData.club_Self.homeboys.Count)
                        {
                            BY_GlobalData.club_Self.memberCount = BY_GlobalData.club_Self.homeboys.Count;
                            if (UI_Faction.self != null)
                            {
                                UI_Faction.self.RefreshClubInfo();
                            }
                        }
                        // After all the records comes one todayContribution per entry of homeboys,
                        // assigned by list index. The caller's own value is also copied to
                        // BY_GlobalData.todayContribution.
                        for (int _index = 0; _index < BY_GlobalData.club_Self.homeboys.Count; _index++)
                        {
                            HomeBoy _redHb = BY_GlobalData.club_Self.homeboys[_index];
                            _redHb.todayContribution = _tmpInput.ReadInt();
                            if (_redHb.userID == BY_GlobalData.m_iUserId)
                            {
                                BY_GlobalData.todayContribution = _redHb.todayContribution;
                            }
                        }
                        // An open rank panel takes this reply, and handling ends here.
                        if (UI_FactionRankGS.self != null && UI_FactionRankGS.self.gameObject.activeSelf)
                        {
                            UI_FactionRankGS.self.RefreshList();
                            return;
                        }
                        if (UI_Faction.self != null)
                        {
                            if (UI_Faction.self.memberName == null)
                            {
                                UI_Faction.self.memberName = new List<string>();
                            }
                            UI_Faction.self.memberName.Clear();
                            // Copies each member's red-packet money from readPacketRecordArr by
                            // matching userID. Members without a record keep their previous value.
                            for (int ct = 0; ct < BY_GlobalData.club_Self.homeboys.Count; ct++)
                            {
                                if (BY_GlobalData.club_Self.readPacketRecordArr != null)
                                {
                                    for (int t = 0; t < BY_GlobalData.club_Self.readPacketRecordArr.Count; t++)
                                    {
                                        if (BY_GlobalData.club_Self.homeboys[ct].userID == BY_GlobalData.club_Self.readPacketRecordArr[t].userID)
                                        {
                                            BY_GlobalData.club_Self.homeboys[ct].redPacketAwardMoney = BY_GlobalData.club_Self.readPacketRecordArr[t].money;
                                            break;
                                        }
                                    }
                                }
                            }
                            // After sorting with CompareByRedCount, only the first three entries
                            // are checked, and those with money above zero feed the running-light
                            // text. If the first three hold 50, 20 and 0, two names are used.
                            BY_GlobalData.club_Self.homeboys.Sort(HomeBoy.CompareByRedCount);
                            for (int ct = 0; ct < BY_GlobalData.club_Self.homeboys.Count; ct++)
                            {
                                if (ct < 3)
                                {
                                    if (BY_GlobalData.club_Self.homeboys[ct].redPacketAwardMoney > 0)
                                    {
                                        UI_Faction.self.memberName.Add(BY_GlobalData.club_Self.homeboys[ct].nickName);
                                    }
                                }
                            }
                            if (UI_Faction.self.memberName.Count > 0)
                            {
                                UI_Faction.self.btn_Running.gameObject.SetActive(true);
                                UILabel lab_Running = UI_Faction.self.btn_Running.transform.FindChild("Label").GetComponent<UILabel>();
                                string _aFLI2 = string.Empty;
                                // The text grows with the name count. One name uses alert_558, two
                                // add alert_559 and three add alert_560, with each label in one
                                // colour tag and each name in another.
                                if (UI_Faction.self.memberName.Count == 1)
                                {
                                    _aFLI2 = "[fff00f]"+TextLib.GetText("alert_558") + "[ffffff]  " + UI_Faction.self.memberName[0];
                                }
                                else if (UI_Faction.self.memberName.Count == 2)
                                {
                                    _aFLI2 = "[fff00f]" + TextLib.GetText("alert_558") + "[ffffff]  " + UI_Faction.self.memberName[0] + "   [fff00f]" + TextLib.GetText("alert_559") + "   [ffffff]" + UI_Faction.self.memberName[1];
                                }
                                else
                                {
                                    _aFLI2 = "[fff00f]" + TextLib.GetText("alert_558") + "[ffffff]  " + UI_Faction.self.memberName[0] + "   [fff00f]" + TextLib.GetText("alert_559") + "  [ffffff]" + UI_Faction.self.memberName[1] + "   [fff00f]" + TextLib.GetText("alert_560") + "   [ffffff]" + UI_Faction.self.memberName[2];
                                }
                                // runningPackLlightInfoArr is emptied so that it holds only this
                                // string when the light restarts.
                                if (UI_Faction.self.runningPackLlightInfoArr.Count > 0)
                                {
                                    UI_Faction.self.runningPackLlightInfoArr.Clear();
                                }
                                UI_Faction.self.runningPackLlightInfoArr.Add(_aFLI2);
                                UI_Faction.self.StartRunningPackLlight();
                            }
                            else
                            {
                                UI_Faction.self.btn_Running.gameObject.SetActive(false);
                            }
                        }

                        //更新到显示
                        if (self != null && self.gameObject.activeSelf)
                        {
                            self.lab_load.gameObject.SetActive(false);
                            self.RefreshClubInfo();
                            // Restores position order and requests details for the first page, at
                            // most ten ids.
                            BY_GlobalData.club_Self.homeboys.Sort(HomeBoy.CompareByPosition);
                            int _count2 = Math.Min(10, BY_GlobalData.club_Self.memberCount);
                            string _idStr = string.Empty;
                            for (int _index = 0; _index < _count2; _index++)
                            {
                                if (_index < _count2 - 1)
                                {
                                    _idStr += BY_GlobalData.club_Self.homeboys[_index].userID + ",";
                                }
                                else
                                {
                                    _idStr += BY_GlobalData.club_Self.homeboys[_index].userID;
                                }
                            }
                            SendMsg_GetMemberExtendList(_idStr);
                        }
                    }

                    break;
                // Basic records carry no nickname or head; those arrive with the extended list
                // requested at the end of this case.
                case (int)MessageDefineLB.ProtocolClient.LB_C_CIP_GET_MEMBER_BASIC_LIST:
                    {
                        if (pMsg == null || pMsg.Length <= 0)
                        {
                            // An empty payload only clears UI_GiveNew.isSending_getData and leaves
                            // the list as it was.
                            UI_GiveNew.isSending_getData = false;
                            return;
                        }
                        DataInputStream _tmpInput = new DataInputStream(pMsg, 4);
                        int _count = _tmpInput.ReadInt();
                        Faction club = Faction.CreateClub(BY_GlobalData.clubId_Self);
                        BY_GlobalData.club_Self.homeboys.Clear();

                        // Each record holds id, position, week and yesterday contribution, today's
                        // liveness and this week's liveness.
                        for (int i = 0; i < _count; i++)
                        {
                            HomeBoy homeBoy = new HomeBoy();
                            homeBoy.userID = _tmpInput.ReadInt();
                            homeBoy.position = (HomeBoy.HomeBoyPosition)_tmpInput.ReadInt();
                            homeBoy.weekContribution = _tmpInput.ReadInt();
                            homeBoy.yesterdayContribution = _tmpInput.ReadInt();
                            homeBoy.todayLiveness = _tmpInput.ReadInt();
                            homeBoy.weekLiveness = _tmpInput.ReadInt();
                            CPrint.printString("UI_FactionMember userID = "+homeBoy.userID+",position = "+homeBoy.position+",weekContribution = "+homeBoy.weekContribution+",yesterdayContribution = "+homeBoy.yesterdayContribution+",homeBoy.todayLiveness = "+homeBoy.todayLiveness+",homeBoy.weekLiveness = "+homeBoy.weekLiveness);
                            BY_GlobalData.club_Self.AddMember(homeBoy);
                        }
                        // As in the full-list reply, memberCount follows the parsed size and
                        // UI_Faction refreshes only on a change.
                        if (BY_GlobalData.club_Self.memberCount != BY_GlobalData.club_Self.homeboys.Count)
                        {
                            BY_GlobalData.club_Self.memberCount = BY_GlobalData.club_Self.homeboys.Count;
                            if (UI_Faction.self != null)
                            {
                                UI_Faction.self.RefreshClubInfo();
                            }
                        }
                        //更新到显示
                        if (self != null && self.gameObject.activeSelf)
                        {
                            self.lab_load.gameObject.SetActive(false);
                            self.RefreshClubInfo();
                        }
                        string _idStr = string.Empty;
                        // Only the first page of member ids, in position order, is joined into one
                        // comma-separated string with no trailing comma, because the request field
                        // is declared with a length of 128. Later pages are requested when paging.
                        BY_GlobalData.club_Self.homeboys.Sort(HomeBoy.CompareByPosition);
                        int _count2 = Math.Min(10, BY_GlobalData.club_Self.homeboys.Count);
                        for (int _index = 0; _index < _count2; _index++)
                        {
                            if (_index < _count2 - 1)
                            {
                                _idStr += BY_GlobalData.club_Self.homeboys[_index].userID + ",";
                            }
                            else
                            {
                                _idStr += BY_GlobalData.club_Self.homeboys[_index].userID;
                            }
                        }
                        SendMsg_GetMemberExtendList(_idStr);
                        break;
                    }
                // Updates existing entries only. Each returned id is matched against homeboys by
                // userID, and the matching entry reads nickname (32 length), sex, lv, head URL,
                // login time and VIP level. Here sex comes before lv, the reverse of the full-list
                // record.
                case (int)MessageDefineLB.ProtocolClient.LB_C_CIP_GET_MEMBER_EXTEND_LIST:
                    {
                        if (pMsg == null || pMsg.Length <= 0)
                        {
                            UI_GiveNew.isSending_getData = false;
                            return;
                        }
                        DataInputStream _tmpInput = new DataInputStream(pMsg, 4);
                        int _count = _tmpInput.ReadInt();
                        CPrint.printString("mCount=" + _count);
                        for (int _index = 0; _index < _count; _index++)
                        {
                            // With several ids the reply lists one such record per id, read in
                            // turn.
                            int _id = _tmpInput.ReadInt();
                            for (int _index2 = 0; _index2 < BY_GlobalData.club_Self.homeboys.Count; _index2++)
                            {
                                HomeBoy _hb = BY_GlobalData.club_Self.homeboys[_index2];
                                if (_id == _hb.userID)
                                {
                                    _hb.nickName = _tmpInput.ReadString(32);
                                    _hb.nickName = GlobalVO.MaskWordNew.MaskWork(_hb.nickName);
                                    _hb.sex = _tmpInput.ReadInt();
                                    _hb.lv = _tmpInput.ReadInt();
                                    _hb.headIconUrl = _tmpInput.ReadString(256);
                                    _hb.loginTime = Sdk.Tools.str2Long(_tmpInput.ReadString(16));
                                    _hb.lv_vip = _tmpInput.ReadInt();
                                }
                            }
                        }

                        // UI_GiveNew and the rank panel take precedence, as in the full-list
                        // reply, and UI_GiveNew's pending flag is also cleared.
                        if (UI_GiveNew.self != null && UI_GiveNew.self.gameObject && UI_GiveNew.self.gameObject.activeSelf)
                        {
                            UI_GiveNew.self.CallBack_Send(0, 2);
                            UI_GiveNew.isSending_getData = false;
                            return;
                        }
                        if (UI_FactionRankGS.self != null && UI_FactionRankGS.self.gameObject.activeSelf)
                        {
                            UI_FactionRankGS.self.RefreshList();
                            return;
                        }
                        if (UI_Faction.self != null)
                        {
                            if (UI_Faction.self.memberName == null)
                            {
                                UI_Faction.self.memberName = new List<string>();
                            }
                            UI_Faction.self.memberName.Clear();
                            for (int ct = 0; ct < BY_GlobalData.club_Self.homeboys.Count; ct++)
                            {
                                if (BY_GlobalData.club_Self.readPacketRecordArr != null)
                                {
                                    for (int t = 0; t < BY_GlobalData.club_Self.readPacketRecordArr.Count; t++)
                                    {
                                        if (BY_GlobalData.club_Self.homeboys[ct].userID == BY_GlobalData.club_Self.readPacketRecordArr[t].userID)
                                        {
                                            BY_GlobalData.club_Self.homeboys[ct].redPacketAwardMoney = BY_GlobalData.club_Self.readPacketRecordArr[t].money;
                                            break;
                                        }
                                    }
                                }
                            }
                            // Only the first reply after ShowUI sorts by red count and picks
                            // names. On later page replies memberName stays empty after the Clear
                            // above, so the branch below hides btn_Running.
                            if (sendGetMemberNum == 0)
                            {
                                BY_GlobalData.club_Self.homeboys.Sort(HomeBoy.CompareByRedCount);
                                for (int ct = 0; ct < BY_GlobalData.club_Self.homeboys.Count; ct++)
                                {
                                    if (ct < 3)
                                    {
                                        if (BY_GlobalData.club_Self.homeboys[ct].redPacketAwardMoney > 0)
                                        {
                                            UI_Faction.self.memberName.Add(BY_GlobalData.club_Self.homeboys[ct].nickName);
                                        }
                                    }
                                }
                            }
                            if (UI_Faction.self.memberName.Count > 0)
                            {
                                UI_Faction.self.btn_Running.gameObject.SetActive(true);
                                UILabel lab_Running = UI_Faction.self.btn_Running.transform.FindChild("Label").GetComponent<UILabel>();
                                string _aFLI2 = string.Empty;
                                if (UI_Faction.self.memberName.Count == 1)
                                {
                                    _aFLI2 = "[fff00f]" + TextLib.GetText("alert_558") + "[ffffff]  " + UI_Faction.self.memberName[0];
                                }
                                else if (UI_Faction.self.memberName.Count == 2)
                                {
                                    _aFLI2 = "[fff00f]" + TextLib.GetText("alert_558") + "[ffffff]  " + UI_Faction.self.memberName[0] + "   [fff00f]" + TextLib.GetText("alert_559") + "   [ffffff]" + UI_Faction.self.memberName[1];
                                }
                                else
                                {
                                    _aFLI2 = "[fff00f]" + TextLib.GetText("alert_558") + "[ffffff]  " + UI_Faction.self.memberName[0] + "   [fff00f]" + TextLib.GetText("alert_559") + "  [ffffff]" + UI_Faction.self.memberName[1] + "   [fff00f]" + TextLib.GetText("alert_560") + "   [ffffff]" + UI_Faction.self.memberName[2];
                                }
                                if (UI_Faction.self.runningPackLlightInfoArr.Count > 0)
                                {
                                    UI_Faction.self.runningPackLlightInfoArr.Clear();
                                }
                                UI_Faction.self.runningPackLlightInfoArr.Add(_aFLI2);
                                UI_Faction.self.StartRunningPackLlight();
                            }
                            else
                            {
                                UI_Faction.self.btn_Running.gameObject.SetActive(false);
                            }
                            // Clears UI_Faction's send flag and counts this reply.
                            UI_Faction.isSending = false;
                            sendGetMemberNum++;
                            CPrint.printString("UI_FactionMember sendGetMemberNum = " + sendGetMemberNum);

                            //更新到显示
                            if (self != null && self.gameObject.activeSelf)
                            {
                                // The red-count sort on the first reply reorders homeboys, so
                                // position order is restored before rows are built. This keeps
                                // page indices matching the id string that was sent; later replies
                                // skip that sort and need no re-sort.
                                if (sendGetMemberNum == 1)
                                {
                                    BY_GlobalData.club_Self.homeboys.Sort(HomeBoy.CompareByPosition);
                                }
                                self.InitMemberList();
                            }
                        }
                    }
                    break;
                // Relies on go_btn and member from the btn_adjust click. The position flips
                // between Type_Common and Type_vice, the row label is updated, and then the list
                // is re-sorted and redrawn from page one.
                case (int)MessageDefineLB.ProtocolClient.LB_C_CIP_ADJUST_MEMBER:
                    {
                        UILabel _lab = go_btn.transform.FindChild("lab_position").GetComponent<UILabel>();
                        if (member.position == HomeBoy.HomeBoyPosition.Type_Common)
                        {
                            member.position = HomeBoy.HomeBoyPosition.Type_vice;
                            _lab.text = TextLib.GetText("alert_399");//"副会长";
                        }
                        else if (member.position == HomeBoy.HomeBoyPosition.Type_vice)
                        {
                            member.position = HomeBoy.HomeBoyPosition.Type_Common;
                            _lab.text = TextLib.GetText("alert_400");//"普通会员";
                        }
                        BY_GlobalData.club_Self.homeboys.Sort(HomeBoy.CompareByPosition);
                        loadTime = 0;
                        self.lab_CurPage.text = "" + (loadTime + 1);
                        self.InitMemberList();
                        break;
                    }
                // Removes every ticked id from the club and lowers memberCount by the number
                // ticked. It then clears the selection and rebuilds page one in the current mode.
                case (int)MessageDefineLB.ProtocolClient.LB_C_CIP_REMOVE_MEMBER_REQUEST:
                    {
                        //移除公会成员
                        for (int _index2 = 0; _index2 < removeIDArr.Count; _index2++)
                        {
                            BY_GlobalData.club_Self.RemoveMember(removeIDArr[_index2]);
                        }
                        BY_GlobalData.club_Self.memberCount -= removeIDArr.Count;
                        UI_Faction.self.RefreshClubInfo();
                        removeIDArr.Clear();
                        Sdk.Tools.DestroyChild(self.table_Member.transform);
                        loadTime = 0;
                        self.RefreshClubInfo();
                        self.InitMemberList();
                        break;
                    }
                case (int)MessageDefineLB.ProtocolClient.LB_C_CIP_EXIT:
                    {
                        // Resets the local club state, returns to the lobby, stops the running
                        // light, closes this panel and hides UI_Faction.
                        UI_Lb_Bottom.self.SetFactionRedPocket(false);
                        UI_Lb_Bottom.self.SetFactionApplyTag(false);
                        BY_GlobalData.isAddClub = false;
                        BY_GlobalData.clubMoney = 0;
                        BY_GlobalData.clubPosition_self = 0;
                        self.ExitClubUI();
                        UI_Faction.self.runningPackLlightInfoArr.Clear();
                        UI_Faction.self.CancleRunning();
                        self.PlayUIOpenVClose(1, "Close");
                        UI_Faction.closeUITime = BY_GlobalData.GetServerTime();
                        // Reports how long the club screen was open. The difference in server
                        // times is cast to int and then divided by 1000 with integer division, so
                        // 65400 gives 65.
                        UI_Faction.SendMsg_OpenUI((int)(UI_Faction.closeUITime - UI_Faction.openUITime) / 1000);//退出公会
                        // sendGetMemberNum restarts so that the next opening treats its first
                        // extended reply as the first.
                        sendGetMemberNum = 0;
                        UI_Faction.self.gameObject.SetActive(false);
                        BY_LbTipsPanel.self.DisplayMainTips(TextLib.GetText("alert_604"));
                        BY_AlertPanel.m_instance.isInClubUI = false;

                        // Drops the current club chat partner and lowers the join-club task count
                        // by one.
                        UI_FactionChat.curCFriend = null;

                        //任务轨迹
                        Task.AddTaskTimes(Task.T_NA_JoinFation, -1);
                        break;
                    }
                case (int)MessageDefineLB.ProtocolClient.LB_C_CIP_INVITE:
                    // An invite reply only shows the alert_384 tip.
                    BY_LbTipsPanel.self.DisplayMainTips(TextLib.GetText("alert_384"));//发送邀请信息成功
                    break;
                case (int)MessageDefineLB.ProtocolClient.LB_C_CIP_CHANGE:
                    {
                        // Takes the new notice from noticeInput before clearing it. The sent text
                        // is not kept anywhere else, so this order matters.
                        BY_GlobalData.club_Self.inNote = self.noticeInput.value;
                        self.panel_Resive.gameObject.gameObject.SetActive(false);
                        self.noticeInput.value = string.Empty;
                        self.RefreshClubInfo();

                        break;
                    }
            }
        }
        #endregion
    }
}
