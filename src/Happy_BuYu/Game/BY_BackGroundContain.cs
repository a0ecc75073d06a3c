/*
 * Builds and swaps the fish-scene backdrop under a holder object, and keeps the scene cameras
 * lined up with the main camera. The constructor finds the cameras and copies the main camera's
 * pose to them. FirstBG must then create the current backdrop before ReadyChangeTollGate is used.
 * A level change is driven by Update, which counts its calls. HandleBg sets up a different random
 * backdrop and a scroll shader on the first call, and HandleWave moves a wave effect and feeds its
 * position to both materials. Update also runs a screen freeze effect, and a counter switches the
 * boss camera on and off.
 */
using UnityEngine;
using PokerUtil;
using Happy_BuYu.Util;
using Happy_BuYu.GlobalVO;
using PokerCommon.Util;
using Happy_BuYus.Util;

namespace Happy_BuYu.Game
{
    public class BY_BackGroundContain
    {
        private const string TAG="BY_BackGroundContain ";

        public const string CHANGE_BACK_GROUND = "ChangeBackGround";
		
		/// <summary>
		/// Update counts that gate the level change. The wave effect starts moving at count 40, and
		/// HandleBg does nothing from 50 until the end. At 150 the wave effect is destroyed, and
		/// the backdrop swap happens on the first count above 150, which is 151.
		/// </summary>
		public const int DELAY_CHANGE_TOLLGATE_WAVE_TIME=40;
        public const int DELAY_CHANGE_TOLLGATE_TIME = 50;
        public const int CHANGE_TOLLGATE_Change_Bg = 90;
        public const int CHANGE_TOLLGATE_END_TIME = 150;

        private float rotX_MainCamera = 0;

        public Camera fishMainCamera;
       
        public Camera oneCamera;
        public Camera twoCamera;
        public Camera threeCamera;
        public Camera fourCamera;
        public Camera fiveCamera;

        /// <summary>
        /// Local position under the backdrop holder where the wave effect starts. Its x of -16.5 is
        /// the start of the sweep traced in HandleWave.
        /// </summary>
        public Vector3 m_waveStartPos= new Vector3(-16.5f, -99, 5.9f);

        private Camera fishBossCamera;

        private Camera fishGunCamera;

        /// <summary>
        /// Number of bosses currently shown. The boss camera is on while this is above zero.
        /// </summary>
        private int m_iFishBossNum;

        private float m_restFishCameraMove = 0.195f;

        private float m_restFishCameraRect = 0.02f;

        /// <summary>
        /// Parent of every backdrop and effect this class creates. As a field initializer, it is
        /// created in the scene whenever an instance is constructed.
        /// </summary>
        private GameObject m_bgContain = new GameObject("bgContain");
        private Vector3 m_bgPosition = new Vector3(0, -97.5f, 15f);
        private Vector3 m_bgRot = new Vector3(0, 180, 0);
        private Vector3 m_bgScale = new Vector3(2.95f, 2.9f, 1);


        private Vector3 pos_MainCamera = new Vector3(0, -97.3f, -30f);
        private float fieldOfView_MainCamera = 25f;

        private Rect m_rect = new Rect(0, 0, 1, 1);


        /// <summary>
        /// Backdrop shown now. It is set by FirstBG and replaced at the end of each level change.
        /// </summary>
        private GameObject m_curBg;

        private Material m_curBg_m;

        /// <summary>
        /// Incoming backdrop during a level change, created on the first counted update.
        /// </summary>
        private GameObject m_nextBg;
        private Material m_nextBg_m;

        /// <summary>
        /// Number of Update calls since ReadyChangeTollGate. It drives every step of the change
        /// timeline.
        /// </summary>
        private int m_iUpdateCount;

        private bool m_bStart;

        private GameObject m_changeEffect;

        private GameObject m_globalLight;

        private int _iLastFrame;

        /// <summary>
        /// During play, the freeze counts Update calls up to _iLastFrame. During stop, it waits
        /// m_fWaitStopTime seconds before hiding the effect.
        /// </summary>
        private bool m_bPlayScreenFreeze;
        private bool m_bStopScreenFreeze;
        private int m_iPlayScreenFreezeCnt;
        private float m_fWaitStopTime = 1f;
        private GameObject m_screenFreezeEffect;
        private GameObject m_screenFreezeParticle;

