/*
 * Drives the lobby gun-forging panel, where the player raises the cannon's bet level by spending
 * four material items and, optionally, an essence item. ShowUI looks up child nodes by hierarchy
 * path, then either draws the panel at once or only sends a request for goods data.
 * UpdateForgeInfo recomputes material counts, bet labels and the gun model, and UpdateForgeButton
 * turns them into a status code that OnClick reads to decide whether to send a forge request. The
 * static isSending flag blocks repeat requests and closing until the hide methods scheduled by
 * PlaySuccessAni or PlayFailAni run.
 */
using UnityEngine;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using PokerCommon.Util;
using System;

namespace Happy_BuYu.Lobby
{
    class UI_Forge : BY_BasePanel
    {
        const string TAG = "UI_Forge ";
        /// <summary>
        /// Set in Awake and cleared in DestroyUI, so static callers must check it for null, as
        /// SendMessageAfterShow does.
        /// </summary>
        public static UI_Forge self;
        /// <summary>
        /// Prefix of the PlayerPrefs key that, with the user id appended, records whether the forge
        /// teaching overlay has been shown.
        /// </summary>
        public static string teach_forge_taget = "teach_forge_taget";

        public UIButton btn_close;
        /// <summary>
        /// Filled in ShowUI from nodes material_bg0 to material_bg3; index i lines up with
        /// iNeedMaterials[i], iCurMaterials[i] and both effect arrays.
        /// </summary>
        public UILabel[] lab_needMSuffArr = new UILabel[4];
        public UIButton forge_btn;
        private GameObject btn_effect;
        public UILabel match_score_lab;
        public UISprite spr_bar;
        public UILabel lab_needSuff;

        public UISprite tick_spr_Bg;
        public UISprite tick_spr;

        public GameObject cannon_gun;
        public Animation cannon_gun_anim;
        public GameObject gun_Model;
        private GameObject eff_qianghua;
        public GameObject eff_QHCG;
        public GameObject eff_QHSB;

        public GameObject[] lab_eff_material_Arr = new GameObject[4];
        public GameObject[] lab_eff_material_1Arr = new GameObject[4];
        private UILabel next_forge_lab;
        public UILabel lab_temp_1;
        private UILabel lab_top_next_1_level;
        private UILabel lab_top_next_2_level;
        private GameObject lab_top_next_eff;
        private Animation lab_top_anim;

        private Animation top_num_anim;
        private Delay top_num_delay;
        /// <summary>
        /// Essence returned by a failed forge, kept so HideFailAni can report it after the delay.
        /// </summary>
        private int m_iFailGetEssence;
        BY_LbPlayerNode pLBPlayerNode;

        /// <summary>
        /// Required and owned counts for the four materials, rebuilt together in
        /// UpdateMaterialsInfo and compared slot by slot in UpdateForgeButton.
        /// </summary>
        private int[] iNeedMaterials = new int[4];
        private int[] iCurMaterials = new int[4];
        /// <summary>
        /// Last status code from UpdateForgeButton (0 to 4); the initial -1 matches no case in
        /// OnClick, so the forge button does nothing until a refresh has run.
        /// </summary>
        private int m_iCurForgeStatus = -1;
        private int curGunNum;

        /// <summary>
        /// Header text for the upgrade display; ShowUI replaces this initial literal with the
        /// localized text.
        /// </summary>
        private string curStr = "当前是      倍炮";

        //读图相关
        public UISprite spr_alert_libpic;
        public UILabel lab_success_libtext;
        public UILabel lab_score_libtext;
        public UISprite spr_font_libpic;

        #region 静态方法
        public static void OpenUI()
        {
            UIManager.OpenUI(UI_Id.UIId_Lb_Forge);
        }
        #endregion

        /// <summary>
        /// Static, so it is shared by every panel instance and outlives DestroyUI; ShowUI clears
        /// it, SendForgeGunReq sets it, and HideSuccessAni and HideFailAni clear it again.
        /// </summary>
        public static new bool isSending = false;
        public int tempId = 1000;

        //弹窗提示功能
        public UISprite spr_teach_alert01;
        public UISprite spr_teach_alert02;
        /// <summary>
        /// True while the two-step teaching overlay is in progress; OnClick sends every click to
        /// the teaching steps until it is cleared.
        /// </summary>
        private bool isShowTeach = false;

