/*
 * Runs the aquarium tutorial guides as a full-screen overlay panel. EnterInit and addWaitGuide
 * fill a static queue of guide numbers, and Update starts the lowest queued guide once no loading
 * screen, shop, storage or award panel is open. Each guide is a numbered run of steps: checkGuide
 * says whether the scene is ready for the current step, ShowGuide shows the voice, text, pointing
 * finger and a hole in the mask shader over the target button, and OnClick performs the step's
 * action before nextGuide advances and ShowGuide(true) makes Update wait for the next step's
 * condition. Finished guides are stored in PlayerPrefs per user id. The same panel also plays a
 * shrinking blind effect, runs the tank-stain erasing game, and then checks for follow-up pop-ups.
 */
using UnityEngine;
using System.Collections.Generic;
using Happy_BuYu.UITool;
using Happy_BuYu.GlobalVO;
using PokerCommon.Music;

namespace Happy_BuYu.Lobby
{
    /// <summary>
    /// Only one live instance is expected, because the static self and the static guide queue are
    /// shared by every caller.
    /// </summary>
    public class AQ_FishGuideUI : BY_BasePanel 
    {
        /// <summary>
        /// Set in Awake and cleared in DestroyUI, so it is null whenever the panel has been
        /// destroyed.
        /// </summary>
        public static AQ_FishGuideUI self;
        private const string TAG = "AQ_FishGuideUI ";
        /// <summary>
        /// Guide 1 is stored under this prefix plus the user id, and the other guides under
        /// "Aquarium_Guide_Index_" + number + "_" + user id. For user 42, guide 1 uses
        /// "Aquarium_Guide_Index42" and guide 3 uses "Aquarium_Guide_Index_3_42".
        /// </summary>
        public const string GUIDE_INDEX = "Aquarium_Guide_Index";
        /// <summary>
        /// The guide numbers also set queue order, because addWaitGuide keeps the list ascending.
        /// ShowGuide ignores any number outside 1 to 5.
        /// </summary>
        public const int GUIDE_BUY_FISH = 1;
        public const int GUIDE_TANK_FISH = 2;
        public const int GUIDE_FRIEND = 3;
        public const int GUIDE_FUNITURE = 4;
        public const int GUIDE_EXCHANGE = 5;
        /// <summary>The guides by name, the same numbers as the GUIDE_ constants.</summary>
        public enum EGuideType
        {
            buy_fish = GUIDE_BUY_FISH,
            tank_fish = GUIDE_TANK_FISH,
            friend = GUIDE_FRIEND,
            buy_funiture = GUIDE_FUNITURE,
            exchange = GUIDE_EXCHANGE,
        }
        public const float NIHGT_MIN_RADIUS = 0f;

        private Vector2 viewSize;
        /// <summary>
        /// check_collision is shown after a stain is cleared and hidden again by
        /// checkAquariumPopUI. collision is the full-screen mask texture whose shader draws the
        /// hole and which catches taps for steps that have no arrow.
        /// </summary>
        public GameObject check_collision;
        public GameObject collision;
        public GameObject Teach_DisplayObj;
        public UILabel Lab_Content; 
		/// <summary>
		/// While the typewriter is still writing, a tap only completes the text (see OnClick).
		/// </summary>
		private TypewriterEffect writerEffect;
        /// <summary>
        /// maskMat is a private copy of the mask texture's material, made in ShowUI, so that moving
        /// the hole does not change the shared material asset.
        /// </summary>
        private UITexture maskTex;
        private Material maskMat;
        public GameObject arrowBtn;
        public UISprite Spr_Finger;
        public UISprite Spr_Finger_lt;
        public UISprite Spr_Finger_rt;
        public UISprite Spr_Finger_ld;

        /// <summary>
        /// Zero-based step within the running guide. It is reset to 0 whenever a guide starts or
        /// closes.
        /// </summary>
        public int curStepIndex = 0;
        /// <summary>
        /// True while a step has been requested but checkGuide has not yet reported the scene
        /// ready. Update polls it every frame.
        /// </summary>
        public bool isGuildWaiting = false;
        /// <summary>
        /// Last voice clip started by PlayMusic, so that nextGuide can stop it.
        /// </summary>
        public string curMusicNum;

        public GameObject BlindEffectQuad;
        private Material materialBlind;
        private bool isShowNight = false;
        /// <summary>
        /// Starts at 0.5 and Update takes off Time.deltaTime / 2, so a full blind effect lasts
        /// about one second.
        /// </summary>
        private float blindRadius = 0.5f;
        public delegate void NightEffectFinish();
        /// <summary>
        /// Called once from Update when blindRadius reaches 0.
        /// </summary>
        public NightEffectFinish nightEffectFinish;

        /// <summary>
        /// When set, Update calls checkAquariumPopUI once the blind effect, friend view, shop,
        /// storage and all guides are gone.
        /// </summary>
        public bool isWaitOpenUI = false;
        public bool isPopMultLoginUI = false;
        public bool hasRecommenFriendUI = false;

        /// <summary>
        /// Static, ascending and free of duplicates. It outlives the panel, so guides queued before
        /// the panel exists still run later.
        /// </summary>
        public static List<int> waitGuideList = new List<int>();
        /// <summary>
        /// -1 means no guide is running. Update only takes a guide from the queue while this is -1.
        /// </summary>
        public static int curGuideIndex = -1; 
        /// <summary>
        /// Index into AQ_ShopData.shopPokedexList and the storage grid used by the exchange guide.
        /// EnterInit sets it to 0.
        /// </summary>
        static int pokedexIndex = 0;
        