        private Shader m_supportLight;
        private Shader m_orgine;

        /// <summary>
        /// Number of the backdrop prefab in use, recorded so that GetRandomBg can pick a different
        /// one.
        /// </summary>
        private int curBgNum;

        /// <summary>
        /// GameObject.Find needs each named camera to be active in the scene, or the GetComponent
        /// call throws. Each secondary camera and the boss camera copy the main camera's position,
        /// rotation and field of view, so their layers line up on screen.
        /// </summary>
        public BY_BackGroundContain()
        {

            fishMainCamera = GameObject.Find("FishMainCamera").GetComponent<Camera>();

			oneCamera=GameObject.Find("FishOneCamera").GetComponent<Camera>();

			twoCamera=GameObject.Find("FishTwoCamera").GetComponent<Camera>();

			threeCamera = GameObject.Find("FishThreeCamera").GetComponent<Camera>();

			fourCamera = GameObject.Find("FishFourCamera").GetComponent<Camera>();

			fiveCamera = GameObject.Find("FishFiveCamera").GetComponent<Camera>();

			fishBossCamera = GameObject.Find("FishBossCamera").GetComponent<Camera>();

            fishGunCamera = GameObject.Find("FishGunCamera").GetComponent<Camera>();

			// The boss camera starts hidden and is switched on only through FishBossAppear.
			fishBossCamera.gameObject.SetActive(false);
            


            fishMainCamera.transform.position = new Vector3( pos_MainCamera.x, pos_MainCamera.y, pos_MainCamera.z);
            fishMainCamera.transform.rotation = Quaternion.Euler(new Vector3(rotX_MainCamera,0,0));
            fishMainCamera.fieldOfView = fieldOfView_MainCamera;


            oneCamera.transform.position = fishMainCamera.transform.position;
            oneCamera.transform.rotation = fishMainCamera.transform.rotation;
            oneCamera.fieldOfView = fishMainCamera.fieldOfView;


            twoCamera.transform.position = fishMainCamera.transform.position;
            twoCamera.transform.rotation = fishMainCamera.transform.rotation;
            twoCamera.fieldOfView = fishMainCamera.fieldOfView;


            threeCamera.transform.position = fishMainCamera.transform.position;
            threeCamera.transform.rotation = fishMainCamera.transform.rotation;
            threeCamera.fieldOfView = fishMainCamera.fieldOfView;

            fourCamera.transform.position = fishMainCamera.transform.position;
            fourCamera.transform.rotation = fishMainCamera.transform.rotation;
            fourCamera.fieldOfView = fishMainCamera.fieldOfView;

            fiveCamera.transform.position = fishMainCamera.transform.position;
            fiveCamera.transform.rotation = fishMainCamera.transform.rotation;
            fiveCamera.fieldOfView = fishMainCamera.fieldOfView;


            fishBossCamera.transform.position = fishMainCamera.transform.position;
            fishBossCamera.transform.rotation = fishMainCamera.transform.rotation;
            fishBossCamera.fieldOfView = fishMainCamera.fieldOfView;
        }

        public void AdjustCameraBg()
        {//由于炮座在屏幕中的位置，对于不同的玩家是有所不同的，将摄像机对炮座进行相应调节
            BY_GamePlayerNode gPlay = GDUtil.myPlay as BY_GamePlayerNode;
            // Display positions 2 and 3 get the gun camera turned to (90, 180, 0). Other positions
            // keep the camera's existing rotation. The quality component is added to the backdrop
            // holder, so it lives as long as that object.
            if (gPlay.m_iDisplayPos == 2 || gPlay.m_iDisplayPos == 3)
            {
                fishGunCamera.transform.rotation = Quaternion.Euler(new Vector3(90,180,0)); 
            }

            //根据机型，调整整体画质
            BY_QualityRegulator regulator = m_bgContain.AddComponent<BY_QualityRegulator>();
        }

        /// <summary>
        /// Must run before ReadyChangeTollGate, which parents the wave effect under m_curBg's
        /// parent. It must also run before Update's first counted call, which sets the scroll
        /// shader on m_curBg_m.
        /// </summary>
        public void FirstBG()//先判断有没有鱼背景，决定加载哪个背景
        {
            BY_GameTableItem gItem = GDUtil.tableItem as BY_GameTableItem;
            m_curBg = GetBg(gItem.m_iTollGateId);
            // Renderer.material gives this renderer its own material instance, so later shader and
            // _xPos changes affect only this backdrop.
            m_curBg_m = m_curBg.GetComponent<Renderer>().material;
        }

