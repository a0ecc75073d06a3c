/*
 * Runs a four-slot overlay for a table game. For each display position it switches the empty-slot
 * picture, the broke marker, the skill and lottery effects, the chat bubble and the bet-score
 * label. For the local player it also handles the bet up/down buttons, the relief countdown
 * button, the operate-button popup and the horn cooldown. Start puts the inspector-assigned
 * sprites into index-ordered arrays and clones PlayerInfoPanel four times, and Init then shows the
 * panel and starts a 15-second slot resync. Table events come in through AddPlayer, RemovePlayer,
 * ShowChat, SetLotteryStatus, ShowSkillLab and OnChangeBet, which turn a table seat index into a
 * display index through m_playerDisPos. Update ages chat bubbles, retires finished effects and
 * closes popups when a press lands outside them, with most data read from the shared GDUtil
 * player, table and params objects.
 */
using UnityEngine;
using PokerUtil;
using PokerCommon.Music;
using PokerCommon.Util;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.UITool;
using Happy_BuYu.Lobby;
using System.Collections.Generic;
using Happy_BuYu.GrandPrix;

namespace Happy_BuYu.Game
{
    public class BY_PlaneInfoPanel : BY_BasePanel
    {
        private const string TAG = "BY_PlaneInfoPanel ";

        public static BY_PlaneInfoPanel instance;
        public UISprite weizhi1_spr;
        public UISprite weizhi2_spr;
        public UISprite weizhi3_spr;
        public UISprite weizhi4_spr;
        /// <summary>
        /// Position sprites ordered by display index 0 to 3, filled in Start. AdjustWeizhi may move
        /// them on screen, but the list index is always what the rest of the class treats as the
        /// display position.
        /// </summary>
        public List<UISprite> m_weizhi = new List<UISprite>();
        /// <summary>
        /// Buttons found under each position sprite as btn_addFriend_1 to btn_addFriend_4 and
        /// hidden in Start; OnClick answers a click on one with the alert_161 tip only.
        /// </summary>
        public List<UIButton> m_wezhi_btnList = new List<UIButton>();
        public UISprite bg1_spr;
        public UISprite bg2_spr;
        public UISprite bg3_spr;
        public UISprite bg4_spr;
        /// <summary>
        /// Backgrounds enabled and disabled together with the position sprites in ShowWeiZhi,
        /// indexed the same way.
        /// </summary>
        List<UISprite> m_bg = new List<UISprite>();
        /// <summary>
        /// Alpha tweens of the four position sprites, in m_weizhi order; Init replays them from the
        /// start.
        /// </summary>
        List<TweenAlpha> m_tweenAlpha = new List<TweenAlpha>();

        /// <summary>
        /// Maps a table seat index (the array index) to the seat's display position (the value),
        /// with -1 for an empty seat. AddPlayer sets an entry and RemovePlayer resets it, and the
        /// chat, lottery and score methods reach their display arrays through this map.
        /// </summary>
        int[] m_playerDisPos = new int[] { -1, -1, -1, -1 };
        /// <summary>
        /// Display position whose info popup is open, or -1. CloseDetailSprite does nothing on -1,
        /// and ShowPlayerInfo uses it to skip reopening the popup that is already shown.
        /// </summary>
        int m_iCurDisPlayInfoPos = -1;

        /// <summary>
        /// Live turntable effects; Update advances each one every frame and drops it once bEnd
        /// reports true.
        /// </summary>
        List<PlayZhangPan> m_lisZhangPan = new List<PlayZhangPan>();
        /// <summary>
        /// Skill effect sprites by display index. AdjustWeizhi can reassign which inspector sprite
        /// sits at which index instead of moving them.
        /// </summary>
        UISprite[] m_effSkill = new UISprite[4];
        public UISprite eff_skill_spr_0;
        public UISprite eff_skill_spr_1;
        public UISprite eff_skill_spr_2;
        public UISprite eff_skill_spr_3;
        /// <summary>
        /// Static copy of the four position sprites' local positions, rewritten by SetIPadPos and
        /// AdjustWeizhi after they move the sprites.
        /// </summary>
        public static Vector3[] m_arrChangeGunPos = new Vector3[4];
        /// <summary>
        /// Static set of user ids that CheckIsAddFriendAndShowAlert treats as already requested,
        /// giving result 2.
        /// </summary>
        public static List<int> haveAddFriendIdList = new List<int>();

        /// <summary>
        /// Broke markers by display index; their activeSelf is the visible broke state that
        /// ShowPoCan, OnPoCan, HidePoCan and HandleClickGun test.
        /// </summary>
        UISprite[] m_pochan = new UISprite[4];
        TweenScale[] m_pochanScale = new TweenScale[4];
        public UISprite pochan_spr_0;
        public UISprite pochan_spr_1;
        public UISprite pochan_spr_2;
        public UISprite pochan_spr_3;

        public UISprite lottery_spr_0;
        public UISprite lottery_spr_1;
        public UISprite lottery_spr_2;
        public UISprite lottery_spr_3;

        public UISprite chat_spr_0;
        public UISprite chat_spr_1;
        public UISprite chat_spr_2;
        public UISprite chat_spr_3;
        public UILabel chat_lab_0;
        public UILabel chat_lab_1;
        public UILabel chat_lab_2;
        public UILabel chat_lab_3;

        public UIButton add_btn;
        public UIButton minus_btn;
        public GameObject arrow_spr;

        public UISprite lock_spr;
        /// <summary>
        /// Lock sprite spots: [0] for display positions 0 and 2, [1] for 1 and 3, chosen in
        /// OnChangeBet. SetIPadPos rebuilds both with y lowered by BY_GlobalData.ipadY_half_off.
        /// </summary>
        Vector3[] m_vLockSpr = new Vector3[] { new Vector3(-298f, -298f, 0f), new Vector3(302f, -298f, 0f) };

        GameObject m_eff_gold;
        TweenPosition m_gold_tweenPos;
        TweenAlpha m_glow_tweenAlpha;
        /// <summary>
        /// Seconds left before relief can be claimed. ShowPoCan sets it, ReliefTimeCountdown lowers
        /// it once a second, and HandleJiuJi and GetIsReadyGetRelief need it at 0 or below.
        /// </summary>
        int m_reliefTimeCountDown = 0;

        /// <summary>
        /// When true, ShowArrowTip does nothing. Init clears it, and AdjustWeizhi (for newcomers)
        /// and HideArrowSpr (after its repeat limit) set it.
        /// </summary>
        bool m_bAlreadyShowArrowTip = false;
        /// <summary>
        /// Set by OnPoCan one second after the local broke marker appears and cleared by
        /// HidePoCan(); other code reads it through GetIsInPoCan.
        /// </summary>
        bool m_bIsInStatusPoCan = false;

        /// <summary>
        /// Popup found by name in Start and toggled by HandleClickGun and HideOperateButton. Update
        /// treats presses on changeGun_btn, chat_btn, shootAuto_btn or horn_btn as inside it.
        /// </summary>
        GameObject operate_button_obj;
        public UIButton changeGun_btn;
        public UIButton chat_btn;
        public UIButton shootAuto_btn;
        public UISprite shootAuto_spr;
        TweenScale m_buttonShowTween;

        GameObject[] m_eff_lottery = new GameObject[4];
        /// <summary>
        /// Requested lottery state per display index. While it is false, Update deactivates the
        /// effect only once its Animation stops, so the exit clip can finish first.
        /// </summary>
        bool[] m_bIsInLottery = new bool[4];
 
        UISprite[] m_chatSpr = new UISprite[4];
        UILabel[] m_chatLab = new UILabel[4];
        /// <summary>
        /// Frames each chat bubble has been visible. Update hides a bubble after 200 frames, so how
        /// long it stays depends on frame rate, about 3.3 seconds at 60 fps.
        /// </summary>
        int[] m_iChatShowTime = new int[4];

        UILabel[] m_gunScoreLab = new UILabel[4];
        /// <summary>
        /// Bet-score backgrounds, found in Start as gun_score_bg_spr_0 to _3, each holding its
        /// gun_score_lab_N label.
        /// </summary>
        UISprite[] m_gunScoreBgSpr = new UISprite[4];

        public UIButton jiuJiBtn;
        public UILabel jiuJiLab;
        public UILabel lab_jiuJiOnclick;

        public UIPanel PlayerInfoPanel;
        /// <summary>
        /// Four clones of PlayerInfoPanel made in Start. ShowPlayerInfo indexes them by the seat
        /// index it is given.
        /// </summary>
        public GameObject[] PlayerInfoPanelArr;
        /// <summary>
        /// Seat index of the last player whose popup was opened. The add-friend and head clicks in
        /// OnClick act on this seat.
        /// </summary>
        public int remember_showPlayerInfoIndex = 0;

        bool m_bIsInMatchRoom = false;

        public UIButton horn_btn;
        public UISprite horn_mask_spr;
        BoxCollider horn_btn_collider;
        /// <summary>
        /// Ticks since RestCDTime. UpdateCD adds one every 0.05 s and re-enables the horn at 400,
        /// about 20 seconds.
        /// </summary>
        int m_iHornCD = 0;

        GameObject zhuangPan;
        GameObject zhuangPanSelf;

        /// <summary>
        /// Marker toggled by AlertGun_AtLockFish and positioned by AdjustWeizhi.
        /// </summary>
        GameObject tm_AlertGun = null;

        /// <summary>
        /// Alpha tweens of the four info clones, fetched in Start in PlayerInfoPanelArr order.
        /// </summary>
        TweenAlpha[] m_playerInfoAlphaArr;

        /// <summary>
        /// Cached local player, set in Start and fetched again when null by HideArrowSpr,
        /// AlertGun_AtLockFish and IsPausePropCdTime. Several methods declare a local of the same
        /// name that hides it.
        /// </summary>
        BY_GamePlayerNode player;

        /// <summary>
        /// How far SetIPadPos moved add_btn vertically; ShowArrowTip lowers the arrow by the same
        /// amount.
        /// </summary>
        float add_btn_move_dis_abs_Y = 0f;

        /// <summary>
        /// Read by CheckIsAddFriendAndShowAlert for the message key of its tips.
        /// </summary>
        BY_GameGlobalParam globalParam_new;

        /// <summary>
        /// Reassigned by ShowPlayerInfo to the button inside the clone just shown, so OnClick
        /// compares clicks against the latest popup.
        /// </summary>
        public UIButton btn_addFriend_playInfo;
        /// <summary>
        /// Also reassigned by ShowPlayerInfo, to the head background of the latest popup.
        /// </summary>
        public UISprite head_sprBg;

