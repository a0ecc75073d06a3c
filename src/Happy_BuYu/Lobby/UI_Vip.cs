/*
 * Shows the VIP levels as a sliding strip of nine cannons that the player pages through with arrow
 * buttons or by dragging, together with a progress bar toward the next level. ShowUI finds the
 * cannon objects and reads the recharge total from the lobby or in-game player node; the static
 * before/after totals override it when set. From that total it derives the current level and moves
 * the strip to the selected cannon. MoveGun starts every cannon's position tween and schedules
 * MoveFinish, which re-highlights the selection and calls ShowGunInfo; that call clears isMove,
 * which blocks drags and most clicks. Any other panel hidden on show is reactivated on hide,
 * destroy or Close.
 */
using UnityEngine;
using Happy_BuYu;
using DG.Tweening;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Game;
using PokerCommon.Util;
using Happy_BuYu.Lobby;
using Happy_BuYu.UITool;
using PokerCommon.Music;
using PokerUtil;
using Sdk;

namespace Happy_BuYu.Lobby
{
    class UI_Vip : BY_BasePanel
    {
        private const string TAG = "UI_Vip ";
        public const string RECEIVE_VIP_GUN = "receiveVipGun";

        /// <summary>
        /// Set in Awake and cleared only in DestroyUI, so it still points at this panel after
        /// HideUI.
        /// </summary>
        public static UI_Vip self;

        public UIButton by_gz_btn_xp_L;
        public UIButton by_gz_btn_xp_R;

		public UIButton btn_close;

		public UISprite spr_top_name;

		public UISprite spr_vipinfo_1;
		public UISprite spr_vipinfo_2;
		public UISprite spr_vipinfo_3;
		public UISprite spr_vipinfo_4;
		public UISprite spr_vipinfo_5;
		/// <summary>
		/// Filled by ShowUI from the five public sprites and five child labels; row i shows line i
		/// of the selected level's description.
		/// </summary>
		private UISprite[] spr_vipinfoArr = new UISprite[5];
		private UILabel[] lab_vipinfoArr = new UILabel[5];

		public UILabel lab_viplv;

		public UISprite spr_vip_bar;
		public UILabel lab_b_viplv_L;
		public UILabel lab_b_viplv_R;
		public UILabel lab_b_exp;
        public UILabel vip_max_lab;

        public GameObject tm_Rvip;
		public UILabel next_vipBNeedRMB_lab;

		public UIButton charge_btn;

        public UISprite max_spr;

		public UITexture BG;

		private MessageCallBack OnInfullFunc;
        /// <summary>
        /// 标签占位，用于拖动炮台
        /// </summary>
        public UILabel lab_boxCollider;
        
        /// <summary>
        /// Screen x of the mouse when a press started on lab_boxCollider; OnDrag measures the drag
        /// distance from it.
        /// </summary>
        private float rememberX;

		/// <summary>
		/// Index into the per-cannon arrays and into BY_VipProfiles.m_lisVipAttribute; MoveGun
		/// keeps it within 0..gunMaxCount-1.
		/// </summary>
		private int selectGun;
        /// <summary>
        /// True from MoveGun until ShowGunInfo runs at the end of MoveFinish; drags and most clicks
        /// are ignored meanwhile.
        /// </summary>
        private bool isMove;
		private GameObject shuoming;

		private int curVipLv;

        private MessageCallBack OnCloseFunc;

		public int m_iScrollMini = -600;
        public const int m_iScrollMax = 0;
        public static Color m_sc_gray = new Color(103.0f / 255.0f, 103.0f / 255.0f, 103.0f / 255.0f);


        /// <summary>
        /// Sizes every per-cannon array; ShowUI expects children cannon_0 to cannon_8 under
        /// cannon_all.
        /// </summary>
        private static int gunMaxCount = 9;
		/// <summary>
		/// The strip's x is startX - spaceX * selectGun, so with selectGun 2 every cannon parent
		/// sits at 648 - 630 = 18.
		/// </summary>
		private float startX = 648.0f;
		private float spaceX = 315.0f;