        public UITexture spongiaTex;
        private Transform stainContainer;
        private UIEraserTexture eraserTexture;
        private GameObject clearEffect = null;

        /// <summary>
        /// Cleared just before the friend guide sends its award request. Friend step 3 only becomes
        /// ready once this is true and the award panel is closed.
        /// </summary>
        public static bool IsGetReward = false;       

        public override void Awake()
        {
            self = this;
            base.Awake(); 
        }

        public override void HideUI()
        {
            base.HideUI();
            // Deactivating the GameObject also stops Unity from calling Update, so queued guides
            // and effects pause while the panel is hidden.
            gameObject.SetActive(false);
        }

        public override void DestroyUI()
        {
            base.DestroyUI();
            self = null;
        }

        /// <summary>
        /// Does nothing when mat is null, and touches only the "_Radius" property.
        /// </summary>
        void SetMaterialValue(Material mat, float value)
        {
            if (mat != null)
            {
                mat.SetFloat("_Radius", value);
            }
        }  

        /// <summary>
        /// Every child is looked up by name, so check_collision, collision, Teach_Display,
        /// tip_arrow_spr, BlindEffectQuad, stain_container and AQ_qlgj_panel must exist. A missing
        /// one throws when .gameObject is read.
        /// </summary>
        public override void ShowUI(object objEx)
        {
            base.ShowUI(objEx);
            PlayUIOpenVClose(0, null);
            // Only the running guide is dropped. waitGuideList keeps its entries, so Update starts
            // them again from step 0.
            curGuideIndex = -1;

            check_collision = transform.FindChild("check_collision").gameObject;
            collision = transform.FindChild("collision").gameObject;
            maskTex = collision.GetComponent<UITexture>();
            maskMat = Instantiate<Material>(maskTex.material) as Material;
            maskTex.material = maskMat;
            Teach_DisplayObj = transform.FindChild("Teach_Display").gameObject;
            arrowBtn = transform.FindChild("tip_arrow_spr").gameObject;
            writerEffect = this.Lab_Content.GetComponent<TypewriterEffect>();

            BlindEffectQuad = transform.FindChild("BlindEffectQuad").gameObject;
            // Renderer.material hands back a per-renderer instance, so changing the blind radius
            // affects only this quad.
            materialBlind = BlindEffectQuad.GetComponent<MeshRenderer>().material;
            BlindEffectQuad.SetActive(false);
            collision.SetActive(false);
            Teach_DisplayObj.SetActive(false);
            arrowBtn.gameObject.SetActive(false); 
            // Only collision and arrowBtn are registered here, and OnClick tells taps apart by
            // comparing against these two objects.
            AddClick(collision);  
                    AddClick(arrowBtn);

            UIPanel panel = transform.GetComponent<UIPanel>();
            viewSize = panel.GetViewSize();
            // A panel depth of 999 draws this overlay above the lobby panels it points at.
            panel.depth = 999;

            this.gameObject.SetActive(true);
           
            Camera camera = NGUITools.FindCameraForLayer(this.gameObject.layer);
            this.stainContainer = transform.FindChild("stain_container");
            stainContainer.gameObject.SetActive(false);
            // The eraser gets the camera that renders this panel's layer, plus the panel itself.
            this.eraserTexture = new UIEraserTexture(camera, panel);
            clearEffect = transform.FindChild("AQ_qlgj_panel").gameObject;
        }