        /// <summary>
        /// These sprites and the label below get their pictures and text from LabReadMoreFormLib.
        /// </summary>
        public UISprite spr_hp_operate_libpic;
        public UISprite spr_lt_operate_libpic;
        public UISprite spr_horn_operate_libpic;
        public UISprite spr_zdkp_operate_libpic;
        public UILabel lab_alertGun_libtext;
        public UISprite choujiangzhong_zi_0_libpic;
        public UISprite choujiangzhong_zi_1_libpic;
        public UISprite choujiangzhong_zi_2_libpic;
        public UISprite choujiangzhong_zi_3_libpic;
        public UISprite arrow_spr_zi;

        /// <summary>
        /// Shifts every direct child through GameTools.SetIPadPosY, then refreshes the cached
        /// layout values that depend on those positions. If it runs before Start fills m_weizhi,
        /// the refresh loop has nothing to copy.
        /// </summary>
        public void SetIPadPos()
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                Transform tran = this.transform.GetChild(i);
                if (tran.name.Equals("add_btn"))
                {
                    // Reading y before and after the shift gives the distance moved. For example,
                    // -300 before and -340 after stores 40.
                    add_btn_move_dis_abs_Y = tran.localPosition.y;
                    GameTools.SetIPadPosY(tran, 0f, 0);
                    add_btn_move_dis_abs_Y = System.Math.Abs(tran.localPosition.y - add_btn_move_dis_abs_Y);
                }
                else
                {
                    GameTools.SetIPadPosY(tran, 0f, 0);
                }
            }