		private GameObject[] gunObjArr = new GameObject[gunMaxCount];
        private TweenPosition[] tweemPosArr = new TweenPosition[gunMaxCount];
        private TweenRotation[] tweemPotArr = new TweenRotation[gunMaxCount];
        /// <summary>
        /// At most six materials per cannon; renderers past the sixth keep their material unchanged
        /// by SetMaterial.
        /// </summary>
        private Material[][] gunMtArr = new Material[gunMaxCount][];
        private Material[] seatMtArr = new Material[gunMaxCount];
        private UISprite[] spr_lockArr = new UISprite[gunMaxCount];

        private float alpha_gray = 0.5f;

		private Color lockColor = new Color(144.0f / 255.0f, 144.0f / 255.0f, 144.0f / 255.0f);

		/// <summary>
		/// Rest rotation of each cannon, captured after layout, restored on unselected cannons so a
		/// stopped rotation tween leaves no tilt.
		/// </summary>
		private Vector3[] vAngleArr = new Vector3[gunMaxCount];
        //累计充值金额
        public static int m_iBeforeTotalInfull = -1;
        public static int m_iAfterTotalInfull = -1;
        /*------------------------等级界面打开方式------------------------*/
        public static int openByMenu = 1;       //菜单打开
        public static int openByUIButtom = 2;   //点击UI打开
        public static int openByVipLevUp = 3;   //升级

        private int m_iTotalInfullNum;
        private int m_iInfullNumShow;

        private bool isAtLobby;
        private BY_LbPlayerNode lobbyPlayerNode;
        private BY_GamePlayerNode gamePlayerNode;

        private int openType;

		//editor UI
		public UISprite Spr_vip;
		public UISprite Spr_Lvip;
		public UISprite Spr_Rvip;
		public UILabel lab_score_libtext;
		public UISprite spr_font_libpic;

        //UIPad
        private Transform tm_top;
        private Transform tm_top_btn_close;
        private Transform tm_tex_bg;
        private Transform tm_bottom_6;
        private Transform tm_move_cannon_all;
        private Transform tm_move_shuoming;

        /// <summary>
        /// The other panel deactivated while this one is open, restored on hide, destroy or Close.
        /// </summary>
        private BY_BasePanel hide_BasePanel;

		/// <summary>
		/// self is set before base.Awake. On iPad the top bar, close button and bottom block are
		/// repositioned, the background is scaled, and the cannon strip and description move down
		/// 43 units.
		/// </summary>
		public override void Awake()
		{
            self = this;
            base.Awake();

            if (BY_GlobalData.isIPad)
            {
                Transform tm_root = this.transform.parent;

                tm_top = this.transform.FindChild("top");
                tm_top_btn_close = btn_close.transform;
                tm_tex_bg = this.transform.FindChild("BG");
                tm_bottom_6 = this.transform.FindChild("6");
                tm_move_cannon_all = this.transform.FindChild("cannon_all");
                tm_move_shuoming = this.transform.FindChild("shuoming");

                GameTools.SetIPadPosY(tm_top, 0.0f);
                GameTools.SetIPadPosY(tm_top_btn_close, 0.0f);
                GameTools.SetIPadPosY(tm_bottom_6, 0.0f);
                GameTools.SetIPadScaleY(tm_tex_bg);

                tm_move_cannon_all.localPosition = new Vector3(tm_move_cannon_all.localPosition.x, tm_move_cannon_all.localPosition.y - 43, tm_move_cannon_all.localPosition.z);
                tm_move_shuoming.localPosition = new Vector3(tm_move_shuoming.localPosition.x, tm_move_shuoming.localPosition.y - 43, tm_move_shuoming.localPosition.z);
            }
            else
            {
                //确保设计分辨率和屏幕分辨率不一样的时候close按钮也能刚好在右上角
                GameTools.PosAdjust_CenterAnchor(transform.parent, btn_close.gameObject);
            }
		}

		/// <summary>
		/// Leaves full-screen mode unless the bag panel is open, in which case its right side is
		/// shown again; then restores the hidden panel and deactivates this one.
		/// </summary>
		public override void HideUI()
		{
            base.HideUI();

            if (UI_Bag.self == null || !UI_Bag.self.gameObject.activeSelf)
            {
                //主播请求关闭全屏界面的弹窗
                MyRoot.Exit_FullScreenUI_Show();
            }
            else
            {
                UI_Bag.ShowRight();
            }

            if (hide_BasePanel != null && hide_BasePanel.gameObject)
            {
                hide_BasePanel.gameObject.SetActive(true);
            }

			this.gameObject.SetActive (false);
		}
        