        /// <summary>
        /// iLastFrame is a count of Update calls, not seconds. With 60, the freeze stops on the
        /// 60th HandleFreezeEff call after this one. The effect is created once and reused, and
        /// calling again restarts the count and cancels a pending stop.
        /// </summary>
        public void PlayScreenFreeze(int iLastFrame)
        {
            if (m_screenFreezeEffect == null)
            {
                m_screenFreezeEffect = GameObject.Instantiate(AssetUtil.GetAsset(0,"Game/effect/playerSkill/prefab/skill_eff_bingdong", true)) as GameObject;
                m_screenFreezeEffect.transform.position = Vector3.zero;
                m_screenFreezeEffect.transform.rotation = Quaternion.identity;
                m_screenFreezeEffect.transform.parent = m_bgContain.transform;
            }
            _iLastFrame = iLastFrame;

            m_bPlayScreenFreeze = true;
            m_bStopScreenFreeze = false;
            m_iPlayScreenFreezeCnt = 0;

            m_screenFreezeEffect.SetActive(true);
            Animation ani = m_screenFreezeEffect.transform.GetComponentInChildren<Animation>();
            BY_GameObjectUtil.PlayAni(ani, "eff_jiebing", 2, true);
        }

        /// <summary>
        /// Requires PlayScreenFreeze to have run at least once, because the effect is created
        /// there. The effect stays visible for one more second, counted down in HandleFreezeEff,
        /// while the animation plays with a negative speed argument.
        /// </summary>
        public void StopScreenFreeze()
        {
            m_bPlayScreenFreeze = false;
            m_bStopScreenFreeze = true;
            m_iPlayScreenFreezeCnt = 0;
            // Reset so that each stop waits the full second, even if an earlier countdown was
            // under way.
            m_fWaitStopTime=1f;

            Animation ani = m_screenFreezeEffect.transform.GetComponentInChildren<Animation>();

            BY_GameObjectUtil.PlayAni(ani, "eff_jiebing", -2, false);
        }



        /// <summary>
        /// Only sets m_bStart and zeroes the counter; the actual work happens over later Update
        /// calls. Needs FirstBG to have set m_curBg.
        /// </summary>
        public void ReadyChangeTollGate()
        {
            BY_GameTableItem gItem = GDUtil.tableItem as BY_GameTableItem;
            BY_GamePlayerNode gPlay = GDUtil.myPlay as BY_GamePlayerNode;



            m_bStart = true;
            m_iUpdateCount = 0;
 
            m_changeEffect = GameObject.Instantiate(AssetUtil.GetAsset(0,"Game/bg/prefab/xiuyuqi", true)) as GameObject;

  

            // For the same display positions that AdjustCameraBg turns the gun camera for, the
            // particle child is tilted to 300 degrees on x and doubled in z.
            if (gPlay.m_iDisplayPos == 2 || gPlay.m_iDisplayPos == 3)
            {
                GameObject particle = PokerUtil.TransforUtil.GetBone("particle", m_changeEffect.transform).gameObject;
                particle.transform.localRotation = Quaternion.Euler(new Vector3(300, 0, 0));
                particle.transform.localScale = new Vector3(1, 1, 2);
            }

            m_changeEffect.SetActive(true);       


            // Parented to the backdrop holder, so m_waveStartPos and the per-call x steps are in
            // that holder's local space.
            m_changeEffect.transform.parent = m_curBg.transform.parent;

            m_changeEffect.transform.localPosition = m_waveStartPos;

            m_changeEffect.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
			
        }
		