        /// <summary>
        /// Queues the buy-fish and friend guides if they are unfinished. The exchange guide is
        /// queued only if the player holds enough cards for at least one pokedex entry. The tank
        /// and furniture guides are not queued here.
        /// </summary>
        public static void EnterInit()
        {
            curGuideIndex = -1;
            if (isGuideFinish(GUIDE_BUY_FISH) == false)
            {
                addWaitGuide(GUIDE_BUY_FISH);
            }

            if (isGuideFinish(GUIDE_FRIEND) == false)
            {
                addWaitGuide(GUIDE_FRIEND);
            }

            if (isGuideFinish(GUIDE_EXCHANGE) == false)
            {
                BY_LbPlayerNode myPlayer = PokerCommon.Util.GDUtil.myPlay as BY_LbPlayerNode;
                for(int i=0;i<Happy_BuYu.GlobalVO.AQ_ShopData.shopPokedexList.Count;i++)
                {
                    AQ_ShopCof shopCof = Happy_BuYu.GlobalVO.AQ_ShopData.shopPokedexList[i];
                    // cardList[0] is the prop whose count is read, and cardList[1] is the count
                    // needed. With cardList {501, 10}, a player holding 12 of prop 501 gets the
                    // exchange guide queued.
                    int count = myPlayer.GetPropCount(shopCof.cardList[0]);
                    if (count >= shopCof.cardList[1])
                    {
                        pokedexIndex = 0;
                        addWaitGuide(GUIDE_EXCHANGE);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// If the buy-fish guide is unfinished but the player already owns a fish in the tank or in
        /// storage, guides 1, 2 and 3 are marked done, the queue is emptied, no guide runs, and the
        /// result is false. In every other case the result is true.
        /// </summary>
        public static bool checkIsNewPlayer()
        {
            int count = AQ_Aquarium.aquarium.fishTankList.Count + AQ_Aquarium.aquarium.fishStorageList.Count;
            if (isGuideFinish(GUIDE_BUY_FISH) == false && count > 0)
            {
                PlayerPrefs.SetInt(GUIDE_INDEX + BY_GlobalData.m_iUserId, 1);
                PlayerPrefs.SetInt("Aquarium_Guide_Index_" + GUIDE_TANK_FISH + "_" + BY_GlobalData.m_iUserId, 1);
                PlayerPrefs.SetInt("Aquarium_Guide_Index_" + GUIDE_FRIEND + "_" + BY_GlobalData.m_iUserId, 1);
                waitGuideList.Clear();
                curGuideIndex = -1;
                return false;
            }
            return true;
        }

        /// <summary>
        /// True if a guide is running or at least one is queued.
        /// </summary>
        public bool hasGuide()
        {
            if (curGuideIndex != -1)
            {
                return true;
            }
            if (waitGuideList.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Each frame does four things in order: stain erasing, starting or resuming guide steps,
        /// shrinking the blind effect, and pending pop-ups.
        /// </summary>
        void Update()
        {
            if (eraserTexture != null && eraserTexture.isClearing)
            {
               // update() returns true when erasing is complete, and aquariumTankClear then ends
               // the mini-game.
               if(eraserTexture.update())
               {
                   aquariumTankClear();
               }
            }
              
            if (isGuildWaiting)
            {
                if (checkGuide() == true)
                {
                    isGuildWaiting = false;
                    ShowGuide(false);
                }
            }
            else if (curGuideIndex == -1 && waitGuideList.Count > 0)
            {                
                // A queued guide starts only while no loading screen, shop, storage or award panel
                // (05) is open, so it never lands on top of those windows.
                if (UI_Loading.IsLoading() == false 
                    && AQ_Shop.self == null
                    && AQ_Storage.self == null
                    && UI_ShowAwardUI05.self == null)
                {
                    // Takes the head of the sorted queue, which is the lowest guide number.
                    curGuideIndex = waitGuideList[0];
                    waitGuideList.RemoveAt(0);
                    curStepIndex = 0;
                    // Closes the mask hole before the first step is placed, so a stale hole from
                    // an earlier guide is not shown while waiting.
                    maskMat.SetFloat("_Radius1", 0);
                    maskMat.SetFloat("_Radius2", 0);
                    if (checkGuide() == true)
                    {
                        isGuildWaiting = false;
                        ShowGuide(false);
                    }
                    else
                    {
                        isGuildWaiting = true;
                    }
                }
            }

            if (isShowNight)
            {
                // Once the radius reaches 0 the effect stops. If a callback is set it runs, and
                // then the quad is hidden.
                if (blindRadius <= 0)
                {
                    isShowNight = false;
                    if (nightEffectFinish != null)
                    {
                        nightEffectFinish();
                        BlindEffectQuad.SetActive(false);
                    }
                }
                else
                {
                    blindRadius -= Time.deltaTime / 2;
                    materialBlind.SetFloat("_Radius1", blindRadius);
                }
            }

            if (isWaitOpenUI)
            {
                if (isShowNight == false 
                    && AQ_Aquarium.aquarium.friend == null 
                    && AQ_Shop.self == null
                    && AQ_Storage.self == null
                    && hasGuide() == false)
                {
                    isWaitOpenUI = false;
                    checkAquariumPopUI();
                }
            }
        }

        /// <summary>
        /// Guide 1 is read from a different key than the others (see GUIDE_INDEX). A guide counts
        /// as finished only when the stored value is exactly 1.
        /// </summary>
        public static bool isGuideFinish(int guidleIndex)
        {
            if (guidleIndex == GUIDE_BUY_FISH)
            {
                return PlayerPrefs.GetInt(GUIDE_INDEX + BY_GlobalData.m_iUserId) == 1;
            }
            return PlayerPrefs.GetInt("Aquarium_Guide_Index_" + guidleIndex + "_" + BY_GlobalData.m_iUserId) == 1;
        }

        public bool IsCurGuide(int guidleIndex)
        {
            if (curGuideIndex == guidleIndex)
            {     
                return true;
            }
           return false;
        }

        /// <summary>
        /// Marks the running guide finished. Callers do this at the step that sends the real server
        /// action, not at the last step, so leaving after that point will not replay the guide.
        /// </summary>
        public void saveGuideRecord()
        {
            if (curGuideIndex == GUIDE_BUY_FISH)
            {
                PlayerPrefs.SetInt(GUIDE_INDEX + BY_GlobalData.m_iUserId, 1);
            }
            else
            {
                PlayerPrefs.SetInt("Aquarium_Guide_Index_" + curGuideIndex + "_" + BY_GlobalData.m_iUserId, 1);
            }
        }

        /// <summary>
        /// A number already in the queue is ignored. Otherwise it goes in before the first larger
        /// number. From [1,5], adding 3 gives [1,3,5], and adding 3 again changes nothing.
        /// </summary>
        public static void addWaitGuide(int guideIndex)
        {
            for (int i = 0; i < waitGuideList.Count; i++)
            {
                if (waitGuideList[i] == guideIndex)
                {
                    return;
                }
            }
            for (int i = 0; i < waitGuideList.Count; i++)
            {
                if (guideIndex < waitGuideList[i])
                {
                    waitGuideList.Insert(i, guideIndex);
                    return;
                }
            }
            waitGuideList.Add(guideIndex);
        }

        /// <summary>
        /// Starts the guide at once from step 0, bypassing the queue and checkGuide.
        /// </summary>
        public void setCurGuide(int guideIndex)
        {
            curGuideIndex = guideIndex;
            curStepIndex = 0;
            ShowGuide(false);
        }

        /// <summary>
        /// Ends the current step: hides the text box and arrow, closes the mask hole, stops the
        /// voice clip, then moves on. When the step count reaches totalStep the guide closes. For
        /// furniture (3 steps), leaving step 2 makes curStepIndex 3, and closeGuide runs.
        /// </summary>
        public void nextGuide()
        {
            // Only the tank and friend guides hide the tap-catching collision between steps. For
            // the other guides it stays active until closeGuide.
            if (curGuideIndex == GUIDE_TANK_FISH || curGuideIndex == GUIDE_FRIEND)
            {
                collision.SetActive(false);
            }

            Teach_DisplayObj.SetActive(false);
            arrowBtn.gameObject.SetActive(false);
            maskMat.SetFloat("_Radius1", 0);
            maskMat.SetFloat("_Radius2", 0);
            if (MusicManage.IsPlayingMusic(MusicManage.AudioSourceType.Type_Special_Teach))
            {
                MusicManage.StopSoundEffect(curMusicNum);
            }

            // Guide numbers not listed below count as one step.
            int totalStep = 1;
            if (curGuideIndex == GUIDE_BUY_FISH)
            {
                totalStep = 5;
            }
            else if (curGuideIndex == GUIDE_TANK_FISH)
            {
                totalStep = 1;
            }
            else if (curGuideIndex == GUIDE_EXCHANGE)
            {
                totalStep = 5;
            }
            else if (curGuideIndex == GUIDE_FUNITURE)
            {
                totalStep = 3;
            }
            else if (curGuideIndex == GUIDE_FRIEND)
            {
                totalStep = 5;
            } 

            ++curStepIndex;
            if (curStepIndex >= totalStep)
            {
                closeGuide();
            }
        }

        /// <summary>
        /// Does not save the record. The next queued guide is picked up by Update on a later frame,
        /// now that curGuideIndex is -1.
        /// </summary>
        public void closeGuide()
        {
            collision.SetActive(false);
            curStepIndex = 0;
            curGuideIndex = -1;     
        }

        /// <summary>
        /// Tells whether the scene is ready to show the current step. Any step or guide not listed
        /// is always ready.
        /// </summary>
        public bool checkGuide()
        {
            bool ret = false;
            if (curGuideIndex == GUIDE_BUY_FISH)
            {
                // Buy-fish step 1 waits until the shop is open and its focused grid item has
                // stopped tweening. Step 2 waits for the alert panel, and step 3 for the award
                // panel.
                if (curStepIndex == 1)
                {
                    if (AQ_Shop.self != null && AQ_Shop.self.curGridObj != null)
                    {
                        TweenPosition tweenPos = AQ_Shop.self.curGridObj.GetComponent<TweenPosition>();
                        if (tweenPos.enabled == false)
                        {
                            ret = true;
                        }
                    }
                }
                else if (curStepIndex == 2)
                {
                    if (BY_AlertPanel.m_instance != null)
                    {
                        ret = true;
                    }
                }
                else if (curStepIndex == 3)
                {
                    if (UI_ShowAwardUI04.self != null)
                    {
                        ret = true;
                    }
                }
                else
                {
                    ret = true;
                }
            }
            else if (curGuideIndex == GUIDE_TANK_FISH)
            {
                // Tank step 0 waits for the shop to close. Step 1 waits until AQ_Tank reports a
                // fish in state 2.
                if (curStepIndex == 0)
                {
                    if (AQ_Shop.self == null)
                    {
                        ret = true;
                    }
                }
                else if (curStepIndex == 1)
                {
                    if (AQ_Tank.self.HasStateFish(2))
                    {
                        ret = true;
                    }
                }
                else
                {
                    ret = true;
                }
            }           
            else if (curGuideIndex == GUIDE_EXCHANGE)
            {
                // The exchange guide mirrors buy-fish, but uses the storage window's focused grid
                // item.
                if (curStepIndex == 1)
                {
                    if (AQ_Storage.self.curGridObj != null)
                    {
                        TweenPosition tweenPos = AQ_Storage.self.curGridObj.GetComponent<TweenPosition>();
                        if (tweenPos.enabled == false)
                        {
                            ret = true;
                        }
                    }
                }
                else if (curStepIndex == 2)
                {
                    if (BY_AlertPanel.m_instance != null)
                    {
                        ret = true;
                    }
                }
                else if (curStepIndex == 3)
                {
                    if (UI_ShowAwardUI04.self != null)
                    {
                        ret = true;
                    }
                }
                else
                {
                    ret = true;
                }
            }
            else if (curGuideIndex == GUIDE_FRIEND)
            {
                // Friend step 1 waits for the friend list state to be 1 and the main animation to
                // stop. Steps 2 and 4 wait for the blind effect to end. Step 3 waits for the award
                // panel to close after a reward arrives.
                if (curStepIndex == 1)
                {
                    if (AQ_Friend.self.SendGetFriendList_state == 1 
                        && AQ_Friend.self.anim_main.isPlaying == false)
                    {
                        ret = true;
                    }
                }
                else if (curStepIndex == 2)
                {
                    if (isShowNight == false)
                    {
                        ret = true;
                    }
                }
                else if (curStepIndex == 3)
                {
                    if (UI_ShowAwardUI04.self == null && IsGetReward == true)
                    {
                        ret = true;
                    }
                }
                else if (curStepIndex == 4)
                {
                    if (isShowNight == false)
                    {
                        ret = true;
                    }
                }
                else
                {
                    ret = true;
                }      
            }
            else
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Puts the arrow on the target's world position, then adds offerPos in the panel's local
        /// space, with z forced to 0. The local position is turned into mask UV by dividing by the
        /// mask texture size and adding 0.5, which assumes the mask is centred on the panel origin.
        /// For a 1280-wide mask and local x = 320, the centre is 320/1280 + 0.5 = 0.75.
        /// </summary>
        public void setArrwoButtonPos(Transform targetTrans, Vector3 offerPos, int fingerType)
        {
            arrowBtn.transform.position = targetTrans.position;
            Vector3 arrowBtnPos = arrowBtn.transform.localPosition; 
            arrowBtnPos += offerPos;
            arrowBtnPos.z = 0; 
            arrowBtn.transform.localPosition = arrowBtnPos;

            float tmpX = arrowBtnPos.x / maskTex.width + 0.5f;
            float tmpY = arrowBtnPos.y / maskTex.height + 0.5f;
            
            maskMat.SetFloat("_CenterX", tmpX);
            maskMat.SetFloat("_CenterY", tmpY);
            // Opens the hole with two radii. nextGuide and Update reset both to 0 when a step
            // ends.
            maskMat.SetFloat("_Radius1", 0.08f);
            maskMat.SetFloat("_Radius2", 0.01f);
            showFinger(fingerType);
        }

        /// <summary>
        /// Draws the current step. With isWait true it only sets isGuildWaiting, and Update later
        /// calls ShowGuide(false) once checkGuide reports the scene ready. Guide numbers outside 1
        /// to 5 are ignored.
        /// </summary>
        public void ShowGuide(bool isWait)
        {
            int guideIndex = curGuideIndex;
            if (guideIndex < GUIDE_BUY_FISH || guideIndex > GUIDE_EXCHANGE)
            {
                return;
            }
            if (isWait)
            {
                isGuildWaiting = true;
                return;
            }

            // Steps with nothing to press clear this flag. The collision then stays the only tap
            // target, and OnClick's collision branch advances the step.
            bool showArrowButton = true;
            if (guideIndex == GUIDE_BUY_FISH)
            {
                if (curStepIndex == 0)
                {              
                    PlayMusic("aqu_1");
                    Teach_DisplayObj.transform.localPosition = new Vector3(0, -140, 0);
                    Lab_Content.text = TextLib.GetText("teach_aqu_1");
                    setArrwoButtonPos(AQ_Bottom.self.btn_Shop.transform, new Vector3(0, 50, 0), 2);
                    Teach_DisplayObj.SetActive(true);
                }
                else if (curStepIndex == 1)
                {
                    PlayMusic("aqu_2");
                    Teach_DisplayObj.transform.localPosition = new Vector3(-200, -240, 0);
                    Lab_Content.text = TextLib.GetText("teach_aqu_2");
                    setArrwoButtonPos(AQ_Shop.self.buy_btn.transform, Vector3.zero, 2);
                    Teach_DisplayObj.SetActive(true);
                }
                else if (curStepIndex == 2)
                {
                    // Buy-fish steps 2 and 3 set no text. The text box that nextGuide hid stays
                    // hidden, and only the arrow on the alert or award button is shown.
                    setArrwoButtonPos(BY_AlertPanel.m_instance.alert_confirm_btn.transform, Vector3.zero, 0);
                }
                else if (curStepIndex == 3)
                {
                    setArrwoButtonPos(UI_ShowAwardUI04.self.btn_Ok.transform, Vector3.zero, 0);
                }
                else if (curStepIndex == 4)
                {
                    PlayMusic("aqu_3");
                    Teach_DisplayObj.transform.localPosition = Vector3.zero;
                    Lab_Content.text = TextLib.GetText("teach_aqu_3");
                    setArrwoButtonPos(AQ_Shop.self.close_btn.transform, Vector3.zero, 3);
                    Teach_DisplayObj.SetActive(true);
                }
            }
            else if (guideIndex == GUIDE_TANK_FISH)
            {
                if (curStepIndex == 0)
                {
                    PlayMusic("aqu_4");
                    Teach_DisplayObj.transform.localPosition = new Vector3(0, -140, 0);
                    Lab_Content.text = TextLib.GetText("teach_aqu_4");
                    Teach_DisplayObj.SetActive(true);
                    setArrwoButtonPos(AQ_Bottom.self.btn_feed.transform, new Vector3(0, 20, 0), 2);
                }
                else if (curStepIndex == 1)
                {
                    PlayMusic("aqu_5");
                    Lab_Content.text = TextLib.GetText("teach_aqu_5");
                    Teach_DisplayObj.SetActive(true);
                    setArrwoButtonPos(AQ_Bottom.self.btn_cure.transform, new Vector3(0, 20, 0), 2);
                }
                else if (curStepIndex == 2)
                {
                    PlayMusic("aqu_6");
                    Lab_Content.text = TextLib.GetText("teach_aqu_6");
                    Teach_DisplayObj.SetActive(true);
                    // The last tank step has no arrow, so a tap on the collision saves the record
                    // and advances.
                    showArrowButton = false;                   
                }
            }
            else if (guideIndex == GUIDE_EXCHANGE)
            {
                if (curStepIndex == 0)
                {
                    PlayMusic("aqu_16");
                    Teach_DisplayObj.transform.localPosition = new Vector3(0, -140, 0);
                    Lab_Content.text = TextLib.GetText("teach_aqu_16");
                    setArrwoButtonPos(AQ_Bottom.self.btn_Storage.transform, new Vector3(0, 20, 0), 1);
                    Teach_DisplayObj.SetActive(true);
                }
                else if (curStepIndex == 1)
                {
                    PlayMusic("aqu_17");
                    // Scrolls the storage grid to the pokedex entry chosen in EnterInit before the
                    // arrow is placed on the exchange button.
                    AQ_Storage.self.setFocusGridObj(AQ_Storage.self.gridTransforms[pokedexIndex]);
                    AQ_Storage.self.alignFocusGridObj();
                    Teach_DisplayObj.transform.localPosition = new Vector3(-200, -240, 0);
                    Lab_Content.text = TextLib.GetText("teach_aqu_17");
                    setArrwoButtonPos(AQ_Storage.self.btn_exchange.transform, Vector3.zero, 2);
                    Teach_DisplayObj.SetActive(true);
                }
                else if (curStepIndex == 2)
                {
                    setArrwoButtonPos(BY_AlertPanel.m_instance.alert_confirm_btn.transform, Vector3.zero, 0);
                }
                else if (curStepIndex == 3)
                {
                    setArrwoButtonPos(UI_ShowAwardUI04.self.btn_Ok.transform, Vector3.zero, 0);
                }
                else if (curStepIndex == 4)
                {
                    Teach_DisplayObj.transform.localPosition = Vector3.zero;
                    Lab_Content.text = TextLib.GetText("teach_aqu_18");
                    showArrowButton = false;
                    Teach_DisplayObj.SetActive(true);
                }
            }
            else if (guideIndex == GUIDE_FUNITURE)
            {
                if (curStepIndex == 0)
                {
                    PlayMusic("aqu_19");
                    Teach_DisplayObj.transform.localPosition = new Vector3(0, -140, 0);
                    Lab_Content.text = TextLib.GetText("teach_aqu_19");
                    // Furniture steps 0 and 2 have no arrow, so the collision taps in OnClick
                    // advance them.
                    showArrowButton = false;
                }
                else if (curStepIndex == 1)
                {
                    PlayMusic("aqu_20");
                    Lab_Content.text = TextLib.GetText("teach_aqu_20");
                    setArrwoButtonPos(AQ_Bottom.self.btn_Storage.transform, new Vector3(0, 20, 0), 1);
                }
                else if (curStepIndex == 2)
                {
                    PlayMusic("aqu_21");
                    Lab_Content.text = TextLib.GetText("teach_aqu_21");
                    showArrowButton = false;
                }
                // The text box is shown for every furniture step, including step 0, which does not
                // call SetActive itself.
                Teach_DisplayObj.SetActive(true);
            }
            else if (guideIndex == GUIDE_FRIEND)
            {
                if (curStepIndex == 0)
                {
                    PlayMusic("aqu_7");
                    Teach_DisplayObj.transform.localPosition = new Vector3(0, -140, 0);
                    Lab_Content.text = TextLib.GetText("teach_aqu_7");
                    setArrwoButtonPos(AQ_Friend.self.rank_anim_btn_small.transform, Vector3.zero, 0);
                }
                else if (curStepIndex == 1) 
                {
                    PlayMusic("aqu_8");
                    Lab_Content.text = TextLib.GetText("teach_aqu_8");
                    setArrwoButtonPos(AQ_Friend.self.btnRArr[0].transform, Vector3.zero, 0);
                }
                else if (curStepIndex == 2)
                {
                    PlayMusic("aqu_9");
                    Lab_Content.text = TextLib.GetText("teach_aqu_9");
                    showArrowButton = false;
                }
                else if (curStepIndex == 3)
                {
                    PlayMusic("aqu_15");
                    Lab_Content.text = TextLib.GetText("teach_aqu_15");                   
                    setArrwoButtonPos(AQ_Bottom.self.btn_home.transform, Vector3.zero, 1);
                }
                else if (curStepIndex == 4)
                {
                    PlayMusic("aqu_24");                
                    // The last friend step hands over to another UI and returns before collision
                    // and the arrow are enabled.
                    UIManager.OpenUI(UI_Id.UIId_AQ_OldFish_Guide, null, 0f, 0f);                     
                    return;
                }
                Teach_DisplayObj.SetActive(true);
            }            

            // Enabled for every step that reaches this point, so it can catch taps or block them
            // around the hole.
            collision.SetActive(true);
            if (showArrowButton == true)
            {
                arrowBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Shows exactly one finger sprite: 0 is plain, 1 top-left, 2 top-right, and any other
        /// value bottom-left.
        /// </summary>
        public void showFinger(int index)
        {
            Spr_Finger.gameObject.SetActive(false);
            Spr_Finger_lt.gameObject.SetActive(false);
            Spr_Finger_rt.gameObject.SetActive(false);
            Spr_Finger_ld.gameObject.SetActive(false);

            if (index == 0)
            {
                Spr_Finger.gameObject.SetActive(true);
            }
            else if (index == 1)
            {
                Spr_Finger_lt.gameObject.SetActive(true);
            }
            else if (index == 2)
            {
                Spr_Finger_rt.gameObject.SetActive(true);
            }
            else
            {
                Spr_Finger_ld.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Records the clip name so that nextGuide can stop it when the step ends.
        /// </summary>
        public void PlayMusic(string musicNum)
        {
            curMusicNum = musicNum;
            MusicManage.PlayMusicByNum(musicNum, MusicManage.AudioSourceType.Type_Special_Teach);
        }

        /// <summary>
        /// A tap while the typewriter is still writing only completes the text. A second tap is
        /// needed to act.
        /// </summary>
        protected override void OnClick(GameObject go)
        {
			if (!writerEffect.IsFinish())
			{
				writerEffect.Finish();
				return;
			}

            // On arrow taps, the step's action runs first. Every arrow tap then ends in nextGuide
            // and ShowGuide(true), whatever the guide.
            if (go == arrowBtn)
            {
                if (curGuideIndex == GUIDE_BUY_FISH)
                {
                    if (curStepIndex == 0)
                    {
                        UIManager.OpenUI(UI_Id.UIId_AQ_Shop, null, 0f, 0f);                     
                    }
                    else if (curStepIndex == 1)
                    {
                        // Step 1 goes through the normal shop purchase for the first fish with
                        // count 1. Step 2 closes that confirmation and sends the purchase directly
                        // with the fish's num and buyList[0], and only then saves the guide as
                        // finished.
                        AQ_Shop.buyShopItem(AQ_ShopData.shopFishList[0], 1);               
                    }
                    else if (curStepIndex == 2)
                    {
                        BY_AlertPanel.m_instance.Close();
                        AQ_Shop.SendBuy(AQ_ShopData.shopFishList[0].num, AQ_ShopData.shopFishList[0].buyList[0], 1);
                        saveGuideRecord();
                    }
                    else if (curStepIndex == 3)
                    {
                        UI_ShowAwardUI04.self.HideUI();
                    }
                    else if (curStepIndex == 4)
                    {
                        AQ_Shop.self.HideUI();
                    }
                }
                else if (curGuideIndex == GUIDE_TANK_FISH)
                {
                    if (curStepIndex == 0)
                    {
                        AQ_Bottom.SendFeedFish();
                        saveGuideRecord();
                    }
                    else if (curStepIndex == 1)
                    {
                        AQ_Bottom.SendCureFishs();
                    }
                }
                else if (curGuideIndex == GUIDE_EXCHANGE)
                {
                    if (curStepIndex == 0)
                    {
                        // The storage window is opened with argument 3 here, and with 2 in the
                        // furniture guide.
                        UIManager.OpenUI(UI_Id.UIId_AQ_Storage, 3, 0f, 0f);               
                    }
                    else if (curStepIndex == 1)
                    {
                        // Exchange steps 1 and 2 both use the pokedex entry at pokedexIndex. Step
                        // 2 stores it in AQ_Shop.costShopCof before sending the merge request.
                        AQ_Storage.self.exchangeShopItem(AQ_ShopData.shopPokedexList[pokedexIndex]);
                    }
                    else if (curStepIndex == 2)
                    {
                        BY_AlertPanel.m_instance.Close();
                        AQ_Shop.costShopCof = AQ_ShopData.shopPokedexList[pokedexIndex];
                        AQ_Shop.SendMerge(AQ_Shop.costShopCof.num);
                        saveGuideRecord();
                    }
                    else if (curStepIndex == 3)
                    {
                        UI_ShowAwardUI04.self.HideUI();
                    }
                }
                else if (curGuideIndex == GUIDE_FUNITURE)
                {
                    if (curStepIndex == 1)
                    {
                        UIManager.OpenUI(UI_Id.UIId_AQ_Storage, 2, 0f, 0f);
                    }
                }
                else if (curGuideIndex == GUIDE_FRIEND)
                {
                    if (curStepIndex == 0)
                    {
                        AQ_Friend.self.openFriendUI();
                    }
                    else if (curStepIndex == 1)
                    {
                        AQ_Friend.self.setFriendByIndex(0);
                        AQ_Friend.self.uiToBack();
                    }
                    else if (curStepIndex == 2)
                    {
                        // IsGetReward is cleared before the award request, so that checkGuide for
                        // step 3 waits for a fresh result.
                        IsGetReward = false;
                        AQ_Aquarium.SendGetAward(1);
                        saveGuideRecord();
                    }
                    else if (curStepIndex == 3)
                    {                       
                        if (UI_ShowAwardUI04.self != null)
                        {
                            UI_ShowAwardUI04.self.HideUI();
                        }
                        // Starts the blind effect. Its finishing callback returns the player to
                        // their own aquarium.
                        ShowNightEffect(AQ_Bottom.BackToSelfAquarium);
                    }
                }

                nextGuide();
                ShowGuide(true);
            }
            else if(go == collision)
            {
                // Collision taps advance only the steps that show no arrow. Taps on any other step
                // are ignored.
                if (curGuideIndex == GUIDE_TANK_FISH)
                {
                    if (curStepIndex == 2)
                    {
                        saveGuideRecord();
                        nextGuide();
                        ShowGuide(true);
                    }
                }
                else if (curGuideIndex == GUIDE_EXCHANGE)
                {
                    if (curStepIndex == 4)
                    {
                        nextGuide();
                        ShowGuide(true);
                    }
                }
                else if (curGuideIndex == GUIDE_FUNITURE)
                {
                    if (curStepIndex == 0)
                    {
                        nextGuide();
                        ShowGuide(true);
                    }
                    else if (curStepIndex == 2)
                    {
                        saveGuideRecord();
                        nextGuide();
                        ShowGuide(true);
                    }
                }
                else if (curGuideIndex == GUIDE_FRIEND)
                {
                    if (curStepIndex == 2)
                    {
                        // This is the same award request as the arrow path for friend step 2, so
                        // either tap saves the guide.
                        IsGetReward = false;
                        AQ_Aquarium.SendGetAward(1);
                        saveGuideRecord();
                        nextGuide();
                        ShowGuide(true);
                    }
                    else if (curStepIndex == 4)
                    {
                        nextGuide();
                        ShowGuide(true);
                    }
                }
            }
        }

        /// <summary>
        /// Restarts the effect at radius 0.5 and replaces any earlier callback. Update then shrinks
        /// the radius.
        /// </summary>
        public void ShowNightEffect(NightEffectFinish nightEffectFinish)
        {                        
            this.nightEffectFinish = nightEffectFinish;
            BlindEffectQuad.SetActive(true);
            blindRadius = 0.5f;
            materialBlind.SetFloat("_Radius1", this.blindRadius);
            isShowNight = true;
        }

        /// <summary>
        /// Replaces the callback without restarting or resetting the effect.
        /// </summary>
        public void SetNightEffectFinish(NightEffectFinish nightEffectFinish)
        {
            this.nightEffectFinish = nightEffectFinish;
        }

        /// <summary>
        /// Returns the current radius, not seconds. Update takes off 0.5 per second, so 0.3 means
        /// about 0.6 seconds are left. The result is 0 when the effect is not running.
        /// </summary>
        public float getLastNightTime()
        {
            if (isShowNight && blindRadius > 0)
            {
                return blindRadius;
            }
            return 0;
        }

        /// <summary>
        /// Stops the effect without calling nightEffectFinish.
        /// </summary>
        public void closeNightEffet()
        {
            isShowNight = false;
            BlindEffectQuad.SetActive(false);
        }

        /// <summary>
        /// Shows the stain layer and makes one of texContainer1 to texContainer3 visible at random
        /// (Next(0, 3) yields 0, 1 or 2). The eraser is then started with the sponge and the stain
        /// texture from the container's first child. Update then polls the eraser each frame.
        /// </summary>
        public void aquariumTankStain()
        {
            stainContainer.gameObject.SetActive(true);
            UITexture stainTex = stainContainer.GetChild(0).GetComponent<UITexture>();

            Transform[] texContainers = new Transform[3];
            for (int i = 0; i < texContainers.Length; ++i)
            {
                texContainers[i] = stainContainer.FindChild("texContainer" + (i + 1));
                texContainers[i].gameObject.SetActive(false);
            }
            int index = Sdk.Tools.ran.Next(0, texContainers.Length);
            texContainers[index].gameObject.SetActive(true);
            this.eraserTexture.init(texContainers[index], spongiaTex, stainTex);          
        }

        /// <summary>
        /// Ends the erasing game, clears the aquarium's stain flag, and tells the server. It then
        /// plays the clean effect for 2 seconds and shows check_collision until checkAquariumPopUI
        /// runs 4 seconds later.
        /// </summary>
        public void aquariumTankClear()
        {                  
            this.eraserTexture.isClearing = false;
            this.stainContainer.gameObject.SetActive(false);
            this.spongiaTex.gameObject.SetActive(false);
			AQ_Aquarium.aquarium.isStain = false;
            AQ_Tank.SendClearTankStain();
            ResourceManager.PlayEffectGameObject(clearEffect, transform, Vector3.zero, 2f);
            check_collision.gameObject.SetActive(true);
            Invoke("checkAquariumPopUI", 4.0f);
        }

        /// <summary>
        /// Hides the blocker and opens at most one pop-up. The multi-login window comes first, and
        /// it stores the current server time under a per-user key. Otherwise the old-fish notice
        /// opens if IsHintOldFish allows it.
        /// </summary>
        public void checkAquariumPopUI()
        {
            check_collision.gameObject.SetActive(false);
            if (isPopMultLoginUI)
            {
                isPopMultLoginUI = false;
                PlayerPrefs.SetString("ENTER_AQUARIUM_TIME_RECORD" + BY_GlobalData.m_iUserId, BY_GlobalData.GetServerTime().ToString());
                UIManager.OpenUI(UI_Id.UIId_AQ_MultLogin, null, 0f, 0f);
				return;
            }
            else if (AQ_OldFish_Notice.IsHintOldFish()) {
                UIManager.OpenUI(UI_Id.UIId_AQ_OldFish_Notice, null, 0f, 0f);
                return;
            }
        }
    }
}