        /// <summary>
        /// Same restoration as HideUI, but clears self instead of deactivating.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();

            if (UI_Bag.self == null || !UI_Bag.self.gameObject.activeSelf)
            {
                //主播请求关闭全屏界面的弹窗
                MyRoot.Exit_FullScreenUI_Show();
            }
            else
            {
                UI_Bag.ShowRight();
            }

            if (hide_BasePanel != null && hide_BasePanel.gameObject)
            {
                hide_BasePanel.gameObject.SetActive(true);
            }

            self = null;
        }

        public override void ShowUI(System.Object objEx)
        {
            base.ShowUI(objEx);
            Tools.SetUICloseBtnBoxCollider(btn_close);

            LabReadMoreFormLib();

            // Only the first of the three panels found showing, in this order, is hidden.
            hide_BasePanel = null;
            if (BY_BasePanel.CheckIsUIShowState(UI_FastMatchSignUp.self)) {
                hide_BasePanel = UI_FastMatchSignUp.self;
            }
            else if (BY_BasePanel.CheckIsUIShowState(UI_MatchModel.GetInstance())) {
                hide_BasePanel = UI_MatchModel.GetInstance();
            }
            else if (BY_BasePanel.CheckIsUIShowState(Daily.UI_DailyChoiceRoom.GetInstance())) {
                hide_BasePanel = Daily.UI_DailyChoiceRoom.GetInstance();
            }

            if (hide_BasePanel != null && hide_BasePanel.gameObject) {
                hide_BasePanel.gameObject.SetActive(false);
            }

            // Decides below which player node supplies the recharge total and which charge handler
            // is used.
            this.isAtLobby = BY_GlobalData.GetGameState() == BY_GlobalData.State_Game.State_Lobby;

            GameTools.SetRightCloseBtnPos(transform, btn_close);

			spr_vipinfoArr [0] = spr_vipinfo_1;
			spr_vipinfoArr [1] = spr_vipinfo_2;
			spr_vipinfoArr [2] = spr_vipinfo_3;
			spr_vipinfoArr [3] = spr_vipinfo_4;
			spr_vipinfoArr [4] = spr_vipinfo_5;

			for(int i = 0; i < lab_vipinfoArr.Length; ++i)
			{
				lab_vipinfoArr[i] = transform.FindChild("shuoming/by_gz_xx_bg/spr_vipinfo_" + (i+1) + "/lab_vipinfo").GetComponent<UILabel>();
			}

            tm_Rvip = this.transform.FindChild("6/shengji/tm_Rvip").gameObject;
			shuoming = this.transform.FindChild ("shuoming").gameObject;

            for (int i = 0; i < gunObjArr.Length; ++i)
            {
                gunObjArr[i] = this.transform.FindChild("cannon_all/cannon_" + i).gameObject;
                tweemPosArr[i] = gunObjArr[i].GetComponent<TweenPosition>();
                // The same 0.6 s is the Invoke delay in MoveGun, so MoveFinish fires as the slide
                // ends.
                tweemPosArr[i].duration = 0.6f;
                tweemPosArr[i].enabled = false;
                // selectGun still holds the previous show's value here; MoveFinish later
                // re-applies the highlight for the real selection.
                bool isSelect = i == selectGun;

                Transform tmCannon = gunObjArr[i].transform.FindChild("cannon_gun" + i);
                tweemPotArr[i] = tmCannon.GetComponent<TweenRotation>();
                tweemPotArr[i].enabled = isSelect;

                MeshRenderer[] meshRenderArr = tmCannon.GetComponentsInChildren<MeshRenderer>();
                int index = 0;
                // Fixed at six slots; slots without a renderer stay null and SetMaterial skips
                // them.
                gunMtArr[i] = new Material[6];
                if (meshRenderArr != null) {
                    for (int k = 0; k < meshRenderArr.Length; k++) {
                        if (index < gunMtArr[i].Length) {
                            gunMtArr[i][index] = meshRenderArr[k].material;
                            index++;
                        }

                        // Every renderer's BY_SZUIRenderQueueToWidget is pointed at BG with offset
                        // 1, added only if missing so repeat shows reuse it.
                        BY_SZUIRenderQueueToWidget bySZqueueWidget = meshRenderArr[k].gameObject.GetComponent<BY_SZUIRenderQueueToWidget>();
                        if (bySZqueueWidget == null) {
                            bySZqueueWidget = meshRenderArr[k].gameObject.AddComponent<BY_SZUIRenderQueueToWidget>();
                        }
                        bySZqueueWidget.widget = BG;
                        bySZqueueWidget.rendererQOffset = 1;
                    }
                }
                SkinnedMeshRenderer[] sKmeshRenderArr = tmCannon.GetComponentsInChildren<SkinnedMeshRenderer>();
                if (sKmeshRenderArr != null) {
                    for (int k = 0; k < sKmeshRenderArr.Length; k++) {
                        if (index < gunMtArr[i].Length) {
                            gunMtArr[i][index] = sKmeshRenderArr[k].material;
                            index++;
                        }
                        BY_SZUIRenderQueueToWidget bySZqueueWidget = sKmeshRenderArr[k].gameObject.GetComponent<BY_SZUIRenderQueueToWidget>();
                        if (bySZqueueWidget == null) {
                            bySZqueueWidget = sKmeshRenderArr[k].gameObject.AddComponent<BY_SZUIRenderQueueToWidget>();
                        }
                        bySZqueueWidget.widget = BG;
                        bySZqueueWidget.rendererQOffset = 1;
                    }
                }
                for (int k = 0; k < gunMtArr[i].Length; k++) {
                    SetMaterial(gunMtArr[i][k], isSelect);
                }

                Transform tmSit = gunObjArr[i].transform.FindChild("cannon_Base" + i);
                meshRenderArr = tmSit.GetComponentsInChildren<MeshRenderer>();
                // Only the first MeshRenderer of the base is tinted and queued, so each base needs
                // at least one.
                seatMtArr[i] = meshRenderArr[0].material;
                SetMaterial(seatMtArr[i], isSelect);
                BY_SZUIRenderQueueToWidget bySZqueueWidgetEx = meshRenderArr[0].gameObject.GetComponent<BY_SZUIRenderQueueToWidget>();
                if (bySZqueueWidgetEx == null) {
                    bySZqueueWidgetEx = meshRenderArr[0].gameObject.AddComponent<BY_SZUIRenderQueueToWidget>();
                }
                bySZqueueWidgetEx.widget = BG;
                bySZqueueWidgetEx.rendererQOffset = 1;


                // Cannon and base are laid out at spaceX steps; for i = 1 the cannon sits at x
                // -330, z -500 and its base at x -341, z 0.
                Vector3 vTemp;
                vTemp.x = -645 + spaceX * i;
                vTemp.y = 0;
                vTemp.z = -500;
                tmCannon.localPosition = vTemp;

                vTemp.x = -656 + spaceX * i;
                vTemp.y = 0;
                vTemp.z = 0;
                tmSit.localPosition = vTemp;

                vAngleArr[i] = tmCannon.localEulerAngles;

                // Lock sprite found by the name suo plus the index under the base.
                spr_lockArr[i] = PokerUtil.TransforUtil.GetBone("suo" + i, tmSit).GetComponent<UISprite>();
            }
            // Arrows stay hidden until selectGun is known below.
            by_gz_btn_xp_L.gameObject.SetActive(false);
            by_gz_btn_xp_R.gameObject.SetActive(false);

			if(isAtLobby)
			{
                //大厅模式
                lobbyPlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
                // The lobby total is divided by 100 with integer truncation, so 12345 becomes 123;
                // the in-game count is used as is.
                m_iTotalInfullNum = (int)lobbyPlayerNode.m_iTotalInfullNum / 100;
				m_iInfullNumShow = 0;
                OnInfullFunc = BY_LbMainMediator.Instance.OnVipInfull;
			}
			else
			{
                //非大厅模式
                gamePlayerNode = PokerCommon.Util.GDUtil.myPlay as BY_GamePlayerNode;
				m_iTotalInfullNum = (int)gamePlayerNode.m_iInfullCount;
				m_iInfullNumShow = gamePlayerNode.m_iInfullCount;
                OnInfullFunc = UI_PayWait.VipInfull;
			}

            // OnCloseFunc is set only in game after a level-up open; the close button calls it
            // once.
            if (!isAtLobby && objEx != null && (int)objEx == openByVipLevUp)
            {
                OnCloseFunc = UI_PayWait.UseNewGun;
            }
            else
            {
                OnCloseFunc = null;
            }
            if (m_iBeforeTotalInfull >= 0)
            {
                m_iInfullNumShow = m_iBeforeTotalInfull;
            }
            if (m_iAfterTotalInfull >= 0)
            {
                m_iTotalInfullNum = m_iAfterTotalInfull;
            }
            
			// UpdateVipLevel reads curVipLv, so it must be set first.
			curVipLv = BY_VipProfiles.GetVipLevel (m_iTotalInfullNum);
            UpdateVipLevel(m_iTotalInfullNum);

            // The cannon at index curVipLv is selected and labelled curVipLv + 1, so level 3 shows
            // cannon 3 labelled 4; clamped to the last profile entry.
            selectGun = curVipLv;

            if(selectGun >= BY_VipProfiles.m_lisVipAttribute.Count)
            {
                selectGun = BY_VipProfiles.m_lisVipAttribute.Count - 1;
            }

            // All cannon parents share one position because each child's own x already carries its
            // spaceX offset.
            Vector3 vTemp1;
            vTemp1.y = gunObjArr[0].transform.localPosition.y;
            vTemp1.z = gunObjArr[0].transform.localPosition.z;
            vTemp1.x = startX - spaceX * selectGun;
            for (int i = 0; i < gunObjArr.Length; ++i)
            {
                gunObjArr[i].transform.localPosition = vTemp1;
            }
            // MoveFinish applies highlight and locks, then fills the description.
            MoveFinish();
            ShowGunInfo();

            by_gz_btn_xp_R.gameObject.SetActive(selectGun < gunMaxCount - 1);
            by_gz_btn_xp_L.gameObject.SetActive(selectGun > 0);

            // Enters full-screen mode and hides the bag's right side; HideUI and DestroyUI undo
            // both.
            MyRoot.Enter_FullScreenUI_Hide();
            this.gameObject.SetActive(true);
            UI_Bag.HideRight();
		}