        public void Update()
        {
            // Runs before the m_bStart check, so a screen freeze keeps advancing when no level
            // change is under way.
            HandleFreezeEff();

            if(!m_bStart)
            {
                return;
            }

            // The counter is 1 on the first call after ReadyChangeTollGate, and that is when
            // HandleBg creates the next backdrop. HandleWave runs first but returns until count
            // 40, so m_nextBg_m is set before it is used.
            m_iUpdateCount++;
            
            HandleWave();
            HandleBg();
        }
		private void HandleFreezeEff()
        {
            if (m_bPlayScreenFreeze)
            {
                m_iPlayScreenFreezeCnt++;
                // With iLastFrame 30, the 30th increment triggers the stop. A value of 0 or less
                // stops on the first call.
                if (m_iPlayScreenFreezeCnt >= _iLastFrame)
                {
                    StopScreenFreeze();
                }
            }
            if (m_bStopScreenFreeze)
            {
                // Counts down in frame time, unlike the play phase, which counts calls.
                m_fWaitStopTime -= Time.deltaTime;
                if (m_fWaitStopTime <= 0f)
                {
                    m_bStopScreenFreeze = false;
                    m_screenFreezeEffect.SetActive(false);
                }
            }
        }

        private void HandleWave()
        {
            // From count 40 through 149 the effect moves 0.36 along local x on each call. At 150
            // and later it is destroyed, and no more _xPos is written.
            if (m_iUpdateCount < DELAY_CHANGE_TOLLGATE_WAVE_TIME)
            {
                return;
            }else if(m_iUpdateCount>=CHANGE_TOLLGATE_END_TIME){
                GameObject.Destroy(m_changeEffect);
                return;
			}
			
			if(m_iUpdateCount >= DELAY_CHANGE_TOLLGATE_WAVE_TIME && m_iUpdateCount <=  DELAY_CHANGE_TOLLGATE_TIME){
                m_changeEffect.transform.localPosition += new Vector3(0.36f, 0, 0);
			}else{
                m_changeEffect.transform.localPosition += new Vector3(0.36f, 0, 0);
			}

            //遮罩shader的移动系数
            float xPos =(  m_changeEffect.transform.localPosition.x + 14.5f)/24;
            if (xPos > 1)
            {
                xPos = 1;
            }
            // Both materials get the same value, so the two backdrops' masks stay in step.
            m_nextBg_m.SetFloat("_xPos", xPos);
            m_curBg_m.SetFloat("_xPos", xPos);

        }

        private void HandleBg()
        {
            //设置遮罩效果
            if (m_iUpdateCount == 1)
            {
                // On the first counted update the next backdrop is created, and both materials
                // switch to the BgScroll shader. The incoming one gets _Type 0 and the current one
                // gets _Type 1, and both start with _xPos at 0.
                m_nextBg = GetRandomBg();
                m_nextBg_m = m_nextBg.GetComponent<Renderer>().material;

                m_nextBg_m.shader = Shader.Find("Custom/Fish/BgScroll");
                m_nextBg_m.SetFloat("_Type",0);
                m_nextBg_m.SetFloat("_xPos", 0);

                m_curBg_m.shader = Shader.Find("Custom/Fish/BgScroll");
                m_curBg_m.SetFloat("_Type", 1);
                m_curBg_m.SetFloat("_xPos", 0);
            }

            // Between counts 50 and 150 nothing is done here. The swap waits until the count
            // passes 150, one call after HandleWave has destroyed the wave effect.
            if (m_iUpdateCount < DELAY_CHANGE_TOLLGATE_TIME)
            {
                return;
            }else if (m_iUpdateCount > CHANGE_TOLLGATE_END_TIME)
            {
                // Clearing m_bStart stops the counting, so Update skips both handlers until the
                // next ReadyChangeTollGate.
                m_bStart = false;
                 
                if (m_nextBg != null)
                {
                    // The old backdrop is removed at once and the new one becomes current. Its
                    // material goes back to the FishBg shader, so the next change starts from a
                    // backdrop with the normal shader.
                    GameObject.DestroyImmediate(m_curBg);
                    m_curBg = m_nextBg;
                    m_curBg_m = m_curBg.GetComponent<Renderer>().material;
                    m_curBg_m.shader = Shader.Find("Custom/Fish/FishBg");
                }
                return;
            }
        }