        private TypewriterEffect writerEffect01;
        private TypewriterEffect writerEffect02;


        #region 生命周期方法
        public override void Awake()
        {
            self = this;
            base.Awake();

            //ipad拉伸
            if (BY_GlobalData.isIPad)
            {
                //IPad8:7特殊设置
                //这个节点默认锚点是top
                tm_top = this.transform.FindChild("top");
                tm_top_btn_close = btn_close.transform;
                tm_tex_bg = this.transform.FindChild("BG");
                tm_bottom_spr_alert_libpic = spr_alert_libpic.transform;
                tm_bottom_5 = this.transform.FindChild("5");
                tm_bottom_6 = this.transform.FindChild("6");

                //拉伸处理
                GameTools.SetIPadPosY(tm_top, 0, 0);
                GameTools.SetIPadPosY(tm_top_btn_close, 0, 0);
                GameTools.SetIPadPosY(tm_bottom_spr_alert_libpic, 0, 0);
                GameTools.SetIPadPosY(tm_bottom_5, 0, 0);
                GameTools.SetIPadPosY(tm_bottom_6, 0, 0);
                GameTools.SetIPadScaleY(tm_tex_bg);
            }
            else
            {
                GameTools.SetRightCloseBtnPos(this.transform, btn_close);
            }
        }

        public override void Start()
        {
            base.Start();
        }

        public override void HideUI()
        {
            base.HideUI();

            // When the bag panel is not open, full-screen mode is exited; otherwise the bag's
            // right side, which ShowUI hid, is shown again.
            if (UI_Bag.self == null || UI_Bag.self.gameObject.activeSelf == false)
            {
                MyRoot.Exit_FullScreenUI_Show();
            }
            else
            {
                UI_Bag.ShowRight();
            }

            spr_teach_alert01.gameObject.SetActive(false);
            spr_teach_alert02.gameObject.SetActive(false);

            this.gameObject.SetActive(false);
        }

        //回收资源
        public override void DestroyUI()
        {
            base.DestroyUI();

            // Unlike HideUI, destroying the forge panel closes an open bag panel instead of
            // restoring its right side.
            if (UI_Bag.self == null || UI_Bag.self.gameObject.activeSelf == false)
            {
                MyRoot.Exit_FullScreenUI_Show();
            }
            else
            {
                UI_Bag.self.CloseUI();
            }

            self = null;

          
        }

        //显示界面
        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);

            Sdk.Tools.SetUICloseBtnBoxCollider(btn_close);


            // The player node is read again on every show, because every refresh takes levels,
            // material needs and prop counts from it.
            pLBPlayerNode = GDUtil.myPlay as BY_LbPlayerNode;
            UI_Forge.isSending = false;
            this.curStr = TextLib.GetText("alert_429");

            // These lookups use fixed hierarchy paths; if any node is renamed or moved, FindChild
            // returns null and the following gameObject or GetComponent access throws.
            eff_qianghua = base.transform.FindChild("eff_qianghua").gameObject;
            this.eff_QHCG = base.transform.FindChild("eff_qianghua/eff_QHCG").gameObject;
            this.eff_QHSB = base.transform.FindChild("eff_qianghua/eff_QHSB").gameObject;

            //枪显示
            this.cannon_gun = base.transform.FindChild("cannon_gun").gameObject;
            this.cannon_gun_anim = cannon_gun.GetComponent<Animation>();

            //顶部显示
            next_forge_lab = base.transform.FindChild("top/tf_top/next_forge_lab").GetComponent<UILabel>();
            lab_top_next_1_level = base.transform.FindChild("top/tf_top/next_level_lab/lab/1").GetComponent<UILabel>();
            lab_top_next_2_level = base.transform.FindChild("top/tf_top/next_level_lab/lab/2").GetComponent<UILabel>();
            lab_top_next_eff = base.transform.FindChild("top/tf_top/next_level_lab/lab/eff_gxgg_glow").gameObject;
            lab_top_anim = base.transform.FindChild("top/tf_top").GetComponent<Animation>();

            top_num_anim = base.transform.FindChild("top/tf_top/next_level_lab/lab").GetComponent<Animation>();
            top_num_delay = base.transform.FindChild("top/tf_top/next_level_lab/lab").GetComponent<Delay>();