        /// <summary>
        /// Selected cannons get _BlackValue 1.0 and others 0.4; null materials are skipped.
        /// </summary>
        private void SetMaterial(Material material, bool isSelect)
        {
            if (material == null) {
                return;
            }

            if (isSelect) {
                material.SetFloat("_BlackValue", 1.0f);
            }
            else {
                material.SetFloat("_BlackValue", 0.4f);
            }
        }

		/// <summary>
		/// Type 0 selects the lower index and slides the strip right by spaceX; any other type
		/// selects the higher index. From selectGun 2 (x 18), type 0 tweens to x 333 and selectGun
		/// becomes 1.
		/// </summary>
		private void MoveGun(int type)
		{
            Vector3 vTemp1;
            vTemp1.y = gunObjArr[0].transform.localPosition.y;
            vTemp1.z = gunObjArr[0].transform.localPosition.z;
            vTemp1.x = startX - spaceX * selectGun;

            Vector3 vTemp2 = vTemp1;

			if(type == 0)
			{
                // Returns at either end before isMove is set, so no tween or delayed MoveFinish
                // starts.
                if (selectGun <= 0) return;
				--selectGun;
				vTemp2.x = vTemp1.x + spaceX;
			}
			else
			{
                if (selectGun >= gunMaxCount - 1) return;
				++selectGun;
				vTemp2.x = vTemp1.x - spaceX;
			}
            isMove = true;
            // Every tween gets the same from/to because all cannon parents share one offset.
            for (int i = 0; i < tweemPosArr.Length; ++i)
            {
                tweemPosArr[i].from = vTemp1;
                tweemPosArr[i].to = vTemp2;
                tweemPosArr[i].ResetToBeginning();
                tweemPosArr[i].enabled = true;
            }
            // The description stays hidden until ShowGunInfo turns it back on.
            shuoming.SetActive(false);
            Invoke("MoveFinish", tweemPosArr[0].duration);

            by_gz_btn_xp_R.gameObject.SetActive(selectGun < gunMaxCount - 1);
            by_gz_btn_xp_L.gameObject.SetActive(selectGun > 0);
		}