            //刷新数据
            for (int i = 0; i < m_weizhi.Count; i++)
            {
                // The position sprites are direct children that were just shifted, so the static
                // copy is taken again here.
                m_arrChangeGunPos[i] = m_weizhi[i].transform.localPosition;
            }
            // Same two lock spots as the field initializer, lowered by half of the iPad offset.
            m_vLockSpr = new Vector3[] { new Vector3(-298f, -298f - BY_GlobalData.ipadY_half_off, 0f), new Vector3(302f, -298f - BY_GlobalData.ipadY_half_off, 0f) };
            
        }
        /// <summary>
        /// Sets up the panel once. Must run before Init and the table callbacks, because those
        /// index the arrays and lists filled here.
        /// </summary>
        public override void Start()
        {
            base.Start();
            // The panel stays hidden until Init activates it.
            gameObject.SetActive(false);
            // HideArrowSpr below increments this counter, so Start's call already counts as the
            // first hide.
            arrow_spr_showTime = 0;
            player = GDUtil.myPlay as BY_GamePlayerNode;
            // Replaces the inspector value with the child found by name; LabReadMoreFormLib at the
            // end reads it.
            arrow_spr = transform.FindChild("arrow_spr").gameObject;

            GameTools.SetPicUISprite(weizhi1_spr, "by_fight_wait", false);
            GameTools.SetPicUISprite(weizhi2_spr, "by_fight_wait", false);
            GameTools.SetPicUISprite(weizhi3_spr, "by_fight_wait", false);
            GameTools.SetPicUISprite(weizhi4_spr, "by_fight_wait", false);
            m_weizhi.Add(weizhi1_spr);
            m_weizhi.Add(weizhi2_spr);
            m_weizhi.Add(weizhi3_spr);
            m_weizhi.Add(weizhi4_spr);
            m_wezhi_btnList = new List<UIButton>();
            globalParam_new = GDUtil.globalParams as Happy_BuYu.Game.BY_GameGlobalParam;
            for (int i = 0; i < m_weizhi.Count; i++)
            {
                // The child name is 1-based, so index 0 looks for btn_addFriend_1. If the child is
                // missing, Find returns null and GetComponent throws.
                UIButton weizhi_btn = m_weizhi[i].transform.FindChild("btn_addFriend_" + (i + 1)).GetComponent<UIButton>();
                AddClick(weizhi_btn.gameObject);
                m_wezhi_btnList.Add(weizhi_btn);
                weizhi_btn.gameObject.SetActive(false);
                m_weizhi[i].enabled = true;
            }

            m_effSkill[0] = eff_skill_spr_0;
            m_effSkill[1] = eff_skill_spr_1;
            m_effSkill[2] = eff_skill_spr_2;
            m_effSkill[3] = eff_skill_spr_3;

            m_pochan[0] = pochan_spr_0;
            m_pochan[1] = pochan_spr_1;
            m_pochan[2] = pochan_spr_2;
            m_pochan[3] = pochan_spr_3;

            m_chatSpr[0] = chat_spr_0;
            m_chatSpr[1] = chat_spr_1;
            m_chatSpr[2] = chat_spr_2;
            m_chatSpr[3] = chat_spr_3;

            // Bubble height is fixed at 50; ShowChat sets the width for each message.
            for (int i = 0; i < m_chatSpr.Length; i++)
            {
                m_chatSpr[i].height = 50;
            }

            m_chatLab[0] = chat_lab_0;
            m_chatLab[1] = chat_lab_1;
            m_chatLab[2] = chat_lab_2;
            m_chatLab[3] = chat_lab_3;

            // With the counter at 0 this makes it 1, and if the local bet cap is 50 or less it
            // schedules ShowArrowTip in 20 seconds.
            HideArrowSpr();

            // Each clone copies the template's parent, position and scale, so all four start over
            // the template; ShowPlayerInfo moves the one it shows.
            PlayerInfoPanelArr = new GameObject[4];
            m_playerInfoAlphaArr = new TweenAlpha[4];
            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
            {
                PlayerInfoPanelArr[i] = Instantiate(PlayerInfoPanel.gameObject);
                PlayerInfoPanelArr[i].transform.parent = PlayerInfoPanel.transform.parent;
                PlayerInfoPanelArr[i].transform.localPosition = PlayerInfoPanel.transform.localPosition;
                PlayerInfoPanelArr[i].transform.localScale = PlayerInfoPanel.transform.localScale;
                m_playerInfoAlphaArr[i] = PlayerInfoPanelArr[i].GetComponent<TweenAlpha>();
                PlayerInfoPanelArr[i].gameObject.SetActive(false);
            }

            // Only the clones are ever shown, so the template is hidden for good.
            PlayerInfoPanel.gameObject.SetActive(false);
            zhuangPan = TransforUtil.GetBone("eff_BJ_zhuanpan", transform).gameObject;
            zhuangPanSelf = TransforUtil.GetBone("eff_BJ_zhuanpanSelf", transform).gameObject;

            Delay delay = zhuangPan.GetComponent<Delay>();
            Delay delayS = zhuangPan.GetComponent<Delay>();
            if (delay == null)
            {
                delay = zhuangPan.AddComponent<Delay>();
                delay.delayTime = 0.3f;
            }
            if (delayS == null)
            {
                delayS = zhuangPanSelf.AddComponent<Delay>();
                delayS.delayTime = 0.3f;
            }
            // Both turntable effect objects stay hidden until the turntable code turns them on.
            zhuangPan.SetActive(false);
            zhuangPanSelf.SetActive(false);

            // The gold effect and its tween start once the relief countdown reaches zero; the glow
            // tween is for ShowJiujiGlowEff.
            m_eff_gold = TransforUtil.GetBone("eff_gold", jiuJiBtn.transform).gameObject;
            m_gold_tweenPos = TransforUtil.GetBone("jiuJi_Gold_spr", jiuJiBtn.transform).gameObject.GetComponent<TweenPosition>();
            m_glow_tweenAlpha = TransforUtil.GetBone("jiuJi_glow_tex", jiuJiBtn.transform).gameObject.GetComponent<TweenAlpha>();
            m_glow_tweenAlpha.gameObject.SetActive(false);

            m_bg.Add(bg1_spr);
            m_bg.Add(bg2_spr);
            m_bg.Add(bg3_spr);
            m_bg.Add(bg4_spr);

            operate_button_obj = TransforUtil.GetBone("operate_button_obj", transform).gameObject;
            operate_button_obj.SetActive(false);
            m_buttonShowTween = operate_button_obj.GetComponent<TweenScale>();
            // ShowWeiZhi(i, true) touches m_bg[i] and PlayerInfoPanelArr[i], so both must already
            // exist when this loop runs, and they do.
            for (int i = 0; i < 4; i++)
            {
                m_weizhi[i].gameObject.SetActive(true);
                ShowWeiZhi(i, true);
                m_tweenAlpha.Add(m_weizhi[i].gameObject.GetComponent<TweenAlpha>());

                m_effSkill[i].gameObject.SetActive(false);

                m_pochanScale[i] = m_pochan[i].gameObject.GetComponent<TweenScale>();
                m_pochan[i].gameObject.SetActive(false);

                m_eff_lottery[i] = TransforUtil.GetBone("eff_cjz_" + i, transform).gameObject;
                m_eff_lottery[i].SetActive(false);

                m_chatSpr[i].gameObject.SetActive(false);

                // Found by name with the 0-based index, for example gun_score_bg_spr_0 holding
                // gun_score_lab_0.
                m_gunScoreBgSpr[i] = transform.Find("gun_score_bg_spr_" + i).gameObject.GetComponent<UISprite>();
                m_gunScoreLab[i] = m_gunScoreBgSpr[i].transform.Find("gun_score_lab_" + i).gameObject.GetComponent<UILabel>();
                m_gunScoreBgSpr[i].gameObject.SetActive(false);
            }

            add_btn.gameObject.SetActive(false);
            minus_btn.gameObject.SetActive(false);
            lock_spr.gameObject.SetActive(false);
            jiuJiBtn.gameObject.SetActive(false);

            UI_BrokeAlert.HideUI_Obj();

            horn_btn_collider = horn_btn.gameObject.GetComponent<BoxCollider>();

            tm_AlertGun = transform.Find("tm_AlertGun").gameObject;
            tm_AlertGun.SetActive(false);
            // Reads arrow_spr, which is why it comes after the lookup near the top.
            LabReadMoreFormLib();
        }

        /// <summary>
        /// Activates the panel for a new session and resets the tip and broke flags. It uses
        /// m_tweenAlpha, so it must follow Start.
        /// </summary>
        public void Init()
        {
            this.horn_mask_spr.gameObject.SetActive(false);
            gameObject.SetActive(true);

            m_bAlreadyShowArrowTip = false;
            m_bIsInStatusPoCan = false;

            for (int i = 0; i < 4; i++)
            {
                // Playing, rewinding and playing again restarts each tween from its first frame
                // even if it already finished.
                m_tweenAlpha[i].PlayForward();
                m_tweenAlpha[i].ResetToBeginning();
                m_tweenAlpha[i].PlayForward();
            }

            // Cancelling first stops repeated Init calls from stacking several repeating checks;
            // the first check runs at once.
            CancelInvoke("CheckWeiZhi");
            InvokeRepeating("CheckWeiZhi", 0f, 15f);
        }

        /// <summary>
        /// 比赛房做的特殊处理
        /// </summary>
        public void MatchAdjust()
        {
            m_bIsInMatchRoom = true;
        }
                
        /// <summary>
        /// 比赛时调整座位
        /// </summary>
        public void AdjustWeizhi()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            if (player.m_iDisplayPos == 2 || player.m_iDisplayPos == 3)
            {
                //最上面两个位置顺序对调
                Vector3 pos = weizhi1_spr.transform.localPosition;
                Vector3 pos2 = weizhi2_spr.transform.localPosition;
                Vector3 pos3 = weizhi3_spr.transform.localPosition;
                Vector3 pos4 = weizhi4_spr.transform.localPosition;

                // Slot 0 takes slot 2's old spot and slot 2 takes slot 0's, with 1 and 3 likewise.
                weizhi1_spr.transform.localPosition = pos3;
                weizhi2_spr.transform.localPosition = pos4;
                weizhi3_spr.transform.localPosition = pos;
                weizhi4_spr.transform.localPosition = pos2;

                //技能特效
                m_effSkill[0] = eff_skill_spr_2;
                m_effSkill[1] = eff_skill_spr_3;
                m_effSkill[2] = eff_skill_spr_0;
                m_effSkill[3] = eff_skill_spr_1;

                //破产特效
                pos = pochan_spr_0.transform.localPosition;
                pos2 = pochan_spr_1.transform.localPosition;
                pos3 = pochan_spr_2.transform.localPosition;
                pos4 = pochan_spr_3.transform.localPosition;

                // Broke markers keep their array order and are moved instead, following the same
                // 0-2 and 1-3 swap.
                pochan_spr_0.transform.localPosition = pos3;
                pochan_spr_1.transform.localPosition = pos4;
                pochan_spr_2.transform.localPosition = pos;
                pochan_spr_3.transform.localPosition = pos2;

                //奖券特效
                Vector3 pos_eff1 = m_eff_lottery[0].transform.localPosition;
                Vector3 pos_eff2 = m_eff_lottery[1].transform.localPosition;
                Vector3 pos_eff3 = m_eff_lottery[2].transform.localPosition;
                Vector3 pos_eff4 = m_eff_lottery[3].transform.localPosition;

                m_eff_lottery[0].transform.localPosition = pos_eff3;
                m_eff_lottery[1].transform.localPosition = pos_eff4;
                m_eff_lottery[2].transform.localPosition = pos_eff1;
                m_eff_lottery[3].transform.localPosition = pos_eff2;

                //文字
                m_chatSpr[0] = chat_spr_2;
                m_chatSpr[1] = chat_spr_3;
                m_chatSpr[2] = chat_spr_0;
                m_chatSpr[3] = chat_spr_1;

                m_chatLab[0] = chat_lab_2;
                m_chatLab[1] = chat_lab_3;
                m_chatLab[2] = chat_lab_0;
                m_chatLab[3] = chat_lab_1;

                //分数
                pos = m_gunScoreBgSpr[0].transform.localPosition;
                pos2 = m_gunScoreBgSpr[1].transform.localPosition;
                pos3 = m_gunScoreBgSpr[2].transform.localPosition;
                pos4 = m_gunScoreBgSpr[3].transform.localPosition;

                m_gunScoreBgSpr[0].transform.localPosition = pos3;
                m_gunScoreBgSpr[1].transform.localPosition = pos4;
                m_gunScoreBgSpr[2].transform.localPosition = pos;
                m_gunScoreBgSpr[3].transform.localPosition = pos2;
            }

            // Each turntable anchor is 146 units from its slot toward the vertical center. A slot
            // at y -250 gives -104, and one at y 250 gives 104.
            Vector3[] poslist = new Vector3[4];
            for (int i = 0; i < 4; i++)
            {
                Vector3 temp = m_weizhi[i].gameObject.transform.localPosition;
                if (temp.y < 0)
                {
                    temp += new Vector3(0, 146, 0);
                }
                else
                {
                    temp -= new Vector3(0, 146, 0);
                }
                poslist[i] = temp;
            }

            // The anchors are passed in display-index order, matching the display positions that
            // ShowZhuanPan gives PlayZhangPan.
            PlayZhangPan.Init(zhuangPan, zhuangPanSelf, poslist);

            for (int i = 0; i < m_weizhi.Count; i++)
            {
                m_arrChangeGunPos[i] = m_weizhi[i].transform.localPosition;
            }

            // Display positions 1 and 3 sit on the right, so these controls move to fixed
            // right-side x values and keep their y and z.
            if (player.m_iDisplayPos == 1 || player.m_iDisplayPos == 3)
            {
                //右侧位置的按钮
                Vector3 cur_pos = Vector3.zero;

                cur_pos = jiuJiBtn.transform.localPosition;
                jiuJiBtn.transform.localPosition = new Vector3(233f, cur_pos.y, cur_pos.z);

                cur_pos = operate_button_obj.transform.localPosition;
                operate_button_obj.transform.localPosition = new Vector3(208f, cur_pos.y, cur_pos.z);

                cur_pos = shootAuto_spr.transform.localPosition;
                shootAuto_spr.transform.localPosition = new Vector3(208f, cur_pos.y, cur_pos.z);
            }
            // The lock alert follows the operate popup's x, whichever side that ended up on.
            tm_AlertGun.transform.localPosition = new Vector3(operate_button_obj.transform.localPosition.x, -165f, 0f);

            // Auto fire is turned off in both branches; only for newcomers is the arrow tip also
            // switched off.
            if (BY_GlobalData.g_bIsNewer)
            {
                m_bAlreadyShowArrowTip = true;
                StopAutoFire();
            }
            else
            {
                StopAutoFire();//操作面板自动炮状态恢复
            }
        }

        /// <summary>
        /// 主角或其他玩家出现
        /// </summary>
        /// <param name="iPos"></param>
        public void AddPlayer(int iPos)
        {
                BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers[iPos] as BY_GamePlayerNode;
                m_playerDisPos[iPos] = player.m_iDisplayPos;

                // false hides the empty-slot picture and background at this display position.
                ShowWeiZhi(m_playerDisPos[iPos], false);

                SetLotteryStatus(iPos, false);

                m_chatSpr[m_playerDisPos[iPos]].gameObject.SetActive(false);

                m_gunScoreBgSpr[m_playerDisPos[iPos]].gameObject.SetActive(true);
                // The label shows the seat's current bet, cast from its stored type to int.
                SetGunScore(m_playerDisPos[iPos], (int)player.m_iCurBetValue);

                // Only the local seat gets the bet buttons, placed for its side of the table.
                if (iPos == GDUtil.myPlay.m_iTableNumExtra)
                {
                    add_btn.gameObject.SetActive(true);
                    minus_btn.gameObject.SetActive(true);
                    AdjustBtn(player.m_iDisplayPos);

                    // Clearing the stored relief time makes a later broke state start a fresh
                    // countdown, because ShowPoCan reads this timestamp.
                    BY_GlobalData.ClearReliefTimestamp(player.m_iUserID);

                    if (BY_GlobalData.g_bReceiveRelief)
                    {
                        (GDUtil.myPlay as BY_GamePlayerNode).ChangeMinBet();
                    }
                }
                else if (player.m_iCurGlodNum == 0 && !(GDUtil.globalParams as BY_GameGlobalParam).m_bIsDailyRoom)
                {
                    // Other players who join with zero gold outside a daily room show the broke
                    // marker at once, without the pop-in animation.
                    ShowPoCan(player.m_iDisplayPos, false);
                }
        }

        /// <summary>
        /// Left positions (0 and 2) put add at x -139 and minus at -253; right positions put add at
        /// 266 and minus at 152. Both keep add_btn's current y and use z 20.
        /// </summary>
        private void AdjustBtn(int iDisPos)
        {
            if (iDisPos == 0 || iDisPos == 2)
            {
                add_btn.transform.localPosition = new Vector3(-139f, add_btn.transform.localPosition.y, 20f);
                minus_btn.transform.localPosition = new Vector3(-253f, add_btn.transform.localPosition.y, 20f);
            }
            else
            {
                add_btn.transform.localPosition = new Vector3(266f, add_btn.transform.localPosition.y, 20f);
                minus_btn.transform.localPosition = new Vector3(152f, add_btn.transform.localPosition.y, 20f);
            }
        }

        /// <summary>
        /// Reads m_playerDisPos before clearing it, because every step here needs the display
        /// index. For a seat already at -1, ShowWeiZhi, HidePoCan, the range check and
        /// SetLotteryStatus all skip their work.
        /// </summary>
        public void RemovePlayer(int iPos)
        {
            ShowWeiZhi(m_playerDisPos[iPos], true);
            HidePoCan(m_playerDisPos[iPos]);

            if (m_playerDisPos[iPos] >= 0 && m_playerDisPos[iPos] < 4)
            {
                m_chatSpr[m_playerDisPos[iPos]].gameObject.SetActive(false);

                m_gunScoreBgSpr[m_playerDisPos[iPos]].gameObject.SetActive(false);
            }

            // Plays the exit clip; with the lottery flag false, Update then deactivates the effect
            // once the clip ends.
            SetLotteryStatus(iPos, false);

            m_playerDisPos[iPos] = -1;

            if (iPos == GDUtil.myPlay.m_iTableNumExtra)
            {
                add_btn.gameObject.SetActive(false);
                minus_btn.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 幸运抽奖专盘啊
        /// </summary>
        /// <param name="iGoldVal"></param>
        /// <param name="iBetValue"></param>
        /// <param name="position"></param>
        /// <param name="iPos"></param>
        /// <param name="iGunBaseID">炮台ID 如果大于0 忽略金额的限制，如果为-1 表示不是从挨打获得，根据金额显示转盘</param>
        public void ShowZhuanPan(int iGoldVal, int iBetValue, Vector3 position, int iPos, int iGunBaseID ,int gunBaseFishNum =-1)
        {
            if (iGoldVal < 60 || iBetValue <= 0)
            {
                if (iGunBaseID <= 0)
                {
                    return;
                }
            }

            BY_GamePlayerNode mySelf = GDUtil.myPlay as BY_GamePlayerNode;
            bool bSelf = iPos == mySelf.m_iTableNumExtra;

            // Any turntable already running on the same side (own seat or others) is told to go
            // away, so each side has at most one live turntable in the list.
            for (int i = 0; i < m_lisZhangPan.Count; i++)
            {
                if (m_lisZhangPan[i].bSelf() == bSelf)
                {
                    m_lisZhangPan[i].DelayDestroy();
                }
            }
         
            BY_GameTableItem table = GDUtil.tableItem as BY_GameTableItem;
            // The turntable gets the winner's display position and the total gold*bet, for example
            // 80*10 = 800.
            m_lisZhangPan.Add(new PlayZhangPan((table.m_ArrSPlayers[iPos] as BY_GamePlayerNode).m_iDisplayPos, bSelf, iGoldVal * iBetValue, iGunBaseID,gunBaseFishNum));
        }

        /// <summary>
        /// 显示炮台基地刷新时提示框
        /// </summary>
        public void ShowGunBaseTip()
        {
            Invoke("GunBaseTip", 0.5f);
        }

        /// <summary>
        /// Called only by its string name through Invoke, so renaming it breaks the delayed call
        /// without a compile error.
        /// </summary>
        private void GunBaseTip()
        {
            FishSceneOpenSpecialUI.OpenUI("147", null);
        }

        /// <summary>
        /// Starts the local player's broke flow: marker, relief button, camera shake, relief
        /// countdown and the broke status one second later. It does nothing while the marker is
        /// already shown or the player still has gold.
        /// </summary>
        public void ShowPoCan()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            if (BY_OperationPanel.instance != null)
            {
                BY_OperationPanel.instance.SetBrokePropCdTime();
            }
            if (m_pochan[player.m_iDisplayPos].gameObject.activeSelf || player.m_iCurGlodNum > 0)
            {
                return;
            }

            if (UI_Lb_Bottom.self != null && UI_Lb_Bottom.self.spr_factionRedPocket_Tag.gameObject.activeSelf)
            {
                // string.Empty + 1 is the text "1", so this matches a pid of "1" or "2". In that
                // case the broke marker is skipped and, if feature 174 is open, an alert offers
                // the lobby path.
                if (BY_GlobalData.g_pid == string.Empty + 1 || BY_GlobalData.g_pid == string.Empty + 2)
                {
                    if (FunctionControl.GetFunctionIsOpen("174", false))
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_696"), string.Empty, new MessageCallBack(GoToFactionRedPoket), false, null, 0, null, 0, BY_AlertPanel.ShowType.type_Common);
                    }

                    return;
                }
            }

            ShowPoCan(player.m_iDisplayPos, true);

            jiuJiBtn.gameObject.SetActive(true);

            // The gold effect and glow are reset here; ReliefTimeCountdown turns the gold effect
            // back on when the wait ends.
            m_eff_gold.gameObject.SetActive(false);
            m_gold_tweenPos.enabled = false;

            m_glow_tweenAlpha.enabled = false;
            m_glow_tweenAlpha.gameObject.SetActive(false);

            // Loads the shake asset and plays it on the shared shaker.
            BY_PropContain.m_shake.shakeData = AssetUtil.GetAsset(0, "Game/cameraShake/shake", true) as ShakeData;
            BY_PropContain.m_shake.ImportShakeData();
            BY_PropContain.m_shake.DoShake();

            // With no reliefs left there is no countdown; the label changes and HandleJiuJi will
            // open the gold purchase UI instead.
            if (player.m_iCanReliefCount <= 0)
            {
                jiuJiLab.text = TextLib.GetText("alert_576");
                lab_jiuJiOnclick.gameObject.SetActive(false);
            }
            else
            {
                lab_jiuJiOnclick.gameObject.SetActive(true);
                // The table index grows as reliefs are used up: 4 left reads index 1, 3 left reads
                // 2, and 1 left reads 4.
                m_reliefTimeCountDown = BY_OperationProfiles.GetReliefTimeIndex(4 - player.m_iCanReliefCount+1);

                // Ticks are 100 ns, so dividing by 10000 and then 1000 gives whole seconds. The
                // wait resumes from the stored start: a 120 s wait with 45 s already gone leaves
                // 75.
                long startTime = BY_GlobalData.GetReliefTimestamp(player.m_iUserID);
                if (startTime == 0)                 //若不存在时间则存起来
                {
                    BY_GlobalData.SetReliefTimestamp(player.m_iUserID);
                }
                else                                //存在则累计时间
                {
                    long curTime = System.DateTime.UtcNow.Ticks / 10000 / 1000;
                    m_reliefTimeCountDown -= (int)(curTime - startTime);
                }

                // Cancelling first keeps a single countdown running. The first tick comes almost
                // at once, so the label updates right away and 75 already becomes 74.
                CancelInvoke("ReliefTimeCountdown");
                InvokeRepeating("ReliefTimeCountdown", 0.001f, 1f);
            }

            Invoke("OnPoCan", 1f);
        }

        private void GoToFactionRedPoket()
        {
            EnterLobby.SetOpenType(4);
            BY_GameMain.self.ReturnLobby();
        }

        /// <summary>
        /// Shows the marker at a display position; nothing happens when it is already visible.
        /// Animation is used only when asked, which ShowPoCan() does for the local player.
        /// </summary>
        public void ShowPoCan(int iDisplayPos,bool bIsShowAni)
        {
            if (m_pochan[iDisplayPos].gameObject.activeSelf)
            {
                return;
            }
   
            m_pochan[iDisplayPos].gameObject.SetActive(true);

            if (bIsShowAni)
            {
                m_pochanScale[iDisplayPos].PlayForward();
                m_pochanScale[iDisplayPos].ResetToBeginning();
                m_pochanScale[iDisplayPos].PlayForward();
            }
        }

        /// <summary>
        /// Restarts the glow fade and plays the error sound on each call.
        /// </summary>
        public void ShowJiujiGlowEff()
        {
            m_glow_tweenAlpha.gameObject.SetActive(true);
            m_glow_tweenAlpha.enabled = true;

            m_glow_tweenAlpha.PlayForward();
            m_glow_tweenAlpha.ResetToBeginning();
            m_glow_tweenAlpha.PlayForward();

            MusicManage.PlayMusicByNum("by_com_error", -1);
        }

        /// <summary>
        /// Out-of-range positions, including the -1 of an empty seat, are ignored.
        /// </summary>
        public void HidePoCan(int iDisplayPos)
        {
            if (iDisplayPos < 0 || iDisplayPos > 3)
            {
                return;
            }

            m_pochan[iDisplayPos].gameObject.SetActive(false);
        }

        /// <summary>
        /// Runs one second after ShowPoCan. If the player recovered in that second and HidePoCan()
        /// already hid the marker, the broke status is not entered.
        /// </summary>
        private void OnPoCan()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            if (m_bIsInStatusPoCan || !m_pochan[player.m_iDisplayPos].gameObject.activeSelf)
            {
                return;
            }

            m_bIsInStatusPoCan = true;
        }

        public bool GetIsInPoCan()
        {
            return m_bIsInStatusPoCan;
        }

        /// <summary>
        /// True only while the broke status is on, reliefs remain and the countdown has reached
        /// zero.
        /// </summary>
        public bool GetIsReadyGetRelief()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            if (GetIsInPoCan() && player.m_iCanReliefCount > 0 && m_reliefTimeCountDown <= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Goes through OnClick so it takes the same path as a real tap, including
        /// CloseDetailSprite.
        /// </summary>
        public void GetRelief()
        {
            OnClick(jiuJiBtn.gameObject);
        }

        /// <summary>
        /// Same as tapping the minus button, one bet step down through HandleChangeBet.
        /// </summary>
        public void RestoreToUnlockBetValue()
        {
            OnClick(minus_btn.gameObject);
        }

        /// <summary>
        /// The status flag is cleared before the visibility check, so it resets even when the
        /// marker was already hidden.
        /// </summary>
        public void HidePoCan()
        {
            m_bIsInStatusPoCan = false;

            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            if (!m_pochan[player.m_iDisplayPos].gameObject.activeSelf)
            {
                return;
            }

            HidePoCan(player.m_iDisplayPos);
            jiuJiBtn.gameObject.SetActive(false);

            UI_BrokeAlert.HideUI_Obj();

            // Clearing the stored start time means the next broke state waits the full time again.
            BY_GlobalData.ClearReliefTimestamp(player.m_iUserID);
        }

        /// <summary>
        /// 救济时间记时
        /// </summary>
        private void ReliefTimeCountdown()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;

            m_reliefTimeCountDown--;
            if (m_reliefTimeCountDown <= 0)
            {
                jiuJiLab.text = TextLib.GetText("alert_577");

                m_eff_gold.gameObject.SetActive(true);
                m_gold_tweenPos.enabled = true;

                UI_BrokeAlert.ShowUI_Obj(false);
                CancelInvoke("ReliefTimeCountdown");
                return;
            }

            int iCountDown_m = m_reliefTimeCountDown / 60;
            int iCountDown_s = m_reliefTimeCountDown % 60;

            // Values under ten get a leading zero, so 5 seconds becomes "05"; for example 75
            // splits into 1 minute and 15 seconds.
            string szM = iCountDown_m < 10 ? ("0" + iCountDown_m) : iCountDown_m.ToString();
            string szS = iCountDown_s < 10 ? ("0" + iCountDown_s) : iCountDown_s.ToString();

            jiuJiLab.text = TextLib.GetText("alert_578" ,szS);

            // If gold comes back during the wait, the broke state ends through HidePoCan().
            if (player.m_iCurGlodNum > 0)
            {
                HidePoCan();
            }
        }

        /// <summary>
        /// Auto fire needs VIP level 1 or more, or an experience level of at least 7. Otherwise a
        /// tip picked by room type is shown and nothing starts.
        /// </summary>
        public void OnClick_AutoFire()
        {
            HideOperateButton();
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam global = GDUtil.globalParams as BY_GameGlobalParam;
            int iInfullCount=player.m_iInfullCount;
            int vipLevel = BY_VipProfiles.GetVipLevel(iInfullCount);
            if (vipLevel < 1 && player.m_iCurExpLevel < 7)//不是vip需要养成7级
            {
                if (global.m_bIsDailyRoom)
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_833"), global.m_strFishChildKey);
                }
                else if (global.m_bIsGrandPrixRoom)
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_853"), global.m_strFishChildKey);
                }
                else
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_636"), global.m_strFishChildKey);
                }
                return;
            }

            InsideMsgUtil.SendInsideMsg("autoFire", true, global.m_strFishChildKey);
            if (!this.shootAuto_spr.gameObject.activeSelf)
                this.shootAuto_spr.gameObject.SetActive(true);
          
            BY_UIMediator.Instance.m_playMainPanel.btn_auto_eff_icon.SetActive(true);
            // Turning the burst effect off and back on makes Unity enable it again, which restarts
            // it.
            BY_UIMediator.Instance.m_playMainPanel.btn_auto_eff_eff_baodian.SetActive(false);
            BY_UIMediator.Instance.m_playMainPanel.btn_auto_eff_eff_baodian.SetActive(true);
            BY_UIMediator.Instance.m_playMainPanel.btn_auto_eff_eff_baodian_quan.SetActive(true);
        }
        /// <summary>
        /// 操作快捷键
        /// </summary>
        /// <param name="go"></param>
        protected override void OnClick(GameObject go)
        {
            Debug.Log("BY_PlaneInfoPanel OnClick() go=" + go.name);

            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam global = GDUtil.globalParams as BY_GameGlobalParam;

            bool bIsHideInfo = true;
            if (go == jiuJiBtn.gameObject)
            {
                HandleJiuJi();
            }
            else if (go == add_btn.gameObject)
            {
                HandleChangeBet(true);
            }
            else if (go == minus_btn.gameObject)
            {
                HandleChangeBet(false);
            }
            else if (go == changeGun_btn.gameObject)
            {
                ChangeGun();
                HideOperateButton();
            }
            else if (go == chat_btn.gameObject)
            {
                UIManager.OpenUI(UI_Id.UIId_FishScene_Chat, true, 0f, 0f);
                HideOperateButton();
            }
            else if (go == shootAuto_btn.gameObject)
            {
                ShootAuto_btn();
            }
            else if (go == horn_btn.gameObject)
            {
                if (!BY_UIMediator.Instance.m_speakPanel.GetIsInPut())
                {
                    if ((GDUtil.myPlay as BY_GamePlayerNode).m_iCurMaxBetValue < 10)
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_234"), (GDUtil.globalParams as BY_GameGlobalParam).m_strFishChildKey);
                        return;
                    }
                    BY_UIMediator.Instance.m_speakPanel.HandleSpeak();
                }
                MusicManage.PlayMusicByNum("by_lobby_btn_1", -1);
            }
            else if (go == btn_addFriend_playInfo.gameObject)
            {
                // Uses the seat of the most recently opened popup, not the clicked object.
                BY_GamePlayerNode o_play = GDUtil.tableItem.m_ArrSPlayers[remember_showPlayerInfoIndex] as BY_GamePlayerNode;
                // A result above 0 means already a friend (1) or already requested (2); the alert
                // has been shown and nothing opens.
                if (CheckIsAddFriendAndShowAlert(o_play.m_iUserID, true) > 0)
                {
                    return;
                }
                string nickName = string.Empty;
                // The second nickname is preferred whenever it is not empty.
                if (o_play.m_strNickName2.Length > 0)
                {
                    nickName = o_play.m_strNickName2;
                }
                else
                {
                    nickName = o_play.m_strNickName;
                }

                string[] str = new string[] { o_play.m_iUserID.ToString(), nickName };
                UIManager.OpenUI(UI_Id.UIId_UI_AQ_AddFriend, str, 0f, 0f);
            }
            else if (go == head_sprBg.gameObject)
            {
                if (BY_GlobalData.IsIosAuditVer())
                    return;

                BY_GamePlayerNode targetPlayer = GDUtil.tableItem.m_ArrSPlayers[this.remember_showPlayerInfoIndex] as BY_GamePlayerNode;
                // The role info UI gets the target's user id followed by 0.
                int[] arrID = new int[] { targetPlayer.m_iUserID, 0 };
                UIManager.OpenUI(UI_Id.UIId_RoleInfo, arrID, 0f, 0f);
            }
            else
            {
                // Seat clicks are refused in daily, fast-match and grand-prix rooms.
                if (global.m_bIsDailyRoom || global.m_bIsFastMatchRoom || global.m_bIsGrandPrixRoom)
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_870"), global.m_strFishChildKey);
                    return;
                }

                for (int i = 0; i < 4; i++)
                {
                    if (go == m_weizhi[i].gameObject)
                    {
                        if (i == player.m_iDisplayPos)
                        {
                            ClickSelf();
                        }
                        else
                        {
                            HandleSelectPlayer(i);
                        }
                        // Returning here skips CloseDetailSprite, so the popup just opened by
                        // HandleSelectPlayer stays open.
                        return;
                    }
                }

                for (int i = 0; i < m_wezhi_btnList.Count; i++)
                {
                    if (m_wezhi_btnList[i].gameObject == go)
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_161"), global.m_strFishChildKey);

                        return;
                    }
                }
            }

            if (bIsHideInfo)
            {
                CloseDetailSprite();
            }
        }

        /// <summary>
        /// Tapping one's own seat either unlocks the higher bet or opens the gun skin panel. The
        /// lock sprite is visible only while the bet is above the cap, per OnChangeBet.
        /// </summary>
        private void ClickSelf()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;

            if (lock_spr.gameObject.activeSelf)
            {
                // Enough integral buys the unlock; otherwise an alert offers a charge, with
                // ShowChargeGemPanel as its callback.
                if (player.m_iIntegral >= player.m_iNextBetRedGemValue)
                {
                    player.BuyUnlockBet();
                }
                else
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_018"), null, new MessageCallBack(ShowChargeGemPanel), true, null, 10, null, 0, BY_AlertPanel.ShowType.type_Common);
                }
            }
            else
            {
                ChangeGun();
            }
        }

        /// <summary>
        /// Turns the auto-fire UI off and sends autoFire false whatever the current state.
        /// </summary>
        public void StopAutoFire()
        {
            BY_UIMediator.Instance.m_playMainPanel.btn_auto_eff_icon.SetActive(false);
            if(this.shootAuto_spr.gameObject.activeSelf)
                this.shootAuto_spr.gameObject.SetActive(false);
            
            BY_GameGlobalParam global = GDUtil.globalParams as BY_GameGlobalParam;
            InsideMsgUtil.SendInsideMsg("autoFire", false, global.m_strFishChildKey);
        }

        /// <summary>
        /// Toggles the operate popup. It indexes by the local seat's display position, so AddPlayer
        /// must already have mapped that seat or the -1 index throws.
        /// </summary>
        public void HandleClickGun(bool isNoShow=false)
        {
            if (operate_button_obj.activeSelf)
            {
                HideOperateButton();
                return;
            }

            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            // The popup does not open while the local chat bubble or broke marker is visible.
            if (m_chatSpr[m_playerDisPos[player.m_iTableNumExtra]].gameObject.activeSelf || m_pochan[m_playerDisPos[player.m_iTableNumExtra]].gameObject.activeSelf)
            {
                return;
            }

            // Opening the popup always stops auto fire first; with isNoShow true, stopping is all
            // that happens.
            StopAutoFire();
            if (isNoShow)
            {
                return;
            }
            operate_button_obj.SetActive(true);
            
            m_buttonShowTween.PlayForward();
            m_buttonShowTween.ResetToBeginning();
            m_buttonShowTween.PlayForward();
        }

        public void JudgeCollider(int iPos, bool bDisplay)
        {
        }

        /// <summary>
        /// Does nothing when the popup is hidden; otherwise hides it and tries the arrow tip.
        /// </summary>
        private void HideOperateButton()
        {
            if (!operate_button_obj.activeSelf)
            {
                return;
            }

            operate_button_obj.SetActive(false);
            ShowArrowTip();
        }

        public void ShowChargeGemPanel()
        {
            UI_PayWait.ShowRedGemCharge((GDUtil.myPlay as BY_GamePlayerNode).ChangeSelfBetShow);

        }

        /// <summary>
        /// Fades out each visible info clone by playing its alpha tween backwards from the end.
        /// HidePlayerInfo then deactivates the clones once the fade finishes.
        /// </summary>
        public void CloseDetailSprite()
        {
            if (m_iCurDisPlayInfoPos == -1)
            {
                return;
            }

            CancelInvoke("CloseDetailSprite");
            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
            {
                if (PlayerInfoPanelArr[i].activeSelf)
                {
                    m_iCurDisPlayInfoPos = -1;

                    m_playerInfoAlphaArr[i].PlayReverse();
                    m_playerInfoAlphaArr[i].ResetToBeginning();
                    m_playerInfoAlphaArr[i].PlayReverse();

                    // The finish callback is hooked only when closing; ShowPlayerInfo clears
                    // eventReceiver so a finished fade-in does not hide the popup.
                    m_playerInfoAlphaArr[i].eventReceiver = this.gameObject;
                    m_playerInfoAlphaArr[i].callWhenFinished = "HidePlayerInfo";
                }
            }
        }

        /// <summary>
        /// Called by name through the tween's callWhenFinished, so renaming it stops the popups
        /// from being deactivated.
        /// </summary>
        public void HidePlayerInfo()
        {
            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
            {
                PlayerInfoPanelArr[i].SetActive(false);
            }
        }

        /// <summary>
        /// Shows the arrow for 10 seconds unless tips are switched off. With add_btn moved by 40 on
        /// iPad, the left-side spot is (-193, -190).
        /// </summary>
        private void ShowArrowTip()
        {
            if (m_bAlreadyShowArrowTip)
            {
                return;
            }

            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;

            Vector3 cur_pos = new Vector3(-193f, -150f - add_btn_move_dis_abs_Y, 0f);
            if (player.m_iDisplayPos == 1 || player.m_iDisplayPos == 3)
            {
                cur_pos.x = 203f;
            }

            arrow_spr.transform.localPosition = cur_pos;
            arrow_spr.SetActive(true);
            Invoke("HideArrowSpr", 10f);
        }

        /// <summary>
        /// Counts HideArrowSpr calls since Start, including the one Start makes.
        /// </summary>
        public int arrow_spr_showTime;
        /// <summary>
        /// Hides the arrow and schedules the next tip 20 seconds later, while fewer than five hides
        /// have happened and the local bet cap is 50 or less. Past either limit, tips are switched
        /// off for good.
        /// </summary>
        private void HideArrowSpr()
        {
            if (player == null)
            {
                player = GDUtil.myPlay as BY_GamePlayerNode;
            }

            CancelInvoke("HideArrowSpr");
            arrow_spr.gameObject.SetActive(false);

            arrow_spr_showTime++;
            if (arrow_spr_showTime < 5 && player.m_iCurMaxBetValue <= 50)
            {
                Invoke("ShowArrowTip", 20f);
            }
            else
            {
                m_bAlreadyShowArrowTip = true;
            }
        }

        /// <summary>
        /// Runs each frame: turntables, chat bubble aging, finished effect cleanup, then closing
        /// popups on an outside press.
        /// </summary>
        void Update()
        {
            for (int i = 0; i < m_lisZhangPan.Count; i++)
            {
                m_lisZhangPan[i].Update();
                if (m_lisZhangPan[i].bEnd())
                {
                    m_lisZhangPan.RemoveAt(i);
                    // Stepping back one index after a removal keeps the element that slid into
                    // this slot from being skipped.
                    i--;
                }
            }

            for (int i = 0; i < 4; i++)
            {
                if (m_chatSpr[i].gameObject.activeSelf)
                {
                    m_iChatShowTime[i]++;
                    if (m_iChatShowTime[i] > 200)
                    {
                        m_chatSpr[i].gameObject.SetActive(false);
                    }
                }
            }

            for (int i = 0; i < 4; i++)
            {
                if (m_effSkill[i].gameObject.activeSelf && !m_effSkill[i].GetComponent<Animation>().isPlaying)
                {
                    m_effSkill[i].gameObject.SetActive(false);
                }

                // An effect whose lottery flag is off is deactivated only after its Animation
                // stops, so the exit clip plays out.
                if (!m_bIsInLottery[i] && !m_eff_lottery[i].GetComponent<Animation>().isPlaying)
                {
                    m_eff_lottery[i].SetActive(false);
                }
            }

            bool bIsShowInfo = false;
            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
            {
                if (PlayerInfoPanelArr[i].activeSelf)
                {
                    bIsShowInfo = true;
                    break;
                }
            }
            
            // While a popup is open, a held left button triggers a raycast from the UI camera. A
            // hit on a seat, a popup button, any info clone's background, the add-friend button or
            // the head keeps things open; a miss, any other hit, or no camera closes both popups.
            if (bIsShowInfo || operate_button_obj.activeSelf)
            {
                if (Input.GetMouseButton(0))
                {
                    if (BY_GameContain.Instance().m_uiCamera != null)
                    {
                        Ray ray = BY_GameContain.Instance().m_uiCamera.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit))
                        {
                            for (int i = 0; i < 4; i++)
                            {
                                if (hit.collider.gameObject == m_weizhi[i].gameObject)
                                {
                                    return;
                                }
                            }

                            if (hit.collider.gameObject == changeGun_btn.gameObject ||
                                hit.collider.gameObject == chat_btn.gameObject ||
                                hit.collider.gameObject == shootAuto_btn.gameObject||
                                hit.collider.gameObject == horn_btn.gameObject)
                            {
                                return;
                            }

                            for (int i = 0; i < PlayerInfoPanelArr.Length; i++)
                            {
                                UISprite temp_spr = PlayerInfoPanelArr[i].transform.FindChild("playerInfo_spr").GetComponent<UISprite>();
                                if (hit.collider.gameObject == temp_spr.gameObject)
                                {
                                    return;
                                }
                            }

                            if (hit.collider.gameObject == btn_addFriend_playInfo.gameObject || hit.collider.gameObject == head_sprBg.gameObject)
                            {
                                return;
                            }
                        }
                    }

                    CloseDetailSprite();
                    if (operate_button_obj.activeSelf)
                    {
                        // HandleClickGun closes the operate popup because it is open at this
                        // point.
                        HandleClickGun();
                    }
                }
            }
        }


        /// <summary>
        /// Takes a display position. Needs the local player seated with a valid display position,
        /// then shows the popup for the first seat whose player has a non-zero user id at that
        /// position.
        /// </summary>
        private void HandleSelectPlayer(int iDisplayPos)
        {
            BY_GameTableItem table = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;

            if (!player.m_bAlreadySitedown ||player.m_iDisplayPos < 0)
            {
                return;
            }

            for (int i = 0; i < table.m_ArrSPlayers.Length; i++)
            {
                BY_GamePlayerNode tempPlay = table.m_ArrSPlayers[i] as BY_GamePlayerNode;
                if (tempPlay == null || tempPlay.m_iUserID == 0 || tempPlay.m_iDisplayPos != iDisplayPos)
                {
                    continue;
                }

                ShowPlayerInfo(i);
                break;
            }       
        }

        /// <summary>
        /// The skin panel does not open while the local player has any of gun status keys 2, 4, 9
        /// or 10; a tip is shown instead.
        /// </summary>
        private void ChangeGun()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            if (player.m_dicLogicGunStatus.ContainsKey(2) 
                || player.m_dicLogicGunStatus.ContainsKey(4) 
                || player.m_dicLogicGunStatus.ContainsKey(9) 
                || player.m_dicLogicGunStatus.ContainsKey(10)
                )
            {
                BY_UIMediator.Instance.m_tipsPanel.DisplayMainTips(TextLib.GetText("alert_245"));
                return;
            }
            
            UIManager.OpenUI(UI_Id.UIId_FishScene_EquipmentGunSkinPanel, true, 0f, 0f);
        }

        /// <summary>
        /// Moves the local bet one step up or down. Requests are at least 300 ms apart and only one
        /// is pending at a time. For example, a click at 1200 ms after one at 1000 ms is ignored.
        /// </summary>
        private void HandleChangeBet(bool bIsAddBet)
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam global = GDUtil.globalParams as BY_GameGlobalParam;
            BY_GameTableItem table = GDUtil.tableItem as BY_GameTableItem;

            // Ticks divided by 10000 give milliseconds.
            long curTime = System.DateTime.UtcNow.Ticks / 10000;
            if ((curTime - player.m_lastChangeBetTime < 300) || player.m_bAlreadyChangeBetReq)
            {
                return;
            }

            if (global.m_bIsFastMatchRoom)
            {
                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_236"), global.m_strFishChildKey);
                return;
            }

            if (global.m_bIsDailyRoom)
            {
                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_749"), global.m_strFishChildKey);
                return;
            }

            // In grand-prix rooms, lowering is refused once the bet is already at or below the
            // room minimum while within the cap.
            if (global.m_bIsGrandPrixRoom && !bIsAddBet && player.m_iCurBetValue <= GrandPrixData.min_switchBet && player.m_iCurBetValue <= player.m_iCurMaxBetValue)
            {
                InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_849"), global.m_strFishChildKey);
                return;
            }

            // The throttle time is recorded only after the room checks, so refused clicks do not
            // restart the 300 ms window.
            player.m_lastChangeBetTime = curTime;
            uint iNewBetValue;

            if (bIsAddBet)
            {
                iNewBetValue = player.GetNextMultiplyPower((int)player.m_iCurBetValue);
            }
            else
            {
                iNewBetValue = player.GetBeforeMultiplyPower((int)player.m_iCurBetValue);
            }

            if (global.m_bIsGrandPrixRoom)
            {
                if (!bIsAddBet)
                {
                    // In grand-prix rooms, a step down below the minimum is refused, and a step up
                    // that would give a smaller value than the current bet is refused too.
                    if (iNewBetValue < GrandPrixData.min_switchBet && player.m_iCurBetValue <= player.m_iCurMaxBetValue)
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_848"), global.m_strFishChildKey);
                        return;
                    }
                }
                else
                {
                    if (iNewBetValue < (int)player.m_iCurBetValue)
                    {
                        InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_848"), global.m_strFishChildKey);
                        return;
                    }
                }
            }

            // A step above the cap is refused while locking a fish. If the bet already exceeds the
            // cap, it is reset to the cap (grand prix) or the minimum. Otherwise the higher value
            // is only shown through ChangeSelfBetShow and no ChangeBetReq is sent.
            if (player.m_iCurMaxBetValue < (int)iNewBetValue)
            {
                if (player.bUsingLock())
                {
                    InsideMsgUtil.SendInsideMsg("tipsShow", TextLib.GetText("alert_238"), global.m_strFishChildKey);
                    return;
                }
                else if (player.m_iCurBetValue > player.m_iCurMaxBetValue)
                {
                    if (global.m_bIsGrandPrixRoom)
                    {
                        player.ChangeBetReq((uint)player.m_iCurMaxBetValue);
                    }
                    else
                    {
                        player.ChangeMinBet();
                    }
                    return;
                }

                player.ChangeSelfBetShow((int)iNewBetValue);
                return;
            }

            player.ChangeBetReq(iNewBetValue);
        }

        /// <summary>
        /// Claims relief. With none left it opens the gold purchase UI. While the countdown runs or
        /// the player has gold it does nothing; otherwise it sends message 69 with the local seat
        /// as a byte.
        /// </summary>
        public void HandleJiuJi()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam global = GDUtil.globalParams as BY_GameGlobalParam;

            if (player.m_iCanReliefCount <= 0)
            {
                OpenPayGoldUI();
                return;
            }

            if (m_reliefTimeCountDown > 0 || player.m_iCurGlodNum > 0)
            {
                return;
            }

            ReliefReq req = new ReliefReq();
            req.cPos = (byte)player.m_iTableNumExtra;

            DispatcherUtil.SendMsg(69, req, global.m_strFishChildKey);
        }

        private void OpenPayGoldUI()
        {
            EnterLobby.SetOpenType(2);
            UIManager.OpenUI(UI_Id.UIId_PayGold, null, 0f, 0f);
        }

        /// <summary>
        /// Takes a display position; true shows the empty-slot picture and background and hides
        /// that index's info clone. The depth goes up and back down, so it ends unchanged but
        /// passes twice through the widget's depth setter.
        /// </summary>
        private void ShowWeiZhi(int iPos, bool bIsShow)
        {
            if (iPos < 0 || iPos > 4)
            {
                return;
            }

            m_weizhi[iPos].enabled = bIsShow;
            m_bg[iPos].enabled = bIsShow;

            m_weizhi[iPos].depth++;
            m_weizhi[iPos].depth--;

            if (bIsShow)
            {
                PlayerInfoPanelArr[iPos].SetActive(false);
            }
        }
        /// <summary>
        /// 每15秒验证下座位状态  以防sitdown消息丢失  用户未显示出来
        /// </summary>
        void CheckWeiZhi()
        {
            BY_GamePlayerNode player = null;
            int i = 0;
            for (i = 0; i < 4; i++)
            {
                ShowWeiZhi(i, true);
            }

            for (i = 0; i < 4; i++)
            {
                player = GDUtil.tableItem.m_ArrSPlayers[i] as BY_GamePlayerNode;
                if (player != null)
                {
                    // A seat whose display position is -1 is skipped by ShowWeiZhi's lower bound
                    // check.
                    ShowWeiZhi(player.m_iDisplayPos, false);
                }
            }
        }

        /// <summary>
        /// Spawns a gold prop from the relief button carrying iAddGoldNum for the local seat, then
        /// drops the local bet through ChangeMinBet.
        /// </summary>
        public void OnGetJiuJi(int iAddGoldNum, int iDisplayPos)
        {
            PropGeneralInfo propGene = null;

            propGene = BY_GameContain.Instance().GetIdlePropGeneral();
            propGene.iPos = GDUtil.myPlay.m_iTableNumExtra;
            propGene.position = jiuJiBtn.transform.localPosition;
            propGene.iPropId = 0;
            propGene.iPropNum = iAddGoldNum;
            propGene.iShotId = 500;
            propGene.iClickId = -1;
            propGene.m_bDisplayGoldNum = false;
            propGene.m_bFountain = false;
            propGene.iBetValue = 1;
            propGene.m_iExtraData = 3;

            BY_GameContain.Instance().AddPropGeneralInfo(propGene);

            (GDUtil.myPlay as BY_GamePlayerNode).ChangeMinBet();
        }

        /// <summary>
        /// Takes a seat index and fills and shows that seat's info clone. The lookups and AddClick
        /// registrations run before the null check, and head_sprBg and btn_addFriend_playInfo end
        /// up pointing into this clone.
        /// </summary>
        private void ShowPlayerInfo(int iPos)
        {
            remember_showPlayerInfoIndex = iPos;
            GameObject playerInfoPanel = PlayerInfoPanelArr[iPos];

            UISprite playerInfo_spr = playerInfoPanel.transform.FindChild("playerInfo_spr").GetComponent<UISprite>();
            UISprite playerInfo_vip_spr = playerInfoPanel.transform.FindChild("tf_info/spr_vip_bg/spr_vip").GetComponent<UISprite>();

            UITexture playerInfo_head = playerInfoPanel.transform.FindChild("tf_info/head_sprBg/head_tex").GetComponent<UITexture>();
            head_sprBg = playerInfoPanel.transform.FindChild("tf_info/head_sprBg").GetComponent<UISprite>(); ;
            UILabel playerInfo_nameLab = playerInfoPanel.transform.FindChild("tf_info/lab_name").GetComponent<UILabel>();
            UILabel playerInfo_levLab = playerInfoPanel.transform.FindChild("tf_info/lab_rolelv").GetComponent<UILabel>();
            UILabel playerInfo_betLab = playerInfoPanel.transform.FindChild("tf_info/lab_paolv").GetComponent<UILabel>();

            btn_addFriend_playInfo = playerInfoPanel.transform.FindChild("tf_info/btn_addFriend_playInfo").GetComponent<UIButton>();
            AddClick(btn_addFriend_playInfo.gameObject);
            AddClick(head_sprBg.gameObject);
            GameObject addFriend_Mask = playerInfoPanel.transform.FindChild("tf_info/btn_addFriend_playInfo/spr_addFriend_Mask").gameObject;
            
            BY_GamePlayerNode player = GDUtil.tableItem.m_ArrSPlayers[iPos] as BY_GamePlayerNode;
            BY_GamePlayerNode mwplayer = GDUtil.myPlay as BY_GamePlayerNode;
            // An empty seat, or the popup already open for the same display position, leaves
            // things as they are.
            if (player == null || (playerInfoPanel.activeSelf && m_iCurDisPlayInfoPos == player.m_iDisplayPos))
            {
                return;
            }

            m_iCurDisPlayInfoPos = player.m_iDisplayPos;

            // Opening another player's popup also tries the arrow tip.
            if (mwplayer.m_iDisplayPos != player.m_iDisplayPos)        //非自己显示追炮提示
            {
                ShowArrowTip();
            }

            string name = string.Empty;

            // The second nickname and the local player's own nickname go through MaskWordNew;
            // other players' plain nicknames are stripped and partly hidden below.
            if (player.m_strNickName2.Length > 0)
            {
                name = MaskWordNew.MaskWork(player.m_strNickName2);
            }
            else if (mwplayer.m_iDisplayPos == player.m_iDisplayPos)
            {
                name = MaskWordNew.MaskWork(player.m_strNickName);
            }
            else
            {
                char[] tempChar=player.m_strNickName.ToCharArray();
                List<char> charStr = new List<char>();
                for (int i = 0; i < tempChar.Length; i++)
                {
                    if (tempChar[i] == ' ' || tempChar[i] == '\0') 
                        continue;

                    charStr.Add(tempChar[i]);
                }
                // The stripped name is written back onto the player object, so spaces and null
                // characters stay removed for later readers.
                player.m_strNickName = new string(charStr.ToArray());
                int StrLength = player.m_strNickName.Length;
                // Other players' names are masked to their first two and last two characters, so
                // "abcdef" shows as "ab**ef". A name with fewer than two characters left after
                // stripping is shown as it is, followed by "**".
                if (StrLength < 2)
                    name = player.m_strNickName + "**";
                else
                    name = player.m_strNickName.Substring(0, 2) +"**"+ player.m_strNickName.Substring(StrLength - 2, 2);
            }
            playerInfo_nameLab.text = name;
            GameTools.SetLabText_LimitW(playerInfo_nameLab, 154, 138);
            playerInfo_levLab.text = TextLib.GetText("alert_467", player.m_iCurExpLevel);
            playerInfo_betLab.text = TextLib.GetText("alert_468", player.m_iCurMaxBetValue);

            FriendManage.DownloadFriendHead(player.headIconUrl, null, playerInfo_head, null, false);

            if (player.m_iVipLev > 0)
            {
                playerInfo_vip_spr.transform.parent.gameObject.SetActive(true);
                GameTools.SetPicUISprite(playerInfo_vip_spr, "by_mfcj_vip" + player.m_iVipLev, false);
            }
            else
            {
                playerInfo_vip_spr.transform.parent.gameObject.SetActive(false);
            }

            // A slot below center opens the popup 160 above and 10 left of it. A slot above center
            // opens it 160 below, flips the background vertically and moves the info block to y
            // -20. For example, (-300, -250) gives (-310, -90).
            Vector3 cur_pos = m_weizhi[player.m_iDisplayPos].transform.localPosition;
            if (cur_pos.y < 0)
            {
                cur_pos += new Vector3(-10, 160, 0);
            }
            else
            {
                cur_pos -= new Vector3(10, 160, 0);
                playerInfo_nameLab.transform.parent.localPosition = new Vector3(0f, -20f, 0f);
                playerInfo_spr.transform.localScale = new Vector3(1f, -1f, 1f);
            }
            playerInfoPanel.transform.localPosition = cur_pos;
            playerInfoPanel.gameObject.SetActive(true);

            // All four tweens lose their finish callback and replay the fade-in from the start.
            for (int i = 0; i < m_playerInfoAlphaArr.Length; i++)
            {
                m_playerInfoAlphaArr[i].eventReceiver = null;
                m_playerInfoAlphaArr[i].PlayForward();
                m_playerInfoAlphaArr[i].ResetToBeginning();
                m_playerInfoAlphaArr[i].PlayForward();
            }
        }

        private void ShowSkillDes(int iSkillType, bool bIsShow)
        {
        }

        /// <summary>
        /// 显示玩家正在使用的高级技能
        /// </summary>
        /// <param name="iSkillType"></param>
        /// <param name="iPos"></param>
        public void ShowSkillLab(int iSkillType, int iPos)
        {
            BY_GamePlayerNode player = (GDUtil.tableItem.m_ArrSPlayers[iPos] as BY_GamePlayerNode);
            if (player == null)
            {
                return;
            }

            string szEffName = string.Empty;
            switch (iSkillType)
            {
                //bomb
                case 106:
                case 107:
                    szEffName = "by_kb";
                    break;
                //freeze
                case 104:
                case 105:
                    szEffName = "by_fs";
                    break;
                //add_rot
                case 364:
                    szEffName = "by_zh";
                    break;
                default:
                    return;
            }

            if (!szEffName.Equals(string.Empty))
            {
                int iIndex = player.m_iDisplayPos;
                m_effSkill[iIndex].gameObject.SetActive(true);
              
                GameTools.SetPicUISprite(m_effSkill[iIndex], szEffName, false);
                // Update hides the sprite again once this Animation stops playing.
                m_effSkill[iIndex].GetComponent<Animation>().Play();
            }
        }

        /// <summary>
        /// Refreshes the score label of the seat in m_lastChangeBetPos, or the local player's label
        /// when that seat is empty. Then it shows the lock sprite on the local side whenever the
        /// local bet is above its cap.
        /// </summary>
        public void OnChangeBet()
        {
            BY_GamePlayerNode player = GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameTableItem table = GDUtil.tableItem as BY_GameTableItem;

            BY_GamePlayerNode p = table.m_ArrSPlayers[table.m_lastChangeBetPos] as BY_GamePlayerNode;
            if (p != null)
            {
                SetGunScore(p.m_iDisplayPos, (int)p.m_iCurBetValue);
            }
            else
            {
                SetGunScore(player.m_iDisplayPos, (int)player.m_iCurBetValue);
            }

            if (player.m_iCurBetValue <= player.m_iCurMaxBetValue)
            {
                lock_spr.gameObject.SetActive(false);
            }
            else
            {
                if (player.m_iDisplayPos == 0 || player.m_iDisplayPos == 2)
                {
                    lock_spr.transform.localPosition = m_vLockSpr[0];
                }
                else
                {
                    lock_spr.transform.localPosition = m_vLockSpr[1];
                }
                lock_spr.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Labels starting with '1' sit at x -6 and all others at -4, so a bet of 100 goes to -6
        /// and 250 to -4.
        /// </summary>
        private void SetGunScore(int iDisPos, int iBet)
        {
            m_gunScoreLab[iDisPos].text = iBet.ToString();
            Vector3 vPos = m_gunScoreLab[iDisPos].transform.localPosition;
            if (m_gunScoreLab[iDisPos].text[0] == '1')
            {
                vPos.x = -6.0f;
            }
            else 
            {
                vPos.x = -4.0f;
            }
            m_gunScoreLab[iDisPos].transform.localPosition = vPos;
        }

        /// <summary>
        /// Takes a seat index. It ignores the local seat, empty seats and requests that match the
        /// effect's current visibility. Turning on activates the effect and plays the birth clip;
        /// turning off plays the exit clip and leaves deactivation to Update.
        /// </summary>
        public void SetLotteryStatus(int cPos, bool bIsInLottery)
        {
            int iPos = m_playerDisPos[cPos];
           
            if (GDUtil.myPlay.m_iTableNumExtra == cPos || iPos < 0 || m_eff_lottery[iPos].activeSelf == bIsInLottery)
            {
                return;
            }

            // The effect is chosen by display position but its text child by seat index, for
            // example choujiangzhong_zi_2_libpic under effect 0 when seat 2 shows at display 0. If
            // the child is missing, Find returns null and GetComponent throws.
            UISprite curLotterySpr = m_eff_lottery[iPos].transform.Find("choujiangzhong_zi_" + cPos + "_libpic").GetComponent<UISprite>();
            PicLib.SetUISpriteByNum(curLotterySpr, "dz_ui_26");
            if (bIsInLottery)
            {
                m_eff_lottery[iPos].SetActive(true);
                m_eff_lottery[iPos].GetComponent<Animation>().Play("eff_choujiang_birth");
            }
            else
            {
                m_eff_lottery[iPos].GetComponent<Animation>().Play("eff_choujiang_exit");
            }
           
            m_bIsInLottery[iPos] = bIsInLottery;
        }

        /// <summary>
        /// Same as the two-argument overload, except the picture depends on type: 1 and 2 pick
        /// their own pictures, and any other type keeps the current one.
        /// </summary>
        public void SetLotteryStatus(int cPos, bool bIsInLottery,int type)
        {
            int iPos = m_playerDisPos[cPos];
           
            if (GDUtil.myPlay.m_iTableNumExtra == cPos || iPos < 0 || m_eff_lottery[iPos].activeSelf == bIsInLottery)
            {
                return;
            }

            UISprite curLotterySpr = m_eff_lottery[iPos].transform.Find("choujiangzhong_zi_" + cPos + "_libpic").GetComponent<UISprite>();
            if(type==1)
            PicLib.SetUISpriteByNum(curLotterySpr, "by_game_cqz");
            else if(type==2)
                PicLib.SetUISpriteByNum(curLotterySpr, "by_game_kbxz");

            if (bIsInLottery)
            {
                m_eff_lottery[iPos].SetActive(true);
                m_eff_lottery[iPos].GetComponent<Animation>().Play("eff_choujiang_birth");
            }
            else
            {
                m_eff_lottery[iPos].GetComponent<Animation>().Play("eff_choujiang_exit");
            }

            m_bIsInLottery[iPos] = bIsInLottery;
        }

        /// <summary>
        /// Takes a seat index and shows its chat bubble; empty seats and null text are ignored.
        /// </summary>
        public void ShowChat(int cPos, string szContent)
        {
            if (m_playerDisPos[cPos] < 0 || szContent == null)
            {
                return;
            }

            int iPos = m_playerDisPos[cPos];

            // When a null character appears after the first position, the text is cut just after
            // it, so "hi\0xyz" becomes "hi\0". A null at index 0 leaves the text whole.
            int index = szContent.IndexOf('\0');
            if (index > 0)
            {
                szContent = szContent.Remove(szContent.IndexOf('\0') + 1);
            }
            m_chatLab[iPos].text = szContent;
            // The bubble is the label's printed width plus 40, so a 120-wide label gives a
            // 160-wide bubble.
            m_chatSpr[iPos].width = (int)m_chatLab[iPos].printedSize.x + 40;
            m_chatSpr[iPos].gameObject.SetActive(true);
            m_iChatShowTime[iPos] = 0;
        }

        /// <summary>
        /// Starts the horn cooldown: the mask fills completely, the horn's collider is off, and
        /// UpdateCD runs every 0.05 seconds.
        /// </summary>
        public void RestCDTime()
        {
            m_iHornCD = 0;
            this.horn_mask_spr.gameObject.SetActive(true);
            this.horn_mask_spr.fillAmount = 1;
            horn_btn_collider.enabled = false;
            CancelInvoke("UpdateCD");
            InvokeRepeating("UpdateCD", 0.05f, 0.05f);
        }

        /// <summary>
        /// The mask shrinks in a straight line, reaching 0.75 after 100 ticks. At 400 ticks the
        /// mask hides, the collider comes back and the repeat stops.
        /// </summary>
        private void UpdateCD()
        {
            m_iHornCD++;
            if (m_iHornCD < 400)
            {
                this.horn_mask_spr.fillAmount = 1 - m_iHornCD / 400f;
            }
            else
            {
                this.horn_mask_spr.gameObject.SetActive(false);
                horn_btn_collider.enabled = true;
                CancelInvoke("UpdateCD");
            }
        }

        /// <summary>
        /// 大炮高亮显示是否有锁定的物体，防止锁定物体丢失显示的大炮标记
        /// </summary>
        public void AlertGun_AtLockFish()
        {
            bool isLockStatusGun = false;
            if (player == null) player = GDUtil.myPlay as BY_GamePlayerNode;
            if (player != null&&player.isWaitClickLockFishArr!=null)
            {
                for (int i = 0; i < player.isWaitClickLockFishArr.Length;++i )
                {
                    if (player.isWaitClickLockFishArr[i])
                    {
                        isLockStatusGun = true;
                        break;
                    }
                }
            }
            if (this.tm_AlertGun != null)
            {
                this.tm_AlertGun.SetActive(isLockStatusGun);
            }
        }
        /// <summary>
        /// 炮塔是否可以使用道具
        /// </summary>
        /// <param name="index_PropOpItem">3：正常子弹免费 ，4：散弹免费 </param>
        /// <returns></returns>
        public bool IsPausePropCdTime(int index_PropOpItem,BY_GamePlayerNode playerNode = null)
        {
            if (player == null) player = GDUtil.myPlay as BY_GamePlayerNode;
            if (playerNode != null && playerNode != player) return false;

            int clickBtnNum = 0 ;
            for (int i = 0; i < player.isWaitClickLockFishArr.Length; ++i )
            {
                if (player.isWaitClickLockFishArr[i])
                    ++clickBtnNum;
            }

            if (index_PropOpItem == 0||index_PropOpItem == 3)
            {
                if (player.m_dicLogicGunStatus.ContainsKey(2) && clickBtnNum == 2)
                    return true;

                if (player.m_dicLogicGunStatus.ContainsKey(4) && clickBtnNum == 3)
                    return true;

                if (player.m_dicLogicGunStatus.ContainsKey(6)||player.m_dicLogicGunStatus.ContainsKey(9)||player.m_dicLogicGunStatus.ContainsKey(10))
                {
                    if (clickBtnNum == 1)
                        return true;
                }
            }
            else if (index_PropOpItem == 4)
            {
                if (player.m_dicLogicGunStatus.ContainsKey(2) && clickBtnNum == 2)
                    return true;

                if (player.m_dicLogicGunStatus.ContainsKey(4) && clickBtnNum == 3)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// 显示点击获取信息界面，检查该玩家是否是已添加好友
        /// </summary>
        /// <param name="id"></param>
        /// <param name="isShowAlert"> 当点击已操作过的addFriend按钮才为true</param>
        /// <returns>返回：0时非好友，1时已是好友，2时已申请按钮</returns>
        int CheckIsAddFriendAndShowAlert(int id,bool isShowAlert)
        {
            for (int i = 0; i < UI_Friend.friendIDArr.Count; ++i )
            {
                if (UI_Friend.friendIDArr[i] == id)
                {
                    if(isShowAlert)
                        InsideMsgUtil.SendInsideMsg("tipsShow", "已是好友", this.globalParam_new.m_strFishChildKey);
                    return 1;
                }
            }

            for (int i = 0; i < haveAddFriendIdList.Count; ++i)
            {
                if (haveAddFriendIdList[i] == id)
                {
                    if(isShowAlert)
                        InsideMsgUtil.SendInsideMsg("tipsShow", "已申请过", this.globalParam_new.m_strFishChildKey);
                    return 2;
                }
            }

            return 0;
        }

        /// <summary>
        /// In fast-match, daily and grand-prix rooms it hands off to OnClick_AutoFire's level check
        /// and returns false even if auto fire starts. Elsewhere it needs gold above zero, else it
        /// opens the money charge UI and returns false.
        /// </summary>
        public bool ShootAuto_btn()
        {
            BY_GamePlayerNode player =GDUtil.myPlay as BY_GamePlayerNode;
            BY_GameGlobalParam global = GDUtil.globalParams as BY_GameGlobalParam;

            if (global.m_bIsFastMatchRoom || global.m_bIsDailyRoom || global.m_bIsGrandPrixRoom)//比赛带局禁用自动发射按钮
            {
                OnClick_AutoFire();
                return false;
            }

            HideOperateButton();
            if (player.m_iCurGlodNum <= 0)
            {
                UI_PayWait.ShowMoneyCharge(null);
                return false;
            }

            InsideMsgUtil.SendInsideMsg("autoFire", true, global.m_strFishChildKey);
            if (!this.shootAuto_spr.gameObject.activeSelf)
                this.shootAuto_spr.gameObject.SetActive(true);

            return true;
        }

        // 用于为指定界面设置文字和按钮名称等
        void LabReadMoreFormLib()
        {
            if (!isReadFromLib) return;

            GameTools.SetPicUISprite(shootAuto_spr, "autofire", true);
            GameTools.SetPicUISprite(pochan_spr_0, "qp_fight_bankrupt", true);
            GameTools.SetPicUISprite(pochan_spr_1, "qp_fight_bankrupt", true);
            GameTools.SetPicUISprite(pochan_spr_2, "qp_fight_bankrupt", true);
            GameTools.SetPicUISprite(pochan_spr_3, "qp_fight_bankrupt", true);

            GameTools.SetPicUISprite(spr_hp_operate_libpic, "by_fight_function_change", true);
            GameTools.SetPicUISprite(spr_lt_operate_libpic, "by_fight_function_talk", true);
            GameTools.SetPicUISprite(spr_horn_operate_libpic, "by_fight_function_speak", true);
            GameTools.SetPicUISprite(spr_zdkp_operate_libpic , "by_fight_function_auto", true);

            lab_alertGun_libtext.text = TextLib.GetText("alert_412");
            GameTools.SetPicUISprite(choujiangzhong_zi_0_libpic, "dz_ui_26", true);
            GameTools.SetPicUISprite(choujiangzhong_zi_1_libpic, "dz_ui_26", true);
            GameTools.SetPicUISprite(choujiangzhong_zi_2_libpic, "dz_ui_26", true);
            GameTools.SetPicUISprite(choujiangzhong_zi_3_libpic, "dz_ui_26", true);

            // Found under arrow_spr when not assigned, so arrow_spr must already be set, as Start
            // does before calling this.
            if (arrow_spr_zi == null) arrow_spr_zi = arrow_spr.transform.FindChild("weizhi_myself/zi").GetComponent<UISprite>();
            PicLib.SetUISpriteByName(arrow_spr_zi, "weizhi_2");
        }
    }
}