            // Four nodes, material_bg0 to material_bg3, must exist, because all three arrays are
            // sized 4.
            for (int i = 0; i < lab_needMSuffArr.Length; i++)
            {
                Transform tf = base.transform.FindChild("material_bg" + i);
                lab_needMSuffArr[i] = tf.FindChild("lab_needMSuff").GetComponent<UILabel>();
                lab_eff_material_Arr[i] = tf.FindChild("eff_material").gameObject;
                lab_eff_material_1Arr[i] = tf.FindChild("eff_material_1").gameObject;
            }

            btn_effect = base.transform.FindChild("6/eff_btn_GoPlay").gameObject;

            // Must run after the lookups above, because it uses the cached animations, delays and
            // effect arrays.
            this.SetAnimAndEff_Hide();

            lab_temp_1.text = string.Empty;
            UI_Lb_Bottom.SetForgeTeachShowAndHide(false);

            this.LabReadMoreFormLib();
            //隐藏背包
            UI_Bag.HideRight();


            // If both the consume and task goods requests have already been sent, the panel is
            // drawn now; otherwise only the goods request is sent here and ShowSecondUI is not
            // called.
            if (GoodsNetSender.IsHaveSendGoodsSender((int)GoodTabType.consume) && GoodsNetSender.IsHaveSendGoodsSender((int)GoodTabType.task))
            {
                this.ShowSecondUI();
            }
            else
            {
                //获取道具
                GoodsNetSender.SendGetGoodsDataByType(new int[] { (int)GoodTabType.consume, (int)GoodTabType.task });
            }


            //显示教学图
            this.spr_teach_alert01.gameObject.SetActive(false);
            this.spr_teach_alert02.gameObject.SetActive(false);
            isShowTeach = false;

            // The teaching overlay appears only at bet level 1000, and only when this user's
            // preference is not "1"; the key is written at once, so the overlay shows once per
            // user on this device.
            if (this.pLBPlayerNode.m_iGunBetValue == 1000)
            {
                string setStr = PlayerPrefs.GetString(teach_forge_taget + BY_GlobalData.m_iUserId, string.Empty);
                if (string.IsNullOrEmpty(setStr) || !setStr.Equals("1"))
                {
                    //是否教学过
                    //0:未教学
                    this.writerEffect01 = this.spr_teach_alert01.transform.FindChild("Label").GetComponent<TypewriterEffect>();
                    this.writerEffect02 = this.spr_teach_alert02.transform.FindChild("Label").GetComponent<TypewriterEffect>();

                    // The background and sound channels are stopped so the teaching voice plays
                    // alone; OnClick resumes them when the overlay closes.
                    PokerCommon.Music.MusicManage.StopMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic);
                    PokerCommon.Music.MusicManage.StopMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_Sound);

                    PokerCommon.Music.MusicManage.PlayMusicByNum("dz_2", PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);
                    this.spr_teach_alert02.gameObject.SetActive(true);
                    isShowTeach = true;