        private void MoveFinish()
        {
            for (int i = 0; i < tweemPosArr.Length; ++i)
            {
                tweemPosArr[i].enabled = false;
                bool isSelect = i == selectGun;
                tweemPotArr[i].enabled = isSelect;
                if (gunMtArr[i] != null) {
                    for (int k = 0; k < gunMtArr[i].Length; k++) {
                        SetMaterial(gunMtArr[i][k], isSelect);
                    }
                }
                SetMaterial(seatMtArr[i], isSelect);
                if (!isSelect) {
                    // Unselected cannons have their rotation tween off, so their pose is reset to
                    // the stored rest angle.
                    tweemPotArr[i].transform.localEulerAngles = vAngleArr[i];
                }
                
                // Indices at or above curVipLv show a lock: with curVipLv 3, cannons 3 to 8 are
                // locked; the selected lock is white, the others gray.
                spr_lockArr[i].gameObject.SetActive(i >= curVipLv);
                if (isSelect)
                {
                    spr_lockArr[i].color = Color.white;
                }
                else
                {
                    spr_lockArr[i].color = lockColor;
                }
            }

            ShowGunInfo();
        }

		private void ShowGunInfo()
		{
            // selectGun must be a valid index into m_lisVipAttribute.
            VipAttribute vipAttribute = BY_VipProfiles.m_lisVipAttribute[selectGun];

            GameTools.SetPicUISprite(spr_top_name, BY_SpecialGunProfiles.GetName_IconName(vipAttribute.iGunID));
			
			// Description lines come from the text library split on newlines; a charge-amount line
			// is added for levels up to curVipLv + 1 and another line for levels above 1.
			string[] split = Sdk.Tools.splitStr (TextLib.GetText(vipAttribute.szPrivilegeDes), "\n", false);

			if(vipAttribute.iVipLevel <= curVipLv + 1)
			{
				split = Sdk.Tools.addToStrArr(split, TextLib.GetText("alert_586", vipAttribute.iChargeNum));
			}

			if(vipAttribute.iVipLevel > 1)
			{
				split = Sdk.Tools.addToStrArr(split, TextLib.GetText("alert_585"));
			}

			// Only the first five lines are shown; empty or missing lines set that row's sprite
			// alpha to 0.
			for(int i = 0; i < spr_vipinfoArr.Length; ++i)
			{
				if(i < split.Length && !string.IsNullOrEmpty(split[i]))
				{
					spr_vipinfoArr[i].alpha = 1.0f;
					lab_vipinfoArr[i].text = split[i];
				}
				else
				{
					spr_vipinfoArr[i].alpha = 0.0f;
				}
			}

			lab_viplv.text = (selectGun + 1) + "";
			shuoming.SetActive (true);
            isMove = false;
		}