        /// <summary>
        /// A saved backdrop number above zero takes priority. Otherwise the room type picks bg_1 to
        /// bg_4, with bg_2 for any room not listed. Either way, curBgNum records the choice so that
        /// GetRandomBg can avoid it.
        /// </summary>
        private GameObject GetBg(int iTollGateId)
        {
            GameObject bg = null;
            if (BY_GlobalData.rememberEquipFishSceneBgNum > 0)
            {
                bg = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/bg/prefab/bg_" + BY_GlobalData.rememberEquipFishSceneBgNum, true)) as GameObject;
                curBgNum = BY_GlobalData.rememberEquipFishSceneBgNum;
            }
            else
            {
                switch ((GDUtil.globalParams as BY_GameGlobalParam).m_iRoomType)
                {
                    case BY_GlobalData.ROOM_ID.ROOM_ID_XINSHOU:
                        bg = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/bg/prefab/bg_1", true)) as GameObject;
                        curBgNum = 1;
                        break;
                    case BY_GlobalData.ROOM_ID.ROOM_ID_CHUJI:
                        bg = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/bg/prefab/bg_2", true)) as GameObject;
                        curBgNum = 2;
                        break;
                    case BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJI:
                    case BY_GlobalData.ROOM_ID.ROOM_ID_ZHONGJIZIXUAN:
                        bg = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/bg/prefab/bg_3", true)) as GameObject;
                        curBgNum = 3;
                        break;
                    case BY_GlobalData.ROOM_ID.ROOM_ID_GAOJI:
                    case BY_GlobalData.ROOM_ID.ROOM_ID_DAYMATCH:
                        bg = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/bg/prefab/bg_4", true)) as GameObject;
                        curBgNum = 4;
                        break;
                    default:
                        bg = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/bg/prefab/bg_2", true)) as GameObject;
                        curBgNum = 2;
                        break;
                }
            }
                // Each backdrop is placed under the holder with the same local position, rotation
                // and scale as in GetRandomBg.
                bg.transform.parent = m_bgContain.transform;
                bg.SetActive(true);
                bg.transform.localPosition = m_bgPosition;

                bg.transform.rotation = Quaternion.Euler(m_bgRot);
                bg.transform.localScale = m_bgScale;

            return bg;
        }

        int[] bgNumArr = new int[] {1,2,3,4}; 
        private GameObject GetRandomBg()
        {
            
            int[] bgNumIntArr = null;
            // Collects every number except the current one. With curBgNum 3 the candidates are 1,
            // 2 and 4, and Random.Range over ints excludes its upper bound, so the index is 0, 1
            // or 2.
            for (int i = 0; i < bgNumArr.Length; i++)
            {
                if (curBgNum != bgNumArr[i])
                {
                    bgNumIntArr = Sdk.Tools.addToIntArr(bgNumIntArr,bgNumArr[i]);
                }
            }
            int bgNum = bgNumIntArr[UnityEngine.Random.Range(0, bgNumIntArr.Length)];
            // Recorded so that the next change again excludes this backdrop.
            curBgNum = bgNum;
            GameObject bg = GameObject.Instantiate(AssetUtil.GetAsset(0, "Game/bg/prefab/bg_" + curBgNum, true)) as GameObject;
            bg.transform.parent = m_bgContain.transform;
            bg.SetActive(true);
            bg.transform.localPosition = m_bgPosition;

            bg.transform.rotation = Quaternion.Euler(m_bgRot);
            bg.transform.localScale = m_bgScale;

            return bg;
        }


        public void FishBossAppear()
        {
            // Counts overlapping bosses. The camera turns on only when the count goes from 0 to 1,
            // so a second boss does not switch it again.
            m_iFishBossNum++;
            if (m_iFishBossNum == 1)
            {
                fishBossCamera.gameObject.SetActive(true);
            }
        }

        public void FishBossDisAppear()
        {
            m_iFishBossNum--;
            // Clamped at zero, so an extra disappear call cannot leave the count negative and
            // delay the camera on the next appearance.
            if (m_iFishBossNum < 0)
            {
                m_iFishBossNum = 0;
            }
            if (m_iFishBossNum == 0)
            {
                fishBossCamera.gameObject.SetActive(false);
            }
        }


        //加载背景时，不播放换背景效果需要资源
        public static void PrefabLoad()
        {
            // Loads the backdrop prefabs bg_1 through bg_5, with i running from 1 while below 6,
            // and the wave effect prefab through AssetUtil, without instantiating them.
            for (int i = 1; i < 6; i++)
            {
                PokerCommon.Util.AssetUtil.GetAsset(0,"Game/bg/prefab/bg_"+i, true);
            }
            PokerCommon.Util.AssetUtil.GetAsset(0,"Game/bg/prefab/xiuyuqi", true);

        }


    }
}
