/*
 * Drives the in-game HUD of a mining-style fishing level: setup, a timer or step counter, an
 * animated score bar with three star markers, target-fish counters, and the end-of-round hand-off.
 * ShowUI loads the current level's limit type, limit amount and star thresholds. PlayPanda builds
 * the target panel, and Update waits for the panda animation before PlayReadyGo; ReadyGoFinish
 * then switches the game to GAME_INGAME. During play, Update animates curScore toward
 * addAfterScore and spends time through ReduceTime, while catch and death callbacks update the
 * target counters and decide victory, timeout or game over. All end paths go through
 * ChangeMinerGameState, and MinerGameEnd sends one pass-round message per round, guarded by
 * isSendFinish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sdk;
using PokerCommon.Util;
using PokerCommon.Music;
using Happy_BuYu.GlobalVO;
using Happy_BuYu.Lobby;
using Happy_BuYu.Game;

namespace Happy_BuYu.Miner
{
    public class UI_GoldenMiner : UI_MinerBase
    {
        private const string  TAG = "UI_GoldenMiner ";
        /// <summary>
        /// Full-screen texture; in OnClick a click on it is the launch input for the hook.
        /// </summary>
        public UITexture Background;
        /// <summary>
        /// Warning effect shown while the remaining time or steps are in the low range (10 seconds
        /// or 4 steps), and hidden again outside it or when the round ends.
        /// </summary>
        public UITexture time_tex_eff;

        public Transform trans_Normal;//整体的隐藏显示
        public Transform trans_TargetFish;
        public Transform trans_ActiveProp;//道具位置
        public Transform trans_Progress;

        public UIPanel panel_Second;
        private Animation ani_Panda;

        /// <summary>
        /// Bar x position of the third star. The ratio threeStarXPos / endPos scales both the fill
        /// amount and the star positions. With 224 and 280, reaching the third-star score fills the
        /// bar to 0.8.
        /// </summary>
        public float threeStarXPos = 224;//第三个星星的x坐标
        /// <summary>
        /// Reference width of the progress bar used in the star, fill and fly-target position
        /// formulas.
        /// </summary>
        public int endPos = 280;
        public UIButton btn_Pause;
        public UIButton btn_Restart;
        public UIButton btn_Next;
        public UIButton btn_OneKeyPass;

        public UILabel lb_RemainingTime;
        public UILabel lb_Level;
        public UILabel lb_Score;
        public UISprite spr_Unit;
        public UISprite spr_TimeBg;
        public UISprite spr_Progressbar;
        public GameObject[] sprArr_Star = null;

        /// <summary>
        /// One row per target fish of the level. The list grows in HandleTargetFishPanel and is
        /// never shrunk; rows beyond the current level's target count are hidden.
        /// </summary>
        public List<Grid> gridList_TargetFish = null;

        public UISprite spr_TaskTarget;

        /// <summary>
        /// Added to the per-frame Lerp factor in Update. Zero means the displayed score closes only
        /// the frame-based fraction of the gap each frame.
        /// </summary>
        public float AddScoreTime = 0;

        /// <summary>
        /// Set only to false here, in ShowUI and HideUI.
        /// </summary>
        public bool isChangingScore = false;
        /// <summary>
        /// Score earned so far, the target of the animated display. Every AddScore call adds to it,
        /// and TargetFinish and GetScore read it as the round score.
        /// </summary>
        private int addAfterScore;
        /// <summary>
        /// Displayed score. Update moves it toward addAfterScore, and it drives the bar fill, the
        /// star lighting and the fly-target position.
        /// </summary>
        private int curScore;
        /// <summary>
        /// Remaining seconds or remaining launches, depending on passLimitType. It starts at the
        /// level's limit amount in ShowUI and can go down to zero.
        /// </summary>
        private float SurplusTimeOrStep;
        private float totalTime;

        private GameObject clone_TargetFish = null;
        public GameObject clone_ActiveProp2 = null;
        private GameObject clone_GlowEffect = null;
        public GameObject clone_Gunsight = null;
        private GameObject clone_FishDebris = null;

        /// <summary>
        /// Glow instances created by AddScore. They are destroyed oldest-first by RemoveGlowEffect
        /// 0.35 s after each creation.
        /// </summary>
        private List<GameObject> list_GlowEffect = null;
        public bool isActiveClickExit = false;
        /// <summary>
        /// True while the intro panda animation runs; Update polls it to start the ready-go
        /// sequence once the animation stops.
        /// </summary>
        public bool isPlayPanda = false;
        /// <summary>
        /// Highest star index already lit. It is reset to -1 in ShowUI and HideUI so that star 0
        /// can light; Update lights each index above it whose threshold curScore reaches.
        /// </summary>
        public int alreadyPlayStarAniIndex = 0;

        public UILabel lb_PandaShowTime;//关卡熊猫上时间/次数
        public UILabel lb_PandaShowTips;//上时间/打掉多少个文字
        public UILabel lb_PandaShowUnit;//关卡时间/单位文字

        public UISprite Spr_FlyIcon;
        /// <summary>
        /// Destination of the flying prop icon. Vector3.zero means no destination is set:
        /// FlyAniIcon does nothing then, and FlyFinished puts it back to zero.
        /// </summary>
        public Vector3 v3_FlayIcon = Vector3.zero;

        /// <summary>
        /// Stays true once MinerGameEnd has sent the round result, so later end-state changes in
        /// the same round send nothing. ShowUI clears it.
        /// </summary>
        private bool isSendFinish;
        public BY_MinerLevelBase.PassLevelLimitType passLimitType;
        private GameObject eff_dianji = null;
        private GameObject obj_paopao = null;
        UISprite spr_fishIcon = null;

        /// <summary>
        /// Fish whose star animation was last started. StartPlayFinish and ForceFinish use it to
        /// run the end-of-round checks for that fish's type.
        /// </summary>
        BY_MinerFishBase dieFishBase = null;
        /// <summary>
        /// Fish chosen by TargetFinish to take the leftover-time bonus; EndGame passes them to the
        /// result screen.
        /// </summary>
        BY_MinerFishBase[] fishBaseArr = null;

        public override void Awake()
        {
            self = this;
            base.Awake();
            // On iPad the whole HUD is moved up by the global half offset before any child lookup.
            if (BY_GlobalData.isIPad)
            {
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + BY_GlobalData.ipadY_half_off, transform.localPosition.z);
            }
            GameTools.SetRightCloseBtnPos( transform, btn_Pause);
            gridList_TargetFish = new List<Grid>();
            list_GlowEffect = new List<GameObject>();
            sprArr_Star = new GameObject[3];
            // Templates under the "Clone" child are kept in the scene and copied with
            // Tools.Instantiate later; their own state is never changed.
            Transform trans_Clone = transform.FindChild("Clone");
            clone_TargetFish = trans_Clone.FindChild("TargetFish").gameObject;
            clone_ActiveProp2 = trans_Clone.FindChild("ActiveProp2").gameObject;
            clone_Gunsight = trans_Clone.FindChild("Spr_Gunsight").gameObject;
            clone_FishDebris = AssetUtil.GetAsset(0, "GoldenMiner/eff_UI/eff_zzl_952_baochu") as GameObject;
            BY_MinerTools.TransformReset(clone_FishDebris.transform , transform , Vector3.zero , Vector3.one);

            clone_GlowEffect = trans_Clone.FindChild("eff_UI_JF_starglow").gameObject;
            clone_ObjStar = trans_Clone.FindChild("eff_fish_star_baochu").gameObject;
            clone_ObjStar.SetActive(false);

            trans_Normal = transform.FindChild("trans_Normal");
            trans_Progress = trans_Normal.transform.FindChild("trans_Progress");
            // Takes the three star markers in order spr_Star1..3. The code that follows indexes
            // them 0..2 against starRatingArr.
            for (int i = 0; i < 3; i++)
            {
                sprArr_Star[i] = trans_Progress.FindChild("trans_Star/spr_Star" + (i + 1)).gameObject;
            }
            trans_ActiveProp = trans_Normal.FindChild("trans_ActiveProp");
            trans_TargetFish = trans_Normal.FindChild("trans_TargetFish");

            eff_dianji = AssetUtil.GetAsset(0, "GoldenMiner/eff_UI/eff_dianji") as GameObject;
            eff_dianji.transform.parent = transform;
            eff_dianji.transform.localScale = Vector3.one * 1.5f;
            string prefabRoute = "BY/UIPrefab/GoldenMiner/";

            // The result screen goes under this UI's parent. The win, fail and time-running-out
            // panels go under panel_Second, which is shown only for the time or step-out offer and
            // hidden by HideUI. All four start inactive.
            GameObject childObj = Tools.makeInstance(prefabRoute + "UI_MinerResult", transform.parent, new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, 1));
            childObj.name = "UI_MinerResult";
            childObj.SetActive(false);
            Vector3 v3 = Vector3.zero;
            childObj = Tools.makeInstance(prefabRoute + "UI_MinerWin", panel_Second.transform, v3, Quaternion.identity, new Vector3(1, 1, 1));
            childObj.name = "UI_MinerWin";
            childObj.SetActive(false);
            childObj = Tools.makeInstance(prefabRoute + "UI_MinerFail", panel_Second.transform, v3, Quaternion.identity, new Vector3(1, 1, 1));
            childObj.name = "UI_MinerFail";
            childObj.SetActive(false);
            childObj = Tools.makeInstance(prefabRoute + "UI_MinerTimeRunningOut", panel_Second.transform, v3, Quaternion.identity, new Vector3(1, 1, 1));
            childObj.name = "UI_MinerTimeRunningOut";
            childObj.SetActive(false);

            // The panda speech bubble is placed at a fixed local offset. Its three labels are
            // filled in ShowUI with the level's limit amount and unit text.
            GameObject o = AssetUtil.GetAsset(0, "GoldenMiner/eff_UI/UI_panda") as GameObject;
            BY_MinerTools.TransformReset(o.transform, transform,Tools.GetVector3(42, 10, 0),Vector3.one);
            o.SetActive(false);
            Transform t = o.transform.FindChild("qipaokuang/kuang/BT");
            lb_PandaShowTime = t.FindChild("lb_PandaShowTime").GetComponent<UILabel>();
            lb_PandaShowTips = t.FindChild("lb_PandaShowTips").GetComponent<UILabel>();
            lb_PandaShowUnit = t.FindChild("lb_PandaShowUnit").GetComponent<UILabel>();
            ani_Panda = o.transform.GetComponent<Animation>();

            AddScoreTime = 0;

            obj_paopao = AssetUtil.GetAsset(0, "UIPrefab/GoldenMiner/eff_fish_paopao_chuxian") as GameObject;
            BY_MinerTools.TransformReset(obj_paopao.transform ,transform , Vector3.zero , Vector3.one);
            PicLib.SetUISpriteByNum(spr_TaskTarget, "by_kg_dg");

            // The one-key-pass button is shown only when the adventure debug flag is set; OnClick
            // honours it only in GAME_INGAME.
            btn_OneKeyPass.gameObject.SetActive(GameSet.isShowAdventureDebugBtn);
        }
        /// <summary>
        /// Shows the bubble with a fish or prop icon. It runs for target fish types, or for any
        /// type when forcePlay is set.
        /// </summary>
        public void PlayPao(int fishType , bool forcePlay = false)
        {
            if (IsTargetFish(fishType) || forcePlay)
            {
                if (spr_fishIcon == null)
                {
                    spr_fishIcon = obj_paopao.transform.FindChild("spr_ActivePropBg1/spr_TargetFishIcon1").GetComponent<UISprite>();
                }
                // Head sprites from the fish or prop tables are shown at half scale. The fallback
                // name from AQ_FishProfiles is shown at full scale.
                Vector3 scal = Vector3.one * 0.5f;
                if (forcePlay)
                {
                    string headName = string.Empty;
                    // Types from 901 up take their icon from BY_MinerPropGoods, lower ones from
                    // BY_PropManage. An empty name from either falls back to the fish head name.
                    if (fishType >= 901)
                    {
                        headName = BY_MinerPropGoods.GetPropIconName(fishType);
                    }
                    else
                    {
                        headName = BY_PropManage.GetPropIconName(fishType);
                    }
                    if(headName.Equals(string.Empty))
                    {
                        headName = AQ_FishProfiles.GetFishAttri(fishType).headName;
                        scal = Vector3.one;
                    }
                    PicLib.SetUISpriteByNum(spr_fishIcon, headName);
                    // Only these prop types also start the icon flight. It is delayed 1.3 s, the
                    // same as the delay before the bubble fade below begins.
                    if (fishType >= 901)
                    {
                        PicLib.SetUISpriteByNum(Spr_FlyIcon, headName);
                        Invoke("FlyAniIcon", 1.3f);
                    }
                }
                else
                {
                    string headCode = BY_FishProfiles.GetFishHeadCodeByFishType(fishType);
                    if (headCode.Equals(string.Empty))
                    {
                        headCode = AQ_FishProfiles.GetFishAttri(fishType).headName;
                        scal = Vector3.one;
                    }
                    PicLib.SetUISpriteByNum(spr_fishIcon, headCode);
                }
                spr_fishIcon.transform.localScale = scal;
                // The fade is reconfigured on every call: it holds full alpha for 1.3 s, then
                // fades to 0 over 3 s.
                TweenAlpha ta = obj_paopao.GetComponent<TweenAlpha>();
                ta.ResetToBeginning();
                ta.from = 1;
                ta.duration = 3f;
                ta.delay = 1.3f;
                ta.to = 0;
                ta.PlayForward();
                spr_fishIcon.gameObject.SetActive(true);
                // Turning the bubble off and on again restarts anything that starts on enable, so
                // a bubble already showing starts over.
                obj_paopao.SetActive(false);
                obj_paopao.SetActive(true);
            }
        }
        private void FlyAniIcon()
        {
            // Without a destination set by other code, the icon stays hidden and the bubble icon
            // stays visible.
            if (v3_FlayIcon == Vector3.zero) { return; }
            Spr_FlyIcon.gameObject.SetActive(true);
            Spr_FlyIcon.transform.localPosition = Tools.GetVector3(142, 305, 0);
            TweenPosition tp = Spr_FlyIcon.GetComponent<TweenPosition>();
            tp.from = Tools.GetVector3(142, 305, 0);
            tp.to = v3_FlayIcon;
            tp.duration = 0.5f;
            tp.PlayForward();
            TweenScale ts = Spr_FlyIcon.GetComponent<TweenScale>();
            ts.from = Vector3.one * 0.5f;
            // Destinations above y 200 end at a scale of 0.53, lower ones at full scale. Both
            // start from half scale.
            if (v3_FlayIcon.y > 200)
            {
                ts.to = Vector3.one * 0.53f;
            }
            else
            {
                ts.to = Vector3.one;
            }
            ts.duration = 0.5f;
            ts.PlayForward();
            // FlyFinished hides the icon and rewinds both tweens, so the next flight starts from
            // the same state.
            EventDelegate.Add(tp.onFinished, FlyFinished);
            spr_fishIcon.gameObject.SetActive(false);
        }

        /// <summary>
		/// 鱼死亡碎片及星星飞行动画
		/// </summary>
        public void PlayFishDebris(Vector3 vec3 , int fishDebrisNum)
        {
            // Spawns the debris effect, squashed to 0.6 on y, at the dying fish's position. It is
            // destroyed after 2.5 s, along with any star still under it.
            GameObject DebrisClon = Tools.Instantiate(clone_FishDebris, transform, vec3 , new Vector3(1 , 0.6f , 1));
            DebrisClon.SetActive(false);
            DebrisClon.SetActive(true);
            int[] shownSlots = null;
			// Picks up to fishDebrisNum distinct slots among the six star slots. A random repeat
			// is skipped rather than retried, so asking for 3 can show 2.
			for (byte iFish = 0; iFish < fishDebrisNum; iFish++)
			{
				int i = UnityEngine.Random.Range(0 , 6);
				if (Tools.intArrContain(shownSlots, i) == false)
				{
					shownSlots = Tools.addToIntArr(shownSlots, i);
				}
			}
            GameObject obj_Star = null;
            Transform star_cx_1 = DebrisClon.transform.Find("star_cx_1");
            Transform star_cx_2 = DebrisClon.transform.Find("star_cx_2");
            byte starNum = 0;
            // Slots 0–2 are under star_cx_1 and 3–5 under star_cx_2. Unpicked stars are hidden;
            // picked ones are numbered 1, 2, 3… in slot order, and StarMove2 reads that name as
            // the stagger index.
            for (int i = 0; i < 6; i++)
			{
				if (i < 3)
				{
                    obj_Star = star_cx_1.Find("star_ani0" + (i + 1)).gameObject;
				}
				else
				{
                    obj_Star = star_cx_2.Find("star_ani0" + (i + 1)).gameObject;
				}
				if (Tools.intArrContain(shownSlots, i) == false)
				{
                    obj_Star.SetActive(false);
				}
				else
				{
					starNum++;
                    // The start position is taken from the result screen's slot table, 70 units
                    // lower.
                    obj_Star.transform.localPosition = new Vector3(UI_MinerResult.startPosition[i][0], UI_MinerResult.startPosition[i][1] - 70, UI_MinerResult.startPosition[i][2]);
                    obj_Star.name = "" + starNum;
					float v3y = 0;
					float v3x = 0;
					// The target is the current score position on the progress bar, expressed
					// relative to the debris object.
					Vector3 passTypePosition = ((UI_GoldenMiner)UI_MinerBase.self).GetPosByAddScore(0);
					v3y = (passTypePosition.y - DebrisClon.transform.localPosition.y);
					v3x = (passTypePosition.x - DebrisClon.transform.localPosition.x) / 1.6f;
                    StarMove2(obj_Star, new Vector3(obj_Star.transform.localPosition.x, v3y, v3x));
				}
			}
            GameObject.Destroy(DebrisClon , 2.5f);
        }
        private void FlyFinished()
        {
            Spr_FlyIcon.gameObject.SetActive(false);

            v3_FlayIcon = Vector3.zero;
            TweenPosition tp = Spr_FlyIcon.GetComponent<TweenPosition>();
            tp.ResetToBeginning();
            TweenScale ts = Spr_FlyIcon.GetComponent<TweenScale>();
            ts.ResetToBeginning();
        }
        public override  void Start()
        {
            base.Start();          
        }

        /// <summary>
        /// Puts every per-round value back so the next ShowUI starts clean. That covers the score,
        /// the star index, the purchase amount on the running-out panel, the target rows, star
        /// icons, props, bubble and fly icon. It also switches back to the lobby music.
        /// </summary>
        public override void HideUI()
        {
            base.HideUI();
            gameObject.SetActive(false);
            isActiveClickExit = false;
            isChangingScore = false;            
            alreadyPlayStarAniIndex = -1;
            UI_TimeRunningOut.self.BuyAmount = 1;
            curScore = 0;
            addAfterScore = 0;

            lb_RemainingTime.transform.localScale = Vector3.one;
            lb_RemainingTime.GetComponent<TweenScale>().enabled = false;
            RestoreTargetFishData();//隐藏整体UI前还原目标鱼的数据
            RestoreStarShow();
            UI_OperationProp.RemoveAllProp();
            
            obj_paopao.SetActive(false);
            Spr_FlyIcon.gameObject.SetActive(false);

            dieFishBase = null;
            DestroyStarAni();
            // Target rows are only hidden here. Their data objects were already cleared by
            // RestoreTargetFishData, so HandleTargetFishPanel rebuilds them.
            for (int i = 0; i < gridList_TargetFish.Count; i++)
            {
                gridList_TargetFish[i].obj.SetActive(false);
            }
            UI_RightActiveProp.self.ClearActiveProp();
            MusicManage.PlayMusic("Lobby/music/bg/by_bg", MusicManage.AudioSourceType.Type_BgMusic , -1);
            panel_Second.gameObject.SetActive(false);
        }

        /// <summary>
        /// Besides the base teardown, destroys the result, fail and win panels (if present) and the
        /// map-award UI. It then clears the static self.
        /// </summary>
        public override void DestroyUI()
        {
            base.DestroyUI();
            if (UI_MinerResult.self != null)
            {
                UI_MinerResult.self.Destroy();
            }
            if (UI_MinerFail.self != null)
            {
                UI_MinerFail.self.Destroy();
            }
            if (UI_MinerWin.self != null)
            {
                UI_MinerWin.self.Destroy();
            }
            GlobalVO.UIManager.DestroyUI(GlobalVO.UI_Id.UIId_MinerMapAward);
            self = null;
        }

        /// <summary>
        /// Reads the current level: passLimitTypeArr[0] is the limit type and [1] the amount, used
        /// as seconds or launches. It places stars 1 and 2 on the bar and resets the per-round
        /// flags and score.
        /// </summary>
        public override void ShowUI(object objEx)
        {            
            base.ShowUI(objEx);
            trans_Normal.gameObject.SetActive(true);
            Spr_FlyIcon.gameObject.SetActive(false);
            UI_MinerMap.self.curMapState = UI_MinerMap.MapState.MAPSTATE_MAP;
            GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_Lb_CopyMap);
            passLimitType = (BY_MinerLevelBase.PassLevelLimitType)UI_MinerModeSelect.self.levelManage.curLevel.passLimitTypeArr[0];
            lb_Level.text = (UI_MinerModeSelect.self.levelManage.curLevel.levelNum).ToString();
            totalTime = UI_MinerModeSelect.self.levelManage.curLevel.passLimitTypeArr[1];
            SurplusTimeOrStep = totalTime;
            lb_PandaShowTime.text = totalTime.ToString();
            if(passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME)
            {
                lb_PandaShowUnit.text = TextLib.GetText("alert_446");
                PicLib.SetUISpriteByNum(spr_Unit, "by_kg_sj");
            }
            else
            {
                lb_PandaShowUnit.text = TextLib.GetText("alert_483");
                PicLib.SetUISpriteByNum(spr_Unit, "by_kg_cs");
            }
            lb_PandaShowTips.text = TextLib.GetText("alert_447");
            // This reduces to threeStarXPos * rating[1] / rating[2]. With 224 and ratings
            // 100/200/400, star 2 sits at x 112 and star 1 at 56. Star 3 keeps its prefab
            // position.
            float starX = endPos *( (float)UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr[1] / (float)UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr[2]  * (threeStarXPos / endPos)); //第二个星星的坐标
            Vector3 starPos = Vector3.zero;
            starPos.x = starX;
            starPos.y = sprArr_Star[0].transform.localPosition.y;
            sprArr_Star[1].transform.localPosition = starPos;

            starPos.x = endPos * ((float)UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr[0] / (float)UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr[2] * (threeStarXPos / endPos)); //第一个星星的坐标;
            sprArr_Star[0].transform.localPosition = starPos;
            GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_MinerChoiceProp);
            UI_MinerChoiceProp.self.eff_tili.gameObject.SetActive(false);

            spr_Progressbar.fillAmount = 0;
            lb_RemainingTime.text = Mathf.CeilToInt(SurplusTimeOrStep).ToString();
            lb_Score.text = curScore.ToString();
            MusicManage.PlayMusic("Game/music/bg/goldminer", MusicManage.AudioSourceType.Type_BgMusic , -1);

            isSendFinish = false;
            isActiveClickExit = false;
            isChangingScore = false;
            alreadyPlayStarAniIndex = -1;
            UI_TimeRunningOut.self.BuyAmount = 1;
            curScore = 0;
            addAfterScore = 0;
        }

        /// <summary>
        /// Starts the intro. Update waits for the panda animation to stop and then calls
        /// PlayReadyGo, so the target panel is built before play begins.
        /// </summary>
        public void PlayPanda()
        {
            HandleTargetFishPanel();//刷新目标鱼面板
            isPlayPanda = true;//执行动画中
            ani_Panda.gameObject.SetActive(true);
        }
        /// <summary>
        /// Records the dying fish before the base animation, so StartPlayFinish can check progress
        /// for its type once the stars land. A null fish does nothing.
        /// </summary>
        public override void PlayStarAni(BY_MinerFishBase fishBase , Vector3 starPosition , BY_HookBase hookBase)
        {
            if (fishBase == null)
            {
                return;
            }
            dieFishBase = fishBase;
            base.PlayStarAni(fishBase , starPosition , hookBase);
        }
        protected override void StartPlayFinish()
        {
            base.StartPlayFinish();
            // Skipped after the round result has been sent, or when no fish was recorded.
            if (isSendFinish == false && dieFishBase != null)
            {
                CheckFinishProgress(dieFishBase.m_iFishType);
            }
        }
        /// <summary>
        /// Queues two iTween moves on the star, staggered by the number in its name. Names above 2
        /// wrap by 3: "4" gives 1 and a delay of 1.2 s, while "2" gives a delay of 1.4 s.
        /// </summary>
        private void StarMove2(GameObject objStar , Vector3 toPosition)
        {
            Hashtable hash = new Hashtable();
            hash.Add("gameobject", objStar);
            // The first move goes to the target pushed 10 back on z, at speed 900, after the
            // stagger delay.
            hash.Add("position", toPosition + new Vector3(0, 0, -10));
            hash.Add("speed", 900);
            hash.Add("easetype", "linear");
            hash.Add("myoncompleteparam", hash);
            hash.Add("islocal", true);

			int starNum = int.Parse(objStar.name);
            if (starNum > 2)
            {
                starNum -= 3;
            }
			float delay = 1 + starNum * 0.2f;
            hash.Add("delay", delay);
            iTween.MoveTo(objStar, hash);

            hash = new Hashtable();
            // The second move eases back into the target over 1.2 s. It starts 1.2 s before the
            // stagger delay ends, so for a delay of 1.2 it starts at once.
            hash.Add("position", toPosition);
            hash.Add("time", 1.2f);
            hash.Add("islocal", true);
            hash.Add("delay", delay - 1.2f);
            hash.Add("easetype", iTween.EaseType.easeInBack);
            iTween.MoveTo(objStar, hash);
            
            // The star is destroyed 0.2 s after its stagger delay.
            Destroy(objStar , delay + 0.2f);
        }

        /// <summary>
        /// The base return animation runs first; the score is then credited through AddScore, which
        /// also shows the glow.
        /// </summary>
        public override void TweenBack(int score, byte posIndex)
        {
            base.TweenBack(score, posIndex);
            AddScore(score);
        }

        public override void PlayReadyGo()
        {
            // On levels 1 and 6 the ready-go sound plays only once the level has been passed; on
            // other levels it always plays.
            if (UI_MinerModeSelect.self.levelManage.curLevel.levelNum == 1 || UI_MinerModeSelect.self.levelManage.curLevel.levelNum == 6)
            {
                if (UI_MinerModeSelect.self.levelManage.curLevel.mIsPass > 0)
                {
                    MusicManage.PlayMusicByNum("goldreadygo");
                }
            }
            else
            {
                MusicManage.PlayMusicByNum("goldreadygo");
            }
            base.PlayReadyGo();
        }

        /// <summary>
        /// Runs the intro wait, then, only in GAME_INGAME or GAME_VICTORY, animates the score,
        /// refreshes target counters and spends time.
        /// </summary>
        protected override  void Update()
        {
            base.Update();
            if (isPlayPanda)
            {
                if (ani_Panda.isPlaying == false)
                {
                    isPlayPanda = false;
                    ani_Panda.gameObject.SetActive(false);

                    PlayReadyGo();
                }
            }
            if (BY_MinerGame.GetInstance() == null)
            {
                return;
            }
            BY_MinerGame.GameState gameState = BY_MinerGame.GetInstance().stateGame;

            if (gameState == BY_MinerGame.GameState.GAME_INGAME || gameState == BY_MinerGame.GameState.GAME_VICTORY)
            {
                if (curScore < addAfterScore)
                {
                    // Closes a fraction of the gap each frame and rounds up, so the display always
                    // reaches the target. With AddScoreTime 0 and a 0.02 s frame, 0 to 100 steps
                    // 20, then 36; and 99 to 100 gives 99.2, which rounds up to 100.
                    curScore = Mathf.CeilToInt(Mathf.Lerp(curScore, addAfterScore, AddScoreTime + Time.deltaTime * 10));
                    for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr.Length; i++)
                    {
                        // Several thresholds passed in one frame light all of those stars, each
                        // with its own sound, and each star lights only once per round.
                        if (i > alreadyPlayStarAniIndex && curScore >= UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr[i])
                        {
                            MusicManage.PlayMusicByNum("goldstar");
                            sprArr_Star[i].transform.FindChild("spr_StarIcon").gameObject.SetActive(true);
                            alreadyPlayStarAniIndex = i;
                        }
                    }
                    // Fill uses the same scaling as the star positions: a score equal to rating[2]
                    // fills threeStarXPos / endPos of the bar.
                    spr_Progressbar.fillAmount = (float)curScore / (float)UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr[2] * (threeStarXPos / endPos);

                    lb_Score.text = curScore.ToString();
                }
                // After victory, or during the classic teaching, only the score animation runs:
                // counters freeze and the timer stops.
                if (gameState == BY_MinerGame.GameState.GAME_VICTORY || UI_ClassicMinerTeach.DoTeaching)
                {
                    return;
                }
                for (int i = 0; i < gridList_TargetFish.Count; i++)
                {
                    // A counter flagged by CatchFishUpdateTargetFishShow is rewritten with the
                    // remaining count only after its pop animation stops. At zero remaining the
                    // labels are left as they are, and the flag is cleared either way.
                    if (gridList_TargetFish[i].link.BY_MinerTargetFish != null)
                    {
                        if (gridList_TargetFish[i].link.BY_MinerTargetFish.IsPlayCountAni)
                        {
                            Transform countTrans = gridList_TargetFish[i].obj.transform.FindChild("Fish/lb_Count");
                            if (countTrans.GetComponent<Animation>().isPlaying == false)
                            {                            
                                int remainCount = gridList_TargetFish[i].link.BY_MinerTargetFish.TargetTotalCount - gridList_TargetFish[i].link.BY_MinerTargetFish.HaveTargetCount;
                                if (remainCount > 0)
                                {
                                    countTrans.transform.FindChild("2").GetComponent<UILabel>().text = remainCount.ToString();
                                    countTrans.transform.FindChild("1").GetComponent<UILabel>().text = remainCount.ToString();
                                }
                                gridList_TargetFish[i].link.BY_MinerTargetFish.IsPlayCountAni = false;                            
                            }
                        }
                    }
                }
                ReduceTime();
            }
        }

        /// <summary>
        /// Records the start time and enters GAME_INGAME, which is when Update starts spending
        /// time. It also starts the timed prop logic and right-side props, and opens a teaching UI
        /// if one is active.
        /// </summary>
        protected override void ReadyGoFinish()
        {
            base.ReadyGoFinish();

            if (UI_MinerTeach.DoTeaching)
            {
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_MinerTeach, null);
            }
            if(UI_ClassicMinerTeach.DoTeaching)
            {
                GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_ClassicMinerTeach, 9);
            }

            BY_MinerParamRecord.CreateInstance().SetGameStartTime(Tools.GetTime_Local());
            BY_MinerGame.GetInstance().SetGameState( BY_MinerGame.GameState.GAME_INGAME );
            UI_OperationProp.StartInvoke(passLimitType);
            UI_RightActiveProp.InitProp();
        }
        
        /// <summary>
        /// Ignores every click unless the game is in GAME_INGAME and the classic teaching is off.
        /// </summary>
        protected override  void OnClick(GameObject go)
        {
            CPrint.printString("click"+go.name);

            if (!(BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_INGAME))
            {
                return;
            }
            if (UI_ClassicMinerTeach.DoTeaching)
            {
                return;
            }
            if (go == Background.gameObject)
            {
                // With a step limit, launching stops at zero steps; the time limit ends the round
                // through ReduceTime instead.
                if (passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTIME_STEP && SurplusTimeOrStep <= 0)
                {
                    return;
                }
                if (BY_MinerGame.GetInstance() != null)
                {
                    BY_MinerGame.GetInstance().PlayerLaunch();
                }
            }
            else if (go == btn_Pause.gameObject)
            {
                if (BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_INGAME)
                {
                    ChangeMinerGameState(BY_MinerGame.GameState.GAME_PAUSE);
                }
            }
            else if (go == btn_OneKeyPass.gameObject && BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_INGAME)
            {
                // Marks every target as fully caught, then ends with victory. That path goes
                // through MinerGameEnd and TargetFinish like a normal win.
                for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length; i++)
                {
                    gridList_TargetFish[i].link.BY_MinerTargetFish.HaveTargetCount = gridList_TargetFish[i].link.BY_MinerTargetFish.TargetTotalCount;
                }
                ChangeMinerGameState(BY_MinerGame.GameState.GAME_VICTORY);
            }
        }
        /// <summary>
        /// Toggling the effect off and on restarts it at the new position even if it is still
        /// playing.
        /// </summary>
        public void ClickEffect(Vector3 v3Position)
        {
            eff_dianji.transform.localPosition = v3Position;
            eff_dianji.SetActive(false);
            eff_dianji.SetActive(true);
        }
        /// <summary>
        /// Called every GAME_INGAME frame from Update; it does nothing for step-limited levels.
        /// </summary>
        public void ReduceTime()
        {
            if (passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME)
            {
                SurplusTimeOrStep -= Time.deltaTime;

                lb_RemainingTime.text = Mathf.CeilToInt(SurplusTimeOrStep).ToString();
                // The warning starts once when remaining time enters 0–10 s and stops when it
                // leaves that range, for example after time is added.
                if (SurplusTimeOrStep <= 10 && SurplusTimeOrStep >= 0)
                {
                    if (time_tex_eff.gameObject.activeSelf == false)
                    {
                        MusicManage.PlayMusicByNum("goldtime");
                        time_tex_eff.gameObject.SetActive(true);
                        lb_RemainingTime.GetComponent<TweenScale>().enabled = true;
                    }
                }
                else
                {
                    if (time_tex_eff.gameObject.activeSelf == true)
                    {
                        time_tex_eff.gameObject.SetActive(false);
                        lb_RemainingTime.GetComponent<TweenScale>().enabled = false;
                    }
                }
                // At zero, a level whose targets can still be met (CheckTargetFish) gets the
                // timeout offer; otherwise the game is over. The state change stops the
                // GAME_INGAME updates, so this runs once.
                if (SurplusTimeOrStep <= 0)
                {
                    if (CheckTargetFish())
                    {
                        ChangeMinerGameState(BY_MinerGame.GameState.GAME_TIMEOUT);
                    }
                    else
                    {
                        ChangeMinerGameState(BY_MinerGame.GameState.GAME_OVER);
                    }
                }
            }
        }
        /// <summary>
        /// Uses up one launch for step-limited levels and shows the warning at 4 or fewer. Running
        /// out does not end the round here: CheckFinishProgress decides that after the last fish
        /// result, and OnClick blocks further launches.
        /// </summary>
        public void ReduceStep()
        {
            if (passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTIME_STEP)
            {
                SurplusTimeOrStep--;

                lb_RemainingTime.text = Mathf.CeilToInt(SurplusTimeOrStep).ToString();
                if (SurplusTimeOrStep <= 4 && SurplusTimeOrStep >= 0)
                {
                    if (time_tex_eff.gameObject.activeSelf == false)
                    {
                        MusicManage.PlayMusicByNum("goldtime");
                        time_tex_eff.gameObject.SetActive(true);
                        lb_RemainingTime.GetComponent<TweenScale>().enabled = true;
                    }
                }
                else
                {
                    if (time_tex_eff.gameObject.activeSelf == true)
                    {
                        time_tex_eff.gameObject.SetActive(false);
                        lb_RemainingTime.GetComponent<TweenScale>().enabled = false;
                    }
                }
            }
        }
        /// <summary>
        /// Row [0] of each targetFishArr entry is the fish type and [1] the required count.
        /// </summary>
        public bool IsTargetFish(int fishType)
        {
            for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length; i++)
            {
                if (UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[i][0] == fishType)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Counts a catch against the first target row of that type and plays its counter feedback.
        /// Types of 0 or below are ignored.
        /// </summary>
        public void CatchFishUpdateTargetFishShow(int fishType)
        {
            if (fishType > 0)
            {
                for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length; i++)
                {
                    if (UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[i][0] == fishType)
                    {
                        gridList_TargetFish[i].link.BY_MinerTargetFish.HaveTargetCount++;
                        // Remaining count after this catch. It can go below zero when more fish
                        // are caught than required; then no animation plays but the catch is still
                        // counted.
                        int newCount = gridList_TargetFish[i].link.BY_MinerTargetFish.TargetTotalCount - gridList_TargetFish[i].link.BY_MinerTargetFish.HaveTargetCount;
                        Transform frameTransform = gridList_TargetFish[i].obj.transform.FindChild("Frame");
                        Transform fishTransform = gridList_TargetFish[i].obj.transform.FindChild("Fish");
                        GameObject lb_CountObj = fishTransform.FindChild("lb_Count").gameObject;
                        GameObject diObj = frameTransform.FindChild("di").gameObject;
                        Animation lb_CountAni = lb_CountObj.GetComponent<Animation>();                    
                        lb_CountObj.gameObject.GetComponent<UILabel>().enabled = false;
                        lb_CountObj.transform.FindChild("1").gameObject.SetActive(true);
                        lb_CountObj.transform.FindChild("2").gameObject.SetActive(true);
                        lb_CountObj.transform.FindChild("lizi_1").gameObject.SetActive(true);
                        lb_CountObj.transform.FindChild("2").GetComponent<UILabel>().text = newCount.ToString();
                        TweenScale ts = diObj.gameObject.GetComponent<TweenScale>();

                        if (newCount >= 0)
                        {
                            lb_CountObj.SetActive(false);
                            lb_CountObj.SetActive(true);
                        
                            ts.enabled = true;
                            // Update rewrites the counter labels with this remaining count after
                            // the pop animation finishes.
                            gridList_TargetFish[i].link.BY_MinerTargetFish.IsPlayCountAni = true;

                            if (newCount == 0)
                            {
                                diObj.transform.localScale = Vector3.one;
                                ts.enabled = false;
                                GameObject spr_TickIconObj = fishTransform.FindChild("spr_TickIcon").gameObject;
                                GameObject spr_CountBgObj = fishTransform.FindChild("spr_CountBg").gameObject;

                                spr_CountBgObj.SetActive(false);
                                lb_CountObj.gameObject.SetActive(false);
                                spr_TickIconObj.gameObject.SetActive(true);

                                //全部捕获后判断进度 如果进度完成即判定为 过关
                                if (CheckProgress())
                                {
                                    // Sets the state directly rather than through
                                    // ChangeMinerGameState, so no result is sent here. The send
                                    // happens when CheckFinishProgress sees the same completion
                                    // after the star animations.
                                    BY_MinerGame.GetInstance().stateGame = BY_MinerGame.GameState.GAME_VICTORY;
                                    UI_OperationProp.StopInvoke();
                                }
                            }
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 鱼死亡时 检测完成进度
        /// </summary>
        /// <param name="fishType"></param>
        public void CheckFinishProgress(int fishType)
        {
            // Runs after a fish's star animation. It ends with victory once every target is done
            // and no star animation is left. Otherwise, on a step-limited level with no steps
            // left, it picks between the step-out offer and game over.
            if (fishType > 0)
            {
                for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length; i++)
                {
                    if (UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[i][0] == fishType)
                    {
                        int newCount = gridList_TargetFish[i].link.BY_MinerTargetFish.TargetTotalCount - gridList_TargetFish[i].link.BY_MinerTargetFish.HaveTargetCount;
                        if (newCount == 0 && CheckProgress())
                        {
                            // obj_StarAniArr holds star animations still playing. While any
                            // remain, victory waits for a later call.
                            if (obj_StarAniArr == null || obj_StarAniArr.Length <= 0)
                            {
                                ChangeMinerGameState(BY_MinerGame.GameState.GAME_VICTORY);
                            }
                            else
                            {
                                Debug.Log("还有没播完 == " + obj_StarAniArr.Length);
                            }
                            return;
                        }
                        break;
                    }
                }
            }
            else
            {
                // A non-target death clears the recorded fish, so a later StartPlayFinish will not
                // recheck it.
                dieFishBase = null;
            }
            if (SurplusTimeOrStep <= 0 && passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTIME_STEP)
            {
                if (CheckTargetFish(fishType))
                {
                    ChangeMinerGameState(BY_MinerGame.GameState.GAME_STEPOUT);
                }
                else
                {
                    ChangeMinerGameState(BY_MinerGame.GameState.GAME_OVER);
                }
            }
        }
        /// <summary>
        /// Turns the leftover time or steps into bonus score on fish still on screen and returns
        /// that bonus plus addAfterScore. It also fills fishBaseArr for the result screen.
        /// </summary>
        public int TargetFinish()
        {
            float SurplusTimeOrStep = (int)this.SurplusTimeOrStep;
            int passTypeScore = 0;
            int fishCount = 0;
            if (passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME)
            {
                // Counts how many fish share the leftover, rounding up. If timeParam were 10, 25 s
                // gives 2.5 + 1 and truncates to 3, while 20 s gives exactly 2.
                fishCount = (int)(SurplusTimeOrStep / BY_GoldenMinerData.timeParam + (SurplusTimeOrStep % BY_GoldenMinerData.timeParam == 0 ? 0 : 1));
            }
            else if (passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTIME_STEP)
            {
                fishCount = (int)(SurplusTimeOrStep / BY_GoldenMinerData.stepParam + (SurplusTimeOrStep % BY_GoldenMinerData.stepParam == 0 ? 0 : 1));
            }
            fishBaseArr = null;
            if (fishCount <= 0)
            {
                passTypeScore += addAfterScore;
                return passTypeScore;
            }
            // Only living common fish with a body whose collision edge reaches within ±600 ×
            // CHANGE_SCALE world units of centre are eligible.
            float totalWidth = 600f * BY_GoldenMinerData.CHANGE_SCALE;

            List<BY_MinerFishBase> fishList = BY_MinerGame.GetInstance().fishManage.lisFishs;
            for (int i = 0; i < fishList.Count; i++)
            {
                if (fishList[i].fishBreed == BY_MinerFishBase.TYPE_MinerFishBreed.TYPE_CommonFish && fishList[i].m_pFishBodyInfo != null && fishList[i].m_fishStatus != BY_MinerFishBase.TYPE_MinerFishStatus.TYPE_Death_STATUS)
                {
                    Vector3 scale = fishList[i].m_pFishBodyInfo.transform.position;
                    bool isInSidePaomao = false;
                    if (scale.x >= 0)
                    {
                        if (scale.x - fishList[i].CollisionWidth * BY_GoldenMinerData.CHANGE_SCALE <= totalWidth)
                        {
                            isInSidePaomao = true;
                        }
                    }
                    else
                    {
                        if (scale.x + fishList[i].CollisionWidth * BY_GoldenMinerData.CHANGE_SCALE >= -totalWidth)
                        {
                            isInSidePaomao = true;
                        }
                    }
                    if (isInSidePaomao)
                    {
                        float toUseSeconds = 0;
                        float param = 0;
                        float multiple = 0;

                        if (passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTYPE_TIME)
                        {
                            param = BY_GoldenMinerData.timeParam;
                            multiple = BY_GoldenMinerData.secondToScore;
                        }
                        else if (passLimitType == BY_MinerLevelBase.PassLevelLimitType.PASSTIME_STEP)
                        {
                            param = BY_GoldenMinerData.stepParam;
                            multiple = BY_GoldenMinerData.stepToScore;
                        }
                        // Each fish takes a full share while enough remains and the rest goes to
                        // the last one. Continuing the example, with 25 left and a share of 10,
                        // the shares are 10, 10 and 5, each times the score multiplier.
                        if (SurplusTimeOrStep >= param)
                        {
                            toUseSeconds = param;
                            SurplusTimeOrStep -= toUseSeconds;
                        }
                        else
                        {
                            toUseSeconds = SurplusTimeOrStep;
                            SurplusTimeOrStep = 0;
                        }
                        // Adds to the fish's own score and sums that whole score into the bonus,
                        // not only the added part.
                        fishList[i].score += (int)(toUseSeconds * multiple);
                        passTypeScore += fishList[i].score;
                        fishBaseArr = ext<BY_MinerFishBase>.AddOrMake(fishBaseArr, fishList[i]);
                        if (fishBaseArr.Length >= fishCount)
                        {
                            break;
                        }
                    }
                }
            }
            passTypeScore += addAfterScore;
            return passTypeScore;
        }
        public void EndGame()
        {
            UI_MinerResult.self.ShowUI(UI_MinerResult.ResultType.TYPE_SUCCESS, fishBaseArr);            
        }
        /// <summary>
        /// 检查目标鱼数量是否达标
        /// </summary>
        public bool CheckTargetFish(int fishType = 0)
        {
            // Returns false when some target row is found that cannot be met. ReduceTime and
            // CheckFinishProgress use true to give the timeout or step-out offer instead of game
            // over.
            bool isComplete = true;
            // Per-row counts of fish still in play, meaning any status except explode-death. There
            // are three slots, so target rows beyond three do not fit here.
            int[] countArr = new int[3];
            List<BY_MinerFishBase> fishList = BY_MinerGame.GetInstance().fishManage.lisFishs;
            for (int fishNum = 0; fishNum < fishList.Count; fishNum++)
            {
                for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length; i++)
                {
                    if (fishList[fishNum].m_iFishType == UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[i][0] && fishList[fishNum].m_fishStatus != BY_MinerFishBase.TYPE_MinerFishStatus.TYPE_explodeDeath_STATUS)
                    {
                        countArr[i]++;
                    }
                }
            }
            for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length; i++)
            {
                int haveFish = 0;
                if (gridList_TargetFish[i].link.BY_MinerTargetFish != null)
                {
                    haveFish = gridList_TargetFish[i].link.BY_MinerTargetFish.HaveTargetCount;
                }
                // With fillFish 2, every row needs fish in play plus fish caught to reach the
                // required count.
                if (UI_MinerModeSelect.self.levelManage.curLevel.fillFish == 2)
                {
                    if (countArr[i] + haveFish < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[i][1])
                    {
                        isComplete = false;
                        break;
                    }
                }
                else if (countArr[i] + haveFish < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[i][1] && countArr[i] <= 0)
                {
                    if (fishType > 0)
                    {
                        if (gridList_TargetFish[i].link.BY_MinerTargetFish.TargetType == fishType)
                        {
                            continue;
                        }
                    }                    
                    isComplete = false;
                    break;
                }
            }
            return isComplete;
        }
        /// <summary>
        /// 检测目标鱼捕获进度是否完成
        /// </summary>
        /// <returns></returns>
        public bool CheckProgress()
        {
            bool isComplete = true;
            for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length; i++)
            {
                int newCount = gridList_TargetFish[i].link.BY_MinerTargetFish.TargetTotalCount - gridList_TargetFish[i].link.BY_MinerTargetFish.HaveTargetCount;
                if (newCount > 0)
                {
                    isComplete = false;
                }
            }
            return isComplete;
        }
        /// <summary>
        /// Ends the round with game over when no fish result was recorded, or when the recorded
        /// fish's type leaves a target that cannot be met. Otherwise nothing changes.
        /// </summary>
        public void ForceFinish()
        {
            if (dieFishBase == null)
            {
                ChangeMinerGameState(BY_MinerGame.GameState.GAME_OVER);
            }
            else if (CheckTargetFish(dieFishBase.m_iFishType) == false)
            {
                ChangeMinerGameState(BY_MinerGame.GameState.GAME_OVER);
            }
        }
        /// <summary>
        /// Back-key handling: pauses a running game, or closes the pause UI and resumes a paused
        /// one. Other states ignore it.
        /// </summary>
        public void ClickEscape()
        {
            if (BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_INGAME)
            {
                ChangeMinerGameState(BY_MinerGame.GameState.GAME_PAUSE);
            }
            else if (BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_PAUSE)
            {
                GlobalVO.UIManager.HideUI(GlobalVO.UI_Id.UIId_GamePause);
                ChangeMinerGameState(BY_MinerGame.GameState.GAME_INGAME);
            }
        }

        /// <summary>
        /// The game state is set before the side effect, so the pause UI and MinerGameEnd already
        /// see the new state. Leave, victory and over map to end reasons 3, 2 and 1.
        /// </summary>
        public void ChangeMinerGameState(BY_MinerGame.GameState state)
        {
            BY_MinerGame.GetInstance().SetGameState(state);
            if (state == BY_MinerGame.GameState.GAME_PAUSE)
            {
                MinerGamePause();
            }
            else if (state == BY_MinerGame.GameState.GAME_LEAVE)
            {
                MinerGameEnd(3);
            }
            else if (state == BY_MinerGame.GameState.GAME_VICTORY)
            {
                MinerGameEnd(2);
            }
            else if (state == BY_MinerGame.GameState.GAME_OVER)
            {
                MinerGameEnd(1);
            }
            else if (state == BY_MinerGame.GameState.GAME_TIMEOUT || state == BY_MinerGame.GameState.GAME_STEPOUT)
            {
                // The time and step-out offers share one panel, shown over panel_Second.
                panel_Second.gameObject.SetActive(true);
                UI_TimeRunningOut.ShowUI();
            }
        }

        private void MinerGamePause()
        {
            BY_MinerParamRecord.CreateInstance().SetGamePauseStartTime(Tools.GetTime_Local());
            GlobalVO.UIManager.OpenUI(GlobalVO.UI_Id.UIId_GamePause, UI_GamePause.FromType.Type_GoldMiner);
        }

        /// <summary>
        /// Sends the round result to the server once per round: a real score for victory (reason 2)
        /// and 0 for any other reason, both with the used and obtained prop lists.
        /// </summary>
        private void MinerGameEnd(int reason)
        {
            Debug.Log(isSendFinish + "游戏结束MinerGameEnd= " + reason);
            if (isSendFinish)
            {
                return;
            }
            if (time_tex_eff.gameObject.activeSelf)
            {
                time_tex_eff.gameObject.SetActive(false);
                lb_RemainingTime.GetComponent<TweenScale>().enabled = false;
            }

            if (reason == 2)
            {

                int mScore = TargetFinish();
                // The star count is the highest threshold the final score reaches. With ratings
                // 100/200/400, a score of 250 gives 2 stars, and below 100 gives 0.
                UI_MinerModeSelect.self.levelManage.curLevel.latelyStar = 0;
                for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr.Length; i++)
                {
                    if (mScore >= UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr[i])
                    {
                        UI_MinerModeSelect.self.levelManage.curLevel.latelyStar = (byte)(i + 1);
                    }
                }
                // The level keeps the unmultiplied score. The member-type multipliers that follow
                // change only the value sent.
                UI_MinerModeSelect.self.levelManage.curLevel.mLevelScore = mScore;
                if(GameSet.isOpenAbility == 1 && BY_GlobalData.memberType == 2)
                {
                    mScore = Mathf.CeilToInt(mScore*1.1f);
                }
                BY_LbPlayerNode playerNode = GDUtil.myPlay as BY_LbPlayerNode;
                if (BY_GlobalData.memberType == 2)
                {
                    mScore = (int)(mScore * 1.1f);
                }
                BY_MinerNetSender.SendMinerPassRound(mScore, UI_RightActiveProp.self.UsePropListToStr(), UI_RightActiveProp.self.ObtainPropListToStr());
            }
            else if (reason == 1)
            {
                BY_MinerNetSender.SendMinerPassRound(0, UI_RightActiveProp.self.UsePropListToStr(), UI_RightActiveProp.self.ObtainPropListToStr());
            }
            else
            {
                BY_MinerNetSender.SendMinerPassRound(0, UI_RightActiveProp.self.UsePropListToStr(), UI_RightActiveProp.self.ObtainPropListToStr());
            }
            isSendFinish = true;
        }
        
        /// <summary>
        /// 目标鱼数据还原、清理
        /// </summary>
        public void RestoreTargetFishData()
        {
            // Clears each row's data link, so SetTargetFishShow creates a fresh target object with
            // zero caught. It also resets the row's visuals to their pre-intro state.
            for (int i = 0; i < gridList_TargetFish.Count; i++)
            {
                if (gridList_TargetFish[i].link.BY_MinerTargetFish != null)
                {
                    // Grid is a struct, but link is a component reference, so this assignment
                    // reaches the shared UILink even though the list indexer returns a copy.
                    gridList_TargetFish[i].link.BY_MinerTargetFish = null;
                    UISprite frameSpr = gridList_TargetFish[i].obj.transform.FindChild("Frame").GetComponent<UISprite>();
                    Transform fishTrans = gridList_TargetFish[i].obj.transform.FindChild("Fish");
                    UILabel lb_CountLabel = fishTrans.FindChild("lb_Count").GetComponent<UILabel>();
                    GameObject di = frameSpr.transform.FindChild("di").gameObject;
                    TweenScale ts = di.gameObject.GetComponent<TweenScale>();
                    TweenPosition tp = fishTrans.GetComponent<TweenPosition>();
                    TweenScale tsFish = fishTrans.GetComponent<TweenScale>();
                    TweenScale tsFrame = frameSpr.GetComponent<TweenScale>();
                    TweenAlpha ta = frameSpr.GetComponent<TweenAlpha>();

                    Color color = Color.white;
                    color.a = 0;
                    frameSpr.color = color;

                    tp.ResetToBeginning();
                    tsFish.ResetToBeginning();
                    tsFrame.ResetToBeginning();
                    tsFrame.ResetToBeginning();
                    ts.enabled = true;

                    lb_CountLabel.text = "0";
                    lb_CountLabel.gameObject.SetActive(true);
                    lb_CountLabel.gameObject.GetComponent<UILabel>().enabled = true;
                    fishTrans.FindChild("spr_TickIcon").gameObject.SetActive(false);
                    fishTrans.FindChild("spr_CountBg").gameObject.SetActive(true);
                    lb_CountLabel.transform.FindChild("1").gameObject.SetActive(false);
                    lb_CountLabel.transform.FindChild("2").gameObject.SetActive(false);
                    lb_CountLabel.transform.FindChild("lizi_1").gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Hides the lit icon on each star marker, up to the level's rating count.
        /// </summary>
        public void RestoreStarShow()
        {
            for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr.Length; i++)
            {
                sprArr_Star[i].transform.FindChild("spr_StarIcon").gameObject.SetActive(false);
            }  
        }
        /// <summary>
        /// Pairs with AddScore: each glow schedules one removal 0.35 s later, and removals take the
        /// oldest first, so the list stays in creation order.
        /// </summary>
        public void RemoveGlowEffect()
        {
            Destroy(list_GlowEffect[0]);
            list_GlowEffect.RemoveAt(0);     
        }
        public float GetCurTime()
        {
            return SurplusTimeOrStep;
        }
        /// <summary>
        /// No upper bound and no warning-state refresh here; ReduceTime refreshes the warning on
        /// its next frame for timed levels.
        /// </summary>
        public void AddCurTime(float addTime)
        {
            SurplusTimeOrStep += addTime;

            lb_RemainingTime.text = Mathf.CeilToInt(SurplusTimeOrStep).ToString();
        }
        /// <summary>
        /// Results under 1 snap to 0, so 5.5 minus 5 shows 0, not 1. Values of 1 or more are shown
        /// rounded up.
        /// </summary>
        public void ReduceSurplusTimeOrStep(float reduceValue)
        {
            SurplusTimeOrStep -= reduceValue;
            if (SurplusTimeOrStep < 1)
            {
                SurplusTimeOrStep = 0;
            }
            lb_RemainingTime.text = Mathf.Ceil(SurplusTimeOrStep).ToString();
        }

        public void AddScore(int score)
        {
            addAfterScore += score;

            GameObject obj = Tools.Instantiate(clone_GlowEffect, spr_TimeBg.transform, Vector3.zero, Vector3.one);
            list_GlowEffect.Add(obj);
            Invoke("RemoveGlowEffect", 0.35f);            
        }
        /// <summary>
        /// Reports the accumulated score only after victory; any other state yields 0.
        /// </summary>
        public int GetScore()
        {
            if (BY_MinerGame.GetInstance().GetGameState() == BY_MinerGame.GameState.GAME_VICTORY)
            {
                return addAfterScore;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// Bar position that the score plus the given amount would reach, in the coordinates of the
        /// progress bar's parent. It reduces to 50 + threeStarXPos × score / rating[2], capped at
        /// 320: a score of 200 with rating[2] 400 and threeStarXPos 224 gives 162.
        /// </summary>
        public Vector3 GetPosByAddScore(int score)
        {
            Vector3 passTypePosition = Vector3.zero;
            passTypePosition.x = 50 + endPos * ((curScore + score) / (UI_MinerModeSelect.self.levelManage.curLevel.starRatingArr[2] / (threeStarXPos / endPos)));
            if (passTypePosition.x > 320)
            {
                passTypePosition.x = 320;
            }
            passTypePosition += trans_Progress.localPosition;
            return passTypePosition;
        }
        /// <summary>
        /// 新面板
        /// </summary>
        private void HandleTargetFishPanel()
        {
            // Creates rows only for target indices not yet pooled, spaced 130 down from y 120.
            // Existing rows are refilled; surplus rows are hidden with their data cleared.
            if (UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length > gridList_TargetFish.Count)
            {
                for (int i = 0; i < UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length; i++)
                {
                    if (i >= gridList_TargetFish.Count)
                    {
                        Grid grid = new Grid();
                        Vector3 v3_pos = Vector3.zero;
                        v3_pos.y = 120 + i * -130;
                        grid.obj = Tools.Instantiate(clone_TargetFish, trans_TargetFish.transform, v3_pos, Vector3.one);
                        grid.link = grid.obj.AddComponent<UILink>();
                        gridList_TargetFish.Add(grid);
                        SetTargetFishShow(i);
                    }
                    else
                    {
                        SetTargetFishShow(i);
                    }
                }
            }
            else
            {
                for (int i = 0; i < gridList_TargetFish.Count; i++)
                {
                    if (i >= UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length)
                    {
                        gridList_TargetFish[i].obj.SetActive(false);
                        gridList_TargetFish[i].link.BY_MinerTargetFish = null;
                        continue;
                    }
                    SetTargetFishShow(i);
                }
            }
        }
        /// <summary>
        /// Creates the row's target data if it was cleared, fills the type and required count from
        /// the level, and starts the intro tweens. The fish starts off to the side and moves to the
        /// row while shrinking from 1 to 0.
        /// </summary>
        private void SetTargetFishShow(int index)
        {
            if (gridList_TargetFish[index].link.BY_MinerTargetFish == null)
            {
                gridList_TargetFish[index].link.BY_MinerTargetFish = new BY_MinerTargetFish();
                gridList_TargetFish[index].link.BY_MinerTargetFish.HaveTargetCount = 0;
                gridList_TargetFish[index].link.BY_MinerTargetFish.IsPlayCountAni = false;
                gridList_TargetFish[index].link.BY_MinerTargetFish.HeadCode = BY_FishProfiles.GetFishHeadCodeByFishType(UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[index][0]);
            }
            Transform frameTransform = gridList_TargetFish[index].obj.transform.FindChild("Frame");
            Transform fishTransform = gridList_TargetFish[index].obj.transform.FindChild("Fish");
            TweenPosition tp = fishTransform.GetComponent<TweenPosition>();
            TweenScale tsFish = fishTransform.GetComponent<TweenScale>();
            TweenScale tsFrame = frameTransform.GetComponent<TweenScale>();
            TweenAlpha ta = frameTransform.GetComponent<TweenAlpha>();
            
            Vector3 scale = Vector3.zero;
            // The fly-in start is shifted left by 65 for each extra target and right by 130 per
            // index. With two targets, row 0 starts at (463, -130) and row 1 at (593, 0).
            scale.x = 528 + (UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr.Length - 1) * -65 + index * 130;
            scale.y = -130 + index * 130;
            fishTransform.localPosition = scale;
            
            tp.from = scale;
            tp.to = Vector3.zero;
            tsFish.from = Vector3.one;
            tsFish.to = Vector3.zero;
            tp.PlayForward();
            tsFish.PlayForward();
            tsFrame.PlayForward();
            ta.PlayForward();

            gridList_TargetFish[index].link.BY_MinerTargetFish.TargetType = UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[index][0];
            gridList_TargetFish[index].link.BY_MinerTargetFish.TargetTotalCount = UI_MinerModeSelect.self.levelManage.curLevel.targetFishArr[index][1];
            
            UILabel lb_CountLabel = fishTransform.FindChild("lb_Count").GetComponent<UILabel>();
            UISprite fishIconSpr = fishTransform.FindChild("spr_FishIcon").GetComponent<UISprite>();
            string headCode = gridList_TargetFish[index].link.BY_MinerTargetFish.HeadCode;
            scale = Vector3.one;
            // Icons found in BY_FishProfiles are drawn at 0.54 scale; the AQ_FishProfiles fallback
            // is drawn at full size.
            if (headCode.Equals(string.Empty))
            {
                headCode = AQ_FishProfiles.GetFishAttri(gridList_TargetFish[index].link.BY_MinerTargetFish.TargetType).headName;
            }
            else
            {
                scale.x = scale.y = 0.54f;
            }
            PicLib.SetUISpriteByNum(fishIconSpr, headCode, true , 0 ,0);
            fishIconSpr.transform.localScale = scale;

            int remainCount = gridList_TargetFish[index].link.BY_MinerTargetFish.TargetTotalCount - gridList_TargetFish[index].link.BY_MinerTargetFish.HaveTargetCount;
            lb_CountLabel.text = remainCount.ToString();
            lb_CountLabel.transform.FindChild("1").GetComponent<UILabel>().text = remainCount.ToString();
            lb_CountLabel.transform.FindChild("2").GetComponent<UILabel>().text = remainCount.ToString();

            gridList_TargetFish[index].obj.SetActive(true);
        }

        /// <summary>
        /// One target-fish row: the instantiated row object and the UILink added to it, which
        /// carries the row's BY_MinerTargetFish data.
        /// </summary>
        public struct Grid
        {
            public GameObject obj;
            public UILink link;
        }
    }
}