        /// <summary>
        /// A drag of 10 or more pixels right selects the lower index; 10 or more left selects the
        /// higher. rememberX is not reset, so a continued drag moves again once isMove clears.
        /// </summary>
        protected override void OnDrag(GameObject go, Vector2 delta)
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "OnDrag" + go.name);
            }

            if (go == lab_boxCollider.gameObject && !isMove)
            {
                if (Input.mousePosition.x - rememberX >= 10)
                {
                    MoveGun(0);
                }
                else if (Input.mousePosition.x - rememberX <= -10)
                {
                    MoveGun(1);
                }
                return;
            }
        }

        /// <summary>
        /// Records the x on both press and release, since state is not checked.
        /// </summary>
        protected override void OnPress(GameObject go, bool state)
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "OnPress" + go.name);
            }

            if (go == lab_boxCollider.gameObject && !isMove)
            {
                rememberX = Input.mousePosition.x;
                return;
            }
        }

        protected override void OnClick(GameObject go)
        {
            if (CPrint.isPrint)
            {
                Debug.Log(TAG + "click" + go.name);
            }

            // Close works even mid-slide: it runs the close callback once, clears the static
            // totals and plays the close animation.
            if (go == btn_close.gameObject)
            {
                if (OnCloseFunc != null)
                {
                    OnCloseFunc();
                    OnCloseFunc = null;
                }
                m_iBeforeTotalInfull = -1;
                m_iAfterTotalInfull = -1;

                PlayUIOpenVClose(1, "Close");
            }

            // The charge, drag-area and arrow buttons are ignored while sliding.
            if(isMove)
            {
                return;
            }

            // Calls the charge handler for lobby or game, clears the static totals and destroys
            // the panel.
            if(go == charge_btn.gameObject)
            {
                if (OnInfullFunc != null)
                {
                    OnInfullFunc();
                }
                PokerCommon.Music.MusicManage.PlayMusicByNum("by_lobby_btn_1");
                m_iBeforeTotalInfull = -1;
                m_iAfterTotalInfull = -1;

                UIManager.DestroyUI(UI_Id.UIId_Lb_Vip);
            }else if(go == lab_boxCollider.gameObject)
            {
                rememberX = Input.mousePosition.x;
            }else if(go == by_gz_btn_xp_L.gameObject)
            {
                MoveGun(0);
            }else if(go == by_gz_btn_xp_R.gameObject)
            {
                MoveGun(1);
            }
        }

        public void Close()
        {
            if (hide_BasePanel != null && hide_BasePanel.gameObject) {
                hide_BasePanel.gameObject.SetActive(true);
            }

            UIManager.DestroyUI(UI_Id.UIId_Lb_Vip);
        }

        /// <summary>
        /// The level comes from curVipLv, not from the argument. With total 30 and a next-level
        /// charge of 100 the label needs 70, shows 30/100 and fills 0.3; a total of 2 gives 0.02,
        /// raised to the 0.05 minimum.
        /// </summary>
        private void UpdateVipLevel(int iTotalInfullNum)
        {
            m_iTotalInfullNum = iTotalInfullNum;
            int iVipLevel = curVipLv;
            lab_b_viplv_L.text = iVipLevel.ToString();
            if (BY_VipProfiles.GetIsMaxVipLev(iVipLevel))
            {
                max_spr.gameObject.SetActive(true);
                vip_max_lab.gameObject.SetActive(true);
                tm_Rvip.SetActive(false);
                lab_b_exp.text = iTotalInfullNum + "/" + iTotalInfullNum;
                spr_vip_bar.fillAmount = 1.0f;
                next_vipBNeedRMB_lab.gameObject.SetActive(false);
                lab_score_libtext.gameObject.SetActive(false);
			}
            else
            {
				next_vipBNeedRMB_lab.gameObject.SetActive(true);
				lab_score_libtext.gameObject.SetActive(true);
                max_spr.gameObject.SetActive(false);
                vip_max_lab.gameObject.SetActive(false);
                tm_Rvip.SetActive(true);
                int iChargeNum = BY_VipProfiles.GetChargeNum(iVipLevel + 1);
                lab_b_viplv_R.text = (iVipLevel+1).ToString();
                next_vipBNeedRMB_lab.text = (iChargeNum - (iTotalInfullNum)).ToString();
                lab_b_exp.text = iTotalInfullNum + "/" + (iChargeNum);
                float fPercent = 0.0f;
                if (iTotalInfullNum > 0)
                {
                    fPercent = (float) iTotalInfullNum  / (float)(iChargeNum);
                }
				// At a total of 0 the bar is hidden instead of showing the minimum fill.
				if(iTotalInfullNum == 0)
				{
					spr_vip_bar.gameObject.SetActive(false);
				}
				else
				{
					spr_vip_bar.gameObject.SetActive(true);
				}
                if(fPercent < 0.05f)
                {
                    spr_vip_bar.fillAmount = 0.05f;
                }else
                {
                    spr_vip_bar.fillAmount = fPercent;
                }
            }
        }

		/// <summary>
		/// Runs only when isReadFromLib is set, swapping the VIP icons, the max label, the score
		/// text and the charge button art for library versions.
		/// </summary>
		private void LabReadMoreFormLib () {
			if(BY_BasePanel.isReadFromLib) {
				GameTools.SetPicUISprite(Spr_vip, "by_gz_icon_gz");
				GameTools.SetPicUISprite(Spr_Lvip, "by_gz_icon_gz");
				GameTools.SetPicUISprite(Spr_Rvip, "by_gz_icon_gz");
				vip_max_lab.text = TextLib.GetText("alert_526");
				lab_score_libtext.text = TextLib.GetText("alert_584");
				GameTools.SetPicUISprite(spr_font_libpic, "by_gz_cz_btn_cz");
			}
		}
    }
}