                    PlayerPrefs.SetString(teach_forge_taget + BY_GlobalData.m_iUserId, "1");
                    PlayerPrefs.Save();
                }
            }
        }

        /// <summary>
        /// Draws the panel contents from the player node; ShowUI calls it directly only when both
        /// goods types have already been requested.
        /// </summary>
        public void ShowSecondUI()
        {
            // Snapshot of the gun number that UpdateBetInfo uses to pick the gun prefab.
            curGunNum = BY_GlobalData.currentGunNum;
            //显示升级武器信息
            this.UpdateForgeInfo();

            // A next weapon level of -1 means forge data has not arrived, so it is requested;
            // otherwise the panel enters full-screen mode.
            if (pLBPlayerNode.m_iNextWeaponLevel == -1)
            {
                BY_LbHttpMsgReq.SendForgeGunInfoReq();
            }
            else
            {
                MyRoot.Enter_FullScreenUI_Hide();
            }
        }

        //枪升级界面是否升级了
        public void UpdateForgeInfo()
        {
            // m_iNextWeaponLevel is -1 when unknown, 0 or below at the top level, and the next bet
            // when positive. The order materials, bet, button matters, because UpdateForgeButton
            // reads the material arrays and the tick state that UpdateMaterialsInfo sets.
            this.lab_needSuff.gameObject.SetActive(false);
            if (pLBPlayerNode.m_iNextWeaponLevel == -1)
            {
                BY_LbHttpMsgReq.SendForgeGunInfoReq();
                return;
            }
            MatchPrivilege matchPrivilege = BY_MatchProfiles.GetMatchPrivilege();
            int nowBet = (int)pLBPlayerNode.m_iGunBetValue;
            int nextBet = pLBPlayerNode.m_iNextWeaponLevel;
            // The tick starts hidden; UpdateMaterialsInfo shows it again only when the owned
            // essence exceeds the requirement.
            this.tick_spr.gameObject.SetActive(false);
            this.UpdateMaterialsInfo(nextBet);
            this.UpdateBetInfo(nowBet, nextBet);
            this.UpdateForgeButton();
        }

        //更新材料信息
        private void UpdateMaterialsInfo(int iNextBet)
        {
            this.iNeedMaterials = new int[4];
            this.iNeedMaterials[0] = pLBPlayerNode.m_iNeedMaterial0;
            this.iNeedMaterials[1] = pLBPlayerNode.m_iNeedMaterial1;
            this.iNeedMaterials[2] = pLBPlayerNode.m_iNeedMaterial2;
            this.iNeedMaterials[3] = pLBPlayerNode.m_iNeedMaterial3;

            this.iCurMaterials = new int[4];
            // Prop ids 350 to 353 give the owned counts for slots 0 to 3; prop 354, read below, is
            // the essence count.
            this.iCurMaterials[0] = pLBPlayerNode.GetPropNum(350);
            this.iCurMaterials[1] = pLBPlayerNode.GetPropNum(351);
            this.iCurMaterials[2] = pLBPlayerNode.GetPropNum(352);
            this.iCurMaterials[3] = pLBPlayerNode.GetPropNum(353);

            this.tick_spr.gameObject.SetActive(false);
            if (iNextBet > 0)
            {
                for (int i = 0; i < lab_needMSuffArr.Length; i++)
                {
                    // Each slot shows owned/needed with colour tags, and both glow effects turn on
                    // only when owned is at least needed.
                    lab_needMSuffArr[i].text = "[ffc027]" + this.iCurMaterials[i] + "[00feb3]/" + this.iNeedMaterials[i] + "[-]";
                    lab_eff_material_1Arr[i].SetActive(this.iCurMaterials[i] >= this.iNeedMaterials[i]);
                    lab_eff_material_Arr[i].SetActive(this.iCurMaterials[i] >= this.iNeedMaterials[i]);
                }

                int iCurSuff = pLBPlayerNode.GetPropNum(354);
                lab_needSuff.text = iCurSuff + "[ffeb00]/" + pLBPlayerNode.m_iSucNeedEssence + "[-]";
                lab_needSuff.gameObject.SetActive(true);

                if (iCurSuff > 0)
                {
                    spr_bar.gameObject.SetActive(true);
                    // Bar width is 152 times owned/needed essence, capped at 1. For example, 30 of
                    // 60 gives 76, and 90 of 60 gives 152 with the tick shown. The tick is set
                    // only when the ratio goes above 1, so exactly meeting the requirement leaves
                    // it off. A zero requirement makes the float ratio infinite, which is then
                    // capped.
                    float per = (float)iCurSuff / (float)pLBPlayerNode.m_iSucNeedEssence;
                    if (per > 1) 
                    { 
                        per = 1; 
                        tick_spr.gameObject.SetActive(true);
                    }
                    spr_bar.width = (int)(152 * per);
                }
                else
                {
                    spr_bar.gameObject.SetActive(false);
                }
            }
            else
            {
                // When there is no next level, every slot shows "--/--" with its effects off, and
                // the essence bar is hidden.
                for (int i = 0; i < lab_needMSuffArr.Length; i++)
                {
                    lab_needMSuffArr[i].text = "--/--";
                    lab_eff_material_Arr[i].SetActive(false);
                    lab_eff_material_1Arr[i].SetActive(false);
                }

                lab_needSuff.text = string.Empty;
                lab_needSuff.gameObject.SetActive(true);

                spr_bar.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Fills the header's level numbers and the bonus label from the match privilege, then
        /// reloads the gun model.
        /// </summary>
        private void UpdateBetInfo(int iCurBet, int iNextBet)
        {
            MatchPrivilege matchPrivilege = BY_MatchProfiles.GetMatchPrivilege();
            if (iNextBet > 0)
            {
                this.next_forge_lab.text = this.curStr;
                lab_top_next_1_level.text = iCurBet.ToString();
                lab_top_next_2_level.text = iNextBet.ToString();

                // At the top bet the bonus is the privilege maximum. Below it, the bonus grows by
                // m_iPerAdd for each full m_iPerBetAdd step above m_iMinBetAdd, using integer
                // division; for example, next 1550, minimum 1000, step 100 and add 1 give "+5%".
                if (iNextBet == BY_LBGlobalParam.m_iMaxGunBet)
                {
                    match_score_lab.text = "+" + matchPrivilege.m_iMaxAdd.ToString() + "%";
                }
                else
                {
                    match_score_lab.text = "+" + (iNextBet - matchPrivilege.m_iMinBetAdd) / matchPrivilege.m_iPerBetAdd * matchPrivilege.m_iPerAdd + "%";
                }
            }
            else
            {
                // Top-level display: no level numbers, the maximum bonus, and all forge effects
                // hidden.
                this.next_forge_lab.text = TextLib.GetText("alert_580");
                lab_top_next_1_level.text = string.Empty;
                lab_top_next_2_level.text = string.Empty;
                match_score_lab.text = "+" + matchPrivilege.m_iMaxAdd + "%";
                this.SetAnimAndEff_Hide();
            }

            this.lab_top_anim.enabled = false;
            lab_top_next_eff.SetActive(false);

            // A gun number of 0 or below falls back to model 1000.
            int showId = this.curGunNum;
            if (showId <= 0)
            {
                showId = 1000;
            }

            // On every refresh the previous model is destroyed and a fresh prefab is loaded under
            // cannon_gun with a zeroed local position, zeroed rotation and unit scale.
            GameObject.DestroyImmediate(gun_Model);
            this.gun_Model = AssetUtil.GetAsset(0, "Game/gunInfo/prefabNew/gun_" + showId, true) as GameObject;
            this.gun_Model.transform.parent = this.cannon_gun.transform;
            this.gun_Model.transform.localPosition = new Vector3(0, 0, 0);
            this.gun_Model.transform.localEulerAngles = new Vector3(0, 0, 0); ;
            this.gun_Model.transform.localScale = Vector3.one;
            this.gun_Model.SetActive(true);
        }

        //强化按钮状态更新
        private void UpdateForgeButton()
        {
            MatchPrivilege matchPrivilege = BY_MatchProfiles.GetMatchPrivilege();
            int status = 0;

            bool betEnough = true;
            bool materialEnough = true;
            bool essenceEnough = true;

            // A bet below the privilege's minimum makes the forge unavailable, whatever the
            // materials are.
            if (pLBPlayerNode.m_iGunBetValue < matchPrivilege.m_iMinBetAdd)
            {
                betEnough = false;
            }

            // The loop stops at the first slot whose owned count is below its need.
            for (int i = 0; i < 4; i++)
            {
                if (this.iCurMaterials[i] < this.iNeedMaterials[i])
                {
                    materialEnough = false;
                    break;
                }
            }

            // Essence counts as enough only while the tick is showing, so status 2 versus 3
            // reflects the player's tick choice, not just the stock.
            if (!this.tick_spr.gameObject.activeSelf)
            {
                essenceEnough = false;
            }

            // The button glow is cleared first and turned back on only for statuses 2 and 3, the
            // two cases in which OnClick sends a request.
            this.btn_effect.SetActive(false);

            //status : 0:倍数不足, 1:材料不足, 2:原油不足,继续, 3:强化, 4:已满级
            if (!betEnough)
            {
                // The branches are checked in priority order, so a low bet reports 0 even at the
                // top level or with materials missing.
                status = 0;
            }
            else if (pLBPlayerNode.m_iNextWeaponLevel <= 0)
            {
                status = 4;
            }
            else if (!materialEnough)
            {
                status = 1;
            }
            else if (!essenceEnough)
            {
                status = 2;
                this.btn_effect.SetActive(true);
            }
            else
            {
                status = 3;
                this.btn_effect.SetActive(true);
            }
            this.m_iCurForgeStatus = status;
        }

        //是否需要动画和特效
        private void SetAnimAndEff_Hide()
        {
            cannon_gun_anim.enabled = false;
            lab_top_anim.enabled = false;
            top_num_anim.enabled = false;
            top_num_delay.enabled = false;

            lab_top_next_eff.SetActive(false);
            // lab_top_next_eff's Delay is left enabled while the effect object itself is hidden.
            lab_top_next_eff.GetComponent<Delay>().enabled = true;

            eff_qianghua.SetActive(false);

            Delay delay = this.top_num_anim.GetComponent<Delay>();
            delay.enabled = false;

            for (int i = 0; i < this.lab_needMSuffArr.Length; i++)
            {
                this.lab_eff_material_Arr[i].SetActive(false);
                this.lab_eff_material_1Arr[i].SetActive(false);
            }

            this.top_num_delay.enabled = false;
            this.lab_top_next_eff.SetActive(false);
            this.eff_qianghua.SetActive(false);
        }

        #endregion

        #region 按钮点击
        //处理按钮点击
        protected override void OnClick(GameObject go)
        {
            //如果按钮找不到，可用保存对象功能来查找
            //1.具体解方法参照-- 1.打开Hierarchy节点另开一个窗口。 2.然后选中UIroot节点，根快捷键Ctrl+6，将会把该对象锁定到开的窗口
            //2.打开检索窗口Project窗口，查看路径：聚焦这个脚本，根快捷键Ctrl+3，会定位到脚本目录；点击最顶层（Assets）节点，按快捷键Ctrl+H，则显示对象存放的资源路径

            //教学用，这两个教学代码为了防止玩家误触引起的
            if (this.isShowTeach && !this.spr_teach_alert01.gameObject.activeSelf)
            {
                // First teaching click: the typewriter text is finished if still running, voice
                // dz_2 gives way to dz_3, and alert01 is shown. Returning here keeps the click
                // from reaching any button behind the overlay.
                if (!this.writerEffect01.IsFinish())
                {
                    this.writerEffect01.Finish();
                }

                PokerCommon.Music.MusicManage.StopSoundEffect("dz_2");
                PokerCommon.Music.MusicManage.PlayMusicByNum("dz_3", PokerCommon.Music.MusicManage.AudioSourceType.Type_Special_Teach);
                this.spr_teach_alert01.gameObject.SetActive(true);
                return;
            }
            else if (this.spr_teach_alert01.gameObject.activeSelf)
            {
                // Second teaching click, made while alert01 is showing, closes both alerts and
                // resumes the channels that ShowUI stopped.
                PokerCommon.Music.MusicManage.StopSoundEffect("dz_3");
                PokerCommon.Music.MusicManage.ResumeMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_BgMusic);
                PokerCommon.Music.MusicManage.ResumeMusic(PokerCommon.Music.MusicManage.AudioSourceType.Type_Sound);

                this.spr_teach_alert01.gameObject.SetActive(false);
                this.spr_teach_alert02.gameObject.SetActive(false);
                isShowTeach = false;
                return;
            }
            else if (go == this.tick_spr_Bg.gameObject)
            {
                // Tick toggle. A showing tick is cleared. Otherwise the tick is set only when the
                // owned essence covers the requirement and the gun is not at the top level; in the
                // other cases an alert gives the shortfall (for example, 40 owned of 60 reports
                // 20) or the top-level message.
                if (this.tick_spr.gameObject.activeSelf)
                {
                    this.tick_spr.gameObject.SetActive(false);
                    this.UpdateForgeButton();
                }
                else if (pLBPlayerNode.GetPropNum(354) < pLBPlayerNode.m_iSucNeedEssence)
                {
                    int needNum = pLBPlayerNode.m_iSucNeedEssence - pLBPlayerNode.GetPropNum(354);
                    if (needNum > 0)
                    {
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_087", new object[] { needNum }), null);
                    }
                }
                else if (m_iCurForgeStatus == 4)
                {
                    BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_088"), null);
                }
                else
                {
                    this.tick_spr.gameObject.SetActive(true);
                    this.UpdateForgeButton();
                }
            }
            else if (go == this.forge_btn.gameObject)
            {
                // Ignored while a forge request is outstanding.
                if (isSending)
                {
                    return;
                }
                // Statuses 2 and 3 both send a request; SendForgeGunReq decides from the tick
                // whether essence goes with it.
                switch (m_iCurForgeStatus)
                {
                    case 0:
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_086"), null);
                        break;
                    case 1:
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_089"), null);
                        break;
                    case 2:
                    case 3:
                        //发送强化请求
                        this.SendForgeGunReq();
                        break;
                    case 4:
                        BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_088"), null);
                        break;
                }
                // The tick is cleared after every press, after SendForgeGunReq has read it, so
                // essence must be ticked again for the next attempt.
                this.tick_spr.gameObject.SetActive(false);
            }
            else if (go == this.btn_close.gameObject)
            {
                // Closing is refused while a forge request is pending.
                if (!UI_Forge.isSending)
                {
                    UIManager.DestroyUI(UI_Id.UIId_Lb_Forge);
                }
            }
        }
        #endregion

        /// <summary>
        /// Static entry that refreshes and activates the live instance, then reports the current
        /// bet value to task and activity progress; it does nothing when no instance exists.
        /// </summary>
        public static void SendMessageAfterShow()
        {
            //收到消息再显示界面
            if (UI_Forge.self != null)
            {
                UI_Forge.self.UpdateForgeInfo();
                UI_Forge.self.gameObject.SetActive(true);

                Task.AddTaskTimes((int)Task.Type.task_forge_celling, (int)UI_Forge.self.pLBPlayerNode.m_iGunBetValue, null);
                Task.AddTaskTimes((int)Task.Type.task_forge_special, (int)UI_Forge.self.pLBPlayerNode.m_iGunBetValue, null);
                CustomizeActivityManage.UpdateActivityProgress(CustomActivity.BY_CustomizeActivityData.ActivityType.CA_GunRatioRise, (int)UI_Forge.self.pLBPlayerNode.m_iGunBetValue);

                //全屏操作
                MyRoot.Enter_FullScreenUI_Hide();

            }
        }

        //发送强化请求
        private void SendForgeGunReq()
        {
            UI_Forge.isSending = true;

            // Essence is sent only when ticked, and then as the full m_iSucNeedEssence amount;
            // otherwise 0 is sent. The value is also stored on the player node, and the next level
            // and the four needed counts come from it too.
            pLBPlayerNode.m_iUseEssence = this.tick_spr.gameObject.activeSelf ? pLBPlayerNode.m_iSucNeedEssence : 0;
            BY_LbHttpMsgReq.SendForgeGunReq(pLBPlayerNode.m_iNextWeaponLevel, pLBPlayerNode.m_iNeedMaterial0,
                                                pLBPlayerNode.m_iNeedMaterial1, pLBPlayerNode.m_iNeedMaterial2,
                                                pLBPlayerNode.m_iNeedMaterial3, pLBPlayerNode.m_iUseEssence);
        }

        //播放强化成功动画
        public void PlaySuccessAni()
        {
            // The screen collider panel is opened before the success sound and effects start.
            BY_LbScreenColliderPanel.OpenUI(-1, false);
            PokerCommon.Music.MusicManage.PlayMusicByNum("labby_forge", -1);
            this.eff_QHCG.SetActive(true);
            this.eff_QHSB.SetActive(false);
            // lab_temp_1 keeps showing the old level until top_num_delay's delay time has passed;
            // Hide_lab_temp_1 then clears it and changes the header text.
            lab_temp_1.text = this.lab_top_next_1_level.text;

            // Each CancelInvoke drops a pending call from an earlier run, so only one of each
            // timer is scheduled.
            CancelInvoke("Hide_lab_temp_1");
            Invoke("Hide_lab_temp_1", top_num_delay.delayTime);


            this.SetAnimAndEff_Success();

            CancelInvoke("HideSuccessAni");
            // After 2.5 seconds, HideSuccessAni restores the labels, refreshes the panel and
            // reports the new bet.
            Invoke("HideSuccessAni", 2.5f);
        }

        private void HideSuccessAni()
        {
            // Label 1 is set back to full alpha, origin and unit scale, and label 2 is made
            // transparent, undoing the number animation before the refreshed values are drawn.
            this.lab_top_next_1_level.alpha = 1;
            this.lab_top_next_1_level.transform.localPosition = Vector3.zero;
            this.lab_top_next_1_level.transform.localScale = Vector3.one;

            this.lab_top_next_2_level.alpha = 0;
            this.UpdateForgeInfo();
            UIManager.HideUI("-104");
            PokerCommon.Music.MusicManage.PlayMusicByNum("labby_forge_down", -1);

            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_090", new object[] { this.pLBPlayerNode.m_iGunBetValue }), string.Empty, null, false, null, type: BY_AlertPanel.ShowType.type_Common);
            // Clearing the flag after the refresh and the alert re-enables the forge and close
            // buttons.
            UI_Forge.isSending = false;
        }

        private void Hide_lab_temp_1()
        {
            lab_temp_1.text = string.Empty;
            next_forge_lab.text = TextLib.GetText("alert_457");
        }

        //设置动画和特效为成功
        private void SetAnimAndEff_Success()
        {
            cannon_gun_anim.enabled = true;
            lab_top_anim.enabled = true;
            top_num_anim.enabled = true;

            // Stop followed by Play restarts each clip from the start, even if an earlier run is
            // still playing.
            cannon_gun_anim.Stop();
            cannon_gun_anim.Play();
            lab_top_anim.Stop();
            lab_top_anim.Play();
            top_num_anim.Stop();
            top_num_anim.Play();

            // The Delay is switched off and on so it is re-enabled for this run.
            Delay delay = this.top_num_anim.GetComponent<Delay>();
            delay.enabled = false;
            delay.enabled = true;

            this.top_num_delay.enabled = true;
            this.lab_top_next_eff.SetActive(true);
            // eff_qianghua is deactivated and then activated so its effect restarts; the caller's
            // choice between eff_QHCG and eff_QHSB decides which child shows.
            this.eff_qianghua.SetActive(false);
            this.eff_qianghua.SetActive(true);
        }

        //播放强化失败动画
        public void PlayFailAni(int iFailGetEssence)
        {
            BY_LbScreenColliderPanel.OpenUI(-1, false);
            // Stored for HideFailAni, which runs 1.8 seconds later.
            m_iFailGetEssence = iFailGetEssence;
            PokerCommon.Music.MusicManage.PlayMusicByNum("labby_forge", -1);
            this.eff_QHCG.SetActive(false);
            this.eff_QHSB.SetActive(true);

            this.SetAnimAndEff_Fail();

            this.next_forge_lab.text = this.curStr;

            CancelInvoke("HideFailAni");
            Invoke("HideFailAni", 1.8f);
        }

        private void HideFailAni()
        {
            // After the refresh, the alert reports the essence gained and isSending is cleared,
            // allowing another attempt.
            this.UpdateForgeInfo();
            UIManager.HideUI("-104");
            PokerCommon.Music.MusicManage.PlayMusicByNum("labby_forge_fail", -1);

            BY_AlertPanel.m_instance.Display(TextLib.GetText("alert_091", new object[] { this.m_iFailGetEssence }), string.Empty, null, false, null, type: BY_AlertPanel.ShowType.type_Common);
            UI_Forge.isSending = false;
        }

        //设置动画和特效为失败
        private void SetAnimAndEff_Fail()
        {
            // A failure plays only the effect burst; the gun, header and number animations stay
            // disabled.
            cannon_gun_anim.enabled = false;
            lab_top_anim.enabled = false;
            top_num_anim.enabled = false;
            Delay delay = this.top_num_anim.GetComponent<Delay>();
            delay.enabled = false;

            this.top_num_delay.enabled = false;
            this.lab_top_next_eff.SetActive(false);
            this.eff_qianghua.SetActive(false);
            this.eff_qianghua.SetActive(true);
        }

        /// <summary>
        /// 读图处理函数
        /// </summary>
        private void LabReadMoreFormLib()
        {

            // The alert and font sprites and the two texts are loaded from the library only when
            // isReadFromLib is set; otherwise the scene's own content stays.
            if (!BY_BasePanel.isReadFromLib)
            {
                return;
            }
            else
            {
                GameTools.SetPicUISprite(spr_alert_libpic, "dz_ui_7", true);


                lab_success_libtext.text = TextLib.GetText("alert_448");
                lab_score_libtext.text = TextLib.GetText("alert_456");
                GameTools.SetPicUISprite(spr_font_libpic, "by_dz_btn_dz", true);

            }
        }

        public UITexture BG;

        //-------ipad拉伸--时间：19-4-23----备注：8:7节点的8:10处理的节点和8:7同样---------
        Transform tm_top;//Y
        /// <summary>
        /// These transforms are cached in Awake only on iPad and stay null elsewhere; each trailing
        /// note names the axis that is adjusted.
        /// </summary>
        Transform tm_top_btn_close;//Y
        Transform tm_tex_bg;//scaleY
        Transform tm_bottom_spr_alert_libpic;//Y
        Transform tm_bottom_5;//Y
        Transform tm_bottom_6;//Y
    }
}
